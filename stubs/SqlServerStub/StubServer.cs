// Stand-in for SQL Server (not the real server): listens on 127.0.0.1 and serves each client on
// its own session.
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace SqlServerStub
{
    public static class StubServer
    {
        /// <summary>
        /// Loads the data file and starts listening on 127.0.0.1; port 0 takes a free port. Returns
        /// the port.
        /// </summary>
        public static int Start(string dataFile, int port = 0)
        {
            var database = new StubDatabase(dataFile);
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Task.Run(async () =>
            {
                while (true)
                {
                    var client = await listener.AcceptTcpClientAsync();
                    _ = Task.Run(() => new TdsSession(client, database).Run());
                }
            });
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }
    }
}
