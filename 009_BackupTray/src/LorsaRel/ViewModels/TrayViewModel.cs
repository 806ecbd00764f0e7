/*
 * Backs a Windows tray icon: INI values under AppPath feed WPF-bound menu, tooltip and icon
 * properties, and menu commands become GUI launches, browser links, helper windows or TCP
 * messages. The constructor's order matters: the daily timer, resources and a TCP client thread
 * come first, then TrayInitializatons sets the INI names, ObjUtil and sUserName before the event
 * hooks, sync visibility and OnpreferencesLoaded run. TrayViewModelService is the shared hub: its
 * events push state into this class, and its Scheduler, Sync and Quota helpers cache INI values. A
 * once-a-second worker loop refreshes the icon and checks services.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Diagnostics;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Text;
using System.Windows.Threading;
using IDComponent.Utility;
using LorsaRel.Views;
using System.Collections.Generic;
using IDUserControlLib.ViewModels;
using LorsaRel.Views.Windows;
using IDComponent;
using IDUserControlLib.ViewModels.Utility;
using IDUserControlLib.ViewModels.Commands;
using IDUserControlLib.ViewModels.MessageBoxServices;
using IDComponent.TCP;
using LorsaRel.View_Models;
using IDUserControlLib.ViewModels.BaseViewModels;
using System.Collections.ObjectModel;
using IDComponent.Utility.NetworkManager;
using IDComponent.Connect;
using System.Web;
using Sync;
using System.Timers;
using Microsoft.Win32;
using LorsaRel.ViewModels.TCP;
using LorsaRel.ViewModels.Utility;
using RemoteManagement.RemoteManageUtil;

namespace LorsaRel.ViewModels
{
    /// <summary>
    /// ViewModel for Tray
    /// </summary>
    public class TrayViewModel : BaseViewModel
    {
        /// <summary>
        /// Mutex for single instance application
        /// </summary>
        public static Mutex mutex;
        /// <summary>
        /// File for schduled jobs
        /// </summary>
        public string SCHDATAFILE { get; private set; }
        /// <summary>
        /// Local profile config file path
        /// </summary>
        public string IBLOCAL_PATH_FILE_NAME { get; private set; }
        /// <summary>
        /// Flag to hide/show sync tool tip
        /// </summary>
        bool bShowSyncToolTip;
        /// <summary>
        /// To dispatch to the UI thread
        /// </summary>
        System.Threading.SynchronizationContext uiContext;
        /// <summary>
        /// Synchronization context captured on construction
        /// </summary>
        private readonly System.Threading.SynchronizationContext _syncContext;
        /// <summary>
        /// Index for Image Property
        /// </summary>
        int imageIndex;
        /// <summary>
        /// Desktop Notification Status screen UI 
        /// </summary>
        DesktopNotification frmStatusNotify = null;
        /// <summary>
        /// Desktop Notification BackupStatus screen UI 
        /// </summary>
        DesktopNotification frmNotifyBackupStatus = null;
        /// <summary>
        /// show progress view UI 
        /// </summary>
        ShowProgress showProgress;
        /// <summary>
        /// Timer for the daily script calls
        /// </summary>
        System.Timers.Timer timer_NotificMsg;
        /// <summary>
        /// Current logged in username
        /// </summary>
        string sUserName;
        /// <summary>
        /// Seconds counter of the notification thread
        /// </summary>
        long nCount;
        /// <summary>
        /// Last time the web process was restarted
        /// </summary>
        DateTime ProcessRestartTimer;
        /// <summary>
        /// View model of the backup notification window
        /// </summary>
        DesktopNotifyViewModel desktopNotifyViewModel;
        /// <summary>
        /// Network availability flag
        /// </summary>
        bool isNetworkAvailable;

        /// <summary>
        /// Win32 lookup of a top-level window by exact title. Every caller here passes null as the
        /// class name and compares the returned handle with 0, where 0 means no window with that
        /// title exists. That check is how this class keeps the Preferences, error-report,
        /// activity-log, shutdown and main GUI windows single: found windows are brought forward
        /// instead of being created again. The handle is kept as an int and handed back to
        /// ShowWindow, IsIconic and SetForegroundWindow.
        /// </summary>
        [DllImport("User32.dll", EntryPoint = "FindWindow")]
        public static extern int FindWindow(string lpClassName, string lpWindowName);

        /// <summary>
        /// Changes a window's show state. The double-click handler passes its SW_RESTORE constant
        /// for a minimized GUI window, and the GUI launch method passes its own SW_NORMAL constant
        /// twice before bringing the window forward.
        /// </summary>
        [DllImport("user32", EntryPoint = "ShowWindow")]
        private static extern int ShowWindow(int hwnd, int nCmdShow);

        /// <summary>
        /// True when the window is minimized. The double-click handler uses it to decide whether
        /// the window needs a restore before it is brought forward; a window that is not minimized
        /// only gets SetForegroundWindow.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "IsIconic")]
        private static extern bool IsIconic(int hWnd);

        /// <summary>
        /// Brings an existing window to the foreground. It is the end point of every "window
        /// already exists" branch in this class, which is how a second click on a menu entry
        /// focuses the open window rather than opening a new one.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SetForegroundWindow", SetLastError = true)]
        private static extern bool SetForegroundWindow(int hWnd);

        /// <summary>
        /// Public Image Property for view binding
        /// </summary>
        public int ImageIndex
        {
            get { return imageIndex; }
            set
            {
                // PropertyChanged is raised only on a real change, so writing the same icon index
                // again causes no binding refresh. Many other properties in this class raise on
                // every write.
                if (imageIndex != value)
                {
                    imageIndex = value;
                    RaisePropertyChanged("ImageIndex");
                }
            }
        }
        /// <summary>
        /// Application type
        /// </summary>
        public int IDRIVEAPPLICATION = 3;
        /// <summary>
        /// If application is uprade is Visibile
        /// </summary>
        bool isUpgradeStorageVisible = false;
        /// <summary>
        /// Public property for Context Menu Upgrade Visibilty Binding
        /// </summary>
        public bool IsUpgradeStorageVisible
        {
            get { return isUpgradeStorageVisible; }
            set
            {
                // Same change-only notification as ImageIndex. This property is separate from
                // UpgradeStorageVisibilty, which is the one the upgrade logic in this class
                // writes; IsUpgradeStorageVisible is not assigned anywhere in this class.
                if (isUpgradeStorageVisible != value)
                {
                    isUpgradeStorageVisible = value;
                    RaisePropertyChanged("IsUpgradeStorageVisible");
                }
            }
        }
        /// <summary>
        /// Delegate needed to show proxy dialog box
        /// </summary>
        public delegate void ProxyWindowOpenHandler();
        /// <summary>
        /// Opens the proxy dialog box
        /// </summary>
        public event ProxyWindowOpenHandler ProxyWindowOpenReceived;
        /// <summary>
        /// Delegate needed to close application
        /// </summary>
        public delegate void CloseApp();
        /// <summary>
        /// Closing application
        /// </summary>
        public event CloseApp CloseAppEvent;
        /// <summary>
        /// Opens a particular subwindow
        /// </summary>
        /// <param name="subWindowType"></param>
        public delegate void OpenSubWindow(string subWindowType, TrayViewModel vm);
        /// <summary>
        /// Opens a sub window (Send error report)
        /// </summary>
        public event OpenSubWindow OpenSubWindowEvent;
        /// <summary>
        /// Delegate needed to any balloon
        /// </summary>
        /// <param name="title"></param>
        /// <param name="message"></param>
        public delegate void ShowBallon(string title, string message);
        /// <summary>
        /// Shows balloon tip
        /// </summary>
        public event ShowBallon ShowBallonEvent;
        /// <summary>
        /// Set Application Type by loading respurce dictionaries
        /// </summary>
        void SetAppliactionDetails()
        {
            try
            {
                // The application type is set to the FULL codebase before the resources load, so
                // the loaded set matches it. Later checks against FULL in TrayInitializatons,
                // SetTrayToolTip, ThreadNotifyMethod, the web-link method and the balloon handler
                // depend on this value.
                IDRIVEAPPLICATION = (int)IDComponent.Utility.Util.SOFTWARE_CODEBASE_TYPE.FULL;
                // Loads the resource dictionary for the chosen type. If this call throws, the
                // application type already holds FULL, and the failure only appears in the trace.
                IDComponent.AppResource.ResourceDictionary.Resources.LoadResources((int)IDRIVEAPPLICATION);
            }
            catch (Exception Ex)
            {
                ObjUtil.WriteLargeFileTrace("Error in TrayViewModel.SetAppliactionDetails" + Ex.Message);
            }
        }
        /// <summary>
        /// Display title of the product. It is used in tooltips and message text, and it is also
        /// the title searched for when the main GUI window is located, with a ® suffix outside
        /// co-brand builds. The constructor fills it.
        /// </summary>
        string strPortable = "";
        /// <summary>
        /// Executable file name of the main GUI, taken from the GUI_EXE_NAME resource. It stays
        /// empty when that resource is empty. Process lookups, owner checks and launches all
        /// combine it with ExePath or strip its extension.
        /// </summary>
        string BRIVEDOR_GUI_EXE_NAME = "";
        string syncToolTipMessage = string.Empty;

        /// <summary>
        /// Static GUID for Application
        /// </summary>
        static string appGuid = "80E7DE1D-E8EE-4491-8457-41E27EFB9CFD";
        /// <summary>
        /// Static variable for Application id
        /// </summary>
        public static int appId = 1;



        /// <summary>
        /// Static variable for Application Font name
        /// </summary>
        public static string strFontName = "Arial";

        /// <summary>
        /// ViewModel constructor
        /// </summary>
        public TrayViewModel(string installType)
        {
            // The daily timer must exist before OnpreferencesLoaded runs near the end of this
            // constructor, because ShowNotificMsg sets its Interval and starts it. Moving this
            // call later would make that first start fail and only leave a trace entry.
            StartTimerForScriptCalls();
            // The status window is created here, on the constructing thread, and its DataContext
            // becomes the service's shared desktopViewModel. ShowStatussCommand reuses this window
            // and recreates it only if the field is null. ThreadNotifyMethod and the notification
            // paths later put a different view model into the same service slot.
            frmStatusNotify = new DesktopNotification();
            TrayViewModelService.Instance.desktopViewModel = (DesktopNotifyViewModel)frmStatusNotify.DataContext;
            // Co-brand builds take the title from Util.ProductName; other builds take it from the
            // StrPortable resource. The resources have to be loaded for the second form, so this
            // line depends on resources already being available at this point.
            strPortable = Util.IsCoBrandProduct ? Util.ProductName : AppResource.ResourceDictionary.Resources.GetResource("StrPortable");
            // Captured on the constructing thread. ProxySettingsCommand and the
            // ProxySettingsWindow branch of TrayViewModel_OpenSubWindowEvent call Send on it,
            // which runs the dialog code synchronously in this context even when the request comes
            // from another thread. If no synchronization context exists while the constructor
            // runs, this field is null and those Send calls throw into their catch blocks.
            this._syncContext = System.Threading.SynchronizationContext.Current;
            // Must be set before OnpreferencesLoaded, which trims this value and compares it
            // without regard to case to choose the error-report, proxy or install-balloon start
            // path.
            this._installType = installType;
            // Sets the application type and loads its resources. The next call then loads
            // resources again with the static appId, which is 1 unless other code changes it.
            SetAppliactionDetails();		
			AppResource.ResourceDictionary.Resources.LoadResources(appId);
            TrayVisibility = false;
            // Replaces the default Arial in the static strFontName with the system font that
            // Util.GetSysFont reports.
            strFontName = Util.GetSysFont();
            // Registers the current Windows profile name as the current profile user before any of
            // the INI reads and writes below.
            Util.SetCurrentProfileUser(Util.GetCurrentProfilename());

            ObjUtil.Write_TrayTrace("Tray initializing...");
            // Subscribed before OnpreferencesLoaded runs, because that method raises
            // OpenSubWindowEvent directly without a null check for the "senderr" and "proxytab"
            // install types. With this handler attached, those calls reach
            // TrayViewModel_OpenSubWindowEvent instead of a null delegate.
            OpenSubWindowEvent += TrayViewModel_OpenSubWindowEvent;
            // AppID steers several later paths. Timer script calls run only for "1" or "4",
            // RemoteManageCommandExecute has a separate branch for "4", and the value is passed as
            // the command-line argument whenever the web executable is started.
            AppID = AppResource.ResourceDictionary.Resources.GetResource("Id");
            if (AppResource.ResourceDictionary.Resources.GetResource("GUI_EXE_NAME").Length > 0)
            {
                BRIVEDOR_GUI_EXE_NAME = AppResource.ResourceDictionary.Resources.GetResource("GUI_EXE_NAME");
            }

            try
            {
                /* Communication Bridge */
                Thread thread = new Thread(TCPTrayClientOperations.Instance.CreateClient);
                // CreateClient runs on its own thread, so construction goes on without waiting for
                // the TCP connection. Messages from that client reach the handlers that
                // TcpOperations attaches inside TrayInitializatons, which is called a few
                // statements later.
                thread.Start();

                /* Tray initialise */
                TrayInitializatons();

                /* Subscription for Tray View Model Service  */
                TrayViewModelServiceEventSubscription();

                /* SHowing Id sync menu on condition */
                SetSyncVisbility();

                /* Poppulting UI Items from config files */
                OnpreferencesLoaded(null);

                /* Rewriting current user name in sync settings file in NWCommon instead of corresponding headless file*/
                UserSettingsReaderWriter.SetConfigurationValue(PathEngine.GetSyncConfigFullFilePath(sUserName), 
                    ConfigurationKey.CurrentProfileUserName, Util.StripSpecialChars(Util.GetCurrentProfilename()));
                // The current profile name, stripped of special characters, goes into both sync
                // files for sUserName: the statement above writes the sync config file and this
                // one the sync app-data file. sUserName was read from the top-level INI in
                // TrayInitializatons, so this order is required. SetCureentUserDetailsIfNeeded
                // repeats the same pair of writes when the stored profile user changes.
                UserSettingsReaderWriter.SetConfigurationValue(PathEngine.GetSyncAppDataFullFilePath(sUserName),
                    ConfigurationKey.CurrentProfileUserName, Util.StripSpecialChars(Util.GetCurrentProfilename()));

                // The progress window is created once here and reused. ShowProgressWindowDialog,
                // the left-click handler and ShowProgressCommandExecute all use this instance and
                // read its DataContext as ShowProgressViewModel. An exception earlier in this try
                // block skips this line and leaves showProgress null.
                showProgress = new ShowProgress();
                
                ObjUtil.Write_TrayTrace("Tray constructor execution finished...");
            }
            catch (Exception Ex)
            {
                // Any failure in the steps above is only traced. The object is still constructed,
                // and fields set by the skipped steps keep their defaults.
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.TrayViewModel, reason: " + Ex.Message);
            }
        }
        /// <summary>
        /// Hide the upgrade option for partner accounts
        /// </summary>
        void UpdateVisibilityForRalvabexAccount()
        {
            try
            {
                string strPlan = string.Empty;
                string strUserName = string.Empty;
                // Reads the logged-in account name from the top-level INI under IBCOMMON, then
                // that account's PLAN from the INI in its own folder. A PARTNER plan, compared
                // without regard to case, hides the upgrade menu entry. Any other plan, or an
                // empty one, leaves the visibility as it was, so this method only ever hides the
                // entry. The login-change handler calls it after each account switch.
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "UserName", ref strUserName);
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI, IBACKUPIDRIVE, "PLAN", ref strPlan);

                if (strPlan.Trim().ToLowerInvariant() == "PARTNER".ToLowerInvariant())
                {
                    UpgradeStorageVisibilty = false;
                }
            }
            catch (Exception Ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.UpdateVisibilityForRalvabexAccount, reason: " + Ex.Message);
            }
        }
        /// <summary>
        /// Timer to display the notification message by running the purge script and truncate and Info.pl scrip
        /// </summary>
        private void StartTimerForScriptCalls()
        {
            try
            {
                // The timer is only created and wired here, not started. ShowNotificMsg computes
                // the first Interval and calls Start. System.Timers.Timer raises Elapsed on a
                // thread-pool thread, so timer_SchStatus_Tick never runs on the UI thread and must
                // not touch WPF objects directly.
                timer_NotificMsg = new System.Timers.Timer();
                // 24 × 60 × 60 × 1000 = 86,400,000 ms. This default is replaced by ShowNotificMsg
                // before the timer first starts, and timer_SchStatus_Tick sets it again on every
                // tick.
                timer_NotificMsg.Interval = 24 * 60 * 60 * 1000; // 24 hours interval
                timer_NotificMsg.Elapsed += timer_SchStatus_Tick;
            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.timer_SchStatus_Tick" + ex.Message);
            }
        }

        /// <summary>
        /// calculating time interval for schedulling pur and trunc script and Info.pl
        /// </summary>
        private void ShowNotificMsg()
        {
            try
            {
                ObjUtil.Write_TrayTrace("ShowNotificMsg  call");
                string userName = string.Empty;
                string notificMsgDate =string.Empty;
                long temp = 0;
                // minGap is 120 seconds. Multiplied by 1000 it gives the 120,000 ms delay used
                // when the scripts are due now or have never run.
                long minGap = 2 * 60;
                
                //Get current logged in username
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "UserName", ref userName);
                // NotificMsgTime holds the DateTime ticks that timer_SchStatus_Tick writes after
                // each run, so it records the last script call for this account. The account name
                // is trimmed here but not where the value is read by other methods.
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\" + userName.Trim() + "\\", IBWINSERVERINI, IBACKUPIDRIVE, "NotificMsgTime", ref notificMsgDate);
                // No stored time means the scripts have never been run for this account, so the
                // first tick fires two minutes after start.
                if (string.IsNullOrEmpty(notificMsgDate))
                    timer_NotificMsg.Interval = minGap * 1000; // 2 Min interval
                else
                {
                    DateTime dt_CurDate = DateTime.Now;
                    // Convert.ToInt64 throws on a value that is not numeric. The catch below then
                    // traces the error, and the timer is not started in that case.
                    temp = Convert.ToInt64(notificMsgDate);
                    DateTime dt_LockDate = new DateTime(temp);
                    TimeSpan oSpan = dt_CurDate.Subtract(dt_LockDate);
                    // TimeSpan.Days truncates toward zero, so only a stored time at least one full
                    // day in the future reaches this branch; the timer then waits a full day. A
                    // stored time that is less than a day ahead gives Days == 0 and falls through
                    // to the remainder calculation below.
                    if (oSpan.Days < 0)
                    {
                        timer_NotificMsg.Interval = (double)24 * 60 * 60 * 1000; // 24 hours interval
                    }
                    else if (oSpan.Days >= 1)
                    {
                        //Call purge,trunc and info.pl script immediately and start a 24 hours schedule
                        timer_NotificMsg.Interval = minGap * 1000; // 2 Min interval
                    }
                    else
                    {
                        // Less than a day has passed, so the timer waits for the rest of the day
                        // plus the two-minute gap. Example: a last run 10 h ago gives 36,000,000
                        // ms elapsed; 86,400,000 − 36,000,000 = 50,400,000, plus 120,000 =
                        // 50,520,000 ms, about 14 h 2 min. A stored time 5 h in the future gives a
                        // negative elapsed value, so the wait is 86,400,000 + 18,000,000 + 120,000
                        // ms.
                        double trayTimeSpan = oSpan.TotalMilliseconds;
                        if ((double)((24 * 60 * 60 * 1000) - trayTimeSpan) > 0)
                        {
                            timer_NotificMsg.Interval = (minGap * 1000) + (int)((24 * 60 * 60 * 1000) - oSpan.TotalMilliseconds); // Adding Min Gap 2min
                        }
                        else
                        {
                            timer_NotificMsg.Interval = (double)24 * 60 * 60 * 1000; // 24 hours interval
                        }
                    }
                }
                // Start is reached on every path that does not throw, after Interval has been set.
                // AutoReset keeps its default, so the timer goes on firing at whatever Interval
                // holds at that moment, and each tick resets that to 24 hours.
                timer_NotificMsg.Start();
            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.ShowNotificMsg: " + ex.Message);
            }
        }
        /// <summary>
        /// Timer to show get days left to renewal every 24 hours and call purge script and trunc Info.pl
        /// </summary>
        private  void timer_SchStatus_Tick(object sender, EventArgs e)
        {
            string sTmpUsername, sTmpPassword;
            try
            {
                ObjUtil.Write_TrayTrace("Calling timer_SchStatus_Tick..");

                // Resetting to 24 h first turns the short first delay (two minutes, or the rest of
                // a day) into a daily cycle for every later tick. This happens even when the tick
                // returns early below for a missing account or password.
                timer_NotificMsg.Interval = (double)24 * 60 * 60 * 1000; // 24 hours interval

                //Get current logged in username
                sTmpUsername = string.Empty;
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE
                                                                        , "UserName", ref sTmpUsername);
                // Without a logged-in account nothing is recorded and no scripts run. The next
                // attempt comes one Interval later, which is now 24 h.
                if (string.IsNullOrEmpty(sTmpUsername))
                    return;

                DateTime dt_CurDate = DateTime.Now;
                // DateTime.Now.Ticks is stored as text. ShowNotificMsg turns it back into a
                // DateTime with new DateTime(ticks) at the next start to work out the remaining
                // wait, so the two methods must keep the same format.
                string currentDateTime = dt_CurDate.Ticks.ToString();

                ObjUtil.WriteUserProfile(AppPath + IBCOMMON + "\\" + sTmpUsername.Trim()+ "\\", IBWINSERVERINI, IBACKUPIDRIVE
                                                    , "NotificMsgTime", currentDateTime);
                sTmpPassword = string.Empty;
                // The account's stored credential is read from <account>.txt in the account folder
                // and decrypted with Util.DecryptPwd. An empty result stops the tick before any
                // script runs, but NotificMsgTime has already been updated above, so the next due
                // time still moves forward a day.
                ObjUtil.Read_File(AppPath + IBCOMMON + "\\" + sTmpUsername.Trim() + "\\", sTmpUsername.Trim() + ".txt", ref sTmpPassword);
                sTmpPassword = Util.DecryptPwd(sTmpPassword);

                if (string.IsNullOrEmpty(sTmpPassword))
                    return;

                // Scripts run only for AppID "1" or "4", and on a new thread so that this timer
                // callback returns without waiting for them. The lambda captures both locals,
                // which do not change after this point.
                if (AppID == "1" || AppID == "4")
                {
                    Thread thNotifMsg = new Thread(() => ScriptCalls(sTmpUsername, sTmpPassword));
                    thNotifMsg.Start();
                }

                Thread.Sleep(10);
            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in Preferences.timer_NotificMsg_Tick: " + ex.ToString());
            }
        }

        /// <summary>
        /// Calling purge,trunc and info.pl script 
        /// </summary>
        private  void ScriptCalls(string sTmpUsername, string sTmpPassword)
        {
            try
            {
                ObjUtil.Write_TrayTrace("ScriptCalls call");
                // The two script calls run in order with the same credentials and the computer
                // name from ObjUtil.GetCompName. An exception from the first call skips the second
                // one, and either failure is only traced.
                ObjUtil.ActivateLocalScripCall(sTmpUsername, sTmpPassword, ObjUtil.GetCompName (sTmpUsername), true);
                ObjUtil.SendOSInfoScriptCall(sTmpUsername, sTmpPassword, ObjUtil.GetCompName(sTmpUsername), true, false);
            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("ScriptCalls: " + ex.ToString());
            }
        }
        /// <summary>
        /// Show and hide Id sync menu
        /// </summary>
        void SetSyncVisbility()
        {
            try
            {
                string Sync_HasSyncAccount = string.Empty;
                // HasSyncAccount empty or "0" hides the sync menu outright. Otherwise SyncEnabled
                // must be "1" to show it; any other value leaves IsSyncVisible unchanged, which
                // during construction means its default of false. Both values come from the "Sync"
                // section of the INI in sUserName's folder, so TrayInitializatons must set
                // sUserName before this method runs.
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, "Sync", "HasSyncAccount", ref Sync_HasSyncAccount);
                if (string.IsNullOrEmpty(Sync_HasSyncAccount) || Sync_HasSyncAccount.Trim() == "0")
                {
                    IsSyncVisible = false;
                    return;
                }
                else
                {
                    string Sync_SyncEnabled = string.Empty;
                    ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, "Sync", "SyncEnabled", ref Sync_SyncEnabled);
                    if (Sync_SyncEnabled.Trim() == "1")
                    {
                        IsSyncVisible = true;
                    }
                }
            }
            catch (Exception Ex)
            {
                ObjUtil.WriteLargeFileTrace("Error in TrayViewModel.SetSyncVisbility" + Ex.Message);
            }
        }
        /// <summary>
        /// Subscription to various Tray events thrown from other classes
        /// </summary>
        private void TrayViewModelServiceEventSubscription()
        {
            try
            {
                // Each subscription routes a TrayViewModelService event to a handler that copies
                // the value into a bound property of this view model. They are added once, from
                // the constructor, and never removed. As with any .NET event, the service
                // singleton therefore keeps this instance reachable for as long as it lives.
                TrayViewModelService.Instance.UpdateUpgradeStorageVisibilityEvent += Instance_UpdateUpgradeStorageVisibilityEvent;
                TrayViewModelService.Instance.ShowBackupNotificationEvent += Instance_ShowBackupNotificationEvent;
                TrayViewModelService.Instance.IsDisableAllSchEnabledEvent+=Instance_IsDisableAllSchEnabledEvent;
                TrayViewModelService.Instance.RaiseCallBriveDorWebLinksEvent += Instance_RaiseCallBriveDorWebLinksEvent;
                TrayViewModelService.Instance.UpdateShowSyncToolTipEvent += Instance_UpdateShowSyncToolTipEvent;
                TrayViewModelService.Instance.SetSyncToolTipEvent += Instance_SetSyncToolTipEvent;
                TrayViewModelService.Instance.TrayIconIndexValueEvent += Instance_TrayIconIndexValueEvent;
                
                TrayViewModelService.Instance.UpdateSyncStatusEvent += Instance_UpdateSyncStatusEvent;
                TrayViewModelService.Instance.UpdateToolTipEvent += Instance_UpdateToolTipEvent;
                
                TrayViewModelService.Instance.UpdateIsSyncVisibleEvent += Instance_UpdateIsSyncVisibleEvent;
                TrayViewModelService.Instance.UpdateIsSyncMenuEnableEvent += Instance_UpdateIsSyncMenuEnableEvent;
                TrayViewModelService.Instance.UpdateIsSyncFolderEnableEvent += Instance_UpdateIsSyncFolderEnableEvent;
                TrayViewModelService.Instance.UpdateSyncPauseEvent += Instance_UpdateSyncPauseEvent;
                TrayViewModelService.Instance.UpdateSchPauseEnableEvent += Instance_UpdateSchPauseEnableEvent;
                TrayViewModelService.Instance.UpdateSchResumeEnableEvent += Instance_UpdateSchResumeEnableEvent;
                TrayViewModelService.Instance.UpdateDisableAllSchVisibleEvent += Instance_UpdateDisableAllSchVisibleEvent;
                TrayViewModelService.Instance.UpdateManageAllSchJobsEvent += Instance_UpdateManageAllSchJobsEvent;
                TrayViewModelService.Instance.UpdateScheduledStatusEvent += Instance_UpdateScheduledStatusEvent;
                TrayViewModelService.Instance.UpdateEnableWebAccessEvent += Instance_UpdateEnableWebAccessEvent;
                TrayViewModelService.Instance.UpdateDisableWebAccessEvent += Instance_UpdateDisableWebAccessEvent;
                TrayViewModelService.Instance.UpdateShowProgressEnableEvent += Instance_UpdateShowProgressEnableEvent;
                TrayViewModelService.Instance.UpdateStatusEnabledEvent += Instance_UpdateStatusEnabledEvent;
                TrayViewModelService.Instance.UdateSchedulerEnabledEvent += Instance_UdateSchedulerEnabledEvent;
                TrayViewModelService.Instance.UpdateScheduledPauseVisibleEvent += Instance_UpdateScheduledPauseVisibleEvent;
                TrayViewModelService.Instance.ScheduleBackupPercentageEvent += Instance_ScheduleBackupPercentageEvent;
               
            }
            catch (Exception Ex)
            {
                ObjUtil.WriteLargeFileTrace("Error in TrayViewModel.TrayViewModelServiceEventSubscription" + Ex.Message);
            }
        }
        
        /// <summary>
        /// Event to Update Upgrade storage visibility status
        /// </summary>
        /// <param name="status">Status whether upgrade needs to be shown</param>
        private void Instance_UpdateUpgradeStorageVisibilityEvent(bool status)
        {
            try
            {
                // The setter of UpgradeStorageVisibilty raises PropertyChanged on every write, so
                // the menu binding refreshes even when the value has not changed.
                UpgradeStorageVisibilty = status;
            }
            catch (Exception Ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.Instance_UpdateUpgradeStorageVisibilityEvent" + Ex.Message);
            }
        }
        private void Instance_ShowBackupNotificationEvent()
        {
            try
            {
                // Delegates to ShowBackupNotification, which goes through the NotifyUsers list in
                // the top-level INI and may show an error notification for the logged-in account.
                ShowBackupNotification();

            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.Instance_ShowBackupNotificationEvent" + ex.Message);
            }
        }
        private void Instance_IsDisableAllSchEnabledEvent(bool status)
        {
            try
            {
                // IsDisableAllSchEnabled raises PropertyChanged only when the value actually
                // changes. ContextMenuOpenCommand also writes it directly from the schedule data
                // file.
                IsDisableAllSchEnabled = status;
            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.Instance_IsDisableAllSchEnabledEvent" + ex.Message);
            }
        }

        private void Instance_ScheduleBackupPercentageEvent(string status)
        {
            try
            {
                // Stores the percentage text sent with the scheduled-backup event. SetTrayToolTip
                // appends it in brackets while a scheduled backup runs (for example "45" becomes
                // "[45%]") and clears it in its idle branch.
                trayScheduleBackupPercentage = status;
            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.Instance_ScheduleBackupPercentageEvent" + ex.Message);
            }
        }
        /// <summary>
        /// Call Web links to view Manage/Upgrade pages 
        /// </summary>
        /// <param name="v"></param>
        /// <param name="strUserName"></param>
        private void Instance_RaiseCallBriveDorWebLinksEvent(string v, string strUserName)
        {
            try
            {
                // Both arguments are passed on unchanged to the web-link method. An empty
                // strUserName makes that method read the account name from the top-level INI
                // instead.
                CallBriveDorWebLinks(v, strUserName);
            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.Instance_RaiseCallBriveDorWebLinksEvent" + ex.Message);
            }
        }
        /// <summary>
        /// Event to update sync tool tip visibility
        /// </summary>
        /// <param name="status">Status whether sync tooltip needs to be shown</param>
        private  void Instance_UpdateShowSyncToolTipEvent(bool status)
        {
            try
            {
                bShowSyncToolTip = status;
            }
            catch (Exception Ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.Instance_UpdateShowSyncToolTipEvent" + Ex.Message);
            }
        }
        /// <summary>
        /// Event to update sync tool tip message
        /// </summary>
        /// <param name="message">Tool tip message for Sync</param>
        private void Instance_SetSyncToolTipEvent(string message)
        {
            try
            {
                syncToolTipMessage = message;
            }
            catch (Exception Ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.Instance_SetSyncToolTipEvent" + Ex.Message);
            }
        }
        /// <summary>
        /// Event to Update Schedule pause visibility
        /// </summary>
        /// <param name="status">Status whether schduled jobs Pause needs to be visible</param>
        private  void Instance_UpdateScheduledPauseVisibleEvent(bool status)
        {
            try
            {
                // Like most handlers here, this one only copies the value into a property whose
                // setter always raises PropertyChanged. The try block guards the binding update.
                ScheduledPauseVisible = status;
            }
            catch (Exception Ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.Instance_UpdateScheduledPauseVisibleEvent" + Ex.Message);
            }
        }
        /// <summary>
        /// Event to Update scheduler enable status
        /// </summary>
        /// <param name="status">Status whether scheduler should be enabled</param>
        private  void Instance_UdateSchedulerEnabledEvent(bool status)
        {
            try
            {
                // Scheduler menu enable state, pushed by TrayViewModelService.
                SchedulerEnabled = status;
            }
            catch (Exception Ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.Instance_UdateSchedulerEnabledEvent" + Ex.Message);
            }
        }
        /// <summary>
        /// Event to Update Status Enable
        /// </summary>
        /// <param name="status">Status to update</param>
        private  void Instance_UpdateStatusEnabledEvent(bool status)
        {
            try
            {
                StatusEnabled = status;
            }
            catch (Exception Ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.Instance_UpdateStatusEnabledEvent" + Ex.Message);
            }
        }
        /// <summary>
        /// Event to Update Show Progress Enable
        /// </summary>
        /// <param name="status"></param>
        private  void Instance_UpdateShowProgressEnableEvent(bool status)
        {
            try
            {
                // The trace text names the StatusEnabled handler, so a failure here appears under
                // that name in the log.
                ShowProgressEnable = status;
            }
            catch (Exception Ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.Instance_UpdateStatusEnabledEvent" + Ex.Message);
            }
        }
        /// <summary>
        /// Event to Update enable web access
        /// </summary>
        /// <param name="status">Status to update</param>
        private  void Instance_UpdateEnableWebAccessEvent(bool status)
        {
            try
            {
                EnableWebAccess = status;
            }
            catch (Exception Ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.Instance_UpdateEnableWebAccessEvent" + Ex.Message);
            }
        }
        /// <summary>
        /// Event to  Update  disable web access
        /// </summary>
        /// <param name="status">Status to update</param>
        private  void Instance_UpdateDisableWebAccessEvent(bool status)
        {
            try
            {
                DisableWebAccess = status;
            }
            catch (Exception Ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.Instance_UpdateDisableWebAccessEvent" + Ex.Message);
            }
        }  
        /// <summary>
        /// Event to update scheduled status
        /// </summary>
        /// <param name="status">Status of scheduler</param>
        private  void Instance_UpdateScheduledStatusEvent(bool status)
        {
            try
            {
                // ScheduledStatus is only set through this event in this class.
                ScheduledStatus = status;
            }
            catch (Exception Ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.Instance_UpdateScheduledStatusEvent" + Ex.Message);
            }
        }
        /// <summary>
        /// Event to Update Manage all schedules
        /// </summary>
        /// <param name="status">Status to update</param>
        private  void Instance_UpdateManageAllSchJobsEvent(bool status)
        {
            try
            {
                // ManageAllSchJobs is only set through this event in this class.
                ManageAllSchJobs = status;
            }
            catch (Exception Ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.Instance_UpdateManageAllSchJobsEvent" + Ex.Message);
            }
        }
        /// <summary>
        /// Event to Update Disable All Schedule Visibility
        /// </summary>
        /// <param name="status">Disable all schedule status</param>
        private void Instance_UpdateDisableAllSchVisibleEvent(bool status)
        {
            try
            {
                DisableAllSchVisible = status;
            }
            catch (Exception Ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.Instance_UpdateDisableAllSchVisibleEvent" + Ex.Message);
            }
        }
        /// <summary>
        /// Event to Update Scheduler Resume Enable status
        /// </summary>
        /// <param name="status">Update All Schedule Resume enable status</param>
        private void Instance_UpdateSchResumeEnableEvent(bool status)
        {
            try
            {
                SchResumeEnable = status;
            }
            catch (Exception Ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.Instance_UpdateSchResumeEnableEvent" + Ex.Message);
            }
        }
        /// <summary>
        /// Event to Update Schedule Pause Enable
        /// </summary>
        /// <param name="status">Schedule option enable status</param>
        private void Instance_UpdateSchPauseEnableEvent(bool status)
        {
            try
            {
                SchPauseEnable = status;
            }
            catch (Exception Ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.Instance_UpdateSchPauseEnableEvent" + Ex.Message);
            }
        }
        /// <summary>
        /// Event to Update Sync Pause Resume Status
        /// </summary>
        /// <param name="status"></param>
        private  void Instance_UpdateSyncPauseEvent(bool status)
        {
            try
            {
                SyncPause = status;
            }
            catch (Exception Ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.Instance_UpdateSyncPauseEvent" + Ex.Message);
            }
        }
        /// <summary>
        /// Event to Update Is Sync Visibleevent
        /// </summary>
        /// <param name="status"></param>
        private  void Instance_UpdateIsSyncVisibleEvent(bool status)
        {
            try
            {
                // Can replace the visibility that SetSyncVisbility chose at start, whenever the
                // service raises this event.
                IsSyncVisible = status;
            }
            catch (Exception Ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.Instance_UpdateIsSyncVisibleEvent" + Ex.Message);
            }
        }
        /// <summary>
        /// Event to Update IsSyncMenuEnable
        /// </summary>
        /// <param name="status"></param>
        private  void Instance_UpdateIsSyncMenuEnableEvent(bool status)
        {
            try
            {
                IsSyncMenuEnable = status;
            }
            catch (Exception Ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.Instance_UpdateIsSyncMenuEnableEvent" + Ex.Message);
            }
        }
        /// <summary>
        /// Event to Update IsSyncFolderEnable
        /// </summary>
        /// <param name="status"></param>
        private  void Instance_UpdateIsSyncFolderEnableEvent(bool status)
        {
            try
            {
                IsSyncFolderEnable = status;
            }
            catch (Exception Ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.Instance_UpdateIsSyncFolderEnableEvent" + Ex.Message);
            }
        }
        /// <summary>
        /// Event to Update sync status
        /// </summary>
        /// <param name="status"></param>
        private  void Instance_UpdateSyncStatusEvent(bool status)
        {
            try
            {
                SyncStatus = status;
            }
            catch (Exception Ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.Instance_UpdateSyncStatusEvent" + Ex.Message);
            }
        }
        /// <summary>
        /// This and the following backing fields pair with properties whose setters raise
        /// PropertyChanged on every assignment. ImageIndex, IsUpgradeStorageVisible,
        /// IsDisableAllSchEnabled and IsUpgradeStorageEnabled are the exceptions; they compare the
        /// value first.
        /// </summary>
        bool schPauseEnable;
        /// <summary>
        /// To Update Schedule pause context menu enablement
        /// </summary>
        public bool SchPauseEnable
        {
            get { return schPauseEnable; }
            set
            {
                schPauseEnable = value;
                RaisePropertyChanged("SchPauseEnable");
            }
        }
        bool schResumeEnable;
        /// <summary>
        /// To Update Schedule resume context menu enablement
        /// </summary>
        public bool SchResumeEnable
        {
            get { return schResumeEnable; }
            set
            {
                schResumeEnable = value;
                RaisePropertyChanged("SchResumeEnable");
            }
        }
        bool disableAllSchVisible;
        /// <summary>
        /// To Update disable all context menu visibility
        /// </summary>
        public bool DisableAllSchVisible
        {
            get { return disableAllSchVisible; }
            set
            {
                disableAllSchVisible = value;
                RaisePropertyChanged("DisableAllSchVisible");
            }
        }
        /// <summary>
        /// Also written directly near the end of ContextMenuOpenCommand from the schedule data
        /// file's status tag. In that method the direct write comes after the service update.
        /// </summary>
        bool isDisableAllSchEnabled;
        /// <summary>
        /// To Update Disable All 
        /// </summary>
        public bool IsDisableAllSchEnabled
        {
            get { return isDisableAllSchEnabled; }
            set
            {
                if (isDisableAllSchEnabled != value)
                {
                    isDisableAllSchEnabled = value;
                    RaisePropertyChanged("IsDisableAllSchEnabled");
                }
            }
        }
        /// <summary>
        /// IsShowUpgrade and ContextMenuOpenCommand set this to true whenever they show the upgrade
        /// entry. No code in this class sets it back to false.
        /// </summary>
        bool isUpgradeStorageEnabled;
        /// <summary>
        /// To Update upgrade enablement
        /// </summary>
        public bool IsUpgradeStorageEnabled
        {
            get { return isUpgradeStorageEnabled; }
            set
            {
                if (isUpgradeStorageEnabled != value)
                {
                    isUpgradeStorageEnabled = value;
                    RaisePropertyChanged("IsUpgradeStorageEnabled");
                }
            }
        }
        /// <summary>
        /// Flag to show/hide upgrade storage
        /// </summary>
        bool upgradeStorageVisibilty = false;
        /// <summary>
        /// To Update upgrade visibility 
        /// </summary>
        public bool UpgradeStorageVisibilty
        {
            get { return upgradeStorageVisibilty; }
            set
            {
                // Written by several paths: the partner-plan check, the service event,
                // IsShowUpgrade and ContextMenuOpenCommand. Each time the menu opens,
                // IsShowUpgrade runs after the plan checks and can overwrite their result, for
                // example hiding the entry for ACCTYPE "ibwin".
                upgradeStorageVisibilty = value;
                RaisePropertyChanged("UpgradeStorageVisibilty");
            }
        }
        bool syncPause;
        /// <summary>
        /// To update sync pause 
        /// </summary>
        public bool SyncPause
        {
            get
            {
                return syncPause;
            }
            set
            {
                syncPause = value;
                RaisePropertyChanged("SyncPause");
            }
        }
        bool syncStatus;
        /// <summary>
        /// To update sync status
        /// </summary>
        public bool SyncStatus
        {
            get
            {
                return syncStatus;
            }
            set
            {
                syncStatus = value;
                RaisePropertyChanged("SyncStatus");
            }
        }

        /// <summary>
        /// Event to update Tool tip message
        /// </summary>
        /// <param name="message"></param>
        private  void Instance_UpdateToolTipEvent(string message)
        {
            // No try block is needed because TrayToolTip's setter only stores the text and
            // notifies. The same property is also set by SetTrayToolTip when the mouse moves over
            // the icon.
            TrayToolTip = message;
        }

        /// <summary>
        /// Event to update tray icon index
        /// </summary>
        /// <param name="val"></param>
        private  void Instance_TrayIconIndexValueEvent(int val)
        {
            // Goes through ImageIndex, which skips notification when the index is unchanged.
            ImageIndex = val;
        }
        /// <summary>
        /// Proxy Setttings window intialization if already not launched
        /// </summary>
        private void ProxyWindowDialog()
        {
            try
            {
                // Single-instance check by exact window title. A return of 0 means no Preferences
                // window exists and a new one is created; otherwise the existing window is brought
                // forward and nothing is created.
                int currentWindow = FindWindow(null, "Preferences");

                if (currentWindow == 0)
                {
                    Preferences proWindow = new Preferences();
                    proWindow.WindowStartupLocation = System.Windows.WindowStartupLocation.Manual;
                    double ScreenWidth = SystemParameters.PrimaryScreenWidth;
                    double ScreenHeight = SystemParameters.PrimaryScreenHeight;
                    var width = proWindow.Width;
                    var height = proWindow.Height;
                    // Places the window at the bottom-right corner of the primary screen. Example:
                    // a 1920 × 1080 primary screen and a 500 × 400 window give Left 1420 and Top
                    // 680. Manual startup location is set first so WPF applies these coordinates.
                    double left = ScreenWidth - width;
                    double top = ScreenHeight - height;
                    proWindow.Left = left;
                    proWindow.Top = top;

                    proWindow.Show();
                    // Topmost is set only when the window has become active after Show, so a
                    // window that did not get activation is left at normal z-order.
                    if (proWindow.IsActive == true)
                    {
                        proWindow.Topmost = true;
                    }

                }
                else
                {
                    SetForegroundWindow(currentWindow);
                }
            }
            catch (Exception Ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.ProxyWindowDialog, reason: " + Ex.Message);
            }
        }
        /// <summary>
        /// Show Progress window intialization if already not launched
        /// </summary>
        private void ShowProgressWindowDialog()
        {
            try
            {

                // Reuses the single ShowProgress window created in the constructor instead of
                // creating a new one. Show on a window that is already visible keeps it open, and
                // Topmost is set only if the window is active afterwards.
                showProgress.Show();
                if (showProgress.IsActive == true)
                {
                    showProgress.Topmost = true;
                }
            }
            catch (Exception Ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.ShowProgressWindowDialog, reason: " + Ex.Message);
            }
        }
       /// <summary>
        /// Send Error report window intialization if already not launched
       /// </summary>
       /// <param name="subWindowType">Window type to launch</param>
       /// <param name="vm">Trayviewmodel to which data templates need to be loaded</param>
        private  void TrayViewModel_OpenSubWindowEvent(string subWindowType, TrayViewModel vm)
        {
            try
            {
                // subWindowType is matched by exact, case-sensitive text, and an unknown value
                // does nothing. Each branch uses its window title as the single-instance key.
                if (subWindowType == "ErrorReport")
                {                    
                        // The title "SendErrorReport" decides whether a window exists: an existing
                        // one is only brought forward, and a new one is centred on screen.
                        int currentWindow = FindWindow(null, "SendErrorReport");

                        if (currentWindow == 0)
                        {
                            var windErrorReport1 = new SendErrorReport();
                            windErrorReport1.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
                            windErrorReport1.Show();
                        }
                        else
                        {
                            SetForegroundWindow(currentWindow);
                        }
                }
                else if (subWindowType == "ActivityLog")
                {
                    // Same single-instance pattern for the activity log, keyed by the title
                    // "ActivityLog".
                    int currentWindow = FindWindow(null, "ActivityLog");

                    if (currentWindow == 0)
                    {
                        var windActivityLog = new ActivityLogLaunch();
                        windActivityLog.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
                        windActivityLog.Show();
                    }
                    else
                    {
                        SetForegroundWindow(currentWindow);
                    }
                }
                
                else if (subWindowType == "ProxySettingsWindow")
                {
                    // Send runs ProxyWindowDialog synchronously in the context captured in the
                    // constructor, so the window is created on that thread even when this event is
                    // raised from a TCP or timer thread. If the captured context is null the call
                    // throws and the catch below traces it.
                    _syncContext.Send(x =>
                    {
                       ProxyWindowDialog();
                    }, null);
                }
            }

            catch (Exception Ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.TrayViewModel_OpenSubWindowEvent, reason: " + Ex.Message);
            }
        }
        /// <summary>
        /// Mouse on event overlaying
        /// </summary>
        RelayCommand onMouseMove;        
        /// <summary>
        /// Mouse on command overlaying
        /// </summary>
        public RelayCommand OnMouseMove
        {
            get
            {
                // Commands are created on first get and cached in the field. The public setter
                // lets a view replace the cached command. Every RelayCommand property below
                // follows this same pattern, and each one wraps the private method named in its
                // constructor call.
                if (onMouseMove == null)
                {
                    onMouseMove = new RelayCommand(Commandcheck);
                }
                return onMouseMove;
            }
            set
            {
                onMouseMove = value;
            }
        }
        RelayCommand onlineHelpCommand;
        /// <summary>
        /// Online help support
        /// </summary>
        public RelayCommand OnlineHelpCommand
        {
            get
            {
                if (onlineHelpCommand == null)
                {
                    onlineHelpCommand = new RelayCommand(OnlineHelpCommandExecute);
                }
                return onlineHelpCommand;
            }
            set
            {
                onlineHelpCommand = value;
            }        
        }
        /// <summary>
        /// Online help functionality is done
        /// </summary>
        void OnlineHelpCommandExecute(object obj)
        {
            try
            {
                // Pumps pending WinForms messages before the browser is launched.
                System.Windows.Forms.Application.DoEvents();

                // The help address is Util.HelpURL followed by the HelpDefaultLink resource, and
                // nothing opens if either part is empty. Process.Start with an address relies on
                // the shell to open it in the default browser.
                if (!string.IsNullOrEmpty(AppResource.ResourceDictionary.Resources.GetResource("HelpDefaultLink")) && !string.IsNullOrEmpty(Util.HelpURL))
                {
                    Process.Start(Util.HelpURL + AppResource.ResourceDictionary.Resources.GetResource("HelpDefaultLink"));
                }
            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.OnlineHelpCommandExecute, reason: " + ex.Message);
            }
        }
        /// <summary>
        /// Set Tray icon tooltip
        /// </summary>
        /// <param name="obj"></param>
        void Commandcheck(object obj)
        {
            // Moving the mouse over the tray icon rebuilds the tooltip each time, so its text
            // shows the INI and helper-cache state at the moment of hovering rather than a value
            // pushed earlier.
            SetTrayToolTip();
        }
        RelayCommand proxySettings;
        /// <summary>
        /// Proxy for preferences
        /// </summary>
        public RelayCommand ProxySettings
        {
            get
            {
                if (proxySettings == null)
                {
                    proxySettings = new RelayCommand(ProxySettingsCommand);
                }
                return proxySettings;
            }
            set
            {
                proxySettings = value;
            }
        }
        RelayCommand errorReportCommand;
        /// <summary>
        /// Send error report command
        /// </summary>
        public RelayCommand ErrorReportCommand
        {
            get
            {
                if (errorReportCommand == null)
                {
                    errorReportCommand = new RelayCommand(errorReportExceute);
                }

                return errorReportCommand;
            }
            set
            {
                errorReportCommand = value;
            }
        }
        RelayCommand openSettings;
        /// <summary>
        /// Launch Brivedor UI instance with Settings command
        /// </summary>
        public RelayCommand OpenSettings
        {
            get
            {
                if (openSettings == null)
                {
                    openSettings = new RelayCommand(OpenSettingsCommand);
                }
                return openSettings;
            }
            set
            {
                openSettings = value;

            }
        }
        RelayCommand openManageScheduledJobs;
        /// <summary>
        /// Launch Brivedor UI instance with Scheduler command
        /// </summary>
        public RelayCommand OpenManageScheduledJobs
        {
            get
            {
                if (openManageScheduledJobs == null)
                {
                    openManageScheduledJobs = new RelayCommand(OpenManageScheduledJobsExecute);
                }
                return openManageScheduledJobs;
            }
            set
            {
                openManageScheduledJobs = value;

            }

        }
        /// <summary>
        /// Is command call from open settings
        /// </summary>
        bool IsSettingsCall = false;
        /// <summary>
        /// Is command call from manage scheduled jobs
        /// </summary>
        bool IsManageScheduledJobsCall = false;

        RelayCommand enableDisableScheduledJobCommand;
        /// <summary>
        /// Enable and disable scheduled jobs
        /// </summary>
        public RelayCommand EnableDisableScheduledJobCommand
        {
            get
            {
                if (enableDisableScheduledJobCommand == null)
                {
                    enableDisableScheduledJobCommand = new RelayCommand(EnableDisableScheduledJobCommandExecute);
                }
                return enableDisableScheduledJobCommand;
            }
            set
            {
                enableDisableScheduledJobCommand = value;
            }

        }

        /// <summary>
        /// Enable and disable schedule job based on tag
        /// </summary>
        /// <param name="obj"></param>
        private void EnableDisableScheduledJobCommandExecute(object obj)
        {
            try
            {
                // The command parameter from the binding is passed through unchanged;
                // SchedulerHelper decides which job it identifies and whether to enable or disable
                // it.
                TrayViewModelService.Instance.SchedulerHelper.EnableDisableScheduledJob(obj);
            }

            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.EnableDisableScheduledJobCommandExecute, reason: " + ex.Message);
            }
        }

        RelayCommand remoteManageCommand;
        /// <summary>
        /// Enabling remote management
        /// </summary>
        public RelayCommand RemoteManageCommand
        {
            get
            {
                if (remoteManageCommand == null)
                {
                    remoteManageCommand = new RelayCommand(RemoteManageCommandExecute);
                }
                return remoteManageCommand;
            }
            set
            {
                remoteManageCommand = value;

            }
        }
        RelayCommand showProgressCommand;
        /// <summary>
        /// Show progress window command
        /// </summary>
        public RelayCommand ShowProgressCommand
        {
            get
            {
                if (showProgressCommand == null)
                {
                    showProgressCommand = new RelayCommand(ShowProgressCommandExecute);
                }
                return showProgressCommand;
            }
            set
            {
                showProgressCommand = value;

            }

        }
        /// <summary>
        ///  Show Progress window command functionality done
        /// </summary>
        /// <param name="obj"></param>
        void ShowProgressCommandExecute(object obj)
        {
            try
            {
                // A stopped service only produces the service-stopped message; no progress window
                // or TCP request follows.
                if (Util.IsServiceStopped() == true)
                {
                    uiContext.Send(x => BriveDorMessageBoxForm.ShowServiceStopmessage(PopupType.SERVICE_ERROR_MSG_WINDOW, WindowType.TRAY), null);
                    BriveDorMessageBoxForm.ShowServiceStopmessage(PopupType.SERVICE_ERROR_MSG_WINDOW, WindowType.TRAY);
                }
                else
                {
                    // processOwners lists the owners of running main-GUI processes. A match with
                    // the current Windows profile name means the GUI is running under this
                    // profile, which decides whether progress is shown by the GUI or by the local
                    // window.
                    List<String> processOwners = Util.GetProcessOwners(BRIVEDOR_GUI_EXE_NAME);
                    string strLoginStatus = "";
                    // Loggedin "1" in the top-level INI is required below before the progress
                    // request goes to the GUI instead of the local window.
                    ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "Loggedin", ref strLoginStatus);

                    //Implemented for pop up not coming up for common for all user account
                    //when configure as a common for all user schdule is running in background condition

                    if (TrayViewModelService.Instance.SchedulerHelper.IniParams.ContainsKey("InteractiveRunning") && TrayViewModelService.Instance.SchedulerHelper.IniParams["InteractiveRunning"] == "1")
                    {
                        // When the scheduler cache has InteractiveRunning "1", the GUI is launched
                        // without the Settings argument, polled for, given 3 more seconds, and
                        // then asked over TCP to show progress. In the worst case the calling
                        // thread waits about 60 × 1 s + 3 s = 63 s before the message is sent.
                        IsSettingsCall = false;
                        LaunchBriveDorCommandExecute(null);
                        // Polls once a second until the GUI process runs under this Windows
                        // profile, for at most a minute, as the launch may have been skipped.
                        int waited = 0;
                        while (!processOwners.Contains(Util.GetCurrentProfilename()) && waited++ < 60)
                        {
                            processOwners.Clear();
                            processOwners = Util.GetProcessOwners(BRIVEDOR_GUI_EXE_NAME);
                            Thread.Sleep(1000);
                        }
                        //Add a delay here to allow the app to be launched
                        Thread.Sleep(3000);
                        TCPClientWrapper.Instance.SendMessage(new TCPCommand(Commands.WM_SHOW_PROGRESS, "ShowProgress"));
                    }
                    else
                    {
                        ShowProgressViewModel vmShowProgress = (ShowProgressViewModel)showProgress.DataContext;
                        // The GUI is asked to show progress only when all three hold: it runs
                        // under this profile, the local progress view model's UserName matches
                        // sUserName without regard to case, and Loggedin is "1". In any other case
                        // the local progress window is shown.
                        if (processOwners.Contains(Util.GetCurrentProfilename()) && vmShowProgress.UserName.ToLowerInvariant() == sUserName.ToLowerInvariant() && strLoginStatus == "1")
                        {
                            TCPClientWrapper.Instance.SendMessage(new TCPCommand(Commands.WM_SHOW_PROGRESS, "ShowProgress"));
                        }
                        else if (showProgress != null)
                        {
                            ShowProgressWindowDialog();
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
            ObjUtil.Write_TrayTrace("Error in TrayViewModel.ShowProgressCommandExecute, Reason: " + Ex.Message);
            }
        }
        /// <summary>
        /// Check for show upgrade toottip
        /// </summary>
        /// <returns></returns>
        public bool IsShowUpgrade()
        {
            string strUserName = "";
            string strPlan = "";
            string strUSpaceBytes = "";
            string strQuotaBytes = "";
            string strTQuota = "";
            string datacenter =string.Empty ;
            string accType = string.Empty;

            Int64 usedSpacebytes = 0;
            Int64 quotaBytes = 0;

            try
            {
            // Reads the logged-in account from the top-level INI. With no account the method
            // returns true without touching any upgrade property.
            ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "UserName", ref strUserName);
            if (string.IsNullOrEmpty(strUserName))
            {
                return true;
            }

            strUserName = strUserName.Trim();
            // SUBACC "true" or ACCTYPE "ibwin", both compared without regard to case, hides the
            // upgrade entry and returns false before any plan or quota value is read.
            ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI, IBACKUPIDRIVE, "SUBACC", ref strTQuota);
            ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI, IBACKUPIDRIVE, "ACCTYPE", ref accType);

            if (strTQuota.Trim().ToLowerInvariant() == "true" || accType.Trim().ToLowerInvariant() == "ibwin")
            {
                UpgradeStorageVisibilty = false;
                return false;
            }

            ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI, IBACKUPIDRIVE, "PLAN", ref strPlan);
            ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI, IBACKUPIDRIVE, "USPACEBYTES", ref strUSpaceBytes);
            ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI, IBACKUPIDRIVE, "TQUOTA", ref strQuotaBytes);
            ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI, IBACKUPIDRIVE, "DATACENTER", ref datacenter);
            // Empty byte counts become "0" so that Convert.ToInt64 does not throw. A value that is
            // not numeric still throws, and the catch then returns true.
            if (strUSpaceBytes == "") strUSpaceBytes = "0";
            if (strQuotaBytes == "") strQuotaBytes = "0";

            usedSpacebytes = Convert.ToInt64(strUSpaceBytes);
            quotaBytes = Convert.ToInt64(strQuotaBytes);

            // The checks below run in this order and the first match decides. A BUSINESS plan or a
            // PRIVATECLOUD datacenter shows and enables the entry but returns false.
            if (strPlan.Trim().ToLowerInvariant() == "BUSINESS".ToLowerInvariant() || datacenter.ToUpper() == "PRIVATECLOUD")
            {
                UpgradeStorageVisibilty = true;
                IsUpgradeStorageEnabled = true;
                return false;
            }

            // Personal or Paid with quota above usage shows and enables the entry and returns
            // false. Example: TQUOTA 100 and USPACEBYTES 40 return false.
            if (strPlan.Trim().ToLowerInvariant() == "Personal".ToLowerInvariant() || strPlan.Trim().ToLowerInvariant() == "Paid".ToLowerInvariant())
            {
                if (quotaBytes > usedSpacebytes)
                {
                    UpgradeStorageVisibilty = true;
                    IsUpgradeStorageEnabled = true;
                    return false;
                }
            }

            // Paid at or over quota returns true; for example TQUOTA 100 and USPACEBYTES 150. A
            // Personal plan at or over quota matches none of the branches and falls through to the
            // final return true without changing the properties.
            if (strPlan.Trim().ToLowerInvariant() == "Paid".ToLowerInvariant() && quotaBytes <= usedSpacebytes)
            {
                UpgradeStorageVisibilty = true;
                IsUpgradeStorageEnabled = true;
                return true;
            }

            // Unpaid always shows, enables and returns true, whatever the byte counts are.
            if (strPlan.Trim().ToLowerInvariant() == "Unpaid".ToLowerInvariant())
            {
                UpgradeStorageVisibilty = true;
                IsUpgradeStorageEnabled = true;
                return true;
            }

            // Any other plan, including an empty PLAN, returns true and leaves both upgrade
            // properties as they were.
            return true;
        }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in DesktopNotifyViewModel.IsShowUpgrade(): " + ex.Message);
                return true;
            }
        }
        /// <summary>
        /// Call when remote manage is enabled
        /// </summary>
        /// <param name="obj"></param>
        private  void RemoteManageCommandExecute(object obj)
        {
            try
            {
                // Exactly "true" (case-sensitive) selects the yes/no confirmation branch below;
                // any other text, including "True", selects the first branch. A null parameter
                // throws on ToString and the catch traces it.
                bool bRemoteEnabled = obj.ToString() == "true" ? true : false;

                string strUserName = "";
                string sfwType = string.Empty;

                // ACCTYPE other than "ibwin" (compared without regard to case) takes the
                // INI-and-TCP path. "ibwin" accounts take the web-executable path only when AppID
                // is "4"; otherwise nothing happens.
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\" + sUserName.Trim() + "\\", IBWINSERVERINI, IBACKUPIDRIVE, "ACCTYPE", ref sfwType);
                if (sfwType.ToLowerInvariant() != "ibwin")
                {
                // Account name and decrypted credential must both be present. Without them the
                // user is asked to log in, and nothing is written or sent.
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "UserName", ref strUserName);

                string encPWD = "";
                ObjUtil.Read_File(AppPath + IBCOMMON + "\\" + strUserName + "\\", strUserName + ".txt", ref encPWD);
                encPWD = Util.DecryptPwd(encPWD);

                if ((strUserName == "") || (encPWD == ""))
                {
                    BriveDorMessageBoxForm.Show(string.Format(LocalizationUtility.GetLocalizedMessage("MSG_LOGINTOIDRIVE"), Util.ProductName), 
                        PopupType.INFORMATION_WITH_OK, WindowType.PREFERENCES);
                    return;
                }

                if (bRemoteEnabled == false)
                {
                    // The support-file prompt can stop the operation; when no support marker file
                    // exists the operation always goes ahead.
                    if (ProceedWithOperation())
                    {
                        string strAdoptLogout = string.Empty;
                        // AdoptLogout "1" shows the login message and returns before anything is
                        // written or sent.
                        ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI, IBACKUPIDRIVE, "AdoptLogout", ref strAdoptLogout);
                        //if computer has been deleted we need to login again
                        if (strAdoptLogout == "1")
                        {
                            BriveDorMessageBoxForm.Show(string.Format(LocalizationUtility.GetLocalizedMessage("MSG_LOGINTOIDRIVE"), 
                                                      Util.ProductName), PopupType.INFORMATION_WITH_OK, WindowType.PREFERENCES);
                            return;
                        }
                        // Writes RemoteManage "1" and sends status "0" to the TCP peer. The
                        // confirmation branch below writes the opposite pair, "0" and "1".
                        ObjUtil.WriteUserProfile(AppPath + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI, IBACKUPIDRIVE, "RemoteManage", "1");
                        TCPClientWrapper.Instance.SendMessage(new RemoteManageStatusCommand(strUserName, "0"));

                    }
                }
                else if (bRemoteEnabled == true)
                {
                    string result = string.Empty;
                    //WHEN USER CLICK ON YES BUTTON IN MSGBOX  WE NEED TO SEND LOGOUT CMD TO OPERATIONS
                    //OPERATIONS SHOULD INFORM SERVER THAT USER PERFORMED LOGOUT SO THAT SERVER CAN CANCEL LOGUT
                    ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI, IBACKUPIDRIVE, "RemoteLogout", ref result);
                    // RemoteLogout "1" shows an information message and returns without asking or
                    // writing anything.
                    if (result == "1")
                    {
                        BriveDorMessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_REMOTEMANAGE_LOGIN")
                                                , PopupType.INFORMATION_WITH_OK, WindowType.PREFERENCES);
                        return;
                    }
                    // Only a Yes answer writes RemoteManage "0" and sends status "1"; No leaves
                    // both unchanged.
                    if (BriveDorMessageBoxForm.ShowYesNoDialog(LocalizationUtility.GetLocalizedMessage("MSG_REMOTEMANAGE")
                                                            , PopupType.WARNING_WITH_YES_NO_BUTTON, WindowType.PREFERENCES) == true)
                    {
                        ObjUtil.WriteUserProfile(AppPath + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI, IBACKUPIDRIVE, "RemoteManage", "0");
                        TCPClientWrapper.Instance.SendMessage(new RemoteManageStatusCommand(strUserName, "1"));
                    }

                }
                }
                else if (AppID == "4")
                {
                    // Same login check as the first branch. It is read again here because
                    // strUserName is still empty in this branch.
                    ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "UserName", ref strUserName);
                    string encPWD = "";
                    ObjUtil.Read_File(AppPath + IBCOMMON + "\\" + strUserName + "\\", strUserName + ".txt", ref encPWD);
                    encPWD = Util.DecryptPwd(encPWD);
                    if ((strUserName == "") || (encPWD == ""))
                    {
                        BriveDorMessageBoxForm.Show(string.Format(LocalizationUtility.GetLocalizedMessage("MSG_LOGINTOIDRIVE"), Util.ProductName), 
                            PopupType.INFORMATION_WITH_OK, WindowType.PREFERENCES);
                        return;
                    }
                    if (bRemoteEnabled == false)
                    {
                        if (ProceedWithOperation())
                        {
                            // ErrVal in the OLWA section is reset to "0" before the web executable
                            // starts, so any other value read back afterwards was written after
                            // this point. WebManage is set to "1" first and rolled back to "0" on
                            // the error codes below.
                            ObjUtil.WriteUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, "OLWA", "ErrVal", "0");
                            ObjUtil.WriteUserProfile(AppPath + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI, IBACKUPIDRIVE, "WebManage", "1");
                            // Util.IsExeRunning is called with true on the web executable before a
                            // new instance starts with AppID as its argument. The start happens
                            // only if the file exists under ExePath, and it runs hidden without a
                            // shell.
                            Util.IsExeRunning(AppResource.ResourceDictionary.Resources.GetResource("WEBEXE"), true);
                            Thread.Sleep(100);
                            System.Windows.Forms.Application.DoEvents();
                            System.Diagnostics.ProcessStartInfo pObj = new System.Diagnostics.ProcessStartInfo();
                            pObj.FileName = ExePath + AppResource.ResourceDictionary.Resources.GetResource("WEBEXE");
                            pObj.Arguments = AppID;
                            pObj.CreateNoWindow = true;
                            pObj.UseShellExecute = false;
                            pObj.WindowStyle = ProcessWindowStyle.Hidden;
                            if (System.IO.File.Exists(pObj.FileName))
                            {
                                Process.Start(pObj);
                            }
                            Thread.Sleep(100);
                            System.Windows.Forms.Application.DoEvents();
                            string strErrVal = "";
                            ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, "OLWA", "ErrVal", ref strErrVal);
                            // ErrVal "-1" and "-2" show an error and roll WebManage back to "0",
                            // and "-3" rolls back silently. Any other value keeps WebManage at
                            // "1", including "0" when nothing was written within the two 100 ms
                            // pauses.
                            if (strErrVal == "-1")
                            {
                                BriveDorMessageBoxForm.Show(string.Format(LocalizationUtility.GetLocalizedMessage("MSG_AUTHENTICATIONFAILED"), Util.ProductName), 
                                    PopupType.ERROR_WITH_OK, WindowType.PREFERENCES);
                                ObjUtil.WriteUserProfile(AppPath + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI, IBACKUPIDRIVE, "WebManage", "0");
                                Util.IsExeRunning(AppResource.ResourceDictionary.Resources.GetResource("WEBEXE"), true);
                            }
                            else if (strErrVal == "-2")
                            {
                                BriveDorMessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_ACCOUNTCANCELED"), 
                                    PopupType.ERROR_WITH_OK, WindowType.PREFERENCES);
                                ObjUtil.WriteUserProfile(AppPath + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI, IBACKUPIDRIVE, "WebManage", "0");
                                Util.IsExeRunning(AppResource.ResourceDictionary.Resources.GetResource("WEBEXE"), true);
                            }
                            else if (strErrVal == "-3")
                            {
                                ObjUtil.WriteUserProfile(AppPath + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI, IBACKUPIDRIVE, "WebManage", "0");
                                Util.IsExeRunning(AppResource.ResourceDictionary.Resources.GetResource("WEBEXE"), true);
                            }
                        }
                        else
                        {
                            // Declining the support-file prompt also sets WebManage to "0" and
                            // makes the same IsExeRunning call.
                            ObjUtil.WriteUserProfile(AppPath + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI, IBACKUPIDRIVE, "WebManage", "0");
                            Util.IsExeRunning(AppResource.ResourceDictionary.Resources.GetResource("WEBEXE"), true);
                        }
                    }
                    else if (bRemoteEnabled == true)
                    {
                        // Confirmation branch: Yes writes WebManage "0" and makes the IsExeRunning
                        // call; No writes "1" again.
                        if (BriveDorMessageBoxForm.ShowYesNoDialog(LocalizationUtility.GetLocalizedMessage("MSG_REMOTEMANAGE"), 
                            PopupType.WARNING_WITH_YES_NO_BUTTON, WindowType.PREFERENCES) == true)
                        {
                            ObjUtil.WriteUserProfile(AppPath + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI, IBACKUPIDRIVE, "WebManage", "0");
                            Util.IsExeRunning(AppResource.ResourceDictionary.Resources.GetResource("WEBEXE"), true);
                        }
                        else
                        {
                            ObjUtil.WriteUserProfile(AppPath + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI, IBACKUPIDRIVE, "WebManage", "1");
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.RemoteManageCommandExecute, Reason: " + Ex.Message);
            }
        }
        /// <summary>
        /// if webadmin login is there app kill that particular
        /// </summary>
        /// <returns></returns>
        private bool ProceedWithOperation()
        {
            try
            {
                // The support marker file is looked for in four places: ExePath, ExePath\IBCOMMON,
                // AppPath and AppPath\IBCOMMON. If any of them holds it the user must confirm with
                // Yes; if none does, or the check throws, the operation goes ahead.
                if (System.IO.File.Exists(ExePath + SUPPORT_FILE) || System.IO.File.Exists(ExePath + IBCOMMON + "\\" + SUPPORT_FILE)
                        || System.IO.File.Exists(AppPath + SUPPORT_FILE) || System.IO.File.Exists(AppPath + IBCOMMON + "\\" + SUPPORT_FILE))
                {
                    if (BriveDorMessageBoxForm.ShowYesNoDialog(LocalizationUtility.GetLocalizedMessage("MSG_WARNINGINTRNLSUPPORT"), 
                            PopupType.WARNING_WITH_YES_NO_BUTTON, WindowType.PREFERENCES) == true)
                    {
                        return true;
                    }
                    return false;
                }
                return true;
            }
            catch (Exception Ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.ProceedWithOperation, Reason: " + Ex.ToString());
                return true;
            }
        }
        RelayCommand showStatus;
        /// <summary>
        /// Command to show status window (Desktop notifications status)
        /// </summary>
        public RelayCommand ShowStatus
        {
            get
            {
                if (showStatus == null)
                {
                    showStatus = new RelayCommand(ShowStatussCommand);
                }
                return showStatus;
            }
            set
            {
                showStatus = value;
            }
        }
        RelayCommand viewLogs;
        /// <summary>
        /// Command to view activity logs
        /// </summary>
        public RelayCommand ViewLogs
        {
            get
            {
                if (viewLogs == null)
                {
                    viewLogs = new RelayCommand(ViewLogsCommand);
                }
                return viewLogs;
            }
            set
            {
                viewLogs = value;
            }

        }
        RelayCommand checkForUpdates;
        /// <summary>
        /// Command to Check for software updates
        /// </summary>
        public RelayCommand CheckForUpdates
        {
            get
            {
                if (checkForUpdates == null)
                {
                    checkForUpdates = new RelayCommand(CheckForUpdatesCommand);
                }
                return checkForUpdates;
            }
            set
            {
                checkForUpdates = value;
            }
        }
        RelayCommand upgradeStorage;
        /// <summary>
        /// Command to upgrade storage
        /// </summary>
        public RelayCommand UpgradeStorage
        {
            get
            {
                if (upgradeStorage == null)
                {
                    upgradeStorage = new RelayCommand(UpgradeStorageCommand);
                }
                return upgradeStorage;
            }
            set
            {
                upgradeStorage = value;
            }
        }
        RelayCommand accessFilesfromweb;
        /// <summary>
        /// Command to access files from web
        /// </summary>
        public RelayCommand AccessFilesfromweb
        {
            get
            {
                if (accessFilesfromweb == null)
                {
                    accessFilesfromweb = new RelayCommand(AccessFilesfromwebCommand);
                }
                return accessFilesfromweb;
            }
            set
            {
                accessFilesfromweb = value;
            }
        }
        RelayCommand contextMenuOpen;
        /// <summary>
        /// Command to show Context Menu
        /// </summary>
        public RelayCommand ContextMenuOpen
        {
            get
            {
                if (contextMenuOpen == null)
                {
                    contextMenuOpen = new RelayCommand(ContextMenuOpenCommand);
                }
                return contextMenuOpen;
            }
            set
            {
                contextMenuOpen = value;
            }
        }
        RelayCommand trayMouseDoubleClickCommand;
        /// <summary>
        /// Command to handle Tray mouse double click to show Preference in normal mode
        /// </summary>
        public RelayCommand TrayMouseDoubleClickCommand
        {
            get
            {
                if (trayMouseDoubleClickCommand == null)
                {
                    trayMouseDoubleClickCommand = new RelayCommand(TrayMouseDoubleClickCommandExecute);
                }
                return trayMouseDoubleClickCommand;
            }
            set
            {
                trayMouseDoubleClickCommand = value;
            }
        }
        RelayCommand trayLeftMouseUpCommand;
        /// <summary>
        /// Command to handle Tray left mouse click
        /// </summary>
        public RelayCommand TrayLeftMouseUpCommand
        {
            get
            {
                if (trayLeftMouseUpCommand == null)
                {
                    trayLeftMouseUpCommand = new RelayCommand(TrayLeftMouseUpCommandExecute);
                }
                return trayLeftMouseUpCommand;
            }
            set
            {
                trayLeftMouseUpCommand = value;
            }
        }
        /// <summary>
        /// Shows the progress window on left click while a scheduled job is running
        /// </summary>
        /// <param name="obj"></param>
        void TrayLeftMouseUpCommandExecute(object obj)
        {
            string schBackupMode = string.Empty;
            try
            {
                int progressWindow = 0;
                // Left click does nothing unless SchedulerHelper reports a scheduled backup in
                // progress. schBackupMode is read from the top-level INI first.
                if (TrayViewModelService.Instance.SchedulerHelper.CheckforSchduleBackupStatus())
                {
                    ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "SchBackupMode", ref schBackupMode);
                    List<String> processOwners = Util.GetProcessOwners(BRIVEDOR_GUI_EXE_NAME);
                    ShowProgressViewModel vmShowProgress = (ShowProgressViewModel)showProgress.DataContext;
                    // The local progress window is used when the GUI is not running under this
                    // profile, or when it is but the local progress view model's UserName differs
                    // from sUserName. Unlike ShowProgressCommandExecute, this comparison is
                    // case-sensitive.
                    if (!processOwners.Contains(Util.GetCurrentProfilename())
                        || (processOwners.Contains(Util.GetCurrentProfilename()) && vmShowProgress.UserName != sUserName))
                    {
                        if (!showProgress.IsVisible)
                        {
                            ShowProgressWindowDialog();
                        }
                        // The title "Backup - Progress" finds the window to bring forward, whether
                        // it was just shown or was already visible.
                        progressWindow = FindWindow(null, "Backup - Progress");
                        if (progressWindow != 0)
                        {
                            SetForegroundWindow(progressWindow);
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                ObjUtil.WriteTrayTrace("Error in TrayLeftMouseUpCommandExecute " + Ex.Message);
            }
        }
        /// <summary>
        /// Launches the main UI or brings it to front on double click
        /// </summary>
        /// <param name="obj"></param>
        void TrayMouseDoubleClickCommandExecute(object obj)
        {
            try
            {
                const int SW_RESTORE = 9;
                int currentWindow = 0;
                // The GUI window title is strPortable in co-brand builds and strPortable followed
                // by ® otherwise. The GUI launch method uses the same rule.
                if (Util.IsCoBrandProduct)
                {
                    currentWindow = FindWindow(null, strPortable);
                }
                else
                {
                    currentWindow = FindWindow(null, strPortable + "®");
                }

                // A window with the right title is not enough: the GUI must also be running from
                // the current profile, or a new instance is started without arguments. This path
                // does not check that the file exists and does not read MAINUI_LOADING, unlike the
                // GUI launch method.
                if ((currentWindow == 0) || (Util.IsProcessRunningFromCurrentProfile(BRIVEDOR_GUI_EXE_NAME) == false))
                {
                    Process.Start(ExePath + BRIVEDOR_GUI_EXE_NAME);
                }
                else if (IsIconic(currentWindow))
                {
                    // A minimized window is restored with SW_RESTORE before it is brought forward.
                    ShowWindow(currentWindow, SW_RESTORE);
                    SetForegroundWindow(currentWindow);
                }
                else
                {
                    SetForegroundWindow(currentWindow);
                }
            }
            catch (Exception Ex)
            {
                ObjUtil.WriteTrayTrace("Error in TrayMouseDoubleClickCommandExecute " + Ex.Message);
            }
        }
        RelayCommand preferencesLoaded;
        /// <summary>
        /// Command to handle preferences load
        /// </summary>
        public RelayCommand PreferencesLoaded
        {
            get
            {
                if (preferencesLoaded == null)
                {
                    preferencesLoaded = new RelayCommand(OnpreferencesLoaded);
                }
                return preferencesLoaded;
            }
            set
            {
                preferencesLoaded = value;
            }
        }
        RelayCommand syncFolderCommand;
        /// <summary>
        /// Command to open yncfolder path
        /// </summary>
        public RelayCommand SyncFolderCommand
        {
            get
            {
                if (syncFolderCommand == null)
                {
                    syncFolderCommand = new RelayCommand(SyncFolderCommandExecute);
                }
                return syncFolderCommand;
            }
            set
            {
                syncFolderCommand = value;
            }
        }
        RelayCommand currentUserCommand;
        /// <summary>
        /// Command to show Account Details
        /// </summary>
        public RelayCommand CurrentUserCommand
        {
            get
            {
                if (currentUserCommand == null)
                {
                    currentUserCommand = new RelayCommand(CurrentUserCommandExecute);
                }
                return currentUserCommand;
            }
            set
            {
                currentUserCommand = value;
            }
        }
        RelayCommand disconnect;
        /// <summary>
        /// Command to disconnect
        /// </summary>
        public RelayCommand Disconnect
        {
            get
            {
                if (disconnect == null)
                {
                    disconnect = new RelayCommand(DisconnectCommandExecute);
                }
                return disconnect;
            }
            set
            {
                disconnect = value;
            }
        }

        RelayCommand enableSyncCommand;
        /// <summary>
        /// Enabling Id sync from the context menu
        /// </summary>
        public RelayCommand EnableSyncCommand
        {
            get
            {
                if (enableSyncCommand == null)
                {
                    enableSyncCommand = new RelayCommand(EnableSyncCommandExecute);
                }
                return enableSyncCommand;
                
            }
            set
            {
                enableSyncCommand = value;
            }
        }
        RelayCommand stopSyncCommand;
        /// <summary>
        /// Disabing Id sync from the context menu
        /// </summary>
        public RelayCommand StopSyncCommand
        {
            get
            {
                if (stopSyncCommand == null)
                {
                    stopSyncCommand = new RelayCommand(StopSyncCommandExecute);
                }
                return stopSyncCommand;

            }
            set
            {
                stopSyncCommand = value;
            }
        }
        RelayCommand pauseSyncCommand;
        /// <summary>
        /// Pausing Id sync from the context menu
        /// </summary>
        public RelayCommand PauseSyncCommand
        {
            get
            {
                if (pauseSyncCommand == null)
                {
                    pauseSyncCommand = new RelayCommand(PauseSyncCommandExecute);
                }
                return pauseSyncCommand;

            }
            set
            {
                pauseSyncCommand = value;
            }
        }
        RelayCommand pauseScheduledbackupCommand;
        /// <summary>
        /// Pausing all scheudle jobs from context menu
        /// </summary>
        public RelayCommand PauseScheduledbackupCommand
        {
            get
            {
                if (pauseScheduledbackupCommand == null)
                {
                    pauseScheduledbackupCommand = new RelayCommand(PauseScheduledbackupCommandExecute);
                }
                return pauseScheduledbackupCommand;
            }
            set
            {
                pauseScheduledbackupCommand = value;
            }
        }
        RelayCommand stopScheduledJobCommand;
        /// <summary>
        /// Stopping scheduled in progress jobs from the context menu
        /// </summary>
        public RelayCommand StopScheduledJobCommand
        {
            get
            {
                if (stopScheduledJobCommand == null)
                {
                    stopScheduledJobCommand = new RelayCommand(StopScheduledJobCommandExecute);
                }
                return stopScheduledJobCommand;
            }
            set
            {
                stopScheduledJobCommand = value;
            }
        }
        RelayCommand quitTray;
        /// <summary>
        ///  Command to quit Tray
        /// </summary>
        public RelayCommand QuitTray
        {
            get
            {
                if (quitTray == null)
                {
                    quitTray = new RelayCommand(QuitTrayCommand);
                }
                return quitTray;
            }
            set
            {
                quitTray = value;
            }
        }
       RelayCommand launchBriveDorCommand;
        /// <summary>
        /// Command to launch BriveDor Main GUI from tray
        /// </summary>
        public RelayCommand LaunchBriveDorCommand
        {
            get
            {
                if (launchBriveDorCommand == null)
                {
                    launchBriveDorCommand = new RelayCommand(LaunchBriveDorCommandExecute);
                }
                return launchBriveDorCommand;
            }
            set
            {
                launchBriveDorCommand = value;
            }
        }

        /// <summary>
        /// flag to show tray icon
        /// </summary>
        bool trayVisibility = false;
        /// <summary>
        /// Public property to bind tray visibility
        /// </summary>
        public bool TrayVisibility
        {
            get { return trayVisibility; }
            set
            {
                trayVisibility = value;
                RaisePropertyChanged("TrayVisibility");
            }
        }
        /// <summary>
        /// Set by SetSyncVisbility during construction and afterwards by the UpdateIsSyncVisible
        /// service event.
        /// </summary>
        bool isSyncVisible;
        /// <summary>
        /// To update sync visbility
        /// </summary>
        public bool IsSyncVisible
        {
            get { return isSyncVisible; }
            set
            {
                isSyncVisible = value;
                RaisePropertyChanged("IsSyncVisible");
            }
        }
        bool isUserNameVisible;
        /// <summary>
        /// To update current user menu visibility
        /// </summary>
        public bool IsUserNameVisible
        {
            get { return isUserNameVisible; }
            set
            {
                isUserNameVisible = value;
                RaisePropertyChanged("IsUserNameVisible");
            }
        }
        /// <summary>
        /// Flag to update thin client app visibilty
        /// </summary>
        bool isThinClientApp = false;


        /// <summary>
        /// public property for UpdateThinClientHasVisibilty
        /// </summary>
        public bool IsThinClientApp
        {
            get { return isThinClientApp; }
            set
            {
                isThinClientApp = value;
                RaisePropertyChanged("IsThinClientApp");
            }
        }

        /// <summary>
        /// Only ContextMenuOpenCommand changes this, for thin-client builds: false when AdoptLogout
        /// is "1", true otherwise. DisconnectCommandExecute reads it to choose between the guarded
        /// path and the direct kill-and-relaunch path.
        /// </summary>
        bool isConnected = false;
        /// <summary>
        /// Public property for diconnect button
        /// </summary>
        public bool IsConnected
        {
            get { return isConnected; }
            set
            {
                isConnected = value;
                RaisePropertyChanged("IsConnected");
            }
        }

        bool isSyncMenuEnable;
        /// <summary>
        /// To Update sync context menu enable status
        /// </summary>
        public bool IsSyncMenuEnable
        {
            get
            {
                return isSyncMenuEnable;
            }
            set
            {
                isSyncMenuEnable = value;
                RaisePropertyChanged("IsSyncMenuEnable");
            }
        }
        bool isSyncFolderEnable = false;
        /// <summary>
        /// To Update sync Open folder context menu enable status
        /// </summary>
        public bool IsSyncFolderEnable { 
            get{ 
                return isSyncFolderEnable; 
            } 
            set{ 
                isSyncFolderEnable = value;
                RaisePropertyChanged("IsSyncFolderEnable");
            } 
        }
        string trayToolTip;
        /// <summary>
        /// Public property for updating tray icon message tooltip
        /// </summary>
        public string TrayToolTip
        {
            get { return trayToolTip; }
            set
            {
                trayToolTip = value;
                RaisePropertyChanged("TrayToolTip");
            }
        }
        /// <summary>
        /// Menu text chosen in ContextMenuOpenCommand from the SIGNIN or BTN_DISCONNECT
        /// localization strings.
        /// </summary>
        string disconnectText;
        /// <summary>
        /// Public property for the disconnect menu text
        /// </summary>
        public string DisconnectText
        {
            get { return disconnectText; }
            set
            {
                disconnectText = value;
                RaisePropertyChanged("DisconnectText");
            }
        }   
        string _userName;
        /// <summary>
        /// Public property for login username
        /// </summary>
        public string UserName
        {
            get { return _userName; }
            set
            {
                _userName = value;
                RaisePropertyChanged("UserName");
            }
        }
        /// <summary>
        /// Holds the "Current User : " line built by GetTrayUserName, shortened for long names and
        /// with underscores doubled.
        /// </summary>
        string currentUser;
        /// <summary>
        /// To update current user
        /// </summary>
        public string CurrentUser
        {
            get { return currentUser; }
            set
            {
                currentUser = value;
                RaisePropertyChanged("CurrentUser");
            }
        }
        bool schdeulerVisibilty;
        /// <summary>
        /// Public property for scheduler visibility
        /// </summary>
        public bool SchdeulerVisibilty
        {
            get { return schdeulerVisibilty; }
            set
            {
                schdeulerVisibilty = value;
                RaisePropertyChanged("SchdeulerVisibilty");
            }
        }
        bool scheduledStatus;
        /// <summary>
        /// Public property for scheduler status
        /// </summary>
        public bool ScheduledStatus
        {
            get { return scheduledStatus; }
            set
            {
                scheduledStatus = value;
                RaisePropertyChanged("ScheduledStatus");
            }
        }
        bool showProgressEnable;
        /// <summary>
        /// To update show progress enable status
        /// </summary>
        public bool ShowProgressEnable
        {
            get { return showProgressEnable; }
            set
            {
                showProgressEnable = value;
                RaisePropertyChanged("ShowProgressEnable");
            }
        }
        bool scheduledPauseVisible;
        /// <summary>
        /// To public property for scheduled pause
        /// </summary>
        public bool ScheduledPauseVisible
        {
            get { return scheduledPauseVisible; }
            set
            {
                scheduledPauseVisible = value;
                RaisePropertyChanged("ScheduledPauseVisible");
            }
        }
        bool manageAllSchJobs;
        /// <summary>
        /// To public property for managing all schedule jobs
        /// </summary>
        public bool ManageAllSchJobs
        {
            get { return manageAllSchJobs; }
            set
            {
                manageAllSchJobs = value;
                RaisePropertyChanged("ManageAllSchJobs");
            }
        }
        bool schDisableJob;
        /// <summary>
        /// To public property for disable schedule job func
        /// </summary>
        public bool SchDisableJob
        {
            get { return schDisableJob; }
            set
            {
                schDisableJob = value;
                RaisePropertyChanged("SchDisableJob");
            }
        }
        bool schEnableJob;
        /// <summary>
        /// To public property for enable schedule job
        /// </summary>
        public bool SchEnableJob
        {
            get { return schEnableJob; }
            set
            {
                schEnableJob = value;
                RaisePropertyChanged("SchEnableJob");
            }
        }
        bool statusEnabled;
        /// <summary>
        /// To update checkbox to Enable Status to be Enabled
        /// </summary>
        public bool StatusEnabled
        {
            get { return statusEnabled; }
            set
            {
                statusEnabled = value;
                RaisePropertyChanged("StatusEnabled");
            }
        }
        bool remoteManageEnabled;
        /// <summary>
        /// To update checkbox to Enable RemoteManage to be Enabled
        /// </summary>
        public bool RemoteManageEnabled
        {
            get { return remoteManageEnabled; }
            set
            {
                remoteManageEnabled = value;
                RaisePropertyChanged("RemoteManageEnabled");
            }
        }
        /// <summary>
        /// CheckandStartServices reads this: the web executable is started there only while it is
        /// true and the other conditions hold.
        /// </summary>
        bool remoteManageChecked;
        /// <summary>
        /// To update checkbox to Enable Status to be checked
        /// </summary>
        public bool RemoteManageChecked
        {
            get { return remoteManageChecked; }
            set
            {
                remoteManageChecked = value;
                RaisePropertyChanged("RemoteManageChecked");
            }
        }
        bool remoteManageVisibility;
        /// <summary>
        /// To update checkbox to Enable Status to be Visible
        /// </summary>
        public bool RemoteManageVisibility
        {
            get { return remoteManageVisibility; }
            set
            {
                remoteManageVisibility = value;
                RaisePropertyChanged("RemoteManageVisibility");
            }
        }
        bool enableWebAccess;
        /// <summary>
        /// To update checkbox to Enable EnableWebAccess to be Enabled
        /// </summary>
        public bool EnableWebAccess
        {
            get { return enableWebAccess; }
            set
            {
                enableWebAccess = value;
                RaisePropertyChanged("EnableWebAccess");
            }
        }
        bool disableWebAccess;
        /// <summary>
        /// To update checkbox to Enable DisableWebAccess to be Enabled
        /// </summary>
        public bool DisableWebAccess
        {
            get { return disableWebAccess; }
            set
            {
                disableWebAccess = value;
                RaisePropertyChanged("DisableWebAccess");
            }
        }
        bool schedulerEnabled;
        /// <summary>
        /// To public property for scheduler enable
        /// </summary>
        public bool SchedulerEnabled
        {
            get { return schedulerEnabled; }
            set
            {
                schedulerEnabled = value;
                RaisePropertyChanged("SchedulerEnabled");
            }
        }
        bool statusVisibiltiy;
        /// <summary>
        /// To public property for scheduler status
        /// </summary>
        public bool StatusVisibiltiy
        {
            get { return statusVisibiltiy; }
            set
            {
                statusVisibiltiy = value;
                RaisePropertyChanged("StatusVisibiltiy");
            }
        }
        /// <summary>
        /// Replaced with a new collection each time the context menu opens, then filled from the
        /// sync helper's recent files, so the view sees the property change followed by the item
        /// additions.
        /// </summary>
        ObservableCollection<RecentFileViewModel> recentlyModifiedItems;
        /// <summary>
        /// To update recently modified files on UI
        /// </summary>
        public ObservableCollection<RecentFileViewModel> RecentlyModifiedItems
        {
            get { return recentlyModifiedItems; }
            set
            {
                recentlyModifiedItems = value;
                RaisePropertyChanged("RecentlyModifiedItems");
            }

        }

        /// <summary>
        /// Trayviewmodel class object property
        /// </summary>
        TrayHelper trayHelper;
        /// <summary>
        /// trayviewModel variable of type TrayHelper
        /// </summary>
        public TrayHelper TrayHelper
        {
            get
            {
                return trayHelper;
            }
            set
            {
                trayHelper = value;
            }
        }

        /// <summary>
        /// to view file activity log
        /// </summary>
        void ViewLogsCommand(object obj)
        {
            // Raises OpenSubWindowEvent through uiContext.Send, the context captured in
            // TrayInitializatons, so the handler opens or focuses the ActivityLog window on that
            // context. The event is raised without a null check.
            uiContext.Send(x => OpenSubWindowEvent(@"ActivityLog", null), null);
        }
        /// <summary>
        /// To launch errorreport window
        /// </summary>
        void errorReportExceute(object obj)
        {
            // The event is raised only after a null check. The handler subscribed in the
            // constructor opens or focuses the error-report window.
            if (OpenSubWindowEvent != null)
            {
                OpenSubWindowEvent("ErrorReport", this);
            }
        }
        /// <summary>
        /// Launch Desktop notification status window
        /// </summary>
        void ShowStatussCommand(object obj)
        {
            try
            {                

                long nTotCnt = 0;
                long nTotSyncCnt = 0;
                long nTotErrCnt = 0;
                long nTotBkdCnt = 0;
                string nextTransferTime = "";
                string sUserName = "";

                // The status window from the constructor is reused and created again only if the
                // field is null. Its view model becomes the service's shared desktopViewModel on
                // each call, replacing whatever the notification paths stored there.
                if (frmStatusNotify == null)
                {
                    frmStatusNotify = new DesktopNotification();
                }

                TrayViewModelService.Instance.desktopViewModel = (DesktopNotifyViewModel)frmStatusNotify.DataContext;
                
                bool noreset = true;

                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "UserName", ref sUserName);

                // Counts are computed with the first argument true, but the grid setup below
                // passes zeros for the counts, so only nextTransferTime from this call reaches the
                // window.
                TrayViewModelService.Instance.desktopViewModel.SetNotificationVariableCounts(true, out nTotCnt, out nTotSyncCnt, out nTotErrCnt, out nTotBkdCnt, out nextTransferTime, out noreset);
                
                // The upgrade and quota flags are computed fresh each time. IsShowUpgrade also
                // updates the upgrade menu properties as a side effect, and CheckforQuotaExceed
                // reads QUOTALIMIT for the account read just above.
                TrayViewModelService.Instance.desktopViewModel.SetVisibilityForGrids(frmStatusNotify, "status", 0, 0, 0, 0, nextTransferTime, IsShowUpgrade(), CheckforQuotaExceed(sUserName),false);
                
                // Topmost is set before Show and Activate so the window appears above others, and
                // it is left set. The backup notification paths clear Topmost again after
                // activation.
                frmStatusNotify.Topmost = true;
                frmStatusNotify.Show();
                frmStatusNotify.Activate();
            }
            catch (Exception Ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.ShowStatussCommand, reason: " + Ex.Message);
            }
           
        }
        /// <summary>
        /// Launch three proxy settingswindow
        /// </summary>
        void ProxySettingsCommand(object obj)
        {
            try
            {
                // Marshals to the constructor's synchronization context with a blocking Send
                // before the dialog is opened or focused.
                _syncContext.Send(delegate(object x){
                    ProxyWindowDialog();
                }, null);
            }
            catch (Exception Ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.ProxySettingsCommand, reason: " + Ex.Message);
            }
        }
        /// <summary>
        /// Id sync pause the sync by sending IPC message to CDP
        /// </summary>
        void PauseSyncCommandExecute(object obj)
        {
            try 
	        {	        
		        // Toggles pause or resume through SyncHelper, then refreshes the sync menu items
		        // for sUserName so they match the new state.
		        TrayViewModelService.Instance.SyncHelper.PauseResumeSync();
                TrayViewModelService.Instance.SyncHelper.ShowHideSyncMenuItem(sUserName);
	        }
	        catch (Exception Ex)
	        {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.PauseSyncCommandExecute, reson " + Ex.Message);
	        }
        }
        /// <summary>
        /// Id sync stop the sync by sending IPC message to CDP
        /// </summary>
        void StopSyncCommandExecute(object obj)
        {
            try
            {
                // SyncHelper does the stop work for sUserName; any failure is only traced.
                TrayViewModelService.Instance.SyncHelper.StopSyncCommand(sUserName);
            }
            catch (Exception Ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.StopSyncCommandExecute, reson " + Ex.Message);
            }
        }
        /// <summary>
        /// Id sync start the sync by sending IPC message to CDP
        /// </summary>
        void EnableSyncCommandExecute(object obj)
        {
            try
            {
                TrayViewModelService.Instance.SyncHelper.EnableSync(sUserName);
            }
            catch (Exception Ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.EnableSyncCommandExecute, reson " + Ex.Message);
            }
        }
        /// <summary>
        /// Guards against launching the disconnect flow twice
        /// </summary>
        bool IsMsgBoxShown = false;
        /// <summary>
        /// Disconnect command
        /// </summary>
        void DisconnectCommandExecute(object obj)
        {
            try
            {
                // In the connected state (see IsConnected) the guarded path below runs; otherwise
                // the GUI is killed and relaunched directly.
                if (IsConnected == true)
                {
                    // IsMsgBoxShown blocks a second entry while the first is still inside the
                    // kill-and-relaunch steps. It is set just before the kill and cleared after
                    // the relaunch.
                    if (IsMsgBoxShown)
                    {
                        return;
                    }
                    // When a window titled Login exists, the GUI launch method only starts or
                    // focuses the GUI and no process is killed.
                    if (FindWindow(null, "Login") > 0)
                    {
                        LaunchBriveDorCommandExecute(null);
                        return;
                    }

                    IsMsgBoxShown = true;
                    // Process names carry no extension, so the GUI file name is stripped first.
                    // Only the first match in the returned array is killed, then the GUI launch
                    // method starts a new one, subject to its MAINUI_LOADING check.
                    Process[] localByName = Process.GetProcessesByName(Path.GetFileNameWithoutExtension(BRIVEDOR_GUI_EXE_NAME));
                    if (localByName.Length > 0)
                    {
                        localByName[0].Kill();
                    }
                    LaunchBriveDorCommandExecute(null);
                    IsMsgBoxShown = false;
                }
                else
                {
                    Process[] localByName = Process.GetProcessesByName(Path.GetFileNameWithoutExtension(BRIVEDOR_GUI_EXE_NAME));
                    if (localByName.Length > 0)
                    {
                        localByName[0].Kill();
                    }
                    LaunchBriveDorCommandExecute(null);
                }
               
            }
            catch (Exception Ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.DisconnectCommandExecute, "+ Ex.Message);
            }
        }
        /// <summary>
        /// To show account information
        /// </summary>
        /// <param name="obj"></param>
        void CurrentUserCommandExecute(object obj)
        {
            try
            {
                string strUserName = string.Empty;
                string adoptLogout = string.Empty;

                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "UserName", ref strUserName);
                // With an account name, AdoptLogout "1" selects the replaced-computer message and
                // any other value the logged-in message that includes the account name. Without an
                // account the user is asked to log in. Every case only shows a message box.
                if (!string.IsNullOrEmpty(strUserName))
                {
                    ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\" + strUserName.Trim() + "\\", IBWINSERVERINI, IBACKUPIDRIVE, "AdoptLogout", ref adoptLogout);
                    ObjUtil.Write_TrayTrace("[ADOPTLOGOUT] : adoptlogut value "+adoptLogout);
                    if (adoptLogout == "1")
                    {
                        BriveDorMessageBoxForm.Show("You have been logged out as this computer has been replaced by another computer."
                                                   , PopupType.INFORMATION_WITH_OK, WindowType.PREFERENCES);
                    }
                    else
                    {
                        BriveDorMessageBoxForm.Show("Currently you are logged in as " + strUserName + ". To manage backup, restore and other settings log in to www.brivedor.example"
                                                    , PopupType.INFORMATION_WITH_OK, WindowType.PREFERENCES);
                    }
                }
                else
                {
                    BriveDorMessageBoxForm.Show("Please login to brivedor to manage backup, restore and other settings"
                                                , PopupType.INFORMATION_WITH_OK, WindowType.PREFERENCES);
                }
            }
            catch (Exception Ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.CurrentUserCommandExecute, "+Ex.Message);
            }
        }
        /// <summary>
        /// Open Id sync folder from the context menu
        /// </summary>
        void SyncFolderCommandExecute(object obj)
        {
            try
            {
                // SyncHelper opens the sync folder; failures are only traced.
                TrayViewModelService.Instance.SyncHelper.OpenFolder();
            }
            catch (Exception Ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.SyncFolderCommandExecute, reson " + Ex.Message);
            }
        }


        /// <summary>
        /// Execute Pause Scheduled backup
        /// </summary>
        /// <param name="obj"></param>
        void PauseScheduledbackupCommandExecute(object obj)
        {
            try
            {
                // One entry toggles both pause and resume of all scheduled jobs; SchedulerHelper
                // keeps the state.
                TrayViewModelService.Instance.SchedulerHelper.PauseResumeScheduledJobs();
            }
            catch (Exception Ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.PauseScheduledbackupCommandExecute, reason: " + Ex.Message);
            }
        }
        /// <summary>
        /// Execute stop scheduled jobs
        /// </summary>
        /// <param name="obj"></param>
        void StopScheduledJobCommandExecute(object obj)
        {
            try
            {
                TrayViewModelService.Instance.SchedulerHelper.StopScheduledJobs();
            }
            catch (Exception Ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.StopScheduledJobCommandExecute: " + Ex.Message);
            }
        }
        /// <summary>
        /// On load of preferences need to write some ini files and poppulate templates on UI
        /// </summary>
        /// <param name="obj"></param>
        void OnpreferencesLoaded(object obj)
        {
            try
            {
                // _installType selects one start action, compared after Trim and without regard to
                // case: "senderr" opens the error report, "proxytab" the preferences window,
                // "mininstall" prepares a balloon tooltip. Any other value, empty included, skips
                // all three. A null _installType throws on Trim, and the rest of this method is
                // skipped.
                if (_installType.Trim().ToLowerInvariant() == "senderr")
                {
                    OpenSubWindowEvent("ErrorReport", this);
                }
                else if (_installType.Trim().ToLowerInvariant() == "proxytab")
                {
                    OpenSubWindowEvent("ProxySettingsWindow", this);
                }
                else if (_installType.Trim().ToLowerInvariant() == "mininstall")
                {
                    string notifyAutoupdate = string.Empty;
                    // NotifyAutoUpdate is read and then reset to "0", so the auto-update text is
                    // offered only once for each time the flag is set to "1".
                    ObjUtil.ReadUserProfile(AppPath + IBCOMMON, IBWINIDRIVEINI, IBACKUPIDRIVE, "NotifyAutoUpdate", ref notifyAutoupdate);
                    ObjUtil.WriteUserProfile(AppPath + IBCOMMON, IBWINIDRIVEINI, IBACKUPIDRIVE, "NotifyAutoUpdate", "0");

                    string strTitle = strPortable;
                    if (Util.IsCoBrandProduct)
                    {
                        // Co-brand builds replace the default product word in the static
                        // AUTO_UPDATE_MESSAGE with Util.ProductName. Because the field is static,
                        // the change stays for the life of the process.
                        AUTO_UPDATE_MESSAGE = AUTO_UPDATE_MESSAGE.Replace("BriveDor", Util.ProductName);
                    }
                    
                    string strTooltip = string.Empty;
                    if(!Util.IsThinClient )
                    { 
                        // NotifyAutoUpdate "1" selects the auto-update text. Otherwise the text is
                        // the title followed by the help message, with the thin-client variant
                        // when Util.IsThinClient is set. The balloon list is then title at index 0
                        // and text at index 1.
                        strTooltip = (notifyAutoupdate == "1"? AUTO_UPDATE_MESSAGE : strPortable+LocalizationUtility.GetLocalizedMessage("MSG_TRAY_HELPS"));
                    }
                    else
                    {
                        strTooltip = (notifyAutoupdate == "1" ? AUTO_UPDATE_MESSAGE : strPortable + LocalizationUtility.GetLocalizedMessage("MSG_TRAY_HELPS_THINCLIENT"));
                    }
                    // show a tooltip
                    TrayViewModelService.Instance.BalloonToolTip = new List<string> { strTitle, strTooltip };
                }
                // These steps run for every install type. The account name is read again into
                // sUserName, NotifyUsers is passed with it to SetRestLdbIniUploadListing, the
                // daily timer is started, and the background notify loop is launched.
                sUserName = string.Empty;
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "UserName", ref sUserName);
                ObjUtil.SetRestLdbIniUploadListing("NotifyUsers", sUserName, false);
                ShowNotificMsg();//starting the timer to call purge,truc and info script call

                // ThreadNotifyMethod only returns through an exception, and this thread is a
                // foreground thread, so it keeps the process alive until ApplicationClose kills
                // the process.
                Thread t = new Thread(ThreadNotifyMethod);
                t.Start();
            }
            catch (Exception Ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.OnpreferencesLoaded: " + Ex.Message);
            }
        }

        /// <summary>
        /// Check for quota exceed
        /// </summary>
        /// <param name="strUserName">Username of accouont</param>
        /// <returns>True than show else not not</returns>
        private bool CheckforQuotaExceed(string strUserName)
        {
          
            string strQuotaFlag = string.Empty;

            try
            {

                // True only when QUOTALIMIT, trimmed, is exactly "1"; an empty value, any other
                // value or a read failure gives false.
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI, IBACKUPIDRIVE, "QUOTALIMIT", ref strQuotaFlag);

                if (strQuotaFlag.Trim() == "1")
                {
                  
                    return true;
                }
                else
                {
                  
                    return false;
                }

            }
            catch (Exception Ex)
            {
                ObjUtil.Write_UITrace("Error in TrayViewmodel.CheckforQuotaExceed: " + Ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Check for quota exceed is showing or not
        /// </summary>
        /// <param name="strUsrName">Username of the account</param>
        /// <param name="bQuotaExceeded">Quota exceed</param>
        /// <returns>True showing else not not</returns>
        private bool getQuotaExceedMessageStatus(string strUsrName, bool bQuotaExceeded)
        {
            string strPlan = "";
            bool bReturn = false;
            try
            {
                // Decision by PLAN, without regard to case: BUSINESS gives true; Personal or Paid
                // under quota gives true; Paid over quota gives true; Unpaid gives true; anything
                // else gives false. So Personal returns false only when bQuotaExceeded is true.
                // Example: Personal with bQuotaExceeded true gives false, while Paid with the same
                // flag gives true.
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\" + strUsrName.Trim() + "\\", IBWINSERVERINI, IBACKUPIDRIVE, "PLAN", ref strPlan);

                if (strPlan.Trim().ToLowerInvariant() == "BUSINESS".ToLowerInvariant())
                {
                    bReturn = true;
                }
                else
                {
                    if (strPlan.Trim().ToLowerInvariant() == "Personal".ToLowerInvariant() || strPlan.Trim().ToLowerInvariant() == "Paid".ToLowerInvariant())
                    {
                        if (bQuotaExceeded == false)
                        {
                            bReturn = true;
                        }
                    }

                    if (strPlan.Trim().ToLowerInvariant() == "Paid".ToLowerInvariant())
                    {
                        if (bQuotaExceeded == true)
                        {
                            bReturn = true;
                        }
                    }
                }
                if (strPlan.Trim().ToLowerInvariant() == "Unpaid".ToLowerInvariant())
                {
                    bReturn = true;
                }

                return bReturn;

            }
            catch (Exception Ex)
            {
                ObjUtil.Write_UITrace("Error in TrayViewmodel.getQuotaExceedMessageStatus: " + Ex.Message);
                return false;
            }

        }

        /// <summary>
        /// Check for sub accounts
        /// </summary>
        /// <param name="strUserName">Username</param>
        /// <returns>Sub account status</returns>
        private bool CheckforSubAccount(string strUserName)
        {
            string strTQuotaFlag = string.Empty;

            try
            {

                // SUBACC "true", in any case and trimmed, marks a sub-account; empty or any other
                // value gives false.
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI, IBACKUPIDRIVE, "SUBACC", ref strTQuotaFlag);

                if (strTQuotaFlag.Trim().ToLowerInvariant() == "true")
                {
                    return true;
                }
                else
                {
                    return false;
                }

            }
            catch (Exception Ex)
            {
                ObjUtil.Write_UITrace("Error in TrayViewmodel.CheckforSubAccount: " + Ex.Message);
                return false;
            }

        }
        /// <summary>
        /// Format the username shown in the tray menu
        /// </summary>
        /// <param name="uname">Username of account</param>
        /// <returns>Trimmed username</returns>
        private string GetTrayUserName(string uname)
        {
            string strformat = "Current User : ";
            try
            {
                // Names over 20 characters are cut to the first 10, "..." and the last 7. Example:
                // the 25-character "abcdefghijklmnopqrstuvwxy" becomes "abcdefghij...stuvwxy"; a
                // name of exactly 20 characters is kept whole.
                if (uname.Length > 20)
                {
                    string strsub1 = uname.Substring(0, 10);
                    string strsub2 = uname.Substring(uname.Length - 7, 7);
                    strformat = strformat + strsub1 + "..." + strsub2;
                }
                else
                {
                    strformat = strformat + uname;
                }
                // WPF treats a single underscore in menu or label text as an access-key marker, so
                // each one is doubled to display literally: "a_b" becomes "a__b". A null name
                // throws on Length, and the catch returns just the "Current User : " prefix.
                if (strformat.Contains("_"))
                {
                    strformat = strformat.Replace("_", "__");
                }
                return strformat;
            }
            catch (Exception)
            {
                ObjUtil.Write_TrayTrace("Exception occured while parsing username in GetTrayUserName");
                return strformat;
            }
        }
        /// <summary>
        /// To show while right click on tray to launch the context menu
        /// </summary>
        void ContextMenuOpenCommand(object obj)
        {
            string strSchUserName = "";
            try
            {
                string strUserName = string.Empty;
                string strplan = string.Empty;

                // The upgrade entry is decided first from PLAN. PARTNER hides it and a sub-account
                // hides it; every other case shows and enables it, since the quota-status branch
                // and the final else assign the same values.
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "UserName", ref strUserName);

                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI, IBACKUPIDRIVE, "PLAN", ref strplan);
                if (strplan.Trim().ToLowerInvariant() == "PARTNER".ToLowerInvariant())
                {
                    UpgradeStorageVisibilty = false;
                }

                else if (CheckforSubAccount(strUserName))
                {
                    UpgradeStorageVisibilty = false;
                }
                else if (getQuotaExceedMessageStatus(strUserName.Trim(), CheckforQuotaExceed(strUserName.Trim())))
                {
                    UpgradeStorageVisibilty = true;
                    IsUpgradeStorageEnabled = true;
                }
                else
                {
                    UpgradeStorageVisibilty = true;
                    IsUpgradeStorageEnabled = true;
                }

                // IsShowUpgrade runs next and can change the upgrade properties again, for example
                // hiding the entry for ACCTYPE "ibwin" or a sub-account.
                IsShowUpgrade();
                // Rewrites the profile user in the INI and sync files only when the stored one
                // differs from the current Windows profile.
                SetCureentUserDetailsIfNeeded();
                string strPassword = "";
                string remoteManageFlag = "";
                IsThinClientApp = Util.IsThinClient;
                // The account name is read again into the same variable before the thin-client and
                // web-access checks.
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "UserName", ref strUserName);
                if (IsThinClientApp)
                {
                    string strStatus = string.Empty;
                    string strLogIn = string.Empty;

                    // For thin clients, the disconnect entry and the user-name line depend on
                    // IS_DELETE_NOTIF_PENDING, on whether DeleteComputerUtil reports this computer
                    // deleted for the profile, and on AdoptLogout. A pending deletion or a deleted
                    // computer shows SIGNIN without changing IsConnected.
                    ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\" + strUserName.Trim() + "\\", IBWINSERVERINI, IBACKUPIDRIVE, "IS_DELETE_NOTIF_PENDING", ref strStatus);


                    if (!string.IsNullOrEmpty(strUserName))
                    {
                        ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\" + strUserName.Trim() + "\\", IBWINSERVERINI, IBACKUPIDRIVE, "AdoptLogout", ref strLogIn);
                        ObjUtil.Write_TrayTrace("[ADOPTLOGOUT] : adoptlogut value " + strLogIn);
                        if ((strStatus!="1")&& !DeleteComputerUtil.IsComputerDeleted (strUserName.Trim (), Util.GetCurrentProfilename ().Trim ()))
                        {
                            // AdoptLogout "1" shows SIGNIN and marks the tray as disconnected; any
                            // other value shows BTN_DISCONNECT and marks it connected.
                            if (strLogIn == "1")
                            {
                                DisconnectText = IDUserControlLib.ViewModels.Utility.LocalizationUtility.GetLocalizationString("SIGNIN");
                                IsConnected = false;
                            }
                            else
                            {
                                DisconnectText = IDUserControlLib.ViewModels.Utility.LocalizationUtility.GetLocalizationString("BTN_DISCONNECT");
                                IsConnected = true;
                            }
                        }
                        else
                        {
                            DisconnectText = IDUserControlLib.ViewModels.Utility.LocalizationUtility.GetLocalizationString("SIGNIN");
                        }
                    }
                    else
                    {
                        DisconnectText = IDUserControlLib.ViewModels.Utility.LocalizationUtility.GetLocalizationString("SIGNIN");
                    }

                    // The current-user line is shown under the same conditions as the
                    // connected/disconnected choice above, with the name formatted by
                    // GetTrayUserName; otherwise it is hidden.
                    if (IsThinClientApp && !string.IsNullOrEmpty(strUserName) && strStatus != "1" && !DeleteComputerUtil.IsComputerDeleted(strUserName.Trim(), Util.GetCurrentProfilename().Trim()))
                    {
                        IsUserNameVisible = true;
                        CurrentUser = GetTrayUserName(strUserName);
                        UserName = strUserName;
                    }
                    else
                    {
                        IsUserNameVisible = false;
                    }
                }

                // WSSENABLED empty or "1" turns both web-access options off. Any other value turns
                // both on, and the RemoteManage flag below then narrows them to one.
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI, IBACKUPIDRIVE, "WSSENABLED", ref remoteManageFlag);
                if (string.IsNullOrEmpty(remoteManageFlag) || (!string.IsNullOrEmpty(remoteManageFlag) && remoteManageFlag == "1"))
                {
                    TrayViewModelService.Instance.UpdateEnableWebAccess = false;
                    TrayViewModelService.Instance.UpdateDisableWebAccess = false;
                }
                else
                {
                    TrayViewModelService.Instance.UpdateEnableWebAccess = true;
                    TrayViewModelService.Instance.UpdateDisableWebAccess = true;
                }
                if (strUserName != string.Empty)
                {
                    // The credential is read only when there is an account name. If either is
                    // missing, Status and Disable-All-Schedules are disabled and Disable-All is
                    // made visible.
                    ObjUtil.Read_File(AppPath + IBCOMMON + "\\" + strUserName.Trim() + "\\", strUserName.Trim() + ".txt", ref strPassword);
                    strPassword = Util.DecryptPwd(strPassword);
                }

                if ((strUserName == "") || (strPassword == ""))
                {
                    TrayViewModelService.Instance.UpdateStatusEnabled = false;
                    TrayViewModelService.Instance.UpdateIsDisableAllSchEnabled = false;
                    TrayViewModelService.Instance.UpdateDisableAllSchIsVisible = true;
                }
                else
                {
                    // With both web-access options on, RemoteManage empty or "1" leaves only
                    // DisableWebAccess on, and any other value leaves only EnableWebAccess. This
                    // narrowing applies only to users who are not sync users; sync users keep both
                    // options on.
                    if (TrayViewModelService.Instance.UpdateEnableWebAccess || TrayViewModelService.Instance.UpdateDisableWebAccess)
                    {
                        string remoteManageFlag1 = "";
                        ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\" + strUserName.Trim() + "\\", IBWINSERVERINI, IBACKUPIDRIVE, "RemoteManage", ref remoteManageFlag1);
                        //RemoteManage flag in BriveDorUserName.ini ->1: Disable ; 2: Enable
                        //if flag is disable, let remotemanage be ticked and if user tries to untick it, start web exe and redirect to web/profile.php
                        if (string.IsNullOrEmpty(remoteManageFlag1) || remoteManageFlag1.Trim() == "1")
                        {
                            //if status of sync is enabled then remote manage options will be visible grayed out
                            if (!TrayViewModelService.Instance.IsSyncUser)
                            {
                                TrayViewModelService.Instance.UpdateDisableWebAccess = true;
                                TrayViewModelService.Instance.UpdateEnableWebAccess = false;
                            }
                        }
                        else //if flag is enable let remote=manage be unticked at starting and if users tries to tick it, redirect to web/profile.php
                        {
                            if (!TrayViewModelService.Instance.IsSyncUser)
                            {
                                TrayViewModelService.Instance.UpdateEnableWebAccess = true;
                                TrayViewModelService.Instance.UpdateDisableWebAccess = false;
                            }
                        }

                    }
                    // A logged-in account enables Status and Disable-All-Schedules through the
                    // service.
                    TrayViewModelService.Instance.UpdateStatusEnabled = true;
                    TrayViewModelService.Instance.UpdateIsDisableAllSchEnabled = true;

                }

                strSchUserName = TrayViewModelService.Instance.SchedulerHelper.ShowHideSchedulerMenuItems(strSchUserName);
                TrayViewModelService.Instance.SyncHelper.ShowHideSyncMenuItem(sUserName);

                // A schedule data file status tag of "1" disables the Disable-All entry, and any
                // other value enables it. This direct write comes after the service update above
                // in this method.
                if (ObjUtil.CustomXMLReadTagValue(AppPath + "\\" + IBCOMMON + "\\", SCHDATAFILE, "status") == "1")
                {
                    IsDisableAllSchEnabled = false;
                }
                else
                {
                    IsDisableAllSchEnabled = true;
                }
                RecentlyModifiedItems = new ObservableCollection<RecentFileViewModel>();
                foreach (KeyValuePair<string, int> localfile in TrayViewModelService.Instance.SyncHelper.GetSyncRecentFiles())
                {
                    // Each recent-file key is a path, and the display name is its last segment
                    // after a trailing backslash is trimmed. Example: "C:\Sync\Docs\" gives
                    // "Docs". A key with no backslash is shown whole, since LastIndexOf returns −1
                    // and Substring(0) follows.
                    RecentlyModifiedItems.Add(new RecentFileViewModel(localfile.Key, localfile.Key.TrimEnd('\\').Substring(localfile.Key.TrimEnd('\\').LastIndexOf(@"\") + 1), localfile.Value));
                }

            }
            catch (Exception Ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.ContextMenuOpenCommand: " + Ex.Message);
            }
        }
        /// <summary>
        /// Set current user 
        /// </summary>
        private void SetCureentUserDetailsIfNeeded()
        {
            // Runs only when Util.CurrentUser(AppPath) differs from the current profile name. Then
            // the profile name is stored as AppProfileUser and written into both sync files for
            // sUserName, the same pair of writes the constructor makes.
            if (Util.CurrentUser(AppPath) != Util.GetCurrentProfilename())
            {
                ObjUtil.WriteUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "AppProfileUser", Util.GetCurrentProfilename());
                // Rewriting current users machine name in sync settings file in NWCommon instead if corresponding headless file
                UserSettingsReaderWriter.SetConfigurationValue(PathEngine.GetSyncConfigFullFilePath(sUserName), ConfigurationKey.CurrentProfileUserName, Util.StripSpecialChars(Util.GetCurrentProfilename()));
                UserSettingsReaderWriter.SetConfigurationValue(PathEngine.GetSyncAppDataFullFilePath(sUserName), ConfigurationKey.CurrentProfileUserName, Util.StripSpecialChars(Util.GetCurrentProfilename()));
            }
        }
        /// <summary>
        /// To bind the upgrade storage to command
        /// </summary>
        void UpgradeStorageCommand(object obj)
        {
            try
            {
                // When logged in, this goes through UpgradeAccount, which checks the login again
                // and calls the web-link method with "upgrade". When not logged in, the
                // UpgradeLink resource opens directly if it is present.
                if (CheckforAppLogin() == true)
                {
                    UpgradeAccount();
                }
                else
                {
                    if (AppResource.ResourceDictionary.Resources.GetResource("UpgradeLink").Length > 0)
                    {
                        Process.Start(AppResource.ResourceDictionary.Resources.GetResource("UpgradeLink"));
                    }
                }
            }
            catch (Exception Ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.UpgradeStorageCommand: " + Ex.Message);
            }
        }
        /// <summary>
        /// To bind the access files from web to command
        /// </summary>
        void AccessFilesfromwebCommand(object obj)
        {
            try
            {
                // When logged in, the web-link method runs with type "home". Otherwise HomeLink is
                // formatted with an empty argument, which replaces any {0} placeholder with
                // nothing.
                if (CheckforAppLogin() == true)
                {
                    CallBriveDorWebLinks("home",sUserName);
                }
                else
                {
                    if (AppResource.ResourceDictionary.Resources.GetResource("HomeLink").Length > 0)
                    {
                        Process.Start(String.Format(AppResource.ResourceDictionary.Resources.GetResource("HomeLink"), string.Empty));
                    }
                }
            }
            catch (Exception Ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.AccessFilesfromwebCommand: " + Ex.Message);
            }
        }
        /// <summary>
        /// To open upgrade account command 
        /// </summary>
        void UpgradeAccount()
        {
            try
            {
                // Same login check as the caller; when logged in, the web-link method is called
                // with "upgrade" and the field sUserName.
                if (CheckforAppLogin() == true)
                {
                    CallBriveDorWebLinks("upgrade", sUserName);
                }
                else
                {
                    if (AppResource.ResourceDictionary.Resources.GetResource("UpgradeLink").Length > 0)
                    {
                        Process.Start(AppResource.ResourceDictionary.Resources.GetResource("UpgradeLink"));
                    }
                }
            }
            catch (Exception Ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.UpgradeAccount: " + Ex.Message);
            }
        }
        /// <summary>
        /// To open upgrade\Manage web page using IDW&IDS options
        /// </summary>
        /// <param name="sType">Option from  tray</param>
        /// <param name="strUserName">Account username</param>
        public void CallBriveDorWebLinks(string sType, string strUserName)
        {
            string strPassword = "";
            string strResponsebuffer = "";
            string serviceType = "";
            string serverName = "";
            bool bHasProxy = false;

            try
            {
                // An empty strUserName is replaced by the account name from the top-level INI; a
                // name passed in is used as given.
                if (string.IsNullOrEmpty(strUserName))
                {
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "UserName", ref strUserName);
                }
                    if (strUserName != "")
                    {
                        ObjUtil.Read_File(AppPath + IBCOMMON + "\\" + strUserName.Trim() + "\\", strUserName.Trim() + ".txt", ref strPassword);
                        strPassword = Util.DecryptPwd(strPassword);
                    }

                    // A missing name or credential opens the HomeLink page and returns. If
                    // HomeLink is empty, the method goes on with the empty values.
                    if ((strUserName == "") || (strPassword == ""))
                    {
                        if (AppResource.ResourceDictionary.Resources.GetResource("HomeLink").Length > 0)
                        {
                            Process.Start(String.Format(AppResource.ResourceDictionary.Resources.GetResource("HomeLink"), string.Empty));
                            return;
                        }
                    }

                // ACCTYPE selects both the request template and the success link. "IBWIN" is an
                // exact match here and is upper-cased in the later comparison.
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI, IBACKUPIDRIVE, "ACCTYPE", ref serviceType);

                string urlStr = String.Empty;
                serverName = string.Empty;
                string url = string.Empty;
                if (AppResource.ResourceDictionary.Resources.GetResource("TomcatServerName").Length > 0)
                {
                    serverName = AppResource.ResourceDictionary.Resources.GetResource("TomcatServerName");
                }

                if (AppResource.ResourceDictionary.Resources.GetResource("ServerParameters").Length > 0)
                {
                    // urlStr is the template + encoded name + "&pwd=" + encoded credential +
                    // "&op_type=" + sType. HttpUtility.UrlEncode escapes &, = and ? inside the
                    // values, so they cannot split the form fields. If ServerParameters is empty,
                    // urlStr stays empty.
                    if (serviceType != string.Empty && serviceType == "IBWIN")
                    {
                        urlStr = AppResource.ResourceDictionary.Resources.GetResource("ServerParametersrsync") + HttpUtility.UrlEncode(strUserName) + "&pwd=" + HttpUtility.UrlEncode(strPassword) + "&op_type=" + sType;
                    }
                    else
                    {
                        urlStr = AppResource.ResourceDictionary.Resources.GetResource("ServerParameters") + HttpUtility.UrlEncode(strUserName) + "&pwd=" + HttpUtility.UrlEncode(strPassword) + "&op_type=" + sType;
                    }
                }

                bHasProxy = GetProxyStatus();

                // The account and password go in the POST body, never in the address.
                string[] urlParts = urlStr.Split(new char[] { '?' }, 2);
                // The split is at the first ? only (count 2): the part before it is the request
                // path, and the rest is the form body. Example: a template "P?user=" gives path
                // "P" and body "user=NAME&pwd=...&op_type=home". Without a ?, the body is empty.
                string body = urlParts.Length > 1 ? urlParts[1] : String.Empty;

               // ExecutePost returning false opens HomeLink. A true result whose response lacks
               // the SUCCESS: marker does the same.
               if (new HttpConnect(AppPath, ExePath).ExecutePost(serverName, urlParts[0], body, bHasProxy, "POST", out strResponsebuffer,"application/x-www-form-urlencoded"))
                {
                    // CR and LF are trimmed from both ends before the marker check. Replace
                    // removes every SUCCESS: occurrence, and what remains is the token appended to
                    // the success link.
                    strResponsebuffer = strResponsebuffer.Trim(new Char[] { '\n', '\r' });
                    if (strResponsebuffer.Contains("SUCCESS:"))
                    {
                        strResponsebuffer = strResponsebuffer.Replace("SUCCESS:", "");
                        if (!string.IsNullOrEmpty(serviceType) && serviceType.ToUpper() == "IBSYNC")
                        {
                            if (AppResource.ResourceDictionary.Resources.GetResource("SuccessLink").Length > 0)
                            {
                                if (IDRIVEAPPLICATION == (int)IDComponent.Utility.Util.SOFTWARE_CODEBASE_TYPE.BASIC 
                                    || IDRIVEAPPLICATION == (int)IDComponent.Utility.Util.SOFTWARE_CODEBASE_TYPE.BASIC_RESIDENT)
                                {
                                    Process.Start("https://" + serverName + AppResource.ResourceDictionary.Resources.GetResource("SuccessLink") + strResponsebuffer);
                                }
                                else if (IDRIVEAPPLICATION == (int)IDComponent.Utility.Util.SOFTWARE_CODEBASE_TYPE.FULL 
                                    || IDRIVEAPPLICATION == (int)IDComponent.Utility.Util.SOFTWARE_CODEBASE_TYPE.EVAULT)
                                {
                                    Process.Start(String.Format(AppResource.ResourceDictionary.Resources.GetResource("SuccessLink"), strResponsebuffer, string.Empty));
                                }
                            }
                        }
                        else if (!string.IsNullOrEmpty(serviceType) && serviceType.ToUpper() == "IBWIN")
                        {
                            // IBWIN accounts append the token to SuccessLinkrsync. Other account
                            // types open nothing after a SUCCESS: response.
                            if (AppResource.ResourceDictionary.Resources.GetResource("SuccessLinkrsync").Length > 0)
                            {
                                Process.Start(AppResource.ResourceDictionary.Resources.GetResource("SuccessLinkrsync") + strResponsebuffer);
                            }
                        }
                    }
                    else
                    {
                        if (AppResource.ResourceDictionary.Resources.GetResource("HomeLink").Length > 0)
                        {
                            Process.Start(String.Format(AppResource.ResourceDictionary.Resources.GetResource("HomeLink"), string.Empty));
                        }
                    }
                }
                else
                {
                    if (AppResource.ResourceDictionary.Resources.GetResource("HomeLink").Length > 0)
                    {
                        Process.Start(String.Format(AppResource.ResourceDictionary.Resources.GetResource("HomeLink"), string.Empty));
                    }
                }
            }
            catch (Exception Ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.CallBriveDorWebLinks: " + Ex.ToString());
            }
        }
        /// <summary>
        /// Get proxy status from config files having the value
        /// </summary>
        /// <returns>Booleab value indicating if proxy is present</returns>
        public bool GetProxyStatus()
        {
            Util objutil = new Util(AppPath,ExePath,ProfileName);
            string strProxyName = "";
            string strProxyPort = "";

            try
            {
                // A proxy counts as configured only when ProxyName and ProxyPort in the Proxy
                // section are both non-empty; a read failure means no proxy. A separate Util built
                // with ProfileName does the reads.
                objutil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, "Proxy", "ProxyName", ref strProxyName);
                objutil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, "Proxy", "ProxyPort", ref strProxyPort);
                if (strProxyName != "" && strProxyPort != "")
                    return true;
                else
                    return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Check if app is running or still logged in
        /// </summary>
        /// <returns></returns>
        public bool CheckforAppLogin()
        {
            string statuskey = "";
            string strLoggedIn = "";
            string strUserName = "";
            string strPassword = "";
            try
            {
                // Credentials are checked first: a missing name or credential returns false
                // whatever the login flags say.
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "UserName", ref strUserName);
                ObjUtil.Read_File(AppPath + IBCOMMON + "\\" + strUserName.Trim() + "\\", strUserName.Trim() + ".txt", ref strPassword);
                strPassword = Util.DecryptPwd(strPassword);

                if ((strUserName == "") || (strPassword == ""))
                    return false;

                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "StatusKey", ref statuskey);
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "Loggedin", ref strLoggedIn);

                string strGUIname = string.Empty;
                if (AppResource.ResourceDictionary.Resources.GetResource("GUI_EXE_NAME").Length > 0)
                {
                    strGUIname = AppResource.ResourceDictionary.Resources.GetResource("GUI_EXE_NAME");
                }

                // StatusKey "1" gives true. Otherwise Loggedin not "1" gives false. Otherwise the
                // result is true only while the executable named by GUI_EXE_NAME is running.
                if (statuskey == "1")
                {
                    return true;
                }
                else if ((statuskey != "1") && (strLoggedIn != "1"))
                    return false;
                else if ((statuskey != "1") && (strLoggedIn == "1") && (Util.IsExeRunning(strGUIname, false) == false))
                    return false;
                else
                    return true;
            }
            catch (Exception Ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.CheckforAppLogin: " + Ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Quit Tray command
        /// </summary>
        /// <param name="obj"></param>
        void QuitTrayCommand(object obj)
        {
            try
            {
                    // Subscribers to CloseAppEvent run first and synchronously, before
                    // ApplicationClose ends the process.
                    CloseAppEvent?.Invoke();
                    ApplicationClose();
            }
            catch (Exception Ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.QuitTrayCommand: " + Ex.Message);
            }
        }
        /// <summary>
        /// Application close method 
        /// </summary>
        void ApplicationClose()
        {
            try
            {
                //To close the only single instance process that is running
                if (mutex != null)
                {
                    // The mutex is released only while its handle is still open. ReleaseMutex
                    // throws when the calling thread does not own the mutex; the catch then traces
                    // it and the exit calls below are skipped.
                    if (mutex.SafeWaitHandle.IsClosed == false)
                    {
                        mutex.ReleaseMutex();
                    }
                }
                // Application.Exit asks the WinForms message loops to close. Kill then ends the
                // process at once, which also stops the foreground notify thread and the timer.
                System.Windows.Forms.Application.Exit();
                Process.GetCurrentProcess().Kill();
            }
            catch (Exception Ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.ApplicationClose: " + Ex.Message);
            }
        }
        /// <summary>
        /// Call BriveDor GUI with command line paramerers like Settings, login etc
        /// </summary>
        /// <param name="obj"></param>
        void LaunchBriveDorCommandExecute(object obj)
        {
            string launchingFromTray = string.Empty;
            try
            {
                // MAINUI_LOADING "1" makes every launch request return at once, including those
                // from the settings, scheduled-jobs, disconnect and progress paths.
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "MAINUI_LOADING", ref launchingFromTray);
                if (launchingFromTray == "1") return;
                int currentWindow = 0;
                if (Util.IsCoBrandProduct)
                {
                    currentWindow = FindWindow(null, strPortable);
                }
               
                else
                {
                    currentWindow = FindWindow(null, strPortable + "®");
                }

                // A new process starts when no window with the expected title exists or the GUI
                // does not run from this profile. Argument precedence is thin client "Login", then
                // "Settings", then "Scheduler", otherwise none; the flag that was used is reset.
                if ((currentWindow == 0) || (Util.IsProcessRunningFromCurrentProfile(BRIVEDOR_GUI_EXE_NAME) == false))
                {
                   
                    if (System.IO.File.Exists(ExePath + BRIVEDOR_GUI_EXE_NAME))
                    {
                        if (Util.IsThinClient)
                        {
                            Process.Start(ExePath + BRIVEDOR_GUI_EXE_NAME, "Login");
                        }
                        else if (IsSettingsCall)
                        {
                            Process.Start(ExePath + BRIVEDOR_GUI_EXE_NAME, "Settings");
                            IsSettingsCall = false;
                        }
                        else if (IsManageScheduledJobsCall)
                        {
                            Process.Start(ExePath + BRIVEDOR_GUI_EXE_NAME, "Scheduler");
                            IsManageScheduledJobsCall = false;
                        }
                        else
                        {
                            Process.Start(ExePath + BRIVEDOR_GUI_EXE_NAME);
                        }
                        // WM_MAINUI_LOADCOMPLETE is written as "0" whenever a start was attempted.
                        ObjUtil.WriteUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "WM_MAINUI_LOADCOMPLETE", "0");
                        m_MainUILoadComplete = false;
						
                    }
                }
                else
                {
                    const int SW_NORMAL = 5;

                    // ShowWindow is called twice with the same state, then the window is brought
                    // forward and the GUI is also asked over TCP to come to the top.
                    ShowWindow(currentWindow, SW_NORMAL);
                    ShowWindow(currentWindow, SW_NORMAL);
                    SetForegroundWindow(currentWindow);

                    TCPClientWrapper.Instance.SendMessage(new TCPCommand(Commands.WM_BRINGWINDOW_TOTOP, string.Empty));
                }
            }
            catch (Exception Ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.LaunchBriveDorCommandExecute: " + Ex.Message);
            }
        }
        /// <summary>
        /// Check for new version from context menu
        /// </summary>
        /// <param name="obj"></param>
        void CheckForUpdatesCommand(object obj)
        {
            try
            {
                string strSetupName = string.Empty;
                // strSetupName is filled by CheckForNewVersion from the server reply and later
                // appended to the co-brand update link.
                if (CheckForNewVersion(false, ref strSetupName) == false)
                {
                    BriveDorMessageBoxForm.Show(Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_LATESTVERSION"), strPortable),PopupType.INFORMATION_WITH_OK, WindowType.PREFERENCES);
                }
                else
                {
                    string appName = string.Empty;
                    // appName starts from SAppNameThinClient or SAppName and is replaced by the
                    // product name without spaces in co-brand builds. The link choice below
                    // compares it without regard to case.
                    if (Util.IsThinClient)
                    {
                        if (AppResource.ResourceDictionary.Resources.GetResource("SAppNameThinClient").Length > 0)
                        {
                            appName = AppResource.ResourceDictionary.Resources.GetResource("SAppNameThinClient");
                        }
                    }
                    else
                    {
                        if (AppResource.ResourceDictionary.Resources.GetResource("SAppName").Length > 0)
                        {
                            appName = AppResource.ResourceDictionary.Resources.GetResource("SAppName");
                        }
                    }
                    
                    if (Util.IsCoBrandProduct)
                    {
                        appName = Util.ProductName.Replace(" ", "");
                    }
                    // Nothing opens unless the user answers Yes.
                    if (BriveDorMessageBoxForm.ShowYesNoDialog(Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_UPGRADETOLATEST"), strPortable), PopupType.WARNING_WITH_YES_NO_BUTTON, WindowType.PREFERENCES) == true)
                    {
                        // Co-brand builds use CheckForUpdateLinkCoBrand plus the setup name. Thin
                        // clients need CheckForUpdateLinkThinClient to be present, and other
                        // builds need CheckForUpdateLink. Inside those branches, known app names
                        // map to fixed format arguments and any other name formats the link with
                        // appName.
                        if (Util.IsCoBrandProduct)
                        {
                            if (AppResource.ResourceDictionary.Resources.GetResource("CheckForUpdateLinkCoBrand").Length > 0)
                            {
                                Process.Start(AppResource.ResourceDictionary.Resources.GetResource("CheckForUpdateLinkCoBrand") + strSetupName);
                            }
                        }
                        else if (Util.IsThinClient)
                        {
                            if (AppResource.ResourceDictionary.Resources.GetResource("CheckForUpdateLinkThinClient").Length > 0)
                            {
                                bool CustomSetup = Util.IsCustomBuildSetup;
                                if (appName.ToLowerInvariant() == "idriveforwinevsthin")
                                {
                                    string strLinkTemp = String.Format(AppResource.ResourceDictionary.Resources.GetResource("CheckForUpdateLinkThinClient"), "BriveDorWin");
                                    // A fresh GUID without dashes, 32 hex characters, is added as
                                    // the v query value, so each click produces a different
                                    // request.
                                    string strTempParam = System.Guid.NewGuid().ToString();
                                    strTempParam = strTempParam.Replace("-", "");
                                    Process.Start(strLinkTemp + "?v=" + strTempParam);
                                }
                                else if (appName.ToLowerInvariant() == "ibwin")
                                {
                                    // Custom builds open CheckForUpdateLinkCustom as it is,
                                    // without formatting.
                                    if (CustomSetup)
                                    {
                                        Process.Start(AppResource.ResourceDictionary.Resources.GetResource("CheckForUpdateLinkCustom"));
                                    }
                                    else
                                    {
                                        Process.Start(String.Format(AppResource.ResourceDictionary.Resources.GetResource("CheckForUpdateLink"), "IBackup"));
                                    }
                                }
                                else if (appName.ToLowerInvariant() == "idriveexpresswin")
                                {
                                    Process.Start(String.Format(AppResource.ResourceDictionary.Resources.GetResource("CheckForUpdateLink"), "BriveDorExpress"));
                                }
                                else
                                {
                                    Process.Start(String.Format(AppResource.ResourceDictionary.Resources.GetResource("CheckForUpdateLink"), appName));
                                }
                            }
                        }
                        else if (AppResource.ResourceDictionary.Resources.GetResource("CheckForUpdateLink").Length > 0)
                        {
                            bool CustomSetup = Util.IsCustomBuildSetup;
                            if (appName.ToLowerInvariant() == "idriveforwinevs")
                            {
                                string strLinkTemp = String.Format(AppResource.ResourceDictionary.Resources.GetResource("CheckForUpdateLink"), "BriveDorWin");
                                string strTempParam = System.Guid.NewGuid().ToString();
                                strTempParam = strTempParam.Replace("-", "");
                                Process.Start(strLinkTemp + "?v=" + strTempParam);
                            }
                            else if (appName.ToLowerInvariant() == "ibwin")
                            {
                                if (CustomSetup)
                                {
                                    Process.Start(AppResource.ResourceDictionary.Resources.GetResource("CheckForUpdateLinkCustom"));
                                }
                                else
                                {
                                    Process.Start(String.Format(AppResource.ResourceDictionary.Resources.GetResource("CheckForUpdateLink"), "IBackup"));
                                }
                            }
                            else if (appName.ToLowerInvariant() == "idriveexpresswin")
                            {
                                Process.Start(String.Format(AppResource.ResourceDictionary.Resources.GetResource("CheckForUpdateLink"), "BriveDorExpress"));
                            }
                            else
                            {
                                Process.Start(String.Format(AppResource.ResourceDictionary.Resources.GetResource("CheckForUpdateLink"), appName));
                            }
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.CheckForUpdatesCommand: " + Ex.Message.ToString());
            }
        }
        /// <summary>
        /// Asks the server for the latest version and compares it with the installed one
        /// </summary>
        /// <param name="IsAutoUpdateCall">Whether the call comes from auto update</param>
        /// <param name="strSetupName">Setup name returned by the server</param>
        /// <returns>True if a newer version is available</returns>
        private bool CheckForNewVersion(bool IsAutoUpdateCall, ref string strSetupName)
        {
            try
            {
                string appName = string.Empty;
                string strResponse = string.Empty;
                string serverVersion = string.Empty;
                bool bHasProxy = GetProxyStatus();
                HttpConnect httpConnect = new HttpConnect(AppPath, ExePath);

                // appName precedence: thin client first, then SAppName for builds that are not
                // co-brand, otherwise the product name without spaces. It is URL-encoded into the
                // form body.
                if (Util.IsThinClient)
                {
                    appName = AppResource.ResourceDictionary.Resources.GetResource("SAppNameThinClient");
                }
                else if (!Util.IsCoBrandProduct)
                {
                    appName = AppResource.ResourceDictionary.Resources.GetResource("SAppName");
                }
                else
                {
                    appName = Util.ProductName.Replace(" ", "");
                }

                // The outcome is taken from the response text: setupname is copied out first, then
                // version is read from the same text.
                httpConnect.ExecutePost("www.brivedor.example", "/brivedor/app/getAppVersionAndSetup?", "appname=" + HttpUtility.UrlEncode(appName), bHasProxy, "POST", out strResponse, "application/x-www-form-urlencoded");
                strResponse = strResponse.Trim();
                ObjUtil.Write_TrayTrace("CheckForNewVersion call: " + strResponse.Trim());

                strSetupName = Util.GetJsonAttribValue("setupname", strResponse);
                serverVersion = Util.GetJsonAttribValue("version", strResponse);

                // An empty version, or either of the two server error phrases, means no update.
                if (!string.IsNullOrEmpty(serverVersion.Trim())
                    && !serverVersion.ToLowerInvariant().Contains("enter application name")
                    && !serverVersion.ToLowerInvariant().Contains("no application with the given name"))
                {
                    string strAppVersion = Util.GetAppVersion();
                    // An empty installed version, or one ending in "00", always reports no update.
                    if (string.IsNullOrEmpty(strAppVersion) || strAppVersion.EndsWith("00"))
                    {
                        return false;
                    }

                    // new Version needs two to four numeric parts. Anything else throws, the catch
                    // traces it, and the method returns false.
                    Version currentVersion = new Version(strAppVersion);
                    Version latestVersion = new Version(serverVersion);
                    if (!IsAutoUpdateCall || Util.IsCoBrandProduct)
                    {
                        if (currentVersion.CompareTo(latestVersion) == -1)
                        {
                            return true;
                        }
                    }
                    else if (currentVersion.CompareTo(latestVersion) == -1)
                    {
                        if (currentVersion.Major < latestVersion.Major || currentVersion.Minor < latestVersion.Minor || currentVersion.Build < latestVersion.Build)
                        {
                            return true;
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.CheckForNewVersion: " + Ex.Message.ToString());
            }
            return false;
        }
        /// <summary>
        /// Open settings command 
        /// </summary>
        /// <param name="obj"></param>
        void OpenSettingsCommand(object obj)
        {
            try
            {
                // The flag must be set before the launch so that a new GUI process gets the
                // Settings argument; the launch method clears it after use. The TCP message is
                // then sent whether or not a process was started.
                IsSettingsCall = true;
                LaunchBriveDorCommandExecute(obj);
                TCPTrayClientOperations.Instance.SendMessage(new TCPCommand(Commands.WM_MAINUI_VIEWOPSSTATUSINTRAY, string.Empty));
            }
            catch (Exception Ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.OpenSettingsCommand: " + Ex.Message.ToString());
            }
        }
        /// <summary>
        /// Open Manage schdule jobs command
        /// </summary>
        /// <param name="obj"></param>
        void OpenManageScheduledJobsExecute(object obj)
        {
            try
            {
                // Same pattern with the Scheduler argument. The flag is cleared here as well,
                // which covers the case where no new process was started.
                IsManageScheduledJobsCall = true;
                LaunchBriveDorCommandExecute(obj);
                TCPClientWrapper.Instance.SendMessage(new TCPCommand(Commands.WM_SHOW_MANAGE_SCHEDULEDJOBS, string.Empty));
                IsManageScheduledJobsCall = false;
            }
            catch (Exception Ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.OpenManageScheduledJobsExecute: " + Ex.Message.ToString());
            }

        }

        /// <summary>
        /// Thread for tray notification and events
        /// </summary>
        void ThreadNotifyMethod()
        {
            // The notification window is created through the Dispatcher because this loop runs on
            // a worker thread and WPF windows belong to the UI thread. Its view model then becomes
            // the service's desktopViewModel.
            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                if (frmNotifyBackupStatus == null)
                {
                    frmNotifyBackupStatus = new DesktopNotification();
                }
                TrayViewModelService.Instance.desktopViewModel = (DesktopNotifyViewModel)frmNotifyBackupStatus.DataContext;
            }));
            int FiveSecondCounter = 0;
            try
            {
                while (true)
                {
                    // One pass per second. nCount counts passes since start, and FiveSecondCounter
                    // drives the service checks.
                    Thread.Sleep(1000);
                    nCount++;
                    FiveSecondCounter++;
                    // Every fifth pass pumps WinForms messages with DoEvents on this worker
                    // thread.
                    if (nCount % 5 == 0)
                    {
                        System.Windows.Forms.Application.DoEvents();

                    }
                    // Every 50th pass, about 50 seconds, CheckandStartServices runs and the
                    // counter restarts at 0. The first check comes after about 50 seconds, not at
                    // start.
                    if (FiveSecondCounter % 50 == 0)
                    {
                        CheckandStartServices();
                        FiveSecondCounter = 0;
                    }
                    // QuotaTimerExecute receives the exceeded flag. Only when the quota is not
                    // exceeded does the loop also reset the icon index.
                    if (TrayViewModelService.Instance.QuotaHelper.bQuotaLimitExceeded == true)
                    {
                        TrayViewModelService.Instance.QuotaHelper.QuotaTimerExecute(true);
                    }
                    else
                    {
                        TrayViewModelService.Instance.QuotaHelper.QuotaTimerExecute(false);

                        string Sync_SyncEnabled = string.Empty;
                        ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, "Sync", "SyncEnabled", ref Sync_SyncEnabled);
                        // With sync not enabled, the icon index comes from the scheduler cache:
                        // ScheduleEmpty "1" or DisableAllSchdulers "1" selects disabletray,
                        // otherwise tray, and the sync icon state is reset.
                        if (Sync_SyncEnabled != "1")
                        {
                            if ((TrayViewModelService.Instance.SchedulerHelper.IniParams.ContainsKey("ScheduleEmpty") && TrayViewModelService.Instance.SchedulerHelper.IniParams["ScheduleEmpty"] == "1")
                                || (TrayViewModelService.Instance.SchedulerHelper.IniParams.ContainsKey("DisableAllSchdulers") && TrayViewModelService.Instance.SchedulerHelper.IniParams["DisableAllSchdulers"] == "1"))
                            {
                                TrayViewModelService.Instance.TrayIconIndexValue = TrayViewModelService.TrayIconIndex.disabletray;
                            }
                            else
                            {
                                TrayViewModelService.Instance.TrayIconIndexValue = TrayViewModelService.TrayIconIndex.tray;
                            }
                            TrayViewModelService.Instance.SyncHelper.ResetTrayIcon();
                        }
                        // When the sync icon animator is not running, the same scheduler rule sets
                        // the index again, so with sync enabled but idle the scheduler state still
                        // decides the icon.
                        if (TrayViewModelService.Instance.SyncHelper.CheckIconAnimtorstate() == false)
                        {
                            if ((TrayViewModelService.Instance.SchedulerHelper.IniParams.ContainsKey("ScheduleEmpty") && TrayViewModelService.Instance.SchedulerHelper.IniParams["ScheduleEmpty"] == "1")
                                || (TrayViewModelService.Instance.SchedulerHelper.IniParams.ContainsKey("DisableAllSchdulers") && TrayViewModelService.Instance.SchedulerHelper.IniParams["DisableAllSchdulers"] == "1"))
                            {
                                TrayViewModelService.Instance.TrayIconIndexValue = TrayViewModelService.TrayIconIndex.disabletray;
                            }
                            else
                            {
                                TrayViewModelService.Instance.TrayIconIndexValue = TrayViewModelService.TrayIconIndex.tray;
                            }
                        }
                    }
                    // For the FULL application type, SyncHelper.StartOrStopSync runs on every
                    // pass, once a second.
                    if (IDRIVEAPPLICATION == (int)IDComponent.Utility.Util.SOFTWARE_CODEBASE_TYPE.FULL)//For EVSFULL
                    {
                        TrayViewModelService.Instance.SyncHelper.StartOrStopSync(sUserName);
                    }
                }
            }
            catch (Exception Ex)
            {
                // Any exception ends the loop; the catch only traces it.
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.ThreadNotifyMethod: " + Ex.Message);
            }
        }

        /// <summary>
        /// To update tray icon 
        /// </summary>
        void UpdateTrayIcon()
        {
            if (TrayViewModelService.Instance.SchedulerHelper.GetbEmptySch == true || TrayViewModelService.Instance.SchedulerHelper.GetbNoSchEvent == true)
            {    
                TrayViewModelService.Instance.TrayIconIndexValue = TrayViewModelService.TrayIconIndex.disabletray;
            }
            else
            {
                TrayViewModelService.Instance.TrayIconIndexValue = TrayViewModelService.TrayIconIndex.tray;
            }

        }
       
       /// <summary>
        /// Restart the web process daily and restart the service when it is not running
       /// </summary>
        void CheckandStartServices()
        {
            string strScanFinished = string.Empty;
            try
            {
                // ProcessRestartTimer starts at DateTime.MinValue, so the first check after start
                // always passes. If no scheduled backup is running, the timer is set to now and
                // IsExeRunning is called with true on the web executable. Otherwise the stored
                // time moves one hour later.
                if (CalculateTimeDifference(ProcessRestartTimer))
                {
                    if (TrayViewModelService.Instance.SchedulerHelper.CheckforSchduleBackupStatus() == false)
                    {
                        ProcessRestartTimer = DateTime.Now;
                        Util.IsExeRunning(AppResource.ResourceDictionary.Resources.GetResource("WEBEXE"), true);
                    }
                    else
                    {
                        ProcessRestartTimer = ProcessRestartTimer.AddHours(1);
                    }

                    Thread.Sleep(100);
                }
                // The web executable is started here only when it is not running, no support
                // marker file exists, RemoteManageChecked is true and the account type is "ibwin".
                if ((Util.IsExeRunning(AppResource.ResourceDictionary.Resources.GetResource("WEBEXE"), false) == false) && ProceedWithOperation(true) == false && RemoteManageChecked)
                {
                    string appName = string.Empty;
                    ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\" + sUserName.Trim() + "\\", IBWINSERVERINI, IBACKUPIDRIVE, "ACCTYPE", ref appName);
                    if (appName.ToLowerInvariant() == "ibwin")
                    {
                        Util.StartProcess(ExePath + AppResource.ResourceDictionary.Resources.GetResource("WEBEXE"), AppID);
                    }
                }

                // When the service executable is not running, the install helper runs, then after
                // 200 ms the start helper. Both names come from resources and run from ExePath.
                if (Util.IsExeRunning(AppResource.ResourceDictionary.Resources.GetResource("SERVICEEXE"), false) == false)
                {
                    Util.StartProcess(ExePath + AppResource.ResourceDictionary.Resources.GetResource("INSTALLSERVICE"), "");
                    Thread.Sleep(200);
                    Util.StartProcess(ExePath + AppResource.ResourceDictionary.Resources.GetResource("STARTSERVICE"), "");
                }
            }
            catch (Exception Ex)
            {
                // On any error the daily timer is reset to now, so the next daily action is a full
                // day away.
                ProcessRestartTimer = DateTime.Now;
                ObjUtil.Write_TrayTrace("Tray - Error in TrayViewModel.CheckandStartServices, Reason: " + Ex.ToString());
            }

        }

        /// <summary>
        /// Check whether the support marker file is present
        /// </summary>
        /// <param name="bNoMessage"></param>
        /// <returns></returns>
        private bool ProceedWithOperation(bool bNoMessage)
        {
            try
            {
                // Checks the same four marker-file locations as the prompting overload, but
                // without a prompt. True means a marker file exists. A failed check also returns
                // true, which prevents the web-executable start in CheckandStartServices.
                if (System.IO.File.Exists(ExePath + SUPPORT_FILE) || System.IO.File.Exists(ExePath + IBCOMMON + "\\" + SUPPORT_FILE)
                        || System.IO.File.Exists(AppPath + SUPPORT_FILE) || System.IO.File.Exists(AppPath + IBCOMMON + "\\" + SUPPORT_FILE))
                {
                    return true;
                }
                
                return false;
            }
            catch (Exception Ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.ProceedWithOperation(bool bNoMessage), Reason: " + Ex.ToString());
                return true;
            }
        }

        /// <summary>    
        /// Check whether at least a day has passed since the given time
        /// </summary>     
        bool CalculateTimeDifference(DateTime processRestartTimer)
        {
            try
            {
                // TimeSpan.Days truncates, so 23 h 59 min gives 0 and false while 24 h gives 1 and
                // true. A time in the future gives a count of zero or less, and so false.
                TimeSpan oSpan = DateTime.Now.Subtract(processRestartTimer);
                if (oSpan.Days >= 1)

                    return true;

                else

                    return false;
            }
            catch (Exception Ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.CalculateTimeDifference: " + Ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Set default parameters to INI files if they are not present
        /// </summary>

        void SetDefaultINIKeys()
        {
            string Value = "";

            try
            {
                // Show Company
                Value = "";
                // TrayInitializatons calls this only while COMP is empty. Each key with a default
                // is read first and written only if it is empty, so existing values survive.
                // TempFolder, ENCON, FILEVER and DECRYPT are written every time this method runs.
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "COMP", ref Value);
                if (Value == "")
                {
                    ObjUtil.WriteUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "COMP", "0");
                }

                // Show Incremental
                Value = "";
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "INC", ref Value);
                if (Value == "")
                {
                    ObjUtil.WriteUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "INC", "0");
                }

                // Show File Count With Images
                Value = "";
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "UNCOMP", ref Value);
                if (Value == "")
                {
                    ObjUtil.WriteUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "UNCOMP", "0");
                }

                // Auto Connect
                Value = "";
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "AUTOCON", ref Value);
                if (Value == "")
                {
                    ObjUtil.WriteUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "AUTOCON", "1");
                }

                // Temp Path
                ObjUtil.WriteUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "TempFolder", ExePath + "\\" + "IBWINTEMP");

                // Encryption status
                ObjUtil.WriteUserProfile(AppPath + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, IBACKUPIDRIVE, "ENCON", "0");
                Value = string.Empty;
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "ConsiderBatteyLevel", ref Value);
                if (string.IsNullOrEmpty(Value))
                {
                    // Consider battery level on laptop machine
                    ObjUtil.WriteUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE,"ConsiderBatteyLevel", "0");
                }

                // Shutmode key
                Value = "";
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "SHUTDOWN", ref Value);
                if (Value == "")
                {
                    ObjUtil.WriteUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "SHUTDOWN", "0");
                }


                // desk top notification on by default
                Value = "";
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "desktopnotify", ref Value);
                if (Value == "")
                {
                    ObjUtil.WriteUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "desktopnotify", "1");
                }

                //for firstlogin decryption 0 , for changed login decryption 2
                ObjUtil.WriteUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE,"FILEVER", "0");
                ObjUtil.WriteUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE,"DECRYPT", "0");
                Value = "";
                // MIRROR is per account: it is read and written in the INI under sUserName's
                // folder, so sUserName must already be set.
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, IBACKUPIDRIVE, "MIRROR", ref Value);
                if (Value == "")
                {
                    ObjUtil.WriteUserProfile(AppPath + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, IBACKUPIDRIVE, "MIRROR", "1");
                }
            }
            catch (Exception Ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.SetDefaultINIKeys, Reason: " + Ex.ToString());
            }
        }

        /// <summary>
        /// Subscribe to tcp events
        /// </summary>
        void TcpOperations()
        {
            try
            {
                // Hooks the TCP client's events to this view model.
                // LoadIniDetailsOnClientConnection removes itself after its first run; the others
                // stay attached for the life of the process. Handlers that touch windows marshal
                // through the Dispatcher or uiContext.
                TCPTrayClientOperations.Instance.LoadIniDetailsOnClientConnection += Instance_LoadIniDetailsOnClientConnection;
                TCPTrayClientOperations.Instance.ClearINIOnClientDisconnection += Instance_ClearINIOnClientDisconnection;
                TCPTrayClientOperations.Instance.DesktopNotificationEventRecieved += Instance_DesktopNotificationEventRecieved;
                TCPTrayClientOperations.Instance.SendErrorReportLaunchEventRecieved += Instance_SendErrorReportLaunchEventRecieved;
                TCPTrayClientOperations.Instance.PreferencestLaunchEventRecieved += Instance_PreferencestLaunchEventRecieved;
                TCPTrayClientOperations.Instance.OpenManageScheduledJobsRecieved += Instance_OpenManageScheduledJobsRecieved;
                TCPTrayClientOperations.Instance.LoginChangedReceived += Instance_LoginChangedReceived;
                TCPTrayClientOperations.Instance.ShowServiceStoppedMessageEvent += Instance_ShowServiceStoppedMessageEvent;
                TCPTrayClientOperations.Instance.GetUserName += Instance_GetUserName;
                TCPTrayClientOperations.Instance.ShowScheduleProgress += Instance_ShowScheduleProgress;
                TCPTrayClientOperations.Instance.ApplicationCloseEvent += Instance_ApplicationCloseEvent;
                TCPTrayClientOperations.Instance.ShutdownEvent += Instance_ShutdownEvent;
            }
            catch (Exception Ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.TcpOperations, Reason: " + Ex.ToString());
            }
        }

         

        /// <summary>
        /// To shutdouwn the system
        /// </summary>
        private void Instance_ShutdownEvent()
        {
            try
            {
                // Single-instance check by the window title PopupForShutdown. The dialog is shown
                // through the Dispatcher, and only a true result shuts the system down.
                int currentWindow = FindWindow(null, "PopupForShutdown");
                if (currentWindow == 0)
                {
                    if (System.Windows.Application.Current.Dispatcher.Invoke(() => BriveDorMessageBoxForm.ShowShutdownDialog(string.Empty, PopupType.SHUTDOWN_MESSAGE_BOX, WindowType.TRAY)))
                    {
                        ObjUtil.ShutdownSystem();
                    }
                }
                else
                {
                    SetForegroundWindow(currentWindow);
                }
           }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.Instance_ShutdownEvent, Reason: " + ex.ToString());
            }
        }

        /// <summary>
        /// Desktop notification entry point
        /// </summary>
        internal void Instance_DesktopNotificationEventRecieved()
        {
            try
            {
                ObjUtil.Write_TrayTrace("Trayviewmodel - Instance_DesktopNotificationEventRecieved ");

                string strUserName = string.Empty;
                // The notification depends on a marker file named ibwincurjobname_ plus the
                // profile name stripped of special characters, kept under IBCOMMON. Without that
                // file nothing happens.
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "UserName", ref strUserName);
                long nTotCnt = 0;
                long nTotSyncCnt = 0;
                long nTotErrCnt = 0;
                long nTotBkdCnt = 0;
                string strNextTransferTime = "";
                string sOpType;

                bool bQuotaExceededMessage = false;
                bool bolret = false;
                // The window is created on the UI thread through the Dispatcher if it does not
                // exist yet.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    if (frmNotifyBackupStatus == null)
                    {
                        frmNotifyBackupStatus = new DesktopNotification();
                    }
                }));

                // desktopNotifyViewModel is created as a new instance only when it is still null.
                // ShowBackupNotification instead assigns the window's DataContext to the same
                // field.
                if (desktopNotifyViewModel == null && frmNotifyBackupStatus != null)
                {
                    desktopNotifyViewModel = new DesktopNotifyViewModel();
                }
                if (new System.IO.FileInfo(AppPath + "\\" + IBCOMMON + "\\" + "ibwincurjobname_" + Util.StripSpecialChars(Util.GetCurrentProfilename()) + ".txt").Exists)
                {
                    string sTmpBlockMsg = string.Empty;
                    ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI, IBACKUPIDRIVE, "MSPALERTBLOCK", ref sTmpBlockMsg);
                    // MSPALERTBLOCK "1" for the account deletes the marker file and returns, so a
                    // blocked alert is used up rather than retried.
                    if (sTmpBlockMsg == "1")
                    {
                        Util.Delete(false, AppPath + "\\" + IBCOMMON + "\\" + "ibwincurjobname_" + Util.StripSpecialChars(Util.GetCurrentProfilename()) + ".txt");
                        ObjUtil.Write_TrayTrace("Desktop notification is blocked by Admin for " + strUserName);
                        return;
                    }
                    
                    bool noReset = true;
                    // The counts and noReset come from the view model. The window is shown below
                    // only when noReset is still true after this call.
                    desktopNotifyViewModel.SetNotificationVariableCounts(false, out nTotCnt, out nTotSyncCnt, out nTotErrCnt, out nTotBkdCnt, out strNextTransferTime, out noReset);
                    bQuotaExceededMessage = desktopNotifyViewModel.GetQuotaExceedMessageStatus(strUserName, desktopNotifyViewModel.CheckforQuotaExceed(strUserName));

                    // check twice
                    if (new System.IO.FileInfo(AppPath + "\\" + IBCOMMON + "\\" + "ibwincurjobname_" + Util.StripSpecialChars(Util.GetCurrentProfilename()) + ".txt").Exists)
                    {
                        // The marker file is read for the operation type and then deleted. bolret
                        // becomes true only if the file is gone 100 ms later, so a file that is
                        // present again suppresses this notification.
                        sOpType = string.Empty;
                        try
                        {
                            ObjUtil.Read_File_ASCII(AppPath + "\\" + IBCOMMON + "\\", "ibwincurjobname_" + Util.StripSpecialChars(Util.GetCurrentProfilename()) + ".txt", ref sOpType);
                            Util.Delete(false, AppPath + "\\" + IBCOMMON + "\\" + "ibwincurjobname_" + Util.StripSpecialChars(Util.GetCurrentProfilename()) + ".txt");

                            System.Threading.Thread.Sleep(100);

                            if (System.IO.File.Exists(AppPath + "\\" + IBCOMMON + "\\" + "ibwincurjobname_" + Util.StripSpecialChars(Util.GetCurrentProfilename()) + ".txt"))
                            {
                                bolret = false;
                            }
                            else
                            {
                                bolret = true;
                            }
                        }
                        catch
                        {
                            bolret = false;
                        }

                        // Both conditions are required. The non-short-circuit & evaluates both
                        // operands, which here only reads two locals.
                        if (bolret & noReset)
                        {
                            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                if (frmNotifyBackupStatus != null)
                                {
                                    if (frmNotifyBackupStatus.Visibility == Visibility.Visible)
                                    {
                                        // A visible window is hidden first, so the Show below
                                        // presents it again with the new content.
                                        frmNotifyBackupStatus.Hide();
                                    }
                                }
                            }));

                            #region

                            string strSchUserName = string.Empty;
                            // CURRBACC names the account shown in the notification; empty falls
                            // back to the logged-in account. An empty operation type defaults to
                            // "Backup".
                            ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "CURRBACC", ref strSchUserName);
                            if (strSchUserName.Trim() == "")
                            {
                                strSchUserName = strUserName;
                            }
                            if (string.IsNullOrEmpty(sOpType))
                            {
                                sOpType = "Backup";
                            }
                            if (desktopNotifyViewModel.LinkVisibility)
                            {
                                desktopNotifyViewModel.LinkVisibility = false;
                            }
                            // isLoginChanged, set by the login-change handler, is passed on to the
                            // view model. This method never clears it.
                            if (isLoginChanged)
                            {
                                desktopNotifyViewModel.IsLoginChanged = true;
                            }
                            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                            {

                                desktopNotifyViewModel.ShowBackupNotificationScreen1(ref frmNotifyBackupStatus, strSchUserName, nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, sOpType, bQuotaExceededMessage);
                                // Topmost is set for Show and Activate and then cleared, so the
                                // window comes to the front once but does not stay above other
                                // windows.
                                frmNotifyBackupStatus.Topmost = true;
                                frmNotifyBackupStatus.Show();
                                frmNotifyBackupStatus.Activate();

                                frmNotifyBackupStatus.Topmost = false;
                            }));

                            #endregion

                            
                        }
                        bolret = true;

                    }
                }
            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.Instance_DesktopNotificationEventRecieved: " + ex.Message);
            }
        }

        /// <summary>
        /// To Show the backup notification to the user for a particular account
        /// </summary>
        void ShowBackupNotification()
        {
            try
            {
                ObjUtil.Write_TrayTrace("ShowBackupNotification()");
                string sUserName = "";
                string strUserName = "";
                string sUserAcc = string.Empty;
                string[] arrNotifyuser = null;
                bool bQuotaExceededMessage = false;
                bool bolret = false;
                    
                string nextTransferTime = "";
                string sUsrName = "";

                try
                {
                    // NotifyUsers is a list of account names joined by "<<", and empty entries are
                    // dropped. Only the entry equal to the logged-in account, trimmed and compared
                    // without regard to case, is handled.
                    ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "Username", ref strUserName);
                    sUserName = strUserName;                    

                    ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "NotifyUsers", ref sUserAcc);
                    if (sUserAcc.Trim() != "")
                    {
                        string[]  nextTrans = { "<<" };
                        arrNotifyuser = sUserAcc.Split(nextTrans, StringSplitOptions.RemoveEmptyEntries);
                    }
                    if (arrNotifyuser != null)
                    {
                        if (arrNotifyuser.Length >= 0)
                        {
                            foreach (string s in arrNotifyuser)
                            {
                                sUsrName = s;
                                if (!string.IsNullOrEmpty(sUsrName))
                                {
                                    if (sUserName.Trim().ToLowerInvariant() == sUsrName.Trim().ToLowerInvariant())
                                    {
                                        string sTmpBlockMsg = string.Empty;
                                        ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\" + sUsrName + "\\", IBWINSERVERINI, IBACKUPIDRIVE, "MSPALERTBLOCK", ref sTmpBlockMsg);
                                        // An admin block only writes a trace line; the entry stays
                                        // in NotifyUsers.
                                        if (sTmpBlockMsg == "1")
                                        {
                                            ObjUtil.Write_TrayTrace("Alert notification is blocked by Admin for " + sUsrName);
                                        }
                                        else
                                        {
                                            // The window and its DataContext are prepared on the
                                            // UI thread. The view model becomes both
                                            // desktopNotifyViewModel and the service's
                                            // desktopViewModel.
                                            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                                            {
                                                if (frmNotifyBackupStatus == null)
                                                {
                                                    frmNotifyBackupStatus = new DesktopNotification();
                                                }
                                                desktopNotifyViewModel = (DesktopNotifyViewModel)frmNotifyBackupStatus.DataContext;
                                                TrayViewModelService.Instance.desktopViewModel =  desktopNotifyViewModel;
                                            }));

                                            ObjUtil.Write_TrayTrace("desktopNotifyViewModel value is = " + desktopNotifyViewModel);

                                            string emailAddress = string.Empty;
                                            ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "ErrMsg", ref emailAddress);
                                            if (desktopNotifyViewModel.LinkVisibility)
                                            {
                                                desktopNotifyViewModel.LinkVisibility = false;
                                            }
                                            // SetErrorMessage fills ErrorMessage on the service's
                                            // view model, which at this point is the same object
                                            // as desktopNotifyViewModel.
                                            desktopNotifyViewModel.SetErrorMessage(TrayViewModelService.Instance.desktopViewModel, sUsrName);

                                            string strErrorMsg = TrayViewModelService.Instance.desktopViewModel.ErrorMessage;

                                            // A non-empty message shows the error notification and
                                            // leaves the loop without removing the account from
                                            // NotifyUsers, so the same notification can appear on
                                            // the next call.
                                            if (!string.IsNullOrEmpty(strErrorMsg) && strErrorMsg.Trim().Length > 0)
                                            {
                                                string cancelStatus = string.Empty;
                                                // Cancel status "E" or "C" turns the quota part off.
                                                // Otherwise the final flag follows IsShowUpgrade for
                                                // the account, replacing the value computed just
                                                // before it.
                                                ObjUtil.CheckForCancelAccount(sUserName, "", ref cancelStatus);
                                                if (cancelStatus != "E" && cancelStatus != "C")
                                                {
                                                    bQuotaExceededMessage = desktopNotifyViewModel.GetQuotaExceedMessageStatus(sUsrName, bolret);
                                                    if (!desktopNotifyViewModel.IsShowUpgrade(sUsrName.Trim(), true))
                                                    {
                                                        bQuotaExceededMessage = false;
                                                    }
                                                    else
                                                    {
                                                        bQuotaExceededMessage = true;
                                                    }
                                                }
                                                else
                                                {
                                                    bQuotaExceededMessage = false;
                                                }

                                                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                                                {
                                                    desktopNotifyViewModel.SetVisibilityForGrids(frmNotifyBackupStatus, "errornotification", 0, 0, 0, 0, "", bQuotaExceededMessage,false, desktopNotifyViewModel.Is7daysalert);

                                                    frmNotifyBackupStatus.Topmost = true;
                                                    frmNotifyBackupStatus.Show();
                                                    frmNotifyBackupStatus.Activate();

                                                    frmNotifyBackupStatus.Topmost = false;
                                                }));

                                                break;
                                            }

                                            // With no error message, the account is removed from
                                            // NotifyUsers and the rest is written back with "<<"
                                            // before each entry. Example: "<<u1<<u2" with u2
                                            // handled becomes "<<u1". Removal compares the entry
                                            // exactly; both the INI and the scheduler cache
                                            // receive the new value.
                                            sUserAcc = "";
                                            if (sUsrName.Trim() != "")
                                            {
                                                for (int i = 0; i < arrNotifyuser.Length; i++)
                                                {
                                                    if (sUsrName != arrNotifyuser[i])
                                                        sUserAcc = sUserAcc + "<<" + arrNotifyuser[i];
                                                }
                                            }
                                            ObjUtil.WriteUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "NotifyUsers", sUserAcc);
                                            TrayViewModelService.Instance.SchedulerHelper.AddToIniParams("NotifyUsers", sUserAcc);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception Ex)
                {
                    ObjUtil.Write_TrayTrace("Error in DesktopNotifyViewModel.ShowBackupNotification() Inner try block: " + Ex.Message);
                }
            }
            catch (Exception Ex)
            {
                ObjUtil.Write_TrayTrace("Error in DesktopNotifyViewModel.ShowBackupNotification() Outer try block: " + Ex.Message);
            }
        }
        /// <summary>
        /// Event to close application
        /// </summary>
        private void Instance_ApplicationCloseEvent()
        {
            try
            {
                // Raised on the TCP thread; the single-instance mutex belongs to the UI thread
                // (App.Main), so only there can ApplicationClose release it.
                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => ApplicationClose()));
            }
            catch (Exception Ex)
            {
               ObjUtil.Write_TrayTrace("Error in TrayViewModel.Instance_ApplicationCloseEvent " + Ex.Message.ToString());
            }
        }

        private void Instance_ShowScheduleProgress()
        {
            try
            {
                // Runs the progress command on the thread that raised the TCP event, including its
                // possible waits of about a minute.
                ShowProgressCommandExecute(null);
            }
            catch (Exception Ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.Instance_ShowScheduleProgress " + Ex.Message.ToString());
            }
        }

        private string Instance_GetUserName()
        {
            try
            {
                // Reads the account name into the shared sUserName field as a side effect and
                // returns it. On error the caller gets an empty string.
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "UserName", ref sUserName);
                return sUserName;
            }
            catch (Exception Ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.Instance_GetUserName " + Ex.Message.ToString());
                return "";
            }
        }

        private void Instance_ShowServiceStoppedMessageEvent()
        {
            try
            {
                uiContext.Send(x => BriveDorMessageBoxForm.ShowServiceStopmessage(PopupType.SERVICE_ERROR_MSG_WINDOW, WindowType.TRAY), null);
                BriveDorMessageBoxForm.ShowServiceStopmessage(PopupType.SERVICE_ERROR_MSG_WINDOW, WindowType.TRAY);
            }
            catch (Exception Ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.Instance_ShowServiceStoppedMessageEvent " + Ex.Message.ToString());
            }
        }
        /// <summary>
        /// Set when the user changed the login in the GUI
        /// </summary>
        bool isLoginChanged = false;
        /// <summary>
        /// To handle login change tcp message by user in GUI
        /// </summary>
        /// <param name="tCPCommand"></param>
        private void Instance_LoginChangedReceived(TCPCommand tCPCommand)
        {
            try
            {
                // InteractiveRunning is reset to "0" only when the new account differs from
                // sUserName without regard to case. The command's Contents carries the new account
                // name.
                if (string.Compare(sUserName, tCPCommand.Contents, true) != 0)
                {
                    TrayViewModelService.Instance.SchedulerHelper.AddToIniParams("InteractiveRunning", "0");
                }
                sUserName = tCPCommand.Contents;
                ObjUtil.Write_TrayTrace("In TrayViewModel.Instance_LoginChangedReceived from TCPTrayClientOperations.RemoteLoadMethod - WM_LOGIN_CHANGE: " + sUserName);
                // The helper caches are reloaded for the new account before sync is told about the
                // change. The dedup and cloud-drive flags are then read from that account's INI
                // under Util.GetLocalPath().
                UtilDedup.Instance.UpdateUsersInfo();
                TrayViewModelService.Instance.SyncHelper.LoadIniDetails(sUserName);
                TrayViewModelService.Instance.SchedulerHelper.LoadIniDetails(sUserName);
                TrayViewModelService.Instance.QuotaHelper.LoadIniDetails(sUserName);

                TCPServer.WriteLog("WM_LOGIN_CHANGE" + Environment.NewLine);
                TrayViewModelService.Instance.SyncHelper.SYNC_EXITOnLoginChanged(tCPCommand);
                string strDedupDetails = string.Empty;
                ObjUtil.ReadUserProfile(Util.GetLocalPath() + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, IBACKUPIDRIVE, "IsDedupServer", ref strDedupDetails);
                if (strDedupDetails == "1")
                {
                    UtilDedup.Instance.IsDedupServer = true;
                }
                else
                {
                    UtilDedup.Instance.IsDedupServer = false;
                }
                strDedupDetails = string.Empty;
                ObjUtil.ReadUserProfile(Util.GetLocalPath() + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, IBACKUPIDRIVE, "ISCLOUDDRIVE", ref strDedupDetails);
                if (strDedupDetails == "1")
                {
                    UtilDedup.Instance.IsCloudDrive = true;
                }
                else
                {
                    UtilDedup.Instance.IsCloudDrive = false;
                }
                // Marks the change for the next desktop notification, then applies the
                // partner-plan hiding of the upgrade entry again.
                isLoginChanged = true;
                UpdateVisibilityForRalvabexAccount();
            }
            catch (Exception Ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.Instance_LoginChangedReceived: " + Ex.Message);
            }
        }

        /// <summary>
        /// Open schedule jobs
        /// </summary>
        private void Instance_OpenManageScheduledJobsRecieved()
        {
            try
            {
                OpenManageScheduledJobsExecute(null);
            }
            catch (Exception Ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.OpenManageScheduledJobsExecute: " + Ex.Message);
            }
        }

        /// <summary>
        /// Clears the INI values of the previous session
        /// </summary>
        private void Instance_ClearINIOnClientDisconnection()
        {
            try
            {
                // Empties the three helper caches. They are filled again when LoadIniDetails runs
                // for an account.
                TrayViewModelService.Instance.SchedulerHelper.IniParams.Clear();
                TrayViewModelService.Instance.SyncHelper.IniParams.Clear();
                TrayViewModelService.Instance.QuotaHelper.IniParams.Clear();
            }
            catch (Exception Ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.Instance_ClearINIOnClientDisconnection: " + Ex.Message);
            }
        }

        /// <summary>
        /// Respond to Launcg preference event IPC
        /// </summary>
        private void Instance_PreferencestLaunchEventRecieved()
        {
            try
            {
                // Opens the preferences window through uiContext.Send. The ProxySettingsWindow
                // branch then goes through _syncContext.Send again.
                uiContext.Send(x => OpenSubWindowEvent(@"ProxySettingsWindow", this), null);
            }
            catch (Exception Ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.OpenManageScheduledJobsExecute: " + Ex.Message);
            }

        }
        /// <summary>
        /// Respond to send error report launch IPC
        /// </summary>
        private void Instance_SendErrorReportLaunchEventRecieved()
        {
            try
            {
                // Marshals the error-report request to the UI context; the subscribed handler
                // opens or focuses the window.
                uiContext.Send(x => OpenSubWindowEvent(@"ErrorReport", this), null);
            }
            catch (Exception Ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.Instance_SendErrorReportLaunchEventRecieved: " + Ex.Message);
            }
        }
        /// <summary>
        /// Respond to tray reload values ipc
        /// </summary>
        private void Instance_LoadIniDetailsOnClientConnection()
        {
            try
            {
                ObjUtil.Write_TrayTrace("Instance_LoadIniDetailsOnClientConnection()");
                // Runs on the first client connection. The caches are loaded for sUserName, the
                // GUI and scheduler get wait messages if an account is known, pending
                // notifications are shown, and the handler then unsubscribes itself so later
                // connections skip all of this.
                TrayViewModelService.Instance.SyncHelper.LoadIniDetails(sUserName);
                TrayViewModelService.Instance.SchedulerHelper.LoadIniDetails(sUserName);
                TrayViewModelService.Instance.QuotaHelper.LoadIniDetails(sUserName);
                if (!string.IsNullOrEmpty(sUserName))
                {
                    TCPClientWrapper.Instance.SendMessage(new TCPCommand(Commands.WM_MAINUI_WAIT, sUserName));
                    TCPClientWrapper.Instance.SendMessage(new TCPCommand(Commands.WM_SCH_WAIT, sUserName));
                }

                Instance_DesktopNotificationEventRecieved();
                ShowBackupNotification();
                TCPTrayClientOperations.Instance.LoadIniDetailsOnClientConnection -= Instance_LoadIniDetailsOnClientConnection;
            }
            catch (Exception Ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.Instance_LoadIniDetailsOnClientConnection: " + Ex.Message);
            }
        }

        /// <summary>
        /// Set initial visibility for context menu items from the resource values
        /// </summary>
        void SetInitialVisibiltyOfContectmenuIcons()
        {

            try
            {
                if (AppResource.ResourceDictionary.Resources.GetResource("MenuStatus").Length > 0)
                {
                    // Boolean.Parse accepts only True or False, in any case and with surrounding
                    // spaces. Any other value throws, the catch traces it, and a bad MenuStatus
                    // value also means MenuScheduler is never read.
                    StatusVisibiltiy = Boolean.Parse(AppResource.ResourceDictionary.Resources.GetResource("MenuStatus"));
                }
                if (AppResource.ResourceDictionary.Resources.GetResource("MenuScheduler").Length > 0)
                {
                    SchdeulerVisibilty = Boolean.Parse(AppResource.ResourceDictionary.Resources.GetResource("MenuScheduler"));
                }

            }
            catch (Exception)
            {
                ObjUtil.WriteLargeFileTrace("Error in TrayViewModel.SetInitialVisibiltyOfContectmenuIcons");
            }
        }

        /// <summary>
        /// Initialising all the necessary matters needed for Tray and Id Sync
        /// </summary>
        void TrayInitializatons()
        {
            try
            {

                // These resource-driven names (IBCOMMON, the INI file names, the section name, the
                // schedule data file) make up every INI path in this class.
                IBCOMMON = AppResource.ResourceDictionary.Resources.GetResource("IBCOMMON");
                SCHDATAFILE = AppResource.ResourceDictionary.Resources.GetResource("schDataFile");
                IBWINIDRIVEINI = AppResource.ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");
                IBACKUPIDRIVE = AppResource.ResourceDictionary.Resources.GetResource("IBACKUPIDRIVE");
                IBWINSERVERINI = AppResource.ResourceDictionary.Resources.GetResource("IBWINSERVERINI");
                IBLOCAL_PATH_FILE_NAME = AppResource.ResourceDictionary.Resources.GetResource("IBLocalAppPathFName");
                TrayHelper.SetLocalPath();//Setting local path. In this path local ini files are created. 
                // Captured on the same constructing thread as _syncContext. ViewLogsCommand and
                // the TCP-driven handlers send their window work through it.
                uiContext = SynchronizationContext.Current;
                // ObjUtil is replaced here with a Util for AppPath and ExePath. Trace calls made
                // earlier in the constructor use whatever ObjUtil held before.
                ObjUtil = new Util(AppPath,ExePath);
                sUserName = string.Empty;
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "UserName", ref sUserName);
                // AppProfileUser is written with special characters stripped, the same form used
                // in the marker file name and the sync files.
                ObjUtil.WriteUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "AppProfileUser", Util.StripSpecialChars(Util.GetCurrentProfilename()));
                PathEngine.GetSyncConfigFullFilePath(sUserName);

                // The local-path file is created once, holding AppPath as Unicode text, if it is
                // missing; an existing file is left untouched.
                if(!File.Exists(ExePath + IBLOCAL_PATH_FILE_NAME))
                {
                    ObjUtil.File_WriteAppend(ExePath, IBLOCAL_PATH_FILE_NAME, AppPath, false, false, 0, Encoding.Unicode);
                }
                
                string strCOMP = "";
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "COMP", ref strCOMP);

                // An empty COMP is treated as the first run and triggers the default-key pass.
                if (strCOMP.Trim() == "") // first tie call
                {
                    SetDefaultINIKeys();
                }

                string val = string.Empty;
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "Install", ref val);

                TrayViewModelService.Instance.UpdateSyncPause = false;
                TcpOperations();
                // Sync is initialized only for the FULL application type in builds that are not
                // thin clients.
                if (IDRIVEAPPLICATION == ((int)IDComponent.Utility.Util.SOFTWARE_CODEBASE_TYPE.FULL) && !Util.IsThinClient) //For id sync
                {
                    TrayViewModelService.Instance.SyncHelper.InitializeSync(sUserName, ObjUtil);
                }

               SetTrayToolTip();

                SetInitialVisibiltyOfContectmenuIcons();

                // Registers for system clock changes; the handler clears cached time-zone and
                // culture data.
                SystemEvents.TimeChanged += SystemEvents_TimeChanged;
                ObjUtil.Write_TrayTrace("Tray initialized..");
            }
            catch (Exception Ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.TrayInitializatons: " + Ex.Message);
            }
        }

        RelayCommand onTrayBalloonTipClicked;
        /// <summary>
        /// When user clicks anywhere on the balloon
        /// </summary>
        public RelayCommand OnTrayBalloonTipClicked
        {
            get
            {
                if (onTrayBalloonTipClicked == null)
                {
                    onTrayBalloonTipClicked = new RelayCommand(OnTrayBalloonTipClickedExecute);
                }
                return onTrayBalloonTipClicked;
            }
            set
            {
                onTrayBalloonTipClicked = value;
            }
        }
        /// <summary>
        /// Action for balloon tip - shows progress window as to why sync is not paused as expected
        /// </summary>
        /// <param name="obj"></param>
        void OnTrayBalloonTipClickedExecute(object obj)
        {
            try
            {
                // BalloonToolTip holds the title and then the text, so IndexOf > 0 means
                // MSG_CLICK_DETAILS is an element after the title. It must equal a whole element,
                // not a substring. A match opens the progress window.
                if (TrayViewModelService.Instance.BalloonToolTip.IndexOf(LocalizationUtility.GetLocalizedMessage("MSG_CLICK_DETAILS")) > 0)
                {
                    ShowProgressWindowDialog();
                }
                // open the SyncExplorer Path
                if (IDRIVEAPPLICATION == (int)IDComponent.Utility.Util.SOFTWARE_CODEBASE_TYPE.FULL)//For EVSFULL
                {
                    // For FULL builds the sync explorer path opens on every balloon click, after
                    // any progress window.
                    TrayViewModelService.Instance.SyncHelper.OpenSyncExplorerPath();
                }
            }
            catch (Exception Ex)
            {
                ObjUtil.Write_TrayTrace("Error in Preferences.notifyIconTray_BalloonTipClicked: " + Ex.Message);
            }
        }

        /// <summary>
        /// Clear the system cache if the time changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SystemEvents_TimeChanged(object sender, EventArgs e)
        {
            try
            {
                ObjUtil.Write_Trace("SystemEvents TimeChanged triggered from Tray");
                // TimeZoneInfo.ClearCachedData makes later local-time conversions use the new zone
                // and rules; the current culture's cache is cleared as well.
                TimeZoneInfo.ClearCachedData();
                System.Globalization.CultureInfo.CurrentCulture.ClearCachedData();
            }
            catch (Exception Ex)
            {
                ObjUtil.Write_TrayTrace("SystemEvents_TimeChanged Tray: " + Ex.Message);
            }
        }

        /// <summary>
        /// Set Tray ToolTip depending upon backup and restore status
        /// </summary>
        void SetTrayToolTip()
        {
            string trayTooltipMessage = string.Empty;
            string strPwdKeyFile = string.Empty;
            string strSchedulerTooltipMessage = string.Empty;
            string trayCheckForMessage = string.Empty;            
            string strUploadMessage = string.Empty;

            try
            {
                string pauseBackupSch = string.Empty;
                string pauseBackupManual = string.Empty;
                // PAUSEBACKUP_SCH is read from the top-level INI and PAUSEBACKUP from the
                // account's INI. The branches below run in priority order and the first match
                // wins: stopped service not running, stopped service still running, quota
                // exceeded, scheduled backup, manual backup, then scheduler status.
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "PAUSEBACKUP_SCH", ref pauseBackupSch);
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, IBACKUPIDRIVE, "PAUSEBACKUP", ref pauseBackupManual);

                /* conditions check for BriveDor service status*/
                if (TCPTrayClientOperations.Instance.IsServiceStopped() 
                    && (!Util.IsExeRunning(AppResource.ResourceDictionary.Resources.GetResource("SERVICEEXE"), false)))
                {
                    // The restart instructions include the service display name from resources.
                    trayTooltipMessage = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_SERVICE_NOT_RUNNING"), Util.ProductName) + " To restart, follow the steps:\n\n"
                        + $"1. Open the Service Control Manager (SCM). \n2. Locate '{AppResource.ResourceDictionary.Resources.GetResource("ServiceDisplayName")}' in SCM. \n3. Right-click and choose 'Start'.";
                }
                else if (TCPTrayClientOperations.Instance.IsServiceStopped() 
                    && Util.IsExeRunning(AppResource.ResourceDictionary.Resources.GetResource("SERVICEEXE"), false))
                {
                    trayTooltipMessage = LocalizationUtility.GetLocalizedMessage("MSG_SERVICE_NOT_WORKING");
                }

                /* conditions checking quota exceed traytooltipmessage or scheduler is in progress or done status or backup in progress status to form the message  */
                else if (TrayViewModelService.Instance.QuotaHelper.IniParams.ContainsKey("QUOTALIMIT") && (TrayViewModelService.Instance.QuotaHelper.IniParams["QUOTALIMIT"] == "1"))
                {
                    trayTooltipMessage = LocalizationUtility.GetLocalizedMessage("MSG_QUOTA_EXCEEDED");
                }
                else if (TrayViewModelService.Instance.SchedulerHelper.CheckforSchduleBackupStatus())
                {
                    // The scheduled-backup text gets the percentage in brackets, for example
                    // "[45%]". PAUSEBACKUP_SCH "0" stores PauseStatus "0" in the scheduler cache;
                    // any other value shows the paused text when the cache already holds
                    // PauseStatus "1".
                    trayTooltipMessage = LocalizationUtility.GetLocalizedMessage("MSG_SCHJOB_PRGS");
                    if (!string.IsNullOrEmpty(trayScheduleBackupPercentage))
                    {
                        trayTooltipMessage = trayTooltipMessage + "[" + trayScheduleBackupPercentage + "%]";
                    }
                    if (pauseBackupSch.Trim() == "0") //Pause Schedule not set
                    {
                        TrayViewModelService.Instance.SchedulerHelper.AddToIniParams("PauseStatus", "0");
                    }
                    else
                    {
                        if (TrayViewModelService.Instance.SchedulerHelper.IniParams.ContainsKey("PauseStatus") && (TrayViewModelService.Instance.SchedulerHelper.IniParams["PauseStatus"] == "1"))
                        {
                            trayTooltipMessage = LocalizationUtility.GetLocalizedMessage("MSG_BKP_PAUSE");
                        }
                    }
                }

                /* conditions checking backup in progress status to form the message  */
                else if (Util.IsBackupRunning(sUserName))
                {
                    string backupType = null;

                    ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, IBACKUPIDRIVE, "BACKUPTYPE", ref backupType);
                    // For the CDP_UNDERWAY backup type the tooltip is the scheduler info. It is
                    // set right here, and the method returns before the sync section below.
                    if (backupType == "CDP_UNDERWAY")//Ignore CDP backup chatter to get tooltip
                    {
                        trayTooltipMessage = GetSchedulerInfoForTrayTooltip();

                        TrayToolTip = trayTooltipMessage;
                        return;
                    }

                    // A manual backup shows a fixed English text, or the paused text if the
                    // scheduler cache PauseStatus or the account's PAUSEBACKUP is "1".
                    trayTooltipMessage = "Backup operation is in progress";
                    if ((TrayViewModelService.Instance.SchedulerHelper.IniParams.ContainsKey("PauseStatus") && (TrayViewModelService.Instance.SchedulerHelper.IniParams["PauseStatus"] == "1")) || (pauseBackupManual.Trim() == "1"))
                    {
                        trayTooltipMessage = LocalizationUtility.GetLocalizedMessage("MSG_BKP_PAUSE");
                    }
                }

                /* conditions checking backup and scheduler job status to form the message  */
                else
                {
                    // Idle case: the percentage is cleared, and the scheduler job status is used
                    // when it is not blank; otherwise the next-schedule or last-backup text is
                    // used.
                    strSchedulerTooltipMessage = TrayViewModelService.Instance.SchedulerHelper.GetSchedulejobStatus();
                    trayScheduleBackupPercentage = string.Empty;     
                   if (!string.IsNullOrWhiteSpace(strSchedulerTooltipMessage))
                    {
                        trayTooltipMessage = strSchedulerTooltipMessage;
                    }
                    else
                    {
                        trayTooltipMessage = GetSchedulerInfoForTrayTooltip();
                    }
                }

                /* conditions checking Id sync status and network status in PC to form the message  */
                if (IDRIVEAPPLICATION == (int)IDComponent.Utility.Util.SOFTWARE_CODEBASE_TYPE.FULL)//For id sync
                {
                    // For FULL builds an empty message falls back to the product title, then the
                    // sync status is appended on a new line when sync is enabled.
                    trayTooltipMessage = (!string.IsNullOrEmpty(trayTooltipMessage) ? trayTooltipMessage : strPortable);

                    string Sync_SyncEnabled = string.Empty;
                    ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, "Sync", "SyncEnabled", ref Sync_SyncEnabled);

                    NetworkManager.AvailabilityChanged += NetworkManager_AvailabilityChanged;
                    // While the network is down, the sync tooltip is replaced by a fixed message
                    // and the previous text is saved once in prevSyncMessage. When the network
                    // returns and the tooltip still holds that message, the saved text is restored
                    // and the slot cleared.
                    if (!NetworkManager.IsAvailable)
                    {
                        if (string.IsNullOrEmpty(prevSyncMessage))
                        {
                            prevSyncMessage = TrayViewModelService.Instance.SyncToolTip;
                        }
                        TrayViewModelService.Instance.SyncToolTip = "Network not available / No network connectivity";
                    }
                    else 
                    {
                        if (!string.IsNullOrEmpty(TrayViewModelService.Instance.SyncToolTip) && TrayViewModelService.Instance.SyncToolTip.Contains("Network not available"))
                        {
                            TrayViewModelService.Instance.SyncToolTip = prevSyncMessage;
                        }
                        prevSyncMessage = string.Empty;
                    }

                    string strSyncStatus = LocalizationUtility.GetLocalizationString("LBLSYNCSTATUS_DNFRM");
                    strSyncStatus = string.IsNullOrEmpty(strSyncStatus) ? "Sync status" : strSyncStatus;
                    
                    if(!string.IsNullOrEmpty(trayTooltipMessage))
                    {
                        // Example: "Backup operation is in progress" with SyncToolTip "Up to date"
                        // gives two lines, the second "Sync status : Up to date" or its localized
                        // label. Without sync enabled the message is kept as it is.
                        if (!string.IsNullOrEmpty(TrayViewModelService.Instance.SyncToolTip) && Sync_SyncEnabled.Trim() == "1")
                        {
                            trayTooltipMessage = trayTooltipMessage + Environment.NewLine + strSyncStatus + " : " + TrayViewModelService.Instance.SyncToolTip;
                        }
                        else
                        {
                            
                            trayTooltipMessage = string.Format ("{0}", trayTooltipMessage);
                        }
                    }
                    else if( Sync_SyncEnabled.Trim() == "1")
                    {
                        trayTooltipMessage = strSyncStatus + " : " + TrayViewModelService.Instance.SyncToolTip;
                    }
                }
                TrayToolTip = trayTooltipMessage;
            }
            catch (Exception Ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.SetTrayToolTip: " + Ex.Message);
            }
        }

        /// <summary>
        /// To get Scheduler details for tray tooltip
        /// </summary>
        private string GetSchedulerInfoForTrayTooltip()
        {
            string schulerTooltipMessage = string.Empty;
            string trayCheckForMessage = string.Empty;
            string trayTooltipMessage = string.Empty;
            string strUploadMessage = string.Empty;

            try
            {
                // Starts from the next-schedule text for sUserName. A running scheduled backup
                // replaces it with the progress text, or with the paused text when PauseStatus is
                // "1".
                schulerTooltipMessage = TrayViewModelService.Instance.SchedulerHelper.GetNextImmediateSchedulerData(sUserName);
                if (TrayViewModelService.Instance.SchedulerHelper.CheckforSchduleBackupStatus())
                {
                    schulerTooltipMessage = LocalizationUtility.GetLocalizedMessage("MSG_SCHJOB_PRGS");
                        trayCheckForMessage = string.Empty;
                    if (TrayViewModelService.Instance.SchedulerHelper.IniParams["PauseStatus"] == "1")
                    {
                        schulerTooltipMessage = LocalizationUtility.GetLocalizedMessage("MSG_BKP_PAUSE");
                    }
                    trayTooltipMessage = schulerTooltipMessage;
                }
                else if (!string.IsNullOrWhiteSpace(schulerTooltipMessage))
                {
                    trayCheckForMessage = schulerTooltipMessage;
                    // If the next-schedule text contains the localized no-jobs message, the
                    // last-backup text is preferred when it is not blank; otherwise the
                    // next-schedule text is used. A blank next-schedule text with no running
                    // backup gives an empty result.
                    if (trayCheckForMessage.IndexOf(LocalizationUtility.GetLocalizedMessage("MSG_NO_SCH_JOBS")) < 0)
                    {
                        trayTooltipMessage = schulerTooltipMessage;
                    }

                    else
                    {
                        schulerTooltipMessage = TrayViewModelService.Instance.SchedulerHelper.GetLastBackup(sUserName);

                        trayTooltipMessage = (!string.IsNullOrWhiteSpace(schulerTooltipMessage)) ? schulerTooltipMessage : trayCheckForMessage;
                    }
                }
            }
            catch (Exception Ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.GetSchedulerInfoForTrayTooltip : " + Ex.Message.ToString());
            }

            return trayTooltipMessage;
        }

        /// <summary>
        /// Network manager event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NetworkManager_AvailabilityChanged(object sender, NetworkConnectionStatusChangedArgs e)
        {
            try
            {
                if (NetworkManager.IsAvailable == true)
                {
                    isNetworkAvailable = true;
                    
                }
                else
                {
                    isNetworkAvailable = false;
                }
               

            }
            catch (Exception Ex)
            {
                ObjUtil.Write_TrayTrace("Error in TrayViewModel.NetworkManager_AvailabilityChanged : " + Ex.Message.ToString());
            }
        }

        #region PrivateMembers
        /// <summary>
        /// Shown as the balloon text when NotifyAutoUpdate is "1". It is static, so the co-brand
        /// replacement made in OnpreferencesLoaded carries over to every later use.
        /// </summary>
        public static string AUTO_UPDATE_MESSAGE = "BriveDor is up-to-date";
        private static bool m_MainUILoadComplete = true;
        /// <summary>
        /// Marker file name that both ProceedWithOperation overloads look for in four folders.
        /// </summary>
        private string SUPPORT_FILE = @"avoidbackupforsupport";
        private string RESTORE_SET = "Restore ItemSet";
        /// <summary>
        /// Read from the Id resource in the constructor; it selects the script, remote-manage and
        /// web-executable paths.
        /// </summary>
        private string AppID = string.Empty;
        /// <summary>
        /// Percentage text from the scheduler event, shown in the tooltip and cleared when idle.
        /// </summary>
        private string trayScheduleBackupPercentage = string.Empty;
        /// <summary>
        /// Start mode passed to the constructor and read once by OnpreferencesLoaded.
        /// </summary>
        string _installType = string.Empty;
        /// <summary>
        /// Sync tooltip saved while the network-down text is shown, restored when the network
        /// returns.
        /// </summary>
        string prevSyncMessage = string.Empty;
        #endregion
        
    }
}
