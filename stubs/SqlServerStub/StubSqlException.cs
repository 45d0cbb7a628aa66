// Stand-in for SQL Server (not the real server): an error sent to the client as an ERROR token.
using System;

namespace SqlServerStub
{
    internal class StubSqlException : Exception
    {
        public StubSqlException(int number, string message) : base(message)
        {
            Number = number;
        }

        public int Number { get; }
    }
}
