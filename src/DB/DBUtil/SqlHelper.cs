/*
 * Runs SQL Server commands through the configured connection string, a given connection string, or
 * a caller's connection or transaction. Every path goes through PrepareCommand, which opens the
 * connection if needed and attaches the text, command type, optional transaction and parameters.
 * Afterwards the parameters are cleared from the command so the same SqlParameter objects can be
 * reused. Overloads taking a connection string own their connection and close it themselves,
 * except ExecuteReader, which leaves the closing to the reader. A synchronized hashtable caches
 * parameter arrays by key and hands out clones.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections;
using System.Configuration;
using System.Windows.Forms;

namespace Obnoza.FC.DB.DBUtil//Obnoza.FC.DB.DBUtil
{
    /// <summary>
    /// SqlHelper类:改类为一个SqlServer数据库的帮助类
    /// </summary>
    public abstract class SqlHelper
    {
        //数据库连接字符串（web.config来配置），可以动态更改connectionString支持多数据库.

        public static readonly string ConnectionString = ConfigurationManager.AppSettings["SQLConnString1"];
            
        
        // 用于缓存参数的HASH表

        private static Hashtable parmCache = Hashtable.Synchronized(new Hashtable());


        #region 执行简单SQL语句

        /// <summary>
        /// 执行SQL语句，返回影响的记录数
        /// </summary>
        /// <param name="cmdType">命令类型</param>
        /// <param name="cmdText">CommandText：存储过程名称或者T-SQL命令</param>
        /// <param name="commandParameters">Parameters：参数数组</param>
        /// <returns>影响的记录数</returns>
        public static int ExecuteNonQuery(CommandType cmdType, string cmdText, params SqlParameter[] commandParameters)
        {
            // Uses the AppSettings value read once when the type is first used; if the key is
            // absent that value is null and opening the connection fails.
            return ExecuteNonQuery(ConnectionString, cmdType, cmdText, commandParameters);
        }

        /// <summary>
        /// 执行SQL语句，返回影响的记录数
        /// </summary>
        /// <param name="connectionString">一个有效的连接字符串</param>
        /// <param name="cmdType">命令类型</param>
        /// <param name="cmdText">CommandText：存储过程名称或者T-SQL命令</param>
        /// <param name="commandParameters">Parameters：参数数组</param>
        /// <returns>影响的记录数</returns>
        public static int ExecuteNonQuery(string connectionString, CommandType cmdType, string cmdText, params SqlParameter[] commandParameters)
        {
            SqlCommand cmd = new SqlCommand();

            // The using block closes the connection both when the count is returned and when the
            // command throws.
            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                PrepareCommand(cmd, conn, null, cmdType, cmdText, commandParameters);
                int val = cmd.ExecuteNonQuery();
                // Clearing detaches the passed SqlParameter objects, which can belong to only one
                // command's collection at a time, so the caller can add them to another command;
                // output values stay readable on the objects.
                cmd.Parameters.Clear();
                return val;
            }
        }

        /// <summary>
        /// 用现有的数据库连接执行Sql语句,返回影响的记录数
        /// </summary>
        /// <param name="connection">一个现有的数据库连接</param>
        /// <param name="cmdType">命令类型</param>
        /// <param name="cmdText">CommandText：存储过程名称或者T-SQL命令</param>
        /// <param name="commandParameters">Parameters：参数数组</param>
        /// <returns>影响的记录数</returns>
        public static int ExecuteNonQuery(SqlConnection connection, CommandType cmdType, string cmdText, params SqlParameter[] commandParameters)
        {
            SqlCommand cmd = new SqlCommand();
            PrepareCommand(cmd, connection, null, cmdType, cmdText, commandParameters);
            // The caller's connection is opened if it is closed, but it is never closed here; it
            // stays open for the caller to manage.
            int val = cmd.ExecuteNonQuery();
            cmd.Parameters.Clear();
            return val;
        }

        /// <summary>
        /// 用现有的事务连接执行Sql语句,返回影响的记录数
        /// </summary>
        /// <param name="trans">一个现有的事务</param>
        /// <param name="cmdType">命令类型</param>
        /// <param name="cmdText">CommandText：存储过程名称或者T-SQL命令</param>
        /// <param name="commandParameters">Parameters：参数数组</param>
        /// <returns>影响的记录数</returns>
        public static int ExecuteNonQuery(SqlTransaction trans, CommandType cmdType, string cmdText, params SqlParameter[] commandParameters)
        {
            SqlCommand cmd = new SqlCommand();
            // The transaction's own connection is used, so command and transaction always match;
            // the transaction must still be active, because its Connection is null once it is
            // committed or rolled back.
            PrepareCommand(cmd, trans.Connection, trans, cmdType, cmdText, commandParameters);
            int val = cmd.ExecuteNonQuery();
            cmd.Parameters.Clear();
            return val;
        }

        /// <summary>
        /// 执行SQL语句，返回一个SqlDataReader对象
        /// </summary>
        /// <param name="cmdType">命令类型</param>
        /// <param name="cmdText">CommandText：存储过程名称或者T-SQL命令</param>
        /// <param name="commandParameters">Parameters：参数数组</param>
        /// <returns>返回SqlDataReader对象</returns>
        public static SqlDataReader ExecuteReader(CommandType cmdType, string cmdText, params SqlParameter[] commandParameters)
        {
            return ExecuteReader(ConnectionString, cmdType, cmdText, commandParameters);
        }

        /// <summary>
        /// 执行SQL语句，返回一个SqlDataReader对象
        /// </summary>
        /// <param name="connectionString">一个有效的连接字符串</param>
        /// <param name="cmdType">命令类型</param>
        /// <param name="cmdText">CommandText：存储过程名称或者T-SQL命令</param>
        /// <param name="commandParameters">Parameters：参数数组</param>
        /// <returns>返回SqlDataReader对象</returns>
        public static SqlDataReader ExecuteReader(string connectionString, CommandType cmdType, string cmdText, params SqlParameter[] commandParameters)
        {
            SqlCommand cmd = new SqlCommand();
            SqlConnection conn = new SqlConnection(connectionString);

            try
            {
                PrepareCommand(cmd, conn, null, cmdType, cmdText, commandParameters);
                // CloseConnection makes closing the reader also close this locally created
                // connection, so the caller must close or dispose the reader; it cannot be
                // disposed here while the reader still reads through it.
                SqlDataReader rdr = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                cmd.Parameters.Clear();
                return rdr;
            }
            catch
            {
                // If preparing or executing fails, no reader owns the connection, so it is closed
                // here before the exception is rethrown with its original stack.
                conn.Close();
                throw;
            }
        }

        /// <summary>
        /// 执行SQL语句，返回一个SqlDataReader对象
        /// </summary>
        /// <param name="connection">一个现有的数据库连接</param>
        /// <param name="cmdType">命令类型</param>
        /// <param name="cmdText">CommandText：存储过程名称或者T-SQL命令</param>
        /// <param name="commandParameters">Parameters：参数数组</param>
        /// <returns>返回一个包含结果的SqlDataReader</returns>
        public static SqlDataReader ExecuteReader(SqlConnection connection, CommandType cmdType, string cmdText, params SqlParameter[] commandParameters)
        {
            SqlCommand cmd = new SqlCommand();
            PrepareCommand(cmd, connection, null, cmdType, cmdText, commandParameters);
            // Without CloseConnection, closing the reader leaves the caller's connection open;
            // while the reader is open, that connection cannot run another command unless MARS is
            // enabled.
            SqlDataReader rdr = cmd.ExecuteReader();
            cmd.Parameters.Clear();
            return rdr;
        }

        /// <summary>
        /// 执行SQL语句，返回结果集第一行第一列的值
        /// </summary>
        /// <param name="cmdType">命令类型</param>
        /// <param name="cmdText">CommandText：存储过程名称或者T-SQL命令</param>
        /// <param name="commandParameters">Parameters：参数数组</param>
        /// <returns>object</returns>
        public static object ExecuteScalar(CommandType cmdType, string cmdText, params SqlParameter[] commandParameters)
        {
            return ExecuteScalar(ConnectionString, cmdType, cmdText, commandParameters);
        }

        /// <summary>
        /// 执行SQL语句，返回结果集第一行第一列的值
        /// </summary>
        /// <param name="connectionString">一个有效的连接字符串</param>
        /// <param name="cmdType">命令类型</param>
        /// <param name="cmdText">CommandText：存储过程名称或者T-SQL命令</param>
        /// <param name="commandParameters">Parameters：参数数组</param>
        /// <returns>object</returns>
        public static object ExecuteScalar(string connectionString, CommandType cmdType, string cmdText, params SqlParameter[] commandParameters)
        {
            SqlCommand cmd = new SqlCommand();

            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                PrepareCommand(cmd, connection, null, cmdType, cmdText, commandParameters);
                // ExecuteScalar returns the first column of the first row, null when there are no
                // rows, and DBNull.Value when that cell is NULL.
                object val = cmd.ExecuteScalar();
                cmd.Parameters.Clear();
                return val;
            }
        }

        /// <summary>
        /// 执行SQL语句，返回结果集第一行第一列的值
        /// </summary>
        /// <param name="connection">一个现有的数据库连接</param>
        /// <param name="cmdType">命令类型</param>
        /// <param name="cmdText">CommandText：存储过程名称或者T-SQL命令</param>
        /// <param name="commandParameters">Parameters：参数数组</param>
        /// <returns>object</returns>
        public static object ExecuteScalar(SqlConnection connection, CommandType cmdType, string cmdText, params SqlParameter[] commandParameters)
        {
            SqlCommand cmd = new SqlCommand();
            PrepareCommand(cmd, connection, null, cmdType, cmdText, commandParameters);
            object val = cmd.ExecuteScalar();
            cmd.Parameters.Clear();
            return val;
        }

        /// <summary>
        /// 执行SQL语句，返回结果集第一行第一列的值
        /// </summary>
        /// <param name="trans">一个现有的事务</param>
        /// <param name="cmdType">命令类型</param>
        /// <param name="cmdText">CommandText：存储过程名称或者T-SQL命令</param>
        /// <param name="commandParameters">Parameters：参数数组</param>
        /// <returns>object</returns>
        public static object ExecuteScalar(SqlTransaction trans, CommandType cmdType, string cmdText, params SqlParameter[] commandParameters)
        {
            SqlCommand cmd = new SqlCommand();
            PrepareCommand(cmd, trans.Connection, trans, cmdType, cmdText, commandParameters);
            object val = cmd.ExecuteScalar();
            cmd.Parameters.Clear();
            return val;
        }


        /// <summary>
        /// 执行SQL语句，返回一个DataTable对象
        /// </summary>
        /// <param name="cmdType">命令类型</param>
        /// <param name="cmdText">CommandText：存储过程名称或者T-SQL命令</param>
        /// <param name="commandParameters">Parameters：参数数组</param>
        /// <returns>返回DataTable对象</returns>
        public static DataTable ExecuteTable(CommandType cmdType,string cmdText, params SqlParameter[] commandParameters)
        {
            return SqlHelper.ExecuteTable(SqlHelper.ConnectionString,cmdType,cmdText,commandParameters);
        }
        /// <summary>
        /// 执行SQL语句，返回一个DataTable对象
        /// </summary>
        /// <param name="connectionString">一个有效的连接字符串</param>
        /// <param name="cmdType">命令类型</param>
        /// <param name="cmdText">CommandText：存储过程名称或者T-SQL命令</param>
        /// <param name="commandParameters">Parameters：参数数组</param>
        /// <returns>返回DataTable对象</returns>
        public static DataTable ExecuteTable(string connectionString,CommandType cmdType, string cmdText, params SqlParameter[] commandParameters)
        {
            SqlCommand cmd = new SqlCommand();
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                // Fill uses the connection that PrepareCommand already opened and leaves it open;
                // the using block closes it afterwards.
                PrepareCommand(cmd, connection, null, cmdType, cmdText, commandParameters);
                SqlDataAdapter da = new SqlDataAdapter();
                da.SelectCommand = cmd;
                DataSet dataSet = new DataSet();
                // Rows go into a table named Result; when the command returns several result sets,
                // later ones become Result1, Result2 and so on, so only the first is returned.
                da.Fill(dataSet, "Result");
                cmd.Parameters.Clear();
                return dataSet.Tables["Result"];
            }
        }
        /// <summary>
        /// 执行SQL语句，返回一个DataTable对象
        /// </summary>
        /// <param name="connection">一个现有的数据库连接</param>
        /// <param name="cmdType">命令类型</param>
        /// <param name="cmdText">CommandText：存储过程名称或者T-SQL命令</param>
        /// <param name="commandParameters">Parameters：参数数组</param>
        /// <returns>返回DataTable对象</returns>
        public static DataTable ExecuteTable(SqlConnection connection, CommandType cmdType, string cmdText, params SqlParameter[] commandParameters)
        {
            SqlCommand cmd = new SqlCommand();
            PrepareCommand(cmd, connection, null, cmdType, cmdText, commandParameters);
            SqlDataAdapter da = new SqlDataAdapter();
            da.SelectCommand = cmd;
            DataSet dataSet = new DataSet();
            // The caller's connection stays open, since Fill leaves an already open connection as
            // it found it.
            da.Fill(dataSet, "Result");
            cmd.Parameters.Clear();
            return dataSet.Tables["Result"];
        }


        #endregion

        #region 缓存参数集合

        /// <summary>
        /// 缓存参数到HashTable
        /// </summary>
        /// <param name="cacheKey">参数缓存键值</param>
        /// <param name="commandParameters">被缓存的参数</param>
        public static void CacheParameters(string cacheKey, params SqlParameter[] commandParameters)
        {
            // A later call with the same key replaces the stored entry; the caller's array
            // reference is stored as it is, and GetCachedParameters clones from it.
            parmCache[cacheKey] = commandParameters;
        }

        /// <summary>
        /// 获取被缓存的参数
        /// </summary>
        /// <param name="cacheKey">用于查找参数的KEY值</param>
        /// <returns>返回缓存的参数数组</returns>
        public static SqlParameter[] GetCachedParameters(string cacheKey)
        {
            // A key that was never cached gives null.
            SqlParameter[] cachedParms = (SqlParameter[])parmCache[cacheKey];

            if (cachedParms == null)
                return null;

            // Each parameter is cloned so callers can set values and add them to a command without
            // changing the cached originals or attaching them anywhere; two callers asking for the
            // same key get independent arrays.
            SqlParameter[] clonedParms = new SqlParameter[cachedParms.Length];

            for (int i = 0, j = cachedParms.Length; i < j; i++)
                clonedParms[i] = (SqlParameter)((ICloneable)cachedParms[i]).Clone();

            return clonedParms;
        }

        #endregion

        #region 私有方法

        /// <summary>
        /// 准备执行一个命令
        /// </summary>
        /// <param name="cmd">sql命令</param>
        /// <param name="conn">Sql连接</param>
        /// <param name="trans">Sql事务</param>
        /// <param name="cmdType">命令类型例如 存储过程或者文本</param>
        /// <param name="cmdText">命令文本,例如:Select * from Products</param>
        /// <param name="cmdParms">执行命令的参数</param>
        private static void PrepareCommand(SqlCommand cmd, SqlConnection conn, SqlTransaction trans, CommandType cmdType, string cmdText, SqlParameter[] cmdParms)
        {
            // Any connection not in the Open state is opened here, which is why callers may pass a
            // closed connection.
            if (conn.State != ConnectionState.Open)
                conn.Open();

            cmd.Connection = conn;
            cmd.CommandText = cmdText;
            // A null transaction leaves Transaction unset, so the command runs outside any
            // transaction.
            if (trans != null)
                cmd.Transaction = trans;
            cmd.CommandType = cmdType;

            // A null parameter array adds nothing, so commands without parameters can pass none.
            if (cmdParms != null)
            {
                foreach (SqlParameter parm in cmdParms)
                    cmd.Parameters.Add(parm);
            }
        }

        #endregion
    }
}
