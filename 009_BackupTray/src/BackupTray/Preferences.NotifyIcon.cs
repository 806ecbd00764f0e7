/*
 * Drives the tray icon of the backup form. The mouse-move handler builds a tooltip from service
 * state, INI flags held in IniParams and scheduler queries, then passes it to SetNotifyIconText,
 * which writes the text past the public length limit by reflection. BackupNotificaiton reads file
 * counters and the next-schedule line from the common INI for the status popup. The tray menu's
 * Opening handler re-reads the same INI keys on every opening to set each item's state, text and
 * image. Clicks on the balloon or the icon open the progress form, Explorer or the main GUI, and
 * each handler logs its own exceptions to the trace.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Management;
using System.Reflection;
using System.Security;
using System.Security.Principal;
using System.Linq;
using System.Resources;
using System.Globalization;

using Microsoft.Win32;
using IDComponent.Utility;
using IDComponent.FileTransfer;
using Sync;
using Sync.CfApi;
using Sync.UI;
using UserControls.Utility;

namespace BackupTray
{
    /// <summary>
    /// Form for Managing Schedule Backup
    /// </summary>
    public partial class Preferences : Form
    {
        #region Private Variables


        #endregion
        
        /// <summary>
        /// Displays the tool tip information of various status of backup.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void notifyIconTray_MouseMove(object sender, MouseEventArgs e)
        {
            

            // Four working strings: sMessage holds each candidate status text in turn, sbackupmode
            // keeps the scheduler text while the last-backup text is tried, and sReturnMessage
            // holds the chosen text before it is copied into lorsaRelToolTipText.
            String sMessage = string.Empty;
            String sbackupmode = string.Empty;
            String sReturnMessage = String.Empty;
            String sLastBackupMessage = String.Empty;

            try
            {
                // Called with false before the status is rebuilt. The branches below then pick one
                // source for the tooltip, in priority order: service down, service hung, quota,
                // running schedule, scheduler job status, next schedule, last backup.
                notifyIconTray_Progress(false);

                // Two stopped states are told apart by whether the service executable's process
                // exists. ServiceStopped with no process means the service is not running, and
                // that message is formatted with the product name.
                if (ServiceStopped && !IDComponent.Utility.Util.IsExeRunning(IDComponent.AppResource.ResourceDictionary.Resources.GetResource("SERVICEEXE"), false))
                {
                    lorsaRelToolTipText = string.Format(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_SERVICE_NOT_RUNNING"), IDComponent.Utility.Util.ProductName);
                }
                else if (ServiceStopped && IDComponent.Utility.Util.IsExeRunning(IDComponent.AppResource.ResourceDictionary.Resources.GetResource("SERVICEEXE"), false))
                {
                    // ServiceStopped while the process still exists is reported as the service not
                    // working, a separate message that takes no argument.
                    lorsaRelToolTipText = UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_SERVICE_NOT_WORKING");
                }
                else if (IniParams.ContainsKey("QUOTALIMIT") && IniParams["QUOTALIMIT"] == "1")
                {
                    // A QUOTALIMIT value of exactly "1" in IniParams outranks every backup state,
                    // so an over-quota account never shows schedule messages here. A missing key
                    // falls through.
                    lorsaRelToolTipText = UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_QUOTA_EXCEEDED");
                }
                else if (CheckforSchduleBackupStatus())
                {
                    // While a scheduled backup runs, the in-progress text is set first and then
                    // replaced when IniParams holds PauseStatus "1", so pause wins over progress.
                    lorsaRelToolTipText = UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_SCHJOB_PRGS");
                    if (IniParams.ContainsKey("PauseStatus") && IniParams["PauseStatus"] == "1")
                    {
                        lorsaRelToolTipText = UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_BKP_PAUSE");
                    }
                }
                else
                {
                    //*** Schedule Backup is not happening ***
                    sMessage = GetSchedulejobStatus();
                    // A non-blank job status is used as is. Because of Trim, a text of only spaces
                    // counts as empty and falls through to the next-schedule lookup.
                    if (sMessage.Trim() != "")
                    {
                        sReturnMessage = sMessage;
                        lorsaRelToolTipText = sReturnMessage;
                    }
                    else
                    {
                        //*** Check schedule backup ***
                        sMessage = GetNextImmediateSchedulerData(sUserName);

                        // The running check is made again after the lookup. If it now reports a
                        // running schedule, the progress or pause text replaces what the lookup
                        // returned.
                        if (CheckforSchduleBackupStatus())
                        {
                            sMessage = UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_SCHJOB_PRGS");
                            if (IniParams.ContainsKey("PauseStatus") && IniParams["PauseStatus"] == "1")
                            {
                                sMessage = UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_BKP_PAUSE");
                            }
                            lorsaRelToolTipText = sMessage;
                        }
                        else
                        {
                            //*** Check any on demand schedule backup / cdp ***
                            strBalloonTipText = "";

                            // With no schedule running, the progress window is hidden. Invoke runs
                            // the Visible check and Hide on the thread that owns frmProgress,
                            // because a WinForms control may only be touched from that thread.
                            if (frmProgress.InvokeRequired)
                            {
                                frmProgress.Invoke((MethodInvoker)delegate()
                                {
                                    if (frmProgress.Visible)
                                    {
                                        frmProgress.Hide();
                                    }
                                });
                            }
                            else
                            {
                                if (frmProgress.Visible)
                                {
                                    frmProgress.Hide();
                                }
                            }
                            // A blank lookup result leaves lorsaRelToolTipText untouched. It is
                            // normally empty because it is cleared after each use, so the
                            // strPortable fallback below applies.
                            if (sMessage.Trim() != "")
                            {
                                sbackupmode = sMessage;

                                // IndexOf below zero means the scheduler text lacks the localized
                                // no-scheduled-jobs phrase, so it is a real next-schedule line and
                                // is shown. Otherwise the last backup text is preferred, and the
                                // no-jobs text is kept only when GetLastBackup returns blank.
                                if (sbackupmode.IndexOf(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_NO_SCH_JOBS")) < 0)
                                {
                                    sReturnMessage = sMessage;
                                    lorsaRelToolTipText = sReturnMessage;
                                }
                                else
                                {
                                    sLastBackupMessage = GetLastBackup(sUserName);
                                    if (sLastBackupMessage.Trim() != "")
                                    {
                                        sReturnMessage = sLastBackupMessage;
                                        lorsaRelToolTipText = sReturnMessage;
                                    }
                                    else
                                    {
                                        sReturnMessage = sbackupmode;
                                        lorsaRelToolTipText = sReturnMessage;
                                    }
                                }
                            }
                        }
                    }
                }

                // An empty tooltip falls back to strPortable. For the BRIVEDOR partner, a sync
                // status line is added when bShowSyncToolTip is set, after a newline if there is
                // already text.
                if (IDRIVEAPPLICATION == (int)IDPartnerValue.BRIVEDOR)
                {
                    lorsaRelToolTipText = !string.IsNullOrEmpty(lorsaRelToolTipText) ? lorsaRelToolTipText : strPortable;
                    if (bShowSyncToolTip)
                    {
                        // The label comes from localization, with "Sync status" used when the key
                        // yields nothing. syncToolTipMessage is appended even when empty. For
                        // example, tooltip "Idle" with sync message "Up to date" gives two lines:
                        // "Idle", then "Sync status : Up to date".
                        String syncStatus = LocalizationUtility.GetLocalizationString("LBLSYNCSTATUS_DNFRM");
                        if (string.IsNullOrEmpty(syncStatus))
                            syncStatus = "Sync status";
                        // The single-line form is reached only when strPortable is also empty,
                        // since the fallback above has already substituted it.
                        if (!string.IsNullOrEmpty(lorsaRelToolTipText))
                            lorsaRelToolTipText = string.Format("{0}" + Environment.NewLine + "{1} : {2}", lorsaRelToolTipText, syncStatus, syncToolTipMessage);
                        else
                            lorsaRelToolTipText = string.Format("{0} : {1}", syncStatus, syncToolTipMessage);
                    }
                }
                else
                {
                    lorsaRelToolTipText = !string.IsNullOrEmpty(lorsaRelToolTipText) ? lorsaRelToolTipText : strPortable;
                    
                }
                
                // The text is pushed to the icon and then cleared, so each mouse move starts from
                // an empty lorsaRelToolTipText. When every source and strPortable are empty, the
                // icon keeps its old tooltip.
                if (!string.IsNullOrEmpty(lorsaRelToolTipText))
                {
                    SetNotifyIconText(lorsaRelToolTipText);
                    lorsaRelToolTipText = string.Empty;
                }
            }
            catch (Exception ext)
            {
                // Any failure, such as a null status string reaching Trim, is only traced. The
                // tooltip then keeps its previous text.
                objUtil.Write_Trace("Error in Preferences.notifyIconTray_MouseMove: " + ext.Message);
            }
        }

        /// <summary>
        /// Sets the tray tooltip by writing NotifyIcon's private text field through reflection,
        /// which skips the length check of the public Text property, then asks the icon to refresh.
        /// A null text throws on Length and, like any reflection failure, is only traced.
        /// </summary>
        public void SetNotifyIconText(string text)
        {
            try
            {
                //see http://stackoverflow.com/questions/579665/how-can-i-show-a-systray-tooltip-longer-than-63-chars
                if (text.Length >= 128)
                {
                    // Text of 128 or more characters is cut to its first 124 and given three dots,
                    // 127 characters in all. For example, a 200-character status becomes 124
                    // characters plus "...".
                    text = text.Substring(0, 124) + "...";
                }

                Type t = typeof(NotifyIcon);
                BindingFlags hidden = BindingFlags.NonPublic | BindingFlags.Instance;
                // Only the private field changes here. The icon shows the new value after the
                // refresh call below.
                t.GetField("text", hidden).SetValue(notifyIconTray, text);
                // Mono's NotifyIcon has no "added" flag nor UpdateIcon: its Recalculate pushes the text to the icon.
                if (t.GetField("added", hidden) == null)
                {
                    t.GetMethod("Recalculate", hidden).Invoke(notifyIconTray, null);
                }
                else if ((bool)t.GetField("added", hidden).GetValue(notifyIconTray))
                {
                    // UpdateIcon(true) is invoked only while the private added flag is true.
                    // Before the icon has been added, only the field is changed.
                    t.GetMethod("UpdateIcon", hidden).Invoke(notifyIconTray, new object[] { true });
                }
            }
            catch(Exception ex)
            {
                objUtil.Write_Trace("Error in SetNotifyIconText : " + ex.ToString());
            }
        }

        /// <summary>
        /// Brings the progress window to the front and, when sync is enabled for sUserName, passes
        /// it the current sync tooltip text. The same steps run directly or through Invoke,
        /// depending on whether the caller is on the form's thread.
        /// </summary>
        private void ShowSchProgress()
        {
            try
            {
                String bShowFlag = string.Empty;
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "SchBackupMode", ref
                                        bShowFlag);
                if (frmProgress != null)
                {
                    string syncEnabled = string.Empty;
                    // SyncEnabled is read from the user's own server INI under the Sync section,
                    // not the common INI, on the calling thread before any marshalling.
                    objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, "Sync",
                                            "SyncEnabled", ref syncEnabled);
                    if (frmProgress.InvokeRequired)
                    {
                        frmProgress.Invoke((MethodInvoker)delegate()
                        {
                            bShowBallon = false;
                            // TopMost is set only around Show and the Win32 calls. ShowWindow with
                            // 1 (SW_SHOWNORMAL) restores a minimized window and
                            // SetForegroundWindow raises it. TopMost is then cleared so the window
                            // does not stay above other windows.
                            frmProgress.TopMost = true;
                            frmProgress.Show();
                            ShowWindow((int)frmProgress.Handle, 1);
                            SetForegroundWindow((int)frmProgress.Handle);
                            frmProgress.TopMost = false;
                            if (syncEnabled == "1" && !string.IsNullOrEmpty(syncToolTipMessage))
                            {
                                frmProgress.UpdateSyncProgress(syncToolTipMessage);
                            }
                        });
                    }
                    else
                    {
                        bShowBallon = false;
                        frmProgress.TopMost = true;
                        frmProgress.Show();
                        ShowWindow((int)frmProgress.Handle, 1);
                        SetForegroundWindow((int)frmProgress.Handle);
                        frmProgress.TopMost = false;
                        if (syncEnabled == "1" && !string.IsNullOrEmpty(syncToolTipMessage))
                        {
                            frmProgress.UpdateSyncProgress(syncToolTipMessage);
                        }
                    }

                }
            }
            catch(Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.ShowSchProgress: " + ex.Message);
            }
        }

        /// <summary>
        /// Shows the backup progress or the synced file whenever the balloon tip is clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void notifyIconTray_BalloonTipClicked(object sender, EventArgs e)
        {
            try
            {
                // Only a balloon whose text contains the localized click-for-details marker after
                // its first character (IndexOf above zero) opens the progress window. Other
                // balloons go straight to the BRIVEDOR handling.
                if (notifyIconTray.BalloonTipText.IndexOf(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_CLICK_DETAILS")) > 0)
                {
                    ShowSchProgress();    
                }
                // For BRIVEDOR, clicking the balloon opens Explorer with the last reported file
                // selected in the sync folder. A backslash is added to the folder path when it
                // lacks one.
                if (IDRIVEAPPLICATION == (int)IDPartnerValue.BRIVEDOR && !string.IsNullOrEmpty(strFileName))
                {
                    try
                    {
                        // The folder comes from the sync configuration file. For folder "D:\Sync"
                        // and file "a.txt", the argument becomes /select, "D:\Sync\a.txt", which
                        // makes Explorer open the folder with that file highlighted. Failures here
                        // are traced separately so the flag below is still cleared.
                        string syncDirPath = Sync.UserSettingsReaderWriter.GetConfigurationValue(strSyncConfigFile, Sync.ConfigurationKey.BRIVEDOR_SYNC_DIR);
                        if (!syncDirPath.EndsWith("\\"))
                            syncDirPath += "\\";
                        string strFilePath = syncDirPath + strFileName;
                        string filePath = "/select, \"" + strFilePath + "\"";
                        System.Diagnostics.Process.Start("explorer.exe", filePath);
                    }
                    catch (Exception exceptionFp)
                    {
                        objUtil.Write_Trace(exceptionFp.ToString());
                    }
                }
                // Marks the balloon as gone after any click, whether or not a window was opened.
                bBallonVisible = false;
            }
            catch(Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.notifyIconTray_BalloonTipClicked: " + ex.Message);
            }
        }

        /// <summary>
        /// Fills the status popup's counters and next-event line from the common INI and returns
        /// true. On any failure every out value is zeroed or emptied and false is returned. It also
        /// sets the sync caption of frmStatusNotify, and hides frmProgress when no schedule runs.
        /// </summary>
        public bool BackupNotificaiton(bool bUseCurrentLoginUser, out Int64 nTotCnt,
                                    out Int64 nTotSyncCnt,
                                    out Int64 nTotErrCnt,
                                    out Int64 nTotBkdCnt,
                                    out String strNextTransferTime)
        {
            String strActiveProfileUserName = "";
            String strIDAccountprofile = "";
            String strBackup = "";

            try
            {
                // The out values are assigned first so C# sees them set before any read can throw.
                // The catch block assigns them again.
                nTotCnt = 0;
                nTotSyncCnt = 0;
                nTotErrCnt = 0;
                nTotBkdCnt = 0;
                strNextTransferTime = "";

                // Each counter key (CONSIDERCNT, SYNCCNT, ERRORCNT, BACKEDUPCNT) is read into the
                // reused strFileTotCount, which is reset before each read. An empty value means 0.
                // Otherwise the text goes through Util.ConvertToType and Int64.Parse, and a value
                // that still fails to parse sends the whole call to the catch block.
                String strFileTotCount = "";
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\",
                                        IBWINIDRIVEINI, ELMERAIDRIVE, "CONSIDERCNT", ref strFileTotCount);
                if (strFileTotCount != "")
                {
                    nTotCnt = Int64.Parse(Util.ConvertToType("Int64", strFileTotCount));
                }
                else
                {
                    nTotCnt = 0;
                }

                strFileTotCount = "";
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\",
                                        IBWINIDRIVEINI, ELMERAIDRIVE, "SYNCCNT", ref strFileTotCount);

                if (strFileTotCount != "")
                {
                    nTotSyncCnt = Int64.Parse(Util.ConvertToType("Int64", strFileTotCount));
                }
                else
                {
                    nTotSyncCnt = 0;
                }

                strFileTotCount = "";
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\",
                                        IBWINIDRIVEINI, ELMERAIDRIVE, "ERRORCNT", ref strFileTotCount);
                if (strFileTotCount == "")
                {
                    nTotErrCnt = 0;
                }
                if (strFileTotCount != "")
                {
                    nTotErrCnt = Int64.Parse(Util.ConvertToType("Int64", strFileTotCount));

                }

                strFileTotCount = "";
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\",
                                        IBWINIDRIVEINI, ELMERAIDRIVE, "BACKEDUPCNT", ref strFileTotCount);
                if (strFileTotCount != "")
                {
                    nTotBkdCnt = Int64.Parse(Util.ConvertToType("Int64", strFileTotCount));
                }
                else
                {
                    nTotBkdCnt = 0;
                }
                // The account comes from CURRBACC unless the caller asks for the login user. An
                // empty value or "0" falls back to the UserName key, so with bUseCurrentLoginUser
                // true, UserName is always used.
                if (!bUseCurrentLoginUser)
                {
                    objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\",
                                            IBWINIDRIVEINI, ELMERAIDRIVE, "CURRBACC", ref strActiveProfileUserName);

                }
                if (String.IsNullOrEmpty(strActiveProfileUserName) || strActiveProfileUserName.Trim() == "0")
                {
                    objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\",
                           IBWINIDRIVEINI, ELMERAIDRIVE, "UserName", ref strActiveProfileUserName);
                }
                objUtil.Read_File(LOCALPATH + IBCOMMON + "\\" + strActiveProfileUserName.Trim() + "\\",
                                    strActiveProfileUserName.Trim() + ".txt", ref strIDAccountprofile);

                strIDAccountprofile = Util.DecryptPwd(strIDAccountprofile);

                // Called before the fields sBackupsetname, sSchedulerDateTime and sSmallDate are
                // read by the code below.
                GetImmediateSchedulerData(strActiveProfileUserName);
                String Buttontxt = "";

                #region Get the Button Caption
                // A restore set gives the restore wording and a local-location caption. Any other
                // set gives the backup wording and an account caption. That caption switches to
                // the device caption when the last scheduled set is of Local type or its name ends
                // in "[local]", in any case.
                if (sBackupsetname.ToLower() == RESTORE_SET.ToLower())
                {
                    Buttontxt = UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_OPTIT_REST");
                    frmStatusNotify.SetSyncCaption(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_FILES_PRESENT_LOC"));
                }
                else
                {
                    Buttontxt = UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_OPTIT_BKP");
                    frmStatusNotify.SetSyncCaption(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_FILES_PRESENT_ACC"));
                    String lastSelectedBackupset = string.Empty;
                    objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\",
                                             IBWINIDRIVEINI, ELMERAIDRIVE, "LastSchBkpset", ref lastSelectedBackupset);
                    if (!string.IsNullOrEmpty(lastSelectedBackupset))
                    {
                        BackupSetType? bkpType = objUtil.GetBackupsetType(lastSelectedBackupset, strActiveProfileUserName);
                        if ((bkpType == BackupSetType.Local && bkpType.HasValue) || lastSelectedBackupset.ToLower().EndsWith("[local]"))
                        {
                            frmStatusNotify.SetSyncCaption(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_FILES_PRESENT_DEVC"));
                        }
                    }

                }
                #endregion Get the Button Caption

                // sSmallDate "000000010000" yields the start-immediately text. "000000000000", an
                // empty time or an empty user yields the no-scheduled-jobs text. A real time also
                // needs sSmallDate of at least 12 characters; otherwise strBackup stays empty.
                if (sSchedulerDateTime != "" && sSmallDate != "000000010000" && sSmallDate != "000000000000" && strActiveProfileUserName != "")
                {
                    if (sSmallDate.Length >= 12)
                    {
                        try
                        {
                            // sSchedulerDateTime is parsed as month-day-year with a 24-hour time
                            // and an hour of one or two digits, using the invariant culture. It is
                            // then shown in the current culture's format. If parsing fails, the
                            // raw text is inserted instead.
                            strBackup = string.Format(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_YOUR_NXT_SCHED"), Buttontxt, UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_START_ON"), DateTime.ParseExact(sSchedulerDateTime, "MM-dd-yyyy H:mm:ss", CultureInfo.InvariantCulture).ToString());
                        }
                        catch
                        {
                            strBackup = string.Format(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_YOUR_NXT_SCHED"), Buttontxt, UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_START_ON"), sSchedulerDateTime);
                        }
                    }
                }
                else
                {
                    // Only in this branch does strNextTrfValue receive the raw scheduler time,
                    // even though no time is displayed.
                    strNextTrfValue = sSchedulerDateTime;
                    if (sSmallDate == "000000010000")
                    {
                        strBackup = UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_NEXT") + Buttontxt + UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_OP_START_IMDTLY");
                    }
                    else
                    {
                        strBackup = UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_YOUR_NXT_SCH_EVENT_NO_SCHJOBS");
                    }
                }

                // A running schedule overrides the next-event text. Scheduler data is loaded into
                // a ManageScheduler created on first need. The in-progress text is used when the
                // run belongs to this account, and PAUSEBACKUP_SCH "1" replaces either text with
                // the paused one. Errors inside are swallowed and leave the text computed above.
                if (CheckforSchduleBackupStatus())
                {
                    try
                    {
                        if (frm_ManageSch == null)
                            frm_ManageSch = new ManageScheduler();

                        frm_ManageSch.ManageSch.ReadSchData(false, false);

                        if (frm_ManageSch.ManageSch.IsSchForCurrentUser(strActiveProfileUserName))
                        {
                            strBackup = UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_SCHJOB_PRGS");
                        }
                        string strBackUpValue = string.Empty;
                        objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "PAUSEBACKUP_SCH", ref strBackUpValue);
                        if (strBackUpValue == "1")
                        {
                            strBackup = UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_BKP_PAUSE");
                        }
                    }
                    catch
                    { }
                }
                else
                {
                    // When nothing runs, the progress window is hidden on its owning thread, the
                    // same way as in the tooltip handler.
                    if (frmProgress.InvokeRequired)
                    {
                        frmProgress.Invoke((MethodInvoker)delegate()
                        {
                            if (frmProgress.Visible)
                            {
                                frmProgress.Hide();
                            }
                        });
                    }
                    else
                    {
                        if (frmProgress.Visible)
                        {
                            frmProgress.Hide();
                        }
                    }
                }
                strNextTransferTime = strBackup;
                return (true);
            }
            catch (Exception ex)
            {
                nTotCnt = 0;
                nTotSyncCnt = 0;
                nTotErrCnt = 0;
                nTotBkdCnt = 0;
                strNextTransferTime = "";
                objUtil.Write_Trace("Error in Preferences.BackupNotificaiton: " + ex.Message);
                return (false);
            }
        }

        /// <summary>
        /// Decides from the PLAN key in the user's server INI whether the quota message applies.
        /// BUSINESS and Unpaid give true, Personal gives true only when bQuotaExceeded is false,
        /// Paid gives true either way, and any other or missing plan gives false. Comparisons
        /// ignore case and surrounding spaces, and errors return false.
        /// </summary>
        private bool getQuotaExceedMessageStatus(String strUsrName, bool bQuotaExceeded)
        {
            String strPlan = "";
            bool bValidStatus = false;

            try
            {
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + strUsrName.Trim() + "\\",
                                        IBWINSERVERINI, ELMERAIDRIVE, "PLAN", ref strPlan);
                // Check the Account Based on Quota Exceeded
                if (strPlan.Trim().ToLower() == "BUSINESS".ToLower())
                {
                    bValidStatus = true;
                }
                else
                {
                    if (strPlan.Trim().ToLower() == "Personal".ToLower() || strPlan.Trim().ToLower() == "Paid".ToLower())
                    {
                        if (bQuotaExceeded == false)
                        {
                            bValidStatus = true;
                        }
                    }
                    if (strPlan.Trim().ToLower() == "Paid".ToLower())
                    {
                        if (bQuotaExceeded == true)
                        {
                            bValidStatus = true;
                        }
                    }
                }
                if (strPlan.Trim().ToLower() == "Unpaid".ToLower())
                {
                    bValidStatus = true;
                }
                return (bValidStatus);
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.getQuotaExceedMessageStatus: " + ex.Message);
                return (false);
            }
        }

        /// <summary>
        /// A double-click always goes to LaunchBriveDor, whatever the partner value.
        /// </summary>
        private void notifyIconTray_MouseDoubleClick(object sender, MouseEventArgs e)
        {
                LaunchBriveDor();
        }

        /// <summary>
        /// Opens or raises the main GUI. Nothing happens while MAINUI_LOADING is "1". Otherwise a
        /// window titled strPortable is looked up. If none is found, or the GUI process is not
        /// running from this profile, the executable under FILEPATHNAME is started if the file
        /// exists; a missing file does nothing.
        /// </summary>
        private void LaunchBriveDor()
        {
            String WM_MAINUI_LOADING = string.Empty;
            try
            {
                //Check for WM_MAINUI_LOADCOMPLETE value is 1/0, return if main ui in loading
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "MAINUI_LOADING", ref WM_MAINUI_LOADING);
                if (WM_MAINUI_LOADING == "1")
                {
                    return;
                }
                int iFindVar = FindWindow(null, strPortable);
                //if window is hidden then find process is fail because of this IsProcessRunning is also checked.
                if (iFindVar == 0 || !IDComponent.Utility.Util.IsProcessRunningFromCurrentProfile(BRIVEDOR_GUI_EXE_NAME))
                {
                    if (File.Exists(FILEPATHNAME + BRIVEDOR_GUI_EXE_NAME))
                    {
                        Process.Start(FILEPATHNAME + BRIVEDOR_GUI_EXE_NAME);
                        // After a launch, the load-complete state is set to "0" in the INI and
                        // false in m_MainUILoadComplete, marking the new GUI as still loading.
                        objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "WM_MAINUI_LOADCOMPLETE", "0");
                        m_MainUILoadComplete = false;
                    }
                }
                else
                {
                    //Minimise and Restore if the window is already opened
                    ShowWindow(iFindVar, 1);
                    SetForegroundWindow(iFindVar);
                }
            }
            catch(Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.LaunchBriveDor: " + ex.Message);
            }
        }

        /// <summary>
        /// Replaces the first two characters of a UTF-16 file in the common folder with sBitInfo
        /// and writes the result back, returning false on any error. A missing or empty file gets
        /// sBitInfo plus CRLF as its whole content. For example, content "ab\r\nrest" with sBitInfo
        /// "cd" becomes "cd\r\nrest". Content of one character is dropped, leaving sBitInfo alone.
        /// </summary>
        Boolean WriteFirstBit(String sFileName, String sBitInfo)
        {
            String sReplaceData = "";
            try
            {
                FileStream fileStream = null;
                Byte[] Data = null;
                String sFileContent = "";
                if (File.Exists(LOCALPATH + IBCOMMON + "\\" + sFileName))
                {
                    // Opened with FileShare.ReadWrite so the read succeeds while other processes
                    // hold the file open. The whole length is read as bytes, decoded as UTF-16,
                    // and the stream is closed before the write.
                    fileStream = File.Open(LOCALPATH + IBCOMMON + "\\" + sFileName, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);
                    Data = new BinaryReader(fileStream).ReadBytes((int)fileStream.Length);
                    if (Data.Length > 0)
                    {
                        sFileContent = System.Text.Encoding.Unicode.GetString(Data);
                    }
                    if (sFileContent == "")
                    {
                        sBitInfo += "\r\n";
                    }

                    if (fileStream != null)
                    {
                        fileStream.Close();
                        fileStream.Dispose();
                    }
                }
                else
                {
                    sBitInfo += "\r\n";
                }

                sReplaceData = sBitInfo + (sFileContent.Length >= 2 ? sFileContent.Substring(2) : "");

                //Write unicode text using binary writer.
                objUtil.WriteFile(LOCALPATH + "\\" + IBCOMMON + "\\", sFileName, sReplaceData, System.Text.Encoding.Unicode);
                return (true);
            }
            catch
            {
                return (false);
            }
        }

        /// <summary>
        /// Event is triggered while the tray menu is opening.
        /// Updates the state, text and images of the tray menu items.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void mnuTray_Opening(object sender, CancelEventArgs e)
        {
            String strValue = "";
            try
            {
                // Records the Windows login name as AppProfileUser whenever it differs from the
                // user Util.CurrentUser reports for LOCALPATH.
                if (IDComponent.Utility.Util.CurrentUser(LOCALPATH) != Environment.UserName)
                {
                    objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\",
                                             IBWINIDRIVEINI, ELMERAIDRIVE, "AppProfileUser", Environment.UserName);
                }
                String sSchedulerStatus = "";

                if (CheckforSchduleBackupStatus())
                {
                    // A running schedule enables Stop and Pause. View Progress is enabled only
                    // when the main GUI executable is not running for this login.
                    mnuStopSchBackup.Enabled = true;
                    mnuPauseBackup.Enabled = true;

                    if (!IDComponent.Utility.Util.IsExeRunning(BRIVEDOR_GUI_EXE_NAME, Environment.UserName))
                    {
                        this.mnu_ViewProgress_1.Enabled = true;
                    }
                    else
                    {
                        this.mnu_ViewProgress_1.Enabled = false;
                    }

                    // For the IBALO partner, Pause is disabled while dt_struct.dwData equals the
                    // check-for-update scheduler status. It is also disabled when the background
                    // executable is not running and the current scheduled set is the restore set.
                    // If the background executable is running, Pause keeps the enabled state set
                    // above.
                    if (IDRIVEAPPLICATION == (int)IDPartnerValue.IBALO)
                    {
                        if ((int)dt_struct.dwData == (int)Util.SchedulerStatus.CHECK_FOR_UPDATE_SCHEDULER)
                        {
                            mnuPauseBackup.Enabled = false;
                        }
                        else if (!IDComponent.Utility.Util.IsExeRunning(IDComponent.AppResource.ResourceDictionary.Resources.GetResource("BackgroundExe"), false))
                        {
                            if (objUtil.GetCurrentScheduledBackupSetName().ToLower().Equals(RESTORE_SET.ToLower()))
                            {
                                mnuPauseBackup.Enabled = false;
                            }
                            else
                            {
                                mnuPauseBackup.Enabled = true;
                            }
                        }
                    }
                    objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\",
                                            IBWINIDRIVEINI, ELMERAIDRIVE, "PAUSEBACKUP_SCH", ref strValue);

                    // PAUSEBACKUP_SCH "1" turns the item into Resume with its image, and any other
                    // value shows Pause. The same choice is made whether or not a schedule runs.
                    if (strValue == "1")
                    {
                        mnuPauseBackup.Image = (Image)resourceManager.GetObject(IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_RESUME"));
                        mnuPauseBackup.Text = UserControls.Utility.LocalizationUtility.GetLocalizedMessage("TT_RESUMESCHBACKUP");
                    }
                    else
                    {
                        mnuPauseBackup.Image = (Image)resourceManager.GetObject(IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_PAUSE"));
                        mnuPauseBackup.Text = UserControls.Utility.LocalizationUtility.GetLocalizedMessage("TT_PAUSESCHBACKUP");
                    }
                }
                else
                {
                    objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "PAUSEBACKUP_SCH", ref strValue);
                    if (strValue == "1")
                    {
                        mnuPauseBackup.Image = (Image)resourceManager.GetObject(IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_RESUME"));
                        mnuPauseBackup.Text = UserControls.Utility.LocalizationUtility.GetLocalizedMessage("TT_RESUMESCHBACKUP");
                    }
                    else
                    {
                        mnuPauseBackup.Image = (Image)resourceManager.GetObject(IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_PAUSE"));
                        mnuPauseBackup.Text = UserControls.Utility.LocalizationUtility.GetLocalizedMessage("TT_PAUSESCHBACKUP");
                    }
                    // With no schedule running, Pause/Resume and Stop are disabled after their
                    // text is set. View Progress is enabled only when IniParams flags an
                    // interactive run and the main GUI is not running.
                    mnuPauseBackup.Enabled = false;
                    mnuStopSchBackup.Enabled = false;
                    if (IniParams.ContainsKey("InteractiveRunning") && IniParams["InteractiveRunning"] == "1" && !IDComponent.Utility.Util.IsExeRunning(BRIVEDOR_GUI_EXE_NAME, Environment.UserName))
                    {
                        this.mnu_ViewProgress_1.Enabled = true;
                    }
                    else
                    {
                        this.mnu_ViewProgress_1.Enabled = false;
                    }
                }



                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\",
                                                    IBWINIDRIVEINI, ELMERAIDRIVE, "DisableAllSchdulers", ref sSchedulerStatus);

                // DisableAllSchdulers "1" offers Enable and disables Manage All. Text and Image
                // are each assigned twice, and the MSG_ENBLE_JOBS or MSG_DISABLE_JOBS text is the
                // one that stays. Manage All may be changed again by the scheduler file check
                // below.
                if (sSchedulerStatus.Trim() == "1")
                {
                    mnuDisableBackupSch.Text = UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_ENBLE");
                    mnuDisableBackupSch.Image = (Image)resourceManager.GetObject(IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_ENABLE"));
                    mnuDisableBackupSch.Text = UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_ENBLE_JOBS");
                    mnuDisableBackupSch.Image = (Image)resourceManager.GetObject(IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_ENABLE"));
                    mnuManageAllSchJob.Enabled = false;
                }
                else
                {
                    mnuDisableBackupSch.Text = UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_DISABLE");
                    mnuDisableBackupSch.Image = (Image)resourceManager.GetObject(IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_DISABLE"));
                    mnuDisableBackupSch.Text = UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_DISABLE_JOBS");
                    mnuDisableBackupSch.Image = (Image)resourceManager.GetObject(IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_DISABLE"));
                    mnuManageAllSchJob.Enabled = true;
                }

                //CDP
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\",
                                                    IBWINIDRIVEINI, ELMERAIDRIVE, "CDPCHECKED", ref sSchedulerStatus);

                // sSchedulerStatus is reused to hold CDPCHECKED, which sets the check mark and the
                // matching image.
                if (sSchedulerStatus.Trim() == "1")
                {
                    mnuCDP.Checked = true;
                    mnuCDP.Image = (Image)resourceManager.GetObject(IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_CDP_CLK"));
                }
                else
                {
                    mnuCDP.Checked = false;
                    mnuCDP.Image = (Image)resourceManager.GetObject(IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_CDP_NOR"));
                }

                String strUID = "";
                String strPWD = "";
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\",
                                    IBWINIDRIVEINI, ELMERAIDRIVE, "UserName", ref strUID);
                // Account features need both a UserName and a non-empty decrypted password file.
                // If either is missing, the web management, CDP, status and disable-scheduler
                // items are disabled.
                if (strUID != "")
                {
                    objUtil.Read_File(LOCALPATH + IBCOMMON + "\\" + strUID.Trim() + "\\",
                                                strUID.Trim() + ".txt", ref strPWD);
                    strPWD = Util.DecryptPwd(strPWD);
                }

                if (strUID == "" || strPWD == "")
                {
                    this.mnuWebManagement.Enabled = false;
                    this.mnuCDP.Enabled = false;
                    this.mnuStatus.Enabled = false;
                    this.mnuDisableBackupSch.Enabled = false;

                }
                else
                {
                    this.mnuWebManagement.Enabled = true;
                    String strAccType = "";
                    objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + strUID.Trim() + "\\",
                                                            IBWINSERVERINI, ELMERAIDRIVE, "WebManage", ref strAccType);
                    // WebManage "1" in the user's server INI checks the item. CDP stays disabled
                    // for accounts that CheckforMobileOnlyAcc reports as mobile-only.
                    if (strAccType.Trim() == "1")
                    {
                        this.mnuWebManagement.Checked = true;
                        this.mnuWebManagement.Image = (Image)resourceManager.GetObject(IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_REMOTEMNG_CLK"));

                    }
                    else
                    {
                        this.mnuWebManagement.Checked = false;
                        this.mnuWebManagement.Image = (Image)resourceManager.GetObject(IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_REMOTEMNG_NOR"));


                    }
                    this.mnuStatus.Enabled = true;
                    this.mnuDisableBackupSch.Enabled = true;
                    if (!objUtil.CheckforMobileOnlyAcc(strUID.Trim()))
                    {
                        this.mnuCDP.Enabled = true;
                    }
                    else
                    {
                        this.mnuCDP.Enabled = false;
                    }

                }

                //Read Scheduler Data file
                String sData = "";
                // The scheduler data file decides the Scheduler item: an unreadable file, or one
                // of 10 characters or fewer, disables it. Otherwise Manage All follows whether the
                // text contains "bksetname=" in any case, overriding the state set from
                // DisableAllSchdulers. A short readable file leaves Manage All as set above.
                if (objUtil.Read_File(LOCALPATH + IBCOMMON + "\\", SCHDATAFILE, ref sData))
                {
                    this.mnuScheduler.Enabled = true;
                    if (sData.Length > 10)
                    {
                        if (sData.ToLower().Contains("bksetname="))
                        {
                            this.mnuManageAllSchJob.Enabled = true;
                        }
                        else
                        {
                            this.mnuManageAllSchJob.Enabled = false;
                        }
                    }
                    else
                    {
                        this.mnuScheduler.Enabled = false;
                    }
                }
                else
                {
                    this.mnuScheduler.Enabled = false;
                }

                // The status tag of the scheduler data file has the last word on the disable item.
                // "1" disables it even for a signed-in account, and any other value enables it
                // even when credentials were missing.
                String sStatus = objUtil.CustomXMLReadTagValue(LOCALPATH + "\\" + IBCOMMON + "\\", SCHDATAFILE, "status");
                if (sStatus == "1")
                {
                    this.mnuDisableBackupSch.Enabled = false;
                }
                else
                {
                    this.mnuDisableBackupSch.Enabled = true;
                }

                // CDP is hidden for rsync users and when IDRIVEAPPLICATION is 2 or 3, and shown
                // otherwise.
                if (bIsRSyncUser)
                {
                    this.mnuCDP.Visible = false;
                }
                else if (IDRIVEAPPLICATION == 2 || IDRIVEAPPLICATION == 3)
                {
                    this.mnuCDP.Visible = false;
                }
                else
                {
                    this.mnuCDP.Visible = true;
                }

                // Sync menu items are adjusted last, and only for the BRIVEDOR partner.
                if (IDRIVEAPPLICATION == (int)IDPartnerValue.BRIVEDOR)
                {
                    this.ShowHideSyncMenuItem();
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in mnuTray_Opening, reason: " + ex.Message);
            }

        }
    }
}
