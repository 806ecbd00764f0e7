// Operations the service runs for its clients; here the disk-image backup, done by the disk-image exe named in the resources.
using System;
using System.Diagnostics;
using IDComponent.AppResource;
using IDComponent.Utility;

namespace IDComponent.TCP
{
    public class ServerOperationsManager
    {
        static readonly ServerOperationsManager instance = new ServerOperationsManager();
        public static ServerOperationsManager Instance { get { return instance; } }

        public delegate void BackupSetTotalStatisticsHandler(string fileName, string userName, string backupsetName, string profileName);
        /// <summary>The statistics file (path, size, file count of each item) of a backup set was written.</summary>
        public event BackupSetTotalStatisticsHandler BackupSetTotalStatsReceived;

        public void RaiseBackupSetTotalStatsReceived(string fileName, string userName, string backupsetName, string profileName)
        {
            BackupSetTotalStatsReceived?.Invoke(fileName, userName, backupsetName, profileName);
        }

        /// <summary>Tells the clients of the profile the computer's new nickname.</summary>
        public void UpdateMPCName(string profileName, string name)
        {
            string userName;
            new Util(Util.GetLocalPath(), string.Empty).GetLoggedInProfileUsers().TryGetValue(profileName, out userName);
            TCPIP.Instance.SendMessage(new UpdateNickName(userName ?? string.Empty, name) { ProfileName = profileName, IsProfileSpecific = true });
        }

        /// <summary>
        /// Runs the disk-image exe with the prepared command (lines: operation, quoted exe path, arguments, source, image, size);
        /// true when it ends with code 0.
        /// </summary>
        public bool StartDiskImageBackup(string sCommand, bool bSystemImage, string sDiskSize, string sUser, string sSession)
        {
            Util objUtil = new Util(Util.GetLocalPath(), AppDomain.CurrentDomain.BaseDirectory);
            try
            {
                string[] lines = sCommand.Split(new[] { "\r\n" }, StringSplitOptions.None);
                // Paths in this system's form: Mono's argument parsing takes a backslash as an escape.
                string exe = lines[1].Trim('"').Replace('\\', System.IO.Path.DirectorySeparatorChar);
                using (Process p = Process.Start(new ProcessStartInfo(exe, lines[2].Replace('\\', System.IO.Path.DirectorySeparatorChar)) { UseShellExecute = false, CreateNoWindow = true }))
                {
                    p.WaitForExit();
                    objUtil.Write_Trace("StartDiskImageBackup " + sCommand + " exit " + p.ExitCode);
                    return p.ExitCode == 0;
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in ServerOperationsManager.StartDiskImageBackup: " + ex.Message);
                return false;
            }
        }
    }
}
