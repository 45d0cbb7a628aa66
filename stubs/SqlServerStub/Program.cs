// Stand-in for SQL Server (not the real server): serves the library's stored procedures and query
// over TDS from a JSON data file.
using System;
using System.Threading;

namespace SqlServerStub
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            var port = 0;
            string dataFile = null;
            for (var i = 0; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--port") port = int.Parse(args[i + 1]);
                else if (args[i] == "--data") dataFile = args[i + 1];
            }

            if (dataFile == null)
            {
                Console.Error.WriteLine("usage: SqlServerStub --port PORT --data FILE");
                return 2;
            }

            port = StubServer.Start(dataFile, port);
            Console.WriteLine($"SQL Server stand-in listening on 127.0.0.1:{port}");
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
