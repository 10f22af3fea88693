/*
 * Event data pairing an exception with a DownLoadState, both fixed when the args are created.
 * ExceptionAction is the only settable member, so a handler can use it to choose how the exception
 * is dealt with.
 */
using System;
namespace Obnoza.FC.Net.Http
{
    public class ExceptionEventArgs : EventArgs
    {

        private Exception _Exception;
        private ExceptionActions _ExceptionAction;
        private DownLoadState _DownloadState;

        public DownLoadState DownloadState
        {
            get
            {
                return _DownloadState;
            }
        }

        /// <summary>
        /// 获取有关此异常信息
        /// </summary>
        public Exception Exception
        {
            get
            {
                return _Exception;
            }
        }

        /// <summary>
        /// 指定异常的处理方式
        /// </summary>
        public ExceptionActions ExceptionAction
        {
            get
            {
                return _ExceptionAction;
            }
            set
            {
                _ExceptionAction = value;
            }
        }

        /// <summary>
        /// Internal, so only code in this assembly can create these args. ExceptionAction keeps its
        /// default value until a handler sets it.
        /// </summary>
        internal ExceptionEventArgs(Exception e, DownLoadState DownloadState)
        {
            _Exception = e;
            _DownloadState = DownloadState;
        }
    }
}
