/*
 * Appends one line per WriteLog call to the given path, a relative one resolved against the
 * current directory; File.AppendAllText creates a missing file. The lock is static, so writes from
 * every Logger instance are serialized, even to different files, and IO errors reach the caller.
 */
using System;
using System.IO;

namespace Obnoza.FC
{
    /// <summary>
    /// 日志类：每次调用WriteLog向日志文件末尾追加一行
    /// </summary>
    public class Logger
    {
        private static readonly object writeLock = new object();

        private string fileName;

        /// <summary>
        /// 写入当前目录下的Err.log
        /// </summary>
        public Logger()
            : this("./Err.log")
        {
        }

        /// <summary>
        /// 写入指定的日志文件
        /// </summary>
        /// <param name="fileName">日志文件名</param>
        public Logger(string fileName)
        {
            this.fileName = fileName;
        }

        /// <summary>
        /// 追加一行日志
        /// </summary>
        /// <param name="message">日志内容</param>
        public void WriteLog(string message)
        {
            lock (writeLock)
            {
                File.AppendAllText(fileName, message + Environment.NewLine);
            }
        }
    }
}
