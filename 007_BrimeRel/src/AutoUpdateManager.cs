/*
 * Checks a remote server for a newer application version and, when one is found, waits for backups
 * and the desktop app to finish before triggering a reinstall. Start creates a thread-pool timer
 * whose ticks run AutoUpdateCall. That call returns early if auto update is disabled in the
 * profile or today was already checked. Otherwise it asks CheckForNewVersion, waits up to a cutoff
 * while anything is busy, and hands off to UpdateApplication. CheckForNewVersion stores the check
 * date in the profile, which limits server queries to one per calendar day. Dispose or Flush stops
 * the timer.
 */
using System;using System.Text;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Net;
using System.Threading;
using Newtonsoft.Json;
using IDComponent.Utility;
using IDComponent.AppResource;
using IDComponent.Connect;

namespace BrimeRel
{
    public class AutoUpdateManager : IDisposable
    {
        #region Constants

        private const int initalDelay = 120000; // First schedule in 2 mins after service restart
        private const int autoUpdateCheckInterval = 86400000; // Version check in every day 24 hrs

        #endregion

        #region Private Member(s)

        private IDComponent.Utility.Util objUtil;
        private System.Threading.Timer timerAutoUpdateCheck;

        private bool isUpdateinProgress;
        private String LOCALPATH = String.Empty;
        private String EXEPATH = String.Empty;
        String IBWINSERVERINI = String.Empty;
        String IBWINIDRIVEINI = String.Empty;
        String ELMERAIDRIVE = String.Empty;

        String IBCOMMON = String.Empty;
        String OPENFILEPATH = String.Empty;
        String strUpdateLink = string.Empty;
        String APPID = string.Empty;
        WebClient webClient;

        //20 HRS
        int cutOffTimeinMilliseconds = 20 * 60 * 60 * 1000;

        #endregion

        #region Public Method(s)

        public AutoUpdateManager(string localpath, string exepath)
        {
            LOCALPATH = localpath;
            EXEPATH = exepath;
            objUtil = new IDComponent.Utility.Util(localpath, exepath);
            IBWINSERVERINI = ResourceDictionary.Resources.GetResource("IBWINSERVERINI");
            IBWINIDRIVEINI = ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");
            ELMERAIDRIVE = ResourceDictionary.Resources.GetResource("ELMERAIDRIVE");
            IBCOMMON = ResourceDictionary.Resources.GetResource("IBCOMMON");
            OPENFILEPATH = ResourceDictionary.Resources.GetResource("openfilepath");
            APPID = ResourceDictionary.Resources.GetResource("Id");
        }

        /// <summary>
        /// Ticks run on thread-pool threads. The 20-hour wait cutoff in AutoUpdateCall stays below
        /// this 24-hour period.
        /// </summary>
        public void Start()
        {
            TimerCallback obj_TimerDelegate = new TimerCallback(AutoUpdate_TimerTick);
            timerAutoUpdateCheck = new Timer(obj_TimerDelegate, string.Empty, AutoUpdateManager.initalDelay, AutoUpdateManager.autoUpdateCheckInterval);
        }

        #endregion

        #region Private Method(s)

        /// <summary>
        /// Catches everything because an exception escaping a timer callback would terminate the
        /// process.
        /// </summary>
        private void AutoUpdate_TimerTick(object state)
        {
            try
            {
                AutoUpdateCall();
                Thread.Sleep(10);
            }
            catch (Exception ex)
            {
                objUtil.Write_Software_Update_Trace("Error in Preferences.timer_NotificMsg_Tick: " + ex.ToString());
            }
        }

        private void AutoUpdateCall()
        {
            try
            {
                int sleepTime = 900000; //15 minutes

                int intwaitingtime = 0;

                string version = string.Empty;
                string strProductName = string.Empty;

                string downloadfilename = string.Empty;
                bool isNotificationRequired = true;

                #region update status

                string strAutoUpdateStatus = String.Empty;
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "AutoUpdateStatus", ref strAutoUpdateStatus);
                // Only an explicit "0" disables updates; a missing value or any other value lets
                // the check go ahead.
                if (!string.IsNullOrEmpty(strAutoUpdateStatus) && strAutoUpdateStatus == "0")
                {
                    //skip auto update software
                    return;
                }
                #endregion

                String setupname = String.Empty;
                #region check for update Software only if today's date greater than last update software check date.

                string strpreviousCheckDate = string.Empty;
                // Defaults to now, but it is only compared when a stored date exists.
                DateTime previousCheckDate = System.DateTime.Now;
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "VersionCheckDate", ref strpreviousCheckDate);
                if (!string.IsNullOrEmpty(strpreviousCheckDate))
                {
                    previousCheckDate = objUtil.GetDate(strpreviousCheckDate);
                }

                DateTime currentDate = objUtil.GetDate(objUtil.FormatDate());

                // Compares calendar dates only. If the stored date is today or later, the call
                // returns and a later tick tries again.
                if (!string.IsNullOrEmpty(strpreviousCheckDate) && (currentDate.Date <= previousCheckDate.Date))
                {
                    objUtil.Write_Software_Update_Trace(String.Format("Auto update software skipped: strpreviousCheckDate = {0} previousCheckDate = {1} currentDate = {2}", strpreviousCheckDate, previousCheckDate.Date, currentDate.Date));
                    return;
                }

                #endregion

                if (CheckForNewVersion(true, ref setupname))
                {
                    objUtil.Write_Software_Update_Trace("Update Software:A new version is available to download and update");

                    //wait for backup to complete for specified time
                    while ((IDComponent.TCP.ServerOperationsManager.Instance.IsBackupRestoreRunning()) || Util.IsExeRunning("id_win.exe", false) || IsLocalBackupRunningForProfiles())
                    {
                        if (isNotificationRequired)
                        {
                            objUtil.Write_Software_Update_Trace("Update Software:Waiting for Backup To Complete/App to close");
                            isNotificationRequired = false;
                        }
                        // The cutoff is tested before each sleep. With 900,000 ms sleeps and a
                        // 72,000,000 ms cutoff, the 81st test sees 80 × 900,000 = 72,000,000 and
                        // returns, so at most 20 hours pass. The check date is already stored, so
                        // the next attempt comes on a later calendar day.
                        if (intwaitingtime >= cutOffTimeinMilliseconds)
                        {
                            objUtil.Write_Software_Update_Trace("Cancelling the existing update as cutofftime reached");
                            //skip the existing update and have next day check.
                            return;
                        }

                        intwaitingtime += sleepTime;
                        Thread.Sleep(sleepTime);
                    }

                    UpdateApplication();
                }
                else
                {
                    objUtil.Write_Software_Update_Trace("Update Software:No new version available.");
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Software_Update_Trace("Error in Preferences.AutoUpdateCall: " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Returns true as soon as one logged-in profile user has a backup running. An exception is
        /// traced and reported as false, so a failure here does not hold up the wait loop.
        /// </summary>
        private Boolean IsLocalBackupRunningForProfiles()
        {
            try
            {
                Dictionary<string, string> loggedInProfUsers = objUtil.GetLoggedInProfileUsers();
                foreach (var keyValue in loggedInProfUsers)
                {
                    if (Util.IsBackupRunning(keyValue.Value) == true)
                    {
                        objUtil.Write_Software_Update_Trace("Backup running for " + keyValue.Key + "-" + keyValue.Value);
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                objUtil.Write_Software_Update_Trace("Exception occured:" + e.Message);
            }

            return false;
        }

        /// <summary>
        /// Both branches on IsAutoUpdateCall and the co-brand flag return true only when the
        /// installed version is lower than the server's. Any exception is traced and yields false.
        /// </summary>
        private bool CheckForNewVersion(bool IsAutoUpdateCall, ref String strSetupName)
        {
            try
            {
                string appname = string.Empty;
                string strResponse = string.Empty;
                string version = string.Empty;

                bool useProxy = objUtil.GetProxyStatus();
                IDComponent.Connect.HttpConnect httpCon = new IDComponent.Connect.HttpConnect(LOCALPATH, EXEPATH);

                // Co-brand builds send the product name with spaces removed; otherwise the
                // resource name depends on thin-client mode.
                if (!Util.IsCoBrandProduct)
                {
                    if (Util.IsThinClient)
                    {
                        appname = ResourceDictionary.Resources.GetResource("SAppNameThinClient");
                    }
                    else
                    {
                        appname = ResourceDictionary.Resources.GetResource("SAppName");
                    }
                }
                else
                {
                    appname = Util.ProductName.Replace(" ", "");
                }

                httpCon.ExecutePost("www.brivedor.example", "/brivedor/app/getAppVersionAndSetup?", "appname=" + System.Web.HttpUtility.UrlEncode(appname), useProxy, "POST", out strResponse, "application/x-www-form-urlencoded");
                strResponse = strResponse.Trim();
                objUtil.Write_Software_Update_Trace("CheckForNewVersion call: " + strResponse.Trim());
                // Written right after the request and before the reply is parsed, so a reply with
                // no usable version still counts today as checked. An exception from the request
                // itself skips this write, and the next tick checks again.
                objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "VersionCheckDate", objUtil.FormatDate());
                strSetupName = Util.GetJsonAttribValue("setupname", strResponse);
                version = Util.GetJsonAttribValue("version", strResponse);
                // Rejects an empty version and server replies that carry error text instead of a
                // version.
                if (!string.IsNullOrEmpty(version.Trim()) && !version.ToLowerInvariant().Contains("enter application name") && !version.ToLowerInvariant().Contains("no application with the given name"))
                {
                    string currentVersion = Util.GetAppVersion();
                    // An unknown installed version, or one ending in "00", never triggers an
                    // update.
                    if (string.IsNullOrEmpty(currentVersion) || currentVersion.EndsWith("00"))
                    {
                        return false;
                    }

                    Version Cur_version = new Version(currentVersion);

                    // Version parsing throws on malformed text, which the catch turns into false.
                    // For example, installed 2.3.10 against server 2.4.0 compares lower, so true
                    // is returned.
                    Version Update_version = new Version(version);

                    if (!IsAutoUpdateCall || Util.IsCoBrandProduct)
                    {
                        if (Cur_version.CompareTo(Update_version)==-1)
                        {
                            return true;
                        }
                    }
                    else if (Cur_version.CompareTo(Update_version)== -1)
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Software_Update_Trace("Error in Preferences.CheckForUpdates: " + ex.Message.ToString());
            }
            return false;
        }

        /// <summary>
        /// Reads the stored user name, the profile user and the WSS flag, then asks the request
        /// processor to reinstall the desktop app for that profile user. Errors are traced, not
        /// rethrown.
        /// </summary>
        private void UpdateApplication()
        {
            #region Current.

            try
            {
                objUtil.Write_Trace("Update Software:No backup/Restore running and application is closed");
                string strUser = string.Empty;
                string logged_profileuser = string.Empty;
                string strwssEnabled = String.Empty;

                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "UserName", ref strUser);
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "AppProfileUser", ref logged_profileuser);
                // The folder path includes the user name read two lines above, so this read must
                // come after it.
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + strUser + "\\", IBWINSERVERINI, ELMERAIDRIVE, "WSSENABLED", ref strwssEnabled);
                // Only the exact value "1" enables WSS; anything else, including an empty value,
                // passes false.
                RemoteManage.RequestProcess objRequestProcess = new RemoteManage.RequestProcess(LOCALPATH, EXEPATH, (strwssEnabled == "1") ? true : false);
                objRequestProcess.ReinstallDesktopApp(logged_profileuser, true);
            }
            catch (Exception ex)
            {
                objUtil.Write_Software_Update_Trace("Error Ocuured while Updating Software : " + ex.Message);
            }

            #endregion
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Stops future ticks but does not interrupt a tick that is already running.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (this.timerAutoUpdateCheck != null)
                {
                    this.timerAutoUpdateCheck.Dispose();
                }
            }
            catch (Exception ex)
            {
                if (objUtil != null)
                    objUtil.Write_Trace("Unable to close Auto update Timer : " + ex.Message);
            }
        }

        /// <summary>
        /// Alias for Dispose, so after Flush the manager schedules no further checks.
        /// </summary>
        internal void Flush()
        {
            Dispose();
        }

        #endregion
    }
}
