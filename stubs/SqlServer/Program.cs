// Stand-in for SQL Server: listens for TDS clients (System.Data.SqlClient) on 127.0.0.1 and hands
// every statement and procedure call to PostgreSQL. Usage: SqlServer <port> <Npgsql connection string>
using System.Net;
using System.Net.Sockets;
using Npgsql;

namespace SqlServerStandIn;

public static class Program
{
    public static async Task Main(string[] args)
    {
        int port = int.Parse(args[0]);
        string pg = args[1];
        using (var con = new NpgsqlConnection(pg))
        {
            con.Open();
            using var cmd = new NpgsqlCommand(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "setup.sql")), con);
            cmd.ExecuteNonQuery();
        }
        // Binds only the loopback address, so other hosts cannot connect, unlike a SQL Server
        // instance set up to listen on its network addresses.
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine($"SQL Server stand-in on 127.0.0.1:{port}");
        while (true)
        {
            TcpClient client = await listener.AcceptTcpClientAsync();
            _ = Task.Run(() =>
            {
                try
                {
                    using (client)
                    {
                        new TdsSession(client.GetStream(), pg).Run();
                    }
                }
                catch (Exception ex) when (ex is IOException || ex is EndOfStreamException || ex is SocketException)
                {
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
            });
        }
    }
}
