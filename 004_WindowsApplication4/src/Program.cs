// The helper's start: building Form1 runs the mode named on the command line and exits; and the form without a mode,
// for callers that run one job of it in their own process (ExchDBBkp.Exch_db).
using System;
using System.IO;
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

        /// <summary>
        /// Sets Applocation as the command-line constructor does (Application.StartupPath, or the first line of
        /// IBLocalAppPath.txt beside the exe) and runs no mode.
        /// </summary>
        protected Form1(bool runNoMode)
        {
            Applocation = Application.StartupPath;
            if (File.Exists(Application.StartupPath + "\\IBLocalAppPath.txt"))
            {
                using (StreamReader objReader = new StreamReader(Application.StartupPath + "\\IBLocalAppPath.txt"))
                {
                    Applocation = objReader.ReadLine();
                }
            }
        }
    }
}
