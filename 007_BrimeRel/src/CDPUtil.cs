/*
 * Keeps continuous data protection running for backup sets. It starts watcher threads over
 * backup-set files, folders and drives. Every ten seconds it drains Global.listbackup, keeps the
 * notifications that fall inside a backup set, and writes them to a temporary dump file that
 * StartCDPBackup polls before starting a backup. Accepted changes also gather in lstCDPModifiedObj
 * and move, on background threads, into per-user, per-set batches of adds, modifications, removals
 * and renames, which go to ServerOperationsManager for dedup server users. InitializeCDPTimer must
 * run before notifications are checked, because accepting one arms its timer; the timer, the dump
 * loop and the flush threads run concurrently, hence the locks.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Text;
using System.IO;
using System.Threading;
using System.Runtime.InteropServices;
using IDComponent;
using IDComponent.Utility;
using IDComponent.AppResource;
using System.Management;
using IDComponent.LDB;
using IDComponent.MFTEnumeration;
using IDComponent.Scheduler;
using IDComponent.TCP;
using IDComponent.Utility.CDP;
using System.Runtime.InteropServices.ComTypes;
using IDComponent.Utility.Model;
using static IDComponent.MFTEnumeration.ExcludedItems;
using Sync;

namespace BrimeRel
{
    /// <summary>
    /// Owns two kinds of watcher. Per-item watchers live in dictCDPWatchers and are rebuilt on
    /// every StartCDPforProfile call. Drive-level rename-only watchers live in CDPDriveList and are
    /// started or stopped only as the set of needed drives changes.
    /// </summary>
    public class CDPUtil
    {
        #region Variables

        const long MAX_FILE_SIZE_WATCH = 5368709120;
        const int MAX_BUFFER_SIZE = 0x10000;
        private ServiceUtil objSerUtil;
        private Util objUtil;
        /// <summary>
        /// Accepted notifications waiting to be batched. Additions and hand-offs lock the list
        /// itself. The list is handed on as a copy and then cleared by the timer, by
        /// IsBackupsetItem at each 1000 entries, and by ManageCDPJobList for users with dedup on.
        /// </summary>
        List<CDPAccountInfo> lstCDPModifiedObj;
        /// <summary>
        /// Created and started only by InitializeCDPTimer. Until then it is null, and
        /// EnableTimer_AddBackupsetName, which every accepted notification passes through, throws
        /// on it.
        /// </summary>
        private System.Timers.Timer sysTimer;
        /// <summary>
        /// Set by CheckFileIsBackupsetContent when a listed file receives a new name.
        /// IsBackupsetItem reads it to record the change as Added and then clears it.
        /// </summary>
        public bool IsBackupSetFileRenamed { get; set; }

        /// <summary>
        /// Pending add batches keyed by (user name, backup-set name). Each value gathers the
        /// RecordDetails that are sent together in one FileFoundEventArgs. Guarded by locking the
        /// dictionary itself.
        /// </summary>
        Dictionary<Tuple<string, string>, FileFoundEventArgs> dictCDPBackupsetContent_Add;
        /// <summary>
        /// Pending modification batches, with the same (user name, backup-set name) key and the
        /// same locking as the add batches.
        /// </summary>
        Dictionary<Tuple<string, string>, FileFoundEventArgs> dictCDPBackupsetContent_Update;
        /// <summary>
        /// Pending deletion batches keyed by (user name, backup-set name); each value's
        /// FolderPathList grows by one path per removal.
        /// </summary>
        Dictionary<Tuple<string, string>, DeleteDatabaseRequestArgs> dictCDPBackupsetContent_Delete;
        /// <summary>
        /// Per-item watchers keyed by their thread. Each thread is named path plus "\" plus filter,
        /// which lets CheckFolderIsBackupsetContent find a folder's watcher by name.
        /// </summary>
        Dictionary<Thread, CDPWatcher> dictCDPWatchers;
        /// <summary>
        /// Drive-level rename-only watchers keyed by the drive root that GetCDPDriveOf returns.
        /// </summary>
        Dictionary<string, CDPWatcher> CDPDriveList;


        string strExePath = "";
        const string DEFAULT_BKPSET = "Default BackupSet";

        string BACKUPSET_NAME = string.Empty;
        string BACKUPSET_FILE_NAME = string.Empty;
        string CDP_TEMP_DUMP_FNAME = string.Empty;
        string CDP_DUMP_FNAME = string.Empty;
        string CDP_ACTIVE_FNAME = string.Empty;
        string IBCOMMON = string.Empty;
        string strLocalPath = string.Empty;
        string IBWINIDRIVEINI = string.Empty;
        string IBWINSERVERINI = string.Empty;
        string ELMERAIDRIVE = string.Empty;
        string APPLICATIONID = string.Empty;
        string WATCHERSTATUSINI = string.Empty;
        string INI_SEC_CDP = string.Empty;
        string backupSetXML = string.Empty;

        /// <summary>
        /// Path of the last OldName entry seen by ProcessCDP_RenameNotification. It is kept across
        /// calls so the following NewName entry can be sent as one rename, and it is cleared after
        /// each NewName.
        /// </summary>
        string oldName = string.Empty;
        /// <summary>
        /// Target path of the rename being sent. For folders of dedup server users with dedup on,
        /// it has "\" appended.
        /// </summary>
        string newName = string.Empty;

        /// <summary>
        /// Backup-set items that did not exist when the watchers were started. ManageCDPJobList
        /// starts a watcher for such an item once a rename creates it.
        /// </summary>
        List<string> lstItemsMissedforCDP;
        /// <summary>
        /// Holds the notification currently being parsed in ManageCDPJobList; the FindIndex lambda
        /// there reads it.
        /// </summary>
        CDPNotificationInfo objTmpString;
        #endregion

        #region Constructor
        /// <summary>
        /// Only reads resource names and allocates collections. The timer comes from
        /// InitializeCDPTimer and the watchers from StartCDPWatcher.
        /// </summary>
        public CDPUtil(string localPath, string sExePath)
        {
            this.strLocalPath = localPath;
            this.strExePath = sExePath;
            this.objSerUtil = new ServiceUtil();
            this.objUtil = new Util(strLocalPath, sExePath);
            lstCDPModifiedObj = new List<CDPAccountInfo>();
            this.objTmpString = new CDPNotificationInfo();
            dictCDPBackupsetContent_Add = new Dictionary<Tuple<string, string>, FileFoundEventArgs>();
            dictCDPBackupsetContent_Update = new Dictionary<Tuple<string, string>, FileFoundEventArgs>();
            dictCDPBackupsetContent_Delete = new Dictionary<Tuple<string, string>, DeleteDatabaseRequestArgs>();
            CDPDriveList = new Dictionary<string, CDPWatcher>();
            dictCDPWatchers = new Dictionary<Thread, CDPWatcher>();
            lstItemsMissedforCDP = new List<string>();

            IBCOMMON = ResourceDictionary.Resources.GetResource("IBCOMMON");
            IBWINIDRIVEINI = ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");
            IBWINSERVERINI = ResourceDictionary.Resources.GetResource("IBWINSERVERINI");
            ELMERAIDRIVE = ResourceDictionary.Resources.GetResource("ELMERAIDRIVE");
            APPLICATIONID = ResourceDictionary.Resources.GetResource("Id");
            WATCHERSTATUSINI = ResourceDictionary.Resources.GetResource("WatcherStatusIni");
            INI_SEC_CDP = ResourceDictionary.Resources.GetResource("WatcherIniSection");
            BACKUPSET_NAME = ResourceDictionary.Resources.GetResource("BackupsetName");
            BACKUPSET_FILE_NAME = ResourceDictionary.Resources.GetResource("BackupsetFileName");
            CDP_TEMP_DUMP_FNAME = ResourceDictionary.Resources.GetResource("TempCDPListFileName");
            CDP_DUMP_FNAME = ResourceDictionary.Resources.GetResource("CDPListFileName");
            CDP_ACTIVE_FNAME = ResourceDictionary.Resources.GetResource("CDPActiveFileName");
            backupSetXML = ResourceDictionary.Resources.GetResource("BackupsetXMLFileName");
            // A refresh of the backup-set items rebuilds this instance's watchers through
            // StartCDPforProfile.
            CDPBkpsetUtil.Instance.RefreshCDPItems += Instance_RefreshCDPItems;
        }

        /// <summary>
        /// Runs from the refresh event, so exceptions are traced here instead of reaching the code
        /// that raised the event.
        /// </summary>
        void Instance_RefreshCDPItems()
        {
            try
            {
                StartCDPforProfile();
            }
            catch (Exception ex)
            {
                this.objUtil.Write_Trace("Instance_RefreshCDPItems: " + ex.Message);
            }
        }

        /// <summary>
        /// Rebuilds the watchers only for a BackupSetChangedFromContextMenu message; every other
        /// message is ignored.
        /// </summary>
        void Instance_ServerMessageSent(object sender, IDComponent.TCP.MessageEventArgs e)
        {
            try
            {
                if (e.Message is IDComponent.TCP.BackupSetChangedFromContextMenu)
                {
                    StartCDPforProfile();
                }
                else
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                this.objUtil.Write_Trace("Instance_ServerMessageSent: " + ex.Message);
            }
        }

        /// <summary>
        /// Forced flush: when changes are pending, a snapshot goes to ProcessCDPFileFoundList with
        /// isForceUpdate true, so every pending batch is sent whatever its size.
        /// </summary>
        void sysTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (lstCDPModifiedObj.Count > 0)
            {
                var isForceUpdate = true;
                // Disabling stops the ticks until EnableTimer_AddBackupsetName re-arms the timer
                // for the next accepted change. With nothing pending, the timer keeps ticking and
                // does nothing.
                sysTimer.Enabled = false;
                lock (this.lstCDPModifiedObj)
                {
                    foreach (var item in this.lstCDPModifiedObj.GroupBy(x => x.BackupSetName).ToDictionary(item => item.Key, item => item.ToList()))
                    {

                    }
                    // The copy and the clear happen under the same lock that IsBackupsetItem takes
                    // to add, so no entry can fall between them while the background thread works
                    // on the copy.
                    var cdpAccountInfo = new List<CDPAccountInfo>(lstCDPModifiedObj);
                    var thread = new System.Threading.Thread(() =>
                    {
                        ProcessCDPFileFoundList(new CDPModifiedObject(cdpAccountInfo, isForceUpdate));
                    });
                    thread.Start();
                    this.lstCDPModifiedObj.Clear();
                }
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Returns true when the path falls within at least one backup set. For each matching set
        /// it queues one CDPAccountInfo naming the owning profile, the user account, the path in
        /// Unix form and the change type. CheckItemBelongsToBackupSet decides membership by filling
        /// backupSetNames.
        /// </summary>
        public bool IsBackupsetItem(CDPNotificationInfo cdpNotification, Dictionary<string, List<BackupSetInformation>> profileUserAccountBkupsetDict)
        {
            bool valReturn = false;
            try
            {
                // Doubled separators are collapsed before any comparison, so a doubled
                // "C:\\Docs\\a.txt" becomes "C:\Docs\a.txt" and can match its backup-set entry.
                cdpNotification.FileName = cdpNotification.FileName.Replace(@"\\", @"\");
                cdpNotification.FileName = cdpNotification.FileName.Replace(@"\\\", @"\");
                cdpNotification.FileName = cdpNotification.FileName.Replace(@"\\\\", @"\");
                // Every backup set of every given profile is checked. The dictionary maps a
                // profile name to that profile's sets.
                var listuserdetails = profileUserAccountBkupsetDict.SelectMany(x => x.Value).ToList();
                var backupSetNames = new List<string>();
                foreach (BackupSetInformation info in listuserdetails)
                {
                    CheckItemBelongsToBackupSet(cdpNotification, profileUserAccountBkupsetDict, listuserdetails, backupSetNames, info);
                }
                foreach (var bkpSetName in backupSetNames)
                {
                    // When several sets share a name, the first in the flattened list is used. Its
                    // profile is the first dictionary entry whose list holds that object.
                    var selecuserdetail = listuserdetails.Where(detail => detail.BackupSetName == bkpSetName).FirstOrDefault();
                    var selectedEntry = profileUserAccountBkupsetDict.Where(bkpset => bkpset.Value.Contains(selecuserdetail)).FirstOrDefault();
                    var slectedprofile = selectedEntry.Key;

                    var addInfo = new CDPAccountInfo();
                    addInfo.ProfileName = slectedprofile; addInfo.UserName = selecuserdetail.UserAccount; addInfo.ModifiedFileName = Util.ConvertToUnixPath(cdpNotification.FileName); addInfo.BackupSetName = bkpSetName;

                    // A listed file renamed to a new name is recorded as Added, so the new path is
                    // inserted rather than handled as a rename.
                    if (IsBackupSetFileRenamed)
                    {
                        addInfo.ChangeType = CDPChangeType.Added;
                    }
                    else
                    {
                        addInfo.ChangeType = cdpNotification.Action;
                    }
                    IsBackupSetFileRenamed = false;
                    lock (lstCDPModifiedObj)
                    {
                        lstCDPModifiedObj.Add(addInfo);
                    }
                    // Size-based hand-off: at every multiple of 1000 queued entries, a non-forced
                    // batch starts on its own thread. The per-type processors then send only when
                    // their own totals reach a multiple of 1000 and leave the rest for the timer's
                    // forced flush.
                    if (lstCDPModifiedObj.Count > 0 && lstCDPModifiedObj.Count % 1000 == 0)
                    {
                        bool isForceUpdate = false;
                        lock (lstCDPModifiedObj)
                        {
                            var accountInfoList = new List<CDPAccountInfo>(lstCDPModifiedObj);
                            var thread = new System.Threading.Thread(() =>
                            {
                                ProcessCDPFileFoundList(new CDPModifiedObject(accountInfoList, isForceUpdate));
                            });
                            thread.Start();
                            this.lstCDPModifiedObj.Clear();
                        }
                    }
                    valReturn = true;
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("ERROR IsBackupsetItem:" + ex.ToString());
            }

            return valReturn;
        }

        /// <summary>
        /// Adds info's set name to backupSetNames when the notified path is that set's folder, one
        /// of its files, or something under one of its folders. The helpers called below also
        /// decide, by action, whether the change is recorded.
        /// </summary>
        void CheckItemBelongsToBackupSet(CDPNotificationInfo cdpNotification, Dictionary<string, List<BackupSetInformation>> profileUserAccountBkupsetDict, List<BackupSetInformation> listuserdetails, List<string> backupSetNames, BackupSetInformation info)
        {
            bool isDir = false;
            try
            {
                //if the CDP item is being removed dont get the file attributes
                //if the CDP item is being updated and it was deleted after the CDP was recieved dont proceed 
                if (cdpNotification.Action != CDPChangeType.Removed && cdpNotification.Action != CDPChangeType.OldName)
                {
                    try
                    {
                        int iAttributes = 0;
                        var strPath = cdpNotification.FileName;
                        Util.GetFileattributesForLongfilePaths(true, false, ref strPath, out iAttributes);
                        // An attribute value of -1 means the path could not be found, so an add or
                        // update for an item deleted in the meantime is ignored for this set.
                        if (iAttributes == -1)
                        {
                            return;
                        }
                    }
                    catch (System.Exception ex)
                    {
                        // Only not-found errors end the check; any other exception falls through
                        // and membership is still tested.
                        if (ex is FileNotFoundException || ex is DirectoryNotFoundException)
                        {
                            return;
                        }
                    }
                }

                //Check if item is part of any backupset
                isDir = false;
                //get folders from all backupsets based on their userdetails

                IEnumerable<string> allitems = info.BackupSetContent as IEnumerable<string>;
                // Set entries ending in "\" are folders and the rest are files: "C:\Docs\" is a
                // folder entry, "C:\Docs\a.txt" a file entry.
                IEnumerable<string> folders = allitems.Where(path => path.EndsWith("\\")).ToList();
                IEnumerable<string> subFilrItems = allitems.Except(folders).ToList();
                var modifiedFileName = cdpNotification.FileName;
                // The trailing "\" lets a folder notification match a folder entry: "C:\Docs"
                // becomes "C:\Docs\". All comparisons below ignore case.
                modifiedFileName += "\\";
                var selecuserdetail = listuserdetails.Where(detail => detail.BackupSetName == info.BackupSetName).FirstOrDefault();
                var selectedEntry = profileUserAccountBkupsetDict.Where(bkpset => bkpset.Value.Contains(selecuserdetail)).FirstOrDefault();
                var slectedprofile = selectedEntry.Key;

                // Three cases are tested in order: the path is a listed folder, the path is a
                // listed file, or the path may lie inside a listed folder.
                if (folders.Any(folderPath => folderPath.ToLowerInvariant() == modifiedFileName.ToLowerInvariant()))
                {
                    CheckFolderIsBackupsetContent(cdpNotification, backupSetNames, info, isDir, modifiedFileName, slectedprofile);
                }
                else if (subFilrItems.Any(filePath => filePath.ToLowerInvariant() == cdpNotification.FileName.ToLowerInvariant()))
                {
                    CheckFileIsBackupsetContent(cdpNotification, backupSetNames, info, slectedprofile);
                }
                else
                {
                    CheckNotificationBelongsBackupset(cdpNotification, backupSetNames, info, isDir, folders.ToList<string>(), modifiedFileName, slectedprofile);
                }
            }
            catch (ArgumentOutOfRangeException ex)
            {
                objUtil.Write_Trace("Exception in CheckItemBelongsToBackupSet:" + cdpNotification.FileName + Environment.NewLine + ex.Message);
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Exception in CheckItemBelongsToBackupSet:" + cdpNotification.FileName + Environment.NewLine + ex.Message);
            }
        }

        /// <summary>
        /// Records the set when the path lies under any of its folders. Each folder entry ends in
        /// "\", so LastIndexOf plus one is its length, and it is compared with that many leading
        /// characters of the path. For example, folder "C:\Docs\" (8 characters) matches
        /// "C:\Docs\sub\a.txt\". The length test keeps Substring in range for shorter paths.
        /// </summary>
        private void CheckNotificationBelongsBackupset(CDPNotificationInfo cdpNotification, List<string> backupSetNames, BackupSetInformation info, bool isDir, List<string> bkpSetFolders, string modifiedFileName, string profileName)
        {
            foreach (string bkpSetFolder in bkpSetFolders)
            {
                if (bkpSetFolder.LastIndexOf("\\") + 1 <= modifiedFileName.Length && bkpSetFolder.ToLowerInvariant() == modifiedFileName.Substring(0, bkpSetFolder.LastIndexOf("\\") + 1).ToLowerInvariant())
                {
                    // An added directory is not recorded here, while added files and every other
                    // action are. The set name is added once per matching folder, so nested folder
                    // entries can add it more than once.
                    if (cdpNotification.Action == CDPChangeType.Added)
                    {
                        int iAttributes = 0;
                        var strPath = cdpNotification.FileName;
                        Util.GetFileattributesForLongfilePaths(true, false, ref strPath, out iAttributes);
                        // Bit 16 is the Windows directory attribute.
                        isDir = (((iAttributes) & 16) == 16);
                        if (isDir)
                        {
                            new FileEnumRequest(info.BackupSetName, info.UserAccount, profileName, false, BackupSetChangeType.none, new List<string>() { modifiedFileName }, false, EnumRequestSource.onlinebackup);
                        }
                        else
                        {
                            EnableTimer_AddBackupsetName(backupSetNames, info);
                        }
                    }
                    else
                    {
                        EnableTimer_AddBackupsetName(backupSetNames, info);
                    }
                }
            }
        }

        /// <summary>
        /// Handles a listed file. OldName sends a database delete for the old path and is not
        /// recorded. NewName is recorded and flagged so IsBackupsetItem stores it as Added. Any
        /// other action is recorded.
        /// </summary>
        private void CheckFileIsBackupsetContent(CDPNotificationInfo cdpNotification, List<string> backupSetNames, BackupSetInformation info, string profileName)
        {
            if (cdpNotification.Action == CDPChangeType.OldName)
            {
                DeleteOldNameFromDB(cdpNotification, profileName, info);
                return;
            }
            else if (cdpNotification.Action == CDPChangeType.NewName)
            {
                IsBackupSetFileRenamed = true;
                EnableTimer_AddBackupsetName(backupSetNames, info);
                return;
            }
            else
            {
                IsBackupSetFileRenamed = false;
                EnableTimer_AddBackupsetName(backupSetNames, info);
            }
        }

        /// <summary>
        /// Handles a listed folder. OldName deletes the old path from the database. NewName queues
        /// an enumeration of the folder, replaces its watcher and records the change. Added is
        /// recorded only when the path is a directory. Other actions are recorded.
        /// </summary>
        private void CheckFolderIsBackupsetContent(CDPNotificationInfo cdpNotification, List<string> backupSetNames, BackupSetInformation info, bool isDir, string modifiedFileName, string profileName)
        {
            if (cdpNotification.Action == CDPChangeType.OldName)
            {
                DeleteOldNameFromDB(cdpNotification, profileName, info);
                return;
            }
            else if (cdpNotification.Action == CDPChangeType.NewName)
            {
                var selectedFileFound = new FileEnumRequest(info.BackupSetName, info.UserAccount, profileName, false, BackupSetChangeType.none, new List<string>() { modifiedFileName }, false, EnumRequestSource.onlinebackup);
                FileEnumHandler.Instance.EnqueueRequest(selectedFileFound);


                //kill watcher for source path  if started watcher for renamed folder
                try
                {
                    // The watcher thread for folder "C:\Docs" is named "C:\Docs\*" (see
                    // AddFoldersforCDP). First throws when no thread has that name; the catch
                    // below traces it, and the change is still recorded.
                    var keyValueObj = dictCDPWatchers.Keys.First(item => item.Name == cdpNotification.FileName + "\\*");
                    if (keyValueObj != null)
                    {
                        dictCDPWatchers[keyValueObj].DeleteWatcher();
                        keyValueObj.Abort();
                        // A fresh HashSet is passed, so any drive this call would add is discarded
                        // and only the per-folder watcher is restarted.
                        AddFoldersforCDP(cdpNotification.FileName + "\\", new HashSet<string>());
                    }
                }
                catch (Exception ex)
                {
                    objUtil.Write_Trace("CheckFolderIsBackupsetContent: " + ex.Message);
                }

                EnableTimer_AddBackupsetName(backupSetNames, info);
                return;
            }
            else if (cdpNotification.Action == CDPChangeType.Added)
            {
                isDir = ((File.GetAttributes(cdpNotification.FileName)) & FileAttributes.Directory) == FileAttributes.Directory;
                if (isDir)
                {

                    EnableTimer_AddBackupsetName(backupSetNames, info);
                    return;
                }
            }
            else
            {
                EnableTimer_AddBackupsetName(backupSetNames, info);
            }
        }

        /// <summary>
        /// Arms the timer so that sysTimer_Elapsed flushes the accepted change within about eight
        /// seconds, then records the set name for IsBackupsetItem.
        /// </summary>
        private void EnableTimer_AddBackupsetName(List<string> backupSetNames, BackupSetInformation info)
        {
            if (!sysTimer.Enabled)
            {
                sysTimer.Enabled = true;
            }
            backupSetNames.Add(info.BackupSetName);
        }

        /// <summary>
        /// Builds a partial (not full-database) delete of the old path in Unix form. Only dedup
        /// server users get the request.
        /// </summary>
        private void DeleteOldNameFromDB(CDPNotificationInfo cdpNotification, string slectedprofile, BackupSetInformation info)
        {
            var deleteRequestObject = new DeleteDatabaseRequestArgs();
            var deleteInfo = new DeletionData() { BackupSetName = info.BackupSetName, IsFullDBDelete = false, UserName = info.UserAccount, ProfileName = slectedprofile };
            deleteRequestObject.DeletionInfo = deleteInfo;
            deleteRequestObject.FolderPathList = new List<string>() { Util.ConvertToUnixPath(cdpNotification.FileName) };
            deleteRequestObject.IsCDPRequest = true;
            if (UtilDedup.Instance.IsDedupServerUser(info.UserAccount))
                ServerOperationsManager.Instance.Instance_DatabaseDeleteRequested(this, deleteRequestObject);
        }


        private void SetInteractiveBackupButtonStatus(string bkpSetName, string slectedprofile, CDPNotificationInfo cdpNotification)
        {
            lock (CDPBkpsetUtil.Instance.dictProfileUserAccountBkupSet)
            {
                var value = CDPBkpsetUtil.Instance.dictProfileUserAccountBkupSet.Where(x => x.Key == slectedprofile).Select(pair => pair.Value).Where(bsi => bsi.Select(bsi1 => bsi1.BackupSetName == bkpSetName).FirstOrDefault()).FirstOrDefault();
                if (!value.First().isBackupButtonEnabled && cdpNotification.Action != CDPChangeType.Removed)
                {
                    value.First().isBackupButtonEnabled = true;
                    objUtil.Write_Trace("[CDP] Send Command to client to enable Backupbutton");
                }
            }
        }

        /// <summary>
        /// Loads the default backup set's items into Global.g_arrDefBackupsetItems for the current
        /// profile. The backup-set file's last-write time and the profile act as a cache key: when
        /// both match Global.g_lLMD4BSD and Global.g_CurrentProfile, it returns true without
        /// rereading. It returns false when no account user name is set, when the file is missing
        /// for an unchanged profile, when MIRROR is not "1", or on error.
        /// </summary>
        public bool LoadDefBackupsetItems()
        {
            string strUserName = "";
            string sProfilePath = "";
            string strBkpSetUserName = "";
            string strBkpsetFileName = "";

            try
            {
                objUtil.ReadUserProfile(strLocalPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "UserName", ref strUserName);
                if (string.IsNullOrEmpty(strUserName))
                {
                    return false;
                }
                if (strUserName != "")
                {
                    strUserName.TrimEnd();
                    strUserName.TrimStart();
                }
                strBkpSetUserName = strUserName;
                strBkpsetFileName = objUtil.GetBackupsetFilename(BACKUPSET_NAME + "_" + Util.CurrentUser(strLocalPath), strBkpSetUserName, false);
                sProfilePath = strLocalPath + IBCOMMON + "\\" + strBkpSetUserName + "\\" + strBkpsetFileName + ".txt";

                if (Util.FileExists_Long(sProfilePath))
                {
                    FileInfo fileinfo = new FileInfo(sProfilePath);
                    // The time is compared as text with one-second resolution, so two writes
                    // within the same second look unchanged.
                    if (fileinfo.LastWriteTime.ToString("MM/dd/yyyy H:mm:ss").ToString() == Global.g_lLMD4BSD && Global.g_CurrentProfile == Util.CurrentUser(strLocalPath))
                    {
                        return true;
                    }
                    else
                    {
                        Global.g_lLMD4BSD = fileinfo.LastWriteTime.ToString("MM/dd/yyyy H:mm:ss").ToString();
                        Global.g_CurrentProfile = Util.CurrentUser(strLocalPath);
                    }
                }
                else if (Global.g_CurrentProfile == Util.CurrentUser(strLocalPath))
                {
                    // A missing file for an unchanged profile returns false and keeps the loaded
                    // items. For a new profile, the list is cleared and a reload is tried.
                    return false;
                }
                lock (Global.syncLock)
                {
                    try
                    {
                        // The list is cleared before the MIRROR test, so an account whose MIRROR
                        // value is not "1" ends with an empty list.
                        Global.g_arrDefBackupsetItems.Clear();
                    }
                    catch { }
                }
                string source = "";

                objUtil.ReadUserProfile(strLocalPath + IBCOMMON + "\\" + strBkpSetUserName + "\\", IBWINSERVERINI, ELMERAIDRIVE, "MIRROR", ref source);

                if (string.IsNullOrEmpty(source))
                {
                    // An absent MIRROR value counts as "1".
                    source = "1";
                }

                if (!string.IsNullOrEmpty(source))
                    source.TrimEnd();

                if (!string.IsNullOrEmpty(source))
                    source.TrimStart();

                if (source != "1")
                    return false;

                lock (Global.syncLock)
                {
                    try
                    {
                        objUtil.ReadBackupSetContent(BACKUPSET_NAME + "_" + Util.CurrentUser(strLocalPath), strBkpSetUserName, ref Global.g_arrDefBackupsetItems);
                    }
                    catch { }
                }
                return true;
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("ERROR LoadDefBackupsetItems:" + ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// One pass of the ten-second dump loop. It runs only when an account user is set, its
        /// ACCTYPE (default "IBWIN") is not ibwin, and sync is off; otherwise the shared
        /// notification list, the default items and their cache timestamp are cleared. A pass
        /// drains Global.listbackup and keeps the entries inside a backup set. When CDPCHECKED is
        /// "1", it writes the kept non-removal paths to the temporary dump file that StartCDPBackup
        /// polls.
        /// </summary>
        private void ManageCDPJobList()
        {
            try
            {
                string strUserName = "";
                string strCDPItems = "";
                string strCDPItems_Delete = "";
                string strAccountUser = string.Empty;
                string strProfile = string.Empty;
                string strAccountType = string.Empty;
                bool bSyncEnabled = false;
                objUtil.ReadUserProfile(strLocalPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "AppProfileUser", ref strUserName);
                strProfile = strUserName;
                objUtil.ProfileUser = strUserName;
                objUtil.ReadUserProfile(strLocalPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "UserName", ref strUserName);
                strAccountUser = strUserName;
                objUtil.ReadUserProfile(strLocalPath + IBCOMMON + "\\" + strAccountUser + "\\", IBWINSERVERINI, ELMERAIDRIVE, "ACCTYPE", ref strAccountType);
                if (string.IsNullOrEmpty(strAccountType))
                {
                    strAccountType = "IBWIN";
                }
                bSyncEnabled = objUtil.IsSyncEnabled(strAccountUser);

                if (!string.IsNullOrEmpty(strAccountUser) && strAccountType.ToLowerInvariant() != "ibwin" && !bSyncEnabled)
                {
                    // Marks CDP as active for the profile user in the shared folder.
                    objUtil.WriteFile(strLocalPath + IBCOMMON + "\\", CDP_ACTIVE_FNAME, "CDP is Active : " + objUtil.ProfileUser, Encoding.Unicode);
                    long defsetitemscount = 0;

                    if (!LoadDefBackupsetItems())
                    {
                        defsetitemscount = 0;
                    }
                    else
                    {
                        defsetitemscount = Global.g_arrDefBackupsetItems.Count;
                    }
                    List<string> listFileItems = new List<string>();

                    lock (Global.syncLock)
                    {
                        try
                        {
                            // Entries are taken and cleared under Global.syncLock, so each entry
                            // is handled by one pass only.
                            listFileItems.AddRange(Global.listbackup);
                            Global.listbackup.Clear();
                        }
                        catch
                        {

                        }
                    }

                    // Non-dedup users need default backup-set items; without any, this pass drops
                    // all drained entries.
                    if (!UtilDedup.Instance.IsDedupServerUser(strAccountUser) && defsetitemscount <= 0)
                    {
                        listFileItems.Clear();
                    }

                    if (UtilDedup.Instance.IsDedupServerUser(strAccountUser) || (!UtilDedup.Instance.IsDedupServerUser(strAccountUser) && defsetitemscount > 0))
                    {
                        if (listFileItems.Count() > 0)
                        {
                            foreach (var fileitem in listFileItems)
                            {
                                long size = 0;
                                if (!string.IsNullOrEmpty(fileitem))
                                {
                                    // An entry is a path and a numeric CDPChangeType joined by
                                    // ">>". For example, "C:\Docs\a.txt>>2" gives FileName
                                    // "C:\Docs\a.txt" and Action (CDPChangeType)2.
                                    var tempS = fileitem.Split(new string[] { ">>" }, StringSplitOptions.RemoveEmptyEntries);
                                    objTmpString = new CDPNotificationInfo { FileName = tempS[0], Action = (CDPChangeType)Convert.ToInt32(tempS[1]) };
                                    // Recycle-bin and System Volume Information paths are skipped
                                    // on every drive.
                                    if (objTmpString.FileName.Trim() != "" && !objTmpString.FileName.ToLowerInvariant().Contains(@":\$recycle.bin") && !objTmpString.FileName.ToLowerInvariant().Contains(@":\system volume information"))
                                    {
                                        // Non-dedup users are matched only against the sets of the
                                        // current profile (AppProfileUser, trimmed); dedup users
                                        // are matched against every profile's sets. Entries
                                        // outside all sets are skipped.
                                        if (!UtilDedup.Instance.IsDedupServerUser(strAccountUser))
                                        {
                                            if (!IsBackupsetItem(objTmpString, CDPBkpsetUtil.Instance.dictProfileUserAccountBkupSet.Where(itm => itm.Key.Trim() == strProfile.Trim()).ToDictionary(itm1 => itm1.Key, itm1 => itm1.Value))) { continue; }
                                        }
                                        else
                                        {
                                            if (!IsBackupsetItem(objTmpString, CDPBkpsetUtil.Instance.dictProfileUserAccountBkupSet)) { continue; }
                                        }

                                        // A path that was missing when the watchers started gets
                                        // its watcher once a rename creates it. It is then removed
                                        // from the missed list so it is added only once. A folder's new
                                        // name ends in "\" as its set item does, so both sides are compared
                                        // without it.
                                        if (lstItemsMissedforCDP.Count > 0 && objTmpString.Action == CDPChangeType.NewName)
                                        {
                                            int itemFoundIndex = lstItemsMissedforCDP.FindIndex(path => path.TrimEnd(new char[] { '\\' }) == objTmpString.FileName.TrimEnd(new char[] { '\\' }));
                                            if (itemFoundIndex >= 0)
                                            {
                                                AddFoldersforCDP(lstItemsMissedforCDP[itemFoundIndex], new HashSet<string>());
                                                lstItemsMissedforCDP.RemoveAt(itemFoundIndex);
                                            }
                                        }

                                        // An entry is kept when the path is not a directory, or
                                        // when it is a non-empty directory and either the user is
                                        // a dedup server user or the action is a rename. An empty
                                        // directory that IsDirectory reports is skipped.
                                        if (!objUtil.IsDirectory(Util.ConvertToWinPath(objTmpString.FileName), true, ref size) || (Directory.EnumerateFileSystemEntries(objTmpString.FileName).Any() && (UtilDedup.Instance.IsDedupServerUser(strAccountUser) || objTmpString.Action == CDPChangeType.OldName || objTmpString.Action == CDPChangeType.NewName)))
                                        {
                                            string strSyncFolderPath = string.Empty;
                                            // Items under the sync folder are left out when sync
                                            // is on and its folder is known. The test is a
                                            // substring match on the path.
                                            if (!GetSyncFolderPath(strAccountUser, ref strSyncFolderPath) || string.IsNullOrEmpty(strSyncFolderPath) || !objTmpString.FileName.Contains(strSyncFolderPath))
                                            {
                                                // Removals and old names go to a separate delete
                                                // list. Every other kept path is added to the dump
                                                // text, one per line, unless it is excluded.
                                                if (!(objTmpString.Action == CDPChangeType.Removed || objTmpString.Action == CDPChangeType.OldName))
                                                {
                                                    if (!ExcludedItems.Instance.IsExcluded(objTmpString.FileName))
                                                        strCDPItems += objTmpString.FileName + Environment.NewLine;
                                                }
                                                else
                                                {
                                                    if (!ExcludedItems.Instance.IsExcluded(objTmpString.FileName))
                                                        strCDPItems_Delete += objTmpString.FileName + Environment.NewLine;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            listFileItems.Clear();
                        }

                        string sCDP_enabled = string.Empty;
                        objUtil.ReadUserProfile(strLocalPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "CDPCHECKED", ref sCDP_enabled);
                        // Nothing is written to the dump unless CDPCHECKED is "1".
                        if (sCDP_enabled.Trim() == "1")
                        {
                            bool blResetFlag = false;
                            strUserName = "";

                            objUtil.ReadUserProfile(strLocalPath + IBCOMMON + "\\", WATCHERSTATUSINI, INI_SEC_CDP, "resetfile", ref strUserName);
                            // A resetfile value of "1" is consumed here (written back as "0") and
                            // makes this pass overwrite the dump file instead of appending to it.
                            if (!string.IsNullOrEmpty(strUserName) && strUserName == "1")
                            {
                                blResetFlag = true;
                                objUtil.WriteUserProfile(strLocalPath + IBCOMMON + "\\", WATCHERSTATUSINI, INI_SEC_CDP, "resetfile", "0");
                            }
                            else
                            {
                                blResetFlag = false;
                            }

                            // For users with dedup on and not disabled, pending changes are
                            // flushed now with force, so every batch is sent during this pass.
                            if (UtilDedup.Instance.IsDedupChecked(strAccountUser) && !Util.IsDedupDisabled(strAccountUser))
                            {
                                lock (lstCDPModifiedObj)
                                {
                                    if (lstCDPModifiedObj.Count() > 0)
                                    {
                                        var cdpAccountInfo = new List<CDPAccountInfo>(lstCDPModifiedObj);
                                        var thread = new System.Threading.Thread(() =>
                                        {
                                            ProcessCDPFileFoundList(new CDPModifiedObject(cdpAccountInfo, true));
                                        });
                                        thread.Start();
                                        this.lstCDPModifiedObj.Clear();
                                    }
                                }
                            }

                            if (!blResetFlag)
                            {
                                objUtil.WriteFile_Append(strLocalPath + IBCOMMON + "\\" + strAccountUser + "\\", CDP_TEMP_DUMP_FNAME, strCDPItems, Encoding.Unicode);
                            }
                            else
                            {
                                objUtil.WriteFile(strLocalPath + IBCOMMON + "\\" + strAccountUser + "\\", CDP_TEMP_DUMP_FNAME, strCDPItems, Encoding.Unicode);
                            }
                        }
                    }
                    System.Threading.Thread.Sleep(2);
                }
                else
                {
                    // Clearing g_lLMD4BSD makes the next LoadDefBackupsetItems reload the items.
                    lock (Global.syncLock)
                    {
                        try
                        {
                            Global.listbackup.Clear();
                            Global.g_arrDefBackupsetItems.Clear();
                            Global.g_lLMD4BSD = "";
                        }
                        catch { }
                    }
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("ERROR manage_cdp_job_list:" + ex.ToString());
            }
        }

        /// <summary>
        /// Splits one handed-off batch by change type and processes it in a fixed order. Added
        /// paths are first rewritten for folder renames, then removals, additions and modifications
        /// are processed, and finally each rename entry in list order. Added and modified entries
        /// that CDPFileNameComparer deems equal collapse to the first one. isForceUpdate tells each
        /// processor whether to send its batches whatever their size.
        /// </summary>
        void ProcessCDPFileFoundList(CDPModifiedObject cdpFileFoundInfo)
        {
            try
            {
                if (cdpFileFoundInfo.cdpFileInfo.Count > 0)
                {
                    var cdpInfoList = cdpFileFoundInfo.cdpFileInfo;
                    var groupedInfo = cdpInfoList.GroupBy(x => x.BackupSetName);
                    var addFoundCDP = cdpInfoList.Where(x => x.ChangeType == CDPChangeType.Added || x.ChangeType == CDPChangeType.Modified).ToList().Distinct(new CDPFileNameComparer()).ToList();
                    var addedFoundCDP = addFoundCDP.Where(x => x.ChangeType == CDPChangeType.Added).ToList();
                    var modifiedFoundCDP = addFoundCDP.Where(x => x.ChangeType == CDPChangeType.Modified).ToList();
                    var removedCdpFoundCDP = cdpInfoList.Where(x => x.ChangeType == CDPChangeType.Removed).ToList();
                    var renameFoundCDP = cdpInfoList.Where(x => x.ChangeType == CDPChangeType.OldName || x.ChangeType == CDPChangeType.NewName).ToList();

                    addedFoundCDP = GetUpdatedFolderPaths(addedFoundCDP, cdpInfoList);
                    ProcessCDP_RemoveNotification(removedCdpFoundCDP, cdpFileFoundInfo.IsForceUpdate);
                    ProcessCDP_AddNotifications(addedFoundCDP, renameFoundCDP, cdpFileFoundInfo.IsForceUpdate);
                    ProcessCDP_ModifiedNotifications(modifiedFoundCDP, cdpFileFoundInfo.IsForceUpdate);
                    // Rename entries go one at a time and in order, because
                    // ProcessCDP_RenameNotification pairs each NewName with the OldName seen just
                    // before it.
                    foreach (var cdpRename in renameFoundCDP)
                    {
                        ProcessCDP_RenameNotification(cdpRename, cdpRename.ChangeType, cdpFileFoundInfo.IsForceUpdate);
                    }
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Exception in ProcessCDPFileFoundList:" + ex.ToString());
            }
        }

        void ProcessCDPNotificationForDedup(List<CDPAccountInfo> cdp_list, CDPChangeType changeType)
        {
            try
            {
                var loggedInProfileUsers = objUtil.GetLoggedInProfileUsers();
                foreach (var CDPGroup in cdp_list.GroupBy(l => l.ProfileName, l => l.ModifiedFileName, (key, g) => new { Profile = key, Files = g.Where(x => !ExcludedItems.Instance.IsExcluded(Util.ConvertToWinPath(x))).ToList() }))
                {
                    string fileContents = string.Join(Environment.NewLine, CDPGroup.Files);
                    string fileName = Guid.NewGuid().ToString() + "_CDP_" + CDPGroup.Profile + ".txt";
                    objUtil.WriteFile(this.strLocalPath + IBCOMMON + "\\CDPCHECKSUMDUMP\\", fileName, fileContents, Encoding.Unicode);
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Exception in ProcessCDPNotificationForDedup:" + ex.ToString());
            }
        }

        void ProcessCDPFileFoundListForDedup()
        {
            string sDeleteInfo = string.Empty;
            string strUserName = string.Empty;
            string strLoggedInUser = string.Empty;
            try
            {

                objUtil.ReadUserProfile(strLocalPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "AppProfileUser", ref strLoggedInUser);
                objUtil.ReadUserProfile(strLocalPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "UserName", ref strUserName);

                if (Util.FileExists_Long(strLocalPath + IBCOMMON + "\\" + strUserName + "\\Tempset_Delete.txt"))
                {
                    objUtil.Read_File(strLocalPath + IBCOMMON + "\\" + strUserName + "\\", "Tempset_Delete.txt", ref sDeleteInfo);
                    if (!string.IsNullOrEmpty(sDeleteInfo))
                    {
                        objUtil.Write_Trace("File renamed and hence deleting old file from db");
                        var deduplicatedAndSanitisedCDPItems = sDeleteInfo.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
                    }
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Exception in ProcessCDPFileFoundListForDedup:" + ex.ToString());
            }

        }

        /// <summary>
        /// Rewrites added paths that lie inside a folder renamed in the same batch. Old and new
        /// folder names both get a trailing "\" and are paired by position: an added path that
        /// begins with the i-th old name has it replaced by the i-th new name. Only NewName entries
        /// that are existing directories count as new folder names; with none, the added list is
        /// returned unchanged. On an exception, the partly built list is returned.
        /// </summary>
        List<CDPAccountInfo> GetUpdatedFolderPaths(List<CDPAccountInfo> lstAddedItems, List<CDPAccountInfo> lstRenamedItems)
        {
            List<CDPAccountInfo> AddandRenamelstQuery = new List<CDPAccountInfo>();

            try
            {
                long size = 0;
                var newFolderNames = lstRenamedItems.Where(item => (item.ChangeType == CDPChangeType.NewName) && objUtil.IsDirectory(item.ModifiedFileName, true, ref size)).Select(item => item.ModifiedFileName.EndsWith("\\") ? item.ModifiedFileName : item.ModifiedFileName + "\\").ToList();
                var oldFolderNames = lstRenamedItems.Where(item => item.ChangeType == CDPChangeType.OldName).Select(item => item.ModifiedFileName.EndsWith("\\") ? item.ModifiedFileName : item.ModifiedFileName + "\\").ToList();

                if (newFolderNames != null && newFolderNames.Count > 0)
                {
                    foreach (var addItem in lstAddedItems)
                    {
                        string oldFolderName = string.Empty;
                        string newFullPath = string.Empty;
                        oldFolderName = oldFolderNames.Where(item => addItem.ModifiedFileName.StartsWith(item)).FirstOrDefault();
                        if (!string.IsNullOrEmpty(oldFolderName))
                        {
                            newFullPath = addItem.ModifiedFileName.Replace(oldFolderName, newFolderNames[oldFolderNames.FindIndex(item => item == oldFolderName)]);
                        }
                        else
                        {
                            newFullPath = addItem.ModifiedFileName;
                        }

                        // New entries are built, so the rewritten path does not alter the caller's
                        // entries.
                        AddandRenamelstQuery.Add(new CDPAccountInfo { BackupSetName = addItem.BackupSetName, ChangeType = addItem.ChangeType, ProfileName = addItem.ProfileName, UserName = addItem.UserName, ModifiedFileName = newFullPath });
                    }

                }
                else
                {
                    AddandRenamelstQuery = lstAddedItems;
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Exception in GetUpdatedPaths : " + ex.ToString());
            }

            return AddandRenamelstQuery;
        }

        /// <summary>
        /// Called once per rename entry. An OldName is stored for the next call; for dedup server
        /// users, an old name ending in "/" is also removed from the database. A NewName is sent,
        /// unless excluded, as a FolderRenameOp from the stored old name to the new name, and only
        /// for dedup server users.
        /// </summary>
        void ProcessCDP_RenameNotification(CDPAccountInfo cdpFileInfo, CDPChangeType changeType, bool isForceUpdate)
        {
            try
            {
                string RenameId = string.Empty;
                if (changeType == CDPChangeType.OldName)
                {
                    oldName = cdpFileInfo.ModifiedFileName;
                    if (UtilDedup.Instance.IsDedupServerUser(cdpFileInfo.UserName) && oldName.EndsWith("/"))
                    {
                        ProcessCDP_RemoveNotification(new List<CDPAccountInfo>() { cdpFileInfo }, isForceUpdate);
                    }
                }
                if (changeType == CDPChangeType.NewName)
                {
                    var isDir = false;
                    var iAttributes = 0;
                    var strPath = Util.ConvertToWinPath(cdpFileInfo.ModifiedFileName);
                    Util.GetFileattributesForLongfilePaths(true, true, ref strPath, out iAttributes);
                    // The -1 test matters because -1 has every bit set, including the directory
                    // bit.
                    isDir = (((iAttributes) & 16) == 16 && iAttributes != -1);
                    newName = isDir && UtilDedup.Instance.IsDedupChecked(cdpFileInfo.UserName) && !Util.IsDedupDisabled(cdpFileInfo.UserName) && UtilDedup.Instance.IsDedupServerUser(cdpFileInfo.UserName) ? cdpFileInfo.ModifiedFileName + "\\" : cdpFileInfo.ModifiedFileName;
                    if (isDir && UtilDedup.Instance.IsDedupChecked(cdpFileInfo.UserName) && !Util.IsDedupDisabled(cdpFileInfo.UserName))
                    {
                        // A rename id is created only for folders with dedup on. It links the
                        // database rename to the checksum enumeration queued below.
                        RenameId = Guid.NewGuid().ToString();
                    }
                    if (!ExcludedItems.Instance.IsExcluded(Util.ConvertToWinPath(cdpFileInfo.ModifiedFileName)))
                    {
                        var renameInfo = new DBRename(cdpFileInfo.UserName, cdpFileInfo.ProfileName, DedupUtility.DBOpType.FolderRenameOp, DedupUtility.GetBkpSetID(cdpFileInfo.BackupSetName), true, oldName, newName, cdpFileInfo.BackupSetName, false) { MPCName = objUtil.GetCompName(cdpFileInfo.UserName), RenameId = RenameId };

                        var renameDbReqArgs = new RenameDatabaseRequestArgs() { RenameInfoObject = renameInfo };
                        renameDbReqArgs.IsCDP = true;
                        if (UtilDedup.Instance.IsDedupServerUser(cdpFileInfo.UserName))
                        {
                            // When the rename reaches the main database and dedup is on for a
                            // folder, the renamed folder is queued for checksum enumeration under
                            // the rename id.
                            if (ServerOperationsManager.Instance.Instance_DatabaseRenameRequested(this, renameDbReqArgs) is MainDatabaseOperations && UtilDedup.Instance.IsDedupChecked(cdpFileInfo.UserName) && isDir && !Util.IsDedupDisabled(cdpFileInfo.UserName))
                            {
                                CDPChecksumProcessWrapper.Instance.AddToEnumerationList(RenameId, cdpFileInfo.ModifiedFileName, cdpFileInfo.UserName, cdpFileInfo.ProfileName);
                            }
                        }
                    }
                    // Cleared after every NewName, excluded or not, so the next pair starts
                    // without an old name.
                    oldName = string.Empty;
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Exception in ProcessCDP_RenameNotification:" + ex.ToString());
            }
        }

        /// <summary>
        /// Gathers modified paths into per-(user, set) batches. They are sent when the total across
        /// all batches is a nonzero multiple of 1000 or when a forced flush is asked for: 1000
        /// pending paths go out on a normal call, while 1001 wait for a forced call or for 2000.
        /// Only batches of dedup server users are sent; the clear drops the rest.
        /// </summary>
        void ProcessCDP_ModifiedNotifications(List<CDPAccountInfo> cdpFileInfo, bool isForceUpdate)
        {
            try
            {
                // groupItems places the entries of the same user and set next to each other.
                cdpFileInfo = new List<CDPAccountInfo>(groupItems(cdpFileInfo));
                bool isCdpEnabled = objUtil.IsCDPEnabled();
                foreach (CDPAccountInfo cdpMod in cdpFileInfo)
                {
                    try
                    {
                        int iAttributes = 0;
                        string strPath = Util.ConvertToWinPath(cdpMod.ModifiedFileName);
                        Util.GetFileattributesForLongfilePaths(true, true, ref strPath, out iAttributes);
                        // From here on, a path reported as a directory carries a trailing "/",
                        // both in the batch and in the caller's entry object.
                        if (((iAttributes) & 16) == 16 && iAttributes != -1)
                        {
                            cdpMod.ModifiedFileName = cdpMod.ModifiedFileName + "/";
                        }
                    }
                    catch (System.Exception ex)
                    {
                        // A not-found error ends the whole call, so the remaining entries and the
                        // send step wait for a later call.
                        if (ex is System.IO.FileNotFoundException)
                        {
                            return;
                        }
                    }
                    lock (dictCDPBackupsetContent_Update)
                    {
                        if (!dictCDPBackupsetContent_Update.ContainsKey(Tuple.Create(cdpMod.UserName, cdpMod.BackupSetName)))
                        {
                            bool isDir = false;
                            RecordDetails recordDetails = new RecordDetails();
                            // Only items whose attributes can be read and that are not excluded
                            // are batched.
                            if (Util.GetFileAttributes(Util.ConvertToWinPath(cdpMod.ModifiedFileName), ref isDir, ref recordDetails) && !ExcludedItems.Instance.IsExcluded(Util.ConvertToWinPath(cdpMod.ModifiedFileName)))
                            {
                                recordDetails.FilePath = cdpMod.ModifiedFileName;
                                recordDetails.IsCDP = isCdpEnabled;
                                dictCDPBackupsetContent_Update.Add(Tuple.Create(cdpMod.UserName, cdpMod.BackupSetName), new FileFoundEventArgs() { ListFiles = new List<RecordDetails>() { recordDetails }, BackupSetId = DedupUtility.GetBkpSetID(cdpMod.BackupSetName), UserName = cdpMod.UserName, ProfileName = cdpMod.ProfileName, BackupSetName = cdpMod.BackupSetName, IsCDPRequest = true });

                            }
                        }
                        else
                        {
                            FileFoundEventArgs fileFoundArgs;
                            dictCDPBackupsetContent_Update.TryGetValue(Tuple.Create(cdpMod.UserName, cdpMod.BackupSetName), out fileFoundArgs);
                            bool isDir = false;
                            RecordDetails recordDetails = new RecordDetails();
                            if (Util.GetFileAttributes(Util.ConvertToWinPath(cdpMod.ModifiedFileName), ref isDir, ref recordDetails) && !ExcludedItems.Instance.IsExcluded(Util.ConvertToWinPath(cdpMod.ModifiedFileName)))
                            {
                                recordDetails.FilePath = cdpMod.ModifiedFileName;
                                recordDetails.IsCDP = isCdpEnabled;
                                fileFoundArgs.ListFiles.Add(recordDetails);
                                dictCDPBackupsetContent_Update[Tuple.Create(cdpMod.UserName, cdpMod.BackupSetName)] = fileFoundArgs;
                            }
                        }
                    }
                }
                lock (dictCDPBackupsetContent_Update)
                {
                    var totalCount = dictCDPBackupsetContent_Update.Select(item => item.Value.ListFiles.Count).Sum();
                    if ((totalCount > 0 && totalCount % 1000 == 0) || isForceUpdate)
                    {
                        foreach (KeyValuePair<Tuple<string, string>, FileFoundEventArgs> itm in dictCDPBackupsetContent_Update)
                        {
                            FileFoundEventArgs value = itm.Value;
                            if (UtilDedup.Instance.IsDedupServerUser(value.UserName))
                            {
                                // A new list is passed, so clearing the batch afterwards does not
                                // empty the request.
                                var serverOP = ServerOperationsManager.Instance.UpdateDB_RequestHandler(new FileFoundEventArgs { BackupSetId = DedupUtility.GetBkpSetID(value.BackupSetName), BackupSetName = value.BackupSetName, ListFiles = new List<RecordDetails>(value.ListFiles), ProfileName = value.ProfileName, UserName = value.UserName, IsCDPRequest = true });
                                // For dedup users whose update reached the main database, the
                                // batch's paths are written to a uniquely named UTF-8 dump under
                                // CDPCHECKSUMDUMP and queued for checksum creation.
                                if (UtilDedup.Instance.IsDedupChecked(value.UserName) && !Util.IsDedupDisabled(value.UserName) && serverOP is MainDatabaseOperations)
                                {
                                    var ChecksumData = string.Join(Environment.NewLine, value.ListFiles.Select(x => x.FilePath).ToList());
                                    var fileName = Guid.NewGuid().ToString() + "_CDP_" + value.ProfileName + ".txt";
                                    var filePath = strLocalPath + IBCOMMON + "\\" + "CDPCHECKSUMDUMP" +"\\";
                                    objUtil.WriteFile(filePath, fileName, ChecksumData, Encoding.UTF8);
                                    CDPChecksumProcessWrapper.Instance.EnqueueCDPChecksumCreation(new CDPProcessArgs() { ProfileName = value.ProfileName, UserName = value.UserName, DumpFileName = fileName, BackupsetName = value.BackupSetName, FileCountinDump = value.ListFiles.Count() });
                                }
                            }
                        }
                        dictCDPBackupsetContent_Update.Clear();
                    }
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Exception in ProcessCDP_ModifiedNotifications:" + objUtil.FormatExceptionData(ex));
            }
        }

        /// <summary>
        /// Gathers added paths into per-(user, set) batches the way the modification path does, and
        /// sends them through Instance_FileFound under the same 1000-or-forced rule. A path that no
        /// longer exists may have been renamed within the batch; in that case its rename partner is
        /// batched instead.
        /// </summary>
        void ProcessCDP_AddNotifications(List<CDPAccountInfo> cdpFileInfo, List<CDPAccountInfo> lstRenameItems, bool isForceUpdate)
        {
            try
            {
                cdpFileInfo = new List<CDPAccountInfo>(groupItems(cdpFileInfo));
                bool isCdpEnabled = objUtil.IsCDPEnabled();

                foreach (CDPAccountInfo cdpAdd in cdpFileInfo)
                {
                    try
                    {
                        int iAttributes = 0;
                        string strPath = Util.ConvertToWinPath(cdpAdd.ModifiedFileName);
                        Util.GetFileattributesForLongfilePaths(true, true, ref strPath, out iAttributes);
                        if (((iAttributes) & 16) == 16 && iAttributes != -1)
                        {
                            cdpAdd.ModifiedFileName = cdpAdd.ModifiedFileName + "/";
                        }
                    }
                    catch (System.Exception ex)
                    {
                        if (ex is System.IO.FileNotFoundException)
                        {
                            return;
                        }
                    }
                    lock (dictCDPBackupsetContent_Add)
                    {
                        RecordDetails recordDetails = new RecordDetails();
                        bool isDir = false;

                        bool isFile = Util.GetFileAttributes(Util.ConvertToWinPath(cdpAdd.ModifiedFileName), ref isDir, ref recordDetails);
                        recordDetails.FilePath = cdpAdd.ModifiedFileName;
                        recordDetails.IsCDP = isCdpEnabled;
                        // The rename list is expected to alternate OldName and NewName from index
                        // 0. An OldName at an even index that equals the missing path yields the
                        // index of the NewName after it. With [Old "p", New "q"], an add for the
                        // missing "p" records "q" instead.
                        if (!isFile)
                        {
                            string fullPathName = string.Empty;
                            //Get old name in cdp input                            
                            var itemFound = (
                                                from item in lstRenameItems.Select((item, index) => new { Item = item, Index = index })
                                                where item.Index % 2 == 0 && item.Item.ModifiedFileName == cdpAdd.ModifiedFileName
                                                select item.Index + 1).ToList();

                            var removeitems = new List<CDPAccountInfo>();
                            foreach (var itm in itemFound)
                            {
                                fullPathName = lstRenameItems[itm].ModifiedFileName;
                                if (!string.IsNullOrEmpty(fullPathName))
                                {
                                    removeitems.AddRange(new List<CDPAccountInfo> { lstRenameItems[itm - 1], lstRenameItems[itm] });
                                    isFile = Util.GetFileAttributes(Util.ConvertToWinPath(fullPathName), ref isDir, ref recordDetails);
                                    recordDetails.FilePath = fullPathName;
                                    if (isFile && !ExcludedItems.Instance.IsExcluded(Util.ConvertToWinPath(fullPathName)))
                                    {
                                        UpdateCDPDictionary(cdpAdd, recordDetails);
                                    }
                                }
                            }
                            // The matched pairs are dropped only from this method's copy of the
                            // list; ProcessCDPFileFoundList still sends them as renames.
                            lstRenameItems = lstRenameItems.Except(removeitems).ToList();
                        }
                        else
                        {
                            if (!ExcludedItems.Instance.IsExcluded(Util.ConvertToWinPath(cdpAdd.ModifiedFileName)))
                                UpdateCDPDictionary(cdpAdd, recordDetails);
                        }

                    }
                }
                lock (dictCDPBackupsetContent_Add)
                {
                    var totalCount = dictCDPBackupsetContent_Add.Select(item => item.Value.ListFiles.Count).Sum();
                    if ((totalCount > 0 && totalCount % 1000 == 0) || isForceUpdate)
                    {
                        foreach (KeyValuePair<Tuple<string, string>, FileFoundEventArgs> itm in dictCDPBackupsetContent_Add)
                        {
                            FileFoundEventArgs value = itm.Value;
                            if (UtilDedup.Instance.IsDedupServerUser(value.UserName))
                            {
                                // The value from GetCompName is attached as MPCName to each insert
                                // request.
                                var returnMOperation = ServerOperationsManager.Instance.Instance_FileFound(new FileFoundEventArgs { BackupSetId = DedupUtility.GetBkpSetID(value.BackupSetName), BackupSetName = value.BackupSetName, ListFiles = new List<RecordDetails>(value.ListFiles), ProfileName = value.ProfileName, UserName = value.UserName, IsCDPRequest = true, MPCName = objUtil.GetCompName(value.UserName) });
                                objUtil.Write_Trace(string.Format("[Dedup] : CDPUtil-Insert Enqueued to DB for {0} files", value.ListFiles.Count()));

                                if (UtilDedup.Instance.IsDedupChecked(value.UserName) && !Util.IsDedupDisabled(value.UserName) && returnMOperation is MainDatabaseOperations)
                                {
                                    var ChecksumData = string.Join(Environment.NewLine, value.ListFiles.Select(x => x.FilePath).ToList());
                                    var fileName = Guid.NewGuid().ToString() + "_CDP_" + value.ProfileName + ".txt";
                                    var filepath = strLocalPath + IBCOMMON + "\\" + "CDPCHECKSUMDUMP" +"\\";
                                    objUtil.WriteFile(filepath, fileName, ChecksumData, Encoding.UTF8);
                                    CDPChecksumProcessWrapper.Instance.EnqueueCDPChecksumCreation(new CDPProcessArgs() { ProfileName = value.ProfileName, UserName = value.UserName, DumpFileName = fileName, BackupsetName = value.BackupSetName, FileCountinDump = value.ListFiles.Count() });
                                }
                            }
                        }
                        dictCDPBackupsetContent_Add.Clear();
                    }
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Exception in ProcessCDP_AddNotifications:" + ex.ToString());
            }
        }

        /// <summary>
        /// Appends the record to the add batch for the entry's user and set, and starts a new batch
        /// with the set id on first use. Callers hold the lock on dictCDPBackupsetContent_Add.
        /// </summary>
        private void UpdateCDPDictionary(CDPAccountInfo dictItem, RecordDetails dictValue)
        {
            try
            {
                if (!dictCDPBackupsetContent_Add.ContainsKey(Tuple.Create(dictItem.UserName, dictItem.BackupSetName)))
                {
                    dictCDPBackupsetContent_Add.Add(Tuple.Create(dictItem.UserName, dictItem.BackupSetName), new FileFoundEventArgs() { ListFiles = new List<RecordDetails>() { dictValue }, BackupSetId = DedupUtility.GetBkpSetID(dictItem.BackupSetName), UserName = dictItem.UserName, ProfileName = dictItem.ProfileName, BackupSetName = dictItem.BackupSetName, IsCDPRequest = true });
                }
                else
                {
                    FileFoundEventArgs fileFoundArgs;
                    dictCDPBackupsetContent_Add.TryGetValue(Tuple.Create(dictItem.UserName, dictItem.BackupSetName), out fileFoundArgs);
                    fileFoundArgs.ListFiles.Add(dictValue);
                    dictCDPBackupsetContent_Add[Tuple.Create(dictItem.UserName, dictItem.BackupSetName)] = fileFoundArgs;
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Exception in UpdateCDPDictionary:" + ex.ToString());
            }
        }

        /// <summary>
        /// Gathers removed, non-excluded paths into one delete request per (user, set) and sends
        /// them under the same 1000-or-forced rule. Only keys whose user is a dedup server user are
        /// sent, and every batch is cleared after the send step.
        /// </summary>
        void ProcessCDP_RemoveNotification(List<CDPAccountInfo> cdpFileInfo, bool isForceUpdate)
        {
            try
            {
                cdpFileInfo = new List<CDPAccountInfo>(groupItems(cdpFileInfo));
                foreach (var cdpRemove in cdpFileInfo)
                {
                    if (!ExcludedItems.Instance.IsExcluded(Util.ConvertToWinPath(cdpRemove.ModifiedFileName)))
                    {
                        lock (dictCDPBackupsetContent_Delete)
                        {
                            if (!dictCDPBackupsetContent_Delete.ContainsKey(Tuple.Create(cdpRemove.UserName, cdpRemove.BackupSetName)))
                            {
                                var deletionInfo = new DeletionData() { BackupSetName = cdpRemove.BackupSetName, IsFullDBDelete = false, ProfileName = cdpRemove.ProfileName, UserName = cdpRemove.UserName };
                                dictCDPBackupsetContent_Delete.Add(Tuple.Create(cdpRemove.UserName, cdpRemove.BackupSetName), new DeleteDatabaseRequestArgs() { DeletionInfo = deletionInfo, FolderPathList = new List<string>() { cdpRemove.ModifiedFileName } });
                            }
                            else
                            {
                                DeleteDatabaseRequestArgs removeDbArgs;
                                dictCDPBackupsetContent_Delete.TryGetValue(Tuple.Create(cdpRemove.UserName, cdpRemove.BackupSetName), out removeDbArgs);
                                removeDbArgs.FolderPathList.Add(cdpRemove.ModifiedFileName);
                                dictCDPBackupsetContent_Delete[Tuple.Create(cdpRemove.UserName, cdpRemove.BackupSetName)] = removeDbArgs;
                            }
                        }
                    }
                }
                lock (dictCDPBackupsetContent_Delete)
                {
                    var totalCount = dictCDPBackupsetContent_Delete.Select(item => item.Value.FolderPathList.Count).Sum();
                    if ((totalCount > 0 && totalCount % 1000 == 0) || isForceUpdate)
                    {
                        foreach (KeyValuePair<Tuple<string, string>, DeleteDatabaseRequestArgs> itm in dictCDPBackupsetContent_Delete)
                        {
                            DeleteDatabaseRequestArgs value = itm.Value;
                            // Marks the request as CDP-originated just before sending.
                            value.IsCDPRequest = true;
                            if (UtilDedup.Instance.IsDedupServerUser(itm.Key.Item1))
                                ServerOperationsManager.Instance.Instance_DatabaseDeleteRequested(this, value);
                        }
                        dictCDPBackupsetContent_Delete.Clear();
                    }
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Exception in ProcessCDP_RemoveNotification:" + ex.ToString());
            }
        }

        /// <summary>
        /// Returns the same entries, reordered so those of one (user, set) are adjacent. Groups
        /// keep their order of first appearance, and entries keep their order within a group: [A1,
        /// B1, A2] becomes [A1, A2, B1].
        /// </summary>
        List<CDPAccountInfo> groupItems(List<CDPAccountInfo> cdpActInfoList)
        {
            List<CDPAccountInfo> GroupedCDPInformation = new List<CDPAccountInfo>();
            foreach (var cdpGroup in cdpActInfoList.GroupBy(cdpInfo => new { cdpInfo.UserName, cdpInfo.BackupSetName }))
            { cdpGroup.ToList().ForEach(x => GroupedCDPInformation.Add(x)); }

            return GroupedCDPInformation;

        }

        /// <summary>
        /// Endless loop on the thread that StartCDPWatcher starts. Each turn waits ten seconds and
        /// then runs one ManageCDPJobList pass, which traces its own errors.
        /// </summary>
        void DumpCDPData()
        {
            while (true)
            {
                System.Threading.Thread.Sleep(10000);
                ManageCDPJobList();
            }
        }

        /// <summary>
        /// Returns true, with sFolderPath read from the sync configuration, when the Sync section's
        /// SyncEnabled value in the account's server ini is set and not "0" and the configuration
        /// file exists. Otherwise, or on any exception, it returns false. sFolderPath is reset
        /// first, so it is empty on those paths.
        /// </summary>
        public bool GetSyncFolderPath(string sUsername, ref string sFolderPath)
        {

            try
            {
                string sSyncStatus = string.Empty;
                sFolderPath = string.Empty;
                objUtil.ReadUserProfile(strLocalPath + IBCOMMON + "\\" + sUsername + "\\", IBWINSERVERINI, "Sync", "SyncEnabled", ref sSyncStatus);
                if (string.IsNullOrEmpty(sSyncStatus) || sSyncStatus == "0")
                {
                    return false;
                }
                if (Util.FileExists(PathEngine.GetSyncConfigFullFilePath(sUsername)))
                {
                    sFolderPath = UserSettingsReaderWriter.GetConfigurationValue(PathEngine.GetSyncConfigFullFilePath(sUsername), ConfigurationKey.SyncFolderPath);
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// The timer ticks every eight seconds from the start. System.Timers.Timer raises Elapsed
        /// on thread-pool threads, so sysTimer_Elapsed can run alongside IsBackupsetItem, which is
        /// why both lock lstCDPModifiedObj. This must run before the first notification is
        /// processed.
        /// </summary>
        public void InitializeCDPTimer()
        {
            sysTimer = new System.Timers.Timer();
            sysTimer.Interval = 8000;
            sysTimer.Start();
            sysTimer.Elapsed += sysTimer_Elapsed;
        }

        /// <summary>
        /// Builds the watchers, then starts the never-ending ten-second dump loop on a new thread.
        /// Exceptions while building are traced.
        /// </summary>
        public void StartCDPWatcher()
        {
            try
            {
                StartCDPforProfile();
                Thread thrDump = new Thread(() => DumpCDPData());
                thrDump.Start();
            }
            catch (Exception ex)
            {
                this.objUtil.Write_Trace("ERROR StartCDP:" + ex.ToString());
            }
        }

        /// <summary>
        /// Returns the roots of drives reported as Fixed, minus those that IsRemovableDrive flags.
        /// GetLogicalDriveStrings fills the buffer with null-terminated roots and returns the count
        /// of characters before the final null: for "C:\" and "D:\" the buffer holds C:\, null,
        /// D:\, null, and the count is 8. Each null ends one root. On error, the drives gathered so
        /// far are returned.
        /// </summary>
        private List<string> GetCDPDrives()
        {
            char[] buffer = new char[512];
            uint sizeOfPath;
            DriveType diveType;
            List<string> removableDrives = new List<string>();
            try
            {
                sizeOfPath = GetLogicalDriveStrings(512, buffer);
                if (sizeOfPath != 0)
                {
                    int startPosition = 0;
                    for (int totalSize = 0; totalSize < sizeOfPath; totalSize++)
                    {
                        if (buffer[totalSize] == 0)
                        {
                            string driveName = new string(buffer, startPosition, totalSize - startPosition);
                            diveType = GetDriveType(driveName);
                            // Only drives whose type name is Fixed are kept; every other type is
                            // skipped.
                            if (diveType.ToString() == "Fixed")
                            {
                                removableDrives.Add(driveName);
                            }

                            startPosition = totalSize + 1;
                        }
                    }

                    //Remove removable drives from the CDP crawling list
                    try
                    {
                        var drivesToBeRemoved = new List<string>();
                        drivesToBeRemoved = (from drive in removableDrives where (objUtil.IsRemovableDrive(drive)) select drive).ToList();
                        foreach (var drive in drivesToBeRemoved)
                        {
                            objUtil.Write_Trace("Removable drive found letter : " + drive);
                        }
                        removableDrives = removableDrives.Except(drivesToBeRemoved).ToList();
                    }
                    catch (Exception ex2)
                    {
                        objUtil.Write_Trace("Error in finding removable and CD-ROM drives." + ex2);
                    }
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("GetCDPDrives: " + ex.Message);
            }
            return removableDrives;
        }

        /// <summary>
        /// The fixed drive (GetCDPDrives) that holds the path, else the path's root: a drive-level
        /// watcher watches a drive the system reports, not a root of its own making.
        /// </summary>
        private string GetCDPDriveOf(string path)
        {
            // Picks the longest matching root, ignoring case: "c:\Data\a.txt" gives the listed
            // root "C:\". A path on no listed drive gives its own root in upper case.
            string drive = GetCDPDrives().Where(d => path.StartsWith(Util.ConvertToWinPath(d), StringComparison.InvariantCultureIgnoreCase)).OrderByDescending(d => d.Length).FirstOrDefault();
            return drive ?? Path.GetPathRoot(path).ToUpperInvariant();
        }

        /// <summary>
        /// Rebuilds the per-item watchers from the current backup-set lists and reconciles the
        /// drive-level watchers. Per-item watchers watch everything but renames, so each watched
        /// item's drive also gets a rename-only watcher. Drives already watched keep their watcher,
        /// drives no longer needed lose it, and when no drive is needed all drive watchers stop.
        /// </summary>
        private void StartCDPforProfile()
        {
            string DefaultBackupset = string.Empty;
            HashSet<string> tempdrives = new HashSet<string>();
            try
            {
                KillBackupsetCDPThreads();
                List<string> strCDPFiles = GetCDPFileFolderList();
                foreach (string strBackupSetItem in strCDPFiles)
                {
                    AddFoldersforCDP(strBackupSetItem, tempdrives);
                }

                if (tempdrives.Count > 0)
                {
                    foreach (String drive in tempdrives.Except(CDPDriveList.Keys))
                    {
                        CDPWatcher WorkerObject = new CDPWatcher(strLocalPath, strExePath);
                        // Each iteration captures its own drive variable, so every thread watches
                        // its own drive.
                        Thread thwf = new Thread(() => WorkerObject.WatcherFileFolder(drive, "*", CDPWatcher.FileWatcherOptions.OnlyRename)) { Name = "Drive " + drive };
                        thwf.Start();
                        CDPDriveList.Add(drive, WorkerObject);
                        this.objUtil.Write_Trace("Added drive for CDP: " + drive);
                    }

                    // ToList settles the keys to remove first, because removing from CDPDriveList
                    // while enumerating its keys would throw.
                    foreach (String drive in CDPDriveList.Keys.Except(tempdrives).ToList())
                    {
                        CDPDriveList[drive].DeleteWatcher();
                        CDPDriveList.Remove(drive);
                        GC.Collect();
                        this.objUtil.Write_Trace("Removed drive from CDP: " + drive);
                    }
                }
                else
                {
                    foreach (var itm in CDPDriveList.Keys)
                    {
                        CDPDriveList[itm].DeleteWatcher();
                    }
                    CDPDriveList.Clear();
                    GC.Collect();
                    this.objUtil.Write_Trace("Removed all drives from CDP.");
                }
            }
            catch (Exception ex)
            {
                this.objUtil.Write_Trace("StartCDPforProfile: " + ex.Message);
            }
        }

        /// <summary>
        /// Starts one watcher thread for a backup-set item and adds the item's drive to tempdrives
        /// when a drive-level rename watcher is needed. A file entry such as "C:\Docs\a.txt" is
        /// watched through its folder "C:\Docs" with filter "a.txt". A folder entry such as
        /// "C:\Docs\" is watched with filter "*", giving the thread name "C:\Docs\*".
        /// </summary>
        private void AddFoldersforCDP(string bkpitem, HashSet<string> tempdrives)
        {
            try
            {
                var path = bkpitem;
                string filter = "*";
                CDPWatcher.FileWatcherOptions watchoption = CDPWatcher.FileWatcherOptions.All;

                if (!bkpitem.EndsWith("\\"))
                {
                    //store files that are missed because of long file path as they cannot be monitored,so add files to temp drives
                    if (!File.Exists(bkpitem))
                    {
                        // A missing file is remembered in lstItemsMissedforCDP, and its drive is
                        // still watched for renames, so ManageCDPJobList can start its watcher
                        // when a rename creates it.
                        lstItemsMissedforCDP.Add(bkpitem);
                        tempdrives.Add(GetCDPDriveOf(bkpitem));
                        return;
                    }
                    filter = Path.GetFileName(bkpitem);
                    path = Path.GetDirectoryName(bkpitem);
                }
                else if (!Directory.Exists(bkpitem))
                {
                    // A missing folder is handled the same way as a missing file.
                    lstItemsMissedforCDP.Add(bkpitem);
                    tempdrives.Add(GetCDPDriveOf(bkpitem));
                    return;
                }
                try
                {
                    // Only a whole drive root watched with "*" uses All. Anything narrower watches
                    // everything but renames and relies on the drive-level rename-only watcher, so
                    // its drive is added.
                    if (!(Path.GetPathRoot(path) == path && filter == "*"))
                    {
                        watchoption = CDPWatcher.FileWatcherOptions.ExceptRenameWatchAll;
                        tempdrives.Add(GetCDPDriveOf(path));
                    }
                }
                catch
                { }
                CDPWatcher WorkerObject = new CDPWatcher(strLocalPath, strExePath);
                Thread thwf = new Thread(() => WorkerObject.WatcherFileFolder(path, filter, watchoption)) { Name = (path.EndsWith("\\") ? path : path + "\\") + filter };
                thwf.Start();
                this.objUtil.Write_Trace("CDP started for: " + path + filter);
                // Registered so KillBackupsetCDPThreads and CheckFolderIsBackupsetContent can stop
                // it later.
                dictCDPWatchers.Add(thwf, WorkerObject);
            }
            catch (Exception ex)
            {
                this.objUtil.Write_Trace("AddFoldersforCDP: " + ex.Message);
            }
        }

        /// <summary>
        /// Builds the list of items to watch from the default backup set of each logged-in profile
        /// user: first folders, minus those inside another listed folder, then files not inside a
        /// listed folder. More than 40 items are replaced by their drives, or by all listed drives
        /// when 40 or more drives are involved. On error, all listed drives are returned.
        /// </summary>
        private List<string> GetCDPFileFolderList()
        {
            List<string> CDPFolderList = new List<string>();
            try
            {
                var loggedInUsers = objUtil.GetLoggedInProfileUsers();
                List<string> Allfileitems = new List<string>();
                List<string> Allfolderitems = new List<string>();
                foreach (KeyValuePair<string, string> strUser in loggedInUsers)
                {
                    List<string> BackupSetContents = new List<string>();
                    if (objUtil.ReadBackupSetContent(DEFAULT_BKPSET + "_" + strUser.Key, strUser.Value, ref BackupSetContents))
                    {
                        // Blank entries and entries shorter than three characters are dropped.
                        BackupSetContents = BackupSetContents.Where(item => ((!string.IsNullOrWhiteSpace(item)) && (item.Trim().Length >= 3))).ToList();
                        Allfolderitems.AddRange(BackupSetContents.Where(a => a.EndsWith("\\")));
                        Allfileitems.AddRange(BackupSetContents.Except(Allfolderitems));
                    }
                }

                if (Allfolderitems.Count > 0)
                {
                    Allfolderitems = Allfolderitems.Distinct(StringComparer.InvariantCultureIgnoreCase).ToList();
                    // Sorting puts a parent before its children, so "C:\A\" is kept first and
                    // "C:\A\B\" is then skipped because it starts with it. The prefix test below
                    // is case-sensitive.
                    Allfolderitems.Sort(StringComparer.InvariantCultureIgnoreCase);
                    CDPFolderList.Add(Allfolderitems[0]);
                    for (int i = 1; i < Allfolderitems.Count; i++)
                    {
                        if (!CDPFolderList.Any(a => Allfolderitems[i].StartsWith(a)))
                        {
                            CDPFolderList.Add(Allfolderitems[i]);
                        }
                    }
                }

                if (Allfileitems.Count > 0)
                {
                    Allfileitems = Allfileitems.Distinct(StringComparer.InvariantCultureIgnoreCase).ToList();
                    Allfileitems.Sort(StringComparer.InvariantCultureIgnoreCase);
                    List<string> ReducedFileitems = new List<string>();
                    for (int i = 0; i < Allfileitems.Count; i++)
                    {
                        // A file inside a kept folder is already covered by that folder's watcher.
                        if (!CDPFolderList.Any(a => Allfileitems[i].StartsWith(a)))
                        {
                            ReducedFileitems.Add(Allfileitems[i]);
                        }
                    }
                    if (ReducedFileitems.Count > 0)
                    {
                        CDPFolderList.AddRange(ReducedFileitems);
                    }
                }

                if (CDPFolderList.Count > 40)
                {
                    HashSet<string> drives = new HashSet<string>();
                    CDPFolderList.ForEach(item => drives.Add(GetCDPDriveOf(item)));
                    if (drives.Count > 0 && drives.Count < 40)
                    {
                        // For example, 41 items spread over C: and D: become ["C:\", "D:\"], which
                        // AddFoldersforCDP watches whole with all change types.
                        CDPFolderList = drives.ToList<string>();
                    }
                    else
                        CDPFolderList = GetCDPDrives();
                    this.objUtil.Write_Trace("Bkpsetcount > 40. Monitoring Drives for CDP.");
                }
            }
            catch (Exception ex)
            {
                CDPFolderList = GetCDPDrives();
                this.objUtil.Write_Trace("GetCDPFileFolderList" + ex.Message);
            }
            return CDPFolderList;
        }

        /// <summary>
        /// Stops every per-item watcher and aborts its thread, ignoring errors one watcher at a
        /// time, then empties dictCDPWatchers. Drive-level watchers in CDPDriveList keep running.
        /// </summary>
        private void KillBackupsetCDPThreads()
        {
            try
            {
                foreach (KeyValuePair<Thread, CDPWatcher> cdpwatcher in dictCDPWatchers)
                {
                    try
                    {
                        cdpwatcher.Value.DeleteWatcher();
                        cdpwatcher.Key.Abort();
                    }
                    catch
                    { }
                }
                dictCDPWatchers.Clear();
                Thread.Sleep(100);
                GC.Collect();
            }
            catch (Exception ex)
            {
                this.objUtil.Write_Trace("KillBackupsetCDPThreads: " + ex.Message);
            }
        }

        /// <summary>
        /// Appends the notification's text to Global.listbackup, which ManageCDPJobList drains and
        /// splits into path and action at "&gt;&gt;".
        /// </summary>
        void watcherObject_CDPItemFoundEvent(object sender, CDPNotificationEvent e)
        {
            Global.listbackup.Add(e.CDPNotification.ToString());
        }

        /// <summary>
        /// Returns the trimmed CDPFREQ setting, or an empty string on error; StartCDPBackup maps it
        /// to a wait.
        /// </summary>
        private string GetCDPFrequency()
        {
            string CDPFreq = "";
            try
            {
                objUtil.ReadUserProfile(strLocalPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "CDPFREQ", ref CDPFreq);
                return CDPFreq.Trim();
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in GetCDPFrequency. Reason: " + ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// True only when CDPCHECKED is "1" after trimming; errors count as disabled.
        /// </summary>
        private bool CheckForCDPStatus()
        {
            string strEnable = "";
            try
            {
                objUtil.ReadUserProfile(strLocalPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "CDPCHECKED", ref strEnable);
                if (strEnable.Trim().ToLowerInvariant() == "1")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in CheckForCDPStatus. Reason: " + ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Endless loop that starts a CDP backup when CDP is enabled and the temporary dump file
        /// has content. It waits the configured interval first, then runs the backup only when the
        /// caller's id is "brimerel".
        /// </summary>
        public void StartCDPBackup(string sGuid, SchBackup objSch)
        {
            // Waits are in milliseconds: "10 minutes" is 600000, "30 minutes" 1800000 and "60
            // minutes" 3600000. "real-time" and any other value give 10. CDP off gives 0, which
            // skips the dump check for that turn.
            int sleepinterval = 0;
            try
            {
                while (true)
                {
                    if (CheckForCDPStatus())
                    {
                        switch (GetCDPFrequency().ToLowerInvariant().ToLowerInvariant().Trim())
                        {
                            case "10 minutes":
                                sleepinterval = 600000;
                                break;
                            case "30 minutes":
                                sleepinterval = 1800000;
                                break;
                            case "60 minutes":
                                sleepinterval = 3600000;
                                break;
                            case "real-time":
                                sleepinterval = 10;
                                break;
                            default:
                                sleepinterval = 10;
                                break;
                        }
                    }
                    else
                    {
                        sleepinterval = 0;
                    }

                    if (sleepinterval > 0)
                    {
                        string strUserName = string.Empty;
                        objUtil.ReadUserProfile(strLocalPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "UserName", ref strUserName);
                        // With an account user set, each turn waits five seconds and reads the
                        // temporary dump that ManageCDPJobList writes. Only when the dump exists
                        // and is non-empty does it wait the interval and start the backup. For "30
                        // minutes", a turn with pending items takes 5 s plus 30 min plus the 10 s
                        // pause below.
                        if (!string.IsNullOrEmpty(strUserName))
                        {
                            System.Threading.Thread.Sleep(5000);
                            string strtmp = "";
                            objUtil.Read_File(strLocalPath + IBCOMMON + "\\" + strUserName.Trim() + "\\", CDP_TEMP_DUMP_FNAME, ref strtmp);
                            if (Util.FileExists_Long(strLocalPath + IBCOMMON + "\\" + strUserName + "\\" + CDP_TEMP_DUMP_FNAME) && !string.IsNullOrEmpty(strtmp))
                            {
                                System.Threading.Thread.Sleep(sleepinterval);

                                if (sGuid.ToLowerInvariant() == "brimerel")
                                {
                                    // Use CDP param for CDP interval validation
                                    objSch.ExecuteCDPBackup("Service", Util.CurrentUser(strLocalPath), "backup", 26, true);//CDP
                                }
                            }

                        }
                    }
                    // Every turn ends with a ten-second pause, so even a real-time turn lasts at
                    // least about fifteen seconds.
                    System.Threading.Thread.Sleep(10000);
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in StartCDPBackup. Reason: " + ex.ToString());
            }
        }

        #endregion Methods

        #region Flags

        /// <summary>
        /// Native imports used by GetCDPDrives: one lists the drive root strings, the other gives
        /// each root's drive type.
        /// </summary>
        [DllImport("kernel32.dll")]
        static extern uint GetLogicalDriveStrings(uint nBufferLength, [Out] char[] lpBuffer);

        [DllImport("kernel32.dll", EntryPoint = "GetDriveType")]
        static extern DriveType GetDriveType([MarshalAs(UnmanagedType.LPStr)] string lpRootPathName);

        #endregion Flags
    }
}
