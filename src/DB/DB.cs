/*
 * Wraps a provider-specific database object behind one facade that forwards its calls and copies
 * back its error state. Construction looks at the runtime type of the shared Conn.Instance
 * connection to create a DBOracle, DBOle or DBSqlServer. That object is kept both as the IDB that
 * does the work (db) and as the DBObject holding error fields (managerObj), and it receives the
 * shared connection, Sql and Oper. Most public methods forward to db and then call getErr, so this
 * object's Err, ErrCode and DBErrCode describe the last call. An error log is always opened, and a
 * debug log only if Debug.log exists; DBMgr is a concrete subclass that adds nothing.
 */
using System;
using System.Data;
using System.IO;
using System.Xml.Serialization;
using System.Data.SqlClient;
using System.Data.OracleClient;
using System.Data.OleDb;
using System.Xml.Xsl;
using Obnoza.FC.Entities;
using Obnoza.FC.Text;


namespace Obnoza.FC.DB
{
    /// <summary>
    /// DB基类定义
    /// </summary>
    public abstract class DB : DBObject, IDB
    {
        /// <summary>
        /// Error logger created in newDatabase over ./Err.log; DebugLogger stays null unless the
        /// debug file exists, which is why each use of it is guarded by isDebug.
        /// </summary>
        protected Logger Logger;
        protected Logger DebugLogger;
        /// <summary>
        /// Set once at construction from whether ./Debug.log exists; creating that file later does
        /// not turn debug logging on for instances that already exist.
        /// </summary>
        private bool isDebug;
        /// <summary>
        /// Last transaction passed to SetTrans, exposed to subclasses through Trans.
        /// </summary>
        private IDbTransaction curTrans;

        public new BaseObject Oper
        {
            get
            {
                // An unset Oper on this object falls back to the shared Conn.Oper, read on each
                // access, so later changes to it are seen.
                if (base.Oper == null)
                    return Obnoza.FC.DB.Conn.Oper;
                else
                    return base.Oper;
            }
            set
            {
                base.Oper = value;
            }
        }
        /// <summary>
        /// 当前应用的Sql(可以通过多次Query存储过程结果集，之后可反复使用)
        /// </summary>
        public SQL Sql
        {
            // Sql lives on the inner provider object, so it needs db to be set; when there was no
            // shared connection at construction, db is null and this throws until Conn is
            // assigned.
            get { return this.db.Sql; }
            set { this.db.Sql = value; }
        }

        protected IDbTransaction Trans
        {
            get { return this.curTrans; }
        }
        /// <summary>
        /// 数据库类
        /// </summary>
        protected IDB db = null;
        /// <summary>
        /// 数据库类的父类
        /// </summary>
        protected DBObject managerObj = null;



        /// <summary>
        /// DB类创建函数
        /// </summary>
        public DB()
        {
            // With no shared connection there is nothing to pick a provider from, so db and
            // managerObj stay null; the Conn setter must be called before any forwarding method is
            // used.
            if (Obnoza.FC.DB.Conn.Instance == null)
            {
                this.Oper = Obnoza.FC.DB.Conn.Oper;
                newDatabase("./Err.log");
            }
            else
            {
                // The shared connection must be exactly one of these three types, because the
                // comparison is on the exact type; any other type, a subclass included, leaves db
                // null and the next line throws.
                if (Obnoza.FC.DB.Conn.Instance.GetType() == typeof(OracleConnection))
                {
                    DBOracle db = new DBOracle();
                    this.db = (IDB)db;
                    this.managerObj = (DBObject)db;
                }
                else if (Obnoza.FC.DB.Conn.Instance.GetType() == typeof(OleDbConnection))
                {
                    DBOle db = new DBOle();
                    this.db = (IDB)db;
                    this.managerObj = (DBObject)db;
                }
                else if (Obnoza.FC.DB.Conn.Instance.GetType() == typeof(SqlConnection))
                {
                    DBSqlServer db = new DBSqlServer();
                    this.db = (IDB)db;
                    this.managerObj = (DBObject)db;
                }
                // The shared connection object itself is handed over, so this provider and every
                // other DB built while Conn.Instance is set use the same connection.
                this.db.Conn = Obnoza.FC.DB.Conn.Instance;
                // A null shared Sql is not copied, leaving the provider's own Sql value in place.
                if (Obnoza.FC.DB.Conn.Sql != null)
                {
                    this.db.Sql = Obnoza.FC.DB.Conn.Sql;
                }
                // Oper is set on both the provider and this wrapper, so both hold the same Oper.
                this.managerObj.Oper = Obnoza.FC.DB.Conn.Oper;
                this.Oper = Obnoza.FC.DB.Conn.Oper;
                newDatabase("./Err.log");
            }
        }
        /// <summary>
        /// 析构函数
        /// </summary>
        protected override void Dispose(bool isDisposing)
        {
            base.Dispose(isDisposing);
        }
        /// <summary>
        /// 初始化环境 创建日志文件
        /// </summary>
        /// <param name="errLogoFileName">错误日志文件名</param>
        private void newDatabase(string errLogoFileName)
        {
            // Both log names are relative to the working directory; the error Logger is created
            // whether or not the debug file exists, so WriteErr can always log.
            this.Logger = new Logger(errLogoFileName);
            string DebugFileName = "./Debug.log";   //生成DEBUG日志
            if (File.Exists(DebugFileName))
            {
                DebugLogger = new Logger(DebugFileName);
                isDebug = true;
            }
            else
            {
                isDebug = false;
            }
        }
        /// <summary>
        /// 设置当前应用的Sql
        /// </summary>
        /// <param name="sql"></param>
        public void SetSql(SQL sql)
        {
            this.Sql = sql;
        }
        /// <summary>
        /// 获取数据库对象中的实际错误信息,并赋值数据库父类
        /// </summary>
        private void getErr()
        {
            // Copies the provider's error fields over this object's after each forwarded call, so
            // Err describes the most recent provider call, including an empty value when the
            // provider cleared it.
            this.Err = this.managerObj.Err;
            this.ErrCode = this.managerObj.ErrCode;
            this.DBErrCode = this.managerObj.DBErrCode;
        }
        /// <summary>
        /// 记录错误日志
        /// </summary>
        public virtual void WriteErr()
        {
            // The entry is the type name, a colon, then Err and ErrCode joined with no separator;
            // when debug is on, the same text also goes to the debug log, prefixed with Error:.
            this.Logger.WriteLog(this.GetType().ToString() + ":" + this.Err + this.ErrCode);
            if (isDebug)
            {
                this.DebugLogger.WriteLog("Error:" + this.GetType().ToString() + ":" + this.Err + this.ErrCode);
            }
        }
        /// <summary>
        /// 记录调试日志
        /// </summary>
        public virtual void WriteDebug(string strDebugInfo)
        {
            // Nothing is written unless Debug.log existed when this object was constructed.
            if (isDebug)
            {
                this.DebugLogger.WriteLog("Debug:" + this.GetType().ToString() + ":" + strDebugInfo);
            }
        }

        /// <summary>
        /// 根据生日和系统当前日期取年龄
        /// </summary>
        /// <param name="birthday">生日</param>
        /// <returns>年龄字符串</returns>
          public string GetAge(DateTime birthday)
        {
            // Uses the database server's clock via the provider, not the local machine's.
            DateTime sysDate = GetDateTimeFromSysDateTime();

            return this.GetAge(birthday,sysDate);
        }

        /// <summary>
        /// 根据生日和系统当前日期取年龄
        /// </summary>
        /// <param name="birthday">生日</param>
        /// <param name="sysDate">系统的当前日期，实际使用时可以为计算过去某个日期的年龄</param>
        /// <returns>年龄字符串</returns>
        public string GetAge(DateTime birthday, DateTime sysDate)
        {
            try
            {
                // The raw span decides which unit to use; calendar fields are compared only when
                // the span is more than 365 whole days.
                TimeSpan ts = new TimeSpan(sysDate.Ticks - birthday.Ticks);
                int age = 0;

                // Over 365 whole days the age is the year difference, less one if this year's
                // birthday has not come yet: birth month 8 with current month 3 and a year
                // difference of 10 gives 9岁.
                if (ts.Days > 365)
                {
                    if (birthday.Month > sysDate.Month)
                    {
                        age = sysDate.Year - birthday.Year - 1;
                        return age.ToString() + "岁";
                    }
                    else if (birthday.Month < sysDate.Month)
                    {
                        age = sysDate.Year - birthday.Year;
                        return age.ToString() + "岁";
                    }
                    else
                    {
                        // Same month, so the day decides; a birthday falling on the current day
                        // counts the year as completed.
                        if (birthday.Day > sysDate.Day)
                        {
                            age = sysDate.Year - birthday.Year - 1;
                            return age.ToString() + "岁";
                        }
                        else
                        {
                            age = sysDate.Year - birthday.Year;
                            return age.ToString() + "岁";
                        }
                    }
                }
                else if (ts.TotalDays >= 365)
                {
                    // Reached only when whole days is exactly 365, so the span is under 366 days
                    // and the division gives 1岁.
                    age = (int)(ts.TotalDays / 365);
                    return age.ToString() + "岁";
                }
                else if (ts.TotalDays >= 30)
                {
                    // Between 30 and 365 days, whole 30-day blocks are counted regardless of
                    // calendar month lengths: 95 days gives 3月.
                    age = (int)(ts.TotalDays / 30);
                    return age.ToString() + "月";
                }
                else
                {
                    // Under 30 days the current day is counted as well: 0.5 days gives 1天 and 29.9
                    // days gives 30天.
                    age = (int)(ts.TotalDays) + 1;
                    return age.ToString() + "天";
                }
            }
            catch
            {
                // Any exception yields an empty string instead of being passed to the caller.
                return "";
            }
        }
  
        /// <summary>
        /// 数据库连接对象
        /// </summary>
        public IDbConnection Conn
        {
            get
            {
                // Without a provider object there is no connection to report.
                if (db == null)
                {
                    return null;
                }
                return db.Conn;
            }
            set
            {
                // A new provider is created only when none exists or the connection is a different
                // object; assigning the same connection again keeps the current provider.
                // Replacing the provider drops its Sql, transaction and Oper, which are not copied
                // over as the constructor does.
                if (db == null || db.Conn != value)
                {
                    // When a new provider is needed, value must be non-null and exactly one of
                    // these three types; for any other type db keeps its previous provider, or
                    // stays null and the assignment below throws.
                    if (value.GetType() == typeof(OracleConnection))
                    {
                        DBOracle db = new DBOracle();
                        this.db = (IDB)db;
                        this.managerObj = (DBObject)db;
                    }
                    else if (value.GetType() == typeof(OleDbConnection))
                    {
                        DBOle db = new DBOle();
                        this.db = (IDB)db;
                        this.managerObj = (DBObject)db;
                    }
                    else if (value.GetType() == typeof(SqlConnection))
                    {
                        DBSqlServer db = new DBSqlServer();
                        this.db = (IDB)db;
                        this.managerObj = (DBObject)db;
                    }
                }
                db.Conn = value;
            }
        }
        /// <summary>
        /// 当前应用的数据集
        /// </summary>
        public IDataReader Reader
        {
            get { return db.Reader; }
        }
        /// <summary>
        /// 临时数据集
        /// </summary>
        public IDataReader TempReader
        {
            get { return db.TempReader; }
        }

        /// <summary>
        /// 事务
        /// </summary>
        public void SetTrans(IDbTransaction Trans)
        {
            // The transaction is handed to the provider and also kept here, so subclasses can
            // reach it through Trans.
            db.SetTrans(Trans);
            this.curTrans = Trans;
        }
        /// <summary>
        /// 建立连接
        /// </summary>
        /// <param name="strConnectString">连接串</param>
        /// <returns>成功：0 失败：-1</returns>
        public int Connect(string strConnectString)
        {
            // Every forwarding method follows this pattern: call the provider, run getErr, then
            // return the provider's result unchanged (0 or above for success, -1 for failure, as
            // the summaries give).
            int ret = db.Connect(strConnectString);
            getErr();
            return ret;
        }
        /// <summary>
        /// 不返回结果集的运行SQ字符串
        /// </summary>
        /// <param name="strSql">查询语句</param>
        /// <returns>成功：0 失败：-1</returns>
        public int NoQuery(string strSql)
        {
            int ret = db.NoQuery(strSql);
            getErr();
            return ret;
        }
        /// <summary>
        /// 不返回结果集的运行SQ字符串
        /// </summary>
        /// <param name="strSql">查询语句</param>
        /// <param name="parms">参数</param>
        /// <returns>成功：0 失败：-1</returns>
        public int NoQuery(string strSql, params string[] parms)
        {
            int ret = db.NoQuery(strSql, parms);
            getErr();
            return ret;
        }
        /// <summary>
        /// 不返回结果集的运行SQ字符串
        /// </summary>
        /// <param name="index">Sql索引</param>
        /// <param name="parms">参数</param>
        /// <returns>成功：0 失败：-1</returns>
        public int NoQueryByIndex(string index, params string[] parms)
        {
            string strSql = "";
            // A missing index sets Err from the Sql lookup and returns -1 without reaching the
            // provider, so getErr cannot overwrite that message.
            if (Sql.GetSql(index, ref strSql) == -1)
            {
                this.Err = Sql.Err;
                return -1;
            }
            // The looked-up text and parms go to the params NoQuery overload, so parameter
            // substitution happens in the provider.
            int ret = NoQuery(strSql, parms);
            getErr();
            return ret;
        }

        /// <summary>
        /// 查询带参式的返回值
        /// </summary>
        /// <param name="strSql">执行带参式的串</param>
        /// <returns>成功：>= 0 失败：-1</returns>
        public int Query(string strSql)
        {
            int ret = db.Query(strSql);
            getErr();
            return ret;
        }
        /// <summary>
        /// 查询带参式的返回值
        /// </summary>
        /// <param name="strSql">执行带参式的串</param>
        /// <param name="parms">参数</param>
        /// <returns>成功：>= 0 失败：-1</returns>
        public int Query(string strSql, params string[] parms)
        {
            int ret = db.Query(strSql, parms);
            getErr();
            return ret;
        }
        /// <summary>
        /// 返回XML格式的数据流
        /// </summary>
        /// <param name="strSql">查询的SQL</param>
        /// <param name="strDataSet">返回的XML格式的数据流</param>
        /// <returns>成功：>= 0 失败：-1</returns>
        public int Query(string strSql, ref string strDataSet)
        {
            int ret = db.Query(strSql, ref strDataSet);
            getErr();
            return ret;
        }
        /// <summary>
        /// 返回转换后XML格式的数据流
        /// </summary>
        /// <param name="strSql">查询的SQL</param>
        /// <param name="strDataSet">返回的转换后XML格式的数据流</param>
        /// <param name="strXSLFileName">转换用的XSL文件名(绝对路径)</param>
        /// <returns>成功：>= 0 失败：-1</returns>
        public int Query(string strSql, ref string strDataSet, string strXSLFileName)
        {
            int ret = db.Query(strSql, ref strDataSet, strXSLFileName);
            getErr();
            return ret;
        }
        /// <summary>
        /// 返回记录集
        /// </summary>
        /// <param name="strSql">查询的SQL</param>
        /// <param name="DataSet">返回的记录集</param>
        /// <returns>成功：>= 0 失败：-1</returns>
        public int Query(string strSql, ref DataSet DataSet)
        {
            int ret = db.Query(strSql, ref DataSet);
            getErr();
            return ret;
        }
        /// <summary>
        /// 返回某个SQL的查询结果集
        /// </summary>
        /// <param name="indexes">SQL文件的索引数组</param>
        /// <param name="dataSet">返回的结果集</param>
        /// <param name="parms">格式参数</param>
        /// <returns>查询总计的行数</returns>
        public int Query(string[] indexes, ref DataSet dataSet, params string[] parms)
        {
            string sqlstr = "";
            // An empty index array is rejected before any lookup; a null array throws at Length
            // instead.
            if (indexes.Length == 0)
            {
                this.Err = "无效的参数：sql索引数组indexes不能为空";
                return -1;
            }

            // Fragments are joined in array order, each preceded by a space, so indexes A then B
            // give " textA textB"; the first missing index stops the loop with -1.
            foreach (string index in indexes)
            {
                string tempSql = "";
                if (Sql.GetSql(index, ref tempSql) == -1)
                {
                    this.Err = "没有找到" + index + "字段!";
                    return -1;
                }
                sqlstr = sqlstr + " " + tempSql;
            }
            try
            {
                // Placeholders {0}, {1} and so on across all joined fragments are filled from
                // parms after StrUtil.EscapeQuotes processes them; a placeholder beyond the number
                // of parms makes Format throw, caught below.
                sqlstr = String.Format(sqlstr, StrUtil.EscapeQuotes(parms));
            }
            catch (Exception ex)
            {
                // The format error message becomes Err, and -1 is returned before any database
                // call.
                this.Err = ex.Message;
                return -1;
            }
            // Runs through the ref DataSet overload, so the rows land in dataSet and the return
            // value is the provider's.
            int ret = this.Query(sqlstr, ref dataSet);
            getErr();
            return ret;
        }
        /// <summary>
        /// 返回某个SQL的查询结果集
        /// </summary>
        /// <param name="index">SQL文件的索引</param>
        /// <param name="dataSet">返回的结果集</param>
        /// <param name="parms">格式参数</param>
        /// <returns>查询总计的行数</returns>
        public int Query(string index, ref DataSet dataSet, params string[] parms)
        {
            // Wraps the single index so it goes through the same join, escape and format path as
            // the array overload.
            string[] indexes = new string[1];
            indexes[0] = index;
            int ret = this.Query(indexes, ref dataSet, parms);
            // getErr is skipped on -1, so an Err set for a missing index or a bad format is not
            // replaced by the provider's earlier error state.
            if (ret != -1)
                getErr();
            return ret;
        }
        /// <summary>
        /// 执行Sql索引的查询
        /// </summary>
        /// <param name="index">Sql索引</param>
        /// <param name="parms">参数</param>
        /// <returns>成功：>= 0 失败：-1</returns>
        public int QueryByIndex(string index, params string[] parms)
        {
            // Same lookup rule as NoQueryByIndex; the found SQL and parms go to the params Query
            // overload.
            string strSql = "";
            if (Sql.GetSql(index, ref strSql) == -1)
            {
                this.Err = Sql.Err;
                return -1;
            }
            int ret = Query(strSql, parms);
            getErr();
            return ret;
        }

        /// <summary>
        /// 返回一个记录集的第一条记录的第一个字段
        /// </summary>
        /// <param name="strSql">查询语句</param>
        /// <returns>成功：记录的第一个字段的值 失败：赋空串值</returns>
        public string QueryReturnOne(string strSql)
        {
            // Both QueryReturnOne overloads, GetLargeField and the GetSys and GetDateTime methods
            // below return the provider's value without calling getErr, so Err is not refreshed by
            // them.
            return db.QueryReturnOne(strSql);
        }
        /// <summary>
        /// 返回一个记录集的第一条记录的第一个字段
        /// </summary>
        /// <param name="strSql">查询语句</param>
        /// <returns>成功：记录的第一个字段的值 失败：返回指定值</returns>
        public string QueryReturnOne(string strSql, string defaultstring)
        {
            return db.QueryReturnOne(strSql, defaultstring);
        }
        /// <summary>
        /// 更新大型二进制字段(限于Oracle或SQLServer)
        /// </summary>
        /// <param name="strSql">更新的SQL语句附带参数使用的方法参考OraclDB，SQLSeverDB</param>
        /// <param name="datas">更新的二进制数据</param>
        /// <returns>成功：0 失败：-1</returns>
        public int UpdateLargeField(string strSql, byte[] datas)
        {
            int ret = db.UpdateLargeField(strSql, datas);
            getErr();
            return ret;
        }
        /// <summary>
        /// 获取数据库的大型二进制字段
        /// </summary>
        /// <param name="strSql">查询语句</param>
        /// <returns>返回二进制串</returns>
        public byte[] GetLargeField(string strSql)
        {
            return db.GetLargeField(strSql);
        }
        /// <summary>
        /// 更新大型文本字段(限于Oracle或SQLServer))
        /// </summary>
        /// <param name="strSql">更新的SQL语句附带参数使用的方法参考OraclDB，SQLSeverDB</param>
        /// <param name="data">更新的文本</param>
        /// <returns>成功：0 失败：-1</returns>
        public int UpdateLargeText(string strSql, string data)
        {
            int ret = db.UpdateLargeText(strSql, data);
            getErr();
            return ret;
        }
        /// <summary>
        /// 执行不带参数的无返回值的存储过程
        /// </summary>
        /// <param name="strSql">执行存储过程</param>
        /// <param name="strReturn">返回的值</param>
        /// <returns>成功：0 失败：-1</returns>
        public int ExecProc(string strSql, ref string strReturn)
        {
            // strReturn is passed by reference, so the provider fills the caller's variable
            // directly.
            int ret = db.ExecProc(strSql, ref strReturn);
            getErr();
            return ret;
        }
        /// <summary>
        /// 查询得到当前服务器的当前时间
        /// </summary>
        /// <returns>成功：服务器当前时间串 失败：返回空串</returns>
        public string GetSysDateTime()
        {
            return db.GetSysDateTime();
        }
        /// <summary>
        /// 查询得到当前服务器的当前时间
        /// </summary>
        /// <param name="format">格式串</param>
        /// <returns>成功：服务器当前时间，失败：返回空串</returns>
        public string GetSysDateTime(string format)
        {
            return db.GetSysDateTime(format);
        }
        /// <summary>
        /// 查询得到当前服务器时间
        /// </summary>
        /// <returns>成功：服务器当前时间(System.DateTime类型) 失败：返回7777/7/7 7:07:07</returns>
        public DateTime GetDateTimeFromSysDateTime()
        {
            // GetAge relies on this server time; the value returned on failure comes from the
            // provider.
            return db.GetDateTimeFromSysDateTime();
        }
        /// <summary>
        /// 查询得到当前服务器的当天
        /// </summary>
        /// <returns>成功：服务器当天，失败：返回空串</returns>
        public string GetSysDate()
        {
            return db.GetSysDate();
        }
        /// <summary>
        /// 查询得到当前服务器的当天
        /// </summary>
        /// <param name="format">格式串</param>
        /// <returns>成功：服务器当天，失败：返回空串</returns>
        public string GetSysDate(string format)
        {
            return db.GetSysDate(format);
        }
        /// <summary>
        /// 查询得到当前服务器的当天，格式为YYYYMMDD
        /// </summary>
        /// <returns>成功：服务器当天，失败：返回空串</returns>
        public string GetSysDateNoBar()
        {
            return db.GetSysDateNoBar();
        }
    }

    /// <summary>
    /// 数据库基类
    /// 用于初始化数据库，并负责检查数据库类型
    /// 
    /// </summary>
    public class DBMgr : DB
    {
        /// <summary>
        /// DBMgr构造函数
        /// </summary>
        public DBMgr()
        {
        }

        /// <summary>
        /// DBMgr析构函数
        /// </summary>
        protected override void Dispose(bool isDisposing)
        {
            base.Dispose(isDisposing);
        }
    }
}
