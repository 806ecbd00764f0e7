/*
 * Declares delegate types, a static flag, a static string and plain structs for the partial
 * Preferences form; nothing here runs logic.
 */
using System;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
using System.Security.Principal;

using WebComponents;
using IDComponent;
using GroupUser;
using Sync;
namespace BackupTray

    {
    /// <summary>
    /// Preferences Form 
    /// </summary>
    public partial class Preferences : Form 
        {
        /// <summary>
        /// delegate method
        /// </summary>
        private delegate void RemoteLoadDelegate(IDComponent.TCP.TCPCommand command);
        /// <summary>
        /// Shaped like a Win32 window procedure: window handle, message number and two
        /// pointer-sized message arguments.
        /// </summary>
        private delegate int Win32WndProc(int hWnd, int msg, IntPtr Wparam, IntPtr lparam);
        //Thread Method Delegates
        private delegate void delegateLoadPref();
        private delegate void delegateAddcmbItems();

        /// <summary>
        /// Static, so one value is shared by every Preferences instance; it starts as true.
        /// </summary>
        private static bool m_MainUILoadComplete = true;


        /// <summary>
        /// delegate for cross thread operation
        /// </summary>
        public delegate void DataReceiveHandler(IDComponent.TCP.ProgressResponse response);
        /// <summary>
        /// Holds one entry's name, whether it is a file and its checked state.
        /// </summary>
        private struct ExclItems
            {
            public string strItemName;
            public bool bIsFile;
            public bool bIsChecked;
            }
       static public   string strData = "";
        //Struct to store Drive Map Details
        public struct MapDetails
            {
            public string driveletter;
            public string sharepath;
            public string username;
            public string Password;
            public int authenticate;
            }
        /// <summary>
        /// Field order follows the Win32 COPYDATASTRUCT; structs default to sequential layout, so
        /// reordering fields breaks marshalling.
        /// </summary>
        public struct COPYDATASTRUCT
                {
            public IntPtr dwData;
            /// <summary>
            /// Byte count of the block lpData points to.
            /// </summary>
            public int cbData;
            public IntPtr lpData;
                }
        }
    }
