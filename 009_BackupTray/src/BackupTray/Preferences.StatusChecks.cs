/*
 * Reads the shared and per-user profile settings and the scheduler data file into tray state, sets
 * the tray menu images, and turns backup progress into tray and progress-window text. Progress
 * arrives in two ways: as WM_COPYDATA messages caught by a window procedure that pHook installs in
 * place of the form's own, or as a SchProgress.txt file read when pReceiveMsg is called with
 * bCallfromThread set. pUnHook puts the saved procedure back, so it belongs after pHook. The
 * status helpers read the same profile files through the shared objUtil and return flags or
 * localized text. They can also clear notification keys, so an error message is returned only
 * once. Every method catches its own exceptions, writes them to the trace and falls back to an
 * empty string, false or a default number.
 */
using System;
using System.IO;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Net.NetworkInformation;
using Microsoft.Win32;
using System.Linq;
using IDComponent.Constants;
using System.Resources;
using System.Security.Principal;
using System.Threading;
using UserControls;
using UserControls.Utility;
using IDComponent;
using IDComponent.Utility;
using IDComponent.AppResource;
using IDComponent.AppExceptions;
using IDComponent.AppBase;
using IDComponent.IDWcfServiceReference;
using IDComponent.TCP;
using IDComponent.Scheduler;
using System.Web;
using Sync;
using CDPOperations;
using CDPEngineOperations;
using System.Windows.Forms.VisualStyles;

namespace BackupTray
{
    public partial class Preferences : Form
    {
        #region private methods
        /// <summary>
        /// Reads a fixed series of profile keys and passes each value to AddToIniParams, updating
        /// bNoSchEvent, bSyncEnabled and bEmptySch on the way. It also sends two TCP commands to
        /// the CDP engine. If any step throws, the remaining reads are skipped and the error is
        /// only traced, so flags set before that step keep their new values.
        /// </summary>
        private void LoadIniDetails()
        {
            try
            {
                string sNotifyUsersValue = "";
                string sQuotaLimitValue = "";
                string sScheduledJobStarted = "";
                String sDisableAllSchdulers = string.Empty;
                string sBkpStatus = string.Empty;
                string strReadBufferSyncStatus = string.Empty;
                string strScheduledVal = String.Empty;
                string strRestartSyncNotificationValue = string.Empty;
                string strSyncFolder = string.Empty;
                string strSyncResetPassword = string.Empty;
                // NotifyUsers comes from the shared profile under LOCALPATH+IBCOMMON, while
                // QUOTALIMIT comes from the per-user folder below it. Unlike most later keys,
                // these two are recorded even when empty.
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + @"\", IBWINIDRIVEINI, ELMERAIDRIVE, "NotifyUsers", ref sNotifyUsersValue);
                AddToIniParams("NotifyUsers", sNotifyUsersValue);
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + @"\" + sUserName + @"\", IBWINSERVERINI, ELMERAIDRIVE, "QUOTALIMIT", ref sQuotaLimitValue);
                AddToIniParams("QUOTALIMIT", sQuotaLimitValue);
                ShowDesktopNotification();
                ShowBackupNotification();
                // Only a non-empty status tag is recorded, so an empty tag adds no SCHJOBSTARTED
                // value in this call.
                sScheduledJobStarted = objUtil.CustomXMLReadTagValue(LOCALPATH + @"\" + IBCOMMON + @"\", SCHDATAFILE , "status");
                if (!string.IsNullOrEmpty(sScheduledJobStarted))
                {
                    AddToIniParams("SCHJOBSTARTED", sScheduledJobStarted);
                }
               // Read DisableAllScheduler & sendto CDP Engine.
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + @"\", IBWINIDRIVEINI, ELMERAIDRIVE, "DisableAllSchdulers", ref sDisableAllSchdulers);
                // An empty read leaves bNoSchEvent as it was; any non-empty value other than "1"
                // turns scheduler events back on.
                if (!string.IsNullOrEmpty(sDisableAllSchdulers))
                {
                    AddToIniParams("DisableAllSchdulers", sDisableAllSchdulers);
                    if (sDisableAllSchdulers == "1")///1 - Disable all Scheduler
                    {
                        bNoSchEvent = true;
                    }
                    else
                        bNoSchEvent = false;
                }

                // The value of PAUSEBACKUP_SCH is recorded under the different key PauseStatus.
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + @"\", IBWINIDRIVEINI, ELMERAIDRIVE, "PAUSEBACKUP_SCH", ref sBkpStatus);
                if (!string.IsNullOrEmpty(sBkpStatus))
                {
                    AddToIniParams("PauseStatus", sBkpStatus);
                }
                // Both commands are sent only when a user name is known. The second command's code
                // is cCaption cast to Commands.
                if (!string.IsNullOrEmpty(sUserName))
                {
                    TCPClientWrapper.Instance.SendMessage(new TCPCommand(Commands.CDP_SCHEDULER_STATUS, sUserName));
                    TCPClientWrapper.Instance.SendMessage(new TCPCommand((Commands)cCaption, sUserName));
                }

                // The result is "1" for on and anything else non-empty for off, for example "0" or
                // "yes". An empty value is recorded as "0". If the read left the string null,
                // neither branch below would run and bSyncEnabled would keep its previous value.
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + @"\" + sUserName + @"\", IBWINSERVERINI, "Sync", "SyncEnabled", ref strReadBufferSyncStatus);
                if (!string.IsNullOrEmpty(strReadBufferSyncStatus))
                {
                    AddToIniParams("SyncEnabled", strReadBufferSyncStatus);
                    bSyncEnabled = (strReadBufferSyncStatus == "1");
                }
                else if (strReadBufferSyncStatus == string.Empty)
                {
                    AddToIniParams("SyncEnabled", "0");
                    bSyncEnabled = false;
                }
                //For Disable Sync state reset tray icon
                if (!bSyncEnabled)
                {
                    // This runs whenever sync ends up off, including when bSyncEnabled kept an
                    // earlier false value.
                    ResetTrayIcon();
                }

                // RestartSync is read from the shared profile, in its Sync section.
                objUtil.ReadUserProfile(LOCALPATH + @"\" + IBCOMMON, IBWINIDRIVEINI, "Sync", "RestartSync", ref strRestartSyncNotificationValue);
                if (!string.IsNullOrEmpty(strRestartSyncNotificationValue))
                {
                    AddToIniParams("RestartSync", strRestartSyncNotificationValue);
                }

                // The per-user flag syncFolderChanged is recorded as SyncFolderChanged, and only
                // when it is non-empty.
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + @"\" + sUserName + @"\", IBWINSERVERINI, "Sync", "syncFolderChanged", ref strSyncFolder);
                if (!string.IsNullOrEmpty(strSyncFolder))
                {
                    AddToIniParams("SyncFolderChanged", strSyncFolder);
                }

                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + @"\" + sUserName + @"\", IBWINSERVERINI, "Sync", "SyncPasswordReset", ref strSyncResetPassword);
                if (!string.IsNullOrEmpty(strSyncResetPassword))
                {
                    AddToIniParams("SyncPasswordReset", strSyncResetPassword);
                }

                // Decides ScheduleEmpty and bEmptySch from the scheduler data file. A missing file
                // or one with only whitespace counts as empty ("1").
                if (File.Exists(LOCALPATH + IBCOMMON + @"\" + SCHDATAFILE))
                {
                    objUtil.Read_File(LOCALPATH + IBCOMMON + @"\", SCHDATAFILE, ref strScheduledVal);
                    if ((strScheduledVal.Trim() != ""))
                    {
                        String[] SchArray = strScheduledVal.Split('\n');
                        if (SchArray.Length > 0)
                        {
                            for (int iCnt = 0; iCnt < SchArray.Length; iCnt++)
                            {
                                // Each non-empty line overwrites the result, so the outcome
                                // depends only on the last non-empty line. For example, a complete
                                // first line followed by a line with no ScheduledForDay ends as
                                // "1" and bEmptySch true.
                                if (SchArray[iCnt] != "")
                                {
                                    IDComponent.Utility.GlobalType.Scheduledval sStructScheduledval = new IDComponent.Utility.GlobalType.Scheduledval();
                                    objUtil.LoadToSchedulerStruct(SchArray[iCnt], out sStructScheduledval);
                                    // A line counts as a real schedule only when the backup set
                                    // name, the user name and the scheduled day are all non-empty.
                                    if (!(String.IsNullOrEmpty(sStructScheduledval.BackupsetName)) && !(String.IsNullOrEmpty(sStructScheduledval.username)) && !(String.IsNullOrEmpty(sStructScheduledval.ScheduledForDay)))
                                    {
                                        AddToIniParams("ScheduleEmpty", "0");
                                        bEmptySch = false;
                                    }
                                    else
                                    {
                                        AddToIniParams("ScheduleEmpty", "1");
                                        bEmptySch = true;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        AddToIniParams("ScheduleEmpty", "1");
                        bEmptySch = true;
                    }
                }
                else
                {
                    AddToIniParams("ScheduleEmpty", "1");
                    bEmptySch = true;
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in LoadIniDetails: " + ex.Message);
            }
        }

        /// <summary>
        /// Each menu image is found by mapping a key through ResourceDictionary to a resource name,
        /// then loading that name from resourceManager. If resourceManager has no object under the
        /// name, GetObject yields null and the item shows no image. An exception stops the
        /// remaining assignments, so later items keep their earlier images.
        /// </summary>
        private void LoadTrayImages()
        {
            try
            {
                //Get Images
                mnuQuotaUpgrade.Image = (Image)resourceManager.GetObject(ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_UPGRADE"));
                mnuReferral.Image = (Image)resourceManager.GetObject(ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_REFER"));
                mnuLaunchBriveDor.Image = (Image)resourceManager.GetObject(ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_STARTAPP"));
                mnuBriveDorWebsite.Image = (Image)resourceManager.GetObject(ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_WEB"));
                mnuCheckForUpdate.Image = (Image)resourceManager.GetObject(ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_VER"));
                mnuPreferences.Image = (Image)resourceManager.GetObject(ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_PREF"));
                mnuStatus.Image = (Image)resourceManager.GetObject(ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_STATUS"));
                mnuScheduler.Image = (Image)resourceManager.GetObject(ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_SCH"));
                mnuCDP.Image = (Image)resourceManager.GetObject(ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_CDP_NOR"));
                mnuWebManagement.Image = (Image)resourceManager.GetObject(ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_REMOTEMNG_NOR"));
                mnuViewLogs_TrayCMItem.Image = (Image)resourceManager.GetObject(ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_LOGS"));
                mnuSendErrReport.Image = (Image)resourceManager.GetObject(ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_ERRORRPT"));
                mnuHelp.Image = (Image)resourceManager.GetObject(ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_HELP"));
                mnuQuit.Image = (Image)resourceManager.GetObject(ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_QUIT"));
                mnuManageAllSchJob.Image = (Image)resourceManager.GetObject(ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_MNGSCH"));
                mnuPauseBackup.Image = (Image)resourceManager.GetObject(ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_PAUSE"));
                mnuStopSchBackup.Image = (Image)resourceManager.GetObject(ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_STOP"));
                mnuDisableBackupSch.Image = (Image)resourceManager.GetObject(ResourceDictionary.Resources.GetResource("IMG_TRAYMNU_DISABLE"));
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in LoadTrayImages: " + ex.Message);
            }
        }

        /// <summary>
        /// Trigger to Receive msg from NB & Display Progress bar
        /// </summary>
        /// <param name="lparam"></param>
        private void pReceiveMsg(IntPtr lparam, bool bCallfromThread)
        {
            // strData and dt_struct are fields, reset on every call. In the file-driven path
            // dt_struct is never filled from a message.
            strData = "";
            Parser objParser = new Parser();
            dt_struct = new COPYDATASTRUCT();
            AttributeDetails objAttDetails = new AttributeDetails();
            string strJobType = string.Empty;
            try
            {
                System.Threading.Thread.Sleep(1);
                if (bCallfromThread == false)
                {
                    // With WM_COPYDATA, lparam points to a COPYDATASTRUCT. dwData carries the job
                    // kind code and lpData a null-terminated UTF-16 string, read below with
                    // PtrToStringUni.
                    dt_struct = (COPYDATASTRUCT)Marshal.PtrToStructure(lparam, typeof(COPYDATASTRUCT));
                    // BACKUP, RESTORE and LOCALBACKUP drive the progress window, and BWREFRESH
                    // updates the bandwidth value. Any other code is ignored, although fWindowProc
                    // still forwards the message.
                    if ((int)dt_struct.dwData == (int)RETURN_CODES.BACKUP || (int)dt_struct.dwData == (int)RETURN_CODES.RESTORE || (int)dt_struct.dwData == (int)RETURN_CODES.LOCALBACKUP)
                    {
                        if ((int)dt_struct.dwData == (int)RETURN_CODES.BACKUP)
                        {
                            strJobType = "Backup";
                        }
                        else if ((int)dt_struct.dwData == (int)RETURN_CODES.RESTORE)
                        {
                            strJobType = "Restore";
                        }
                        else if ((int)dt_struct.dwData == (int)RETURN_CODES.LOCALBACKUP)
                        {
                            strJobType = "Local Backup";
                        }
                        frmProgress.SetTitle(strJobType);
                        strData = Marshal.PtrToStringUni(dt_struct.lpData);

                        // "?stop" anywhere in the text, in any letter case, ends the job display.
                        // It clears the tray tooltip and balloon, records SCHJOBSTARTED as "0",
                        // zeroes and hides the progress window, and returns early.
                        if (strData.ToLower().IndexOf("?stop") >= 0)
                        {
                            bBallonVisible = false;
                            notifyIconTray.Text = "";
                            strBalloonTipText = "";
                            notifyIconTray.BalloonTipText = "";
                            AddToIniParams("SCHJOBSTARTED", "0");
                            frmProgress.SetProgressBarValue(0);
                            frmProgress.Hide();
                            objAttDetails.fBkupstart = "";
                            return;
                        }
                        else
                        {
                            // Every message that is not a stop marks the job as started before the
                            // XML is parsed, even one that only carries a description.
                            AddToIniParams("SCHJOBSTARTED", "1");
                            objParser.XMLParser(strData, ref objAttDetails);
                            if (!string.IsNullOrEmpty(objAttDetails.fUserName))
                            {
                                frmProgress.UserName = objAttDetails.fUserName;
                            }

                            // These branches are checked in order. fBkupstart "0" with a named
                            // item updates the bar. A description comes next, then fBkupstart "1",
                            // then the fallback that clears the label. So a message with
                            // fBkupstart "1" and a description shows the description and does not
                            // hide the window.
                            if ((objAttDetails.fBkupstart == "0") && (objAttDetails.fName != null) && (objAttDetails.fName != ""))
                            {
                                // For example, job "Backup" at "45" gives "Backup" + MSG_STAT +
                                // "45%" + MSG_COMPL + MSG_CLICK_DETAILS. An empty value or "0"
                                // leaves only MSG_CLICK_DETAILS.
                                if ((!string.IsNullOrEmpty(objAttDetails.fTotpercentage)) && objAttDetails.fTotpercentage != "0")
                                {
                                    strBalloonTipText = strJobType + LocalizationUtility.GetLocalizedMessage("MSG_STAT") + objAttDetails.fTotpercentage + "%" + LocalizationUtility.GetLocalizedMessage("MSG_COMPL") + LocalizationUtility.GetLocalizedMessage("MSG_CLICK_DETAILS");
                                }
                                else
                                {
                                    strBalloonTipText = LocalizationUtility.GetLocalizedMessage("MSG_CLICK_DETAILS");
                                }
                                frmProgress.SetResetBkpProgressctl(true);
                                frmProgress.UpdateProgressBar(objAttDetails, (int)dt_struct.dwData);
                            }
                            else if (!string.IsNullOrEmpty(objAttDetails.fDesc))
                            {
                                // A description changes the label only; the balloon text keeps its
                                // previous value.
                                frmProgress.SetLablebox(objAttDetails.fDesc);
                                frmProgress.SetResetBkpProgressctl(false);
                            }
                            else if (objAttDetails.fBkupstart == "1")
                            {
                                // With fBkupstart "1", fName becomes both the label and the
                                // balloon text, and the progress window is hidden.
                                frmProgress.SetLablebox(objAttDetails.fName);
                                frmProgress.SetResetBkpProgressctl(false);
                                strBalloonTipText = objAttDetails.fName;
                                frmProgress.Hide();
                            }
                            else
                            {
                                frmProgress.SetLablebox(string.Empty);
                                frmProgress.SetResetBkpProgressctl(false);
                                strBalloonTipText = "";
                            }
                        }
                    }
                    else if ((int)dt_struct.dwData == (int)RETURN_CODES.BWREFRESH)
                    {
                        // An empty bandwidth string is skipped, so the last value shown stays.
                        strData = Marshal.PtrToStringUni(dt_struct.lpData);
                        if (strData != "")
                        {
                            frmProgress.SetBWValue(strData);
                        }
                    }
                }
                else if (bCallfromThread == true)
                {
                    // The file-driven path reads SchProgress.txt from the shared folder with its
                    // own Util. Unlike the message path, it never writes SCHJOBSTARTED and has no
                    // branch for descriptions.
                    Util objutils = new Util(LOCALPATH, FILEPATHNAME);
                    objutils.ReadUTF8file(LOCALPATH + IBCOMMON + @"\", "SchProgress.txt", ref strData, -1);
                    if (strData.Trim() != "")
                    {
                        // A stop clears the same tray and window state as the message path, but
                        // leaves SCHJOBSTARTED unchanged.
                        if (strData.ToLower().IndexOf("?stop") >= 0)
                        {
                            bBallonVisible = false;
                            notifyIconTray.Text = "";
                            strBalloonTipText = "";
                            notifyIconTray.BalloonTipText = "";
                            frmProgress.SetProgressBarValue(0);
                            frmProgress.Hide();
                            objAttDetails.fBkupstart = "";
                            return;
                        }
                        else
                        {
                            objParser.XMLParser(strData, ref objAttDetails);
                            // In this path the percentage is used only while fBkupstart is "0",
                            // as in the message path. strJobType
                            // stays empty here, so the balloon text starts with the status text.
                            if (!string.IsNullOrEmpty(objAttDetails.fTotpercentage) && (objAttDetails.fBkupstart == "0"))
                            {
                                strBalloonTipText = strJobType + LocalizationUtility.GetLocalizedMessage("MSG_STAT") + objAttDetails.fTotpercentage + "%" + LocalizationUtility.GetLocalizedMessage("MSG_COMPL") + LocalizationUtility.GetLocalizedMessage("MSG_CLICK_DETAILS");
                                frmProgress.SetResetBkpProgressctl(true);
                                // dt_struct was replaced with a new, unfilled COPYDATASTRUCT at
                                // the start of this call, so the code passed here does not come
                                // from any received message.
                                frmProgress.UpdateProgressBar(objAttDetails, (int)dt_struct.dwData);
                            }
                            else if (objAttDetails.fBkupstart == "1")
                            {
                                frmProgress.SetLablebox(objAttDetails.fName);
                                frmProgress.SetResetBkpProgressctl(false);
                                strBalloonTipText = objAttDetails.fName;
                                frmProgress.Hide();
                            }
                            else
                            {
                                frmProgress.SetLablebox(string.Empty);
                                frmProgress.SetResetBkpProgressctl(false);
                                strBalloonTipText = "";
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.pReceiveMsg: " + ex.Message);
            }
        }

        /// <summary>
        /// Installed by pHook as the form's window procedure. WM_COPYDATA sets bpReceiveCall and is
        /// handled at once on the UI thread. Every message, WM_COPYDATA included, is then passed to
        /// the saved previous procedure so normal form handling goes on.
        /// </summary>
        private int fWindowProc(int hWnd, int msg, IntPtr Wparam, IntPtr lparam)
        {
            try
            {
                if (msg == WM_COPYDATA)
                {
                    bpReceiveCall = true;
                    pReceiveMsg(lparam, false);
                }

                return CallWindowProc(lpPrevWndProc, hWnd, msg, Wparam, lparam);
            }

            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.fWindowProc: " + ex.Message);
                // If handling throws, 0 is returned and the message is not passed to the previous
                // procedure.
                return 0;
            }
        }

        /// <summary>
        /// Reads SUBACC from the user's server profile. Only "true", trimmed and in any letter
        /// case, gives true: " TRUE " gives true, while "1" or empty gives false. Errors also give
        /// false.
        /// </summary>
        private bool CheckforSubAccount(string strUserName)
        {

            string sSubAcc = string.Empty;
            try
            {
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + @"\" + strUserName + @"\", IBWINSERVERINI, ELMERAIDRIVE, "SUBACC", ref sSubAcc);
                if (sSubAcc.Trim().ToLower() == "true")
                {
                    return true;
                }
                else
                    return false;
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.CheckforSubAccount: " + ex.Message);
                return false;
            }
        }


        private bool CheckforQuotaExceed(string strUserName)
        {
            string strQuota = string.Empty;
            try
            {
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + @"\" + strUserName + @"\", IBWINSERVERINI, ELMERAIDRIVE, "QUOTALIMIT", ref strQuota);
                // Only "1", after trimming, means the quota is exceeded; "2" or an empty value
                // gives false.
                if (strQuota.Trim() == "1")
                {
                    return true;
                }
                else
                    return false;
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.CheckforQuotaExceed: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Gets the last backup
        /// </summary>
        /// <param name="strUserName">Name of the user</param>
        /// <returns>Last backup timestamp</returns>
        private string GetLastBackup(string strUserName)
        {
            // Builds a localized "time since last backup" phrase from the shared profile. An empty
            // or short entry gives "", and so does any parse error.
            string strLastUsername = "";
            string[] arrTempStr;
            string sSplitFlag;
            DateTime tmTimestamp;
            string strLastbackupTime = "";
            TimeSpan oTimediff;
            string strMsg;
            try
            {
                strLastbackupTime = string.Empty;
                sSplitFlag = string.Empty;
                // The entry is stored under "LastBackupMonitor-" plus the user name, in the shared
                // profile.
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + @"\", IBWINIDRIVEINI, ELMERAIDRIVE, "LastBackupMonitor-" + strUserName, ref strLastUsername);
                if (strLastUsername.Trim() != "")
                {
                    // The parts are read as month, day, year, hour, minute and second, in that
                    // order. Fewer than six parts gives an empty result.
                    arrTempStr = strLastUsername.Split('/');
                    if (arrTempStr.Length >= 6)
                    {
                        // If int.Parse rejects a part, or the parts make an impossible date, the
                        // exception is caught and "" is returned.
                        tmTimestamp = new DateTime(int.Parse(Util.ConvertToType("Int32", arrTempStr[2])), int.Parse(Util.ConvertToType("Int32", arrTempStr[0])), int.Parse(Util.ConvertToType("Int32", arrTempStr[1])), int.Parse(Util.ConvertToType("Int32", arrTempStr[3])), int.Parse(Util.ConvertToType("Int32", arrTempStr[4])), int.Parse(Util.ConvertToType("Int32", arrTempStr[5])));
                        // Elapsed time is measured against local now. A timestamp in the future
                        // gives negative parts, so no branch below matches and the phrase stays
                        // empty.
                        oTimediff = DateTime.Now.Subtract(tmTimestamp);
                        strMsg = string.Empty;
                        // Only the two largest units are shown, and the smaller one only when it
                        // is non-zero. For example, 2h5m20s gives hours and minutes, and 1d0h30m
                        // gives days alone, because the minutes are never looked at once days are
                        // shown.
                        if (oTimediff.Days > 0)
                        {
                            strMsg = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_DAYS"), oTimediff.Days.ToString());
                            if (oTimediff.Hours > 0)
                            {
                                strMsg = strMsg +" "+ string.Format(LocalizationUtility.GetLocalizedMessage("MSG_HR"), oTimediff.Hours.ToString());
                            }

                        }
                        else if (oTimediff.Hours > 0)
                        {
                            strMsg = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_HR"), oTimediff.Hours.ToString());
                            if (oTimediff.Minutes > 0)
                            {
                                strMsg = strMsg +" "+ string.Format(LocalizationUtility.GetLocalizedMessage("MSG_MN"), oTimediff.Minutes.ToString());
                            }

                        }
                        else if (oTimediff.Minutes > 0)
                        {
                            strMsg = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_MN"), oTimediff.Minutes.ToString());
                            if (oTimediff.Seconds > 0)
                            {
                                strMsg = strMsg + " " + string.Format(LocalizationUtility.GetLocalizedMessage("MSG_S"), oTimediff.Seconds.ToString());
                            }

                        }
                        else if (oTimediff.Seconds > 0)
                        {
                            strMsg = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_S"), oTimediff.Seconds.ToString());
                        }

                        if (sSplitFlag.Equals("1"))
                        {
                            strLastbackupTime = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_FILES_BKPD_AGO"), strMsg);
                        }
                        else
                        {
                            strLastbackupTime = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_THERE_NOBKP_ATMPT"), strMsg);
                        }
                    }
                }
                // The phrase is formatted into a localized sentence on every successful path, and
                // an empty one when no entry was found.
                return strLastbackupTime;
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.GetLastBackup: " + ex.Message);
                strLastbackupTime = "";
                return strLastbackupTime;

            }
        }

        /// <summary>
        /// Reports whether a scheduled job is running. It also watches a status of "2" and, after a
        /// while, passes "0" to ChangeSchFileData.
        /// </summary>
        private bool CheckforSchduleBackupStatus()
        {
            string strBackupStarted = "";
            try
            {

                // This replaces the shared objUtil field, so every later use of objUtil in the
                // form gets this new instance.
                objUtil = new Util(LOCALPATH, FILEPATHNAME);

                // A value in IniParams wins over the scheduler data file, which is read only when
                // SCHJOBSTARTED is missing.
                if (IniParams.ContainsKey("SCHJOBSTARTED"))
                {
                    strBackupStarted = IniParams["SCHJOBSTARTED"];
                }
                else
                {
                    strBackupStarted = objUtil.CustomXMLReadTagValue(LOCALPATH + @"\" + IBCOMMON + @"\", SCHDATAFILE, "status");
                }
                // Status "1" returns true and restarts the timer, so the "2" timer below counts
                // from the last time "1" was seen or from the last reset.
                if (Util.StripNull(strBackupStarted, false).Trim() == "1")
                {
                    dtPrvStatus = DateTime.Now;
                    return true;
                }
                else if (Util.StripNull(strBackupStarted, false).Trim() == "2")
                {
                    // sDTPrvStatus is set only once. After that the timer start comes only from
                    // dtPrvStatus.
                    if (sDTPrvStatus == "")
                    {
                        dtPrvStatus = DateTime.Now;
                        sDTPrvStatus = DateTime.Now.ToString();
                    }


                    TimeSpan oTimediff = DateTime.Now.Subtract(dtPrvStatus);

                    // This compares the Minutes part of the elapsed time (0–59), not TotalMinutes.
                    // For example, 2m30s since the timer start triggers the reset, and the timer
                    // starts again.
                    if (oTimediff.Minutes >= 2)
                    {
                        objUtil.ChangeSchFileData("0",string.Empty);
                        dtPrvStatus = System.DateTime.Now;
                    }
                    return false;

                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.CheckforSchduleBackupStatus: " + ex.Message);
                return false;
            }
        }



        /// <summary>
        /// Checks for backup error.
        /// </summary>
        /// <param name="strErrUserName">Name of the user.</param>
        /// <returns></returns>
        private string CheckforBackupError(string strErrUserName)
        {
            // Returns a one-time localized error for a failed scheduled backup, or "" when nothing
            // is due. Once a message is built, or the failure is over 99 days old, the Notify_Err
            // and DateFailed keys are cleared, and Notifymsg too for a built message. So later
            // calls return "" until those keys are written again.
            string strBackupError = "";
            string strErrDate = "";
            DateTime dtErrDate;
            int iDays = 0;
            string strErrorMessage = "";
            string tempUserName = "";
            string strErrRedFlag = string.Empty;
            try
            {
                tempUserName = strErrUserName;
                // iDays is the wait in days before the failure is reported, between 1 and 30, with
                // 2 when the value is empty and 7 on error.
                iDays = ReadNoofDaysforNotification(strErrUserName);
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + @"\" + tempUserName + @"\", IBWINSERVERINI, ELMERAIDRIVE, "Notify_Err", ref strBackupError);
                // Nothing happens unless Notify_Err is "1".
                if (Util.StripNull(strBackupError, false).Trim() == "1")
                {
                    objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + @"\" + tempUserName.Trim() + @"\", IBWINSERVERINI, ELMERAIDRIVE, "SchAlert", ref strErrRedFlag);
                    // An empty SchAlert or "0" cancels the notification and wipes its three keys,
                    // even if the failure is overdue.
                    if (string.IsNullOrEmpty(strErrRedFlag) || strErrRedFlag == "0")
                    {
                        //remove the notification as user opted in his Scheduler to stop receiving notifications on any reason
                        objUtil.WriteUserServerProfile("Notify_Err", "0", strErrUserName);
                        objUtil.WriteUserServerProfile("DateFailed", "", strErrUserName);
                        objUtil.WriteUserServerProfile("Notifymsg", "", strErrUserName);
                        return string.Empty;
                    }
                    // DateFailed must be exactly eight characters, read as year (four digits),
                    // month (two) and day (two). Any other length skips reporting and leaves the
                    // keys as they are.
                    objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + @"\" + tempUserName + @"\", IBWINSERVERINI, ELMERAIDRIVE, "DateFailed", ref strErrDate);

                    if ((strErrDate.Trim() != "") && (strErrDate.Length == 8))
                    {
                        dtErrDate = new DateTime(int.Parse(Util.ConvertToType("Int32", strErrDate.Substring(0, 4))), int.Parse(Util.ConvertToType("Int32", strErrDate.Substring(4, 2))), int.Parse(Util.ConvertToType("Int32", strErrDate.Substring(6, 2))));
                        TimeSpan oTimediff = DateTime.Now.Subtract(dtErrDate);
                        // The elapsed days are truncated before comparing. For example, with iDays
                        // 2, a failure 2.9 days ago qualifies, while 1.9 days waits for a later
                        // call.
                        if ((strErrDate.Trim() == "") || (int)oTimediff.TotalDays >= iDays)
                        {
                            // A failure older than 99 days is dropped without a message.
                            // DateFailed becomes "0", which fails the length check on later calls.
                            if (oTimediff.TotalDays > 99)
                            {
                                objUtil.WriteUserServerProfile("Notify_Err", "0", strErrUserName);
                                objUtil.WriteUserServerProfile("DateFailed", "0", strErrUserName);
                            }
                            else
                            {
                                // A cancelled ("C") or expired ("E") account wins over the stored
                                // Notifymsg reason.
                                string sAccountStatus = string.Empty;
                                objUtil.CheckForCancelAccount(tempUserName, "", ref sAccountStatus);
                                if (sAccountStatus == "C")
                                {
                                    strErrorMessage = LocalizationUtility.GetLocalizedMessage("MSG_ACCOUNT_CANC");
                                }
                                else if (sAccountStatus == "E")
                                {
                                    strErrorMessage = LocalizationUtility.GetLocalizedMessage("MSG_ACCOUNT_EXP");
                                }
                                else
                                {
                                    // strErrRedFlag is reused here to hold the Notifymsg reason.
                                    // Reasons are compared in upper case, so their letter case
                                    // does not matter.
                                    objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + @"\" + tempUserName + @"\", IBWINSERVERINI, ELMERAIDRIVE, "Notifymsg", ref strErrRedFlag);
                                    if (strErrRedFlag != "")
                                    {
                                        // The day counts use Math.Round, which by default rounds
                                        // halves to even: 3.4 days shows 3, and 2.5 shows 2.
                                        if (strErrRedFlag.ToUpper() == "MISSEDBACKUP")
                                        {
                                            strErrorMessage = LocalizationUtility.GetLocalizedMessage("MSG_SCHBKP_NOT_TAKEN_FOR_PAST") + Math.Round(oTimediff.TotalDays, 0).ToString() + LocalizationUtility.GetLocalizedMessage("MSG_SCHBKP_NOT_TAKEN_FOR_PAST_DAYS");
                                        }
                                        else if (strErrRedFlag.ToUpper() == "NOSCHEDULEJOB")
                                        {
                                            strErrorMessage = LocalizationUtility.GetLocalizedMessage("MSG_YOU_HAV_NOT_SCHD_ANY_JOBS");
                                        }
                                        else if (strErrRedFlag.ToUpper().IndexOf("NOBACUPSETDATA_") > -1)
                                        {
                                            // This reason matches when the prefix NOBACUPSETDATA_
                                            // appears anywhere in the value. All the others must
                                            // match in full.
                                            strErrorMessage = LocalizationUtility.GetLocalizedMessage("MSG_SCHBKP_NOT_TAKEN_FOR_PAST") + Math.Round(oTimediff.TotalDays, 0).ToString() + LocalizationUtility.GetLocalizedMessage("MSG_SCHBKP_NOT_TAKEN_FOR_PAST_DAYS_NO_ITEMS");
                                        }
                                        else if (strErrRedFlag.ToUpper() == "LOGINFAILED_CANCEL")
                                        {
                                            strErrorMessage = LocalizationUtility.GetLocalizedMessage("MSG_SCHBKP_ERR_ACC_CANC");
                                        }
                                        else if (strErrRedFlag.ToUpper() == "LOGINFAILED_MAINTENANCE")
                                        {
                                            strErrorMessage = LocalizationUtility.GetLocalizedMessage("MSG_SCHBKP_ERR_ACC_MNTC");
                                        }
                                        else if (strErrRedFlag.ToUpper() == "LOGINFAILED_EXPIRE")
                                        {
                                            strErrorMessage = LocalizationUtility.GetLocalizedMessage("MSG_SCHBKP_ERR_ACC_EXP");
                                        }
                                        else if (strErrRedFlag.ToUpper() == "LOCALPERMISSIONDENIED")
                                        {
                                            // The message names a path made of the PortableDrive
                                            // value, ":\" and the StrPortablePath resource.
                                            string sPortablePath = string.Empty;
                                            objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + @"\", IBWINIDRIVEINI, ELMERAIDRIVE, "PortableDrive", ref sPortablePath);
                                            strErrorMessage = LocalizationUtility.GetLocalizedMessage("MSG_SCHBKP_ERR_PERM") + sPortablePath + ":\\" + ResourceDictionary.Resources.GetResource("StrPortablePath") + "\\'.";
                                        }
                                        else if (strErrRedFlag.ToUpper() == "MOBILEONLY")
                                        {
                                            strErrorMessage = LocalizationUtility.GetLocalizedMessage("MSG_SCHBKP_ERR") + LocalizationUtility.GetLocalizedMessage("MSG_ACCT_MOBILE_ONLY") + ".";
                                        }
                                        else if (strErrRedFlag.ToUpper() == "SERVICENOTRUNNING")
                                        {
                                            strErrorMessage = LocalizationUtility.GetLocalizedMessage("MSG_SCHBKP_NOT_TAKEN_FOR_PAST") + string.Format(LocalizationUtility.GetLocalizedMessage("MSG_DAYS"), Math.Round(oTimediff.TotalDays, 0).ToString()) + "\n\n" + LocalizationUtility.GetLocalizedMessage("MSG_DESCRIPTION") + string.Format(LocalizationUtility.GetLocalizedMessage("MSG_SERVICE_STOPPED"), Util.ProductName) + ".";
                                        }
                                        else if (strErrRedFlag.ToUpper() == "LOGINFAILED")
                                        {
                                            // The job name comes from a file named after the
                                            // current Windows user, with special characters
                                            // removed, and is shown in lower case.
                                            string strTempJobName = string.Empty;
                                            objUtil.Read_File_ASCII(LOCALPATH + @"\" + IBCOMMON + @"\", "ibwincurjobname_" + Util.StripSpecialChars(Environment.UserName) + ".txt", ref strTempJobName);
                                            strErrorMessage = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_SCHBKP_ERR"), strTempJobName.ToLower()) + LocalizationUtility.GetLocalizedMessage("MSG_SCH_LOGIN_FAILED_GENERIC_MSG") + ".";
                                        }
                                    }
                                    else
                                    {
                                        strErrorMessage = LocalizationUtility.GetLocalizedMessage("MSG_SCHBKP_NOT_TAKEN_FOR_PAST") + Math.Round(oTimediff.TotalDays, 0).ToString() + LocalizationUtility.GetLocalizedMessage("MSG_SCHBKP_NOT_TAKEN_FOR_PAST_DAYS_FOR_ASSIST");
                                    }

                                }

                                // A reason that matches no branch leaves strErrorMessage empty,
                                // but the keys are still cleared, so that failure is never
                                // reported.
                                objUtil.WriteUserServerProfile("Notify_Err", "0", strErrUserName);
                                objUtil.WriteUserServerProfile("DateFailed", "", strErrUserName);
                                objUtil.WriteUserServerProfile("Notifymsg", "", strErrUserName);


                                return strErrorMessage;
                            }
                        }
                    }
                }

                // Reached when Notify_Err is not "1", when DateFailed is the wrong length, or when
                // the wait has not passed yet.
                return "";
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.CheckforBackupError: " + ex.Message);
                return "";
            }
        }


        /// <summary>
        /// Read No of days for Notification for failed backup
        /// </summary>
        /// <param name="strUserName">Name of the user.</param>
        /// <returns></returns>
        private int ReadNoofDaysforNotification(string strUserName)
        {
            // Gives the reporting wait in days: an empty value becomes 2, values over 30 become
            // 30, and values below 1 become 2. For example, "45" gives 30 and "0" gives 2.
            string strNoOfDays = "0";
            try
            {
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + @"\" + strUserName + @"\", IBWINSERVERINI, ELMERAIDRIVE, "NoofDays", ref strNoOfDays);
                // The empty case is checked before parsing, so a blank setting does not reach the
                // exception fallback.
                if (strNoOfDays.Trim() == "")
                {
                    strNoOfDays = "2";
                }
                if (int.Parse(Util.ConvertToType("Int32", strNoOfDays)) > 30)
                {
                    strNoOfDays = "30";
                }
                else if (int.Parse(Util.ConvertToType("Int32", strNoOfDays)) < 1)
                {
                    strNoOfDays = "2";
                }
                return int.Parse(Util.ConvertToType("Int32", strNoOfDays));
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.ReadNoofDaysforNotification: " + ex.Message);
                //Default sent as 7
                return 7;
            }
        }



        /// <summary>
        /// Loads the next immediate schedule for the user into the sSchedulerDateTime, sSmallDate,
        /// sBackupsetname and sDesktopName fields through the Scheduler class.
        /// </summary>
        private void GetImmediateSchedulerData(string strSchUserName)
        {
            bool bSetImmediatebackupnext = false;
            try
            {
                Scheduler objSchedule = new Scheduler(LOCALPATH);
                objSchedule.GetImmediateSchedulerData(strSchUserName, objUtil, IBCOMMON, ref sSchedulerDateTime, ref sSmallDate, ref sBackupsetname, ref sDesktopName, ref bSetImmediatebackupnext);
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.GetImmediateSchedulerData: " + ex.Message);
            }
        }

        /// <summary>
        /// Subclasses the form window so that fWindowProc sees each message first. The previous
        /// procedure is saved in lpPrevWndProc for forwarding and for pUnHook.
        /// </summary>
        private void pHook()
        {
            try
            {
                // newWndProc is kept in a field, because the native pointer stays valid only while
                // the delegate is still referenced.
                int iAppWinWProcAddress = Marshal.GetFunctionPointerForDelegate(newWndProc).ToInt32();
                // Reading this.Handle creates the window handle if it does not exist yet.
                lpPrevWndProc = SetWindowLong(this.Handle, GWL_WNDPROC, iAppWinWProcAddress);
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.pHook: " + ex.Message);
            }
        }

        private void pUnHook()
        {
            try
            {
                // Puts back the procedure saved by pHook. It relies on lpPrevWndProc, so it
                // belongs after a successful pHook and while the handle still exists.
                SetWindowLong(this.Handle, GWL_WNDPROC, lpPrevWndProc);
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.pUnHook: " + ex.Message);
            }
        }

        /// <summary>
        /// Handle ShowProgressDetailsTip
        /// </summary>
        private void notifyIconTray_Progress(bool bShowBalloon)
        {
            try
            {
                // A false flag does nothing; true shows the scheduled job progress through
                // ShowSchProgress.
                if (bShowBalloon)
                {
                    ShowSchProgress();
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.notifyIconTray_Progress: " + ex.Message);
            }
        }

        #endregion
    }
}
