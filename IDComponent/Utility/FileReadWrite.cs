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
        /// programs. Both end with "\".
        /// </summary>
        public bool GetLocalandAppDataPath(ref string sLocalPath, ref string sExePath)
        {
            try
            {
                sLocalPath = Util.GetLocalPath();
                string exeDir = Path.GetDirectoryName(typeof(FileReadWrite).Assembly.Location);
                sExePath = exeDir.EndsWith("\\") ? exeDir : exeDir + "\\";
                return sLocalPath != string.Empty;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
