// Stand-in for SQL Server (not the real server): one result set of a procedure or query.
using System.Collections.Generic;

namespace SqlServerStub
{
    internal class ResultSet
    {
        public ResultSet(params StubColumn[] columns)
        {
            Columns = columns;
        }

        public IList<StubColumn> Columns { get; }

        public List<object[]> Rows { get; } = new List<object[]>();
    }
}
