// Windows API declarations the remote-management program (010) calls (on Linux: stubs/win32 through the Mono config).
using System.Runtime.InteropServices;
using System.Text;

namespace IDComponent.Utility
{
    public partial class UtilDeclare
    {
        [DllImport("kernel32.dll")]
        public static extern uint GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, StringBuilder lpReturnedString, int nSize, string lpFileName);
    }
}
