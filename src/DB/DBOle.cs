/*
 * Wraps an OleDb connection and one reusable command to run SQL text, stored procedures and
 * large-field updates. Failure is reported through return codes (-1, the string "-1", or null) and
 * through the inherited Err, ErrCode and DBErrCode fields, which WriteErr writes to the error log.
 * Every execution method first rebinds the shared command to the current connection and to the
 * transaction held by DBTrans.Trans, clears its parameters and sets its text, so successive calls
 * on one instance overwrite each other's command state. Connect opens a connection and publishes
 * it to Conn.Instance. The index-based methods look up SQL text through the Sql object, fill its
 * placeholders, run it and then call getErr.
 */
namespace Obnoza.FC.DB 
{
	#region 引用名称空间
	using System;
	using System.IO;
	using Obnoza.FC.Text;
	using Obnoza.FC.Entities;
	using System.Data;
	using System.Xml;
	using System.Data.OleDb;

	#endregion
	/// <summary>
	/// DLLConnectDatabase.
	/// </summary>
	public class DBOle : DBObject, Obnoza.FC.DB.IDB
	{
		#region 成员变量
		/// <summary>
		/// 错误日志
		/// </summary>
		protected Logger Logger;
		/// <summary>
		/// 调试日志
		/// </summary>
		protected Logger DebugLogger ;
		/// <summary>
		/// 是否调试
		/// </summary>
		private bool isDebug;
        private IDbTransaction curTrans;
		protected IDB db = null;

		/// <summary>
		/// Set to this in newDatabase, so getErr copies error fields from this same object unless
		/// the field is reassigned.
		/// </summary>
		protected DBObject managerObj = null;
		private SQL sql;

		/// <summary>
		/// 数据库连接
		/// </summary>
		protected OleDbConnection conn ;
		/// <summary>
		/// 数据库命令
		/// </summary>
        protected OleDbCommand command;

		#endregion

		#region 属性

        /// <summary>
        /// Falls back to the process-wide Conn.Oper when no operator is set on this instance; the
        /// setter stores the value only on the instance.
        /// </summary>
        public new BaseObject Oper 
		{
			get 
			{
				if (base.Oper == null)
				{
					return Obnoza.FC.DB.Conn.Oper;  
				}
				return base.Oper;
			}
			set
			{
				base.Oper = value;
			}
		}

		/// <summary>
		/// 动态SQL封装
		/// </summary>
		public  Obnoza.FC.DB.SQL Sql
		{
			get 
			{
				return this.sql;
			}
			set
			{
				this.sql = value;
			}
		}
		/// <summary>
		/// 事务处理类
		/// </summary>
		protected IDbTransaction Trans
		{
			get
			{
				return curTrans;;
			}
		}

		/// <summary>
		/// OleDb数据库连接
		/// </summary>
		public OleDbConnection Connection
		{
			get
			{
				return this.Conn as OleDbConnection;
			}
			set
			{
				this.Conn = value;
				// Building a fresh command from the new connection keeps later calls on it;
				// assigning null leaves the previous command in place.
				if (this.Conn != null)
				{
					this.command = this.Conn.CreateCommand() as OleDbCommand;
				}
			}
		}


		#endregion


		#region 构造函数


        /// <summary>
        /// tmpReader1 is shared by both XML queries, both QueryReturnOne overloads and
        /// QueryByTempReader, so each of these calls replaces the reader that TempReader exposed
        /// before.
        /// </summary>
        private OleDbDataReader tmpReader1 = null;
        private OleDbDataReader tmpReader2 = null;
        /// <summary>
        /// Filled by Query(string) and the overloads that route through it, and exposed through
        /// Reader; it is left open for the caller to read.
        /// </summary>
        private OleDbDataReader reader = null;


		/// <summary>
		///  构造函数
		/// </summary>
		public DBOle()
		{
			// The default error log path is relative to the process working directory.
			newDatabase("./Err.log");
		}

		/// <summary>
		///  构造函数
		/// </summary>
		/// <param name="errLogFileName">错误日志文件名</param>
		public DBOle(string errLogFileName)
		{
			this.newDatabase(errLogFileName);
		}

		protected override void Dispose(bool isDisposing)
		{
			base.Dispose(isDisposing);
			// The command is disposed before the reader, and any exception from either, such as
			// Reader still being null when no plain Query has run, is swallowed after base
			// disposal has already happened.
			try 
			{
				command.Dispose();
				Reader.Dispose();
			}
			catch{}
		}
		#endregion


		#region 初始化对象
		/// <summary>
		/// 初始化对象
		/// </summary>
		/// <param name="errLogoFileName">错误日志文件名</param>
		private void newDatabase(string errLogoFileName)
		{
			// A connection without a connection string is created when none exists; Connect
			// replaces it later.
			if (this.Conn == null)
			{
				this.Conn = new OleDbConnection();
			}
            this.command = this.Conn.CreateCommand() as OleDbCommand;
			// The command picks up whatever transaction DBTrans holds at construction time; each
			// execution method rebinds it again before running.
			this.command.Transaction = DBTrans.Trans as OleDbTransaction;
			this.managerObj = this;

			this.Logger = new Logger(errLogoFileName);
			string debugFileName = "./Debug.log";
			// Debug logging is switched on only when ./Debug.log exists at construction; creating
			// the file later has no effect on this instance.
			if (File.Exists(debugFileName))
			{
				DebugLogger = new Logger(debugFileName);
				isDebug = true;
			}
			else
			{
				isDebug = false;
			}
		}
		#endregion

		#region 设置sqlManager
		/// <summary>
		/// 设置SQL对象
		/// </summary>
		/// <param name="sql">sqlManager</param>
		public void SetSql(SQL sql)
		{
			this.Sql = sql;
		}
		#endregion

		#region 获取错误

		/// <summary>
		/// 获取错误信息
		/// </summary>
		private void getErr() 
		{
			// Lets the index-based wrappers copy the error state left by the overload they called
			// onto the fields callers read.
			Err = managerObj.Err;  
			ErrCode = managerObj.ErrCode;  
			DBErrCode = managerObj.DBErrCode;
		}


		/// <summary>
		/// 写错误日志
		/// </summary>
		public virtual void WriteErr()
		{
			// The error line is the runtime type name, a colon, Err and ErrCode joined together;
			// ErrCode usually holds the failing SQL text.
			this.Logger.WriteLog(this.GetType().ToString()+":"+Err+ErrCode);
			if (isDebug)
			{
				DebugLogger.WriteLog("Error:"+this.GetType().ToString()+":"+Err+ErrCode);
			}
		}

		/// <summary>
		/// 写调试日志
		/// </summary>
		public virtual void WriteDebug(string strDebugInfo)
		{
			if (isDebug)
			{
				DebugLogger.WriteLog("Debug:"+this.GetType().ToString()+":"+strDebugInfo);
			}
		}

		#endregion

		#region 外部方法

		/// <summary>
		/// The current time is read through GetDateTimeFromSysDateTime, which round-trips
		/// DateTime.Now through its default string form, so fractions of a second are dropped.
		/// </summary>
		public string GetAge(DateTime birthday)
		{
			DateTime now;
			now = GetDateTimeFromSysDateTime();
			return GetAge(birthday,now);
		}
		public string GetAge(DateTime birthday,DateTime sysDate)
		{
			try 
			{
				TimeSpan ts =new TimeSpan( sysDate.Ticks - birthday.Ticks);
				int age = 0;
				// For more than 365 whole days the result is calendar years, minus one while this
				// year's birthday month or day has not yet been reached; for example, birth month
				// 5, current month 3 and years ten apart give 10-1 = 9, returned as "9岁".
				if(ts.Days>365)
				{
					if(birthday.Month>sysDate.Month)
					{
						age = sysDate.Year-birthday.Year-1;
						return age.ToString()+"岁";
					}
					if(birthday.Month<sysDate.Month)
					{
						age = sysDate.Year-birthday.Year;
						return age.ToString()+"岁";
					}
					if(birthday.Day<=sysDate.Day)
					{
						age = sysDate.Year - birthday.Year ;
						return age.ToString()+"岁";
					}
					else
					{
						age = sysDate.Year-birthday.Year-1;
						return age.ToString()+"岁";
					}					
				}
				else
				{
					// This branch is reached only when Days is exactly 365, and it yields "1岁";
					// shorter spans fall through to whole 30-day months or to days.
					if (ts.TotalDays >= 365)
					{
						age = (int)(ts.TotalDays/365);
						return age.ToString()+"岁";
					}
					else if( ts.TotalDays >= 30)
					{
						// For example, a span of 45 days gives 45/30 = 1, returned as "1月".
						age = (int)(ts.TotalDays/30);
						return age.ToString()+"月";
					}
					else
					{
						// Days are counted from one, so a span under one day gives "1天" and 10.5
						// days gives (int)10.5 + 1 = 11, returned as "11天".
						age = ((int)ts.TotalDays) +1;
						return age.ToString()+"天";
					}
				}
			}
			catch
			{
				// Any exception, for instance from the TimeSpan arithmetic, turns into an empty
				// string instead of an age.
				return "";
			}
		}
		#endregion

		#region 外部属性
		/// <summary>
		/// 获取数据库连接
		/// </summary>
		public IDbConnection Conn
		{
			get 
			{
				return conn;
			}
			set 
			{
				conn = value as OleDbConnection;
			}
		}
		/// <summary>
		///	获取数据读取器
		/// </summary>
		public IDataReader Reader
		{
			get
			{
				return reader;
			}
		}

		/// <summary>
		///	获取临时数据读取器
		/// </summary>
		public IDataReader TempReader
		{
			get
			{
				return tmpReader1;
			}
		}

		#endregion

		#region 事务处理

		/// <summary>
		/// 设置事务处理对象
		/// </summary>
		/// <param name="trans">事务管理类</param>
		public void SetTrans(System.Data.IDbTransaction trans)
		{
			try
			{
                // Every execution method overwrites command.Transaction from DBTrans.Trans before
                // running, so the value set here lasts only until the next call; a transaction
                // that is not an OleDbTransaction becomes null through the as cast.
                this.command.Transaction = trans as OleDbTransaction;
			}
			catch (Exception  ex)
			{
				Err = "传递事务出错！"+ex.Message;
				ErrCode = "-1";
				(this).WriteErr();
			}
		}
		#endregion

		#region 外部公用方法
		
		/// <summary>
		/// 连接数据库
		/// </summary>
		/// <param name="strConnectString">连接串</param>
		/// <returns>成功返回0，失败返回-1</returns>
		public int Connect(string strConnectString)
		{
			try 
			{
				// The progress value is 50 while opening and returns to 0 on both success and
				// failure.
				ProgressBarValue = 50;
				ProgressBarText ="正在连接数据库...";
				// The new connection replaces this.Conn before Open, but it reaches Conn.Instance
				// only after Open succeeds, so a failed open leaves the shared instance unchanged.
				this.Conn = new OleDbConnection(strConnectString);
				(	this.Conn as OleDbConnection).Open();	//连接数据库
				Obnoza.FC.DB.Conn.Instance = this.Conn as OleDbConnection;	//保存数据库连接
				
				this.WriteDebug("连接数据库！"+ strConnectString);
				ProgressBarValue = 0;
				return 0;
			}
			catch (Exception  ex)
			{
				ProgressBarValue = 0;
				Err = "连接数据库产生错误！"+ex.Message;
				ErrCode = "-1";
				(this).WriteErr();
				return -1;
			}

		}
		#endregion

		#region 执行无返回型sql语句
		
		/// <summary>
		/// 执行无返回的sql语句
		/// </summary>
		/// <param name="strSql">语句</param>
		/// <returns>成功返回0，失败返回-1；0表示没有发现与记录匹配的行。</returns>
		public int NoQuery(string strSql)
		{
            this.command.Connection = this.Conn as OleDbConnection;
            this.command.Transaction = DBTrans.Trans as OleDbTransaction;
			this.command.CommandType = CommandType.Text;
            this.command.Parameters.Clear();
            // A null SQL string runs as empty command text instead of failing before the call.
            this.command.CommandText = strSql == null ? "" : strSql;
			int retValue = 0;
			try 
			{
				// ExecuteNonQuery returns the affected row count; only OleDbException is caught
				// here, so any other exception from the call reaches the caller.
				retValue = this.command.ExecuteNonQuery();
			}
			catch (OleDbException oleEx)
			{
				Err = "执行产生错误!"+oleEx.Message;
				ErrCode = strSql;
				DBErrCode =oleEx.ErrorCode;
				(this).WriteErr();
				return -1;
			}
			// Zero affected rows is logged as an error but still returned as 0, so callers can
			// tell it apart from -1, which is returned only for a database exception.
			if (retValue == 0)
			{
				Err = "没找到相应的行数！";
				ErrCode = strSql;
				(this).WriteErr();
			}
			WriteDebug("执行无返回sql语句！"+ strSql);
			return retValue;
		}

		/// <summary>
		/// 执行无返回的sql语句
		/// </summary>
		/// <param name="strSql">语句</param>
		/// <param name="parms">动态参数</param>
		/// <returns>成功返回0，失败返回-1；0表示没有发现与记录匹配的行。</returns>
		public int NoQuery(string strSql,params string[] parms)
		{
			string outStrSql = "";
			// On a formatting failure only Err is set; nothing is logged and ErrCode keeps its old
			// value.
			if (Text.StrUtil.FormatStr(strSql,out outStrSql,parms)==-1)
			{
				this.Err = "参数不对./n "+strSql;
				return -1;
			}
			return this.NoQuery(outStrSql);
		}


		/// <summary>
		/// 执行无返回的sql语句
		/// </summary>
		/// <param name="index">sql语句id</param>
		/// <param name="parms">参数列表</param>
		/// <returns>成功返回0，失败返回-1；0表示没有发现与记录匹配的行。</returns>
		public int NoQueryByIndex(string index,params string[] parms)
		{
			string sql = "";
			// Sql must be assigned through SetSql or the Sql property before any index-based
			// method is called; a failed lookup copies the lookup's Err and returns -1.
			if (this.Sql.GetSql(index,ref sql) == -1)
			{
				this.Err = this.Sql.Err;
				return -1;
			}
			int retValue = this.NoQuery(sql,parms);
			// Copies the error state left by the overload into the fields callers read, even when
			// the call succeeded.
			this.getErr();
			return retValue;
		}

		#endregion

		#region 执行返回DataReader型sql语句
		/// <summary>
		/// 执行返回DataReader型sql语句
		/// </summary>
		/// <param name="strSql">语句</param>
		/// <returns>成功返回0，失败返回-1</returns>
		public int Query(string strSql)
		{
			// The resulting reader is stored in the reader field and exposed through Reader, still
			// open.
			return this.Query(strSql,ref reader);
		}


		/// <summary>
		/// 执行返回DataReader型sql语句
		/// </summary>
		/// <param name="strSql">语句</param>
		/// <param name="parms">参数列表</param>
		/// <returns>成功返回0，失败返回-1</returns>
		public int Query(string strSql,params string[] parms)
		{
			string outStrSql = "";
			if (Text.StrUtil.FormatStr(strSql,out outStrSql,parms)==-1)
			{
				this.Err = "参数不对./n "+strSql;
				return -1;
			}
			return this.Query(outStrSql);
		}


		/// <summary>
		/// 返回表字符串（以XML格式的）
		/// </summary>
		/// <param name="strSql">应用语句</param>
		/// <param name="strDataSet">输出字符串</param>
		/// <returns>成功返回0，失败返回-1</returns>
		public int Query(string strSql,ref string strDataSet)
		{
            this.command.Connection = this.Conn as OleDbConnection;
            this.command.Transaction = DBTrans.Trans as OleDbTransaction;
            this.command.CommandType = CommandType.Text;
			this.command.Parameters.Clear();
			// The XML built below has a DataSet root with one Table element per row, and each row
			// holds one child element named after each column with the value as text.
			this.command.CommandText = strSql==null ? "" : strSql;
			XmlDocument xmlDoc;
			XmlNode xmlRoot;

			XmlNode xmlE;
            XmlNode xmlF;
			try 
			{
				this.tmpReader1 = this.command.ExecuteReader();	//开始读数据
				xmlDoc = new XmlDocument();
				xmlRoot = xmlDoc.CreateElement("DataSet");
				xmlDoc.AppendChild(xmlRoot);
				while (this.tmpReader1.Read())
				{
					xmlE = xmlDoc.CreateElement("Table");
					for(int i=0;i<this.tmpReader1.FieldCount;i++ )
					{
						// A column name that is not a valid XML element name makes CreateElement
						// throw; the general catch below turns that into -1.
						xmlF = xmlDoc.CreateElement(this.tmpReader1.GetName(i).ToString());
						// DBNull values give an empty string from ToString, so null columns appear
						// as empty elements.
						xmlF.InnerText = this.tmpReader1[i].ToString()==null?"": this.tmpReader1[i].ToString();
						xmlE.AppendChild(xmlF);
					}
					xmlRoot.AppendChild(xmlE);
				}
				// strDataSet is assigned only on success; on failure it keeps whatever the caller
				// passed in.
				strDataSet = xmlDoc.OuterXml;
				tmpReader1.Close();
			}
			catch (OleDbException oleEx)
			{
				if (this.tmpReader1 != null) this.tmpReader1.Close();
				Err = "执行产生错误!"+oleEx.Message;
				ErrCode = strSql;
				DBErrCode =oleEx.ErrorCode;
				(this).WriteErr();
				return -1;
			}
			catch (Exception  ex)
			{
				if (this.tmpReader1 != null) this.tmpReader1.Close();
				Err = "执行语句产生错误!"+ex.Message;
				ErrCode = strSql;
				(this).WriteErr();
				return -1;
			}
			WriteDebug("执行查询sql语句！"+ strSql);
			return 0;
		}

		/// <summary>
		/// 返回表字符串（以XML格式的,用于COMPONENT传递Reader）
		/// </summary>
		/// <param name="strSql">应用语句</param>
		/// <param name="oraReader">OleDbReader</param>
		/// <returns>成功返回0，失败返回-1</returns>
		public int Query(string strSql, ref OleDbDataReader oraReader)
		{
            this.command.Connection = this.Conn as OleDbConnection;
            this.command.Transaction = DBTrans.Trans as OleDbTransaction;
			this.command.CommandText = strSql==null?"":strSql;
            this.command.CommandType = CommandType.Text;
            this.command.Parameters.Clear();
			
			try 
			{
                // The reader is handed back open, so the caller reads and closes it; on failure
                // oraReader keeps its previous value.
                oraReader = this.command.ExecuteReader() as OleDbDataReader;	//开始读数据
			}
			catch (OleDbException oleEx)
			{
				Err = "执行产生错误!"+oleEx.Message;
				ErrCode = strSql;
				DBErrCode =oleEx.ErrorCode;
				(this).WriteErr();
				return -1;
			}
			catch (Exception  ex)
			{
				Err = "执行产生错误!"+ex.Message;
				ErrCode = strSql;
				(this).WriteErr();
				return -1;
			}
			WriteDebug("执行查询sql语句！"+ strSql);
			return 0;
		}



		/// <summary>
		/// 执行sql语句,可执行一个或者多个语句
		/// </summary>
		/// <param name="index">sql语句id</param>
		/// <param name="parms">参数</param>
		/// <returns>返回0成功，-1失败</returns>
		public int QueryByIndex(string index, params string[] parms)
		{
			string sql = "";
			if (this.Sql.GetSql(index,ref sql) == -1)
			{
				this.Err = this.Sql.Err;
				return -1;
			}
			// Goes through Query(string, params), so the resulting reader lands in the reader
			// field and is read through Reader.
			int retValue = this.Query(sql,parms);
			this.getErr();
			return retValue;
		}

		/// <summary>
		/// 执行sql语句返回DataReader,可执行一个或者多个语句
		/// </summary>
		/// <param name="strSql">sql语句</param>
		/// <returns>返回数据集</returns>
		public int QueryByTempReader(string strSql)
		{
			// Leaves the open reader in tmpReader1 for use through TempReader; the next XML or
			// single-value query replaces it.
			return this.Query(strSql,ref tmpReader1);
		}
		#endregion

		#region 执行返回xml型sql语句	
		/// <summary>
		/// 返回表字符串（以XML格式的）
		/// </summary>
		/// <param name="strSql">应用语句</param>
		/// <param name="strDataSet">输出字符串</param>
		/// <param name ="strXSLFileName">样式表名</param>
		/// <returns>成功返回0，失败返回-1</returns>
		public int Query(string strSql,ref string strDataSet,string strXSLFileName)
		{
            this.command.Connection = this.Conn as OleDbConnection;
            this.command.Transaction = DBTrans.Trans as OleDbTransaction;
			this.command.CommandType = CommandType.Text;
			this.command.Parameters.Clear();
			this.command.CommandText = strSql==null ? "" : strSql;
			XmlDocument xmlDoc;
			XmlNode xmlRoot;
			XmlElement xmlE;
			XmlElement xmlFoot;
			string xslPath;
			try 
			{
                this.tmpReader1 = this.command.ExecuteReader();	//开始读数据
				xmlDoc = new XmlDocument();
				XmlDeclaration xmldecl;
				// OuterXml is an ordinary string, so the GB2312 declared here applies only once
				// the caller writes the text out in that encoding.
				xmldecl = xmlDoc.CreateXmlDeclaration("1.0", "GB2312", "");
				xmlDoc.AppendChild(xmldecl);
				// The stylesheet processing instruction is added only for a non-null, non-empty
				// file name, and it is placed before the root element.
				if ((strXSLFileName!=null)&&(strXSLFileName!=""))
				{
					xslPath="type='text/xsl' href='"+ strXSLFileName +"'";
					XmlProcessingInstruction xmPro = xmlDoc.CreateProcessingInstruction("xml-stylesheet",xslPath);
					xmlDoc.AppendChild(xmPro);
				}
				xmlRoot = xmlDoc.CreateElement("Table");
				xmlDoc.AppendChild(xmlRoot);
				while (this.tmpReader1.Read())
				{
					xmlFoot = xmlDoc.CreateElement("Row");
					for(int i=0;i<this.tmpReader1.FieldCount;i++ )
					{
						xmlE = xmlDoc.CreateElement("Column");
						// Column names go into a Name attribute rather than an element name, so
						// this form does not depend on the names being valid XML names.
						xmlE.SetAttribute("Name",this.tmpReader1.GetName(i).ToString());
						xmlE.InnerText = this.tmpReader1[i].ToString()==null?"": this.tmpReader1[i].ToString();
						xmlFoot.AppendChild(xmlE);
					}
					xmlRoot.AppendChild(xmlFoot);
				}
				strDataSet = xmlDoc.OuterXml;
				tmpReader1.Close();
			}
			catch (OleDbException oleEx)
			{
				if (this.tmpReader1 != null) this.tmpReader1.Close();
				Err = "执行产生错误!"+oleEx.Message;
				ErrCode = strSql;
				DBErrCode =oleEx.ErrorCode;
				(this).WriteErr();
				return -1;

			}
			catch (Exception  ex)
			{
				if (this.tmpReader1 != null) this.tmpReader1.Close();
				Err = "执行语句产生错误!"+ex.Message;
				ErrCode = strSql;
				(this).WriteErr();
				return -1;
			}
			WriteDebug("执行查询sql语句！"+ strSql);
			return 0;
		}
		#endregion

		#region 执行返回DataSet型sql语句
		/// <summary>
		/// 填充DataSet
		/// </summary>
		/// <param name="strSql">应用Sql</param>
		/// <param name="DataSet">数据集</param>
		/// <returns>返回0成功，-1失败</returns>
		public int Query(string strSql, ref DataSet DataSet)
		{
            this.command.Connection = this.Conn as OleDbConnection;
            this.command.Transaction = DBTrans.Trans as OleDbTransaction;
			this.command.CommandType = CommandType.Text;
			this.command.Parameters.Clear();
			this.command.CommandText = strSql==null ? "" : strSql;
			try 
			{
				// The adapter uses the already prepared command; if the connection is closed, Fill
				// opens it and closes it again. A null DataSet makes Fill throw, which ends in -1.
				OleDbDataAdapter oleDataAdapter = new OleDbDataAdapter(this.command);
				oleDataAdapter.Fill(DataSet);
			}
			catch (OleDbException oleEx)
			{
				Err = "执行产生错误!"+oleEx.Message;
				ErrCode = strSql;
				DBErrCode =oleEx.ErrorCode;
				(this).WriteErr();
				return -1;
			}
			catch (Exception  ex)
			{
				Err = "执行语句产生错误!"+ex.Message;
				ErrCode = strSql;
				(this).WriteErr();
				return -1;
			}
			WriteDebug("执行查询sql语句！"+ strSql);
			return 0;
		}
		/// <summary>
		/// 执行sql语句填充DataSet
		/// </summary>
		/// <param name="indexes">sql语句id数组</param>
		/// <param name="dataSet">数据集</param>
		/// <param name="parms">参数</param>
		/// <returns>返回0成功，-1失败</returns>
		public int Query(string[] indexes, ref DataSet dataSet,params string[] parms)
		{
			string strSql = "";
			// A null array fails at this Length check before any error field is set; an empty
			// array returns -1 with Err set.
			if(indexes.Length == 0)
			{
				this.Err = "无效的参数：sql索引数组indexes不能为空";
				return -1;
			}
			else
			{
				//根据索引找到语句
				foreach(string index in indexes)
				{
					string sql = "";
					if (this.Sql.GetSql(index,ref sql) == -1)
					{
						this.Err = "没有找到"+ index +"字段!";
						return -1;
					}
					// Each statement is appended after a space, so keys A and B run together as
					// one command text, " A B".
					strSql = strSql + " "+sql;
				}
				//执行语句
				try
				{
					// String.Format runs once over the joined text after the parameters pass
					// through StrUtil.EscapeQuotes, so every {0} in any of the statements receives
					// parms[0]; too few parameters raise a FormatException, which sets Err and
					// returns -1.
					strSql = String.Format(strSql,StrUtil.EscapeQuotes(parms));
				}
				catch(Exception e)
				{
					this.Err = e.Message;
					return -1;
				}
				int retValue = this.Query(strSql,ref dataSet);
				this.getErr();
				return retValue;
			}
		}

		/// <summary>
		/// 执行sql语句填充DataSet
		/// </summary>
		/// <param name="index">sql语句id</param>
		/// <param name="dataSet">数据集</param>
		/// <param name="parms">参数</param>
		/// <returns>返回0成功，-1失败</returns>
		public int Query(string index, ref DataSet dataSet,params string[] parms)
		{
			// Wraps the single key in an array so that the joining, formatting and error handling
			// above apply unchanged.
			string[] indexes = {index};
			return this.Query(indexes,ref dataSet,parms);
		}

		/// <summary>
		/// 返回一行一列数据（字符串）
		/// </summary>
		/// <param name="strSql">应用语句</param>
		/// <returns>成功返回字符串，失败“-1”</returns>
		public  string QueryReturnOne(string strSql)
		{
			// Returns the first column of the first row as text; the string "-1" is returned both
			// for a failed query and for a result with no rows.
			if(Query(strSql,ref tmpReader1)==0)		//开始读数据
			{
				try
				{
					if(!(this.tmpReader1.Read()))	//没有行返错
					{
						tmpReader1.Close();
						return "-1";
					}
					// A DBNull value comes back as an empty string, not as "-1".
					string strDataSet = this.tmpReader1[0].ToString();
					try
					{
						tmpReader1.Close();
					}
					catch{}
					WriteDebug("执行查询sql语句！"+ strSql+"返回:"+strDataSet);
					return strDataSet;
				}
				catch (OleDbException oleEx)
				{
					Err = "执行产生错误!"+oleEx.Message;
					ErrCode = strSql;
					DBErrCode =oleEx.ErrorCode;
					(this).WriteErr();
					return "-1";
				}
				catch (Exception  ex)
				{
					Err = "执行语句产生错误!"+ex.Message;
					ErrCode = strSql;
					(this).WriteErr();
					return "-1";
				}
			}
			else
			{
				WriteDebug("执行查询sql语句！"+ strSql+"返回:-1");
				return "-1";
			}
		}


		/// <summary>
		/// 返回一行一列数据（字符串）
		/// </summary>
		/// <param name="strSql">应用语句</param>
		/// <param name="defaultstring">如无，返默认字符</param>
		/// <returns>成功返回字符串，失败“-1”</returns>
		public  string QueryReturnOne(string strSql,string defaultstring)
		{
			if(Query(strSql,ref tmpReader1)==0)		//开始读数据
			{
				try
				{
					// Unlike the single-argument overload, an empty result gives defaultstring;
					// query or read errors still give "-1".
					if(!(this.tmpReader1.HasRows))	//没有行返错
					{
						tmpReader1.Close();
						return defaultstring;
					}
					this.tmpReader1.Read();
					string strDataSet = this.tmpReader1[0].ToString();
					try
					{
						tmpReader1.Close();
					}
					catch{}
					WriteDebug("执行查询sql语句！"+ strSql+"返回:"+strDataSet);
					return strDataSet;
				}
				catch (OleDbException oleEx)
				{
					Err = "执行产生错误!"+oleEx.Message;
					ErrCode = strSql;
					DBErrCode =oleEx.ErrorCode;
					(this).WriteErr();
					return "-1";
				}
				catch (Exception  ex)
				{
					Err = "执行语句产生错误!"+ex.Message;
					ErrCode = strSql;
					(this).WriteErr();
					return "-1";
				}
			}
			else
			{
				WriteDebug("执行查询sql语句！"+ strSql+"返回:-1");
				return "-1";
			}
		}
		#endregion

		#region 处理大字段（长文本和二进制）
		/// <summary>
		/// 更新LONG RAW型Blob字段
		/// </summary>
		/// <param name="strSql">Sql语句eg:"update A set b=:1 where c = 'D'"</param>
		/// <param name="datas">二进制数据</param>
		/// <returns>成功返回0，失败返回-1</returns>
		public int UpdateLargeField(string strSql, byte[] datas)
		{
            this.command.Connection = this.Conn as OleDbConnection;
            this.command.Transaction = DBTrans.Trans as OleDbTransaction;
			this.command.CommandText = strSql==null ? "" : strSql;  
			this.command.CommandType = CommandType.Text;
			this.command.Parameters.Clear();

			string strPara = "";
			// strSql must be non-null, because IndexOf runs outside the try and a null string
			// would throw there. A colon that is missing or at position 0 returns -1.
			int start = strSql.IndexOf(":",0);
			if(start <=0)
			{
				Err = "未指定参数！"+strSql;
				WriteErr();
				return -1;
			}
			// Only the one character after the first colon becomes the parameter name, so ":1"
			// gives "1" and ":12" also gives "1".
			strPara = strSql.Substring(start+1,1);	//得到参数

			// Exactly one parameter is bound, the whole byte array as LongVarBinary input.
			OleDbParameter oleParam = this.command.Parameters.Add(strPara,OleDbType.LongVarBinary);
			oleParam.Direction = ParameterDirection.Input;
			oleParam.Value = (byte[])datas;

			try 
			{
				this.command.ExecuteNonQuery();
			}
			catch (OleDbException oleEx)
			{
				Err = "执行产生错误!"+oleEx.Message;
				ErrCode = strSql;
				DBErrCode =oleEx.ErrorCode;
				(this).WriteErr();
				return -1;
			}
			catch (Exception  ex)
			{
				Err = ex.Message;
				WriteErr();
				return -1;
			}
			return 0;
		}
		
		/// <summary>
		/// 获取特殊字段(Binary)
		/// </summary>
		/// <param name="strSql">提取语句</param>
		/// <returns>字重字符</returns>
		public byte[] GetLargeField(string strSql)
		{
            this.command.Connection = this.Conn as OleDbConnection;
            this.command.Transaction = DBTrans.Trans as OleDbTransaction;
			this.command.CommandText = strSql==null?"":strSql;
			this.command.CommandType = CommandType.Text;
			this.command.Parameters.Clear();
			OleDbDataReader oraReader;
			try
			{
				oraReader = this.command.ExecuteReader() as OleDbDataReader;
			}
			catch (OleDbException oleEx)
			{
				Err = "执行产生错误!"+oleEx.Message;
				ErrCode = strSql;
				DBErrCode =oleEx.ErrorCode;
				(this).WriteErr();
				return null;
			}
			catch (Exception ex)
			{
				Err = ex.Message;
				WriteErr();
				return null;
			}
			// The result of Read is not checked; with no row, the indexer below throws, and that
			// is turned into a null return.
			oraReader.Read();
			byte[] buffer = new byte[0];
			try 
			{
				// The first column must hold binary data; DBNull or any other type fails the cast
				// and returns null with Err set but without writing to the log.
				buffer = (byte[])oraReader[0];				
			}
			catch(Exception ex)
			{
				Err = ex.Message;
				oraReader.Close();
				return null;
			}
			oraReader.Close();
			return buffer;
		}

		/// <summary>
		/// 更新LONGCHAR字段
		/// </summary>
		/// <param name="strSql">Sql语句eg:"update A set b=:1 where c = 'D'"</param>
		/// <param name="strData">长文本数据</param>
		/// <returns>成功返回0，失败返回-1</returns>
		public int UpdateLargeText(string strSql,string strData)
		{
            this.command.Connection = this.Conn as OleDbConnection;
            this.command.Transaction = DBTrans.Trans as OleDbTransaction;
			this.command.CommandText = strSql==null ? "" : strSql;
			this.command.CommandType = CommandType.Text;
			this.command.Parameters.Clear();

			string strPara = "";
			int start = strSql.IndexOf(":",0);
			if(start <=0)
			{
				Err = "未指定参数！"+strSql;
				WriteErr();
				return -1;
			}
			// The parameter name is found the same way as in UpdateLargeField, and the string is
			// bound as one LongVarChar input parameter.
			strPara = strSql.Substring(start+1,1);	//得到参数

			OleDbParameter oleParam = this.command.Parameters.Add(strPara,OleDbType.LongVarChar);
			oleParam.Direction = ParameterDirection.Input ;
			oleParam.Value = strData;

			try 
			{
				this.command.ExecuteNonQuery();
			}
			catch (OleDbException oleEx)
			{
				Err = "执行产生错误!"+oleEx.Message;
				ErrCode = strSql;
				DBErrCode =oleEx.ErrorCode;
				(this).WriteErr();
				return -1;
			}
			catch (Exception  ex)
			{
				Err = ex.Message;
				WriteErr();
				return -1;
			}
			return 0;
		}
		#endregion

		#region 执行存储过程
		/// <summary>
		/// 执行存储过程
		/// </summary>
		/// <param name="strSql">过程名[,参数名,参数类型(OleDbType枚举),参数类型(ParameterDirection枚举),参数值,……]返回参数只需参数名</param>
		/// <param name="strReturn">返回参数</param>
		/// <returns></returns>
		public int ExecProc(string strSql, ref string strReturn)
		{
			this.command.CommandType = CommandType.StoredProcedure;
            this.command.Connection = this.Conn as OleDbConnection;
            this.command.Transaction = DBTrans.Trans as OleDbTransaction;
			this.command.Parameters.Clear();
			string strProcName = "";
			// strSql must be non-null, because Split runs outside the try. The parts are the
			// procedure name followed by groups of four: name, OleDbType number,
			// ParameterDirection number and value.
			string[] strPara = strSql.Split(',');
			try 
			{
				strProcName = strPara[0];
				this.command.CommandText = strProcName;
				
				// For example, "P,@a,t,1,x,@o,t,2" splits into 8 items with upper bound 7: i=1
				// reads @a as an input with value x, i=5 reads @o as an output, and i=9 stops the
				// loop; an output group needs no value slot because index i+3 is read only for
				// inputs.
				for (int i=1;i<strPara.GetUpperBound(0);i+=4)
				{
					OleDbParameter param = new OleDbParameter();
					param.ParameterName = strPara[i].Trim();
					param.OleDbType = (OleDbType)int.Parse(strPara[i+1]);
					param.Direction = (ParameterDirection)int.Parse(strPara[i+2]);
					if (param.Direction == ParameterDirection.Input)
					{
						param.Value = strPara[i+3].Trim();
						// Input values are bound as trimmed strings with size 50; non-input
						// parameters get size 50 only when they are VarChar, and keep the default
						// size otherwise.
						param.Size = 50;
					}
					else if (param.OleDbType == OleDbType.VarChar )
					{
						param.Size = 50;
					}
					this.command.Parameters.Add(param);
				}
				this.command.ExecuteNonQuery();
			}
			catch (OleDbException oleEx)
			{
				Err = "执行产生错误!"+oleEx.Message;
				ErrCode = strSql;
				DBErrCode =oleEx.ErrorCode;
				(this).WriteErr();
				return -1;
			}
			catch (Exception  ex)
			{
				Err = "执行存储过程出错！"+strSql+ex.Message;
				WriteErr();
				return -1;
			}
			try 
			{
				// Values of Output parameters are appended in parameter order after a comma;
				// InputOutput and ReturnValue parameters are not collected.
				for(int k=0;k<this.command.Parameters.Count;k++)
				{
					if (this.command.Parameters[k].Direction == ParameterDirection.Output)
					{
						strReturn = strReturn + "," + this.command.Parameters[k].Value;
					}
				}
				// The leading comma is removed only when strReturn started empty or null; for
				// example, "" with outputs 5 and ok gives ",5,ok", which becomes "5,ok".
				if (strReturn != null && strReturn.StartsWith(","))
					strReturn = strReturn.Substring(1);
			}
			catch (Exception  ex)
			{
				Err = "执行存储过程出错！"+strSql+ex.Message;
				WriteErr();
				return -1;
			}
			return 0;
		}
				
		#endregion

		#region 获取系统时间
		/// <summary>
		/// 获得系统时间串（年月日时分秒星期）
		/// </summary>
		/// <returns>系统时间串</returns>
		public string GetSysDateTime()
		{
			// The time comes from the local machine clock through DateTime.Now, formatted with the
			// current culture's default pattern.
			return DateTime.Now.ToString();
		}

		/// <summary>
		/// 获取系统时间（按格式）
		/// </summary>
		/// <param name="format">时间格式</param>
		/// <returns>格式化后的系统时间</returns>
		public string GetSysDateTime(string format)
		{
			return DateTime.Now.ToString(format);
		}
		public DateTime GetDateTimeFromSysDateTime()
		{
			// Parsing the default ToString output with the same current culture gives back the
			// local time without fractions of a second.
			return DateTime.Parse(GetSysDateTime());
		}

		/// <summary>
		/// 获取系统日期
		/// </summary>
		/// <returns>如：2004-8-21</returns>
		public string GetSysDate()
		{
			DateTime aa;
			aa = DateTime.Parse(GetSysDateTime());
			// Month and day are not zero-padded, so month 8 and day 5 give a string ending in
			// "-8-5".
			return aa.Year.ToString()+"-"+aa.Month.ToString()+"-"+aa.Day.ToString();
	
		}
		/// <summary>
		/// 获取系统日期（按分隔符）
		/// </summary>
		/// <param name="format">"-"/"/"/"."</param>
		/// <returns>如:2004-8-21/2004/8/21</returns>
		public string GetSysDate(string format)
		{
			DateTime aa;
			aa = DateTime.Parse(GetSysDateTime());
			return aa.Year.ToString()+format+aa.Month.ToString()+format+aa.Day.ToString();

		}
		/// <summary>
		/// 获得系统日期无分隔符
		/// </summary>
		/// <returns>如：20040821</returns>
		public string GetSysDateNoBar()
		{
			DateTime aa;
			aa = DateTime.Parse(GetSysDateTime());
		
			string strYear=aa.Year.ToString();
			string strMonth=aa.Month.ToString();
			// Single-digit months and days are padded to two digits, so month 8 and day 5 become
			// "08" and "05".
			if(strMonth.Length==1)
				strMonth="0"+strMonth;
			string strDay=aa.Day.ToString();
			if(strDay.Length==1)
				strDay="0"+strDay;
			string strDate = strYear+strMonth+strDay;

			return strDate;

			
		}
		#endregion
    }
}
