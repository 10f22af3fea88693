/*
 * Runs SQL against SQL Server through one SqlConnection and one reused SqlCommand, covering text
 * statements, stored procedures and large binary or text fields. SQL failures are recorded in the
 * inherited Err, ErrCode and DBErrCode, logged, and returned as -1, "-1" or null. Every execution
 * method rebinds the shared command to the current Conn and to DBTrans.Trans, and resets its type,
 * text and parameters before running, so calls must come one at a time. Query results are left in
 * open readers (Reader, TempReader), built into XML strings, or filled into a DataSet. The indexed
 * variants fetch SQL text from Sql by key and format it with parameters before handing it to the
 * plain methods.
 */
using System;
using System.Data ;
using System.Xml;
using System.Data.SqlClient;
using System.IO;
using System.Xml.Xsl;
using System.Text.RegularExpressions;
using Obnoza.FC.Text;
using Obnoza.FC.Entities;
using Obnoza.FC.Security;

namespace Obnoza.FC.DB
{
	/// <summary>
	/// Summary description for SQLServer.
	/// </summary>
	public class DBSqlServer:DBObject,IDB
	{
		/// <summary>
		/// Error log built in newDatabase from the file name given to the constructor; WriteErr
		/// writes every recorded failure here.
		/// </summary>
		protected Logger Logger;
		/// <summary>
		/// Exists only when ./Debug.log was present at construction; WriteErr and WriteDebug use it
		/// only while isDebug is true.
		/// </summary>
		protected Logger DebugLogger;
		private bool isDebug;
		private IDbTransaction curTrans;
		#region "Define"
		/// <summary>
		/// Backing field for Conn; the Conn setter stores null for any IDbConnection that is not a
		/// SqlConnection.
		/// </summary>
		protected SqlConnection conn;
        /// <summary>
        /// 修改人
        /// </summary>
        public new BaseObject Oper
        {
            // Falls back to Obnoza.FC.DB.Conn.Oper when the inherited value is null. Because this
            // property hides the base one rather than overriding it, code holding this object as a
            // DBObject reads the base value without the fallback.
            get
            {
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
		/// The single command used by every execution method; each method resets Connection,
		/// Transaction, CommandType, CommandText and Parameters first, so no setting carries over
		/// between calls.
		/// </summary>
		protected SqlCommand command;
		/// <summary>
		/// Source of SQL text looked up by key in NoQueryByIndex, QueryByIndex and the key-based
		/// Query overloads; it must be set before any of them runs.
		/// </summary>
		public SQL Sql
		{
			set
			{
				sql=value;
			}
			get
			{
				return sql;
			}
		}
		protected  IDbTransaction Trans
		{
			get
			{
				return curTrans;
			}
		}
		public SqlConnection Connection
		{
			set
			{
                // Replaces the connection and rebuilds the shared command from it; a value that is
                // not a SqlConnection leaves Conn null and the command unchanged.
                this.Conn = value;
				if(this.Conn!=null)
				{
					command=this.Conn.CreateCommand() as SqlCommand;
				}
			}
			get
			{
                return this.Conn as SqlConnection;
			}
		}
		#endregion		

		/// <summary>
		/// SQLServer数据库操作父类
		/// </summary>
		protected IDB db=null;
		/// <summary>
		/// Source that getErr copies from; newDatabase points it at this object, so the copy
		/// changes nothing unless a subclass reassigns it.
		/// </summary>
		protected DBObject managerObj=null;//管理者
		private SQL sql;
		public DBSqlServer()
		{
			newDatabase("./Err.log");
		}
		public DBSqlServer(string errLogFileName)
		{
			newDatabase(errLogFileName);
		}
		protected override void Dispose(bool isDisposing)
		{

			base.Dispose(isDisposing);
			// Exceptions are swallowed here, so a null Reader (no Query(string) call yet) throws
			// after command is already disposed, and that throw is ignored.
			try
			{
                command.Dispose();
                Reader.Dispose();
			}
			catch
			{

			}

		}

		private void newDatabase(string errLogoFileName)
		{
			// conn is still null during construction, so a blank, unopened SqlConnection is
			// created; Connect or the Connection setter later replaces it.
			if (this.Conn == null)
			{
				this.Conn = new SqlConnection();
			}
			command=this.Conn.CreateCommand() as SqlCommand;
			command.Transaction=DBTrans.Trans as SqlTransaction;
			managerObj=this;
			this.Logger = new Logger(errLogoFileName);
			// Debug logging turns on only if this file already exists in the current directory at
			// construction; creating it later has no effect on this instance.
			string debugLog = "./Debug.log";
			if (File.Exists(debugLog))
			{
				DebugLogger = new Logger(debugLog);
				isDebug=true;
			}
			else
				isDebug=false;
		}
		public void SetSql(SQL sql)
		{
			Sql=sql;
		}
		private void getErr()
		{
			// Lets indexed methods report errors recorded on managerObj by the call they delegated
			// to.
			Err=managerObj.Err;
			ErrCode=managerObj.ErrCode;
			DBErrCode=managerObj.DBErrCode;
		}

		public virtual void WriteErr()
		{
			// Type name, Err and ErrCode are joined without a separator; for SQL failures ErrCode
			// holds the SQL text.
			this.Logger.WriteLog(this.GetType().ToString()+":"+Err+ErrCode);
			if(isDebug)
			{
				DebugLogger.WriteLog("Error:"+this.GetType().ToString()+":"+Err+ErrCode);
			}
		}
		public virtual void WriteDebug(string strDebugInfo)
		{
			if(isDebug)
			{
				DebugLogger.WriteLog("Debug:"+this.GetType().ToString()+":"+strDebugInfo);
			}
		}
		#region "日期转换"
		public string GetAge(DateTime birthday)
		{
			// Age is measured against the database server clock, not the local machine.
			DateTime sysDate=GetDateTimeFromSysDateTime();
			return GetAge(birthday,sysDate);
		}
		public string GetAge(DateTime birthday,DateTime sysDate )
		{
			try
			{
				// Tiers: more than 365 whole days gives calendar years; exactly 365 whole days
				// gives 1 year; 30 days or more gives 30-day months; fewer gives days.
				System.TimeSpan ts = new System.TimeSpan(sysDate.Ticks-birthday.Ticks);//TICKS多少天
				int Ages=0;
				if( ts.Days>365)//天数TICKS大于365天
				{
					// Birthday 2000-05-10 on 2010-03-01: the birth month 5 is later than 3, so the
					// birthday hasn't come yet this year and the result is 2010-2000-1 = "9岁".
					if(birthday.Month > sysDate.Month)//如月份大于当前月份
					{
						Ages = sysDate.Year- birthday.Year -1;//年-当前年减去出生年-1,岁=1
						return Ages.ToString()+"岁";
					}
					else if(birthday.Month < sysDate.Month)
					{
						Ages = sysDate.Year- birthday.Year;//年-当前年减去出生年以月份取整,岁=10
						return Ages.ToString()+"岁";

					}
					else if(birthday.Day > sysDate.Day)
					{
						Ages = sysDate.Year- birthday.Year -1;//年-当前年减去出生年以月份取整,岁=9
						return Ages.ToString()+"岁";

					}
					else
					{
						Ages = sysDate.Year- birthday.Year;//年-当前年减去出生年以月份取整,岁=10
						return Ages.ToString()+"岁";

					}
				}
				else if(ts.TotalDays >=365 )//总天数大于365
				{
					// Reached only when ts.Days is exactly 365, so TotalDays/365 lies between 1
					// and 366/365 and this always yields "1岁".
					Ages= (int)	(ts.TotalDays/365);
					return Ages.ToString()+"岁";
				}
				else if(ts.TotalDays >=30 )
				{
					// 74 days gives (int)(74/30) = "2月".
					Ages= (int)	(ts.TotalDays /30);
					return Ages.ToString()+"月";
				}
				else
				{
					// The day of birth counts as day 1: 0.5 days gives "1天" and 29.9 days gives
					// "30天".
					Ages= (int)	ts.TotalDays +1;
					return Ages.ToString()+"天";
				}
			}
			catch
			{
				// Any exception yields an empty string instead of an age.
				return "";
			}
		}
		#endregion
		#region IDB 成员

		/// <summary>
		/// DbConnection
		/// </summary>
        public IDbConnection Conn
		{
			get
			{
				return conn;
			}
			set
			{
                conn = value as SqlConnection;
			}
		}
		/// <summary>
		/// Holds the open reader from Query(string) and QueryByIndex; Dispose disposes it.
		/// </summary>
		protected SqlDataReader reader=null;
        /// <summary>
        /// datareader1
        /// </summary>
        public IDataReader Reader
		{
			get
			{
				return reader;
			}
		}
        /// <summary>
        /// dataReader
        /// </summary>
        public IDataReader TempReader
		{
			get
			{
				return tmpReader1;
			}
		}
		private SqlDataReader tmpReader1=null;
		private SqlDataReader tmpReader2=null;
        /// <summary>
        /// 设置事物
        /// </summary>
        /// <param name="trans"></param>
		public void SetTrans(IDbTransaction trans)
		{
			try
			{
                // A transaction that is not a SqlTransaction is stored as null by the as cast;
                // failures are logged with ErrCode "-1".
                command.Transaction = trans as SqlTransaction;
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
				// 50 marks the connection as in progress; both success and failure reset it to 0.
				ProgressBarValue=50;
				ProgressBarText="正在连接数据库...";
                // The shared command isn't rebound here; each execution method sets
                // command.Connection from Conn before running.
                Conn = new SqlConnection(strConnectString);
                Conn.Open();
				// Publishes the opened connection on the static Obnoza.FC.DB.Conn.Instance.
				Obnoza.FC.DB.Conn.Instance= conn as SqlConnection;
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
       
		public int NoQuery(string strSql)
		{
            command.Connection = Conn as SqlConnection;
			command.Transaction=DBTrans.Trans as SqlTransaction;
			command.CommandType=CommandType.Text;
			command.Parameters.Clear();
			command.CommandText=strSql ?? "";
			int iEffect=0;
			// Only SqlException becomes -1; other exceptions, such as those from an unopened
			// connection, reach the caller.
			try
			{

				iEffect=command.ExecuteNonQuery();
			}
			catch(SqlException ex)
			{
				Err="执行产生错误!"+ex.Message;
				ErrCode=strSql;
				DBErrCode=ex.ErrorCode;
				WriteErr();
				return -1;
			}
			// Zero affected rows is logged as an error but still returns 0, so callers must tell 0
			// and -1 apart themselves.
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
			// If formatting fails, only Err is set; nothing is logged and no SQL runs.
			if (StrUtil.FormatStr(strSql, out strSQL, parms) == -1)
			{
				Err = "参数不对./n " + strSql;
				return -1;
			}
			return NoQuery(strSQL);
		}

		/// <summary>
		/// 使用索引语句。这些索引语句的存储过程应该为：
		/// CREATE procedure [dbo].RetriveRight 
		///@index int
		///as
		///set nocount on;
		///declare @flag int 
		///declare @sqlString varchar(1000)
		///select @flag=1 
		///if @index=1
		///    begin
		///	    if @flag=1
		///		    begin
		///			    select @sqlString='
		///			    '	
		///			    select @flag=0
		///		    end
		///    end
		///if @flag=1
		///begin 
		///    select '-1'
		///    return
		///end 
		///Exec (@sqlString)
		///return
		///  简单索引语句：Strings.EmployeePro
		/// </summary>
		/// <param name="index"></param>
		/// <param name="parms"></param>
		/// <returns></returns>
		public int NoQueryByIndex(string index, params string[] parms)
		{
			string sql = "";
			// Looks up the SQL text by key; on a miss, Sql's error text is copied into Err.
			if (Sql.GetSql(index, ref sql) == -1)
			{
				Err = Sql.Err;
				return -1;
			}
			int intReturn = NoQuery(sql, parms);
			getErr();
			return intReturn;
		}

		/// <summary>
		/// The reader stays open in the reader field, exposed as Reader. The caller must read and
		/// close it before this object runs another command, because the shared SqlCommand and
		/// connection are still busy with it.
		/// </summary>
		public int Query(string strSql)
		{
			return Query(strSql,ref reader);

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
		public int Query(string strSql, ref string strDataSet)
		{
            command.Connection = Conn as SqlConnection;
			command.Transaction=DBTrans.Trans as SqlTransaction;
			command.CommandType=CommandType.Text;
			command.Parameters.Clear();
			command.CommandText=strSql ?? "";
			try
			{
				// Uses tmpReader1, so it replaces whatever TempReader held and closes it when
				// done.
				tmpReader1=command.ExecuteReader();
				XmlDocument xmlDoc=new XmlDocument();
				XmlNode xnRoot=xmlDoc.CreateElement("DataSet");
				xmlDoc.AppendChild(xnRoot);
				while(tmpReader1.Read())
				{
					// Output shape: <DataSet><Table><id>1</id><name>a</name></Table>…</DataSet>,
					// with one Table element per row and one child per column named after it. NULL
					// values become empty elements because DBNull converts to an empty string.
					XmlNode xnRow=xmlDoc.CreateElement("Table");	
					for(int count=0; count<tmpReader1.FieldCount; count++)
					{
						XmlNode xnField = xmlDoc.CreateElement(tmpReader1.GetName(count).ToString());	
						xnField.InnerText=tmpReader1[count].ToString() ?? "";
						xnRow.AppendChild(xnField);
					}
					xnRoot.AppendChild(xnRow);
				}
				strDataSet=xmlDoc.OuterXml;
				tmpReader1.Close();
			}
			catch(SqlException ex)
			{
				if (tmpReader1 != null) tmpReader1.Close();
				Err="执行产生错误!"+ex.Message;
				ErrCode=strSql;
				DBErrCode=ex.ErrorCode;
				WriteErr();
				return -1;
			}
			catch(Exception ex)
			{
				// Also covers failures while building the XML; the reader is closed and -1
				// returned.
				if (tmpReader1 != null) tmpReader1.Close();
				Err="执行语句产生错误!"+ex.Message;
				ErrCode=strSql;
				WriteErr();
				return -1;		
			}
			WriteDebug("执行查询sql语句！"+strSql);
			return 0;
		}
		public int QueryByTempReader(string strSql)
		{
			// Like Query(string), but the open reader goes to tmpReader1, exposed as TempReader;
			// the XML overloads and QueryReturnOne reuse and close that same reader.
			return Query(strSql,ref tmpReader1);
		}
		public int Query(string strSql, ref SqlDataReader sqlReader)
		{
            command.Connection = Conn as SqlConnection;
			command.Transaction=DBTrans.Trans as SqlTransaction;
			command.CommandText=strSql ?? "";
			command.CommandType=CommandType.Text;
			command.Parameters.Clear();
			try
			{
				// On failure the assignment never happens, so sqlReader keeps its previous value.
				sqlReader=command.ExecuteReader();

			}
			catch(SqlException ex)
			{
				Err="执行产生错误!"+ex.Message;
				ErrCode=strSql;
				DBErrCode=ex.ErrorCode;
				WriteErr();
				return -1;
			}
			catch(Exception ex)
			{
				Err="执行产生错误!"+ex.Message;
				ErrCode=strSql;
				WriteErr();	
				return -1;
			}
			WriteDebug("执行查询sql语句！"+strSql);
			return 0;
		}
		public int Query(string strSql, ref string strDataSet, string strXSLFileName)
		{
            command.Connection = Conn as SqlConnection;
			command.Transaction=DBTrans.Trans as SqlTransaction;
			command.CommandType=CommandType.Text;
			command.Parameters.Clear();
			command.CommandText=strSql ?? "";
			try
			{
				tmpReader1=command.ExecuteReader();
				XmlDocument xmlDoc=new XmlDocument();
				// The GB2312 encoding is only declared in the header; OuterXml is still returned
				// as a .NET string.
				XmlDeclaration xdLine = xmlDoc.CreateXmlDeclaration("1.0", "GB2312", "");
				xmlDoc.AppendChild(xdLine);
				if(strXSLFileName!=null && strXSLFileName!="")
				{
					// With "report.xsl" this adds <?xml-stylesheet type='text/xsl'
					// href='report.xsl'?> before the root element.
					string sXSL="type='text/xsl' href='"+strXSLFileName+"'";
					XmlProcessingInstruction xpiXSLT = xmlDoc.CreateProcessingInstruction("xml-stylesheet",sXSL);   
					xmlDoc.AppendChild(xpiXSLT);  
				}
				XmlNode xnRoot=xmlDoc.CreateElement("Table");
				xmlDoc.AppendChild(xnRoot); 
				XmlElement xeField;
				XmlElement xeRow;
				while(tmpReader1.Read())
				{						
					// Output shape: <Table><Row><Column Name="id">1</Column>…</Row>…</Table>, with
					// one Row per record and one Column per field.
					xeRow = xmlDoc.CreateElement("Row");
					for(int count=0; count<tmpReader1.FieldCount; count++)
					{
						xeField = xmlDoc.CreateElement("Column");
						xeField.SetAttribute("Name",tmpReader1.GetName(count).ToString());
						xeField.InnerText=tmpReader1[count].ToString() ?? "";
						xeRow.AppendChild(xeField);
					}
					xnRoot.AppendChild(xeRow);
				}
				strDataSet=xmlDoc.OuterXml;
				tmpReader1.Close();
			}
			catch(SqlException ex)
			{
				if (tmpReader1 != null) tmpReader1.Close();
				Err="执行产生错误!"+ex.Message;
				ErrCode=strSql;
				DBErrCode=ex.ErrorCode;
				WriteErr();
				return -1;
			}
			catch(Exception ex)
			{
				if (tmpReader1 != null) tmpReader1.Close();
				Err="执行语句产生错误!"+ex.Message;
				ErrCode=strSql;
				WriteErr();	
				return -1;
			}
			WriteDebug("执行查询sql语句！"+strSql);
			return 0;
		}
		public int Query(string strSql, ref DataSet DataSet)
		{
            command.Connection = Conn as SqlConnection;
			command.Transaction=DBTrans.Trans as SqlTransaction;
			command.CommandType=CommandType.Text;
			command.Parameters.Clear();
			command.CommandText=strSql ?? "";
			try
			{
				// The adapter runs the shared command and adds the result tables to the caller's
				// DataSet, which must already exist.
				SqlDataAdapter da=new SqlDataAdapter(command);
				
				da.Fill(DataSet);
			}
			catch(SqlException ex)
			{
				Err="执行产生错误!"+ex.Message;
				ErrCode=strSql;
				DBErrCode=ex.ErrorCode;
				WriteErr();
				return -1;
			}
			catch(Exception ex)
			{
				Err="执行语句产生错误!"+ex.Message;
				ErrCode=strSql;
				WriteErr();	
				return -1;
			}
			WriteDebug("执行查询sql语句！"+strSql);
			return 0;
		}
        public int Query(string[] indexes, ref DataSet dataSet, params string[] parms)
        {
            string strSQL = "";
            // An empty key array is rejected here; a null array throws to the caller.
            if (indexes.Length == 0)
            {
                Err = "无效的参数：sql索引数组indexes不能为空";
                return -1;
            }
            else
            {
                foreach (string index in indexes)
                {
                    string str = "";
                    if (Sql.GetSql(index, ref str) == -1)
                    {
                        Err = "没有找到" + index + "字段!";
                        return -1;
                    }
                    // Each fragment is prefixed with a space, so keys a and b give " <sql a> <sql
                    // b>", one batch that can fill several tables.
                    strSQL += " " + str;
                }
                try
                {
                    // Placeholders {0}, {1}… in all the fragments share one parms array, passed
                    // through StrUtil.EscapeQuotes first; a placeholder beyond the array makes
                    // Format throw, and the method returns -1.
                    strSQL = string.Format(strSQL, StrUtil.EscapeQuotes(parms));

                }
                catch (Exception ex)
                {
                    Err = ex.Message;
                    return -1;
                }
                int intReturn = Query(strSQL, ref dataSet);
                getErr();
                return intReturn;
            }


        }

		public int Query(string index, ref DataSet dataSet, params string[] parms)
		{
			// Single-key form of the overload above.
			string[] indexes= { index };
			return Query(indexes, ref dataSet,parms);
		}

		public int QueryByIndex(string index, params string[] parms)
		{
			string sql = "";
			if (Sql.GetSql(index, ref sql) == -1)
			{
				Err = Sql.Err;
				return -1;
			}
			// Runs through Query(string, params), so the open reader ends up in Reader.
			int intReturn = Query(sql, parms);
			getErr();
			return intReturn;
		}
        public string QueryReturnOne(string strSql)
        {
            // Returns the first column of the first row as text, with NULL as an empty string.
            // "-1" marks no row or any failure, so a stored value of "-1" can't be told apart from
            // a failure.
            if (Query(strSql, ref tmpReader1) == 0)
            {
                try
                {
                    if (!tmpReader1.Read())
                    {
                        tmpReader1.Close();
                        return "-1";
                    }
                    string strOne = tmpReader1[0].ToString();

                    try
                    {
                        tmpReader1.Close();
                    }
                    catch { }
                    WriteDebug("执行查询sql语句！" + strSql + "返回:" + strOne);
                    return strOne;
                }
                catch (SqlException ex)
                {
                    Err = "执行产生错误!" + ex.Message;
                    ErrCode = strSql;
                    DBErrCode = ex.ErrorCode;
                    WriteErr();
                    return "-1";
                }
                catch (Exception ex)
                {
                    Err = "执行语句产生错误!" + ex.Message;
                    ErrCode = strSql;
                    WriteErr();
                    return "-1";
                }
            }
            else
            {
                WriteDebug("执行查询sql语句！" + strSql + "返回:-1");
                return "-1";
            }
        }
		public string QueryReturnOne(string strSql, string defaultstring)
		{
            if (Query(strSql, ref tmpReader1) == 0)
				try
				{
					// HasRows lets an empty result return defaultstring; query and read failures
					// still return "-1".
					if (!tmpReader1.HasRows)
					{
						tmpReader1.Close();
						return defaultstring;
					}
					tmpReader1.Read();
					string strOne=tmpReader1[0].ToString();
					

					try
					{
						tmpReader1.Close();
					}
					catch{}
					WriteDebug("执行查询sql语句！"+strSql+"返回:"+strOne);
					return strOne;
				}
				catch(SqlException ex)
				{
					Err="执行产生错误!"+ex.Message;
					ErrCode=strSql;
					DBErrCode=ex.ErrorCode;
					WriteErr();
					return "-1";
				}
				catch(Exception ex)
				{
					Err="执行语句产生错误!"+ex.Message;
					ErrCode=strSql;
					WriteErr();	
					return "-1";
				}
			else
			{
				WriteDebug("执行查询sql语句！"+strSql+"返回:-1");
				return "-1";
			}
		}
		public int UpdateLargeField(string strSql,byte[] datas)	
		{		
            command.Connection = Conn as SqlConnection;
			command.Transaction=DBTrans.Trans as SqlTransaction;
			command.CommandText=strSql ?? "";
			command.CommandType=CommandType.Text;
			command.Parameters.Clear();
			string param="";
			// The first '@' marks the parameter; if it is absent or at position 0 the call is
			// refused.
			int n=strSql.IndexOf("@",0) ;
			if(n <= 0)
			{
				Err="未指定参数！"+strSql;
				WriteErr();	
				return -1;
			}
			else
			{
				// Takes the word characters after '@': "update t set img=@pic where id=1" gives
				// "pic". Only this first parameter is bound.
				param=Regex.Match(strSql.Substring(n+1),@"^\w+").Value;

				SqlParameter myParameter;
				// Image carries the byte array to the parameter.
				myParameter=command.Parameters.Add(param,SqlDbType.Image);
				myParameter.Direction=ParameterDirection.Input;
				myParameter.Value=datas;
				try
				{					
					command.ExecuteNonQuery();
				}
				catch(SqlException ex)
				{
					Err="执行产生错误!"+ex.Message;
					ErrCode=strSql;
					DBErrCode=ex.ErrorCode;
					WriteErr();
					return -1;
				}
				catch(Exception ex)
				{
					Err=ex.Message;
					WriteErr();
					return -1;
				}
				// Returns 0 whatever the affected row count.
				return 0;
			}
		}
		public byte[] GetLargeField(string strSql)
		{
			byte[] data;
            command.Connection = Conn as SqlConnection;
			command.Transaction=DBTrans.Trans as SqlTransaction;
			command.CommandText=strSql ?? "";
			command.CommandType=CommandType.Text;
			command.Parameters.Clear();
			SqlDataReader sqlReader;
			try
			{
				sqlReader=command.ExecuteReader();
			}
			catch (SqlException ex)
			{
				Err="执行产生错误!"+ex.Message;
				ErrCode=strSql;
				DBErrCode=ex.ErrorCode;
				WriteErr();
				return null;
			}
			catch (Exception ex)
			{
				Err=ex.Message;
				WriteErr();
				return null;
			}
			// The result of Read is ignored. With no row, the indexer below throws, as does a NULL
			// value cast to byte[]; both cases return null with Err set but nothing logged.
			sqlReader.Read();
			data=new byte[0];
			try
			{
				data=(byte[])sqlReader[0];
			}
			catch(Exception ex)
			{
				Err=ex.Message;
				sqlReader.Close();
				return null;
			}
			sqlReader.Close();
			return data;
		}
		public int UpdateLargeText(string strSql,string strData)
		{
            command.Connection = Conn as SqlConnection;
			command.Transaction=DBTrans.Trans as SqlTransaction;
			command.CommandText=strSql ?? "";
			command.CommandType=CommandType.Text;
			command.Parameters.Clear();
			string param="";
			int n=strSql.IndexOf("@",0) ;
			if(n <= 0)
			{
				Err="未指定参数！"+strSql;
				WriteErr();	
				return -1;
			}
			else
			{
				param=Regex.Match(strSql.Substring(n+1),@"^\w+").Value;

				SqlParameter myParameter;
				// Parameter discovery works as in UpdateLargeField, but binds the value as NText.
				myParameter=command.Parameters.Add(param,SqlDbType.NText);
				myParameter.Direction=ParameterDirection.Input;
				myParameter.Value=strData;
				try
				{					
					command.ExecuteNonQuery();
				}
				catch(SqlException ex)
				{
					Err="执行产生错误!"+ex.Message;
					ErrCode=strSql;
					DBErrCode=ex.ErrorCode;
					WriteErr();
					return -1;
				}
				catch(Exception ex)
				{
					Err=ex.Message;
					WriteErr();
					return -1;
				}
				return 0;
			}
		}

		/// <summary>
		/// 执行存储过程
		/// </summary>
		/// <param name="strSql">过程名[,参数名,参数类型(SqlDbType枚举),参数方向(ParameterDirection枚举),参数值,……]</param>
		/// <param name="strReturn">输出参数的值，以逗号分隔</param>
		/// <returns>成功：0 失败：-1</returns>
		public int ExecProc(string strSql, ref string strReturn)
		{
			command.CommandType=CommandType.StoredProcedure;
            command.Connection = Conn as SqlConnection;
			command.Transaction=DBTrans.Trans as SqlTransaction;
			command.Parameters.Clear();
			// "GetCount,@id,8,1,5,@cnt,8,2,0" splits into nine items: the procedure name, then @id
			// as Int Input with value "5" and @cnt as Int Output, four items per parameter.
			string[] strPara=strSql.Split(',');
			try
			{
				command.CommandText=strPara[0];
				// GetUpperBound is the last index (8 above), so i takes 1 and 5. A trailing group
				// of two or three items throws IndexOutOfRangeException, which becomes -1; a lone
				// trailing item is ignored.
				for(int i=1;i<strPara.GetUpperBound(0);i+=4)
				{
					SqlParameter param=new SqlParameter();
					param.ParameterName=strPara[i].Trim();
					param.SqlDbType=(SqlDbType)int.Parse(strPara[i+1]);
					param.Direction=(ParameterDirection)int.Parse(strPara[i+2]);
					// Input values are passed as trimmed strings with Size 50; VarChar outputs
					// also get 50, and other outputs keep the default size.
					if(param.Direction==ParameterDirection.Input)
					{
						param.Value=strPara[i+3].Trim();
						param.Size=50;
					}
					else if(param.SqlDbType==SqlDbType.VarChar)
					{
						param.Size=50;
					}
					command.Parameters.Add(param);
				}
				command.ExecuteNonQuery();
			}
			catch(SqlException ex)
			{
				Err="执行产生错误!"+ex.Message;
				ErrCode=strSql;
				DBErrCode=ex.ErrorCode;
				WriteErr();
				return -1;
			}
			catch(Exception ex)
			{
				Err="执行存储过程出错！"+strSql+ex.Message;
				WriteErr();
				return -1;
			}
			// Only Output parameters are collected; InputOutput and ReturnValue ones are not.
			foreach(SqlParameter param in command.Parameters)
			{
				if(param.Direction==ParameterDirection.Output)
				{
					// Values are appended to whatever strReturn held, then a leading comma is
					// stripped: starting from "" gives "v1,v2", starting from "x" gives "x,v1,v2".
					strReturn=strReturn+","+param.Value;
				}
			}
			if(strReturn!=null && strReturn.StartsWith(","))
			{
				strReturn=strReturn.Substring(1);
			}
			return 0;
		}

		public string GetSysDateTime()
		{
			// CONVERT style 120 gives "yyyy-mm-dd hh:mi:ss", 19 characters; on failure
			// QueryReturnOne returns "-1".
			return QueryReturnOne("SELECT CONVERT (VARCHAR(19),GETDATE(),120)");
		}
        /// <summary>
        /// 格式化时间
        /// </summary>
        /// <param name="format"></param>
        /// <returns></returns>
        public string GetSysDateTime(string format)
        {
            return GetDateTimeFromSysDateTime().ToString(format);
        }
        /// <summary>
        /// 返回当前时间
        /// </summary>
        /// <returns></returns>
        public DateTime GetDateTimeFromSysDateTime()
        {
            // Assumes the query succeeded; "-1" is not a date and makes DateTime.Parse throw.
            return DateTime.Parse(GetSysDateTime());
        }
		public string GetSysDate()
		{
			DateTime curDate=DateTime.Parse(GetSysDateTime());
			// No zero padding: 5 March 2024 gives "2024-3-5".
			return curDate.Year.ToString()+"-"+curDate.Month.ToString()+"-"+curDate.Day.ToString();
		}
		public string GetSysDate(string format)
		{
			DateTime curDate=DateTime.Parse(GetSysDateTime());
			// format is the separator, not a date pattern: "/" gives "2024/3/5".
			return curDate.Year.ToString()+format+curDate.Month.ToString()+format+curDate.Day.ToString();
		}
        /// <summary>
        /// 无格式
        /// </summary>
        /// <returns></returns>
        public string GetSysDateNoBar()
        {
            DateTime curDate = DateTime.Parse(GetSysDateTime());
            string strYear;
            string strMonth;
            string strDay;
            strMonth=curDate.Month.ToString();
            strDay=curDate.Day.ToString();
            strYear = curDate.Year.ToString();
            // Pads month and day, so 5 March 2024 gives "20240305".
            if (strMonth.Length == 1) strMonth = "0" + strMonth;
            if (strDay.Length == 1) strDay="0"+strDay;
            return strYear + strMonth + strDay;
        }
		#endregion
	}
}
