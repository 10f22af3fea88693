/*
 * Runs DBMgr against a live SQL Server. Each test drops and recreates FacadeDb with a two-row emp
 * table, points the static Conn.Instance at it, opens it, clears Conn.Sql and DBTrans.Trans and
 * builds a DBMgr. Dispose closes and clears that static state again. Because this state is shared,
 * the class sits in the "sql" collection, which keeps it from running in parallel with other
 * classes of that collection. DBMgr reports 0 or a row count on success and -1 on failure, leaving
 * the reason in Err.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using Obnoza.FC.DB;
using Xunit;

namespace Obnoza.FC.Tests
{
    /// <summary>DB/DBMgr joined to SQL Server the way a caller joins it: Conn.Instance, OpenConnection, new DBMgr().</summary>
    [Collection("sql")]
    public class DbFacadeTests : IDisposable
    {
        /// <summary>
        /// Holds files a test writes, such as the sql.xml statement store, and is removed in
        /// Dispose.
        /// </summary>
        private readonly TempDir dir = new TempDir();
        private readonly DBMgr db;

        public DbFacadeTests()
        {
            // Dropping first means every test starts from the same two rows, whatever an earlier
            // test changed.
            SqlServerFixture.Run("IF EXISTS (SELECT name FROM sysdatabases WHERE name = 'FacadeDb') DROP DATABASE FacadeDb; CREATE DATABASE FacadeDb");
            // The N prefix keeps the Chinese name intact as a Unicode literal. The image and ntext
            // columns start empty for the large-field test.
            SqlServerFixture.Run("CREATE TABLE emp(id int PRIMARY KEY, name nvarchar(20), photo image, resume ntext);"
                + "INSERT INTO emp(id, name) VALUES(1, N'张三'); INSERT INTO emp(id, name) VALUES(2, 'li')", "FacadeDb");
            Conn.Instance = new SqlConnection(SqlServerFixture.ConnectionString("FacadeDb"));
            Conn.OpenConnection();
            // Clears what earlier tests may have left: the store set in
            // IndexedStatementsComeFromTheSqlStore and a transaction left by the DBTrans test.
            Conn.Sql = null;
            DBTrans.Trans = null;
            db = new DBMgr();
        }

        public void Dispose()
        {
            Conn.CloseConnection();
            Conn.Instance = null;
            Conn.Sql = null;
            dir.Dispose();
        }

        [Fact]
        public void ConnectOpensAndKeepsTheConnection()
        {
            DBMgr other = new DBMgr();
            // A second DBMgr's Connect replaces the shared Conn.Instance, and its Conn is that
            // same object, so the connection it opens is the static one.
            Assert.Equal(0, other.Connect(SqlServerFixture.ConnectionString("FacadeDb")));
            Assert.Same(other.Conn, Conn.Instance);
            Assert.Equal(ConnectionState.Open, Conn.Instance.State);
            Assert.Equal(-1, other.Connect("server=127.0.0.1;uid=sa;pwd=wrong"));
            Assert.StartsWith("连接数据库产生错误！", other.Err);
        }

        [Fact]
        public void NoQueryCountsTheRowsItChanged()
        {
            Assert.Equal(1, db.NoQuery("UPDATE emp SET name = 'wang' WHERE id = 2"));
            // Zero affected rows returns 0, not -1, but still sets Err to a not-found message.
            Assert.Equal(0, db.NoQuery("UPDATE emp SET name = 'x' WHERE id = 99"));
            Assert.Equal("没找到相应的行数！", db.Err);
            Assert.Equal(-1, db.NoQuery("UPDATE nosuchtable SET a = 1"));
            Assert.StartsWith("执行产生错误!", db.Err);
        }

        [Fact]
        public void FormatParametersMustFitTheStatement()
        {
            // Arguments fill {0}, {1} as in string.Format, so values land inside the quotes
            // written in the template.
            Assert.Equal(1, db.NoQuery("UPDATE emp SET name = '{1}' WHERE id = {0}", "2", "zhao"));
            Assert.Equal(0, db.Query("SELECT name FROM emp WHERE id = {0}", "2"));
            Assert.True(db.Reader.Read());
            Assert.Equal("zhao", db.Reader[0]);
            // The reader is closed before the next command because a SqlConnection without MARS
            // allows only one open reader.
            db.Reader.Close();
            // "o'neil" round-trips, so DBMgr must escape the quote in the argument; unescaped, it
            // would end the literal early.
            Assert.Equal(1, db.NoQuery("UPDATE emp SET name = '{1}' WHERE id = {0}", "2", "o'neil"));
            Assert.Equal("o'neil", db.QueryReturnOne("SELECT name FROM emp WHERE id = 2"));
            // A placeholder with no matching argument, here {1} with one argument, returns -1
            // instead of throwing.
            Assert.Equal(-1, db.NoQuery("UPDATE emp SET name = '{1}' WHERE id = {0}", "2"));
            Assert.StartsWith("参数不对", db.Err);
            Assert.Equal(-1, db.Query("SELECT * FROM emp WHERE id = {1}", "2"));
        }

        [Fact]
        public void QueryIntoReaderXmlAndDataSet()
        {
            Assert.Equal(0, db.Query("SELECT id, name FROM emp ORDER BY id"));
            Assert.True(db.Reader.Read());
            Assert.Equal("张三", db.Reader["name"]);
            db.Reader.Close();

            string xml = null;
            // The XML form is the DataSet layout: one Table element per row, with one element per
            // column.
            Assert.Equal(0, db.Query("SELECT id, name FROM emp WHERE id = 1", ref xml));
            Assert.Equal("<DataSet><Table><id>1</id><name>张三</name></Table></DataSet>", xml);
            Assert.Equal(-1, db.Query("SELECT count(*) FROM emp", ref xml));
            Assert.Equal("张三", db.QueryReturnOne("SELECT name FROM emp WHERE id = 1"));

            // Passing a stylesheet name adds an xml-stylesheet instruction and switches to Row
            // elements holding Column elements named by attribute.
            Assert.Equal(0, db.Query("SELECT id FROM emp WHERE id = 2", ref xml, "emp.xsl"));
            Assert.Contains("<?xml-stylesheet type='text/xsl' href='emp.xsl'?>", xml);
            Assert.Contains("<Table><Row><Column Name=\"id\">2</Column></Row></Table>", xml);

            DataSet ds = new DataSet();
            Assert.Equal(0, db.Query("SELECT * FROM emp", ref ds));
            Assert.Equal(2, ds.Tables[0].Rows.Count);
            Assert.Equal(-1, db.Query("SELECT * FROM nosuchtable", ref ds));
        }

        [Fact]
        public void IndexedStatementsComeFromTheSqlStore()
        {
            // Each Sql element is a statement template keyed by its index attribute.
            string file = dir.File("sql.xml",
                "<SQL><Sql index=\"emp.rename\">UPDATE emp SET name = '{1}' WHERE id = {0}</Sql>"
                + "<Sql index=\"emp.get\">SELECT name FROM emp WHERE id = {0}</Sql>"
                + "<Sql index=\"emp.named\">SELECT id FROM emp WHERE name = '{0}'</Sql>"
                + "<Sql index=\"emp.count\">SELECT count(*) AS n FROM emp;</Sql></SQL>");
            Conn.Sql = new SQL(file);
            DBMgr indexed = new DBMgr();

            Assert.Equal(1, indexed.NoQueryByIndex("emp.rename", "1", "liu"));
            Assert.Equal(0, indexed.QueryByIndex("emp.get", "1"));
            Assert.True(indexed.Reader.Read());
            Assert.Equal("liu", indexed.Reader[0]);
            indexed.Reader.Close();

            DataSet ds = new DataSet();
            // Given an array of indexes, DBMgr runs each statement with the same arguments and
            // gives one table per statement, in order. emp.count has no placeholder, so the "2" is
            // unused there.
            Assert.Equal(0, indexed.Query(new[] { "emp.count", "emp.get" }, ref ds, "2"));
            // count(*) comes back as int, so it is converted before comparing with 2L.
            Assert.Equal(2L, Convert.ToInt64(ds.Tables[0].Rows[0]["n"]));
            Assert.Equal("li", ds.Tables[1].Rows[0]["name"]);
            Assert.Equal(1, indexed.NoQueryByIndex("emp.rename", "2", "o'neil"));
            ds = new DataSet();
            // Stored statements escape quoted arguments too: the name "o'neil" finds row 2.
            Assert.Equal(0, indexed.Query("emp.named", ref ds, "o'neil"));
            Assert.Equal(2, Convert.ToInt32(ds.Tables[0].Rows[0]["id"]));

            Assert.Equal(-1, indexed.NoQueryByIndex("emp.none"));
            Assert.Contains("emp.none", indexed.Err);
            Assert.Equal(-1, indexed.QueryByIndex("emp.none"));
            // One unknown index in the array fails the whole call, and Err names it.
            Assert.Equal(-1, indexed.Query(new[] { "emp.get", "emp.none" }, ref ds, "1"));
            Assert.Equal("没有找到emp.none字段!", indexed.Err);
            Assert.Equal(-1, indexed.Query("emp.none", ref ds, "1"));
        }

        [Fact]
        public void QueryReturnOneGivesTheFirstValueOrTheDefault()
        {
            Assert.Equal("张三", db.QueryReturnOne("SELECT name FROM emp WHERE id = 1"));
            // Without a second argument, no row gives the string "-1"; a second argument replaces
            // that default for a missing row.
            Assert.Equal("-1", db.QueryReturnOne("SELECT name FROM emp WHERE id = 99"));
            Assert.Equal("none", db.QueryReturnOne("SELECT name FROM emp WHERE id = 99", "none"));
            Assert.Equal("li", db.QueryReturnOne("SELECT name FROM emp WHERE id = 2", "none"));
            // A failing statement also gives "-1" rather than throwing.
            Assert.Equal("-1", db.QueryReturnOne("SELECT * FROM nosuchtable"));
        }

        [Fact]
        public void LargeFieldsAreWrittenThroughAnAtParameter()
        {
            // Seed 1 makes the 10000 bytes the same on every run.
            byte[] photo = new byte[10000];
            new Random(1).NextBytes(photo);
            // The statement names its value with an @ parameter, and DBMgr binds the byte array to
            // it.
            Assert.Equal(0, db.UpdateLargeField("UPDATE emp SET photo = @photo WHERE id = 1", photo));
            Assert.Equal(photo, db.GetLargeField("SELECT photo FROM emp WHERE id = 1"));
            // No matching row gives null.
            Assert.Null(db.GetLargeField("SELECT photo FROM emp WHERE id = 99"));

            // At 6000 characters the text exceeds the 4000 an nvarchar(n) can hold, so this checks
            // that long ntext is written whole.
            string resume = new string('简', 6000);
            Assert.Equal(0, db.UpdateLargeText("UPDATE emp SET resume = @resume WHERE id = 2", resume));
            Assert.Equal(resume, db.QueryReturnOne("SELECT resume FROM emp WHERE id = 2"));

            // A placeholder without @ is refused with -1.
            Assert.Equal(-1, db.UpdateLargeField("UPDATE emp SET photo = :1 WHERE id = 1", photo));
            Assert.StartsWith("未指定参数！", db.Err);
        }

        [Fact]
        public void ExecProcReturnsTheOutputValues()
        {
            SqlServerFixture.Run("CREATE PROCEDURE add_one @a int, @b int OUTPUT, @c varchar(20) OUTPUT AS SELECT @b = @a + 1, @c = name FROM emp WHERE id = 2", "FacadeDb");
            string result = "";
            // The spec is the procedure name, then four fields per parameter: name, two codes and
            // a value, with the value left empty for the outputs. Output values come back
            // comma-joined in order, so input 41 yields "42" for @b, then "li" for @c.
            Assert.Equal(0, db.ExecProc("add_one,@a,8,1,41,@b,8,2,,@c,22,2,", ref result));
            Assert.Equal("42,li", result);
            Assert.Equal(-1, db.ExecProc("no_such_proc,@a,8,1,1", ref result));
            Assert.Contains("no_such_proc", db.Err);
        }

        [Fact]
        public void ServerDateInEveryForm()
        {
            DateTime now = DateTime.Now;
            // The default form is a zero-padded date and time of 19 characters.
            Assert.Matches(new Regex(@"^\d{4}-\d{2}-\d{2} \d{2}:\d{2}:\d{2}$"), db.GetSysDateTime());
            // This assumes the server's clock is within a minute of the test machine's.
            Assert.InRange(db.GetDateTimeFromSysDateTime(), now.AddMinutes(-1), now.AddMinutes(1));
            DateTime server = db.GetDateTimeFromSysDateTime();
            Assert.Equal(server.ToString("yyyy/MM/dd"), db.GetSysDateTime("yyyy/MM/dd"));
            // GetSysDate does not pad: June 5 gives "2020-6-5". Its argument replaces the "-"
            // separator, while GetSysDateNoBar pads to yyyyMMdd.
            Assert.Equal(server.Year + "-" + server.Month + "-" + server.Day, db.GetSysDate());
            Assert.Equal(server.Year + "." + server.Month + "." + server.Day, db.GetSysDate("."));
            Assert.Equal(server.ToString("yyyyMMdd"), db.GetSysDateNoBar());
            // Measured against the server's date, a birth date of today reads "1天", so days are
            // counted inclusively.
            Assert.Equal("1天", db.GetAge(server.Date));
        }

        [Fact]
        public void DBTransCommitsOrRollsBack()
        {
            // Commit keeps row 10 and RollBack drops row 11, so NoQuery runs inside the static
            // DBTrans transaction.
            DBTrans.BeginTransaction();
            Assert.Equal(1, db.NoQuery("INSERT INTO emp(id, name) VALUES(10, 'kept')"));
            DBTrans.Commit();
            DBTrans.BeginTransaction();
            Assert.Equal(1, db.NoQuery("INSERT INTO emp(id, name) VALUES(11, 'dropped')"));
            DBTrans.RollBack();
            Assert.Equal("kept", db.QueryReturnOne("SELECT name FROM emp WHERE id = 10"));
            Assert.Equal("gone", db.QueryReturnOne("SELECT name FROM emp WHERE id = 11", "gone"));

            // Err is reset first, so the check sees only this commit's failure. Closing the
            // connection makes Commit fail into DBTrans.Err instead of throwing.
            DBTrans.Err = "";
            DBTrans.BeginTransaction();
            Conn.CloseConnection();
            DBTrans.Commit();
            Assert.NotEqual("", DBTrans.Err);
            DBTrans.Trans = null;
        }
    }
}
