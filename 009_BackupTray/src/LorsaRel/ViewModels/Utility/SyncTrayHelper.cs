/*
 * Runs the tray side of a separate sync process. It starts id_sync.exe, talks to it over two named
 * pipes, and turns the coded messages it sends back into tray tooltips, balloons, an animated icon
 * and menu flags on TrayViewModelService. Settings come from a shared profile (IBWINIDRIVEINI), a
 * per-user profile (IBWINSERVERINI, section "Sync"), and sync config and app-data files found
 * through PathEngine. InitializeSync creates the timer and pipes, and ShowHideSyncMenuItem fills
 * the cached file paths that most other members read. Pipe messages pass through ParseSyncMessage,
 * which keeps the pause, quota and last-message state that PauseResumeSync and StartOrStopSync
 * read back.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using IDComponent.NamedPipes;
using IDComponent;
using IDComponent.Utility;
using CSNamedPipeClient;
using IDComponent.NamedPipes;
using IDComponent;
using IDComponent.Utility;
using Microsoft.Win32;
using IDComponent.TCP;
using IDUserControlLib;
using IDUserControlLib.ViewModels.MessageBoxServices;
using IDUserControlLib.Views.Windows;
using System.Diagnostics;
using LorsaRel.ViewModels.TCP;
using System.Threading;
using System.IO;
using System.Drawing;
using System.Runtime.InteropServices;
using Sync;
using LorsaRel.View_Models;
using IDUserControlLib.Views.Windows.Cloud_Drive;

namespace LorsaRel.ViewModels.Utility
{
    /// <summary>
    /// One instance holds all the tray's sync state. UI commands and pipe messages both change the
    /// flags below, so a change in one handler alters how ParseSyncMessage treats later messages.
    /// </summary>
    public class SyncTrayHelper : TrayHelper
    {
        private bool bSyncLoggedInStatus = false;      
        /// <summary>
        /// Inbound pipe. Each message the sync process writes here goes through
        /// pipeSyncListner_DataReceived to ParseSyncMessage.
        /// </summary>
        IDComponent.NamedPipes.NamedPipe pipeSyncListner;
        /// <summary>
        /// Holds -1 when no usable ID is known. It is loaded from the per-user SyncProcID key by
        /// InitializeSync and StartOrStopSync, and set directly only when StartOrStopSync starts
        /// the process.
        /// </summary>
        private int nSyncProcessID = -1; // Stores the process ID of the started sync process
        /// <summary>
        /// Outbound pipe used for every TBIPC command sent to the sync process. Its name is the
        /// inbound pipe name with "2" appended.
        /// </summary>
        CSNamedPipeClient.NativeNamedPipeClient pipeSyncSender;

        /// <summary>
        /// bIsSyncPaused mirrors the app-data IsPaused value. bIsSyncQuotaExceed blocks progress
        /// updates after code 5001. bIsSyncOperationComplete starts true, so the first animation
        /// tick writes SyncOperationCompleted=0.
        /// </summary>
        private bool bIsSyncPaused = false, bIsSyncEnabled = false,
            bIsSyncQuotaExceed = false, bIsSyncFolderChanged = false,
            bIsSyncOperationComplete = true,bIsSyncUptoDate = false;
        /// <summary>
        /// In-memory enabled state, changed by enable and disable paths and by pipe codes.
        /// bIsSyncEnabled above is set only in StartOrStopSync, straight from the profile's
        /// SyncEnabled value.
        /// </summary>
        private bool bSyncEnabled = false;

        private List<Icon> lstIcons, lstIcons_disable;
        /// <summary>
        /// Created in InitializeSync. Until then it is null, and the getters that read IsEnabled
        /// throw NullReferenceException.
        /// </summary>
        private DispatcherTimer iconAnimator;
        /// <summary>
        /// Frame counter for iconAnimator_Tick. Only its value modulo 5 picks the frame.
        /// </summary>
        private int syncImageIndex = 0;
        /// <summary>
        /// Cached sync config path. StartOrStopSync empties it after a stop or restart request, so
        /// the next call computes it again for the given user.
        /// </summary>
        private string strSyncConfigFile = string.Empty;

        /// <summary>
        /// This path and syncAppDataFilePath are set only by ShowHideSyncMenuItem. Reads and writes
        /// through them before that call use an empty path.
        /// </summary>
        private string syncRecentListFilePath = string.Empty;
        private string sUserName = string.Empty, syncFolder = string.Empty, syncAppDataFilePath = string.Empty, strLastMessage = string.Empty;
        public bool GetSyncEnabledStatus
        {
            get { return bSyncEnabled; }
        }

        public bool GetIconAnimatorEnabledStatus
        {
            // Throws if InitializeSync has not created the timer yet.
            get { return iconAnimator.IsEnabled; }
        }

        /// <summary>
        /// True between a 1063 (paused) and a 1061 (resume) message. While it is set, codes 1000,
        /// 1014, 1051-group and 1002-group do not overwrite the tooltip.
        /// </summary>
        private bool bPauseUpdateFlag = false;
        public string IBCOMMON { get; private set; }
        public string IBWINIDRIVEINI { get; private set; }
        public string ELMERAIDRIVE { get; private set; }
        public string SCHDATAFILE { get; private set; }
        /// <summary>
        /// Static, but assigned in the instance constructor, so each new SyncTrayHelper rewrites it
        /// for every user of the property.
        /// </summary>
        public static string IBWINSERVERINI { get; private set; }

        public string AppPath { get; private set; }
        public string ExePath { get; private set; }

        /// <summary>
        /// strFileName is the sync-relative path that OpenSyncExplorerPath opens. strLastCode is
        /// the last code that PauseResumeSync replays through 1061. syncToolTipMessage is the
        /// current progress text, and it decides whether the icon animates.
        /// </summary>
        string strFileName = string.Empty, strLastCode = string.Empty, syncToolTipMessage = string.Empty;
        bool isMenuVisible = false;
        

        /// <summary>
        /// Reads file and section names from the resource dictionary and the current UserName from
        /// the shared profile. It creates no timer or pipes; InitializeSync does that.
        /// </summary>
        public SyncTrayHelper()
        {
            this.IBCOMMON = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBCOMMON");
            this.SCHDATAFILE = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("schDataFile");
            this.IBWINIDRIVEINI = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");
            this.ELMERAIDRIVE = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("ELMERAIDRIVE");
            IBWINSERVERINI = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBWINSERVERINI");
            this.AppPath = Util.GetAppDataPath();
            this.ExePath = AppDomain.CurrentDomain.BaseDirectory;
            objUtil = new Util(this.AppPath, this.ExePath);
            
            // The shared profile lives in AppPath + IBCOMMON + "\". Per-user profiles live one
            // folder deeper, in AppPath + IBCOMMON + "\" + user + "\".
            objUtil.ReadUserProfile(this.AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "UserName", ref sUserName);
        }

        /// <summary>
        /// Sets up the animation timer, both pipes and the remembered process ID, and sends the
        /// opening command unless sync is paused. Any exception is only logged, so it can leave a
        /// partly built object, for example with a timer but no pipes.
        /// </summary>
        public void InitializeSync(string sUserName, Util objUtil)
        {
            try
            {
                // An empty name is replaced by the UserName stored in the shared profile before
                // any per-user path is built.
                if (string.IsNullOrEmpty(sUserName))
                {
                    objUtil.ReadUserProfile(this.AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "UserName", ref sUserName);
                }
                this.iconAnimator = new DispatcherTimer();
                // 200 ms per frame. With five frames per set, one full cycle takes one second.
                this.iconAnimator.Interval = new TimeSpan(0, 0, 0, 0, 200);
                this.iconAnimator.Tick += new EventHandler(iconAnimator_Tick);
                this.objUtil = objUtil;
                this.sUserName = sUserName;
                pipeSyncListner = new NamedPipe();
                // Example: if Util.CurrentUser returns "u1", the pipe is \\.\pipe\SyncReceiveru1.
                // Start begins listening before any command is sent out.
                pipeSyncListner.PipeName = @"\\.\pipe\" + string.Format("SyncReceiver{0}", Util.CurrentUser(Util.GetLocalPath()));
                pipeSyncListner.DataReceived += pipeSyncListner_DataReceived;
                pipeSyncListner.Start();

                pipeSyncSender = new NativeNamedPipeClient();
                // Same name plus "2". For the example above that gives \\.\pipe\SyncReceiveru12.
                pipeSyncSender.PipeName = @"\\.\pipe\" + string.Format("SyncReceiver{0}", Util.CurrentUser(Util.GetLocalPath()))+ "2";

                // The sender was created on the line above, so the branch depends only on
                // bIsSyncPaused, which ShowHideSyncMenuItem may already have loaded from IsPaused.
                if (null != pipeSyncSender && !bIsSyncPaused)
                {
                    pipeSyncSender.SendMessage("TBIPC105"); bSyncEnabled = true;
                }
                else if (bIsSyncPaused)
                {
                    // While paused, TBIPC105 is not sent and bSyncEnabled is not set. The tooltip
                    // goes through the same 1063 path that PauseResumeSync uses.
                    ParseSyncMessage("1063" + "||" + LocalizationUtility.GetLocalizedMessage("PAUSED"));
                }
                string strProcID = string.Empty;
                objUtil.ReadUserProfile(this.AppPath + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, "Sync", "SyncProcID", ref strProcID);
                // int.TryParse leaves 0 in the out variable on failure. The reset restores -1, the
                // value the class uses for no known process, which IsProcessRunning reports as not
                // running.
                if (string.IsNullOrEmpty(strProcID) || !int.TryParse(strProcID, out nSyncProcessID))
                {
                    nSyncProcessID = -1;
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_TrayTrace("Error in SyncTrayHelper.InitializeSync : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Advances the tray icon one frame per tick and marks a sync operation as in progress.
        /// </summary>
        private void iconAnimator_Tick(object sender, EventArgs e)
        {
            try
            {
               
                // No scheduler event or an empty schedule selects frames 0-4; otherwise frames 5-9
                // are used. Example: syncImageIndex 7 gives frame 2 in the first case and frame 7
                // in the second.
                if (View_Models.TrayViewModelService.Instance.SchedulerHelper.GetbNoSchEvent || View_Models.TrayViewModelService.Instance.SchedulerHelper.GetbEmptySch)
                {
                    View_Models.TrayViewModelService.Instance.TrayIconIndexValue = (View_Models.TrayViewModelService.TrayIconIndex)(syncImageIndex % 5);                    
                }
                else
                {
                    View_Models.TrayViewModelService.Instance.TrayIconIndexValue = (View_Models.TrayViewModelService.TrayIconIndex)((syncImageIndex % 5) + 5);
                }

                syncImageIndex++;
                // Reset keeps the counter far from int overflow. Past 50000 it restarts at 0, and
                // the frame sequence restarts with it.
                if (syncImageIndex > 50000)
                {
                    syncImageIndex = 0;
                }
              
                // Runs once per operation. Codes 1014 and 1063 set the flag to true and write
                // SyncOperationCompleted=1, and the first tick after that writes 0 again.
                if (bIsSyncOperationComplete)
                {
                    bIsSyncOperationComplete = false;
                    objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, "Sync", "SyncOperationCompleted", "0");
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_TrayTrace("Error in SyncTrayHelper.iconAnimator_Tick : " + ex.Message.ToString());
            }
        }

        public void UpdateSyncProgress(string progress)
        {
            try
            {
                if (progress.Contains("\"\""))
                {
                    while (progress.Contains("\"\""))
                    {
                        progress = progress.Replace("\"\"", "\"");
                    }
                }
                // All double quotes end up as single quotes in the local copy. The loop first
                // collapses runs of doubled quotes (see the same steps at the end of
                // ParseSyncMessage).
                progress = progress.Replace("\"", "'");
            }
            catch (Exception ex)
            {
                objUtil.Write_TrayTrace("Error in SyncTrayHelper.iconAnimator_Tick : " + ex.Message.ToString());
            }
        }

        public string GetSyncStaus()
        {
            return LocalizationUtility.GetLocalizedMessage("MSG_SYNC_FILES_ARE_UPTODATE");
        }

        /// <summary>
        /// Loads sync-related settings into IniParams. A missing SyncEnabled or WebUnlink is stored
        /// as "0". RestartSync, SyncFolderChanged and SyncPasswordReset are added only when
        /// present, so an earlier value stays in IniParams if the setting is later removed.
        /// </summary>
        public void LoadIniDetails(string sUserName)
        {
            try
            {
                string strNotify = ""; string strSync = ""; string strWebUnlink = "";
                string strRestartSync = string.Empty, strSyncFldChange = string.Empty, strSyncPasswordReset = string.Empty;
                objUtil.ReadUserProfile(this.AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "NotifyUsers", ref strNotify);
                AddToIniParams("NotifyUsers", strNotify);
                
                // SyncEnabled is per-user. Only the exact value "1" counts as enabled; any other
                // non-empty value disables sync.
                objUtil.ReadUserProfile(this.AppPath + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, "Sync", "SyncEnabled", ref strSync);
                if (!string.IsNullOrEmpty(strSync))
                {
                    AddToIniParams("SyncEnabled", strSync);
                    bSyncEnabled = strSync == "1" ? true : false;
                }
                else if (strSync == string.Empty)
                {
                    AddToIniParams("SyncEnabled", "0");
                    bSyncEnabled = false;
                }

                // When sync is disabled, the icon animation stops and the static tray icon is
                // restored.
                if (!bSyncEnabled)
                {
                    ResetTrayIcon();
                }

                // Unlike the other per-user reads here, this one builds its path from LOCALPATH
                // instead of AppPath.
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, "Sync", "WebUnlink", ref strWebUnlink);
                if (!string.IsNullOrEmpty(strWebUnlink))
                {
                    AddToIniParams("WebUnlink", strWebUnlink);
                }
                else if (strWebUnlink == string.Empty)
                {
                    AddToIniParams("WebUnlink", "0");
                }
                
                objUtil.ReadUserProfile(this.AppPath + "\\" + IBCOMMON, IBWINIDRIVEINI, "Sync", "RestartSync", ref strRestartSync);
                if (!string.IsNullOrEmpty(strRestartSync))
                {
                    AddToIniParams("RestartSync", strRestartSync);
                }

                // The profile key is "syncFolderChanged", but it is stored in IniParams as
                // "SyncFolderChanged", the name StartOrStopSync tests.
                objUtil.ReadUserProfile(this.AppPath + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, "Sync", "syncFolderChanged", ref strSyncFldChange);
                if (!string.IsNullOrEmpty(strSyncFldChange))
                {
                    AddToIniParams("SyncFolderChanged", strSyncFldChange);
                }
                objUtil.ReadUserProfile(this.AppPath + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, "Sync", "SyncPasswordReset", ref strSyncPasswordReset);
                if (!string.IsNullOrEmpty(strSyncPasswordReset))
                {
                    AddToIniParams("SyncPasswordReset", strSyncPasswordReset);
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_TrayTrace("Error in SyncTrayHelper.LoadIniDetails: " + ex.Message);
            }
        }


        /// <summary>
        /// Recomputes the sync menu flags on TrayViewModelService and caches the sync file paths
        /// and folder for later commands. The checks run in this order: private-cloud data center,
        /// then sync account and enable flag, then a configured folder, then pause state. Each
        /// failing check returns after setting only its own flag.
        /// </summary>
        internal void ShowHideSyncMenuItem(string sUserName)
        {
            try
            {
                string strIsSyncAvailable = string.Empty;
                if (string.IsNullOrEmpty(sUserName))
                {
                    objUtil.ReadUserProfile(this.AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "UserName", ref sUserName);
                }
                bool bSyncCpanelEnabled = false;
                string syncenabled = string.Empty;
                objUtil.ReadUserProfile(this.AppPath + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, "Sync", "SyncEnabled", ref syncenabled);
                // Trim makes " 1 " count as enabled here, while LoadIniDetails compares without
                // trimming.
                bSyncCpanelEnabled = syncenabled.Trim() == "1" ? true : false;

                string loggedInStatus = string.Empty;
                // These three paths are cached for FileOpenCommand, GetSyncRecentFiles,
                // PauseResumeSync and the pipe handlers, so this method must run before them.
                strSyncConfigFile = PathEngine.GetSyncConfigFullFilePath(sUserName);
                syncAppDataFilePath = PathEngine.GetSyncAppDataFullFilePath(sUserName);
                syncRecentListFilePath = PathEngine.GetSyncRecentListFullFilePath(sUserName);
                loggedInStatus = UserSettingsReaderWriter.GetConfigurationValue(syncAppDataFilePath, ConfigurationKey.LoggedInStatus);
                // Case-insensitive compare, so "true" and "TRUE" both count. A missing value means
                // logged out.
                bSyncLoggedInStatus = string.IsNullOrEmpty(loggedInStatus) ? false : (string.Compare(loggedInStatus, "True", true) == 0);
                string datacenter = string.Empty;
                objUtil.ReadUserProfile(this.AppPath + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, ELMERAIDRIVE, "DATACENTER", ref datacenter);

                // A private-cloud data center turns sync status off and returns before any
                // visibility flag changes.
                if (datacenter.ToLowerInvariant() == "privatecloud")
                {
                    View_Models.TrayViewModelService.Instance.UpdateSyncStatus = false;
                    return;
                }

                string strIsSyncAccount = string.Empty;
                objUtil.ReadUserProfile(this.AppPath + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, "Sync", "HasSyncAccount", ref strIsSyncAccount);

                // A missing or "0" HasSyncAccount, or sync switched off, hides the sync menu. The
                // folder flags are left untouched.
                if (string.IsNullOrEmpty(strIsSyncAccount) || strIsSyncAccount.Trim() == "0" || !bSyncCpanelEnabled)
                {
                    View_Models.TrayViewModelService.Instance.UpdateIsSyncVisible = false;
                    return;
                }
                else
                {
                    View_Models.TrayViewModelService.Instance.UpdateIsSyncVisible = true;
                    // The folder item starts disabled and is enabled below only once a real sync
                    // folder is found.
                    View_Models.TrayViewModelService.Instance.UpdateIsSyncFolderEnable = false;
                }
                syncFolder = UserSettingsReaderWriter.GetConfigurationValue(strSyncConfigFile, ConfigurationKey.SyncFolder);

                if (bSyncCpanelEnabled)
                {
                    // An empty folder or the NA placeholder (compared case-insensitively) leaves
                    // the menu disabled. The return also skips loading the pause state.
                    if (string.IsNullOrEmpty(syncFolder) || (string.Compare(syncFolder, ConfigurationKey.NA.ToString(), true) == 0))
                    {
                        View_Models.TrayViewModelService.Instance.UpdateIsSyncMenuEnable = false;
                        return;
                    }
                    else
                    {
                        View_Models.TrayViewModelService.Instance.UpdateIsSyncMenuEnable = true;
                        View_Models.TrayViewModelService.Instance.UpdateIsSyncFolderEnable = true;
                    }
                }
                View_Models.TrayViewModelService.Instance.UpdateSyncStatus = bSyncCpanelEnabled;

                if (bSyncCpanelEnabled)
                {
                    // The loggedInStatus variable is reused to hold IsPaused. That value is
                    // written by PauseResumeSync as bool.ToString() ("True"/"False"), and this
                    // case-insensitive compare matches it.
                    loggedInStatus = UserSettingsReaderWriter.GetConfigurationValue(syncAppDataFilePath, ConfigurationKey.IsPaused);
                    bIsSyncPaused = string.IsNullOrEmpty(loggedInStatus) ? false : (string.Compare(loggedInStatus, "True", true) == 0);
                    if (bIsSyncPaused)
                    {
                        View_Models.TrayViewModelService.Instance.UpdateSyncPause = true;
                    }
                    else
                    {
                        View_Models.TrayViewModelService.Instance.UpdateSyncPause = false;
                    }
                }
                else if (!bSyncCpanelEnabled)
                {
                    string isDeleted = string.Empty;
                    
                    objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + sUserName.Trim() + "\\", IBWINSERVERINI, ELMERAIDRIVE, "IS_DELETE_NOTIF_PENDING", ref isDeleted);
                    if ((!string.IsNullOrEmpty(isDeleted) && isDeleted == "0") || (string.IsNullOrEmpty(isDeleted)))
                    {
                        if (!string.IsNullOrEmpty(syncFolder))
                        {
                            if (string.Compare(syncFolder, ConfigurationKey.NA.ToString(), true) != 0)
                            {
                                View_Models.TrayViewModelService.Instance.UpdateIsSyncFolderEnable = true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_TrayTrace("Error in SyncTrayHelper.ShowHideSyncMenuItem : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Selects a file in Explorer under the configured sync folder. It reads the folder through
        /// strSyncConfigFile, so ShowHideSyncMenuItem or StartOrStopSync must have set that path
        /// first.
        /// </summary>
        internal void FileOpenCommand(string obj)
        {
            try
            {
                string description = UserSettingsReaderWriter.GetConfigurationValue(strSyncConfigFile, ConfigurationKey.SyncFolder);
                if (!string.IsNullOrEmpty(description))
                {
                    if (!description.EndsWith("\\"))
                    {
                        description = description + "\\";
                    }
                    // Trim removes backslashes at both ends. Example: folder "D:\Sync" and obj
                    // "\docs\a.txt" give "D:\Sync\docs\a.txt".
                    string strFileName = description + obj.Trim('\\');
                    string argument = "/select, \"" + strFileName + "\"";
                    System.Diagnostics.Process.Start("explorer.exe", argument);
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_TrayTrace("Error in SyncTrayHelper.FileOpenCommand : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Parses the recent-files list into a name-to-count dictionary.
        /// </summary>
        internal Dictionary<string, int> GetSyncRecentFiles()
        {
            try
            {
                Dictionary<string, int> recentFiles = new Dictionary<string, int>();
                // The stored format is entries split by "/", each holding name and count split by
                // "|". Example: "a.txt|3/b.doc|1" gives {a.txt:3, b.doc:1}.
                string[] files = UserSettingsReaderWriter.GetConfigurationValue(syncRecentListFilePath, ConfigurationKey.RecentList).Split(new string[] { "/" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string file in files)
                {
                    string[] fileOption = file.Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
                    // Entries with fewer than two fields or an empty name are skipped.
                    if (fileOption.Length > 1 && !(string.IsNullOrEmpty(fileOption[0])))
                    {
                        // A duplicate name or a non-numeric count throws here. The catch then
                        // returns an empty dictionary, and the entries read so far are dropped as
                        // well.
                        recentFiles.Add(fileOption[0], int.Parse(fileOption[1]));
                    }
                }
                return recentFiles;
            }
            catch (Exception ex)
            {
                this.objUtil.Write_TrayTrace(("Error in SyncTrayHelper.GetSyncRecentFiles : " + ex));
                return new Dictionary<string, int>();
            }
        }


        /// <summary>
        /// Disables sync after user confirmation. It has no try/catch, so pipe or file exceptions
        /// reach the caller. Declining the dialog returns before any state changes.
        /// </summary>
        internal void StopSyncCommand(string sUserName)
        {
            if (!BriveDorMessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_ID_SYNC_DISABLE_MSG"), PopupType.YesNo, WindowType.MessageBox))
            {
                return;
            }

            if (null != pipeSyncSender)
            {
                // TBIPC104 is the command every stop path in this class sends. IsClosed=True and
                // IsSyncInitialized=False are written alongside it in the app-data file.
                pipeSyncSender.SendMessage("TBIPC104");
                UserSettingsReaderWriter.SetConfigurationValue(syncAppDataFilePath, ConfigurationKey.IsClosed, "True");
                UserSettingsReaderWriter.SetConfigurationValue(syncAppDataFilePath, ConfigurationKey.IsSyncInitialized, "False");
            }

            objUtil.WriteUserProfile(AppPath + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, "Sync", "SyncEnabled", "0");
            bSyncEnabled = false;
            // The profile, the flag and IniParams are updated together, so StartOrStopSync and
            // LoadIniDetails see the same disabled state.
            IniParams["SyncEnabled"] = "0";
            // Code 1062 goes through ParseSyncMessage, which resets the tray icon and clears the
            // progress tooltip.
            ParseSyncMessage("1062");
            TCPTrayClientOperations.Instance.SendMessage(new IDComponent.TCP.TCPCommand(Commands.SYNC_Enabled, "0"));
            DeleteShortcut();
            // Refreshing the menu now hides the sync entries, because SyncEnabled is "0".
            ShowHideSyncMenuItem(sUserName);
        }

        /// <summary>
        /// Enables sync for a user: it resolves the folder, asks for verification after a web
        /// unlink, starts the sync process, records SyncEnabled=1, restarts Explorer if needed,
        /// creates the shortcuts and opens the folder. Exceptions in the process-start block and in
        /// the final folder-open block are logged without stopping the rest.
        /// </summary>
        internal void EnableSync(string sUserName)
        {
            bool win_status;
            try
            {
                string strSyncCfgFile = PathEngine.GetSyncConfigFullFilePath(sUserName);
                string strSyncFolder = UserSettingsReaderWriter.GetConfigurationValue(strSyncCfgFile, ConfigurationKey.SyncFolder);

                // With no folder configured, or the NA placeholder, the PathEngine default
                // location is used and saved to the config below.
                if (string.IsNullOrEmpty(strSyncFolder) || (string.Compare(strSyncFolder, ConfigurationKey.NA.ToString(), true) == 0))
                {
                    strSyncFolder = PathEngine.GetBriveDorSyncExplorerPath(strSyncCfgFile, sUserName);
                }

                string sUnlinkStatus = string.Empty;
                objUtil.ReadUserProfile(this.AppPath + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, "Sync", "WebUnlink", ref sUnlinkStatus);
                win_status = false;

                // WebUnlink=1 is written by message 9000. Enabling then needs the verification
                // dialog to succeed.
                if (sUnlinkStatus == "1")
                {
                    string strPass = string.Empty;
                    if (sUserName != "")
                    {
                        this.objUtil.Read_File(this.AppPath + IBCOMMON + "\\" + sUserName.Trim() + "\\", sUserName.Trim() + ".txt", ref strPass);
                        strPass = Util.DecryptPwd(strPass);
                    }

                    // Dispatcher.Invoke runs the modal dialog on the UI thread and waits, so
                    // win_status is set by the lambda before the check below reads it.
                    Application.Current.Dispatcher.Invoke((System.Action)(() =>
                    {
                        SyncVerifyWindow objSVW = new SyncVerifyWindow();
                        objSVW.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterOwner;
                        objSVW.ShowDialog();
                        win_status = objSVW._status;
                        if (objSVW._status)
                        {
                            // Success clears WebUnlink, so the next enable skips the dialog.
                            this.objUtil.WriteUserProfile(this.AppPath + IBCOMMON + "\\" + sUserName.Trim() + "\\", IBWINSERVERINI, "Sync", "WebUnlink", "0");
                        }
                    }));
                    
                    // A cancelled or failed verification returns before any setting is written.
                    if (!win_status)
                    {
                        return;
                    }
                }
                UserSettingsReaderWriter.SetConfigurationValue(strSyncCfgFile, ConfigurationKey.SyncFolder, strSyncFolder);
                UserSettingsReaderWriter.SetConfigurationValue(syncAppDataFilePath, ConfigurationKey.IsClosed, "True");

                new CreateFavouriteShortcut().Create(sUserName);

                try
                {
                    string lclPath = System.Windows.Forms.Application.StartupPath;
                    string strSyncMoving = string.Empty;
                    objUtil.ReadUserProfile(AppPath + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, "Sync", "SyncMoving", ref strSyncMoving);
                    if (string.IsNullOrEmpty(strSyncMoving))
                    {
                        strSyncMoving = "0";
                    }

                    // The process starts only if the config file exists and SyncMoving is "0". A
                    // missing SyncMoving counts as "0".
                    if (File.Exists(strSyncCfgFile) && strSyncMoving.Trim() == "0")
                    {
                        Process proc = null;

                        ProcessStartInfo psi = new ProcessStartInfo();
                        if (!lclPath.EndsWith("\\"))
                        {
                            lclPath = lclPath + "\\";
                        }
                        // The executable is expected at <startup folder>\Sync\id_sync.exe. The
                        // user name is passed as its only argument.
                        psi.FileName = Path.Combine(lclPath, "Sync", "id_sync.exe");
                        psi.Arguments = sUserName;
                        psi.CreateNoWindow = true;
                        psi.UseShellExecute = false;
                        psi.WindowStyle = ProcessWindowStyle.Hidden;
                        if (File.Exists(psi.FileName))
                        {

                            string serverAddress = UserSettingsReaderWriter.GetConfigurationValue(strSyncCfgFile, ConfigurationKey.ServiceHost);
                            string serverCode = UserSettingsReaderWriter.GetConfigurationValue(strSyncCfgFile, ConfigurationKey.ServiceCode);
                            if (string.IsNullOrEmpty(serverAddress) || string.IsNullOrEmpty(serverCode))
                            {
                                objUtil.Write_TrayTrace("Sync details are empty.");
                                // This return leaves EnableSync entirely, so SyncEnabled stays
                                // unchanged and no shortcut is made.
                                return;
                            }
                            proc = Process.Start(psi);
                            // Only the profile gets the new ID; the nSyncProcessID field keeps its
                            // old value. StartOrStopSync reads SyncProcID back from the profile.
                            objUtil.WriteUserProfile(AppPath + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, "Sync", "SyncProcID", proc.Id.ToString());
                        }
                    }
                }
                catch (Exception ex1)
                {
                    objUtil.Write_TrayTrace("Error in first try block SyncTrayHelper.EnableSync : " + ex1.Message.ToString());
                }

                // Reached even when the process did not start, for example when the config file is
                // missing or SyncMoving is not "0".
                objUtil.WriteUserProfile(this.AppPath + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, "Sync", "SyncEnabled", "1");
                bSyncEnabled = true;
                IniParams["SyncEnabled"] = "1";

                ParseSyncMessage("1062");
                // Runs after SyncEnabled=1 is written, because CheckandRestartExplorer reads that
                // value again and returns early unless it is "1".
                CheckandRestartExplorer(sUserName);
                TCPTrayClientOperations.Instance.SendMessage(new IDComponent.TCP.TCPCommand(Commands.SYNC_Enabled, "1"));
                CreateShortcut(strSyncFolder);

                ShowHideSyncMenuItem(sUserName);
                try
                {
                    // Sleeps 100 ms before opening the folder. Adding the trailing backslash and
                    // the quotes makes the shell open the folder itself.
                    Thread.Sleep(100);
                    if (!strSyncFolder.EndsWith("\\"))
                    {
                        strSyncFolder = strSyncFolder + "\\";
                    }

                    strSyncFolder = "\"" + strSyncFolder + "\"";
                    System.Diagnostics.Process.Start(strSyncFolder);
                }
                catch (Exception ex)
                {
                    objUtil.Write_TrayTrace("Error in second try block SyncTrayHelper.EnableSync : " + ex.Message);
                }
            }

            catch (Exception ex)
            {
                this.objUtil.Write_TrayTrace(("Error in  SyncTrayHelper.EnableSync : " + ex.Message));
            }
        }

        /// <summary>
        /// Creates the desktop link through the Windows Script Host COM object using late binding.
        /// An empty path, or SHOWDESKTOPICON exactly "0", skips it; any other value, including a
        /// missing one, creates the link.
        /// </summary>
        private void CreateShortcut(string path)
        {
            try
            {
                if (string.IsNullOrEmpty(path.Trim()))
                {
                    objUtil.Write_Trace("Error in SyncSettings.CreateShortcut : Shortcut path is empty.");
                    return;
                }
                string strShowDeskTopIcon = "";
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "SHOWDESKTOPICON", ref strShowDeskTopIcon);
                if (strShowDeskTopIcon == "0")
                {
                    return;
                }
                string deskTopPath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
                // The icon path uses the process's current directory, not the executable folder.
                string curPath = Environment.CurrentDirectory;
                Type t = Type.GetTypeFromCLSID(new Guid("72C24DD5-D70A-438B-8A42-98424B88AFB8"));  //Windows Script Host Shell Object
                dynamic shell = Activator.CreateInstance(t);
                string shortName = System.IO.Path.Combine(deskTopPath, ShortcutName);
                var lnk = (IWshRuntimeLibrary.IWshShortcut)shell.CreateShortcut(shortName);

                lnk.TargetPath = path;
                lnk.IconLocation = Path.Combine(curPath, "BriveDorSync.ico");
                lnk.Description = "Click to open Cloud Drive folder";
                lnk.Save();
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in SyncTrayHelper.CreateShortcut : " + ex.Message);
            }
        }


        /// <summary>
        /// Restarts Explorer once per version of the shell icon DLL, and only while sync is
        /// enabled. The version stored in IDSYNCDLLVER records the last version for which the
        /// restart ran.
        /// </summary>
        public void CheckandRestartExplorer(string sUserName)
        {
            try
            {
                String strRestart = string.Empty;
                if (string.IsNullOrEmpty(sUserName))
                {
                    objUtil.ReadUserProfile(this.AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "UserName", ref sUserName);
                }
                if (!string.IsNullOrEmpty(sUserName))
                {
                    objUtil.ReadUserProfile(this.AppPath + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, "Sync", "SyncEnabled", ref strRestart);
                    // Also refreshes bSyncEnabled from the profile, even when the method returns
                    // just after.
                    bSyncEnabled = strRestart == "1" ? true : false;
                    if (strRestart != "1")
                    {
                        return;
                    }
                }
                else
                {
                    return;
                }

                String ver = string.Empty, DllName = string.Empty;
                // The DLL name follows the OS bitness. The file is read from the application
                // startup folder.
                if (Util.Is64BitOperatingSystem)
                {
                    DllName = "IDSyncIntIcon64.dll";
                }
                else
                {
                    DllName = "IDSyncIntIcon.dll";
                }
                // If the DLL is missing, GetVersionInfo throws FileNotFoundException. The catch
                // logs it, and no restart happens.
                FileVersionInfo fileVersion = FileVersionInfo.GetVersionInfo(System.Windows.Forms.Application.StartupPath + "\\" + DllName);
                this.objUtil.ReadUserProfile(this.AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, "Sync", "IDSYNCDLLVER", ref ver);
                if (string.IsNullOrEmpty(ver) || ver.Trim() != fileVersion.FileVersion)
                {
                    new RestartExplorer().RestartExplorerExe();
                    Thread.Sleep(10);
                    objUtil.WriteUserProfile(this.AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, "Sync", "IDSYNCDLLVER", fileVersion.FileVersion);
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_TrayTrace("Error in SyncTrayHelper.CheckandRestartExplorer : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Opens the folder cached by ShowHideSyncMenuItem. If it was never set, Process.Start
        /// fails and the error is only logged.
        /// </summary>
        internal void OpenFolder()
        {
            try
            {
                objUtil.Write_TrayTrace("Sync Folder : " + syncFolder);
                System.Diagnostics.Process.Start(syncFolder);
            }
            catch (Exception ex)
            {
                objUtil.Write_TrayTrace("Error in SyncTrayHelper.OpenFolder : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Reports whether a live process holds the ID. Only the ID is checked, so any running
        /// process with that number counts.
        /// </summary>
        private bool IsProcessRunning(int pid)
        {
            try
            {
                // GetProcessById throws ArgumentException for IDs with no process, including -1,
                // and that throw is how false is returned.
                Process p = Process.GetProcessById(pid);
                return !p.HasExited;
            }
            catch (ArgumentException)
            {
                // Process with this ID is not running
                return false;
            }
            catch (Exception ex)
            {
                objUtil.Write_TrayTrace("Unexpected error in IsProcessRunning: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Handles both directions. If the sync process is running and sync is enabled, it stops or
        /// logs out the process when IniParams asks for a restart, a disable or a folder change.
        /// Otherwise it starts the process when the profile says sync is enabled.
        /// </summary>
        public void StartOrStopSync(string sUserName)
        {
            string authResult = string.Empty, strSyncMoving = string.Empty; ;
            try
            {
                // Computes the config path only when the cached value is empty, as it is after a
                // stop request below.
                if (string.IsNullOrEmpty(strSyncConfigFile))
                {
                    if (!string.IsNullOrEmpty(Util.GetLocalPath()))
                    {
                        strSyncConfigFile = PathEngine.GetSyncConfigFullFilePath(sUserName);
                    }
                    else
                    {
                        objUtil.Write_TrayTrace("Local path is null. Exiting StartOrStopSync.");
                        return;
                    }
                }

                // IsProcessRunning runs first. A running process with bSyncEnabled false takes the
                // else branch, which then finds the process already running and returns.
                if (IsProcessRunning(nSyncProcessID) && bSyncEnabled)
                {
                    
                    string Login_status = string.Empty, Restart_status = string.Empty;
                    // IniParams is checked for "SyncFolderChanged", the key LoadIniDetails stores.
                    // Its value decides the branch below.
                    if ((IniParams.ContainsKey("RestartSync") && IniParams["RestartSync"] == "1")
                        || (IniParams.ContainsKey("SyncEnabled") && IniParams["SyncEnabled"] == "0") ||
                        (IniParams.ContainsKey("SyncFolderChanged") && IniParams["SyncFolderChanged"] == "1"))
                    {
                        // A sender created here has no PipeName set, unlike the one from
                        // InitializeSync.
                        if (null == pipeSyncSender)
                        {
                            pipeSyncSender = new NativeNamedPipeClient();
                        }
                        if (!(IniParams.ContainsKey("SyncFolderChanged") && IniParams["SyncFolderChanged"] == "1"))
                        {
                            try
                            {
                                // After a password reset (code 7000/7003 sets
                                // SyncPasswordReset=1), TBIPC104 is not sent, but IsClosed=True is
                                // still written below.
                                if (!(IniParams.ContainsKey("SyncPasswordReset") && IniParams["SyncPasswordReset"] == "1"))
                                {
                                    pipeSyncSender.SendMessage("TBIPC104");
                                    UserSettingsReaderWriter.SetConfigurationValue(syncAppDataFilePath, ConfigurationKey.IsSyncInitialized, "False");
                                }
                            }
                            catch (Exception syncexception)
                            {
                                objUtil.Write_TrayTrace("Pipe exit error: " + syncexception.Message);
                            }
                            UserSettingsReaderWriter.SetConfigurationValue(syncAppDataFilePath, ConfigurationKey.IsClosed, "True");
                            objUtil.Write_TrayTrace("from StartOrStopSync updated ReInitialized to true ");
                        }
                        else
                        {
                            try
                            {
                                // A folder change sends TBIPC103 instead of TBIPC104.
                                // bIsSyncFolderChanged tells the next call that finds the process
                                // not running to clear the flag.
                                pipeSyncSender.SendMessage("TBIPC103");
                                UserSettingsReaderWriter.SetConfigurationValue(syncAppDataFilePath, ConfigurationKey.IsSyncInitialized, "False");
                            }
                            catch (Exception syncexception)
                            {
                                objUtil.Write_TrayTrace("Pipe logout error: " + syncexception.Message);
                            }
                            bIsSyncFolderChanged = true;
                        }

                        
                        // Only IniParams is reset. The RestartSync profile value is not rewritten
                        // here.
                        if (IniParams.ContainsKey("RestartSync") && IniParams["RestartSync"] == "1")
                        {
                            AddToIniParams("RestartSync", "0");
                        }
                        // Cleared so the next call recomputes the path for the user passed in.
                        // Code 1062 then resets the tray icon.
                        strSyncConfigFile = string.Empty;
                        ParseSyncMessage("1062");
                        
                    }
                }
                else
                {
                    // Clears the folder-change marker in both the profile and IniParams, once per
                    // change.
                    if (bIsSyncFolderChanged)
                    {
                        objUtil.WriteUserProfile(AppPath + "\\" + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, "Sync", "SyncFolderChanged", "0");
                        AddToIniParams("SyncFolderChanged", "0");
                        bIsSyncFolderChanged = false;
                    }
                    string syncEnabled = string.Empty;
                    objUtil.ReadUserProfile(this.AppPath + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, "Sync", "SyncEnabled", ref syncEnabled);
                    // The profile is read here instead of bSyncEnabled, so a value written by
                    // another component is seen.
                    bIsSyncEnabled = (syncEnabled.Trim() == "1" ? true : false);
                    if (bIsSyncEnabled)
                    {
                        string strProcID = string.Empty;
                        objUtil.ReadUserProfile(AppPath + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, "Sync", "SyncProcID", ref strProcID);
                        // Example: SyncProcID "4120", still alive, logs and returns. An unparsable
                        // value resets the ID to -1, and the start continues.
                        if (!string.IsNullOrEmpty(strProcID) && int.TryParse(strProcID, out nSyncProcessID))
                        {
                            if (IsProcessRunning(nSyncProcessID))
                            {
                                objUtil.Write_TrayTrace(string.Format("Sync process already running (PID: {0}). No need to start again.", nSyncProcessID));
                                return;
                            }
                        }
                        else
                        {
                            nSyncProcessID = -1;
                        }

                        // Blocks the calling thread for three seconds before the start checks.
                        System.Threading.Thread.Sleep(3000);

                        objUtil.ReadUserProfile(this.AppPath + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, "Sync", "SyncMoving", ref strSyncMoving);
                        if (string.IsNullOrEmpty(strSyncMoving))
                        {
                            strSyncMoving = "0";
                        }
                        if (File.Exists(PathEngine.GetSyncConfigFullFilePath(sUserName)) && strSyncMoving.Trim() == "0")
                        {
                            // This path is built from FILEPATHNAME, while EnableSync uses the
                            // Windows Forms startup path.
                            string strSyncExeFilePath = Path.Combine(FILEPATHNAME,
                                                            "Sync", "id_sync.exe");
                            if (!File.Exists(strSyncExeFilePath))
                            {
                                objUtil.Write_TrayTrace("Sync executable not found at path: " + strSyncExeFilePath);
                                return;
                            }

                            string serverAddress = UserSettingsReaderWriter.GetConfigurationValue(PathEngine.GetSyncConfigFullFilePath(sUserName), ConfigurationKey.ServiceHost);
                            string serverCode = UserSettingsReaderWriter.GetConfigurationValue(PathEngine.GetSyncConfigFullFilePath(sUserName), ConfigurationKey.ServiceCode);
                            // Both ServiceHost and ServiceCode must be present in the sync config,
                            // or nothing is started.
                            if (string.IsNullOrEmpty(serverAddress) || string.IsNullOrEmpty(serverCode))
                            {
                                objUtil.Write_TrayTrace("Sync credentials missing. Cannot start sync.");
                                return;
                            }

                            try
                            {
                                ProcessStartInfo psi = new ProcessStartInfo
                                {
                                    FileName = strSyncExeFilePath,
                                    Arguments = sUserName,
                                    CreateNoWindow = true,
                                    UseShellExecute = false,
                                    WindowStyle = ProcessWindowStyle.Hidden
                                };

                                Process proc = Process.Start(psi);
                                nSyncProcessID = proc.Id;  // <-- Save PID here

                                // Stores the ID in the field and in the profile, so later calls
                                // and InitializeSync can find the running process.
                                objUtil.WriteUserProfile(Path.Combine(AppPath, IBCOMMON, sUserName), IBWINSERVERINI, "Sync", "SyncProcID", nSyncProcessID.ToString());

                                objUtil.Write_TrayTrace(string.Format("Started sync process (PID: {0}).", nSyncProcessID));
                            }
                            catch (Exception ex)
                            {
                                objUtil.Write_TrayTrace("Failed to start sync process: " + ex.Message);
                            }
                        }

                   }
                }
              
 
            }
            catch (Exception ex)
            {
                objUtil.Write_TrayTrace("Error in SyncTrayHelper.StartOrStopSync : " + ex.Message.ToString());
            }
        }

       

        /// <summary>
        /// The same link name is used to create and to delete the desktop shortcut. Co-branded
        /// builds use Util.ProductName as the prefix.
        /// </summary>
        private string ShortcutName
        {
            get
            {
                string shortCutName = "BriveDor - Cloud Drive.lnk";
                if (Util.IsCoBrandProduct)
                {
                    shortCutName = Util.ProductName + " - Cloud Drive.lnk";
                }
                return shortCutName;
            }
        }

        /// <summary>
        /// Opens Explorer on the last file path a pipe message reported. If that path no longer
        /// exists it falls back to its parent folder, then to the sync root. Nothing happens when
        /// strFileName is empty.
        /// </summary>
        internal void OpenSyncExplorerPath()
        {
            try
            {
                string sUserName = string.Empty;
                if (!string.IsNullOrEmpty(strFileName))
                {
                    try
                    {
                        objUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "UserName", ref sUserName);
                        string syncPath = UserSettingsReaderWriter.GetConfigurationValue(PathEngine.GetSyncConfigFullFilePath(sUserName), ConfigurationKey.SyncFolder);
                        if (!syncPath.EndsWith("\\"))
                        {
                            syncPath = syncPath + "\\";
                        }
                        string file = string.Empty;
                        string argument = string.Empty;
                        file = syncPath + strFileName;
                        if (File.Exists(file))
                        {
                            argument = "/select, \"" + file + "\"";
                        }
                        else if (Directory.Exists(file))
                        {
                            argument = "/open, \"" + file + "\"";
                        }
                        else
                        {
                            // Example: "docs\old\a.txt" is missing, so the field becomes
                            // "docs\old". The field itself is shortened, so a later call starts
                            // from the parent. A name without a backslash becomes empty, which
                            // means the sync root.
                            int lastSeparator = strFileName.LastIndexOf('\\');
                            strFileName = lastSeparator >= 0 ? strFileName.Substring(0, lastSeparator) : string.Empty;
                            file = syncPath + strFileName;
                            argument = "/open, \"" + file + "\"";
                            // If the parent folder is also missing, the sync root is opened.
                            if (!Directory.Exists(file))
                            {
                                file = syncPath;
                                argument = "/open, \"" + file + "\"";
                            }
                        }

                        System.Diagnostics.Process.Start("explorer.exe", argument);
                    }
                    catch (Exception ex1)
                    {
                        objUtil.Write_TrayTrace(ex1.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_TrayTrace("Error in outer try block SyncTrayHelper.OpenSyncExplorerPath : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Maps the 1051-group progress codes to localized text. Any other code gives an empty
        /// string.
        /// </summary>
        private string GetLocalizedStringFor1051(string[] messages)
        {
            string strMessage = string.Empty;
            try
            {
                switch (messages[0])
                {
                    case "1051":
                        strMessage = LocalizationUtility.GetLocalizedMessage("MSG_SYNC_DELETING_FILES");
                        break;
                    case "1052":
                        strMessage = LocalizationUtility.GetLocalizedMessage("MSG_SYNC_RENAMING_FILES");
                        break;
                    case "1053":
                        strMessage = LocalizationUtility.GetLocalizedMessage("MSG_SYNC_CREATING_FOLDER");
                        break;
                    case "1055":
                        strMessage = LocalizationUtility.GetLocalizedMessage("MSG_SYNC_MOVING_FILES");
                        break;
                    case "1060":
                        strMessage = LocalizationUtility.GetLocalizedMessage("MSG_SYNC_APPLYING_SEL_SYNC");
                        break;
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_TrayTrace("Error in SyncTrayHelper.GetLocalizedStringFor1051 : " + ex.Message.ToString());
            }
            return strMessage;
        }

        /// <summary>
        /// Builds progress text for the 1002-group codes. For 1002 and 1013 the fields are count,
        /// text, an optional remaining-time number and a unit letter (D, H, M, S;
        /// case-insensitive). Out-of-range indexes are caught, and an empty string is returned.
        /// </summary>
        private string GetLocalizedStringFor1002(string[] messages)
        {
            string strMessage = string.Empty;
            string strText = string.Empty;
            string strRemainingTime = string.Empty;
            try
            {
                switch (messages[0])
                {
                    case "1002":
                        strText = string.Empty;
                        // The split in ParseSyncMessage keeps empty pieces, so a trailing "\0"
                        // adds one element. Example: "1002||5||a.txt\0" has length 4, and only
                        // messages[2] is used.
                        if (messages.Length > 3)
                        {
                            strRemainingTime = string.Empty;
                            if (messages.Length == 4)
                            {
                                strText = messages[2];
                            }
                            else if (messages.Length > 4)
                            {
                                int remTime = 0;
                                // Example: "1002||5||a.txt||3||M" gives the MSG_SYNC_MINS_LEFT
                                // text formatted with 3. A value of 1 or less picks the singular
                                // key. An unparsable number or unknown unit leaves
                                // strRemainingTime empty, so strText ends with ", ".
                                if (int.TryParse(messages[3].Trim(), out remTime))
                                {
                                    if (string.Compare(messages[4], "D", true) == 0)
                                    {
                                        strRemainingTime = (remTime > 1) ? string.Format(LocalizationUtility.GetLocalizedMessage("MSG_SYNC_DAYS_LEFT"), remTime) : string.Format(LocalizationUtility.GetLocalizedMessage("MSG_SYNC_DAY_LEFT"), remTime);
                                    }
                                    else if (string.Compare(messages[4], "H", true) == 0)
                                    {
                                        strRemainingTime = (remTime > 1) ? string.Format(LocalizationUtility.GetLocalizedMessage("MSG_SYNC_HOURS_LEFT"), remTime) : string.Format(LocalizationUtility.GetLocalizedMessage("MSG_SYNC_HOUR_LEFT"), remTime);
                                    }
                                    else if (string.Compare(messages[4], "M", true) == 0)
                                    {
                                        strRemainingTime = (remTime > 1) ? string.Format(LocalizationUtility.GetLocalizedMessage("MSG_SYNC_MINS_LEFT"), remTime) : string.Format(LocalizationUtility.GetLocalizedMessage("MSG_SYNC_MIN_LEFT"), remTime);
                                    }
                                    else if (string.Compare(messages[4], "S", true) == 0)
                                    {
                                        strRemainingTime = (remTime > 1) ? string.Format(LocalizationUtility.GetLocalizedMessage("MSG_SYNC_SECS_LEFT"), remTime) : string.Format(LocalizationUtility.GetLocalizedMessage("MSG_SYNC_SEC_LEFT"), remTime);
                                    }
                                }
                                strText = string.Format("{0}, {1}", messages[2], strRemainingTime);
                            }
                        }
                        else
                        {
                            // With three or fewer fields messages[2] is still read. A two-field
                            // message throws here and returns the empty string.
                            strText = messages[2];
                        }
                        strMessage = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_SYNC_SYNCUP"), messages[1], strText);
                        break;
                    case "1003":
                        strMessage = LocalizationUtility.GetLocalizedMessage("MSG_SYNC_PROCESSING");
                        break;
                    case "1004":
                        strMessage = LocalizationUtility.GetLocalizedMessage("MSG_SYNC_SYNCUP_INITIALIZING");
                        break;
                    case "1005":
                        strMessage = LocalizationUtility.GetLocalizedMessage("MSG_SYNC_RETRYING");
                        break;
                    case "1006":
                        strMessage = LocalizationUtility.GetLocalizedMessage("MSG_SYNC_SYNCDOWN_FAIL");
                        break;
                    case "1013":
                        strText = string.Empty;
                        if (messages.Length > 3)
                        {
                            strRemainingTime = string.Empty;
                            if (messages.Length == 4)
                            {
                                strText = messages[2];
                            }
                            else if (messages.Length > 4)
                            {
                                int remTime = 0;
                                if (int.TryParse(messages[3].Trim(), out remTime))
                                {
                                    if (string.Compare(messages[4], "D", true) == 0)
                                    {
                                        strRemainingTime = (remTime > 1) ? string.Format(LocalizationUtility.GetLocalizedMessage("MSG_SYNC_DAYS_LEFT"), remTime) : string.Format(LocalizationUtility.GetLocalizedMessage("MSG_SYNC_DAY_LEFT"), remTime);
                                    }
                                    else if (string.Compare(messages[4], "H", true) == 0)
                                    {
                                        strRemainingTime = (remTime > 1) ? string.Format(LocalizationUtility.GetLocalizedMessage("MSG_SYNC_HOURS_LEFT"), remTime) : string.Format(LocalizationUtility.GetLocalizedMessage("MSG_SYNC_HOUR_LEFT"), remTime);
                                    }
                                    else if (string.Compare(messages[4], "M", true) == 0)
                                    {
                                        strRemainingTime = (remTime > 1) ? string.Format(LocalizationUtility.GetLocalizedMessage("MSG_SYNC_MINS_LEFT"), remTime) : string.Format(LocalizationUtility.GetLocalizedMessage("MSG_SYNC_MIN_LEFT"), remTime);
                                    }
                                    else if (string.Compare(messages[4], "S", true) == 0)
                                    {
                                        strRemainingTime = (remTime > 1) ? string.Format(LocalizationUtility.GetLocalizedMessage("MSG_SYNC_SECS_LEFT"), remTime) : string.Format(LocalizationUtility.GetLocalizedMessage("MSG_SYNC_SEC_LEFT"), remTime);
                                    }
                                }
                                strText = string.Format("{0}, {1}", messages[2], strRemainingTime);
                            }
                        }
                        else
                        {
                            strText = messages[2];
                        }
                        strMessage = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_SYNC_SYNCDOWN"), messages[1], strText);
                        break;
                    case "7002":
                        strMessage = LocalizationUtility.GetLocalizedMessage("MSG_SYNC_ACCT_UNDER_MAINTENANCE");
                        break;
                    case "7009":
                        // Unlike the other codes, this text is fixed and not localized.
                        strMessage = "This BriveDor account has been blocked. Contact your Administrator";
                        break;
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_TrayTrace("Error in SyncTrayHelper.GetLocalizedStringFor1002: " + ex.Message.ToString());
            }
            return strMessage;
        }
        /// <summary>
        /// Maps the account codes 7000 and 7003 to their localized balloon text.
        /// </summary>
        private string GetLocalizedStringFor7000(string[] messages)
        {
            string strMessage = string.Empty;
            try
            {
                switch (messages[0])
                {
                    case "7000":
                        strMessage = LocalizationUtility.GetLocalizedMessage("MSG_SYNC_PWD_CHANGED");
                        break;
                    case "7003":
                        strMessage = LocalizationUtility.GetLocalizedMessage("MSG_SYNC_ACCOUNT_CANCELLED");
                        break;
                    case "7009":
                        strMessage = "This BriveDor account has been blocked. Contact your Administrator";
                        break;
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_TrayTrace("Error in SyncTrayHelper.GetLocalizedStringFor7000 : " + ex.Message.ToString());
            }
            return strMessage;
        }

        /// <summary>
        /// Every message read from the inbound pipe goes through the same parser as the internal
        /// calls.
        /// </summary>
        private void pipeSyncListner_DataReceived(string message)
        {
            ParseSyncMessage(message);
        }

        /// <summary>
        /// Central state machine for codes from the sync process and for internal codes. The switch
        /// updates flags, the profile and the tooltip. The tail then shows a balloon for messages
        /// that set strMessage, and for the others it updates the tooltip, starts the animation and
        /// remembers the code for resume. Cases that return skip the tail.
        /// </summary>
        private void ParseSyncMessage(string syncmessage)
        {
            objUtil.Write_TrayTrace("ParseSyncMessage received message is :" + syncmessage);
            // Re-read on every message, so the per-user profile paths follow the UserName
            // currently stored in the shared profile.
            objUtil.ReadUserProfile(this.AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "UserName", ref this.sUserName);
            if (string.IsNullOrEmpty(syncmessage))
            {
                return;
            }
            // Cleared for every non-empty message and set again only by code 1014.
            bIsSyncUptoDate = false;
            // The "||" and "\0" separators keep empty pieces. Example: "1010||a.txt||||docs\a.txt"
            // gives ["1010","a.txt","","docs\a.txt"].
            string[] messages = syncmessage.Split(new string[] { "||", "\0" }, StringSplitOptions.None);
            bool bIsTrayMessage = false;
            if (0 == messages.Length)
            {
                return;
            }

            try
            {
                string strMessage = string.Empty;
                string strHeader = "Cloud Drive";
                switch (messages[0])
                {
                    // These codes are ignored completely and do not replace strLastCode.
                    case "666":
                    case "1008":
                    case "888":
                        return;
                    case "5001":
                        // While bIsSyncQuotaExceed is set, 1014 and the 1002-group return early,
                        // so the out-of-space tooltip stays until 5003 arrives.
                        bIsSyncQuotaExceed = true;
                        TrayViewModelService.Instance.SyncToolTip = LocalizationUtility.GetLocalizedMessage("MSG_SYNC_OUTOFSPACE_UPGRADEACCOUNT");
                        syncToolTipMessage = TrayViewModelService.Instance.SyncToolTip;
                        TrayViewModelService.Instance.SyncUpdateStatusInDesktopNotify = LocalizationUtility.GetLocalizedMessage("MSG_SYNC_OUTOFSPACE_UPGRADEACCOUNT");
                        this.iconAnimator.Stop();
                        if ((!(View_Models.TrayViewModelService.Instance.SchedulerHelper.GetbNoSchEvent) 
                            || !(View_Models.TrayViewModelService.Instance.SchedulerHelper.GetbEmptySch)))
                        {
                            View_Models.TrayViewModelService.Instance.TrayIconIndexValue = View_Models.TrayViewModelService.TrayIconIndex.tray;                               
                        }
                        else
                        {
                            View_Models.TrayViewModelService.Instance.TrayIconIndexValue = View_Models.TrayViewModelService.TrayIconIndex.disabletray;
                        }
                        return;
                    case "5003":
                        // 5003 clears the quota state once and replays 1014 to show the up-to-date
                        // state.
                        if (bIsSyncQuotaExceed)
                        {
                            bIsSyncQuotaExceed = false;
                            ParseSyncMessage("1014");
                        }
                        return;
                    case "1014":
                        if (bIsSyncQuotaExceed)
                        {
                            return;
                        }

                        // While paused, the up-to-date text does not replace the paused tooltip.
                        if (!bPauseUpdateFlag)
                        {
                            syncToolTipMessage = string.Empty;
                            strMessage = string.Empty;
                            bPauseUpdateFlag = false;
                            TrayViewModelService.Instance.SyncToolTip = LocalizationUtility.GetLocalizedMessage("MSG_SYNC_FILES_ARE_UPTODATE");
                            syncToolTipMessage = TrayViewModelService.Instance.SyncToolTip;
                            TrayViewModelService.Instance.SyncUpdateStatusInDesktopNotify = LocalizationUtility.GetLocalizedMessage("MSG_SYNC_FILES_ARE_UPTODATE");
                            bIsSyncUptoDate = true;

                        }
                        
                        // Writes SyncOperationCompleted=1 once per operation. The next animation
                        // tick writes 0 again.
                        if (!bIsSyncOperationComplete)
                        {
                            bIsSyncOperationComplete = true;
                            objUtil.WriteUserProfile(AppPath + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, "Sync", "SyncOperationCompleted", "1");
                        }
                        // When sync is not paused, the animation stops and the static tray icon is
                        // shown. The tail also excludes 1014 from starting the animation again.
                        if (!bIsSyncPaused)
                        {
                            this.iconAnimator.Stop();
                            if ((!(View_Models.TrayViewModelService.Instance.SchedulerHelper.GetbNoSchEvent)
                           || !(View_Models.TrayViewModelService.Instance.SchedulerHelper.GetbEmptySch)))
                            {
                                View_Models.TrayViewModelService.Instance.TrayIconIndexValue =
                                    View_Models.TrayViewModelService.TrayIconIndex.tray;
                            }
                            else
                            {
                                View_Models.TrayViewModelService.Instance.TrayIconIndexValue =
                                    View_Models.TrayViewModelService.TrayIconIndex.disabletray;
                            }
                        }
                        break;
                    case "3000":
                        if (messages.Length > 1 && !(string.IsNullOrEmpty(messages[1])))
                        {

                            // The message code is cut out of a JSON-like text starting at
                            // "\"id\":". The Substring runs up to the first comma after the id
                            // in the trimmed string. If "\"id\":" is
                            // absent, IndexOf gives -1 and Substring throws; the outer catch logs
                            // it and the message is dropped.
                            string sIdText = messages[1].Trim();
                            // Example: messages[1] = {"id":1201,"msg":"x"} cuts out "\"id\":1201",
                            // and removing the prefix leaves "1201". If no comma follows the id,
                            // IndexOf returns -1, the length is negative and Substring throws.
                            int nIdStart = sIdText.IndexOf("\"id\":");
                            string sMessageCode = sIdText.Substring(nIdStart, sIdText.IndexOf(",", nIdStart) - nIdStart).Replace("\"id\":", string.Empty).Trim();
                            switch (sMessageCode)
                            {
                                case "1204":
                                    break;
                                case "1201":
                                case "1203":
                                    // Codes 1201 and 1203 mark the user logged out in the app-data
                                    // file. ShowHideSyncMenuItem reads that value.
                                    UserSettingsReaderWriter.SetConfigurationValue(syncAppDataFilePath, ConfigurationKey.LoggedInStatus, "False"); 
                                    break;
                            }
                        }
                        break;
                    case "1010":
                    case "1011":
                    case "1012":
                    case "1020":
                    case "1021":
                    case "1030":
                    case "1031":
                    case "1032":
                    case "7001":
                    case "8000":
                        // These codes produce a balloon, not a progress tooltip. bIsTrayMessage
                        // makes the tail skip the tooltip and animation updates, and strFileName
                        // is set for OpenSyncExplorerPath.
                        strFileName = string.Empty;
                        if (messages.Length > 1)
                        {
                            strMessage = GetLocalizedStringFor1010(messages, ref strFileName);
                            bIsTrayMessage = true;
                        }
                        break;
                    case "1000":
                        if (!bPauseUpdateFlag)
                        {
                            TrayViewModelService.Instance.SyncToolTip = LocalizationUtility.GetLocalizedMessage("MSG_SYNC_INITIALIZING");
                            syncToolTipMessage = TrayViewModelService.Instance.SyncToolTip;
                            TrayViewModelService.Instance.SyncUpdateStatusInDesktopNotify = LocalizationUtility.GetLocalizedMessage("MSG_SYNC_INITIALIZING");
                        }
                        break;
                    case "1051":
                    case "1052":
                    case "1053":
                    case "1055":
                    case "1060":
                        if (messages.Length > 1 && !bPauseUpdateFlag)
                        {
                            TrayViewModelService.Instance.SyncToolTip = GetLocalizedStringFor1051(messages);
                            syncToolTipMessage = TrayViewModelService.Instance.SyncToolTip;
                            TrayViewModelService.Instance.SyncUpdateStatusInDesktopNotify = syncToolTipMessage;
                        }
                        // strFileName is cleared on every message of this group and replaced only
                        // when a third field exists.
                        strFileName = string.Empty;
                        if (messages.Length > 2)
                        {
                            strFileName = messages[2];
                        }
                        break;
                    case "1063":
                        //pause
                        if (!bIsSyncOperationComplete)
                        {
                            bIsSyncOperationComplete = true;
                            objUtil.WriteUserProfile(AppPath + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, "Sync", "SyncOperationCompleted", "1");
                        }
                        if (messages.Length > 1)
                        {
                            // The second field already holds display text; PauseResumeSync passes
                            // the localized PAUSED string.
                            TrayViewModelService.Instance.SyncToolTip = messages[1];
                            syncToolTipMessage = TrayViewModelService.Instance.SyncToolTip;
                            TrayViewModelService.Instance.SyncUpdateStatusInDesktopNotify = messages[1];
                        }
                        // Blocks progress text until 1061 clears it. The tail never stores 1063 as
                        // strLastCode, so a resume replays the code received before the pause.
                        bPauseUpdateFlag = true;
                        if (messages.Length > 2)
                        {
                            strFileName = messages[2];
                        }
                        this.iconAnimator.Stop();
                        if (!(View_Models.TrayViewModelService.Instance.SchedulerHelper.GetbNoSchEvent) || !(View_Models.TrayViewModelService.Instance.SchedulerHelper.GetbEmptySch))
                        {
                            View_Models.TrayViewModelService.Instance.TrayIconIndexValue = View_Models.TrayViewModelService.TrayIconIndex.tray;
                        }
                        else
                        {
                            View_Models.TrayViewModelService.Instance.TrayIconIndexValue = View_Models.TrayViewModelService.TrayIconIndex.disabletray;                           
                        }
                        break;
                    case "1061":
                        // Resume: the last code is replayed with the new text through the full
                        // switch. This case returns before the tail, so strLastCode can never
                        // become 1061, and the replay cannot call back into this case.
                        bPauseUpdateFlag = false;
                        if (messages.Length > 1)
                        {
                            TrayViewModelService.Instance.SyncToolTip = messages[1];
                            syncToolTipMessage = TrayViewModelService.Instance.SyncToolTip;
                            TrayViewModelService.Instance.SyncUpdateStatusInDesktopNotify = syncToolTipMessage;
                            ParseSyncMessage(strLastCode + "||" + messages[1]);
                        }
                        else
                        {
                            ParseSyncMessage(strLastCode);
                        }
                        return;
                    case "1062":
                        //close sync regardless of status.                        
                        ResetTrayIcon();
                        break;
                    case "1002":
                    case "1004":
                    case "1005":
                    case "1006":
                    case "1013":
                    case "1003":
                    case "7009":
                    case "7002":
                        if (bIsSyncQuotaExceed)
                        {
                            return;
                        }

                        // The tooltip changes only for a non-empty second field and when not
                        // paused. An empty text from GetLocalizedStringFor1002 clears it.
                        if (messages.Length > 1 && !(string.IsNullOrEmpty(messages[1])) && !bPauseUpdateFlag)
                        {
                            TrayViewModelService.Instance.SyncToolTip = GetLocalizedStringFor1002(messages);
                            syncToolTipMessage = TrayViewModelService.Instance.SyncToolTip;
                            TrayViewModelService.Instance.SyncUpdateStatusInDesktopNotify = syncToolTipMessage;
                        }
                        if (!string.IsNullOrEmpty(syncToolTipMessage))
                        {
                            isMenuVisible = true;
                        }
                        break;
                    case "9000":
                        string strPass = string.Empty;
                        // Web unlink: sync is disabled and WebUnlink=1 is written, which makes
                        // EnableSync require the verification dialog next time.
                        objUtil.WriteUserProfile(AppPath + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, "Sync", "SyncEnabled", "0");
                        bSyncEnabled = false;
                        IniParams["SyncEnabled"] = "0";
                        objUtil.WriteUserProfile(AppPath + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, "Sync", "WebUnlink", "1");
                        IniParams["WebUnlink"] = "1";

                        TCPClientWrapper.Instance.SendMessage(new IDComponent.TCP.TCPCommand(Commands.SYNC_WEB_UNLINK, "1"));
                        strMessage = LocalizationUtility.GetLocalizedMessage("MSG_SYNC_PC_NOT_LINKED");
                        bIsTrayMessage = true;
                        DeleteShortcut();
                        ResetTrayIcon();
                        break;
                    case "7000":
                    case "7003":
                        // SyncPasswordReset=1 makes StartOrStopSync skip TBIPC104 when it next
                        // handles the restart conditions.
                        objUtil.WriteUserProfile(AppPath + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, "Sync", "SyncPasswordReset", "1");
                        objUtil.WriteUserProfile(AppPath + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, "Sync", "SyncEnabled", "0");
                        bSyncEnabled = false;
                        // Exceptions from the IniParams update, the TCP message or the shortcut
                        // delete are dropped silently. The profile has already been updated.
                        try
                        {
                            IniParams["SyncEnabled"] = "0";
                            AddToIniParams("SyncPasswordReset", "1");
                            TCPTrayClientOperations.Instance.SendMessage(new IDComponent.TCP.TCPCommand(Commands.SYNC_PASSWORD_RESET, "1"));
                            DeleteShortcut();
                        }
                        catch
                        {

                        }

                        if (messages.Length > 1)
                        {
                            strMessage = GetLocalizedStringFor7000(messages);
                            bIsTrayMessage = true;
                            // Account messages use the product name as the balloon header instead
                            // of "Cloud Drive".
                            strHeader = Util.ProductName;
                        }
                        ResetTrayIcon();
                        break;
                    case "7777":
                        // Only acts when paused: PauseResumeSync then flips the state to resumed.
                        if (bIsSyncPaused)
                        {
                            PauseResumeSync();
                        }
                        return;
                    case "7005":
                        try
                        {
                            objUtil.WriteUserProfile(AppPath + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, "Sync", "SyncBrowseEnable", "1");
                            objUtil.WriteUserProfile(AppPath + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, "Sync", "SyncEnabled", "0");
                            bSyncEnabled = false;
                            IniParams["SyncEnabled"] = "0";
                            if (messages.Length > 1)
                            {
                                // The second field is shown as is, without localization.
                                strMessage = messages[1];
                                bIsTrayMessage = true;
                            }
                            ResetTrayIcon();
                        }
                        catch
                        {

                        }
                        break;
                    case "7008":
                        try
                        {
                            objUtil.WriteUserProfile(AppPath + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, "Sync", "SyncEnabled", "0");
                            bSyncEnabled = false;
                            IniParams["SyncEnabled"] = "0";
                            if (messages.Length > 1)
                            {
                                // The localized text is used only when the message has a second
                                // field, although the field's value is not read.
                                strMessage = LocalizationUtility.GetLocalizedMessage("MSG_SYNC_CANNOT_LOCATE_FOLDER");
                                bIsTrayMessage = true;
                            }
                            ResetTrayIcon();
                        }
                        catch
                        {

                        }
                        break;
                }
                // Balloon path. Doubled quotes are collapsed repeatedly, then the rest become
                // single quotes. Example: four quotes in a row become two, then one, then one
                // single quote.
                if (!string.IsNullOrEmpty(strMessage))
                {
                    try
                    {
                        if (strMessage.Contains("\"\""))
                        {
                            while (strMessage.Contains("\"\""))
                            {
                                strMessage = strMessage.Replace("\"\"", "\"");
                            }
                        }
                        strMessage = strMessage.Replace("\"", "'");
                    }
                    catch
                    {
                    }
                    string syncNotify = string.Empty;
                    objUtil.ReadUserProfile(AppPath + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, "Sync", "ShowSyncNotify", ref syncNotify);
                    // A missing ShowSyncNotify counts as on. The balloon also needs a non-empty
                    // second field.
                    if (string.IsNullOrEmpty(syncNotify) || syncNotify.Trim() == "1")
                    {
                        if (messages.Length > 1 && !(string.IsNullOrEmpty(messages[1])))
                        {
                            TrayViewModelService.Instance.UpdateTrayToolTip = strMessage;
                            TrayViewModelService.Instance.BalloonToolTip = new List<String> { strHeader, strMessage };
                        }
                    }
                }
                if (!bIsTrayMessage)
                {                    
                    // The tooltip is visible whenever progress text exists, including the
                    // up-to-date text from 1014.
                    TrayViewModelService.Instance.ShowSyncToolTip = !string.IsNullOrEmpty(syncToolTipMessage);
                    
                    // The animation starts for progress messages only, and not while paused or for
                    // 1014.
                    if (TrayViewModelService.Instance.ShowSyncToolTip && !bIsSyncPaused && messages[0] != "1014")
                    {
                        iconAnimator.Start();
                    }

                    if (!string.IsNullOrEmpty(syncToolTipMessage))
                    {
                        if (!string.IsNullOrEmpty(LocalizationUtility.GetLocalizationString("LBLSYNCSTATUS_DNFRM")))
                        {
                           
                        }
                    }

                    if (!bIsSyncPaused && TrayViewModelService.Instance.ShowSyncToolTip)
                    {
                        if (messages.Length > 1)
                        {
                            UpdateSyncProgress(syncToolTipMessage);
                        }
                    }
                    
                    // Remembers the latest code, and its text when a second field exists.
                    // PauseResumeSync and 1061 use them to restore the display after a pause.
                    if (messages[0] != "1063")
                    {
                        if (messages.Length > 1 && !(string.IsNullOrEmpty(messages[1])))
                        {
                            strLastMessage = syncToolTipMessage;
                        }
                        strLastCode = messages[0];
                    }
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_TrayTrace("Error in SyncTrayHelper.ParseSyncMessage : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// File.Delete does not throw when the file is missing, so a repeated delete only fails on
        /// real I/O or access errors.
        /// </summary>
        private void DeleteShortcut()
        {
            try
            {

                System.IO.File.Delete(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop), ShortcutName));
            }
            catch (Exception ex)
            {
                objUtil.Write_TrayTrace("Error in synctrayhelper.DeleteShortcut : " + ex.ToString());
            }
        }

        /// <summary>
        /// Clears the progress tooltip and shows the static icon that matches the scheduler state.
        /// </summary>
        internal void ResetTrayIcon()
        {
            try
            {
                syncToolTipMessage = string.Empty;
                TrayViewModelService.Instance.ShowSyncToolTip = false;
                // Before InitializeSync there is no timer. The tooltip is still cleared, but the
                // icon is left as it is.
                if (this.iconAnimator == null)
                {
                    return;
                }
                this.iconAnimator.Stop();
                // No scheduler event or an empty schedule selects the disabled icon; otherwise the
                // normal tray icon is used.
                if (View_Models.TrayViewModelService.Instance.SchedulerHelper.GetbNoSchEvent || View_Models.TrayViewModelService.Instance.SchedulerHelper.GetbEmptySch)
                {                    
                    View_Models.TrayViewModelService.Instance.TrayIconIndexValue = View_Models.TrayViewModelService.TrayIconIndex.disabletray; 
                }
                else
                {
                    View_Models.TrayViewModelService.Instance.TrayIconIndexValue = View_Models.TrayViewModelService.TrayIconIndex.tray;                 
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_TrayTrace("Error in SyncTrayHelper.ResetTrayIcon : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Builds balloon text for file-event codes and, for 1010, 1012 and 1020, writes the file
        /// path into the ref parameter. An index error is caught and leaves the text empty.
        /// </summary>
        private string GetLocalizedStringFor1010(string[] messages, ref string filename)
        {
            string strMessage = string.Empty;
            string destination = "Cloud Drive";
            try
            {
                switch (messages[0])
                {
                    case "1010":
                        // Code 1010 needs at least four fields. Example:
                        // "1010||a.txt||||docs\a.txt" has an empty destination, so "Cloud Drive"
                        // is used and filename becomes "docs\a.txt".
                        if (messages.Length > 3)
                        {
                            if (string.IsNullOrEmpty(messages[2]))
                            {
                                destination = "Cloud Drive";
                            }
                            else
                            {
                                destination = messages[2];
                            }
                            strMessage = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_SYNC_FILE_ADDED"), messages[1], destination);
                            filename = messages[3];
                        }
                        break;
                    case "1011":
                        strMessage = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_SYNC_FILES_ADDED"), messages[1]);
                        break;
                    case "1012":
                        strMessage = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_SYNC_FILE_UPDATE_TO_LATEST"), messages[1]);
                        filename = messages[2];
                        break;
                    case "1020":
                        strMessage = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_SYNC_FILE_REMOVED"), messages[1]);
                        filename = messages[2];
                        break;
                    case "1021":
                        strMessage = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_SYNC_FILES_REMOVED"), messages[1]);
                        break;
                    case "1030":
                        strMessage = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_SYNC_FILE_RENAMED"), messages[1], messages[2]);
                        break;
                    case "1031":
                        strMessage = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_SYNC_FILES_UPDATED"), messages[1]);
                        break;
                    case "1032":
                        strMessage = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_SYNC_FILE_MOVED"), messages[1], messages[2]);
                        break;
                    case "7001":
                        strMessage = LocalizationUtility.GetLocalizedMessage("MSG_SYNC_LOW_DISK_SPACE");
                        break;
                    case "8000":
                        strMessage = messages[1];
                        break;
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_TrayTrace("Error in SyncTrayHelper.GetLocalizedStringFor1010 : " + ex.Message.ToString());
            }
            return strMessage;
        }

        /// <summary>
        /// Toggles pause. It writes the new IsPaused value, sends the matching pipe code, flips the
        /// flag and updates the tooltip through ParseSyncMessage. Example: from running it writes
        /// "True", sends TBIPC101 and parses "1063||&lt;PAUSED text&gt;".
        /// </summary>
        public void PauseResumeSync()
        {
            try
            {
               
                // The negated flag is written before the flip, so the file gets the new state as
                // "True" or "False", which ShowHideSyncMenuItem reads back.
                UserSettingsReaderWriter.SetConfigurationValue(syncAppDataFilePath, ConfigurationKey.IsPaused, (!bIsSyncPaused).ToString());
                
                if (null != pipeSyncSender)
                {
                    // The code is chosen from the state before the flip: TBIPC101 when pausing,
                    // TBIPC102 when resuming.
                    string strIPCCode = (!bIsSyncPaused) ? "TBIPC101" : "TBIPC102";
                    pipeSyncSender.SendMessage(strIPCCode);                    
                }
                bIsSyncPaused = (!bIsSyncPaused);
                if (bIsSyncPaused)
                {
                    ParseSyncMessage("1063" + "||" + LocalizationUtility.GetLocalizedMessage("PAUSED"));
                }
                else
                {
                    string resumeMessage = string.Empty;
                    // The resume replays the last tooltip text through 1061, so the display
                    // returns to where it was before the pause.
                    if (!string.IsNullOrEmpty(strLastMessage))
                    {
                        resumeMessage = "1061||" + strLastMessage;
                        ParseSyncMessage(resumeMessage);
                    }
                    else
                    {
                        resumeMessage = "1061";
                        ParseSyncMessage(resumeMessage);
                        /* With no last message to resume, report the sync as up-to-date. */
                        ParseSyncMessage("1014");
                    }
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_TrayTrace("Error in SyncTrayHelper.PauseResumeSync : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Stops the sync process when a login command names a different user than before. The
        /// compare is case-insensitive, so "U1" and "u1" count as the same user. Without an
        /// initialized sender pipe the call throws and the error is only logged.
        /// </summary>
        internal void SYNC_EXITOnLoginChanged(TCPCommand tCPCommand)
        {
            try
            {
                objUtil.Write_TrayTrace("SYNC_EXITOnLoginChanged");
                if (tCPCommand is LoginCommand)
                {
                    LoginCommand command = tCPCommand as LoginCommand;
                    string currentUser = command.Contents.ToLowerInvariant();
                    if (command.PreviousUser.ToLowerInvariant() != currentUser)
                    {
                        objUtil.Write_TrayTrace("Constants.SYNC_EXIT:" + command.PreviousUser);
                        pipeSyncSender.SendMessage("TBIPC104");
                        UserSettingsReaderWriter.SetConfigurationValue(syncAppDataFilePath, ConfigurationKey.IsSyncInitialized, "False");
                        // Recomputed from the stored sUserName field, not from the command's user.
                        strSyncConfigFile = PathEngine.GetSyncConfigFullFilePath(sUserName);
                        UserSettingsReaderWriter.SetConfigurationValue(syncAppDataFilePath, ConfigurationKey.IsClosed, "True");
                        objUtil.Write_TrayTrace("from SYNC_EXITOnLoginChanged updated ReInitialized to true ");
                    }
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_TrayTrace("Error in SyncTrayHelper.SYNC_EXITOnLoginChanged : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// A value of "1" only sets the flag and sends nothing. Any other value disables sync,
        /// restores the static icon, stops the process with TBIPC104 and marks it uninitialized.
        /// </summary>
        internal void SetResetSyncStatus(string contents)
        {
            try
            {                
                bSyncEnabled = contents == "1" ? true : false;
                if (!bSyncEnabled)
                {
                    if ((TrayViewModelService.Instance.SchedulerHelper.GetbEmptySch || TrayViewModelService.Instance.SchedulerHelper.GetbNoSchEvent ))
                    {
                        TrayViewModelService.Instance.TrayIconIndexValue = View_Models.TrayViewModelService.TrayIconIndex.disabletray;
                    }
                    else
                    {
                        TrayViewModelService.Instance.TrayIconIndexValue = View_Models.TrayViewModelService.TrayIconIndex.tray;
                    }
                    ResetTrayIcon();
                    pipeSyncSender.SendMessage("TBIPC104");
                    UserSettingsReaderWriter.SetConfigurationValue(syncAppDataFilePath, ConfigurationKey.IsSyncInitialized, "False");
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_TrayTrace("Error in SyncTrayHelper.SetResetSyncStatus: "+ex.Message);
            }
        }

        internal bool CheckIconAnimtorstate()
        {
            return this.iconAnimator.IsEnabled;
        }
    }
}
