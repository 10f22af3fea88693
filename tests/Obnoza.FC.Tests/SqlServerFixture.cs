/*
 * Runs a SQL Server process built under stubs/SqlServer for the tests of the "sql" collection,
 * with its own temp data folder and a temp shares folder exported in OBNOZA_SHARES. The
 * constructor launches the process and blocks until port 1433 accepts TCP connections. Through
 * SqlServerCollection, xUnit creates one instance for the whole collection and calls Dispose after
 * its last test, which kills the process and deletes both folders. ConnectionString and Run are
 * static, so tests use them without the instance.
 */
using System;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Xunit;

namespace Obnoza.FC.Tests
{
    /// <summary>
    /// Starts the SQL Server stand-in (stubs/SqlServer) on 127.0.0.1:1433 with a fresh data folder
    /// for the tests of the "sql" collection, and stops it afterwards. App.config's SQLConnString1
    /// names the same login.
    /// </summary>
    public sealed class SqlServerFixture : IDisposable
    {
        public const string Server = "127.0.0.1";
        public const string Login = "sa";
        public const string Password = "ObnozaTest1";

        public static readonly string Root = FindRoot();
        /// <summary>
        /// A GUID suffix keeps this run's data folder apart from the folders of other runs.
        /// </summary>
        public readonly string DataFolder = Path.Combine(Path.GetTempPath(), "obnoza-sql-" + Guid.NewGuid().ToString("N"));
        public readonly string Shares = Path.Combine(Path.GetTempPath(), "obnoza-shares-" + Guid.NewGuid().ToString("N"));
        private readonly Process process;

        public SqlServerFixture()
        {
            Directory.CreateDirectory(Shares);
            // It is set before Process.Start, so the child process inherits it along with the code
            // running in this process.
            Environment.SetEnvironmentVariable("OBNOZA_SHARES", Shares);
            // The folder above the test output folder gives the build configuration, e.g. Debug
            // for bin/Debug/net10.0, so the server is taken from the matching build.
            string configuration = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory).Parent.Name;
            string dll = Path.Combine(Root, "stubs", "SqlServer", "bin", configuration, "net10.0", "SqlServerStandIn.dll");
            process = Process.Start(new ProcessStartInfo("dotnet", "\"" + dll + "\" --port 1433 --data \"" + DataFolder + "\" --login " + Login + " --password " + Password)
            {
                UseShellExecute = false,
            });
            // Polls until the server listens, waiting 100 ms after each refused connection. At i =
            // 200 the filter no longer matches, so the SocketException escapes and the fixture
            // fails after about 20 s.
            for (int i = 0; ; i++)
            {
                try
                {
                    using (new TcpClient(Server, 1433))
                    {
                        break;
                    }
                }
                catch (SocketException) when (i < 200)
                {
                    Thread.Sleep(100);
                }
            }
        }

        public static string ConnectionString(string database = "master")
        {
            // Uses SQL login credentials, and the database defaults to master.
            return "server=" + Server + ";database=" + database + ";uid=" + Login + ";pwd=" + Password;
        }

        /// <summary>Runs T-SQL on the stand-in, outside the code under test.</summary>
        public static object Run(string sql, string database = "master")
        {
            using (SqlConnection c = new SqlConnection(ConnectionString(database)))
            {
                c.Open();
                // ExecuteScalar returns the first column of the first row, e.g. a count, or null
                // for statements that return no rows.
                return new SqlCommand(sql, c).ExecuteScalar();
            }
        }

        public void Dispose()
        {
            // Pooled connections would otherwise stay tied to the process that is about to be
            // killed.
            SqlConnection.ClearAllPools();
            process.Kill();
            process.WaitForExit();
            // The folder is deleted only after WaitForExit, once the process no longer holds its
            // files.
            Directory.Delete(DataFolder, true);
            Directory.Delete(Shares, true);
        }

        private static string FindRoot()
        {
            DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            // Walks up from the output folder to the first ancestor that holds stubs, the
            // repository root.
            while (!Directory.Exists(Path.Combine(dir.FullName, "stubs")))
            {
                dir = dir.Parent;
            }
            return dir.FullName;
        }
    }

    /// <summary>
    /// Binds the fixture to the "sql" name used by [Collection("sql")].
    /// </summary>
    [CollectionDefinition("sql")]
    public class SqlServerCollection : ICollectionFixture<SqlServerFixture>
    {
    }
}
