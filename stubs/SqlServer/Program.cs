// Stand-in for Microsoft SQL Server, which cannot run on these machines. It listens on loopback
// (127.0.0.1 and ::1), speaks enough TDS 7.x for System.Data.SqlClient (no TLS: its pre-login answer
// says encryption is not supported), accepts one login, and hands the work to SQLite, one database
// file per database. It understands the T-SQL that Obnoza.FC sends and little more.
//
//   dotnet SqlServerStandIn.dll --port 1433 --data <folder> --login sa --password <password>
//
// UNC paths (\\host\SHARE\file) are resolved through the share folder named by the environment
// variable OBNOZA_SHARES, which the net.exe stand-in keeps (one file per share holding its path).
using System.Net;
using System.Net.Sockets;

namespace SqlServerStandIn;

public static class Program
{
    public static int Main(string[] args)
    {
        var settings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            ["port"] = "1433", ["data"] = "data", ["login"] = "sa", ["password"] = "",
        };
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            settings[args[i].TrimStart('-')] = args[i + 1];
        }
        var server = new Server(Path.GetFullPath(settings["data"]), settings["login"], settings["password"]);
        int port = int.Parse(settings["port"]);

        var listeners = new List<TcpListener> { new TcpListener(IPAddress.Loopback, port) };
        if (Socket.OSSupportsIPv6)
        {
            listeners.Add(new TcpListener(IPAddress.IPv6Loopback, port));
        }
        foreach (var listener in listeners)
        {
            if (listener.LocalEndpoint.AddressFamily == AddressFamily.InterNetworkV6)
            {
                listener.Server.DualMode = false;
            }
            listener.Start();
            new Thread(() => Accept(listener, server)) { IsBackground = true }.Start();
        }
        Console.WriteLine("SQL Server stand-in listening on port " + port + ", data in " + server.DataFolder);
        Thread.Sleep(Timeout.Infinite);
        return 0;
    }

    private static void Accept(TcpListener listener, Server server)
    {
        while (true)
        {
            TcpClient client = listener.AcceptTcpClient();
            client.NoDelay = true;
            new Thread(() =>
            {
                using (client)
                {
                    try
                    {
                        new Session(server, client.GetStream()).Run();
                    }
                    catch (IOException)
                    {
                    }
                }
            }) { IsBackground = true }.Start();
        }
    }
}
