/*
 * Runs the tray side of the backup client: it keeps the tray icon in line with sync and scheduler
 * settings, polls the profile and marker files to decide when to pop up desktop notifications for
 * finished or failed backups, and lays out the preferences panel. Preferences_Load sizes the form,
 * reads the user name and account type from the profile and sets the upgrade controls. On its
 * first run it starts ThreadNotifyMethod on a background thread when IDRIVEAPPLICATION is 1 or 4,
 * and hooks the window procedure. That thread loops about once a second until an exception ends
 * it, and it shares the nCount counter with ScheduleProgressDetails. IniParams holds an in-memory
 * copy of profile values that AddToIniParams keeps in step with profile writes. Work that touches
 * form controls from another thread goes through Invoke when InvokeRequired is true.
 */
using CSNamedPipeClient;
using IDComponent;
using IDComponent.AppResource;
using IDComponent.Localization;
using IDComponent.Utility;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using UserControls;
using UserControls.Utility;

namespace BackupTray
{
  public partial class Preferences : Form
  {
    /// <summary>
    /// Only the exact string "1" enables sync; any other value turns it off, including an empty
    /// string. Turning sync off picks the disabled or normal tray icon, calls ResetTrayIcon and
    /// sends TBIPC104 over the sync pipe. Enabling sync only sets the flag. Exceptions are logged
    /// and not rethrown.
    /// </summary>
    private void SetResetSyncStatus(string contents)
    {
      try
      {
        this.bSyncEnabled = contents == "1";
        if (!this.bSyncEnabled)
        {
          // && binds tighter than ||, so the disabled icon is used when either ScheduleEmpty or
          // DisableAllSchdulers is "1". The ContainsKey guards stop a missing key from throwing
          // KeyNotFoundException.
          if (this.IniParams.ContainsKey("ScheduleEmpty") && this.IniParams["ScheduleEmpty"] == "1" || this.IniParams.ContainsKey("DisableAllSchdulers") && this.IniParams["DisableAllSchdulers"] == "1")
            this.notifyIconTray.Icon = this.trayIcon_dis;
          else
            this.notifyIconTray.Icon = this.trayIcon;
          this.ResetTrayIcon();
          // Sent only on the disable path, after the icon has been reset.
          this.pipeSyncSender.SendMessage("TBIPC104");
        }
      }
      catch (Exception ex)
      {
        this.objUtil.Write_Trace("Error in SetResetSyncStatus: " + ex.Message);
      }
    }

    /// <summary>
    /// Reads the "&lt;&lt;"-separated NotifyUsers list from the profile and reloads the preferences
    /// once for each entry. It then opens the manage-all-schedules view if the WM_MNGALLSCH flag is
    /// "1", clearing the flag first. At the end it writes NotifyUsers back and mirrors it into
    /// IniParams. Every exception is swallowed.
    /// </summary>
    private void ShowNotification()
    {
      try
      {
        string agentDataString = string.Empty;
        string strFlag = string.Empty;
        this.objUtil.ReadUserProfile(this.LOCALPATH + this.IBCOMMON + "\\", this.IBWINIDRIVEINI, this.ELMERAIDRIVE, "NotifyUsers", ref agentDataString);
        string[] strArray = (string[])null;
        if (agentDataString.Trim() != "")
          strArray = agentDataString.Split(new string[1] { "<<" }, StringSplitOptions.RemoveEmptyEntries);
        if (strArray != null && strArray.Length >= 0)
        {
          foreach (string str in strArray)
          {
            // Each pass has its own empty catch, so one failing reload does not stop the remaining
            // passes.
            try
            {
              // InvokeRequired is checked on the tab control. From a worker thread,
              // RemoteLoadMethod runs synchronously on the UI thread before LoadPreferences.
              if (this.tab_PrefTabCntrl.InvokeRequired)
                this.Invoke((Delegate)new Preferences.RemoteLoadDelegate(this.RemoteLoadMethod));
              if (strFlag != "0" && strFlag != "")
                this.objUtil.WriteUserProfile(this.LOCALPATH + this.IBCOMMON + "\\", this.IBWINIDRIVEINI, this.ELMERAIDRIVE, "WM_LOGIN_CHANGE", "0");
              this.LoadPreferences();
            }
            catch
            {
            }
          }
          strFlag = string.Empty;
          // strFlag is reused to hold the manage-all-schedules request flag.
          this.objUtil.ReadUserProfile(this.LOCALPATH + this.IBCOMMON + "\\", this.IBWINIDRIVEINI, this.ELMERAIDRIVE, "WM_MNGALLSCH", ref strFlag);
          if (strFlag == "1")
          {
            try
            {
              if (this.tab_PrefTabCntrl.InvokeRequired)
                this.Invoke((Delegate)new Preferences.RemoteLoadDelegate(this.RemoteLoadMethod));
              // The flag is reset to "0" before the handler runs, so a later call does not open
              // the view again for the same request.
              if (strFlag != "0" && strFlag != "")
                this.objUtil.WriteUserProfile(this.LOCALPATH + this.IBCOMMON + "\\", this.IBWINIDRIVEINI, this.ELMERAIDRIVE, "WM_MNGALLSCH", "0");
              this.bFromMainUI = true;
              // The click handler is called directly with a null sender and null args, after
              // bFromMainUI has been set.
              this.mnuManageAllSchJob_Click((object)null, (EventArgs)null);
            }
            catch
            {
            }
          }
          // Pumps pending messages and then pauses 300 ms, but only when the NotifyUsers list was
          // non-empty.
          Application.DoEvents();
          Thread.Sleep(300);
        }
        // Writes back the value that was read and copies it into IniParams, so the in-memory copy
        // matches the profile.
        this.objUtil.WriteUserProfile(this.LOCALPATH + this.IBCOMMON + "\\", this.IBWINIDRIVEINI, this.ELMERAIDRIVE, "NotifyUsers", agentDataString);
        this.AddToIniParams("NotifyUsers", agentDataString);
      }
      catch
      {
      }
    }

    /// <summary>
    /// Returns the localized MSG_NO_SCH_JOBS text when the schedule data file can't be read, or
    /// when its contents are 10 characters or fewer, or when they lack "bksetname=" in any case.
    /// Otherwise it returns an empty string. Example: "BkSetName=Docs" has 14 characters and
    /// contains the key, so the result is empty.
    /// </summary>
    private string CheckForNoSchJob()
    {
      string str1 = string.Empty;
      string str2 = string.Empty;
      try
      {
        // objUtil is created lazily here, because the catch below needs it for tracing.
        if (this.objUtil == null)
          this.objUtil = new Util(this.LOCALPATH, this.FILEPATHNAME);
        if (this.objUtil.Read_File(this.LOCALPATH + this.IBCOMMON + "\\", this.SCHDATAFILE, ref str2))
        {
          // A job entry was found, so str1 stays empty.
          if (str2.Length > 10 && str2.ToLower().Contains("bksetname="))
            Application.DoEvents();
          else
            str1 = LocalizationUtility.GetLocalizedMessage("MSG_NO_SCH_JOBS");
        }
        else
          str1 = LocalizationUtility.GetLocalizedMessage("MSG_NO_SCH_JOBS");
        return str1;
      }
      catch (Exception ex)
      {
        // An exception also yields an empty string, the same result as when jobs exist.
        this.objUtil.Write_Trace("Error in Preferences.ReadScheduleJob: " + ex.Message);
        return string.Empty;
      }
    }

    private void timer_ReadSchData_Tick(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Treats the per-user file ibwincurjobname_&lt;user&gt;.txt as the signal that a job has
    /// finished. When the file exists, it gathers counts through BackupNotificaiton and the quota
    /// status, reads the file's text as the operation type and deletes the file. It shows the
    /// notification only if the deletion is confirmed, so each marker file produces at most one
    /// popup.
    /// </summary>
    private void ShowDesktopNotification()

    {

        string strUserName = string.Empty;
        strUserName = this.sUserName;
        bool bQuotaExceededMessage = false;
        bool flag = false;
        // The user part of the file name is Environment.UserName passed through
        // Util.StripSpecialChars, the same form used below to read and delete the file.
        FileInfo fileInfo1 = new FileInfo(this.LOCALPATH + "\\" + this.IBCOMMON + "\\ibwincurjobname_" + Util.StripSpecialChars(Environment.UserName) + ".txt");
        if (fileInfo1.Exists)
        {
          long nTotCnt = 0;
          long nTotSyncCnt = 0;
          long nTotErrCnt = 0;
          long nTotBkdCnt = 0;
          string strNextTransferTime = "";
          this.BackupNotificaiton(false, out nTotCnt, out nTotSyncCnt, out nTotErrCnt, out nTotBkdCnt, out strNextTransferTime);
          // CheckforQuotaExceed's result is passed into getQuotaExceedMessageStatus, which decides
          // whether the popup carries the quota message.
          bQuotaExceededMessage = this.getQuotaExceedMessageStatus(strUserName, this.CheckforQuotaExceed(strUserName));
          // Existence is checked again after the counts are gathered, because the file may have
          // been removed in the meantime.
          FileInfo fileInfo2 = new FileInfo(this.LOCALPATH + "\\" + this.IBCOMMON + "\\ibwincurjobname_" + Util.StripSpecialChars(Environment.UserName) + ".txt");
          if (fileInfo2.Exists)
          {
            string sOpType = string.Empty;
            try
            {
              this.objUtil.Read_File_ASCII(this.LOCALPATH + "\\" + this.IBCOMMON + "\\", "ibwincurjobname_" + Util.StripSpecialChars(Environment.UserName) + ".txt", ref sOpType);
              Util.Delete(false, this.LOCALPATH + "\\" + this.IBCOMMON + "\\ibwincurjobname_" + Util.StripSpecialChars(Environment.UserName) + ".txt");
              // After a 100 ms pause, flag is true only if the file is gone. Any failure while
              // reading or deleting sets flag to false, and no popup is shown.
              Thread.Sleep(100);
              flag = !System.IO.File.Exists(this.LOCALPATH + "\\" + this.IBCOMMON + "\\ibwincurjobname_" + Util.StripSpecialChars(Environment.UserName) + ".txt");
            }
            catch
            {
              flag = false;
            }
            if (flag)
            {
              // ShowBackupNotification clears this flag after it shows an error popup. As a
              // result, the next finished job shows nothing and only re-arms the flag to true.
              if (this.bShowDesktopNotification)
              {
                MethodInvoker methodInvoker = (MethodInvoker) null;
                string str = string.Empty;
                this.objUtil.ReadUserProfile(this.LOCALPATH + this.IBCOMMON + "\\", this.IBWINIDRIVEINI, this.ELMERAIDRIVE, "CURRBACC", ref str);
                // A blank CURRBACC value falls back to the signed-in user name. An empty operation
                // type below defaults to "Backup".
                if (str.Trim() == "")
                  str = strUserName;
                if (string.IsNullOrEmpty(sOpType))
                  sOpType = "Backup";
                // On a worker thread the lambda, which captures the locals, runs through Invoke,
                // which blocks until the UI thread has executed it. frmNotifyBackupStatus is
                // passed by ref to ShowBackupNotificationScreen.
                if (this.InvokeRequired)
                {
                  if (methodInvoker == null)
                    methodInvoker = (MethodInvoker) (() => this.ShowBackupNotificationScreen(ref this.frmNotifyBackupStatus, str, nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, sOpType, bQuotaExceededMessage));
                  this.Invoke((Delegate) methodInvoker);
                }
                else
                  this.ShowBackupNotificationScreen(ref this.frmNotifyBackupStatus, str, nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, sOpType, bQuotaExceededMessage);
              }
              else
                this.bShowDesktopNotification = true;
            }
            flag = true;
          }
        }
    }

    /// <summary>
    /// Runs for the life of the thread: each pass sleeps 1 s, refreshes the UI culture, drives the
    /// quota timer and the tray icon from IniParams, and calls StartOrStopSync when
    /// IDRIVEAPPLICATION is 1. The first exception is logged and ends both the loop and the thread.
    /// </summary>
    private void ThreadNotifyMethod()
    {
      // Makes sure the notification form exists before any notification path uses it.
      if (this.frmNotifyBackupStatus == null)
        this.frmNotifyBackupStatus = new DesktopNotify();
      string str = "";
      int num = 0;
      try
      {
        while (true)
        {
          // The culture is reassigned on every pass, so a change to UserChosenLanguage reaches
          // strings loaded later on this thread.
          Thread.CurrentThread.CurrentUICulture = new CultureInfo(LocalizationResourceManager.Instance.UserChosenLanguage);
          Thread.Sleep(1000);
          ++this.nCount;
          ++num;
          // nCount is shared with ScheduleProgressDetails, which resets it to 0 when it reaches a
          // multiple of 10. With nCount at 5 or 10, messages are pumped here.
          if (this.nCount % 5L == 0L)
            Application.DoEvents();
          // num is local. At 50 passes, which is roughly 50 s, services are checked and num
          // restarts at 0.
          if (num%50==0)
          {
              CheckandStartServices();
              num = 0;
          }
          str = string.Empty;
          
          // Quota limiting on runs the quota timer. Otherwise the timer is stopped and the icon
          // logic below runs.
          if (this.IniParams.ContainsKey("QUOTALIMIT") && this.IniParams["QUOTALIMIT"] == "1")
          {
            this.quotatimer.Enabled = true;
            this.quotatimer.Start();
          }
          else
          {
            this.quotatimer.Stop();
            this.quotatimer.Enabled = false;
            // While sync is off, the icon is recomputed and reset on every pass.
            if (!this.bSyncEnabled)
            {
              if (this.IniParams.ContainsKey("ScheduleEmpty") && this.IniParams["ScheduleEmpty"] == "1" || this.IniParams.ContainsKey("DisableAllSchdulers") && this.IniParams["DisableAllSchdulers"] == "1")
                this.notifyIconTray.Icon = this.trayIcon_dis;
              else
                this.notifyIconTray.Icon = this.trayIcon;
              this.ResetTrayIcon();
            }
            // The static icon is set only while the animator is not running, so it does not
            // overwrite animation frames.
            if (!this.iconAnimator.Enabled)
            {
              if (this.IniParams.ContainsKey("ScheduleEmpty") && this.IniParams["ScheduleEmpty"] == "1" || this.IniParams.ContainsKey("DisableAllSchdulers") && this.IniParams["DisableAllSchdulers"] == "1")
                this.notifyIconTray.Icon = this.trayIcon_dis;
              else
                this.notifyIconTray.Icon = this.trayIcon;
            }
            if (str == LocalizationUtility.GetLocalizedMessage("MSG_SCHJOB_PRGS"))
              this.lorsaRelToolTipText = str;
          }
          if (this.IDRIVEAPPLICATION == 1)
          {
            this.StartOrStopSync();
            ++this.nPauseCount;
          }
        }
      }
      catch (Exception ex)
      {
        this.objUtil.Write_Trace("Error in Preferences.ThreadNotifyMethod: " + ex.Message);
      }
    }

    /// <summary>
    /// Looks for the NotifyUsers entry that matches sUserName, trimmed and compared
    /// case-insensitively. If CheckforBackupError reports text for it, an error popup is shown, the
    /// entry is kept and the loop stops. If there is no error, the entry is removed from
    /// NotifyUsers in both the profile and IniParams. Exceptions are logged.
    /// </summary>
    private void ShowBackupNotification()
    {
      string str = "";
      string xmldata = string.Empty;
      string[] strArray = (string[])null;
      string strTempUsrName = "";
      bool bQuotaExceededMessage = false;
      bool flag1 = false;
      try
      {
        str = this.sUserName;
        this.objUtil.ReadUserProfile(this.LOCALPATH + this.IBCOMMON + "\\", this.IBWINIDRIVEINI, this.ELMERAIDRIVE, "NotifyUsers", ref xmldata);
        if (xmldata.Trim() != "")
          strArray = xmldata.Split(new string[1] { "<<" }, StringSplitOptions.RemoveEmptyEntries);
        if (strArray != null && strArray.Length >= 0)
        {
          foreach (string str2 in strArray)
          {
            strTempUsrName = str2;
            if (!string.IsNullOrEmpty(strTempUsrName) && str.Trim().ToLower() == strTempUsrName.Trim().ToLower())
            {
              string errorString = this.CheckforBackupError(strTempUsrName);
              if (!string.IsNullOrEmpty(errorString) && errorString.Trim().Length > 0)
              {
                string strErr = string.Empty;
                this.objUtil.CheckForCancelAccount("", "", ref strErr);
                // For the account status values "E" or "C", the upgrade hint is turned off. For
                // any other status, IsShowUpgrade decides it.
                if (strErr != "E" && strErr != "C")
                {
                  // The value from getQuotaExceedMessageStatus is replaced on the next line by
                  // IsShowUpgrade's answer for the trimmed name.
                  bQuotaExceededMessage = this.getQuotaExceedMessageStatus(strTempUsrName, flag1);
                  if (!this.IsShowUpgrade(strTempUsrName.Trim(), true))
                    bQuotaExceededMessage = false;
                  else
                    bQuotaExceededMessage = true;
                }
                else
                  bQuotaExceededMessage = false;
                if (this.frmNotifyBackupStatus == null)
                  this.frmNotifyBackupStatus = new DesktopNotify();
                // Both branches perform the same five steps; the Invoke branch runs them
                // synchronously on the UI thread. Either way the loop stops after the first error
                // popup.
                if (this.InvokeRequired)
                {
                  MethodInvoker methodInvoker = (MethodInvoker) (() =>
                  {
                    this.frmNotifyBackupStatus.SetUserName(strTempUsrName);
                    this.frmNotifyBackupStatus.SetErrorMessage(errorString);
                    this.frmNotifyBackupStatus.InitialPanelSettings("errornotification", 0L, 0L, 0L, 0L, "", bQuotaExceededMessage, false);
                    this.frmNotifyBackupStatus.Show();
                    // Clearing this flag makes ShowDesktopNotification skip its next success popup
                    // once.
                    this.bShowDesktopNotification = false;
                  });
                  this.Invoke((Delegate) methodInvoker);
                  break;
                }
                this.frmNotifyBackupStatus.SetUserName(strTempUsrName);
                this.frmNotifyBackupStatus.SetErrorMessage(errorString);
                this.frmNotifyBackupStatus.InitialPanelSettings("errornotification", 0L, 0L, 0L, 0L, "", bQuotaExceededMessage, false);
                this.frmNotifyBackupStatus.Show();
                this.bShowDesktopNotification = false;
                break;
              }
              // Rebuilds the list without the matched entry, using an exact and case-sensitive
              // comparison, so duplicate copies of that entry are dropped as well. Example:
              // ["alice","bob"] with "bob" gives "<<alice".
              xmldata = "";
              if (strTempUsrName.Trim() != "")
              {
                for (int index = 0; index < strArray.Length; ++index)
                {
                  if (strTempUsrName != strArray[index])
                    xmldata = xmldata + "<<" + strArray[index];
                }
              }
              // If the list becomes empty, an empty string is written, which clears NotifyUsers.
              // The loop keeps going over the original array.
              this.objUtil.WriteUserProfile(this.LOCALPATH + this.IBCOMMON + "\\", this.IBWINIDRIVEINI, this.ELMERAIDRIVE, "NotifyUsers", xmldata);
              this.AddToIniParams("NotifyUsers", xmldata);
            }
          }
        }
      }
      catch (Exception ex)
      {
        this.objUtil.Write_Trace("Error in ShowBackupNotification() " + ex.Message);
      }
    }

    /// <summary>
    /// Does work only when nCount is a multiple of 10, and otherwise returns "". When it does run,
    /// it returns the next schedule text, or MSG_SCHJOB_PRGS while a scheduled backup runs, or
    /// MSG_BKP_PAUSE when PAUSEBACKUP_SCH is "1". bOnceCall becomes true the first time
    /// bpReceiveCall is seen during a run, and becomes false again once no backup is running.
    /// </summary>
    private string ScheduleProgressDetails(ref bool bOnceCall)
    {
      string str1 = "";
      string str2 = "";
      try
      {
        if (this.nCount % 10L == 0L)
        {
          str1 = this.GetNextImmediateSchedulerData(this.sUserName);
          if (str1.Trim() != "")
            str2 = str1;
          if (this.CheckforSchduleBackupStatus())
          {
            if (this.bpReceiveCall && !bOnceCall)
            {
              this.bpReceiveCall = false;
              bOnceCall = true;
            }
            str2 = LocalizationUtility.GetLocalizedMessage("MSG_SCHJOB_PRGS");
            string strEnableSch = string.Empty;
            this.objUtil.ReadUserProfile(this.LOCALPATH + this.IBCOMMON + "\\", this.IBWINIDRIVEINI, this.ELMERAIDRIVE, "PAUSEBACKUP_SCH", ref strEnableSch);
            if (strEnableSch == "1")
              str2 = LocalizationUtility.GetLocalizedMessage("MSG_BKP_PAUSE");
            // While a scheduled backup is running and bpReceiveCall is false, pReceiveMsg is
            // called on every checked pass.
            if (!this.bpReceiveCall)
              this.pReceiveMsg(IntPtr.Zero, false);
          }
          else
          {
            // With no scheduled backup running, the balloon text is cleared, the progress form is
            // hidden and both call flags are reset.
            this.strBalloonTipText = "";
            if (this.frmProgress.Visible)
              this.frmProgress.Hide();
            bOnceCall = false;
            this.bpReceiveCall = false;
          }
          // Resetting nCount here also restarts the counter that ThreadNotifyMethod increments.
          this.nCount = 0L;
        }
        return str2;
      }
      catch (Exception ex)
      {
        // The full exception text is traced here, including the stack, unlike the message-only
        // traces elsewhere.
        this.objUtil.Write_Trace("Error in ScheduleProgressDetails, Reason: " + ex.ToString());
        return "";
      }
    }

    /// <summary>
    /// Inserts the key or overwrites its value. A failure is logged and otherwise ignored.
    /// </summary>
    private void AddToIniParams(string Key, string value)
    {
      try
      {
        if (this.IniParams.ContainsKey(Key))
          this.IniParams[Key] = value;
        else
          this.IniParams.Add(Key, value);
      }
      catch (Exception ex)
      {
        this.objUtil.Write_Trace("Error in AddToIniParams: " + ex.Message);
      }
    }

    /// <summary>
    /// Maps the localized display text to a fixed English value, for example "Real-time" or "10
    /// Minutes", so the stored value does not depend on the language. If CMB_FREQ_ITEM_MINS yields
    /// the same text for 10, 30 and 60, the second Add throws because the keys are duplicates.
    /// </summary>
    private void LoadCDPFrequencyComboItems()
    {
      this.dictCDPFrequencyItems = new Dictionary<string, string>();
      string localizationString = LocalizationUtility.GetLocalizationString("CMB_FREQ_ITEM_MINS");
      this.dictCDPFrequencyItems.Add(LocalizationUtility.GetLocalizationString("CMB_FREQ_ITEM_REALTIME"), "Real-time");
      this.dictCDPFrequencyItems.Add(string.Format(localizationString, (object) 10), string.Format("{0} Minutes", (object) 10));
      this.dictCDPFrequencyItems.Add(string.Format(localizationString, (object) 30), string.Format("{0} Minutes", (object) 30));
      this.dictCDPFrequencyItems.Add(string.Format(localizationString, (object) 60), string.Format("{0} Minutes", (object) 60));
      // The handler is detached while DataSource is replaced, so the selection change caused by
      // rebinding does not run cmbCDPFreq_SelectedIndexChanged.
      this.cmbCDPFreq.SelectedIndexChanged -= new EventHandler(this.cmbCDPFreq_SelectedIndexChanged);
      // The BindingSource enumerates KeyValuePair items, which is why DisplayMember is "Key" and
      // ValueMember is "Value".
      this.cmbCDPFreq.DataSource = (object) new BindingSource((object) this.dictCDPFrequencyItems, (string) null);
      this.cmbCDPFreq.DisplayMember = "Key";
      this.cmbCDPFreq.ValueMember = "Value";
      this.cmbCDPFreq.SelectedIndexChanged += new EventHandler(this.cmbCDPFreq_SelectedIndexChanged);
    }

    /// <summary>
    /// Sets IDRIVEAPPLICATION to 1, shows the CDP frequency controls, hides versioning and
    /// mirroring, then stacks the controls top-down. Each control is placed relative to the Bottom
    /// or Right of one placed before it, so moving a statement shifts everything after it. Sections
    /// are 35 px apart, and later rows use genPanlLabelsHeight. Example: chkCDP sits at y=10, and
    /// lblCDPFreq sits at chkCDP.Bottom+10.
    /// </summary>
    private void AlignControlsByApplication()
    {
      this.IDRIVEAPPLICATION = 1;
      this.lblCDPFreq.Show();
      this.cmbCDPFreq.Show();
      this.chkVer.Hide();
      this.pictVerHelp.Hide();
      this.pnlMirrRel.Visible = false;
      this.chkCDP.Location = new Point(20, 10);
      this.pictCDPHelp.Location = new Point(this.chkCDP.Right + 8, this.chkCDP.Top + 2);
      this.lblCDPFreq.Location = new Point(this.chkCDP.Left + 15, this.chkCDP.Bottom + 10);
      this.cmbCDPFreq.Location = new Point(this.lblCDPFreq.Right + 5, this.lblCDPFreq.Top - 4);
      this.chkVSSforOPenfiles.Location = new Point(20, this.cmbCDPFreq.Bottom + 35);
      this.pictOpenFile.Location = new Point(this.chkVSSforOPenfiles.Right + 1, this.chkVSSforOPenfiles.Top + 2);
      this.lblCache.Location = new Point(this.chkVSSforOPenfiles.Left + 15, this.chkVSSforOPenfiles.Bottom + 10);
      this.txtVSStemppath.Location = new Point(this.lblCache.Right + 4, this.lblCache.Top - 2);
      this.btnVSStemppath.Location = new Point(this.txtVSStemppath.Right + 6, this.txtVSStemppath.Top - 2);
      this.pictOpenFileBrowse.Location = new Point(this.btnVSStemppath.Right + 4, this.btnVSStemppath.Top + 6);
      this.chkMultiPC.Location = new Point(20, this.txtVSStemppath.Bottom + 35);
      this.pictMPC.Location = new Point(this.chkMultiPC.Right + 1, this.chkMultiPC.Top + 2);
      this.lblMPC1.Location = new Point(36, this.chkMultiPC.Bottom + 8);
      this.textBox_MPC.Location = new Point(this.lblMPC1.Right + 2, this.lblMPC1.Top - 3);
      this.lblMPC2.Location = new Point(this.textBox_MPC.Right + 2, this.lblMPC1.Top);
      this.chk7DaysAlert.Location = new Point(20, this.textBox_MPC.Bottom + 35);
      this.UpDnNotify.Location = new Point(this.chk7DaysAlert.Right + 5, this.chk7DaysAlert.Top - 1);
      this.lblAlertMsg.Location = new Point(this.UpDnNotify.Right + 10, this.chk7DaysAlert.Top);
      this.pictAlert7days.Location = new Point(this.lblAlertMsg.Right + 3, this.lblAlertMsg.Top + 2);
      this.chkshutdown.Location = new Point(20, this.chk7DaysAlert.Bottom + this.genPanlLabelsHeight);
      this.chkSleepMode.Location = new Point(20, this.chkshutdown.Bottom + this.genPanlLabelsHeight);
      this.pictSleepModeHelp.Location = new Point(this.chkSleepMode.Right + 1, this.chkSleepMode.Top + 2);
      this.chkRestoreDest.Location = new Point(20, this.chkSleepMode.Bottom + this.genPanlLabelsHeight);
      this.pictRestoreHelp.Location = new Point(this.chkRestoreDest.Right + 1, this.chkRestoreDest.Top + 2);
      // The text is set before the box is placed and before pictMultiProfileHelp reads
      // chkMultiProfile.Right, so the help icon follows the width of the new text if the box sizes
      // to it.
      this.chkMultiProfile.Text = string.Format(LocalizationUtility.GetLocalizedMessage("CHKMULTIPROFILE"), (object) Util.StripSpecialChars(Environment.UserName));
      this.chkMultiProfile.Location = new Point(20, this.chkRestoreDest.Bottom + this.genPanlLabelsHeight);
      this.pictMultiProfileHelp.Location = new Point(this.chkMultiProfile.Right + 1, this.chkMultiProfile.Top + 2);
      // This must follow the chkMultiProfile and chkRestoreDest placement, because it reads their
      // Bottom values.
      this.AlignAutoUpdateControl();
      this.tab_PrefTabCntrl.SetControlType(TabControlTypes.Prefences);
    }

    /// <summary>
    /// Places the auto-update check box under chkMultiProfile when that box is visible, and under
    /// chkRestoreDest otherwise, then puts its help icon just to the right.
    /// </summary>
    private void AlignAutoUpdateControl()

    {
        if (this.chkMultiProfile.Visible)
            this.chkEnableAutoUpdate.Location = new Point(20, this.chkMultiProfile.Bottom + this.genPanlLabelsHeight);
        else
            this.chkEnableAutoUpdate.Location = new Point(20, this.chkRestoreDest.Bottom + this.genPanlLabelsHeight);
        this.pictEnableAutoUpdate.Location = new Point(this.chkEnableAutoUpdate.Right + 1, this.chkEnableAutoUpdate.Top + 2);
    }

    /// <summary>
    /// Snaps help icons and the alert row to the right edges of their labels. It runs after
    /// AlignControlsByApplication in Preferences_Load, so its positions win. For example,
    /// UpDnNotify ends up at chk7DaysAlert.Right without the earlier 5 px gap.
    /// </summary>
    private void AlignCommonControls()
    {
      this.UpDnNotify.Left = this.chk7DaysAlert.Left + this.chk7DaysAlert.Width;
      this.lblAlertMsg.Left = this.UpDnNotify.Left + this.UpDnNotify.Width;
      this.pictAlert7days.Left = this.lblAlertMsg.Right;
      this.pictCDPHelp.Left = this.chkCDP.Right;
      this.pictMapDriveHelp.Left = this.lblMapDriveSetup.Right;
      this.pictMapSetupHelp.Left = this.chkAuthentication.Right;
      this.pictProxy.Left = this.lblProxyDetails.Right;
      this.pictBW.Left = this.lblBWThrottle.Right;
      this.pictExclHelp.Left = this.lblExclTitle.Right;
    }

    /// <summary>
    /// Sizes or hides the form, checks write permission, fills texts and user details, and sets the
    /// upgrade controls by account type. On its first call it starts the notify thread and hooks
    /// the window procedure. It then loads INI details and binds languages. An exception is logged,
    /// and the steps after it are skipped.
    /// </summary>
    private void Preferences_Load(object sender, EventArgs e)
    {
      try
      {
        bool ibCalled = true;
        // The option is trimmed and lowercased, then matched against "min", "mini" or
        // "mininstall". "senderr" matches anywhere in any case, so "/SendErr" also hides the form
        // at zero size, and no tab is opened later.
        if (this.m_Options.Trim().ToLower() == "min" || this.m_Options.Trim().ToLower() == "mini" || ( this.m_Options.Trim().ToLower()=="mininstall" || this.m_Options.Trim().IndexOf("senderr", StringComparison.InvariantCultureIgnoreCase) >= 0))
        {
          ibCalled = false;
          this.Hide();
          this.MinimumSize = new Size(0, 0);
          this.Size = new Size(0, 0);
        }
        else
        {
          this.MinimumSize = new Size(793, 545);
          this.Size = new Size(793, 545);
        }
        bool permission = this.objUtil.CheckUserWritePermission("tray");
        if (!permission)
          this.ApplicationClose();
        this.lbl_Version_Pref.Text = "v" + Util.GetAppVersion() + "  " + Util.GetReleaseDate();
        ResourceDictionary.Resources.GetResource("Title");
        this.AlignControlsByApplication();
        this.mnuLaunchBriveDor.Text = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_START"), (object) this.strPortable);
        this.mnuQuit.Text = LocalizationUtility.GetLocalizedMessage("MSG_QUIT") + this.strPortable + LocalizationUtility.GetLocalizedMessage("MSG_TRAY");
        this.mnuCheckForUpdate.ToolTipText = LocalizationUtility.GetLocalizedMessage("MSG_UPGRADE_LATEST") + this.strPortable;
        this.AlignCommonControls();
        this.AlignUpdateControls();
        this.txtProxyPassword.UseSystemPasswordChar = true;
        this.txtMapPassword.UseSystemPasswordChar = true;
        this.m_BriveDorLogo = (Image) Properties.Resources.ide_pref_logo;
        this.sUserName = string.Empty;
        this.objUtil.ReadUserProfile(this.LOCALPATH + this.IBCOMMON + "\\", this.IBWINIDRIVEINI, this.ELMERAIDRIVE, "UserName", ref this.sUserName);
        this.lblAppUsername.Text = this.sUserName.Trim();
        this.frmProgress.UserName = this.sUserName;
        this.ShowNotificMsg();
        string strUsrAccType = string.Empty;
        this.objUtil.ReadUserProfile(this.LOCALPATH + this.IBCOMMON + "\\" + this.sUserName.Trim() + "\\", this.IBWINSERVERINI, this.ELMERAIDRIVE, "ACCTYPE", ref strUsrAccType);
        // Only the exact, case-sensitive value "IBWIN" sets bIsRSyncUser.
        this.bIsRSyncUser = !(strUsrAccType == "IBWIN") ? false : true;
        this.mnuReferral.Visible = true;
        // A sub-account hides upgrade and referral, and lblChangePswd's right edge is aligned to
        // the button's right edge. In the other branches the label sits 10 px left of the button.
        // When the quota is exceeded, AppID "2" or "3" leaves the button's visibility unchanged.
        if (this.CheckforSubAccount(this.sUserName.Trim()))
        {
          this.btnUpgrade.Visible = false;
          this.lblChangePswd.Left = this.btnUpgrade.Right - this.lblChangePswd.Width;
          this.mnuQuotaUpgrade.Visible = false;
          this.mnuReferral.Visible = false;
          this.toolStripMenuItem5.Visible = false;
        }
        else if (this.getQuotaExceedMessageStatus(this.sUserName.Trim(), this.CheckforQuotaExceed(this.sUserName.Trim())))
        {
          if (this.AppID != "2" && this.AppID != "3")
            this.btnUpgrade.Visible = true;
          this.lblChangePswd.Left = this.btnUpgrade.Left - this.lblChangePswd.Width - 10;
          this.mnuQuotaUpgrade.Visible = true;
          this.mnuQuotaUpgrade.Enabled = true;
        }
        else
        {
          this.btnUpgrade.Visible = true;
          this.lblChangePswd.Left = this.btnUpgrade.Left - this.lblChangePswd.Width - 10;
          this.btnUpgrade.Visible = true;
          this.mnuQuotaUpgrade.Visible = true;
          this.mnuQuotaUpgrade.Enabled = true;
        }
        this.objUtil.WriteUserProfile(this.LOCALPATH + this.IBCOMMON + "\\", this.IBWINIDRIVEINI, this.ELMERAIDRIVE, "MultiPC", "1");
        this.wifiDetails = this.objUtil.GetWifiDetails();
        if (ibCalled)
        {
          string status1 = "";
          this.objUtil.ReadUserProfile(this.LOCALPATH + this.IBCOMMON + "\\", this.IBWINIDRIVEINI, this.ELMERAIDRIVE, "Loggedin", ref status1);
          // A "Loggedin" value of exactly "1" opens tab 0. Any other value opens tab 3.
          if (status1 == "1")
            this.OpenSelectedTab(0);
          else
            this.OpenSelectedTab(3);
        }
        this.LoadTrayImages();
        // bLoadCalled limits the notify thread and the window hook to the first Load, even if Load
        // runs again.
        if (!this.bLoadCalled)
        {
          this.bLoadCalled = true;
          if (this.IDRIVEAPPLICATION == 1 || this.IDRIVEAPPLICATION == 4)
          {
            Thread thread = new Thread(new ThreadStart(this.ThreadNotifyMethod));
            thread.CurrentUICulture = new CultureInfo(LocalizationResourceManager.Instance.UserChosenLanguage);
            thread.Start();
            Thread.Sleep(10);
          }
          else
            this.notifyIconTray.Text = this.strPortable;
          this.newWndProc = new Preferences.Win32WndProc(this.fWindowProc);
          this.pHook();
        }
        this.LoadIniDetails();
        // LoadIniDetails runs first, so this check sees whatever IDRIVEAPPLICATION holds after it,
        // not only the 1 set by AlignControlsByApplication.
        if (this.IDRIVEAPPLICATION == 2 || this.IDRIVEAPPLICATION == 3)
        {
          this.notifyIconTray.Text = this.strPortable;
          this.lblChangePswd.Visible = false;
          this.mnuBriveDorWebsite.Visible = false;
          this.mnuCDP.Visible = false;
          this.pnlMirrRel.Hide();
        }
        this.BindLanguages();
      }
      catch (Exception ex)
      {
        this.objUtil.Write_Trace("Error in preference load : " + ex.Message);
      }
    }
  }
}
