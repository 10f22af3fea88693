/*
 * Wraps Windows registry access and external process launching in static helpers. Registry reads
 * open a subkey read-only and return null when it is absent, while writes open it for writing or
 * create it first. The process helpers start cmd.exe or a given program, optionally feed text to
 * standard input, read its output and block until the child exits. The share helper builds a
 * net.exe share command and runs it through the hidden, redirected StartupApp overload.
 */
using System;
using Microsoft.Win32;
using System.Diagnostics;

namespace Obnoza.FC.Classes
{
    public sealed class SysUtil
    {
        #region
        public static Object GetRegistryKey(RegistryKey root, string subkey, string keyname)
        {
            // Opened without the writable flag, so the key is read-only; OpenSubKey returns null
            // when the subkey does not exist.
            RegistryKey mysubkey = root.OpenSubKey(subkey);
            if (mysubkey == null)
                return null;
            else
                using (mysubkey)
                    return mysubkey.GetValue(keyname);
        }
        public static void SetRegistryKey(RegistryKey root, string subkey, string keyname, object keyvalue)
        {
            // Opened writable because SetValue needs write access; CreateSubKey only runs when the
            // subkey is missing.
            RegistryKey mysubkey = root.OpenSubKey(subkey, true);
            if (mysubkey == null)
                mysubkey = root.CreateSubKey(subkey);
            mysubkey.SetValue(keyname, keyvalue);
            mysubkey.Close();
        }


        /// <summary>
        /// 执行DOS命令，等待命令执行完毕
        /// </summary>
        /// <param name="commandText">dos命令</param>
        public static void ExeCommand(string commandText)
        {
            Process p = new Process();
            //设置要启动的应用程序
            p.StartInfo.FileName = "cmd.exe";
            //是否使用操作系统shell启动
            p.StartInfo.UseShellExecute = false;
            // 接受来自调用程序的输入信息
            p.StartInfo.RedirectStandardInput = true;
            //输出信息
            p.StartInfo.RedirectStandardOutput = true;
            // 输出错误
            p.StartInfo.RedirectStandardError = true;
            //不显示程序窗口
            p.StartInfo.CreateNoWindow = true;
            //启动程序
            p.Start();
            // The error stream is drained in the background, so the child cannot stall on it.
            p.BeginErrorReadLine();

            //向cmd窗口发送输入信息
            p.StandardInput.WriteLine(commandText);
            // Sending exit makes cmd terminate after the command, otherwise it keeps waiting for
            // input and ReadToEnd below never returns.
            p.StandardInput.WriteLine("exit");
            // Output is read to the end and discarded before waiting, so the child cannot block on
            // a full output pipe while the caller waits for it.
            p.StandardOutput.ReadToEnd();
            p.WaitForExit();//等待程序执行完退出进程
            p.Close();
        }
        /// <summary>
        /// 使用ie打开一个url
        /// </summary>
        public static void OpenIE(string url)
        {
            // Returns right after starting the browser with the url as its argument; it does not
            // wait.
            Process.Start(@"IExplore.exe", url);
        }
        /// <summary>
        /// 启动外部程序或者脚本
        /// </summary>
        public static void StartupApp(string cmdOrExeFileName, string arguments)
        {
            ProcessStartInfo pInfo = new ProcessStartInfo();
            pInfo.FileName = cmdOrExeFileName;
            pInfo.Arguments = arguments;
            pInfo.WindowStyle = ProcessWindowStyle.Normal;
            Process p = new Process();
            p.StartInfo = pInfo;
            p.Start();
            // Blocks the calling thread until the started program exits.
            p.WaitForExit();
            p.Close();
        }
        /// <summary>
        /// Unlike the overload above, runs the program with no window and redirected streams, and
        /// may send one line of input.
        /// </summary>
        public static void StartupApp(string cmdOrExeFileName, string args, string inputArgs)
        {
            //设置要启动的应用程序
            Process p = new Process();
            p.StartInfo.FileName = cmdOrExeFileName;
            p.StartInfo.Arguments = args;
            //是否使用操作系统shell启动
            p.StartInfo.UseShellExecute = false;
            // 接受来自调用程序的输入信息
            p.StartInfo.RedirectStandardInput = true;
            //输出信息
            p.StartInfo.RedirectStandardOutput = true;
            // 输出错误
            p.StartInfo.RedirectStandardError = true;
            //不显示程序窗口
            p.StartInfo.CreateNoWindow = true;
            //启动程序
            p.Start();
            p.BeginErrorReadLine();
            // A null inputArgs writes nothing to the child's input.
            if (inputArgs != null)
                p.StandardInput.WriteLine(inputArgs);
            p.StandardOutput.ReadToEnd();
            p.WaitForExit();//等待程序执行完退出进程
            p.Close();
        }

        /// <summary>
        /// 取消或创建本地共享
        /// </summary>
        public static void SetLocalFolderShareState(string folderPath, string shareName, bool isShare)
        {
            // Quotes are stripped, then the value is wrapped in quotes, so a name with spaces
            // reaches net.exe as one argument; null becomes an empty quoted string.
            string safeShareName = "\"" + (shareName ?? string.Empty).Replace("\"", string.Empty) + "\"";
            string safeFolderPath = "\"" + (folderPath ?? string.Empty).Replace("\"", string.Empty) + "\"";
            // For shareName My Docs and folderPath C:\Data this gives share "My Docs"="C:\Data".
            string commandText = "share " + safeShareName + "=" + safeFolderPath;
            if (!isShare)
            {
                // Removing a share needs only its name, so the folder path is not used here.
                commandText = "share " + safeShareName + " /delete";
            }
            StartupApp("net.exe", commandText, null);
        }
        #endregion
    }
}
