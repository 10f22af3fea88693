/*
 * Runs a WMI query for Win32_OperatingSystem objects and returns the Caption of the last object
 * enumerated, or an empty string when the query returns no objects.
 */
namespace Obnoza.FC.Win
{
	using System.Management;
	/// <summary>
	/// WMI 的摘要说明。
	/// 需要添加System.Management.dll文件
	/// </summary>
	public sealed class WMI
	{
		#region GetOSName
		/// <summary>
		/// 获得服务器操作系统
		/// </summary>
		/// <returns>操作系统</returns>
		public static string GetOSName()
		{
			SelectQuery query = new SelectQuery("Win32_OperatingSystem");
			ManagementObjectSearcher search = new ManagementObjectSearcher(query);
			ManagementObjectCollection moc = search.Get();
			string ret = string.Empty;
			foreach (ManagementObject obj in moc)
			{
				ret = obj["Caption"].ToString();
			}
			return ret;
		}
		#endregion
	}
}
