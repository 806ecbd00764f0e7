// Finds the program's two roots: the data folder (from the IBLocalAppPath file beside the programs) and the programs' folder.
using System;
using System.IO;

namespace IDComponent.Utility
{
    public class FileReadWrite
    {
        public FileReadWrite()
        {
        }

        /// <summary>
        /// sLocalPath: the data root (Util.GetLocalPath(), empty when not set up); sExePath: the folder of the
        /// programs, ending with the system's separator.
        /// </summary>
        public bool GetLocalandAppDataPath(ref string sLocalPath, ref string sExePath)
        {
            try
            {
                sLocalPath = Util.GetLocalPath();
                string exeDir = Path.GetDirectoryName(typeof(FileReadWrite).Assembly.Location);
                // The programs' own separator: a program started from this path must be found as written.
                sExePath = exeDir.EndsWith(Path.DirectorySeparatorChar.ToString()) ? exeDir : exeDir + Path.DirectorySeparatorChar;
                return sLocalPath != string.Empty;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
