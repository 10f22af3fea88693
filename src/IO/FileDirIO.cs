/*
 * Declares an empty sealed class with no fields or methods, only a public parameterless
 * constructor.
 */
using System.Security.AccessControl;
using System.ServiceProcess;
using System.Web;
using System.Messaging;
using System.DirectoryServices;

namespace Obnoza.FC.IO
{
    public sealed class FileDirIO
    {
        public FileDirIO()
        {
        }
    }
}
