/*
 * Abstract base for database objects, storing the last error (Err, ErrCode, DBErrCode), progress
 * bar value and text, and an operator object Oper. The fields are plain storage: callers set them
 * on failure and others read them afterward, and no shown code clears them between calls.
 */
namespace Obnoza.FC.Entities
{
	/// <summary>
	/// DBObject 的摘要说明。
	/// </summary>
	public abstract class DBObject:BaseObject
	{
		private string strErr;
		private string strErrCode;
		private int iDBErrCode;
		// 页面显示控制 -1为不显示 
		private int intProgressBarValue=-1;
		private string strProgressBarText;

		/// <summary>
		/// Starts as an empty BaseObject, so Oper is non-null unless a caller assigns null.
		/// </summary>
		private BaseObject oper=new BaseObject();
		public BaseObject Oper
		{
			get
			{
				return oper;
			}
			set
			{
				oper=value;
			}
		}

		/// <summary>
		/// 数据库错误号
		/// </summary>
		public int DBErrCode
		{
			get
			{
				return iDBErrCode;
			}
			set
			{
				iDBErrCode=value;
			}
		}

		/// <summary>
		/// 错误描述
		/// </summary>
		public string Err
		{
			get
			{
				return(strErr);
			}
			set
			{
				strErr = value;
			}
		}

		/// <summary>
		/// 错误号
		/// </summary>
		public string ErrCode
		{
			get
			{
				return(strErrCode);
			}
			set
			{
				strErrCode = value;
			}
		}

		/// <summary>
		/// ProgressBar进度条位置，0-100。小于零时为不显示。
		/// </summary>
		public int ProgressBarValue
		{
			get
			{
				return intProgressBarValue;
			}
			set
			{
				intProgressBarValue=value;
			}
		}
		/// <summary>
		/// ProgressBar进度条上的文字，供ShowDialog或Tooltip显示。
		/// </summary>
		public string ProgressBarText
		{
			get
			{
				return(strProgressBarText);
			}
			set
			{
				strProgressBarText = value;
			}
		}
		protected DBObject()
		{
		}
	}
}
