/*
 * Event data holding a Thread reference, set once in the constructor and read back through the
 * lowercase thread property.
 */
using System;
using System.Threading;

namespace Obnoza.FC.Net.Http
{
    public class ThreadProcessEventArgs : EventArgs
    {
        private Thread _thread;
        public Thread thread
        {
            get
            {
                return _thread;
            }
        }
        public ThreadProcessEventArgs(Thread thread)
        {
            _thread = thread;
        }
    }
}
