/*
 * Moves remote-management settings between the control keys a remote console uses and the INI
 * entries, files and services where the client stores them. The constructor reads file and section
 * names from the app resources and fills two lookups: SettingsMap, which maps a control key to a
 * stored setting name, and INIType, which maps that name to a storage target. WriteJsontoINI takes
 * a dictionary and WritetoINI takes attribute text; both apply incoming values and skip locked
 * keys unless the call comes from the master channel. ReadAllINIvalue returns every mapped setting
 * as one attribute string, and ConvertAllINIvalueToJson returns them as a JObject. Each public
 * call builds its own Util for the profile it is given.
 */
using IDComponent.TCP;
using IDComponent.Utility;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

namespace BrimeRel.RemoteManage
{
    /// <summary>
    /// Apart from the two lookups, the only state is the names resolved in the constructor, so one
    /// instance can serve any user and profile passed in per call.
    /// </summary>
    internal class SettingsReadWrite
    {
        /// <summary>
        /// Maps a control key from the remote console, for example "chk_cdp", to the setting name
        /// stored on disk, "CDPCHECKED". All four read and write methods go through this map, so a
        /// key that is not here is ignored on write and left out on read.
        /// </summary>
        private Dictionary<string, string> SettingsMap;

        /// <summary>
        /// Every storage path is built as APPPATH + IBCOMMON + "\\", with the user name and "\\"
        /// appended for per-user files. The two values are joined directly, with no separator added
        /// between them.
        /// </summary>
        private string APPPATH = string.Empty;
        private string EXEPATH = string.Empty;
        /// <summary>
        /// File name of the per-user INI that holds Server-type settings, under APPPATH + IBCOMMON
        /// + "\\" + username + "\\".
        /// </summary>
        private string IBWINSERVERINI = string.Empty;
        /// <summary>
        /// File name of the shared INI that holds Common and AUTOPAUSE settings and
        /// MAX_LOCAL_BACKUP_SESSIONS, directly under APPPATH + IBCOMMON + "\\".
        /// </summary>
        private string IBWINIDRIVEINI = string.Empty;
        /// <summary>
        /// Passed as the section argument for Common and Server entries, in the same position where
        /// AUTOPAUSE entries pass "AUTOPAUSE".
        /// </summary>
        private string IBACKUPIDRIVE = string.Empty;
        private string IBCOMMON = string.Empty;
        private string OPENFILEPATH = string.Empty;
        /// <summary>
        /// Compared with "1" to decide the bucket update after an MPC rename for dedup users, and
        /// with "4" to decide how the MPC name is read back.
        /// </summary>
        private string APPID = string.Empty;
        /// <summary>
        /// File name in the user folder whose contents are reported as the MPC name when APPID is
        /// "4" and MIRROR is "0".
        /// </summary>
        private string BACKUP_LOCATION = string.Empty;

        /// <summary>
        /// Maps a stored setting name to its storage target. Every value in SettingsMap needs an
        /// entry here, because the read and write methods index it directly. A missing name throws
        /// KeyNotFoundException, and the method's catch then ends its whole loop.
        /// </summary>
        private Dictionary<string, INIWriteType> INIType;

        /// <summary>
        /// The two dictionaries must exist before LoadSettingsMap runs, because it only adds to
        /// them.
        /// </summary>
        public SettingsReadWrite(string apppath, string exepath)
        {
            APPPATH = apppath;
            EXEPATH = exepath;
            IBWINSERVERINI = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBWINSERVERINI");
            IBWINIDRIVEINI = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");
            IBACKUPIDRIVE = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBACKUPIDRIVE");
            IBCOMMON = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBCOMMON");
            OPENFILEPATH = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("openfilepath");
            SettingsMap = new Dictionary<string, string>();
            INIType = new Dictionary<string, INIWriteType>();

            APPID = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("Id");
            BACKUP_LOCATION = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("BackupLocation");
            LoadSettingsMap();

        }

        /// <summary>
        /// Each key must be unique, because Dictionary.Add throws on a duplicate. The empty catch
        /// would then leave every later entry out without any trace, and those settings would be
        /// ignored by every read and write.
        /// </summary>
        private void LoadSettingsMap()
        {
            try
            {
                //web, ib
                SettingsMap.Add("chk_cdp", "CDPCHECKED");
                SettingsMap.Add("cmb_cdp", "CDPFREQ");

                //server
                SettingsMap.Add("cmb_7dayalert", "NoofDays");
                SettingsMap.Add("chk_7dayalert", "SchAlert");

                //common
                SettingsMap.Add("chk_pwroff", "SHUTDOWN");
                SettingsMap.Add("chk_wake", "SLEEPMODE");
                SettingsMap.Add("chk_asksave", "RESTORELOC");
                SettingsMap.Add("chk_blockprf", "SingleProfile");
                SettingsMap.Add("chk_update", "AutoUpdateStatus");

                //autopause
                SettingsMap.Add("chk_autopause", "AUTOPAUSECHECK");
                // slide_throttle maps to BANDWIDTHTHROT, but each read and write method renames
                // that to BANDWIDTH before touching the INI.
                SettingsMap.Add("slide_pcuse", "BANDWIDTHPAUSE");
                SettingsMap.Add("slide_pcnotuse", "PCNOTINUSE");
                SettingsMap.Add("slide_throttle", "BANDWIDTHTHROT");

                //file
                SettingsMap.Add("lst_exclude", "Exclude");
                SettingsMap.Add("lst_partexclude", "PropExclude");
                SettingsMap.Add("txt_mpc", "MPCName");

                SettingsMap.Add("fail_val", "FailPercentValue");
                SettingsMap.Add("ignore_accesserr", "IGNOREPROTECTIONERRORS");

                // "chk_cdpDelay" starts with "chk_cdp". This matters for WritetoINI, which detects
                // keys by substring.
                SettingsMap.Add("chk_cdpDelay", "AUTO_BKP_ENABLED");
                SettingsMap.Add("cmb_cdpDelay", "AUTO_BKP_INTERVAL");
                SettingsMap.Add("verify_bkset", "VerifySelectionDuration");
                SettingsMap.Add("notify_missing", "FailPercentForMissing");
                SettingsMap.Add("missing_val", "FailPercentValueForMissing");

                SettingsMap.Add("chk_multiupld", "MULTIENGINE");
                SettingsMap.Add("check_opnbkp", "USEVSS");


                SettingsMap.Add("chk_noti", "MSPALERTBLOCK");
                SettingsMap.Add("chk_optcpu", "DEDUPCHECKED");
                SettingsMap.Add("slide_cputhrottle", "CPUTHROTTLE");

                SettingsMap.Add("retain_val", "MAX_LOCAL_BACKUP_SESSIONS");

                // Common selects the shared INI under the IBACKUPIDRIVE section. Server selects
                // the per-user server INI under the same section. AUTOPAUSE selects the shared INI
                // under a section named "AUTOPAUSE". File entries are each handled by their own
                // branch.
                INIType.Add("CDPCHECKED", INIWriteType.Common);
                INIType.Add("CDPFREQ", INIWriteType.Common);
                INIType.Add("SchAlert", INIWriteType.Server);
                INIType.Add("ConsiderBatteryLevel", INIWriteType.Common);
                INIType.Add("Power", INIWriteType.Common);
                INIType.Add("SHUTDOWN", INIWriteType.Common);
                INIType.Add("SLEEPMODE", INIWriteType.Common);
                INIType.Add("RESTORELOC", INIWriteType.Common);
                INIType.Add("SingleProfile", INIWriteType.Common);
                INIType.Add("NoofDays", INIWriteType.Server);
                INIType.Add("AutoUpdateStatus", INIWriteType.Common);
                INIType.Add("AUTOPAUSECHECK", INIWriteType.Common);
                INIType.Add("PCNOTINUSE", INIWriteType.AUTOPAUSE);
                INIType.Add("BANDWIDTHPAUSE", INIWriteType.AUTOPAUSE);
                INIType.Add("BANDWIDTHTHROT", INIWriteType.Common);
                INIType.Add("Exclude", INIWriteType.File);
                INIType.Add("PropExclude", INIWriteType.File);
                // Typed File, yet its value goes to the shared INI through explicit branches in
                // WriteJsontoINI and ConvertAllINIvalueToJson. The other two methods have no such
                // branch.
                INIType.Add("MAX_LOCAL_BACKUP_SESSIONS", INIWriteType.File);
                INIType.Add("MPCName", INIWriteType.File);
                INIType.Add("FailPercentValue", INIWriteType.Server);
                INIType.Add("IGNOREPROTECTIONERRORS", INIWriteType.Common);
                INIType.Add("AUTO_BKP_ENABLED", INIWriteType.Server);
                INIType.Add("AUTO_BKP_INTERVAL", INIWriteType.Server);
                INIType.Add("VerifySelectionDuration", INIWriteType.Server);
                INIType.Add("FailPercentForMissing", INIWriteType.Server);
                INIType.Add("FailPercentValueForMissing", INIWriteType.Server);
                INIType.Add("MULTIENGINE", INIWriteType.Common);
                INIType.Add("USEVSS", INIWriteType.Common);
                INIType.Add("MSPALERTBLOCK", INIWriteType.Server);
                INIType.Add("DEDUPCHECKED", INIWriteType.Server);
                INIType.Add("CPUTHROTTLE", INIWriteType.Common);


            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Applies settings keyed by control key, for example {"chk_cdp":"1"}. A null or empty
        /// dictionary returns at once. Each mapped entry is written on its own and followed by a 50
        /// ms pause. isAdoption blocks the PropExclude write, and isPropExclude is only passed
        /// through to WriteExcludeItems. An exception stops the loop; entries already written stay
        /// written.
        /// </summary>
        internal void WriteJsontoINI(Dictionary<string, string> settings, string username, string profileName, bool bCallfromMasterChannel, bool isPropExclude, bool isAdoption)
        {
            Util objUtil = new Util(APPPATH, EXEPATH, profileName);
            try
            {
                if (settings == null || settings.Count <= 0)
                {
                    return;
                }

                // The lock string is fetched once per call. Later lock checks replace it with
                // whatever CheckLockBitIndex returns, so each key sees the string left by the
                // previous check.
                string lockString = objUtil.GetRemoteManageLockSettings(username);

                // Loops over a list copy of the pairs. The value is then read again through
                // settings[key], which returns the same string.
                foreach (KeyValuePair<string, string> item in settings.ToList())
                {
                    // An empty value leaves the stored setting unchanged. lst_partexclude is
                    // exempt, so an empty partial-exclude list still reaches the File branch and
                    // is passed to WriteExcludeItems.
                    if (string.IsNullOrEmpty(item.Value) && item.Key.ToLowerInvariant() != "lst_partexclude")
                    {
                        continue;
                    }
                    if (SettingsMap.ContainsKey(item.Key))
                    {
                        string key = item.Key;
                        string name = SettingsMap[key];
                        string value = settings[key].ToString();

                        // Only calls that do not come from the master channel, and only keys
                        // listed in LockBitInfo, are checked. A '1' at that key's bit position
                        // skips the item, and the 50 ms pause is skipped with it.
                        if (!bCallfromMasterChannel)
                        {
                            if (RemoteManagement.RemoteManageUtil.RemoteUtil.LockBitInfo.ContainsKey(key))
                            {
                                lockString = RemoteManagement.RemoteManageUtil.RemoteUtil.CheckLockBitIndex(lockString, key);
                                if (lockString[RemoteManagement.RemoteManageUtil.RemoteUtil.LockBitInfo[key]] == '1')
                                {
                                    continue;
                                }
                            }
                        }

                        // SingleProfile is matched by name before the INIType branches, so it
                        // never reaches the generic Common write. "0" clears the entry and "1"
                        // becomes the profile name: "1" sent for profile "Work" writes "Work". Any
                        // other value is written as received.
                        if (name.ToLowerInvariant() == "singleprofile")
                        {
                            if (value == "0")
                            {
                                value = string.Empty;
                            }
                            else if (value == "1")
                            {
                                value = profileName;
                            }
                            string userFullPath = APPPATH + IBCOMMON + "\\";
                            objUtil.WriteUserProfile(userFullPath, IBWINIDRIVEINI, IBACKUPIDRIVE, "SingleProfile", value);
                        }
                        else if (key.ToLowerInvariant() == "writeintofile")
                        {
                            if (name == "txt_openfile")
                            {
                                string userFullPath = APPPATH + IBCOMMON + "\\" + username + "\\";
                                objUtil.WriteFile(userFullPath, OPENFILEPATH, value, Encoding.Unicode);
                            }
                        }
                        else if (INIType[name] == INIWriteType.File)
                        {
                            if (name.ToLowerInvariant() == "exclude" || (name.ToLowerInvariant() == "propexclude" && !isAdoption))
                            {
                                objUtil.WriteExcludeItems(false, value.Trim(), bCallfromMasterChannel, isPropExclude, isAdoption);
                            }
                            else if (name == "MAX_LOCAL_BACKUP_SESSIONS")
                            {
                                string userFullPath = APPPATH + IBCOMMON + "\\";
                                objUtil.WriteUserProfile(userFullPath, IBWINIDRIVEINI, IBACKUPIDRIVE, name, value.Trim());
                            }
                            else if (name.ToLowerInvariant() == "mpcname" && !string.IsNullOrEmpty(value.Trim()))
                            {
                                string userFullPath = APPPATH + IBCOMMON + "\\" + username + "\\";
                                objUtil.WriteFile(userFullPath, "IBMPC.txt", value.Trim().ToUpper(), Encoding.Unicode);

                                objUtil.SetCompName(username, value.Trim().ToUpper(), true);
                                ServerOperationsManager.Instance.UpdateMPCName(profileName, value.Trim().ToUpper());
                                string dbpath = objUtil.GetPortablePath(objUtil.APPDATA_PATH, BackupSetType.FileAndFolder);
                                string localdbpath = dbpath + username + "\\";
                                objUtil.UpdateMPCNameInLocalDBXML(objUtil.GetDeviceInfo(username).ServerRoot, localdbpath, username, value.Trim().ToUpper());

                                // The bucket rename runs only when APPID is "1" and the user is a
                                // dedup server user. Its result is only traced, so a false result
                                // does not stop the loop.
                                if (APPID == "1" && IDComponent.Utility.UtilDedup.Instance.IsDedupServerUser(username))
                                {
                                    IDComponent.BackupRestore.BucketCreationError bucketCreationError = IDComponent.BackupRestore.BucketCreationError.None;
                                    IDComponent.BackupRestore.BucketManagement s3ops = new IDComponent.BackupRestore.BucketManagement(profileName);
                                    bool blnResult = s3ops.UpdateMPCName(username, value.Trim().ToUpper(), ref bucketCreationError);
                                    RemoteManagement.RemoteManageUtil.RemoteLog.Write_Trace("RM NickUpdate-Status : " + blnResult.ToString());
                                }
                            }
                        }
                        else if (INIType[name] == INIWriteType.Common)
                        {
                            // The throttle value is stored under the key BANDWIDTH. Both read
                            // methods apply the same rename, so reads and writes use the same INI
                            // key.
                            if (name == "BANDWIDTHTHROT")
                            {
                                name = "BANDWIDTH";
                            }

                            // A failed write is traced and the loop moves on to the next setting.
                            if (!objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, name, value))
                            {
                                RemoteManagement.RemoteManageUtil.RemoteLog.Write_Trace("Failed to write to INI for " + name + "::" + value);
                            }
                        }
                        else if (INIType[name] == INIWriteType.Server)
                        {
                            // The stored value is the inverse of the one received: an empty value
                            // or "1" stores "0", and anything else stores "1".
                            // ConvertAllINIvalueToJson inverts it again on read, so a "0" sent
                            // here is stored as "1" and reported back as "0".
                            if (name.ToLowerInvariant() == "DEDUPCHECKED".ToLowerInvariant())
                            {
                                value = string.IsNullOrEmpty(value) || value == "1" ? "0" : "1";
                            }

                            // Server settings live in the per-user folder, so each user has their
                            // own copy.
                            if (!objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + username + "\\", IBWINSERVERINI, IBACKUPIDRIVE, name, value))
                            {
                                RemoteManagement.RemoteManageUtil.RemoteLog.Write_Trace("Failed to write to INI for " + name + "::" + value);
                            }
                        }
                        else if (INIType[name] == INIWriteType.AUTOPAUSE)
                        {
                            // The section name comes from the enum member's name, "AUTOPAUSE".
                            // Renaming the member would move the entries to a different section
                            // for both reads and writes.
                            if (!objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\", IBWINIDRIVEINI,
                                INIWriteType.AUTOPAUSE.ToString(), name, value))
                            {
                                RemoteManagement.RemoteManageUtil.RemoteLog.Write_Trace("Failed to write to INI for " + name + "::" + value);
                            }
                        }
                        // Runs after each mapped, unlocked entry, including one whose type matches
                        // no branch.
                        Thread.Sleep(50);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including a missing INIType entry, ends the remaining loop and
                // only its message is traced.
                RemoteManagement.RemoteManageUtil.RemoteLog.Write_Trace("WritetoINI: " + ex.Message);
            }
        }

        /// <summary>
        /// Applies settings from attribute text in the form ReadAllINIvalue produces, for example
        /// chk_cdp="1". Unlike WriteJsontoINI, it loops over SettingsMap rather than over the input
        /// and does not skip empty values. It also does not invert DEDUPCHECKED, has no
        /// MAX_LOCAL_BACKUP_SESSIONS branch, ignores write results and does not pause between
        /// items.
        /// </summary>
        public void WritetoINI(string data, string username, string profilename, bool bCallfromMasterChannel, bool isPropExclude)
        {
            Util objUtil = new Util(APPPATH, EXEPATH, profilename);
            try
            {
                if (string.IsNullOrEmpty(data))
                {
                    return;
                }

                // As in WriteJsontoINI, each later lock check replaces this string with the one
                // CheckLockBitIndex returns.
                string lockString = objUtil.GetRemoteManageLockSettings(username);

                foreach (KeyValuePair<string, string> item in SettingsMap)
                {
                    // This is a plain substring test, so "chk_cdp" also matches text that holds
                    // only "chk_cdpDelay", and a key appearing inside another value matches too.
                    // The value itself is then looked up by the full key + "=\"" prefix.
                    if (data.Contains(item.Key))
                    {
                        string key = item.Key;
                        string name = SettingsMap[key];

                        string value = Util.GetAttributeValue(key + "=\"", data);

                        if (!bCallfromMasterChannel)
                        {
                            if (RemoteManagement.RemoteManageUtil.RemoteUtil.LockBitInfo.ContainsKey(key))
                            {
                                lockString = RemoteManagement.RemoteManageUtil.RemoteUtil.CheckLockBitIndex(lockString, key);
                                if (lockString[RemoteManagement.RemoteManageUtil.RemoteUtil.LockBitInfo[key]] == '1')
                                {
                                    continue;
                                }
                            }
                        }

                        // Uses the same mapping as the dictionary path: "0" clears the entry and
                        // "1" becomes the profile name.
                        if (name.ToLowerInvariant() == "singleprofile")
                        {
                            if (value == "0")
                            {
                                value = string.Empty;
                            }
                            else if (value == "1")
                            {
                                value = profilename;
                            }
                            string userFullPath = APPPATH + IBCOMMON + "\\";
                            objUtil.WriteUserProfile(userFullPath, IBWINIDRIVEINI, IBACKUPIDRIVE, "SingleProfile", value);
                        }
                        else if (key.ToLowerInvariant() == "writeintofile")
                        {
                            if (name == "txt_openfile")
                            {
                                string userFullPath = APPPATH + IBCOMMON + "\\" + username + "\\";
                                objUtil.WriteFile(userFullPath, OPENFILEPATH, value, Encoding.Unicode);
                            }
                        }
                        else if (INIType[name] == INIWriteType.File)
                        {
                            // Both Exclude and PropExclude are written with no adoption check. The
                            // first argument is true, and the third is the inverse of
                            // bCallfromMasterChannel, where WriteJsontoINI passes that flag
                            // unchanged.
                            if (name.ToLowerInvariant() == "exclude" || name.ToLowerInvariant() == "propexclude")
                            {
                                objUtil.WriteExcludeItems(true, value.Trim(), !bCallfromMasterChannel, isPropExclude, false);
                            }
                            else if (name.ToLowerInvariant() == "mpcname" && !string.IsNullOrEmpty(value.Trim()))
                            {
                                string userFullPath = APPPATH + IBCOMMON + "\\" + username + "\\";
                                objUtil.WriteFile(userFullPath, "IBMPC.txt", value.Trim().ToUpper(), Encoding.Unicode);

                                objUtil.SetCompName(username, value.Trim().ToUpper(), true);
                                ServerOperationsManager.Instance.UpdateMPCName(profilename, value.Trim().ToUpper());
                                string dbpath = objUtil.GetPortablePath(objUtil.APPDATA_PATH, BackupSetType.FileAndFolder);
                                string localdbpath = dbpath + username + "\\";
                                objUtil.UpdateMPCNameInLocalDBXML(objUtil.GetDeviceInfo(username).ServerRoot, localdbpath, username, value.Trim().ToUpper());

                                if (APPID == "1" && IDComponent.Utility.UtilDedup.Instance.IsDedupServerUser(username))
                                {
                                    IDComponent.BackupRestore.BucketCreationError bucketCreationError = IDComponent.BackupRestore.BucketCreationError.None;
                                    IDComponent.BackupRestore.BucketManagement s3ops = new IDComponent.BackupRestore.BucketManagement(profilename);
                                    bool blnResult = s3ops.UpdateMPCName(username, value.Trim().ToUpper(), ref bucketCreationError);
                                    RemoteManagement.RemoteManageUtil.RemoteLog.Write_Trace("RM NickUpdate-Status : " + blnResult.ToString());
                                }
                            }
                        }
                        else if (INIType[name] == INIWriteType.Common)
                        {
                            // The same BANDWIDTH rename keeps this path in step with the read
                            // methods.
                            if (name == "BANDWIDTHTHROT")
                            {
                                name = "BANDWIDTH";
                            }
                            objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, name, value);
                        }
                        else if (INIType[name] == INIWriteType.Server)
                        {
                            // DEDUPCHECKED is written as received here, with no inversion.
                            objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + username + "\\", IBWINSERVERINI, IBACKUPIDRIVE, name, value);
                        }
                        else if (INIType[name] == INIWriteType.AUTOPAUSE)
                        {
                            // Uses the same "AUTOPAUSE" section that the read methods use.
                            objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\", IBWINIDRIVEINI,
                                INIWriteType.AUTOPAUSE.ToString(), name, value);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                RemoteManagement.RemoteManageUtil.RemoteLog.Write_Trace("WritetoINI: " + ex.Message);
            }

        }

        /// <summary>
        /// Builds one self-closing element with an attribute for each mapped control key, for
        /// example &lt;item  chk_cdp="1" cmb_cdp="15" .../&gt;. The opening "&lt;item " plus the
        /// leading space of each attribute leaves two spaces after the tag name. If an exception
        /// occurs, the partial text is returned without the closing "/&gt;".
        /// </summary>
        public string ReadAllINIvalue(string username, string profilename)
        {
            string xmlData = "<item ";
            string value;
            Util objUtil = new Util(APPPATH, EXEPATH, profilename);
            try
            {
                foreach (KeyValuePair<string, string> item in SettingsMap)
                {
                    value = string.Empty;
                    string name = item.Value;
                    // DEDUPCHECKED is reported raw here, with no inversion.
                    // MAX_LOCAL_BACKUP_SESSIONS matches no File branch below, so its attribute is
                    // emitted with an empty value.
                    if (INIType[name] == INIWriteType.Common)
                    {
                        if (name == "BANDWIDTHTHROT")
                        {
                            name = "BANDWIDTH";
                        }
                        objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, name, ref value);
                        // The stored value is a "<<"-separated list of profile names. The result
                        // is "1" when the current profile matches any of them, ignoring case, and
                        // "0" otherwise. For example, stored "Default<<Work" with profile "work"
                        // gives "1", and an empty stored value gives "0".
                        if (name.ToLowerInvariant() == "singleprofile")
                        {
                            string[] profiles = value.Split(new string[] { "<<" }, StringSplitOptions.RemoveEmptyEntries);
                            value = "0";
                            if (profiles.Length > 0)
                            {
                                foreach (string prf in profiles)
                                {
                                    if (prf.ToLowerInvariant() == profilename.ToLowerInvariant())
                                    {
                                        value = "1";
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else if (INIType[name] == INIWriteType.Server)
                    {
                        objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + username + "\\", IBWINSERVERINI, IBACKUPIDRIVE, name, ref value);
                    }
                    else if (INIType[name] == INIWriteType.AUTOPAUSE)
                    {
                        objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\", IBWINIDRIVEINI,
                            INIWriteType.AUTOPAUSE.ToString(), name, ref value);
                    }
                    else if (INIType[name] == INIWriteType.File)
                    {
                        // If ExcludeItems.json is missing from the shared folder, the profile's
                        // default exclude folders are reported instead.
                        if (name.ToLowerInvariant() == "exclude")
                        {
                            if (!File.Exists(APPPATH + IBCOMMON + "\\ExcludeItems.json"))
                            {
                                value = objUtil.GetDefaultExcludeFolders_RM(profilename);
                            }
                            else
                            {
                                value = objUtil.ReadExcludeItemsForPolling();
                            }
                            // "&" must be replaced first, or the "&" in "&apos;" would itself be
                            // escaped.
                            value = value.Replace("&", "&amp;");
                            // Only the exclude list is escaped; every other value goes into its
                            // attribute exactly as read.
                            value = value.Replace("'", "&apos;");
                        }
                        else
                        {
                            if (name.ToLowerInvariant() == "propexclude")
                            {
                                // Skips the rest of the loop body, so no propexclude attribute is
                                // emitted at all.
                                continue;
                            }
                            else if (name.ToLowerInvariant() == "mpcname")
                            {
                                // When APPID is "4", a trimmed MIRROR value of "0" means the name
                                // is read from the BACKUP_LOCATION file in the user folder. Any
                                // other MIRROR value, including an empty one, reports the computer
                                // name.
                                if (APPID == "4")
                                {
                                    string isMirror = string.Empty;
                                    objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + username + "\\", IBWINSERVERINI, IBACKUPIDRIVE, "MIRROR", ref isMirror);
                                    if (isMirror.Trim() == "0")
                                    {
                                        objUtil.Read_File(APPPATH + IBCOMMON + "\\" + username + "\\", BACKUP_LOCATION, ref value);
                                    }
                                    else
                                    {
                                        value = objUtil.GetCompName(username);
                                    }
                                }
                                else
                                {
                                    value = objUtil.GetCompName(username);
                                }
                            }
                        }
                    }
                    // The control key becomes the attribute name, and the value goes between
                    // double quotes.
                    xmlData += string.Format(" {0}=\"{1}\"", item.Key, value);
                }
                xmlData += "/>";
            }
            catch (Exception ex)
            {
                RemoteManagement.RemoteManageUtil.RemoteLog.Write_Trace("ReadAllINIvalue: " + ex.Message);
            }
            return xmlData;
        }

        /// <summary>
        /// Walks the same map as ReadAllINIvalue but collects the values into a dictionary that
        /// becomes a JObject of string properties keyed by control key. The return sits outside the
        /// try, so an exception still returns whatever entries were collected before it.
        /// </summary>
        public JObject ConvertAllINIvalueToJson(string username, string profilename)
        {
            IDictionary<string, string> dicSettings = new Dictionary<string, string>();
            Util objUtil = new Util(APPPATH, EXEPATH, profilename);

            string cpuSlideValue = string.Empty;

            try
            {
                foreach (KeyValuePair<string, string> item in SettingsMap)
                {
                    string value = string.Empty;
                    string name = item.Value;
                    if (INIType[name] == INIWriteType.Common)
                    {
                        if (name == "BANDWIDTHTHROT")
                        {
                            name = "BANDWIDTH";
                        }
                        objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, name, ref value);
                        // Uses the same "<<" profile-list matching as ReadAllINIvalue, producing
                        // "1" or "0".
                        if (name.ToLowerInvariant() == "singleprofile")
                        {
                            string[] profiles = value.Split(new string[] { "<<" }, StringSplitOptions.RemoveEmptyEntries);
                            value = "0";
                            if (profiles.Length > 0)
                            {
                                foreach (string prf in profiles)
                                {
                                    if (prf.ToLowerInvariant() == profilename.ToLowerInvariant())
                                    {
                                        value = "1";
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else if (INIType[name] == INIWriteType.Server)
                    {
                        objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + username + "\\", IBWINSERVERINI, IBACKUPIDRIVE, name, ref value);
                        // Reverses the inversion applied by WriteJsontoINI, so a stored "0" is
                        // reported as "1" and a stored "1" or empty value as "0".
                        if (name.ToLowerInvariant() == "DEDUPCHECKED".ToLowerInvariant())
                        {
                            value = string.IsNullOrEmpty(value) || value == "1" ? "0" : "1";
                        }
                    }
                    else if (INIType[name] == INIWriteType.AUTOPAUSE)
                    {
                        objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\", IBWINIDRIVEINI,
                            INIWriteType.AUTOPAUSE.ToString(), name, ref value);
                    }
                    else if (INIType[name] == INIWriteType.File)
                    {
                        if (name.ToLowerInvariant() == "exclude")
                        {
                            // No manual escaping is done here, because the JSON serializer escapes
                            // string values itself.
                            value = objUtil.ReadExcludeItemsForWebsock();
                        }
                        else if (name.ToUpperInvariant() == "MAX_LOCAL_BACKUP_SESSIONS")
                        {
                            // Read from the shared INI, where WriteJsontoINI stores it, even
                            // though its type is File.
                            objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "MAX_LOCAL_BACKUP_SESSIONS", ref value);
                        }
                        else if (name.ToLowerInvariant() == "mpcname")
                        {
                            // Uses the same MIRROR rule as ReadAllINIvalue: a trimmed "0" reads
                            // the BACKUP_LOCATION file, and any other value reports the computer
                            // name.
                            if (APPID == "4")
                            {
                                string isMirror = string.Empty;
                                objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + username + "\\", IBWINSERVERINI, IBACKUPIDRIVE, "MIRROR", ref isMirror);
                                if (isMirror.Trim() == "0")
                                {
                                    objUtil.Read_File(APPPATH + IBCOMMON + "\\" + username + "\\", BACKUP_LOCATION, ref value);
                                }
                                else
                                {
                                    value = objUtil.GetCompName(username);
                                }
                            }
                            else
                            {
                                value = objUtil.GetCompName(username);
                            }
                        }
                        else if (name.ToLowerInvariant() == "propexclude")
                        {
                            // Skips the Add below, so propexclude never appears in the result.
                            continue;
                        }
                    }
                    // The keys come from SettingsMap and are therefore unique, so this Add cannot
                    // collide with an earlier one.
                    dicSettings.Add(item.Key, value);
                }

                //Notes: dbversion during fresh installation will be added at the server side. This option is included for service upgrade(where there will not be dbversion.)
                dicSettings.Add("dbversion", "1.0.1");

                // If CPU throttle is no set, then clear no action slider position
                objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "ISCPUTHROTTLE", ref cpuSlideValue);
                // Only an exact "0" clears the slider. An empty or missing ISCPUTHROTTLE value
                // keeps the slider value that was read. The indexer assignment would also create
                // the key if it were absent.
                if (cpuSlideValue == "0")
                {
                    dicSettings["slide_cputhrottle"] = string.Empty;
                }

            }
            catch (Exception ex)
            {
                RemoteManagement.RemoteManageUtil.RemoteLog.Write_Trace("ReadAllINIvalue: " + ex.Message);
            }
            // Each dictionary pair becomes a string property of the returned object.
            return JObject.FromObject(dicSettings);
        }

        /// <summary>
        /// Selects where a setting is stored. Common and Server use the IBACKUPIDRIVE section of
        /// the shared and per-user INI respectively. AUTOPAUSE uses its own member name as the
        /// section in the shared INI. File has no single target and is branched by setting name.
        /// </summary>
        private enum INIWriteType
        {
            Common,
            Server,
            AUTOPAUSE,
            File
        }
    }
}
