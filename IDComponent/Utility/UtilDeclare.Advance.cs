// Windows API declarations of the advanced-backup screens (001): file enumeration (on Linux in stubs/win32/adv2.c).
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace IDComponent.Utility
{
    public partial class UtilDeclare
    {
        /// <summary>
        /// Value GetFileAttributes returns when it fails (for example when the path does not
        /// exist), so callers compare its result to this rather than testing for zero.
        /// </summary>
        public const uint INVALID_FILE_ATTRIBUTES = 0xFFFFFFFF;

        /// <summary>
        /// The sequential ANSI layout must match the native find-data record field for field;
        /// retyping or reordering any field shifts every later one and garbles the file names.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        public struct WIN32_FIND_DATA
        {
            public FileAttributes dwFileAttributes;
            public System.Runtime.InteropServices.ComTypes.FILETIME ftCreationTime;
            public System.Runtime.InteropServices.ComTypes.FILETIME ftLastAccessTime;
            public System.Runtime.InteropServices.ComTypes.FILETIME ftLastWriteTime;
            /// <summary>
            /// The file size comes in two 32-bit halves: size = ((long)nFileSizeHigh &lt;&lt; 32) |
            /// nFileSizeLow, so high 1 and low 0 give 4294967296.
            /// </summary>
            public uint nFileSizeHigh;
            public uint nFileSizeLow;
            public uint dwReserved0;
            public uint dwReserved1;
            /// <summary>
            /// ByValTStr marshals a fixed inline character buffer of this length, not a pointer, so
            /// SizeConst must equal the native array size or the following field is misread.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
            public string cFileName;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 14)]
            public string cAlternateFileName;
        }

        /// <summary>
        /// The returned search handle must be released with FindClose; the call order is
        /// FindFirstFile, then FindNextFile until it returns false, then FindClose.
        /// </summary>
        [DllImport("kernel32", CharSet = CharSet.Ansi)]
        public static extern IntPtr FindFirstFile(string lpFileName, out WIN32_FIND_DATA lpFindFileData);

        /// <summary>
        /// The struct is passed by ref so one instance is refilled on each call; false means no
        /// more entries or an error.
        /// </summary>
        [DllImport("kernel32", CharSet = CharSet.Ansi)]
        public static extern bool FindNextFile(IntPtr hFindFile, ref WIN32_FIND_DATA lpFindFileData);

        [DllImport("kernel32")]
        public static extern bool FindClose(IntPtr hFindFile);

        [DllImport("kernel32", CharSet = CharSet.Ansi)]
        public static extern uint GetFileAttributes(string lpFileName);
    }
}
