/*
 * Runs SQL against an OLE DB database and logs to a text file, using a connection string built
 * from the web application's settings or passed in by the caller. Each instance keeps one
 * connection and one command, and every instance call follows the same order: open the connection,
 * begin a transaction, run, commit, close. On an error a call rolls back, closes the connection,
 * stores the error text in ErrorMessage, logs it and throws a new Exception. Parameters arrive as
 * a collection of ParamInfo, and FillParameterValue copies output values back into an ArrayList
 * after execution. When the WriteLog setting is "true", statements and errors are appended to the
 * log file whose path the two richer constructors set.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Configuration;
using System.Web;

namespace Obnoza.FC.DB.DBUtil
{
    ///<summary>
    ///  AccessHelper.cs
    ///  此类用于访问Access数据库
    ///</summary>


    public class AccessHelper3
    {
        #region 初始化
        /// <summary>
        /// Command of the most recent instance call; each call replaces it with a new one and does
        /// not dispose the old one.
        /// </summary>
        protected OleDbCommand Comm = null;
        
        

        protected OleDbDataAdapter Adap = null;
        /// <summary>
        /// One connection per instance, shared by every instance call. Each call opens it
        /// unconditionally, so it must be closed on entry. A reader returned by ExecuteDataReader
        /// must be closed first, or Open throws InvalidOperationException.
        /// </summary>
        protected OleDbConnection Conn = null;

        /// <summary>
        /// Read when the type is first used. If the "AccessConnString1" connection-strings entry is
        /// absent, the indexer yields null and type initialization fails.
        /// </summary>
        public static readonly string ConnectionStringLocal = ConfigurationManager.ConnectionStrings["AccessConnString1"].ConnectionString;
        private static Hashtable parmCache = Hashtable.Synchronized(new Hashtable());
        private string _connectString;
        public string ConnectString
        {
            get { return _connectString; }
            set { _connectString = value; }
        }

        private string _commandString;
        public string CommandString
        {
            get { return _commandString; }
            set { _commandString = value; }
        }
        private Hashtable _dict;
        public Hashtable Dict
        {
            get { return _dict; }
            set { _dict = value; }
        }
        private Hashtable _result;
        public Hashtable Result
        {
            get { return _result; }
            set { _result = value; }
        }
        private Hashtable _mapTable;
        public Hashtable MapTable
        {
            get { return _mapTable; }
            set { _mapTable = value; }
        }
        private DataSet _ds;
        public DataSet DS
        {
            get { return _ds; }
            set { _ds = value; }
        }
        private DataRow _recordSet;
        public DataRow RecordSet
        {
            get { return _recordSet; }
            set { _recordSet = value; }
        }
        private string _tableName;
        public string TableName
        {
            get { return _tableName; }
            set { _tableName = value; }
        }
        private int _recordCount;
        public int RecordCount
        {
            get { return _recordCount; }
            set { _recordCount = value; }
        }
        private bool _eOF;
        public bool EOF
        {
            get { return _eOF; }
            set { _eOF = value; }
        }
        private string DB;
        private string _deleteOP;
        public string DeleteOP
        {
            get { return _deleteOP; }
            set { _deleteOP = value; }
        }
        /// <summary>
        /// Log file location. Only the two-argument and flagged constructors assign it.
        /// </summary>
        private string _path;
        /// <summary>
        /// Writers are reassigned for every log write and disposed by the using block around each
        /// write, so no file handle outlives a single write.
        /// </summary>
        private StreamWriter SWCreate;
        private StreamWriter SWApp;
        private string _errorMessage;
        public string ErrorMessage
        {
            get { return _errorMessage; }
            set { _errorMessage = value; }
        }

        /// <summary>
        /// 将数据库相关信息写入log文件中
        /// web.config中配置，将
        ///      <add key="WriteLog" value="true"/>
        /// 改为
        ///      <add key="WriteLog" value="false"/>
        /// 当项目上线时设为false
        /// </summary>
        private bool _writeLog;

        /// <summary>
        /// Builds the connection string in three parts: the "AccessConnString1" app setting, the
        /// absolute path mapped from the "dbPath" setting, and a closing semicolon. MapPath needs
        /// HttpContext.Current, so this only works inside a web request. Unlike the other
        /// constructors it catches nothing, and it leaves Dict, Result, MapTable and DS null.
        /// </summary>
        public AccessHelper3()
        {
            ConnectString = ConfigurationSettings.AppSettings["AccessConnString1"] + HttpContext.Current.Server.MapPath(ConfigurationSettings.AppSettings["dbPath"]) + ";";
            this.Conn = new OleDbConnection(ConnectString);
            // The comparison is exact and case-sensitive, so "True", "TRUE" or a missing key all
            // turn logging off.
            if (ConfigurationSettings.AppSettings["WriteLog"] == "true") _writeLog = true; else _writeLog = false;
        }

        /// <summary>
        /// Reads the "DBConn" and "DB" settings rather than the keys used by the parameterless
        /// constructor. DB1 is only stored and does not affect the connection. Any exception is
        /// caught into ErrorMessage, so the object can come out partly built; callers should check
        /// ErrorMessage before use.
        /// </summary>
        public AccessHelper3(string DB1, string TableName1)
        {
            ErrorMessage = "";
            this.DB = DB1;
            TableName = TableName1;
            try
            {
                ConnectString = ConfigurationSettings.AppSettings["DBConn"] + HttpContext.Current.Server.MapPath(ConfigurationSettings.AppSettings["DB"]) + ";";

                if (ConfigurationSettings.AppSettings["WriteLog"] == "true") _writeLog = true; else _writeLog = false;
                this.Conn = new OleDbConnection(ConnectString);
                Dict = new Hashtable(); Result = new Hashtable(); MapTable = new Hashtable();
                this.DS = new DataSet();
                // Fixed log location, used for every later log write by this instance.
                _path = "C:\\WebDebug.log";
                if (_writeLog)
                {
                    // Creates the file on first use, then appends a line holding one space, which
                    // marks the start of each instance's entries in the log.
                    if (!File.Exists(_path))
                    {
                        SWCreate = File.CreateText(_path);
                        // Close inside using is followed by Dispose; a second close on a
                        // StreamWriter has no further effect.
                        using (SWCreate) { SWCreate.WriteLine(" "); SWCreate.Close(); }
                    }
                    SWApp = File.AppendText(_path);
                    using (SWApp) { SWApp.WriteLine(" "); }
                }
            }
            catch (Exception Err) { ErrorMessage = Err.ToString(); }
        }
        //用于扩展的构造
        public AccessHelper3(string CST, String TableName1,bool flag)
        {
            // When flag is false, nothing is initialized: Conn, ErrorMessage and the hashtables
            // all stay null, and any instance call then fails. When it is true, CST is used as the
            // connection string with no config lookup and no HttpContext.
            if (flag)
            {
                ErrorMessage = "";
                TableName = TableName1;
                try
                {
                    if (ConfigurationSettings.AppSettings["WriteLog"] == "true") _writeLog = true; else _writeLog = false;
                    ConnectString = CST;
                    this.Conn = new OleDbConnection(ConnectString);
                    Dict = new Hashtable(); Result = new Hashtable(); MapTable = new Hashtable();
                    this.DS = new DataSet();
                    _path = "C:\\WebDebug.log";
                    if (_writeLog)
                    {
                        if (!File.Exists(_path))
                        {
                            SWCreate = File.CreateText(_path);
                            using (SWCreate) { SWCreate.WriteLine(" "); SWCreate.Close(); }
                        }
                        SWApp = File.AppendText(_path);
                        using (SWApp) { SWApp.WriteLine(" "); }
                    }
                }
                catch (Exception Err) { ErrorMessage = Err.ToString(); }
            }
        }
        #endregion 初始化

        #region public static 方法

        /// <summary>
        /// Opens the connection only if it is not already open, attaches the transaction only when
        /// one is given, and adds parameters in array order. OLE DB binds parameters by position to
        /// '?' placeholders, so that order must match the SQL text.
        /// </summary>
        private static void PrepareCommand(OleDbCommand cmd, OleDbConnection conn, OleDbTransaction trans, CommandType cmdType, string cmdText, OleDbParameter[] cmdParms)
        {
            if (conn.State != ConnectionState.Open)
                conn.Open();

            cmd.Connection = conn;
            cmd.CommandText = cmdText;

            if (trans != null)
                cmd.Transaction = trans;

            cmd.CommandType = cmdType;

            if (cmdParms != null)
            {
                foreach (OleDbParameter parm in cmdParms)
                {
                    cmd.Parameters.Add(parm);
                }
            }
        }

        /// <summary>
        /// Static and independent of instance state: it uses its own connection, disposed by the
        /// using block, runs no transaction and returns the provider's affected-row count.
        /// </summary>
        public static int ExecuteNonQuery(string connectionString, CommandType cmdType, string cmdText, params OleDbParameter[] commandParameters)
        {
            OleDbCommand cmd = new OleDbCommand();
            using (OleDbConnection conn = new OleDbConnection(connectionString))
            {
                PrepareCommand(cmd, conn, null, cmdType, cmdText, commandParameters);
                int val = cmd.ExecuteNonQuery();
                // Detaches the parameters so the same OleDbParameter array can be added to another
                // command. A parameter that still belongs to one collection cannot be added to
                // another.
                cmd.Parameters.Clear();
                return val;
            }
        }
        #endregion public static 方法

        #region public 方法

        /// <summary>
        /// 不带out参数的update、insert、delete方法，可用事务
        /// </summary>
        /// <param name="strSQL"></param>
        public void ExecuteNonQuery(string strSQL)
        {
            // Takes the SQL text as given; values must already be embedded in it. The other
            // overload binds values as parameters instead.
            Comm = new OleDbCommand();
            this.Conn.Open();
            // Open and BeginTransaction run before the try, so their failures propagate unchanged,
            // skip ErrorMessage and are not logged.
            OleDbTransaction oleTran = this.Conn.BeginTransaction();
            Comm.CommandText = strSQL;
            Comm.Connection = this.Conn;
            Comm.Transaction = oleTran;
            // Sixty-second limit on a single statement.
            Comm.CommandTimeout = 60;
            try
            {
                if (_writeLog)
                {
                    SWApp = File.AppendText(_path);
                    // The SQL is logged before execution, so a failing statement appears in the
                    // log directly ahead of its error entry.
                    using (SWApp) { SWApp.WriteLine("[" + DateTime.Now.ToString() + "]  CommandString = " + strSQL); SWApp.Close(); }

                }
               
                Comm.ExecuteNonQuery();
                // The affected-row count from the line above is discarded; callers get no result
                // on success.
                oleTran.Commit();
                this.Conn.Close();
            }
            catch (Exception Err)
            {
                oleTran.Rollback();
                this.Conn.Close();
                if (_writeLog)
                {
                    SWApp = File.AppendText(_path);
                    using (SWApp) { SWApp.WriteLine("[" + DateTime.Now.ToString() + "]  Error Message ： " + Err.ToString()); }
                }
                // The new Exception carries the original's full text, stack trace included, as its
                // message. The original type and inner exception are not kept, so callers can only
                // catch Exception.
                ErrorMessage = Err.ToString(); throw new Exception(Err.ToString());
            }
        }

        /// <summary>
        /// 带out参数的update、insert、delete方法，可用事务
        /// </summary>
        /// <param name="strSQL"></param>
        /// <param name="param"></param>
        public void ExecuteNonQuery(string strSQL, ICollection param)
        {
            // Same flow as the overload above, plus parameter binding and copying output values
            // back into param.
            Comm = new OleDbCommand();
            this.Conn.Open();
            OleDbTransaction oleTran = this.Conn.BeginTransaction();
            Comm.CommandText = strSQL;
            Comm.Connection = this.Conn;
            Comm.Transaction = oleTran;
            Comm.CommandTimeout = 60;
            try
            {
                if (_writeLog)
                {
                    SWApp = File.AppendText(_path);
                    using (SWApp) { SWApp.WriteLine("[" + DateTime.Now.ToString() + "]  CommandString = " + strSQL); SWApp.Close(); }

                }

                if (param != null)
                {
                    IDbDataParameter oleParameter;
                    OleDbParameter oledbPara;
                    // Every item must be a ParamInfo; any other type throws InvalidCastException
                    // inside the try, which rolls back and rethrows. Items are bound in
                    // enumeration order, which must match the placeholder order in strSQL.
                    foreach (ParamInfo param1 in param)
                    {
                        oleParameter = Comm.CreateParameter();
                        oleParameter.ParameterName = param1.Name;
                        oleParameter.Value = param1.Value;
                        oleParameter.Direction = param1.Direction;
                        // For ParamInfo built without an explicit size, this is the text length of
                        // the initial value, or 50 when it was null.
                        oleParameter.Size = param1.Size;
                        // Only values whose text is 4000 characters or longer get their type
                        // forced to VarWChar. Shorter values keep the type OLE DB infers from the
                        // value.
                        if (oleParameter is OleDbParameter && oleParameter.Value != null && oleParameter.Value.ToString().Length >= 4000)
                        {
                            oledbPara = oleParameter as OleDbParameter;
                            oledbPara.OleDbType = OleDbType.VarWChar;
                            Comm.Parameters.Add(oledbPara);
                        }
                        else
                        {
                            Comm.Parameters.Add(oleParameter);
                        }
                    }
                }
                // Output values exist only after execution, so they are copied back before the
                // commit and while the command still holds them.
                Comm.ExecuteNonQuery();
                FillParameterValue(Comm.Parameters, param);
                oleTran.Commit();
                this.Conn.Close();
            }
            catch (Exception Err)
            {
                oleTran.Rollback();
                this.Conn.Close();
                if (_writeLog)
                {
                    SWApp = File.AppendText(_path);
                    using (SWApp) { SWApp.WriteLine("[" + DateTime.Now.ToString() + "]  Error Message ： " + Err.ToString()); }
                }
                ErrorMessage = Err.ToString(); throw new Exception(Err.ToString());
            }
        }

        /// <summary>
        /// 返回单个对象
        /// </summary>
        /// <param name="strSQL"></param>
        /// <returns></returns>
        public object ExecuteScalar(string strSQL)
        {
            // Returns the first column of the first row, or null when the query yields no rows.
            // Even a plain read runs inside a transaction that is committed.
            Comm = new OleDbCommand();
            this.Conn.Open();
            OleDbTransaction oleTran = this.Conn.BeginTransaction();
            Comm.CommandText = strSQL;
            Comm.Connection = this.Conn;
            Comm.Transaction = oleTran;
            Comm.CommandTimeout = 60;
            try
            {
                if (_writeLog)
                {
                    SWApp = File.AppendText(_path);
                    using (SWApp) { SWApp.WriteLine("[" + DateTime.Now.ToString() + "]  CommandString = " + strSQL); SWApp.Close(); }

                }
                object result = Comm.ExecuteScalar();
                oleTran.Commit();
                this.Conn.Close();
                return result;
            }
            catch (Exception Err)
            {
                oleTran.Rollback();
                this.Conn.Close();
                if (_writeLog)
                {
                    SWApp = File.AppendText(_path);
                    using (SWApp) { SWApp.WriteLine("[" + DateTime.Now.ToString() + "]  Error Message ： " + Err.ToString()); }
                }
                ErrorMessage = Err.ToString(); throw new Exception(Err.ToString());
            }
        }

        /// <summary>
        /// Like the overload above, but with ParamInfo binding and output copy-back. Parameter
        /// types are left as inferred for every value length.
        /// </summary>
        public object ExecuteScalar(string strSQL, ICollection param)
        {
            Comm = new OleDbCommand();
            this.Conn.Open();
            OleDbTransaction oleTran = this.Conn.BeginTransaction();
            Comm.CommandText = strSQL;
            Comm.Connection = this.Conn;
            Comm.Transaction = oleTran;
            Comm.CommandTimeout = 60;
            try
            {
                if (_writeLog)
                {
                    SWApp = File.AppendText(_path);
                    using (SWApp) { SWApp.WriteLine("[" + DateTime.Now.ToString() + "]  CommandString = " + strSQL); SWApp.Close(); }

                }

                if (param != null)
                {
                    IDbDataParameter oleParameter;
                    foreach (ParamInfo param1 in param)
                    {
                        oleParameter = Comm.CreateParameter();
                        oleParameter.ParameterName = param1.Name;
                        oleParameter.Value = param1.Value;
                        oleParameter.Direction = param1.Direction;
                        oleParameter.Size = param1.Size;
                        Comm.Parameters.Add(oleParameter);
                    }
                }
                object result = Comm.ExecuteScalar();
                // Copies output values back into param when it is an ArrayList; the scalar result
                // is returned separately.
                FillParameterValue(Comm.Parameters, param);
                oleTran.Commit();
                this.Conn.Close();
                return result;
            }
            catch (Exception Err)
            {
                oleTran.Rollback();
                this.Conn.Close();
                if (_writeLog)
                {
                    SWApp = File.AppendText(_path);
                    using (SWApp) { SWApp.WriteLine("[" + DateTime.Now.ToString() + "]  Error Message ： " + Err.ToString()); }
                }
                ErrorMessage = Err.ToString(); throw new Exception(Err.ToString());
            }
        }

        /// <summary>
        /// Builds the DataSet by hand from a data reader instead of an adapter. For each result set
        /// it creates a DataTable whose columns come from the reader's schema table, then copies
        /// rows by column name. The connection is closed in finally on every path.
        /// </summary>
        public DataSet ExecuteDataSet(string strSQL)
        {
            Comm = new OleDbCommand();
            this.Conn.Open();
            OleDbTransaction oleTran = this.Conn.BeginTransaction(); 
            Comm.CommandText = strSQL;
            Comm.Connection = this.Conn;
            Comm.Transaction = oleTran;
            Comm.CommandTimeout = 60;

            DataSet dataSet = new DataSet();

            try
            {
                IDataReader reader;
                DataTable dataTableInstance;
                DataColumn dataColumn;
                DataRowCollection schemaCollection;
                DataRow row;
                if (_writeLog)
                {
                    SWApp = File.AppendText(_path);
                    using (SWApp) { SWApp.WriteLine("[" + DateTime.Now.ToString() + "]==> Begin Get DataSet."); SWApp.WriteLine("CommandString = " + strSQL); SWApp.Close(); }

                }
                try
                {
                    reader = Comm.ExecuteReader();
                    // A do/while makes sure the first result set always produces a table, even
                    // when it has no rows; NextResult then moves on to any further sets.
                    do
                    {
                        dataTableInstance = new DataTable();
                        // Sorting and string comparison inside the returned table follow the
                        // server thread's current culture.
                        dataTableInstance.Locale = System.Globalization.CultureInfo.CurrentCulture;
                        dataColumn = null;
                        schemaCollection = reader.GetSchemaTable().Rows;
                        foreach (object columnRow in schemaCollection)
                        {
                            row = (DataRow)columnRow;
                            dataColumn = new DataColumn();
                            dataColumn.ColumnName = row["ColumnName"] == null ? null : row["ColumnName"].ToString();
                            // Unique adds a unique constraint to the table, so duplicate values
                            // read into such a column throw ConstraintException, which rolls back
                            // and rethrows. Two selected columns with the same name make
                            // Columns.Add throw DuplicateNameException.
                            dataColumn.Unique = Convert.ToBoolean(row["IsUnique"]);
                            dataColumn.AllowDBNull = Convert.ToBoolean(row["AllowDBNull"]);
                            dataColumn.ReadOnly = Convert.ToBoolean(row["IsReadOnly"]);
                            // The provider's .NET type for the column. When the schema gives none,
                            // the cast yields null.
                            dataColumn.DataType = row["DataType"] as Type;
                            dataTableInstance.Columns.Add(dataColumn);
                        }
                        // Read is the loop condition and Rows.Add is the increment, so each row is
                        // added after the body has filled it. Two rows trace as: Read true, fill,
                        // add; Read true, fill, add; Read false, stop.
                        for (; reader.Read(); dataTableInstance.Rows.Add(row))
                        {
                            row = dataTableInstance.NewRow();
                            foreach (DataColumn dataColumn2 in dataTableInstance.Columns)
                            {
                                // Looks up values by column name, so each table column must be
                                // present under that exact name in the reader.
                                row[dataColumn2] = reader[dataColumn2.ColumnName];
                            }
                        }
                        dataSet.Tables.Add(dataTableInstance);
                    } while (reader.NextResult());
                    // The reader is closed before the transaction is committed.
                    reader.Close();
                    oleTran.Commit();
                }
                catch (Exception ex1)
                { oleTran.Rollback(); 
                    // The inner catch records, logs and throws, so control reaches the "End" log
                    // line below only after a successful read.
                    ErrorMessage = ex1.ToString(); 
                    if (_writeLog) 
                    {
                            SWApp = File.AppendText(_path);
                            using (SWApp) { SWApp.WriteLine("[" + DateTime.Now.ToString() + "]==> Error Message： " + ex1.ToString()); }
                    }
                    { throw new Exception(ex1.ToString()); } 
                }
                if (_writeLog)
                {
                    SWApp = File.AppendText(_path);
                    using (SWApp) { SWApp.WriteLine("[" + DateTime.Now.ToString() + "]==>  End of Getting DataSet."); SWApp.Close(); }
                }
            }
            finally
            {
                // Closing here covers both success and the rethrown error, unlike the other
                // methods, which close in each branch.
                this.Conn.Close();
            }
            return dataSet;
        }

        /// <summary>
        /// Same as the overload above, with ParamInfo binding. FillParameterValue is not called
        /// here, so output parameter values are not copied back.
        /// </summary>
        public DataSet ExecuteDataSet(string strSQL, ICollection param)
        {
            Comm = new OleDbCommand();
            this.Conn.Open();
            OleDbTransaction oleTran = this.Conn.BeginTransaction();
            Comm.CommandText = strSQL;
            Comm.Connection = this.Conn;
            Comm.Transaction = oleTran;
            Comm.CommandTimeout = 60;

            DataSet dataSet = new DataSet();

            try
            {
                IDbDataParameter oleParameter;
                IDataReader reader;
                DataTable dataTableInstance;
                DataColumn dataColumn;
                DataRowCollection schemaCollection;
                DataRow row;
                if (_writeLog)
                {
                    SWApp = File.AppendText(_path);
                    using (SWApp) { SWApp.WriteLine("[" + DateTime.Now.ToString() + "]==> Begin Get DataSet."); SWApp.WriteLine("CommandString = " + strSQL); SWApp.Close(); }

                }
                try
                {
                    if (param != null)
                    {
                        foreach (ParamInfo param1 in param)
                        {
                            oleParameter = Comm.CreateParameter();
                            oleParameter.ParameterName = param1.Name;
                            oleParameter.Value = param1.Value;
                            oleParameter.Direction = param1.Direction;
                            oleParameter.Size = param1.Size;
                            Comm.Parameters.Add(oleParameter);
                        }
                    }
                    reader = Comm.ExecuteReader();
                    do
                    {
                        dataTableInstance = new DataTable();
                        dataTableInstance.Locale = System.Globalization.CultureInfo.CurrentCulture;
                        dataColumn = null;
                        schemaCollection = reader.GetSchemaTable().Rows;
                        foreach (object columnRow in schemaCollection)
                        {
                            row = (DataRow)columnRow;
                            dataColumn = new DataColumn();
                            dataColumn.ColumnName = row["ColumnName"] == null ? null : row["ColumnName"].ToString();
                            dataColumn.Unique = Convert.ToBoolean(row["IsUnique"]);
                            dataColumn.AllowDBNull = Convert.ToBoolean(row["AllowDBNull"]);
                            dataColumn.ReadOnly = Convert.ToBoolean(row["IsReadOnly"]);
                            dataColumn.DataType = row["DataType"] as Type;
                            dataTableInstance.Columns.Add(dataColumn);
                        }
                        for (; reader.Read(); dataTableInstance.Rows.Add(row))
                        {
                            row = dataTableInstance.NewRow();
                            foreach (DataColumn dataColumn2 in dataTableInstance.Columns)
                            {
                                row[dataColumn2] = reader[dataColumn2.ColumnName];
                            }
                        }
                        dataSet.Tables.Add(dataTableInstance);
                    } while (reader.NextResult());
                    reader.Close();
                    oleTran.Commit();
                }
                catch (Exception ex1)
                { oleTran.Rollback(); 
                    ErrorMessage = ex1.ToString(); 
                    if (_writeLog) 
                    {
                            SWApp = File.AppendText(_path);
                            using (SWApp) { SWApp.WriteLine("[" + DateTime.Now.ToString() + "]==> Error Message： " + ex1.ToString()); }
                    }
                    {
                        throw new Exception(ex1.ToString()); }
                }
                if (_writeLog)
                {
                    SWApp = File.AppendText(_path);
                    using (SWApp) { SWApp.WriteLine("[" + DateTime.Now.ToString() + "]==>  End of Getting DataSet."); SWApp.Close(); }
                }
            }
            finally
            {
                this.Conn.Close();
            }
            return dataSet;
        }
        /// <summary>
        /// Retrieves DataTable and fills it with the Result
        /// (transaction used)
        /// </summary>
        /// <param name="strSQL">strSQL</param>
        /// <returns>DataTable</returns>
        public DataTable ExecuteDataTable(string strSQL)
        {
            // Tables[0] always exists because ExecuteDataSet adds a table for the first result set
            // even when it is empty. Extra result sets are dropped.
            return ExecuteDataSet(strSQL).Tables[0];
        }

        /// <summary>
        /// Same as above for the parameterized query; output values are likewise not copied back.
        /// </summary>
        public DataTable ExecuteDataTable(string strSQL, ICollection param)
        {
            return ExecuteDataSet(strSQL, param).Tables[0];
        }

        /// <summary>
        /// The transaction is committed right after ExecuteReader, before the caller reads any
        /// rows. With CloseConnection, closing the returned reader also closes Conn, and it must be
        /// closed before this instance runs another call.
        /// </summary>
        public IDataReader ExecuteDataReader(string strSQL)
        {
            Comm = new OleDbCommand();
            this.Conn.Open();
            OleDbTransaction oleTran = this.Conn.BeginTransaction();
            Comm.CommandText = strSQL;
            Comm.Connection = this.Conn;
            Comm.Transaction = oleTran;
            Comm.CommandTimeout = 60;
            IDataReader reader;
            try
            {
                if (_writeLog)
                {
                    SWApp = File.AppendText(_path);
                    using (SWApp) { SWApp.WriteLine("[" + DateTime.Now.ToString() + "]==> Begin Get DataReader."); SWApp.WriteLine("CommandString = " + strSQL); SWApp.Close(); }

                }
                try
                {
                    reader = Comm.ExecuteReader(CommandBehavior.CloseConnection);
                    oleTran.Commit();
                }
                catch (Exception ex1)
                { oleTran.Rollback(); 
                    ErrorMessage = ex1.ToString(); 
                    if (_writeLog) 
                    {
                            SWApp = File.AppendText(_path);
                            using (SWApp) { SWApp.WriteLine("[" + DateTime.Now.ToString() + "]==> Error Message： " + ex1.ToString()); }
                    }
                    { throw new Exception(ex1.ToString()); } 
                }
                if (_writeLog)
                {
                    SWApp = File.AppendText(_path);
                    using (SWApp) { SWApp.WriteLine("[" + DateTime.Now.ToString() + "]==>  End of Getting DataReader."); SWApp.Close(); }
                }
            }
            catch
            {
                // On success the connection stays open for the reader and closes with it.
                this.Conn.Close();
                // A bare throw keeps the already-wrapped exception and its stack unchanged.
                throw;
            }
            return reader;
        }
        /// <summary>
        /// Same as the overload above, with ParamInfo binding. Output values are not copied back,
        /// since they would only be available after the reader is closed.
        /// </summary>
        public IDataReader ExecuteDataReader(string strSQL, ICollection param)
        {
            Comm = new OleDbCommand();
            this.Conn.Open();
            OleDbTransaction oleTran = this.Conn.BeginTransaction();
            Comm.CommandText = strSQL;
            Comm.Connection = this.Conn;
            Comm.Transaction = oleTran;
            Comm.CommandTimeout = 60;
            IDataReader reader;
            try
            {
                IDbDataParameter oleParameter;
                if (_writeLog)
                {
                    SWApp = File.AppendText(_path);
                    using (SWApp) { SWApp.WriteLine("[" + DateTime.Now.ToString() + "]==> Begin Get DataReader."); SWApp.WriteLine("CommandString = " + strSQL); SWApp.Close(); }

                }
                try
                {
                    if (param != null)
                    {
                        foreach (ParamInfo param1 in param)
                        {
                            oleParameter = Comm.CreateParameter();
                            oleParameter.ParameterName = param1.Name;
                            oleParameter.Value = param1.Value;
                            oleParameter.Direction = param1.Direction;
                            oleParameter.Size = param1.Size;
                            Comm.Parameters.Add(oleParameter);
                        }
                    }
                    reader = Comm.ExecuteReader(CommandBehavior.CloseConnection);
                    oleTran.Commit();
                }
                catch (Exception ex1)
                { oleTran.Rollback(); 
                    ErrorMessage = ex1.ToString(); 
                    if (_writeLog) 
                    {
                            SWApp = File.AppendText(_path);
                            using (SWApp) { SWApp.WriteLine("[" + DateTime.Now.ToString() + "]==> Error Message： " + ex1.ToString()); }
                    }
                    { throw new Exception(ex1.ToString()); } 
                }
                if (_writeLog)
                {
                    SWApp = File.AppendText(_path);
                    using (SWApp) { SWApp.WriteLine("[" + DateTime.Now.ToString() + "]==>  End of Getting DataReader."); SWApp.Close(); }
                }
            }
            catch
            {
                // Only failure paths close here; on success the reader owns the open connection.
                this.Conn.Close();
                throw;
            }
            return reader;
        }
        /// <summary>
        /// 在这里需要说明的是使用带输出参数的存储过程的时候，在Merge中Sql Server不支持此功能，而Oracle则支持此功能
        /// 详见：http://forum.java.sun.com/thread.jspa?messageID=4513318&threadID=158836
        /// </summary>
        /// <param name="param"></param>
        private void FillParameterValue(IDataParameterCollection OutPutParameters, ICollection param)
        {
            // Returns early when either collection is null, leaving param untouched.
            if (OutPutParameters == null || param == null) return;
            ArrayList DestinateParams = new ArrayList();
            // For each command parameter, every ParamInfo with the same name adds one entry, so
            // the result follows command order, which equals input order. For example, [@a=1
            // Input, @b=null Output size 4] becomes [@a=1 Input, @b=<value returned> Output 4].
            foreach (IDbDataParameter OutP in OutPutParameters)
            {
                foreach (object parameter in param)
                {
                    ParamInfo param1 = (ParamInfo)parameter;
                    if (param1.Name == OutP.ParameterName)
                    {
                        DestinateParams.Add(new ParamInfo(param1.Name, OutP.Value, param1.Direction, param1.Size));
                    }
                }
            }
            // ParamInfo is a struct, and foreach gives copies, so values cannot be updated in
            // place; the caller's list is rebuilt instead. Callers passing any other ICollection,
            // such as an array, get no output values.
            ArrayList sourceParams = param as ArrayList;
            if (sourceParams == null) return;
            // Clears the caller's list and refills it with the matched entries. Since every
            // ParamInfo became a command parameter with its own name, each one is matched; a name
            // repeated in param is matched once per occurrence, so the list grows.
            sourceParams.Clear();
            foreach (object parameter in DestinateParams)
            {
                ParamInfo param1 = (ParamInfo)parameter;
                sourceParams.Add(new ParamInfo(param1.Name, param1.Value, param1.Direction, param1.Size));
            }
        }
        #endregion public 方法
    }
    #region ParamInfo 结构体
    /// <summary>
    /// Value type describing one command parameter; it is copied on assignment and in foreach,
    /// which is why FillParameterValue builds new instances rather than editing items.
    /// </summary>
    public struct ParamInfo
    {
        public string Name;
        public object Value;
        public int Size;
        public System.Data.ParameterDirection Direction;

        public ParamInfo(string name, object val)
        {
            Name = name;
            Value = val;
            Direction = ParameterDirection.Input;
            // Size is the length of the value's text, or 50 when the value is null. For example,
            // "hello" gives 5 and 12345 gives 5.
            Size = Value == null ? 50 : Value.ToString().Length;
        }

        public ParamInfo(string name, object val, ParameterDirection direction)
        {
            Name = name;
            Value = val;
            Direction = direction;
            // Same size rule as above. For an output parameter, the initial value therefore sets
            // its size; use the four-argument form when a specific size is needed.
            Size = Value == null ? 50 : Value.ToString().Length;
        }

        public ParamInfo(string name, object val, ParameterDirection direction, int size)
        {
            Name = name;
            Value = val;
            Direction = direction;
            // The size is taken exactly as given and is not checked against the value.
            Size = size;
        }

    }
    #endregion ParamInfo 结构体

}
