/*
 * Base entity holding ID, Name, Type and Remark strings, with a dispose pattern that subclasses
 * extend by overriding Dispose(bool).
 */
using System;

namespace Obnoza.FC.Entities
{
	/// <summary>
	/// BaseObject 的摘要说明。
	/// </summary>
	[Serializable]
	public class BaseObject: IDisposable
	{ 
		private string strID;
		private string strName;
		private string  strType;
		private string strRemark;
		public  virtual  string ID
		{
			get
			{
				// ID, Name and Remark read as "" when null; Type is returned as stored and may be
				// null.
				return (strID == null)?"":strID;
			}
			set
			{
				strID=value;
			}
		}
		public  virtual  string Name
		{
			get
			{
				return (strName==null)?"":strName;
			}
			set
			{
				strName=value;
			}
		}
		public virtual string Type
		{
			get
			{
				return strType;
			}
			set
			{
				strType=value;
			}
		}
		public virtual string Remark
		{
			get
			{
				return (strRemark==null)?"":strRemark;
			}
			set
			{
				strRemark=value;
			}
		}
		private bool alreadyDisposed = false; 
		public BaseObject()
		{
			strID="";
			strName="";
			strRemark="";
		}
		public BaseObject(string id,string name,string remark)
		{
			strID=id;
			strName=name;
			strRemark=remark;
		}
		protected virtual void Dispose(bool isDisposing)
		{
			// Check for a previous call to dispose
			if (alreadyDisposed) return;
			if (isDisposing)
			{
			}
			// Once set, later Dispose calls return at once.
			alreadyDisposed = true;
		}
		public override string ToString()
		{
			// Display text is Name, so an unnamed object shows as "".
			return Name;
		}
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
