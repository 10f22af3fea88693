/*
 * Wraps one SqlConnection and one SqlCommand bound to it, together with an optional
 * SqlTransaction, so callers can open the connection, run queries, inserts and schema lookups, and
 * group statements into a transaction. Static helpers build connection strings, probe
 * connectivity, look for a SQL Server service and run script files through SQL-DMO or osql.
 * Instance methods that can fail first empty ErrMsg; on failure they set it, log it through
 * WriteErr and return -1 or null instead of throwing. A typical transactional sequence is
 * OpenConntion, BeginTransaction, JohnTransSelf, one or more Insert calls, Commit or RollBack,
 * then LeaveTransSelf and CloseConnection.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlClient;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using SQLDMO;
using Microsoft.Win32;         //RegistryKey
using System.ServiceProcess;   //Service

namespace Obnoza.FC.Classes
{

    /// <summary>
    /// 工具类:用于Sql数据的执行和事务管理。
    /// </summary>
    public class SqlDbUtil
    {
        //提示用户的错误信息
        public string ErrMsg
        {
            // Holds the message from the most recent failing instance call; most instance methods
            // empty it on entry, so read it right after the call that returned -1 or null.
            get { return errMsg ; }
        }

        /// <summary>
        /// Setting a new string closes an open connection first, because SqlConnection does not
        /// allow its ConnectionString to change while open; the caller must reopen it afterwards.
        /// </summary>
        public string ConnString
        {
            get 
            { 
                return conn.ConnectionString; 
            }
            set
            {
                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }

                conn.ConnectionString = value;
            }
        }


        /// <summary>
        /// Shared by every instance method; it stays open after OpenConntion or Query until
        /// CloseConnection, the ConnString setter or the instance TestConnection closes it.
        /// </summary>
        private SqlConnection conn = new SqlConnection();

        /// <summary>
        /// Reused by Insert and the schema lookups; the constructor binds it to conn, and
        /// JohnTransSelf and LeaveTransSelf attach and detach the current transaction.
        /// </summary>
        private SqlCommand cmd = new SqlCommand();

        /// <summary>
        /// Placeholders in order: server, database, user id, password.
        /// </summary>
        private static string sqlConnStrForNetTemplate = "Data Source={0};Initial Catalog={1};User ID={2};Password={3}";

        private static string sqlConnStrStandardTemplate = "server={0};database={1};uid={2};pwd={3}";

        /// <summary>
        /// Uses integrated Windows security, so only server and database are filled in.
        /// </summary>
        private static string sqlConnStrWinAuthTemplate = "Data Source={0}; Initial Catalog= {1}; Integrated Security=SSPI ";

        /// <summary>
        /// Current transaction, null when none; set by BeginTransaction and cleared by Commit and
        /// RollBack.
        /// </summary>
        private SqlTransaction trans = null;

        /// <summary>
        /// Kept as a field so the finally blocks of the schema lookups can close a reader that an
        /// exception left open.
        /// </summary>
        private SqlDataReader reader = null;

        //记录提示用户的错误信息
        private string errMsg = string.Empty;

        private Logger log = new Logger();


        /// <summary>
        /// The connection is not opened here; call OpenConntion, or a method that opens it, before
        /// Insert or BeginTransaction.
        /// </summary>
        public SqlDbUtil(string connString)
        {
            this.conn.ConnectionString = connString;
            this.cmd.Connection = this.conn;
        }

        /// <summary>
        /// 取得四个参数的连接字符串
        /// </summary>
        /// <param name="serverAddr"></param>
        /// <param name="dbName"></param>
        /// <param name="uid"></param>
        /// <param name="pwd"></param>
        /// <returns></returns>
        public static string GetConnStrForNet(string serverAddr, string dbName, string uid, string pwd)
        {
            // For ("srv","db","u","p") this yields "Data Source=srv;Initial Catalog=db;User
            // ID=u;Password=p"; the values are inserted as given.
            return string.Format(sqlConnStrForNetTemplate, serverAddr, dbName, uid, pwd);
        }

        /// <summary>
        /// 取得四个参数的连接字符串
        /// </summary>
        /// <param name="serverAddr"></param>
        /// <param name="dbName"></param>
        /// <param name="uid"></param>
        /// <param name="pwd"></param>
        /// <returns></returns>
        public static string GetConnStrStandard(string serverAddr, string dbName, string uid, string pwd)
        {
            // Same four values in the server/database/uid/pwd keyword style, which SqlConnection
            // also accepts; the TestConnection overload that takes a database name builds its
            // string here.
            return string.Format(sqlConnStrStandardTemplate, serverAddr, dbName, uid, pwd);
        }

        /// <summary>
        /// 取得windows认证模式下的连接字符串
        /// </summary>
        /// <param name="serverAddr"></param>
        /// <param name="dbName"></param>
        /// <returns></returns>
        public static string GetConnStrWinAuth(string serverAddr, string dbName)
        {
            // For ("srv","db") this yields "Data Source=srv; Initial Catalog= db; Integrated
            // Security=SSPI ", which logs in as the current Windows account.
            return string.Format(Obnoza.FC.Classes.SqlDbUtil.sqlConnStrWinAuthTemplate,
                                    serverAddr, dbName
                            );
        }

        /// <summary>
        /// 判断当前操作系统是否存在sqlserver服务
        /// </summary>
        /// <returns></returns>
        public static bool ExistSqlServerService()
        {
            bool flag = false;
            ServiceController[] services = ServiceController.GetServices();
            for (int i = 0; i < services.Length; i++)
            {
                // Display names are compared by exact, case-sensitive equality; the loop does not
                // stop at the first match, and the result is true if any service matches.
                if (services[i].DisplayName.ToString() == "MSSQLSERVER")
                {
                    flag = true;
                }
            }
            return flag;
        }

        /// <summary>
        /// 执行sql脚本文件
        /// </summary>
        /// <returns></returns>
        public static void ExecSqlFileByDMO(string dbServerName, string dbUser, string dbPwd, string dbName, string sqlFile,System.Text.Encoding cmdEncod)
        {          
            //定义Server对象 

            SQLServer2 mySqlServerDMO = new SQLServer2Class();
            //连接
            mySqlServerDMO.Connect(dbServerName, dbUser, dbPwd);

            //定义数据库集合对象

            Databases databases = mySqlServerDMO.Databases;

            //定义数据库对象

            SQLDMO.Database databasedmoDB = new SQLDMO.DatabaseClass();

            // Looks up the target database by name in the server's collection, with dbUser as the
            // second argument.
            databasedmoDB = (SQLDMO.Database)databases.Item(dbName, dbUser);

            StreamReader scFile = null;

            string cmdText = string.Empty;

            try
            {
                // The file is decoded with the caller's encoding, so a script saved in a different
                // encoding may arrive garbled.
                scFile = new StreamReader(sqlFile, cmdEncod);

                cmdText = scFile.ReadToEnd();

                // Every occurrence of the token "FenranexNode" in the script is replaced with
                // dbName before execution, so one script can target any database.
                cmdText = cmdText.Replace("FenranexNode", dbName);

                // The whole script is sent in a single ExecuteImmediate call, with its character
                // count as the length.
                databasedmoDB.ExecuteImmediate(cmdText, SQLDMO_EXEC_TYPE.SQLDMOExec_Default, cmdText.Length);

            }
            finally
            {
                // Runs whether or not execution threw: the reader is closed and the server
                // disconnected, while any exception still propagates to the caller.
                if (scFile != null)
                {
                    scFile.Close();
                    scFile.Dispose();
                    scFile = null;
                }
                mySqlServerDMO.DisConnect();
            }
        }


        /// <summary>
        /// 执行sql脚本文件
        /// </summary>
        /// <returns></returns>
        public static int ExecSqlFile(string dbServerName,string dbUser, string dbPwd, string dbName, string sqlFile)
        {
            // Returns -1 without running anything when the path is null or empty.
            if (string.IsNullOrEmpty(sqlFile))
            {
                return -1;
            }
            // The extension check is case-insensitive: "init.SQL" passes, while "init.txt" or a
            // name with no extension returns -1.
            if (!System.IO.Path.GetExtension(sqlFile).ToLower().Equals(".sql"))
            {
                return -1;
            }
            // Every argument is screened before it is placed on the command line; a single hit
            // returns -1.
            if (HasUnsafeCommandChars(dbUser) || HasUnsafeCommandChars(dbPwd) || HasUnsafeCommandChars(dbServerName)
                || HasUnsafeCommandChars(dbName) || HasUnsafeCommandChars(sqlFile))
            {
                return -1;
            }

            string cmd = "osql.exe -U{0} -P{1} -S{2} -d{3} -i {4}";
            
            // For example ("sa","pw","srv","db","a.sql") yields "osql.exe -Usa -Ppw -Ssrv -ddb -i
            // a.sql".
            string exeText = string.Format(cmd, dbUser, dbPwd, dbServerName, dbName, sqlFile);

            SysUtil.ExeCommand(exeText);

            // 1 only means the command was handed to SysUtil.ExeCommand; its outcome is not
            // inspected, so errors inside the script do not change the return value.
            return 1;
        }

        /// <summary>
        /// 判断命令行参数中是否含有可拼接其他命令的字符
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static bool HasUnsafeCommandChars(string value)
        {
            // True when the value contains &, |, <, >, ^, a double quote, a carriage return or a
            // line feed; null counts as containing none. For example "db&x" gives true and "db_x"
            // false.
            return value != null && value.IndexOfAny(new char[] { '&', '|', '<', '>', '^', '"', '\r', '\n' }) >= 0;
        }

        /// <summary>
        /// 测试数据库服务器连通性
        /// </summary>
        /// <param name="serverName"></param>
        /// <param name="uid"></param>
        /// <param name="pwd"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        public static int TestConnection(string serverName, string uid, string pwd, ref string msg)
        {
            // The string names no database, so only server reachability and the login are checked;
            // returns 1 on success, or -1 with msg set on failure, leaving msg untouched on
            // success.
            string connStr;
            connStr = connStr = string.Format("server={0};uid={1};pwd={2}",serverName,uid,pwd);
            SqlConnection conn = new SqlConnection(connStr);
            try
            {
                if (conn.State == ConnectionState.Closed)
                {
                    conn.Open();
                }
            }
            catch (Exception e)
            {
                msg = "连接数据库服务器失败，" + e.Message;
                return -1;
            }
            finally
            {
                // Closing here releases the probe connection whether or not Open succeeded.
                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
            }
            return 1;
        }

        /// <summary>
        /// 测试数据库服务器连通性
        /// </summary>
        /// <param name="connStr"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        public static int TestConnection(string connStr, ref string msg)
        {
            SqlConnection conn = new SqlConnection();
            try
            {
                // Assigning the string inside the try means a malformed connection string is also
                // reported through msg and -1 rather than thrown.
                conn.ConnectionString = connStr;

                if (conn.State == ConnectionState.Closed)
                {
                    conn.Open();
                }
            }
            catch (Exception e)
            {
                msg = "连接数据库服务器失败，" + e.Message;
                return -1;
            }
            finally
            {
                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                    conn.Dispose();
                }
            }
            return 1;
        }

        /// <summary>
        /// 测试数据库连通性
        /// </summary>
        /// <param name="serverAddr"></param>
        /// <param name="dbName"></param>
        /// <param name="uid"></param>
        /// <param name="pwd"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        public static int TestConnection(string serverAddr, string dbName, string uid, string pwd, ref string msg)
        {
            // Unlike the server-only overload this includes the database name, so a missing
            // database or a login without access to it also returns -1.
            string connStr = GetConnStrStandard(serverAddr, dbName, uid, pwd);

            SqlConnection conn = new SqlConnection(connStr);

            try
            {
                if (conn.State == ConnectionState.Closed)
                {
                    conn.Open();
                }
            }
            catch (Exception e)
            {
                msg = "连接数据库失败，" + e.Message;
                return -1;
            }
            finally
            {
                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
            }
            return 1;
        }

        /// <summary>
        /// 测试数据库连通性，只在确认连通性时被调用。
        /// </summary>
        /// <returns></returns>
        public int TestConnection()
        {
            //清空错误信息记录
            ClearErrInfo();
            try
            {
                // Runs on the shared connection, and the finally closes it even if it was already
                // open before the call, so calling this mid-work leaves conn closed.
                if (conn.State == ConnectionState.Closed)
                {
                    conn.Open();
                }
            }
            catch (Exception e)
            {
                errMsg = "打开sql连接失败，" + e.Message;
                WriteErr();
                return -1;
            }
            finally
            {
                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
            }
            return 1;
        }

        /// <summary>
        /// 清空错误信息
        /// </summary>
        private void ClearErrInfo()
        {
            errMsg = string.Empty;
        }

        //记录到日志
        public void WriteErr()
        {
            // Entries are prefixed with the runtime type name, e.g. "Obnoza.FC.Classes.SqlDbUtil:"
            // followed by the message.
            log.WriteLog(this.GetType().ToString() + ":" + errMsg);
        }

        /// <summary>
        /// 打开连接
        /// </summary>
        /// <returns>-1 打开连接失败
        ///          1  打开连接成功
        ///     </returns>
        public int OpenConntion()
        {
            //清空错误信息记录
            ClearErrInfo();

            try
            {
                // Nothing happens unless the state is Closed, so calling this on an already open
                // connection returns 1 without change.
                if (conn.State == ConnectionState.Closed)
                {
                    conn.Open();
                }
            }
            catch (Exception e)
            {
                errMsg = "打开sql连接失败，" + e.Message;
                WriteErr();
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// 关闭连接
        /// </summary>
        /// <returns>-1 关闭连接失败
        ///          1  关闭连接成功
        ///     </returns> 
        public int CloseConnection()
        {
            //清空错误信息记录
            ClearErrInfo();
            try
            {
                // Only an Open connection is closed; in any other state the method returns 1.
                if (conn.State == ConnectionState.Open)
                {
                    conn.Close();
                }
            }
            catch (Exception e)
            {
                errMsg = "关闭sql连接失败，" + e.Message;
                WriteErr();
                return -1;
            }
            return 1;
        }

        /// <summary>
        /// 启动事务
        /// </summary>
        /// <returns>-1 开启事务失败
        ///          1  开启事务功
        ///     </returns> 
        public int BeginTransaction()
        {
            //清空错误信息记录
            ClearErrInfo();
            // When a transaction already exists it is kept and 1 is returned without starting
            // another.
            if (this.trans == null)
            {
                try
                {
                    // SqlConnection.BeginTransaction needs an open connection; on a closed one it
                    // throws and control reaches the catch.
                    this.trans = this.conn.BeginTransaction();
                }
                catch (Exception e)
                {
                    errMsg = "开启sql事务失败，" + e.Message;
                    WriteErr();
                    // trans is still null here, so RollBack only swallows the resulting exception
                    // and leaves trans null.
                    RollBack();
                    return -1;
                }
            }
            return 1;
        }

        /// <summary>
        /// 启动一个新的事务
        /// </summary>
        /// <param name="overWrite">是否覆盖现有事务，如果为ture，则以前的事务将被丢弃t掉</param>
        /// <returns>-1 开启事务失败
        ///          1  开启事务功
        ///     </returns> 
        public int BeginTransaction(bool overWrite)
        {
            //清空错误信息记录
            ClearErrInfo();
            // With overWrite true the field is replaced by a new transaction; the previous
            // SqlTransaction is neither committed nor rolled back here, only dropped from this
            // field.
            if (this.trans == null || overWrite == true)
            {
                try
                {
                    this.trans = this.conn.BeginTransaction();
                }
                catch (Exception e)
                {
                    errMsg = "开启sql事务失败，" + e.Message;
                    WriteErr();
                    // If overWrite targeted a live transaction and starting the new one failed,
                    // trans still refers to the previous one, so this call rolls that earlier
                    // transaction back.
                    RollBack();
                    return -1;
                }
            }
            return 1;
        }

        /// <summary>
        /// 如果有事务则回滚
        /// </summary>
        public void RollBack()
        {
            try
            {
                // With no transaction trans is null, and the resulting exception is swallowed by
                // the empty catch, as is any rollback failure; either way trans ends up null.
                this.trans.Rollback();
            }
            catch
            {

            }
            this.trans = null;
        }

        /// <summary>
        /// 如果有事务则提交
        /// </summary>
        public void Commit()
        {
            //清空错误信息记录
            ClearErrInfo();
            // Without a transaction Commit returns at once and ErrMsg stays empty.
            if (this.trans == null)
                return;
            try
            {
                this.trans.Commit();
            }
            catch (Exception e)
            {
                errMsg = "提交sql事务失败，" + e.Message;
                WriteErr();
            }
            // trans is cleared even when Commit threw, so after a failed commit ErrMsg is the only
            // trace and this object can no longer roll that transaction back.
            this.trans = null;
        }

        /// <summary>
        ///使用自身的connection参加事务
        /// </summary>
        public void JohnTransSelf()
        {
            //清空错误信息记录
            ClearErrInfo();
            try
            {
                // Copies whatever trans holds now, so call this after BeginTransaction; called
                // before it, the command gets null and runs outside any transaction.
                this.cmd.Transaction = this.trans;
            }
            catch (Exception e)
            {
                errMsg = "自身SQL 命令参与事务出错，" + e.Message;
                WriteErr();
            }
        }

        /// <summary>
        /// 自身的connection离开事务
        /// </summary>
        public void LeaveTransSelf()
        {
            // Call after Commit or RollBack, since those clear trans but leave cmd.Transaction
            // pointing at the finished transaction.
            cmd.Transaction = null;
        }

        /// <summary>
        /// 使具有独立connnection的SqlCommand参与事务
        /// </summary>
        /// <param name="sqlCmd">独立的SqlCommand</param>
        public void JohnTrans(SqlCommand sqlCmd)
        {
            //清空错误信息记录
            ClearErrInfo();
            try
            {
                // The passed command must use this object's connection, because a SqlTransaction
                // belongs to a single connection.
                sqlCmd.Transaction = this.trans;
            }
            catch (Exception e)
            {
                errMsg = sqlCmd.ToString() + "参与sql事务失败，" + e.Message;
                WriteErr();
            }
        }

        /// <summary>
        /// 检索一个数据库中的所有表格
        /// </summary>
        /// <param name="dbName"></param>
        /// <returns></returns>
        public List<string> GetTableNamesOfDb(string dbName)
        {
            ClearErrInfo();
            // Opens the shared connection if it is closed and returns null if that fails; the
            // connection is left open afterwards.
            if (conn.State == ConnectionState.Closed)
            {
                if (OpenConntion() == -1)
                {
                    return null;
                }
            }

            List<string> list = new List<string>();

            // Brackets quote the name and any ']' is doubled, e.g. "a]b" becomes "[a]]b]"; null is
            // treated as empty. USE switches the shared connection's current database, which stays
            // in effect for later commands on this object.
            cmd.CommandText = "USE [" + (dbName ?? string.Empty).Replace("]", "]]") + "]" + Environment.NewLine
                              + " SELECT TABLE_NAME FROM information_schema.tables";

            try
            {
                reader = cmd.ExecuteReader();
                while (reader.Read())
                {
                    // Takes the first column, TABLE_NAME; information_schema.tables lists views as
                    // well as base tables.
                    list.Add(reader[0].ToString());
                }
            }
            catch (Exception e)
            {
                errMsg = "读取数据库表信息出现错误，" + e.Message;
                WriteErr();
                return null;
            }
            finally
            {
                // The reader must be closed before the shared command or connection runs another
                // query.
                if (reader != null && !reader.IsClosed)
                {
                    reader.Close();
                }
            }
            return list;
        }

        /// <summary>
        /// 检索一个表中的所有列名称
        /// </summary>
        /// <param name="tableName"></param>
        /// <returns></returns>
        public List<string> GetColumnNameOfTable(string tableName)
        {

            ClearErrInfo();
            if (conn.State == ConnectionState.Closed)
            {
                OpenConntion();
            }

            List<string> list = new List<string>();

            // WHERE 1=2 matches no rows, so Fill loads only the column schema; a table with
            // columns Id and Name yields ["Id","Name"]. The name is quoted as above, so "dbo.T" is
            // looked up as one name.
            cmd.CommandText = " SELECT  * FROM [" + (tableName ?? string.Empty).Replace("]", "]]") + "] WHERE 1=2";

            DataTable dt = new DataTable();

            SqlDataAdapter adpt = new SqlDataAdapter(cmd);
            try
            {
                adpt.Fill(dt);
                foreach (DataColumn c in dt.Columns)
                {
                    list.Add(c.ColumnName);
                }

            }
            catch (Exception e)
            {
                errMsg = "读取数据库表信息出现错误，" + e.Message;
                WriteErr();
                return null;
            }
            finally
            {
                if (reader != null && !reader.IsClosed)
                {
                    reader.Close();
                }
            }
            return list;
        }

        /// <summary>
        /// 使用SqlDataAdapter进行检索。
        /// </summary>
        /// <param name="querySql"></param>
        /// <returns> null 出现错误。
        ///      </returns>
        public DataTable Query(string querySql)
        {
            //清空错误记录
            ClearErrInfo();
            // Query opens the shared connection itself and leaves it open for later calls.
            if (OpenConntion() == -1) //-1 操作出错
            {
                return null;
            }

            DataTable dt = null;
            try
            {
                // A separate adapter built from the SQL text and conn; it does not go through cmd,
                // so JohnTransSelf has no effect on it.
                SqlDataAdapter sda = new SqlDataAdapter(querySql, conn);
                dt = new DataTable();
                sda.Fill(dt);

                // An empty result is returned as null, the same as an error; ErrMsg tells them
                // apart, since it stays empty when there are no rows.
                if (dt == null || dt.Rows.Count < 1)
                {
                    return null;
                }

            }
            catch (Exception e)
            {
                errMsg = "获取sql server 数据库检索数据出现错误，" + e.Message + ";" + e.StackTrace;
                WriteErr();
                return null;
            }
            return dt;
        }

        /// <summary>
        /// 执行插入sql语句
        /// </summary>
        /// <param name="insertSql"></param>
        /// <returns>-1  插入语句执行失败
        ///           -2  违反唯一性约束             
        ///           1  插入成功
        /// </returns>
        public int Insert(string insertSql)
        {
            //清空错误记录
            ClearErrInfo();

            // The connection must already be open, e.g. through OpenConntion or Query; Insert does
            // not open it.
            try
            {
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = insertSql;
                // ExecuteNonQuery returns the affected row count for INSERT, UPDATE and DELETE and
                // -1 for other statement kinds, which this method reports as failure.
                int result = cmd.ExecuteNonQuery();
                if (result < 0)
                {
                    errMsg = "插入数据时出现错误，ExecuteNonQuery返回了小于0的值。";
                    WriteErr();
                    return -1;
                }
            }
            catch (SqlException e)
            {
                errMsg = "执行SQL语句失败，" + e.Message + insertSql;
                WriteErr();
                // 2627 is SQL Server's error number for a PRIMARY KEY or UNIQUE constraint
                // violation and maps to -2; any other SqlException gives -1, and the SQL text is
                // appended to errMsg.
                if (e.Number == 2627)
                {
                    return -2;
                }
                else
                {
                    return -1;
                }
            }
            catch (Exception e)
            {
                errMsg = "执行SQL语句失败，" + e.Message + insertSql;
                WriteErr();
                return -1;
            }
            return 1;
        }
    }
}
