/*
 * Exercises SqlHelper's command overloads against a helper_items table on the SQL Server that
 * SqlServerFixture runs for the "sql" collection. xUnit builds a new instance for each test, so
 * the constructor recreates the table and every test starts empty. Each test sends statements
 * through a connection string, the overload that takes no connection, a SqlConnection and a
 * SqlTransaction. It then checks the outcome through SqlServerFixture.Run, which bypasses
 * SqlHelper.
 */
using System.Data;
using System.Data.SqlClient;
using Obnoza.FC.DB.DBUtil;
using Xunit;

namespace Obnoza.FC.Tests
{
    [Collection("sql")]
    public class SqlHelperTests
    {
        /// <summary>
        /// Points at master, which is also where SqlServerFixture.Run queries, so counts taken
        /// through Run see the rows written here.
        /// </summary>
        private static readonly string Conn = SqlServerFixture.ConnectionString();
        /// <summary>
        /// Positional VALUES relies on the column order id, name of the table created in the
        /// constructor.
        /// </summary>
        private const string Insert = "INSERT INTO helper_items VALUES(@id, @name)";

        public SqlHelperTests()
        {
            // DROP comes first so that rows left by an earlier test on this shared server can't
            // change the counts asserted below.
            SqlServerFixture.Run("DROP TABLE IF EXISTS helper_items; CREATE TABLE helper_items(id int PRIMARY KEY, name nvarchar(max))");
        }

        /// <summary>
        /// Each call builds new SqlParameter objects, because an ADO.NET parameter held by one
        /// command's collection can't be added to another.
        /// </summary>
        private static SqlParameter[] Item(int id, string name)
        {
            return new[] { new SqlParameter("@id", id), new SqlParameter("@name", name) };
        }

        [Fact]
        public void ExecuteNonQueryByStringConnectionTransactionAndConfig()
        {
            Assert.Equal(1, SqlHelper.ExecuteNonQuery(Conn, CommandType.Text, Insert, Item(1, "一")));
            // No connection is passed, yet the row lands in the table Conn reads, since the final
            // count through Run includes it.
            Assert.Equal(1, SqlHelper.ExecuteNonQuery(CommandType.Text, Insert, Item(2, "two")));
            using (SqlConnection c = new SqlConnection(Conn))
            {
                // c is never opened here. The UPDATE touching both rows shows the helper opens it,
                // and BeginTransaction on the next line needs it left open.
                Assert.Equal(2, SqlHelper.ExecuteNonQuery(c, CommandType.Text, "UPDATE helper_items SET name = @name", new SqlParameter("@name", "x")));
                using (SqlTransaction t = c.BeginTransaction())
                {
                    Assert.Equal(1, SqlHelper.ExecuteNonQuery(t, CommandType.Text, Insert, Item(3, "three")));
                    // Rollback drops row 3, so the table ends with rows 1 and 2: count 2.
                    t.Rollback();
                }
            }
            Assert.Equal(2, SqlServerFixture.Run("SELECT count(*) FROM helper_items"));
        }

        [Fact]
        public void ExecuteReaderByStringConnectionAndConfig()
        {
            // 5000 characters is beyond the 4000 limit of a sized nvarchar, so this checks that
            // nvarchar(max) text comes back whole.
            SqlHelper.ExecuteNonQuery(Conn, CommandType.Text, Insert, Item(1, new string('长', 5000)));
            using (SqlDataReader r = SqlHelper.ExecuteReader(Conn, CommandType.Text, "SELECT name FROM helper_items WHERE id = @id", new SqlParameter("@id", 1)))
            {
                Assert.True(r.Read());
                Assert.Equal(new string('长', 5000), r.GetString(0));
            }
            // Only row 1 exists, so the first row read must be id 1.
            using (SqlDataReader r = SqlHelper.ExecuteReader(CommandType.Text, "SELECT id FROM helper_items"))
            {
                Assert.True(r.Read());
                Assert.Equal(1, r.GetInt32(0));
            }
            using (SqlConnection c = new SqlConnection(Conn))
            using (SqlDataReader r = SqlHelper.ExecuteReader(c, CommandType.Text, "SELECT id FROM helper_items WHERE id = @id", new SqlParameter("@id", 2)))
            {
                // No row 2 was inserted, so the reader is empty rather than failing.
                Assert.False(r.Read());
            }
            // The error surfaces from the ExecuteReader call itself, not on a later Read.
            Assert.Throws<SqlException>(() => SqlHelper.ExecuteReader(Conn, CommandType.Text, "SELECT * FROM nosuchtable"));
        }

        [Fact]
        public void ExecuteScalarByStringConnectionTransactionAndConfig()
        {
            SqlHelper.ExecuteNonQuery(Conn, CommandType.Text, Insert, Item(5, "five"));
            // ExecuteScalar returns object, and Assert.Equal compares by Equals, so the boxed
            // string and int results match these literals.
            Assert.Equal("five", SqlHelper.ExecuteScalar(Conn, CommandType.Text, "SELECT name FROM helper_items WHERE id = @id", new SqlParameter("@id", 5)));
            Assert.Equal(1, SqlHelper.ExecuteScalar(CommandType.Text, "SELECT count(*) FROM helper_items"));
            using (SqlConnection c = new SqlConnection(Conn))
            {
                // max(id) over the single row 5 gives 5, and this call also leaves c open for
                // BeginTransaction.
                Assert.Equal(5, SqlHelper.ExecuteScalar(c, CommandType.Text, "SELECT max(id) FROM helper_items"));
                using (SqlTransaction t = c.BeginTransaction())
                {
                    SqlHelper.ExecuteNonQuery(t, CommandType.Text, Insert, Item(6, "six"));
                    // Run inside the transaction, the count already sees the uncommitted row 6: 2.
                    Assert.Equal(2, SqlHelper.ExecuteScalar(t, CommandType.Text, "SELECT count(*) FROM helper_items"));
                    t.Commit();
                }
            }
            // After Commit rows 5 and 6 remain, as a separate connection sees.
            Assert.Equal(2, SqlServerFixture.Run("SELECT count(*) FROM helper_items"));
        }

        [Fact]
        public void ExecuteTableByStringConnectionAndConfig()
        {
            SqlHelper.ExecuteNonQuery(Conn, CommandType.Text, Insert, Item(1, "a"));
            SqlHelper.ExecuteNonQuery(Conn, CommandType.Text, Insert, Item(2, "b"));
            DataTable table = SqlHelper.ExecuteTable(Conn, CommandType.Text, "SELECT * FROM helper_items WHERE id >= @id ORDER BY id", new SqlParameter("@id", 1));
            // The helper names its DataTable Result.
            Assert.Equal("Result", table.TableName);
            Assert.Equal(2, table.Rows.Count);
            // ORDER BY id makes Rows[1] the id 2 row, whose name is b.
            Assert.Equal("b", table.Rows[1]["name"]);
            Assert.Single(SqlHelper.ExecuteTable(CommandType.Text, "SELECT * FROM helper_items WHERE id = 2").Rows);
            using (SqlConnection c = new SqlConnection(Conn))
            {
                // No id 3 exists, so the result is an empty table, not null.
                Assert.Empty(SqlHelper.ExecuteTable(c, CommandType.Text, "SELECT * FROM helper_items WHERE id = 3").Rows);
            }
        }

        [Fact]
        public void CachedParametersComeBackAsCopies()
        {
            SqlParameter[] cached = Item(1, "one");
            SqlHelper.CacheParameters("helper.insert", cached);
            SqlParameter[] copies = SqlHelper.GetCachedParameters("helper.insert");
            Assert.Equal(2, copies.Length);
            // Retrieval yields new SqlParameter objects carrying the stored names and values, not
            // the cached instances.
            Assert.NotSame(cached[0], copies[0]);
            Assert.Equal("@name", copies[1].ParameterName);
            Assert.Equal("one", copies[1].Value);
            // An unknown key yields null rather than an empty array.
            Assert.Null(SqlHelper.GetCachedParameters("helper.none"));
            // The copies work as the parameters of a real insert.
            Assert.Equal(1, SqlHelper.ExecuteNonQuery(Conn, CommandType.Text, Insert, copies));
        }
    }
}
