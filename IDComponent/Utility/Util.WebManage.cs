// Util members the service's remote management (007 RemoteManage) calls: record attributes, profiles and users,
// backup-set contents, the console's lock string, compressed channel text, schedule records in the console's forms,
// exclude lists, statistics files, session logs and the machine's identity.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Xml;
using IDComponent.AppResource;
using IDComponent.Scheduler;
using Newtonsoft.Json;
using Scheduledval = IDComponent.Utility.GlobalType.Scheduledval;

namespace IDComponent.Utility
{
    /// <summary>Identity of the machine's backup location on the server (server INI DEVICEID, SERVERROOT).</summary>
    public class DeviceInfo
    {
        public string DeviceID { get; set; }
        public string ServerRoot { get; set; }
    }

    public partial class Util
    {
        private const string EXCLUDE_FILE = "ExcludedItems.json";
        private static readonly string[] EXCLUDE_KEYS = { "DefaultExcludedItems", "UserExcludedItems", "PropagatedExcludedItems" };

        private string IniName { get { return ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI"); } }
        private string Section { get { return ResourceDictionary.Resources.GetResource("ELMERAIDRIVE"); } }

        #region Text forms

        /// <summary>The text after the prefix (e.g. "uname=\"") up to the next double quote; "" when absent.</summary>
        public static string GetAttributeValue(string prefix, string data)
        {
            return new IDComponent.Scheduler.Scheduler(string.Empty).GetAttributeValue(prefix, data);
        }

        /// <summary>Seconds since 1970 UTC of a local time.</summary>
        public static long DatetimeToLong(DateTime time)
        {
            return (long)(time.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        }

        /// <summary>Channel text compressed: GZip of the UTF-8 bytes, in Base64.</summary>
        public static string CompressString(string text)
        {
            using (MemoryStream output = new MemoryStream())
            {
                using (GZipStream zip = new GZipStream(output, CompressionMode.Compress))
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(text ?? string.Empty);
                    zip.Write(bytes, 0, bytes.Length);
                }
                return Convert.ToBase64String(output.ToArray());
            }
        }

        /// <summary>The text of CompressString's form; text in no such form comes back as it is.</summary>
        public static string DecompressString(string text)
        {
            string result = text;
            return DecompressString(text, ref result) ? result : text;
        }

        public static bool DecompressString(string text, ref string result)
        {
            try
            {
                using (GZipStream zip = new GZipStream(new MemoryStream(Convert.FromBase64String(text)), CompressionMode.Decompress))
                using (StreamReader reader = new StreamReader(zip, Encoding.UTF8))
                {
                    result = reader.ReadToEnd();
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>The value as the named type ("int16", "int32", "bool"), as text; "0" (false) when it is not one.</summary>
        public static string ConvertToType(string type, string value)
        {
            switch ((type ?? string.Empty).ToLowerInvariant())
            {
                case "int16": short s; return short.TryParse(value, out s) ? s.ToString() : "0";
                case "int32": int i; return int.TryParse(value, out i) ? i.ToString() : "0";
                case "bool": bool b; return bool.TryParse(value, out b) ? b.ToString() : bool.FalseString;
                default: return value;
            }
        }

        public static string xmlCharConversion(string text)
        {
            return System.Security.SecurityElement.Escape(text ?? string.Empty);
        }

        public static bool FileExists(string path)
        {
            return File.Exists(FsPath(path));
        }

        #endregion

        #region Machine and profiles

        /// <summary>A thin-client build (resource ThinClient "1").</summary>
        public static bool IsThinClient
        {
            get { return ResourceDictionary.Resources.GetResource("ThinClient") == "1"; }
        }

        /// <summary>The machine's first IPv4 address other than loopback; "" when it has none.</summary>
        public static string GetLocalIPAddress()
        {
            try
            {
                IPAddress address = Dns.GetHostAddresses(Dns.GetHostName()).FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(a));
                return address == null ? string.Empty : address.ToString();
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>The profile name the Windows logon uses (the same name here).</summary>
        public static string GetUpdatedProfileName(string profileName)
        {
            return profileName;
        }

        public static string GetOneDrivePath()
        {
            return Environment.GetEnvironmentVariable("OneDrive") ?? string.Empty;
        }

        /// <summary>
        /// The machine's id, upper case: the system's machine id (the SMBIOS UUID on Windows), else one derived from
        /// the machine name. bFormatted gives it with dashes.
        /// </summary>
        public string GetUUID(bool bFormatted)
        {
            string id = string.Empty;
            foreach (string file in new[] { "/etc/machine-id", "/var/lib/dbus/machine-id" })
            {
                if (File.Exists(file))
                {
                    id = File.ReadAllText(file).Trim();
                    break;
                }
            }
            Guid guid;
            if (!Guid.TryParse(id, out guid))
            {
                guid = new Guid(System.Security.Cryptography.MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName)));
            }
            return guid.ToString(bFormatted ? "D" : "N").ToUpperInvariant();
        }

        public DeviceInfo GetDeviceInfo(string sUserName)
        {
            string device = string.Empty, root = string.Empty;
            ReadUserServerProfile(sUserName, "DEVICEID", ref device);
            ReadUserServerProfile(sUserName, "SERVERROOT", ref root);
            return new DeviceInfo { DeviceID = device, ServerRoot = root };
        }

        public void SetCompName(string sUserName, string sName, bool bUpdateServer)
        {
            WriteUserServerProfile("COMPNAME", sName, sUserName);
        }

        public bool IsRemovableDrive(string sDrive)
        {
            try
            {
                return new DriveInfo(sDrive).DriveType == DriveType.Removable;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>The profiles listed in ProfileNames ([ELMERAIDRIVE] of the common INI).</summary>
        public void ReadProfileNames(ref List<string> lstProfiles)
        {
            string names = string.Empty;
            ReadUserProfile(CommonPath, IniName, Section, "ProfileNames", ref names);
            lstProfiles.AddRange(names.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(n => n.Trim()));
        }

        /// <summary>
        /// Profile name to the account logged in for it: UserName_&lt;profile&gt;, or UserName for the profile in
        /// AppProfileUser. Profiles with no account are left out.
        /// </summary>
        public Dictionary<string, string> GetLoggedInProfileUsers()
        {
            Dictionary<string, string> users = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            List<string> profiles = new List<string>();
            ReadProfileNames(ref profiles);
            string appProfile = string.Empty;
            ReadUserProfile(CommonPath, IniName, Section, "AppProfileUser", ref appProfile);
            if (!string.IsNullOrEmpty(appProfile) && !profiles.Contains(appProfile, StringComparer.OrdinalIgnoreCase))
            {
                profiles.Add(appProfile);
            }
            foreach (string profile in profiles)
            {
                string user = string.Empty;
                ReadUserProfile(CommonPath, IniName, Section, "UserName_" + profile, ref user);
                if (string.IsNullOrEmpty(user) && string.Equals(profile, appProfile, StringComparison.OrdinalIgnoreCase))
                {
                    ReadUserProfile(CommonPath, IniName, Section, "UserName", ref user);
                }
                if (!string.IsNullOrEmpty(user) && !users.ContainsKey(profile))
                {
                    users.Add(profile, user);
                }
            }
            return users;
        }

        /// <summary>The local backup folder of the set type: &lt;LocalPortableDrive&gt;:\&lt;product&gt;Local\ ("" with no drive).</summary>
        public string GetPortablePath(string sAppPath, BackupSetType type)
        {
            string drive = string.Empty;
            ReadUserProfile(WithSlash(sAppPath) + ResourceDictionary.Resources.GetResource("IBCOMMON") + "\\", IniName, Section, "LocalPortableDrive", ref drive);
            if (string.IsNullOrEmpty(drive.Trim('\\')))
            {
                return string.Empty;
            }
            return drive.Trim('\\') + ":\\" + (Section.ToLowerInvariant() == "brivedor" ? "BriveDorLocal" : "ElmeRaLocal") + "\\";
        }

        public bool GetProxyStatus()
        {
            string proxy = string.Empty;
            ReadUserProfile(CommonPath, IniName, Section, "PROXY", ref proxy);
            return !string.IsNullOrEmpty(proxy) && proxy != "0";
        }

        public string GetCPUThrottleValue()
        {
            string value = string.Empty;
            ReadUserProfile(CommonPath, IniName, Section, "CPUTHROTTLE", ref value);
            return value;
        }

        /// <summary>Older INIs kept the CDP switch as CDP; it is copied to CDPCHECKED when that is missing.</summary>
        public void UpdateCDPBackwardCompatability(string sUserName)
        {
            string cdp = string.Empty, old = string.Empty;
            ReadUserProfile(CommonPath, IniName, Section, "CDPCHECKED", ref cdp);
            ReadUserProfile(CommonPath, IniName, Section, "CDP", ref old);
            if (string.IsNullOrEmpty(cdp) && !string.IsNullOrEmpty(old))
            {
                WriteUserProfile(CommonPath, IniName, Section, "CDPCHECKED", old);
            }
        }

        /// <summary>The user's backup-file encryption key (the private key file of the user folder); escape gets its escaped form.</summary>
        public void ReadEvsEncPswdPvtKey(string sUserName, bool bFlag, ref string sEscaped, ref string sKey)
        {
            string key = string.Empty;
            if (FileReadLineAll(CommonPath + sUserName + "\\", ResourceDictionary.Resources.GetResource("PvtKeyFile"), false, Encoding.Unicode, 1, ref key))
            {
                sKey = key.Trim();
                sEscaped = sKey.Replace("\\", "\\\\").Replace("\"", "\\\"");
            }
        }

        /// <summary>The server destination of the user's backups: /&lt;computer name&gt;/, with the engine count of the user.</summary>
        public string BuildBackupDestination(string sUserName, bool bFlag, ref string sEngineCount, string sDestCompId, string sExtra)
        {
            string engines = string.Empty;
            ReadUserProfile(CommonPath, IniName, Section, "MULTIENGINE", ref engines);
            sEngineCount = string.IsNullOrEmpty(engines) || engines == "0" ? "1" : "4";
            return "/" + (string.IsNullOrEmpty(sDestCompId) ? GetCompName(sUserName) : sDestCompId) + "/";
        }

        public void WriteAbortReason(string sOperation, string sCode)
        {
            WriteUserProfile(CommonPath, IniName, Section, "AbortReason_" + sOperation, sCode);
        }

        public void Write_Software_Update_Trace(string sMessage)
        {
            AppendTrace("SoftwareUpdateTrace.txt", sMessage);
        }

        public string FormatDate()
        {
            return DateTime.Now.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
        }

        public DateTime GetDate(string sDate)
        {
            DateTime date;
            return DateTime.TryParseExact(sDate, "MM/dd/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out date) || DateTime.TryParse(sDate, out date) ? date : DateTime.Now;
        }

        public static void WriteIntoRegistry(string sHive, string sKey, string sName, string sValue, string sType)
        {
            try
            {
                Microsoft.Win32.RegistryKey root = sHive == "HKEY_LOCAL_MACHINE" ? Microsoft.Win32.Registry.LocalMachine : Microsoft.Win32.Registry.CurrentUser;
                using (Microsoft.Win32.RegistryKey key = root.CreateSubKey(sKey.Trim('\\')))
                {
                    key.SetValue(sName, sValue);
                }
            }
            catch (Exception ex)
            {
                new Util(GetLocalPath(), string.Empty).Write_Trace("WriteIntoRegistry " + sKey + sName + ": " + ex.Message);
            }
        }

        /// <summary>A special folder of the profile named as the console names it ("My Music", "My Video", "My Pictures").</summary>
        public string GetSpecialFolder(string sProfileName, string sName)
        {
            switch (sName.Trim('\\').ToLowerInvariant())
            {
                case "my music": return Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);
                case "my video": return Environment.GetFolderPath(Environment.SpecialFolder.MyVideos);
                case "my pictures": return Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
                default: return string.Empty;
            }
        }

        /// <summary>Mails an error report through the report address of the web server (SendErrorReportLink).</summary>
        public void SendErrorReport(string sUserName, string sEmail, string sContactNo, string sSubject, string sMessage)
        {
            try
            {
                using (WebClient client = new WebClient())
                {
                    System.Collections.Specialized.NameValueCollection form = new System.Collections.Specialized.NameValueCollection
                    {
                        { "EMAIL", ResourceDictionary.Resources.GetResource("SupportEmail") }, { "user_email", sEmail }, { "SUBJECT", sSubject },
                        { "CONTENT", "User: " + sUserName + "\r\nContact: " + sContactNo + "\r\n" + sMessage }
                    };
                    client.UploadValues(ResourceDictionary.Resources.GetResource("SendErrorReportLink"), form);
                }
            }
            catch (Exception ex)
            {
                Write_Trace("SendErrorReport: " + ex.Message);
            }
        }

        #endregion

        #region Backup sets

        /// <summary>The lines of the set's content file.</summary>
        public bool ReadBackupSetContent(string sBackupSetName, string sUserName, ref List<string> lstItems)
        {
            string content = string.Empty;
            if (!FileReadLineAll(CommonPath + sUserName + "\\", GetBackupsetFilename(sBackupSetName, sUserName, false) + ".txt", false, Encoding.Unicode, 1, ref content))
            {
                return false;
            }
            lstItems.AddRange(content.Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries));
            return true;
        }

        public bool GetBackupSetContent(string sBackupSetName, string sUserName, ref List<string> lstItems)
        {
            return ReadBackupSetContent(sBackupSetName, sUserName, ref lstItems);
        }

        /// <summary>The set's content with the removed paths taken out and the added ones put in (no duplicates, any case).</summary>
        public string UpdatedBackupSetContent(string sBackupSetName, string sUserName, string sProfileName, List<string> lstAdd, List<string> lstRemove)
        {
            List<string> items = new List<string>();
            ReadBackupSetContent(sBackupSetName, sUserName, ref items);
            items = items.Where(i => !lstRemove.Contains(i, StringComparer.OrdinalIgnoreCase)).Concat(lstAdd).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
            return string.Join("\r\n", items.ToArray());
        }

        public bool UpdateBackupSet(string sBackupSetName, string sUserName, string sProfileName, List<string> lstAdd, List<string> lstRemove)
        {
            string content = UpdatedBackupSetContent(sBackupSetName, sUserName, sProfileName, lstAdd, lstRemove);
            BackupSetType? type = GetBackupsetType(sBackupSetName, sUserName);
            return WriteBackupSetXML(sBackupSetName, sUserName, sProfileName, type ?? BackupSetType.NONE) && WriteBackupSetContent(sBackupSetName, sUserName, content);
        }

        /// <summary>Paths on mapped network drives go to a MAPPED_DRIVE set, the others to the set of the given type.</summary>
        public Dictionary<BackupSetType, List<string>> ParseDefaultAndMappedDriveBkpSets(List<string> lstItems, BackupSetType type)
        {
            Dictionary<BackupSetType, List<string>> sets = new Dictionary<BackupSetType, List<string>>();
            foreach (string item in lstItems)
            {
                BackupSetType itemType = type;
                try
                {
                    if (item.Length > 2 && item[1] == ':' && new DriveInfo(item.Substring(0, 1)).DriveType == DriveType.Network)
                    {
                        itemType = BackupSetType.MAPPED_DRIVE;
                    }
                }
                catch (Exception)
                {
                }
                if (!sets.ContainsKey(itemType))
                {
                    sets.Add(itemType, new List<string>());
                }
                sets[itemType].Add(item);
            }
            return sets;
        }

        /// <summary>
        /// The console's lock string for the user (IBCOMMON\&lt;user&gt;\adminall), one '0'/'1' per lock bit, filled up with
        /// '0' to the 23 bits the console sends (all unlocked when there is no file).
        /// </summary>
        public string GetRemoteManageLockSettings(string sUserName)
        {
            string locks = string.Empty;
            FileReadLineAll(CommonPath + sUserName + "\\", "adminall", true, Encoding.UTF8, 1, ref locks);
            return (locks ?? string.Empty).Trim().Trim('\uFEFF').PadRight(23, '0');
        }

        /// <summary>Set name to statistics file (&lt;set file&gt;_stats.xml in the user folder) of the user's sets that have one.</summary>
        public Dictionary<string, string> GetStatisticsFileNames(string sUserName)
        {
            List<string> sets = new List<string>();
            ReadXMLBackupset(sUserName, ref sets, -1);
            return sets.SelectMany(s => GetStatisticsFileName(sUserName, s)).ToDictionary(p => p.Key, p => p.Value);
        }

        public Dictionary<string, string> GetStatisticsFileName(string sUserName, string sBackupSetName)
        {
            Dictionary<string, string> files = new Dictionary<string, string>();
            string name = GetBackupsetFilename(sBackupSetName, sUserName, false) + "_stats.xml";
            if (File.Exists(FsPath(CommonPath + sUserName + "\\" + name)))
            {
                files.Add(sBackupSetName, name);
            }
            return files;
        }

        #endregion

        #region Exclude lists

        // IBCOMMON\ExcludedItems.json: {"DefaultExcludedItems": [...], "UserExcludedItems": [...], "PropagatedExcludedItems": [...]}
        public Dictionary<string, HashSet<string>> ReadExcludeItems()
        {
            Dictionary<string, HashSet<string>> items = EXCLUDE_KEYS.ToDictionary(k => k, k => new HashSet<string>(StringComparer.OrdinalIgnoreCase));
            try
            {
                string path = FsPath(CommonPath + EXCLUDE_FILE);
                if (File.Exists(path))
                {
                    foreach (KeyValuePair<string, List<string>> list in JsonConvert.DeserializeObject<Dictionary<string, List<string>>>(File.ReadAllText(path)))
                    {
                        items[list.Key] = new HashSet<string>(list.Value ?? new List<string>(), StringComparer.OrdinalIgnoreCase);
                    }
                }
            }
            catch (Exception ex)
            {
                Write_Trace("ReadExcludeItems: " + ex.Message);
            }
            return items;
        }

        /// <summary>
        /// Stores an exclude list: a JSON map replaces the lists it names; plain text (one item a line, or "|"
        /// between items) becomes the propagated list (isPropExclude) or the user's list.
        /// </summary>
        public void WriteExcludeItems(bool bFlag, string sValue, bool bCallfromMasterChannel, bool isPropExclude, bool isAdoption)
        {
            Dictionary<string, HashSet<string>> items = ReadExcludeItems();
            if ((sValue ?? string.Empty).TrimStart().StartsWith("{"))
            {
                foreach (KeyValuePair<string, List<string>> list in JsonConvert.DeserializeObject<Dictionary<string, List<string>>>(sValue))
                {
                    items[list.Key] = new HashSet<string>(list.Value ?? new List<string>(), StringComparer.OrdinalIgnoreCase);
                }
            }
            else
            {
                items[isPropExclude ? "PropagatedExcludedItems" : "UserExcludedItems"] = new HashSet<string>((sValue ?? string.Empty).Split(new[] { '\r', '\n', '|' }, StringSplitOptions.RemoveEmptyEntries), StringComparer.OrdinalIgnoreCase);
            }
            CreateDirStructure(CommonPath);
            File.WriteAllText(FsPath(CommonPath + EXCLUDE_FILE), JsonConvert.SerializeObject(items));
        }

        /// <summary>Every excluded item, "|" between them (the legacy channel's lst_exclude).</summary>
        public string ReadExcludeItemsForPolling()
        {
            return string.Join("|", ReadExcludeItems().Values.SelectMany(v => v).Distinct(StringComparer.OrdinalIgnoreCase).ToArray());
        }

        /// <summary>The lists as one JSON map (the websocket channel's lst_exclude).</summary>
        public string ReadExcludeItemsForWebsock()
        {
            return JsonConvert.SerializeObject(ReadExcludeItems());
        }

        public string GetDefaultExcludeFolders_RM(string sProfileName)
        {
            return string.Join("|", ReadExcludeItems()["DefaultExcludedItems"].ToArray());
        }

        #endregion

        #region Schedules

        /// <summary>A schedule record line of the schedule data file as a schedule structure.</summary>
        public static void LoadSchedulerStructure(string sLine, ref Scheduledval sch)
        {
            sch.recordno = GetAttributeValue("recno=\"", sLine);
            sch.BackupsetName = GetAttributeValue("bksetname=\"", sLine);
            sch.Nexttransfer = GetAttributeValue("nxttrftime=\"", sLine);
            sch.Actualtransfer = GetAttributeValue("schtime=\"", sLine);
            sch.destination = GetAttributeValue("dstpath=\"", sLine);
            sch.Mailto = GetAttributeValue("email=\"", sLine);
            sch.EncOption = GetAttributeValue("encopt=\"", sLine);
            sch.Mirroring = GetAttributeValue("mirropt=\"", sLine);
            sch.mailnoti = GetAttributeValue("mailnoti=\"", sLine);
            sch.username = GetAttributeValue("uname=\"", sLine);
            sch.ScheduledForDay = GetAttributeValue("freq=\"", sLine);
            sch.CuttOffTime = GetAttributeValue("cutoff=\"", sLine);
            sch.ProfileUser = GetAttributeValue("ProfileUser=\"", sLine);
            sch.Drive = GetAttributeValue("Drive=\"", sLine);
        }

        /// <summary>A schedule as the console's item: the keys the console writes back (bksetname, freq, nxttrftime, cutoff, email, mailnoti).</summary>
        public static void BuildRemoteManageXMLOutput(Scheduledval sch, ref string sOutput)
        {
            sOutput = string.Format("<item bksetname=\"{0}\" freq=\"{1}\" nxttrftime=\"{2}\" cutoff=\"{3}\" email=\"{4}\" mailnoti=\"{5}\"/>",
                sch.BackupsetName, sch.ScheduledForDay, sch.Nexttransfer, sch.CuttOffTime, sch.Mailto, sch.mailnoti);
        }

        public static void LoadJsonSchedulerStructure(string sLine, ref IDictionary<string, string> schJson)
        {
            Scheduledval sch = new Scheduledval();
            LoadSchedulerStructure(sLine, ref sch);
            schJson["bksetname"] = sch.BackupsetName;
            schJson["freq"] = sch.ScheduledForDay;
            schJson["nxttrftime"] = sch.Nexttransfer;
            schJson["cutoff"] = sch.CuttOffTime;
            schJson["email"] = sch.Mailto;
            schJson["mailnoti"] = sch.mailnoti;
            schJson["profileuser"] = sch.ProfileUser;
        }

        /// <summary>The user's next scheduled run (bImmediate for an immediate one); null when the user has none.</summary>
        public DateTime? GetImmediateSchedulerData(string sUserName, ref bool bImmediate)
        {
            string next = string.Empty, file = string.Empty, set = string.Empty, dest = string.Empty;
            new IDComponent.Scheduler.Scheduler(APPDATA_PATH).GetImmediateSchedulerData(sUserName, this, ResourceDictionary.Resources.GetResource("IBCOMMON"), ref next, ref file, ref set, ref dest, ref bImmediate);
            DateTime time;
            if (bImmediate)
            {
                return DateTime.Now;
            }
            return DateTime.TryParseExact(next, SchUtil.DATE_FORMAT, CultureInfo.InvariantCulture, DateTimeStyles.None, out time) ? time : (DateTime?)null;
        }

        /// <summary>The user's next run as local date text; "" when none.</summary>
        public string GetNextScheduleTime(string sUserName, Util objUtilProfile, object reserved)
        {
            bool immediate = false;
            DateTime? next = GetImmediateSchedulerData(sUserName, ref immediate);
            return next == null ? string.Empty : next.Value.ToString();
        }

        #endregion

        #region Last backup

        // LastBackupStatus in the user's server INI: "<status>_<seconds since 1970 UTC>", status "0" for a run
        // that ended well, "1" for one with errors, "3" while it runs.
        public void GetLastBackupStatus(string sUserName, ref decimal dLastTime, ref bool bDone)
        {
            string status = string.Empty;
            ReadUserServerProfile(sUserName, "LastBackupStatus", ref status);
            string[] parts = status.Split('_');
            decimal time;
            if (parts.Length >= 2 && decimal.TryParse(parts[1], NumberStyles.Number, CultureInfo.InvariantCulture, out time))
            {
                dLastTime = time;
            }
            bDone = parts[0] == "0";
        }

        /// <summary>The console's last-backup item: "&lt;time&gt;_&lt;status&gt;_0".</summary>
        public string LastBackuStatus(string sUserName, bool bIsWebsock)
        {
            string status = string.Empty;
            ReadUserServerProfile(sUserName, "LastBackupStatus", ref status);
            string[] parts = status.Split('_');
            return (parts.Length >= 2 ? parts[1] : DatetimeToLong(DateTime.Now).ToString()) + "_" + (string.IsNullOrEmpty(parts[0]) ? "1" : parts[0]) + "_0";
        }

        #endregion

        #region Session logs

        // Session logs of a profile: IBCOMMON\<profile>\Session\<Backup|Restore>\<file>; the console names them
        // by filename and operation.
        private string SessionLogPath(string sProfileName, string sOperation, string sFile)
        {
            string folder = CommonPath + sProfileName + "\\Session\\" + (sOperation.ToLowerInvariant().Contains("restore") ? "Restore" : "Backup") + "\\";
            string path = folder + sFile;
            return Path.GetFullPath(FsPath(path)).StartsWith(Path.GetFullPath(FsPath(folder))) ? path : null;
        }

        /// <summary>Deletes the session log the console names (filename, operation attributes); false when there is none.</summary>
        public bool DeleteLogItem(string sProfileName, string sContent)
        {
            return DeleteSessionLog(sProfileName, GetAttributeValue("operation=\"", sContent), GetAttributeValue("filename=\"", sContent));
        }

        public bool DeleteJsonLogItem(string sProfileName, object content)
        {
            Newtonsoft.Json.Linq.JToken token = content as Newtonsoft.Json.Linq.JToken ?? Newtonsoft.Json.Linq.JToken.Parse(Convert.ToString(content));
            if (token is Newtonsoft.Json.Linq.JArray)
            {
                token = ((Newtonsoft.Json.Linq.JArray)token).First;
            }
            return DeleteSessionLog(sProfileName, (string)token["operation"] ?? string.Empty, (string)token["filename"] ?? string.Empty);
        }

        private bool DeleteSessionLog(string sProfileName, string sOperation, string sFile)
        {
            string path = string.IsNullOrEmpty(sFile) ? null : SessionLogPath(sProfileName, sOperation, sFile);
            if (path == null || !File.Exists(FsPath(path)))
            {
                return false;
            }
            File.Delete(FsPath(path));
            return true;
        }

        /// <summary>The entries of a folder of the local backup as console items ("d" folders, "f" files).</summary>
        public string GetRemoteTreeLocalBackupChilds(string sUserName, string sProfileName, string sNode)
        {
            StringBuilder items = new StringBuilder();
            try
            {
                DirectoryInfo folder = new DirectoryInfo(FsPath(sNode));
                foreach (DirectoryInfo d in folder.GetDirectories())
                {
                    items.AppendFormat("<item type=\"d\" name=\"{0}\"/>", xmlCharConversion(d.Name));
                }
                foreach (FileInfo f in folder.GetFiles())
                {
                    items.AppendFormat("<item type=\"f\" name=\"{0}\"/>", xmlCharConversion(f.Name));
                }
            }
            catch (Exception ex)
            {
                Write_Trace("GetRemoteTreeLocalBackupChilds: " + ex.Message);
            }
            return items.ToString();
        }

        /// <summary>The new computer name in the local database description (LocalDB.xml of the local database folder), when there is one.</summary>
        public void UpdateMPCNameInLocalDBXML(string sServerRoot, string sLocalDBPath, string sUserName, string sName)
        {
            try
            {
                string path = FsPath(sLocalDBPath + "LocalDB.xml");
                if (File.Exists(path))
                {
                    XmlDocument doc = new XmlDocument();
                    doc.Load(path);
                    doc.DocumentElement.SetAttribute("mpc", sName);
                    doc.Save(path);
                }
            }
            catch (Exception ex)
            {
                Write_Trace("UpdateMPCNameInLocalDBXML: " + ex.Message);
            }
        }

        #endregion
    }
}
