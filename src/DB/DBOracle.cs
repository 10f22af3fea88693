/*
 * Implements IDB for Oracle through System.Data.OracleClient around one OracleCommand that every
 * call reuses: prepare rebinds it to the current conn and DBTrans.Trans, clears its parameters and
 * sets its text before each statement. Query(strSql) leaves its reader open in Reader for the
 * caller, while the XML and single-value paths read tmpReader1 and close it on their normal paths.
 * Failures set the inherited Err and ErrCode (plus DBErrCode for Oracle errors), go to ./Err.log
 * and, in debug mode, to ./Debug.log, and are reported by returning -1, "-1" or null. Connect has
 * to succeed first, since prepare binds the command to conn.
 */
using System;
using System.Data;
using System.Xml;
using System.Data.OracleClient;
using System.IO;
using System.Text.RegularExpressions;
using Obnoza.FC.Text;
using Obnoza.FC.Entities;

namespace Obnoza.FC.DB
{
	/// <summary>
	/// Oracle数据库操作类(System.Data.OracleClient)，写法同DBSqlServer
	/// </summary>
	public class DBOracle:DBObject,IDB
	{
		protected Logger Logger;
		protected Logger DebugLogger;
		/// <summary>
		/// Fixed at construction: true only if ./Debug.log already existed then, so creating the
		/// file later does not turn on debug logging for this instance.
		/// </summary>
		private bool isDebug;
		protected OracleConnection conn;
		protected OracleCommand command;
		/// <summary>
		/// Set by Query(strSql); each such call replaces it, and the caller owns the open reader
		/// and must close it.
		/// </summary>
		private OracleDataReader reader=null;
		private OracleDataReader tmpReader1=null;

		public DBOracle()
		{
			// The Conn setter casts to OracleConnection, so conn is an unopened connection here;
			// Connect later replaces it and prepare rebinds the command to the new one.
			this.Conn = new OracleConnection();
			command=this.conn.CreateCommand();
			command.Transaction=DBTrans.Trans as OracleTransaction;
			this.Logger = new Logger("./Err.log");
			string debugLog = "./Debug.log";
			if (File.Exists(debugLog))
			{
				DebugLogger = new Logger(debugLog);
				isDebug=true;
			}
			else
				isDebug=false;
		}

		private void WriteErr()
		{
			// Err and ErrCode are joined without a separator; ErrCode usually holds the SQL that
			// failed.
			this.Logger.WriteLog(this.GetType().ToString()+":"+Err+ErrCode);
			if(isDebug)
			{
				DebugLogger.WriteLog("Error:"+this.GetType().ToString()+":"+Err+ErrCode);
			}
		}
		private void WriteDebug(string strDebugInfo)
		{
			if(isDebug)
			{
				DebugLogger.WriteLog("Debug:"+this.GetType().ToString()+":"+strDebugInfo);
			}
		}
		/// <summary>
		/// Must run before each execution: the command is shared, so parameters left by updateLarge
		/// or ExecProc would otherwise go with the next statement, and a new conn or DBTrans.Trans
		/// would not be picked up. A null statement becomes an empty string.
		/// </summary>
		private void prepare(string strSql, CommandType type)
		{
			command.Connection=conn;
			command.Transaction=DBTrans.Trans as OracleTransaction;
			command.CommandType=type;
			command.Parameters.Clear();
			command.CommandText=strSql ?? "";
		}
		/// <summary>
		/// Returns -1 so callers can write return setErr(...); DBErrCode is only updated for
		/// OracleException, so for other exceptions it keeps its earlier value.
		/// </summary>
		private int setErr(Exception ex, string strSql)
		{
			Err="执行产生错误!"+ex.Message;
			ErrCode=strSql;
			if (ex is OracleException)
			{
				DBErrCode=((OracleException)ex).Code;
			}
			WriteErr();
			return -1;
		}

		#region IDB 成员
		public SQL Sql { get; set; }

		public IDbConnection Conn
		{
			get
			{
				return conn;
			}
			set
			{
				conn = value as OracleConnection;
			}
		}
		public IDataReader Reader
		{
			get
			{
				return reader;
			}
		}
		public IDataReader TempReader
		{
			get
			{
				return tmpReader1;
			}
		}
		public void SetTrans(IDbTransaction trans)
		{
			try
			{
				// The as-cast gives null for a non-Oracle transaction; prepare sets
				// command.Transaction from DBTrans.Trans before every statement, so a transaction
				// passed here is replaced at the next call.
				command.Transaction = trans as OracleTransaction;
			}
			catch(Exception ex)
			{
				Err="传递事务出错！"+ex.Message;
				ErrCode="-1";
				WriteErr();
			}
		}
		public int Connect(string strConnectString)
		{
			try
			{
				// ProgressBarValue is 50 while the connection opens and back to 0 on success or
				// failure; the open connection is also assigned to Conn.Instance.
				ProgressBarValue=50;
				ProgressBarText="正在连接数据库...";
				Conn = new OracleConnection(strConnectString);
				Conn.Open();
				Obnoza.FC.DB.Conn.Instance= conn;
				WriteDebug("连接数据库！"+strConnectString);
				ProgressBarValue=0;
				return 0;
			}
			catch(Exception ex)
			{
				ProgressBarValue=0;
				Err="连接数据库产生错误！"+ex.Message;
				ErrCode="-1";
				WriteErr();
				return -1;
			}
		}
		/// <summary>
		/// Returns the rows affected, or -1 when Oracle raises an error; zero rows is logged as an
		/// error but still returns 0. Only OracleException is caught here, so other exceptions
		/// reach the caller.
		/// </summary>
		public int NoQuery(string strSql)
		{
			prepare(strSql, CommandType.Text);
			int iEffect=0;
			try
			{
				iEffect=command.ExecuteNonQuery();
			}
			catch(OracleException ex)
			{
				return setErr(ex, strSql);
			}
			if(iEffect==0)
			{
				Err="没找到相应的行数！";
				ErrCode=strSql;
				WriteErr();
			}
			WriteDebug("执行无返回sql语句！"+strSql);
			return iEffect;
		}
		public int NoQuery(string strSql, params string[] parms)
		{
			string strSQL;
			// StrUtil.FormatStr fills {0}, {1}... and doubles single quotes in each parm: "delete
			// from t where n='{0}'" with o'neil runs delete from t where n='o''neil'. A format
			// mismatch returns -1 without logging.
			if (StrUtil.FormatStr(strSql, out strSQL, parms) == -1)
			{
				Err = "参数不对./n " + strSql;
				return -1;
			}
			return NoQuery(strSQL);
		}
		/// <summary>
		/// Opens a reader into the given field and returns 0 or -1; on -1 the field keeps its
		/// earlier value.
		/// </summary>
		private int query(string strSql, ref OracleDataReader oraReader)
		{
			prepare(strSql, CommandType.Text);
			try
			{
				oraReader=command.ExecuteReader();
			}
			catch(Exception ex)
			{
				return setErr(ex, strSql);
			}
			WriteDebug("执行查询sql语句！"+strSql);
			return 0;
		}
		public int Query(string strSql)
		{
			return query(strSql,ref reader);
		}
		public int Query(string strSql, params string[] parms)
		{
			string strSQL;
			if (StrUtil.FormatStr(strSql, out strSQL, parms) == -1)
			{
				Err = "参数不对./n " + strSql;
				return -1;
			}
			return Query(strSQL);
		}
		/// <summary>
		/// Each row becomes a Table element under the DataSet root, with one child per column named
		/// after the column and holding the value's ToString(), so NULL gives empty text: row
		/// (ID=1, NAME='A') gives
		/// &lt;DataSet&gt;&lt;Table&gt;&lt;ID&gt;1&lt;/ID&gt;&lt;NAME&gt;A&lt;/NAME&gt;&lt;/Table&gt;&lt;/DataSet&gt;.
		/// A column name that is not a valid XML name makes CreateElement throw, which returns -1
		/// and leaves strDataSet unchanged.
		/// </summary>
		public int Query(string strSql, ref string strDataSet)
		{
			if (query(strSql, ref tmpReader1) == -1)
			{
				return -1;
			}
			try
			{
				XmlDocument xmlDoc=new XmlDocument();
				XmlNode xnRoot=xmlDoc.CreateElement("DataSet");
				xmlDoc.AppendChild(xnRoot);
				while(tmpReader1.Read())
				{
					XmlNode xnRow=xmlDoc.CreateElement("Table");
					for(int count=0; count<tmpReader1.FieldCount; count++)
					{
						XmlNode xnField = xmlDoc.CreateElement(tmpReader1.GetName(count));
						xnField.InnerText=tmpReader1[count].ToString();
						xnRow.AppendChild(xnField);
					}
					xnRoot.AppendChild(xnRow);
				}
				strDataSet=xmlDoc.OuterXml;
				tmpReader1.Close();
			}
			catch(Exception ex)
			{
				tmpReader1.Close();
				return setErr(ex, strSql);
			}
			return 0;
		}
		/// <summary>
		/// Row elements of Column children with a Name attribute under a Table root, preceded by a
		/// GB2312 declaration and, when strXSLFileName is non-empty, an xml-stylesheet instruction;
		/// column names sit in attributes, so any name works here.
		/// </summary>
		public int Query(string strSql, ref string strDataSet, string strXSLFileName)
		{
			if (query(strSql, ref tmpReader1) == -1)
			{
				return -1;
			}
			try
			{
				XmlDocument xmlDoc=new XmlDocument();
				xmlDoc.AppendChild(xmlDoc.CreateXmlDeclaration("1.0", "GB2312", ""));
				if(strXSLFileName!=null && strXSLFileName!="")
				{
					xmlDoc.AppendChild(xmlDoc.CreateProcessingInstruction("xml-stylesheet","type='text/xsl' href='"+strXSLFileName+"'"));
				}
				XmlNode xnRoot=xmlDoc.CreateElement("Table");
				xmlDoc.AppendChild(xnRoot);
				while(tmpReader1.Read())
				{
					XmlElement xeRow = xmlDoc.CreateElement("Row");
					for(int count=0; count<tmpReader1.FieldCount; count++)
					{
						XmlElement xeField = xmlDoc.CreateElement("Column");
						xeField.SetAttribute("Name",tmpReader1.GetName(count));
						xeField.InnerText=tmpReader1[count].ToString();
						xeRow.AppendChild(xeField);
					}
					xnRoot.AppendChild(xeRow);
				}
				strDataSet=xmlDoc.OuterXml;
				tmpReader1.Close();
			}
			catch(Exception ex)
			{
				tmpReader1.Close();
				return setErr(ex, strSql);
			}
			return 0;
		}
		/// <summary>
		/// Fills the caller's DataSet through a new adapter on the shared command, adding to what
		/// it already holds; a null DataSet makes Fill throw, which returns -1.
		/// </summary>
		public int Query(string strSql, ref DataSet DataSet)
		{
			prepare(strSql, CommandType.Text);
			try
			{
				new OracleDataAdapter(command).Fill(DataSet);
			}
			catch(Exception ex)
			{
				return setErr(ex, strSql);
			}
			WriteDebug("执行查询sql语句！"+strSql);
			return 0;
		}
		public string QueryReturnOne(string strSql)
		{
			return QueryReturnOne(strSql, "-1");
		}
		/// <summary>
		/// Returns the first column of the first row as text, defaultstring when there is no row,
		/// and "-1" on any error; with the one-argument overload, no row also gives "-1", so a real
		/// value of -1, no row and failure look alike.
		/// </summary>
		public string QueryReturnOne(string strSql, string defaultstring)
		{
			if (query(strSql, ref tmpReader1) != 0)
			{
				return "-1";
			}
			try
			{
				if (!tmpReader1.Read())
				{
					tmpReader1.Close();
					return defaultstring;
				}
				string strOne=tmpReader1[0].ToString();
				tmpReader1.Close();
				WriteDebug("执行查询sql语句！"+strSql+"返回:"+strOne);
				return strOne;
			}
			catch(Exception ex)
			{
				setErr(ex, strSql);
				return "-1";
			}
		}
		/// <summary>
		/// 更新大字段，参数以:1形式写在语句中，如 update A set b=:1 where c='D'
		/// </summary>
		private int updateLarge(string strSql, OracleType type, object data)
		{
			prepare(strSql, CommandType.Text);
			// The parameter name is the word after the first ':': in update A set b=:1 where c='D'
			// the Blob or Clob is bound as "1". No ':' or one at position 0 gives -1. Unlike
			// NoQuery, success returns 0 whatever the row count.
			int n=strSql.IndexOf(":",0);
			if(n <= 0)
			{
				Err="未指定参数！"+strSql;
				WriteErr();
				return -1;
			}
			OracleParameter myParameter=command.Parameters.Add(Regex.Match(strSql.Substring(n+1),@"^\w+").Value,type);
			myParameter.Direction=ParameterDirection.Input;
			myParameter.Value=data;
			try
			{
				command.ExecuteNonQuery();
			}
			catch(Exception ex)
			{
				return setErr(ex, strSql);
			}
			return 0;
		}
		public int UpdateLargeField(string strSql,byte[] datas)
		{
			return updateLarge(strSql, OracleType.Blob, datas);
		}
		public int UpdateLargeText(string strSql,string strData)
		{
			return updateLarge(strSql, OracleType.Clob, strData);
		}
		public byte[] GetLargeField(string strSql)
		{
			OracleDataReader oraReader=null;
			if (query(strSql, ref oraReader) != 0)
			{
				return null;
			}
			try
			{
				// No row, a NULL value or a non-binary column throws here, which gives null with
				// Err set but nothing logged; finally closes the reader in every case.
				oraReader.Read();
				return (byte[])oraReader[0];
			}
			catch(Exception ex)
			{
				Err=ex.Message;
				return null;
			}
			finally
			{
				oraReader.Close();
			}
		}
		/// <summary>
		/// 执行存储过程
		/// </summary>
		/// <param name="strSql">过程名[,参数名,参数类型(OracleType枚举),参数方向(ParameterDirection枚举),参数值,……]</param>
		/// <param name="strReturn">输出参数的值，以逗号分隔</param>
		public int ExecProc(string strSql, ref string strReturn)
		{
			// The text is split on every comma, so no name or value may contain one; after the
			// procedure name come groups of name, OracleType as an integer, ParameterDirection as
			// an integer, value. With "P,a,T,1,5,b,T,2,0" (T an OracleType number) there are 9
			// items, upper bound 8: i=1 adds input a = "5", i=5 adds output b.
			string[] strPara = strSql.Split(',');
			prepare(strPara[0], CommandType.StoredProcedure);
			try
			{
				// A group starts only while i is below the upper bound; an incomplete trailing
				// group makes strPara[i+2] or [i+3] throw, giving -1, except a lone name after the
				// last group, which is skipped.
				for (int i=1;i<strPara.GetUpperBound(0);i+=4)
				{
					OracleParameter param = new OracleParameter();
					param.ParameterName = strPara[i].Trim();
					param.OracleType = (OracleType)int.Parse(strPara[i+1]);
					param.Direction = (ParameterDirection)int.Parse(strPara[i+2]);
					// Only Input parameters get a value, as trimmed text; InputOutput ones are
					// sent without one.
					if (param.Direction == ParameterDirection.Input)
					{
						param.Value = strPara[i+3].Trim();
					}
					param.Size = 50;
					command.Parameters.Add(param);
				}
				command.ExecuteNonQuery();
				foreach (OracleParameter param in command.Parameters)
				{
					if (param.Direction == ParameterDirection.Output)
					{
						// Output values are appended comma-joined to whatever strReturn held; with
						// strReturn null, outputs 7 and x give ",7,x", and the next step strips
						// the leading comma to "7,x".
						strReturn = strReturn + "," + param.Value;
					}
				}
				if (strReturn != null && strReturn.StartsWith(","))
					strReturn = strReturn.Substring(1);
			}
			catch(Exception ex)
			{
				Err = "执行存储过程出错！"+strSql+ex.Message;
				WriteErr();
				return -1;
			}
			return 0;
		}
		public string GetSysDateTime()
		{
			// On failure this returns "-1", which the parsing methods below cannot read as a date,
			// so they throw.
			return QueryReturnOne("SELECT TO_CHAR(SYSDATE,'YYYY-MM-DD HH24:MI:SS') FROM DUAL");
		}
		public string GetSysDateTime(string format)
		{
			return GetDateTimeFromSysDateTime().ToString(format);
		}
		public DateTime GetDateTimeFromSysDateTime()
		{
			return DateTime.Parse(GetSysDateTime());
		}
		public string GetSysDate()
		{
			return GetSysDate("-");
		}
		public string GetSysDate(string format)
		{
			DateTime curDate=GetDateTimeFromSysDateTime();
			// format is the separator, not a date pattern, and month and day are not zero-padded:
			// month 3, day 2 with "/" gives year/3/2.
			return curDate.Year.ToString()+format+curDate.Month.ToString()+format+curDate.Day.ToString();
		}
		public string GetSysDateNoBar()
		{
			// Zero-padded yyyyMMdd, unlike GetSysDate.
			return GetDateTimeFromSysDateTime().ToString("yyyyMMdd");
		}
		#endregion
	}
}
