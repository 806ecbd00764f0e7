// UtilDeclare members the tray uses: user32 GetWindowRect and its RECT.
using System.Runtime.InteropServices;

namespace IDComponent.Utility
{
    public partial class UtilDeclare
    {
        /// <summary>
        /// Four ints in Left, Top, Right, Bottom order match the native rectangle; width is Right -
        /// Left, so 100 and 400 give 300.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        /// <summary>
        /// The Bool return marshaling maps the native nonzero or zero result; on false, lpRect
        /// holds no valid bounds.
        /// </summary>
        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern bool GetWindowRect(HandleRef hWnd, out RECT lpRect);
    }
}
