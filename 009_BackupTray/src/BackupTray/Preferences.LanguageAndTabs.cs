// Preferences piece: the fields, user32 imports, methods and designer-wired handlers that the other pieces use and none defines.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using IDComponent.AppResource;
using IDComponent.Localization;
using IDComponent.Scheduler;
using IDComponent.TCP;
using IDComponent.Utility;
using UserControls;
using UserControls.Utility;
using Timer = System.Windows.Forms.Timer;

namespace BackupTray
{
    public partial class Preferences : Form
    {
        #region Win32

        /// <summary>
        /// The user32 imports below take window handles as int, so callers cast an IntPtr handle
        /// down, as OpenSendErrReport does with (Int32)frmSendReport.Handle before calling
        /// SetForegroundWindow.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern int CallWindowProc(int lpPrevWndFunc, int hWnd, int Msg, IntPtr wParam, IntPtr lParam);
        /// <summary>
        /// Returns 0 when no top-level window matches; passing null for the class name matches
        /// windows of any class, so OpenSendErrReport finds the report window by its title alone.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int FindWindow(string lpClassName, string lpWindowName);
        [DllImport("user32.dll")]
        public static extern bool SetForegroundWindow(int hWnd);
        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);
        [DllImport("user32.dll")]
        public static extern bool ShowWindow(int hWnd, int nCmdShow);
        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();

        /// <summary>
        /// Windows message whose lParam points to a COPYDATASTRUCT, the type held in dt_struct.
        /// </summary>
        private const int WM_COPYDATA = 0x4A;
        /// <summary>
        /// Index that SetWindowLong uses to replace a window's procedure; the previous procedure's
        /// address is the kind of value lpPrevWndProc holds for CallWindowProc.
        /// </summary>
        private const int GWL_WNDPROC = -4;
        /// <summary>
        /// Windows message for a left-button press in a window's non-client area; it is public so
        /// other forms can send it.
        /// </summary>
        public const int WM_NCLBUTTONDOWN = 0xA1;

        #endregion

        #region Fields

        private bool _NoMirrorPath = false;
        private bool bBallonVisible = false;
        private bool bCallfromThread = false;
        private bool bEmptySch = false;
        private bool bFromMainUI = false;
        private bool bIsRSyncUser = false;
        private bool bIsSyncEnabled = false;
        private bool bIsSyncFolderChanged = false;
        /// <summary>
        /// Read by InitializeSync to choose between asking the sync process for its state and
        /// showing the paused text, and flipped by PauseResumeSync after it has saved and sent the
        /// new state.
        /// </summary>
        private bool bIsSyncPaused = false;
        private bool bIsSyncQuotaExceed = false;
        private bool bIsSyncUptoDate = false;
        private bool bLoadCalled = false;
        private bool bLockSyncWrite = false;
        private bool bNoSchEvent = false;
        private bool bPauseUpdateFlag = false;
        private bool bShowSyncToolTip = false;
        private bool bSyncEnabled = false;
        private bool bSyncLoggedInStatus = false;
        private bool bpReceiveCall = false;
        private bool isMenuVisible = false;
        private bool m_WindowMaximized = false;
        /// <summary>
        /// Guards the settings handlers: while it is false, values that the load puts into the
        /// controls fire their change events without being written back to the profile files.
        /// </summary>
        private bool IsLoadComplete = false;

        private Dictionary<string, string> dictCDPFrequencyItems = new Dictionary<string, string>();
        private DateTime dtPrvStatus = DateTime.Now;
        /// <summary>
        /// Buffer of the structure that a WM_COPYDATA message carries.
        /// </summary>
        private COPYDATASTRUCT dt_struct = new COPYDATASTRUCT();
        private Form frmNotifyArea = null;
        private DesktopNotify frmNotifyBackupStatus = null;
        // Made with the form: the monitor thread reads it from Preferences_Load, before InitializeSync runs.
        private Timer iconAnimator = new Timer();
        /// <summary>
        /// Frame counter for iconAnimator_Tick; the frame shown is this value modulo the image
        /// count, and the counter wraps to 0 at 50000.
        /// </summary>
        private int syncImageIndex = 0;
        private int lpPrevWndProc = 0;
        private Image m_BriveDorLogo = null;
        private Bitmap MyBitmap = null;
        private long nCount = 0;
        private int nDefaultCount = 0;
        private int nPauseCount = 0;
        private Win32WndProc newWndProc = null;
        private object wifiDetails = null;

        //Sync pipes and sync sub menu
        private IDComponent.NamedPipes.NamedPipe pipeSyncListner = null;
        /// <summary>
        /// Sends commands to the sync process over the pipe named SyncReceiver&lt;user&gt;2; it
        /// stays null until InitializeSync runs, so PauseResumeSync checks it before sending.
        /// </summary>
        private CSNamedPipeClient.NativeNamedPipeClient pipeSyncSender = null;
        /// <summary>
        /// The sync sub menu items exist from the form's construction, but their texts, handlers
        /// and their place under mnuBriveDorSync are set only in InitializeSync.
        /// </summary>
        private ToolStripMenuItem mnuSyncPause = new ToolStripMenuItem();
        private ToolStripMenuItem mnuSyncProgress = new ToolStripMenuItem();
        private ToolStripMenuItem mnuSyncQuota = new ToolStripMenuItem();
        private ToolStripMenuItem mnuSyncRecentFiles = new ToolStripMenuItem();
        private ToolStripMenuItem mnuSyncReinitialize = new ToolStripMenuItem();
        private ToolStripMenuItem mnuSyncUnlinkLogout = new ToolStripMenuItem();

        #endregion

        #region Forms and windows

        /// <summary>
        /// Short form of UpdateForms that passes false as its second argument.
        /// </summary>
        private void UpdateForms(string msg)
        {
            UpdateForms(msg, false);
        }

        /// <summary>
        /// Re-renders the localized texts of the window and its menus.
        /// </summary>
        private void RerenderWindow()
        {
            try
            {
                // The window's controls are rendered first, then the context menus, and the start
                // item's text is formatted last because RenderControls does not build the
                // strPortable part.
                LocalizationUtility.RenderControls((Control)this);
                RefreshContextMenuStrips();
                // MSG_START is a format string whose {0} takes strPortable.
                mnuLaunchBriveDor.Text = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_START"), strPortable);
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.RerenderWindow: " + ex.Message);
            }
        }

        /// <summary>
        /// Places the version label and the logo above the check-for-update button.
        /// </summary>
        private void AlignUpdateControls()
        {
            // Stacks upward with 2-pixel gaps: a button at Top 300 and a label 15 high put the
            // label at 283; a logo 40 high then lands at 241.
            this.lbl_Version_Pref.Top = this.btnCheckUpdate.Top - (this.lbl_Version_Pref.Height + 2);
            this.pict_Logo.Top = this.lbl_Version_Pref.Top - (this.pict_Logo.Height + 2);
        }

        /// <summary>
        /// Brings an open error report window to the front, or shows this process's form.
        /// </summary>
        private void OpenSendErrReport()
        {
            try
            {
                // Looks for an already open report window by its title; 0 means there is none, so
                // a form of this process is created or shown instead.
                int windowHandle = FindWindow(null, "SendErrorReport");
                if (windowHandle == 0)
                {
                    // A closed form is disposed, so it is made again; the "senderr" start option
                    // passes "FromMain" to the new form, any other option passes an empty string.
                    if (frmSendReport == null || frmSendReport.IsDisposed)
                        frmSendReport = new SendErrorReport(m_Options == "senderr" ? "FromMain" : "");
                    frmSendReport.StartPosition = FormStartPosition.CenterScreen;
                    LocalizationUtility.RenderControls((Control)frmSendReport);
                    frmSendReport.Show();
                    frmSendReport.Activate();
                    // Show and Activate alone may leave the form behind other windows, so it is
                    // also pushed to the foreground by its handle.
                    SetForegroundWindow((Int32)frmSendReport.Handle);
                }
                else
                {
                    SetForegroundWindow(windowHandle);
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Tray - Error in OpenSendErrReport, Reason: " + ex.Message);
            }
        }

        private void Preferences_Shown(object sender, EventArgs e)
        {
            // Preferences_Load opens the General or Network tab; the tab options keep their tab.
            // Preferences_Load gives the hidden starts a zero size; Mono shows the minimized senderr start at its full size.
            if (this.MinimumSize.Width == 0 && this.WindowState == FormWindowState.Minimized)
            {
                this.WindowState = FormWindowState.Normal;
                this.Size = new Size(0, 0);
            }
            else if (m_Options.Trim().ToLower() == "proxytab")
                tab_PrefTabCntrl.SelectedIndex = 3;
            else if (m_Options.Trim().ToLower() == "excltab")
                tab_PrefTabCntrl.SelectedIndex = 1;
        }

        /// <summary>
        /// Selecting fires before the tab changes, so the exclude list is saved on every attempt to
        /// leave a tab, including the first switch after load.
        /// </summary>
        private void tab_PrefTabCntrl_Selecting(object sender, TabControlCancelEventArgs e)
        {
            // Switching tabs saves a changed exclude list.
            SaveExcludes();
        }

        private void tab_PrefTabCntrl_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Tooltips set on the previous tab's controls are dropped so none stays on screen
            // after the switch, and the form repaints.
            toolTip1.RemoveAll();
            this.Invalidate();
        }

        #endregion

        #region Languages

        /// <summary>
        /// Language codes offered in the combo: the "Languages" resource, comma separated.
        /// </summary>
        private List<string> AvailableLanguages()
        {
            // An empty or missing resource falls back to English alone, so the combo always has at
            // least one entry.
            string strCodes = ResourceDictionary.Resources.GetResource("Languages");
            if (string.IsNullOrEmpty(strCodes)) strCodes = "en-US";
            // Empty pieces are dropped and the rest trimmed: "en-US, fr-FR,," gives ["en-US",
            // "fr-FR"]; this order is the combo's order, which
            // cmbChooseLanguages_SelectedIndexChanged relies on to map an index back to a code.
            return strCodes.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(c => c.Trim()).ToList();
        }

        /// <summary>
        /// Fills the language combo and selects the chosen language.
        /// </summary>
        private void BindLanguages()
        {
            try
            {
                // The handler is detached while the combo is refilled, so clearing it and setting
                // the selection cannot call ChangeApplicationLanguage.
                cmbChooseLanguages.SelectedIndexChanged -= new EventHandler(cmbChooseLanguages_SelectedIndexChanged);
                cmbChooseLanguages.Items.Clear();
                foreach (string code in AvailableLanguages())
                {
                    // The combo shows each language's own name; a code that CultureInfo does not
                    // know throws, and the catch leaves the combo filled only up to that code.
                    cmbChooseLanguages.Items.Add(new CultureInfo(code).NativeName);
                }
                string current = LocalizationResourceManager.Instance.UserChosenLanguage;
                // IndexOf is an exact, case-sensitive match against the saved code.
                int idx = AvailableLanguages().IndexOf(current);
                // An unknown saved language selects the first entry, or nothing on an empty combo;
                // with the handler detached this selection does not change the language.
                cmbChooseLanguages.SelectedIndex = idx >= 0 ? idx : (cmbChooseLanguages.Items.Count > 0 ? 0 : -1);
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.BindLanguages: " + ex.Message);
            }
            finally
            {
                // Reattached in finally so the combo keeps reacting to the user even when filling
                // failed.
                cmbChooseLanguages.SelectedIndexChanged += new EventHandler(cmbChooseLanguages_SelectedIndexChanged);
            }
        }

        private void cmbChooseLanguages_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cmbChooseLanguages.SelectedIndex < 0) return;
            // The combo index is mapped back through a fresh call of AvailableLanguages, which
            // returns the same order as when the combo was filled.
            string code = AvailableLanguages()[cmbChooseLanguages.SelectedIndex];
            // Picking the language already in use does nothing, which also keeps BindLanguages'
            // own selection after a remote change from sending it back.
            if (code != LocalizationResourceManager.Instance.UserChosenLanguage)
                ChangeApplicationLanguage(code, false);
        }

        /// <summary>
        /// Saves the language, re-renders the windows and, when the change is made here, tells the
        /// service so the other programs follow.
        /// </summary>
        private void ChangeApplicationLanguage(string strLanguage, bool bFromRemote)
        {
            try
            {
                if (string.IsNullOrEmpty(strLanguage)) return;
                // Called from a thread other than the form's, the method re-invokes itself on the
                // form's thread with the same arguments and returns.
                if (this.InvokeRequired)
                {
                    this.Invoke(new MethodInvoker(delegate () { ChangeApplicationLanguage(strLanguage, bFromRemote); }));
                    return;
                }
                // The choice is saved to the common profile before the in-memory state changes, so
                // it holds for the next start even if rendering fails.
                objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "CurrentLanguage", strLanguage);
                // The previous language is kept before it is overwritten.
                LocalizationResourceManager.Instance.UserChosenPrevLanguage = LocalizationResourceManager.Instance.UserChosenLanguage;
                LocalizationResourceManager.Instance.UserChosenLanguage = strLanguage;
                // Only the current (UI) thread's culture changes; other threads keep theirs.
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(strLanguage);
                // English gives an empty code; otherwise the part after the first '-' plus "/":
                // "fr-FR" gives "FR/", while a code without '-' keeps all of it, "de" giving
                // "de/".
                strCurLanguageCode = strLanguage == "en-US" ? string.Empty : strLanguage.Substring(strLanguage.IndexOf('-') + 1).Trim() + "/";
                RerenderWindow();
                RefreshTrayForms();
                // Only a change made in this window is sent to the service; a change that came
                // from it is not sent back, and nothing is sent while the service is stopped.
                if (!bFromRemote && !ServiceStopped)
                    TCPClientWrapper.Instance.SendMessage(new TCPCommand(Commands.CHANGELANGUAGE, strLanguage));
                // A remote change refills the combo so it shows the new language; the handler is
                // detached during the refill, so this does not call back in.
                if (bFromRemote)
                    BindLanguages();
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.ChangeApplicationLanguage: " + ex.Message);
            }
        }

        #endregion

        #region Sync

        /// <summary>
        /// Opens the sync status pipe (id_sync writes to SyncReceiver&lt;user&gt;), makes the sender for
        /// SyncReceiver&lt;user&gt;2 and builds the sync sub menu items.
        /// </summary>
        private void InitializeSync()
        {
            try
            {
                // Each animation frame lasts 200 ms; the timer itself exists from construction,
                // and only its interval and Tick handler are set here.
                this.iconAnimator.Interval = 200;
                this.iconAnimator.Tick += new EventHandler(iconAnimator_Tick);

                mnuSyncRecentFiles.Text = LocalizationUtility.GetLocalizedMessage("MENU_SYNC_RECENT_FILES");
                mnuSyncRecentFiles.MouseHover += new EventHandler(mnuSyncRecentFiles_MouseHover);
                mnuSyncPause.Click += new EventHandler(delegate (object s, EventArgs a) { PauseResumeSync(); });
                mnuSyncProgress.Visible = false;
                mnuSyncQuota.Click += new EventHandler(mnuSyncQuota_Click);
                mnuSyncQuota.Visible = false;
                mnuSyncReinitialize.Text = LocalizationUtility.GetLocalizedMessage("MENU_SYNC_REINITIALIZE");
                mnuSyncReinitialize.Click += new EventHandler(mnuSyncReinitialize_Click);
                mnuSyncUnlinkLogout.Text = LocalizationUtility.GetLocalizedMessage("MENU_SYNC_UNLINK");
                mnuSyncUnlinkLogout.Click += new EventHandler(mnuSyncUnlinkLogout_Click);
                // The sub menu order is progress, pause, recent files, quota, reinitialize,
                // unlink; progress and quota start hidden.
                mnuBriveDorSync.DropDownItems.AddRange(new ToolStripItem[] { mnuSyncProgress, mnuSyncPause, mnuSyncRecentFiles, mnuSyncQuota, mnuSyncReinitialize, mnuSyncUnlinkLogout });

                string strUser = Util.CurrentUser(LOCALPATH);
                pipeSyncListner = new IDComponent.NamedPipes.NamedPipe();
                // Listens on \\.\pipe\SyncReceiver followed by the current user's name; incoming
                // data goes to pipeSyncListner_DataReceived.
                pipeSyncListner.PipeName = @"\\.\pipe\" + string.Format("SyncReceiver{0}", strUser);
                pipeSyncListner.DataReceived += pipeSyncListner_DataReceived;
                pipeSyncListner.Start();

                pipeSyncSender = new CSNamedPipeClient.NativeNamedPipeClient();
                // The sender's pipe is the listener's name with "2" appended.
                pipeSyncSender.PipeName = @"\\.\pipe\" + string.Format("SyncReceiver{0}", strUser) + "2";
                // While running, the sync process is asked for its state; while paused, the paused
                // text is shown locally, in the same form PauseResumeSync uses.
                if (!bIsSyncPaused)
                {
                    pipeSyncSender.SendMessage("TBIPC105");
                }
                else
                {
                    ParseSyncMessage("1063" + "||" + LocalizationUtility.GetLocalizedMessage("PAUSED"));
                }
                string strProcID = string.Empty;
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, "Sync", "SyncProcID", ref strProcID);
                // A missing or non-numeric SyncProcID leaves nSyncProcessID at -1.
                if (string.IsNullOrEmpty(strProcID) || !int.TryParse(strProcID, out nSyncProcessID))
                {
                    nSyncProcessID = -1;
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.InitializeSync : " + ex.Message);
            }
        }

        /// <summary>
        /// Steps the tray icon through the sync animation frames.
        /// </summary>
        private void iconAnimator_Tick(object sender, EventArgs e)
        {
            try
            {
                // With no images the modulo below would divide by zero, so the tick does nothing.
                if (imglstTrayIcons.Images.Count == 0) return;
                // The modulo keeps the index inside the image list whatever the counter's value.
                Bitmap frame = (Bitmap)imglstTrayIcons.Images[syncImageIndex % imglstTrayIcons.Images.Count];
                notifyIconTray.Icon = Icon.FromHandle(frame.GetHicon());
                // The counter wraps so it never grows without bound; 50000 divides evenly by
                // counts such as 5 or 8, so for those the frame order carries on across the wrap.
                syncImageIndex = (syncImageIndex + 1) % 50000;
            }
            catch { }
        }

        /// <summary>
        /// Pauses a running sync or resumes a paused one; the saved flag and the command sent read
        /// the state before it flips.
        /// </summary>
        private void PauseResumeSync()
        {
            try
            {
                // The saved flag and the command use the negation of the current state, that is
                // the state after the flip, which happens only afterwards.
                Sync.UserSettingsReaderWriter.SetConfigurationValue(strSyncConfigFile, Sync.ConfigurationKey.SYNCPAUSE, (!bIsSyncPaused).ToString());
                if (null != pipeSyncSender)
                {
                    // The command sent depends on whether the sync is being paused or resumed.
                    pipeSyncSender.SendMessage((!bIsSyncPaused) ? "TBIPC101" : "TBIPC102");
                }
                bIsSyncPaused = (!bIsSyncPaused);
                // Once paused, the paused text is shown; on resume the last sync message is shown
                // again, or, when there is none, two default messages in turn.
                if (bIsSyncPaused)
                {
                    ParseSyncMessage("1063" + "||" + LocalizationUtility.GetLocalizedMessage("PAUSED"));
                }
                else if (!string.IsNullOrEmpty(strLastMessage))
                {
                    ParseSyncMessage("1061||" + strLastMessage);
                }
                else
                {
                    ParseSyncMessage("1061");
                    ParseSyncMessage("1014");
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.PauseResumeSync : " + ex.Message);
            }
        }

        #endregion

        #region Services and schedules

        /// <summary>
        /// Starts the service programs when the service exe is not running.
        /// </summary>
        private void CheckandStartServices()
        {
            try
            {
                // The install and start programs run only when the service exe is not found
                // running.
                if (!Util.IsExeRunning(ResourceDictionary.Resources.GetResource("SERVICEEXE"), false))
                {
                    string strInstall = ResourceDictionary.Resources.GetResource("INSTALLSERVICE");
                    string strStart = ResourceDictionary.Resources.GetResource("STARTSERVICE");
                    // Each program is launched only when its resource name is not empty and the
                    // file exists in the program folder; the 200 ms pause lets the install step
                    // begin before the start step.
                    if (strInstall.Length > 0 && File.Exists(FILEPATHNAME + strInstall))
                        Process.Start(FILEPATHNAME + strInstall);
                    Thread.Sleep(200);
                    if (strStart.Length > 0 && File.Exists(FILEPATHNAME + strStart))
                        Process.Start(FILEPATHNAME + strStart);
                }
            }
            catch (Exception ex)
            {
                // A failed launch records the time in ProcessRestartTimer.
                ProcessRestartTimer = DateTime.Now;
                objUtil.Write_Trace("Tray - Error in Preferences.CheckandStartServices, Reason: " + ex.Message);
            }
        }

        /// <summary>
        /// Text for the next scheduled job of the user, or the no-schedule message.
        /// </summary>
        private string GetNextImmediateSchedulerData(string sUsername)
        {
            string sDateTime = string.Empty, sDate = string.Empty, sSetName = string.Empty, sDesktop = string.Empty;
            bool isFastestSchdCorrupted = false;
            try
            {
                Scheduler objScheduler = new Scheduler(LOCALPATH);
                // The scheduler fills the next job's time, date, set name and desktop, and flags a
                // corrupted fastest schedule.
                objScheduler.GetImmediateSchedulerData(sUsername, objUtil, IBCOMMON, ref sDateTime, ref sDate, ref sSetName, ref sDesktop, ref isFastestSchdCorrupted);
                if (!string.IsNullOrEmpty(sDateTime))
                {
                    // A corrupted schedule reports that the job starts at once instead of a time.
                    if (isFastestSchdCorrupted)
                        return LocalizationUtility.GetLocalizedMessage("MSG_NXT_SCHD_JOB_START_IMDTLY");
                    return LocalizationUtility.GetLocalizedMessage("MSG_NXT_SCHD_JOB_START_ON") + " " + sDateTime;
                }
                return LocalizationUtility.GetLocalizedMessage("MSG_YOUR_NXT_SCH_EVENT_NO_SCHJOBS");
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.GetNextImmediateSchedulerData: (" + sDateTime + ")" + ex.Message);
                // Any failure yields an empty string rather than a message.
                return "";
            }
        }

        /// <summary>
        /// True when no interactive or scheduled backup is running, so the backup location may change.
        /// </summary>
        private bool IsInteractiveBackupCompleted()
        {
            // An interactive backup marked as running in IniParams blocks the change before the
            // schedule status is even checked.
            if (IniParams.ContainsKey("InteractiveRunning") && IniParams["InteractiveRunning"] == "1")
                return false;
            return !CheckforSchduleBackupStatus();
        }

        /// <summary>
        /// Sets the notification timer: two minutes after start when the daily notice is due, else
        /// the rest of the day since the last one.
        /// </summary>
        private void ShowNotificMsg()
        {
            try
            {
                string userName = string.Empty;
                string notificMsgDate = string.Empty;
                // 120,000 ms and 86,400,000 ms.
                const int minGap = 2 * 60 * 1000;
                const int oneDay = 24 * 60 * 60 * 1000;
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "UserName", ref userName);
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + userName.Trim() + "\\", IBWINSERVERINI, ELMERAIDRIVE, "NotificMsgTime", ref notificMsgDate);
                // The timer is stopped before its interval changes so the new interval counts from
                // now.
                timer_NotificMsg.Stop();
                // With no notice ever shown, the first comes two minutes after start.
                if (string.IsNullOrEmpty(notificMsgDate))
                    timer_NotificMsg.Interval = minGap;
                else
                {
                    // The saved value is DateTime ticks, as written by timer_NotificMsg_Tick.
                    TimeSpan oSpan = DateTime.Now.Subtract(new DateTime(Convert.ToInt64(notificMsgDate)));
                    // A saved time a day or more ahead of now waits a full day; one shown a day or
                    // more ago is due, so it waits only two minutes.
                    if (oSpan.Days < 0)
                        timer_NotificMsg.Interval = oneDay;
                    else if (oSpan.Days >= 1)
                        timer_NotificMsg.Interval = minGap;
                    else
                        timer_NotificMsg.Interval = minGap + (int)(oneDay - oSpan.TotalMilliseconds);
                }
                timer_NotificMsg.Start();
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.ShowNotificMsg: " + ex.Message);
            }
        }

        private void timer_NotificMsg_Tick(object sender, EventArgs e)
        {
            try
            {
                // After the first tick the timer repeats daily, even when the user name is missing
                // below.
                timer_NotificMsg.Interval = 24 * 60 * 60 * 1000;
                string sTmpUsername = string.Empty;
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "UserName", ref sTmpUsername);
                if (string.IsNullOrEmpty(sTmpUsername))
                    return;
                // The shown time is saved as ticks for ShowNotificMsg to read at the next start.
                objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\" + sTmpUsername.Trim() + "\\", IBWINSERVERINI, ELMERAIDRIVE, "NotificMsgTime", DateTime.Now.Ticks.ToString());
                ShowBackupNotification();
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.timer_NotificMsg_Tick: " + ex.Message);
            }
        }

        /// <summary>
        /// Marks the account as rsync (ACCTYPE IBWIN); such accounts have no CDP.
        /// </summary>
        private void RSyscUserSettings()
        {
            string strUsrAccType = string.Empty;
            objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + sUserName.Trim() + "\\", IBWINSERVERINI, ELMERAIDRIVE, "ACCTYPE", ref strUsrAccType);
            // Only the exact value "IBWIN" marks an rsync account.
            bIsRSyncUser = strUsrAccType == "IBWIN";
            if (bIsRSyncUser)
            {
                // CDP is unchecked and its controls disabled; the checkbox change is only on
                // screen here and is not saved.
                chkCDP.Checked = false;
                chkCDP.Enabled = false;
                cmbCDPFreq.Enabled = false;
                lblCDPFreq.Enabled = false;
            }
        }

        /// <summary>
        /// Enables the CDP controls when allowed: not for rsync or mobile-only accounts.
        /// </summary>
        private void EnableDisableCDP(bool bEnable, string strUserName)
        {
            try
            {
                // CDP is allowed only when the caller enables it and the account is neither rsync
                // nor mobile-only.
                bool bAllowed = bEnable && !bIsRSyncUser && !objUtil.CheckforMobileOnlyAcc(strUserName.Trim());
                chkCDP.Enabled = bAllowed;
                // The frequency follows both the allowance and the checkbox, and the label follows
                // the frequency.
                cmbCDPFreq.Enabled = bAllowed && chkCDP.Checked;
                lblCDPFreq.Enabled = cmbCDPFreq.Enabled;
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.EnableDisableCDP: " + ex.Message);
            }
        }

        #endregion

        #region General tab

        private void SaveGeneralFlag(string strKey, bool bValue)
        {
            // General flags go to the common profile as "1" or "0", not to the user's server
            // profile.
            objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, strKey, bValue ? "1" : "0");
        }

        private void chkshutdown_Click(object sender, EventArgs e)
        {
            SaveGeneralFlag("SHUTDOWN", chkshutdown.Checked);
        }

        private void chkRestoreDest_Click(object sender, EventArgs e)
        {
            SaveGeneralFlag("RESTORELOC", chkRestoreDest.Checked);
        }

        private void chkSleepMode_Click(object sender, EventArgs e)
        {
            SaveGeneralFlag("SLEEPMODE", chkSleepMode.Checked);
        }

        private void chkVer_Click(object sender, EventArgs e)
        {
            SaveGeneralFlag("VERSIONS", chkVer.Checked);
        }

        private void chkEncryption_Click(object sender, EventArgs e)
        {
            SaveGeneralFlag("ENCRYPTION", chkEncryption.Checked);
        }

        private void chk7DaysAlert_Click(object sender, EventArgs e)
        {
            // Unlike the general flags, the alert setting is kept per user.
            objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\" + sUserName.Trim() + "\\", IBWINSERVERINI, ELMERAIDRIVE, "SchAlert", chk7DaysAlert.Checked ? "1" : "0");
        }

        private void UpDnNotify_ValueChanged(object sender, EventArgs e)
        {
            // Changes during load, or without a logged-in user, are not saved.
            if (!IsLoadComplete || sUserName.Trim() == "") return;
            objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\" + sUserName.Trim() + "\\", IBWINSERVERINI, ELMERAIDRIVE, "NoofDays", ((int)UpDnNotify.Value).ToString());
        }

        /// <summary>
        /// SingleProfile holds the user names, separated by "&lt;&lt;", that keep their own profile.
        /// </summary>
        private void chkMultiProfile_Click(object sender, EventArgs e)
        {
            string sOutstring = string.Empty;
            objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "SingleProfile", ref sOutstring);
            // The Windows user name is stripped of special characters so it can sit in the
            // "<<"-separated list.
            string strMe = Util.StripSpecialChars(Environment.UserName);
            // Every entry matching the current user, in any case, is removed first, so the list
            // never holds the user twice: "userA<<UserB" with user "userb" becomes "userA<<userb"
            // when checked and "userA" when unchecked.
            List<string> lstProfiles = sOutstring.Split(new string[] { "<<" }, StringSplitOptions.RemoveEmptyEntries)
                .Where(k => k.ToLower() != strMe.ToLower()).ToList();
            if (chkMultiProfile.Checked)
                lstProfiles.Add(strMe);
            objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "SingleProfile", string.Join("<<", lstProfiles));
        }

        private void chkCDP_Click(object sender, EventArgs e)
        {
            // The flag is saved before the frequency, and the frequency is written only while CDP
            // is on and a value is selected.
            SaveGeneralFlag("CDPCHECKED", chkCDP.Checked);
            cmbCDPFreq.Enabled = chkCDP.Checked;
            lblCDPFreq.Enabled = chkCDP.Checked;
            if (chkCDP.Checked && cmbCDPFreq.SelectedValue != null)
                objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "CDPFREQ", cmbCDPFreq.SelectedValue.ToString());
            // The service is told to re-read the CDP schedule for this user unless it is stopped.
            if (!ServiceStopped)
                TCPClientWrapper.Instance.SendMessage(new TCPCommand(Commands.CDP_SCHEDULER_STATUS, sUserName));
        }

        private void chkCDP_CheckedChanged(object sender, EventArgs e)
        {
            // The backup set combo is usable only when CDP is both checked and enabled; this and
            // chkCDP_EnabledChanged keep it in step with either change.
            cmb_CDPBkpsetName.Enabled = chkCDP.Checked && chkCDP.Enabled;
        }

        private void chkCDP_EnabledChanged(object sender, EventArgs e)
        {
            cmb_CDPBkpsetName.Enabled = chkCDP.Checked && chkCDP.Enabled;
        }

        private void cmbCDPFreq_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A frequency change is saved only while CDP is on.
            if (cmbCDPFreq.SelectedValue == null || !chkCDP.Checked) return;
            objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "CDPFREQ", cmbCDPFreq.SelectedValue.ToString());
            if (!ServiceStopped)
                TCPClientWrapper.Instance.SendMessage(new TCPCommand(Commands.CDP_SCHEDULER_STATUS, sUserName));
        }

        private void cmb_CDPBkpsetName_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void mnuCDP_Click(object sender, EventArgs e)
        {
            // The menu item shows the saved state; a click flips it.
            string sOutstring = string.Empty;
            // The saved flag, not the checkbox, decides the new state: "1" turns CDP off, any
            // other value, including an empty one, turns it on.
            objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "CDPCHECKED", ref sOutstring);
            bool bOn = sOutstring.Trim() != "1";
            SaveGeneralFlag("CDPCHECKED", bOn);
            // Setting Checked fires CheckedChanged but not Click, so the flag is not saved a
            // second time.
            chkCDP.Checked = bOn;
            if (!ServiceStopped)
                TCPClientWrapper.Instance.SendMessage(new TCPCommand(Commands.CDP_SCHEDULER_STATUS, sUserName));
        }

        private void chkVSSforOPenfiles_CheckedChanged(object sender, EventArgs e)
        {
            txtVSStemppath.Enabled = chkVSSforOPenfiles.Checked;
            btnVSStemppath.Enabled = chkVSSforOPenfiles.Checked;
            // The VSS fields follow the checkbox at any time, but the flag is saved only after
            // load.
            if (IsLoadComplete)
                SaveGeneralFlag("USEVSS", chkVSSforOPenfiles.Checked);
        }

        private void btnVSStemppath_Click(object sender, EventArgs e)
        {
            try
            {
                // The folder dialog opens at the folder currently in the box.
                folderBrowserDialog1.SelectedPath = txtVSStemppath.Text;
                if (folderBrowserDialog1.ShowDialog(this) == DialogResult.OK)
                    txtVSStemppath.Text = folderBrowserDialog1.SelectedPath;
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.btnVSStemppath_Click: " + ex.Message);
            }
        }

        /// <summary>
        /// The VSS temp folder is kept in the openfilepath file of the user.
        /// </summary>
        private void txtVSStemppath_TextChanged(object sender, EventArgs e)
        {
            // The path is written on every text change once load is done, but never as an empty
            // value.
            if (!IsLoadComplete || sUserName.Trim() == "" || txtVSStemppath.Text.Trim() == "") return;
            objUtil.WriteFile(LOCALPATH + IBCOMMON + "\\" + sUserName.Trim() + "\\", OPENFILEPATH, txtVSStemppath.Text.Trim(), System.Text.Encoding.Unicode);
        }

        private void cmbMirrRel_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!IsLoadComplete || sUserName.Trim() == "") return;
            // Index 0 of the combo is mirror mode.
            bool bMirror = cmbMirrRel.SelectedIndex == 0;
            objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\" + sUserName.Trim() + "\\", IBWINSERVERINI, ELMERAIDRIVE, "MIRROR", bMirror ? "1" : "0");
            // _NoMirrorPath decides where textBox_MPC_Leave saves the backup location.
            _NoMirrorPath = !bMirror;
            // CDP is offered only outside mirror mode.
            EnableDisableCDP(!bMirror, sUserName);
        }

        #endregion

        #region Backup location box

        private void textBox_MPC_Enter(object sender, EventArgs e)
        {
            // The text on entry is kept in Tag so textBox_MPC_Leave can tell whether it changed.
            textBox_MPC.Tag = textBox_MPC.Text;
        }

        private void textBox_MPC_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Characters a file or computer name can't hold are refused.
            if (!char.IsControl(e.KeyChar) && "\\/:*?\"<>|".IndexOf(e.KeyChar) >= 0)
                e.Handled = true;
        }

        private void textBox_MPC_MouseDown(object sender, MouseEventArgs e)
        {
            toolTip1.RemoveAll();
        }

        private void textBox_MPC_TextChanged(object sender, EventArgs e)
        {
            toolTip1.RemoveAll();
        }

        /// <summary>
        /// A changed backup location is saved when the box is left: the computer name in mirror
        /// mode, the location file otherwise.
        /// </summary>
        private void textBox_MPC_Leave(object sender, EventArgs e)
        {
            try
            {
                string strNew = textBox_MPC.Text.Trim();
                // Nothing is saved during load, for an empty box, without a user, or when the text
                // is unchanged since entry.
                if (!IsLoadComplete || strNew == "" || sUserName.Trim() == "" || strNew == (textBox_MPC.Tag as string ?? "").Trim())
                    return;
                // Outside mirror mode the location goes to the user's location file; in mirror
                // mode it is saved upper-cased as the computer name.
                if (_NoMirrorPath)
                    objUtil.WriteFile(LOCALPATH + IBCOMMON + "\\" + sUserName.Trim() + "\\", BACKUP_LOCATION, strNew, System.Text.Encoding.Unicode);
                else
                    objUtil.WriteUserServerProfile("COMPNAME", strNew.ToUpper(), sUserName.Trim());
                // Tag takes the saved value so leaving again without edits writes nothing.
                textBox_MPC.Tag = strNew;
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.textBox_MPC_Leave: " + ex.Message);
            }
        }

        #endregion

        #region Tray menu

        private void mnuPauseBackup_Click(object sender, EventArgs e)
        {
            try
            {
                string strValue = string.Empty;
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "PAUSEBACKUP_SCH", ref strValue);
                // Toggles: "1" becomes "0" and any other value, including empty, becomes "1".
                string strNew = strValue == "1" ? "0" : "1";
                objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "PAUSEBACKUP_SCH", strNew);
                // Resuming also clears the per-user pause flag.
                if (strNew == "0")
                    objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, ELMERAIDRIVE, "PAUSEBACKUP", "0");
                // The new state goes to IniParams as well as to the service.
                AddToIniParams("PauseStatus", strNew);
                if (!ServiceStopped)
                    TCPClientWrapper.Instance.SendMessage(new TCPCommand(Commands.PAUSE, strNew));
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.mnuPauseBackup_Click: " + ex.Message);
            }
        }

        private void mnuStopSchBackup_Click(object sender, EventArgs e)
        {
            try
            {
                objUtil.ChangeSchFileData("0", "");
                // "3" is the value that AdvMonitor's RunBackupExe treats as a stop request in the
                // term file it polls; both the backup and the restore term files get it.
                objUtil.WriteintoUTF8file(LOCALPATH, SCH_TERM_FILE, "3", true);
                objUtil.WriteintoUTF8file(LOCALPATH, SCH_RESTORE_TERM_FILE, "3", true);
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.mnuStopSchBackup_Click: " + ex.Message);
            }
        }

        private void mnuDisableBackupSch_Click(object sender, EventArgs e)
        {
            try
            {
                string sValue = string.Empty;
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "DisableAllSchdulers", ref sValue);
                // Toggles: "1" becomes "0", anything else becomes "1".
                string strNew = sValue.Trim() == "1" ? "0" : "1";
                objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "DisableAllSchdulers", strNew);
                AddToIniParams("DisableAllSchdulers", strNew);
                if (!ServiceStopped)
                    TCPClientWrapper.Instance.SendMessage(new TCPCommand(Commands.DISABLEALLSCHEDULES, strNew));
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.mnuDisableBackupSch_Click: " + ex.Message);
            }
        }

        private void mnuEditScheduler_Click(object sender, EventArgs e)
        {
            // The schedules are edited in the main program.
            StartMainApp("schtab");
        }

        private void mnu_ViewProgress_Click(object sender, EventArgs e)
        {
            // With the service stopped, a message is shown instead of the progress window.
            if (Util.IsServiceStopped())
            {
                MessageBoxForm.Show(string.Format(LocalizationUtility.GetLocalizedMessage("MSG_SERVICE_NOT_RUNNING"), Util.ProductName));
                return;
            }
            ShowSchProgress();
        }

        private void mnuSendErrReport_Click(object sender, EventArgs e)
        {
            OpenSendErrReport();
        }

        private void mnuHelp_Click(object sender, EventArgs e)
        {
            OpenHelp();
        }

        private void mnuReferral_Click(object sender, EventArgs e)
        {
            CallBriveDorWebLinks("referral", sUserName);
        }

        private void mnuCheckForUpdate_Click(object sender, EventArgs e)
        {
            try
            {
                // The link is formatted with the product name; an empty resource opens nothing.
                string strLink = ResourceDictionary.Resources.GetResource("CheckForUpdateLink");
                if (strLink.Length > 0)
                    Process.Start(string.Format(strLink, Util.ProductName));
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.mnuCheckForUpdate_Click: " + ex.Message);
            }
        }

        private void btnCheckUpdate_Click(object sender, EventArgs e)
        {
            mnuCheckForUpdate_Click(sender, e);
        }

        private void btnCheckUpdate_MouseHover(object sender, EventArgs e)
        {
            toolTip1.SetToolTip(btnCheckUpdate, LocalizationUtility.GetLocalizedMessage("MSG_UPGRADE_LATEST") + strPortable);
        }

        private void btnUpgrade_Click(object sender, EventArgs e)
        {
            mnuUpgradeAccount_Click(sender, e);
        }

        private void btnUpgrade_MouseHover(object sender, EventArgs e)
        {
            toolTip1.SetToolTip(btnUpgrade, IDComponent.AppResource.ToolTips.GetLocalizationString("TT_UPGRADEHIGHSTORAGE"));
        }

        /// <summary>
        /// Turns remote (web) management on or off for the logged-in account.
        /// </summary>
        private void mnuWebManagement_Click(object sender, EventArgs e)
        {
            try
            {
                string strUserName = "", encPWD = "";
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "UserName", ref strUserName);
                objUtil.Read_File(LOCALPATH + IBCOMMON + "\\" + strUserName + "\\", strUserName + ".txt", ref encPWD);
                // Without a saved user name, or with a password that does not decrypt, the user is
                // asked to log in and nothing changes.
                if (strUserName == "" || Util.DecryptPwd(encPWD) == "")
                {
                    MessageBoxForm.Show(string.Format(LocalizationUtility.GetLocalizedMessage("MSG_LOGINTOIDRIVE"), Util.ProductName));
                    return;
                }
                string strWebManage = "";
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI, ELMERAIDRIVE, "WebManage", ref strWebManage);
                // Toggles the per-user setting: "1" becomes "0", anything else becomes "1".
                objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI, ELMERAIDRIVE, "WebManage", strWebManage.Trim() == "1" ? "0" : "1");
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.mnuWebManagement_Click: " + ex.Message);
            }
        }

        private void notifyIconTray_MouseUp(object sender, MouseEventArgs e)
        {
            // A left click opens the same menu as a right click.
            if (e.Button == MouseButtons.Left)
            {
                try
                {
                    // NotifyIcon has no public way to open its menu, so its non-public
                    // ShowContextMenu is called through reflection; when the method is not found,
                    // nothing happens.
                    System.Reflection.MethodInfo mi = typeof(NotifyIcon).GetMethod("ShowContextMenu", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                    if (mi != null) mi.Invoke(notifyIconTray, null);
                }
                catch { }
            }
        }

        private void notifyIconTray_BalloonTipClosed(object sender, EventArgs e)
        {
            // Cleared so the next status balloon may be shown.
            bBallonVisible = false;
        }

        /// <summary>
        /// Starts the main program with the given option.
        /// </summary>
        private void StartMainApp(string strArgs)
        {
            try
            {
                // A missing main program opens nothing.
                if (File.Exists(FILEPATHNAME + BRIVEDOR_GUI_EXE_NAME))
                    Process.Start(FILEPATHNAME + BRIVEDOR_GUI_EXE_NAME, strArgs);
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.StartMainApp: " + ex.Message);
            }
        }

        #endregion

        #region Help icons

        private void OpenHelp()
        {
            try
            {
                string strLink = ResourceDictionary.Resources.GetResource("HelpDefaultLink");
                // Help opens only when both the link resource and the help URL are set.
                if (strLink.Length > 0 && !string.IsNullOrEmpty(Util.HelpURL))
                    Process.Start(Util.HelpURL + strLink);
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in Preferences.OpenHelp: " + ex.Message);
            }
        }

        private void ShowHelpTip(Control ctl, string strKey)
        {
            toolTip1.SetToolTip(ctl, TextMessages.ToolTipMessage(strKey));
        }

        private void pictHelp_Click(object sender, EventArgs e) { OpenHelp(); }
        /// <summary>
        /// The help icon shows a pressed, hover or normal image; the handlers ending in _1 take the
        /// picture from the sender, so one handler serves several icons.
        /// </summary>
        private void pictHelp_MouseDown(object sender, MouseEventArgs e) { pictHelp.Image = Properties.Resources.ide_ico_helpsm_clk; }
        private void pictHelp_MouseUp(object sender, MouseEventArgs e) { pictHelp.Image = Properties.Resources.ide_ico_helpsm_ovr; }
        private void pictHelp_MouseHover(object sender, EventArgs e) { pictHelp.Image = Properties.Resources.ide_ico_helpsm_ovr; }
        private void pictHelp_MouseLeave(object sender, EventArgs e) { pictHelp.Image = Properties.Resources.ide_ico_helpsm_nor; }
        private void pictHelp_MouseDown_1(object sender, MouseEventArgs e) { ((PictureBox)sender).Image = Properties.Resources.ide_ico_helpsm_clk; }
        private void pictHelp_MouseUp_1(object sender, MouseEventArgs e) { ((PictureBox)sender).Image = Properties.Resources.ide_ico_helpsm_ovr; }
        private void pictHelp_MouseHover_1(object sender, EventArgs e) { ((PictureBox)sender).Image = Properties.Resources.ide_ico_helpsm_ovr; }
        private void pictHelp_MouseLeave_1(object sender, EventArgs e) { ((PictureBox)sender).Image = Properties.Resources.ide_ico_helpsm_nor; }
        /// <summary>
        /// Each help icon shows its tooltip text by key when clicked.
        /// </summary>
        private void pictAlert7days_Click(object sender, EventArgs e) { ShowHelpTip(pictAlert7days, "Preferences.pictAlert7days"); }
        private void pictAutoPause_Click(object sender, EventArgs e) { ShowHelpTip(pictAutoPause, "Preferences.pictAutoPause"); }
        private void pictCDPHelp_Click(object sender, EventArgs e) { ShowHelpTip(pictCDPHelp, "Preferences.pictCDPHelp"); }
        private void pictEnableAutoUpdate_Click(object sender, EventArgs e) { ShowHelpTip(pictEnableAutoUpdate, "Preferences.pictEnableAutoUpdate"); }
        private void pictMPC_Click(object sender, EventArgs e) { ShowHelpTip(pictMPC, "Preferences.pictMPC"); }
        private void pictMapSetupHelp_Click(object sender, EventArgs e) { ShowHelpTip(pictMapSetupHelp, "Preferences.chkAuthentication"); }
        private void pictMultiProfileHelp_Click(object sender, EventArgs e) { ShowHelpTip(pictMultiProfileHelp, "Preferences.pictMultiProfileHelp"); }
        private void pictOpenFile_Click(object sender, EventArgs e) { ShowHelpTip(pictOpenFile, "Preferences.pictOpenFile"); }
        private void pictOpenFileBrowse_Click(object sender, EventArgs e) { ShowHelpTip(pictOpenFileBrowse, "Preferences.pictOpenFileBrowse"); }
        private void pictRestoreHelp_Click(object sender, EventArgs e) { ShowHelpTip(pictRestoreHelp, "Preferences.pictRestoreHelp"); }
        private void pictSleepMode2Help_Click(object sender, EventArgs e) { ShowHelpTip(pictSleepMode2Help, "Preferences.pictSleepMode2Help"); }
        private void pictSleepModeHelp_Click(object sender, EventArgs e) { ShowHelpTip(pictSleepModeHelp, "Preferences.pictSleepModeHelp"); }
        private void pictVerHelp_Click(object sender, EventArgs e) { ShowHelpTip(pictVerHelp, "Preferences.pictVerHelp"); }

        private void lvwExclude_MouseLeave(object sender, EventArgs e)
        {
            toolTip1.RemoveAll();
        }

        /// <summary>
        /// The system proxy is shown read-only; rbAuto_Click reads it when the user picks it.
        /// </summary>
        private void rbAuto_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Only checking the option acts; unchecking it saves nothing here.
                if (this.rbAuto.Checked == true)
                {
                    this.txtProxyServer.ReadOnly = true;
                    this.txtProxyPort.ReadOnly = true;
                    // The proxy type goes to the "Proxy" section of the common profile, and the
                    // sync settings are then given the proxy details.
                    objUtil.WriteUserProfile(LOCALPATH + this.IBCOMMON + "\\", IBWINIDRIVEINI, "Proxy", "ProxyType", "Auto");
                    SaveProxyDetailsForSync();
                }
            }
            catch (Exception Ex)
            {
                objUtil.Write_Trace("Error in Preferences.rbAuto_CheckedChanged: " + Ex.Message);
            }
        }

        #endregion
    }
}
