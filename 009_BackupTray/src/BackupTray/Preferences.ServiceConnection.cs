/*
 * Runs the tray side of the preferences window and keeps its link to the background service alive.
 * The constructor loads icons and resource-driven menu and tab settings, and reads paths and the
 * user profile. It then uses the options string to decide whether the window is shown, hidden or
 * opened on a given tab. Last, it starts a thread that hooks the shared TCP client events and the
 * three timers. Once connected, the tray registers itself and sends the user name, and incoming
 * messages are routed by type to progress, command or pause handlers. The service timer sends a
 * token ping every five minutes and the wait timer checks twenty seconds later; if the ping is
 * still unanswered while the service executable runs, the client is torn down and rebuilt.
 * ServiceStopped, IniParams and serveractivecalls are shared across these handlers, which can run
 * on timer or socket threads.
 */
#region Header Namespace inclusion
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Resources;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Web;
using System.Globalization;
using System.Timers;

using UserControls;
using IDMBX;
using Microsoft.Win32;
using IDComponent;
using IDComponent.Utility;
using AppResource = IDComponent.AppResource;
using IDComponent.Localization;
using IDComponent.GenericHandlers;
using IDComponent.Preferences;
using IDComponent.Plugins.IDWebManagement;
using IDComponent.Interface;
using IDComponent.Taskrelatedhandlers;
using IDComponent.IDConversion;
using IDComponent.TCP;
using IDComponent.Configuration;
using IDComponent.Plugins.IDCompress.IDCompress;
using IDComponent.Plugins.IDCompress.UserControls;
using System.Runtime.InteropServices;
using System.IO.Compression;

#endregion
#region Namespace

namespace BackupTray
{
    /// <summary>
    /// System Tray Class.
    /// Parent for the Main Application.
    /// </summary>
    public partial class Preferences : Form
    {
        [DllImport("User32.dll", EntryPoint = "SendMessage")]
        public static extern int SendMessage(int hWnd, int Msg);
        /// <summary>
        /// Four-argument Win32 SendMessage import taking the window handle as IntPtr; the call
        /// blocks until the target window has handled the message.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        public static extern int SendMessage(IntPtr hWnd, int Msg, int wParam, int lParam);
        #region Variables declaration

        /// <summary>
        /// Tracks which icon quotatimer set last, so each tick flips it and the tray icon blinks
        /// between the quota-full and normal images.
        /// </summary>
        private bool bOverQuotaIcon = false;
        /// <summary>
        /// Static, so the mutex handed to the constructor is shared by every Preferences instance.
        /// </summary>
        private static System.Threading.Mutex m_AppMutex = null;
        /// <summary>
        /// The value 5 makes frmProgress_PauseResUpdated send the sync-restore pause type instead
        /// of the plain restore pause type.
        /// </summary>
        private int optype = 0;
        /// <summary>
        /// Set to true by CreateClient, CloseApp, ServerStopped and an unanswered ping; only
        /// client_clientConnected sets it back to false.
        /// </summary>
        private bool ServiceStopped = false;
        IDComponent.Utility.Util objUtil = null;
        private System.IO.FileSystemWatcher fw_CDPBkpset = null;

        #region Forms
        ManageScheduler frm_ManageSch = null;
        private SendErrorReport frmSendReport = null;
        private UserControls.ViewLogs frmViewLogs = null;
        private DesktopNotify frmStatusNotify = null;
        #endregion

        DateTime ProcessRestartTimer = new DateTime();

        #region ICONS
        Icon trayIcon;
        Icon trayIcon_dis;
        #endregion

        private string lorsaRelToolTipText;

        //Added for Sync
        private string strSyncConfigFile = String.Empty;
        private string strFileName = String.Empty;
        private string syncToolTipMessage = String.Empty;
        private string strLastMessage = string.Empty;
        private string strLastCode = string.Empty;
        private bool bIsSyncOperationComplete = true;
        private int nSyncProcessID = -1;
        private Dictionary<string, bool> dictExcludeItems = new Dictionary<string, bool>();
        private Dictionary<string, bool> dictPartialExcludeFileItems = new Dictionary<string, bool>();
        private Dictionary<string, bool> dictPartialExcludeFolderItems = new Dictionary<string, bool>();

        UserControls.MessageBoxLinkClickedHandler RunDialogHandler;

        #endregion
        /// <summary>
        /// Starts at 3, but the constructor sets it to 1 before loading resources, so
        /// InitializeSync runs in the constructor.
        /// </summary>
        int IDRIVEAPPLICATION = 3;
        string strPortable = ""; string strPortablePath = ""; string strApplicationDataPath = "";
        string LOCALPATH = ""; string FILEPATHNAME = "";
        string IBCOMMON = "", IBWINSERVERINI = "", IBWINIDRIVEINI = "", ELMERAIDRIVE = "", SCHDATAFILE = "", OPENFILEPATH = "",
            BACKUP_LOCATION = "", SCH_TERM_FILE = "", SCH_RESTORE_TERM_FILE = "",
            EXLUDE_PARTIALFOLDERPATH = "", AppID = String.Empty, IDREGPATH = String.Empty,
            EXE_VERSION_NO = "_100", SUPPORT_FILE = "avoidbackupforsupport",
            RESTORE_SET = "Restore ItemSet";
        string sUserName = "", sDTPrvStatus = "", displayusername = "";
        int genPanlLabelsHeight = 6;
        frmbkpProgress frmProgress = new frmbkpProgress();
        string strBalloonTipText = "";
        string sSchedulerDateTime = "", sSmallDate = "", sBackupsetname = "", sDesktopName = "";
        string strCurLanguageCode = string.Empty;
        private const int cCaption = 0x19;

        String strNextTrfValue = "";

        /// <summary>
        /// Tokens of SERVICETEST pings sent by servicetestertimer; waittimer_Elapsed treats a
        /// non-empty list after its wait as a ping that got no reply.
        /// </summary>
        List<string> serveractivecalls = new List<string>();
        /// <summary>
        /// Cache of key/value settings. It is cleared on disconnect and read by quotatimer_Elapsed
        /// for ScheduleEmpty and DisableAllSchdulers; the pause handlers store PauseStatus here.
        /// </summary>
        Dictionary<string, string> IniParams = new Dictionary<string, string>();
        List<string> UserList = new List<string>();

        /// <summary>
        /// Fires every 4000 ms; each tick swaps the tray icon, giving one full blink cycle every 8
        /// seconds.
        /// </summary>
        System.Timers.Timer quotatimer = new System.Timers.Timer(4000);
        private List<MapDetails> arrMapDetails = new List<MapDetails>();
        String BRIVEDOR_GUI_EXE_NAME = "";

        System.Resources.ResourceManager resourceManager = null;
        string m_SchData = string.Empty;
        string m_Options = string.Empty;
        /// <summary>
        /// The ping interval is 300000 ms (5 minutes); waittimer below gives the service 20000 ms
        /// (20 seconds) to answer a ping.
        /// </summary>
        System.Timers.Timer servicetestertimer = new System.Timers.Timer(300000);
        System.Timers.Timer waittimer = new System.Timers.Timer(20000);
        bool bShowDesktopNotification = true;
        bool bShowBallon = true;
        private UserControls.LocalFolderBrowseDialog folderBrowserDialog = new UserControls.LocalFolderBrowseDialog();
        #region Constructor

        /// <summary>
        /// strOptions picks the start-up behaviour: "pref", "proxytab", "excltab", "mininstall",
        /// "min"/"mini", "schprog" or "senderr". Any exception in the outer try is traced only if
        /// objUtil was already built; otherwise it is lost.
        /// </summary>
        public Preferences(String strOptions, System.Threading.Mutex appMutex)
        {
            try
            {

                resourceManager = Properties.Resources.ResourceManager;

                trayIcon = (Icon)resourceManager.GetObject("tray_icon");
                trayIcon_dis = (Icon)resourceManager.GetObject("tray_icon_dis");

                // Inner try so that a failure while building the designer controls is logged to
                // Tracefile.txt and construction continues. IBCOMMON has not been read yet here,
                // so it adds nothing to that path.
                try
                {
                    InitializeComponent();
                    chkSleepMode2.Hide();
                    pictSleepMode2Help.Hide();
                    // Falls back to an icon named by the "Icon" resource key when the embedded
                    // tray_icon resource is missing.
                    if (trayIcon == null)
                    {
                        if (AppResource.ResourceDictionary.Resources.GetResource("Icon").Length > 0)
                            trayIcon = (Icon)resourceManager.GetObject(AppResource.ResourceDictionary.Resources.GetResource("Icon"));
                    }
                    this.Icon = trayIcon;
                }
                catch (Exception ex)
                {
                    File.WriteAllText(Application.StartupPath + "\\" + IBCOMMON + "\\" + "Tracefile.txt", "Preferences.InitializeComponent: " + ex.Message);
                }


                // Must be set before LoadResources, which loads the resource set for this
                // application type.
                IDRIVEAPPLICATION = 1;
                AppResource.ResourceDictionary.Resources.LoadResources(IDRIVEAPPLICATION);
                m_AppMutex = appMutex;
                Thread curThread;
                curThread = System.Threading.Thread.CurrentThread;
                // First culture setup, using the library's own defaults. It is repeated after
                // this.ConfigureLocalizationLanguage has read the saved language, which can only
                // happen once objUtil exists.
                LocalizationResourceManager.Instance.ConfigureLocalizationLanguage();
                curThread.CurrentUICulture = new CultureInfo(LocalizationResourceManager.Instance.UserChosenLanguage);

                this.Text = Util.ProductName + " Preferences";
                this.DoubleBuffered = true;
                // Each optional resource key overrides the designer default only when it is
                // non-empty. Boolean.Parse or int.Parse throws on other text, which skips the rest
                // of the constructor into the outer catch.
                if (AppResource.ResourceDictionary.Resources.GetResource("PrefTabSetControlType").Length > 0)
                    tab_PrefTabCntrl.SetControlType(int.Parse(AppResource.ResourceDictionary.Resources.GetResource("PrefTabSetControlType")));
                if (AppResource.ResourceDictionary.Resources.GetResource("PrefTabPagesRemove").Length > 0)
                {
                    // Comma-separated tab keys; for example "a,b" removes the pages keyed "a" and
                    // "b". This shifts the indexes that the "proxytab" and "excltab" options
                    // select.
                    string[] sRemTabsKey = AppResource.ResourceDictionary.Resources.GetResource("PrefTabPagesRemove").Split(',');
                    foreach (string sKey in sRemTabsKey)
                    {
                        (tab_PrefTabCntrl as UserControls.TabControlEx).TabPages.RemoveByKey(sKey);
                    }
                }
                if (AppResource.ResourceDictionary.Resources.GetResource("MenuStatus").Length > 0)
                    mnuStatus.Visible = Boolean.Parse(AppResource.ResourceDictionary.Resources.GetResource("MenuStatus").ToString());
                if (AppResource.ResourceDictionary.Resources.GetResource("MenuScheduler").Length > 0)
                    mnuScheduler.Visible = Boolean.Parse(AppResource.ResourceDictionary.Resources.GetResource("MenuScheduler").ToString());
                if (AppResource.ResourceDictionary.Resources.GetResource("MenuCDP").Length > 0)
                    mnuCDP.Visible = Boolean.Parse(AppResource.ResourceDictionary.Resources.GetResource("MenuCDP").ToString());
                if (AppResource.ResourceDictionary.Resources.GetResource("MenuWebManagement").Length > 0)
                    mnuWebManagement.Visible = Boolean.Parse(AppResource.ResourceDictionary.Resources.GetResource("MenuWebManagement").ToString());
                if (AppResource.ResourceDictionary.Resources.GetResource("ToolStripSeparator1").Length > 0)
                    toolStripSeparator1.Visible = Boolean.Parse(AppResource.ResourceDictionary.Resources.GetResource("ToolStripSeparator1").ToString());
                if (AppResource.ResourceDictionary.Resources.GetResource("ToolStripMenuItem1").Length > 0)
                    toolStripMenuItem1.Visible = Boolean.Parse(AppResource.ResourceDictionary.Resources.GetResource("ToolStripMenuItem1").ToString());
                if (AppResource.ResourceDictionary.Resources.GetResource("ToolStripMenuItem2").Length > 0)
                    toolStripMenuItem2.Visible = Boolean.Parse(AppResource.ResourceDictionary.Resources.GetResource("ToolStripMenuItem2").ToString());
                strPortable = Util.ProductName;
                if (AppResource.ResourceDictionary.Resources.GetResource("StrPortablePath").Length > 0)
                    strPortablePath = AppResource.ResourceDictionary.Resources.GetResource("StrPortablePath");
                if (AppResource.ResourceDictionary.Resources.GetResource("StrApplicationDataPath").Length > 0)
                    strApplicationDataPath = AppResource.ResourceDictionary.Resources.GetResource("StrApplicationDataPath");
                if (AppResource.ResourceDictionary.Resources.GetResource("GUI_EXE_NAME").Length > 0)
                    BRIVEDOR_GUI_EXE_NAME = AppResource.ResourceDictionary.Resources.GetResource("GUI_EXE_NAME");

                Image img = Properties.Resources.preference_logo;
                if (img == null)
                {
                    if (AppResource.ResourceDictionary.Resources.GetResource("TrayLogo").Length > 0)
                        img = (Image)resourceManager.GetObject(AppResource.ResourceDictionary.Resources.GetResource("TrayLogo"));
                }

                this.pict_Logo.Image = img;
                // The version label is placed 2 px above the update button, then the logo 2 px
                // above the label. The order matters because the logo's position uses the label's
                // new Top.
                this.lbl_Version_Pref.Top = this.btnCheckUpdate.Top - (this.lbl_Version_Pref.Height + 2);
                this.pict_Logo.Top = this.lbl_Version_Pref.Top - (this.pict_Logo.Height + 2);

                if (trayIcon == null)
                {
                    if (AppResource.ResourceDictionary.Resources.GetResource("NotifyIconTray").Length > 0)
                        trayIcon = (Icon)resourceManager.GetObject(AppResource.ResourceDictionary.Resources.GetResource("Icon"));
                }

                this.notifyIconTray.Icon = trayIcon;

                if (trayIcon_dis == null)
                {
                    trayIcon_dis = (Icon)resourceManager.GetObject("tray_icon_dis");
                }

                IBWINSERVERINI = AppResource.ResourceDictionary.Resources.GetResource("IBWINSERVERINI");
                IBWINIDRIVEINI = AppResource.ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");
                ELMERAIDRIVE = AppResource.ResourceDictionary.Resources.GetResource("ELMERAIDRIVE");

                IBCOMMON = AppResource.ResourceDictionary.Resources.GetResource("IBCOMMON");
                SCHDATAFILE = AppResource.ResourceDictionary.Resources.GetResource("schDataFile");
                OPENFILEPATH = AppResource.ResourceDictionary.Resources.GetResource("openfilepath");
                BACKUP_LOCATION = AppResource.ResourceDictionary.Resources.GetResource("BackupLocation");
                SCH_TERM_FILE = AppResource.ResourceDictionary.Resources.GetResource("scheduletermfile");
                SCH_RESTORE_TERM_FILE = AppResource.ResourceDictionary.Resources.GetResource("schedulerestoretermfile");
                AppID = AppResource.ResourceDictionary.Resources.GetResource("Id");
                EXLUDE_PARTIALFOLDERPATH = AppResource.ResourceDictionary.Resources.GetResource("ExclPartFldPath");
                string IB_LOCALAPPPATH_FILENAME = AppResource.ResourceDictionary.Resources.GetResource("IBLocalAppPathFName");
                IDREGPATH = AppResource.ResourceDictionary.Resources.GetResource("IDREGPATH");

                // Fills LOCALPATH and FILEPATHNAME by reference. An empty LOCALPATH falls back to
                // the executable folder with a trailing backslash, because later paths are built
                // by plain string concatenation.
                FileReadWrite objFileReadWrite = new FileReadWrite();
                objFileReadWrite.GetLocalandAppDataPath(ref LOCALPATH, ref FILEPATHNAME);

                if (LOCALPATH == "")
                    LOCALPATH = Path.GetDirectoryName(Application.ExecutablePath) + "\\";

                // objUtil is needed by every profile read and write below and by the error trace
                // in the outer catch.
                objUtil = new IDComponent.Utility.Util(LOCALPATH, FILEPATHNAME);

                // Stores the current Windows user name, with special characters stripped, under
                // the AppProfileUser key.
                objUtil.WriteUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE,
                    "AppProfileUser", IDComponent.Utility.Util.StripSpecialChars(System.Environment.UserName));

                // Writes LOCALPATH into the app-path file only when that file does not yet exist,
                // so an existing file is never overwritten.
                if (!File.Exists(FILEPATHNAME + IB_LOCALAPPPATH_FILENAME))
                    objUtil.File_WriteAppend(FILEPATHNAME, IB_LOCALAPPPATH_FILENAME, LOCALPATH, false, false, 0, Encoding.Unicode);

                toolTips.SetToolTip(this.pictHelp, IDComponent.AppResource.ToolTips.GetLocalizationString("MSG_ONLINE_HELP"));
                m_Options = strOptions;
                String strCompName = "";
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE,
                    "COMP", ref strCompName);

                // An empty COMP value is taken to mean the profile has never been initialised, so
                // default keys are written.
                if (strCompName.Trim() == "")
                    SetDefaultINIKeys();

                RunDialogHandler = new MessageBoxLinkClickedHandler(IDComponent.Utility.Util.DisplayRunDialog);

                //Added for logs
                frmViewLogs = new ViewLogs(LOCALPATH, FILEPATHNAME);
                frmViewLogs.UserName = sUserName;
                //Added for error report
                if (strOptions == "senderr")
                    frmSendReport = new SendErrorReport("FromMain");
                else
                    frmSendReport = new SendErrorReport("");

                // With no system border, the form paints its own frame; ResizeRedraw makes the
                // whole window repaint on resize so the borders stay correct.
                this.FormBorderStyle = FormBorderStyle.None;		// We have to draw borders and captions explicitly

                this.DoubleBuffered = true;
                this.SetStyle(ControlStyles.ResizeRedraw, true);	// For the borders
                this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
                this.SetStyle(ControlStyles.UserPaint
                    | ControlStyles.SupportsTransparentBackColor
                    | ControlStyles.AllPaintingInWmPaint, true);

                // Reads the user's saved language from the profile and reapplies it as the UI
                // culture, so forms created after this point use it.
                this.ConfigureLocalizationLanguage();
                curThread = System.Threading.Thread.CurrentThread;
                curThread.CurrentUICulture = new CultureInfo(LocalizationResourceManager.Instance.UserChosenLanguage);
                this.frmStatusNotify = new DesktopNotify();
                this.fw_CDPBkpset = new FileSystemWatcher();

                // Option matching trims and lowercases the string, except "senderr", which must
                // match exactly. An unrecognised option leaves the window in its default state.
                if (strOptions.Trim().ToLower() == "pref")
                {
                    this.Show();
                }
                else if (strOptions.Trim().ToLower() == "proxytab")
                {
                    // Index 3 is meant to be the proxy tab and index 1 the exclusion tab; both
                    // depend on the tab order left after PrefTabPagesRemove.
                    this.tab_PrefTabCntrl.SelectedIndex = 3;
                    this.Show();
                }
                else if (strOptions.Trim().ToLower() == "excltab")
                {
                    this.tab_PrefTabCntrl.SelectedIndex = 1;
                    this.Show();
                }
                else if (strOptions.Trim().ToLower() == "mininstall")
                {
                    this.notifyIconTray.BalloonTipTitle = strPortable;
                    this.notifyIconTray.BalloonTipText = strPortable + UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_TRAY_HELPS");
                    this.notifyIconTray.BalloonTipIcon = ToolTipIcon.None;
                    this.notifyIconTray.BalloonTipIcon = this.toolTip1.ToolTipIcon;
                    // The balloon asks for 20000 ms. When AppID is "1", CheckandRestartExplorer
                    // also runs; sUserName is still empty at this point.
                    this.notifyIconTray.ShowBalloonTip(20000);

                    if (AppID == "1")
                        CheckandRestartExplorer(sUserName);

                    this.Hide();

                }
                else if ((strOptions.Trim().ToLower() == "min") ||
                    (strOptions.Trim().ToLower() == "mini"))
                {
                    this.Hide();
                }
                else if ((strOptions.Trim().ToLower() == "schprog"))
                {//don't disturb the existing pref window
                }
                else if (strOptions == "senderr")
                {
                    // Minimises the window and pumps pending messages before hiding it, then opens
                    // the error report dialog.
                    this.WindowState = FormWindowState.Minimized;
                    Application.DoEvents();
                    this.Hide();
                    OpenSendErrReport();
                }

                sUserName = String.Empty;
                // The user name is read here, before frmProgress gets it and before the client
                // thread starts, because client_clientConnected sends it to the service.
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE,
                    "UserName", ref sUserName);

                frm_ManageSch = new ManageScheduler();
                ProcessRestartTimer = DateTime.Now;

                // For progress report dialog for live backup/restore
                frmProgress.UserName = sUserName;
                // Handlers are hooked on a separate thread, and TCP events may arrive off the UI
                // thread; this is why the close and stop handlers marshal with BeginInvoke.
                Thread thread = new Thread(new ThreadStart(this.CreateClient));
                thread.Start();

                // Pause and resume actions in the progress dialog are forwarded to the service
                // through frmProgress_PauseResUpdated.
                frmProgress.PauseResUpdated += new EventHandler<IDComponent.Utility.Util.StatusEventArgs>(frmProgress_PauseResUpdated);
                frmProgress.SyncPauseUpdated += new frmbkpProgress.SyncPause(frmProgress_SyncPauseUpdated);

                if (IDRIVEAPPLICATION == 1)
                {
                    //Added for sync
                    InitializeSync();
                }
                RerenderWindow();
                strCurLanguageCode = LocalizationResourceManager.Instance.UserChosenLanguage;
                // Keeps only the region part plus a slash, or an empty string for en-US or no
                // language. For example, "fr-FR" becomes "FR/"; "de" has no hyphen, so IndexOf
                // gives -1 and the result is "de/".
                if (string.IsNullOrEmpty(strCurLanguageCode) || strCurLanguageCode == "en-US")
                {
                    strCurLanguageCode = string.Empty;
                }
                else
                {
                    strCurLanguageCode = strCurLanguageCode.Substring(strCurLanguageCode.IndexOf('-') + 1).Trim() + "/";
                }
            }
            catch (Exception ex)
            {
                if (this.objUtil != null)
                    this.objUtil.Write_Trace("Error in Preferences.Preferences(): " + ex.Message);
            }
        }
        #endregion
        /// <summary>
        /// Reads CurrentLanguage from the profile and defaults to "en-US" when it is empty. It
        /// needs objUtil and the path fields to be set first; any exception is swallowed, which
        /// leaves the previous language in place.
        /// </summary>
        public void ConfigureLocalizationLanguage()
        {
            try
            {
                string strChosenLanguage = string.Empty;

                //Call to get the user's saved language name.
                objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE,
                "CurrentLanguage", ref strChosenLanguage);
                if (string.IsNullOrEmpty(strChosenLanguage)) { strChosenLanguage = "en-US"; }
                LocalizationResourceManager.Instance.UserChosenLanguage = strChosenLanguage;
                LocalizationResourceManager.Instance.UserChosenPrevLanguage = string.Empty;
            }
            catch { }
        }
        /// <summary>
        /// Re-renders the text of all five context menus for the current language, then refreshes
        /// the menu tooltips.
        /// </summary>
        private void RefreshContextMenuStrips()
        {
            UserControls.Utility.LocalizationUtility.RenderContextMenuControls(this.mnuTray);
            UserControls.Utility.LocalizationUtility.RenderContextMenuControls(this.mnu_lvwExclPartPath);
            UserControls.Utility.LocalizationUtility.RenderContextMenuControls(this.mnu_lvwExclFullPath);
            UserControls.Utility.LocalizationUtility.RenderContextMenuControls(this.mnu_Empty);
            UserControls.Utility.LocalizationUtility.RenderContextMenuControls(this.notifyIconTray.ContextMenuStrip);
            RenderToolTips();
        }
        private void RenderToolTips()
        {
            this.mnuQuotaUpgrade.ToolTipText = IDComponent.AppResource.ToolTips.GetLocalizationString("TT_UPGRADEHIGHSTORAGE");
            this.mnuBriveDorWebsite.ToolTipText = IDComponent.AppResource.ToolTips.GetLocalizationString("TT_ACCESS_FILES_FROM_WEB");
            this.mnuCheckForUpdate.ToolTipText = IDComponent.AppResource.ToolTips.GetLocalizationString("TT_CHECK_FOR_LATEST_VER");
            this.mnuPreferences.ToolTipText = IDComponent.AppResource.ToolTips.GetLocalizationString("TT_PREFERENCES");
            this.mnuWebManagement.ToolTipText = IDComponent.AppResource.ToolTips.GetLocalizationString("TT_REMOTE_MANAGE");
        }

        #region Private Methods

        /// <summary>
        /// Forwards a pause or resume from the progress dialog to the service, using the
        /// sync-restore type when optype is 5. It also caches the status under the same PauseStatus
        /// key that ProcessPauseCommand uses.
        /// </summary>
        private void frmProgress_PauseResUpdated(object sender, IDComponent.Utility.Util.StatusEventArgs e)
        {
            if (this.optype == 5)
                TCPClientWrapper.Instance.SendMessage(new PauseCommand(PauseType.SETRESTORESYNCPAUSE, this.frmProgress.UserName, e.Status));
            else
                TCPClientWrapper.Instance.SendMessage(new PauseCommand(PauseType.SETRESTOREPAUSE, this.frmProgress.UserName, e.Status));
            AddToIniParams("PauseStatus", e.Status);
        }

        /// <summary>
        /// System.Timers callbacks run on a pool thread, so the culture is set here for the
        /// localized quota message. The disabled icon variants are chosen when ScheduleEmpty or
        /// DisableAllSchdulers is "1". The tooltip text is only updated on the quota-full half of
        /// the blink.
        /// </summary>
        private void quotatimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            Thread thread;
            thread = System.Threading.Thread.CurrentThread;
            thread.CurrentUICulture = new CultureInfo(LocalizationResourceManager.Instance.UserChosenLanguage);
            if (!bOverQuotaIcon)
            {
                if ((IniParams.ContainsKey("ScheduleEmpty") && IniParams["ScheduleEmpty"] == "1") ||
                    (IniParams.ContainsKey("DisableAllSchdulers") && IniParams["DisableAllSchdulers"] == "1"))
                    notifyIconTray.Icon = Properties.Resources.tray_quotafull_dis;
                else
                    notifyIconTray.Icon = Properties.Resources.tray_quotafull;
                bOverQuotaIcon = true;
                lorsaRelToolTipText = UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_QUOTA_EXCEEDED");
            }
            else
            {
                if ((IniParams.ContainsKey("ScheduleEmpty") && IniParams["ScheduleEmpty"] == "1") ||
                    (IniParams.ContainsKey("DisableAllSchdulers") && IniParams["DisableAllSchdulers"] == "1"))
                    notifyIconTray.Icon = Properties.Resources.tray_icon_dis;
                else
                    notifyIconTray.Icon = Properties.Resources.tray_icon;
                bOverQuotaIcon = false;
            }
        }

        /// <summary>
        /// Hooks five client events and three timer handlers, then marks the service as stopped
        /// until a connection is made; errors are swallowed. waittimer_Elapsed removes most of
        /// these handlers before calling this again, so they are not doubled.
        /// </summary>
        private void CreateClient()
        {
            try
            {
                TCPClientWrapper.Instance.clientConnected += new EventHandler<EventArgs>(client_clientConnected);
                TCPClientWrapper.Instance.clientDisconnected += new EventHandler<EventArgs>(Instance_clientDisconnected);
                TCPClientWrapper.Instance.MessageReceived += new MessageReceivedEventHandler(client_MessageReceived);
                TCPClientWrapper.Instance.ServerStopped += new EventHandler<EventArgs>(Instance_ServerStopped);
                TCPClientWrapper.Instance.CloseApp += new EventHandler<EventArgs>(Instance_CloseApp);
                quotatimer.Elapsed += new ElapsedEventHandler(quotatimer_Elapsed);
                servicetestertimer.Elapsed += servicetestertimer_Elapsed;
                waittimer.Elapsed += waittimer_Elapsed;
                ServiceStopped = true;
            }
            catch { }
        }

        /// <summary>
        /// Re-posts itself to the UI thread with BeginInvoke when needed. It then marks the service
        /// as stopped and hides the progress dialog, stopping its timer.
        /// </summary>
        private void Instance_CloseApp(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new EventHandler<EventArgs>(Instance_CloseApp), sender, e);
                return;
            }
            ServiceStopped = true;
            frmProgress.Visible = false;
            frmProgress.Hide();
            this.frmProgress.EnableDisableTimer(false);
        }
        /// <summary>
        /// Besides hiding progress, it writes "3" to the schedule term file. When a user name is
        /// stored in the profile, it also writes "3" to that user's backup, local backup and
        /// restore term files. Abort reason "31" is recorded for four operation kinds. Errors are
        /// swallowed.
        /// </summary>
        private void Instance_ServerStopped(object sender, EventArgs e)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new EventHandler<EventArgs>(Instance_ServerStopped), sender, e);
                return;
            }
            string strUname = string.Empty;
            try
            {
                ServiceStopped = true;
                frmProgress.Visible = false;
                frmProgress.Hide();
                this.frmProgress.EnableDisableTimer(false);
                this.objUtil.WriteintoUTF8file(LOCALPATH, SCH_TERM_FILE, "3", true);
                this.objUtil.ReadUserProfile(LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "UserName", ref strUname);
                if (!String.IsNullOrEmpty(strUname))
                {
                    this.objUtil.WriteintoUTF8file(LOCALPATH, "backup_term_" + strUname + ".txt", "3", true);
                    this.objUtil.WriteintoUTF8file(LOCALPATH, "Localbackup_term_" + strUname + ".txt", "3", true);
                    this.objUtil.WriteintoUTF8file(LOCALPATH, "restore_term_" + strUname + ".txt", "3", true);
                }

                this.objUtil.WriteAbortReason("backup", "31");
                this.objUtil.WriteAbortReason("schbackup", "31");
                this.objUtil.WriteAbortReason("restore", "31");
                this.objUtil.WriteAbortReason("schrestore", "31");
            }
            catch (Exception ex) { }
        }

        /// <summary>
        /// When the service is running, it records a token (the current long time string) and sends
        /// it as a SERVICETEST ping, then starts the 20-second wait. Otherwise it resets the
        /// schedule data and writes "3" to the schedule term file.
        /// </summary>
        private void servicetestertimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (!IDComponent.Utility.Util.IsServiceStopped())
            {
                string strToken = System.DateTime.Now.ToLongTimeString();
                this.serveractivecalls.Add(strToken);
                TCPClientWrapper.Instance.SendMessage(new TCPCommand(Commands.SERVICETEST, strToken));
                this.waittimer.Start();
            }
            else
            {
                this.objUtil.ChangeSchFileData("0", "");
                this.objUtil.WriteintoUTF8file(LOCALPATH, SCH_TERM_FILE, "3", true);
            }
        }
        /// <summary>
        /// Stops itself, so it acts once per ping. Pending tokens while the service executable
        /// still runs mean the service is hung: the handlers are removed, listening stops and
        /// CreateClient runs on a new thread. If the service is stopped instead, the tokens are
        /// cleared and the schedule cleanup from servicetestertimer_Elapsed is repeated.
        /// </summary>
        private void waittimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            this.waittimer.Stop();
            if ((this.serveractivecalls.Count > 0) && IDComponent.Utility.Util.IsExeRunning(IDComponent.AppResource.ResourceDictionary.Resources.GetResource("SERVICEEXE"), false))
            {
                this.serveractivecalls.Clear();
                this.ServiceStopped = true;
                TCPServer.WriteLog("Tray no reply from service" + System.Environment.NewLine);
                TCPClientWrapper.Instance.clientConnected -= new EventHandler<EventArgs>(client_clientConnected);
                TCPClientWrapper.Instance.MessageReceived -= new MessageReceivedEventHandler(client_MessageReceived);
                TCPClientWrapper.Instance.ServerStopped -= new EventHandler<EventArgs>(Instance_ServerStopped);
                TCPClientWrapper.Instance.CloseApp -= new EventHandler<EventArgs>(Instance_CloseApp);
                servicetestertimer.Elapsed -= new ElapsedEventHandler(servicetestertimer_Elapsed);
                waittimer.Elapsed -= new ElapsedEventHandler(waittimer_Elapsed);
                TCPClientWrapper.Instance.StopListening();

                Thread thread = new Thread(new ThreadStart(this.CreateClient));
                thread.Start();
            }
            else
            {
                if (IDComponent.Utility.Util.IsServiceStopped())
                {
                    this.serveractivecalls.Clear();

                    this.objUtil.ChangeSchFileData("0", "");
                    this.objUtil.WriteintoUTF8file(LOCALPATH, SCH_TERM_FILE, "3", true);
                }
            }
        }
        /// <summary>
        /// Clearing the cache makes quotatimer fall back to the enabled icons until LoadIniDetails
        /// refills it on the next connect.
        /// </summary>
        private void Instance_clientDisconnected(object sender, System.EventArgs e)
        {
            this.IniParams.Clear();
        }
        /// <summary>
        /// Identifies this client as "TRAY" first and reloads the cached settings. SETUSERNAME and
        /// STATUSINIT are sent only when a user name is known, so they are skipped for an
        /// unconfigured profile.
        /// </summary>
        private void client_clientConnected(object sender, EventArgs e)
        {
            TCPClientWrapper.Instance.SendMessage(new TCPCommand(Commands.CLIENTNAME, "TRAY"));
            LoadIniDetails();
            ServiceStopped = false;
            if (!String.IsNullOrEmpty(sUserName))
            {
                TCPClientWrapper.Instance.SendMessage(new TCPCommand(Commands.SETUSERNAME, sUserName));
                TCPClientWrapper.Instance.SendMessage(new TCPCommand(Commands.STATUSINIT, sUserName));
            }

           
            TCPServer.WriteTrace("Tray Registered");
        }

        /// <summary>
        /// Routes by runtime message type; a message of any other type is ignored.
        /// </summary>
        private void client_MessageReceived(object sender, TCPMessage message)
        {
            // Based on message types, do the required action specified here
            if (message is ProgressResponse)
            {
                ProgressRecieved(message as ProgressResponse);
            }
            else if (message is TCPCommand)
            {
                RemoteLoadMethod(message as TCPCommand);
            }
            else if (message is PauseCommand)
            {
                ProcessPauseCommand(message as PauseCommand);
            }
        }
        /// <summary>
        /// Always caches the status. "1" shows the paused state in the progress dialog and "0"
        /// shows it resumed; any other value is only cached.
        /// </summary>
        private void ProcessPauseCommand(PauseCommand message)
        {
            AddToIniParams("PauseStatus", message.Contents);
            if (message.Contents == "1")
                frmProgress.SetRestPauseStatus(true);
            else if (message.Contents == "0")
                frmProgress.SetRestPauseStatus(false);
        }
        #endregion
    }
}
#endregion
