/*
 * Exercises SqlDbUtil against the UtilDb database on the fixture's server: connection strings,
 * connection tests, the shared connection, transactions, schema lookups, queries, inserts and
 * running a script file. xUnit creates a new instance for each test, so the constructor recreates
 * an empty people table every time and no test sees another's rows. Failures show up as -1 or
 * null, with the reason in ErrMsg or in the ref message, starting with a fixed prefix.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using Obnoza.FC.Classes;
using Xunit;

namespace Obnoza.FC.Tests
{
    [Collection("sql")]
    public class SqlDbUtilTests
    {
        private const string S = SqlServerFixture.Server, U = SqlServerFixture.Login, P = SqlServerFixture.Password;

        public SqlDbUtilTests()
        {
            SqlServerFixture.Run("IF NOT EXISTS (SELECT name FROM sysdatabases WHERE name = 'UtilDb') CREATE DATABASE UtilDb");
            SqlServerFixture.Run("DROP TABLE IF EXISTS people; CREATE TABLE people(id int PRIMARY KEY, name nvarchar(50))", "UtilDb");
        }

        /// <summary>
        /// The connection string for UtilDb with the fixture's SQL login.
        /// </summary>
        private static string ConnString => SqlDbUtil.GetConnStrForNet(S, "UtilDb", U, P);

        [Fact]
        public void ConnectionStringBuildersFillTheirTemplates()
        {
            Assert.Equal("Data Source=h;Initial Catalog=d;User ID=u;Password=p", SqlDbUtil.GetConnStrForNet("h", "d", "u", "p"));
            Assert.Equal("server=h;database=d;uid=u;pwd=p", SqlDbUtil.GetConnStrStandard("h", "d", "u", "p"));
            // The Windows-authentication template keeps its spaces exactly, including the one at
            // the end.
            Assert.Equal("Data Source=h; Initial Catalog= d; Integrated Security=SSPI ", SqlDbUtil.GetConnStrWinAuth("h", "d"));
        }

        [Fact]
        public void TestConnectionTellsGoodFromBadLoginsAndDatabases()
        {
            string msg = null;
            // On failure msg is set through ref; the server overload reports a server failure and
            // the database overload a database failure, each with its own prefix.
            Assert.Equal(1, SqlDbUtil.TestConnection(S, U, P, ref msg));
            Assert.Equal(-1, SqlDbUtil.TestConnection(S, U, "wrong", ref msg));
            Assert.StartsWith("连接数据库服务器失败，", msg);

            Assert.Equal(1, SqlDbUtil.TestConnection(ConnString, ref msg));
            Assert.Equal(-1, SqlDbUtil.TestConnection(SqlDbUtil.GetConnStrForNet(S, "UtilDb", U, "wrong"), ref msg));

            Assert.Equal(1, SqlDbUtil.TestConnection(S, "UtilDb", U, P, ref msg));
            Assert.Equal(-1, SqlDbUtil.TestConnection(S, "NoSuchDb", U, P, ref msg));
            Assert.StartsWith("连接数据库失败，", msg);

            // The instance form tests the connection string it was built with and keeps the reason
            // in ErrMsg.
            Assert.Equal(1, new SqlDbUtil(ConnString).TestConnection());
            SqlDbUtil bad = new SqlDbUtil(SqlDbUtil.GetConnStrForNet(S, "UtilDb", U, "wrong"));
            Assert.Equal(-1, bad.TestConnection());
            Assert.StartsWith("打开sql连接失败，", bad.ErrMsg);
        }

        [Fact]
        public void OpenAndCloseTheSharedConnection()
        {
            SqlDbUtil util = new SqlDbUtil(ConnString);
            Assert.Equal(1, util.OpenConntion());
            Assert.Equal(1, util.Insert("INSERT INTO people VALUES(1, N'张三')"));
            Assert.Equal(1, util.CloseConnection());
            // Closing an already closed connection still returns 1.
            Assert.Equal(1, util.CloseConnection());
            Assert.Equal(-1, new SqlDbUtil(SqlDbUtil.GetConnStrForNet(S, "UtilDb", U, "wrong")).OpenConntion());
        }

        [Fact]
        public void TransactionsCommitOrRollBackTheInserts()
        {
            SqlDbUtil util = new SqlDbUtil(ConnString);
            util.OpenConntion();
            Assert.Equal(1, util.BeginTransaction());
            // Each transaction here calls JohnTransSelf after BeginTransaction and before Insert.
            util.JohnTransSelf();
            Assert.Equal(1, util.Insert("INSERT INTO people VALUES(1, 'kept')"));
            util.Commit();

            Assert.Equal(1, util.BeginTransaction(true));
            util.JohnTransSelf();
            Assert.Equal(1, util.Insert("INSERT INTO people VALUES(2, 'dropped')"));
            // Each rolled-back transaction is followed by LeaveTransSelf; the committed one is
            // not.
            util.RollBack();
            util.LeaveTransSelf();

            Assert.Equal(1, util.BeginTransaction());
            util.JohnTransSelf();
            Assert.Equal(1, util.Insert("INSERT INTO people VALUES(3, 'dropped too')"));
            util.RollBack();
            util.LeaveTransSelf();

            // Only the committed row remains, whether or not the transaction was begun with true.
            DataTable rows = util.Query("SELECT name FROM people ORDER BY id");
            Assert.Equal(new[] { "kept" }, Names(rows));
            // Commit after the connection has been closed fails and leaves its reason in ErrMsg.
            util.BeginTransaction();
            util.CloseConnection();
            util.Commit();
            Assert.StartsWith("提交sql事务失败，", util.ErrMsg);

            SqlDbUtil closed = new SqlDbUtil(ConnString);
            // BeginTransaction needs an open connection; without OpenConntion it gives -1.
            Assert.Equal(-1, closed.BeginTransaction());
            Assert.StartsWith("开启sql事务失败，", closed.ErrMsg);
        }

        [Fact]
        public void TablesAndColumnsOfADatabase()
        {
            // The connection goes to master, GetTableNamesOfDb is given UtilDb by name, and the
            // column lookup for people then follows on the same object.
            SqlDbUtil util = new SqlDbUtil(SqlDbUtil.GetConnStrForNet(S, "master", U, P));
            List<string> tables = util.GetTableNamesOfDb("UtilDb");
            Assert.Contains("people", tables);
            Assert.Equal(new List<string> { "id", "name" }, util.GetColumnNameOfTable("people"));
            // An unknown table or database gives null, and the table case leaves its reason in
            // ErrMsg.
            Assert.Null(util.GetColumnNameOfTable("nosuchtable"));
            Assert.StartsWith("读取数据库表信息出现错误，", util.ErrMsg);
            Assert.Null(util.GetTableNamesOfDb("NoSuchDb"));
        }

        [Fact]
        public void QueryReturnsRowsOrNull()
        {
            SqlDbUtil util = new SqlDbUtil(ConnString);
            // An empty result also gives null, but with ErrMsg empty, which tells it apart from a
            // failed query.
            Assert.Null(util.Query("SELECT * FROM people"));
            Assert.Equal(string.Empty, util.ErrMsg);
            // Query and Insert work here without a call to OpenConntion first.
            util.Insert("INSERT INTO people VALUES(7, 'seven')");
            Assert.Equal(new[] { "seven" }, Names(util.Query("SELECT name FROM people")));
            Assert.Null(util.Query("SELECT * FROM nosuchtable"));
            Assert.StartsWith("获取sql server 数据库检索数据出现错误，", util.ErrMsg);
        }

        [Fact]
        public void InsertGivesMinusTwoOnADuplicateKey()
        {
            SqlDbUtil util = new SqlDbUtil(ConnString);
            util.OpenConntion();
            Assert.Equal(1, util.Insert("INSERT INTO people VALUES(3, 'a')"));
            // A duplicate primary key gives -2, while a missing table gives -1 with the reason in
            // ErrMsg.
            Assert.Equal(-2, util.Insert("INSERT INTO people VALUES(3, 'b')"));
            Assert.Equal(-1, util.Insert("INSERT INTO nosuchtable VALUES(3)"));
            Assert.StartsWith("执行SQL语句失败，", util.ErrMsg);
        }

        [Fact]
        public void ExecSqlFileByDMORunsTheScriptInTheDatabase()
        {
            using (TempDir dir = new TempDir())
            {
                string script = dir.File("script.sql", "INSERT INTO people VALUES(9, 'FenranexNode')");
                SqlDbUtil.ExecSqlFileByDMO(S, U, P, "UtilDb", script, Encoding.UTF8);
                Assert.Equal("UtilDb", SqlServerFixture.Run("SELECT name FROM people WHERE id = 9", "UtilDb"));
                // A script path that doesn't exist throws FileNotFoundException.
                Assert.Throws<FileNotFoundException>(() => SqlDbUtil.ExecSqlFileByDMO(S, U, P, "UtilDb", dir["none.sql"], Encoding.UTF8));
            }
        }

        /// <summary>
        /// Collects the name column of each row, in row order.
        /// </summary>
        private static string[] Names(DataTable rows)
        {
            List<string> names = new List<string>();
            foreach (DataRow row in rows.Rows)
            {
                names.Add((string)row["name"]);
            }
            return names.ToArray();
        }
    }
}
