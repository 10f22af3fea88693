/*
 * Runs the SysUtil, SqlDbUtil, NetUtil and FileUtil calls that start external programs, with the
 * programs found on PATH or under stubs/programs. SysUtilProgramTests shares the "sql"
 * collection's SqlServerFixture, whose Shares folder shows the effect of sharing a folder.
 * FileUtilRarTests writes WinRAR's open command into HKEY_CLASSES_ROOT in its constructor, so the
 * overloads without a rar path can find rar.exe. xUnit builds a new instance for each test, so
 * each test gets a fresh TempDir and a rewritten registry entry, and Dispose removes the folder.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Win32;
using Obnoza.FC.Classes;
using Xunit;

namespace Obnoza.FC.Tests
{
    /// <summary>The jobs that start Windows programs, run on the stand-ins in stubs/programs (on PATH).</summary>
    [Collection("sql")]
    public class SysUtilProgramTests
    {
        private readonly SqlServerFixture server;

        public SysUtilProgramTests(SqlServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public void ExeCommandRunsTheLineThroughCmd()
        {
            using (TempDir dir = new TempDir())
            {
                // ExeCommand hands the line to cmd, and the quotes keep the folder name with a
                // space as one argument.
                SysUtil.ExeCommand("mkdir \"" + dir["made here"] + "\"");
                Assert.True(Directory.Exists(dir["made here"]));
            }
        }

        [Fact]
        public void StartupAppWaitsForTheProgram()
        {
            using (TempDir dir = new TempDir())
            {
                // StartupApp has to return only after the program exits, since the file is checked
                // right away.
                SysUtil.StartupApp("touch", dir["a.txt"]);
                Assert.True(File.Exists(dir["a.txt"]));
                // The third argument is written to the program's standard input; head copies its
                // first line into the file, newline included.
                SysUtil.StartupApp("sh", "-c \"head -n 1 > " + dir["b.txt"] + "\"", "first line");
                Assert.Equal("first line\n", File.ReadAllText(dir["b.txt"]));
            }
        }

        [Fact]
        public void MuchErrorOutputDoesNotStallTheProgram()
        {
            // Each command writes 100000 lines to standard error, which would block the program if
            // the stream were redirected and never read. Both run as tasks with a 60-second limit,
            // so a stall fails the test instead of hanging it.
            Task command = Task.Run(() => SysUtil.ExeCommand("sh -c \"seq 100000 >&2\""));
            Task app = Task.Run(() => SysUtil.StartupApp("sh", "-c \"seq 100000 >&2\"", null));
            Assert.True(Task.WaitAll(new[] { command, app }, TimeSpan.FromSeconds(60)));
        }

        [Fact]
        public void OpenIEBrowsesToTheAddress()
        {
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
            free.Stop();
            using (HttpListener listener = new HttpListener())
            using (TempDir dir = new TempDir())
            {
                // OBNOZA_BROWSER_LOG names the file in which the test later expects the requested
                // URL and the page body, one per line.
                Environment.SetEnvironmentVariable("OBNOZA_BROWSER_LOG", dir["browser.log"]);
                listener.Prefixes.Add(url);
                listener.Start();
                // OpenIE has to return before the page is served, because the response is written
                // only afterwards; GetContext then blocks until the request arrives.
                SysUtil.OpenIE(url + "index.html");
                HttpListenerContext ctx = listener.GetContext();
                byte[] page = Encoding.UTF8.GetBytes("<html>obnoza</html>");
                ctx.Response.OutputStream.Write(page, 0, page.Length);
                ctx.Response.Close();
                // The log may appear after the response, so it is polled every 100 ms, up to 100
                // times, about ten seconds in all.
                for (int i = 0; i < 100 && !File.Exists(dir["browser.log"]); i++)
                {
                    Thread.Sleep(100);
                }
                Assert.Equal(new[] { url + "index.html", "<html>obnoza</html>" }, File.ReadAllLines(dir["browser.log"]));
            }
        }

        [Fact]
        public void SetLocalFolderShareStateSharesAndUnshares()
        {
            using (TempDir dir = new TempDir())
            {
                // Sharing leaves a file named after the share in the fixture's Shares folder,
                // holding the shared folder's path; unsharing removes that file.
                SysUtil.SetLocalFolderShareState(dir.Path, "ObnozaDocs", true);
                Assert.Equal(dir.Path, File.ReadAllText(Path.Combine(server.Shares, "ObnozaDocs")).Trim());
                SysUtil.SetLocalFolderShareState(dir.Path, "ObnozaDocs", false);
                Assert.False(File.Exists(Path.Combine(server.Shares, "ObnozaDocs")));
            }
        }

        [Fact]
        public void ExecSqlFileRunsTheScriptThroughOsql()
        {
            SqlServerFixture.Run("IF NOT EXISTS (SELECT name FROM sysdatabases WHERE name = 'OsqlDb') CREATE DATABASE OsqlDb");
            using (TempDir dir = new TempDir())
            {
                // The script is split into batches at GO lines in either case, and it drops,
                // creates and fills table s.
                string script = dir.File("setup.sql", "DROP TABLE IF EXISTS s\nGO\nCREATE TABLE s(v int)\ngo\nINSERT INTO s VALUES(1)\nINSERT INTO s VALUES(2)\nGO\n");
                Assert.Equal(1, SqlDbUtil.ExecSqlFile(SqlServerFixture.Server, SqlServerFixture.Login, SqlServerFixture.Password, "OsqlDb", script));
                // Two rows show that every batch after the first GO ran.
                Assert.Equal(2, SqlServerFixture.Run("SELECT count(*) FROM s", "OsqlDb"));

                // A file without the .sql extension, a password containing "&" and a null path
                // each give -1.
                Assert.Equal(-1, SqlDbUtil.ExecSqlFile(SqlServerFixture.Server, SqlServerFixture.Login, SqlServerFixture.Password, "OsqlDb", dir.File("setup.txt")));
                Assert.Equal(-1, SqlDbUtil.ExecSqlFile(SqlServerFixture.Server, SqlServerFixture.Login, "x&del", "OsqlDb", script));
                Assert.Equal(-1, SqlDbUtil.ExecSqlFile(SqlServerFixture.Server, SqlServerFixture.Login, SqlServerFixture.Password, "OsqlDb", null));
            }
        }

        [Fact]
        public void RestoreSqlDbWithSqlThroughAShareAndXpCmdshell()
        {
            SqlServerFixture.Run("IF NOT EXISTS (SELECT name FROM sysdatabases WHERE name = 'ShareSource') CREATE DATABASE ShareSource");
            SqlServerFixture.Run("DROP TABLE IF EXISTS t; CREATE TABLE t(v nvarchar(20)); INSERT INTO t VALUES(N'共享')", "ShareSource");
            using (TempDir dir = new TempDir())
            {
                // The backup lies in the test's temporary folder rather than the server's data
                // folder, with its path in backslash form.
                string backup = Path.Combine(dir.Path, "share.bak").Replace('/', '\\');
                SqlServerFixture.Run("BACKUP DATABASE ShareSource TO DISK = N'" + backup + "'");

                // This overload takes a Windows user name and password before the SQL login, and
                // it restores through a share and xp_cmdshell.
                new NetUtil().RestoreSqlDbWithSql(SqlServerFixture.Server, "winuser", "winpwd", SqlServerFixture.Login, SqlServerFixture.Password, "ShareRestored", backup);

                Assert.Equal("共享", SqlServerFixture.Run("SELECT v FROM t", "ShareRestored"));
                // After the restore the ShareObnoza share is gone, and calling xp_cmdshell fails
                // with an error that names it.
                Assert.False(File.Exists(Path.Combine(server.Shares, "ShareObnoza")));
                Exception off = Assert.ThrowsAny<Exception>(() => SqlServerFixture.Run("master..xp_cmdshell 'net use \\\\127.0.0.1\\ShareObnoza /del'"));
                Assert.Contains("xp_cmdshell", off.Message);

                // A restore from a missing backup throws, yet the share is still removed and
                // xp_cmdshell still fails afterwards, as it does after success.
                Assert.ThrowsAny<Exception>(() => new NetUtil().RestoreSqlDbWithSql(SqlServerFixture.Server, "winuser", "winpwd", SqlServerFixture.Login, SqlServerFixture.Password, "ShareRestored", backup.Replace("share.bak", "none.bak")));
                Assert.False(File.Exists(Path.Combine(server.Shares, "ShareObnoza")));
                Assert.Contains("xp_cmdshell", Assert.ThrowsAny<Exception>(() => SqlServerFixture.Run("master..xp_cmdshell 'net use \\\\127.0.0.1\\ShareObnoza /del'")).Message);
            }
        }
    }

    public class FileUtilRarTests : IDisposable
    {
        /// <summary>
        /// The rar.exe under stubs/programs in the fixture's root folder, passed explicitly to the
        /// overloads that take a rar path.
        /// </summary>
        private static readonly string Rar = Path.Combine(SqlServerFixture.Root, "stubs", "programs", "rar.exe");
        /// <summary>
        /// The key under HKEY_CLASSES_ROOT whose default value holds the command that opens an
        /// archive with WinRAR.
        /// </summary>
        private const string RegPath = "Applications\\WinRAR.exe\\Shell\\Open\\Command";
        private readonly TempDir dir = new TempDir();
        private readonly FileUtil util = new FileUtil();

        public FileUtilRarTests()
        {
            // An empty value name writes the key's default value: the quoted rar.exe path followed
            // by "%1".
            SysUtil.SetRegistryKey(Registry.ClassesRoot, RegPath, "", "\"" + Rar + "\" \"%1\"");
            dir.File("src/a.txt", "alpha");
            dir.File("src/sub/b.txt", "beta");
            Directory.CreateDirectory(dir["out"]);
        }

        public void Dispose()
        {
            dir.Dispose();
        }

        [Fact]
        public void CompressAndUnCompressUseRarUnderTheWorkingFolder()
        {
            string old = Directory.GetCurrentDirectory();
            // Compress and UnCompress take no rar path, so this test puts rar.exe in a _dll folder
            // under a new working folder.
            Directory.CreateDirectory(dir["work/_dll"]);
            File.Copy(Rar, dir["work/_dll/rar.exe"]);
            Directory.SetCurrentDirectory(dir["work"]);
            try
            {
                util.Compress(dir["out/p.rar"], dir["src/a.txt"], "pw");
                util.UnCompress(dir["out/p.rar"], dir["back"], "pw");
                Assert.Equal("alpha", File.ReadAllText(dir["back/a.txt"]));
                // A wrong password makes UnCompress throw a plain Exception.
                Assert.Throws<Exception>(() => util.UnCompress(dir["out/p.rar"], dir["back2"], "wrong"));
            }
            finally
            {
                // The working folder belongs to the whole process, so it is restored even when an
                // assertion fails.
                Directory.SetCurrentDirectory(old);
            }
        }

        [Fact]
        public void PasswordedArchiveWithEncryptedHeadersRoundTrips()
        {
            // Packs the src folder with a password and best compression; afterwards a.txt is no
            // longer in src.
            util.CompressFileRar(Rar, "pw", RarMode.Best, dir["src"], dir.Path, dir["out"], "enc.rar", true);
            Assert.False(File.Exists(dir["src/a.txt"]));

            // Without the password nothing is unpacked, and no exception is thrown.
            util.DecompressFileRar(Rar, dir["out/enc.rar"], dir["nopw"], "enc.rar");
            Assert.Empty(Directory.GetFileSystemEntries(dir["nopw"]));

            // With the password the call returns the target folder, and the entries keep their
            // src/sub paths.
            Assert.Equal(dir["back"], util.DecompressFileRar(Rar, dir["out/enc.rar"], dir["back"], "enc.rar", "pw", false));
            Assert.Equal("beta", File.ReadAllText(dir["back/src/sub/b.txt"]));
        }

        [Fact]
        public void ArchivesFromTheRegistryPathKeepFullPaths()
        {
            // Archives made through the registry command hold the full source path without its
            // leading slash, so the expected file lies under that path inside the target folder.
            string inside = dir["src"].TrimStart('/');
            util.CompressFileRar(dir["src"], dir["out"], "reg.rar");
            util.DecompressFileRar(dir["out/reg.rar"], dir["back"], "reg.rar");
            Assert.Equal("alpha", File.ReadAllText(Path.Combine(dir["back"], inside, "a.txt")));

            // A null rar path also falls back to the registry command.
            util.CompressFileRar(null, dir["src"], dir["out"], "app.rar");
            util.DecompressFileRar(null, dir["out/app.rar"], dir["back2"], "app.rar");
            Assert.Equal("beta", File.ReadAllText(Path.Combine(dir["back2"], inside, "sub/b.txt")));
        }

        [Fact]
        public void DecompressIntoAFolderNamedAfterTheArchive()
        {
            util.CompressFileRar(Rar, null, RarMode.Store, dir["src"], null, dir["out"], "named.rar", false);
            // The extra true unpacks into a folder named after the archive without its extension:
            // back/named.
            util.DecompressFileRar(Rar, dir["out/named.rar"], dir["back"], "named.rar", true);
            Assert.Equal("alpha", File.ReadAllText(dir["back/named/src/a.txt"]));
        }

        [Fact]
        public void ASingleFileIsPackedAndUnpackedByteForByte()
        {
            byte[] bytes = { 0, 1, 2, 254, 255, 13, 10 };
            File.WriteAllBytes(dir["one file.bin"], bytes);
            // Names with spaces, in both the source file and the target folder, have to survive
            // the command line.
            util.CompressFileRar(Rar, null, RarMode.Normal, dir["one file.bin"], null, dir["out"], "one.rar", false);
            util.DecompressFileRar(Rar, dir["out/one.rar"], dir["my back"], "one.rar");
            Assert.Equal(bytes, File.ReadAllBytes(dir["my back/one file.bin"]));
        }

        [Fact]
        public void DecompressForLongPathUnpacksACopyAndRemovesIt()
        {
            util.CompressFileRar(Rar, null, RarMode.Store, dir["src"], null, dir["out"], "long.rar", false);
            // The archive path is joined with a backslash; the call returns the target folder, and
            // the copy of long.rar made there is removed.
            Assert.Equal(dir["back"], util.DecompressFileRarForLongPath(Rar, dir["out"] + "\\long.rar", dir["back"], "long.rar"));
            Assert.Equal("beta", File.ReadAllText(dir["back/src/sub/b.txt"]));
            Assert.False(File.Exists(dir["back/long.rar"]));
        }

        [Fact]
        public void MissingOrFailingRarIsReported()
        {
            // An existing text file with the archive's name makes rar fail, which is reported as a
            // plain Exception.
            dir.File("out/text.rar", "not an archive");
            Assert.Throws<Exception>(() => util.CompressFileRar(Rar, null, RarMode.Normal, dir["src"], null, dir["out"], "text.rar", false));
            // Once the key is deleted, the overloads without a rar path throw
            // FileNotFoundException; the constructor writes the key again for the next test.
            Registry.ClassesRoot.DeleteSubKeyTree("Applications\\WinRAR.exe");
            Assert.Throws<FileNotFoundException>(() => util.CompressFileRar(dir["src"], dir["out"], "x.rar"));
            Assert.Throws<FileNotFoundException>(() => util.DecompressFileRar(dir["out/x.rar"], dir["back"], "x.rar"));
        }
    }
}
