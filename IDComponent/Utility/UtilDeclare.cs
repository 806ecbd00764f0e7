// Windows API declarations the product calls (on Linux they reach stubs/win32 through the Mono config).
using System.Runtime.InteropServices;

namespace IDComponent.Utility
{
    public partial class UtilDeclare
    {
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int FindWindow(string lpClassName, string lpWindowName);

        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(int hWnd);
    }
}
