/*
 * Holds process-wide static slots for one shared database connection, the current operator object
 * and a dynamic SQL object, and the private constructor blocks instances. Instance must be
 * assigned before OpenConnection is called, because OpenConnection throws when it is null;
 * DBOle.Connect stores its opened connection here. CloseConnection does nothing when no connection
 * is set.
 */
namespace Obnoza.FC.DB 
{
	using System;
	using System.Data;
	using Obnoza.FC.Entities;
	/// <summary>
	/// 存储连接对象,单态模式
	/// </summary>
	public sealed class Conn
	{
		#region 连接对象属性
		/// <summary>
		/// 连接对象实例
		/// </summary>
		public static IDbConnection Instance
		{
			get
			{
				return connection;
			}
			set
			{
				connection = value;
			}
		}
		#endregion
		#region 操作员属性
		private static IDbConnection connection = null;

		/// <summary>
		/// Starts as an empty BaseObject rather than null, so readers such as DBOle.Oper get an
		/// object even before anyone assigns an operator.
		/// </summary>
		private static BaseObject oper = new BaseObject();

		/// <summary>
		/// 操作员
		/// </summary>
		public static BaseObject Oper 
		{
			get 
			{
				return Conn.oper;
			}
			set 
			{
				Conn.oper = value;
			}
		}
		#endregion
		#region sqlManager属性
		private static SQL sql = null;

		/// <summary>
		/// 动态sql对象
		/// </summary>
		public static SQL Sql
		{
			get 
			{
				return Conn.sql;
			}
			set 
			{
				Conn.sql = value;
			}
		}
		#endregion
		#region 方法
		#region open连接
		/// <summary>
		/// 打开连接
		/// </summary>
		public static void OpenConnection()
		{
			if (connection == null)
			{
				throw new NullReferenceException("连接对象为空，需要初始化。");
			}
			// Only Closed and Broken states lead to Open; a connection that is already open or
			// busy is left as it is.
			if (connection.State ==  ConnectionState.Closed)
			{
				connection.Open();
			}
			else if (connection.State == System.Data.ConnectionState.Broken)
			{
				// Closing a broken connection first returns it to the Closed state, so the
				// following Open starts from there.
				connection.Close();
				connection.Open();
			}
		}
		#endregion
		#region close连接
				
		/// <summary>
		/// 关闭连接
		/// </summary>
		public static void CloseConnection()
		{
			if (connection == null)
			{
				return;
			}
			// Any state other than Closed is closed, including Broken and Open.
			if (connection.State != ConnectionState.Closed)
			{
				connection.Close();
			}
		}
		#endregion
		#endregion

		#region 单态模式构造函数
		/// <summary>
		/// 使类实例化私有化
		/// </summary>
		private Conn()
		{
		}
		#endregion
	}
}
