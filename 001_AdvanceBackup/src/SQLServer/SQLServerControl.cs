/*
 * Drives a two-mode panel for SQL Server. In backup mode it lists the server's databases, keeps a
 * running total of the checked ones and saves them with a destination path as a named backup set.
 * In restore mode it collects .dmp files, shows their parsed details for editing and restores them
 * one after another. Launch must run first: it shows the login dialog, keeps server, user and
 * password in fields that every later save, parse and restore uses, and picks which panel is
 * shown. Parse and restore requests go out through TCPClientWrapper, and their replies arrive in
 * Instance_MessageReceived. That handler appends to dmpDetailsList and the restore list in the
 * same order and releases the wait in RestoreDB, which runs on a BackgroundWorker.
 */
#region NameSpaces
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Collections;
using System.Diagnostics;
using System.ComponentModel;
using System.Collections.Generic;

using IDComponent;
using IDComponent.TCP;
using IDComponent.Utility;
using IDComponent.AppResource;
using IDComponent.AdvanceBackup.SQLUserDefinedTypes;


using UserControls;
using UserControls.Utility;
#endregion

namespace AdvanceBackup.SQLServer
{
    /// <summary>
    /// User control class for SQL database backup and restore frame
    /// </summary>
    public partial class SQLServerControl : UserControl
    {
        #region IB entries
        /// <summary>
        /// Resource values loaded in the constructor and passed as file, folder and key arguments
        /// to util.ReadUserProfile when the account type and the portable drive are read.
        /// </summary>
        private string IBWINIDRIVEINI = string.Empty;
        private string ELMERAIDRIVE = string.Empty;
        private string IBWINSERVERINI = string.Empty;
        private string IBCOMMON = string.Empty;
        #endregion

        #region Class Variables / Properties

        private enum BackupType
        {
            OnlineBackup = 0,
            LocalBackup,
            Both
        }
        /// <summary>
        /// Destination taken from a saved online backup set by LoadSQLBkpSetContent;
        /// rbOnlineBackup_CheckedChanged puts it back in the destination box when the user returns
        /// to online mode after the local handler replaced it with a drive root.
        /// </summary>
        private string strTempBackupLocation = string.Empty;
        /// <summary>
        /// Set by RestoreDB to the IBCOMMON folder under the application data path; it is used to
        /// delete old logs and is passed in the restore parameters ahead of the log file names.
        /// </summary>
        private string AppPath = string.Empty;
        /// <summary>
        /// Must be set by the host before Launch, because its data path, exe path and user name
        /// build every file path and every Util instance in this class.
        /// </summary>
        public AppDetails ApplicationDetails
        {
            get;
            set;
        }

        /// <summary>
        /// True from a Restore click until the worker completes or the server stops; Launch and
        /// Reset clear it.
        /// </summary>
        public bool IsRestoreInProgress
        {
            get;
            set;
        }

        /// <summary>
        /// Raised for each parsed DMP reply, lowered for each removed file and zeroed by Reset, so
        /// it follows the number of rows added to the restore list.
        /// </summary>
        private int nGlobalindex = 0;               // initialise a counter for DB / DMP listing.
        /// <summary>
        /// Row whose details are currently in the text boxes; the selection handler skips reloading
        /// when this row is picked again, and reselects it when an empty database name must be
        /// filled in first.
        /// </summary>
        private int selectedIndex = 0;              // initialise selectedIndex for DB / DMP listing.
        /// <summary>
        /// Running byte total kept by the ItemCheck handler; Launch zeroes it before the database
        /// list is filled.
        /// </summary>
        private long bkpSize = 0;                   // initialise bkpSize for database backup selection.
        private BackupType BackupTypeValue;
        /// <summary>
        /// Holds the backup destination on the backup panel: SaveBackupSet stores it as LocalPath
        /// and CheckIsSpaceAvailable takes its drive letter from it.
        /// </summary>
        public TextBox txtbox_RestoreDestination;   // textbox to store the output directory path for database.

        #region SQL Server related infomation
        /// <summary>
        /// Filled from the login dialog in Launch and sent with every parse and restore request;
        /// SaveBackupSet writes the password only in encrypted form.
        /// </summary>
        private string m_strServerName;
        private string m_strUserName;
        private string m_strPassword;
        #endregion

        #region Strings for command line
        string IB_ID_SQLDBLISTEXE = ResourceDictionary.Resources.GetResource("IB_ID_SQLDBLISTEXE");
        string IB_ID_SQLBACKUPEXE = ResourceDictionary.Resources.GetResource("IB_ID_SQLBACKUPEXE");
        #endregion

        #region Strings for Log File
        /// <summary>
        /// File names handed to the restore in its parameters; ErrorLog is also deleted before the
        /// run and again before each file.
        /// </summary>
        private string TraceFile = "SQLAttachTraceFile.txt";
        private string OutputLog = "SQLAttachLog.txt";
        private string ErrorLog = "SQLErrorAttachFile.txt";
        #endregion

        /// <summary>
        /// Used to store SQL backup database details
        /// </summary>
        private BackgroundWorker bgWorkerRestore;
        /// <summary>
        /// Parsed details per DMP file, kept in the same order as the restore list rows because the
        /// selection handler looks entries up by row index; Launch creates it in restore mode.
        /// </summary>
        private List<DMPDetails> dmpDetailsList;
        private IDComponent.Utility.Util util;
        private LocalFolderBrowseDialog folderBrowserDialog1;
        /// <summary>
        /// bRevertSelection is set when the database name box is left empty and makes the selection
        /// handler snap back to the previous row; bLoading suspends that while RemoveDMPFile
        /// selects a neighbouring row.
        /// </summary>
        private bool bLoading = false;
        private bool bRevertSelection = false;
        private bool bIsRSyncUser = false;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor for User control class.
        /// </summary>
        public SQLServerControl()
        {
            InitializeComponent();
            // One worker is reused for every restore; its progress reports need
            // WorkerReportsProgress, which UpdateProgress relies on.
            bgWorkerRestore = new BackgroundWorker();
            bgWorkerRestore.DoWork += new DoWorkEventHandler(bgWorkerRestore_DoWork);
            bgWorkerRestore.ProgressChanged += new ProgressChangedEventHandler(bgWorkerRestore_ProgressChanged);
            bgWorkerRestore.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgWorkerRestore_RunWorkerCompleted);
            bgWorkerRestore.WorkerReportsProgress = true;

            #region Loading IB Entries
            // Resource lookups done once here and reused by Launch and the local-backup handler.
            IBWINIDRIVEINI = ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");
            ELMERAIDRIVE = ResourceDictionary.Resources.GetResource("ELMERAIDRIVE");
            IBWINSERVERINI = ResourceDictionary.Resources.GetResource("IBWINSERVERINI");
            IBCOMMON = ResourceDictionary.Resources.GetResource("IBCOMMON");
            #endregion
        }
        #endregion
        #region ListView Events
        /// <summary>
        /// Delete removes the selected DMP file after confirmation; Launch turns MultiSelect off,
        /// so at most one index is visited.
        /// </summary>
        void m_ListViewControl_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyData == Keys.Delete && lvwRstDatabases.m_ListViewControl.SelectedItems.Count > 0)
                {
                    foreach (int index in lvwRstDatabases.m_ListViewControl.SelectedIndices)
                    {
                        RemoveDMPFile(index);
                    }
                }
            }
            catch (Exception)
            { }
        }
        void m_ListViewControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // An empty selection occurs when a row is deselected, for example by
                // txtDatabaseName_Leave; picking the same row again leaves the text boxes as they
                // are.
                if (lvwRstDatabases.m_ListViewControl.SelectedItems.Count == 0 || lvwRstDatabases.m_ListViewControl.SelectedIndices[0] == selectedIndex)
                    return;

                // While an empty database name is pending, the previous row is selected again and
                // the name box gets focus, so the user cannot move on without a name.
                if (!bLoading && bRevertSelection)
                {
                    lvwRstDatabases.m_ListViewControl.Items[selectedIndex].Selected = true;
                    txtDatabaseName.Focus();
                    return;
                }

                string sDMPDataPath, sDMPLogPath, sRstDataBaseName, sRstDataPath, sRstLogPath, sDMPName;
                // Rows and dmpDetailsList entries share indices because both are appended by the
                // same reply and removed together in RemoveDMPFile.
                sDMPDataPath = dmpDetailsList[lvwRstDatabases.m_ListViewControl.SelectedItems[0].Index].sDMPDataPath;
                sDMPLogPath = dmpDetailsList[lvwRstDatabases.m_ListViewControl.SelectedItems[0].Index].sDMPLogPath;
                sRstDataBaseName = dmpDetailsList[lvwRstDatabases.m_ListViewControl.SelectedItems[0].Index].sRstDataBaseName;
                sRstDataPath = dmpDetailsList[lvwRstDatabases.m_ListViewControl.SelectedItems[0].Index].sRstDataPath;
                sRstLogPath = dmpDetailsList[lvwRstDatabases.m_ListViewControl.SelectedItems[0].Index].sRstLogPath;
                sDMPName = dmpDetailsList[lvwRstDatabases.m_ListViewControl.SelectedItems[0].Index].sDMPName;

                txtDataFileName.Text = sDMPDataPath;
                txtLogFileName.Text = sDMPLogPath;
                // Stored names may carry square brackets, which are stripped for editing, e.g.
                // "[Sales]" is shown as "Sales".
                if (sRstDataBaseName != null)
                    txtDatabaseName.Text = sRstDataBaseName.TrimStart('[').TrimEnd(']');

                if (sRstDataPath != null)
                {
                    // Only the folder is shown: "D:\Data\Sales.mdf" becomes "D:\Data". Paths saved
                    // by SaveDatabaseDetails end with a backslash, so "D:\Data\" also comes back
                    // as "D:\Data".
                    txtRstDataFileName.Text = sRstDataPath.Substring(0, sRstDataPath.LastIndexOf('\\'));
                }

                if (!string.IsNullOrEmpty(sRstLogPath))
                {
                    txtRstLogFileName.Text = sRstLogPath.Substring(0, sRstLogPath.LastIndexOf('\\'));
                }

                // Shows just the file name, e.g. "C:\Bk\[Sales].dmp" shows "[Sales].dmp".
                lblDMPFileName.Text = sDMPName.Substring(sDMPName.LastIndexOf("\\") + 1);
                // Remembered so a repeat pick of this row is ignored and a pending revert knows
                // where to go.
                selectedIndex = lvwRstDatabases.m_ListViewControl.SelectedIndices[0];
            }
            catch (Exception ex)
            {
                Util util = new Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);
                util.Write_Trace("m_ListViewControl_SelectedIndexChanged. Reason : " + ex.ToString());
            }
        }
        /// <summary>
        /// Triggers When an entry in the List View is Checked/Unchecked
        /// Is Used to find out the total size of databases selected for backup.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void m_ListViewControl_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            try
            {
                long SelectedDBsize = 0;
                // The size column holds text made by Util.FormatSize, so it is converted back to
                // bytes; the total is only as precise as that text.
                SelectedDBsize = IDComponent.Utility.Util.GetSizeinBytes(lvwBkpDatabases.m_ListViewControl.Items[e.Index].SubItems[1].Text);
                // ItemCheck fires before the check state changes, so NewValue is the state being
                // entered; checking 2 MB and 3 MB and then unchecking the first leaves 3 MB.
                if (e.NewValue == CheckState.Checked)
                    bkpSize += SelectedDBsize;
                else if (e.NewValue == CheckState.Unchecked)
                    bkpSize -= SelectedDBsize;

                lblBkpSizeValue.Text = IDComponent.Utility.Util.FormatSize(bkpSize);
                // The value is kept right-aligned with the list and its caption 5 pixels to its
                // left, since the text width changes with the total.
                lblBkpSizeValue.Left = lvwBkpDatabases.Right - lblBkpSizeValue.Width;
                lblBkpSize.Left = lblBkpSizeValue.Left - lblBkpSize.Width - 5;
                // Processes pending window messages so the new total is painted even while many
                // rows are checked in one loop, as LoadSQLBkpSetContent does.
                Application.DoEvents();
            }
            catch (Exception ex)
            {
                IDComponent.Utility.Util util = new IDComponent.Utility.Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);
                util.Write_Trace("m_ListViewControl_ItemCheck. Reason : " + ex.ToString());
            }
        }
        /// <summary>
        /// Checks whether the drive selected for storing the backup file has space greater than backup file size.
        /// </summary>
        /// <returns></returns>
        private bool CheckIsSpaceAvailable()
        {
            IDComponent.Utility.Util util = new IDComponent.Utility.Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);
            try
            {
                string dest_path = txtbox_RestoreDestination.Text.Trim();
                // An empty destination passes here; SaveBackupSet has already rejected that case
                // before calling.
                if (!string.IsNullOrEmpty(dest_path))
                {
                    // The first character is taken as the drive letter, e.g. "E:\Backups" gives
                    // "E"; a path that does not start with a drive letter makes DriveInfo throw,
                    // and the catch returns false.
                    string drv_letter = dest_path.Substring(0, 1);

                    DriveInfo selected_drive = new DriveInfo(drv_letter);
                    // The required size is read back from the label, which shows the checked
                    // total.
                    long backup_size = IDComponent.Utility.Util.GetSizeinBytes(lblBkpSizeValue.Text.Trim());
                    if (backup_size > selected_drive.AvailableFreeSpace)
                    {
                        MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("BKPSET_SIZE_MORE"));
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                util.Write_Trace("Error in CheckIsSpaceAvailable, Reason:" + ex.ToString());
                // Any failure counts as not enough space, so the save stops.
                return false;
            }
            return true;
        }
        private void btnBrowseDMP_Click(object sender, EventArgs e)
        {
            try
            {
                // Adds more files to an open restore list; the chosen files go through the same
                // parse request path as in Launch.
                LocalFileBrowseDialog dmpFileBrowseDialog = new LocalFileBrowseDialog();
                dmpFileBrowseDialog.Filter = "*.dmp";
                dmpFileBrowseDialog.IsMultiSelect = true;
                dmpFileBrowseDialog.IncludeNetworkDrive = false;
                dmpFileBrowseDialog.Caption = LocalizationUtility.GetLocalizationString("MSG_SQL_SEL_DMP");
                if (dmpFileBrowseDialog.ShowDialog() == DialogResult.OK)
                {
                    LoadSelectedDMPFiles(dmpFileBrowseDialog.FileNames.ToArray());
                }
            }
            catch (Exception)
            {
            }
        }
        private void LoadSelectedDMPFiles(string[] dmpFiles)
        {
            try
            {
                // Files already in dmpDetailsList are skipped by exact, case-sensitive path match.
                foreach (var dmpFile in dmpFiles)
                {
                    // Checking Whether the selected dmp file is already exist or not.
                    if (dmpDetailsList != null && dmpDetailsList.Count > 0)
                    {
                        if ((dmpDetailsList.Any(item => item.sDMPName.Equals(dmpFile))))
                            continue;
                    }
                    // Only a parse request is sent; the details and the list row are added later
                    // when Instance_MessageReceived gets the reply.
                    TCPClientWrapper.Instance.SendMessage(new SQLParseDMP(m_strUserName, m_strPassword, m_strServerName, dmpFile));
                }
            }
            catch (Exception ex)
            {
                Util util = new Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);
                util.Write_Trace("LoadSelectedDMPFiles. Reason : " + ex.ToString());
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Stores Sql server each database related information on Focusout of sConfigureListBox
        /// </summary>
        private void SaveDatabaseDetails()
        {
            try
            {
                // The row text is the full DMP path, which matches sDMPName. A backslash is
                // appended to both folders, so an empty box is stored as "\" rather than skipped.
                if (lvwRstDatabases.m_ListViewControl.SelectedItems.Count > 0)
                {
                    Savedatabasedetails(ref dmpDetailsList, lvwRstDatabases.m_ListViewControl.SelectedItems[0].Text,
                        txtDatabaseName.Text, txtRstDataFileName.Text + "\\", txtRstLogFileName.Text + "\\");
                }
            }
            catch (Exception ex)
            {
                Util util = new Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);
                util.Write_Trace("SaveDatabaseDetails. Reason : " + ex.ToString());
            }
        }
        #endregion
        #region Button Events
        /// <summary>
        /// SQL specific launch function to show SQl specific controls.
        /// Shows Instance dialog to get instance and shows list of databases.
        /// Also shows textboxes which will used to restore logbuttons.
        /// </summary>
        /// <returns></returns>        
        public bool Launch(bool isBackup, bool IsFromLocalBackup)
        {
            // util is created here and reused by the other handlers, so Launch must run before
            // them.
            util = new IDComponent.Utility.Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);

            try
            {
                //Disabling the schedule options while accessing from opened screen
                btnSaveBkpset.Visible = false;
                btnDeleteBkpset.Visible = false;

                #region Variable Declarations and Initialization
                //Used to store all databases from instance.
                SQLLogin _login = null;

                //Used to store the database names obtained from dialog box.
                List<DatabaseDetail> databases;
                #endregion

                //Intialize bkpSize to 0.
                bkpSize = 0;
                IsRestoreInProgress = false;

                //Show the login dialog box.
                _login = new SQLLogin();
                // Cancelling the login ends the launch with false and leaves credentials from any
                // earlier launch in place.
                if (_login.ShowDialog() == DialogResult.OK)
                {
                    //Set all Servername, Password, Username and database names.
                    databases = _login.Databases;
                    m_strServerName = _login.ServerName;
                    m_strUserName = _login.UserName;
                    m_strPassword = _login.Password;
                }
                else
                {
                    //If cancel button pressed on Dialog, exit.
                    return false;
                }

                #region To Load values to List boxes
                #region Database list
                lvwBkpDatabases.chk_Selectall.Visible = true;
                //Give Colunm and header for ListView
                lvwBkpDatabases.m_ListViewControl.CheckBoxes = true;
                lvwBkpDatabases.m_ListViewControl.Columns.Clear();
                // Column widths are fixed here; the backup list has a name and a size column, the
                // size column later read by the ItemCheck handler.
                lvwBkpDatabases.m_ListViewControl.Columns.Add(LocalizationUtility.GetLocalizationString("LVW_COL_DBNAME"), 417);
                lvwBkpDatabases.m_ListViewControl.Columns.Add(LocalizationUtility.GetLocalizationString("MAINUI_BCKUPSET_HEADER_SIZE"), 250);
                // The handlers are removed before they are added, so a control launched again
                // still raises each event once.
                lvwBkpDatabases.m_ListViewControl.ItemCheck -= new ItemCheckEventHandler(m_ListViewControl_ItemCheck);
                lvwBkpDatabases.m_ListViewControl.ItemCheck += new ItemCheckEventHandler(m_ListViewControl_ItemCheck);
                #endregion

                #region DMP list
                lvwRstDatabases.m_ListViewControl.Columns.Clear();
                lvwRstDatabases.m_ListViewControl.CheckBoxes = false;
                lvwRstDatabases.m_ListViewControl.Columns.Add(LocalizationUtility.GetLocalizationString("LVW_COL_DB_BKPFILE"), 317);
                lvwRstDatabases.m_ListViewControl.Columns.Add(LocalizationUtility.GetLocalizationString("MAINUI_BCKUPSET_HEADER_SIZE"), 112);
                lvwRstDatabases.m_ListViewControl.Columns.Add(LocalizationUtility.GetLocalizationString("LVW_COL_MOD_DATE"), 143);
                lvwRstDatabases.m_ListViewControl.Columns.Add(LocalizationUtility.GetLocalizationString("LV_STATUS"), 119);                
                // The same remove-then-add pattern keeps one subscription per event across
                // repeated launches.
                lvwRstDatabases.m_ListViewControl.SelectedIndexChanged -= new EventHandler(m_ListViewControl_SelectedIndexChanged);
                lvwRstDatabases.m_ListViewControl.SelectedIndexChanged += new EventHandler(m_ListViewControl_SelectedIndexChanged);
                lvwRstDatabases.m_ListViewControl.KeyDown -= new KeyEventHandler(m_ListViewControl_KeyDown);
                lvwRstDatabases.m_ListViewControl.KeyDown += new KeyEventHandler(m_ListViewControl_KeyDown);
                // Single selection keeps SelectedIndices to at most one row, which the Delete
                // handlers and the row-index lookups rely on.
                lvwRstDatabases.m_ListViewControl.MultiSelect = false;

                #endregion
                #endregion

                if (isBackup)
                {
                    string strAccType = string.Empty;
                    // Reads ACCTYPE from the user's profile; the value "IBWIN" hides the online
                    // and local choice and moves Schedule Now up into that space.
                    util.ReadUserProfile(ApplicationDetails.AppDataPath + IBCOMMON + @"\" + ApplicationDetails.UserName.Trim() + @"\", IBWINSERVERINI, ELMERAIDRIVE, "ACCTYPE", ref strAccType);
                    if(strAccType== "IBWIN")
                    {
                        bIsRSyncUser = true;
                        pnlBackupOptions.Hide();
                        btnSqlBkpSchNow.Top = pnlBackupOptions.Top + 15;
                    }
                    else
                    {
                        bIsRSyncUser = false;
                        pnlBackupOptions.Show();
                        btnSqlBkpSchNow.Top = pnlBackupOptions.Bottom + 25;
                    }
                    
                    // The wait cursor is reset in the finally block on every exit path.
                    Parent.Cursor = Cursors.WaitCursor;
                    pnlSqlBackup.BringToFront();
                    pnlSqlBackup.Visible = true;

                    // pnlBackupOptions Position correction
                    pictOnlineBkpHelp.Left = rbOnlineBackup.Right + 4;
                    // The local option is placed 120 pixels after the online help icon, and each
                    // help icon 4 pixels after its option.
                    rbLocalBackup.Left = pictOnlineBkpHelp.Right + 120;
                    pictLocalBkpHelp.Left = rbLocalBackup.Right + 4;

                    // Position correction.
                    txtbox_RestoreDestination.Left = lblSQLLocalBkpPath.Right + 5;
                    // The destination box spans from its caption to 5 pixels before the browse
                    // button, which sits at the list's right edge.
                    btnBrowsePath.Top = txtbox_RestoreDestination.Top - 1;
                    btnBrowsePath.Left = lvwBkpDatabases.Right - btnBrowsePath.Width;
                    txtbox_RestoreDestination.Width = btnBrowsePath.Left - txtbox_RestoreDestination.Left - 5;
                    lblBkpSizeValue.Left = lblBkpSize.Right + 5;
                    btnDeleteBkpset.Left = btnSaveBkpset.Right + 5;
                    btnSaveBkpset.Top = btnDeleteBkpset.Top = btnSqlBkpSchNow.Top;

                    //adjusting the label for 64 and 32 bit.
                    lblBkpSizeValue.Left = lvwBkpDatabases.Right - lblBkpSizeValue.Width;
                    lblBkpSize.Left = lblBkpSizeValue.Left - lblBkpSize.Width - 5;

                    // Checking the local option also runs rbLocalBackup_CheckedChanged; the
                    // portable drive is then read again and only its first character is used, e.g.
                    // "F" gives "F:\" with browsing disabled.
                    if (IsFromLocalBackup)
                    {
                        rbLocalBackup.Checked = true;
                        string sPDrive = string.Empty;
                        util.ReadUserProfile(ApplicationDetails.AppDataPath + @"IBCOMMON" + @"\", IBWINIDRIVEINI, ELMERAIDRIVE, "PortableDrive", ref sPDrive);
                        if (sPDrive.Length > 0)
                        {
                            sPDrive = sPDrive[0].ToString();
                            txtbox_RestoreDestination.Text = sPDrive + @":\";
                            btnBrowsePath.Enabled = false;
                        }
                    }
                    else
                    {
                        // Setting default to Online Backup
                        rbOnlineBackup.Checked = true;
                    }
                }
                else
                {
                    // A fresh list per restore launch; the parse replies fill it.
                    dmpDetailsList = new List<DMPDetails>();

                    // Get number of DMP files to restore
                    LocalFileBrowseDialog dmpFileBrowseDialog = new LocalFileBrowseDialog();
                    
                    // Wait till all dmp files are parsed.
                    TCPClientWrapper.Instance.MessageReceived += Instance_MessageReceived;
                    TCPClientWrapper.Instance.ServerStopped += Instance_ServerStopped;
                    dmpFileBrowseDialog.IsMultiSelect = true;
                    dmpFileBrowseDialog.IncludeNetworkDrive = false;
                    dmpFileBrowseDialog.Filter = "*.dmp";
                    dmpFileBrowseDialog.Caption = LocalizationUtility.GetLocalizationString("MSG_SQL_SEL_DMP");
                    txtDatabaseName.Left = LBLDBNAME.Right + 4;
                    if (dmpFileBrowseDialog.ShowDialog() == DialogResult.OK && dmpFileBrowseDialog.FileNames != null && dmpFileBrowseDialog.FileNames.Count > 0)
                    {
                        Parent.Cursor = Cursors.WaitCursor;
                        var selectedDMPFiles = dmpFileBrowseDialog.FileNames.ToArray();
                        
                        bool _isOtherFileSelected = false;
                        // Each chosen file must end in "].dmp" ignoring case: "C:\Bk\[Sales].dmp"
                        // passes, while "C:\Bk\Sales.dmp" rejects the whole selection.
                        for (int i = 0; i < selectedDMPFiles.Length; i++)
                        {
                            if (!string.IsNullOrEmpty(selectedDMPFiles[i]) && !selectedDMPFiles[i].ToLower().EndsWith("].dmp"))
                            {
                                _isOtherFileSelected = true;
                                break;
                            }
                        }

                        if (_isOtherFileSelected)
                        {
                            MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_SELECT_DMP_ONLY"), MessageBoxFormButtons.OK);
                            TCPClientWrapper.Instance.MessageReceived -= Instance_MessageReceived;
                            TCPClientWrapper.Instance.ServerStopped -= Instance_ServerStopped;
                            return false;
                        }

                        // Only requests are sent here; rows appear as the replies come back.
                        LoadSelectedDMPFiles(dmpFileBrowseDialog.FileNames.ToArray());
                        Parent.Cursor = Cursors.Default;
                    }
                    else
                    {
                        TCPClientWrapper.Instance.MessageReceived -= Instance_MessageReceived;
                        TCPClientWrapper.Instance.ServerStopped -= Instance_ServerStopped;
                        return false;
                    }

                    pnlSqlRestore.BringToFront();
                    pnlSqlRestore.Visible = true;

                    // Position Correctoin.
                    btnBrowseDMP.Top = lvwRstDatabases.Bottom + 10;
                    lblRestoreProgress.Top = tableLayoutPanel1.Bottom + 10;
                }
                
                BringToFront();
                if (isBackup)
                {
                    #region Database list
                    // Sizes from the login are read as whole numbers and multiplied by 1024 before
                    // formatting, e.g. "2048" becomes 2,097,152 bytes; a size that does not parse
                    // shows as zero.
                    lvwBkpDatabases.m_ListViewControl.Items.Clear();
                    if (databases != null && databases.Count > 0)
                    {
                        databases.ForEach(delegate(DatabaseDetail database)
                        {
                            ListViewItem listViewItem = new ListViewItem();
                            listViewItem.Text = database.Name;

                            long size;
                            long.TryParse(database.Size, out size);
                            listViewItem.SubItems.Add(IDComponent.Utility.Util.FormatSize(size * 1024));
                            lvwBkpDatabases.m_ListViewControl.Items.Add(listViewItem);
                        });
                        // The set name embeds the server with each backslash replaced by "##",
                        // e.g. "HOST\SQLEXPRESS" gives SQL_BKPSET + "(HOST##SQLEXPRESS)"; the
                        // databases of that saved set are then checked.
                        LoadSQLBkpSetContent(IDComponent.Utility.Constants.SQL_BKPSET + "(" + m_strServerName.Replace(@"\", @"##") + ")");
                    }
                    #endregion
                }

                // Both option handlers run once so the caption, destination and version-info event
                // match whichever option is checked; each acts only while its own option is
                // checked.
                rbOnlineBackup_CheckedChanged(null, null);
                rbLocalBackup_CheckedChanged(null, null);

                return true;
            }
            catch (Exception ex)
            {
                util.Write_Trace("Error in SQL Launch. Reason : " + ex.ToString());
                return false;
            }
            finally
            {
                Parent.Cursor = Cursors.Default;
            }
        }
        
        /// <summary>
        /// Returns the restore controls to idle when the server connection stops; the worker's
        /// completion handler runs the same four steps.
        /// </summary>
        private void Instance_ServerStopped(object sender, EventArgs e)
        {
            btnBrowseDMP.Enabled = true;
            btnRestore.Enabled = true;
            lblRestoreProgress.Visible = false;
            IsRestoreInProgress = false;
        }

        private void Instance_MessageReceived(object sender, TCPMessage message)
        {
            // Replies may arrive on another thread, so the call is run again on the UI thread
            // before any control is touched; RestoreDB waits on the worker thread, so the UI
            // thread is free to take it.
            if (this.InvokeRequired)
            {
                this.Invoke(new SQLLogin.ParameterizedMethodInvoker(Instance_MessageReceived), new object[] { sender, message });
            }
            else
            {
                if (message is AdvanceBackupResponse)
                {
                    var _message = message as AdvanceBackupResponse;
                    switch (_message.CommandType)
                    {
                        case AdvanceCommands.SQLParseDMP:
                            if (_message.Response is DMPDetails)
                            {
                                DMPDetails data = _message.Response as DMPDetails;
                                // The details are appended before the row is inserted, keeping
                                // list positions aligned with rows.
                                dmpDetailsList.Add(data);

                                if (!string.IsNullOrEmpty(data.sDMPName))
                                    lblDMPFileName.Text = data.sDMPName.Substring(data.sDMPName.LastIndexOf("\\") + 1);

                                txtDataFileName.Text = data.sDMPDataPath;
                                txtLogFileName.Text = data.sDMPLogPath;
                                if (data.sRstDataName != null)
                                {
                                    // The name is taken without its first and last characters,
                                    // e.g. "[Sales]" becomes "Sales".
                                    txtDatabaseName.Text = data.sRstDataBaseName.Substring(1, data.sRstDataBaseName.Length - 2);
                                }

                                if (data.sRstDataPath != null)
                                {
                                    // A suggested folder is shown only when it exists on this
                                    // machine; otherwise the box is left empty for the user to
                                    // browse.
                                    string RstDbPath = data.sRstDataPath.Substring(0, data.sRstDataPath.LastIndexOf('\\'));
                                    if (Directory.Exists(RstDbPath))
                                    {
                                        txtRstDataFileName.Text = RstDbPath;
                                    }
                                    else
                                    {
                                        txtRstDataFileName.Text = string.Empty;
                                    }
                                }

                                if (data.sRstLogPath != null)
                                {
                                    string RestoreLogPath = data.sRstLogPath.Substring(0, data.sRstLogPath.LastIndexOf('\\'));
                                    if (Directory.Exists(RestoreLogPath))
                                    {
                                        txtRstLogFileName.Text = RestoreLogPath;
                                    }
                                    else
                                    {
                                        txtRstLogFileName.Text = string.Empty;
                                    }
                                }
                                nGlobalindex++;

                                // Size and last write time are read from the DMP file on disk.
                                FileInfo FILENAME = new FileInfo(data.sDMPName);
                                Int64 iDMPSize = Convert.ToInt64(FILENAME.Length);
                                string size = IDComponent.Utility.Util.FormatSize(iDMPSize);
                                string LastModifiedDate = System.IO.File.GetLastWriteTime(data.sDMPName).ToString();

                                ListViewItem item = new ListViewItem();
                                item.Text = data.sDMPName;
                                item.SubItems.Add(size);
                                item.SubItems.Add(LastModifiedDate);
                                item.SubItems.Add(string.Empty);
                                // The status column starts empty and is filled after a restore;
                                // selecting the new last row fires the selection handler, which
                                // loads that file's details.
                                lvwRstDatabases.m_ListViewControl.Items.Insert(lvwRstDatabases.m_ListViewControl.Items.Count, item);
                                if (lvwRstDatabases.m_ListViewControl.Items.Count > 0)
                                {
                                    lvwRstDatabases.m_ListViewControl.Items[lvwRstDatabases.m_ListViewControl.Items.Count - 1].Selected = true;
                                    lvwRstDatabases.m_ListViewControl.Focus();
                                }
                            }

                            break;
                        case AdvanceCommands.SQLRestore:
                            {
                                // A restore reply marks its row Completed or Failed by matching
                                // the row text to the DMP path in the reply, then sets
                                // restCompleted so RestoreDB moves to the next file.
                                string completedState = string.Empty;
                                if (_message.IsSuccess)
                                {
                                    completedState = "Completed";
                                }
                                else
                                {
                                    completedState = "Failed";
                                }

                                string dmpfile = _message.Response.ToString();
                                var matchedItems = lvwRstDatabases.m_ListViewControl.Items.Cast<ListViewItem>().Where<ListViewItem>(item => item.Text.Equals(dmpfile));
                                Int32 index = matchedItems.Select(item => lvwRstDatabases.m_ListViewControl.Items.IndexOf(item)).FirstOrDefault();
                                lvwRstDatabases.m_ListViewControl.Items[index].SubItems[3].Text = completedState;
                                restCompleted = true;
                            }
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Loads Database list from selected Backupset.
        /// </summary>
        private void LoadSQLBkpSetContent(string sBkpSetName)
        {
            try
            {
                // Every check is cleared before the saved set is applied; the ItemCheck handler
                // adjusts bkpSize as checks change.
                foreach (ListViewItem listViewItem in lvwBkpDatabases.m_ListViewControl.Items)
                {
                    listViewItem.Checked = false;
                }

                // LocalPath from the saved set is used only while the local option is not checked,
                // and it is remembered in strTempBackupLocation for switching back to online.
                Hashtable htSQLBkpData = util.GetSQLBackupsetContent(ApplicationDetails.UserName, sBkpSetName);
                if (htSQLBkpData.Count > 0)
                {
                    if (htSQLBkpData["LocalPath"] != null)
                    {
                        if(!rbLocalBackup.Checked) {
                            txtbox_RestoreDestination.Text = htSQLBkpData["LocalPath"].ToString();
                            strTempBackupLocation = txtbox_RestoreDestination.Text;
                        }
                    }

                    if (htSQLBkpData["Databases"] != null)
                    {
                        if (htSQLBkpData["Databases"] is String[])
                        {
                            var BkpsetSQLDatabases = (htSQLBkpData["Databases"] as String[]);

                            foreach (ListViewItem listViewItem in lvwBkpDatabases.m_ListViewControl.Items)
                            {
                                // Rows are checked by exact name match against the saved database
                                // names.
                                if (new List<string>(BkpsetSQLDatabases).Contains(listViewItem.Text))
                                {
                                    listViewItem.Checked = true;
                                }
                            }
                        }
                    }
                }

                List<string> bkpSets = new List<string>();
                int backUpSetType = Convert.ToInt32(BackupSetType.SQL_BackupSet);
                util.ReadXMLBackupset(ApplicationDetails.UserName, ref bkpSets, backUpSetType);
                // Save and Delete appear only when the unsuffixed set name is among the saved SQL
                // sets; both callers in this class pass that unsuffixed name.
                if ((bkpSets.Count > 0) && (bkpSets.Contains(IDComponent.Utility.Constants.SQL_BKPSET + "(" + m_strServerName.Replace(@"\", @"##") + ")")))
                {
                    //Enabling the schedule options while accessing from opened screen
                    btnSaveBkpset.Visible = true;
                    btnDeleteBkpset.Visible = true;
                }
            }
            catch (Exception ex)
            {
                Util util = new Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);
                util.Write_Trace("Error in LoadSQLBkpSetContent. Reason : " + ex.ToString());
            }
        }
        /// <summary>
        /// Event Handler when SQL server Schedule Now button is clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSqlBkpSchNow_Click(object sender, EventArgs e)
        {
            try
            {
                // Scheduling goes on only after the set is saved; the name passed on gets
                // "[Local]" or "[Both]" like the saved one, e.g. SQL_BKPSET + "(HOST)[Local]".
                if (SaveBackupSet())
                {
                    string strBackupSetName = IDComponent.Utility.Constants.SQL_BKPSET + "(" + m_strServerName.Replace(@"\", @"##") + ")";
                    if (rbLocalBackup.Checked)
                        strBackupSetName += "[Local]";
                    else if (rbBothBackup.Checked)
                        strBackupSetName += "[Both]";

                    // The host receives the set name and opens its scheduler; nothing happens when
                    // no handler is attached.
                    if (LaunchSchedulerScreenEvent != null)
                        LaunchSchedulerScreenEvent(new ScheduleEventArgs() { BackupSet = strBackupSetName });
                }
            }
            catch (Exception ex)
            {
                util.Write_Trace("Error in SQL btnSqlBkpSchNow_Click. Reason : " + ex.ToString());
            }
        }

        private bool SaveBackupSet()
        {
            try
            {
                string strDataToWrite = string.Empty;
                // An empty destination stops the save with a message.
                if (string.IsNullOrEmpty(txtbox_RestoreDestination.Text))
                {
                    MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_SQL_SEL_SQL"));
                    return false;
                }

                // Check in Restore Destination Dir has space greater than Backup Size
                if (!CheckIsSpaceAvailable())
                {
                    return false;
                }

                // First we have to read the database listed in list view size.
                List<string> databases = new List<string>();
                // Only checked rows are saved; with none checked the set is still written, with no
                // database lines.
                foreach (ListViewItem databaseName in lvwBkpDatabases.m_ListViewControl.CheckedItems)
                {
                    if (databaseName != null)
                        databases.Add(databaseName.Text);
                }

                string BackupSetName = IDComponent.Utility.Constants.SQL_BKPSET + "(" + m_strServerName.Replace(@"\", @"##") + ")";
                if (rbLocalBackup.Checked)
                    BackupSetName += "[Local]";
                else if (rbBothBackup.Checked)
                    BackupSetName += "[Both]";

                // The set is registered first, and its data file is written only after
                // registration succeeds.
                if (util.WriteBackupSetXML(BackupSetName, ApplicationDetails.UserName, BackupSetType.SQL_BackupSet))
                {
                    // Save SQL bkpset values in bkpset file
                    strDataToWrite = "Server=" + m_strServerName;
                    strDataToWrite = string.Format("{0}\r\n{1}", strDataToWrite, "Username=" + m_strUserName);
                    strDataToWrite = string.Format("{0}\r\n{1}", strDataToWrite, "Password=" + IDComponent.Utility.Util.EncryptPwd(m_strPassword));
                    strDataToWrite = string.Format("{0}\r\n{1}", strDataToWrite, "LocalPath=" + txtbox_RestoreDestination.Text);
                    strDataToWrite = string.Format("{0}\r\n{1}", strDataToWrite, string.Join(Environment.NewLine, databases.ToArray()));

                    string sBackupsetFileName = util.GetBackupsetFilename(BackupSetName, ApplicationDetails.UserName, false);
                    // Written as Unicode to AppDataPath\IBCOMMON\<user>\ under the set's file name
                    // plus "_bkpdata.txt".
                    if (!util.WriteFile(ApplicationDetails.AppDataPath + "\\" + "IBCOMMON" + "\\" + ApplicationDetails.UserName + @"\",
                        sBackupsetFileName + "_bkpdata.txt", strDataToWrite, Encoding.Unicode))
                    {
                        MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_SQL_ERR_BKSET"));
                        return false;
                    }
                }
                else
                {
                    MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_SQL_ERR_BKSETXML"));
                    return false;
                }
            }
            catch (Exception ex)
            {
                util.Write_Trace("Error in SQL SaveBackupSet. Reason : " + ex.ToString());
                return false;
            }
            return true;
        }
        /// <summary>
        /// Triggered when the restore button is clicked on SQL mode.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnRestore_Click(object sender, EventArgs e)
        {
            try
            {
                // An empty list stops the restore with a message.
                if (lvwRstDatabases.m_ListViewControl.Items.Count <= 0)
                {
                    MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_SQL_SEL_DMP_RST"));
                    return;
                }

                // The paths are copied into a new list so the worker gets them without reading the
                // ListView.
                List<string> parsedDMPFilesList = new List<string>();
                foreach (ListViewItem item in lvwRstDatabases.m_ListViewControl.Items)
                {
                    parsedDMPFilesList.Add(item.Text);
                }

                lblRestoreProgress.Visible = true;
                BTNVIEWERRORLOG.Visible = false;
                btnRestore.Enabled = false;
                IsRestoreInProgress = true;

                string errorLog = @"\SQLRestoreError.txt";
                string fullPath = string.Format("{0}\\{1}\\{2}", ApplicationDetails.AppDataPath, "IBCOMMON", errorLog);
                // The old restore error log is deleted and the status cells cleared, so the
                // completion handler and the rows reflect only this run.
                IDComponent.Utility.Util.Delete(false, fullPath);
                foreach (ListViewItem item in lvwRstDatabases.m_ListViewControl.Items)
                {
                    item.SubItems[3].Text = string.Empty;
                }

                btnBrowseDMP.Enabled = false;
                // RunWorkerAsync throws while the worker is busy; the Restore button is disabled
                // above, so it cannot be clicked again before completion.
                bgWorkerRestore.RunWorkerAsync(parsedDMPFilesList);
            }
            catch (Exception ex)
            {
                util.Write_Trace("Error in SQL btnRestore_Click. Reason : " + ex.ToString());
            }
        }
        #endregion
        #region Private member
        /// <summary>
        /// Removes the specified index from the dmp file list
        /// </summary>
        /// <param name="index">index value from the listview</param>
        /// <returns>true if the item is successfully removed else False</returns>
        private bool RemoveDMPFile(int index)
        {
            try
            {
                // A negative index removes nothing.
                if (index < 0)
                {
                    return false;
                }

                if (MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_SQL_REM_DMP"), "", MessageBoxFormButtons.YesNo) != DialogResult.Yes)
                {
                    return false;
                }

                string dmpName = lvwRstDatabases.m_ListViewControl.Items[index].Text;
                string dmpFilePath = txtDataFileName.Text.Trim();

                // First throws when no details match the row text; the catch then returns false
                // with the row still in place.
                DMPDetails itemToRemove = dmpDetailsList.Cast<DMPDetails>().Where<DMPDetails>(dmp => dmp.sDMPName.Equals(dmpName)).First<DMPDetails>();
                lvwRstDatabases.m_ListViewControl.Items.Remove(lvwRstDatabases.m_ListViewControl.Items[index]);
                dmpDetailsList.Remove(itemToRemove);

                txtDatabaseName.Text = string.Empty;
                txtDataFileName.Text = string.Empty;
                txtLogFileName.Text = string.Empty;
                txtRstDataFileName.Text = string.Empty;
                txtRstLogFileName.Text = string.Empty;

                // bLoading keeps the selection handler from snapping back while a neighbour is
                // selected: the row above, or the new first row when row 0 was removed.
                bLoading = true;
                if (lvwRstDatabases.m_ListViewControl.Items.Count > 0)
                {
                    int selectIndex = (index > 0) ? index - 1 : index;
                    lvwRstDatabases.m_ListViewControl.Items[selectIndex].Selected = true;
                }

                // The counter drops with each removed file, matching the increment per parsed
                // reply.
                nGlobalindex--;
                bLoading = false;
                return true;
            }
            catch (Exception ex)
            {
                Util util = new Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);
                util.Write_Trace("RemoveDMPFile. Reason : " + ex.ToString());
                return false;
            }
        }
        /// <summary>
        /// Reset the application to default state.
        /// </summary>
        public void Reset()
        {
            try
            {
                #region SQL related items
                // dmpDetailsList stays null until a restore launch, hence the null check.
                dmpDetailsList?.Clear();
                lblBkpSizeValue.Text = "0 B";
                lvwBkpDatabases.m_ListViewControl.Items.Clear();
                txtbox_RestoreDestination.Text = string.Empty;
                txtDatabaseName.Text = string.Empty;
                txtDataFileName.Text = string.Empty;
                txtLogFileName.Text = string.Empty;
                txtRstDataFileName.Text = string.Empty;
                txtRstLogFileName.Text = string.Empty;
                lvwRstDatabases.m_ListViewControl.Items.Clear();
                nGlobalindex = 0;
                lblRestoreProgress.Visible = false;
                IsRestoreInProgress = false;
                BTNVIEWERRORLOG.Visible = false;
                // Detaching here lets the next restore launch attach each handler once.
                TCPClientWrapper.Instance.MessageReceived -= Instance_MessageReceived;
                TCPClientWrapper.Instance.ServerStopped -= Instance_ServerStopped;
                #endregion
            }
            catch (Exception)
            {
            }
        }
        #endregion
        #region Schedule Events
        /// <summary>
        /// Raised by Schedule Now with the saved set name; the add and remove accessors keep
        /// handlers in this private delegate.
        /// </summary>
        private AdvancedBackup.LaunchScheduleHandler LaunchSchedulerScreenEvent;
        public event AdvancedBackup.LaunchScheduleHandler LaunchSchedulerScreen
        {
            add { LaunchSchedulerScreenEvent += value; }
            remove { LaunchSchedulerScreenEvent -= value; }
        }
        /// <summary>
        /// Raised after a backup set is removed so the host can refresh its schedule view.
        /// </summary>
        private AdvancedBackup.RefreshScheduleHandler RefreshSchedulerScreenEvent;
        public event AdvancedBackup.RefreshScheduleHandler RefreshSchedulerScreen
        {
            add { RefreshSchedulerScreenEvent += value; }
            remove { RefreshSchedulerScreenEvent -= value; }
        }
        #endregion

        #region Misc Methods / Events.

        /// <summary>
        /// Avoids the textbox to handle any keyevents
        /// Note: Now is used to avoid the textvalue to be modified by using arrow keys
        /// </summary>
        /// <param name="sender">TextBox Object</param>
        /// <param name="e">KeyEventArgs</param>
        private void txtbox_AvoidKeyEvents(object sender, KeyEventArgs e)
        {
            try
            {
                // Only Left, Right, Home and End pass through; every other key is marked handled,
                // so the caret can move but other key handling is suppressed.
                if (e.KeyCode != Keys.Right && e.KeyCode != Keys.Left && e.KeyCode != Keys.Home && e.KeyCode != Keys.End)
                    e.Handled = true;
            }
            catch (Exception)
            {
            }
        }

        private void txtDatabaseName_Leave(object sender, EventArgs e)
        {
            try
            {
                // An empty name keeps the user on the current row, because bRevertSelection makes
                // the selection handler reselect it.
                if (string.IsNullOrEmpty(txtDatabaseName.Text))
                {
                    MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_SQL_DB_NO_EMPTY"));
                    bRevertSelection = true;
                    return;
                }
                bRevertSelection = false;
                // Saves name and folders for the current row, then deselects it; the selection
                // handler ignores the resulting empty selection.
                SaveDatabaseDetails();
                lvwRstDatabases.m_ListViewControl.Items[selectedIndex].Selected = false;
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region bgWorker events
        void bgWorkerRestore_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // Runs on the UI thread once RestoreDB returns, so controls can be changed here
                // directly.
                btnBrowseDMP.Enabled = true;
                btnRestore.Enabled = true;
                lblRestoreProgress.Visible = false;
                IsRestoreInProgress = false;

                //Checking the exception in restore
                string errorLog = "SQLRestoreError.txt";
                string fullPath = string.Format("{0}\\{1}\\{2}", ApplicationDetails.AppDataPath, "IBCOMMON", errorLog);

                // The error log button appears only when the restore left SQLRestoreError.txt
                // behind.
                BTNVIEWERRORLOG.Visible = File.Exists(fullPath);
                if (BTNVIEWERRORLOG.Visible)
                using (StreamReader sreader = new StreamReader(fullPath))
                {
                    string content = sreader.ReadToEnd();
                    sreader.Close();
                    // Either of two texts in the log gets the admin-privilege message instead of
                    // the completion message; any other log content still ends with the completion
                    // message.
                    if (content.Contains("DATABASE permission denied") || content.Contains(@"""NT AUTHORITY\SYSTEM"" is not able to access"))
                    {
                        MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_SQL_ADM_PRVG"),
                            string.Empty, MessageBoxFormButtons.OK);
                        return;
                    }
                }
                MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_SQL_RST_COMPLTD"));
            }
            catch (Exception)
            {
            }
        }

        void bgWorkerRestore_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                var dmpfile = e.UserState.ToString();
                // UpdateProgress sends 100 for a completed call and 0 otherwise; the user state is
                // the DMP path used to find the row.
                string completedState = (e.ProgressPercentage == 100) ? "Completed" : "Failed";
                var matchedItems = lvwRstDatabases.m_ListViewControl.Items.Cast<ListViewItem>().Where<ListViewItem>(item => item.Text.Equals(dmpfile));
                Int32 index = matchedItems.Select(item => lvwRstDatabases.m_ListViewControl.Items.IndexOf(item)).FirstOrDefault();
                lvwRstDatabases.m_ListViewControl.Items[index].SubItems[3].Text = completedState;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Step 1 : triggered by bgworker async call to restore the db selected by user.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void bgWorkerRestore_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Runs on a pool thread; RestoreDB blocks here until every file has been answered.
                if (e.Argument is List<string>)
                {
                    List<string> parsedDMPFiles = e.Argument as List<string>;
                    RestoreDB(ref parsedDMPFiles, UpdateProgress);
                }
            }
            catch (Exception ex)
            {
                util.Write_Trace("Error in bgWorkerRestore_DoWork, Reason : " + ex.ToString());
            }
        }

        /// <summary>
        /// Step 2 : reports the restore progress of a database to the background worker.
        /// </summary>
        /// <param name="asyncres"></param>
        public void UpdateProgress(IAsyncResult asyncres)
        {
            try
            {
                // The call's AsyncState is passed on as the user state, which the progress handler
                // reads as the DMP path.
                int progress = (asyncres.IsCompleted) ? 100 : 0;
                bgWorkerRestore.ReportProgress(progress, asyncres.AsyncState);
            }
            catch (Exception ex)
            {
                util.Write_Trace("Error in UpdateProgress, Reason : " + ex.ToString());
            }
        }
        #endregion
        #region SQL RestoreError Log
        private void btnViewErrorLog_Click(object sender, EventArgs e)
        {
            string errorLog = @"\SQLRestoreError.txt";
            string fullPath = string.Format("{0}\\{1}\\{2}", ApplicationDetails.AppDataPath, "IBCOMMON", errorLog);
            try
            {
                if (File.Exists(fullPath))
                {
                    // Process.Start opens the log with the program associated with .txt files.
                    Process.Start(fullPath);
                }
            }
            catch (Exception ex)
            {
                Util util = new Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);
                util.Write_Trace("btnViewErrorLog_Click. Reason : " + ex.ToString());
            }
        }
        #endregion
        #region Context Menu Events
        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Same removal path as the Delete key, with confirmation per file.
                if (lvwRstDatabases.m_ListViewControl.SelectedItems.Count > 0)
                {
                    foreach (int index in lvwRstDatabases.m_ListViewControl.SelectedIndices)
                    {
                        RemoveDMPFile(index);
                    }
                }
            }
            catch (Exception)
            { }
        }
        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            // The menu opens only over a selection, so Delete always has a row to act on.
            e.Cancel = lvwRstDatabases.m_ListViewControl.SelectedItems.Count <= 0;
        }
        #endregion

        #region TextBox Events
        private void pnlSqlBackup_MouseMove(object sender, MouseEventArgs e)
        {
            // Moving over the panel removes help balloons set by clicking the help icons.
            toolTip1.RemoveAll();
        }
        private void TextBox_MouseHover(object sender, EventArgs e)
        {
            if (sender is TextBox)
            {
                TextBox txt = sender as TextBox;
                // Shows the box's full text, so a path wider than the box can be read in full.
                txtBoxToolTip.SetToolTip(txt, txt.Text);
            }
        }
        private void TextBox_MouseLeave(object sender, EventArgs e)
        {
            txtBoxToolTip.RemoveAll();
        }
        #endregion

        #region SQL Server Delete/Save Backupset
        private void btnDeleteBkpset_Click(object sender, EventArgs e)
        {
            string strBackupSetName = string.Empty;
            try
            {
                // Local and both modes add a suffix here. The online set name has none.
                if (rbLocalBackup.Checked)
                {
                    strBackupSetName = "[Local]";
                }
                else if (rbBothBackup.Checked)
                {
                    strBackupSetName = "[Both]";
                }

                // With the local option checked and server HOST this gives SQL_BKPSET +
                // "(HOST)[Local]".
                string strBackupSetName1 = IDComponent.Utility.Constants.SQL_BKPSET + "(" + m_strServerName.Replace(@"\", @"##") + @")" + strBackupSetName;
                if (MessageBoxForm.Show(IDComponent.Utility.Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_BKPSET_DELETE"), strBackupSetName1), string.Empty, MessageBoxFormButtons.YesNo) == DialogResult.Yes)
                {
                    // Checks, destination and buttons are cleared only after the set is removed;
                    // each uncheck fires ItemCheck, which lowers bkpSize.
                    if (util.RemoveBackupSet(strBackupSetName1, BackupSetType.SQL_BackupSet, ApplicationDetails.UserName))
                    { 
                        foreach(ListViewItem item in lvwBkpDatabases.m_ListViewControl.CheckedItems)
                        {
                            if(item!=null)
                                item.Checked = false;
                        }                        
                        txtbox_RestoreDestination.Text = string.Empty;
                        btnDeleteBkpset.Visible = false;
                        btnSaveBkpset.Visible = false;
                        // Lets the host refresh its schedule view; nothing happens when no handler
                        // is attached.
                        if (RefreshSchedulerScreenEvent != null)
                            RefreshSchedulerScreenEvent();
                    }
                }
            }
            catch (Exception ex)
            {
                util.Write_Trace("Error in btnDeleteBkpset_Click. Reason : " + ex.ToString());
            }
        }
        private void btnSaveBkpset_Click(object sender, EventArgs e)
        {
            // The success message appears only when the save succeeds; failures show their own
            // message inside SaveBackupSet.
            if (SaveBackupSet())
            {
                MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_BKPSET_SAVE_SUCCESS"));
            }
        }
        #endregion
        #region Version Events
        /// <summary>
        /// Raised with false when online is chosen and with true when local is chosen.
        /// </summary>
        private EventHandler<VersionInfoArgs> VersionInfoVisibleChangedEvent;
        public event EventHandler<VersionInfoArgs> VersionInfoVisibleChanged
        {
            add { VersionInfoVisibleChangedEvent += value; }
            remove { VersionInfoVisibleChangedEvent -= value; }
        }
        #endregion
        #region SQL Server Backup Options
        private void rbOnlineBackup_CheckedChanged(object sender, EventArgs e)
        {
            string backupLocation = string.Empty;

            try
            {
                // CheckedChanged fires for the option being checked and for the one being cleared,
                // so only the checked one acts.
                if (rbOnlineBackup.Checked)
                {                    
                    lblSQLLocalBkpPath.Text = LocalizationUtility.GetLocalizationString("LBL_SQL_ONLINE_BKP_PATH");
                    txtbox_RestoreDestination.Left = lblSQLLocalBkpPath.Right + 5;
                    txtbox_RestoreDestination.Width = btnBrowsePath.Left - txtbox_RestoreDestination.Left - 5;
                    btnBrowsePath.Enabled = true;
                    // Brings back the destination of the saved online set after the local handler
                    // replaced it.
                    if (!string.IsNullOrEmpty(strTempBackupLocation))
                    {
                        txtbox_RestoreDestination.Text = strTempBackupLocation;
                    }

                    // Reloads the online set so its databases are checked and Save and Delete are
                    // shown when it exists.
                    LoadSQLBkpSetContent(IDComponent.Utility.Constants.SQL_BKPSET + "(" + m_strServerName.Replace(@"\", @"##") + "" + ")");
                    
                    if (VersionInfoVisibleChangedEvent != null)
                        VersionInfoVisibleChangedEvent(this, new VersionInfoArgs(false));
                }
            }
            catch (Exception ex)
            {
                util.Write_Trace("Error in rbOnlineBackup_CheckedChanged. Reason : " + ex.ToString());
            }
        }

        private void rbLocalBackup_CheckedChanged(object sender, EventArgs e)
        {
            string backupLocation = string.Empty;
            try
            {
                // This handler is also wired to the Both option and acts only while the local
                // option is checked.
                if (rbLocalBackup.Checked)
                {
                    lblSQLLocalBkpPath.Text = LocalizationUtility.GetLocalizationString("LBL_SQL_LOCAL_BKP_PATH");
                    txtbox_RestoreDestination.Left = lblSQLLocalBkpPath.Right + 5;
                    txtbox_RestoreDestination.Width = btnBrowsePath.Left - txtbox_RestoreDestination.Left - 5;
                    // Reads the portable drive from the IBCOMMON profile; only its first character
                    // is used, e.g. "F" gives "F:\", and browsing is disabled.
                    util.ReadUserProfile(ApplicationDetails.AppDataPath + @"IBCOMMON" + @"\", IBWINIDRIVEINI, ELMERAIDRIVE, "PortableDrive", ref backupLocation);
                    // Without a portable drive entry the destination keeps its previous text and
                    // the browse button keeps its state.
                    if (backupLocation.Length > 0)
                    {
                        backupLocation = backupLocation[0].ToString();
                        txtbox_RestoreDestination.Text = backupLocation + @":\";
                        btnBrowsePath.Enabled = false;
                    }
                    
                    if (VersionInfoVisibleChangedEvent != null)
                        VersionInfoVisibleChangedEvent(this, new VersionInfoArgs(true));
                }
            }
            catch (Exception ex)
            {
                util.Write_Trace("Error in rbLocalOrBothBackup_CheckedChanged. Reason : " + ex.ToString());
                // If the drive was read before the failure, the destination is still set to its
                // root.
                if (backupLocation.Length > 0)
                {
                    backupLocation = backupLocation[0].ToString();
                    txtbox_RestoreDestination.Text = backupLocation + @":\";
                }
            }
        }
        private void pictOnlineBkpHelp_Click(object sender, EventArgs e)
        {
            try
            {
                // The help text is attached to the icon on click and shown by toolTip1 as a
                // balloon; pnlSqlBackup_MouseMove removes it.
                toolTip1.SetToolTip(pictOnlineBkpHelp, ToolTips.GetLocalizationString("MSG_ADV_ONLINE_BKP"));
            }
            catch { }
        }
        private void pictLocalBkpHelp_Click(object sender, EventArgs e)
        {
            try
            {
                toolTip1.SetToolTip(pictLocalBkpHelp, ToolTips.GetLocalizationString("MSG_ADV_LOCAL_BKP"));
            }
            catch { }
        }

        #endregion
        #region Browse Events
        private void btnBrowsePath_Click(object sender, EventArgs e)
        {
            try
            {
                // Picks the backup destination folder; the local option disables this button when
                // a portable drive is known.
                folderBrowserDialog1 = new LocalFolderBrowseDialog();
                folderBrowserDialog1.Caption = UserControls.Utility.LocalizationUtility.GetLocalizationString("MSG_SEL_LOCAL_DIR");
                if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
                {
                    txtbox_RestoreDestination.Text = folderBrowserDialog1.SelectedFolder.Trim();
                }
            }
            catch { }
        }
        #endregion

        #region dmpConfiguration
        private void btnDataBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                folderBrowserDialog1 = new LocalFolderBrowseDialog();
                folderBrowserDialog1.Caption = LocalizationUtility.GetLocalizationString("MSG_SQL_SEL_DIR");
                if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
                {
                    // The chosen folder is stored for the selected row right away through
                    // SaveDatabaseDetails.
                    txtRstDataFileName.Text = folderBrowserDialog1.SelectedFolder.Trim();
                    SaveDatabaseDetails();
                }
            }
            catch (Exception ex)
            {
                Util util = new Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);
                util.Write_Trace("btnDataBrowse_Click. Reason : " + ex.ToString());
            }
        }

        private void btnLogBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                folderBrowserDialog1 = new LocalFolderBrowseDialog();
                folderBrowserDialog1.Caption = LocalizationUtility.GetLocalizationString("MSG_SQL_SEL_FILE");
                if (folderBrowserDialog1.ShowDialog() == DialogResult.OK)
                {
                    // As with the data folder, the chosen log folder is stored for the selected
                    // row at once.
                    txtRstLogFileName.Text = folderBrowserDialog1.SelectedFolder.Trim();
                    SaveDatabaseDetails();
                }
            }
            catch (Exception ex)
            {
                Util util = new Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);
                util.Write_Trace("btnLogBrowse_Click. Reason : " + ex.ToString());
            }
        }

        /// <summary>
        /// Save the restore database name, data path and log path entered for the given DMP file.
        /// </summary>
        public void Savedatabasedetails(ref List<DMPDetails> DmpStructure,
            string DMPNamepath, string dbname, string Datapath, string LogPath)
        {
            try
            {
                // Every entry whose sDMPName equals the path exactly, case included, is updated;
                // empty arguments leave the stored value as it is.
                for (int i = 0; i < DmpStructure.Count; i++)
                {
                    DMPDetails dt = DmpStructure[i];
                    if (DmpStructure[i].sDMPName == DMPNamepath)
                    {
                        if (dbname != "")
                        {
                            dt.sRstDataBaseName = dbname;
                        }

                        if (Datapath != "")
                        {
                            dt.sRstDataPath = Datapath;
                        }

                        if (LogPath != "")
                        {
                            dt.sRstLogPath = LogPath;
                        }
                    }
                    // The entry is written back, which is what keeps the change if DMPDetails is a
                    // value type, where dt is a copy.
                    DmpStructure[i] = dt;
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion

        #region RestoreDB
        /// <summary>
        /// Escapes double quotes in a value placed inside a quoted command line argument.
        /// </summary>
        private static string EscapeArgument(string value)
        {
            // e.g. ab"c becomes ab\"c, and null is returned as null; only server, database, user
            // and password pass through this, while paths are quoted as they are.
            return value == null ? value : value.Replace("\"", "\\\"");
        }

        /// <summary>
        /// Restore the SQL Server using the parsed DMP files.
        /// </summary>
        /// <param name="DbCollection"></param>
        /// <param name="callback"></param>
        bool restCompleted = true;
        /// <summary>
        /// Restores each listed DMP file in turn by sending a restore request and blocking until
        /// its reply arrives; it runs on the worker thread, which keeps the UI thread free to
        /// handle those replies.
        /// </summary>
        public void RestoreDB(ref List<string> DbCollection, AsyncCallback callback)
        {
            string sDrive = string.Empty;

            try
            {
                string RestoreParams = "";

                string AppStatus = "SQLAttachStatus.txt";
                string errorLog = @"\SQLRestoreError.txt";

                AppPath = ApplicationDetails.AppDataPath + "\\" + "IBCOMMON";

                // Both error logs are deleted before the first file, so the completion handler
                // sees only this run's errors.
                IDComponent.Utility.Util.Delete(false, AppPath + @"\" + errorLog);
                IDComponent.Utility.Util.Delete(false, AppPath + @"\" + ErrorLog);

                for (int icnt = 0; icnt < DbCollection.Count; icnt++)
                {
                    string DMPFileName = DbCollection[icnt];
                    // Each name is matched to its details ignoring case; a name with no details is
                    // skipped.
                    for (int iObj = 0; iObj < dmpDetailsList.Count; iObj++)
                    {
                        DMPDetails dmpDetail = dmpDetailsList[iObj];
                        if (DMPFileName.ToLower() == dmpDetail.sDMPName.ToLower())
                        {
                            // e.g. "C:\Bk\[Sales].dmp" gives sDrive "C:\Bk", the file's folder,
                            // and dbname "[Sales]"; Replace removes every lowercase ".dmp" in the
                            // name.
                            int index = DMPFileName.LastIndexOf(Path.DirectorySeparatorChar);
                            sDrive = DMPFileName.Substring(0, index);
                            string dbname = DMPFileName.Substring(index + 1);
                            dbname = dbname.Replace(".dmp", "");

                            // Stored paths are cut to their folder, so "D:\Data\" from
                            // SaveDatabaseDetails becomes "D:\Data", in the same form as the
                            // folders cut from the DMP paths.
                            string RestoreLogPath = dmpDetail.sRstLogPath.Substring(0, dmpDetail.sRstLogPath.LastIndexOf('\\'));
                            string RestoreDataPath = dmpDetail.sRstDataPath.Substring(0, dmpDetail.sRstDataPath.LastIndexOf('\\'));

                            string DMPDataPath = dmpDetail.sDMPDataPath.Substring(0, dmpDetail.sDMPDataPath.LastIndexOf('\\'));
                            string DMPLogPath = dmpDetail.sDMPLogPath.Substring(0, dmpDetail.sDMPLogPath.LastIndexOf('\\'));

                            // Mode "2" is chosen when the target name and both folders match what
                            // the DMP records, otherwise mode "5"; a name saved through the name
                            // box lacks the brackets dbname keeps, unless typed with them, so
                            // after such a save "[Sales].dmp" takes mode 5.
                            if ((dbname.ToLower() == dmpDetail.sRstDataBaseName.ToLower()) &&
                               (DMPDataPath.ToLower() == RestoreDataPath.ToLower()) &&
                               (DMPLogPath.ToLower() == RestoreLogPath.ToLower()))
                            {
                                // Argument order: mode, server, database, user, password, DMP
                                // folder, AppPath, output log, error log, status file, trace file,
                                // then target name, data folder and log folder, which are empty
                                // quotes in mode 2.
                                RestoreParams = "2 " + '"' + EscapeArgument(m_strServerName) + '"' + " " + '"' +
                                               EscapeArgument(dmpDetail.sRstDataBaseName) + '"' + " " + '"' + EscapeArgument(m_strUserName) + '"' + " " + '"' + EscapeArgument(m_strPassword) + '"' + " " + '"' + sDrive + '"'
                                               + " " + '"' + AppPath + '"' + " " + OutputLog + " " + ErrorLog + " " +
                                               AppStatus + " " + TraceFile + " " + '"' + '"' + " " + '"' + '"' + " " + '"' + '"';
                            }
                            else
                            {
                                // A folder still ending in a backslash, e.g. from "D:\Data\\" cut
                                // to "D:\Data\", is trimmed once more to "D:\Data".
                                if (RestoreDataPath.EndsWith("\\"))
                                {
                                    RestoreDataPath = RestoreDataPath.Substring(0, RestoreDataPath.LastIndexOf("\\"));
                                }

                                if (RestoreLogPath.EndsWith("\\"))
                                {
                                    RestoreLogPath = RestoreLogPath.Substring(0, RestoreLogPath.LastIndexOf("\\"));
                                }

                                RestoreParams = "5 " + '"' + EscapeArgument(m_strServerName) + '"' + " " + '"' +
                                               EscapeArgument(dbname) + '"' + " " + '"' + EscapeArgument(m_strUserName) + '"' + " " + '"' + EscapeArgument(m_strPassword) + '"' + " "
                                               + '"' + sDrive + '"' + " " + '"' + AppPath + '"' + " " + OutputLog + " " + ErrorLog + " " +
                                               AppStatus + " " + TraceFile + " " + '"' + EscapeArgument(dmpDetail.sRstDataBaseName) + '"' + " "
                                               + '"' + RestoreDataPath + '"' + " " + '"' + RestoreLogPath + '"';
                            }
                            // The attach error log is deleted before each file so it holds only
                            // that file's errors.
                            IDComponent.Utility.Util.Delete(false, AppPath + @"\" + ErrorLog);
                            // Cleared before the message is sent, so a quick reply is not
                            // overwritten; the previous file's reply has already arrived.
                            restCompleted = false;
                            // restCompleted is cleared before sending, so a fast reply cannot be
                            // overwritten; the reply handler sets it true again.
                            TCPClientWrapper.Instance.SendMessage(new SQLRestore(dmpDetail.sDMPName, RestoreParams));
                            // Polls once a second until the reply arrives, however long that
                            // takes, so files are restored one at a time and each wait lasts at
                            // least a second.
                            while (!restCompleted)
                            {
                                Application.DoEvents();
                                Thread.Sleep(1000);
                            }

                            // Left true so the flag is in its idle state between files and after
                            // the run.
                            restCompleted = true;
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion
    }
}
