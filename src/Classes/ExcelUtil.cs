/*
 * Wraps one OLE DB connection to an Excel workbook through the ACE provider and offers sheet
 * listing, column-name lookup and SQL queries over it. The constructor builds the connection
 * string once from the version, the header flag and the path. Each data method then opens the
 * shared connection, reads into a DataTable or schema table, and closes it again before returning.
 * Failures are reported by a -1 or null return, with the message kept in ErrMsg and written to the
 * log.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.OleDb;
using System.Data;


namespace Obnoza.FC.Classes
{
    public class ExcelUtil
    {
        /// <summary>
        /// {0} is the Excel version and format, {1} is HDR (YES or NO), {2} is the file path. IMEX=1
        /// makes the provider read mixed-type columns as text.
        /// </summary>
        private string connStr2Template = "Provider=Microsoft.ACE.OLEDB.12.0;Extended Properties=\"Excel {0};HDR={1};IMEX=1\";data source = {2}";


        /// <summary>
        /// Stays empty when the constructor's switch matches neither version, which leaves the
        /// connection with an empty connection string.
        /// </summary>
        private string connStr = string.Empty;
        /// <summary>
        /// One connection per instance, shared by every method. The data methods open it on entry
        /// and close it before returning, so it is normally closed between calls.
        /// </summary>
        OleDbConnection conn = new OleDbConnection();
        OleDbCommand cmd = new OleDbCommand();
        /// <summary>
        /// Reset by ClearErrInfo at the start of each public operation and also inside
        /// CloseConnection, so it holds only the most recent failure.
        /// </summary>
        private string errMsg = string.Empty;
        private Logger log = new Logger();

        private string excelPath = string.Empty;


        public ExcelUtil(EnumExcelVersion excelVersion, string excelPath,
            bool isFirstLineFieldName)
        {
            string firstLineFieldName = "NO";
            if (isFirstLineFieldName)
            {
                firstLineFieldName = "YES";
            }
            // For example, Excel2007 with the header flag true and path book.xlsx gives Extended
            // Properties "Excel 12.0 Xml;HDR=YES;IMEX=1" and data source = book.xlsx.
            switch (excelVersion)
            {
                case EnumExcelVersion.Excel97_2003:
                    connStr = string.Format(connStr2Template, "8.0", firstLineFieldName, excelPath);
                    break;
                case EnumExcelVersion.Excel2007:
                    connStr = string.Format(connStr2Template, "12.0 Xml", firstLineFieldName, excelPath);
                    break;
                default:
                    break;
            }
            conn.ConnectionString = connStr;
            cmd.Connection = conn;
            this.excelPath = excelPath;
        }


        /// <summary>
        /// Empty after a success, and also after a data method returns null only because no rows
        /// were found, since CloseConnection clears it. A non-empty value marks a real failure.
        /// </summary>
        public string ErrMsg
        {
            get
            {
                return errMsg;
            }
        }

        public string ConnectionString
        {
            get
            {
                return connStr;
            }
        }

        public string ExcelPath
        {
            get
            {
                return excelPath;
            }
        }



        /// <summary>
        /// Opens the connection only to prove that it can be opened, and the finally block closes
        /// it again, which also closes a connection left open by an earlier OpenConnection. Returns
        /// 1 on success and -1 with ErrMsg set on failure.
        /// </summary>
        public int TestConnection()
        {
            this.ClearErrInfo();
            try
            {
                if (conn.State == ConnectionState.Closed)
                {
                    conn.Open();
                }
            }
            catch (Exception ex)
            {
                this.errMsg = "打开与excel表格的连接失败，" + ex.Message + ex.StackTrace;
                this.WriteErr();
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
        /// 打开与excel的连接
        /// </summary>
        /// <returns>-1表示打开连接失败，1表示成功</returns>
        public int OpenConnection()
        {
            this.ClearErrInfo();
            // Any state other than Closed is treated as already usable and reported as success
            // without calling Open.
            if (conn.State == ConnectionState.Closed)
            {
                try
                {
                    conn.Open();
                }
                catch (Exception ex)
                {
                    this.errMsg = "打开与excel表格的连接失败，" + ex.Message + ex.StackTrace;
                    this.WriteErr();
                    return -1;
                }
            }
            return 1;
        }



        /// <summary>
        /// 关闭连接
        /// </summary>
        public int CloseConnection()
        {
            this.ClearErrInfo();
            // Only an Open connection is closed; in any other state the method returns 1 without
            // touching it.
            if (conn.State == ConnectionState.Open)
            {
                try
                {
                    conn.Close();
                }
                catch (Exception ex)
                {
                    this.errMsg = "关闭与excel的连接失败，" + ex.Message + ex.StackTrace;
                    this.WriteErr();
                    return -1;
                }
            }
            return 1;
        }


        public void WriteErr()
        {
            // The message is prefixed with the full type name, e.g. "Obnoza.FC.Classes.ExcelUtil:"
            // followed by the error text.
            log.WriteLog(this.GetType().ToString() + ":" + errMsg);
        }


        private void ClearErrInfo()
        {
            this.errMsg = string.Empty;
        }


        /// <summary>
        /// 获取excel中的sheet名列表
        /// </summary>
        /// <returns>null表示发生错误，文件连接失败</returns>
        public List<string> GetSheetNames()
        {
            this.ClearErrInfo();
            // OpenConnection has already set ErrMsg and logged the failure, so null is returned
            // directly.
            if (this.OpenConnection() == -1)
            {
                return null;
            }
            List<string> sheetList = new List<string>();
            DataTable dt = null;
            try
            {
                dt = conn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);
                // A workbook with no tables yields null rather than an empty list.
                if (dt == null || dt.Rows.Count < 1)
                {
                    this.CloseConnection();
                    return null;
                }
                foreach (DataRow row in dt.Rows)
                {
                    // Names are passed through exactly as the provider reports them, without
                    // trimming or filtering.
                    sheetList.Add(row["TABLE_NAME"].ToString());
                }
                this.CloseConnection();
            }
            catch (Exception ex)
            {
                // Closing before setting errMsg matters: CloseConnection clears errMsg, so the
                // reverse order would erase the message just written.
                this.CloseConnection();
                this.errMsg = "获取工作表名失败，" + ex.Message + ex.StackTrace;
                this.WriteErr();
                return null;
            }
            return sheetList;
        }


        /// <summary>
        /// 获取指定的excel的sheet中的列名
        /// </summary>
        /// <param name="sheetName">sheet名</param>
        /// <returns>列名列表</returns>
        public List<string> GetSheetFieldNames(string sheetName)
        {
            this.ClearErrInfo();
            if (this.OpenConnection() == -1)
            {
                return null;
            }
            List<string> fieldNameList = new List<string>();
            DataTable dt = null;
            // A $ anywhere in the name counts as present; otherwise one is appended, so Sheet1
            // becomes Sheet1$.
            if (!sheetName.Contains("$"))
            {
                sheetName += "$";
            }
            try
            {
                // Doubling ] keeps the name inside the bracket quoting: a]b becomes a]b$ and then
                // select top 1 * from [a]]b$]. Only one row is fetched, because just the column
                // set is needed.
                OleDbDataAdapter da = new OleDbDataAdapter("select top 1 * from [" + sheetName.Replace("]", "]]") + "] ", conn);
                dt = new DataTable();
                da.Fill(dt);
                // A sheet that has columns but no data row still returns null, because names are
                // read only when at least one row came back.
                if (dt == null || dt.Rows.Count < 1)
                {
                    this.CloseConnection();
                    return null;
                }
                // With HDR=YES the column names are the header cells; otherwise they are names
                // assigned by the provider.
                foreach (DataColumn dc in dt.Columns)
                {
                    fieldNameList.Add(dc.ColumnName);
                }
                this.CloseConnection();
            }
            catch (Exception ex)
            {
                this.CloseConnection();
                this.errMsg = "获取excel中的sheet的列名信息出现错误，" + ex.Message + Environment.NewLine + ex.StackTrace;
                this.WriteErr();
                return null;
            }
            return fieldNameList;
        }


        /// <summary>
        /// 执行sql查询
        /// </summary>
        /// <param name="querySql">sql语句</param>
        /// <returns>查询到的表对象</returns>
        public DataTable Query(string querySql)
        {

            this.ClearErrInfo();
            if (this.OpenConnection() == -1)
            {
                return null;
            }
            DataTable dt = null;
            try
            {
                OleDbDataAdapter da = new OleDbDataAdapter(querySql, conn);
                dt = new DataTable();
                da.Fill(dt);
                // Closed right after Fill and before the empty check, so both the null path and
                // the table path leave the connection closed.
                this.CloseConnection();
                // An empty result is returned as null, not as an empty table.
                if (dt == null || dt.Rows.Count < 1)
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                this.CloseConnection();
                this.errMsg = "获取excel中的sheet的列名信息出现错误，" + ex.Message + Environment.NewLine + ex.StackTrace;
                this.WriteErr();
                return null;
            }
            return dt;
        }

        /// <summary>
        /// Runs Query, then removes every row whose first column is null, DBNull or whitespace.
        /// Unlike Query, the returned table may end up with zero rows.
        /// </summary>
        public DataTable Query(string querySql, string endFlag)
        {
            DataTable dt = Query(querySql);
            if (dt == null)
            {
                return null;
            }
            int rowCount = dt.Rows.Count;
            for (int i = 0; i < rowCount; i++)
            {
                // DBNull.Value.ToString() is empty, so database nulls are also caught by the
                // IsNullOrEmpty test.
                if (dt.Rows[i][0] == null || String.IsNullOrEmpty(dt.Rows[i][0].ToString().Trim()))
                {
                    dt.Rows.RemoveAt(i);
                    // RemoveAt shifts later rows down by one, so i and rowCount are stepped back
                    // to recheck the same index. With rows A, blank, B, index 1 is removed and
                    // index 1 then holds B.
                    i--;
                    rowCount--;
                }
            }
            return dt;
        }

    }
}
