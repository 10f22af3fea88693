/*
 * Declares an empty sealed PrintHelper class that has no members.
 */
using System.Drawing.Printing;
using System.Windows.Forms;

namespace Obnoza.FC.Print
{
    public sealed class PrintHelper
    {
        
    }
}
