/*
 * Turns remote-management requests into local changes: scheduler entries, backup-set contents and
 * names, settings, status flags, archive cleanup values, lock strings, backups and reinstalls.
 * ParseRequest picks a parser by channel type. IsWebSock chooses between the JSON parsers and the
 * parsers that read quoted attributes from a text payload. Most parsers follow the same steps:
 * write ini, XML or plain files through Util, send a TCP command so local clients reload, and
 * sometimes queue a file enumeration or start a CDP refresh thread. The propagation entry points
 * run over every profile logged in for the user. They apply an item only when its stored ID or
 * timestamp in a per-profile ini shows it is new. Most methods catch their own exceptions, so one
 * bad item is logged or dropped without reaching the caller.
 */
using IDComponent;
using IDComponent.AppResource;
using IDComponent.Impersonation;
using IDComponent.MFTEnumeration;
using IDComponent.Scheduler;
using IDComponent.TCP;
using IDComponent.Utility;
using IDComponent.Utility.CDP;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RemoteManagement.RemoteManageUtil;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
namespace BrimeRel.RemoteManage
{
    /// <summary>
    /// Holds no per-request state apart from the events and the paths and resource values set up in
    /// the constructor, so one instance can parse many requests in turn.
    /// </summary>
    class RequestProcess
    {
        /// <summary>
        /// Raised with the whole request just before a remote-triggered backup is started, in both
        /// the attribute-text path and the JSON command-line path.
        /// </summary>
        public delegate void BackupStatusHandler(WebManageDataDetails data);
        /// <summary>
        /// Raised by UpdateBackupsetDetails after a backup set is rewritten, but only on a machine
        /// that is not a thin client and only when no enumeration was queued for that set.
        /// </summary>
        public delegate void BackupsetUpdateHandlerforNonDedup(string userName, string profileName, string backupsetName);
        /// <summary>
        /// Raised with the profile name after a disable or block flag from a status request has
        /// been written to the user's IBWINSERVERINI.
        /// </summary>
        public delegate void RemoteManageStatusHandler(string profilename);

        /// <summary>
        /// Shared helper for writes that are not tied to a profile. ParseStatus and the propagation
        /// methods build extra per-profile Util instances for writes that must go through a
        /// profile.
        /// </summary>
        Util objUtil;
        public event RemoteManageStatusHandler RemotemanageStatusChanged;
        public event BackupStatusHandler BackupStatusEvent;
        public event BackupsetUpdateHandlerforNonDedup BackupsetUpdateEvent;
        /// <summary>
        /// Root for almost every path built here. Per-user and per-profile folders are formed as
        /// APPPATH + IBCOMMON + "\\" + name + "\\", for example APPPATH + IBCOMMON + "\\p1\\" for
        /// profile p1.
        /// </summary>
        string APPPATH = string.Empty;
        string EXEPATH = string.Empty;
        string IBWINSERVERINI = string.Empty;
        string IBWINIDRIVEINI = string.Empty;
        string ELMERAIDRIVE = string.Empty;
        string IBCOMMON = string.Empty;
        string APPID = string.Empty;
        /// <summary>
        /// Per-profile ini that stores the last applied propagation ID or timestamp for each item.
        /// Comparing against it lets repeated propagation payloads be skipped.
        /// </summary>
        string WEBMANAGEINI = "remotemanage.ini";
        /// <summary>
        /// Per-profile ini used by the master propagation path in the same way as WEBMANAGEINI:
        /// last applied IDs, the "backupset" list and the "schdata"/"settingsdata" markers.
        /// </summary>
        string MASTERPROPINI = "mprop.ini";
        /// <summary>
        /// The three keys of the exclude map that settings adoption serializes into lst_exclude:
        /// default, user and propagated excluded items.
        /// </summary>
        string DEFAULTEXCLUDEITEMSKEY = "DefaultExcludedItems";
        string USEREXCLUDEITEMSKEY = "UserExcludedItems";
        string PROPAGATEDEXCLUDEITEMSKEY = "PropagatedExcludedItems";
        /// <summary>
        /// Prefix joined with a profile name to form that profile's default set name, for example
        /// "Default BackupSet_" + "p1" gives "Default BackupSet_p1".
        /// </summary>
        string DEFAULTBKPSET = "Default BackupSet_";
        /// <summary>
        /// Chooses the request format for the whole instance: true selects the JSON parsers
        /// (content, IsPropData), false the parsers that read attributes such as cmd="..." out of
        /// the Data string.
        /// </summary>
        bool IsWebSock = false;
        /// <summary>
        /// Stores the paths and builds objUtil from them, then reads the ini names, section name,
        /// common folder name and application Id from the resource dictionary. All later path
        /// building depends on these fields being set here.
        /// </summary>
        public RequestProcess(string apppath, string exepath, bool iswebsock)
        {
            APPPATH = apppath;
            EXEPATH = exepath;
            objUtil = new Util(apppath, exepath);
            IBWINSERVERINI = ResourceDictionary.Resources.GetResource("IBWINSERVERINI");
            IBWINIDRIVEINI = ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");
            ELMERAIDRIVE = ResourceDictionary.Resources.GetResource("ELMERAIDRIVE");
            IBCOMMON = ResourceDictionary.Resources.GetResource("IBCOMMON");
            APPID = ResourceDictionary.Resources.GetResource("Id");
            IsWebSock = iswebsock;
        }

        /// <summary>
        /// Entry point for one request. The DataType picks the handler, and the instance format
        /// picks JSON or text where both exist. Exceptions from a handler are swallowed here. The
        /// result is true whatever happened, so it does not signal success.
        /// </summary>
        public bool ParseRequest(WebManageDataDetails requestdetails)
        {
            try
            {
                switch (requestdetails.DataType)
                {
                    // Scheduler requests go through a second dispatcher that also separates JSON
                    // propagation data from direct JSON data.
                    case ChannelType.SCHEDULER:
                        ParseSchedulerData(requestdetails);
                        break;
                    case ChannelType.BKPSET:
                        if (IsWebSock)
                        {
                            ParseJsonBkpsetData(requestdetails);
                        }
                        else
                        {
                            ParseBkpsetData(requestdetails);
                        }
                        break;
                    case ChannelType.SETTINGS:
                        ParseSettingsData(requestdetails);
                        break;
                    // PROGRESS and PROGRESS_CLI share a handler. The JSON handler itself only acts
                    // on PROGRESS_CLI.
                    case ChannelType.PROGRESS:
                    case ChannelType.PROGRESS_CLI:
                        if (!IsWebSock)
                        {
                            ParseProgress(requestdetails);
                        }
                        else
                        {
                            ParseJsonProgress(requestdetails);
                        }

                        break;
                    case ChannelType.STATUSINFO:
                        if (IsWebSock)
                        {
                            ParseJsonStatus(requestdetails);
                        }
                        else
                        {
                            ParseStatus(requestdetails);
                        }
                        break;
                    case ChannelType.BACKUPSETNAMES:
                        if (IsWebSock)
                        {
                            ParseJsonBackupsetNames(requestdetails);
                        }
                        else
                        {
                            ParseBackupsetNames(requestdetails);
                        }
                        break;
                    // The JSON handler receives the raw content object and the propagation flag,
                    // so it can check per-key timestamps. The text handler gets only the Data
                    // string.
                    case ChannelType.ARCHIVECLEANUP:
                        if (IsWebSock)
                        {
                            ParseJsonArchivecleanup(requestdetails.Username, requestdetails.ProfileName, requestdetails.content, requestdetails.IsPropData);
                        }
                        else
                        {
                            Parsearchivecleanup(requestdetails.Username, requestdetails.ProfileName, requestdetails.Data);
                        }
                        break;
                    // Adoption parsing is started on the task pool, so ParseRequest returns before
                    // the logout commands and ini writes are done. Exceptions inside the task are
                    // caught by ParseAdoptionData itself.
                    case ChannelType.ADOPTIONDATA:
                        Task.Factory.StartNew(() => { ParseAdoptionData(requestdetails); });

                        break;
                    // Lock data is always treated as JSON whatever IsWebSock is, and the content
                    // is cast to JArray. Content of another type throws here and is swallowed by
                    // the outer catch.
                    case ChannelType.LOCKINFO:
                        ParseJsonLockData(requestdetails.Username, requestdetails.ProfileName, (JArray)requestdetails.content);
                        break;

                }


            }
            catch (Exception ex)
            {
            }

            // Callers get true even when the handler failed or only started a background task.
            return true;
        }
        /// <summary>
        /// Applies a settings request. JSON settings are written through WriteJsontoINI and text
        /// settings through WritetoINI. It then notifies clients and, depending on which keys were
        /// present, queues enumeration of the profile's default set, verifies its selection,
        /// re-enumerates every backup set, or starts CPU throttling.
        /// </summary>
        void ParseSettingsData(WebManageDataDetails requestdetails)
        {
            try
            {
                // verify_bkset holds the VerifySelectionDuration value already on disk, and
                // verify_bkpset holds the incoming one. The two are compared below to decide
                // whether to verify the selection.
                var verify_bkset = string.Empty;
                SettingsReadWrite settingsReadWrite = new SettingsReadWrite(APPPATH, EXEPATH);
                string verify = string.Empty;
                bool issettingschage = false;
                string verify_bkpset = string.Empty;
                bool cputhrottle = false;
                if (IsWebSock)
                {
                    // Only the JSON path loads the stored value. In the text path verify_bkset
                    // stays empty, so any non-empty incoming verify_bkset starts a verification.
                    // The read uses Util.GetAppDataPath() rather than APPPATH as the base folder.
                    objUtil.ReadUserProfile(Util.GetAppDataPath() + IBCOMMON + "\\" + requestdetails.Username + "\\", IBWINSERVERINI, ELMERAIDRIVE, "VerifySelectionDuration", ref verify_bkset);
                    Dictionary<string, string> settingsData;
                    // Direct (non-propagated) settings are converted as a whole, with no timestamp
                    // check.
                    if (!requestdetails.IsPropData)
                    {
                        settingsData = RemoteUtil.ConvertSettingsDataFromJson(requestdetails.content);
                    }

                    else
                    {
                        JObject jsonobj = new JObject();
                        // Propagated settings come as the first object of an array. The "systime"
                        // property and properties with null or empty values are dropped before the
                        // per-key check.
                        JObject settings = new JObject(((requestdetails.content as JArray)[0] as JObject).Properties().Where(iterator => iterator.Name != "systime" && iterator.Value != null && !string.IsNullOrEmpty(iterator.Value.ToString())));
                        foreach (var iterator in settings)
                        {
                            try
                            {
                                // Each propagated property value is itself a JSON string with
                                // "time" and "value". A value that cannot be parsed, or that lacks
                                // these, throws and is skipped by the inner catch.
                                var updated = JObject.Parse((iterator.Value.ToString()));
                                var existing = string.Empty;
                                // The last applied time is kept per profile, in section "settings"
                                // of WEBMANAGEINI, under "<property>_<user>", for example
                                // "chk_optcpu_u1".
                                objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + requestdetails.ProfileName + "\\", WEBMANAGEINI, "settings", iterator.Key + "_" + requestdetails.Username, ref existing);
                                if (!string.IsNullOrEmpty(existing))
                                {
                                    // A property is skipped unless its time is strictly newer.
                                    // With 1700 stored, an incoming 1700 gives 0 and is skipped,
                                    // while 1705 gives 5 and is applied. A non-numeric time throws
                                    // and the property is dropped by the catch.
                                    if ((long.Parse(updated["time"].ToString()) - long.Parse(existing)) <= 0)
                                        continue;
                                }
                                jsonobj.Add(iterator.Key, updated["value"]);
                                // The new time is recorded as soon as the property is accepted,
                                // before the settings are written to the ini.
                                objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + requestdetails.ProfileName + "\\", WEBMANAGEINI, "settings", iterator.Key + "_" + requestdetails.Username, (updated["time"].ToString()));
                            }
                            catch { }
                        }
                        // When no property was newer, the method returns here: nothing is written,
                        // no clients are notified and no enumeration is queued.
                        if (jsonobj.Count <= 0) return;
                        settingsData = RemoteUtil.ConvertFromJObject(jsonobj);
                    }
                    if (requestdetails.IsAdoptionData)//Checking if the old settings data is being adopted by new druid machine
                    {
                        // The exclude lists are merged only when lst_exclude is present but empty.
                        // The old full-path and partial-path lists in the same payload then feed
                        // the new three-part exclude map.
                        if (settingsData.ContainsKey("lst_exclude") && string.IsNullOrEmpty(settingsData["lst_exclude"]))
                        {
                            try
                            {
                                Dictionary<string, List<string>> excludedItemsMap = new Dictionary<string, List<string>>();
                                string exclude_value = string.Empty;
                                objUtil.Write_Trace("Adopting machine from OldUI to NEwUI");
                                objUtil.Write_Trace("Old FullPathExclude Data:" + settingsData["lst_fullexclude"].ToString());
                                objUtil.Write_Trace("Old PartPathExclude Data:" + settingsData["lst_partexclude"].ToString());
                                // The default excludes stored on disk decide which of the incoming
                                // paths are default items and which are user items.
                                HashSet<string> default_excludes_ondisk = objUtil.ReadExcludeItems()[DEFAULTEXCLUDEITEMSKEY];//Read the existing default_excludes from inipath
                                // Each line of lst_fullexclude ends in a flag character, and only
                                // lines ending in "1" are kept, without the flag. For example
                                // "C:\\Temp\\1" becomes "C:\\Temp\\", while "C:\\Old\\0" is
                                // dropped.
                                HashSet<string> full_path_excludes = new HashSet<string>(settingsData["lst_fullexclude"].Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries).Where(x => x.EndsWith("1")).Select(x => new string(x.Take(x.Length - 1).ToArray())).ToList());
                                List<string> partial_path_excludes = new HashSet<string>(settingsData["lst_partexclude"].Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries).Where(x => x.EndsWith("1")).Select(x => new string(x.Take(x.Length - 1).ToArray()).TrimEnd('\\')).ToList()).Select(x => { var r = x; if (x.ToLowerInvariant() == "idrivelocal") { r = @"\" + x + @"\"; } else if (x.ToLowerInvariant() == "~*.tmp") { r = "*.tmp"; } else if (x.ToLowerInvariant() == "c:\\users\\*\\appdata") { r = x + "\\"; } return r; }).ToList();
                                List<string> propated_excludes = full_path_excludes.Union(partial_path_excludes).ToList();
                                // Incoming paths that match an on-disk default, as decided by
                                // HashsetStringComparer, go under the default key. For example, if
                                // "C:\\Temp\\" is both incoming and a stored default, it lands
                                // here and not in the user list.
                                List<string> defaulted_excludes = propated_excludes.Intersect(default_excludes_ondisk, new HashsetStringComparer()).ToList();
                                // The rest of the incoming paths become user excludes, so each
                                // path ends up in exactly one of the two lists.
                                List<string> user_excludes = propated_excludes.Except(defaulted_excludes, new HashsetStringComparer()).ToList();
                                excludedItemsMap.Add(DEFAULTEXCLUDEITEMSKEY, defaulted_excludes);
                                // The propagated list is always written empty during adoption.
                                excludedItemsMap.Add(PROPAGATEDEXCLUDEITEMSKEY, new List<string>());
                                excludedItemsMap.Add(USEREXCLUDEITEMSKEY, user_excludes);
                                if (excludedItemsMap != null)
                                {
                                    exclude_value = JsonConvert.SerializeObject(excludedItemsMap);
                                    // & and ' are escaped in the serialized JSON before it is
                                    // stored. & is replaced first so the & inside &apos; is not
                                    // escaped a second time.
                                    exclude_value = exclude_value.Replace("&", "&amp;");
                                    exclude_value = exclude_value.Replace("'", "&apos;");
                                }
                                objUtil.Write_Trace("Merged lst_Exclude Data:" + exclude_value.ToString());
                                // The serialized map replaces the empty lst_exclude, so
                                // WriteJsontoINI stores the merged value and not an empty one.
                                settingsData["lst_exclude"] = exclude_value.ToString();
                                objUtil.Write_Trace("Added merged value under lst_Exclude");
                                // The old keys are removed so they are not written alongside the
                                // merged lst_exclude.
                                settingsData.Remove("lst_fullexclude");
                                settingsData.Remove("lst_partexclude");
                                objUtil.Write_Trace("Removed the old keys");
                            }
                            catch (Exception ex)
                            {
                                objUtil.Write_Trace("Error occured in adoption parsing : " + ex.Message);
                            }
                        }
                    }
                    // The propagation flag is passed in two argument positions, together with the
                    // adoption flag.
                    settingsReadWrite.WriteJsontoINI(settingsData, requestdetails.Username, requestdetails.ProfileName, requestdetails.IsPropData, requestdetails.IsPropData, requestdetails.IsAdoptionData);
                    // After the ini write, a TCP message and the dedup helper each refresh their
                    // user information, so later steps see the new values.
                    TCPIP.Instance.SendMessage(new UpdateUsersInfoCommand());
                    UtilDedup.Instance.UpdateUsersInfo();
                    if (settingsData.ContainsKey("verify_now"))
                        verify = settingsData["verify_now"] == null ? string.Empty : settingsData["verify_now"].ToString();
                    if (settingsData.ContainsKey("verify_bkset"))
                        verify_bkpset = settingsData["verify_bkset"] == null ? string.Empty : settingsData["verify_bkset"].ToString();
                    // Exclude or CPU-option keys mean the file selection may have changed, which
                    // triggers enumeration of the profile's default set further down.
                    issettingschage = settingsData.ContainsKey("lst_exclude") || settingsData.ContainsKey("lst_partexclude") || settingsData.ContainsKey("chk_optcpu");
                    // CPU throttling starts only when slide_cputhrottle has a non-empty value. The
                    // text path below checks only whether the name appears in Data.
                    if (settingsData.ContainsKey("slide_cputhrottle") && !string.IsNullOrEmpty(settingsData["slide_cputhrottle"]))
                        cputhrottle = true;
                }
                else
                {
                    // The text path writes the whole Data string through WritetoINI with fixed
                    // flags and reads its flags straight from the attribute text.
                    settingsReadWrite.WritetoINI(requestdetails.Data, requestdetails.Username, requestdetails.ProfileName, true, false);
                    TCPIP.Instance.SendMessage(new UpdateUsersInfoCommand());
                    UtilDedup.Instance.UpdateUsersInfo();
                    verify = Util.GetAttributeValue("verify_now=\"", requestdetails.Data);
                    verify_bkpset = Util.GetAttributeValue("verify_bkset=\"", requestdetails.Data);
                    // This is a substring test on the raw text, so an attribute name that appears
                    // anywhere in Data, even inside another value, counts as present.
                    issettingschage = requestdetails.Data.Contains("lst_fullexclude") || requestdetails.Data.Contains("lst_partexclude") || requestdetails.Data.Contains("chk_optcpu");
                    if (requestdetails.Data.Contains("slide_cputhrottle"))
                        cputhrottle = true;
                }
                // Clients are told to reload settings for this profile whether or not any
                // follow-up action is needed.
                SendDatatoClients(new RemoteManageSettingsCommand(requestdetails.Username, requestdetails.ProfileName, string.Empty, string.Empty, "settingscmd", false) { ProfileName = requestdetails.ProfileName, IsProfileSpecific = true });
                // Only the profile's default set, DEFAULTBKPSET plus the profile name, is
                // enumerated for exclude or CPU changes, with the web-manage source.
                if (issettingschage)
                {
                    RemoteLog.Write_Trace("Enumeration started in PRQ from RM");
                    FileEnumRequest fileEnumRequest = new FileEnumRequest(DEFAULTBKPSET + requestdetails.ProfileName, requestdetails.Username, requestdetails.ProfileName, false, BackupSetChangeType.None, new List<string>(), false, EnumRequestSource.WEBMANAGE);
                    FileEnumHandler.Instance.EnqueueRequest(fileEnumRequest);
                }
                // Verification runs when a non-empty verify_bkset differs from the stored
                // VerifySelectionDuration. For example, stored "7" and incoming "14" start it,
                // while incoming "7" does not.
                if (!string.IsNullOrEmpty(verify_bkpset) && !verify_bkset.Equals(verify_bkpset))
                {
                    EnumReqeuestData msg = new EnumReqeuestData();
                    msg.BackupSetName = DEFAULTBKPSET + requestdetails.ProfileName;
                    msg.ProfileName = requestdetails.ProfileName;
                    msg.UserName = requestdetails.Username;
                    BackupSetVerifier.Instance.VerifySelection(msg, false);

                }
                // With verify_now "1", every backup set ReadXMLBackupset returns for the user is
                // queued for enumeration, each with the IDENUM source rather than the web-manage
                // source.
                if (verify == "1")
                {
                    List<string> backup_sets = new List<string>();
                    objUtil.ReadXMLBackupset(requestdetails.Username, ref backup_sets, 0);
                    foreach (string backupset in backup_sets)
                    {
                        FileEnumRequest fileEnumRequest = new FileEnumRequest(backupset, requestdetails.Username, requestdetails.ProfileName, false, BackupSetChangeType.None, new List<string>(), false, EnumRequestSource.IDENUM);
                        FileEnumHandler.Instance.EnqueueRequest(fileEnumRequest);
                        objUtil.Write_Trace("Remote Manage Propagate backupset reenumeration for " + backupset);
                    }
                }
                // The throttle value sent is read back through objUtil after the settings write,
                // so it reflects the value just stored.
                if (cputhrottle)
                {
                    TCPIP.Instance.SendMessage(new ThrottleCPUUsageCommand(objUtil.GetCPUThrottleValue()));

                    RemoteLog.Write_Trace("Started Throttling CPU from RM...");
                    cputhrottle = false;
                }
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("ParseSettingsData: " + ex.Message);
            }
        }

        /// <summary>
        /// Handles only the logout form of an adoption request (Data "1"). It sends a logout
        /// adoption command to each profile logged in for the user and marks AdoptLogout in that
        /// user's IBWINSERVERINI. Any other Data is ignored.
        /// </summary>
        void ParseAdoptionData(WebManageDataDetails requestdetails)
        {
            try
            {
                if (!string.IsNullOrEmpty(requestdetails.Data) && requestdetails.Data == "1")//Logout message
                {
                    RemoteLog.Write_Trace("Recieved adoption logout message parser");
                    // GetLoggedInProfileUsers gives pairs whose Value is compared with the user
                    // name and whose Key is used as the profile name. The comparison here is exact
                    // and case-sensitive.
                    List<string> allBSets = objUtil.GetLoggedInProfileUsers().Where(item => item.Value == requestdetails.Username).Select(item => item.Key).ToList();
                    foreach (var pName in allBSets)
                    {
                        RemoteLog.Write_Trace("Logout message sent for account " + requestdetails.Username + ", profileName : " + pName);
                        SendDatatoClients(new RemoteManageAdoptionRequestCommand(requestdetails.Username, pName, null, null, false, null, false) { ProfileName = pName, IsProfileSpecific = true });
                        // The flag is written to the user's folder, not the profile's, so it is
                        // written again with the same value for each matching profile.
                        objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + requestdetails.Username + "\\", IBWINSERVERINI, ELMERAIDRIVE, "AdoptLogout", "1");
                    }
                }
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("Exception in parsing adoption request");
            }
        }
        /// <summary>
        /// Stores archive cleanup settings (enabled flag, interval in days, usage percentage) in
        /// the user's IBWINSERVERINI. It then sends a cleanup command to the profile. It is also
        /// called by both propagation paths with a one-attribute item string.
        /// </summary>
        void Parsearchivecleanup(string username, string profilename, object content)
        {
            try
            {
                var archive_cleanup_checked = string.Empty;
                var cleanup_every_days = string.Empty;
                var cleanup_at_percentage = string.Empty;
                IDictionary<string, string> cleanup = new Dictionary<string, string>();
                // In text form nothing is read unless cmd is "cleanup", so every value stays empty
                // and no ini key is written. The command is still sent.
                if (!IsWebSock)
                {
                    var data = (string)content;
                    if (Util.GetAttributeValue("cmd=\"", data) == "cleanup")
                    {
                        archive_cleanup_checked = Util.GetAttributeValue("arch_cleanup_checked=\"", data);
                        cleanup_every_days = Util.GetAttributeValue("freq_days=\"", data).Trim();
                        cleanup_at_percentage = Util.GetAttributeValue("freq_percent=\"", data).Trim();
                    }
                }
                else
                {
                    cleanup = RemoteUtil.ConvertFromJObject(content);
                    if (cleanup["cmd"] == "cleanup")
                    {
                        archive_cleanup_checked = cleanup["arch_cleanup_checked"].Trim();
                        cleanup_every_days = cleanup["freq_days"].Trim();
                        cleanup_at_percentage = cleanup["freq_percent"].Trim();
                    }
                }
                // Only non-empty values are written, so a request that carries just freq_days
                // leaves the stored AUTOSYNC and AutoSyncPercent unchanged.
                if (!string.IsNullOrEmpty(archive_cleanup_checked))
                {
                    objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + username + "\\", IBWINSERVERINI, ELMERAIDRIVE, "AUTOSYNC", archive_cleanup_checked);
                }
                if (!string.IsNullOrEmpty(cleanup_every_days))
                {
                    objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + username + "\\", IBWINSERVERINI, ELMERAIDRIVE, "AutoSyncDays", cleanup_every_days);
                }
                if (!string.IsNullOrEmpty(cleanup_at_percentage))
                {
                    objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + username + "\\", IBWINSERVERINI, ELMERAIDRIVE, "AutoSyncPercent", cleanup_at_percentage);
                }
                // The raw content is passed along with the parsed dictionary, which stays empty in
                // the text path.
                SendDatatoClients(new RemoteManagArchiveCleanupCommand(username, profilename, (string)content, cleanup) { ProfileName = profilename, IsProfileSpecific = true });
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("Parsearchivecleanup: " + ex.Message);
            }
        }


        /// <summary>
        /// Adds or deletes a named backup set for the user and profile, based on the cmd and
        /// bkpsetname attributes. Clients are notified only when the XML write or removal reports
        /// success.
        /// </summary>
        void ParseBackupsetNames(WebManageDataDetails requestdetails)
        {
            try
            {
                var data = requestdetails.Data;
                if (Util.GetAttributeValue("cmd=\"", data) == "add")
                {

                    var backupset_name = Util.GetAttributeValue("bkpsetname=\"", data);
                    List<string> bkpsets = new List<string>();
                    // Existing names are read for the profile after Util.StripSpecialChars, which
                    // is how profile names are matched in the backup-set XML.
                    objUtil.ReadXMLBackupsetWithProfile(requestdetails.Username, ref bkpsets, 0, Util.StripSpecialChars(requestdetails.ProfileName));

                    // Duplicates are found case-insensitively: "Work" is refused when "work"
                    // already exists, and the method returns without notifying clients.
                    if (bkpsets.Any(bkpname => bkpname.ToLowerInvariant() == backupset_name.ToLowerInvariant()))
                    {
                        RemoteLog.Write_Trace(backupset_name + " already exists");
                        return;
                    }
                    if (objUtil.WriteBackupSetXML(backupset_name, requestdetails.Username, requestdetails.ProfileName, BackupSetType.NONE))
                    {
                        SendDatatoClients(new RemoteManagBkpsetNameCommand(requestdetails.Username, requestdetails.ProfileName, true, backupset_name) { ProfileName = requestdetails.ProfileName, IsProfileSpecific = true });
                    }
                }
                else if (Util.GetAttributeValue("cmd=\"", data) == "del")
                {
                    var backupset_name = Util.GetAttributeValue("bkpsetname=\"", data);
                    // Any cmd other than "add" or "del" is ignored without a log entry.
                    if (objUtil.RemoveBackupSet(backupset_name, BackupSetType.NONE, requestdetails.Username, requestdetails.ProfileName))
                    {
                        SendDatatoClients(new RemoteManagBkpsetNameCommand(requestdetails.Username, requestdetails.ProfileName, false, backupset_name) { ProfileName = requestdetails.ProfileName, IsProfileSpecific = true });
                    }
                }
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("ParseBackupsetNames: " + ex.Message);
            }
        }
        /// <summary>
        /// Function to parse the status request and store it.
        /// Updated the disable flag if present in the request
        /// </summary>
        /// <param name="requestdetails"></param>
        /// <returns></returns>
        public bool ParseStatus(WebManageDataDetails requestdetails)
        {
            // A Util bound to the request's profile does the status writes.
            Util oInstanceUtil = new Util(APPPATH, EXEPATH, requestdetails.ProfileName);
            string datavalue = string.Empty;
            try
            {
                string data = requestdetails.Data;
                // disable="1" stores RemoteManage as "0". Any other value stores an empty string.
                // ParasePropagationData later skips a profile whose RemoteManage reads "0" unless
                // forced.
                if (data.Contains("disable="))
                {
                    datavalue = Util.GetAttributeValue("disable=\"", data);
                    // For example disable="1" writes "0", while disable="0" writes "", which
                    // clears the marker.
                    oInstanceUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + requestdetails.Username + "\\", IBWINSERVERINI, ELMERAIDRIVE, "RemoteManage", datavalue == "1" ? "0" : string.Empty);
                    string msgToSend = String.Format(@"<type=""disable"" value=""{0}""/>", datavalue);
                    // For disable, only the event is raised. Unlike block, no status command is
                    // sent to clients.
                    if (RemotemanageStatusChanged != null)
                    {
                        RemotemanageStatusChanged(requestdetails.ProfileName);
                    }
                }
                // The block value is stored as RemoteLogout exactly as received, and a status
                // command carrying it is sent to the profile's clients.
                if (data.Contains("block="))
                {
                    string datavalueblock = Util.GetAttributeValue("block=\"", data);
                    oInstanceUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + requestdetails.Username + "\\", IBWINSERVERINI, ELMERAIDRIVE, "RemoteLogout", datavalueblock);
                    string msgToSend = String.Format(@"<type=""block"" value=""{0}""/>", datavalueblock);
                    SendDatatoClients(new RemoteManageStatusCommand(requestdetails.Username, msgToSend) { ProfileName = requestdetails.ProfileName, IsProfileSpecific = true });
                    if (RemotemanageStatusChanged != null)
                    {
                        RemotemanageStatusChanged(requestdetails.ProfileName);
                    }
                }
            }
            catch (Exception ex)
            {
            }
            // false tells the caller that remote management was just disabled. Every other
            // outcome, including an exception, returns true.
            if (datavalue == "1")
                return false;

            return true;
        }
        /// <summary>
        /// Function to parse the progress request and start the backup
        /// of the requested backupset unless a stop or pause is requested
        /// </summary>
        /// <param name="requestdetails"></param>
        void ParseProgress(WebManageDataDetails requestdetails)
        {
            try
            {
                // Any cmd other than stop or pause, compared case-insensitively, starts a backup.
                // An empty cmd also starts one.
                string cmd = Util.GetAttributeValue("cmd=\"", requestdetails.Data);
                if (cmd.ToLowerInvariant() != "stop" && cmd.ToLowerInvariant() != "pause")
                {
                    string backupsetname = Util.GetAttributeValue("backupsetname=\"", requestdetails.Data);
                    // A backup starts only when the request names a backup set. A backupsetname
                    // that is empty or absent makes the request a no-op.
                    if (!string.IsNullOrEmpty(backupsetname))
                    {
                        BackupProcess backupProcess = new BackupProcess(APPPATH, EXEPATH);
                        if (BackupStatusEvent != null)
                        {
                            // Subscribers see the request before StartBackup runs. The false
                            // argument marks the text path, while the JSON command-line path
                            // passes true.
                            BackupStatusEvent(requestdetails);
                        }
                        backupProcess.StartBackup(requestdetails, false);
                    }
                }

            }
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Sends a command over the TCPIP singleton and drops any send exception, so a failed
        /// notification never stops the parser that called it.
        /// </summary>
        void SendDatatoClients(IDComponent.TCP.TCPMessage msgtosend)
        {
            try
            {
                TCPIP.Instance.SendMessage(msgtosend);
            }
            catch (Exception ex)
            {
            }
        }

        #region scheduler
        /// <summary>
        /// Text requests go to the attribute parser with the master flag set, so lock bits are not
        /// checked. JSON propagation data goes through the timestamp filter first. Direct JSON data
        /// goes straight to the JSON parser with the flag cleared, so lock bits are checked there.
        /// </summary>
        private void ParseSchedulerData(WebManageDataDetails schrequestdetails)
        {
            if (!IsWebSock)
                ParseSchedulerData(schrequestdetails.Username, schrequestdetails.ProfileName, schrequestdetails.Data, true);
            else
            {
                if (schrequestdetails.IsPropData)
                {
                    ParaseSchPropagationJsonData(schrequestdetails.Username, schrequestdetails.ProfileName, schrequestdetails.content, true);
                }
                else
                {
                    ParseJsonSchedulerData(schrequestdetails.Username, schrequestdetails.ProfileName, schrequestdetails.content, false);
                }

            }
        }

        /// <summary>
        /// Parses one or more lines of attributes, each naming a backup set. For each, it loads the
        /// saved schedule (or defaults), applies the allowed keys and writes the schedule back. It
        /// then sends one scheduler command. bCallfromMasterChannel true skips the per-key lock
        /// check.
        /// </summary>
        private void ParseSchedulerData(string username, string profilename, string data, bool bCallfromMasterChannel)
        {
            string backupsetname = string.Empty;
            bool CreateScheduler = false;
            // This list fixes the order of processing within a line: freq is applied before
            // nxttrftime, so the next-transfer recalculation sees the new ScheduledForDay.
            List<string> schedulerProp = new List<string>() { "freq", "nxttrftime", "cutoff", "email", "desknoti", "misssch", "mailnoti" };
            // The lock string is read once for the whole call. Each character position marks one
            // lockable setting.
            string Lockinfo = objUtil.GetRemoteManageLockSettings(username);
            try
            {
                // Splitting on both '\r' and '\n' with empty entries removed means CRLF, LF or CR
                // line endings all yield one entry per line.
                foreach (string schline in data.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    backupsetname = Util.GetAttributeValue("bksetname=\"", schline);
                    // The lock key prefix is "d" when the set name starts with "Default"
                    // (case-sensitive) and "l" otherwise. For example, freq on "Default
                    // BackupSet_p1" is looked up as "dfreq".
                    string Prefix4Lockinfo = backupsetname.StartsWith("Default") ? "d" : "l";
                    SchBackup schBackup = new SchBackup(APPPATH, EXEPATH);
                    int isNewRecord = 0;
                    GlobalType.Scheduledval schBackupval = new GlobalType.Scheduledval();
                    // The full schedule list is reloaded for every line, so each line starts from
                    // what the previous line wrote.
                    schBackup.LoadSchData(ref schBackupval, true, false, false, ref isNewRecord);
                    List<GlobalType.Scheduledval> schlist = schBackup.m_schlist;
                    GlobalType.Scheduledval curschdetails = new GlobalType.Scheduledval();
                    var curschduler = new Scheduler(APPPATH);
                    if (schlist.Count > 0)
                    {
                        if (!string.IsNullOrEmpty(backupsetname))
                        {
                            try
                            {
                                // Sets are matched by name and user, case-insensitively. First
                                // throws when nothing matches, and the catch fills in a new
                                // default schedule for the set.
                                curschdetails = schlist.First(schval => schval.BackupsetName.ToLowerInvariant() == backupsetname.ToLowerInvariant() && schval.username.ToLowerInvariant() == username.ToLowerInvariant());
                            }
                            catch (Exception ex)
                            {
                                FillSchDefaultValue(username, backupsetname, profilename, ref curschdetails);
                            }
                        }
                    }
                    else
                    {
                        // With no schedules on disk at all, the set gets default values, even when
                        // the line names no set.
                        FillSchDefaultValue(username, backupsetname, profilename, ref curschdetails);
                    }
                    foreach (string key in schedulerProp)
                    {
                        // A key is applied only when its attribute appears literally as key="..."
                        // in the line. Absent keys keep their saved values.
                        if (schline.Contains(key + "=\""))
                        {
                            // A key is changed when the call comes from the master channel, when
                            // the key has no lock bit, or when its lock bit is not '1'. For
                            // example, a '1' at the position mapped for "dfreq" blocks freq
                            // changes to default sets.
                            if (bCallfromMasterChannel || !RemoteUtil.LockBitInfo.ContainsKey(Prefix4Lockinfo + key) || Lockinfo[RemoteUtil.LockBitInfo[Prefix4Lockinfo + key]] != '1')
                            {
                                string value = Util.GetAttributeValue(key + "=\"", schline);
                                if (key.ToLowerInvariant() == "nxttrftime")
                                {
                                    // Immediate and hourly schedules ignore nxttrftime, because
                                    // their next run is set by the freq handling.
                                    if ((curschdetails.ScheduledForDay.ToLowerInvariant() != "immediate" && curschdetails.ScheduledForDay.ToLowerInvariant() != "hourly"))
                                    {
                                        curschdetails.Nexttransfer = value;
                                        // The value may be "time" or "date time". With one part
                                        // the time is index 0, with two parts it is index 1, so
                                        // the date part is ignored and today's date is used.
                                        string[] nexttransferdatearray = curschdetails.Nexttransfer.Trim().Split(new char[] { ' ' });
                                        if (nexttransferdatearray.Length >= 1)
                                        {
                                            var todaydate = DateTime.Now.ToString(("MM-dd-yyyy"), CultureInfo.InvariantCulture);
                                            var fmtTime = string.Empty;
                                            if (nexttransferdatearray.Length == 1)
                                            {
                                                fmtTime = nexttransferdatearray[0];
                                            }
                                            else
                                            {
                                                fmtTime = nexttransferdatearray[1];
                                            }
                                            // The next transfer is computed again from today's
                                            // date and the requested time of day, using the
                                            // current ScheduledForDay. The time must match
                                            // "H:mm:ss", for example "9:05:00", or ParseExact
                                            // throws and the whole call is logged and stops.
                                            var checknxtTran = curschduler.DaysAdd(curschdetails.ScheduledForDay, DateTime.ParseExact((todaydate).Trim(), "MM-dd-yyyy", CultureInfo.InvariantCulture), DateTime.ParseExact(fmtTime, "H:mm:ss", CultureInfo.InvariantCulture), true);
                                            string tmpDatefmt = (CultureInfo.CurrentCulture).DateTimeFormat.ShortDatePattern + " " + (CultureInfo.CurrentCulture).DateTimeFormat.LongTimePattern;
                                            // The string from DaysAdd is parsed with the current
                                            // culture's short-date plus long-time pattern and
                                            // stored in its default ToString form. A result in any
                                            // other layout throws.
                                            curschdetails.Nexttransfer = DateTime.ParseExact(checknxtTran, tmpDatefmt, CultureInfo.CurrentCulture).ToString();
                                        }
                                    }
                                }
                                else if (key.ToLowerInvariant() == "freq")
                                {
                                    string addeddate = string.Empty;
                                    // An empty freq sets CreateScheduler and stops processing the
                                    // rest of this line's keys. CreateScheduler is declared
                                    // outside the line loop, so it stays true for every later line
                                    // in the same call.
                                    if (string.IsNullOrEmpty(value))
                                    {
                                        CreateScheduler = true;
                                        break;
                                    }
                                    // Immediate sets the next transfer to now, in invariant
                                    // "MM-dd-yyyy H:mm:ss" form, with no DaysAdd step.
                                    if (value.ToLowerInvariant() == "immediate")
                                    {
                                        curschdetails.Nexttransfer = DateTime.Now.ToString("MM-dd-yyyy H:mm:ss", CultureInfo.InvariantCulture);
                                        curschdetails.ScheduledForDay = value;
                                    }
                                    else
                                    {
                                        // Hourly schedules, and schedules with no next transfer
                                        // yet, are computed from the current time. Other
                                        // frequencies step from the saved next transfer, so an
                                        // existing run time is kept.
                                        if (value.ToLowerInvariant() == "hourly" || string.IsNullOrEmpty(curschdetails.Nexttransfer))
                                        {
                                            addeddate = DateTime.Now.ToString("MM-dd-yyyy H:mm:ss", CultureInfo.InvariantCulture);
                                        }
                                        else
                                        {
                                            addeddate = curschdetails.Nexttransfer;
                                        }
                                        if (!string.IsNullOrEmpty(addeddate))
                                        {
                                            string[] currschdnextrun = addeddate.Split(new char[] { ' ' });
                                            if (currschdnextrun.Length >= 2)
                                            {
                                                // DaysAdd runs only when the base splits into a date
                                                // and a time at the space. A single-part base leaves
                                                // Nexttransfer unchanged while ScheduledForDay is
                                                // still updated.
                                                curschdetails.Nexttransfer = curschduler.DaysAdd(value, DateTime.ParseExact(currschdnextrun[0], "MM-dd-yyyy", CultureInfo.InvariantCulture), DateTime.ParseExact(currschdnextrun[1], "H:mm:ss", CultureInfo.InvariantCulture), true);
                                            }
                                        }
                                        curschdetails.ScheduledForDay = value;
                                    }
                                }
                                else if (key.ToLowerInvariant() == "cutoff")
                                {
                                    // cutoff, email and mailnoti are applied only when the
                                    // schedule already has a next transfer. On a schedule without
                                    // one they are dropped.
                                    if (!string.IsNullOrEmpty(curschdetails.Nexttransfer))
                                    {
                                        if (!string.IsNullOrEmpty(value))
                                        {
                                            // A non-empty cutoff is parsed with invariant rules
                                            // and stored in the current culture's long time
                                            // format. For example "21:30" is stored as the
                                            // long-time form of 9:30 PM.
                                            value = DateTime.Parse(value, CultureInfo.InvariantCulture).ToLongTimeString();
                                        }
                                        curschdetails.CuttOffTime = value;
                                    }
                                }
                                else if (key.ToLowerInvariant() == "email")
                                {
                                    if (!string.IsNullOrEmpty(curschdetails.Nexttransfer))
                                    {
                                        curschdetails.Mailto = value;
                                    }
                                }
                                else if (key.ToLowerInvariant() == "mailnoti")
                                {
                                    if (!string.IsNullOrEmpty(curschdetails.Nexttransfer))
                                    {
                                        curschdetails.mailnoti = value;
                                        // Clearing mailnoti also clears the recipient address.
                                        if (string.IsNullOrEmpty(value))
                                        {
                                            curschdetails.Mailto = string.Empty;
                                        }
                                    }
                                }
                                else if (key.ToLowerInvariant() == "desknoti")
                                {
                                    // desknoti and misssch are written to the shared ini under
                                    // APPPATH + "\\" + IBCOMMON, not to the schedule, so they
                                    // apply to every backup set.
                                    objUtil.WriteUserProfile(APPPATH + "\\" + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "desktopnotify", value);
                                }
                                else if (key.ToLowerInvariant() == "misssch")
                                {
                                    objUtil.WriteUserProfile(APPPATH + "\\" + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "MISSEDBACKUP", value);
                                }
                            }
                        }
                    }
                    // A schedule is saved only when it has a next transfer. Otherwise the line is
                    // logged with the full data and skipped.
                    if (!string.IsNullOrEmpty(curschdetails.Nexttransfer))
                    {
                        schBackup.WriteSchData(curschdetails, username, CreateScheduler, true, false);
                    }
                    else
                    {
                        RemoteLog.Write_Trace("ParseSchedulerData: " + username + " nxttrftime is empty." + data);
                    }
                }
                // One command is sent after all lines and carries only the last parsed set name.
                // With no lines it carries an empty name.
                SendDatatoClients(new RemoteManageSchCommand(username, backupsetname, string.Empty, profilename, "SchCmd", "") { ProfileName = profilename, IsProfileSpecific = true });
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("ParseSchedulerData: " + ex.Message);
            }
        }

        /// <summary>
        /// Fills a schedule for a set that has none saved. The next run is two hours from now, a
        /// new record number is used, the fixed day, mirroring, destination and encryption values
        /// are set, and the drive comes from the shared LocalPortableDrive value. Exceptions leave
        /// the fields set so far.
        /// </summary>
        private void FillSchDefaultValue(string username, string sBackupSetName, string sProfileName, ref GlobalType.Scheduledval schUser)
        {
            SchUtil schUtil = new SchUtil(APPPATH);
            string localPortableDrive = string.Empty;
            try
            {
                // Stored in invariant "MM-dd-yyyy H:mm:ss" form, the same form the freq handling
                // later splits at the space.
                schUser.Nexttransfer = DateTime.Now.AddHours(2).ToString("MM-dd-yyyy H:mm:ss", CultureInfo.InvariantCulture);
                schUser.BackupsetName = sBackupSetName;
                schUser.recordno = schUtil.GetNewSchRecordNo(IBCOMMON).ToString();
                schUser.ProfileUser = sProfileName;
                schUser.ScheduledForDay = "1234567";
                schUser.username = username;
                schUser.Mirroring = "1";
                schUser.destination = "/";
                schUser.EncOption = "0";
                // The portable drive is trimmed. When it is absent the drive is an empty string
                // rather than null.
                objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "LocalPortableDrive", ref localPortableDrive);
                if (!string.IsNullOrEmpty(localPortableDrive))
                {
                    schUser.Drive = localPortableDrive.Trim();
                }
                else
                {
                    schUser.Drive = "";
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Replaces a backup set's contents from a text request. The set name comes from the header
        /// line. The paths are the remaining text, or, on a thin client, a compressed JSON list of
        /// path entries. It then notifies clients, may queue an enumeration and starts a CDP
        /// refresh.
        /// </summary>
        private void ParseBkpsetData(WebManageDataDetails bkpsetrequestdetails)
        {
            try
            {
                // Without a backupsetname attribute nothing is written.
                string backupsetname = Util.GetAttributeValue("backupsetname=\"", bkpsetrequestdetails.Data);
                if (!string.IsNullOrEmpty(backupsetname))
                {
                    string data = string.Empty;
                    if (IsWebSock)
                    {
                        data = bkpsetrequestdetails.Data.Split(new string[] { Environment.NewLine }, StringSplitOptions.None)[1];
                        if (!string.IsNullOrEmpty(data))
                        {
                            List<BackupsetStats> bkpsetStats = JsonConvert.DeserializeObject<List<BackupsetStats>>(data);
                            data = string.Join(Environment.NewLine, bkpsetStats.Select(x => x.path));
                        }
                    }
                    else
                    {
                        // The header has the exact form <backupsetname="X"/> followed by a
                        // newline. Removing it leaves one path per line, for example "C:\\Docs\\"
                        // and "D:\\Pics\\".
                        string header = string.Format("<backupsetname=\"{0}\"/>" + Environment.NewLine, backupsetname);
                        data = bkpsetrequestdetails.Data.Replace(header, string.Empty);
                    }
                    // A thin client works from the original Data again: it strips the header and
                    // decompresses the remainder, discarding the data built above.
                    if (Util.IsThinClient)
                    {
                        string header = string.Format("<backupsetname=\"{0}\"/>" + Environment.NewLine, backupsetname);
                        data = Util.DecompressString(bkpsetrequestdetails.Data.Replace(header, string.Empty));
                        // A decompressed value of two quote characters is an empty JSON string and
                        // is treated as no content.
                        data = data == "\"\"" ? string.Empty : data;
                        if (!string.IsNullOrEmpty(data))
                        {
                            List<BackupsetStats> bkpsetStats = JsonConvert.DeserializeObject<List<BackupsetStats>>(data);
                            data = string.Join(Environment.NewLine, bkpsetStats.Select(x => x.path));
                        }
                    }
                    // Names starting with "localbackupset_" (case-insensitive) are saved as
                    // POLLBACKUP sets. All other names are saved as NONE.
                    objUtil.WriteBackupSetXML(backupsetname, bkpsetrequestdetails.Username, bkpsetrequestdetails.ProfileName, backupsetname.ToLowerInvariant().StartsWith("localbackupset_") ? BackupSetType.POLLBACKUP : BackupSetType.NONE);
                    // The content is written as joined paths, one per line.
                    objUtil.WriteBackupSetContent(backupsetname, bkpsetrequestdetails.Username, data);
                    SendDatatoClients(new RemoteManageBkpSetCommand(bkpsetrequestdetails.Username, backupsetname, bkpsetrequestdetails.ProfileName, "BkpsetCmd") { ProfileName = bkpsetrequestdetails.ProfileName, IsProfileSpecific = true });
                    // Enumeration is queued on a thin client for any set. Otherwise it is queued
                    // only for a dedup server user whose set name starts with "default".
                    if (Util.IsThinClient || (UtilDedup.Instance.IsDedupServerUser(bkpsetrequestdetails.Username) && backupsetname.ToLowerInvariant().StartsWith("default")))
                    {
                        FileEnumRequest fileEnumRequest = new FileEnumRequest(backupsetname, bkpsetrequestdetails.Username, bkpsetrequestdetails.ProfileName, false, BackupSetChangeType.None, new List<string>(), false, EnumRequestSource.WEBMANAGE);
                        FileEnumHandler.Instance.EnqueueRequest(fileEnumRequest);
                        objUtil.Write_Trace("Remote Manage backupset reenumeration for " + backupsetname);
                    }
                    objUtil.Write_Trace("ParseBkpsetData RefreshCDPDictionary.");
                    // The CDP dictionary is refreshed on a new thread that is not awaited, so this
                    // method returns while the refresh may still run.
                    Thread cdpBkpExcludeThread = new Thread(CDPBkpsetUtil.Instance.RefreshCDPDictionary);
                    cdpBkpExcludeThread.Start();
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// For each profile of the user, each item is cloned, its bksetname gets "_" plus the
        /// profile name, and it is passed on its own to ParseJsonSchedulerData with the master flag
        /// set, so lock bits are not checked.
        /// </summary>
        public void ParaseBkpsetPropagationJsonData(string username, object data, bool forceupdate)
        {
            List<string> profileList = new List<string>();
            try
            {
                var loggedInUsers = objUtil.GetLoggedInProfileUsers();
                foreach (var pItem in loggedInUsers)
                {
                    // Only the stored value is lowercased, so username must already be lowercase
                    // to match.
                    if (pItem.Value.ToLowerInvariant() == username)
                    {
                        profileList.Add(pItem.Key);
                    }
                }
                foreach (string profilename in profileList)
                {
                    foreach (JToken item in data as JArray)
                    {
                        // Cloning keeps the caller's array unchanged while the name is suffixed
                        // per profile. For example "Default BackupSet" becomes "Default
                        // BackupSet_p1" for p1 and "Default BackupSet_p2" for p2.
                        JToken schitem = item.DeepClone();
                        schitem["bksetname"] = item["bksetname"]?.ToString() + "_" + profilename;
                        JArray schdata = new JArray(schitem);
                        ParseJsonSchedulerData(username, profilename, schdata, true);
                    }
                }
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("ParaseSchPropagationJsonData: " + ex.Message);
            }
        }

        /// <summary>
        /// Applies a text propagation payload of lines with type, id, key and value to each profile
        /// of the user. A line is applied only when its id differs from the one stored in the
        /// profile's WEBMANAGEINI. Value changes are applied only once UpdatePersistant is "1".
        /// This method sets UpdatePersistant to "1" after each profile, so on the first run the ids
        /// are recorded but the values are not applied.
        /// </summary>
        public void ParasePropagationData(string username, string data, bool forceupdate)
        {
            List<string> profileList = new List<string>();
            string Lockinfo = objUtil.GetRemoteManageLockSettings(username);
            string remotemanage_disable = string.Empty;
            //parse propagation for username
            try
            {
                // An optional users="a, b" attribute limits who receives the payload. Entries are
                // trimmed and compared exactly. With no users attribute, every user is accepted.
                var users = Util.GetAttributeValue("users=\"", data);
                if (!String.IsNullOrEmpty(users))
                {
                    string[] pUsersArray = users.Split(new char[] { ',' }).Select(item => item.Trim()).ToArray();
                    // The user continues when the list holds "all" or their exact name. For
                    // example users="all" or users="u1, u2" accepts u1, while users="U1" does not.
                    if (Array.IndexOf(pUsersArray, "all") < 0 && Array.IndexOf(pUsersArray, username) < 0)
                    {
                        return;//Incase propagation users doesnt cointain user return
                    }
                }

                // Only profiles whose logged-in user matches the lowercased stored name are
                // updated, so username must be lowercase here too.
                var loggedInUsers = objUtil.GetLoggedInProfileUsers();
                foreach (var pItem in loggedInUsers)
                {
                    if (pItem.Value.ToLowerInvariant() == username)
                    {
                        profileList.Add(pItem.Key);
                    }
                }

                foreach (string profilename in profileList)
                {

                    Util objUtilMsg = new Util(APPPATH, EXEPATH, profilename);
                    // RemoteManage is read again for each profile through a Util bound to that
                    // profile.
                    objUtilMsg.ReadUserProfile(APPPATH + IBCOMMON + "\\" + username.Trim() + "\\", IBWINSERVERINI, ELMERAIDRIVE, "RemoteManage", ref remotemanage_disable);
                    // A profile is skipped when RemoteManage reads "0", which ParseStatus writes
                    // on disable="1". forceupdate overrides this.
                    if (remotemanage_disable != "0" || forceupdate)
                    {
                        string[] splitArr = { "\r\n" };
                        // Lines are split only on the two-character CRLF sequence, so lines joined
                        // by a bare LF stay together and are read as one line.
                        string[] dataarr = data.Split(splitArr, StringSplitOptions.RemoveEmptyEntries);
                        foreach (string line in dataarr)
                        {

                            var Type = Util.GetAttributeValue("type=\"", line);
                            if (!string.IsNullOrEmpty(Type))
                            {
                                var ID = Util.GetAttributeValue("id=\"", line);
                                var Key = Util.GetAttributeValue("key=\"", line);
                                var Value = Util.GetAttributeValue("value=\"", line);
                                string Exisitingvalue = string.Empty;
                                // For keys that have a lock bit, the lock string is first passed
                                // through CheckLockBitIndex. The line is then skipped when the
                                // character at that key's index is '1'.
                                if (RemoteUtil.LockBitInfo.ContainsKey(Key))
                                {
                                    Lockinfo = RemoteUtil.CheckLockBitIndex(Lockinfo, Key);
                                    if (Lockinfo[RemoteUtil.LockBitInfo[Key]] == '1')
                                    {
                                        continue;//If remote is locked do not change value
                                    }
                                }
                                switch (Type.ToLowerInvariant())
                                {
                                    // Scheduler lines are keyed for change detection by the lock
                                    // prefix, key and user, for example "dfreq_u1", and applied
                                    // through the text scheduler parser.
                                    case "sch":
                                        {
                                            var Reference = string.Empty;
                                            var Bkpsetname = Util.GetAttributeValue("bksetname=\"", line);
                                            if (string.IsNullOrEmpty(Bkpsetname))
                                            {
                                                // Without a backup set name, only desknoti and
                                                // misssch lines are used. They are keyed as
                                                // "<key>_<user>" because they are settings shared by
                                                // all sets.
                                                if (!Key.Contains("desknoti") && !Key.Contains("misssch"))
                                                    break;
                                                else
                                                    Reference = string.Concat(Key, "_", username);
                                            }
                                            else
                                            {
                                                // The prefix here uses Contains("Default"), not
                                                // StartsWith. For example "Old Default Set" with key
                                                // freq and user u1 gives "dfreq_u1".
                                                Reference = (Bkpsetname.Contains("Default") ? "d" : "l") + Key + "_" + username;
                                                var LockKey = (Bkpsetname.Contains("Default") ? "d" : "l") + Key;
                                                if (RemoteUtil.LockBitInfo.ContainsKey(LockKey) && Lockinfo[RemoteUtil.LockBitInfo[LockKey]] == '1')
                                                {
                                                    break;//If remote is locked do not change value
                                                }
                                            }
                                            objUtil.ReadUserProfile(APPPATH + IBCOMMON + "/" + profilename + "/", WEBMANAGEINI, ELMERAIDRIVE, Reference, ref Exisitingvalue);
                                            // Any difference counts as a change, including an
                                            // empty stored value the first time an id is seen.
                                            if (Exisitingvalue != ID)
                                            {
                                                string updatePersistant = string.Empty;
                                                objUtilMsg.ReadUserProfile(APPPATH + IBCOMMON + "\\" + username + "\\", IBWINSERVERINI, ELMERAIDRIVE, "UpdatePersistant", ref updatePersistant);
                                                if (updatePersistant == "1")
                                                {
                                                    // The line is rebuilt as a single item with the
                                                    // profile-suffixed set name. For example bksetname
                                                    // "Default BackupSet", key freq, value "daily" and
                                                    // profile p1 become <item bksetname="Default
                                                    // BackupSet_p1" freq="daily"/>.
                                                    string schdata = String.Format(@"<item bksetname=""{0}"" {1}=""{2}""/>", string.IsNullOrEmpty(Bkpsetname) ? string.Empty : Bkpsetname + "_" + Util.StripSpecialChars(profilename), Key, Value);//Updating the profilename for profile specific mapping in dedup
                                                    ParseSchedulerData(username, profilename, schdata, false);
                                                    objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + profilename + "\\", WEBMANAGEINI, ELMERAIDRIVE, "schdata", "1");
                                                }
                                                // The id is recorded even when UpdatePersistant was
                                                // not "1" and nothing was applied, so the same line
                                                // is not applied on a later run either.
                                                objUtil.WriteUserProfile(APPPATH + IBCOMMON + "/" + profilename + "/", WEBMANAGEINI, ELMERAIDRIVE, Reference, ID);
                                            }
                                        }
                                        break;
                                    // Settings lines are keyed as "set_<key>_<user>".
                                    case "set":
                                        {
                                            var Reference = "set_" + Key + "_" + username;
                                            objUtil.ReadUserProfile(APPPATH + IBCOMMON + "/" + profilename + "/", WEBMANAGEINI, ELMERAIDRIVE, Reference, ref Exisitingvalue);
                                            if (Exisitingvalue != ID)
                                            {
                                                // For settings, the id is stored before the
                                                // UpdatePersistant check, so on this path too it is
                                                // recorded whether or not the value is applied.
                                                objUtil.WriteUserProfile(APPPATH + IBCOMMON + "/" + profilename + "/", WEBMANAGEINI, ELMERAIDRIVE, Reference, ID);
                                                string updatePersistant = string.Empty;
                                                objUtilMsg.ReadUserProfile(APPPATH + IBCOMMON + "\\" + username + "\\", IBWINSERVERINI, ELMERAIDRIVE, "UpdatePersistant", ref updatePersistant);
                                                if (updatePersistant == "1")
                                                {
                                                    SettingsReadWrite settingsReadWrite = new SettingsReadWrite(APPPATH, EXEPATH);
                                                    string settingsformat = string.Format(@"<item {0}=""{1}""/>", Key, Value);
                                                    // The item is written as one attribute, <item
                                                    // key="value"/>. The two flags are false and true
                                                    // here, while the master path passes true and true.
                                                    settingsReadWrite.WritetoINI(settingsformat, username, profilename, false, true);
                                                    objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + profilename + "\\", WEBMANAGEINI, ELMERAIDRIVE, "settingsdata", "1");
                                                    SendDatatoClients(new RemoteManageSettingsCommand(username, profilename, string.Empty, string.Empty, "settingscmd", false) { ProfileName = profilename, IsProfileSpecific = true });
                                                    // Only a partial-exclude change queues enumeration
                                                    // of the profile's default set. Other settings just
                                                    // notify the clients.
                                                    if (settingsformat.Contains("lst_partexclude"))
                                                    {
                                                        RemoteLog.Write_Trace("Enumeration started in PPD");
                                                        FileEnumRequest fileEnumRequest = new FileEnumRequest(DEFAULTBKPSET + profilename, username, profilename, false, BackupSetChangeType.None, new List<string>(), false, EnumRequestSource.WEBMANAGE);
                                                        FileEnumHandler.Instance.EnqueueRequest(fileEnumRequest);
                                                    }
                                                }
                                            }
                                        }
                                        break;
                                    // Backup-set lines carry the set name in key and the content
                                    // lines in value.
                                    case "bkpset":
                                        {
                                            var Reference = string.Empty;
                                            var Bkpsetname = Key;

                                            if (string.IsNullOrEmpty(Bkpsetname))
                                            {
                                                break;
                                            }
                                            {
                                                // When APPID is not "4", every name maps to one of
                                                // two reference keys, by whether it contains
                                                // "Default", and gets the profile suffix. For
                                                // example "Default BackupSet" gives "defCont_u1" and
                                                // "Default BackupSet_p1".
                                                if (APPID != "4")
                                                {
                                                    Reference = (Bkpsetname.Contains("Default") ? "defCont" : "locCont") + "_" + username;
                                                    Bkpsetname = Bkpsetname + "_" + profilename;
                                                }
                                                else
                                                {
                                                    if (Bkpsetname.ToLowerInvariant().StartsWith("default"))
                                                    {
                                                        Reference = "defCont_" + username;
                                                        Bkpsetname = Bkpsetname + "_" + profilename;
                                                    }
                                                    else if (Bkpsetname.ToLowerInvariant().Equals("localbackupset"))
                                                    {
                                                        Reference = "locCont_" + username;
                                                        Bkpsetname = Bkpsetname + "_" + profilename;
                                                    }
                                                    else
                                                    {
                                                        // For APPID "4" and a name other than default or
                                                        // localbackupset, the reference is the name and user
                                                        // joined without a separator, and the set name keeps
                                                        // no profile suffix. For example "Work" and u1 give
                                                        // "Workv1"-style keys such as "Worku1".
                                                        Reference = Bkpsetname + username;
                                                    }
                                                }
                                            }
                                            objUtil.ReadUserProfile(APPPATH + IBCOMMON + "/" + profilename + "/", WEBMANAGEINI, ELMERAIDRIVE, Reference, ref Exisitingvalue);
                                            // The content is reapplied only when the id changed.
                                            // The id is stored after this block in either case.
                                            if (Exisitingvalue != ID)
                                            {
                                                string updatePersistant = string.Empty;
                                                objUtilMsg.ReadUserProfile(APPPATH + IBCOMMON + "\\" + username + "\\", IBWINSERVERINI, ELMERAIDRIVE, "UpdatePersistant", ref updatePersistant);
                                                if (updatePersistant == "1")
                                                {
                                                    var Existingcontent = string.Empty;
                                                    // The value attribute is read again from the line
                                                    // and applied with the master flag cleared, so the
                                                    // backup-set lock bit is checked inside.
                                                    ParsePropagateBkpSetData(username, profilename, Bkpsetname, Util.GetAttributeValue("value=\"", line), false);
                                                    objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + profilename + "\\", WEBMANAGEINI, ELMERAIDRIVE, "backupset", ref Existingcontent);
                                                    if (!string.IsNullOrEmpty(Existingcontent))
                                                    {
                                                        // The "backupset" key lists applied set names joined
                                                        // by "<<". For example "Default BackupSet_p1" plus a
                                                        // new "LocalBackupSet_p1" gives "Default
                                                        // BackupSet_p1<<LocalBackupSet_p1". A name already
                                                        // in the list is not added twice.
                                                        string[] Existingcontentarray = Existingcontent.Split(new string[] { "<<" }, StringSplitOptions.RemoveEmptyEntries);
                                                        if (!Existingcontentarray.Contains(Bkpsetname))
                                                        {
                                                            Existingcontent = Existingcontent + "<<" + Bkpsetname;
                                                            objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + profilename + "\\", WEBMANAGEINI, ELMERAIDRIVE, "backupset", Existingcontent);
                                                        }
                                                    }
                                                    else
                                                    {
                                                        objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + profilename + "\\", WEBMANAGEINI, ELMERAIDRIVE, "backupset", Bkpsetname);
                                                    }
                                                }
                                                objUtil.WriteUserProfile(APPPATH + IBCOMMON + "/" + profilename + "/", WEBMANAGEINI, ELMERAIDRIVE, Reference, ID);
                                            }

                                        }
                                        break;
                                    // Archive cleanup lines are keyed as "arch_<key>_<user>".
                                    case "arch_cleanup":
                                        {
                                            var Bkpsetname = "arch_" + Key + "_" + username;
                                            objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + profilename + "\\", WEBMANAGEINI, ELMERAIDRIVE, Bkpsetname, ref Exisitingvalue);
                                            if (Exisitingvalue != ID)
                                            {
                                                // Each line becomes a one-attribute cleanup item, so
                                                // Parsearchivecleanup writes only that one value and
                                                // leaves the other two cleanup values as they are.
                                                string archivecleanup = String.Format(@"<item cmd=""cleanup"" {0}=""{1}""/>", Key, Value);
                                                Parsearchivecleanup(username, profilename, archivecleanup);
                                                objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + profilename + "\\", WEBMANAGEINI, ELMERAIDRIVE, Bkpsetname, ID);
                                            }
                                        }
                                        break;

                                }
                            }
                        }

                        // Set after each processed profile. This is what lets later runs apply
                        // values and not just record ids.
                        objUtilMsg.WriteUserProfile(APPPATH + IBCOMMON + "\\" + username + "\\", IBWINSERVERINI, ELMERAIDRIVE, "UpdatePersistant", "1");
                    }
                }
                // True only when some data arrived and at least one profile was found. It is set
                // even if every line was skipped as unchanged or locked.
                RemoteUtil.IsDataPropagated = (!String.IsNullOrEmpty(data) && profileList.Count > 0);
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("ParasePropagationData: " + ex.ToString());
            }

        }

        /// <summary>
        /// Turns propagated content lines (path plus a trailing flag character) into add and remove
        /// lists for one backup set. Environment variables, root/user markers and special-folder
        /// names are resolved inside an impersonation scope for the profile user, then the set is
        /// updated, clients are notified, and enumeration and CDP refresh may follow.
        /// </summary>
        private void ParsePropagateBkpSetData(string username, string profilename, string backupsetname, string content, bool bCallfromMasterChannel)
        {
            List<string> lstbkpsetcontent = new List<string>();
            List<string> lstremovecontent = new List<string>();
            try
            {
                string lockinfo = objUtil.GetRemoteManageLockSettings(username);
                // Only non-master calls check the lock. The lock key is the set name without its
                // "_<profile>" suffix, for example "Default BackupSet_p1" is checked as "Default
                // BackupSet".
                if (!bCallfromMasterChannel)//Check lock is done by master user
                {
                    if (RemoteUtil.LockBitInfo.ContainsKey(backupsetname.Replace("_" + profilename, string.Empty)) && lockinfo[RemoteUtil.LockBitInfo[backupsetname.Replace("_" + profilename, string.Empty)]] == '1')
                    {
                        return;//If remote is locked do not change value
                    }
                }

                // Splitting on each newline character with empties removed gives one entry per
                // content line, whatever the line ending.
                List<string> contentInLines = content.Split(Environment.NewLine.ToCharArray(), StringSplitOptions.RemoveEmptyEntries).ToList();
                // A domain suffix on the profile name is removed before impersonation. For example
                // "p1.CORP" with domain CORP becomes "p1".
                string filteredProfileUserName = (System.Environment.UserDomainName != null && !String.IsNullOrEmpty(System.Environment.UserDomainName)) ? profilename.Replace("." + System.Environment.UserDomainName, string.Empty) : profilename;

                // The using block disposes the impersonation scope only after UpdateBackupSet has
                // run, so the folder lookups and the set update happen inside it.
                using (ImpersonationUtil.ImpersonateAsUser(Util.GetUpdatedProfileName(filteredProfileUserName)))
                {
                    RemoteLog.Write_Trace("[DOMAIN-AI] : " + System.Environment.UserDomainName);
                    RemoteLog.Write_Trace("[ORIGPNAME] : " + profilename);
                    RemoteLog.Write_Trace("[ENVPNAME] : " + filteredProfileUserName);
                    contentInLines.ForEach(item =>
                    {
                        // The last character is the flag: "0" means remove, anything else means
                        // add. For example "C:\\Data\\1" adds "C:\\Data\\" and "C:\\Old\\0"
                        // removes "C:\\Old\\".
                        var path = item.Substring(0, item.Length - 1);

                        // Repeated trailing backslashes collapse to one. For example "D:\\\\"
                        // becomes "D:\\".
                        if (path.EndsWith("\\"))
                        {
                            path = path.TrimEnd(new char[] { '\\' });
                            path += "\\";
                        }
                        bool isRemove = item.Substring(item.Length - 1, 1) == "0" ? true : false;
                        // The fallback for special folders is computed for every item. Names the
                        // mapper does not know come back lowercased and unchanged, with a
                        // backslash added.
                        string myContentSelection = SpecialFolderMapper(path.TrimEnd(new char[] { '\\' }).ToLowerInvariant()) + "\\";
                        RemoteLog.Write_Trace("path : " + path);
                        // A path that starts with '%' and ends with '\\' is treated as an
                        // environment-variable path.
                        if (!string.IsNullOrEmpty(path) && path.StartsWith("%") && (path.EndsWith("\\")))
                        {
                            if (path.EndsWith("\\"))
                            {
                                path = path.TrimEnd(new char[] { '\\' });
                            }
                            // Only a whole-variable path such as "%APPDATA%\\" is expanded. A path
                            // like "%APPDATA%\\Sub\\" does not end in '%' after trimming, so it is
                            // dropped by the return below.
                            if (path.EndsWith("%"))
                            {
                                path = path.TrimEnd(new char[] { '%' });
                                path = path.TrimStart(new char[] { '%' });
                                try
                                {
                                    path = path.Trim();
                                    string env_val = Environment.GetEnvironmentVariable(path);//Get Env variable value
                                    RemoteLog.Write_Trace("[ENVPATH] " + env_val + "bkpset : " + path + "bkplength : " + path.Length.ToString());
                                    // When the first lookup finds nothing, the variable is looked
                                    // up for the user, then the process, then the machine, and the
                                    // first non-empty value wins.
                                    if (String.IsNullOrEmpty(env_val)) env_val = Environment.GetEnvironmentVariable(path, EnvironmentVariableTarget.User);
                                    if (String.IsNullOrEmpty(env_val)) env_val = Environment.GetEnvironmentVariable(path, EnvironmentVariableTarget.Process);
                                    if (String.IsNullOrEmpty(env_val)) env_val = Environment.GetEnvironmentVariable(path, EnvironmentVariableTarget.Machine);
                                    RemoteLog.Write_Trace("[ENVPATHVAL] " + env_val);
                                    // An unknown variable keeps its bare name, so "%NOPE%\\" is
                                    // stored as "NOPE\\".
                                    path = (string.IsNullOrEmpty(env_val) ? path : env_val) + "\\";
                                }
                                catch (Exception ex)
                                {
                                }
                                if (!isRemove)
                                    lstbkpsetcontent.Add(path);
                                else
                                    lstremovecontent.Add(path);
                                return;
                            }
                            // A '%'-path that did not end in '%' is left out of both lists.
                            return;
                        }
                        else if ((!string.IsNullOrEmpty(path) && path.ToLowerInvariant() == @"root\") || path.ToLowerInvariant() == @"user\")
                        {
                            List<string> root = GetAllMatchingPaths(path.ToLowerInvariant());
                            if (!isRemove)
                                lstbkpsetcontent.AddRange(root);
                            else
                                lstremovecontent.AddRange(root);
                            return;
                        }
                        else if (path.TrimEnd(new char[] { '\\' }).ToLowerInvariant() == "my music" || path.TrimEnd(new char[] { '\\' }).ToLowerInvariant() == "my video" || path.TrimEnd(new char[] { '\\' }).ToLowerInvariant() == "my pictures")
                        {
                            string specialFolderPath = objUtil.GetSpecialFolder(profilename, path);
                            if (string.IsNullOrEmpty(specialFolderPath))
                                specialFolderPath = myContentSelection;
                            else
                                specialFolderPath += @"\";
                            if (!isRemove)
                                lstbkpsetcontent.Add(specialFolderPath);
                            else
                                lstremovecontent.Add(specialFolderPath);
                            return;
                        }
                        else if (path.TrimEnd(new char[] { '\\' }).ToLowerInvariant() == "my documents")
                        {
                            // My Documents is looked up under the name "Personal" and falls back
                            // the same way.
                            string specialFolderPath = objUtil.GetSpecialFolder(profilename, "Personal");
                            if (string.IsNullOrEmpty(specialFolderPath))
                                specialFolderPath = myContentSelection;
                            else
                                specialFolderPath += @"\";
                            if (!isRemove)
                                lstbkpsetcontent.Add(specialFolderPath);
                            else
                                lstremovecontent.Add(specialFolderPath);
                            return;
                        }
                        else if (path.TrimEnd(new char[] { '\\' }).ToLowerInvariant() == "my desktop")
                        {
                            string specialFolderPath = objUtil.GetSpecialFolder(profilename, "Desktop");
                            if (string.IsNullOrEmpty(specialFolderPath))
                                specialFolderPath = myContentSelection;
                            else
                                specialFolderPath += @"\";
                            if (!isRemove)
                                lstbkpsetcontent.Add(specialFolderPath);
                            else
                                lstremovecontent.Add(specialFolderPath);
                            return;
                        }
                        else if (path.TrimEnd(new char[] { '\\' }).ToLowerInvariant() == "downloads" || path.TrimEnd(new char[] { '\\' }).ToLowerInvariant() == "download")
                        {
                            // Downloads is looked up in three steps: the profile folder for a
                            // fixed folder identifier, then GetDownloadPath, then the mapper. The
                            // mapper has no downloads case, so the last fallback is "downloads\\".
                            // A path found by either lookup gets a trailing backslash.
                            string specialFolderPath = objUtil.GetSpecialFolder(profilename, "{374DE290-123F-4565-9164-39C4925E467B}");
                            if (string.IsNullOrEmpty(specialFolderPath))
                                specialFolderPath = GetDownloadPath();
                            if (string.IsNullOrEmpty(specialFolderPath))
                                specialFolderPath = myContentSelection;
                            else
                                specialFolderPath += @"\";
                            if (!isRemove)
                                lstbkpsetcontent.Add(specialFolderPath);
                            else
                                lstremovecontent.Add(specialFolderPath);
                            return;
                        }
                        // Any other path is used as given, with its trailing backslash kept.
                        if (!isRemove)
                            lstbkpsetcontent.Add(path);
                        else
                            lstremovecontent.Add(path);
                    });
                    // Both lists go to UpdateBackupSet in one call, inside the impersonation
                    // scope.
                    objUtil.UpdateBackupSet(backupsetname, username, profilename, lstbkpsetcontent, lstremovecontent);
                }
                // Notification, enumeration and CDP refresh happen after the scope is disposed. An
                // exception before this point skips all three, without a log entry.
                SendDatatoClients(new RemoteManageBkpSetCommand(username, backupsetname, profilename, "BkpsetCmd") { ProfileName = profilename, IsProfileSpecific = true });
                // Same rule as for text set requests: thin client, or dedup user with a set name
                // starting "default".
                if (Util.IsThinClient || (UtilDedup.Instance.IsDedupServerUser(username) && (backupsetname.ToLowerInvariant().StartsWith("default"))))
                {
                    FileEnumRequest fileEnumRequest = new FileEnumRequest(backupsetname, username, profilename, false, BackupSetChangeType.None, new List<string>(), false, EnumRequestSource.WEBMANAGE);
                    FileEnumHandler.Instance.EnqueueRequest(fileEnumRequest);
                    objUtil.Write_Trace("Remote Manage Propagate backupset reenumeration for " + backupsetname);
                }
                objUtil.Write_Trace("ParsePropagateBkpSetData RefreshCDPDictionary.");
                Thread cdpBkpExcludeThread = new Thread(CDPBkpsetUtil.Instance.RefreshCDPDictionary);
                cdpBkpExcludeThread.Start();
            }
            catch (Exception ex)
            {
            }

        }
        /// <summary>
        /// Returns a per-user default download directory from the registry value, or the user
        /// profile folder plus "\\downloads" when that value is missing or empty. On an exception
        /// it logs and returns whatever path held at that moment.
        /// </summary>
        string GetDownloadPath()
        {
            string path = string.Empty;
            try
            {

                RegistryKey regKey = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Internet Explorer\\Main");
                if (regKey != null)
                {
                    path = (string)regKey.GetValue("Default Download Directory");
                }
                if (string.IsNullOrEmpty(path))
                    path = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) + "\\downloads";
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("Exception occured in GetDownloadPath");
            }
            return path;
        }
        /// <summary>
        /// Expands the "user\\" and "root\\" markers into real paths. Any other key returns an
        /// empty list, and an exception returns what had been collected so far.
        /// </summary>
        private List<string> GetAllMatchingPaths(string key)
        {
            List<string> drives = new List<string>();
            try
            {
                switch (key)
                {
                    case @"user\":
                        {
                            // The user folder is taken as the parent of the Desktop folder, with a
                            // backslash added. An empty result falls back to the marker itself.
                            string userpath = Directory.GetParent(Environment.GetFolderPath(Environment.SpecialFolder.Desktop)).FullName;
                            RemoteLog.Write_Trace("[userpath] " + userpath);
                            if (!string.IsNullOrEmpty(userpath)) { var _my = userpath + @"\"; userpath = _my; }
                            else { userpath = key; }
                            drives.Add(userpath);
                        }
                        break;
                    case @"root\":
                        // Only drives of type Fixed are listed, each by its root name such as
                        // "C:\\". Removable and network drives are not included.
                        var allDriveNames = DriveInfo.GetDrives().Where(x => x.DriveType == DriveType.Fixed).Select(y => y.Name);
                        if (allDriveNames.Any())
                        {
                            drives.AddRange(allDriveNames);
                        }
                        else
                        {
                            // With no fixed drives, the marker "root\\" itself is returned, so the
                            // set still gets one entry.
                            drives.Add(key);
                        }
                        break;
                }
            }
            catch
            { }
            return drives;
        }
        /// <summary>
        /// Maps the five lowercase special-folder names to folders of the current environment,
        /// logging each result. Any other name, including "downloads", is returned unchanged.
        /// </summary>
        private string SpecialFolderMapper(string name)
        {
            switch (name)
            {
                case "my music":
                    name = Environment.GetFolderPath(Environment.SpecialFolder.MyMusic);
                    RemoteLog.Write_Trace("[SPECIAL] My music path : " + name);
                    break;
                case "my video":
                    name = Environment.GetFolderPath(Environment.SpecialFolder.MyVideos);
                    RemoteLog.Write_Trace("[SPECIAL] My video path : " + name);
                    break;
                case "my pictures":
                    name = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
                    RemoteLog.Write_Trace("[SPECIAL] My pictures path : " + name);
                    break;
                case "my documents":
                    name = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                    RemoteLog.Write_Trace("[SPECIAL] My documents path : " + name);
                    break;
                case "my desktop":
                    name = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                    RemoteLog.Write_Trace("[SPECIAL] My desktop path : " + name);
                    break;
                default:
                    break;
            }
            return name;
        }
        /// <summary>
        /// Applies a master propagation payload, compressed before it arrives. For a memory call
        /// the text is either a pusers header followed by item lines or a set of lock lines.
        /// Otherwise it is XML read by GetUserInfoFromXML. The collected items go to the
        /// per-profile applier, and masterpropinstall is then set to "update" in the shared ini.
        /// </summary>
        public void ParaseMasterPropagationData(string username, string data, bool IsMemoryCall)
        {
            try
            {
                data = Util.DecompressString(data);

                if (IsMemoryCall)
                {
                    string[] splitArr = { "\r\n" };
                    string[] dataarr = data.Split(splitArr, StringSplitOptions.RemoveEmptyEntries);
                    List<MasterPropInfo> Lstmasterpropinfo = new List<MasterPropInfo>();
                    // A first line with pusers marks an item payload. Its remaining lines are
                    // items with key, value, bksetname, id and type.
                    if (dataarr[0].Contains("pusers=\""))
                    {
                        // The user continues when pusers lists their name (case-insensitive) or is
                        // exactly "all" in any case. For example pusers="U1,u2" accepts u1.
                        if (!Util.GetAttributeValue("pusers=\"", dataarr[0]).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Any(k => k.ToLowerInvariant() == username.ToLowerInvariant()) && Util.GetAttributeValue("pusers=\"", dataarr[0]).ToLowerInvariant() != "all")
                            return;
                        for (int iteration = 1; iteration < dataarr.Length; iteration++)
                        {
                            RemoteLog.Write_Trace("MP: " + dataarr[iteration]);
                            MasterPropInfo objmasterpropinfo = new MasterPropInfo();
                            objmasterpropinfo.AttributeName = Util.GetAttributeValue("key=\"", dataarr[iteration]);
                            objmasterpropinfo.Value = Util.GetAttributeValue("value=\"", dataarr[iteration]);
                            objmasterpropinfo.BkpsetName = Util.GetAttributeValue("bksetname=\"", dataarr[iteration]);
                            objmasterpropinfo.ID = Util.GetAttributeValue("id=\"", dataarr[iteration]);
                            objmasterpropinfo.Type = Util.GetAttributeValue("type=\"", dataarr[iteration]);
                            Lstmasterpropinfo.Add(objmasterpropinfo);
                        }
                    }
                    else
                    {
                        // Without a header, each line is a lock item addressed by lousers or
                        // ulusers.
                        foreach (string line in dataarr)
                        {
                            string pusers = string.Empty;
                            if (line.Contains("lousers=\""))
                            {
                                pusers = Util.GetAttributeValue("lousers=\"", line);
                            }
                            else if (line.Contains("ulusers=\""))
                            {
                                pusers = Util.GetAttributeValue("ulusers=\"", line);
                            }
                            else
                            {
                                RemoteLog.Write_Trace("ParaseMasterPropagationData: Invalid Key");
                            }

                            // A line with neither attribute leaves pusers empty, matches no user
                            // and is not "all", so it is skipped after the log entry. Here "all"
                            // must be lowercase.
                            if (!pusers.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Any(k => k.ToLowerInvariant() == username.ToLowerInvariant()) && pusers != "all")
                                continue;

                            MasterPropInfo objmasterpropinfo = new MasterPropInfo();
                            objmasterpropinfo.AttributeName = Util.GetAttributeValue("key=\"", line);
                            objmasterpropinfo.Value = Util.GetAttributeValue("value=\"", line);
                            // Lock lines get no id. The lock case applies them every time, without
                            // comparing ids.
                            objmasterpropinfo.Type = "lock";
                            Lstmasterpropinfo.Add(objmasterpropinfo);
                        }
                    }

                    // When no lines are addressed to this user, nothing is applied.
                    // masterpropinstall is still written below.
                    if (Lstmasterpropinfo.Count > 0)
                        ParaseMasterPropagationData(username, Lstmasterpropinfo);
                }
                else
                {
                    RemoteLog.Write_Trace("[Persistant] : Entered.");
                    List<MasterPropInfo> objmasterpropinfoList = new List<MasterPropInfo>();
                    MasterPropInfo objmasterpropinfo = new MasterPropInfo();
                    objmasterpropinfo.AttributeName = "lock";
                    objmasterpropinfo.Type = "lock";
                    // A fallback lock item whose value is a string of '0' characters. With key
                    // "lock" it replaces the whole lock string.
                    objmasterpropinfo.Value = "00000000000000000000000";
                    if (GetUserInfoFromXML(username, data, out objmasterpropinfoList))
                    {


                        // The all-zero lock item is added only when the user's XML has no lock
                        // item. Locks are therefore reset when the master data no longer carries
                        // them.
                        if (!objmasterpropinfoList.Any(item => (item.Type.ToLowerInvariant() == "lock")))
                        {
                            objmasterpropinfoList.Add(objmasterpropinfo);
                        }
                        ParaseMasterPropagationData(username, objmasterpropinfoList);
                    }
                    else
                    {
                        // When the XML has no entry for the user or fails to parse, the zero lock
                        // item is still applied, together with any items read before the failure.
                        objmasterpropinfoList.Add(objmasterpropinfo);
                        ParaseMasterPropagationData(username, objmasterpropinfoList);
                        RemoteLog.Write_Trace("Master prop xml parsing failed for " + username);
                    }
                }
                // Written at the end of every call that does not throw. The install case reads
                // this value during the call, so a reinstall runs only if an earlier call had
                // already stored "update".
                objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "masterpropinstall", "update");
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("ParaseMasterPropagationData: " + ex.Message);

            }
        }

        /// <summary>
        /// Applies each master item to every profile logged in for the user. ID changes are tracked
        /// in MASTERPROPINI. Unlike ParasePropagationData there is no lock check, UpdatePersistant
        /// is not required, and the user name is compared case-insensitively.
        /// </summary>
        private void ParaseMasterPropagationData(string username, List<MasterPropInfo> lstmasterinfo)
        {
            List<string> profileList = new List<string>();
            try
            {
                var loggedInUsers = objUtil.GetLoggedInProfileUsers();
                foreach (var pItem in loggedInUsers)
                {
                    if (pItem.Value.ToLowerInvariant() == username.ToLowerInvariant())
                    {
                        profileList.Add(pItem.Key);
                    }
                }
                foreach (string profilename in profileList)
                {
                    Util objUtilMsg = new Util(APPPATH, EXEPATH, profilename);
                    foreach (var minfo in lstmasterinfo)
                    {
                        var Type = minfo.Type;
                        var ID = minfo.ID;
                        var Key = minfo.AttributeName;
                        var Value = minfo.Value;
                        string Exisitingvalue = string.Empty;
                        // A null Type throws here, and the outer catch ends processing for the
                        // remaining items and profiles.
                        switch (Type.ToLowerInvariant())
                        {
                            case "sch":
                                {
                                    var Reference = string.Empty;
                                    var Bkpsetname = minfo.BkpsetName;
                                    if (string.IsNullOrEmpty(Bkpsetname))
                                    {
                                        if (!Key.Contains("desknoti") && !Key.Contains("misssch"))
                                            break;
                                        else
                                            Reference = Key + "_" + username;
                                    }
                                    else
                                    {
                                        Reference = (Bkpsetname.Contains("Default") ? "d" : "l") + Key + "_" + username;
                                    }
                                    // Scheduler change detection uses MASTERPROPINI and the same
                                    // reference keys as the web-manage path, for example
                                    // "dfreq_u1".
                                    objUtil.ReadUserProfile(APPPATH + IBCOMMON + "/" + profilename + "/", MASTERPROPINI, ELMERAIDRIVE, Reference, ref Exisitingvalue);
                                    if (Exisitingvalue != ID)
                                    {
                                        string schdata = string.Format(@"<item bksetname=""{0}"" {1}=""{2}""/>", (string.IsNullOrEmpty(Bkpsetname) ? string.Empty : Bkpsetname + "_" + Util.StripSpecialChars(profilename)), Key, Value);
                                        // Master scheduler items pass true, so lock bits do not
                                        // block them, and they apply at once without the
                                        // UpdatePersistant check.
                                        ParseSchedulerData(username, profilename, schdata, true);
                                        objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + profilename + "\\", MASTERPROPINI, ELMERAIDRIVE, "schdata", "1");
                                        objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + profilename + "\\", MASTERPROPINI, ELMERAIDRIVE, Reference, ID);
                                    }
                                }
                                break;
                            case "set":
                                {
                                    var Reference = "set_" + Key + "_" + username;
                                    objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + profilename + "/", MASTERPROPINI, ELMERAIDRIVE, Reference, ref Exisitingvalue);
                                    if (Exisitingvalue != ID)
                                    {
                                        objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + profilename + "\\", MASTERPROPINI, ELMERAIDRIVE, Reference, ID);

                                        SettingsReadWrite settingsReadWrite = new SettingsReadWrite(APPPATH, EXEPATH);
                                        string settingsformat = string.Format(@"<item {0}=""{1}""/>", Key, Value);
                                        // Settings are written as a one-attribute item with both
                                        // flags true. A partial-exclude change again queues
                                        // enumeration of the profile's default set.
                                        settingsReadWrite.WritetoINI(settingsformat, username, profilename, true, true);
                                        objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + profilename + "\\", MASTERPROPINI, ELMERAIDRIVE, "settingsdata", "1");
                                        SendDatatoClients(new RemoteManageSettingsCommand(username, profilename, string.Empty, string.Empty, "settingscmd", false) { ProfileName = profilename, IsProfileSpecific = true });
                                        if (settingsformat.Contains("lst_partexclude"))
                                        {
                                            RemoteLog.Write_Trace("Enumeration started in PMPD");
                                            FileEnumRequest fileEnumRequest = new FileEnumRequest(DEFAULTBKPSET + profilename, username, profilename, false, BackupSetChangeType.None, new List<string>(), false, EnumRequestSource.WEBMANAGE);
                                            FileEnumHandler.Instance.EnqueueRequest(fileEnumRequest);
                                        }
                                    }
                                }
                                break;
                            case "bkpset":
                                {
                                    var Reference = string.Empty;
                                    // Any attribute name containing "Default" becomes "Default
                                    // BackupSet" before the profile suffix is added. For example
                                    // "Default BackupSet Old" and profile p1 give "Default
                                    // BackupSet_p1".
                                    var Bkpsetname = minfo.AttributeName.Contains("Default") ? "Default BackupSet" : minfo.AttributeName;

                                    if (string.IsNullOrEmpty(Bkpsetname))
                                    {
                                        break;
                                    }
                                    {
                                        if (APPID != "4")
                                        {
                                            Reference = (Bkpsetname.Contains("Default") ? "defCont" : "locCont") + "_" + username;
                                            Bkpsetname = Bkpsetname + "_" + profilename;
                                        }
                                        else
                                        {
                                            if (Bkpsetname.ToLowerInvariant().StartsWith("default"))
                                            {
                                                Reference = "defCont_" + username;
                                                Bkpsetname = Bkpsetname + "_" + profilename;
                                            }
                                            else if (Bkpsetname.ToLowerInvariant().Equals("localbackupset"))
                                            {
                                                Reference = "locCont_" + username;
                                                Bkpsetname = Bkpsetname + "_" + profilename;
                                            }
                                            else
                                            {
                                                Reference = Bkpsetname + username;
                                            }
                                        }
                                    }

                                    objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + profilename + "\\", MASTERPROPINI, ELMERAIDRIVE, Reference, ref Exisitingvalue);
                                    if (Exisitingvalue != ID)
                                    {
                                        // Content is applied with the master flag true, so the
                                        // backup-set lock is not checked.
                                        ParsePropagateBkpSetData(username, profilename, Bkpsetname, minfo.Value, true);
                                        var allbkpsets = string.Empty;
                                        objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + profilename + "\\", MASTERPROPINI, ELMERAIDRIVE, "backupset", ref allbkpsets);
                                        if (!string.IsNullOrEmpty(allbkpsets))
                                        {
                                            string[] Existingcontentarray = allbkpsets.Split(new string[] { "<<" }, StringSplitOptions.RemoveEmptyEntries);
                                            if (!Existingcontentarray.Contains(Bkpsetname))
                                            {
                                                allbkpsets = allbkpsets + "<<" + Bkpsetname;
                                                objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + profilename + "\\", MASTERPROPINI, ELMERAIDRIVE, "backupset", allbkpsets);
                                            }
                                        }
                                        else
                                        {
                                            objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + profilename + "\\", MASTERPROPINI, ELMERAIDRIVE, "backupset", Bkpsetname);
                                        }
                                        objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + profilename + "\\", MASTERPROPINI, ELMERAIDRIVE, Reference, ID);
                                    }
                                }
                                break;
                            // Updates one character of the user's lock string file, or replaces
                            // the whole string when the key is "lock". It then tells clients to
                            // reload locks for the user, not just the profile.
                            case "lock":
                                {
                                    string Adminall = string.Empty;
                                    // The key of a single lock item is read as the character
                                    // position to set.
                                    int locationstring = Convert.ToInt16(Util.ConvertToType(("int16"), Key));
                                    if (Util.FileExists(APPPATH + IBCOMMON + "\\" + username + "\\adminall"))
                                    {
                                        Util.FileReadLineAll(APPPATH + IBCOMMON + "\\" + username + "\\", "adminall", true, Encoding.UTF8, 1, ref Adminall);
                                    }
                                    // With no file, or an empty one, the starting string is 40 '0'
                                    // characters.
                                    if (string.IsNullOrEmpty(Adminall))
                                        Adminall = "0000000000000000000000000000000000000000";
                                    StringBuilder AdminallStrbuild = new StringBuilder(Adminall);
                                    if (Key.ToLowerInvariant() != "lock")
                                    {
                                        // A short string is padded with '0' so the position
                                        // exists. For example length 40 and position 45 gives
                                        // countleft 5, six zeros are appended, length becomes 46
                                        // and index 45 can be set.
                                        if (AdminallStrbuild.Length <= locationstring)
                                        {
                                            int countleft = locationstring - AdminallStrbuild.Length;
                                            AdminallStrbuild.Append('0', countleft + 1);
                                        }
                                        // Only the first character of Value is stored at that
                                        // position.
                                        AdminallStrbuild[locationstring] = Value[0];
                                    }
                                    else
                                    {
                                        AdminallStrbuild = new StringBuilder(Value);
                                    }

                                    // The file sits in the user's folder, so every profile of that
                                    // user shares it, and it is rewritten once per profile.
                                    objUtil.WriteFile(APPPATH + IBCOMMON + "\\" + username + "\\", "adminall", AdminallStrbuild.ToString(), Encoding.UTF8);

                                    SendDatatoClients(new RemoteManageLockCommand(username, "lockcmd") { ProfileName = profilename, IsProfileSpecific = false });
                                }
                                break;
                            case "noti":
                                {
                                    // The value is stored in the user's IBWINSERVERINI with no id
                                    // check, so it is rewritten on every call.
                                    objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + username + "\\", IBWINSERVERINI, ELMERAIDRIVE, "MSPALERTBLOCK", Value);

                                }
                                break;
                            // Reinstalls the desktop application when the item's id is numerically
                            // greater than the last one recorded for the profile and
                            // masterpropinstall already reads "update".
                            case "install":
                                {
                                    string install = string.Empty;
                                    int currid = 0;
                                    int previd = 0;
                                    try
                                    {
                                        var Bkpsetname = "set_" + Key + "_" + username;
                                        objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + profilename + "\\", MASTERPROPINI, ELMERAIDRIVE, Bkpsetname, ref Exisitingvalue);
                                        // Ids that are missing or non-numeric parse as 0, so a
                                        // first valid id such as "3" beats an empty stored id.
                                        Int32.TryParse(Exisitingvalue, out previd);
                                        Int32.TryParse(ID, out currid);
                                        objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "masterpropinstall", ref install);
                                        RemoteLog.Write_Trace("[BEFORE REMOTEINSTALL] :CurrentID : " + currid + ", PreviousID : " + Exisitingvalue + ", INSTALL : " + install);
                                        // The comparison is numeric, not a string compare. For
                                        // example stored 7 with incoming 9 records 9. Incoming 7
                                        // or 5 is logged as failed and nothing changes.
                                        if (currid > previd)
                                        {
                                            objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + profilename + "\\", MASTERPROPINI, ELMERAIDRIVE, Bkpsetname, ID);
                                            // The new id is recorded even when the reinstall is
                                            // not started because masterpropinstall is not
                                            // "update".
                                            if (install == "update")
                                            {
                                                ReinstallDesktopApp(profilename, false);
                                            }
                                        }
                                        else
                                        {
                                            RemoteLog.Write_Trace("[FAILED REMOTEINSTALLATION] :CurrentID : " + currid + ", PreviousID : " + Exisitingvalue + ", INSTALL : " + install);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        RemoteLog.Write_Trace("[FAILED REMOTEINSTALLATION] exception occured.\n" + ex.Message + "\n" + ex.StackTrace);
                                    }
                                }
                                break;
                            case "arch_cleanup":
                                {
                                    var Bkpsetname = "arch_" + Key + "_" + username;
                                    objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + profilename + "\\", MASTERPROPINI, ELMERAIDRIVE, Bkpsetname, ref Exisitingvalue);
                                    if (Exisitingvalue != ID)
                                    {
                                        string archivecleanup = String.Format(@"<item cmd=""cleanup"" {0}=""{1}""/>", Key, Value);
                                        Parsearchivecleanup(username, profilename, archivecleanup);
                                        objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + profilename + "\\", MASTERPROPINI, ELMERAIDRIVE, Bkpsetname, ID);
                                    }
                                }
                                break;
                        }
                    }
                    // Marks the user as ready for persistent updates after each profile, as
                    // ParasePropagationData does.
                    objUtilMsg.WriteUserProfile(APPPATH + IBCOMMON + "\\" + username + "\\", IBWINSERVERINI, ELMERAIDRIVE, "UpdatePersistant", "1");
                }
                // True when any item was collected and a profile was found, even if every item was
                // unchanged.
                RemoteUtil.IsDataPropagated = (lstmasterinfo.Count > 0 && profileList.Count > 0);
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("ParasePropagationData: " + ex.ToString());

            }
        }

        /// <summary>
        /// Finds the /Admin/User element whose id equals the user name and turns each child element
        /// into one item: the element name goes into AttributeName, and its id, type, bksetname and
        /// value attributes fill the other fields. Returns true for the first match and false when
        /// there is none, the data is empty, or parsing fails.
        /// </summary>
        bool GetUserInfoFromXML(string username, string data, out List<MasterPropInfo> lstSettingsInfo)
        {
            lstSettingsInfo = new List<MasterPropInfo>();
            try
            {
                if (!string.IsNullOrEmpty(data))
                {
                    XmlDocument objXmlDocument = new XmlDocument();
                    // With no resolver, external entities and DTDs referenced by the payload are
                    // not fetched while loading.
                    objXmlDocument.XmlResolver = null;
                    objXmlDocument.LoadXml(data);
                    foreach (XmlNode node in objXmlDocument.SelectNodes("/Admin/User"))
                    {
                        // The user id match is exact and case-sensitive, unlike the user matching
                        // in the other master paths.
                        if (node.Attributes["id"].Value == username)
                        {
                            foreach (XmlNode item in node.ChildNodes)
                            {
                                MasterPropInfo masterPropInfo = new MasterPropInfo();
                                // The element name becomes the key. For example <freq type="sch"
                                // id="4" value="daily"/> gives key "freq", type "sch", id "4" and
                                // value "daily".
                                masterPropInfo.AttributeName = item.Name;
                                foreach (XmlAttribute attribute in item.Attributes)
                                {
                                    // Attribute names are matched case-insensitively, so ID="4"
                                    // and id="4" both fill the id.
                                    if (String.Compare(attribute.Name, "id", true) == 0)
                                    {
                                        masterPropInfo.ID = attribute.Value;
                                    }
                                    if (String.Compare(attribute.Name, "type", true) == 0)
                                    {
                                        masterPropInfo.Type = attribute.Value;
                                    }
                                    if (String.Compare(attribute.Name, "bksetname", true) == 0)
                                    {
                                        masterPropInfo.BkpsetName = attribute.Value;
                                    }
                                    if (String.Compare(attribute.Name, "value", true) == 0)
                                    {
                                        masterPropInfo.Value = attribute.Value;
                                    }
                                }
                                lstSettingsInfo.Add(masterPropInfo);
                            }
                            // Only the first matching user element is used. Later duplicates are
                            // ignored.
                            return true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
            // On an exception the out list keeps any items added before it, and the caller adds
            // the zero lock item to them.
            return false;
        }
        #region RemoteInstall
        /// <summary>
        /// Reinstalls the desktop application. Unless isAutoUpdate is set, it runs at most once per
        /// day after the stored install date. It records which profile asked, flags a remote
        /// install, lists the profiles running the GUI, builds the installer command line by APPID,
        /// and starts the download and install.
        /// </summary>
        public void ReinstallDesktopApp(string profilename, bool isAutoUpdate = false)
        {
            string prevDate = string.Empty;
            DateTime prevDateTime = DateTime.Now;
            try
            {
                string procname = ResourceDictionary.Resources.GetResource("GUI_EXE_NAME");
                // The GUI executable name is lowercased and stripped of ".exe" because
                // GetProcessesByName takes the bare process name.
                procname = procname.ToLowerInvariant().Replace(".exe", string.Empty);
                objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "INSTALLEDDATE", ref prevDate);
                if (!string.IsNullOrEmpty(prevDate))
                {
                    prevDateTime = objUtil.GetDate(prevDate);
                }
                DateTime curdatetime = objUtil.GetDate(objUtil.FormatDate());
                // A remote reinstall is skipped when the current date is on or before the stored
                // INSTALLEDDATE. With no stored date, or for an auto update, it always proceeds.
                if (!isAutoUpdate && !string.IsNullOrEmpty(prevDate) && curdatetime.Date <= prevDateTime.Date)
                {
                    RemoteLog.Write_Trace(string.Format("Remote Install skipped: stprevDate = {0} prevDate = {1} curDate = {2}", prevDate, prevDateTime.Date.ToString(), curdatetime.Date.ToString()));
                    objUtil.Write_Software_Update_Trace(string.Format("Remote Install skipped: stprevDate = {0} prevDate = {1} curDate = {2}", prevDate, prevDateTime.Date.ToString(), curdatetime.Date.ToString()));
                    return;
                }
                RemoteLog.Write_Trace("Remote Install");
                var profileNames = Process.GetProcessesByName(procname).Select(proc => proc.WindowsIdentity().Name.Substring(proc.WindowsIdentity().Name.LastIndexOf(@"\") + 1)).ToArray();
                // These markers are written to the shared ini before the installer starts: the
                // profile name with special characters stripped, the remote install flag, and the
                // comma-joined list of running profiles.
                objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "Install", Util.StripSpecialChars(profilename));
                objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "REMOTEINSTALL", "1");
                objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "LAUNCHPROFILES", string.Join(",", profileNames));
                // Only auto updates set NotifyAutoUpdate. The flag is never cleared here.
                if (isAutoUpdate)
                    objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "NotifyAutoUpdate", "1");
                SetupDownloadManager setupDownloadManager = new SetupDownloadManager();
                // When APPID is "1" the install directory is passed explicitly with /silent.
                // Otherwise /verysilent is used with no directory. Both write their log to
                // InstallLogs.txt in the common folder.
                if (APPID == "1")
                {
                    setupDownloadManager.CommandlineAgs = "/DIR=\"" + EXEPATH + "\" /silent /" + "remote" + " " + "/LOG=\"" + APPPATH + IBCOMMON + "\\" + "InstallLogs.txt" + "\"";
                }
                else
                {
                    setupDownloadManager.CommandlineAgs = "/verysilent" + " " + "/" + "remote" + " " + "/LOG=\"" + APPPATH + IBCOMMON + "\\" + "InstallLogs.txt" + "\"";
                }
                setupDownloadManager.DownloadAndInsatll();
            }
            catch (Exception ex)
            {
                objUtil.Write_Software_Update_Trace("ReinstallDesktopApp: " + ex.Message);
            }
        }
        #endregion remote Install
        #endregion scheduler DataParsing
        /// <summary>
        /// Replaces the user's lock string file from a JSON lock item. The "lockinfo" property is
        /// used if present, otherwise "lock". Each holds a JSON string with time and value. A time
        /// that is not newer than the stored one is ignored.
        /// </summary>
        private void ParseJsonLockData(string username, string profilename, JArray content)
        {
            try
            {
                var data = content[0] as JObject;
                JObject lockinfo = new JObject();
                // When both properties are present, "lockinfo" wins. With neither, the method
                // returns without writing anything.
                if (data["lockinfo"] != null)
                {
                    lockinfo = JObject.Parse(data["lockinfo"].ToString());
                }
                else if (data["lock"] != null)
                {
                    lockinfo = JObject.Parse(data["lock"].ToString());
                }
                else return;

                var existing = string.Empty;
                // The last applied lock time is kept per profile in the "config" section of
                // WEBMANAGEINI, under "lockinfo_<user>".
                objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + profilename + "\\", WEBMANAGEINI, "config", "lockinfo_" + username, ref existing);
                if (!string.IsNullOrEmpty(existing))
                {
                    // Same rule as the settings path: stored 1700 with incoming 1700 is ignored,
                    // and 1701 is applied.
                    if ((long.Parse(lockinfo["time"].ToString()) - long.Parse(existing)) <= 0)
                        return;
                }
                objUtil.WriteFile(APPPATH + IBCOMMON + "\\" + username + "\\", "adminall", lockinfo["value"].ToString(), Encoding.UTF8);
                SendDatatoClients(new RemoteManageLockCommand(username, "lockcmd") { ProfileName = profilename, IsProfileSpecific = false });
                // The time is stored only after the file write and notification succeed, so if the
                // write throws, the same lock is accepted again on the next request.
                objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + profilename + "\\", WEBMANAGEINI, "config", "lockinfo_" + username, (lockinfo["time"].ToString()));
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("ParseJsonLockData: " + ex.Message);

            }

        }
        /// <summary>
        /// Stores archive cleanup values from JSON. Direct data is taken whole. Propagated data
        /// keeps only the three cleanup properties whose time is newer than the one stored. The
        /// remaining values are written to the user's IBWINSERVERINI and a cleanup command is sent.
        /// </summary>
        void ParseJsonArchivecleanup(string username, string profilename, object content, bool IsPropData)
        {
            try
            {
                Dictionary<string, string> cleanup;
                if (!IsPropData)
                {
                    cleanup = RemoteUtil.ConvertFromJObject(content);
                }
                else
                {
                    // Any other property of the propagated object is ignored.
                    List<string> archiveCleanupPropertyList = new List<string> { "arch_cleanup_checked", "freq_days", "freq_percent" };
                    var data = (content as JArray)[0] as JObject;
                    JObject jsonobj = new JObject();
                    JObject settings = new JObject(data.Properties().Where(iterator => archiveCleanupPropertyList.Contains(iterator.Name) && iterator.Value != null && !string.IsNullOrEmpty(iterator.Value.ToString())));
                    foreach (var iterator in settings)
                    {
                        try
                        {
                            var updated = JObject.Parse((iterator.Value.ToString()));
                            var existing = string.Empty;
                            // Cleanup times are kept in the "config" section of WEBMANAGEINI,
                            // under "<property>_<user>", for example "freq_days_u1".
                            objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + profilename + "\\", WEBMANAGEINI, "config", iterator.Key + "_" + username, ref existing);
                            if (!string.IsNullOrEmpty(existing))
                            {
                                if ((long.Parse(updated["time"].ToString()) - long.Parse(existing)) <= 0)
                                    continue;
                            }
                            jsonobj.Add(iterator.Key, JObject.Parse((iterator.Value.ToString()))["value"]);
                            objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + profilename + "\\", WEBMANAGEINI, "config", iterator.Key + "_" + username, (updated["time"].ToString()));
                        }
                        catch { }
                    }
                    cleanup = RemoteUtil.ConvertFromJObject(jsonobj);
                }
                // With no accepted values, nothing is written, but the cleanup command is still
                // sent, carrying an empty dictionary.
                if (cleanup.Count > 0)
                {
                    // A key that is missing, such as when only some were newer, is treated as
                    // empty and leaves the stored setting as it is.
                    var archive_cleanup_checked = cleanup.ContainsKey("arch_cleanup_checked") ? cleanup["arch_cleanup_checked"].Trim() : string.Empty;
                    var cleanup_every_days = cleanup.ContainsKey("freq_days") ? cleanup["freq_days"].Trim() : string.Empty;
                    var cleanup_at_percentage = cleanup.ContainsKey("freq_percent") ? cleanup["freq_percent"].Trim() : string.Empty;
                    if (!string.IsNullOrEmpty(archive_cleanup_checked))
                    {
                        objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + username + "\\", IBWINSERVERINI, ELMERAIDRIVE, "AUTOSYNC", archive_cleanup_checked);
                    }
                    if (!string.IsNullOrEmpty(cleanup_every_days))
                    {
                        objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + username + "\\", IBWINSERVERINI, ELMERAIDRIVE, "AutoSyncDays", cleanup_every_days);
                    }
                    if (!string.IsNullOrEmpty(cleanup_at_percentage))
                    {
                        objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + username + "\\", IBWINSERVERINI, ELMERAIDRIVE, "AutoSyncPercent", cleanup_at_percentage);
                    }

                }
                // The user name is passed where a profile name is expected, both in the
                // constructor and in ProfileName.
                SendDatatoClients(new RemoteManagArchiveCleanupCommand(username, username, string.Empty, cleanup) { ProfileName = username, IsProfileSpecific = true });

            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("Parsearchivecleanup: " + ex.Message);

            }
        }

        /// <summary>
        /// JSON counterpart of ParseBackupsetNames: the same case-insensitive duplicate check on
        /// add, and notification only when the add or delete succeeds.
        /// </summary>
        void ParseJsonBackupsetNames(WebManageDataDetails requestdetails)
        {
            try
            {
                Dictionary<string, string> BackupsetNamesdata = RemoteUtil.ConvertFromJObject(requestdetails.content);
                // A payload without "cmd" or "bkpsetname" throws KeyNotFoundException, which is
                // logged under the text method's name.
                if (BackupsetNamesdata["cmd"] == "add")
                {
                    var backupset_name = BackupsetNamesdata["bkpsetname"];
                    List<string> bkpsets = new List<string>();
                    objUtil.ReadXMLBackupsetWithProfile(requestdetails.Username, ref bkpsets, 0, Util.StripSpecialChars(requestdetails.ProfileName));
                    if (bkpsets.Any(bkpname => bkpname.ToLowerInvariant() == backupset_name.ToLowerInvariant()))
                    {
                        RemoteLog.Write_Trace(backupset_name + " already exists");
                        return;
                    }
                    if (objUtil.WriteBackupSetXML(backupset_name, requestdetails.Username, requestdetails.ProfileName, BackupSetType.NONE))
                    {
                        SendDatatoClients(new RemoteManagBkpsetNameCommand(requestdetails.Username, requestdetails.ProfileName, true, backupset_name) { ProfileName = requestdetails.ProfileName, IsProfileSpecific = true });
                    }
                }
                else if (BackupsetNamesdata["cmd"] == "del")
                {
                    var backupset_name = BackupsetNamesdata["bkpsetname"];
                    if (objUtil.RemoveBackupSet(backupset_name, BackupSetType.NONE, requestdetails.Username, requestdetails.ProfileName))
                    {
                        SendDatatoClients(new RemoteManagBkpsetNameCommand(requestdetails.Username, requestdetails.ProfileName, false, backupset_name) { ProfileName = requestdetails.ProfileName, IsProfileSpecific = true });
                    }
                }
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("ParseBackupsetNames: " + ex.Message);
            }
        }

        /// <summary>
        /// JSON counterpart of ParseStatus. "dk" is handled like the disable attribute and "blc"
        /// like the block attribute, with the same ini writes, command and events.
        /// </summary>
        public bool ParseJsonStatus(WebManageDataDetails requestdetails)
        {
            Util oInstanceUtil = new Util(APPPATH, EXEPATH, requestdetails.ProfileName);
            string datavalue = string.Empty;
            try
            {
                Dictionary<string, string> StatusInfo = RemoteUtil.ConvertFromJObject(requestdetails.content);
                // "dk" of "1" stores RemoteManage "0" and makes the method return false. Any other
                // value clears RemoteManage.
                if (StatusInfo.Keys.Contains("dk"))
                {
                    datavalue = StatusInfo["dk"];
                    oInstanceUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + requestdetails.Username + "\\", IBWINSERVERINI, ELMERAIDRIVE, "RemoteManage", datavalue == "1" ? "0" : string.Empty);
                    string msgToSend = String.Format(@"<type=""disable"" value=""{0}""/>", datavalue);
                    if (RemotemanageStatusChanged != null)
                    {
                        RemotemanageStatusChanged(requestdetails.ProfileName);
                    }
                }
                // The "blc" value is stored as RemoteLogout and sent to the profile's clients in
                // the same <type="block" .../> form as the text path.
                if (StatusInfo.Keys.Contains("blc"))
                {
                    string datavalueblock = StatusInfo["blc"];
                    oInstanceUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + requestdetails.Username + "\\", IBWINSERVERINI, ELMERAIDRIVE, "RemoteLogout", datavalueblock);
                    string msgToSend = String.Format(@"<type=""block"" value=""{0}""/>", datavalueblock);
                    SendDatatoClients(new RemoteManageStatusCommand(requestdetails.Username, msgToSend) { ProfileName = requestdetails.ProfileName, IsProfileSpecific = true });
                    if (RemotemanageStatusChanged != null)
                    {
                        RemotemanageStatusChanged(requestdetails.ProfileName);
                    }
                }
            }
            catch (Exception ex)
            {
            }
            // Only a "dk" of "1" makes the result false. Exceptions still return true.
            if (datavalue == "1")
                return false;

            return true;
        }

        /// <summary>
        /// Starts a backup from a JSON progress request. Only PROGRESS_CLI requests that name a
        /// backup set do anything. Plain PROGRESS requests are accepted and ignored.
        /// </summary>
        void ParseJsonProgress(WebManageDataDetails requestdetails)
        {
            try
            {
                Dictionary<string, string> ProgressData = RemoteUtil.ConvertFromJObject(requestdetails.content);
                if (requestdetails.DataType == ChannelType.PROGRESS_CLI)
                {
                    string backupsetname = ProgressData["backupsetname"];
                    if (!string.IsNullOrEmpty(backupsetname))
                    {
                        // The request's Data is overwritten with the set name before the event and
                        // StartBackup, so both receive the name there. true marks the call as
                        // coming from the JSON command-line path.
                        requestdetails.Data = backupsetname;
                        BackupProcess backupProcess = new BackupProcess(APPPATH, EXEPATH);
                        if (BackupStatusEvent != null)
                        {
                            BackupStatusEvent(requestdetails);
                        }
                        backupProcess.StartBackup(requestdetails, true);
                    }
                }
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("Error occured in ParseJsonProgress, message : " + ex.Message);
            }
        }

        /// <summary>
        /// Filters propagated scheduler items down to properties newer than their stored times,
        /// suffixes each item's set name with the profile, and hands the result to
        /// ParseJsonSchedulerData with the master flag set.
        /// </summary>
        public void ParaseSchPropagationJsonData(string username, string profilename, object data, bool forceupdate)
        {
            try
            {
                JArray JAall = data as JArray;
                JArray ja = new JArray();
                foreach (JObject jaitem in JAall)
                {
                    JObject parsedjsonobj = new JObject();
                    // bksetname is kept out of the per-property check because it names the set
                    // rather than being a setting. systime and empty values are dropped.
                    using (var iterator = new JObject(jaitem.Properties().Where(property => property.Name != "bksetname" && property.Name != "systime" && property.Value != null && !string.IsNullOrEmpty(property.Value.ToString()))).GetEnumerator())
                    {
                        while (iterator.MoveNext())
                        {
                            try
                            {
                                var existing = string.Empty;
                                var updated = JObject.Parse((iterator.Current.Value.ToString()));
                                // Times are stored per property, set and user. For example freq on
                                // "Default BackupSet" for u1 is keyed "freq_Default BackupSet_u1"
                                // in the "scheduler" section.
                                var updatedkey = iterator.Current.Key + "_" + jaitem["bksetname"]?.ToString() + "_" + username;
                                objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + profilename + "\\", WEBMANAGEINI, "scheduler", updatedkey, ref existing);
                                if (!string.IsNullOrEmpty(existing))
                                {
                                    // A property whose time is not strictly newer is left out of
                                    // the rebuilt object.
                                    if ((long.Parse(updated["time"].ToString()) - long.Parse(existing)) <= 0)
                                        continue;
                                }
                                parsedjsonobj.Add(iterator.Current.Key, updated["value"]);
                                // The time is recorded as soon as the property is accepted, before
                                // the scheduler write.
                                objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + profilename + "\\", WEBMANAGEINI, "scheduler", updatedkey, (updated["time"].ToString()));
                            }
                            catch { }
                        }
                    }
                    // Every item is added even when nothing in it was newer. Such an item holds
                    // only bksetname and is dropped by the Count > 1 filter in
                    // ParseJsonSchedulerData.
                    parsedjsonobj["bksetname"] = jaitem["bksetname"]?.ToString() + "_" + profilename;
                    ja.Add(parsedjsonobj);
                }

                ParseJsonSchedulerData(username, profilename, ja, true);
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("ParaseSchPropagationJsonData: " + ex.Message);
            }
        }

        /// <summary>
        /// JSON counterpart of the text scheduler parser. Each array object names a set in
        /// bksetname, and its other properties are applied in alphabetical key order to the saved
        /// or default schedule. bCallfromMasterChannel true skips the lock check.
        /// </summary>
        private void ParseJsonSchedulerData(string username, string profilename, object data, bool bCallfromMasterChannel)
        {
            string backupsetname = string.Empty;
            bool CreateScheduler = false;
            string Lockinfo = objUtil.GetRemoteManageLockSettings(username);
            List<Dictionary<string, string>> dataObj = new List<Dictionary<string, string>>();
            try
            {
                // Every value is read as a string, and objects with at most one property are
                // dropped. For example {"bksetname":"X"} alone is skipped, while
                // {"bksetname":"X","freq":"daily"} is kept.
                dataObj = (((data) as JArray).ToObject<List<Dictionary<string, string>>>().Where(item => item.Count > 1)).ToList();
                foreach (var backupDetailsinArray in dataObj)
                {
                    // Each remaining object must carry bksetname. Without it, KeyNotFoundException
                    // ends the whole call through the catch.
                    backupsetname = backupDetailsinArray["bksetname"];
                    string Prefix4Lockinfo = backupsetname.StartsWith("Default") ? "d" : "l";
                    SchBackup schBackup = new SchBackup(APPPATH, EXEPATH);
                    int isNewRecord = 0;
                    GlobalType.Scheduledval schBackupval = new GlobalType.Scheduledval();
                    schBackup.LoadSchData(ref schBackupval, true, false, false, ref isNewRecord);
                    List<GlobalType.Scheduledval> schlist = schBackup.m_schlist;
                    GlobalType.Scheduledval curschdetails = new GlobalType.Scheduledval();
                    var curschduler = new Scheduler(APPPATH);
                    if (schlist.Count > 0)
                    {
                        if (!string.IsNullOrEmpty(backupsetname))
                        {
                            try
                            {
                                curschdetails = schlist.First(schval => schval.BackupsetName.ToLowerInvariant() == backupsetname.ToLowerInvariant() && schval.username.ToLowerInvariant() == username.ToLowerInvariant());
                            }
                            catch (Exception ex)
                            {
                                FillSchDefaultValue(username, backupsetname, profilename, ref curschdetails);
                            }
                        }
                    }
                    else
                    {
                        FillSchDefaultValue(username, backupsetname, profilename, ref curschdetails);
                    }
                    // Keys run alphabetically: cutoff, desknoti, email, freq, mailnoti, misssch,
                    // nxttrftime. freq is thus applied before nxttrftime, and email before
                    // mailnoti. bksetname and unknown keys match no branch and are ignored.
                    foreach (string key in from item in backupDetailsinArray.Keys orderby item select item)
                    {
                        if (backupDetailsinArray.ContainsKey(key))
                        {
                            // The same lock rule as the text parser. Only keys that have a lock
                            // bit can be blocked, for example "lcutoff" for sets not starting with
                            // "Default".
                            if (bCallfromMasterChannel || !RemoteUtil.LockBitInfo.ContainsKey(Prefix4Lockinfo + key) || Lockinfo[RemoteUtil.LockBitInfo[Prefix4Lockinfo + key]] != '1')
                            {
                                string Jsonvalue = backupDetailsinArray[key];
                                if (key.ToLowerInvariant() == "nxttrftime")
                                {
                                    if ((curschdetails.ScheduledForDay.ToLowerInvariant() != "immediate" && curschdetails.ScheduledForDay.ToLowerInvariant() != "hourly"))
                                    {
                                        curschdetails.Nexttransfer = Jsonvalue;
                                        string[] nexttransferdatearray = curschdetails.Nexttransfer.Trim().Split(new char[] {' '});
                                        if (nexttransferdatearray.Length >= 1)
                                        {
                                            var todaydate = DateTime.Now.ToString(("MM-dd-yyyy"), CultureInfo.InvariantCulture);
                                            var fmtTime = string.Empty;
                                            if (nexttransferdatearray.Length == 1)
                                            {
                                                fmtTime = nexttransferdatearray[0];
                                            }
                                            else
                                            {
                                                fmtTime = nexttransferdatearray[1];
                                            }
                                            var checknxtTran = curschduler.DaysAdd(curschdetails.ScheduledForDay, DateTime.ParseExact((todaydate).Trim(), "MM-dd-yyyy", CultureInfo.InvariantCulture), DateTime.ParseExact(fmtTime, "H:mm:ss", CultureInfo.InvariantCulture), true);
                                            string tmpDatefmt = (CultureInfo.CurrentCulture).DateTimeFormat.ShortDatePattern + " " + (CultureInfo.CurrentCulture).DateTimeFormat.LongTimePattern;
                                            curschdetails.Nexttransfer = DateTime.ParseExact(checknxtTran, tmpDatefmt, CultureInfo.CurrentCulture).ToString();
                                        }
                                    }
                                }
                                else if (key.ToLowerInvariant() == "freq")
                                {
                                    string addeddate = string.Empty;
                                    if (string.IsNullOrEmpty(Jsonvalue))
                                    {
                                        CreateScheduler = true;
                                        // An empty freq leaves the key loop, so mailnoti, misssch
                                        // and nxttrftime in the same object are not applied.
                                        // CreateScheduler stays true for later objects.
                                        break;
                                    }
                                    if (Jsonvalue.ToLowerInvariant() == "immediate")
                                    {
                                        curschdetails.Nexttransfer = DateTime.Now.ToString("MM-dd-yyyy H:mm:ss", CultureInfo.InvariantCulture);
                                        curschdetails.ScheduledForDay = Jsonvalue;
                                    }
                                    else
                                    {
                                        if (Jsonvalue.ToLowerInvariant() == "hourly" || string.IsNullOrEmpty(curschdetails.Nexttransfer))
                                        {
                                            addeddate = DateTime.Now.ToString("MM-dd-yyyy H:mm:ss", CultureInfo.InvariantCulture);
                                        }
                                        else
                                        {
                                            addeddate = curschdetails.Nexttransfer;
                                        }
                                        if (!string.IsNullOrEmpty(addeddate))
                                        {
                                            string[] currschdnextrun = addeddate.Split(new char[] { ' ' });
                                            if (currschdnextrun.Length >= 2)
                                            {
                                                curschdetails.Nexttransfer = curschduler.DaysAdd(Jsonvalue, DateTime.ParseExact(currschdnextrun[0], "MM-dd-yyyy", CultureInfo.InvariantCulture), DateTime.ParseExact(currschdnextrun[1], "H:mm:ss", CultureInfo.InvariantCulture), true);
                                            }
                                        }
                                        curschdetails.ScheduledForDay = Jsonvalue;
                                    }
                                }
                                else if (key.ToLowerInvariant() == "cutoff")
                                {
                                    if (!string.IsNullOrEmpty(Jsonvalue))
                                    {
                                        Jsonvalue = DateTime.Parse(Jsonvalue, CultureInfo.InvariantCulture).ToLongTimeString();
                                    }
                                    // The cutoff is stored with '.', '-' and ',' replaced by ':'.
                                    // For example a long-time string "21.30.00" from the current
                                    // culture becomes "21:30:00".
                                    curschdetails.CuttOffTime = Jsonvalue.Replace('.', ':').Replace('-', ':').Replace(',', ':');
                                    // The cutoff is also stored per set in the user's server
                                    // profile, under "<set>_Cutoff".
                                    objUtil.WriteUserServerProfile(backupsetname + "_Cutoff", curschdetails.CuttOffTime, username);
                                }
                                else if (key.ToLowerInvariant() == "email")
                                {
                                    // Unlike the text parser, email and mailnoti here are applied
                                    // even when the schedule has no next transfer yet.
                                    curschdetails.Mailto = Jsonvalue;
                                }
                                else if (key.ToLowerInvariant() == "mailnoti")
                                {
                                    curschdetails.mailnoti = Jsonvalue;
                                    // A mailnoti of "0" or empty clears Mailto. Because email
                                    // sorts first, {"email":"a@b","mailnoti":"0"} ends with no
                                    // recipient.
                                    if (string.IsNullOrEmpty(Jsonvalue) || Jsonvalue == "0")
                                    {
                                        curschdetails.Mailto = string.Empty;
                                    }
                                }
                                else if (key.ToLowerInvariant() == "desknoti")
                                {
                                    objUtil.WriteUserProfile(APPPATH + "\\" + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "desktopnotify", Jsonvalue);
                                }
                                else if (key.ToLowerInvariant() == "misssch")
                                {
                                    objUtil.WriteUserProfile(APPPATH + "\\" + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "MISSEDBACKUP", Jsonvalue);
                                }
                            }
                        }
                    }
                    if (!string.IsNullOrEmpty(curschdetails.Nexttransfer))
                    {
                        schBackup.WriteSchData(curschdetails, username, CreateScheduler, true, false);
                    }
                    else
                    {
                        RemoteLog.Write_Trace("ParseJsonSchedulerData: " + username + " nxttrftime is empty." + data);
                    }
                }

                // The command type differs from the text parser's, and the command carries only
                // the last processed set name.
                SendDatatoClients(new RemoteManageSchCommand(username, backupsetname, string.Empty, profilename, "SchCmdtoMainUI", "") { ProfileName = profilename, IsProfileSpecific = true });
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("ParseJsonSchedulerData: " + ex.Message);

            }
        }

        /// <summary>
        /// Updates a backup set from JSON. Direct content is a list of path entries for the set
        /// named in Data. Propagated content is a list of items with bkpsetname and a bkpcontent
        /// JSON string holding time and value. Only items newer than the stored time are applied to
        /// the profile's default or local set.
        /// </summary>
        private void ParseJsonBkpsetData(WebManageDataDetails bkpsetrequestdetails)
        {
            try
            {
                // For JSON requests the set name comes in Data, not in a header line.
                string backupsetname = bkpsetrequestdetails.Data;
                if (!string.IsNullOrEmpty(backupsetname))
                {
                    var data = string.Empty;
                    object content = bkpsetrequestdetails.content;
                    if (data != null)
                    {
                        if (!bkpsetrequestdetails.IsPropData)
                        {
                            // Only the path of each entry is kept, one per line. Content that is
                            // not an array leaves data empty, so the set is written with no paths.
                            if (content is JArray)
                                data = string.Join(Environment.NewLine, (((content as JArray).ToObject<List<BackupsetStats>>()).Select(x => x.path)).ToList().Cast<string>().ToList());
                            else
                                content = string.Empty;
                            UpdateBackupsetDetails(bkpsetrequestdetails.Username, bkpsetrequestdetails.ProfileName, backupsetname, data, bkpsetrequestdetails.IsPropData);
                        }
                        else
                        {

                            foreach (var item in (JArray)bkpsetrequestdetails.content)
                            {
                                // An item whose name contains "_", which includes any _mac or
                                // _linux name, is skipped; the remaining items are still handled.
                                if (item["bkpsetname"].ToString().Contains("_") || item["bkpsetname"].ToString().ToLowerInvariant().EndsWith("_mac") || item["bkpsetname"].ToString().ToLowerInvariant().EndsWith("_linux"))
                                    continue;
                                JObject jsonobj = JObject.Parse(item["bkpcontent"].ToString());
                                var existing = string.Empty;
                                objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + bkpsetrequestdetails.ProfileName + "\\", WEBMANAGEINI, "backupset", item["bkpsetname"].ToString() + "_" + bkpsetrequestdetails.Username, ref existing);
                                // An item is applied when no time is stored yet or its time is
                                // strictly greater. For example stored 1700 with incoming 1700 is
                                // skipped.
                                if (string.IsNullOrEmpty(existing) || (long.Parse(jsonobj["time"].ToString()) - long.Parse(existing)) > 0)
                                {
                                    // The target is DEFAULTBKPSET or "LocalBackupSet_" plus the
                                    // profile, chosen by whether the name from Data starts with
                                    // "default". The item's own bkpsetname does not decide it.
                                    backupsetname = (backupsetname.ToLowerInvariant().StartsWith("default") ? DEFAULTBKPSET : "LocalBackupSet_") + bkpsetrequestdetails.ProfileName;
                                    // The item value is a JSON array of path entries with their
                                    // check flags, resolved and merged into the set by
                                    // WriteBackupsetFromPropJsonData.
                                    WriteBackupsetFromPropJsonData(bkpsetrequestdetails.Username, bkpsetrequestdetails.ProfileName, backupsetname, (JArray.Parse(jsonobj["value"].ToString())).ToObject<List<BackupsetStats>>());
                                    // The time is recorded under the item's own name and user in
                                    // the "backupset" section after the write call returns.
                                    objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + bkpsetrequestdetails.ProfileName + "\\", WEBMANAGEINI, "backupset", item["bkpsetname"].ToString() + "_" + bkpsetrequestdetails.Username, (jsonobj["time"].ToString()));
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("ParseJsonBkpsetData: " + ex.Message);

            }
        }
        /// <summary>
        /// Writes content to one or more backup sets, notifies clients and then either queues
        /// enumeration or raises BackupsetUpdateEvent. Propagated content may be split by set type,
        /// with mapped-drive entries going to their own set. Direct content is written as given.
        /// </summary>
        private void UpdateBackupsetDetails(string username, string profilename, string bkpsetname, string bkpsetdata, bool IsPropData)
        {
            try
            {
                // The type comes from the name: "localbackupset_" at the start means POLLBACKUP,
                // anything else NONE.
                var bkptype = bkpsetname.ToLowerInvariant().StartsWith("localbackupset_") ? BackupSetType.POLLBACKUP : BackupSetType.NONE;
                Dictionary<BackupSetType, List<string>> bkpsetcontentdctnry = new Dictionary<BackupSetType, List<string>>();
                if (IsPropData)
                {
                    // Propagated lines are grouped by ParseDefaultAndMappedDriveBkpSets into a
                    // list per type.
                    bkpsetcontentdctnry = objUtil.ParseDefaultAndMappedDriveBkpSets(bkpsetdata.Split(Environment.NewLine.ToArray(), StringSplitOptions.RemoveEmptyEntries).ToList(), bkptype);
                }
                else
                {
                    // Direct content is split on each newline character without removing empties.
                    // The blank entries this creates are filtered out when the content is written.
                    bkpsetcontentdctnry.Add(bkptype, (bkpsetdata.Split(Environment.NewLine.ToArray())).ToList());
                }
                foreach (var entry in bkpsetcontentdctnry)
                {
                    // Groups of any type other than NONE or POLLBACKUP are written to
                    // "MappedDriveBackupSet_Online_<profile>". For example profile p1 gives
                    // "MappedDriveBackupSet_Online_p1".
                    bkpsetname = entry.Key == BackupSetType.NONE || entry.Key == BackupSetType.POLLBACKUP ? bkpsetname : ("MappedDriveBackupSet_Online_" + profilename);
                    objUtil.WriteBackupSetXML(bkpsetname, username, profilename, entry.Key);
                    // Entries that are empty or whitespace after trailing slashes are trimmed are
                    // dropped. For example "\\" and "/" vanish, while "C:\\" is kept as written.
                    objUtil.WriteBackupSetContent(bkpsetname, username, string.Join("\r\n", entry.Value.Where(item => (!string.IsNullOrEmpty(item.TrimEnd('\\', '/')) && (!string.IsNullOrWhiteSpace(item.TrimEnd('\\', '/'))))).ToList().Cast<string>()));
                    objUtil.Write_Trace("Prop Bkpset: " + bkpsetname + " :: " + string.Join("\r\n", entry.Value));
                    SendDatatoClients(new RemoteManageBkpSetCommand(username, bkpsetname, profilename, "BkpsetCmd") { ProfileName = profilename, IsProfileSpecific = true });
                    // A thin client enumerates default and local sets but refreshes CDP only for
                    // default sets, and never raises the update event.
                    if (Util.IsThinClient)
                    {
                        if (bkpsetname.ToLowerInvariant().StartsWith("default") || bkpsetname.ToLowerInvariant().StartsWith("local"))
                        {
                            FileEnumRequest fileEnumRequest = new FileEnumRequest(bkpsetname, username, profilename, false, BackupSetChangeType.None, new List<string>(), false, EnumRequestSource.WEBMANAGE);
                            FileEnumHandler.Instance.EnqueueRequest(fileEnumRequest);
                            objUtil.Write_Trace("Remote Manage backupset reenumeration for " + bkpsetname);
                            objUtil.Write_Trace("ParseBkpsetData RefreshCDPDictionary.");
                        }
                        if (bkpsetname.ToLowerInvariant().StartsWith("default"))
                        {
                            Thread cdpBkpExcludeThread = new Thread(CDPBkpsetUtil.Instance.RefreshCDPDictionary);
                            cdpBkpExcludeThread.Start();
                        }
                    }
                    else
                    {
                        // Elsewhere, only a dedup server user's default set is enumerated and
                        // CDP-refreshed. Every other set raises BackupsetUpdateEvent.
                        if (UtilDedup.Instance.IsDedupServerUser(username) && (bkpsetname.ToLowerInvariant().StartsWith("default")))
                        {
                            FileEnumRequest fileEnumRequest = new FileEnumRequest(bkpsetname, username, profilename, false, BackupSetChangeType.None, new List<string>(), false, EnumRequestSource.WEBMANAGE);
                            FileEnumHandler.Instance.EnqueueRequest(fileEnumRequest);
                            objUtil.Write_Trace("Remote Manage backupset reenumeration for " + bkpsetname);
                            objUtil.Write_Trace("ParseBkpsetData RefreshCDPDictionary.");
                            Thread cdpBkpExcludeThread = new Thread(CDPBkpsetUtil.Instance.RefreshCDPDictionary);
                            cdpBkpExcludeThread.Start();
                        }
                        else
                        {
                            if (BackupsetUpdateEvent != null)
                            {
                                BackupsetUpdateEvent(username, profilename, bkpsetname);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("UpdateBackupsetDetails: " + ex.Message);
            }
        }
        /// <summary>
        /// Resolves propagated JSON path entries into add and remove lists, in the same way as
        /// ParsePropagateBkpSetData and inside the same impersonation scope. It then merges them
        /// into the set's current content and writes the result through UpdateBackupsetDetails as
        /// propagated data.
        /// </summary>
        private void WriteBackupsetFromPropJsonData(string username, string profilename, string backupsetname, List<BackupsetStats> content)
        {
            string data = string.Empty;
            List<string> lstbkpsetcontent = new List<string>();
            List<string> lstremovecontent = new List<string>();

            try
            {
                // The domain suffix is stripped from the profile name before impersonating, as in
                // the text propagation path.
                string filteredProfileUserName = (System.Environment.UserDomainName != null && !String.IsNullOrEmpty(System.Environment.UserDomainName)) ? profilename.Replace("." + System.Environment.UserDomainName, string.Empty) : profilename;
                using (ImpersonationUtil.ImpersonateAsUser(Util.GetUpdatedProfileName(filteredProfileUserName)))
                {
                    RemoteLog.Write_Trace("[DOMAIN-AI] : " + System.Environment.UserDomainName);
                    RemoteLog.Write_Trace("[ORIGPNAME] : " + profilename);
                    RemoteLog.Write_Trace("[ENVPNAME] : " + filteredProfileUserName);
                    content.ForEach(item =>
                    {
                        string path = item.path;
                        if (path.EndsWith("\\"))
                        {
                            path = path.TrimEnd(new char[] { '\\' });
                            path += "\\";
                        }
                        // The check flag comes from the entry's chk field rather than a trailing
                        // character: "0" means remove, any other value means add.
                        bool isRemove = item.chk == "0" ? true : false;
                        string myContentSelection = SpecialFolderMapper(path.TrimEnd(new char[] { '\\' }).ToLowerInvariant()) + "\\";
                        RemoteLog.Write_Trace("path : " + path);
                        // A path such as "%APPDATA%\\" is expanded through the same lookup chain.
                        // A '%'-path with anything after the closing '%' is dropped.
                        if (!string.IsNullOrEmpty(path) && path.StartsWith("%") && (path.EndsWith("\\")))
                        {
                            if (path.EndsWith("\\"))
                            {
                                path = path.TrimEnd(new char[] { '\\' });
                            }
                            if (path.EndsWith("%"))
                            {
                                path = path.TrimEnd(new char[] { '%' });
                                path = path.TrimStart(new char[] { '%' });
                                try
                                {
                                    path = path.Trim();
                                    string env_val = Environment.GetEnvironmentVariable(path);//Get Env variable value
                                    RemoteLog.Write_Trace("[ENVPATH] " + env_val + "bkpset : " + path + "bkplength : " + path.Length.ToString());
                                    if (String.IsNullOrEmpty(env_val)) env_val = Environment.GetEnvironmentVariable(path, EnvironmentVariableTarget.User);
                                    if (String.IsNullOrEmpty(env_val)) env_val = Environment.GetEnvironmentVariable(path, EnvironmentVariableTarget.Process);
                                    if (String.IsNullOrEmpty(env_val)) env_val = Environment.GetEnvironmentVariable(path, EnvironmentVariableTarget.Machine);
                                    RemoteLog.Write_Trace("[ENVPATHVAL] " + env_val);
                                    path = (string.IsNullOrEmpty(env_val) ? path : env_val) + "\\";
                                }
                                catch (Exception ex)
                                {
                                }
                                if (!isRemove)
                                    lstbkpsetcontent.Add(path);
                                else
                                    lstremovecontent.Add(path);
                                return;
                            }
                            return;
                        }
                        else if ((!string.IsNullOrEmpty(path) && path.ToLowerInvariant() == @"root\") || path.ToLowerInvariant() == @"user\")
                        {
                            List<string> root = GetAllMatchingPaths(path.ToLowerInvariant());
                            if (!isRemove)
                                lstbkpsetcontent.AddRange(root);
                            else
                                lstremovecontent.AddRange(root);
                            return;
                        }
                        else if (path.TrimEnd(new char[] { '\\' }).ToLowerInvariant() == "my music" || path.TrimEnd(new char[] { '\\' }).ToLowerInvariant() == "my video" || path.TrimEnd(new char[] { '\\' }).ToLowerInvariant() == "my pictures")
                        {
                            string specialFolderPath = objUtil.GetSpecialFolder(profilename, path);
                            if (string.IsNullOrEmpty(specialFolderPath))
                                specialFolderPath = myContentSelection;
                            else
                                specialFolderPath += @"\";
                            if (!isRemove)
                                lstbkpsetcontent.Add(specialFolderPath);
                            else
                                lstremovecontent.Add(specialFolderPath);
                            return;
                        }
                        else if (path.TrimEnd(new char[] { '\\' }).ToLowerInvariant() == "my documents")
                        {
                            string specialFolderPath = objUtil.GetSpecialFolder(profilename, "Personal");
                            if (string.IsNullOrEmpty(specialFolderPath))
                                specialFolderPath = myContentSelection;
                            else
                                specialFolderPath += @"\";
                            if (!isRemove)
                                lstbkpsetcontent.Add(specialFolderPath);
                            else
                                lstremovecontent.Add(specialFolderPath);
                            return;
                        }
                        else if (path.TrimEnd(new char[] { '\\' }).ToLowerInvariant() == "my desktop")
                        {
                            string specialFolderPath = objUtil.GetSpecialFolder(profilename, "Desktop");
                            if (string.IsNullOrEmpty(specialFolderPath))
                                specialFolderPath = myContentSelection;
                            else
                                specialFolderPath += @"\";
                            if (!isRemove)
                                lstbkpsetcontent.Add(specialFolderPath);
                            else
                                lstremovecontent.Add(specialFolderPath);
                            return;
                        }
                        else if (path.TrimEnd(new char[] { '\\' }).ToLowerInvariant() == "downloads" || path.TrimEnd(new char[] { '\\' }).ToLowerInvariant() == "download")
                        {
                            string specialFolderPath = objUtil.GetSpecialFolder(profilename, "{374DE290-123F-4565-9164-39C4925E467B}");
                            if (string.IsNullOrEmpty(specialFolderPath))
                                specialFolderPath = GetDownloadPath();
                            if (string.IsNullOrEmpty(specialFolderPath))
                                specialFolderPath = myContentSelection;
                            else
                                specialFolderPath += @"\";
                            if (!isRemove)
                                lstbkpsetcontent.Add(specialFolderPath);
                            else
                                lstremovecontent.Add(specialFolderPath);
                            return;
                        }
                        if (!isRemove)
                            lstbkpsetcontent.Add(path);
                        else
                            lstremovecontent.Add(path);

                    });
                    // UpdatedBackupSetContent returns the merged content as a string rather than
                    // writing it, so it can be split by type in the next step.
                    data = objUtil.UpdatedBackupSetContent(backupsetname, username, profilename, lstbkpsetcontent, lstremovecontent);
                    // Passing true lets UpdateBackupsetDetails send mapped-drive paths to their
                    // own set, still inside the impersonation scope.
                    UpdateBackupsetDetails(username, profilename, backupsetname, data, true);
                }
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("GetBackupsetFromPropJsonData: " + ex.Message);
            }
        }
    }
}
