/*
 * Event data carrying one DownLoadState value, fixed at construction and exposed read-only through
 * DownloadState.
 */
using System;

namespace Obnoza.FC.Net.Http
{
    public class DownLoadEventArgs : EventArgs
    {
        private DownLoadState _DownloadState;
        public DownLoadState DownloadState
        {
            get
            {
                return _DownloadState;
            }
        }
        public DownLoadEventArgs(DownLoadState DownloadState)
        {
            _DownloadState = DownloadState;
        }
    }
}
