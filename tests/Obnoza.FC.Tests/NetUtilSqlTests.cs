/*
 * Runs NetUtil's database calls against the SQL Server given by SqlServerFixture: listing
 * databases, finding the data-file folder, creating and dropping a database, and three ways of
 * restoring one. Tests in the "sql" xUnit collection don't run in parallel with each other. Each
 * restore test first builds its own source database and backup file through Backup.
 */
using System.Collections.Generic;
using System.IO;
using Obnoza.FC.Classes;
using Xunit;

namespace Obnoza.FC.Tests
{
    [Collection("sql")]
    public class NetUtilSqlTests
    {
        private const string S = SqlServerFixture.Server, U = SqlServerFixture.Login, P = SqlServerFixture.Password;
        private readonly SqlServerFixture server;
        private readonly NetUtil net = new NetUtil();

        public NetUtilSqlTests(SqlServerFixture server)
        {
            this.server = server;
        }

        /// <summary>
        /// Paths from the fixture are turned into backslash form before they are sent to SQL Server
        /// or compared with its answers.
        /// </summary>
        private static string Windows(string path)
        {
            return path.Replace('/', '\\');
        }

        /// <summary>A database holding one row, backed up to a file; returns the backup's Windows-style path.</summary>
        private string Backup(string database, string value)
        {
            // An existing database is kept, but table t is recreated, so after each call it holds
            // exactly one row with the given value.
            SqlServerFixture.Run("IF NOT EXISTS (SELECT name FROM sysdatabases WHERE name = '" + database + "') CREATE DATABASE " + database);
            SqlServerFixture.Run("DROP TABLE IF EXISTS t; CREATE TABLE t(v nvarchar(20)); INSERT INTO t VALUES(N'" + value + "')", database);
            string file = Path.Combine(server.DataFolder, database + ".bak");
            SqlServerFixture.Run("BACKUP DATABASE " + database + " TO DISK = N'" + Windows(file) + "'");
            return Windows(file);
        }

        [Fact]
        public void GetDbNamseOfServerListsTheDatabases()
        {
            List<string> names = net.GetDbNamseOfServer(S, U, P);
            Assert.Contains("master", names);
            // "localhost" works as the server name as well as the fixture's name.
            Assert.Contains("master", net.GetDbNamseOfServer("localhost", U, P));
        }

        [Fact]
        public void GetDbFilePathGivesTheFolderOfTheDataFile()
        {
            // The result is the folder of master's data file, ending in a backslash.
            Assert.Equal(Windows(server.DataFolder) + "\\", net.GetDbFilePath(S, U, P, "master"));
        }

        [Fact]
        public void CreateCheckAndDeleteADatabase()
        {
            // CreateDb returns -1 both when it creates the database and when the database already
            // exists, so the test checks for the database and its .mdf file instead.
            Assert.Equal(-1, net.CreateDb(S, U, P, "NetDb"));
            Assert.True(net.IsDbExists(S, U, P, "NetDb"));
            Assert.True(File.Exists(Path.Combine(server.DataFolder, "NetDb.mdf")));
            Assert.Equal(-1, net.CreateDb(S, U, P, "NetDb"));
            net.DeleteDb(S, U, P, "NetDb");
            Assert.False(net.IsDbExists(S, U, P, "NetDb"));
            // DeleteDb removes the data file as well as the database.
            Assert.False(File.Exists(Path.Combine(server.DataFolder, "NetDb.mdf")));
        }

        [Fact]
        public void RestoreSqlDbRunsTheRestoreStatement()
        {
            string backup = Backup("RestoreSource", "from backup");
            // This overload runs the given RESTORE statement exactly as it is passed.
            net.RestoreSqlDb(S, U, P, "RESTORE DATABASE [Restored1] FROM DISK = N'" + backup + "' WITH REPLACE");
            Assert.Equal("from backup", SqlServerFixture.Run("SELECT v FROM t", "Restored1"));
        }

        [Fact]
        public void RestoreSqlDbWithSqlRestoresOverANewDatabase()
        {
            string backup = Backup("RestoreSource2", "second");
            net.RestoreSqlDbWithSql(S, U, P, "Restored2", backup);
            Assert.Equal("second", SqlServerFixture.Run("SELECT v FROM t", "Restored2"));
            // The backup is restored under a new name, and its files land in the server's data
            // folder.
            Assert.Equal(Windows(server.DataFolder) + "\\", net.GetDbFilePath(S, U, P, "Restored2"));
        }

        [Fact]
        public void RestoreSqlDbThroughSqlDmo()
        {
            string backup = Backup("RestoreSource3", "third");
            net.RestoreSqlDb(S, U, P, "Restored3", backup);
            Assert.Equal("third", SqlServerFixture.Run("SELECT v FROM t", "Restored3"));
            // This overload puts the restored data file in a DATA subfolder of the data folder,
            // unlike RestoreSqlDbWithSql.
            Assert.True(File.Exists(Path.Combine(server.DataFolder, "DATA", "Restored3.mdf")));
        }
    }
}
