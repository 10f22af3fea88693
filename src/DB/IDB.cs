/*
 * Contract that DBOracle implements: connection and transaction setup, text statements returning a
 * row count, an open reader, XML text, a DataSet or one value, large-object read and write, stored
 * procedures, and server date and time. In DBOracle, int results are 0 or a row count on success
 * and -1 on failure, and the params overloads fill {0}-style placeholders with quote-doubled
 * values.
 */
using System;
using System.Data;

namespace Obnoza.FC.DB
{
    /// <summary>
    /// 数据库操作接口，DB通过它调用具体数据库类
    /// </summary>
    public interface IDB
    {
        SQL Sql { get; set; }
        IDbConnection Conn { get; set; }
        IDataReader Reader { get; }
        IDataReader TempReader { get; }
        void SetTrans(IDbTransaction trans);
        int Connect(string strConnectString);
        int NoQuery(string strSql);
        int NoQuery(string strSql, params string[] parms);
        int Query(string strSql);
        int Query(string strSql, params string[] parms);
        int Query(string strSql, ref string strDataSet);
        int Query(string strSql, ref string strDataSet, string strXSLFileName);
        int Query(string strSql, ref DataSet dataSet);
        string QueryReturnOne(string strSql);
        string QueryReturnOne(string strSql, string defaultstring);
        int UpdateLargeField(string strSql, byte[] datas);
        byte[] GetLargeField(string strSql);
        int UpdateLargeText(string strSql, string data);
        int ExecProc(string strSql, ref string strReturn);
        string GetSysDateTime();
        string GetSysDateTime(string format);
        DateTime GetDateTimeFromSysDateTime();
        string GetSysDate();
        string GetSysDate(string format);
        string GetSysDateNoBar();
    }
}
