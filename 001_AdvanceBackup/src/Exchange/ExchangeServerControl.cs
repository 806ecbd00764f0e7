/*
 * A Windows Forms control for choosing Exchange Server stores to back up and for restoring them
 * from a saved backup folder. Launch must run first: it sets the detected version, the Util helper
 * and the 2010/2013 helper, and every later handler branches on that version, using a tree view
 * for 2000, 2003 and 2007 and a list view for 2010 and 2013. Store data is loaded on a separate
 * thread that hands its results back to the UI thread through Invoke. SaveBackupSet writes a
 * backup-set XML entry and a text file of the selected stores, and SetStoredValues reads that file
 * on the next Launch to tick the same items again. A restore runs on a BackgroundWorker, which
 * reads the backup folder's ExchBackupINI.ini, and its completion handler reports success or
 * failure.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Threading;
using System.Data;
using System.Text;
using IDComponent.Utility;
using UserControls.Utility;
using MessageBoxForm = UserControls.MessageBoxForm;
using MessageBoxFormButtons = UserControls.MessageBoxFormButtons;

namespace AdvanceBackup.Exchange
{
    /// <summary>
    /// The host must set ApplicationDetails before calling Launch, because Launch and most handlers
    /// build profile and file paths from its AppDataPath, ExePath and UserName.
    /// </summary>
    public class ExchangeServerControl : UserControl
    {
        /// <summary>
        /// Provides the data folder, executable folder and user name. If it is null, Launch throws
        /// inside its try block and returns false.
        /// </summary>
        public AppDetails ApplicationDetails { get; set; }

        /// <summary>
        /// Created with the control. It detects the version, reads the backup INI and performs
        /// restores for 2000 through 2007. Launch, SaveBackupSet, the loader thread and the restore
        /// worker all use this same instance.
        /// </summary>
        ExchangeServer objExchangeServer = new ExchangeServer();

        /// <summary>
        /// Created only in Launch, and only when the version is 2010 or 2013. Until then it is
        /// null, so the 2010 loader and the 2010 restore path rely on Launch having run.
        /// </summary>
        ExchangeServer2010 objExchangeServer2010;

        /// <summary>
        /// Filled from objExchangeServer.IBLocalpath when the backup panel is launched.
        /// </summary>
        private string ibLocalpath = string.Empty;

        /// <summary>
        /// These resource values are looked up once, when the type is first used. This one and
        /// IBWINSERVERINI are passed to Util.ReadUserProfile next to a directory path, and
        /// ELMERAIDRIVE is passed alongside them with a key name.
        /// </summary>
        static string IBWININI = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");

        static string IBWINSERVERINI  = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBWINSERVERINI");

        /// <summary>
        /// A restore folder's last path segment must equal this value before
        /// btnExchRstBkpFolderBrowse_Click accepts it. It is also placed into the restore label
        /// text.
        /// </summary>
        static string ELMERAIDRIVEEXCHBACKUPSET  = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("ELMERAIDRIVEEXCHBACKUPSET");

        static string ELMERAIDRIVE = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("ELMERAIDRIVE");

        /// <summary>
        /// The folder segment under AppDataPath that holds the per-user profile read in Launch.
        /// Other paths in this control write the same segment as the literal "IBCOMMON".
        /// </summary>
        static string IBCOMMON = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBCOMMON");
        
        /// <summary>
        /// A guard for tvExchange_AfterCheck. Setting a parent's Checked raises AfterCheck again,
        /// and while this is false the nested call returns early, so the parent update does not
        /// push back down to its children.
        /// </summary>
        bool bCall = true;

        /// <summary>
        /// Runs the restore off the UI thread. Its DoWork handler expects the object[] that
        /// btnExchRestore_Click builds.
        /// </summary>
        private BackgroundWorker bgRestore;

        /// <summary>
        /// Set to true just before a loader thread starts. The thread sets it to false when it gets
        /// no store data, and Launch reads it once the thread ends. If the loader throws, it stays
        /// true.
        /// </summary>
        private bool isMISrunning;

        /// <summary>
        /// Records which backup-mode radio handler ran last.
        /// </summary>
        private BackupType BackupTypeValue;

        /// <summary>
        /// Assigned in Launch. The save, delete, stored-value and local-radio paths all use this
        /// instance, so they depend on Launch having run.
        /// </summary>
        private Util util;

        /// <summary>
        /// Wires the restore worker's events once for the life of the control. When the chosen UI
        /// language is not en-US, it then re-renders the controls with localized text.
        /// </summary>
        public ExchangeServerControl()
        {
            InitializeComponent();
            bgRestore = new BackgroundWorker();
            bgRestore.DoWork += new DoWorkEventHandler(bgRestore_DoWork);
            bgRestore.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgRestore_RunWorkerCompleted);
            if (IDComponent.Localization.LocalizationResourceManager.Instance.UserChosenLanguage != "en-US")
            {
                UserControls.Utility.LocalizationUtility.RenderControls(this);
            }
        }

        /// <summary>
        /// Prepares either the restore panel (isBackup false) or the backup panel (isBackup true).
        /// IsFromLocalBackup preselects the local radio button and the portable drive. It returns
        /// false when Exchange is not detected, when no store data loads, or when anything throws.
        /// Otherwise it returns true.
        /// </summary>
        public bool Launch(bool isBackup, bool IsFromLocalBackup)
        {
            try
            {
                // Columns are cleared before they are added, so launching the control again does
                // not duplicate the headers.
                lvwExchBackup.m_ListViewControl.Columns.Clear();
                lvwExchBackup.m_ListViewControl.CheckBoxes = true;
                lvwExchBackup.m_ListViewControl.Columns.Add(UserControls.Utility.LocalizationUtility.GetLocalizationString("LVW_COL_DBNAME"), lvwExchBackup.m_ListViewControl.Width);

                lvwExchRestore.m_ListViewControl.Columns.Clear();
                lvwExchRestore.m_ListViewControl.CheckBoxes = true;
                lvwExchRestore.m_ListViewControl.Columns.Add(UserControls.Utility.LocalizationUtility.GetLocalizationString("LVW_COL_DB_BKPFILE"), 250);
                lvwExchRestore.m_ListViewControl.Columns.Add(UserControls.Utility.LocalizationUtility.GetLocalizationString("MAINUI_BCKUPSET_HEADER_SIZE"), 112);
                lvwExchRestore.m_ListViewControl.Columns.Add(UserControls.Utility.LocalizationUtility.GetLocalizationString("LVW_COL_MOD_DATE"), 143);
                lvwExchRestore.m_ListViewControl.Columns.Add(UserControls.Utility.LocalizationUtility.GetLocalizationString("LV_STATUS"), 119);

                // Reset removes one subscription to this event, so each Launch should be paired
                // with a Reset to keep the handler from running more than once.
                IDComponent.TCP.TCPClientWrapper.Instance.ServerStopped += new EventHandler<EventArgs>(Instance_ServerStopped);

                btnSaveBkpset.Visible = false;
                btnDeleteBkpset.Visible = false;
                // Fills objExchangeServer.sExchangeVersion. The check below treats 0 as Exchange
                // not being installed.
                objExchangeServer.GetExchangeVersionInfo();

                IsRestoreInProgress = false;

                // This value picks the tree or the list layout everywhere in the control. Values
                // other than 2000, 2003, 2007, 2010 and 2013 match none of the version branches.
                sExchangeVersion = objExchangeServer.sExchangeVersion;
                // Every later profile read, file read or write, and trace in this control goes
                // through this Util instance.
                util = new Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);
                lblSelBkpFolderRest.Text = string.Format(UserControls.Utility.LocalizationUtility.GetLocalizationString("MSG_EXCH_SELECTEXCHBKPFLDR_RESTORE"), ELMERAIDRIVEEXCHBACKUPSET);
                if (sExchangeVersion == 0)
                {
                    MessageBoxForm.Show(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_EXCH_NOTINSTALLED"));
                    return false;
                }
                // 2010 and 2013 share one helper class, which is told the exact version.
                if (sExchangeVersion == 2010 || sExchangeVersion == 2013)
                {
                    objExchangeServer2010 = new ExchangeServer2010();
                    objExchangeServer2010.ExchVersion = sExchangeVersion;
                }
                if (!isBackup)
                {
                    #region RESTORE PANEL

                    this.pnlExchngBakup.Visible = false;
                    this.pnlExchngRestore.Visible = true;
                    this.pnlExchngRestore.BringToFront();

                    // The folder text box starts 5 px right of its label. The browse button is
                    // right-aligned with the restore list, and the text box fills the gap with 10
                    // px to spare. For example, with the label's right edge at 353 and the
                    // button's left edge at 640, the width is 640 - 353 - 10 = 277.
                    txtExchBkpDir.Left = lblSelBkpFolderRest.Right + 5;
                    btnExchRstBkpFolderBrowse.Left = lvwExchRestore.Right - btnExchRstBkpFolderBrowse.Width;
                    txtExchBkpDir.Width = btnExchRstBkpFolderBrowse.Left - lblSelBkpFolderRest.Right - 10;

                    txtExchTmpLoc.Width = txtExchBkpDir.Width;
                    btnExchRestTempLocBrowse.Left = btnExchRstBkpFolderBrowse.Left;

                    pictExchRstHelp.Location = new System.Drawing.Point(btnExchRstBkpFolderBrowse.Right + 5, btnExchRstBkpFolderBrowse.Top + 5);

                    // The temp-location label is pinned at x = 140, and its text box and browse
                    // button follow it at 5 px gaps. The tree-version branch below sets the same
                    // two positions again.
                    lblSelectTempLoc.Left = 140;
                    txtExchTmpLoc.Left = lblSelectTempLoc.Right + 5;
                    btnExchRestTempLocBrowse.Left = txtExchTmpLoc.Right + 5;

                    // Versions 2000, 2003 and 2007 restore through a tree of storage groups and
                    // databases. They also need a local temp location, which btnExchRestore_Click
                    // checks.
                    if (sExchangeVersion == 2000 || sExchangeVersion == 2003 || sExchangeVersion == 2007)
                    {
                        tvExchRestore.BringToFront();
                        this.tvExchRestore.Visible = true;
                        this.lvwExchRestore.Visible = false;
                        this.lblExchName.Visible = false;
                        lblMSExchServer.Visible = false;
                        
                        #region RESTORE EXCHANGE 2003
                        txtExchTmpLoc.Left = lblSelectTempLoc.Right + 5;
                        btnExchRestTempLocBrowse.Left = txtExchTmpLoc.Right + 5;
                        
                        #endregion
                    }
                    else if (sExchangeVersion == 2010 || sExchangeVersion == 2013)
                    {
                        tvExchRestore.Visible = false;
                        lvwExchRestore.BringToFront();
                        this.lvwExchRestore.Visible = true;
                        this.lblExchName.Visible = true;
                        lblMSExchServer.Visible = true;

                        #region RESTORE EXCHANGE 2010

                        // 2010 and 2013 need no temp location, so that panel is hidden. The list
                        // moves up to 20 px below the folder label and stretches to 7 px above the
                        // Restore button. For example, a label bottom of 79 and a button top of
                        // 400 give a top of 99 and a height of 400 - 99 - 7 = 294.
                        pnlSelectTempLoc.Visible = false;
                        this.lvwExchRestore.Top = lblSelBkpFolderRest.Bottom + 20;
                        this.lvwExchRestore.Height = btnExchRestore.Top - this.lvwExchRestore.Top - 7;
                        #endregion
                    }

                    #endregion
                }

                else
                {
                    #region BACKUP PANEL

                    string strSkinFolder = string.Empty;

                    // Reads the account type from the user's server INI. The value "IBWIN" hides
                    // the online/local option panel and moves the Schedule button up into the
                    // space it used.
                    util.ReadUserProfile(ApplicationDetails.AppDataPath + IBCOMMON + "\\" + ApplicationDetails.UserName.Trim() + "\\", IBWINSERVERINI, ELMERAIDRIVE, "ACCTYPE", ref strSkinFolder);

                    if (strSkinFolder == "IBWIN")
                    {
                        this.pnlBackupOptions.Hide();
                        btnExchBkpSchNow.Top = pnlBackupOptions.Top + 15;
                    }
                    else
                    {
                        this.pnlBackupOptions.Show();
                        btnExchBkpSchNow.Top = pnlBackupOptions.Bottom + 25;
                    }

                    this.pnlExchngBakup.BringToFront();
                    this.pnlExchngBakup.Visible = true;
                    this.pnlExchngRestore.Visible = false;
                    lvwExchBackup.m_ListViewControl.Items.Clear();
                    tvExchange.Nodes.Clear();

                    // Lays the help icons and radio buttons out in a row: each icon sits 4 px
                    // after its radio button, and the local radio starts 120 px after the online
                    // icon.
                    pictOnlineBkpHelp.Left = rbOnlineBackup.Right + 4;
                    rbLocalBackup.Left = pictOnlineBkpHelp.Right + 120;
                    pictLocalBkpHelp.Left = rbLocalBackup.Right + 4;

                    txtTempLocation.Left = lblTempLocation.Right + 5;
                    btnExchBkpFolderBrowse.Top = txtTempLocation.Top - 1;
                    btnExchBkpFolderBrowse.Left = pnlBackupOptions.Right - btnExchBkpFolderBrowse.Width;
                    txtTempLocation.Width = btnExchBkpFolderBrowse.Left - txtTempLocation.Left - 5;
                    this.btnSaveBkpset.Left = this.pnlBackupOptions.Left;
                    this.btnDeleteBkpset.Left = this.btnSaveBkpset.Right + 5;
                    this.btnExchBkpSchNow.Left = pnlBackupOptions.Right - btnExchBkpSchNow.Width;

                    ibLocalpath = objExchangeServer.IBLocalpath;

                    // The Save and Delete buttons are aligned on the same row as the Schedule
                    // button.
                    btnSaveBkpset.Top = btnDeleteBkpset.Top = btnExchBkpSchNow.Top;

                    Util profileUtil = new Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);

                    string sBkpSet = string.Empty;
                    // Setting Checked raises rbLocalBackup_CheckedChanged with the real sender,
                    // which applies the local label and path. The profile's PortableDrive value is
                    // then reduced to its first character. For example, "F" becomes "F:\" and the
                    // browse button is disabled.
                    if (IsFromLocalBackup)
                    {
                        this.rbLocalBackup.Checked = true;
                        //00071458-Source path is assigned to local drive
                        string driveletter = string.Empty;

                        util.ReadUserProfile(ApplicationDetails.AppDataPath + "IBCOMMON\\", IBWININI, ELMERAIDRIVE, "PortableDrive", ref driveletter);
                        if (driveletter.Length > 0)
                        {
                            driveletter = driveletter[0].ToString();
                            txtTempLocation.Text = driveletter + ":\\";
                            btnExchBkpFolderBrowse.Enabled = false;
                        }
                    }
                    else
                    {
                        this.rbOnlineBackup.Checked = true;
                    }
                    // Reads the destination of the last saved backup set, using the key for the
                    // selected mode. A non-empty value replaces the text box, so it also replaces
                    // the drive root set just above. It is kept in strTempBackupLocation so
                    // rbOnlineBackup_CheckedChanged can put it back later.
                    if (this.rbOnlineBackup.Checked == true)
                    {
                        profileUtil.ReadUserProfile(String.Format("{0}\\{1}", ApplicationDetails.AppDataPath, IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBCOMMON")), "\\" + IBWININI, ELMERAIDRIVE, "APIEXCHANGE_ONLINE", ref sBkpSet);

                    }
                    else if (this.rbLocalBackup.Checked == true)
                    {
                        profileUtil.ReadUserProfile(String.Format("{0}\\{1}", ApplicationDetails.AppDataPath, IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBCOMMON")), "\\" + IBWININI, ELMERAIDRIVE, "APIEXCHANGE_LOCAL", ref sBkpSet);

                    }
                    if (!String.IsNullOrEmpty(sBkpSet))
                    {
                        txtTempLocation.Text = sBkpSet;
                        strTempBackupLocation = sBkpSet;


                    }
                    // The parent shows a wait cursor while store data loads. The finally block
                    // resets it on every exit. The early returns inside the version branches reset
                    // only this control's cursor.
                    this.Parent.Cursor = Cursors.WaitCursor;
                    if (sExchangeVersion == 2000 || sExchangeVersion == 2003)
                    {
                        #region GET EXCHANGE 2003 DATA

                        lvwExchBackup.Visible = false;
                        tvExchange.BringToFront();
                        this.tvExchange.Visible = true;

                        this.lblTempLocation.Top = tvExchange.Bottom + 10;
                        this.txtTempLocation.Top = tvExchange.Bottom + 10;
                        this.btnExchBkpFolderBrowse.Top = lvwExchBackup.Bottom + 9;

                        // A result of 0 means Exchange was not found. The user is told and Launch
                        // returns false before any thread starts.
                        long sReturn = objExchangeServer.IsExchange();
                        if (sReturn == 0)
                        {
                            this.Cursor = Cursors.Default;
                            MessageBoxForm.Show(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_EXCH_NOTINSTALLED"));
                            return false;
                        }

                        // The loader runs on its own thread while this loop pumps messages every
                        // 100 ms. The loader hands its results to the UI thread through Invoke,
                        // which needs the UI thread to be processing messages, so a plain Join
                        // here would block that Invoke.
                        isMISrunning = true;
                        Thread tdGetExchangeData = new Thread(new ThreadStart(GetExchangeData));
                        tdGetExchangeData.Start();
                        while (tdGetExchangeData.IsAlive)
                        {
                            Application.DoEvents();
                            Thread.Sleep(100);
                        }
                        // The flag is false only when the loader received an empty table.
                        if (!isMISrunning)
                        {
                            this.Cursor = Cursors.Default;
                            MessageBoxForm.Show(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_BRICK_EIS_NOTRUNNING"));
                            return false;
                        }

                        #endregion
                    }
                    else if (sExchangeVersion == 2007)
                    {
                        #region GET EXCHANGE 2007 DATA
                        lvwExchBackup.Visible = false;
                        tvExchange.BringToFront();
                        this.tvExchange.Visible = true;

                        this.lblTempLocation.Top = tvExchange.Bottom + 10;
                        this.txtTempLocation.Top = tvExchange.Bottom + 10;
                        this.btnExchBkpFolderBrowse.Top = lvwExchBackup.Bottom + 9;

                        // 2007 uses a separate helper class, both for the installed check and for
                        // loading the store tree.
                        ExchangeServer2007 objExchangeServer2007 = new ExchangeServer2007();
                        long sReturn = objExchangeServer2007.IsExchange();

                        if (sReturn == 0)
                        {
                            this.Cursor = Cursors.Default;
                            MessageBoxForm.Show(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_EXCH_NOTINSTALLED"));
                            return false;
                        }

                        isMISrunning = true;
                        Thread tdGetExchange2007Data = new Thread(new ThreadStart(GetExchange2007Data));
                        tdGetExchange2007Data.Start();
                        while (tdGetExchange2007Data.IsAlive)
                        {
                            Application.DoEvents();
                            Thread.Sleep(100);
                        }
                        if (!isMISrunning)
                        {
                            this.Cursor = Cursors.Default;
                            MessageBoxForm.Show(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_BRICK_EIS_NOTRUNNING"));
                            return false;
                        }
                        #endregion
                    }
                    else if (sExchangeVersion == 2010 || sExchangeVersion == 2013)
                    {
                        #region GET EXCHANGE 2010 DATA
                        // For 2010 and 2013 the list view replaces the tree, and the location row
                        // is positioned under the list instead. No separate installed check runs
                        // here: an empty result from the loader produces the not-installed
                        // message.
                        lvwExchBackup.BringToFront();
                        lvwExchBackup.Visible = true;
                        tvExchange.Visible = false;

                        this.lblTempLocation.Top = lvwExchBackup.Bottom + 10;
                        this.txtTempLocation.Top = lvwExchBackup.Bottom + 10;
                        this.btnExchBkpFolderBrowse.Top = lvwExchBackup.Bottom + 9;

                        isMISrunning = true;
                        Thread tdGetExchange2009Data = new Thread(new ThreadStart(GetExchange2010Data));
                        tdGetExchange2009Data.Start();
                        while (tdGetExchange2009Data.IsAlive)
                        {
                            Application.DoEvents();
                            Thread.Sleep(100);
                        }
                        if (!isMISrunning)
                        {
                            this.Cursor = Cursors.Default;
                            MessageBoxForm.Show(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_EXCH_NOTINSTALLED"));
                            return false;
                        }
                        #endregion
                    }

                    this.Cursor = Cursors.Default;
                    // Save and Delete appear only when the user's saved Exchange backup sets
                    // include the plain EXCH_BKPSET name.
                    List<string> ExchangeBackupset = new List<string>();
                    int sBackType = Convert.ToInt32(BackupSetType.EXCHANGE_BACKUPSET);

                    profileUtil.ReadXMLBackupset(ApplicationDetails.UserName, ref ExchangeBackupset, sBackType);
                    if (ExchangeBackupset.Count > 0)
                    {
                        if (ExchangeBackupset.Contains(Constants.EXCH_BKPSET))
                        {
                            this.btnSaveBkpset.Visible = true;
                            this.btnDeleteBkpset.Visible = true;
                        }
                    }
                    // Fill the treeview/listview with last stored values
                    SetStoredValues();

                    #endregion

                }
                // Calling both handlers directly re-applies the current radio state.
                // rbLocalBackup_CheckedChanged reads its sender's name, so with a null sender it
                // leaves through its own catch. In that case the local settings come from the
                // event raised when rbLocalBackup.Checked was set above.
                rbOnlineBackup_CheckedChanged(null, null);
                rbLocalBackup_CheckedChanged(null, null);
            }
            catch (System.Exception) {
                return false;
            }
            finally
            {
                this.Parent.Cursor = Cursors.Default;
            }
            return true;
        }

        /// <summary>
        /// Returns the restore UI to idle when the TCP client reports that the server stopped: the
        /// button is re-enabled, the progress label is hidden and the in-progress flag is cleared.
        /// </summary>
        void Instance_ServerStopped(object sender, EventArgs e)
        {
            btnExchRestore.Enabled = true;
            lblRestoreProgress.Visible = false;
            IsRestoreInProgress = false;
        }

        /// <summary>
        /// Runs on the loader thread for 2000 and 2003. FillExchangeview returns the server name
        /// and a table of storage groups and databases. A non-empty table is sent to the UI thread
        /// to build the tree, and an empty one clears isMISrunning. Exceptions are swallowed, which
        /// leaves the flag true.
        /// </summary>
        private void GetExchangeData()
        {
            try
            {
                string sServerName = string.Empty;
                Hashtable arrData = new Hashtable();
                Application.DoEvents();
                objExchangeServer.FillExchangeview(ref sServerName, ref arrData);
                if (arrData.Count > 0)
                {
                    if (InvokeRequired)
                    {
                        this.Invoke(new MethodInvokerDelegate(FillExchangeBackupTreeView), new object[] { sServerName, arrData });
                    }
                    else
                    {
                        FillExchangeBackupTreeView(sServerName, arrData);
                    }
                }
                else
                {
                    isMISrunning = false;
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// The 2007 counterpart of GetExchangeData. It uses a fresh ExchangeServer2007 and the same
        /// tree builder, so the table must have the same '#'-separated layout.
        /// </summary>
        private void GetExchange2007Data()
        {
            try
            {
                string sServerName = string.Empty;
                Hashtable arrData = new Hashtable();
                Application.DoEvents();
                ExchangeServer2007 objExServer2007 = new ExchangeServer2007();
                objExServer2007.FillExchangeTreefor2007(ref sServerName, ref arrData);
                if (arrData.Count > 0)
                {
                    if (InvokeRequired)
                    {
                        this.Invoke(new MethodInvokerDelegate(FillExchangeBackupTreeView), new object[] { sServerName, arrData });
                    }
                    else
                    {
                        FillExchangeBackupTreeView(sServerName, arrData);
                    }
                }
                else
                {
                    isMISrunning = false;
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Clears both panels' trees, lists and paths, hides the progress label and removes the
        /// ServerStopped subscription that Launch added.
        /// </summary>
        public void Reset()
        {
            tvExchange.Nodes.Clear();
            tvExchRestore.Nodes.Clear();
            lvwExchBackup.m_ListViewControl.Items.Clear();
            lvwExchRestore.m_ListViewControl.Items.Clear();
            txtExchBkpDir.Text = string.Empty;
            txtExchTmpLoc.Text = string.Empty;
            txtTempLocation.Text = string.Empty;
            lblRestoreProgress.Visible = false;
            IsRestoreInProgress = false;
            IDComponent.TCP.TCPClientWrapper.Instance.ServerStopped -= new EventHandler<EventArgs>(Instance_ServerStopped);
        }

        /// <summary>
        /// Runs on the loader thread for 2010 and 2013. It needs objExchangeServer2010, which
        /// Launch created, and fills the list under the "EXCHDatabaseNames" key.
        /// </summary>
        private void GetExchange2010Data()
        {
            try
            {
                string sServerName = "";
                Hashtable arrData = new Hashtable();
                string sDBSize = "";
                Application.DoEvents();
                objExchangeServer2010.Fillexchangetreeview(ref sServerName, ref arrData, ref sDBSize);
                if (arrData.Count > 0)
                {
                    if (this.InvokeRequired)
                        this.Invoke(new MethodInvokerDelegate(FillExchangeBackupListView), new object[] { sServerName, arrData });
                    else
                        FillExchangeBackupListView(sServerName, arrData);
                }
                else
                {
                    isMISrunning = false;
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// A server name of "0" is treated as no server, and the list is left empty. The database
        /// names arrive as one string separated by the '\b' character, and empty segments are
        /// skipped. For example, "DB1\bDB2\b" adds DB1 and DB2, each with one blank sub-item.
        /// </summary>
        private void FillExchangeBackupListView(string servername, Hashtable m_ExchDb)
        {
            BringToFront();
            this.Visible = true;
            try
            {
                if (servername != "0")
                {
                    lblExchName.Text = "MS Exchange Server: " + servername;

                    object obExchDb = m_ExchDb["EXCHDatabaseNames"];

                    if (obExchDb != null)
                    {
                        string[] arrstrdata = obExchDb.ToString().Split('\b');

                        for (int i = 0; i < arrstrdata.Length; i++)
                        {
                            if (arrstrdata[i] != "")
                            {
                                ListViewItem litem = new ListViewItem();
                                litem.Text = arrstrdata[i];
                                litem.SubItems.Add("");
                                lvwExchBackup.m_ListViewControl.Items.Add(litem);
                            }
                        }


                    }
                }
            }
            catch (System.Exception)
            {
            }
            this.Refresh();
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Builds a tree four levels deep. At the top is the server name, then the node named by
        /// "EXCHAnnotName", then storage groups with the key "SG", then databases with the key
        /// "Databases". The server-name entry holds '#'-separated group names, and each group name
        /// is itself a key holding '#'-separated database names. For example, "G1#G2#" creates two
        /// groups. The top two nodes are tagged ROOT so tvExchange_AfterCheck refuses to check
        /// them. If a group has no entry, ToString on null throws, the catch stops the build, and
        /// the tree is left partly filled.
        /// </summary>
        private void FillExchangeBackupTreeView(string sServerName, Hashtable exchangeDataTable)
        {
            tvExchange.Nodes.Clear();
            try
            {
                TreeNode tnRoot = tvExchange.Nodes.Add(sServerName);
                tnRoot.Tag = "ROOT";
                string strServerNodeName = string.Empty;

                if (exchangeDataTable["EXCHAnnotName"] != null)
                {
                    strServerNodeName = exchangeDataTable["EXCHAnnotName"].ToString();
                }

                TreeNode tnroot1 = tnRoot.Nodes.Add(strServerNodeName);
                tnroot1.Tag = "ROOT";

                if (exchangeDataTable.Count > 0)
                {
                    String[] sAllDataGowp = exchangeDataTable[sServerName].ToString().Split('#'); ;
                    foreach (String sDGowpName in sAllDataGowp)
                    {
                        if (sDGowpName != String.Empty)
                        {
                            tnroot1.Nodes.Add("SG", sDGowpName);
                            String[] sAllDBNames = exchangeDataTable[sDGowpName].ToString().Split('#');
                            foreach (String sDBName in sAllDBNames)
                            {
                                if (sDBName != String.Empty)
                                {
                                    // Databases are added under the group node that was added most
                                    // recently, which is the current sDGowpName.
                                    tnroot1.Nodes[tnroot1.Nodes.Count - 1].Nodes.Add("Databases", sDBName);
                                }
                            }
                        }
                    }

                }

                // Expands the server node so the annotation level is visible.
                if (tvExchange.Nodes[0].Nodes.Count > 0)
                {
                    tvExchange.Nodes[0].Expand();
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Saves the selection first, and only on success raises LaunchSchedulerScreen. The set
        /// name gets a "[Local]" or "[Both]" suffix, while online uses the bare name, matching the
        /// names SaveBackupSet and the delete handler use.
        /// </summary>
        private void btnExchBkpSchNow_Click(object sender, EventArgs e)
        {
            if (SaveBackupSet())
            {
                if (LaunchSchedulerScreen != null)
                {
                    string bkp = Constants.EXCH_BKPSET;

                    if (rbLocalBackup.Checked)
                    {
                        bkp += "[Local]";
                    }
                    else if (rbBothBackup.Checked)
                    {
                        bkp += "[Both]";
                    }

                    LaunchSchedulerScreen(new ScheduleEventArgs() { BackupSet = bkp });
                }
            }
        }

        /// <summary>
        /// Checks that a destination is set and that something is selected. It then records the
        /// destination and version with a mode code, writes the backup-set XML entry, and finally
        /// writes the selection to TmpExchangeBackupSet.txt in ASCII. Each failure shows a message
        /// or writes a trace and returns false.
        /// </summary>
        private bool SaveBackupSet()
        {
            try
            {
                if (txtTempLocation.Text == "")
                {
                    MessageBoxForm.Show(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_EXCH_SELECTTEMPLOC"));
                    return false;
                }
                string selectednodes = string.Empty;
                if (sExchangeVersion == 2000 || sExchangeVersion == 2003 || sExchangeVersion == 2007)
                {
                    // For the tree versions, GetCheckedNodes returns lines such as "D_S\A\G1" for
                    // a whole group or "F_S\A\G1\DB1" for a single database. These are rejoined so
                    // every line ends with a backslash and a line break, which is the separator
                    // SetStoredValues splits on.
                    selectednodes = GetCheckedNodes(tvExchange.Nodes, true);

                    string[] nodes = selectednodes.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);

                    selectednodes = string.Join("\\\r\n", nodes) + "\\\r\n";
                    // The backup helper backs up a 2000/2003 database only when it finds it mounted in ExchSystemPath.ini.
                    if (sExchangeVersion == 2000 || sExchangeVersion == 2003)
                        objExchangeServer.GetExchangeStatusinfo();
                }
                else if (sExchangeVersion == 2010 || sExchangeVersion == 2013)
                {
                    // For 2010 and 2013, the checked database names are joined with '\b', the
                    // separator SetStoredValues splits on.
                    string[] sSelectedDataBaseNames = lvwExchBackup.m_ListViewControl.CheckedItems.Cast<ListViewItem>().Select(lstItem => lstItem.Text).ToArray();
                    selectednodes = string.Join('\b'.ToString(), sSelectedDataBaseNames);
                }
                // An empty selection stops the save with a prompt to pick stores.
                if (string.IsNullOrEmpty(selectednodes))
                {
                    MessageBoxForm.Show(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_EXCH_SELECTPUBFOLDER_BKP"));
                    return false;
                }

                string sBkptype = Constants.EXCH_BKPSET;


                // The mode code passed with the destination and version is 1 for local, 2 for
                // online and 3 for both. Local and both also give the set name a suffix.
                if (rbLocalBackup.Checked)
                {
                    ExchangeUtil.WriteDestinationAndVersion(txtTempLocation.Text, sExchangeVersion.ToString(), 1);
                    sBkptype += "[Local]";
                }
                else if (rbOnlineBackup.Checked)
                {
                    ExchangeUtil.WriteDestinationAndVersion(txtTempLocation.Text, sExchangeVersion.ToString(), 2);
                }
                else if (rbBothBackup.Checked)
                {
                    ExchangeUtil.WriteDestinationAndVersion(txtTempLocation.Text, sExchangeVersion.ToString(), 3);
                    sBkptype += "[Both]";
                }


                // The selection file is written only after the XML entry succeeds, so a failed XML
                // write leaves the previous selection file as it was.
                if (util.WriteBackupSetXML(sBkptype, ApplicationDetails.UserName, BackupSetType.EXCHANGE_BACKUPSET))
                {
                    if (!(util.WriteFile(ApplicationDetails.AppDataPath + "\\" + "IBCOMMON" + "\\", "TmpExchangeBackupSet.txt", selectednodes, Encoding.ASCII)))
                    {
                        MessageBoxForm.Show(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_BKPSET_ERROR"));
                        return false;
                    }

                }
                else
                {
                    MessageBoxForm.Show(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_BKPSET_ERROR"));
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are written to the trace and reported to the caller as false, with no
                // message box.
                util.Write_Trace("Error in SaveBackupSet. Reason : " + ex.ToString());
                return false;
            }
            return true;
        }

        private void RecursiveNode(TreeNode node)
        {
            try
            {
                if (node.Nodes.Count > 0)
                {
                    RecursiveNode(node.Nodes[0]);
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Walks the tree depth-first and returns one line per checked node. In backup mode a
        /// checked "SG" node gives "D_" plus its full path, and any other checked node gives "F_"
        /// plus its full path. In restore mode a group gives its path plus '\b', and any other node
        /// gives its parent's text, a backslash, its path and '\b'. The recursive calls always pass
        /// true, so every level below the given collection uses the backup format.
        /// </summary>
        private string GetCheckedNodes(TreeNodeCollection tnc, bool isBackup)
        {
            StringBuilder sbNodeString = new StringBuilder();
            try
            {
                foreach (TreeNode tn in tnc)
                {
                    if (tn.Checked)		//If the Node is Checked
                    {
                        string sNodePath = tn.FullPath.Trim();
                        if (sNodePath.Length > 0)
                        {
                            if (tn.Name == "SG")
                            {
                                // The continue skips a checked group's children, because the "D_"
                                // line already covers every database in it. For example, a checked
                                // G1 yields only "D_S\A\G1" and no "F_" lines.
                                sNodePath = (isBackup ? "D_" + sNodePath : sNodePath + "\b");
                                sbNodeString.AppendLine(sNodePath);
                                continue;
                            }
                            else
                            {
                                
                                sNodePath = (isBackup ? "F_" + sNodePath : tn.Parent.Text + "\\" + sNodePath + '\b');
                                
                                sbNodeString.AppendLine(sNodePath);
                            }
                        }
                    }
                    // Unchecked nodes and checked non-group nodes still descend, so a database
                    // checked under an unchecked group is found.
                    string sCheckChild = GetCheckedNodes(tn.Nodes, true);
                    if (sCheckChild.Length > 0)
                    {
                        sbNodeString.AppendLine(sCheckChild);
                    }
                }
            }
            catch (System.Exception)
            {
            }
            // Trimming removes the trailing line break and the blank lines that AppendLine leaves
            // around nested results.
            return sbNodeString.ToString().Trim();
        }

        /// <summary>
        /// Fills the restore tree from the table read out of ExchBackupINI.ini. Here group and
        /// database names are separated by '\b', not by the '#' that the backup tree uses. The two
        /// fixed top nodes are tagged ROOT. Groups use the key "SG" and databases the key "DB", and
        /// GetCheckedChildren relies on the "SG" key. The first two levels are expanded.
        /// </summary>
        private void FillExchangeRestoreTreeView(string sServerName, Hashtable exchangeDataTable)
        {
            this.tvExchRestore.BringToFront();

            this.lvwExchRestore.Hide();
            try
            {
                tvExchRestore.Nodes.Clear();
                TreeNode tnRoot = new TreeNode("Exchange Backupset");
                tnRoot.Tag = "ROOT";

                tvExchRestore.Nodes.Add(tnRoot);
                TreeNode tnroot1 = new TreeNode();
                tnroot1 = tvExchRestore.Nodes[0].Nodes.Add("Exchange Backupset Files");
                tnroot1.Tag = "ROOT";
                // The server-name entry must exist. If it does not, ToString on null throws and
                // the catch leaves only the two fixed nodes.
                string[] sAllDataGowp = exchangeDataTable[sServerName].ToString().Split('\b');

                foreach (String sDGowpName in sAllDataGowp)
                {
                    if (sDGowpName != String.Empty)
                    {
                        TreeNode SGNode = tnroot1.Nodes.Add("SG", sDGowpName);
                        String[] sAllDBNames = exchangeDataTable[sDGowpName].ToString().Split('\b');
                        foreach (String sDBName in sAllDBNames)
                        {
                            if (sDBName != String.Empty)
                            {
                                SGNode.Nodes.Add("DB", sDBName);
                            }
                        }
                    }
                }

                if (tvExchRestore.Nodes[0].Nodes.Count > 0)
                {
                    tvExchRestore.Nodes[0].Expand();
                    tvExchRestore.Nodes[0].Nodes[0].Expand();
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Fills the 2010/2013 restore list from the '\b'-separated value under the server-name
        /// key, skipping empty segments. It does not clear the list itself, so
        /// btnExchRstBkpFolderBrowse_Click clears it before calling this method.
        /// </summary>
        private void FillExchangeListView(string sServerName, Hashtable exchangeDataTable)
        {
            lvwExchRestore.BringToFront();
            this.tvExchRestore.Hide();
            try
            {
                if (sServerName != "0")
                {

                    object obExchDb = exchangeDataTable[sServerName];
                    lblExchName.Text = "MS Exchange Server: " + sServerName;
                    if (obExchDb != null)
                    {
                        string[] arrstrdata = obExchDb.ToString().Split('\b');

                        for (int i = 0; i < arrstrdata.Length; i++)
                        {
                            if (arrstrdata[i] != "")
                            {
                                ListViewItem litem = new ListViewItem();
                                litem.Text = arrstrdata[i];
                                litem.SubItems.Add("");
                                lvwExchRestore.m_ListViewControl.Items.Add(litem);
                            }
                        }

                    }
                }

            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Raised after a successful save from Schedule Now, carrying the backup-set name with its
        /// mode suffix.
        /// </summary>
        public event AdvancedBackup.LaunchScheduleHandler LaunchSchedulerScreen;

        /// <summary>
        /// Raised after the backup set has been removed.
        /// </summary>
        public event AdvancedBackup.RefreshScheduleHandler RefreshSchedulerScreen;

        private void btnExchBkpSchNow_MouseLeave(object sender, EventArgs e)
        {
            btnExchBkpSchNow.Image = Properties.Resources.ide_btn_medium_nor;
        }

        /// <summary>
        /// Set to true by the restore worker and cleared by Launch, Reset, the ServerStopped
        /// handler and the worker's completion handler.
        /// </summary>
        public bool IsRestoreInProgress { get; set; }

        /// <summary>
        /// The Exchange version detected in Launch, such as 2003 or 2010, with 0 when none was
        /// found.
        /// </summary>
        long sExchangeVersion;
        /// <summary>
        /// Checks the selection, shows the restore-steps dialog and starts the worker. For the tree
        /// versions, GetCheckedNodes is used only to test that something is checked. The list
        /// actually handed to the worker comes from GetCheckedChildren as "Group\DB" lines.
        /// </summary>
        private void btnExchRestore_Click(object sender, EventArgs e)
        {
            try
            {
               
                string selectednodes = string.Empty;

                if (sExchangeVersion == 2000 || sExchangeVersion == 2003 || sExchangeVersion == 2007)
                {
                    // The tree versions need a local restore location, and this must be checked
                    // before anything else is looked at.
                    if (string.IsNullOrEmpty(txtExchTmpLoc.Text.Trim()))
                    {
                        MessageBoxForm.Show(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_EXCH_SELECT_LOCAL_RST_LOCN"));
                        return;
                    }

                    selectednodes = GetCheckedNodes(tvExchRestore.Nodes, false);

                }
                else if (sExchangeVersion == 2010 || sExchangeVersion == 2013)
                {
                    string[] sSelecetedDataBaseNames = lvwExchRestore.m_ListViewControl.CheckedItems.Cast<ListViewItem>().Select(lstItem => lstItem.Text).ToArray();
                    selectednodes = string.Join("\r\n", sSelecetedDataBaseNames);
                }

                if (string.IsNullOrEmpty(selectednodes))
                {
                    MessageBoxForm.Show(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_EXCH_SELECTPUBFOLDER_RESTORE"));
                    return;
                }

                // The dialog lists the manual steps, and only OK continues to the restore.
                ExchangeRestoreSteps objExchRestoreSteps = new ExchangeRestoreSteps(true);
                objExchRestoreSteps.ExchVersion = sExchangeVersion;
                if (objExchRestoreSteps.ShowDialog() == DialogResult.OK)
                {
                    // The same status refresh SaveBackupSet performs is run before a 2000/2003
                    // restore.
                    if (sExchangeVersion == 2000 || sExchangeVersion == 2003)
                        objExchangeServer.GetExchangeStatusinfo();
                    // Disabling the button stops a second click while the worker is busy.
                    // BackgroundWorker.RunWorkerAsync throws InvalidOperationException if it is
                    // called again while busy.
                    lblRestoreProgress.Visible = true;
                    btnExchRestore.Enabled = false;

                    if (sExchangeVersion == 2000 || sExchangeVersion == 2003 || sExchangeVersion == 2007)
                    {
                        string chkNodes = GetCheckedChildren(tvExchRestore.Nodes);
                        string[] strArgNodes = chkNodes.Trim().Split(new string[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);

                        // The worker arguments are [0] the backup folder, [1] the restore temp
                        // location and [2] a string[] of "Group\DB" entries.
                        bgRestore.RunWorkerAsync(new object[] { txtExchBkpDir.Text.Trim(), txtExchTmpLoc.Text.Trim(), strArgNodes });
                   
                    }
                    else if (sExchangeVersion == 2010 || sExchangeVersion == 2013)
                    {
                        List<string> strExch2010Nodes = lvwExchRestore.m_ListViewControl.CheckedItems.Cast<ListViewItem>().Select(item => item.Text).ToList();

                        // For 2010 and 2013 the arguments are [0] the backup folder and [1] the
                        // List<string> of checked database names.
                        bgRestore.RunWorkerAsync(new object[] { txtExchBkpDir.Text.Trim(), strExch2010Nodes });
                    }

                }
            }
            catch (Exception ex)
            {
                // A local Util writes the trace, so this path does not depend on the field that
                // Launch set.
                Util util = new Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);
                util.Write_Trace("btnExchRestore_Click, Reason : " + ex.ToString());
            }
        }

        /// <summary>
        /// Handles AfterCheck for both trees. A node tagged ROOT cannot stay checked: a mouse check
        /// shows a message, and any check is reverted. That revert raises AfterCheck again with
        /// Checked false, which returns at once. For other nodes the new state is pushed to all
        /// descendants, and then the parent is checked only if every sibling is checked.
        /// </summary>
        private void tvExchange_AfterCheck(object sender, TreeViewEventArgs e)
        {
            try
            {

                if (e.Node.Tag != null && String.Compare(e.Node.Tag.ToString(), "ROOT", true) == 0)
                {
                    if (e.Node.Checked)
                    {
                        if (e.Action == TreeViewAction.ByMouse)
                        {
                            MessageBoxForm.Show(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_INVALIDFOLDER_BKP"));
                        }
                        e.Node.Checked = false;
                    }
                    return;
                }

                // bCall is false only while the parent is being updated below, so the parent's own
                // AfterCheck returns here instead of overwriting its children.
                if (!bCall)
                {
                    return;
                }
                CheckChildren_ParentSelected(e.Node, e.Node.Checked);
                bCall = false;
                if (e.Node.Parent != null)
                {
                    // For example, checking the last unchecked group under the ROOT-tagged
                    // annotation node sets that node to checked. Its AfterCheck then meets the
                    // ROOT rule first and silently reverts it.
                    if (IsAllChildChecked(e.Node.Parent))
                    {
                        e.Node.Parent.Checked = true;
                    }
                    else
                    {
                        e.Node.Parent.Checked = false;
                    }
                }
                bCall = true;

            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Recursively sets every descendant to the given state. Nodes whose text is blank are
        /// skipped together with their subtrees. Each assignment raises AfterCheck for that node.
        /// </summary>
        private void CheckChildren_ParentSelected(TreeNode node, bool isChecked)
        {
            try
            {
                foreach (TreeNode tn in node.Nodes)
                {
                    if (tn.Text.Trim() != "")
                    {
                        tn.Checked = isChecked;
                        if (tn.Nodes.Count > 0)
                        {
                            CheckChildren_ParentSelected(tn, isChecked);
                        }
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Returns true when every direct child is checked, and also when the node has no children
        /// at all.
        /// </summary>
        private bool IsAllChildChecked(TreeNode currentNode)
        {
            foreach (TreeNode tn in currentNode.Nodes)
            {
                if (!tn.Checked)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// BackgroundWorker raises this on the thread that started it, which is the UI thread here,
        /// so controls can be updated directly. DoWork stores a bool on every path that reaches its
        /// end, so a success or failure message follows.
        /// </summary>
        private void bgRestore_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            btnExchRestore.Enabled = true;
            lblRestoreProgress.Visible = false;
            IsRestoreInProgress = false;
            if (e.Result is bool)
            {
                bool isSuccess = (bool)e.Result;
                if (isSuccess)
                {
                    MessageBoxForm.Show(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_EXCH_RESTORECOMPLETE"));
                }
                else
                {
                    MessageBoxForm.Show(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_EXCH_RESTOREFAILED"));
                }
            }
        }

        /// <summary>
        /// Reads the table from ExchBackupINI.ini in the backup folder. For the tree versions it
        /// then writes a profile entry and runs a restore for each "Group\DB" entry, and for
        /// 2010/2013 it makes one call with the name list. Exceptions are traced and give a result
        /// of false.
        /// </summary>
        private void bgRestore_DoWork(object sender, DoWorkEventArgs e)
        {
            string restoreMethod = "";
            string name = "";
            int flag = 0, ref_fileno = 0;
            bool isRestoreSuccess = false;

            Hashtable dataTable = new Hashtable();
            Util util = new Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);
            try
            {
                if (e.Argument != null && e.Argument is object[])
                {
                    IsRestoreInProgress = true;
                    object[] args = (object[])e.Argument;
                    objExchangeServer.ReadExchnageBackupIni(args[0].ToString() + "\\ExchBackupINI.ini", ref restoreMethod, ref name, ref dataTable);
                    util.Write_Trace("Started ExchangeServer  restore operation.");

                    if (sExchangeVersion == 2000 || sExchangeVersion == 2003 || sExchangeVersion == 2007)
                    {
                        string[] selectedNodes = args[2] as string[];
                        if (selectedNodes != null)
                        {
                            // The result starts true only if there is at least one entry, and each
                            // restore result is ANDed in with the non-short-circuit &=. For
                            // example, results true, false and true give false, yet all three
                            // restores still run. An empty array gives false.
                            isRestoreSuccess = selectedNodes.Length > 0;
                            foreach (string strDBSG in selectedNodes)
                            {
                                objExchangeServer.WriteExchangeProfile(ref dataTable, args[0].ToString() + "\\", strDBSG, (int)sExchangeVersion, ref flag, ref ref_fileno);
                                isRestoreSuccess &= objExchangeServer.ExchSrvrRestore(args[1].ToString(), args[0].ToString() + "\\ExchBackupINI.ini", sExchangeVersion);
                                // flag and ref_fileno are returned by WriteExchangeProfile and
                                // reset to 0 so that each entry starts fresh.
                                flag = 0;
                                ref_fileno = 0;
                            }
                        }
                    }
                    else if (sExchangeVersion == 2010 || sExchangeVersion == 2013)
                    {
                        List<string> strSelectedNodes = args[1] as List<string>;

                        isRestoreSuccess = objExchangeServer2010.ExchangeRestore(strSelectedNodes, ApplicationDetails.UserName, args[0].ToString());

                    }
                    util.Write_Trace("Completed ExchangeServer  restore operation.");
                }
                else
                {
                    util.Write_Trace("Null arguments for  bgRestore_DoWork of ExchServer.");
                }
            }
            catch (System.Exception ex)
            {
                util.Write_Trace("Error in bgRestore_DoWork of ExchServer. Reason : " + ex.ToString());
            }
            e.Result = isRestoreSuccess;
        }

        /// <summary>
        /// Returns "Group\DB" for every checked node whose parent has the key "SG", searching the
        /// whole tree at every depth. For example, checked DB1 and DB2 under G1 give "G1\DB1" and
        /// "G1\DB2" on separate lines. A checked group itself adds nothing.
        /// </summary>
        private string GetCheckedChildren(TreeNodeCollection tnc)
        {
            StringBuilder sbNodeString = new StringBuilder();
            try
            {
                foreach (TreeNode tn in tnc)
                {
                    if (tn.Checked && tn.Parent != null && tn.Parent.Name == "SG")		//If the Node is Checked
                    {
                        string sNodePath = tn.Parent.Text + "\\" + tn.Text;
                        sbNodeString.AppendLine(sNodePath);
                    }
                    string sCheckChild = GetCheckedChildren(tn.Nodes);
                    if (sCheckChild.Length > 0)
                    {
                        sbNodeString.AppendLine(sCheckChild);
                    }
                }
            }
            catch (System.Exception)
            {
            }
            return sbNodeString.ToString().Trim();
        }

        /// <summary>
        /// Matches the fill methods' signature, so the loader threads can pass them to Invoke with
        /// a server name and a table.
        /// </summary>
        public delegate void MethodInvokerDelegate(string serverName, Hashtable arrData);

        /// <summary>
        /// Draws a 1 px rounded border in a fixed blue-grey around the panel that raised Paint. The
        /// rectangle starts one pixel outside the panel, and DrawRoundedRectangle then shrinks it
        /// by the pen width. For example, a 100 x 50 panel gives (-1,-1,101,51) and then
        /// (0,0,99,49).
        /// </summary>
        private void PanelsPaint(object sender, PaintEventArgs e)
        {
            try
            {
                System.Drawing.Graphics g = e.Graphics;
                System.Drawing.Rectangle r1 = new System.Drawing.Rectangle(-1, -1, (sender as Panel).Width + 1, (sender as Panel).Height + 1);

                System.Drawing.Pen Pen = new System.Drawing.Pen(System.Drawing.Color.FromArgb(120, 150, 166));
                System.Drawing.Graphics rcGraphics = this.CreateGraphics();

                DrawRoundedRectangle(g, r1, 1, Pen, System.Drawing.Color.Transparent);

                Pen.Dispose();
                rcGraphics.Dispose();
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Shrinks the bounds by the pen width, rounded up, so the stroke stays inside them. It
        /// then adds four corner arcs clockwise from the top-left at 180, 270, 0 and 90 degrees,
        /// closes the figure, fills it and outlines it. CornerRadius is used as the arc's width and
        /// height, so a value of 1 gives corners that are almost square.
        /// </summary>
        private void DrawRoundedRectangle(System.Drawing.Graphics gfx, System.Drawing.Rectangle Bounds, int CornerRadius, System.Drawing.Pen DrawPen, System.Drawing.Color FillColor)
        {
            try
            {
                int strokeOffset = Convert.ToInt32(Math.Ceiling(DrawPen.Width));
                Bounds = System.Drawing.Rectangle.Inflate(Bounds, -strokeOffset, -strokeOffset);
                DrawPen.EndCap = DrawPen.StartCap = System.Drawing.Drawing2D.LineCap.Round;

                System.Drawing.Drawing2D.GraphicsPath gfxPath = new System.Drawing.Drawing2D.GraphicsPath();
                gfxPath.AddArc(Bounds.X, Bounds.Y, CornerRadius, CornerRadius, 180, 90);
                gfxPath.AddArc(Bounds.X + Bounds.Width - (CornerRadius), Bounds.Y, CornerRadius, CornerRadius, 270, 90);
                gfxPath.AddArc(Bounds.X + Bounds.Width - (CornerRadius), Bounds.Y + Bounds.Height - (CornerRadius), CornerRadius, CornerRadius, 0, 90);
                gfxPath.AddArc(Bounds.X, Bounds.Y + Bounds.Height - (CornerRadius), CornerRadius, CornerRadius, 90, 90);
                gfxPath.CloseAllFigures();

                gfx.FillPath(new System.Drawing.SolidBrush(FillColor), gfxPath);
                gfx.DrawPath(DrawPen, gfxPath);
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Shows the restore-steps dialog in its false mode only for reading. Its result is
        /// ignored.
        /// </summary>
        private void lblRestoreHints_Click(object sender, EventArgs e)
        {
            ExchangeRestoreSteps objExchRestoreSteps = new ExchangeRestoreSteps(false);
            objExchRestoreSteps.ExchVersion = sExchangeVersion;
            objExchRestoreSteps.ShowDialog();
        }

        /// <summary>
        /// Builds the help tooltip on each click from localized format strings, the backup folder
        /// constant and the product name.
        /// </summary>
        private void pictExchRstHelp_Click(object sender, EventArgs e)
        {
            try
            {
                string strLocalPath = string.Format(IDComponent.AppResource.ToolTips.GetLocalizationString("MSG_HELP_BROWSE_LOCAL"), Constants.EXCH_BACKUP_FOLDER, "Exchange Server ", Util.ProductName);
                toolTip1.ToolTipTitle = string.Format(IDComponent.AppResource.ToolTips.GetLocalizationString("MSG_HELP_TOOLTIP_TITLE"), Constants.EXCH_BACKUP_FOLDER);
                toolTip1.SetToolTip(pictExchRstHelp, strLocalPath);
            }
            catch { }
        }

        /// <summary>
        /// Hovering over an option panel removes every tooltip on toolTip1, so a balloon shown
        /// earlier does not stay on screen.
        /// </summary>
        private void Panels_MouseHover(object sender, EventArgs e)
        {
            toolTip1.RemoveAll();
        }

        /// <summary>
        /// Builds the same suffixed set name as the save and schedule paths and asks for
        /// confirmation. It unchecks the visible selection, then removes the set. Only if the
        /// removal succeeds are the destination and the Save/Delete buttons cleared and the
        /// scheduler told to refresh.
        /// </summary>
        private void btnDeleteBkpset_Click(object sender, System.EventArgs e)
        {
            try
            {
                string bkp = Constants.EXCH_BKPSET;

                if (rbLocalBackup.Checked)
                {
                    bkp += "[Local]";
                }
                else if (rbBothBackup.Checked)
                {
                    bkp += "[Both]";
                }

                if (MessageBoxForm.Show(Util.GetMsg(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_BKPSET_DELETE"), bkp), string.Empty, MessageBoxFormButtons.YesNo) == DialogResult.Yes)
                {
                    if (lvwExchBackup.Visible == true)
                    {
                        foreach (ListViewItem item in lvwExchBackup.m_ListViewControl.CheckedItems)
                        {
                            item.Checked = false;
                        }
                    }
                    else if (tvExchange.Visible == true)
                    {
                        foreach (TreeNode item in tvExchange.Nodes)
                        {
                            item.Checked = false;
                        }
                    }
                    if (util.RemoveBackupSet(bkp, BackupSetType.EXCHANGE_BACKUPSET, ApplicationDetails.UserName))
                    {
                        txtTempLocation.Text = string.Empty;
                        btnDeleteBkpset.Visible = false;
                        btnSaveBkpset.Visible = false;

                        if (RefreshSchedulerScreen != null)
                            RefreshSchedulerScreen();
                    }
                }
            }
            catch (System.Exception)
            {
            }
        }

        /// <summary>
        /// Reports success only. SaveBackupSet has already shown or traced any failure.
        /// </summary>
        private void btnSaveBkpset_Click(object sender, System.EventArgs e)
        {
            if (SaveBackupSet())
            {
                MessageBoxForm.Show(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_BKPSET_SAVE_SUCCESS"));
            }
        }

        /// <summary>
        /// Re-ticks the selection saved by SaveBackupSet. For the tree versions each line, minus
        /// its trailing backslash-line-break, has its two-character prefix and trailing backslash
        /// removed. For example, "F_S\A\G1\DB1" becomes "S\A\G1\DB1", which is walked with
        /// CheckUncheckTree. For 2010 and 2013 each '\b'-separated name checks the first list item
        /// whose text matches exactly. If the file's content is empty, nothing is checked.
        /// </summary>
        private void SetStoredValues()
        {
            string data = string.Empty;
            util.Read_File_ASCII(ApplicationDetails.AppDataPath + "\\" + "IBCOMMON" + "\\", "TmpExchangeBackupSet.txt", ref data);

            string[] arrData = null;
            if (sExchangeVersion == 2003 || sExchangeVersion == 2007||sExchangeVersion==2000)
            {
                arrData = data.Split(new string[] { "\\\r\n" }, StringSplitOptions.RemoveEmptyEntries);

                foreach (string str in arrData)
                {
                    if (str.Length > 2)
                    {
                        CheckUncheckTree(tvExchange.Nodes, str.Substring(2).TrimEnd('\\'));
                    }
                }
            }
            else if (sExchangeVersion == 2010 || sExchangeVersion == 2013)
            {
                arrData = data.Split(new string[] { "\b" }, StringSplitOptions.RemoveEmptyEntries);

                foreach (string item in arrData)
                {
                    var lstItemsToBak = lvwExchBackup.m_ListViewControl.Items.Cast<ListViewItem>().Where(lstItem => item.Equals(lstItem.Text)).FirstOrDefault();

                    if (lstItemsToBak != null)
                    {
                        lstItemsToBak.Checked = true;
                    }
                }
            }

        }


        /// <summary>
        /// Matches the first backslash segment against the nodes at this level, expands the match
        /// and recurses with the rest of the path. At the last segment it checks the node, which
        /// raises AfterCheck. Only the first matching sibling is followed. For example, "S\A\G1"
        /// goes S, then A, then checks G1 and every database under it.
        /// </summary>
        private void CheckUncheckTree(TreeNodeCollection nodes, string text)
        {
            string[] nodevalues = text.Split(new string[] { "\\" }, StringSplitOptions.RemoveEmptyEntries);

            foreach (TreeNode node in nodes)
            {
                if (node.Text.Equals(nodevalues[0]))
                {

                    if (nodevalues.Length > 1)
                    {
                        node.Expand();
                        CheckUncheckTree(node.Nodes, text.Substring(text.IndexOf('\\') + 1));
                        break;
                    }
                    else
                    {
                        node.Checked = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Raised with false when online mode is applied and with true when local mode is applied.
        /// </summary>
        public event EventHandler<VersionInfoArgs> VersionInfoVisibleChanged;

        /// <summary>
        /// The backup modes the radio handlers record in BackupTypeValue.
        /// </summary>
        private enum BackupType
        {
            OnlineBackup,
            LocalBackup,
            Both
        }

        /// <summary>
        /// The online destination loaded in Launch. It is written back when online is selected
        /// again, so a drive root filled in by local mode does not remain.
        /// </summary>
        string strTempBackupLocation = string.Empty;
        /// <summary>
        /// Applies online mode: it switches the label, re-fits the path box between the label and
        /// the browse button, re-enables browsing and restores the saved online destination when
        /// there is one.
        /// </summary>
        private void rbOnlineBackup_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (rbOnlineBackup.Checked == true)
                {
                    BackupTypeValue = BackupType.OnlineBackup;
                    lblTempLocation.Text = UserControls.Utility.LocalizationUtility.GetLocalizationString("LBL_EXCH_ONLINE_BKP_PATH");
                    txtTempLocation.Left = lblTempLocation.Right + 5;
                    txtTempLocation.Width = btnExchBkpFolderBrowse.Left - txtTempLocation.Left - 5;
                    btnExchBkpFolderBrowse.Enabled = true;

                    if (!string.IsNullOrEmpty(strTempBackupLocation))
                    {
                        txtTempLocation.Text = strTempBackupLocation;
                    }

                    if (VersionInfoVisibleChanged != null)
                    {
                        VersionInfoVisibleChanged(this, new VersionInfoArgs(false));
                    }
                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// Acts only when the sender is rbLocalBackup and that button is checked. It switches the
        /// label, re-fits the path box and, when a portable drive is configured, fixes the
        /// destination to that drive's root with browsing disabled.
        /// </summary>
        private void rbLocalBackup_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if ((sender as RadioButton).Name == "rbLocalBackup" && rbLocalBackup.Checked == true)
                {

                    BackupTypeValue = BackupType.LocalBackup;
                    lblTempLocation.Text = UserControls.Utility.LocalizationUtility.GetLocalizationString("LBL_EXCH_LOCAL_BKP_PATH");
                    txtTempLocation.Left = lblTempLocation.Right + 5;
                    txtTempLocation.Width = btnExchBkpFolderBrowse.Left - txtTempLocation.Left - 5;
                    string driveletter = string.Empty;

                    util.ReadUserProfile(ApplicationDetails.AppDataPath + "IBCOMMON\\", IBWININI, ELMERAIDRIVE, "PortableDrive", ref driveletter);
                    if (driveletter.Length > 0)
                    {
                        driveletter = driveletter[0].ToString();
                        txtTempLocation.Text = driveletter + ":\\";
                        btnExchBkpFolderBrowse.Enabled = false;
                    }

                    if (VersionInfoVisibleChanged != null)
                    {
                        VersionInfoVisibleChanged(this, new VersionInfoArgs(true));
                    }
                }
            }
            catch
            {
            }
        }

        private void pictOnlineBkpHelp_Click(object sender, EventArgs e)
        {
            try
            {
                toolTip1.SetToolTip(pictOnlineBkpHelp, IDComponent.AppResource.ToolTips.GetLocalizationString("MSG_ADV_ONLINE_BKP"));
            }
            catch { }
        }

        private void pictLocalBkpHelp_Click(object sender, EventArgs e)
        {
            try
            {
                toolTip1.SetToolTip(pictLocalBkpHelp, IDComponent.AppResource.ToolTips.GetLocalizationString("MSG_ADV_LOCAL_BKP"));
            }
            catch { }
        }

        /// <summary>
        /// Sets the backup destination from a folder dialog. The box is read-only, so this and the
        /// profile reads are the only ways it changes.
        /// </summary>
        private void btnExchBkpFolderBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                UserControls.LocalFolderBrowseDialog objFolderSelection = new UserControls.LocalFolderBrowseDialog();
                objFolderSelection.Caption = UserControls.Utility.LocalizationUtility.GetLocalizationString("MSG_SEL_LOCAL_DIR");
                if (objFolderSelection.ShowDialog() == DialogResult.OK)
                {
                    txtTempLocation.Text = objFolderSelection.SelectedFolder;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Keeps prompting until the chosen folder's last path segment equals
        /// ELMERAIDRIVEEXCHBACKUPSET; cancelling the dialog leaves without changes. The folder's
        /// ExchBackupINI.ini then fills the tree or list for the installed version.
        /// </summary>
        private void btnExchRstBkpFolderBrowse_Click(object sender, EventArgs e)
        {
            string strGetDBFolderPath = "", sMacSubStr = "", servername = "", m_ExchMajorVersion = "";
            Hashtable arrData = new Hashtable();
            try
            {

                UserControls.LocalFolderBrowseDialog objFolderSelection = new UserControls.LocalFolderBrowseDialog();
                objFolderSelection.Caption = string.Format(UserControls.Utility.LocalizationUtility.GetLocalizationString("MSG_EXCH_SELECTEXCHBKPFLDR_RESTORE"), ELMERAIDRIVEEXCHBACKUPSET);
                do
                {
                    // Cancelling at any prompt leaves the handler, so the folder box and both
                    // restore views keep their previous contents.
                    if (objFolderSelection.ShowDialog() == DialogResult.OK)
                    {
                        strGetDBFolderPath = objFolderSelection.SelectedFolder;
                    }
                    else
                    {
                        return;
                    }
                    sMacSubStr = strGetDBFolderPath.Trim(new char[] { '\\' });
                    // Takes the text from the last separator to the end and trims the separators.
                    // For example, "D:\Backups\Name" gives "Name". A path ending in a separator
                    // gives an empty string, which never matches, so the prompt repeats.
                    sMacSubStr = strGetDBFolderPath.Substring(strGetDBFolderPath.LastIndexOf(System.IO.Path.DirectorySeparatorChar), strGetDBFolderPath.Length - strGetDBFolderPath.LastIndexOf(System.IO.Path.DirectorySeparatorChar));
                    sMacSubStr = sMacSubStr.Trim(new char[] { System.IO.Path.DirectorySeparatorChar });
                    if (sMacSubStr != ELMERAIDRIVEEXCHBACKUPSET)
                    {
                        MessageBoxForm.Show(string.Format(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_EXCH_SELECTEXCHBKPFLDR_RESTORE"), ELMERAIDRIVEEXCHBACKUPSET));
                    }

                } while (sMacSubStr != ELMERAIDRIVEEXCHBACKUPSET);
                txtExchBkpDir.Text = objFolderSelection.SelectedFolder;
                strGetDBFolderPath = strGetDBFolderPath + "\\ExchBackupINI.ini";

                // Both restore views are cleared before filling, because FillExchangeListView only
                // appends items.
                this.lvwExchRestore.m_ListViewControl.Items.Clear();
                this.tvExchRestore.Nodes.Clear();
                ExchangeServer objExchResTreeFill = new ExchangeServer();

                // Reads the server name, the major version and the table that the tree or list
                // fill methods below expect.
                objExchResTreeFill.ReadExchnageBackupIni(strGetDBFolderPath, ref servername, ref m_ExchMajorVersion, ref arrData);
                if (sExchangeVersion == 2003 || sExchangeVersion == 2007 || sExchangeVersion == 2000)
                {
                    FillExchangeRestoreTreeView(servername, arrData);
                }

                else if (sExchangeVersion == 2010 || sExchangeVersion == 2013)
                {
                    FillExchangeListView(servername, arrData);
                }
            }
            catch { }
        }

        /// <summary>
        /// Sets the temp location that tree-version restores require.
        /// </summary>
        private void btnExchRestTempLocBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                UserControls.LocalFolderBrowseDialog objFolderSelection = new UserControls.LocalFolderBrowseDialog();
                objFolderSelection.Caption = UserControls.Utility.LocalizationUtility.GetLocalizationString("MSG_EXCH_SELECTTEMPLOC_RESTORE");
                if (objFolderSelection.ShowDialog() == DialogResult.OK)
                {
                    txtExchTmpLoc.Text = objFolderSelection.SelectedFolder;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Disposes the designer container, which owns toolTip1, before the base control disposes
        /// its child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-generated layout. Launch and the radio handlers move and resize many of these
        /// controls afterwards, so the positions here are starting values. Both trees share the
        /// same AfterCheck handler, and the Both radio button starts hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExchangeServerControl));
            this.pnlExchngBakup = new System.Windows.Forms.Panel();
            this.btnExchBkpFolderBrowse = new UserControls.CustomButton();
            this.pnlBackupOptions = new UserControls.BufferedPanel();
            this.pictOnlineBkpHelp = new System.Windows.Forms.PictureBox();
            this.pictLocalBkpHelp = new System.Windows.Forms.PictureBox();
            this.rbBothBackup = new System.Windows.Forms.RadioButton();
            this.rbLocalBackup = new System.Windows.Forms.RadioButton();
            this.rbOnlineBackup = new System.Windows.Forms.RadioButton();
            this.btnSaveBkpset = new UserControls.CustomButton();
            this.btnDeleteBkpset = new UserControls.CustomButton();
            this.btnExchBkpSchNow = new UserControls.CustomButton();
            this.lblExchName = new System.Windows.Forms.Label();
            this.LBLSELECTSTOREMAILBOX = new System.Windows.Forms.Label();
            this.lblTempLocation = new System.Windows.Forms.Label();
            this.txtTempLocation = new System.Windows.Forms.TextBox();
            this.lvwExchBackup = new UserControls.ListViewControl();
            this.tvExchange = new System.Windows.Forms.TreeView();
            this.pnlExchngRestore = new System.Windows.Forms.Panel();
            this.lblRestoreHints = new System.Windows.Forms.Label();
            this.lblRestoreProgress = new System.Windows.Forms.Label();
            this.btnExchRestore = new UserControls.CustomButton();
            this.pnlExchRestLocal = new System.Windows.Forms.Panel();
            this.btnExchRstBkpFolderBrowse = new UserControls.CustomButton();
            this.pictExchRstHelp = new System.Windows.Forms.PictureBox();
            this.pnlSelectTempLoc = new System.Windows.Forms.Panel();
            this.btnExchRestTempLocBrowse = new UserControls.CustomButton();
            this.lblMSExchServer = new System.Windows.Forms.Label();
            this.lblSelectTempLoc = new System.Windows.Forms.Label();
            this.txtExchTmpLoc = new System.Windows.Forms.TextBox();
            this.txtExchBkpDir = new System.Windows.Forms.TextBox();
            this.lblSelBkpFolderRest = new System.Windows.Forms.Label();
            this.LBLSELFOLDERMAILBOX = new System.Windows.Forms.Label();
            this.lvwExchRestore = new UserControls.ListViewControl();
            this.tvExchRestore = new System.Windows.Forms.TreeView();
            this.lblNote = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.pnlExchngBakup.SuspendLayout();
            this.pnlBackupOptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictOnlineBkpHelp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictLocalBkpHelp)).BeginInit();
            this.pnlExchngRestore.SuspendLayout();
            this.pnlExchRestLocal.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictExchRstHelp)).BeginInit();
            this.pnlSelectTempLoc.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlExchngBakup
            // 
            this.pnlExchngBakup.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlExchngBakup.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(239)))), ((int)(((byte)(246)))));
            this.pnlExchngBakup.Controls.Add(this.btnExchBkpFolderBrowse);
            this.pnlExchngBakup.Controls.Add(this.pnlBackupOptions);
            this.pnlExchngBakup.Controls.Add(this.btnSaveBkpset);
            this.pnlExchngBakup.Controls.Add(this.btnDeleteBkpset);
            this.pnlExchngBakup.Controls.Add(this.btnExchBkpSchNow);
            this.pnlExchngBakup.Controls.Add(this.lblExchName);
            this.pnlExchngBakup.Controls.Add(this.LBLSELECTSTOREMAILBOX);
            this.pnlExchngBakup.Controls.Add(this.lblTempLocation);
            this.pnlExchngBakup.Controls.Add(this.txtTempLocation);
            this.pnlExchngBakup.Controls.Add(this.lvwExchBackup);
            this.pnlExchngBakup.Controls.Add(this.tvExchange);
            this.pnlExchngBakup.Location = new System.Drawing.Point(14, 9);
            this.pnlExchngBakup.Name = "pnlExchngBakup";
            this.pnlExchngBakup.Size = new System.Drawing.Size(677, 453);
            this.pnlExchngBakup.TabIndex = 2;
            // 
            // btnExchBkpFolderBrowse
            // 
            this.btnExchBkpFolderBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExchBkpFolderBrowse.BackColor = System.Drawing.Color.Transparent;
            this.btnExchBkpFolderBrowse.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(62)))), ((int)(((byte)(143)))));
            this.btnExchBkpFolderBrowse.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(183)))), ((int)(((byte)(28)))));
            this.btnExchBkpFolderBrowse.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.btnExchBkpFolderBrowse.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.btnExchBkpFolderBrowse.FlatAppearance.BorderSize = 0;
            this.btnExchBkpFolderBrowse.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnExchBkpFolderBrowse.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnExchBkpFolderBrowse.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnExchBkpFolderBrowse.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnExchBkpFolderBrowse.ForeColor = System.Drawing.Color.White;
            this.btnExchBkpFolderBrowse.Location = new System.Drawing.Point(637, 326);
            this.btnExchBkpFolderBrowse.Name = "btnExchBkpFolderBrowse";
            this.btnExchBkpFolderBrowse.Size = new System.Drawing.Size(32, 22);
            this.btnExchBkpFolderBrowse.TabIndex = 113;
            this.btnExchBkpFolderBrowse.Text = ". . .";
            this.btnExchBkpFolderBrowse.UseVisualStyleBackColor = false;
            this.btnExchBkpFolderBrowse.Click += new System.EventHandler(this.btnExchBkpFolderBrowse_Click);
            // 
            // pnlBackupOptions
            // 
            this.pnlBackupOptions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlBackupOptions.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(206)))), ((int)(((byte)(214)))), ((int)(((byte)(228)))));
            this.pnlBackupOptions.Controls.Add(this.pictOnlineBkpHelp);
            this.pnlBackupOptions.Controls.Add(this.pictLocalBkpHelp);
            this.pnlBackupOptions.Controls.Add(this.rbBothBackup);
            this.pnlBackupOptions.Controls.Add(this.rbLocalBackup);
            this.pnlBackupOptions.Controls.Add(this.rbOnlineBackup);
            this.pnlBackupOptions.Location = new System.Drawing.Point(25, 362);
            this.pnlBackupOptions.Name = "pnlBackupOptions";
            this.pnlBackupOptions.Size = new System.Drawing.Size(626, 29);
            this.pnlBackupOptions.TabIndex = 112;
            this.pnlBackupOptions.MouseHover += new System.EventHandler(this.Panels_MouseHover);
            // 
            // pictOnlineBkpHelp
            // 
            this.pictOnlineBkpHelp.BackColor = System.Drawing.Color.Transparent;
            this.pictOnlineBkpHelp.Image = ((System.Drawing.Image)(resources.GetObject("pictOnlineBkpHelp.Image")));
            this.pictOnlineBkpHelp.Location = new System.Drawing.Point(112, 8);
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
            this.pictLocalBkpHelp.Location = new System.Drawing.Point(347, 8);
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
            this.rbBothBackup.Location = new System.Drawing.Point(570, 6);
            this.rbBothBackup.Name = "rbBothBackup";
            this.rbBothBackup.Size = new System.Drawing.Size(47, 17);
            this.rbBothBackup.TabIndex = 4;
            this.rbBothBackup.Text = "Both";
            this.rbBothBackup.UseVisualStyleBackColor = true;
            this.rbBothBackup.Visible = false;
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
            this.rbLocalBackup.CheckedChanged += new System.EventHandler(this.rbLocalBackup_CheckedChanged);
            // 
            // rbOnlineBackup
            // 
            this.rbOnlineBackup.AutoSize = true;
            this.rbOnlineBackup.Checked = true;
            this.rbOnlineBackup.Location = new System.Drawing.Point(11, 6);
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
            this.btnSaveBkpset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnSaveBkpset.AutoSize = true;
            this.btnSaveBkpset.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnSaveBkpset.BackColor = System.Drawing.Color.Transparent;
            this.btnSaveBkpset.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnSaveBkpset.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(62)))), ((int)(((byte)(143)))));
            this.btnSaveBkpset.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(183)))), ((int)(((byte)(28)))));
            this.btnSaveBkpset.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.btnSaveBkpset.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.btnSaveBkpset.FlatAppearance.BorderSize = 0;
            this.btnSaveBkpset.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnSaveBkpset.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnSaveBkpset.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSaveBkpset.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.btnSaveBkpset.ForeColor = System.Drawing.SystemColors.Window;
            this.btnSaveBkpset.Location = new System.Drawing.Point(24, 410);
            this.btnSaveBkpset.MinimumSize = new System.Drawing.Size(65, 27);
            this.btnSaveBkpset.Name = "btnSaveBkpset";
            this.btnSaveBkpset.Size = new System.Drawing.Size(65, 27);
            this.btnSaveBkpset.TabIndex = 102;
            this.btnSaveBkpset.Text = "&Save";
            this.btnSaveBkpset.UseVisualStyleBackColor = false;
            this.btnSaveBkpset.Visible = false;
            this.btnSaveBkpset.Click += new System.EventHandler(this.btnSaveBkpset_Click);
            // 
            // btnDeleteBkpset
            // 
            this.btnDeleteBkpset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnDeleteBkpset.AutoSize = true;
            this.btnDeleteBkpset.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnDeleteBkpset.BackColor = System.Drawing.Color.Transparent;
            this.btnDeleteBkpset.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(62)))), ((int)(((byte)(143)))));
            this.btnDeleteBkpset.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(183)))), ((int)(((byte)(28)))));
            this.btnDeleteBkpset.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.btnDeleteBkpset.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.btnDeleteBkpset.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(230)))), ((int)(((byte)(241)))));
            this.btnDeleteBkpset.FlatAppearance.BorderSize = 0;
            this.btnDeleteBkpset.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnDeleteBkpset.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnDeleteBkpset.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDeleteBkpset.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnDeleteBkpset.ForeColor = System.Drawing.SystemColors.Window;
            this.btnDeleteBkpset.Location = new System.Drawing.Point(94, 410);
            this.btnDeleteBkpset.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.btnDeleteBkpset.MinimumSize = new System.Drawing.Size(120, 27);
            this.btnDeleteBkpset.Name = "btnDeleteBkpset";
            this.btnDeleteBkpset.Size = new System.Drawing.Size(120, 27);
            this.btnDeleteBkpset.TabIndex = 101;
            this.btnDeleteBkpset.Text = "&Delete Backupset";
            this.btnDeleteBkpset.UseVisualStyleBackColor = false;
            this.btnDeleteBkpset.Visible = false;
            this.btnDeleteBkpset.Click += new System.EventHandler(this.btnDeleteBkpset_Click);
            // 
            // btnExchBkpSchNow
            // 
            this.btnExchBkpSchNow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExchBkpSchNow.AutoSize = true;
            this.btnExchBkpSchNow.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnExchBkpSchNow.BackColor = System.Drawing.Color.Transparent;
            this.btnExchBkpSchNow.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(62)))), ((int)(((byte)(143)))));
            this.btnExchBkpSchNow.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(183)))), ((int)(((byte)(28)))));
            this.btnExchBkpSchNow.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.btnExchBkpSchNow.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.btnExchBkpSchNow.FlatAppearance.BorderSize = 0;
            this.btnExchBkpSchNow.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnExchBkpSchNow.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnExchBkpSchNow.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnExchBkpSchNow.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnExchBkpSchNow.ForeColor = System.Drawing.SystemColors.Window;
            this.btnExchBkpSchNow.Location = new System.Drawing.Point(545, 412);
            this.btnExchBkpSchNow.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.btnExchBkpSchNow.MinimumSize = new System.Drawing.Size(110, 27);
            this.btnExchBkpSchNow.Name = "btnExchBkpSchNow";
            this.btnExchBkpSchNow.Size = new System.Drawing.Size(110, 27);
            this.btnExchBkpSchNow.TabIndex = 87;
            this.btnExchBkpSchNow.Text = "Schedule &Now";
            this.btnExchBkpSchNow.UseVisualStyleBackColor = true;
            this.btnExchBkpSchNow.Click += new System.EventHandler(this.btnExchBkpSchNow_Click);
            // 
            // lblExchName
            // 
            this.lblExchName.AutoSize = true;
            this.lblExchName.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblExchName.Location = new System.Drawing.Point(22, 47);
            this.lblExchName.Name = "lblExchName";
            this.lblExchName.Size = new System.Drawing.Size(128, 15);
            this.lblExchName.TabIndex = 82;
            this.lblExchName.Text = "MS Exchange Server:";
            // 
            // LBLSELECTSTOREMAILBOX
            // 
            this.LBLSELECTSTOREMAILBOX.AutoSize = true;
            this.LBLSELECTSTOREMAILBOX.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.LBLSELECTSTOREMAILBOX.Location = new System.Drawing.Point(22, 21);
            this.LBLSELECTSTOREMAILBOX.Name = "LBLSELECTSTOREMAILBOX";
            this.LBLSELECTSTOREMAILBOX.Size = new System.Drawing.Size(451, 15);
            this.LBLSELECTSTOREMAILBOX.TabIndex = 84;
            this.LBLSELECTSTOREMAILBOX.Text = "Select the Public Folder Store / Mailbox stores to be backed up to your account";
            // 
            // lblTempLocation
            // 
            this.lblTempLocation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblTempLocation.AutoSize = true;
            this.lblTempLocation.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblTempLocation.Location = new System.Drawing.Point(23, 330);
            this.lblTempLocation.Name = "lblTempLocation";
            this.lblTempLocation.Size = new System.Drawing.Size(217, 15);
            this.lblTempLocation.TabIndex = 81;
            this.lblTempLocation.Text = "Exchange Server local backup location";
            // 
            // txtTempLocation
            // 
            this.txtTempLocation.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTempLocation.BackColor = System.Drawing.Color.White;
            this.txtTempLocation.Location = new System.Drawing.Point(238, 328);
            this.txtTempLocation.Name = "txtTempLocation";
            this.txtTempLocation.ReadOnly = true;
            this.txtTempLocation.Size = new System.Drawing.Size(403, 20);
            this.txtTempLocation.TabIndex = 80;
            // 
            // lvwExchBackup
            // 
            this.lvwExchBackup.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvwExchBackup.ChkSelectAll = false;
            this.lvwExchBackup.EnableDynamicColumns = true;
            this.lvwExchBackup.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lvwExchBackup.IsSorting = false;
            this.lvwExchBackup.Location = new System.Drawing.Point(25, 68);
            this.lvwExchBackup.Name = "lvwExchBackup";
            this.lvwExchBackup.Size = new System.Drawing.Size(626, 250);
            this.lvwExchBackup.TabIndex = 88;
            // 
            // tvExchange
            // 
            this.tvExchange.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tvExchange.CheckBoxes = true;
            this.tvExchange.Location = new System.Drawing.Point(25, 68);
            this.tvExchange.Name = "tvExchange";
            this.tvExchange.Size = new System.Drawing.Size(626, 250);
            this.tvExchange.TabIndex = 79;
            this.tvExchange.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.tvExchange_AfterCheck);
            // 
            // pnlExchngRestore
            // 
            this.pnlExchngRestore.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlExchngRestore.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(239)))), ((int)(((byte)(246)))));
            this.pnlExchngRestore.Controls.Add(this.lblRestoreHints);
            this.pnlExchngRestore.Controls.Add(this.lblRestoreProgress);
            this.pnlExchngRestore.Controls.Add(this.btnExchRestore);
            this.pnlExchngRestore.Controls.Add(this.pnlExchRestLocal);
            this.pnlExchngRestore.Location = new System.Drawing.Point(14, 9);
            this.pnlExchngRestore.Name = "pnlExchngRestore";
            this.pnlExchngRestore.Size = new System.Drawing.Size(677, 453);
            this.pnlExchngRestore.TabIndex = 3;
            // 
            // lblRestoreHints
            // 
            this.lblRestoreHints.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblRestoreHints.AutoSize = true;
            this.lblRestoreHints.BackColor = System.Drawing.Color.Transparent;
            this.lblRestoreHints.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblRestoreHints.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblRestoreHints.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(56)))), ((int)(((byte)(143)))), ((int)(((byte)(201)))));
            this.lblRestoreHints.Location = new System.Drawing.Point(19, 404);
            this.lblRestoreHints.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblRestoreHints.Name = "lblRestoreHints";
            this.lblRestoreHints.Size = new System.Drawing.Size(92, 14);
            this.lblRestoreHints.TabIndex = 97;
            this.lblRestoreHints.Text = "How to Restore";
            this.lblRestoreHints.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblRestoreHints.Click += new System.EventHandler(this.lblRestoreHints_Click);
            // 
            // lblRestoreProgress
            // 
            this.lblRestoreProgress.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblRestoreProgress.AutoSize = true;
            this.lblRestoreProgress.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRestoreProgress.ForeColor = System.Drawing.Color.Red;
            this.lblRestoreProgress.Location = new System.Drawing.Point(23, 424);
            this.lblRestoreProgress.Name = "lblRestoreProgress";
            this.lblRestoreProgress.Size = new System.Drawing.Size(266, 15);
            this.lblRestoreProgress.TabIndex = 96;
            this.lblRestoreProgress.Text = "Restore operation is in progress, please wait ...";
            this.lblRestoreProgress.Visible = false;
            // 
            // btnExchRestore
            // 
            this.btnExchRestore.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExchRestore.AutoSize = true;
            this.btnExchRestore.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnExchRestore.BackColor = System.Drawing.Color.Transparent;
            this.btnExchRestore.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(62)))), ((int)(((byte)(143)))));
            this.btnExchRestore.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(183)))), ((int)(((byte)(28)))));
            this.btnExchRestore.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.btnExchRestore.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.btnExchRestore.FlatAppearance.BorderSize = 0;
            this.btnExchRestore.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnExchRestore.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnExchRestore.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnExchRestore.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnExchRestore.ForeColor = System.Drawing.SystemColors.Window;
            this.btnExchRestore.Location = new System.Drawing.Point(576, 400);
            this.btnExchRestore.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.btnExchRestore.MinimumSize = new System.Drawing.Size(80, 27);
            this.btnExchRestore.Name = "btnExchRestore";
            this.btnExchRestore.Size = new System.Drawing.Size(80, 27);
            this.btnExchRestore.TabIndex = 91;
            this.btnExchRestore.Text = "&Restore";
            this.btnExchRestore.UseVisualStyleBackColor = true;
            this.btnExchRestore.Click += new System.EventHandler(this.btnExchRestore_Click);
            // 
            // pnlExchRestLocal
            // 
            this.pnlExchRestLocal.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlExchRestLocal.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(239)))), ((int)(((byte)(246)))));
            this.pnlExchRestLocal.Controls.Add(this.btnExchRstBkpFolderBrowse);
            this.pnlExchRestLocal.Controls.Add(this.pictExchRstHelp);
            this.pnlExchRestLocal.Controls.Add(this.pnlSelectTempLoc);
            this.pnlExchRestLocal.Controls.Add(this.txtExchBkpDir);
            this.pnlExchRestLocal.Controls.Add(this.lblSelBkpFolderRest);
            this.pnlExchRestLocal.Controls.Add(this.LBLSELFOLDERMAILBOX);
            this.pnlExchRestLocal.Controls.Add(this.lvwExchRestore);
            this.pnlExchRestLocal.Controls.Add(this.tvExchRestore);
            this.pnlExchRestLocal.Location = new System.Drawing.Point(2, 0);
            this.pnlExchRestLocal.Name = "pnlExchRestLocal";
            this.pnlExchRestLocal.Size = new System.Drawing.Size(677, 404);
            this.pnlExchRestLocal.TabIndex = 85;
            this.pnlExchRestLocal.MouseHover += new System.EventHandler(this.Panels_MouseHover);
            // 
            // btnExchRstBkpFolderBrowse
            // 
            this.btnExchRstBkpFolderBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExchRstBkpFolderBrowse.BackColor = System.Drawing.Color.Transparent;
            this.btnExchRstBkpFolderBrowse.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(62)))), ((int)(((byte)(143)))));
            this.btnExchRstBkpFolderBrowse.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(183)))), ((int)(((byte)(28)))));
            this.btnExchRstBkpFolderBrowse.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.btnExchRstBkpFolderBrowse.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.btnExchRstBkpFolderBrowse.FlatAppearance.BorderSize = 0;
            this.btnExchRstBkpFolderBrowse.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnExchRstBkpFolderBrowse.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnExchRstBkpFolderBrowse.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnExchRstBkpFolderBrowse.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnExchRstBkpFolderBrowse.ForeColor = System.Drawing.Color.White;
            this.btnExchRstBkpFolderBrowse.Location = new System.Drawing.Point(640, 60);
            this.btnExchRstBkpFolderBrowse.Name = "btnExchRstBkpFolderBrowse";
            this.btnExchRstBkpFolderBrowse.Size = new System.Drawing.Size(32, 22);
            this.btnExchRstBkpFolderBrowse.TabIndex = 114;
            this.btnExchRstBkpFolderBrowse.Text = ". . .";
            this.btnExchRstBkpFolderBrowse.UseVisualStyleBackColor = false;
            this.btnExchRstBkpFolderBrowse.Click += new System.EventHandler(this.btnExchRstBkpFolderBrowse_Click);
            // 
            // pictExchRstHelp
            // 
            this.pictExchRstHelp.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pictExchRstHelp.BackColor = System.Drawing.Color.Transparent;
            this.pictExchRstHelp.Image = ((System.Drawing.Image)(resources.GetObject("pictExchRstHelp.Image")));
            this.pictExchRstHelp.Location = new System.Drawing.Point(650, 40);
            this.pictExchRstHelp.Name = "pictExchRstHelp";
            this.pictExchRstHelp.Size = new System.Drawing.Size(13, 13);
            this.pictExchRstHelp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictExchRstHelp.TabIndex = 89;
            this.pictExchRstHelp.TabStop = false;
            this.pictExchRstHelp.Click += new System.EventHandler(this.pictExchRstHelp_Click);
            // 
            // pnlSelectTempLoc
            // 
            this.pnlSelectTempLoc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlSelectTempLoc.Controls.Add(this.btnExchRestTempLocBrowse);
            this.pnlSelectTempLoc.Controls.Add(this.lblMSExchServer);
            this.pnlSelectTempLoc.Controls.Add(this.lblSelectTempLoc);
            this.pnlSelectTempLoc.Controls.Add(this.txtExchTmpLoc);
            this.pnlSelectTempLoc.Location = new System.Drawing.Point(23, 88);
            this.pnlSelectTempLoc.Name = "pnlSelectTempLoc";
            this.pnlSelectTempLoc.Size = new System.Drawing.Size(647, 60);
            this.pnlSelectTempLoc.TabIndex = 87;
            // 
            // btnExchRestTempLocBrowse
            // 
            this.btnExchRestTempLocBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnExchRestTempLocBrowse.BackColor = System.Drawing.Color.Transparent;
            this.btnExchRestTempLocBrowse.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(62)))), ((int)(((byte)(143)))));
            this.btnExchRestTempLocBrowse.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(183)))), ((int)(((byte)(28)))));
            this.btnExchRestTempLocBrowse.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.btnExchRestTempLocBrowse.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.btnExchRestTempLocBrowse.FlatAppearance.BorderSize = 0;
            this.btnExchRestTempLocBrowse.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnExchRestTempLocBrowse.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnExchRestTempLocBrowse.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnExchRestTempLocBrowse.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnExchRestTempLocBrowse.ForeColor = System.Drawing.Color.White;
            this.btnExchRestTempLocBrowse.Location = new System.Drawing.Point(575, 7);
            this.btnExchRestTempLocBrowse.Name = "btnExchRestTempLocBrowse";
            this.btnExchRestTempLocBrowse.Size = new System.Drawing.Size(32, 22);
            this.btnExchRestTempLocBrowse.TabIndex = 115;
            this.btnExchRestTempLocBrowse.Text = ". . .";
            this.btnExchRestTempLocBrowse.UseVisualStyleBackColor = false;
            this.btnExchRestTempLocBrowse.Click += new System.EventHandler(this.btnExchRestTempLocBrowse_Click);
            // 
            // lblMSExchServer
            // 
            this.lblMSExchServer.AutoSize = true;
            this.lblMSExchServer.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblMSExchServer.Location = new System.Drawing.Point(3, 38);
            this.lblMSExchServer.Name = "lblMSExchServer";
            this.lblMSExchServer.Size = new System.Drawing.Size(128, 15);
            this.lblMSExchServer.TabIndex = 24;
            this.lblMSExchServer.Text = "MS Exchange Server:";
            // 
            // lblSelectTempLoc
            // 
            this.lblSelectTempLoc.AutoSize = true;
            this.lblSelectTempLoc.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblSelectTempLoc.Location = new System.Drawing.Point(147, 10);
            this.lblSelectTempLoc.Name = "lblSelectTempLoc";
            this.lblSelectTempLoc.Size = new System.Drawing.Size(158, 15);
            this.lblSelectTempLoc.TabIndex = 15;
            this.lblSelectTempLoc.Text = "Select local restore location";
            // 
            // txtExchTmpLoc
            // 
            this.txtExchTmpLoc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtExchTmpLoc.BackColor = System.Drawing.Color.White;
            this.txtExchTmpLoc.Location = new System.Drawing.Point(289, 8);
            this.txtExchTmpLoc.Name = "txtExchTmpLoc";
            this.txtExchTmpLoc.ReadOnly = true;
            this.txtExchTmpLoc.Size = new System.Drawing.Size(285, 20);
            this.txtExchTmpLoc.TabIndex = 18;
            // 
            // txtExchBkpDir
            // 
            this.txtExchBkpDir.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtExchBkpDir.BackColor = System.Drawing.Color.White;
            this.txtExchBkpDir.Location = new System.Drawing.Point(351, 61);
            this.txtExchBkpDir.Name = "txtExchBkpDir";
            this.txtExchBkpDir.ReadOnly = true;
            this.txtExchBkpDir.Size = new System.Drawing.Size(285, 20);
            this.txtExchBkpDir.TabIndex = 19;
            // 
            // lblSelBkpFolderRest
            // 
            this.lblSelBkpFolderRest.AutoSize = true;
            this.lblSelBkpFolderRest.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblSelBkpFolderRest.Location = new System.Drawing.Point(23, 64);
            this.lblSelBkpFolderRest.Name = "lblSelBkpFolderRest";
            this.lblSelBkpFolderRest.Size = new System.Drawing.Size(330, 15);
            this.lblSelBkpFolderRest.TabIndex = 16;
            this.lblSelBkpFolderRest.Text = "Select the Exchange Backup folder 'ElmeRaExchbackupset'";
            // 
            // LBLSELFOLDERMAILBOX
            // 
            this.LBLSELFOLDERMAILBOX.AutoSize = true;
            this.LBLSELFOLDERMAILBOX.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.LBLSELFOLDERMAILBOX.Location = new System.Drawing.Point(23, 25);
            this.LBLSELFOLDERMAILBOX.Name = "LBLSELFOLDERMAILBOX";
            this.LBLSELFOLDERMAILBOX.Size = new System.Drawing.Size(486, 15);
            this.LBLSELFOLDERMAILBOX.TabIndex = 17;
            this.LBLSELFOLDERMAILBOX.Text = "Select the Public Folder Store/Mailbox Stores to be restored to your Exchange server";
            // 
            // lvwExchRestore
            // 
            this.lvwExchRestore.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvwExchRestore.ChkSelectAll = false;
            this.lvwExchRestore.EnableDynamicColumns = true;
            this.lvwExchRestore.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lvwExchRestore.IsSorting = false;
            this.lvwExchRestore.Location = new System.Drawing.Point(23, 152);
            this.lvwExchRestore.Name = "lvwExchRestore";
            this.lvwExchRestore.Size = new System.Drawing.Size(630, 239);
            this.lvwExchRestore.TabIndex = 88;
            // 
            // tvExchRestore
            // 
            this.tvExchRestore.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tvExchRestore.CheckBoxes = true;
            this.tvExchRestore.Location = new System.Drawing.Point(23, 152);
            this.tvExchRestore.Name = "tvExchRestore";
            this.tvExchRestore.Size = new System.Drawing.Size(630, 239);
            this.tvExchRestore.TabIndex = 22;
            this.tvExchRestore.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.tvExchange_AfterCheck);
            // 
            // lblNote
            // 
            this.lblNote.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblNote.AutoSize = true;
            this.lblNote.Location = new System.Drawing.Point(28, 249);
            this.lblNote.Name = "lblNote";
            this.lblNote.Size = new System.Drawing.Size(398, 13);
            this.lblNote.TabIndex = 6;
            this.lblNote.Text = "Note:Perform steps 3 and 4 listed above for all databases that need to be restored. ";
            // 
            // label10
            // 
            this.label10.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(28, 270);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(610, 26);
            this.label10.TabIndex = 4;
            this.label10.Text = "Once the above mentioned steps have been performed, it is recommended that you close the 'Exchange Management Console' \r\nbefore initiating the restore operation.";
            // 
            // label9
            // 
            this.label9.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(28, 202);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(572, 26);
            this.label9.TabIndex = 3;
            this.label9.Text = "4. Click the 'Databases' tab from 'Properties' and then enable the option 'This database can be overwritten by a restore'. \r\nNext, click 'Apply' followed by the 'OK' button to confirm the operation.";
            // 
            // label8
            // 
            this.label8.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(28, 170);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(395, 13);
            this.label8.TabIndex = 2;
            this.label8.Text = "3. Right-click the 'Public Folder'/ 'Mailbox' store and choose the 'Properties' option.";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(28, 131);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(562, 13);
            this.label7.TabIndex = 1;
            this.label7.Text = "2. Right-click the 'Public Folder'/ 'Mailbox' store that needs to be restored and choose the 'Dismount Database' option.";
            // 
            // toolTip1
            // 
            this.toolTip1.AutomaticDelay = 3000;
            this.toolTip1.AutoPopDelay = 30000;
            this.toolTip1.InitialDelay = 200;
            this.toolTip1.IsBalloon = true;
            this.toolTip1.ReshowDelay = 200;
            this.toolTip1.ShowAlways = true;
            // 
            // ExchangeServerControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlExchngRestore);
            this.Controls.Add(this.pnlExchngBakup);
            this.Name = "ExchangeServerControl";
            this.Size = new System.Drawing.Size(703, 478);
            this.pnlExchngBakup.ResumeLayout(false);
            this.pnlExchngBakup.PerformLayout();
            this.pnlBackupOptions.ResumeLayout(false);
            this.pnlBackupOptions.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictOnlineBkpHelp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictLocalBkpHelp)).EndInit();
            this.pnlExchngRestore.ResumeLayout(false);
            this.pnlExchngRestore.PerformLayout();
            this.pnlExchRestLocal.ResumeLayout(false);
            this.pnlExchRestLocal.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictExchRstHelp)).EndInit();
            this.pnlSelectTempLoc.ResumeLayout(false);
            this.pnlSelectTempLoc.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Created in InitializeComponent to own non-control components such as toolTip1, and
        /// disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel pnlExchngBakup;
        private System.Windows.Forms.TreeView tvExchange;
        private System.Windows.Forms.Label lblExchName;
        private System.Windows.Forms.Label LBLSELECTSTOREMAILBOX;
        private System.Windows.Forms.Label lblTempLocation;
        private System.Windows.Forms.TextBox txtTempLocation;
        private System.Windows.Forms.Panel pnlExchngRestore;
        private System.Windows.Forms.Panel pnlExchRestLocal;
        private System.Windows.Forms.Label lblMSExchServer;
        private System.Windows.Forms.TextBox txtExchTmpLoc;
        private System.Windows.Forms.TextBox txtExchBkpDir;
        private System.Windows.Forms.Label lblSelectTempLoc;
        private System.Windows.Forms.Label lblSelBkpFolderRest;
        private System.Windows.Forms.Label LBLSELFOLDERMAILBOX;
        private System.Windows.Forms.TreeView tvExchRestore;
        private UserControls.ListViewControl lvwExchRestore;
        private UserControls.ListViewControl lvwExchBackup;
        private System.Windows.Forms.Label lblNote;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Panel pnlSelectTempLoc;
        private System.Windows.Forms.Label lblRestoreProgress;
        private System.Windows.Forms.Label lblRestoreHints;
        private System.Windows.Forms.PictureBox pictExchRstHelp;
        private System.Windows.Forms.ToolTip toolTip1;
        private UserControls.BufferedPanel pnlBackupOptions;
        private System.Windows.Forms.RadioButton rbBothBackup;
        private System.Windows.Forms.RadioButton rbLocalBackup;
        private System.Windows.Forms.RadioButton rbOnlineBackup;
        private System.Windows.Forms.PictureBox pictOnlineBkpHelp;
        private System.Windows.Forms.PictureBox pictLocalBkpHelp;
        private UserControls.CustomButton btnExchBkpSchNow;
        private UserControls.CustomButton btnDeleteBkpset;
        private UserControls.CustomButton btnSaveBkpset;
        private UserControls.CustomButton btnExchRestore;
        private UserControls.CustomButton btnExchBkpFolderBrowse;
        private UserControls.CustomButton btnExchRstBkpFolderBrowse;
        private UserControls.CustomButton btnExchRestTempLocBrowse;
    }
}
