/*
 * Wraps a raw window handle as an IWin32Window, so the handle can serve wherever WinForms expects
 * an owner window.
 */
using System;
using System.Windows.Forms;

namespace BackupTray
{
    public class WindowWrapper : IWin32Window
    {
        private IntPtr _hwnd;

        public WindowWrapper(IntPtr handle)
        {
            _hwnd = handle;
        }

        public IntPtr Handle
        {
            get { return _hwnd; }
        }
    }
}
