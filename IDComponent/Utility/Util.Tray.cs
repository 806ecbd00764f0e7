// Util members that the tray (009 BackupTray) uses: profile and process checks, account state, system facts, the
// pause-status event data and the scheduler status codes.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using IDComponent.AppResource;

namespace IDComponent.Utility
{
    public partial class Util
    {
        private static string m_CurrentProfileUser = Environment.UserName;

        /// <summary>
        /// WM_COPYDATA dwData code of the scheduler's own messages.
        /// </summary>
        public enum SchedulerStatus
        {
            CHECK_FOR_UPDATE_SCHEDULER = 100
        }

        /// <summary>
        /// Pause ("1") or resume ("0") chosen in a progress window.
        /// </summary>
        public class StatusEventArgs : EventArgs
        {
            public string Status { get; set; }
        }

        /// <summary>
        /// The help pages' base address (HelpURL resource).
        /// </summary>
        public static string HelpURL
        {
            get { return ResourceDictionary.Resources.GetResource("HelpURL"); }
        }

        public static bool Is64BitOperatingSystem
        {
            get { return Environment.Is64BitOperatingSystem; }
        }

        public static int getOSArchitecture()
        {
            return Environment.Is64BitOperatingSystem ? 64 : 32;
        }

        public static string GetOSName()
        {
            return Environment.OSVersion.VersionString;
        }

        /// <summary>
        /// The build date of the running program.
        /// </summary>
        public static string GetReleaseDate()
        {
            Assembly program = Assembly.GetEntryAssembly() ?? typeof(Util).Assembly;
            return File.GetLastWriteTime(program.Location).ToString("MM/dd/yyyy");
        }

        /// <summary>
        /// File name of the user's sync configuration in IBCOMMON\&lt;user&gt;\ (the name 011 Sync's PathEngine uses).
        /// </summary>
        public static string SyncConfigFile(string sAppPath)
        {
            return "Sync_" + Environment.UserName + ".config";
        }

        public static void SetCurrentProfileUser(string sUserName)
        {
            m_CurrentProfileUser = sUserName;
        }

        /// <summary>
        /// The user names that run a process of the exe.
        /// </summary>
        public static List<string> GetProcessOwners(string sExeName)
        {
            List<string> owners = new List<string>();
            string name = Path.GetFileNameWithoutExtension(FsPath(sExeName)).ToLower();
            try
            {
                if (Directory.Exists("/proc"))
                {
                    Dictionary<string, string> users = File.ReadAllLines("/etc/passwd").Select(l => l.Split(':')).Where(f => f.Length > 2)
                        .GroupBy(f => f[2]).ToDictionary(g => g.Key, g => g.First()[0]);
                    foreach (string dir in Directory.GetDirectories("/proc"))
                    {
                        int pid;
                        if (!int.TryParse(Path.GetFileName(dir), out pid) || pid == Process.GetCurrentProcess().Id)
                            continue;
                        try
                        {
                            string[] args = File.ReadAllText(dir + "/cmdline").Split('\0');
                            if (!args.Any(a => a.Length > 0 && Path.GetFileNameWithoutExtension(a.Replace('\\', '/')).ToLower() == name))
                                continue;
                            string uidLine = File.ReadAllLines(dir + "/status").First(l => l.StartsWith("Uid:"));
                            string uid = uidLine.Split(new char[] { '\t', ' ' }, StringSplitOptions.RemoveEmptyEntries)[1];
                            owners.Add(users.ContainsKey(uid) ? users[uid] : uid);
                        }
                        catch { }
                    }
                }
                else if (Process.GetProcessesByName(name).Length > 0)
                {
                    owners.Add(Environment.UserName);
                }
            }
            catch { }
            return owners.Distinct().ToList();
        }

        /// <summary>
        /// The owner of a process of the exe other than the current user, else the current user when one runs, else "".
        /// </summary>
        public static string GetProcessOwner(string sExeName)
        {
            List<string> owners = GetProcessOwners(sExeName);
            string other = owners.FirstOrDefault(o => !o.Equals(Environment.UserName, StringComparison.OrdinalIgnoreCase));
            return other ?? owners.FirstOrDefault() ?? string.Empty;
        }

        /// <summary>
        /// Whether the user runs a process of the exe.
        /// </summary>
        public static bool IsExeRunning(string sExeName, string sUserName)
        {
            return GetProcessOwners(sExeName).Any(o => o.Equals(sUserName, StringComparison.OrdinalIgnoreCase));
        }

        public static bool IsProcessRunningFromCurrentProfile(string sExeName)
        {
            return IsExeRunning(sExeName, m_CurrentProfileUser);
        }

        /// <summary>
        /// False, with the other profile's name, when a tray of another user already runs and this installation keeps a
        /// single profile (no SingleProfile list naming this user).
        /// </summary>
        public static bool CheckProfileAndStartTrayExe(ref string sProfileName)
        {
            string other = GetProcessOwners(ResourceDictionary.Resources.GetResource("StrTrayExeName"))
                .FirstOrDefault(o => !o.Equals(Environment.UserName, StringComparison.OrdinalIgnoreCase));
            if (other == null)
                return true;
            string localPath = GetLocalPath();
            string profiles = string.Empty;
            new Util(localPath, "").ReadUserProfile(localPath + ResourceDictionary.Resources.GetResource("IBCOMMON") + "\\",
                ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI"), ResourceDictionary.Resources.GetResource("ELMERAIDRIVE"), "SingleProfile", ref profiles);
            if (profiles.Split(new string[] { "<<" }, StringSplitOptions.RemoveEmptyEntries).Any(p => p.Equals(StripSpecialChars(Environment.UserName), StringComparison.OrdinalIgnoreCase)))
                return true;
            sProfileName = other;
            return false;
        }

        /// <summary>
        /// The account state the server wrote (ACCSTATUS: "C" cancelled, "E" expired); true when the state was read.
        /// An empty user name means the logged-in user.
        /// </summary>
        public bool CheckForCancelAccount(string sUserName, string sPassword, ref string sStatus)
        {
            sStatus = string.Empty;
            if (string.IsNullOrEmpty(sUserName))
                ReadUserProfile(CommonPath, ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI"), ResourceDictionary.Resources.GetResource("ELMERAIDRIVE"), "UserName", ref sUserName);
            if (string.IsNullOrEmpty(sUserName))
                return false;
            string status = string.Empty;
            bool read = ReadUserServerProfile(sUserName.Trim(), "ACCSTATUS", ref status);
            sStatus = status.Trim();
            return read;
        }

        /// <summary>
        /// Whether the program may write its data folder.
        /// </summary>
        public bool CheckUserWritePermission(string sProgram)
        {
            string folder = CommonPath;
            if (!Directory.Exists(FsPath(folder)))
                return true;
            return ChkforWriteAccess_Folder(folder);
        }

        /// <summary>
        /// The wireless interfaces of the machine.
        /// </summary>
        public List<string> GetWifiDetails()
        {
            List<string> wifi = new List<string>();
            try
            {
                foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
                {
                    if (nic.NetworkInterfaceType == NetworkInterfaceType.Wireless80211)
                        wifi.Add(nic.Name);
                }
            }
            catch { }
            return wifi;
        }

        /// <summary>
        /// The backup set of the schedule running now: the record named by &lt;cur_rec&gt; of the schedule data file.
        /// </summary>
        public string GetCurrentScheduledBackupSetName()
        {
            string schFile = ResourceDictionary.Resources.GetResource("schDataFile");
            string current = CustomXMLReadTagValue(CommonPath, schFile, "cur_rec");
            string data = string.Empty;
            if (current == string.Empty || !Read_File(CommonPath, schFile, ref data) || data == null)
                return string.Empty;
            foreach (string line in data.Split('\r', '\n'))
            {
                if (line.Contains("recno=\"" + current + "\""))
                {
                    int start = line.IndexOf("bksetname=\"");
                    if (start < 0) continue;
                    start += "bksetname=\"".Length;
                    int end = line.IndexOf('"', start);
                    return end < 0 ? string.Empty : line.Substring(start, end - start);
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Names of the subkeys of HKEY_CURRENT_USER\key or HKEY_LOCAL_MACHINE\key.
        /// </summary>
        public static bool ReadSubKeysFromRegistry(string sHive, string sKey, ref List<string> lstKeys)
        {
            try
            {
                RegistryKey hive = sHive == "HKEY_LOCAL_MACHINE" ? Registry.LocalMachine : Registry.CurrentUser;
                using (RegistryKey key = hive.OpenSubKey(sKey))
                {
                    if (key == null)
                        return false;
                    lstKeys.AddRange(key.GetSubKeyNames());
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// A message link asks to run what it names.
        /// </summary>
        public static void DisplayRunDialog(LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                if (e != null && e.Link != null && e.Link.LinkData != null)
                    Process.Start(e.Link.LinkData.ToString());
            }
            catch { }
        }

        /// <summary>
        /// One record line of the schedule data file (&lt;sch recno=".." bksetname=".." .. /&gt;) into the structure; a line
        /// without a backup set gives an empty user name.
        /// </summary>
        public bool LoadToSchedulerStruct(string sRecord, out GlobalType.Scheduledval schdat)
        {
            schdat = new GlobalType.Scheduledval();
            try
            {
                IDComponent.Scheduler.Scheduler sch = new IDComponent.Scheduler.Scheduler("");
                if (sRecord.IndexOf("bksetname") > 0)
                {
                    schdat.recordno = sch.GetAttributeValue("recno=\"", sRecord);
                    schdat.BackupsetName = sch.GetAttributeValue("bksetname=\"", sRecord);
                    schdat.Nexttransfer = sch.GetAttributeValue("nxttrftime=\"", sRecord);
                    schdat.Actualtransfer = sch.GetAttributeValue("schtime=\"", sRecord);
                    schdat.destination = sch.GetAttributeValue("dstpath=\"", sRecord);
                    schdat.username = sch.GetAttributeValue("uname=\"", sRecord);
                    schdat.ScheduledForDay = sch.GetAttributeValue("freq=\"", sRecord);
                    schdat.CuttOffTime = sch.GetAttributeValue("cutoff=\"", sRecord);
                    schdat.ProfileUser = sch.GetAttributeValue("ProfileUser=\"", sRecord);
                }
                else
                {
                    schdat.username = "";
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
