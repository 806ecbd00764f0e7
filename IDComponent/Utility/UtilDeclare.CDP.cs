// kernel32 entry points of the service's drive change watchers (007 FileSystemNotification); stubs/win32/cdp.c on Linux.
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace IDComponent.Utility
{
    public partial class UtilDeclare
    {
        /// <summary>
        /// The buffer receives each drive root as a null-terminated string with an extra null at
        /// the end; a return value larger than nBufferLength is the size needed, not the count
        /// copied.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern uint GetLogicalDriveStrings(uint nBufferLength, [Out] char[] lpBuffer);

        /// <summary>
        /// LPStr sends the root path as ANSI, and the native result values line up with
        /// System.IO.DriveType.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern DriveType GetDriveType([MarshalAs(UnmanagedType.LPStr)] string lpRootPathName);

        /// <summary>
        /// SetLastError lets callers read Marshal.GetLastWin32Error after a failure; a failed open
        /// returns INVALID_HANDLE_VALUE, and a good handle must be closed with CloseHandle.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern IntPtr CreateFile(string lpFileName, uint dwDesiredAccess, uint dwShareMode, IntPtr lpSecurityAttributes, uint dwCreationDisposition, uint dwFlagsAndAttributes, IntPtr hTemplateFile);

        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool CloseHandle(IntPtr hObject);

        [DllImport("kernel32.dll")]
        public static extern IntPtr CreateEvent(IntPtr lpEventAttributes, bool bManualReset, bool bInitialState, string lpName);

        /// <summary>
        /// The native side writes change records into lpBuffer, so it must be unmanaged memory that
        /// stays valid until the call, or the overlapped completion, is done.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern bool ReadDirectoryChangesW(IntPtr hDirectory, IntPtr lpBuffer, uint nBufferLength, bool bWatchSubtree, uint dwNotifyFilter, ref uint lpBytesReturned, IntPtr lpOverlapped, IntPtr lpCompletionRoutine);
    }
}
