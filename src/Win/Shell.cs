/*
 * Declares P/Invoke entry points into shell32 for the about box, ShellExecute and SHGetFileInfo,
 * along with the SHFILEINFO struct that SHGetFileInfo fills. Shell is sealed and holds only static
 * externs, so it is used without an instance.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Permissions ;
namespace Obnoza.FC.Win
{
	public struct SHFILEINFO
	{
		/// <summary>
		/// The bool is ignored. It exists because this struct cannot declare a parameterless
		/// constructor that zeroes every field.
		/// </summary>
		public SHFILEINFO(bool b)
		{
			hIcon = IntPtr.Zero;iIcon = 0;dwAttributes = 0;szDisplayName = "";szTypeName = "";
		}		
		public IntPtr hIcon;											// out: icon
		public int iIcon;												// out: icon index
		public uint dwAttributes;										// out: SFGAO_ flags
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
		public string szDisplayName;									// out: display name (or path)
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
		public string szTypeName;										// out: type name
	};
	public sealed class Shell
	{
        [System.Runtime.InteropServices.DllImport("shell32.dll")]
        public static extern int ShellAbout(int hWnd, String szApp, String szOtherStuff, int hIcon);
        [System.Runtime.InteropServices.DllImport("shell32")]
        public static extern int ShellExecute(IntPtr hwnd, String lpOperation, String lpFile, String lpParameters, String lpDirectory, int nShowCmd);
        [DllImport("shell32")]
        public static extern int SHGetFileInfo(string pszPath,uint dwFileAttributes,out SHFILEINFO psfi,uint cbfileInfo,SHGFI uFlags);
	}
}
