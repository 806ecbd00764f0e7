// The helper's start: building Form1 runs the mode named on the command line and exits; and the form without a mode,
// for callers that run one job of it in their own process (ExchDBBkp.Exch_db).
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace WindowsApplication4
{
    public partial class Form1
    {
        [STAThread]
        static void Main()
        {
            new Form1();
        }

        [DllImport("kernel32.dll", SetLastError = true)]
        static extern uint GetModuleFileName([In] IntPtr hModule, [Out] StringBuilder lpFilename, [In][MarshalAs(UnmanagedType.U4)] int nSize);

        /// <summary>
        /// Sets Applocation as the service's own data-root lookup does (the folder of the process's exe, from
        /// GetModuleFileName, or the first line of IBLocalAppPath.txt there) and runs no mode. Application.StartupPath
        /// would be the service host's folder.
        /// </summary>
        protected Form1(bool runNoMode)
        {
            StringBuilder exe = new StringBuilder(1024);
            GetModuleFileName(IntPtr.Zero, exe, exe.Capacity);
            string exeFolder = exe.ToString().Substring(0, Math.Max(0, exe.ToString().LastIndexOf('\\')));
            Applocation = exeFolder;
            if (File.Exists(exeFolder + "\\IBLocalAppPath.txt"))
            {
                using (StreamReader objReader = new StreamReader(exeFolder + "\\IBLocalAppPath.txt"))
                {
                    Applocation = objReader.ReadLine();
                }
            }
        }
    }
}
