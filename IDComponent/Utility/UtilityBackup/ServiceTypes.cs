// Small types the service's files use: log levels of session logs, saved share logins and the dedup-account check.
using System;
using IDComponent.AppResource;

namespace IDComponent.Utility
{
    /// <summary>Level numbers of session-log lines.</summary>
    public enum LogFileStatus { INFORMATION = 0, ERROR = 1, WARNING = 2 }

    public enum LogLevel { INF = 0, INFO = 0, ERR = 1, WARN = 2 }

    public enum ID_TRC_LEVEL { ConnectionStream = 0, ErrorStream = 1 }

    /// <summary>Saved login of a mapped drive or UNC share.</summary>
    public class MapDriveUNCInfo
    {
        public string DriveLetter = string.Empty;
        public string UNCPath = string.Empty;
        public string UserName = string.Empty;
        public string Password = string.Empty;
        public bool IsOpen;
    }

    public class MapDetails
    {
        public string DriveLetter { get; set; }
        public string RemotePath { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
    }

    /// <summary>Whether an account backs up to the dedup server (IsDedupServer=1 in its server INI).</summary>
    public class UtilDedup
    {
        static readonly UtilDedup instance = new UtilDedup();
        public static UtilDedup Instance { get { return instance; } }

        public bool IsDedupServer { get; set; }

        public bool IsCloudDrive { get; set; }

        /// <summary>Re-reads the dedup and cloud-drive flags from the profiles of the users under IBCOMMON.</summary>
        public void UpdateUsersInfo()
        {
            string common = Util.GetLocalPath() + ResourceDictionary.Resources.GetResource("IBCOMMON");
            bool dedup = false, cloud = false;
            if (System.IO.Directory.Exists(common))
            {
                Util objUtil = new Util(Util.GetLocalPath(), string.Empty);
                foreach (string userDir in System.IO.Directory.GetDirectories(common))
                {
                    string value = string.Empty;
                    objUtil.ReadUserProfile(userDir + "\\", ResourceDictionary.Resources.GetResource("IBWINSERVERINI"), ResourceDictionary.Resources.GetResource("IBACKUPIDRIVE"), "IsDedupServer", ref value);
                    dedup |= value == "1";
                    value = string.Empty;
                    objUtil.ReadUserProfile(userDir + "\\", ResourceDictionary.Resources.GetResource("IBWINSERVERINI"), ResourceDictionary.Resources.GetResource("IBACKUPIDRIVE"), "ISCLOUDDRIVE", ref value);
                    cloud |= value == "1";
                }
            }
            IsDedupServer = dedup;
            IsCloudDrive = cloud;
        }

        public bool IsDedupServerUser(string sUserName)
        {
            string value = string.Empty;
            new Util(Util.GetLocalPath(), string.Empty).ReadUserProfile(Util.GetLocalPath() + ResourceDictionary.Resources.GetResource("IBCOMMON") + "\\" + sUserName + "\\",
                ResourceDictionary.Resources.GetResource("IBWINSERVERINI"), ResourceDictionary.Resources.GetResource("IBACKUPIDRIVE"), "IsDedupServer", ref value);
            return value == "1";
        }
    }
}
