/*
 * Gathers Win32 interop: file-access constants, P/Invoke signatures for performance counters,
 * token privileges, shutdown and system information, and the struct layouts those calls fill.
 * ShutDownWindow chains the token calls to enable the shutdown privilege for the current process
 * before asking Windows to log off, shut down or restart. GetCPUType reads the processor type
 * through GetSystemInfo.
 */
using System;
using System.Text;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;
using System.Runtime.InteropServices;

namespace Obnoza.FC.Win
{
    public sealed class Kernel
    {

        //默认属性，表示未定义任何其他属性
        public const short FILE_ATTRIBUTE_NORMAL = 0x80;
        //INVALID_HANDLE_VALUE
        public const short INVALID_HANDLE_VALUE = -1;
        // 允许从设备读取数据。 
        public const uint GENERIC_READ = 0x80000000;
        // 允许对设备进行写访问。 
        public const uint GENERIC_WRITE = 0x40000000;
        // 创建文件。如果文件已存在，函数将失败。
        public const uint CREATE_NEW = 1;
        // 创建文件。如果文件存在，函数将改写文件，清除现有属性， 
        // 合并设置的文件属性和 Flag_AttributeAttributes 标志，
        //  SetLastError 设置为 ERROR_ALREADY_EXISTS (183)。
        //如果文件不存在则该函数创建文件，如 dwAttributes参数中所指定的
        public const uint CREATE_ALWAYS = 2;
        // 打开文件。如果文件不存在，函数将失败。
        public const uint OPEN_EXISTING = 3;

        //FILE_FLAG_NO_BUFFERING
        //文件没有硬盘缓存
        //文件最好采用簇大小的倍数或页面大小来读写
        //缓冲区应该是簇大小的倍数。
        //如果您希望打开的文件无缓冲 
        public const uint FILE_FLAG_NO_BUFFERING = 0x20000000;

        //FILE_FLAG_WRITE_THROUGH
        //当系统存入缓存时使用write-through方式。
        //在这种模式下使用WriteFile()或WriteFileEx()函数时，
        //系统不会把控制权返回给调用者，直到数据被写入设备上。也就是不使用cache。
        public const uint FILE_FLAG_WRITE_THROUGH = 0x80000000;

        //FILE_SHARE_READ 
        //后续打开操作请求读取访问。
        public const uint FILE_SHARE_READ = 0x00000001;

        //FILE_SHARE_WRITE
        //后续打开操作请求写入访问。
        //如果未设置此标志，则以后打开文件进行写入的尝试将失败，
        //GetLastError 报告 ERROR_SHARING_VIOLATION。
        public const uint FILE_SHARE_WRITE = 0x00000002;

        #region Close Windows API needly data struct

        /// <summary>
        /// Rights and attribute used by ShutDownWindow: the token is opened with query and
        /// adjust-privileges rights, and the privilege is marked enabled.
        /// </summary>
        internal const int SE_PRIVILEGE_ENABLED = 0x00000002;
        internal const int TOKEN_QUERY = 0x00000008;
        internal const int TOKEN_ADJUST_PRIVILEGES = 0x00000020;
        /// <summary>
        /// Privilege name that LookupPrivilegeValue turns into a LUID before it can be enabled.
        /// </summary>
        internal const string SE_SHUTDOWN_NAME = "SeShutdownPrivilege";

        /// <summary>
        /// Mirrors TOKEN_PRIVILEGES holding exactly one entry: a 4-byte count, an 8-byte LUID and
        /// 4-byte attributes, 16 bytes in total with Pack = 1.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 1)]
        internal struct TokPriv1Luid
        {
            public int Count;
            public long Luid;
            public int Attr;
        };

        #endregion

        #region Call Windows API function
        //invoke windows api to get clock rate
        [DllImport("Kernel32.dll")]
        public static extern bool QueryPerformanceCounter(ref long count);

        /// <summary>
        /// Ticks per second of the counter read by QueryPerformanceCounter; elapsed seconds are the
        /// counter difference divided by it, e.g. 5,000,000 ticks at 10,000,000 per second is 0.5
        /// s.
        /// </summary>
        [DllImport("Kernel32.dll")]
        public static extern bool QueryPerformanceFrequency(ref long freq);


        /// <summary>
        /// SetLastError lets Marshal.GetLastWin32Error report a failure; access, share, creation
        /// and flag arguments take the constants above combined with OR, e.g. GENERIC_READ |
        /// GENERIC_WRITE.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern SafeFileHandle CreateFile(
                                                            string lpFileName, UInt32 dwDesiredAccess, UInt32 dwShareMode,
                                                            IntPtr lpSecurityAttributes, UInt32 dwCreationDisposition,
                                                            UInt32 dwFlagsAndAttributes, IntPtr hTemplateFile
                                                        );

        [DllImport("kernel32.dll", ExactSpelling = true)]
        internal static extern IntPtr GetCurrentProcess();

        [DllImport("kernel32.dll", SetLastError = true)]
        internal static extern bool CloseHandle(IntPtr handle);

        [DllImport("advapi32.dll", ExactSpelling = true, SetLastError = true)]
        internal static extern bool OpenProcessToken(IntPtr h, int acc, ref IntPtr phtok);

        [DllImport("advapi32.dll", SetLastError = true)]
        internal static extern bool LookupPrivilegeValue(string host, string name, ref long pluid);

        /// <summary>
        /// With disall false the privileges in newst are applied; len 0 and null prev mean the
        /// previous state is not returned.
        /// </summary>
        [DllImport("advapi32.dll", ExactSpelling = true, SetLastError = true)]
        internal static extern bool AdjustTokenPrivileges(IntPtr htok, bool disall, ref TokPriv1Luid newst, int len,
                                      IntPtr prev, IntPtr relen);
        //shutdown
        [DllImport("user32.dll", ExactSpelling = true, SetLastError = true)]
        public static extern bool ExitWindowsEx(int flg, int rea);


        #region Get system informations Windows API
        /// <summary>
        /// The caller passes a StringBuilder with capacity of at least count characters, which the
        /// ANSI entry point fills with the path.
        /// </summary>
        [DllImport("kernel32", EntryPoint = "GetWindowsDirectory", ExactSpelling = false, CharSet = CharSet.Ansi, SetLastError = false)]
        public static extern void GetWindowsDirectory(StringBuilder WinDir, int count);

        [DllImport("kernel32", EntryPoint = "GetSystemDirectory", ExactSpelling = false, CharSet = CharSet.Ansi, SetLastError = false)]
        public static extern void GetSystemDirectory(StringBuilder SysDir, int count);

        [DllImport("kernel32", EntryPoint = "GetSystemInfo", ExactSpelling = false, CharSet = CharSet.Ansi, SetLastError = false)]
        public static extern void GetSystemInfo(ref CPU_INFO cpuinfo);

        [DllImport("kernel32", EntryPoint = "GlobalMemoryStatus", ExactSpelling = false, CharSet = CharSet.Ansi, SetLastError = false)]
        public static extern void GlobalMemoryStatus(ref MEMORY_INFO meminfo);

        /// <summary>
        /// Fills the struct with the current time in UTC, not local time.
        /// </summary>
        [DllImport("kernel32", EntryPoint = "GetSystemTime", ExactSpelling = false, CharSet = CharSet.Ansi, SetLastError = false)]
        public static extern void GetSystemTime(ref SYSTEMTIME_INFO stinfo);
        #endregion
        #endregion

        #region SysInfo Main Function

        /// <summary>
        /// Field order and sizes mirror the native SYSTEM_INFO structure, because GetSystemInfo
        /// writes into it by position; UIntPtr fields follow the process pointer size.
        /// </summary>
        public struct CPU_INFO
        {
            public uint dwOemId;
            public uint dwPageSize;
            public UIntPtr lpMinimumApplicationAddress;
            public UIntPtr lpMaximumApplicationAddress;
            public UIntPtr dwActiveProcessorMask;
            public uint dwNumberOfProcessors;
            public uint dwProcessorType;
            public uint dwAllocationGranularity;
            public ushort dwProcessorLevel;
            public ushort dwProcessorRevision;
        }

        /// <summary>
        /// UIntPtr fields hold SIZE_T byte counts, so they are 32-bit in a 32-bit process and
        /// 64-bit in a 64-bit one.
        /// </summary>
        public struct MEMORY_INFO
        {
            public uint dwLength;
            public uint dwMemoryLoad;
            public UIntPtr dwTotalPhys;
            public UIntPtr dwAvailPhys;
            public UIntPtr dwTotalPageFile;
            public UIntPtr dwAvailPageFile;
            public UIntPtr dwTotalVirtual;
            public UIntPtr dwAvailVirtual;
        }

        /// <summary>
        /// Eight 16-bit fields in native SYSTEMTIME order; wDayOfWeek counts from 0 for Sunday.
        /// </summary>
        public struct SYSTEMTIME_INFO
        {
            public ushort wYear;
            public ushort wMonth;
            public ushort wDayOfWeek;
            public ushort wDay;
            public ushort wHour;
            public ushort wMinute;
            public ushort wSecond;
            public ushort wMilliseconds;
        }

        /// <summary>
        /// Flags for ExitWindowsEx, combined with OR: EWX_SHUTDOWN | EWX_FORCE = 0x05 shuts down
        /// and forces applications to close.
        /// </summary>
        public const int EWX_LOGOFF = 0x00;
        public const int EWX_SHUTDOWN = 0x01;
        public const int EWX_REBOOT = 0x02;
        public const int EWX_FORCE = 0x04;
        public const int EWX_POWEROFF = 0x08;
        public const int EWX_FORCEIFHUNG = 0x10;

        /// <summary>
        /// The steps run in a required order: open the process token, look up the shutdown
        /// privilege's LUID, enable it, then call ExitWindowsEx, since Windows refuses shutdown
        /// without that enabled privilege. Earlier results are overwritten, so the return value
        /// reflects only ExitWindowsEx; the token handle is closed at the end.
        /// </summary>
        public static bool ShutDownWindow(int flg)
        {
            bool ok;
            TokPriv1Luid tp;
            IntPtr hproc = GetCurrentProcess();
            IntPtr htok = IntPtr.Zero;
            ok = OpenProcessToken(hproc, (TOKEN_ADJUST_PRIVILEGES) | (TOKEN_QUERY), ref htok);
            // One privilege entry, whose LUID LookupPrivilegeValue writes through the ref field.
            tp.Count = 1;
            tp.Luid = 0;
            tp.Attr = SE_PRIVILEGE_ENABLED;
            ok = LookupPrivilegeValue(null, SE_SHUTDOWN_NAME, ref tp.Luid);
            ok = AdjustTokenPrivileges(htok, false, ref tp, 0, IntPtr.Zero, IntPtr.Zero);
            ok = ExitWindowsEx(flg, 0);
            CloseHandle(htok);
            return ok;
        }

        private void initSysInfoData()
        { }

        public void initEnvData()
        { }

        public void initRegKeyData()
        { }

        public void initAPIData()
        { }

        /// <summary>
        /// Returns the numeric processor type as a decimal string, not a name.
        /// </summary>
        public static string GetCPUType()
        {
            CPU_INFO cpuInfo = new CPU_INFO();
            GetSystemInfo(ref cpuInfo);
            return cpuInfo.dwProcessorType.ToString();
        }

        #endregion
    }

}
