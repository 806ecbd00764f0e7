/*
 * Backs up and restores an Oracle database from a pair of overlapping panels, working through the
 * oraclass wrapper. Launch checks the installed Oracle version, takes credentials from a login
 * dialog and shows either the backup panel or the restore panel. On the backup side, a worker
 * thread reads the database status into one list row. The radio buttons pick an online or local
 * destination, and SaveBackupSet writes a backup set entry and a key=value data file before the
 * scheduler event is raised. On the restore side, the chosen backup folder fills one restore row,
 * and a BackgroundWorker runs complete or incomplete recovery and copies its RMAN log aside.
 * Credentials, host string, paths and the chosen date and time sit in fields shared by these
 * handlers, which rely on Launch having run first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.Diagnostics;
using System.IO;
using System.Data.Odbc;
using System.Reflection;

using IDComponent;
using IDComponent.TCP;
using IDComponent.Utility;
using IDComponent.Localization;
using IDComponent.AppResource;
using OracleLib;
using UserControls;
using static AdvanceBackup.AdvancedBackup;


namespace AdvanceBackup.Oracle
{
    /// <summary>
    /// One control holds both the backup and the restore screens; which one is visible is decided
    /// per call of Launch.
    /// </summary>
    public class OracleServerControl : UserControl
    {
        #region Global Variables

        /// <summary>
        /// Raised by the Schedule Now button only after SaveBackupSet succeeds; it carries the
        /// backup set name built from the host string and the local or online mode suffix.
        /// </summary>
        public event LaunchScheduleHandler LaunchSchedulerScreen;
        /// <summary>
        /// Raised after a backup set is removed, so a subscriber can reload its schedule list.
        /// </summary>
        public event RefreshScheduleHandler RefreshSchedulerScreen;       
        /// <summary>
        /// Supplies AppDataPath, ExePath and UserName, which nearly every handler uses to build a
        /// Util for tracing or profile access; it must be set before Launch or any click handler
        /// runs.
        /// </summary>
        public AppDetails ApplicationDetails { get; set; }

        public const string RESTORELOG = "restore_log.txt";
        public const string ORACLERESTORE = "IBOracleRestore.txt";
        public const string SESSION = "Session";
        public const string IBORACLE = "IBOracle";

        /// <summary>
        /// Filled from the login dialog in Launch and reused by the status query, the
        /// restore-details query, both recovery calls and the saved backup set file.
        /// </summary>
        string userName;
        string password;
        string hostString;
        /// <summary>
        /// Path of the session copy of the restore log, set by each restore run whether or not a
        /// copy was written; the View Error Log button opens it only if the file exists.
        /// </summary>
        string m_sessionlog = string.Empty;
        /// <summary>
        /// Backup folder chosen on the restore panel; the recovery calls receive it with a trailing
        /// backslash appended.
        /// </summary>
        string m_Backuppath = string.Empty;
        /// <summary>
        /// Database name for restore, taken from the errMsg output of OracleRestoreDetails; it
        /// keeps its previous value when that output is empty.
        /// </summary>
        string m_dbname = string.Empty;
        string ibLocalpath = string.Empty;
        /// <summary>
        /// Recovery date and time read from the first restore row when Restore is clicked; used
        /// only by incomplete recovery.
        /// </summary>
        string m_Date = string.Empty;
        string m_time = string.Empty;
        /// <summary>
        /// Error text from the recovery calls or from an exception in the worker; an empty value
        /// after the run means success to the completion handler.
        /// </summary>
        string sError = string.Empty;

        /// <summary>
        /// Replaced in Launch by the instance the login dialog produced, so later calls run against
        /// the logged-in session.
        /// </summary>
        oraclass oracleInstance;
        BackgroundWorker bgOracleRestore;
        BackupType BackupTypeValue;
        /// <summary>
        /// Created in Launch; the local-or-both radio handler reads the profile through it, so that
        /// handler can only do its work after Launch has run.
        /// </summary>
        Util util;
        /// <summary>
        /// Written by the database-loading thread and read by Launch only after that thread has
        /// ended; Launch resets it to false before starting the thread.
        /// </summary>
        bool isLoadSuccess = false;
        /// <summary>
        /// Folder name placed under the local path and the app-data path to hold IBOracle logs,
        /// Session logs and per-user profile files.
        /// </summary>
        public string IBCOMMON = ResourceDictionary.Resources.GetResource("IBCOMMON");
        public static string IBIDORACLEBACKUP = ResourceDictionary.Resources.GetResource("IBIDORACLEBACKUP");
        public string IBWINIDRIVEINI = ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");
        public string IBWINSERVERINI = ResourceDictionary.Resources.GetResource("IBWINSERVERINI");
        public string IBACKUPIDRIVE = ResourceDictionary.Resources.GetResource("IBACKUPIDRIVE");
        /// <summary>
        /// LocalPath saved with an existing backup set, remembered so that switching back to online
        /// backup restores it in the path box.
        /// </summary>
        private string strTempBackupLocation = string.Empty;
        #endregion

        #region Constructor
        /// <summary>
        /// The worker and its handlers are wired once here, while the list columns and other
        /// subscriptions are set on each Launch.
        /// </summary>
        public OracleServerControl()
        {
            InitializeComponent();

            // Localized control text is applied only when the chosen language is not en-US; the
            // designer strings are the English ones.
            if (LocalizationResourceManager.Instance.UserChosenLanguage != "en-US")
            {
                UserControls.Utility.LocalizationUtility.RenderControls(this);
            }

            // Every IBOracle and Session path in this control is built from this local path plus
            // the IBCOMMON folder name.
            ibLocalpath = Util.GetLocalPath();

            oracleInstance = new oraclass();

            bgOracleRestore = new BackgroundWorker();
            bgOracleRestore.DoWork += new DoWorkEventHandler(bgOracleRestore_DoWork);
            bgOracleRestore.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgOracleRestore_RunWorkerCompleted);

            // The three restore-panel labels embed the backup folder name from resources in their
            // localized format strings.
            lblMessage3.Text = string.Format(UserControls.Utility.LocalizationUtility.GetLocalizationString("ORACLE_MSG_1"), IBIDORACLEBACKUP);
            lblBackupDir.Text = string.Format (UserControls.Utility.LocalizationUtility.GetLocalizationString("ORACLE_SEL_BKP_DIR"), IBIDORACLEBACKUP);
            lblMessage2.Text = string.Format(UserControls.Utility.LocalizationUtility.GetLocalizationString("ORACLE_MSG_2"), IBIDORACLEBACKUP );
        }

        /// <summary>
        /// Runs after DoWork ends, on the thread that started the worker, which is why it can touch
        /// controls directly. It always re-enables Restore and hides the progress label, then shows
        /// the success message if sError is empty or the error-log button otherwise.
        /// </summary>
        private void bgOracleRestore_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                this.lblProgress.Visible = false;
                IsRestoreInProgress = false;
                this.btnOracleRestore.Enabled = true;
                if (string.IsNullOrEmpty(sError))
                {
                    UserControls.MessageBoxForm.Show(string.Format(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_ORC_RESTORECOMPLETED"), Util.ProductName));
                }
                else
                {
                    this.btnViewErrLog.Show();
                }
            }
            catch
            {
            }
        }

        #endregion

        #region To handle the Thread for Oracle DB Restore

        /// <summary>
        /// Set true by the Restore click and by DoWork, and false by completion, Launch, Reset and
        /// the server-stopped event.
        /// </summary>
        public bool IsRestoreInProgress { get; set; }

        /// <summary>
        /// e.Argument is rbComplete.Checked, passed by the Restore click. True runs complete
        /// recovery; false runs incomplete recovery up to m_Date and m_time. Afterwards, the RMAN
        /// log the recovery leaves in IBOracle\LOGS\restore_log.txt is read and, if not empty,
        /// copied to a timestamped Session file and to IBOracleRestore.txt. Any exception ends the
        /// run with its message in sError.
        /// </summary>
        private void bgOracleRestore_DoWork(object sender, DoWorkEventArgs e)
        {
            bool iscomplete = true;
            string sMsg = string.Empty;
            this.IsRestoreInProgress = true;
            try
            {
                DateTime sTime = System.DateTime.Now;

                // The timestamp uses the pattern MM-dd-yyyy, two spaces, HH-mm-ss, with hyphens
                // instead of colons because Windows file names cannot contain colons.
                string sDateString = string.Format("{0:MM-dd-yyyy  HH-mm-ss}", sTime);

                string filename = string.Format("{0} {1}.txt", Constants.ORACLE_LOG_FILE, sDateString);


                if (e.Argument != null)
                {
                    iscomplete = (bool)e.Argument;
                }


                if (iscomplete)
                {                    
                    
                    oracleInstance.Database_Complete_Recovery(ibLocalpath + "\\", userName, password, m_dbname, m_Backuppath + "\\", ref sError);                  
                }
                else
                {
                    oracleInstance.Database_InComplete_Recovery(ibLocalpath + "\\", userName, password, m_dbname, m_Backuppath + "\\", m_Date, m_time, false, ref sError);                    
                }
                // The recovery calls are expected to leave their output in this log; when it is
                // missing, sMsg stays empty and no copies are written.
                if (File.Exists(ibLocalpath + "\\" + IBCOMMON + "\\IBOracle\\LOGS\\restore_log.txt"))
                {
                    StreamReader sr = new StreamReader(ibLocalpath + "\\" + IBCOMMON + "\\IBOracle\\LOGS\\restore_log.txt");
                    if (sr != null)
                    {
                        sMsg = sr.ReadToEnd();
                        sr.Close();
                    }
                }                               


                // Set before the copy so it names the current run's file even when nothing is
                // written, in which case View Error Log finds no file and opens nothing.
                m_sessionlog = ibLocalpath + "\\" + IBCOMMON + "\\Session\\" + filename;
                if (sMsg != "")
                {
                    Directory.CreateDirectory(ibLocalpath + "\\" + IBCOMMON + "\\Session\\");
                    // Any file with the same timestamped name is deleted first, so the writer
                    // starts from an empty file.
                    Util.Delete(false, ibLocalpath + "\\" + IBCOMMON + "\\Session\\" + filename);
                    StreamWriter oWriter = new StreamWriter(ibLocalpath + "\\" + IBCOMMON + "\\Session\\" + filename);
                    if (oWriter != null)
                    {
                        oWriter.Write(sMsg);
                        oWriter.Close();
                    }
                    Directory.CreateDirectory(ibLocalpath + "\\" + IBCOMMON + "\\IBOracle\\");
                    Directory.CreateDirectory(ibLocalpath + "\\" + IBCOMMON + "\\IBOracle\\LOGS");
                    StreamWriter oWriter1 = new StreamWriter(ibLocalpath + "\\" + IBCOMMON + "\\IBOracle\\LOGS\\IBOracleRestore.txt");
                    if (oWriter1 != null)
                    {
                        oWriter1.Write(sMsg);
                        oWriter1.Close();
                    }
                }

                // Only incomplete recovery is checked here. If the RMAN output holds the
                // RMAN-00569 error marker, the failure message is shown.
                if(!iscomplete && sMsg.Contains("RMAN-00569: ")){
                    // When the RMAN-20207 UNTIL TIME error is also present, incomplete recovery is
                    // run again with its boolean flag set to true. sError is then forced to a
                    // non-empty value, so the completion handler shows the error-log button
                    // instead of the success message.
                    if (sMsg.Contains("RMAN-20207: UNTIL TIME"))
                    {
                        oracleInstance.Database_InComplete_Recovery(ibLocalpath + "\\", userName, password, m_dbname, m_Backuppath + "\\", m_Date, m_time, true, ref sError);
                        if (string.IsNullOrEmpty(sError))
                        {
                            sError = "Error";
                        }
                    }
                    UserControls.MessageBoxForm.Show(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_ORC_RESTOREFAILED"));
                }
            }
            catch (Exception ex)
            {
                sError = ex.Message;
            }
        }


        #endregion

        #region "Events"

        /// <summary>
        /// Makes sure the IBOracle and LOGS folders exist before starting the worker. Date and time
        /// come from subitems 1 and 2 of the first restore row, the columns filled by the folder
        /// browse and edited by the double-click dialog. With no row, Items[0] throws; the catch
        /// only traces it, and the worker is not started.
        /// </summary>
        private void btnOracleRestore_Click(object sender, EventArgs e)
        {
            try
            {

                if (!Directory.Exists(ibLocalpath + "\\" + IBCOMMON + "\\IBOracle\\"))
                {
                    Directory.CreateDirectory(ibLocalpath + "\\" + IBCOMMON + "\\IBOracle\\");
                }
                if (!Directory.Exists(ibLocalpath + "\\" + IBCOMMON + "\\IBOracle\\LOGS"))
                {
                    Directory.CreateDirectory(ibLocalpath + "\\" + IBCOMMON + "\\IBOracle\\LOGS");
                }
                
                // The restore list is cleared and refilled with a single row on every folder
                // browse, so row 0 is also the row a double-click edits.
                m_Date = lvwOracleRestore.m_ListViewControl.Items[0].SubItems[1].Text;
                m_time = lvwOracleRestore.m_ListViewControl.Items[0].SubItems[2].Text;

                lblProgress.Visible = true;
                IsRestoreInProgress = true;
                this.btnOracleRestore.Enabled = false;
                // If the worker is still busy, RunWorkerAsync throws, and the catch below traces
                // it.
                bgOracleRestore.RunWorkerAsync(rbComplete.Checked);
            }
            catch (Exception ex)
            {
                Util util = new Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);
                util.Write_Trace("Error in btnOracleRestore_Click. Reason : " + ex.ToString());
            }
        }               
        
        #endregion

        #region public members

        /// <summary>
        /// Returns false when the Oracle version check fails, the login dialog is not confirmed, or
        /// an exception occurs. Otherwise it returns whether the database status load succeeded.
        /// isBackup selects the backup or restore panel, and IsFromLocalBackup preselects local
        /// backup with the portable drive as the path.
        /// </summary>
        public bool Launch(bool isBackup, bool IsFromLocalBackup)
        {
            try
            {
                btnSaveBkpset.Visible = false;
                btnDeleteBkpset.Visible = false;
                if(!CheckOracleVersion())
                {
                    return false;
                }
                this.IsRestoreInProgress = false;
                OracleLogin oracleLogin = new OracleLogin();
                
                util = new Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);

                // Everything below needs the login dialog's credentials and Oracle instance, so a
                // cancelled login returns false before any field is touched.
                if (oracleLogin.ShowDialog() == DialogResult.OK)
                {
                    string mode_AC = string.Empty;
                    this.Cursor = Cursors.WaitCursor;
                    userName = oracleLogin.UserName;
                    password = oracleLogin.Password;
                    hostString = oracleLogin.HostString;                    
                    oracleInstance=oracleLogin.OracleInstance;
                    // Columns are cleared and re-added on each Launch so repeated launches do not
                    // duplicate them. The restore column order (name, date, time, log mode, DBID)
                    // matches the subitems added by the folder browse.
                    lvwOracleBackup.m_ListViewControl.CheckBoxes = false;
                    lvwOracleBackup.m_ListViewControl.Columns.Clear();
                    lvwOracleBackup.m_ListViewControl.Columns.Add(UserControls.Utility.LocalizationUtility.GetLocalizationString("LVW_COL_DBNAME"), 317);
                    lvwOracleBackup.m_ListViewControl.Columns.Add(UserControls.Utility.LocalizationUtility.GetLocalizationString("LVW_COL_LOG_MOD"), 134);
                    lvwOracleBackup.m_ListViewControl.Columns.Add("DBID", 127);
                    lvwOracleRestore.m_ListViewControl.CheckBoxes = false;
                    lvwOracleRestore.m_ListViewControl.Columns.Clear();
                    lvwOracleRestore.m_ListViewControl.Columns.Add(UserControls.Utility.LocalizationUtility.GetLocalizationString("LVW_COL_DBNAME"), 190);
                    lvwOracleRestore.m_ListViewControl.Columns.Add(UserControls.Utility.LocalizationUtility.GetLocalizationString("LVW_COL_BKP_DATE"), 108);
                    lvwOracleRestore.m_ListViewControl.Columns.Add(UserControls.Utility.LocalizationUtility.GetLocalizationString("LVW_COL_BKP_TIME"), 94);
                    lvwOracleRestore.m_ListViewControl.Columns.Add(UserControls.Utility.LocalizationUtility.GetLocalizationString("LVW_COL_LOG_MOD"), 103);
                    lvwOracleRestore.m_ListViewControl.Columns.Add("DBID", 126);
                    // Each successful Launch adds another subscription for this handler and for
                    // the server-stopped handler below; Reset removes one server-stopped
                    // subscription.
                    lvwOracleRestore.m_ListViewControl.MouseDoubleClick += new MouseEventHandler(lvwOracleRestore_MouseDoubleClick);
                    
                    TCPClientWrapper.Instance.ServerStopped+=new EventHandler<EventArgs>(Instance_ServerStopped);
                    
                    if (isBackup)
                    {
                        mode_AC = string.Empty;
                        // ACCTYPE from the server profile decides whether the online/local options
                        // panel appears; the value IBWIN hides it and moves Schedule Now up into
                        // its place.
                        util.ReadUserProfile(ApplicationDetails.AppDataPath + IBCOMMON + "\\" +ApplicationDetails.UserName .Trim() + "\\", IBWINSERVERINI, IBACKUPIDRIVE, "ACCTYPE", ref mode_AC);
                        if (mode_AC == "IBWIN")
                        {
                            pnlBackupOptions.Hide();
                            btnOracleBkpSchNow.Top = pnlBackupOptions.Top + 15;
                        }
                        else
                        {
                            pnlBackupOptions.Show();
                            btnOracleBkpSchNow.Top = pnlBackupOptions.Bottom + 25;
                        }

                        this.pnlOracleRestore.Visible = false;
                        pnlOracleBackup.Visible = true;
                        pnlOracleBackup.BringToFront();

                        // The path row and note label are placed relative to the backup list's
                        // bottom edge, and the Save and Delete buttons are aligned to the Schedule
                        // Now row, so the layout follows the panel shown above.
                        lblBackupLoc.Top = lvwOracleBackup.Bottom + 20;
                        txtOracleBackupLoc.Top = lvwOracleBackup.Bottom + 15;
                        btnBackupLocBrowse.Top = lvwOracleBackup.Bottom + 13;                        
                        LBLNOTEORACLE.Top = lblBackupLoc.Bottom + 15;

                        pictOnlineBkpHelp.Left = rbOnlineBackup.Right + 4;
                        rbLocalBackup.Left = pictOnlineBkpHelp.Right + 120;
                        pictLocalBkpHelp.Left = rbLocalBackup.Right + 4;
                        
                        txtOracleBackupLoc.Left = lblBackupLoc.Right + 5;
                        btnBackupLocBrowse.Left = pnlBackupOptions.Right - btnBackupLocBrowse.Width;
                        txtOracleBackupLoc.Width = btnBackupLocBrowse.Left - txtOracleBackupLoc.Left - 5;
                        
                        btnSaveBkpset.Left = pnlBackupOptions.Left;
                        btnDeleteBkpset.Left = btnSaveBkpset.Right + 5;
                        btnSaveBkpset.Top = btnDeleteBkpset.Top = btnOracleBkpSchNow.Top;

                        if (IsFromLocalBackup)
                        {
                            rbLocalBackup.Checked = true;
                            // The suffix is appended to the backup set name; for example, base
                            // name N and host orcl give N(orcl_DB)[Local]. When this branch is not
                            // taken, mode_AC still holds the ACCTYPE value read above.
                            mode_AC = "[Local]";
                            string drive = string.Empty;
                            util.ReadUserProfile(ibLocalpath + "\\" + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "PortableDrive", ref drive);
                            if (drive.Length > 0)
                            {
                                // Only the first character of the stored drive is kept, so a
                                // stored value starting with E becomes E:\ in the path box.
                                drive = drive[0].ToString();                                
                                txtOracleBackupLoc.Text = drive  + ":\\";
                            }
                            
                        }
                        else
                        {
                            rbOnlineBackup.Checked = true;
                        }                        

                        Util objUtil = new Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);                        

                        // Looks up an existing backup set for this host and mode; its LocalPath,
                        // when present, fills the path box and is remembered for switching back to
                        // online mode.
                        Hashtable backupsetContent = objUtil.GetSQLBackupsetContent(ApplicationDetails.UserName, string.Format("{0}({1}_DB)" + mode_AC, Constants.ORACLE_BKPSET_NAME, hostString));
                        if (backupsetContent != null && backupsetContent.Count > 0)
                        {
                            if (backupsetContent["LocalPath"] != null)
                            {
                                txtOracleBackupLoc.Text = backupsetContent["LocalPath"].ToString();
                                strTempBackupLocation = txtOracleBackupLoc.Text.Trim();
                            }

                        }
                        List<string> listBkpset = new List<string>();
                        int iTypeAsInt = Convert .ToInt32 (BackupSetType.ORACLE);
                        objUtil.ReadXMLBackupset(ApplicationDetails.UserName, ref listBkpset, iTypeAsInt);
                        // Save and Delete appear only when the list of Oracle backup sets already
                        // contains this host's set name.
                        if ((listBkpset.Count > 0) && (listBkpset.Contains(string.Format("{0}({1}_DB)" + mode_AC, Constants.ORACLE_BKPSET_NAME, hostString))))
                        {
                            btnSaveBkpset.Visible = true;
                            btnDeleteBkpset.Visible = true;
                        }

                    }
                    else
                    {
                        // Restore mode starts with an empty restore list, then right-aligns the
                        // Restore, error-log, help and browse controls to the list edge and
                        // stretches the folder box between its label and the browse button.
                        this.lvwOracleRestore.m_ListViewControl.Items.Clear();
                        this.pnlOracleRestore.BringToFront();
                        this.pnlOracleRestore.Visible = true;
                        this.pnlOracleBackup.Visible = false;

                        btnOracleRestore.Left = lvwOracleRestore.Right - btnOracleRestore.Width;
                        btnViewErrLog.Left = btnOracleRestore.Left - btnViewErrLog.Width - 8;
                        pictOraRstHelp.Left = lvwOracleRestore.Right - pictOraRstHelp.Width;
                        btnOracleBkpFolderBrowse.Left = pictOraRstHelp.Left - btnOracleBkpFolderBrowse.Width -5;

                        txtBackupDir.Left = lblBackupDir.Right + 2;
                        txtBackupDir.Width = btnOracleBkpFolderBrowse.Left - lblBackupDir.Right - 8;


                        lblMessage3.Top = lblMessage2.Bottom + 2;
                        
                    }
                    // Applies the label, layout and path of the chosen mode before any radio
                    // button change fires.
                    if (isBackup && IsFromLocalBackup)
                    {
                        rbLocalOrBothBackup_CheckedChanged(rbLocalBackup, null);
                    }
                    else
                    {
                        rbOnlineBackup_CheckedChanged(null, null);
                        rbLocalOrBothBackup_CheckedChanged(null, null);
                    }
                    this.isLoadSuccess = false;
                    this.lvwOracleBackup.m_ListViewControl.Items.Clear();
                    // The status query runs on a separate thread while this loop keeps pumping
                    // messages every 100 ms. That keeps the window responsive and lets the
                    // thread's Invoke call, which waits for the UI thread to handle it, complete.
                    // A plain blocking wait on the thread would leave that Invoke waiting forever.
                    Thread LoadDbThread = new Thread(new ThreadStart(LoadDbListview));
                    LoadDbThread.Start();

                    while (LoadDbThread.IsAlive)
                    {
                        Application.DoEvents();
                        System.Threading.Thread.Sleep(100);
                    }
                    // The control is brought forward only after a successful load; on failure it
                    // stays as it was and Launch returns false.
                    if (isLoadSuccess)
                    {
                        this.BringToFront();
                        this.Visible = true;
                    }
                    this.Cursor = Cursors.Default;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                Util util = new Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);

                util.Write_Trace("Error in Oracle Control Launch. Reason : " + ex.ToString());
                return false;
            }
            return isLoadSuccess ;
        }

        /// <summary>
        /// Puts the restore controls back into their idle state when the TCP server reports that it
        /// has stopped.
        /// </summary>
        void Instance_ServerStopped(object sender, EventArgs e)
        {
            this.lblProgress.Visible = false; 
            IsRestoreInProgress = false;
            this.btnOracleRestore.Enabled = true;
        }

        /// <summary>
        /// Runs on the thread started by Launch. A non-empty configuration message or a
        /// NOARCHIVELOG log mode shows a message and leaves isLoadSuccess false. Otherwise, a
        /// single row with name, log mode and DBID is added when the mode is known, and the load
        /// counts as successful even when the mode comes back empty. These locals hide the fields
        /// of the same names, so the m_dbname field is left unchanged.
        /// </summary>
        private void LoadDbListview()
        {
            try
            {

                string m_dbname = string.Empty;
                string m_mode = string.Empty;
                string errmsg = string.Empty;
                string os_userid = string.Empty;
                string m_dbid = string.Empty ;
                string configmsg = string.Empty;
                if (oracleInstance != null)
                {
                    oracleInstance.DatabaseStatus(userName, password, hostString, ref m_dbname, ref m_dbid, ref os_userid, ref m_mode, ref errmsg, ref configmsg);
                }
                
                if (!string.IsNullOrEmpty(configmsg))
                {
                    MessageBoxForm.Show(configmsg);
                    isLoadSuccess = false;
                    return;
                }

                if (m_mode!=string.Empty)
                {
                    if (m_mode.Contains("NOARCHIVELOG"))
                    {
                        MessageBoxForm.Show(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_ORC_ARCHIVELOGERROR"));
                        isLoadSuccess = false;
                        return;
                    }
                    else
                    {
                        // The row is added through Invoke when called from the worker thread,
                        // since list view items may only be changed on the thread that created the
                        // control.
                        if (this.lvwOracleBackup.InvokeRequired)
                        {
                            this.lvwOracleBackup.Invoke(new MethodInvoker(delegate()
                            {
                                ListViewItem item = new ListViewItem();
                                item.Text = m_dbname;
                                item.SubItems.Add(m_mode);
                                item.SubItems.Add(m_dbid);
                                this.lvwOracleBackup.m_ListViewControl.Items.Add(item);
                            }));
                        }
                        else
                        {
                            ListViewItem item = new ListViewItem();
                            item.Text = m_dbname;
                            item.SubItems.Add(m_mode);
                            item.SubItems.Add(m_dbid);
                            this.lvwOracleBackup.m_ListViewControl.Items.Add(item);
                        }
                    }
                }
                isLoadSuccess = true;

            }
            catch (Exception ex)
            {
                Util util = new Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);

                util.Write_Trace("Error in LoadDbListview. Reason : " + ex.ToString());
            }
           
        }

        /// <summary>
        /// Fails when the reported version is anything other than NotAvailable, Oracle10g or
        /// Oracle11g, when the Oracle home path is blank, or when either query throws. Any failure
        /// shows the not-installed message once. It uses its own oraclass instance, not the field.
        /// </summary>
        private bool CheckOracleVersion()
        {
            bool IsError=false;
            try
            {
                string oraclehomepath = string.Empty;
                oraclass  oracleInstance = new oraclass();
                OracleVersion oracleVersion = (OracleVersion)oracleInstance.GetOracleVersion();
                oraclehomepath = oracleInstance.GetOraclehomepath();
                if (oracleVersion != OracleVersion.NotAvailable && oracleVersion != OracleVersion.Oracle10g && oracleVersion != OracleVersion.Oracle11g)
                {
                    IsError = true;
                }
                if (oraclehomepath.Trim() == string.Empty)
                {
                    IsError = true;
                }

                Util util = new Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);

                util.Write_Trace("Available Oracle version :" + oracleVersion.ToString());

            }
            catch (Exception ex)
            {
                Util util = new Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);

                util.Write_Trace("Error in CheckOracleVersion. Reason : " + ex.ToString());
                IsError = true;
            }

            if (IsError )
            {
                MessageBoxForm.Show(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_ORC_NOTINSTALLED"));
            }

            return !IsError;
        }

        #endregion

        /// <summary>
        /// Clears both path boxes and both lists, returns the restore state to idle and drops one
        /// server-stopped subscription; exceptions are ignored.
        /// </summary>
        public void Reset()
        {
            try
            {
                txtBackupDir.Text = string.Empty;
                txtOracleBackupLoc.Text = string.Empty;
                this.lvwOracleBackup.m_ListViewControl.Items.Clear();
                this.lvwOracleRestore.m_ListViewControl.Items.Clear();
                this.lblProgress.Visible = false; 
                IsRestoreInProgress = false;
                TCPClientWrapper.Instance.ServerStopped-=new EventHandler<EventArgs>(Instance_ServerStopped);
            }
            catch
            {

            }
        }

        #region Schedule Functionality

        /// <summary>
        /// The backup set is saved first; the scheduler is asked to open only if that save
        /// succeeded and a subscriber exists. The name sent uses the same base, host and mode
        /// suffix as SaveBackupSet, so the scheduler refers to the set just written.
        /// </summary>
        private void btnOracleBkpSchNow_Click(object sender, EventArgs e)
        {
            string temp = string.Empty;
            string mode_AC = string.Empty;
            try
            {
                if (SaveBackupSet())
                {
                    if (LaunchSchedulerScreen != null)
                    {

                        if (rbLocalBackup.Checked)
                        {
                            mode_AC = "[Local]";
                        }
                        else
                        {
                            mode_AC = string.Empty;
                        }
                        temp = Constants.ORACLE_BKPSET_NAME;
                      
                        ScheduleEventArgs sch = new ScheduleEventArgs { BackupSet = string.Format("{0}({1}_DB)" + mode_AC, temp, hostString) };
                        LaunchSchedulerScreen(sch);

                    }
                }
            }
            catch (Exception ex)
            {
                Util util = new Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);

                util.Write_Trace("Error in btnOracleBkpSchNow_Click. Reason : " + ex.ToString());
            }
        }

        /// <summary>
        /// Refuses an empty backup path. It then registers the backup set name in the XML list and
        /// writes its data file, which holds Server=, Username=, Password= (encrypted by Util),
        /// LocalPath= and then one database name per line. The file is saved as Unicode under
        /// AppDataPath\IBCOMMON\UserName with the name Util gives the set plus _bkpdata.txt. Either
        /// write failing shows the backup set error and returns false.
        /// </summary>
        private bool SaveBackupSet()
        {
            string BKPSETNAME = string.Empty;
            string mode_AC = string.Empty;
            try
            {
                if (string.IsNullOrEmpty (txtOracleBackupLoc .Text.Trim()))
                {
                    UserControls.MessageBoxForm.Show(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_ORC_BKPFOLDEREMPTY"));
                    return false;
                }
                
                {
                    BKPSETNAME = Constants.ORACLE_BKPSET_NAME;
                    if (rbLocalBackup.Checked)
                    {
                        mode_AC = "[Local]";
                    }
                    else
                    {
                        mode_AC = string.Empty;
                    }
                    Util objUtil = new Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);

                    // The database names are taken from the backup list; with an empty list,
                    // Items[0] on the next line throws, and the catch returns false.
                    List<string> listDBName = lvwOracleBackup.m_ListViewControl.Items.Cast<ListViewItem>().Select(lstItem => lstItem.Text).ToList();
                    string configContents = string.Format("{0}\r\n{1}\r\n{2}\r\n{3}\r\n{4}", hostString,userName, Util.EncryptPwd (password), txtOracleBackupLoc.Text.Trim(), lvwOracleBackup.m_ListViewControl.Items[0].Text);
                    string configContents1 = string.Format("Server={0}", hostString);
                    configContents1 = string.Format("{0}\r\nUsername={1}", configContents1, userName);
                    configContents1 = string.Format("{0}\r\nPassword={1}", configContents1,  Util.EncryptPwd (password));
                    configContents1 = string.Format("{0}\r\nLocalPath={1}", configContents1, txtOracleBackupLoc.Text.Trim());
                    configContents1 = string.Format("{0}\r\n{1}", configContents1, string.Join(Environment.NewLine, listDBName.ToArray()));
                    if (objUtil.WriteBackupSetXML(string.Format("{0}({1}_DB)" + mode_AC, BKPSETNAME, hostString), ApplicationDetails.UserName, BackupSetType.ORACLE))
                    {
                        string sSendFilename = objUtil.GetBackupsetFilename(string.Format("{0}({1}_DB)" + mode_AC, BKPSETNAME, hostString), ApplicationDetails.UserName, false);
                        if (!objUtil.WriteFile(ApplicationDetails.AppDataPath + "\\" + IBCOMMON + "\\" + ApplicationDetails.UserName + "\\", sSendFilename + "_bkpdata.txt", configContents1, Encoding.Unicode))
                        {
                            UserControls.MessageBoxForm.Show(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_BKPSET_ERROR"));
                            return false;
                        }
                    }
                    else
                    {
                        UserControls.MessageBoxForm.Show(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_BKPSET_ERROR"));
                        return false;
                    }
                }

            }
            catch (Exception ex)
            {
                Util util = new Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);

                util.Write_Trace("Error in SaveBackupSet. Reason : " + ex.ToString());
                return false;
            }
            return true;
        }

        /// <summary>
        /// Repeats the folder dialog until the last segment of the chosen path equals
        /// Constants.ORACLE_BACKUP_FOLDER, warning after each wrong pick; cancelling returns an
        /// empty string. For C:\Data\Name, the last separator is at index 7, Substring(7, 5) gives
        /// \Name, and trimming leaves Name. A path ending in a separator yields an empty segment
        /// and the dialog is shown again.
        /// </summary>
        private string BrowseIBORACLEBackup()
        {
            string folder = string.Empty;
            string foldername = string.Empty;
            try
            {
                LocalFolderBrowseDialog IBORACLEdialog = new LocalFolderBrowseDialog();
                IBORACLEdialog.Caption = string.Format(UserControls.Utility.LocalizationUtility.GetLocalizationString("MSG_ORC_SELECTBKPFOLDERCAPTION"), IBIDORACLEBACKUP);
                do
                {
                    if (IBORACLEdialog.ShowDialog() == DialogResult.OK)
                    {
                        folder = IBORACLEdialog.SelectedFolder;
                    }
                    else
                    {
                        return "";
                    }
                    foldername = folder.Trim(new char[] { '\\' });
                    foldername = folder.Substring(folder.LastIndexOf(Path.DirectorySeparatorChar), folder.Length - folder.LastIndexOf(Path.DirectorySeparatorChar));
                    foldername = foldername.Trim(new char[] { Path.DirectorySeparatorChar });
                    if (foldername != Constants.ORACLE_BACKUP_FOLDER)
                    {
                        UserControls.MessageBoxForm.Show(string.Format(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_ORC_SELECTBKPFOLDER"),IBIDORACLEBACKUP));
                    }
                } while (foldername != Constants.ORACLE_BACKUP_FOLDER);

                return IBORACLEdialog.SelectedFolder;
            }
            catch (Exception ex)
            {
                Util util = new Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);

                util.Write_Trace("Error in BrowseIBORACLEBackup. Reason : " + ex.ToString());
                return "";
            }

        }

        #endregion

        /// <summary>
        /// Raised with true when local backup is chosen and with false when online backup is
        /// chosen.
        /// </summary>
        public event EventHandler<VersionInfoArgs> VersionInfoVisibleChanged;
        

        enum BackupType
        {
            OnlineBackup = 0,
            LocalBackup = 1,
            Both = 2
        };

        /// <summary>
        /// Only rbComplete is wired to this handler, but checking the incomplete option unchecks
        /// rbComplete, so the date/time hint shows exactly when incomplete recovery is chosen.
        /// </summary>
        private void rbComplete_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (rbComplete.Checked)
                {
                    lblMessage4.Visible = false;
                }
                else
                {
                    lblMessage4.Visible = true;
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Opens the session log with the shell's default program when the file exists, then hides
        /// the button either way.
        /// </summary>
        private void btnViewErrLog_Click(object sender, EventArgs e)
        {
            try
            {
                if (File.Exists(this.m_sessionlog))
                {
                    Process.Start(this.m_sessionlog);
                }
                this.btnViewErrLog.Hide();
            }
            catch (Exception ex)
            {
                Util util = new Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);

                util.Write_Trace("Error in btnViewErrLog_Click. Reason : " + ex.ToString());
            }
        }

        /// <summary>
        /// Only in incomplete-recovery mode: a dialog collects a date and time and writes them into
        /// subitems 1 and 2 of the selected row. Those are the values the Restore click passes to
        /// incomplete recovery.
        /// </summary>
        private void lvwOracleRestore_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            try
            {
                if (rbInComplete.Checked)
                {
                    OracleIncomplete objOraInCom = new OracleIncomplete();
                    if (objOraInCom.ShowDialog() == DialogResult.OK)
                    {
                        lvwOracleRestore.m_ListViewControl.SelectedItems[0].SubItems[1].Text = objOraInCom.SelectedDate;
                        lvwOracleRestore.m_ListViewControl.SelectedItems[0].SubItems[2].Text = objOraInCom.SelectedTime;
                    }
                }
            }
            catch (Exception ex)
            {
                Util util = new Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);

                util.Write_Trace("Error in lvwOracleRestore_MouseDoubleClick. Reason : " + ex.ToString());
            }
        }

        /// <summary>
        /// The tooltip text is attached on click and then appears through the balloon tooltip on
        /// the next hover.
        /// </summary>
        private void pictOraRstHelp_Click(object sender, EventArgs e)
        {
            try
            {
                string strMessage;
                strMessage = string.Format(ToolTips.GetLocalizationString("MSG_HELP_BROWSE_LOCAL"), Constants.ORC_BACKUP_FOLDER, ToolTips.GetLocalizationString("TT_ORACLESERVER"), Util.ProductName);                
                toolTip2.ToolTipTitle = string.Format(ToolTips.GetLocalizationString("MSG_HELP_TOOLTIP_TITLE"), Constants.ORC_BACKUP_FOLDER);
                toolTip2.SetToolTip(pictOraRstHelp, strMessage);
            }
            catch 
            { 
            }
        }

        private void pnlOracleRestore_MouseHover(object sender, EventArgs e)
        {
            try
            {
                toolTip1.RemoveAll();
            }
            catch
            {
            }
        }

        private void btnSaveBkpset_Click(object sender, EventArgs e)
        {
            try
            {
                if (SaveBackupSet())
                {                    
                    UserControls.MessageBoxForm.Show(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_BKPSET_SAVE_SUCCESS"));
                }
            }
            catch 
            { 
            }
        }

        /// <summary>
        /// After a Yes confirmation, removes the backup set whose name matches the current mode. It
        /// then clears the path, hides Save and Delete and asks the scheduler to refresh. A failed
        /// removal leaves everything unchanged.
        /// </summary>
        private void btnDeleteBkpset_Click(object sender, EventArgs e)
        {            
            Util objUtil = new Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);
            string mode_AC = string.Empty;
            string bkpsetName = string.Empty;
            try
            {
                if (rbLocalBackup.Checked)
                {
                    mode_AC = "[Local]";
                }
                else
                {
                    mode_AC = string.Empty;
                }
                bkpsetName = Constants.ORACLE_BKPSET_NAME; 
                string sBkpsetName = string.Format("{0}({1}_DB)" + mode_AC, bkpsetName, hostString);
                if (UserControls.MessageBoxForm.Show(Util.GetMsg(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_BKPSET_DELETE"), sBkpsetName), string.Empty, UserControls.MessageBoxFormButtons.YesNo) == DialogResult.Yes)
                {
                    if (objUtil.RemoveBackupSet(sBkpsetName, BackupSetType.ORACLE, ApplicationDetails.UserName))
                    {
                        this.txtOracleBackupLoc.Text = string.Empty;
                        
                        this.btnDeleteBkpset.Visible = false;
                        this.btnSaveBkpset.Visible = false;

                        if (RefreshSchedulerScreen != null)
                        {
                            RefreshSchedulerScreen();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in btnDeleteBkpset_Click. Reason : " + ex.ToString());
            }
        }

        /// <summary>
        /// Shared by the local and both radio buttons; it does not check Checked, so it runs the
        /// same way when a button is checked and when it is unchecked. A sender that is not a
        /// RadioButton, null included, makes the first Name access throw, and the empty catch then
        /// skips every step. When the profile names a portable drive, the path box gets that drive
        /// root and browsing is disabled; otherwise the path box and browse button are left as they
        /// were.
        /// </summary>
        private void rbLocalOrBothBackup_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if ((sender as RadioButton).Name == "rbLocalBackup")
                {
                    BackupTypeValue = BackupType.LocalBackup;
                }
                else if ((sender as RadioButton).Name == "rbBothBackup")
                {
                    BackupTypeValue = BackupType.Both;
                }
                lblBackupLoc.Text = UserControls.Utility.LocalizationUtility.GetLocalizationString("LBL_ORA_LOCAL_BKP_PATH");
                txtOracleBackupLoc.Left = lblBackupLoc.Right + 5;
                txtOracleBackupLoc.Width = btnBackupLocBrowse.Left - txtOracleBackupLoc.Left - 5;
                string drive = string.Empty;
                util.ReadUserProfile(ibLocalpath + "\\" + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "PortableDrive", ref drive);
                if (drive.Length > 0)
                {
                    drive = drive[0].ToString();                    
                    txtOracleBackupLoc.Text = drive + ":\\";
                    btnBackupLocBrowse.Enabled = false;
                }
                if (VersionInfoVisibleChanged != null)
                {
                    VersionInfoVisibleChanged(this, new VersionInfoArgs(true));
                }
            }
            catch 
            { 
            }
        }

        /// <summary>
        /// Re-enables browsing and puts back the LocalPath remembered from the saved backup set, or
        /// clears the box when none was found.
        /// </summary>
        private void rbOnlineBackup_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                BackupTypeValue = BackupType.OnlineBackup;
                lblBackupLoc.Text = UserControls.Utility.LocalizationUtility.GetLocalizationString("LBL_ORA_ONLINE_BKP_PATH");
                txtOracleBackupLoc.Left = lblBackupLoc.Right + 5;
                txtOracleBackupLoc.Width = btnBackupLocBrowse.Left - txtOracleBackupLoc.Left - 5;
                btnBackupLocBrowse.Enabled = true;
                if (string.IsNullOrEmpty(strTempBackupLocation))
                {
                    txtOracleBackupLoc.Text = string.Empty; 
                }
                else
                {
                    this.txtOracleBackupLoc.Text = strTempBackupLocation;
                }
                if (VersionInfoVisibleChanged != null)
                {
                    VersionInfoVisibleChanged(this, new VersionInfoArgs(false));
                }
            }
            catch 
            { 
            }      
        }

        /// <summary>
        /// The path box is read-only, so this dialog and the portable-drive default are the ways
        /// its text changes; cancelling keeps the current text.
        /// </summary>
        private void btnBackupLocBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                LocalFolderBrowseDialog objLocDialog = new LocalFolderBrowseDialog();
                objLocDialog.Caption = UserControls.Utility.LocalizationUtility.GetLocalizationString("MSG_SEL_LOCAL_DIR");
                if (objLocDialog.ShowDialog() == DialogResult.OK)
                {
                    this.txtOracleBackupLoc.Text = objLocDialog.SelectedFolder;
                }
            }
            catch (Exception ex)
            {
                Util objUtil = new Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);
                objUtil.Write_Trace("Error in btnBackupLocBrowse_Click. Reason : " + ex.ToString());
            }
        }

        private void pictOnlineBkpHelp_Click(object sender, EventArgs e)
        {
            try
            {                
                toolTip2.SetToolTip(pictOnlineBkpHelp, ToolTips.GetLocalizationString("MSG_ADV_ONLINE_BKP"));
            }
            catch
            {
            }
        }

        private void pictLocalBkpHelp_Click(object sender, EventArgs e)
        {
            try
            {            
                toolTip2.SetToolTip(pictLocalBkpHelp, ToolTips.GetLocalizationString("MSG_ADV_LOCAL_BKP"));
            }
            catch
            {
            }
        }

        /// <summary>
        /// After a valid backup folder is chosen, it is stored as m_Backuppath and queried for
        /// database ID, log mode, backup date and time, and size. The restore list is then replaced
        /// with one row whose subitem order matches the columns set in Launch. A cancelled browse
        /// leaves everything as it was.
        /// </summary>
        private void btnOracleBkpFolderBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                string errMsg = string.Empty;
                string configMsg = string.Empty;                
                string sqlhomepath = string.Empty;
                string m_mode = string.Empty;
                string m_Size = string.Empty;
                string m_dbid = string.Empty;
                string m_bkpdate = string.Empty;
                string m_bkptime = string.Empty;

                sqlhomepath = BrowseIBORACLEBackup();
                if (sqlhomepath == string.Empty)
                {
                    return;
                }
                txtBackupDir.Text = sqlhomepath;
                m_Backuppath = sqlhomepath;
                oracleInstance.OracleRestoreDetails(userName, password, hostString, txtBackupDir.Text, ref errMsg, ref m_dbid, ref m_mode, ref m_bkpdate, ref m_bkptime, ref m_Size, ref configMsg);

                //db name for restore backup
                if (errMsg != string.Empty)
                {
                    m_dbname = errMsg;
                }
                this.lvwOracleRestore.m_ListViewControl.Items.Clear();
                ListViewItem item = new ListViewItem();
                
                item.Text = m_dbname;
                item.SubItems.Add(m_bkpdate);
                item.SubItems.Add(m_bkptime);
                item.SubItems.Add(m_mode);
                item.SubItems.Add(m_dbid);
                this.lvwOracleRestore.m_ListViewControl.Items.Add(item);
            }
            catch (Exception ex)
            {
                Util util = new Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);
                util.Write_Trace("Error in pictOracleBkpFolderBrowse_Click. Reason : " + ex.ToString());
            }
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Both panels are placed at the same point, 14,9; Launch makes one visible and brings it
        /// to the front. The Both radio button is created hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OracleServerControl));
            this.pnlOracleBackup = new System.Windows.Forms.Panel();
            this.btnBackupLocBrowse = new UserControls.CustomButton();
            this.pnlBackupOptions = new UserControls.BufferedPanel();
            this.pictOnlineBkpHelp = new System.Windows.Forms.PictureBox();
            this.pictLocalBkpHelp = new System.Windows.Forms.PictureBox();
            this.rbBothBackup = new System.Windows.Forms.RadioButton();
            this.rbLocalBackup = new System.Windows.Forms.RadioButton();
            this.rbOnlineBackup = new System.Windows.Forms.RadioButton();
            this.btnSaveBkpset = new UserControls.CustomButton();
            this.btnDeleteBkpset = new UserControls.CustomButton();
            this.btnOracleBkpSchNow = new UserControls.CustomButton();
            this.txtOracleBackupLoc = new System.Windows.Forms.TextBox();
            this.LBLNOTEORACLE = new System.Windows.Forms.Label();
            this.lblBackupLoc = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.lvwOracleBackup = new UserControls.ListViewControl();
            this.pnlOracleRestore = new System.Windows.Forms.Panel();
            this.btnOracleBkpFolderBrowse = new UserControls.CustomButton();
            this.pictOraRstHelp = new System.Windows.Forms.PictureBox();
            this.btnViewErrLog = new UserControls.CustomButton();
            this.btnOracleRestore = new UserControls.CustomButton();
            this.rbInComplete = new System.Windows.Forms.RadioButton();
            this.rbComplete = new System.Windows.Forms.RadioButton();
            this.txtBackupDir = new System.Windows.Forms.TextBox();
            this.lblMessage3 = new System.Windows.Forms.Label();
            this.lblMessage2 = new System.Windows.Forms.Label();
            this.lblProgress = new System.Windows.Forms.Label();
            this.lblMessage4 = new System.Windows.Forms.Label();
            this.lblMessage1 = new System.Windows.Forms.Label();
            this.lblBackupDir = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lvwOracleRestore = new UserControls.ListViewControl();
            this.toolTip2 = new System.Windows.Forms.ToolTip(this.components);
            this.pnlOracleBackup.SuspendLayout();
            this.pnlBackupOptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictOnlineBkpHelp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictLocalBkpHelp)).BeginInit();
            this.pnlOracleRestore.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictOraRstHelp)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlOracleBackup
            // 
            this.pnlOracleBackup.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.pnlOracleBackup.BackColor = System.Drawing.Color.FromArgb(235, 239, 246);
            this.pnlOracleBackup.Controls.Add(this.btnBackupLocBrowse);
            this.pnlOracleBackup.Controls.Add(this.pnlBackupOptions);
            this.pnlOracleBackup.Controls.Add(this.btnSaveBkpset);
            this.pnlOracleBackup.Controls.Add(this.btnDeleteBkpset);
            this.pnlOracleBackup.Controls.Add(this.btnOracleBkpSchNow);
            this.pnlOracleBackup.Controls.Add(this.txtOracleBackupLoc);
            this.pnlOracleBackup.Controls.Add(this.LBLNOTEORACLE);
            this.pnlOracleBackup.Controls.Add(this.lblBackupLoc);
            this.pnlOracleBackup.Controls.Add(this.lblTitle);
            this.pnlOracleBackup.Controls.Add(this.lvwOracleBackup);
            this.pnlOracleBackup.Location = new System.Drawing.Point(14, 9);
            this.pnlOracleBackup.Name = "pnlOracleBackup";
            this.pnlOracleBackup.Size = new System.Drawing.Size(720, 456);
            this.pnlOracleBackup.TabIndex = 0;
            // 
            // btnBackupLocBrowse
            // 
            this.btnBackupLocBrowse.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnBackupLocBrowse.BackColor = System.Drawing.Color.Transparent;
            this.btnBackupLocBrowse.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(30, 62, 143);
            this.btnBackupLocBrowse.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(234, 183, 28);
            this.btnBackupLocBrowse.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(0, 113, 188);
            this.btnBackupLocBrowse.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(0, 113, 188);
            this.btnBackupLocBrowse.FlatAppearance.BorderSize = 0;
            this.btnBackupLocBrowse.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnBackupLocBrowse.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnBackupLocBrowse.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnBackupLocBrowse.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnBackupLocBrowse.ForeColor = System.Drawing.Color.White;
            this.btnBackupLocBrowse.Location = new System.Drawing.Point(675, 307);
            this.btnBackupLocBrowse.Name = "btnBackupLocBrowse";
            this.btnBackupLocBrowse.Size = new System.Drawing.Size(32, 22);
            this.btnBackupLocBrowse.TabIndex = 113;
            this.btnBackupLocBrowse.Text = ". . .";
            this.btnBackupLocBrowse.UseVisualStyleBackColor = false;
            this.btnBackupLocBrowse.Click += new System.EventHandler(this.btnBackupLocBrowse_Click);
            // 
            // pnlBackupOptions
            // 
            this.pnlBackupOptions.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.pnlBackupOptions.BackColor = System.Drawing.Color.FromArgb(206, 214, 228);
            this.pnlBackupOptions.Controls.Add(this.pictOnlineBkpHelp);
            this.pnlBackupOptions.Controls.Add(this.pictLocalBkpHelp);
            this.pnlBackupOptions.Controls.Add(this.rbBothBackup);
            this.pnlBackupOptions.Controls.Add(this.rbLocalBackup);
            this.pnlBackupOptions.Controls.Add(this.rbOnlineBackup);
            this.pnlBackupOptions.Location = new System.Drawing.Point(23, 365);
            this.pnlBackupOptions.Name = "pnlBackupOptions";
            this.pnlBackupOptions.Size = new System.Drawing.Size(673, 29);
            this.pnlBackupOptions.TabIndex = 112;
            // 
            // pictOnlineBkpHelp
            // 
            this.pictOnlineBkpHelp.BackColor = System.Drawing.Color.Transparent;
            this.pictOnlineBkpHelp.Image = ((System.Drawing.Image)(resources.GetObject("pictOnlineBkpHelp.Image")));
            this.pictOnlineBkpHelp.Location = new System.Drawing.Point(120, 9);
            this.pictOnlineBkpHelp.Name = "pictOnlineBkpHelp";
            this.pictOnlineBkpHelp.Size = new System.Drawing.Size(13, 13);
            this.pictOnlineBkpHelp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictOnlineBkpHelp.TabIndex = 57;
            this.pictOnlineBkpHelp.TabStop = false;
            this.pictOnlineBkpHelp.Click += new System.EventHandler(this.pictOnlineBkpHelp_Click);
            // 
            // pictLocalBkpHelp
            // 
            this.pictLocalBkpHelp.BackColor = System.Drawing.Color.Transparent;
            this.pictLocalBkpHelp.Image = ((System.Drawing.Image)(resources.GetObject("pictLocalBkpHelp.Image")));
            this.pictLocalBkpHelp.Location = new System.Drawing.Point(345, 9);
            this.pictLocalBkpHelp.Name = "pictLocalBkpHelp";
            this.pictLocalBkpHelp.Size = new System.Drawing.Size(13, 13);
            this.pictLocalBkpHelp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictLocalBkpHelp.TabIndex = 56;
            this.pictLocalBkpHelp.TabStop = false;
            this.pictLocalBkpHelp.Click += new System.EventHandler(this.pictLocalBkpHelp_Click);
            // 
            // rbBothBackup
            // 
            this.rbBothBackup.AutoSize = true;
            this.rbBothBackup.Location = new System.Drawing.Point(550, 6);
            this.rbBothBackup.Name = "rbBothBackup";
            this.rbBothBackup.Size = new System.Drawing.Size(47, 17);
            this.rbBothBackup.TabIndex = 4;
            this.rbBothBackup.Text = "Both";
            this.rbBothBackup.UseVisualStyleBackColor = true;
            this.rbBothBackup.Visible = false;
            this.rbBothBackup.CheckedChanged += new System.EventHandler(this.rbLocalOrBothBackup_CheckedChanged);
            // 
            // rbLocalBackup
            // 
            this.rbLocalBackup.AutoSize = true;
            this.rbLocalBackup.Location = new System.Drawing.Point(250, 6);
            this.rbLocalBackup.Name = "rbLocalBackup";
            this.rbLocalBackup.Size = new System.Drawing.Size(91, 17);
            this.rbLocalBackup.TabIndex = 3;
            this.rbLocalBackup.Text = "Local Backup";
            this.rbLocalBackup.UseVisualStyleBackColor = true;
            this.rbLocalBackup.CheckedChanged += new System.EventHandler(this.rbLocalOrBothBackup_CheckedChanged);
            // 
            // rbOnlineBackup
            // 
            this.rbOnlineBackup.AutoSize = true;
            this.rbOnlineBackup.Checked = true;
            this.rbOnlineBackup.Location = new System.Drawing.Point(20, 6);
            this.rbOnlineBackup.Name = "rbOnlineBackup";
            this.rbOnlineBackup.Size = new System.Drawing.Size(95, 17);
            this.rbOnlineBackup.TabIndex = 2;
            this.rbOnlineBackup.TabStop = true;
            this.rbOnlineBackup.Text = "Online Backup";
            this.rbOnlineBackup.UseVisualStyleBackColor = true;
            this.rbOnlineBackup.CheckedChanged += new System.EventHandler(this.rbOnlineBackup_CheckedChanged);
            // 
            // btnSaveBkpset
            // 
            this.btnSaveBkpset.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.btnSaveBkpset.AutoSize = true;
            this.btnSaveBkpset.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnSaveBkpset.BackColor = System.Drawing.Color.Transparent;
            this.btnSaveBkpset.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnSaveBkpset.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(30, 62, 143);
            this.btnSaveBkpset.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(234, 183, 28);
            this.btnSaveBkpset.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(0, 113, 188);
            this.btnSaveBkpset.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(0, 113, 188);
            this.btnSaveBkpset.FlatAppearance.BorderSize = 0;
            this.btnSaveBkpset.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnSaveBkpset.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnSaveBkpset.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSaveBkpset.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.btnSaveBkpset.ForeColor = System.Drawing.SystemColors.Window;
            this.btnSaveBkpset.Location = new System.Drawing.Point(23, 409);
            this.btnSaveBkpset.MinimumSize = new System.Drawing.Size(85, 27);
            this.btnSaveBkpset.Name = "btnSaveBkpset";
            this.btnSaveBkpset.Size = new System.Drawing.Size(85, 27);
            this.btnSaveBkpset.TabIndex = 100;
            this.btnSaveBkpset.Text = "Save";
            this.btnSaveBkpset.UseVisualStyleBackColor = false;
            this.btnSaveBkpset.Visible = false;
            this.btnSaveBkpset.Click += new System.EventHandler(this.btnSaveBkpset_Click);
            // 
            // btnDeleteBkpset
            // 
            this.btnDeleteBkpset.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.btnDeleteBkpset.AutoSize = true;
            this.btnDeleteBkpset.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnDeleteBkpset.BackColor = System.Drawing.Color.Transparent;
            this.btnDeleteBkpset.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(30, 62, 143);
            this.btnDeleteBkpset.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(234, 183, 28);
            this.btnDeleteBkpset.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(0, 113, 188);
            this.btnDeleteBkpset.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(0, 113, 188);
            this.btnDeleteBkpset.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(217, 230, 241);
            this.btnDeleteBkpset.FlatAppearance.BorderSize = 0;
            this.btnDeleteBkpset.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnDeleteBkpset.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnDeleteBkpset.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDeleteBkpset.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnDeleteBkpset.ForeColor = System.Drawing.SystemColors.Window;
            this.btnDeleteBkpset.Location = new System.Drawing.Point(113, 409);
            this.btnDeleteBkpset.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.btnDeleteBkpset.MinimumSize = new System.Drawing.Size(120, 27);
            this.btnDeleteBkpset.Name = "btnDeleteBkpset";
            this.btnDeleteBkpset.Size = new System.Drawing.Size(120, 27);
            this.btnDeleteBkpset.TabIndex = 99;
            this.btnDeleteBkpset.Text = "Delete Backupset";
            this.btnDeleteBkpset.UseVisualStyleBackColor = false;
            this.btnDeleteBkpset.Visible = false;
            this.btnDeleteBkpset.Click += new System.EventHandler(this.btnDeleteBkpset_Click);
            // 
            // btnOracleBkpSchNow
            // 
            this.btnOracleBkpSchNow.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnOracleBkpSchNow.AutoSize = true;
            this.btnOracleBkpSchNow.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnOracleBkpSchNow.BackColor = System.Drawing.Color.Transparent;
            this.btnOracleBkpSchNow.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(30, 62, 143);
            this.btnOracleBkpSchNow.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(234, 183, 28);
            this.btnOracleBkpSchNow.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(0, 113, 188);
            this.btnOracleBkpSchNow.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(0, 113, 188);
            this.btnOracleBkpSchNow.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(226, 236, 244);
            this.btnOracleBkpSchNow.FlatAppearance.BorderSize = 0;
            this.btnOracleBkpSchNow.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnOracleBkpSchNow.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnOracleBkpSchNow.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOracleBkpSchNow.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnOracleBkpSchNow.ForeColor = System.Drawing.SystemColors.Window;
            this.btnOracleBkpSchNow.Location = new System.Drawing.Point(587, 409);
            this.btnOracleBkpSchNow.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.btnOracleBkpSchNow.MinimumSize = new System.Drawing.Size(110, 27);
            this.btnOracleBkpSchNow.Name = "btnOracleBkpSchNow";
            this.btnOracleBkpSchNow.Size = new System.Drawing.Size(110, 27);
            this.btnOracleBkpSchNow.TabIndex = 97;
            this.btnOracleBkpSchNow.Text = "&Schedule Now";
            this.btnOracleBkpSchNow.UseVisualStyleBackColor = true;
            this.btnOracleBkpSchNow.Click += new System.EventHandler(this.btnOracleBkpSchNow_Click);
            // 
            // txtOracleBackupLoc
            // 
            this.txtOracleBackupLoc.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtOracleBackupLoc.BackColor = System.Drawing.Color.White;
            this.txtOracleBackupLoc.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtOracleBackupLoc.Location = new System.Drawing.Point(230, 309);
            this.txtOracleBackupLoc.Name = "txtOracleBackupLoc";
            this.txtOracleBackupLoc.ReadOnly = true;
            this.txtOracleBackupLoc.Size = new System.Drawing.Size(452, 21);
            this.txtOracleBackupLoc.TabIndex = 13;
            // 
            // LBLNOTEORACLE
            // 
            this.LBLNOTEORACLE.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.LBLNOTEORACLE.AutoSize = true;
            this.LBLNOTEORACLE.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.LBLNOTEORACLE.Location = new System.Drawing.Point(24, 338);
            this.LBLNOTEORACLE.Name = "LBLNOTEORACLE";
            this.LBLNOTEORACLE.Size = new System.Drawing.Size(576, 15);
            this.LBLNOTEORACLE.TabIndex = 10;
            this.LBLNOTEORACLE.Text = "Note: The backup location should be at the place where the Oracle database service is currently running.";
            // 
            // lblBackupLoc
            // 
            this.lblBackupLoc.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.lblBackupLoc.AutoSize = true;
            this.lblBackupLoc.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblBackupLoc.Location = new System.Drawing.Point(24, 311);
            this.lblBackupLoc.Name = "lblBackupLoc";
            this.lblBackupLoc.Size = new System.Drawing.Size(209, 15);
            this.lblBackupLoc.TabIndex = 11;
            this.lblBackupLoc.Text = "Oracle Server temporary backup path";
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblTitle.Location = new System.Drawing.Point(23, 28);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(364, 15);
            this.lblTitle.TabIndex = 12;
            this.lblTitle.Text = "Select the database(s) that you want to backup to your account";
            // 
            // lvwOracleBackup
            // 
            this.lvwOracleBackup.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lvwOracleBackup.ChkSelectAll = false;
            this.lvwOracleBackup.EnableDynamicColumns = true;
            this.lvwOracleBackup.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lvwOracleBackup.IsSorting = false;
            this.lvwOracleBackup.Location = new System.Drawing.Point(23, 52);
            this.lvwOracleBackup.Name = "lvwOracleBackup";
            this.lvwOracleBackup.Size = new System.Drawing.Size(672, 250);
            this.lvwOracleBackup.TabIndex = 98;
            // 
            // pnlOracleRestore
            // 
            this.pnlOracleRestore.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.pnlOracleRestore.BackColor = System.Drawing.Color.FromArgb(235, 239, 246);
            this.pnlOracleRestore.Controls.Add(this.btnOracleBkpFolderBrowse);
            this.pnlOracleRestore.Controls.Add(this.pictOraRstHelp);
            this.pnlOracleRestore.Controls.Add(this.btnViewErrLog);
            this.pnlOracleRestore.Controls.Add(this.btnOracleRestore);
            this.pnlOracleRestore.Controls.Add(this.rbInComplete);
            this.pnlOracleRestore.Controls.Add(this.rbComplete);
            this.pnlOracleRestore.Controls.Add(this.txtBackupDir);
            this.pnlOracleRestore.Controls.Add(this.lblMessage3);
            this.pnlOracleRestore.Controls.Add(this.lblMessage2);
            this.pnlOracleRestore.Controls.Add(this.lblProgress);
            this.pnlOracleRestore.Controls.Add(this.lblMessage4);
            this.pnlOracleRestore.Controls.Add(this.lblMessage1);
            this.pnlOracleRestore.Controls.Add(this.lblBackupDir);
            this.pnlOracleRestore.Controls.Add(this.label2);
            this.pnlOracleRestore.Controls.Add(this.lvwOracleRestore);
            this.pnlOracleRestore.Location = new System.Drawing.Point(14, 9);
            this.pnlOracleRestore.Name = "pnlOracleRestore";
            this.pnlOracleRestore.Size = new System.Drawing.Size(720, 454);
            this.pnlOracleRestore.TabIndex = 97;
            this.pnlOracleRestore.MouseHover += new System.EventHandler(this.pnlOracleRestore_MouseHover);
            // 
            // btnOracleBkpFolderBrowse
            // 
            this.btnOracleBkpFolderBrowse.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnOracleBkpFolderBrowse.BackColor = System.Drawing.Color.Transparent;
            this.btnOracleBkpFolderBrowse.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(30, 62, 143);
            this.btnOracleBkpFolderBrowse.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(234, 183, 28);
            this.btnOracleBkpFolderBrowse.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(0, 113, 188);
            this.btnOracleBkpFolderBrowse.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(0, 113, 188);
            this.btnOracleBkpFolderBrowse.FlatAppearance.BorderSize = 0;
            this.btnOracleBkpFolderBrowse.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnOracleBkpFolderBrowse.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnOracleBkpFolderBrowse.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOracleBkpFolderBrowse.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnOracleBkpFolderBrowse.ForeColor = System.Drawing.Color.White;
            this.btnOracleBkpFolderBrowse.Location = new System.Drawing.Point(632, 50);
            this.btnOracleBkpFolderBrowse.Name = "btnOracleBkpFolderBrowse";
            this.btnOracleBkpFolderBrowse.Size = new System.Drawing.Size(32, 22);
            this.btnOracleBkpFolderBrowse.TabIndex = 84;
            this.btnOracleBkpFolderBrowse.Text = ". . .";
            this.btnOracleBkpFolderBrowse.UseVisualStyleBackColor = false;
            this.btnOracleBkpFolderBrowse.Click += new System.EventHandler(this.btnOracleBkpFolderBrowse_Click);
            // 
            // pictOraRstHelp
            // 
            this.pictOraRstHelp.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.pictOraRstHelp.BackColor = System.Drawing.Color.Transparent;
            this.pictOraRstHelp.Image = ((System.Drawing.Image)(resources.GetObject("pictOraRstHelp.Image")));
            this.pictOraRstHelp.Location = new System.Drawing.Point(680, 56);
            this.pictOraRstHelp.Name = "pictOraRstHelp";
            this.pictOraRstHelp.Size = new System.Drawing.Size(13, 13);
            this.pictOraRstHelp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictOraRstHelp.TabIndex = 83;
            this.pictOraRstHelp.TabStop = false;
            this.pictOraRstHelp.Click += new System.EventHandler(this.pictOraRstHelp_Click);
            // 
            // btnViewErrLog
            // 
            this.btnViewErrLog.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnViewErrLog.AutoSize = true;
            this.btnViewErrLog.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnViewErrLog.BackColor = System.Drawing.Color.Transparent;
            this.btnViewErrLog.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(30, 62, 143);
            this.btnViewErrLog.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(234, 183, 28);
            this.btnViewErrLog.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(0, 113, 188);
            this.btnViewErrLog.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(0, 113, 188);
            this.btnViewErrLog.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(226, 236, 244);
            this.btnViewErrLog.FlatAppearance.BorderSize = 0;
            this.btnViewErrLog.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnViewErrLog.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnViewErrLog.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnViewErrLog.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnViewErrLog.ForeColor = System.Drawing.SystemColors.Window;
            this.btnViewErrLog.Location = new System.Drawing.Point(488, 415);
            this.btnViewErrLog.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.btnViewErrLog.MinimumSize = new System.Drawing.Size(110, 27);
            this.btnViewErrLog.Name = "btnViewErrLog";
            this.btnViewErrLog.Size = new System.Drawing.Size(110, 27);
            this.btnViewErrLog.TabIndex = 81;
            this.btnViewErrLog.Text = "&View Error Log";
            this.btnViewErrLog.UseVisualStyleBackColor = true;
            this.btnViewErrLog.Visible = false;
            this.btnViewErrLog.Click += new System.EventHandler(this.btnViewErrLog_Click);
            // 
            // btnOracleRestore
            // 
            this.btnOracleRestore.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            this.btnOracleRestore.AutoSize = true;
            this.btnOracleRestore.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnOracleRestore.BackColor = System.Drawing.Color.Transparent;
            this.btnOracleRestore.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(30, 62, 143);
            this.btnOracleRestore.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(234, 183, 28);
            this.btnOracleRestore.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(0, 113, 188);
            this.btnOracleRestore.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(0, 113, 188);
            this.btnOracleRestore.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(226, 236, 244);
            this.btnOracleRestore.FlatAppearance.BorderSize = 0;
            this.btnOracleRestore.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnOracleRestore.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnOracleRestore.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOracleRestore.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnOracleRestore.ForeColor = System.Drawing.SystemColors.Window;
            this.btnOracleRestore.Location = new System.Drawing.Point(606, 415);
            this.btnOracleRestore.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.btnOracleRestore.MinimumSize = new System.Drawing.Size(90, 27);
            this.btnOracleRestore.Name = "btnOracleRestore";
            this.btnOracleRestore.Size = new System.Drawing.Size(90, 27);
            this.btnOracleRestore.TabIndex = 80;
            this.btnOracleRestore.Text = "&Restore";
            this.btnOracleRestore.UseVisualStyleBackColor = false;
            this.btnOracleRestore.Click += new System.EventHandler(this.btnOracleRestore_Click);
            // 
            // rbInComplete
            // 
            this.rbInComplete.AutoSize = true;
            this.rbInComplete.Location = new System.Drawing.Point(28, 184);
            this.rbInComplete.Name = "rbInComplete";
            this.rbInComplete.Size = new System.Drawing.Size(126, 17);
            this.rbInComplete.TabIndex = 19;
            this.rbInComplete.Text = "Incomplete Recovery";
            this.rbInComplete.UseVisualStyleBackColor = true;
            // 
            // rbComplete
            // 
            this.rbComplete.AutoSize = true;
            this.rbComplete.Checked = true;
            this.rbComplete.Location = new System.Drawing.Point(28, 159);
            this.rbComplete.Name = "rbComplete";
            this.rbComplete.Size = new System.Drawing.Size(118, 17);
            this.rbComplete.TabIndex = 18;
            this.rbComplete.TabStop = true;
            this.rbComplete.Text = "Complete Recovery";
            this.rbComplete.UseVisualStyleBackColor = true;
            this.rbComplete.CheckedChanged += new System.EventHandler(this.rbComplete_CheckedChanged);
            // 
            // txtBackupDir
            // 
            this.txtBackupDir.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtBackupDir.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtBackupDir.Location = new System.Drawing.Point(280, 52);
            this.txtBackupDir.Name = "txtBackupDir";
            this.txtBackupDir.Size = new System.Drawing.Size(348, 21);
            this.txtBackupDir.TabIndex = 16;
            // 
            // lblMessage3
            // 
            this.lblMessage3.AutoSize = true;
            this.lblMessage3.Location = new System.Drawing.Point(28, 121);
            this.lblMessage3.MaximumSize = new System.Drawing.Size(620, 0);
            this.lblMessage3.Name = "lblMessage3";
            this.lblMessage3.Size = new System.Drawing.Size(618, 26);
            this.lblMessage3.TabIndex = 14;
            this.lblMessage3.Text = "If the Oracle server database service is running on a remote computer, then map the folder/drive from the remote server and place the 'IBORACLEBackup' backup folder at the original backup location.";
            // 
            // lblMessage2
            // 
            this.lblMessage2.AutoSize = true;
            this.lblMessage2.Location = new System.Drawing.Point(28, 97);
            this.lblMessage2.MaximumSize = new System.Drawing.Size(640, 0);
            this.lblMessage2.Name = "lblMessage2";
            this.lblMessage2.Size = new System.Drawing.Size(555, 13);
            this.lblMessage2.TabIndex = 10;
            this.lblMessage2.Text = "To perform the Oracle restore operation, place the 'IBORACLEBackup' backup folder to the original backup location.";
            // 
            // lblProgress
            // 
            this.lblProgress.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.lblProgress.AutoSize = true;
            this.lblProgress.ForeColor = System.Drawing.Color.Red;
            this.lblProgress.Location = new System.Drawing.Point(30, 420);
            this.lblProgress.Name = "lblProgress";
            this.lblProgress.Size = new System.Drawing.Size(262, 13);
            this.lblProgress.TabIndex = 15;
            this.lblProgress.Text = "The Oracle database restore operation is in progress...";
            this.lblProgress.Visible = false;
            // 
            // lblMessage4
            // 
            this.lblMessage4.AutoSize = true;
            this.lblMessage4.ForeColor = System.Drawing.SystemColors.ActiveCaption;
            this.lblMessage4.Location = new System.Drawing.Point(28, 208);
            this.lblMessage4.Name = "lblMessage4";
            this.lblMessage4.Size = new System.Drawing.Size(446, 13);
            this.lblMessage4.TabIndex = 9;
            this.lblMessage4.Text = "Enter the date and time up to which you want to recover the data for the Incomplete recovery.";
            this.lblMessage4.Visible = false;
            // 
            // lblMessage1
            // 
            this.lblMessage1.AutoSize = true;
            this.lblMessage1.Location = new System.Drawing.Point(28, 75);
            this.lblMessage1.Name = "lblMessage1";
            this.lblMessage1.Size = new System.Drawing.Size(33, 13);
            this.lblMessage1.TabIndex = 11;
            this.lblMessage1.Text = "Note:";
            // 
            // lblBackupDir
            // 
            this.lblBackupDir.AutoSize = true;
            this.lblBackupDir.Location = new System.Drawing.Point(28, 53);
            this.lblBackupDir.Name = "lblBackupDir";
            this.lblBackupDir.Size = new System.Drawing.Size(255, 13);
            this.lblBackupDir.TabIndex = 13;
            this.lblBackupDir.Text = "Select the Oracle Backup folder 'IBORACLEBackup'";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(28, 16);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(334, 15);
            this.label2.TabIndex = 12;
            this.label2.Text = "Restore the database backup file(s) to your Oracle server.";
            // 
            // lvwOracleRestore
            // 
            this.lvwOracleRestore.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lvwOracleRestore.ChkSelectAll = false;
            this.lvwOracleRestore.EnableDynamicColumns = true;
            this.lvwOracleRestore.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lvwOracleRestore.IsSorting = false;
            this.lvwOracleRestore.Location = new System.Drawing.Point(28, 232);
            this.lvwOracleRestore.Name = "lvwOracleRestore";
            this.lvwOracleRestore.Size = new System.Drawing.Size(669, 171);
            this.lvwOracleRestore.TabIndex = 82;
            this.lvwOracleRestore.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lvwOracleRestore_MouseDoubleClick);
            // 
            // toolTip2
            // 
            this.toolTip2.AutomaticDelay = 3000;
            this.toolTip2.AutoPopDelay = 30000;
            this.toolTip2.InitialDelay = 200;
            this.toolTip2.IsBalloon = true;
            this.toolTip2.ReshowDelay = 200;
            this.toolTip2.ShowAlways = true;
            // 
            // OracleServerControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.pnlOracleRestore);
            this.Controls.Add(this.pnlOracleBackup);
            this.Name = "OracleServerControl";
            this.Size = new System.Drawing.Size(748, 480);
            this.pnlOracleBackup.ResumeLayout(false);
            this.pnlOracleBackup.PerformLayout();
            this.pnlBackupOptions.ResumeLayout(false);
            this.pnlBackupOptions.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictOnlineBkpHelp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictLocalBkpHelp)).EndInit();
            this.pnlOracleRestore.ResumeLayout(false);
            this.pnlOracleRestore.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictOraRstHelp)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The backup and restore panels occupy the same area, and only the one Launch selects is
        /// shown.
        /// </summary>
        private System.Windows.Forms.Panel pnlOracleBackup;
        private System.Windows.Forms.TextBox txtOracleBackupLoc;
        private System.Windows.Forms.Label LBLNOTEORACLE;
        private System.Windows.Forms.Label lblBackupLoc;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Panel pnlOracleRestore;
        private System.Windows.Forms.RadioButton rbInComplete;
        private System.Windows.Forms.RadioButton rbComplete;
        private System.Windows.Forms.TextBox txtBackupDir;
        private System.Windows.Forms.Label lblMessage3;
        private System.Windows.Forms.Label lblMessage2;
        private System.Windows.Forms.Label lblProgress;
        private System.Windows.Forms.Label lblMessage4;
        private System.Windows.Forms.Label lblMessage1;
        private System.Windows.Forms.Label lblBackupDir;
        private System.Windows.Forms.Label label2;
        private UserControls.CustomButton btnOracleRestore;
        private UserControls.CustomButton btnViewErrLog;
        private UserControls.CustomButton btnOracleBkpSchNow;
        private UserControls.ListViewControl lvwOracleBackup;
        private UserControls.ListViewControl lvwOracleRestore;
        private System.Windows.Forms.PictureBox pictOraRstHelp;
        private System.Windows.Forms.ToolTip toolTip1;
        private UserControls.CustomButton btnSaveBkpset;
        private UserControls.CustomButton btnDeleteBkpset;
        private UserControls.BufferedPanel pnlBackupOptions;
        private System.Windows.Forms.RadioButton rbBothBackup;
        private System.Windows.Forms.RadioButton rbLocalBackup;
        private System.Windows.Forms.RadioButton rbOnlineBackup;
        private UserControls.CustomButton btnBackupLocBrowse;
        private System.Windows.Forms.PictureBox pictOnlineBkpHelp;
        private System.Windows.Forms.PictureBox pictLocalBkpHelp;
        private System.Windows.Forms.ToolTip toolTip2;
        private UserControls.CustomButton btnOracleBkpFolderBrowse;

        #endregion
    }
}
