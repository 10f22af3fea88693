/*
 * Collects network, registry and SQL Server helpers: URL and IPv4 format checks, comparisons
 * against this machine's address, a LAN scan for server instances, an HTTP download to a file, a
 * registry value reader, and database listing, creation, deletion and restore. Connection strings
 * come from three format templates held in instance fields, picked by authentication mode or by
 * whether the server name passes IsValidIP. Each database statement opens its own SqlConnection
 * through ExecNoQuery or ExecReturnOne and closes it in a finally block. Restores call CreateDb
 * first, then ask GetDbFilePath for the new database's folder so the backup's files can be moved
 * there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Net;
using System.IO;
using Obnoza.FC.Win;
using System.Data.SqlClient;
using System.Data;
using System.Data.Sql;
using System.Text.RegularExpressions;
using SQLDMO;
using System.Windows.Forms;

namespace Obnoza.FC.Classes
{
    /// <summary>
    /// Instances carry only the connection templates and strErr; the static helpers need no
    /// instance.
    /// </summary>
    public class NetUtil
    {

        public string ErrMsg { get { return strErr; } }

        /// <summary>
        /// SQL authentication template where {0} is the server, {1} the login and {2} the password;
        /// used by IsDbExists and for non-IP names in GetDbNamseOfServer.
        /// </summary>
        string connServerStringSqlAuth = "Data Source={0};User ID={1};Password={2}";
        /// <summary>
        /// Same three placeholders with the server/uid/pwd keywords; used for names that pass
        /// IsValidIP and by every create, delete, file-path and restore method.
        /// </summary>
        string connServerStringSqlAuthIP = "server={0};uid={1};pwd={2}";
        /// <summary>
        /// Windows authentication with the process identity; only {0}, the server, is filled in, by
        /// the one-argument GetDbNamseOfServer.
        /// </summary>
        string connServerStringWinAuth = "Data Source={0}; Integrated Security=SSPI";

        string strErr = string.Empty;

        /// <summary>
        /// 判断是否是合法的URL
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static bool IsValidURL(string url)
        {
            Regex r = new Regex(@"http(s)?://([\w-]+\.)+[\w-]+(/[\w- ./?%&=]*)?");
            if (r.Match(url).Success)
            { return true; }
            else return false;
        }


        /// <summary>
        /// 判断主机是否和本机同一局域网内
        /// </summary>
        /// <param name="host"></param>
        /// <returns></returns>
        public static bool IsSiteLocal(string host)
        {
            string localip = GetLocalIP();
            string ip = Net.GetIpFromHost(ref host).ToString();

            // Only the two address strings are compared, so true means the host resolves to the
            // same address text as this machine.
            if (localip.Equals(ip))
            { return true; }
            else
                return false;
        }

        /// <summary>
        /// 返回局域网内可用的SqlServer的名称列表
        /// </summary>
        /// <returns></returns>
        public List<string> GetSqlServerNameOfLAN()
        {
            List<string> strLt = new List<string>();
            // 获取数据源枚举
            SqlDataSourceEnumerator instance = SqlDataSourceEnumerator.Instance;
            // The returned table has the server name in its first column and the instance name in
            // its second.
            DataTable table = instance.GetDataSources();

            // localhost is listed first even when no server answers the scan.
            strLt.Add("localhost");
            foreach (DataRow dr in table.Rows)
            {
                // A default instance yields just the server name and a named one yields
                // server\instance, e.g. row (DB01, SQLEXPRESS) becomes DB01\SQLEXPRESS.
                strLt.Add(string.IsNullOrEmpty(dr[1].ToString()) ? dr[0].ToString() : dr[0] + "\\" + dr[1]);
            }
            return strLt;
        }

        /// <summary>
        /// http方式远程保存文件
        /// </summary>
        /// <param name="url"></param>
        /// <param name="savePath"></param>
        /// <returns></returns>
        public static int SaveFileHttp(string url, string savePath)
        {
            HttpWebRequest webrequest = WebRequest.Create(url) as HttpWebRequest;
            // The request is sent before the try, so a failed request throws without reaching the
            // finally block.
            HttpWebResponse webresponse = (HttpWebResponse)webrequest.GetResponse();
            Stream reader = null;
            FileInfo sFI = null;
            Stream writer = null;
            try
            {
                reader = webresponse.GetResponseStream();
                sFI = new FileInfo(savePath);
                // FileMode.Create overwrites any existing file at savePath.
                writer = sFI.Open(FileMode.Create, FileAccess.Write);

                // CopyTo streams the body in chunks, so the whole download is never held in memory
                // at once.
                reader.CopyTo(writer);
            }
            catch
            {
                throw;
            }
            finally
            {
                reader.Close();
                if (writer != null)
                    writer.Close();
                webresponse.Close();
            }
            // Success is always reported as 1; any failure surfaces as an exception instead.
            return 1;
        }

        /// <summary>
        /// 检查IP地址格式
        /// </summary>
        /// <param name="ip"></param>
        /// <returns></returns>
        public bool IsValidIP(string ip)
        {

            // Local aliases count as valid, ".", and "localhost" or "(local)" in any case, so they
            // take the IP-style connection template.
            if (ip.Equals(".") || ip.ToLower().Equals("localhost") || ip.ToLower().Equals("(local)"))
            {
                return true;
            }
            if (Regex.IsMatch(ip, @"^[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}$"))
            {
                string[] ips = ip.Split('.');
                if (ips.Length == 4 || ips.Length == 6)
                {
                    if (int.Parse(ips[0]) < 256 && int.Parse(ips[1]) < 256 & int.Parse(ips[2]) < 256 & int.Parse(ips[3]) < 256)
                        return true;
                    else
                        return false;
                }
                else
                    return false;
            }
            else
                return false;
        }

        /// <summary>
        /// 返回指定服务器上的数据库列表
        /// </summary>
        /// <param name="serverName"></param>
        /// <param name="uid"></param>
        /// <param name="pwd"></param>
        /// <returns></returns>
        public List<string> GetDbNamseOfServer(string serverName, string uid, string pwd)
        {
            List<string> strLt = new List<string>();
            string strConn = string.Empty;

            // Both templates use SQL authentication; only the keyword style differs between
            // IP-like names and other names.
            if (IsValidIP(serverName))
            {
                strConn = string.Format(connServerStringSqlAuthIP, serverName, uid, pwd);
            }
            else
            {
                strConn = string.Format(connServerStringSqlAuth, serverName, uid, pwd);
            }
            using (SqlConnection connSql = new SqlConnection(strConn))
            {
                // sysdatabases lists the databases visible to the login, system databases
                // included; Fill opens and closes the connection itself.
                SqlDataAdapter adpSql = new SqlDataAdapter("select   name   from   sysdatabases", connSql);
                DataTable dt = new DataTable();

                adpSql.Fill(dt);

                foreach (DataRow dr in dt.Rows)
                {
                    // Only the name column is read, in the order the server returns rows.
                    strLt.Add(dr[0].ToString());
                }
            }

            return strLt;
        }

        /// <summary>
        /// 返回指定服务器上的数据库列表
        /// </summary>
        /// <param name="serverName"></param>
        /// <returns></returns>
        public List<string> GetDbNamseOfServer(string serverName)
        {
            List<string> strLt = new List<string>();
            // Same query as the overload above, but connecting as the current Windows user.
            string strConn = string.Format(connServerStringWinAuth, serverName);
            using (SqlConnection connSql = new SqlConnection(strConn))
            {
                SqlDataAdapter adpSql = new SqlDataAdapter("select   name   from   sysdatabases", connSql);
                DataTable dt = new DataTable();

                adpSql.Fill(dt);

                foreach (DataRow dr in dt.Rows)
                {
                    strLt.Add(dr[0].ToString());
                }
            }

            return strLt;
        }

        /// <summary>
        /// 读取注册表项的值,
        /// 程序运行阶段写注册表请求写权限
        /// </summary>
        /// <param name="regKeyPath">如：HKEY_LOCAL_MACHINE\SOFTWARE\ObnoZa Studio\Menu_1\Path</param>
        /// <param name="writable">是否需要写权限</param>
        /// <returns></returns>
        public string GetOSRegValue(string regKeyPath, bool writable)
        {
            // For HKEY_LOCAL_MACHINE\SOFTWARE\App\Menu_1\Path, regKey is everything before the
            // last backslash, keyName is Path (the value name) and subKey drops the hive, giving
            // SOFTWARE\App\Menu_1; a path with no backslash throws here, before the try.
            string regKey = regKeyPath.Remove(regKeyPath.LastIndexOf("\\"));
            string keyName = regKeyPath.Substring(regKeyPath.LastIndexOf("\\") + 1);
            string subKey = regKey.Substring(regKey.IndexOf("\\") + 1);

            string keyValue = string.Empty;
            Microsoft.Win32.RegistryKey regkeySys = null;
            try
            {
                // The hive is chosen by substring search in this order; a path naming none of
                // these hives leaves regkeySys null.
                if (regKeyPath.Contains("HKEY_LOCAL_MACHINE"))
                {
                    regkeySys = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(subKey, writable);
                }
                else if (regKeyPath.Contains("HKEY_CLASSES_ROOT"))
                {
                    regkeySys = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(subKey, writable);
                }
                else if (regKeyPath.Contains("HKEY_CURRENT_USER"))
                {
                    regkeySys = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(subKey, writable);
                }
                else if (regKeyPath.Contains("HKEY_USERS"))
                {
                    regkeySys = Microsoft.Win32.Registry.Users.OpenSubKey(subKey, writable);
                }
                else if (regKeyPath.Contains("HKEY_CURRENT_CONFIG"))
                {
                    regkeySys = Microsoft.Win32.Registry.CurrentConfig.OpenSubKey(subKey, writable);
                }

                // Null also means the subkey does not exist; the ArgumentException raised here is
                // rewrapped by the catch below.
                if (regkeySys == null)
                {
                    throw new ArgumentException("非法的注册表路径：" + regKeyPath + " 请提供正确的注册表路径。", "regKeyPath");
                }
                // A missing value makes GetValue return null, so ToString throws and the caller
                // gets the read-failure message.
                keyValue = regkeySys.GetValue(keyName).ToString();

            }
            catch (Exception e)
            {
                // Every failure inside the try becomes a plain Exception carrying the path and the
                // inner message; the original exception object is not attached.
                throw new Exception("读取注册表 " + regKeyPath + " 的值失败，" + e.Message);
            }
            finally
            {
                // The key handle is released on both the success and the failure path.
                if (regkeySys != null)
                    regkeySys.Close();
            }
            return keyValue;
        }

        #region 数据库操作

        /// <summary>
        /// Brackets a SQL identifier and doubles any ] inside it, e.g. a]b becomes [a]]b]; null or
        /// empty is returned unchanged.
        /// </summary>
        static string QuoteName(string name)
        {
            if (string.IsNullOrEmpty(name))
                return name;
            return "[" + name.Replace("]", "]]") + "]";
        }

        /// <summary>
        /// Doubles single quotes for use inside a T-SQL string literal, e.g. it's becomes it''s;
        /// the caller adds the surrounding quotes, and null stays null.
        /// </summary>
        static string QuoteValue(string value)
        {
            if (value == null)
                return value;
            return value.Replace("'", "''");
        }

        public void RestoreSqlDb(string serverName, string userName, string pwd, string sqlRestore)
        {
            string constr = string.Format(connServerStringSqlAuthIP, serverName, userName, pwd);
            // The caller's SQL runs unchanged in the login's default database.
            ExecNoQuery(constr, sqlRestore);
        }

        public string GetDbFilePath(string serverName, string userName, string pwd, string dbName)
        {
            string constr = string.Format(connServerStringSqlAuthIP, serverName, userName, pwd);
            SqlConnection conn = new SqlConnection(constr);
            if (conn.State == ConnectionState.Closed)
            {
                conn.Open();
            }
            // use switches to dbName so sysfiles describes its files; REVERSE, CHARINDEX and
            // SUBSTRING cut off the text after the last backslash, e.g. C:\Data\master.mdf gives
            // C:\Data\.
            string sql = "use " + QuoteName(dbName) + Environment.NewLine + "select  REVERSE (SUBSTRING(reverse(filename),charindex('\\',reverse(filename)),8000)),name   from   sysfiles";
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = sql;
            try
            {
                SqlDataReader sdr = cmd.ExecuteReader();
                if (sdr != null)
                {
                    sdr.Read();
                    // Only the first row's folder is returned; the selected name column is not
                    // used.
                    return sdr[0].ToString();
                }
            }
            finally
            {
                if (cmd.Connection.State == ConnectionState.Open)
                {
                    cmd.Connection.Close();
                }
            }
            // Reached only when ExecuteReader returns null.
            return string.Empty;
        }

        /// <summary>
        /// 创建数据库
        /// </summary>
        /// <param name="serverName"></param>
        /// <param name="userName"></param>
        /// <param name="pwd"></param>
        /// <param name="dbName"></param>
        /// <returns></returns>
        public int CreateDb(string serverName, string userName, string pwd, string dbName)
        {
            // The master database's folder becomes the target folder for the new data and log
            // files.
            string strPath = GetDbFilePath(serverName, userName, pwd, "master");
            // Any database with the same name is dropped first, so existing data is lost; e.g.
            // dbName Sales with folder C:\Data\ gives C:\Data\Sales.mdf and C:\Data\Saleslog.ldf.
            // Sizes are in MB: a 10 MB data file growing by 20% and a 3 MB log capped at 40 MB
            // growing by 10%.
            string sql = @"use master 
                                    if exists(select name from sysdatabases where name='"+QuoteValue(dbName)+@"')
                                    drop database "+QuoteName(dbName)+@"
                                    create database " + QuoteName(dbName) + @"
                                    on
                                    (
                                    name = '" + QuoteValue(dbName) + @"',
                                    filename='" + QuoteValue(strPath + dbName)+ @".mdf',
                                    size = 10,
                                    filegrowth=20%
                                    )
                                    log on
                                    (
                                    name = '" + QuoteValue(dbName) + @"log',
                                    filename='" + QuoteValue(strPath + dbName)+ @"log.ldf',
                                    size =3,
                                    maxsize =40,
                                    filegrowth=10%
                                    )";
            string constr = string.Format(connServerStringSqlAuthIP, serverName, userName, pwd);
            // The result is ExecuteNonQuery's count for the batch, not a success flag.
            return ExecNoQuery(constr, sql);
        }

        public int DeleteDb(string serverName, string userName, string pwd, string dbName)
        {
            string strPath = GetDbFilePath(serverName, userName, pwd, "master");
            // The drop runs from master because a database cannot be dropped while it is the
            // connection's current database.
            string sql = @"use master 
                                    if exists(select name from sysdatabases where name='"+QuoteValue(dbName)+@"')
                                    drop database " + QuoteName(dbName);
            string constr = string.Format(connServerStringSqlAuthIP, serverName, userName, pwd);
            return ExecNoQuery(constr, sql);
        }

        /// <summary>
        /// Opens a new connection per call, switches to dbName when one is given, runs the batch
        /// and closes the connection in finally; failures in Open or ChangeDatabase escape before
        /// the try.
        /// </summary>
        int ExecNoQuery(string connStr, string sqlExec, string dbName)
        {
            SqlConnection conn = new SqlConnection(connStr);
            if (conn.State == ConnectionState.Closed)
            {
                conn.Open();
            }
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = sqlExec;
            // A null or empty dbName keeps the login's default database.
            if (!string.IsNullOrEmpty(dbName))
            {
                cmd.Connection.ChangeDatabase(dbName);
            }
            try
            {
                return cmd.ExecuteNonQuery();
            }
            finally
            {
                if (cmd.Connection.State == ConnectionState.Open)
                {
                    cmd.Connection.Close();
                }
            }
        }

        /// <summary>
        /// Same as the overload above, without the database switch.
        /// </summary>
        int ExecNoQuery(string connStr, string sqlExec)
        {
            SqlConnection conn = new SqlConnection(connStr);
            if (conn.State == ConnectionState.Closed)
            {
                conn.Open();
            }
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = sqlExec;
            try
            {
                return cmd.ExecuteNonQuery();
            }
            finally
            {
                if (cmd.Connection.State == ConnectionState.Open)
                {
                    cmd.Connection.Close();
                }
            }
        }

        string ExecReturnOne(string connStr, string sqlExec)
        {
            SqlConnection conn = new SqlConnection(connStr);
            if (conn.State == ConnectionState.Closed)
            {
                conn.Open();
            }
            SqlCommand cmd = new SqlCommand();
            cmd.Connection = conn;
            cmd.CommandType = CommandType.Text;
            cmd.CommandText = sqlExec;
            try
            {
                // Returns the first column of the first row as text; with no rows ExecuteScalar
                // returns null and ToString throws.
                return cmd.ExecuteScalar().ToString();
            }
            finally
            {
                if (cmd.Connection.State == ConnectionState.Open)
                {
                    cmd.Connection.Close();
                }
            }
        }

        public bool IsDbExists(string serverName, string userName, string pwd,string dbName){
            string sql = @"use master
                               select count(name) from sysdatabases where name ='"+QuoteValue(dbName)+@"' ";
            // This check always uses the Data Source/User ID/Password template, whatever form the
            // server name has.
            string connStr = string.Format(connServerStringSqlAuth,serverName,userName,pwd);
            // Database names are unique, so the count is 0 or 1 and any positive value means the
            // database exists.
            if(int.Parse(ExecReturnOne(connStr,sql))>0){
                return true;
            }else
                return false;
        }


        public void RestoreSqlDbWithSql(string rmtServerIP, string rmtDbUserName, string rmtDbPwd, string dbName, string dbBakFileName)
        {
            // CreateDb drops and recreates the target first, which lets GetDbFilePath find the
            // folder used as the move target.
            CreateDb(rmtServerIP, rmtDbUserName, rmtDbPwd, dbName);
            string sql1 = "use master " + Environment.NewLine + Environment.NewLine;
            string connstr = string.Format(connServerStringSqlAuthIP, rmtServerIP, rmtDbUserName, rmtDbPwd);
            string dbPath = GetDbFilePath(rmtServerIP, rmtDbUserName, rmtDbPwd, dbName);  //dbname用于重命名日志的名称
            // Despite their names these hold physical file paths; the logical names in the backup
            // are fixed in the RESTORE text below.
            string DBLogicalName = dbPath + dbName + ".mdf"; //mdf文件的完全限定名
            string DBLogicalNamelog = dbPath + dbName + "log.ldf"; //ldf文件的完全限定名

            // MOVE relocates the backup's two logical files to the new paths, REPLACE overwrites
            // the just-created database and STATS = 10 reports progress every 10 percent; the
            // backup path goes to the server unchanged, so the server must be able to read it.
            string sql1_2 = @" restore database " + QuoteName(dbName) + " from disk=N'"
                + QuoteValue(dbBakFileName)
                + "' WITH  FILE = 1,  move N'OBNOZA' to N'" + QuoteValue(DBLogicalName) + "', move N'OBNOZA_log' to N'" + QuoteValue(DBLogicalNamelog)
                + "',NOUNLOAD,  REPLACE,  STATS = 10 ";

            // Each call opens its own connection, switched to master by ChangeDatabase before the
            // batch runs.
            ExecNoQuery(connstr, sql1, "master");
            ExecNoQuery(connstr, sql1_2, "master");



        }
        /// <summary>
        /// Resolves this machine's host name and returns the address text given by
        /// Net.GetIpFromHost.
        /// </summary>
        public static string GetLocalIP()
        {
            string hostName = Dns.GetHostName();
            string IP = Net.GetIpFromHost(ref hostName).ToString();
            return IP;
        }

        /// <summary>
        /// 是否是本机SQL服务器
        /// </summary>
        /// <param name="sqlServerName"></param>
        /// <returns></returns>
        public bool IsLocalSqlServer(string sqlServerName)
        {
            if (sqlServerName.Contains('\\'))
            {
                sqlServerName = sqlServerName.Remove(sqlServerName.LastIndexOf('\\'));
            }
            if (sqlServerName.Equals(".") || sqlServerName.ToLower().Equals("(local)")
                || sqlServerName.ToLower().Equals("localhost"))
            {
                return true;
            }
            else if (sqlServerName.Equals(GetLocalIP()))
            {
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// 使用SQL语句恢复数据库
        /// </summary>
        /// <param name="rmtServerIP">远程服务器地址</param>
        /// <param name="localUserName">本地windows登录名</param>
        /// <param name="localPwd">本地登录密码</param>
        /// <param name="rmtDbUserName">远程数据库服务器SQL用户登录名</param>
        /// <param name="rmtDbPwd">远程数据库服务器SQL用户登录密码</param>
        /// <param name="dbName">数据库名称</param>
        /// <param name="dbBakFileName">备份数据库备份文件名</param>
        public void RestoreSqlDbWithSql(string rmtServerIP, string localUserName, string localPwd, string rmtDbUserName, string rmtDbPwd, string dbName, string dbBakFileName)
        {
            // The backup lives on this machine: its folder is shared, the server maps that share
            // with the given Windows credentials through xp_cmdshell and net use, and RESTORE
            // reads the file over the UNC path.
            CreateDb(rmtServerIP, rmtDbUserName, rmtDbPwd, dbName);
            string sql1 = "use master " + Environment.NewLine + Environment.NewLine;
            string localIp = GetLocalIP();
            string connstr = string.Format(connServerStringSqlAuthIP, rmtServerIP, rmtDbUserName, rmtDbPwd);
            string dbPath = GetDbFilePath(rmtServerIP, rmtDbUserName, rmtDbPwd, dbName);  //dbname用于重命名日志的名称
            string DBLogicalName = dbPath + dbName + ".mdf"; //mdf文件的完全限定名
            string DBLogicalNamelog = dbPath + dbName + "log.ldf"; //ldf文件的完全限定名

            // The backup's folder is published under this fixed share name for the duration of the
            // restore.
            string shareFolderName = "ShareObnoza";

            // Splits e.g. D:\Bak\db.bak into folder D:\Bak and file db.bak; the path must contain
            // a backslash.
            string shareFolder = dbBakFileName.Remove(dbBakFileName.LastIndexOf("\\"));
            string bakFileName = dbBakFileName.Substring(dbBakFileName.LastIndexOf("\\") + 1);

            // Sharing happens before the try, so the outer finally always unshares once sharing
            // has succeeded.
            SysUtil.SetLocalFolderShareState(shareFolder, shareFolderName, true);
            // The mapping, xp_cmdshell and the share are undone even when a step fails.
            try
            {
                // xp_cmdshell is an advanced option, so show advanced options must be on and
                // RECONFIGURE run before it can be enabled.
                string sql0 = "exec sp_configure 'show advanced options',1 " + Environment.NewLine + "reconfigure" + Environment.NewLine + Environment.NewLine +
                "exec sp_configure 'xp_cmdshell',1 " + Environment.NewLine + "reconfigure " + Environment.NewLine;
                ExecNoQuery(connstr, sql0, "master");
                try
                {
                    //通过SQLSERVER根据ip允许在网络上写备份文件
                    string setShareFolderRelation = " master..xp_cmdshell 'net use \\\\" + localIp + "\\" + shareFolderName + " \"" + QuoteValue((localPwd ?? string.Empty).Replace("\"", string.Empty)) + "\" /user:\"" + QuoteValue((localUserName ?? string.Empty).Replace("\"", string.Empty)) + "\"'";
                    // Double quotes are stripped and single quotes doubled in both credentials,
                    // because they sit in a quoted net use argument inside a T-SQL literal.
                    ExecNoQuery(connstr, setShareFolderRelation, "master");

                    // The restore now reads the file through the share, i.e. \\local
                    // IP\ShareObnoza\db.bak.
                    dbBakFileName = "\\\\" + localIp + "\\" + shareFolderName + "\\" + bakFileName;

                    string sql1_2 = @" restore database " + QuoteName(dbName) + " from disk=N'"
                        + QuoteValue(dbBakFileName)
                        + "' WITH  FILE = 1,  move N'OBNOZA' to N'" + QuoteValue(DBLogicalName) + "', move N'OBNOZA_log' to N'" + QuoteValue(DBLogicalNamelog)
                        + "',NOUNLOAD,  REPLACE,  STATS = 10 ";

                    ExecNoQuery(connstr, sql1, "master");
                    ExecNoQuery(connstr, sql1_2, "master");
                }
                finally
                {
                    //恢复完之后取消shared connection
                    string delShareFolderRelation = " master..xp_cmdshell 'net use \\\\" + localIp + "\\" + shareFolderName + " /del'";
                    // The mapping is removed even when the restore failed.
                    ExecNoQuery(connstr, delShareFolderRelation, "master");

                    string sql2 = @" 
                    exec sp_configure 'xp_cmdshell',0
                    reconfigure 
                    exec sp_configure 'show advanced options',0
                    reconfigure 
                    ";
                    // xp_cmdshell is turned off before advanced options are hidden, the reverse of
                    // the enabling order.
                    ExecNoQuery(connstr, sql2, "master");
                }
            }
            finally
            {
                // The local share is removed last, after the server has dropped its mapping.
                SysUtil.SetLocalFolderShareState(shareFolder, shareFolderName, false);
            }
        }

        /// <summary>
        /// 通过SQLSERVER根据ip允许在网络上写备份文件
        /// </summary>
        /// <param name="rmtIP"></param>
        /// <param name="shareFolderName"></param>
        /// <param name="rmtUserName"></param>
        /// <param name="rmtPwd"></param>
        private void setShareRelation(string rmtIP, string shareFolderName, string rmtUserName, string rmtPwd)
        {
            string setShareFolderRelation = "master..xp_cmdshell 'net use　\\\\" + rmtIP + "\\" + shareFolderName + " " + rmtPwd + " /user:" + rmtUserName + "'";
        }


        /// <summary>
        /// sql方式连接到数据库服务器读取数据库文件并且安装到服务器上
        /// </summary>
        /// <param name="serverName"></param>
        /// <param name="userName"></param>
        /// <param name="pwd"></param>
        /// <param name="dbName"></param>
        /// <param name="dbBakFileName"></param>
        public void RestoreSqlDb(string serverName, string userName, string pwd, string dbName, string dbBakFileName)
        {
            // Uses SQL-DMO objects instead of T-SQL: connect, create an empty database with files
            // in the server's DATA folder, then restore the backup over it.
            string strPath = string.Empty;

            SQLServer sqlserver = new SQLDMO.SQLServerClass();
            Database db = new DatabaseClass();
            DBFile dFile = new DBFileClass();
            LogFile lFile = new LogFileClass();
            try
            {
                // Shows the wait cursor while connecting and restoring.
                Cursor.Current = Cursors.WaitCursor;
                sqlserver.Connect(serverName, userName, pwd);
                // The data folder comes from the server's SQLDataRoot, while Directory.Exists and
                // CreateDirectory act on this machine's file system.
                strPath = sqlserver.Registry.SQLDataRoot + "\\DATA\\"; //存放系统数据库路径
                if (!Directory.Exists(strPath))
                {
                    Directory.CreateDirectory(strPath);
                }
            }
            catch (Exception e)
            {
                // Connection failures are wrapped with the original kept as the inner exception.
                throw new Exception("无法连接到Sql Server，" + e.Message, e);
            }
            try
            {
                db.Name = dbName;
                dFile.Name = dbName;
                // Sizes are in MB: a 3 MB data file growing 1 MB at a time and a 3 MB log; e.g.
                // Sales gives Sales.mdf and Sales_log.ldf.
                dFile.PhysicalName = strPath + dbName + ".mdf";
                dFile.PrimaryFile = true;
                dFile.Size = 3;   //MB
                dFile.FileGrowthType = SQLDMO_GROWTH_TYPE.SQLDMOGrowth_MB;
                dFile.FileGrowth = 1;
                db.FileGroups.Item("PRIMARY").DBFiles.Add(dFile);

                lFile.Name = dbName + "Log";
                lFile.PhysicalName = strPath + dbName + "_log.ldf";
                lFile.Size = 3;
                db.TransactionLog.LogFiles.Add(lFile);
                // Adding to Databases creates the database on the server; the catch disconnects
                // before rethrowing.
                sqlserver.Databases.Add(db);
            }
            catch (Exception e)
            {
                sqlserver.DisConnect();
                throw new Exception("数据库属性设置失败，" + e.Message, e);
            }
            try
            {

                Restore res = new RestoreClass();
                res.Action = SQLDMO_RESTORE_TYPE.SQLDMORestore_Database;
                res.Database = dbName;
                // ReplaceDatabase lets the backup overwrite the just-created database; Files names
                // the backup as the server sees it.
                res.ReplaceDatabase = true;
                res.Files = dbBakFileName;
                res.UnloadTapeAfter = true;
                res.SQLRestore(sqlserver);

            }
            catch (Exception e)
            {
                throw new Exception("数据库恢复失败，" + e.Message, e);
            }
            finally
            {
                // The disconnect runs whether or not the restore succeeds.
                sqlserver.DisConnect();
            }
        }

        #endregion
    }


}
