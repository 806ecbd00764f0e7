// Stand-in for the Windows process token lookup: the owner of a process read from /proc, as the Unix-user SID S-1-22-1-<uid>.
using System;
using System.IO;

namespace Sync
{
    internal static class ProcessHelper
    {
        /// <summary>
        /// Gives the owner SID of process PID, or "" when the process cannot be read.
        /// </summary>
        public static bool ExGetProcessInfoByPID(int PID, out string OwnerSID)
        {
            OwnerSID = string.Empty;
            try
            {
                foreach (string line in File.ReadAllLines("/proc/" + PID + "/status"))
                {
                    if (line.StartsWith("Uid:"))
                    {
                        OwnerSID = "S-1-22-1-" + line.Split(new char[] { '\t', ' ' }, StringSplitOptions.RemoveEmptyEntries)[1];
                        return true;
                    }
                }
            }
            catch (Exception)
            {
            }
            return false;
        }
    }
}
