/*
 * Holds one process-wide transaction on the shared Conn.Instance connection in static fields, so
 * every caller begins, commits and rolls back the same Trans and reads the same Err. Commit before
 * any begin only records the error in Err.
 */
using System;
using System.Data;

namespace Obnoza.FC.DB
{
    /// <summary>
    /// 数据库事务类
    /// </summary>
    public sealed class DBTrans
    {
        public static string Err = "";
        public static IDbTransaction Trans = null;

        /// <summary>
        /// 开始事务
        /// </summary>
        public static void BeginTransaction()
        {
            try
            {
                Trans = Conn.Instance.BeginTransaction(IsolationLevel.ReadCommitted);
            }
            catch(Exception ex)
            {
                Err = ex.Message;
                
                // After a failed begin, the current Trans is rolled back and the begin is retried
                // once; a second failure propagates to the caller.
                RollBack();
                Trans = Conn.Instance.BeginTransaction(IsolationLevel.ReadCommitted);
            }
        }

        /// <summary>
        /// 事务回滚
        /// </summary>
        public static void RollBack()
        {
            try
            {
                // All exceptions are swallowed, including the one thrown when Trans is null.
                Trans.Rollback();
            }
            catch
            {
            }
        }
        /// <summary>
        /// 事务提交
        /// </summary>
        public static void Commit()
        {
            try
            {
                Trans.Commit();
            }
            catch(Exception ex)
            {
                Err = ex.Message;
            }
        }
    }
}
