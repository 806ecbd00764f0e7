// Stand-in for the NTFS change journal library (UsnJournal.UsnProgram): keeps the last scan time of each volume in UsnStatus.txt.
using System;
using System.Collections.Generic;
using System.IO;
using IDComponent.Utility;

namespace UsnJournal
{
    public static class UsnProgram
    {
        static string StatusFile(Util objUtil)
        {
            return (objUtil.APPDATA_PATH + objUtil.IBCOMMON + "\\UsnStatus.txt").Replace('\\', '/');
        }

        static Dictionary<string, string> Read(Util objUtil)
        {
            Dictionary<string, string> status = new Dictionary<string, string>();
            if (File.Exists(StatusFile(objUtil)))
                foreach (string line in File.ReadAllLines(StatusFile(objUtil)))
                {
                    string[] kv = line.Split('=');
                    if (kv.Length == 2)
                        status[kv[0]] = kv[1];
                }
            return status;
        }

        /// <summary>Records now as the journal position of each volume.</summary>
        public static void GetJournalService(Dictionary<string, string> volumes, Util objUtil, bool bFull, string user, bool isOnline)
        {
            GetUsnInfoForNtFsVolumes(string.Join("#", volumes.Keys), objUtil);
        }

        public static void GetUsnInfoForNtFsVolumes(string volumesList, Util objUtil)
        {
            List<string> volumes = new List<string>(volumesList.Split(new[] { '#', ',' }, StringSplitOptions.RemoveEmptyEntries));
            Dictionary<string, string> status = Read(objUtil);
            // The value stored is the clock in ticks, not an NTFS update sequence number, and no
            // change journal is read.
            foreach (string v in volumes)
                status[v] = DateTime.Now.Ticks.ToString();
            List<string> lines = new List<string>();
            foreach (var kv in status)
                lines.Add(kv.Key + "=" + kv.Value);
            File.WriteAllLines(StatusFile(objUtil), lines);
        }

        /// <summary>A full scan is needed when a volume has no recorded journal position.</summary>
        public static bool CheckIfFullScanRequired(Dictionary<string, string> volumes, Util objUtil, string user, bool isOnline)
        {
            Dictionary<string, string> status = Read(objUtil);
            foreach (string v in volumes.Keys)
                if (!status.ContainsKey(v))
                    return true;
            return false;
        }
    }
}
