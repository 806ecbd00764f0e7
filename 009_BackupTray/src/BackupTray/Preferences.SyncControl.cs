/*
 * Handles the sync side of the tray Preferences form. It sends progress text to up to three status
 * windows on their UI threads. It reads the per-user sync config and server INI to set the sync
 * menu items, the pause/resume text and the quota line. It writes bandwidth and proxy choices into
 * the sync config, and it either signals a running id_sync.exe or starts a new one. It also
 * restarts Explorer when the shell icon DLL version changes. State is shared through fields:
 * strSyncConfigFile is resolved lazily and cleared after a restart signal, bIsSyncPaused gates
 * UpdateForms, bSyncEnabled comes from CheckandRestartExplorer and gates StartOrStopSync's signal
 * branch, and nSyncProcessID and bIsSyncFolderChanged carry state from one StartOrStopSync call to
 * the next.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Web;
using System.Windows.Forms;
using BackupTray.Properties;
using CSNamedPipeClient;
using IDComponent.Utility;
using Microsoft.Win32;
using Sync;
using UserControls.Utility;

namespace BackupTray
{
    public partial class Preferences : Form
    {
        public static void SyncPauseResume(bool bIsPaused)
        {
        }

        /// <summary>
        /// Sends msg to each non-null window among frmProgress, frmStatusNotify and
        /// frmNotifyBackupStatus. While bIsSyncPaused is true, messages are dropped unless
        /// bForPause is set, so a pause or resume notice can still be shown. Invoke moves the call
        /// onto the window's own thread when the caller is on another thread, and it blocks until
        /// the update has run.
        /// </summary>
        private void UpdateForms(string msg, bool bForPause = false)
        {
            if (frmProgress != null)
            {
                if (!bIsSyncPaused || bForPause)
                {
                    if (frmProgress.InvokeRequired)
                    {
                        frmProgress.Invoke(new MethodInvoker(delegate()
                        {
                            frmProgress.UpdateSyncProgress(msg);
                        }));
                    }
                    else
                    {
                        frmProgress.UpdateSyncProgress(msg);
                    }
                }
            }

            if (frmStatusNotify != null)
            {
                if (!bIsSyncPaused || bForPause)
                {
                    if (frmStatusNotify.InvokeRequired)
                    {
                        frmStatusNotify.Invoke(new MethodInvoker(delegate()
                        {
                            frmStatusNotify.UpdateSyncProgress(msg);
                        }));
                    }
                    else
                    {
                        frmStatusNotify.UpdateSyncProgress(msg);
                    }
                }
            }

            if (frmNotifyBackupStatus != null)
            {
                if (!bIsSyncPaused || bForPause)
                {
                    if (frmNotifyBackupStatus.InvokeRequired)
                    {
                        frmNotifyBackupStatus.Invoke(new MethodInvoker(delegate()
                        {
                            frmNotifyBackupStatus.UpdateSyncProgress(msg);
                        }));
                    }
                    else
                    {
                        frmNotifyBackupStatus.UpdateSyncProgress(msg);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the tray sync menu from two sources: the SyncEnabled entry in the user's server INI
        /// and the values in the sync config file. It also refreshes bIsSyncPaused, which
        /// UpdateForms reads. Any exception is traced and leaves the menu partly updated.
        /// </summary>
        private void ShowHideSyncMenuItem()
        {
            try
            {
                string sLogedinValue = String.Empty;

                // The config path is resolved only when it is empty. StartOrStopSync clears it
                // after signalling a restart, so the next call here resolves it again.
                if (string.IsNullOrEmpty(strSyncConfigFile))
                {
                    strSyncConfigFile = Sync.PathEngine.GetSyncConfigFullFilePath(sUserName);
                }

                sLogedinValue = Sync.UserSettingsReaderWriter.GetConfigurationValue(strSyncConfigFile, Sync.ConfigurationKey.SYNCLOGGEDIN);
                // The compare ignores case, so "TRUE" or "true" both count as logged in. A missing
                // value, or any other value, counts as not logged in.
                bSyncLoggedInStatus = (!string.IsNullOrEmpty(sLogedinValue) && (string.Compare(sLogedinValue, "True", true) == 0));

                string syncEnabled = string.Empty;
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, "Sync", "SyncEnabled", ref syncEnabled);

                // Only the exact string "1" shows the menu; "true", " 1" or an empty value all
                // hide it.
                bool bShowSyncMenuItem = (syncEnabled == "1");

                toolStripSeparator3.Visible = bShowSyncMenuItem;
                this.mnuBriveDorSync.Visible = bShowSyncMenuItem;
                this.mnuBriveDorSync.Enabled = bShowSyncMenuItem;
                this.toolStripSeparator3.Visible = bShowSyncMenuItem;

                // With sync disabled, the method returns here, so the pause, progress and quota
                // items keep whatever state they had before.
                if (!bShowSyncMenuItem)
                {                   
                    return;
                }

                // Once sync is enabled, the separator follows the logged-in status instead of the
                // enabled flag set just above.
                toolStripSeparator3.Visible = bSyncLoggedInStatus;

                mnuSyncPause.Visible = true;
                sLogedinValue = Sync.UserSettingsReaderWriter.GetConfigurationValue(strSyncConfigFile, Sync.ConfigurationKey.SYNCPAUSE);
                bIsSyncPaused = (!string.IsNullOrEmpty(sLogedinValue) && (string.Compare(sLogedinValue, "True", true) == 0));
                mnuSyncPause.Text = bIsSyncPaused ? LocalizationUtility.GetLocalizedMessage("MENU_SYNC_STATUS_RESTORE") : LocalizationUtility.GetLocalizedMessage("MENU_SYNC_STATUS_PAUSE");
                mnuSyncPause.Image = bIsSyncPaused ? Resources.ids_tray_resumesync : Resources.ids_tray_pausesync;
                // The progress item is only hidden here; nothing in this method shows it again
                // after a resume.
                if (bIsSyncPaused)
                {
                    mnuSyncProgress.Visible = false;
                }

                string sTotalQuota = Sync.UserSettingsReaderWriter.GetConfigurationValue(strSyncConfigFile, Sync.ConfigurationKey.SYNCTOTALQUOTA);
                string sUsedSpace = Sync.UserSettingsReaderWriter.GetConfigurationValue(strSyncConfigFile, Sync.ConfigurationKey.SYNCTOTALQUOTAUSED);
                long iUsedSpace = 0;
                long iTotalQuota = 0;
                double iPercentage = 0;

                if (!string.IsNullOrEmpty(sUsedSpace))
                {
                    // A value that fails to parse leaves the number at 0.
                    long.TryParse(sUsedSpace, out iUsedSpace);
                }

                if (!string.IsNullOrEmpty(sTotalQuota))
                {
                    long.TryParse(sTotalQuota, out iTotalQuota);
                    if (iTotalQuota > 0)
                    {
                        // The division is done in long arithmetic before the result becomes a
                        // double, so the fraction is dropped. For example, used 1500 of 4000 gives
                        // 150000 / 4000 = 37, not 37.5.
                        iPercentage = (iUsedSpace * 100) / iTotalQuota;
                        mnuSyncQuota.Visible = false;
                    }
                    else
                    {
                        mnuSyncQuota.Visible = false;
                    }

                    // An over-quota result is capped and shown in red. For example, used 5000 of
                    // 4000 gives 125, which is shown as 100.
                    if (iPercentage >= 100)
                    {
                        iPercentage = 100;
                        mnuSyncQuota.ForeColor = Color.Red;
                    }
                    else
                    {
                        mnuSyncQuota.ForeColor = Color.Black; ;
                    }
                    // The text is set whenever a total-quota string exists. If the total is 0 or
                    // cannot be parsed, the percentage stays 0.
                    mnuSyncQuota.Text = string.Format("{0}% of {1} used : Upgrade", iPercentage, Util.FormatSize(iTotalQuota).ToString());
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in ShowHideSyncMenuItem : " + ex.ToString());
            }
        }

        // Used to pass the bandwidth details to the sync engine
        private void WriteSyncBandwidth()
        {
            // Writes to strSyncConfigFile without resolving it first, so a path set earlier by
            // ShowHideSyncMenuItem or StartOrStopSync is needed.
            try
            {
                Sync.UserSettingsReaderWriter.SetConfigurationValue(strSyncConfigFile, Sync.ConfigurationKey.ENABLESPEEDLIMIT, chkbandwidth.Checked.ToString());
                Sync.UserSettingsReaderWriter.SetConfigurationValue(strSyncConfigFile, Sync.ConfigurationKey.SPEEDLIMITFACTOR, sliderBandwidth.Value.ToString());

                // The pause period is written only while the limit is enabled; otherwise the value
                // stored earlier stays in the file.
                if (chkbandwidth.Checked)
                {
                    Sync.UserSettingsReaderWriter.SetConfigurationValue(strSyncConfigFile, Sync.ConfigurationKey.SPEEDLIMITPERIOD, Sliderpause.Value.ToString());
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in WriteSyncBandwidth : " + ex.ToString());
            }
        }

        /// <summary>
        /// Restart Sync
        /// </summary>
        private void StartOrStopSync()
        {
            try
            {
                try
                {
                    // When no config path is known, it is resolved only if Util.GetLocalPath()
                    // returns something. Otherwise the method does nothing.
                    if (string.IsNullOrEmpty(strSyncConfigFile))
                    {
                        if (!string.IsNullOrEmpty(Util.GetLocalPath()))
                        {
                            strSyncConfigFile = Sync.PathEngine.GetSyncConfigFullFilePath(sUserName);
                        }
                        else
                        {
                            return;
                        }
                    }

                    // GetProcessById throws when no process has that id, including -1. The throw
                    // is swallowed, so the flag keeps its initial true and the process is treated
                    // as not running.
                    bool isSyncProcessNotRunning = true;
                    try
                    {
                        isSyncProcessNotRunning = (Process.GetProcessById(nSyncProcessID) == null);
                    }
                    catch { }

                    bIsSyncEnabled = false;
                    // A running process together with bSyncEnabled (set in
                    // CheckandRestartExplorer) leads to signalling the process. In every other
                    // case the else branch tries to start a new one.
                    if (!isSyncProcessNotRunning && bSyncEnabled)
                    {
                        // && binds tighter than ||, so each of the three key/value tests stands
                        // alone and any one of them is enough.
                        if (IniParams.ContainsKey("RestartSync") && IniParams["RestartSync"] == "1" ||
                            IniParams.ContainsKey("SyncEnabled") && IniParams["SyncEnabled"] == "0" ||
                            IniParams.ContainsKey("SyncFolderChanged") && IniParams["SyncFolderChanged"] == "1")
                        {
                            // The else branch runs only when SyncFolderChanged is "1"; otherwise
                            // the TBIPC104 and SYNCRESTART path is taken.
                            if (!(IniParams.ContainsKey("SyncFolderChanged") && IniParams["SyncFolderChanged"] == "1"))
                            {
                                // TBIPC104 is sent unless SyncPasswordReset is "1"; SYNCRESTART is
                                // written either way.
                                if (!(IniParams.ContainsKey("SyncPasswordReset") && IniParams["SyncPasswordReset"] == "1"))
                                {
                                    pipeSyncSender.SendMessage("TBIPC104");
                                }

                                Sync.UserSettingsReaderWriter.SetConfigurationValue(strSyncConfigFile, Sync.ConfigurationKey.SYNCRESTART, "True");
                            }
                            else
                            {
                                pipeSyncSender.SendMessage("TBIPC103");
                                bIsSyncFolderChanged = true;
                            }

                            // Removes the sync status part from the tray tooltip. Remove(IndexOf)
                            // drops everything from the first match onward. For example, "Backup
                            // idle Sync status: running" becomes "Backup idle".
                            string sSyncDNStatus = LocalizationUtility.GetLocalizationString("LBLSYNCSTATUS_DNFRM");
                            if (string.IsNullOrEmpty(sSyncDNStatus))
                            {
                                sSyncDNStatus = "Sync status"; // in case of localization 'null' is retured as value
                            }
                            if (lorsaRelToolTipText.Contains(sSyncDNStatus.Trim()))
                            {
                                lorsaRelToolTipText = lorsaRelToolTipText.Remove(lorsaRelToolTipText.IndexOf(sSyncDNStatus.Trim())).Trim();
                            }

                            SetNotifyIconText(lorsaRelToolTipText);

                            // RestartSync is reset both in the shared INI and in the cached
                            // IniParams, so the same request is not acted on again.
                            if (IniParams.ContainsKey("RestartSync") && IniParams["RestartSync"] == "1")
                            {
                                objUtil.WriteUserProfile(LOCALPATH + "\\" + IBCOMMON + "\\", IBWINIDRIVEINI, "Sync", "RestartSync", "0");
                                AddToIniParams("RestartSync", "0");
                            }

                            // Clearing the path makes the next config access resolve it again from
                            // sUserName.
                            strSyncConfigFile = string.Empty;
                            ParseSyncMessage("1062");
                        }
                    }
                    else
                    {
                        // bIsSyncFolderChanged is set in the signal branch. Here it is reset in
                        // both the INI and IniParams, so SyncFolderChanged no longer triggers the
                        // folder-change message.
                        if (bIsSyncFolderChanged)
                        {
                            objUtil.WriteUserProfile(LOCALPATH + "\\" + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, "Sync", "SyncFolderChanged", "0");
                            AddToIniParams("SyncFolderChanged", "0");
                            bIsSyncFolderChanged = false;
                        }

                        // A new process is started only when the cached SyncEnabled value is "1".
                        if (IniParams.ContainsKey("SyncEnabled") && IniParams["SyncEnabled"] == "1")
                        {
                            string sProcID = string.Empty;
                            objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, "Sync", "SyncProcID", ref sProcID);
                            // TryParse writes straight into nSyncProcessID. A missing or
                            // unreadable id is stored as -1, which the next GetProcessById call
                            // treats as not running.
                            if (string.IsNullOrEmpty(sProcID) || !int.TryParse(sProcID, out nSyncProcessID))
                            {
                                // Needed for attempts before proc creation. Saves multiple starts.
                                nSyncProcessID = -1;
                            }
                            else
                            {
                                try
                                {
                                    // If the stored id still names a live process, no second
                                    // instance is started.
                                    if (Process.GetProcessById(nSyncProcessID) != null)
                                    {
                                        return;
                                    }
                                }
                                catch
                                {
                                    // when sync is not running.
                                }
                            }

                            // Waits three seconds on the calling thread before checking for the
                            // config file.
                            Thread.Sleep(3000);
                            // A start needs the per-user sync config file, then the executable,
                            // then both a host address and a port in that config. If any of these
                            // is missing, no process is started.
                            if (File.Exists(LOCALPATH + IBCOMMON + "\\" + sUserName + "\\" + Util.SyncConfigFile(LOCALPATH)))
                            {
                                Process syncProc = null;
                                ProcessStartInfo procInfo = new ProcessStartInfo();
                                // A trailing path separator is appended so the exe name concatenates
                                // into a valid path. The field itself is modified, so this happens
                                // once.
                                if (!FILEPATHNAME.EndsWith(Path.DirectorySeparatorChar.ToString()))
                                {
                                    FILEPATHNAME = FILEPATHNAME + "\\";
                                }

                                procInfo.FileName = FILEPATHNAME + "id_sync.exe";
                                procInfo.Arguments = sUserName;
                                procInfo.CreateNoWindow = true;
                                procInfo.UseShellExecute = false;
                                procInfo.WindowStyle = ProcessWindowStyle.Hidden;
                                if (File.Exists(procInfo.FileName))
                                {
                                    string serverip = Sync.UserSettingsReaderWriter.GetConfigurationValue(LOCALPATH + IBCOMMON + "\\" + sUserName + "\\" + Util.SyncConfigFile(LOCALPATH), Sync.ConfigurationKey.HOSTADDRESS);
                                    string serverport = Sync.UserSettingsReaderWriter.GetConfigurationValue(LOCALPATH + IBCOMMON + "\\" + sUserName + "\\" + Util.SyncConfigFile(LOCALPATH), Sync.ConfigurationKey.HOSTPORT);
                                    if (!string.IsNullOrEmpty(serverip) && !string.IsNullOrEmpty(serverport))
                                    {
                                        syncProc = Process.Start(procInfo);
                                        nSyncProcessID = syncProc.Id;
                                        // The new process id is saved to the server INI, so later
                                        // calls find it through SyncProcID.
                                        objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, "Sync", "SyncProcID", nSyncProcessID.ToString());
                                    }
                                    else
                                    {
                                        objUtil.Write_Trace("Sync details are empty.");
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception ex2)
                {
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in StartSync : " + ex.ToString());
            }
        }

        private void SaveProxyDetails()
        {
            try
            {
                // Proxy settings are saved to the sync config only when IDRIVEAPPLICATION is 1.
                if (IDRIVEAPPLICATION != 1)
                {
                    return;
                }
                // Empty text boxes are skipped, so clearing a field leaves its earlier value in
                // the config.
                if (!string.IsNullOrEmpty(this.txtProxyServer.Text))
                {
                    Sync.UserSettingsReaderWriter.SetConfigurationValue(strSyncConfigFile, Sync.ConfigurationKey.HTTPPROXYADDRESS, txtProxyServer.Text);
                }

                if (!string.IsNullOrEmpty(this.txtProxyUsername.Text))
                {
                    Sync.UserSettingsReaderWriter.SetConfigurationValue(strSyncConfigFile, Sync.ConfigurationKey.HTTPPROXYUSERNAME, txtProxyUsername.Text);
                }

                if (!string.IsNullOrEmpty(this.txtProxyPort.Text))
                {
                    Sync.UserSettingsReaderWriter.SetConfigurationValue(strSyncConfigFile, Sync.ConfigurationKey.HTTPPROXYSERVERPORT, txtProxyPort.Text);
                }

                // Maps the radio buttons to a proxy type: rbManual gives BACKUP_ENGINE_PROXY_IE,
                // rbAuto gives BACKUP_ENGINE_PROXY_AUTO, and anything else gives
                // BACKUP_ENGINE_PROXY_NONE. The type is written every time, unlike the text
                // fields.
                Sync.ConfigurationValue proxyType = rbManual.Checked ? ConfigurationValue.BACKUP_ENGINE_PROXY_IE : rbAuto.Checked ? ConfigurationValue.BACKUP_ENGINE_PROXY_AUTO : ConfigurationValue.BACKUP_ENGINE_PROXY_NONE;
                Sync.UserSettingsReaderWriter.SetConfigurationValue(strSyncConfigFile, Sync.ConfigurationKey.HTTPPROXYTYPE, proxyType.ToString());

                if (!string.IsNullOrEmpty(this.txtProxyPassword.Text))
                {
                    Sync.UserSettingsReaderWriter.SetConfigurationValue(strSyncConfigFile, Sync.ConfigurationKey.HTTPPROXYPASSWORD, txtProxyPassword.Text);
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in SaveProxyDetailsForSync : " + ex.ToString());
            }
        }

        #region UpdateExplorer
        /// <summary>
        /// Sets bSyncEnabled from the user's SyncEnabled entry. When sync is enabled, it restarts
        /// Explorer if the shell icon DLL's file version differs from the one recorded in the
        /// shared INI.
        /// </summary>
        public void CheckandRestartExplorer(string sUserName)
        {
            try
            {
                string driveIconSync = string.Empty;

                if (string.IsNullOrEmpty(sUserName))
                {
                    // The parameter hides the field of the same name, so the user name read from
                    // the INI replaces only the local copy.
                    objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "UserName", ref sUserName);
                }

                if (!string.IsNullOrEmpty(sUserName))
                {
                    objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, "Sync", "SyncEnabled", ref driveIconSync);
                    // bSyncEnabled is stored before the early return, so StartOrStopSync sees
                    // false whenever SyncEnabled is not "1".
                    bSyncEnabled = (driveIconSync == "1");
                    if (driveIconSync != "1")
                    {
                        return;
                    }
                }
                else
                {
                    return;
                }

                string sPreviousDLLVer = string.Empty;
                string sIDSyncDLL = string.Empty;

                // Chooses the 64-bit or 32-bit icon DLL to match the operating system.
                if (Util.Is64BitOperatingSystem)
                {
                    sIDSyncDLL = "IDSyncIntIcon64.dll";
                }
                else
                {
                    sIDSyncDLL = "IDSyncIntIcon.dll";
                }

                string syncDll = Application.StartupPath + "\\" + sIDSyncDLL;
                // If the DLL is missing, GetVersionInfo throws. The outer catch traces the error
                // and Explorer is not restarted.
                FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(syncDll);

                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, "Sync", "IDSYNCDLLVER", ref sPreviousDLLVer);

                // A missing recorded version (for example on first run) or any string difference
                // after trimming triggers the restart.
                if (string.IsNullOrEmpty(sPreviousDLLVer) || sPreviousDLLVer.Trim() != versionInfo.FileVersion)
                {
                    RestartExplorer restart = new RestartExplorer();
                    restart.RestartExplorerExe();
                    System.Threading.Thread.Sleep(10);
                    // The new version is recorded right after the restart, so later calls with the
                    // same DLL skip it.
                    objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, "Sync", "IDSYNCDLLVER", versionInfo.FileVersion);

                    List<string> usersWithExplorer = null;
                    // Polls every 100 ms, pumping window messages so the tray stays responsive,
                    // until the process owner list includes an explorer process owned by the
                    // current user.
                    do
                    {
                        System.Threading.Thread.Sleep(100);
                        Application.DoEvents();
                        usersWithExplorer = Util.GetProcessOwners("explorer");
                    } while (usersWithExplorer == null || !usersWithExplorer.Contains(Util.CurrentUser(LOCALPATH)));
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in CheckandRestartExplorer : " + ex.ToString());
            }
        }
        #endregion
    }
}
