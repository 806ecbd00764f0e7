/*
 * Hosts a Windows Forms control with two overlaid panels: one configures a system state backup set
 * and the other runs a system state restore. Launch decides which panel is shown and lays it out.
 * On the backup side, the radio buttons drive GetSysDestpathDetails, which fills the path box from
 * user profile INI values read through GetSysStateDestPath; SaveBackupSet then writes that path
 * and the backup set XML before the schedule or save buttons act. On the restore side, the Restore
 * button starts a BackgroundWorker that runs LaunchVistaRestore, which writes a delimited input
 * file, runs an external executable and branches on a status code read back from a file. The
 * static ibLocalPath is set in the constructor and is read by the restore worker and the error log
 * viewer. ApplicationDetails must be assigned before Launch or any backup-side handler runs,
 * because they dereference it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Windows.Forms;

using static AdvanceBackup.AdvancedBackup;
using IDComponent;
using IDComponent.AppResource;
using IDComponent.TCP;
using IDComponent.Utility;
using UserControls;
using UserControls.Utility;

namespace AdvanceBackup.SystemState
{
    public class SystemStateControl : UserControl
    {
        #region " Variables "

        /// <summary>
        /// Error log file name given to the external executable in its input record;
        /// LaunchVistaRestore deletes it before each run and CmdViewErrorLogClick opens it
        /// afterwards.
        /// </summary>
        private const string SYSST_ERRORLOG = "sysbkperrorfile.txt";
        /// <summary>
        /// Runs the restore off the UI thread; its DoWork and RunWorkerCompleted handlers are
        /// attached once in the constructor.
        /// </summary>
        private BackgroundWorker bgSysStateRestore;
        /// <summary>
        /// Records the mode passed to the most recent Launch call.
        /// </summary>
        private bool IsBackupOp;
        /// <summary>
        /// Static, so every instance shares one value and each new constructor overwrites it; the
        /// static restore and log-viewer methods read it because they cannot reach instance fields.
        /// </summary>
        private static string ibLocalPath;

        /// <summary>
        /// Resource lookups in instance initializers run once per control instance, before the
        /// constructor body; these supply the INI file and folder names used in profile reads and
        /// writes.
        /// </summary>
        private string IBWININI = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");
        private string IBCOMMON = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBCOMMON");
        private string IBWINSERVERINI = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBWINSERVERINI");
        /// <summary>
        /// Static, so it is resolved once for the type; it is passed alongside the INI file name on
        /// every profile read and write in this control.
        /// </summary>
        private static string INISECTION = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("ELMERAIDRIVE");
        /// <summary>
        /// Folder name that a restore source folder must end with; it is also stripped from the end
        /// of the stored online backup path.
        /// </summary>
        private static string IBIDSYSTEMSTATEDATA = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBIDSYSTEMSTATEDATA");

        private System.ComponentModel.IContainer components;
        private TextBox txtTempPathBkp;
        private Label lblInfo5;
        private Label lblInfo8;
        private Label lblInfo4;
        private Label lblInfo7;
        private Label lblInfo3;
        private Label lblInfo6;
        private Label lblInfo2;
        private Label lblInfo1;
        private Label lblTempPath;
        private Label lblTitle;
        private Panel pnlSysStateBackup;
        private Panel pnlSysStateRestore;
        private TextBox txtTempPathRst;
        private Label LBLRSTINFO5;
        private Label LBLRSTINFO8;
        private Label LBLRSTINFO4;
        private Label LBLRSTINFO7;
        private Label LBLRSTINFO3;
        private Label LBLRSTINFO6;
        private Label LBLRSTINFO2;
        private Label label9;
        private Label lblSysStateBkpDir;
        private Label lblSysStateRestore;
        private Label lblRestoreProgSysState;
        private PictureBox pictSysRstHelp;
        private ToolTip toolTip1;
        private BufferedPanel pnlBackupOptions;
        private RadioButton rbBothBackup;
        private RadioButton rbLocalBackup;
        private RadioButton rbOnlineBackup;
        private PictureBox pictOnlineBkpHelp;
        private PictureBox pictLocalBkpHelp;
        private CustomButton btnScheduleNow;
        private CustomButton btnViewLog;
        private CustomButton btnSaveBkpset;
        private CustomButton btnDeleteBkpset;
        private CustomButton btnRestoreNow;
        private CustomButton btnBrowsePath;
        private CustomButton btnRestoreBrowse;

        #endregion " Variables "

        #region " Constructors & Destructor "

        /// <summary>
        /// Public constructor to launch system state backup option
        /// </summary>
        public SystemStateControl()
        {
            // Must run first, because every later statement and handler touches controls that this
            // call creates.
            this.InitializeComponent();
            Util objUtils = new Util();
            // Overwrites the shared static path, so the most recently constructed control decides
            // the root used by the restore and log-viewer code.
            ibLocalPath = Util.GetLocalPath();
            // Handlers are attached here, not in Launch, so repeated Launch calls never stack
            // extra worker subscriptions.
            bgSysStateRestore = new BackgroundWorker();
            bgSysStateRestore.DoWork += new DoWorkEventHandler(bgSysStateRestore_DoWork);
            bgSysStateRestore.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgSysStateRestore_RunWorkerCompleted);
        }

        /// <summary>
        /// BackgroundWorker raises this on the thread that started it, which is the UI thread here,
        /// so controls can be touched; it undoes the UI changes made in btnRestoreNow_Click.
        /// </summary>
        void bgSysStateRestore_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.btnRestoreNow.Enabled = true;
            IsRestoreInProgress = false;
            lblRestoreProgSysState.Hide();
        }

        /// <summary>
        /// Set true by the worker and cleared by worker completion, Reset and a server stop, so the
        /// host can tell whether a restore is still running.
        /// </summary>
        public bool IsRestoreInProgress { get; set; }
        /// <summary>
        /// Runs on a thread-pool thread. Exceptions are swallowed, so RunWorkerCompleted never sees
        /// an error and always re-enables the Restore button.
        /// </summary>
        void bgSysStateRestore_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                string sSourcePath = ibLocalPath;
                IsRestoreInProgress = true;
                // The shared ibLocalPath serves as the application data root, and the restore
                // panel's folder text names the folder to restore from.
                LaunchVistaRestore(sSourcePath, this.txtTempPathRst.Text.Trim());
            }
            catch (Exception) { }
        }
        #endregion " Constructors & Destructor "

        #region " Events "

        /// <summary>
        /// Event to launch scheduler screen
        /// </summary>
        public event LaunchScheduleHandler LaunchSchedulerScreen;

        /// <summary>
        /// Event to refresh scheduler screen
        /// </summary>
        public event RefreshScheduleHandler RefreshSchedulerScreen;
        #endregion

        #region " Functions "

        /// <summary>
        /// Appdetails of user
        /// </summary>
        public AppDetails ApplicationDetails
        {
            // Supplies AppDataPath, ExePath and UserName to the backup-side code; a null value
            // makes those members throw, and most of them catch and trace the failure.
            get;
            set;
        }

        /// <summary>
        /// Public method to reset controls
        /// </summary>
        public void Reset()
        {
            // Undoes what Launch sets up. Removing the ServerStopped handler here pairs with the
            // subscription Launch adds, so calling Reset before each new Launch keeps exactly one
            // subscription.
            txtTempPathBkp.Text = string.Empty;
            IsRestoreInProgress = false;
            btnViewLog.Hide();
            // A delegate built from the same method and target matches the one added in Launch, so
            // this removes it; if it is not subscribed, nothing happens.
            TCPClientWrapper.Instance.ServerStopped -= new EventHandler<EventArgs>(Instance_ServerStopped);
        }

        /// <summary>
        /// Public method to launch system state backup or restore
        /// </summary>
        public bool Launch(bool IsBackup, bool IsFromLocalBackup)
        {
            // Returns true once the requested panel is ready, and false when a restore is refused
            // on an older OS or when any step throws.
            try
            {
                IsBackupOp = IsBackup;
                btnSaveBkpset.Visible = false;
                btnDeleteBkpset.Visible = false;
                // Each call adds one more subscription, and only Reset removes one, so calling
                // Launch twice without Reset makes the handler run twice per event.
                TCPClientWrapper.Instance.ServerStopped += new EventHandler<EventArgs>(Instance_ServerStopped);
                if (!IsBackup)
                {
                    OperatingSystem objOs = Environment.OSVersion;
                    // Major version 6 is Windows Vista and Server 2008; anything below it is
                    // rejected for restore only, while backup continues on any version.
                    bool bisVist = objOs.Version.Major < 6 ? false : true;
                    if (bisVist == false)
                    {
                        MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_SYSSTATE_OS_RST"));
                        return false;
                    }
                }
                if (IsBackup)
                {
                    Util objUtils = new Util();
                    string sAccountType = string.Empty;
                    // Reads ACCTYPE from the server INI in the user's own folder, for example
                    // AppDataPath + IBCOMMON + "\" + UserName + "\".
                    objUtils.ReadUserProfile(ApplicationDetails.AppDataPath + IBCOMMON + "\\" + ApplicationDetails.UserName.Trim() + "\\", IBWINSERVERINI, INISECTION, "ACCTYPE", ref sAccountType);
                    // For that account type the backup-type radio panel is hidden, and Schedule
                    // Now moves up to 15 px below where the panel's top sits.
                    if (sAccountType == "IBWIN")
                    {
                        this.pnlBackupOptions.Hide();
                        this.btnScheduleNow.Top = this.pnlBackupOptions.Top + 15;
                    }
                    else
                    {
                        this.pnlBackupOptions.Show();
                        this.btnScheduleNow.Top = this.pnlBackupOptions.Bottom + 20;
                    }
                    pnlSysStateRestore.Hide();
                    pnlSysStateRestore.SendToBack();

                    pnlSysStateBackup.Show();
                    pnlSysStateBackup.BringToFront();

                    // Chains the option row left to right: help icon 4 px after the Online radio,
                    // Local radio 120 px further on, then its help icon 4 px after it.
                    pictOnlineBkpHelp.Left = this.rbOnlineBackup.Right + 4;
                    rbLocalBackup.Left = this.pictOnlineBkpHelp.Right + 120;
                    pictLocalBkpHelp.Left = this.rbLocalBackup.Right + 4;
                    txtTempPathBkp.Left = this.lblTempPath.Right + 5;
                    btnBrowsePath.Top = txtTempPathBkp.Top - 1;
                    btnBrowsePath.Left = this.pnlBackupOptions.Right - btnBrowsePath.Width;
                    // The text box spans from 5 px after the label to 5 px before the browse
                    // button, which is right-aligned to the options panel.
                    txtTempPathBkp.Width = this.btnBrowsePath.Left - this.txtTempPathBkp.Left - 5;

                    btnScheduleNow.Left = this.pnlBackupOptions.Right - btnScheduleNow.Width;

                    this.txtTempPathBkp.Left = this.lblTempPath.Right + 5;
                    // Because the width above leaves the text box ending 5 px before the browse
                    // button, this puts the button back at the same left edge and aligns its top 1
                    // px above the box.
                    this.btnBrowsePath.Location = new Point(this.txtTempPathBkp.Right + 5, this.txtTempPathBkp.Top - 1);
                    this.btnDeleteBkpset.Left = this.btnSaveBkpset.Right + 5;
                    // The chained assignment gives Save and Delete the same top as Schedule Now,
                    // so they follow it when it moves for account type.
                    this.btnSaveBkpset.Top = this.btnDeleteBkpset.Top = this.btnScheduleNow.Top;

                    // Opening from a local backup forces Local mode. Setting Checked raises
                    // rbLocalBackup_CheckedChanged right away, which fills the path and disables
                    // browsing.
                    if (IsFromLocalBackup)
                    {
                        this.rbLocalBackup.Checked = true;
                        string sSourcePath = string.Empty;
                        GetSysStateDestPath(true, ref sSourcePath);
                        this.btnBrowsePath.Enabled = false;
                        this.txtTempPathBkp.Text = sSourcePath;
                    }
                    else
                    {
                        this.rbOnlineBackup.Checked = true;
                    }

                    string sSysDestPath = string.Empty;
                    IDComponent.Utility.Util objUtil = new Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);
                    // The online path is read in both modes; when non-empty it replaces the text
                    // set above, until the radio refresh at the end of this method rewrites it for
                    // the checked mode.
                    GetSysStateDestPath(false, ref sSysDestPath);
                    if (!string.IsNullOrEmpty(sSysDestPath))
                    {
                        this.txtTempPathBkp.Text = sSysDestPath;
                    }
                    List<string> lstBkpSets = new List<string>();
                    objUtil.ReadXMLBackupset(ApplicationDetails.UserName, ref lstBkpSets, Convert.ToInt32(BackupSetType.SystemState));
                    // Save and Delete stay hidden unless the user's XML already lists the system
                    // state backup set, because only then is there a set to overwrite or remove.
                    if (lstBkpSets.Count > 0 && lstBkpSets.Contains(Constants.SYSST_BKPSET))
                    {
                        this.btnSaveBkpset.Visible = true;
                        this.btnDeleteBkpset.Visible = true;
                    }
                }
                else
                {
                    // Restore branch: fills the folder prompt with the required folder name, then
                    // brings the restore panel to the front over the backup panel, which shares
                    // its bounds.
                    lblSysStateBkpDir.Text = string.Format(LocalizationUtility.GetLocalizationString("SYS_STATE_BKP_DIR"), IBIDSYSTEMSTATEDATA);
                    pnlSysStateBackup.Hide();
                    pnlSysStateBackup.SendToBack();

                    pnlSysStateRestore.Show();
                    pnlSysStateRestore.BringToFront();

                    // View Log sits 10 px left of Restore, and the browse button is right-aligned
                    // with Restore; the text box fills the space between the label and the browse
                    // button, leaving 5 px gaps.
                    btnViewLog.Left = this.btnRestoreNow.Left - this.btnViewLog.Width - 10;
                    btnRestoreBrowse.Left = this.btnRestoreNow.Right - this.btnRestoreBrowse.Width;
                    txtTempPathRst.Left = this.lblSysStateBkpDir.Right + 5;
                    txtTempPathRst.Width = this.btnRestoreBrowse.Left - this.txtTempPathRst.Left - 5;
                    pictSysRstHelp.Location = new Point(btnRestoreBrowse.Right + 5, btnRestoreBrowse.Top + 5);
                }
                // Set in both modes, so the restore description always names the current folder
                // resource.
                label9.Text = string.Format(LocalizationUtility.GetLocalizationString("SYS_STATE_MSG"), IBIDSYSTEMSTATEDATA);

                // Called directly with nulls because CheckedChanged does not fire when the checked
                // state is already current; each handler acts only if its own radio is checked, so
                // exactly one refreshes the path and raises VersionInfoVisibleChanged.
                rbOnlineBackup_CheckedChanged(null, null);
                rbLocalBackup_CheckedChanged(null, null);

                return true;
            }
            catch (Exception) { }
            // Reached only when something above throws; the exception is dropped without tracing.
            return false;
        }

        /// <summary>
        /// Resets the restore UI the same way worker completion does, so a stopped server does not
        /// leave the Restore button disabled.
        /// </summary>
        void Instance_ServerStopped(object sender, EventArgs e)
        {
            this.btnRestoreNow.Enabled = true;
            IsRestoreInProgress = false;
            lblRestoreProgSysState.Hide();
        }
        /// <summary>
        /// To get system state local path
        /// </summary>
        private bool GetSysStateDestPath(bool bLocalBackup, ref string sSysDestPath)
        {
            // Returns true and sets the out path on success; on any exception it clears the path,
            // traces the error and returns false.
            string regkeyvalue = string.Empty;

            IDComponent.Utility.Util objUtil = new Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);
            try
            {
                if (!bLocalBackup)
                {
                    // Online mode reads SYSSTATE from the user profile at the Util instance's
                    // APPDATA_PATH.
                    objUtil.ReadUserProfile(objUtil.APPDATA_PATH, IBWININI, INISECTION, "SYSSTATE", ref regkeyvalue);
                    // Strips the restore folder name so the box shows its parent: with name X,
                    // "D:\Bk\X\" trims to "D:\Bk\X", which ends with X, and cutting at the last X
                    // leaves "D:\Bk\".
                    if (regkeyvalue.TrimEnd('\\').EndsWith(IBIDSYSTEMSTATEDATA))
                    {
                        regkeyvalue = regkeyvalue.Substring(0, regkeyvalue.LastIndexOf(IBIDSYSTEMSTATEDATA));
                    }

                }
                else
                {
                    // Local and Both read PortableDrive from the IBCOMMON folder under the
                    // application data path instead of the SYSSTATE key.
                    objUtil.ReadUserProfile(objUtil.APPDATA_PATH + IBCOMMON + "\\", IBWININI, INISECTION, "PortableDrive", ref regkeyvalue);
                }

                sSysDestPath = regkeyvalue;
                return true;
            }
            catch (Exception ex)
            {
                sSysDestPath = "";
                objUtil.Write_Trace("Error in GetSysStateDestPath. Reason:" + ex.ToString());
                return false;
            }
        }
        /// <summary>
        /// Event to call Scheduler screen on schedule button click
        /// </summary>
        private void btnScheduleNow_Click(object sender, EventArgs e)
        {
            // Scheduling happens only after SaveBackupSet succeeds, so the scheduler never
            // receives a set that was not written.
            try
            {
                if (SaveBackupSet())
                {
                    if (LaunchSchedulerScreen != null)
                    {
                        // The name suffixes must match the ones SaveBackupSet appends, or the
                        // scheduler would refer to a set that was never saved.
                        if (this.rbOnlineBackup.Checked)
                            LaunchSchedulerScreen(new ScheduleEventArgs() { BackupSet = Constants.SYSST_BKPSET });
                        else if (this.rbLocalBackup.Checked)
                            LaunchSchedulerScreen(new ScheduleEventArgs() { BackupSet = Constants.SYSST_BKPSET + "[Local]" });
                        else if (this.rbBothBackup.Checked)
                            LaunchSchedulerScreen(new ScheduleEventArgs() { BackupSet = Constants.SYSST_BKPSET + "[Both]" });
                    }
                }
            }
            catch (Exception)
            {

            }
        }
        /// <summary>
        /// Function to save backupset of system state
        /// </summary>
        private bool SaveBackupSet()
        {
            // Validates the path, builds the set name from the checked radio, makes sure the
            // folder exists, writes the XML entry and then the set content; it returns true only
            // when both writes succeed.
            IDComponent.Utility.Util objUtil = new Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);
            string localBackupSet = string.Empty;
            try
            {
                // An empty path stops the save with a prompt and focuses the box; the caller then
                // receives false without any trace.
                if (string.IsNullOrEmpty(txtTempPathBkp.Text.Trim()))
                {
                    MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_SYSSTATE_SELTEMPLOC"));
                    txtTempPathBkp.Focus();
                    return false;
                }
                string sDestPath = txtTempPathBkp.Text.Trim();
                localBackupSet = Constants.SYSST_BKPSET;
                if (rbLocalBackup.Checked)
                {
                    localBackupSet = localBackupSet + "[Local]";
                }
                else if (rbBothBackup.Checked)
                {
                    localBackupSet = localBackupSet + "[Both]";
                }
                // Any failure here, such as an invalid path, throws into the catch, which traces
                // it and returns false.
                if (!Directory.Exists(sDestPath))
                {
                    Directory.CreateDirectory(sDestPath);
                }
                // Only Online mode persists the chosen path as SYSSTATE; Local and Both take their
                // path from PortableDrive, which this method never writes.
                if (this.rbOnlineBackup.Checked)
                {
                    objUtil.WriteUserProfile(objUtil.APPDATA_PATH, IBWININI, INISECTION, "SYSSTATE", sDestPath);
                }
                if (objUtil.WriteBackupSetXML(localBackupSet, ApplicationDetails.UserName, BackupSetType.SystemState))
                {
                    objUtil.GetBackupsetFilename(localBackupSet, ApplicationDetails.UserName, false);
                    if (!objUtil.WriteBackupSetContent(localBackupSet, ApplicationDetails.UserName, sDestPath))
                    {
                        return false;
                    }
                    return true;
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in SaveBackupSet. Reason : " + ex.ToString());
                return false;
            }
            // Reached when WriteBackupSetXML returns false.
            return false;
        }
        /// <summary>
        /// To Execute command
        /// </summary>
        private static void ExecuteShellforSysState(string executablepath, string cmdlineargs)
        {
            try
            {
                // Surrounding quotes are trimmed because a quoted file name cannot be started when
                // UseShellExecute is false, for example "\"C:\App\x.exe\"" becomes C:\App\x.exe.
                System.Diagnostics.ProcessStartInfo procStartInfo = new System.Diagnostics.ProcessStartInfo(executablepath.Trim('"').Replace('\\', Path.DirectorySeparatorChar), cmdlineargs);

                procStartInfo.UseShellExecute = false;
                procStartInfo.ErrorDialog = false;
                procStartInfo.CreateNoWindow = true;
                procStartInfo.RedirectStandardOutput = true;

                System.Diagnostics.Process process = System.Diagnostics.Process.Start(procStartInfo);
                System.IO.StreamReader output = process.StandardOutput;
                // Draining stdout keeps the child from blocking on a full redirected pipe;
                // ReadToEnd returns only once the child closes its output.
                output.ReadToEnd();

                // Polls every millisecond until the process has exited, so the status file is
                // complete before the caller reads it.
                do
                {
                    System.Threading.Thread.Sleep(1);
                }
                while (!process.HasExited);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// To launch vista restore
        /// </summary>
        private static void LaunchVistaRestore(string sLocalAppPath, string sDestinationpath)
        {

            Util objUtil = new Util(sLocalAppPath, Application.StartupPath);
            try
            {
                string sInstallPath = Application.StartupPath + "\\";
                string processpath = string.Empty;

                string sDestpath = sDestinationpath;
                string sErrorLogPath = string.Empty;
                string sInFilePath;
                string sDest = string.Empty, sDest4 = string.Empty;
                string narg5 = string.Empty, sExeName = string.Empty;
                string sSourceFiles = string.Empty;
                string sSysLaunchStatus = "SysLaunchStatus.txt";
                string sSysBkpTraceFile = "sysbkptracefile.txt";
                string sSysBkpStatusFile = "sysbkpstatusfile.txt";
                string sSysBkpInput = "SysStateInput.dat";

                // sLocalAppPath is joined directly to "IBCOMMON", so it has to end with a
                // separator; "C:\Data\" gives "C:\Data\IBCOMMON\sysbkperrorfile.txt".
                string sCommonPath = string.Format("{0}{1}", sLocalAppPath, "IBCOMMON");
                string sSysBkpError = string.Format("{0}{1}\\{2}", sLocalAppPath, "IBCOMMON", SYSST_ERRORLOG);
                // Old error and status files are deleted first, so a result left over from an
                // earlier run cannot be read after this run.
                Util.Delete(false, sSysBkpError);
                Util.Delete(false, sLocalAppPath + "IBCOMMON\\" + sSysBkpStatusFile);

                // This format adds its own separator, so a root of "C:\Data\" gives
                // "C:\Data\\IBCOMMON\SysLaunchStatus.txt".
                string sLaunchStatus = string.Format("{0}\\{1}\\{2}", sLocalAppPath, "IBCOMMON", sSysLaunchStatus);
                Util.Delete(false, sLaunchStatus);
                if (!File.Exists(sLaunchStatus)) File.CreateText(sLaunchStatus);

                string sStatusInputFile = string.Format("{0}\\{1}", sLocalAppPath, sSysBkpInput);
                Util.Delete(false, sStatusInputFile);

                // Creates the restore folder if it is missing. An empty folder string skips
                // creation, and the short-path lookup is then skipped as well.
                if (!string.IsNullOrEmpty(sDestinationpath) && (!Directory.Exists(sDestinationpath)))
                {
                    Directory.CreateDirectory(sDestinationpath);
                }
                if (Directory.Exists(sDestinationpath))
                {
                    sDest4 = Util.GetShortPath(sDestinationpath);
                }
                if (!sDest4.EndsWith("\\")) sDest4 = sDest4 + "\\";
                // The metadata file is expected directly inside the selected restore folder.
                sSourceFiles = sDestinationpath + "\\IBMetadata.xml";
                sDest = sLocalAppPath;
                if (Directory.Exists(sDest))
                {
                    sDest = Util.GetShortPath(sDest) + "\\";
                }
                narg5 = "-r";
                // The executable name comes from resources and is quoted with the install path;
                // ExecuteShellforSysState strips the quotes again before starting it.
                sExeName = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IB_ID_SYSTEMBKPEXE");

                processpath = string.Format("\"{0}{1}\"", sInstallPath, sExeName);
                objUtil.Write_Trace("System state Cmdline : " + processpath);

                // The input record is the IBCOMMON folder path followed by the trace, error and
                // status file names, the -r argument, the restore folder and the metadata path,
                // with every field ended by (char)8.
                sInFilePath = sCommonPath + "\\" +
                              (char)8 + sSysBkpTraceFile +
                              (char)8 + SYSST_ERRORLOG +
                              (char)8 + sSysBkpStatusFile +
                              (char)8 + narg5 +
                              (char)8 + sDestinationpath +
                              (char)8 + sSourceFiles + (char)8;

                objUtil.Write_Trace("System state Input data : " + sInFilePath);
                // Overwrites the input file in the install folder as UTF-16 text; it must exist
                // before the executable starts, because all parameters travel through it and the
                // command line is empty.
                using (StreamWriter InputsysStateFile = new StreamWriter(sInstallPath + sSysBkpInput, false, Encoding.Unicode))
                {
                    InputsysStateFile.Write(sInFilePath);
                    InputsysStateFile.Close();
                }

                ExecuteShellforSysState(processpath, "");

                string sLaunchStatusBack = "";
                // Reads the status that the executable left in IBCOMMON; a missing file or an
                // unknown value falls through to the final else and is treated as a failure.
                objUtil.Read_File_Line_ASCII(sLocalAppPath + "IBCOMMON\\", sSysBkpStatusFile, ref sLaunchStatusBack);
                // Per the trace messages, "6" means success and "3", "4" and "5" mean failure,
                // with privilege and disk-space reasons for 4 and 5. Every failure offers to open
                // the error log.
                if (sLaunchStatusBack == "6")
                {
                    objUtil.Write_Trace("Successfully completed the restore of System state data.");
                    if (MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_SYSSTATE_RESTART_MSG"), string.Empty, MessageBoxFormButtons.YesNo) == DialogResult.Yes)
                    {
                    }
                }
                else if (sLaunchStatusBack == "3")
                {
                    objUtil.Write_Trace("Unable to complete the System State restore operation.");
                    if (MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_SYSSTATE_UNABLE_RST"), string.Empty, MessageBoxFormButtons.YesNo) == DialogResult.Yes)
                    {
                        // Static helper, so it can be called from this static method; it locates
                        // the log through the shared ibLocalPath.
                        CmdViewErrorLogClick();
                    }
                }
                else if (sLaunchStatusBack == "4")
                {
                    objUtil.Write_Trace("Unable to complete the System State restore operation.Reason: Failed to assign privilege 'SE_BACKUP_NAME' to the caller.");
                    if (MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_SYSSTATE_UNABLE_RST"), string.Empty, MessageBoxFormButtons.YesNo) == DialogResult.Yes)
                    {
                        CmdViewErrorLogClick();
                    }
                }
                else if (sLaunchStatusBack == "5")
                {
                    objUtil.Write_Trace("Unable to complete the System State restore operation.Reason: Insufficient space on the disk.");
                    if (MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_SYSSTATE_UNABLE_RST"), string.Empty, MessageBoxFormButtons.YesNo) == DialogResult.Yes)
                    {
                        CmdViewErrorLogClick();
                    }
                }
                else
                {
                    objUtil.Write_Trace("Unable to complete the System State restore operation.");
                    if (MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_SYSSTATE_UNABLE_RST"), string.Empty, MessageBoxFormButtons.YesNo) == DialogResult.Yes)
                    {
                        CmdViewErrorLogClick();
                    }
                }
            }
            catch (Exception ex)
            {
                // Logs only the exception message; the worker's own catch never sees it, because
                // this catch handles it first.
                objUtil.Write_Trace("Error in SystemStateControl.LaunchVistaRestore: " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Opens the error log through the shell's default handler if it exists and otherwise shows
        /// a localized message; any exception is swallowed.
        /// </summary>
        private static void CmdViewErrorLogClick()
        {
            try
            {
                string fullpath = string.Format("{0}{1}\\{2}", ibLocalPath, "IBCOMMON", SYSST_ERRORLOG);
                if (File.Exists(fullpath))
                    System.Diagnostics.Process.Start(fullpath);
                else
                    MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("OPEN_ERR_LOG"));
            }
            catch { }
        }
        /// <summary>
        /// Event to launch system state restore
        /// </summary>
        private void btnRestoreNow_Click(object sender, EventArgs e)
        {
            try
            {
                // Only emptiness is checked here, because the folder name rule is enforced when
                // the folder is picked in btnRestoreBrowse_Click.
                if (string.IsNullOrEmpty(this.txtTempPathRst.Text))
                {
                    MessageBoxForm.Show(string.Format(LocalizationUtility.GetLocalizedMessage("MSG_SYSSTATE_SEL_IBSYS_ST_DIR"), IBIDSYSTEMSTATEDATA, Util.ProductName));
                    txtTempPathRst.Focus();
                    return;
                }
                // Disabling the button first keeps a second click from calling RunWorkerAsync
                // while the worker is busy, which would throw InvalidOperationException.
                btnRestoreNow.Enabled = false;
                lblRestoreProgSysState.Show();
                bgSysStateRestore.RunWorkerAsync();
            }
            catch (Exception)
            {
            }
        }
        private void btnViewLog_Click(object sender, EventArgs e)
        {
            CmdViewErrorLogClick();
        }
        /// <summary>
        /// The tooltip text is set on click, so the balloon appears only after the icon has been
        /// clicked.
        /// </summary>
        private void pictSysRstHelp_Click(object sender, EventArgs e)
        {
            try
            {
                string sMsg = string.Format(ToolTips.GetLocalizationString("MSG_HELP_BROWSE_LOCAL"), Constants.SYS_BACKUP_FOLDER, ToolTips.GetLocalizationString("TT_SYSTEM_STATE"), Util.ProductName);
                toolTip1.ToolTipTitle = string.Format(ToolTips.GetLocalizationString("MSG_HELP_TOOLTIP_TITLE"), Constants.SYS_BACKUP_FOLDER);
                toolTip1.SetToolTip(this.pictSysRstHelp, sMsg);
            }
            catch { }
        }
        /// <summary>
        /// Also wired to the backup options panel; hovering either panel clears every tooltip set
        /// by the help icons.
        /// </summary>
        private void pnlSysStateRestore_MouseHover(object sender, EventArgs e)
        {
            toolTip1.RemoveAll();
        }

        /// <summary>
        /// Function to delete backupset of system state
        /// </summary>
        private void btnDeleteBkpset_Click(object sender, EventArgs e)
        {
            // Uses the [Local] suffix only when Local is checked and the base name otherwise, and
            // asks for confirmation before removing the set.
            IDComponent.Utility.Util objUtil = new Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);
            string localBackupSet = Constants.SYSST_BKPSET;
            try
            {
                if (rbLocalBackup.Checked)
                {
                    localBackupSet = localBackupSet + "[Local]";
                }
                // Any answer other than Yes leaves the set untouched.
                if (MessageBoxForm.Show(Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_BKPSET_DELETE"), localBackupSet), string.Empty, MessageBoxFormButtons.YesNo) != DialogResult.Yes)
                {
                    return;
                }
                // On success the Save and Delete buttons are hidden and the path box is cleared,
                // and the scheduler screen is told to refresh so it drops the removed set.
                if (objUtil.RemoveBackupSet(localBackupSet, BackupSetType.SystemState, ApplicationDetails.UserName))
                {
                    btnDeleteBkpset.Visible = false;
                    btnSaveBkpset.Visible = false;
                    this.txtTempPathBkp.Text = string.Empty;
                    if (RefreshSchedulerScreen != null)
                    {
                        RefreshSchedulerScreen();
                    }
                }

            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in btnDeleteBkpset_Click. Reason : " + ex.ToString());
                return;
            }
        }
        /// <summary>
        /// The success message appears only when SaveBackupSet returns true; its failures either
        /// show its own empty-path prompt or are only traced.
        /// </summary>
        private void btnSaveBkpset_Click(object sender, EventArgs e)
        {
            try
            {
                if (SaveBackupSet())
                {
                    MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_BKPSET_SAVE_SUCCESS"));
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Event will be call once the Version Text is visible
        /// </summary>
        public event EventHandler<VersionInfoArgs> VersionInfoVisibleChanged;

        /// <summary>
        /// This event will be call once Online backup radio button is selected
        /// </summary>
        private void rbOnlineBackup_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged fires for the radio losing its check as well as the one gaining it,
            // so the guard stops the unchecked radio from acting.
            try
            {
                if (this.rbOnlineBackup.Checked == true)
                {
                    GetSysDestpathDetails((int)SelectedBPFOption.OnlineSelected);

                    if (VersionInfoVisibleChanged != null)
                    {
                        // Online mode raises false and Local mode raises true, so a host handler
                        // can show or hide its version text to match.
                        VersionInfoVisibleChanged(this, new VersionInfoArgs(false));
                    }
                }
            }
            catch (Exception ex)
            {
                Util objUtils = new Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);
                objUtils.Write_Trace("Error in rbOnlineBackup_CheckedChanged. Reason : " + ex.ToString());
            }
        }
        /// <summary>
        /// This event will be call once local backup radio button is selected
        /// </summary>
        private void rbLocalBackup_CheckedChanged(object sender, EventArgs e)
        {
            try
            {

                if (this.rbLocalBackup.Checked == true)
                {
                    GetSysDestpathDetails((int)SelectedBPFOption.LocalSelected);

                    if (VersionInfoVisibleChanged != null)
                    {
                        VersionInfoVisibleChanged(this, new VersionInfoArgs(true));
                    }
                }
            }
            catch (Exception ex)
            {
                Util objUtils = new Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);
                objUtils.Write_Trace("Error in rbLocalBackup_CheckedChanged. Reason : " + ex.ToString());
            }
        }
        /// <summary>
        /// This event will be call once 'Both' radiobutton is selected
        /// </summary>
        private void rbBothBackup_CheckedChanged(object sender, EventArgs e)
        {
            // Shares the Local path logic but raises no VersionInfoVisibleChanged.
            try
            {
                if (this.rbBothBackup.Checked == true)
                {
                    GetSysDestpathDetails((int)SelectedBPFOption.BothSelected);
                }
            }
            catch (Exception ex)
            {
                Util objUtils = new Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);
                objUtils.Write_Trace("Error in rbBothBackup_CheckedChanged. Reason : " + ex.ToString());
            }
        }

        /// <summary>
        /// To get system state local path
        /// </summary>
        private bool GetSysDestpathDetails(int nSelecterOpt)
        {
            // Online mode enables browsing and shows the SYSSTATE path; Local and Both disable
            // browsing and show PortableDrive. Any other value matches no case and still returns
            // true.
            string regkeyvalue = string.Empty;

            IDComponent.Utility.Util objUtil = new Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);
            try
            {
                switch (nSelecterOpt)
                {
                    case (int)SelectedBPFOption.OnlineSelected:
                        this.btnBrowsePath.Enabled = true;
                        GetSysStateDestPath(false, ref regkeyvalue);
                        this.txtTempPathBkp.Text = regkeyvalue;
                        this.lblTempPath.Text = LocalizationUtility.GetLocalizationString("LBL_SYS_STATE_ONLINE_BKP_PATH");
                        // The label auto-sizes, so its right edge moves with the localized text;
                        // with a label ending at 275 and browse at 640, the box starts at 280 and
                        // is 355 px wide.
                        this.txtTempPathBkp.Left = this.lblTempPath.Right + 5;
                        this.txtTempPathBkp.Width = this.btnBrowsePath.Left - this.txtTempPathBkp.Left - 5;
                        break;
                    case (int)SelectedBPFOption.LocalSelected:
                    case (int)SelectedBPFOption.BothSelected:
                        GetSysStateDestPath(true, ref regkeyvalue);
                        this.btnBrowsePath.Enabled = false;
                        this.txtTempPathBkp.Text = regkeyvalue;
                        this.lblTempPath.Text = LocalizationUtility.GetLocalizationString("LBL_SYS_STATE_LOCAL_BKP_PATH");
                        this.txtTempPathBkp.Left = this.lblTempPath.Right + 5;
                        this.txtTempPathBkp.Width = this.btnBrowsePath.Left - this.txtTempPathBkp.Left - 5;
                        break;
                }
                return true;
            }
            catch (Exception ex)
            {
                // On failure the path box is cleared so no stale path from the other mode stays
                // visible.
                this.txtTempPathBkp.Text = string.Empty;
                objUtil.Write_Trace("Error in funciton GetSysDestpathDetails. Reason : " + ex.ToString());
                return false;
            }
        }
        /// <summary>
        /// The tooltip text is assigned on the first click and shown from then on; toolTip1 is
        /// cleared again when the pointer hovers the panel.
        /// </summary>
        private void pictOnlineBkpHelp_Click(object sender, EventArgs e)
        {
            try
            {
                this.toolTip1.SetToolTip(pictOnlineBkpHelp, ToolTips.GetLocalizationString("MSG_ADV_ONLINE_BKP"));
            }
            catch (Exception) { }
        }
        private void pictLocalBkpHelp_Click(object sender, EventArgs e)
        {
            try
            {
                this.toolTip1.SetToolTip(this.pictLocalBkpHelp, ToolTips.GetLocalizationString("MSG_ADV_LOCAL_BKP"));
            }
            catch { }
        }
        /// <summary>
        /// Event to browse the path
        /// </summary>
        private void btnBrowsePath_Click(object sender, EventArgs e)
        {
            // Cancelling the dialog leaves the current path unchanged.
            try
            {
                LocalFolderBrowseDialog objDialog = new LocalFolderBrowseDialog();
                string sSelectedFolder = string.Empty;
                objDialog.Caption = LocalizationUtility.GetLocalizationString("MSG_SEL_LOCAL_DIR");
                if (objDialog.ShowDialog() == DialogResult.OK)
                {
                    txtTempPathBkp.Text = objDialog.SelectedFolder;
                }
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Event to browse the path
        /// </summary>
        private void btnRestoreBrowse_Click(object sender, EventArgs e)
        {
            // Reopens the folder dialog until the last segment of the picked path equals the
            // required folder name; cancelling returns at any point without changing the box.
            try
            {
                LocalFolderBrowseDialog objDialog = new LocalFolderBrowseDialog();
                string spath = string.Empty;
                objDialog.Caption = string.Format(LocalizationUtility.GetLocalizationString("SYS_STATE_BKP_DIR"), IBIDSYSTEMSTATEDATA);
                do
                {
                    if (objDialog.ShowDialog() == DialogResult.OK)
                    {
                        spath = objDialog.SelectedFolder.Trim();
                        if (!spath.EndsWith(IBIDSYSTEMSTATEDATA))
                        {
                            MessageBoxForm.Show(string.Format(LocalizationUtility.GetLocalizedMessage("SYS_STATE_BKP_DIR"), IBIDSYSTEMSTATEDATA));
                        }
                    }
                    else
                    {
                        return;
                    }
                } while (spath.Substring(spath.LastIndexOf(Path.DirectorySeparatorChar) + 1) != IBIDSYSTEMSTATEDATA);
                if (!String.IsNullOrEmpty(spath))
                {
                    this.txtTempPathRst.Text = spath;
                }
            }
            catch (Exception) { }
        }
        #endregion " Functions "
        #region " Disposables "

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components owns toolTip1, so disposing it releases the tooltip along with the
            // control.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion " Disposables "

        #region " Component Designer generated code "

        /// <summary>
        /// Both panels are placed at (14, 9) with size 717 x 456, so they overlap exactly; the
        /// restore panel starts hidden, and each radio's Checked is set before its CheckedChanged
        /// handler is attached, so no handler fires here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SystemStateControl));
            this.txtTempPathBkp = new System.Windows.Forms.TextBox();
            this.lblInfo5 = new System.Windows.Forms.Label();
            this.lblInfo8 = new System.Windows.Forms.Label();
            this.lblInfo4 = new System.Windows.Forms.Label();
            this.lblInfo7 = new System.Windows.Forms.Label();
            this.lblInfo3 = new System.Windows.Forms.Label();
            this.lblInfo6 = new System.Windows.Forms.Label();
            this.lblInfo2 = new System.Windows.Forms.Label();
            this.lblInfo1 = new System.Windows.Forms.Label();
            this.lblTempPath = new System.Windows.Forms.Label();
            this.lblTitle = new System.Windows.Forms.Label();
            this.pnlSysStateBackup = new System.Windows.Forms.Panel();
            this.btnBrowsePath = new UserControls.CustomButton();
            this.pnlBackupOptions = new UserControls.BufferedPanel();
            this.pictOnlineBkpHelp = new System.Windows.Forms.PictureBox();
            this.pictLocalBkpHelp = new System.Windows.Forms.PictureBox();
            this.rbBothBackup = new System.Windows.Forms.RadioButton();
            this.rbLocalBackup = new System.Windows.Forms.RadioButton();
            this.rbOnlineBackup = new System.Windows.Forms.RadioButton();
            this.btnSaveBkpset = new UserControls.CustomButton();
            this.btnDeleteBkpset = new UserControls.CustomButton();
            this.btnScheduleNow = new UserControls.CustomButton();
            this.pnlSysStateRestore = new System.Windows.Forms.Panel();
            this.btnRestoreBrowse = new UserControls.CustomButton();
            this.pictSysRstHelp = new System.Windows.Forms.PictureBox();
            this.btnViewLog = new UserControls.CustomButton();
            this.btnRestoreNow = new UserControls.CustomButton();
            this.txtTempPathRst = new System.Windows.Forms.TextBox();
            this.LBLRSTINFO5 = new System.Windows.Forms.Label();
            this.lblRestoreProgSysState = new System.Windows.Forms.Label();
            this.LBLRSTINFO8 = new System.Windows.Forms.Label();
            this.LBLRSTINFO4 = new System.Windows.Forms.Label();
            this.LBLRSTINFO7 = new System.Windows.Forms.Label();
            this.LBLRSTINFO3 = new System.Windows.Forms.Label();
            this.LBLRSTINFO6 = new System.Windows.Forms.Label();
            this.LBLRSTINFO2 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.lblSysStateBkpDir = new System.Windows.Forms.Label();
            this.lblSysStateRestore = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.pnlSysStateBackup.SuspendLayout();
            this.pnlBackupOptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictOnlineBkpHelp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictLocalBkpHelp)).BeginInit();
            this.pnlSysStateRestore.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictSysRstHelp)).BeginInit();
            this.SuspendLayout();
            // 
            // txtTempPathBkp
            // 
            this.txtTempPathBkp.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTempPathBkp.BackColor = System.Drawing.Color.White;
            this.txtTempPathBkp.Location = new System.Drawing.Point(272, 293);
            this.txtTempPathBkp.Name = "txtTempPathBkp";
            this.txtTempPathBkp.ReadOnly = true;
            this.txtTempPathBkp.Size = new System.Drawing.Size(375, 21);
            this.txtTempPathBkp.TabIndex = 1;
            // 
            // lblInfo5
            // 
            this.lblInfo5.AutoSize = true;
            this.lblInfo5.BackColor = System.Drawing.Color.Transparent;
            this.lblInfo5.Location = new System.Drawing.Point(51, 170);
            this.lblInfo5.Name = "lblInfo5";
            this.lblInfo5.Size = new System.Drawing.Size(407, 15);
            this.lblInfo5.TabIndex = 9;
            this.lblInfo5.Text = "If the system is a domain controller, then the following are also backed up";
            // 
            // lblInfo8
            // 
            this.lblInfo8.AutoSize = true;
            this.lblInfo8.BackColor = System.Drawing.Color.Transparent;
            this.lblInfo8.Location = new System.Drawing.Point(51, 256);
            this.lblInfo8.Name = "lblInfo8";
            this.lblInfo8.Size = new System.Drawing.Size(373, 15);
            this.lblInfo8.TabIndex = 12;
            this.lblInfo8.Text = "If the system is a certificate server, then that data is also backed up.";
            // 
            // lblInfo4
            // 
            this.lblInfo4.AutoSize = true;
            this.lblInfo4.BackColor = System.Drawing.Color.Transparent;
            this.lblInfo4.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblInfo4.Location = new System.Drawing.Point(82, 136);
            this.lblInfo4.Name = "lblInfo4";
            this.lblInfo4.Size = new System.Drawing.Size(77, 15);
            this.lblInfo4.TabIndex = 11;
            this.lblInfo4.Text = "The registry.";
            // 
            // lblInfo7
            // 
            this.lblInfo7.AutoSize = true;
            this.lblInfo7.BackColor = System.Drawing.Color.Transparent;
            this.lblInfo7.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblInfo7.Location = new System.Drawing.Point(82, 218);
            this.lblInfo7.Name = "lblInfo7";
            this.lblInfo7.Size = new System.Drawing.Size(178, 15);
            this.lblInfo7.TabIndex = 10;
            this.lblInfo7.Text = "The system volume (SYSVOL).";
            // 
            // lblInfo3
            // 
            this.lblInfo3.AutoSize = true;
            this.lblInfo3.BackColor = System.Drawing.Color.Transparent;
            this.lblInfo3.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblInfo3.Location = new System.Drawing.Point(82, 114);
            this.lblInfo3.Name = "lblInfo3";
            this.lblInfo3.Size = new System.Drawing.Size(239, 15);
            this.lblInfo3.TabIndex = 4;
            this.lblInfo3.Text = "The COM+ CLASS Registration Database.";
            // 
            // lblInfo6
            // 
            this.lblInfo6.AutoSize = true;
            this.lblInfo6.BackColor = System.Drawing.Color.Transparent;
            this.lblInfo6.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblInfo6.Location = new System.Drawing.Point(82, 194);
            this.lblInfo6.Name = "lblInfo6";
            this.lblInfo6.Size = new System.Drawing.Size(142, 15);
            this.lblInfo6.TabIndex = 3;
            this.lblInfo6.Text = "Active Directory (NTDS).";
            // 
            // lblInfo2
            // 
            this.lblInfo2.AutoSize = true;
            this.lblInfo2.BackColor = System.Drawing.Color.Transparent;
            this.lblInfo2.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblInfo2.Location = new System.Drawing.Point(82, 92);
            this.lblInfo2.Name = "lblInfo2";
            this.lblInfo2.Size = new System.Drawing.Size(80, 15);
            this.lblInfo2.TabIndex = 8;
            this.lblInfo2.Text = "The Boot file.";
            // 
            // lblInfo1
            // 
            this.lblInfo1.AutoSize = true;
            this.lblInfo1.BackColor = System.Drawing.Color.Transparent;
            this.lblInfo1.Location = new System.Drawing.Point(51, 67);
            this.lblInfo1.Name = "lblInfo1";
            this.lblInfo1.Size = new System.Drawing.Size(348, 15);
            this.lblInfo1.TabIndex = 7;
            this.lblInfo1.Text = "System state data backup backs up the following components:";
            // 
            // lblTempPath
            // 
            this.lblTempPath.AutoSize = true;
            this.lblTempPath.BackColor = System.Drawing.Color.Transparent;
            this.lblTempPath.Location = new System.Drawing.Point(49, 294);
            this.lblTempPath.Name = "lblTempPath";
            this.lblTempPath.Size = new System.Drawing.Size(226, 15);
            this.lblTempPath.TabIndex = 6;
            this.lblTempPath.Text = "System state data local backup location ";
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.BackColor = System.Drawing.Color.Transparent;
            this.lblTitle.Font = new System.Drawing.Font("Arial", 13F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblTitle.Location = new System.Drawing.Point(21, 30);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(302, 16);
            this.lblTitle.TabIndex = 5;
            this.lblTitle.Text = "Backup your system state data to your account";
            // 
            // pnlSysStateBackup
            // 
            this.pnlSysStateBackup.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlSysStateBackup.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(239)))), ((int)(((byte)(246)))));
            this.pnlSysStateBackup.Controls.Add(this.btnBrowsePath);
            this.pnlSysStateBackup.Controls.Add(this.pnlBackupOptions);
            this.pnlSysStateBackup.Controls.Add(this.btnSaveBkpset);
            this.pnlSysStateBackup.Controls.Add(this.btnDeleteBkpset);
            this.pnlSysStateBackup.Controls.Add(this.btnScheduleNow);
            this.pnlSysStateBackup.Controls.Add(this.txtTempPathBkp);
            this.pnlSysStateBackup.Controls.Add(this.lblInfo5);
            this.pnlSysStateBackup.Controls.Add(this.lblInfo8);
            this.pnlSysStateBackup.Controls.Add(this.lblInfo4);
            this.pnlSysStateBackup.Controls.Add(this.lblInfo7);
            this.pnlSysStateBackup.Controls.Add(this.lblInfo3);
            this.pnlSysStateBackup.Controls.Add(this.lblInfo6);
            this.pnlSysStateBackup.Controls.Add(this.lblInfo2);
            this.pnlSysStateBackup.Controls.Add(this.lblInfo1);
            this.pnlSysStateBackup.Controls.Add(this.lblTempPath);
            this.pnlSysStateBackup.Controls.Add(this.lblTitle);
            this.pnlSysStateBackup.Location = new System.Drawing.Point(14, 9);
            this.pnlSysStateBackup.Name = "pnlSysStateBackup";
            this.pnlSysStateBackup.Size = new System.Drawing.Size(717, 456);
            this.pnlSysStateBackup.TabIndex = 67;
            // 
            // btnBrowsePath
            // 
            this.btnBrowsePath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowsePath.BackColor = System.Drawing.Color.Transparent;
            this.btnBrowsePath.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(62)))), ((int)(((byte)(143)))));
            this.btnBrowsePath.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(183)))), ((int)(((byte)(28)))));
            this.btnBrowsePath.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.btnBrowsePath.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.btnBrowsePath.FlatAppearance.BorderSize = 0;
            this.btnBrowsePath.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnBrowsePath.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnBrowsePath.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnBrowsePath.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnBrowsePath.ForeColor = System.Drawing.Color.White;
            this.btnBrowsePath.Location = new System.Drawing.Point(640, 292);
            this.btnBrowsePath.Name = "btnBrowsePath";
            this.btnBrowsePath.Size = new System.Drawing.Size(32, 21);
            this.btnBrowsePath.TabIndex = 110;
            this.btnBrowsePath.Text = ". . .";
            this.btnBrowsePath.UseVisualStyleBackColor = false;
            this.btnBrowsePath.Click += new System.EventHandler(this.btnBrowsePath_Click);
            // 
            // pnlBackupOptions
            // 
            this.pnlBackupOptions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlBackupOptions.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(206)))), ((int)(((byte)(214)))), ((int)(((byte)(228)))));
            this.pnlBackupOptions.Controls.Add(this.pictOnlineBkpHelp);
            this.pnlBackupOptions.Controls.Add(this.pictLocalBkpHelp);
            this.pnlBackupOptions.Controls.Add(this.rbBothBackup);
            this.pnlBackupOptions.Controls.Add(this.rbLocalBackup);
            this.pnlBackupOptions.Controls.Add(this.rbOnlineBackup);
            this.pnlBackupOptions.Location = new System.Drawing.Point(38, 326);
            this.pnlBackupOptions.Name = "pnlBackupOptions";
            this.pnlBackupOptions.Size = new System.Drawing.Size(645, 29);
            this.pnlBackupOptions.TabIndex = 109;
            this.pnlBackupOptions.MouseHover += new System.EventHandler(this.pnlSysStateRestore_MouseHover);
            // 
            // pictOnlineBkpHelp
            // 
            this.pictOnlineBkpHelp.BackColor = System.Drawing.Color.Transparent;
            this.pictOnlineBkpHelp.Image = ((System.Drawing.Image)(resources.GetObject("pictOnlineBkpHelp.Image")));
            this.pictOnlineBkpHelp.Location = new System.Drawing.Point(118, 8);
            this.pictOnlineBkpHelp.Name = "pictOnlineBkpHelp";
            this.pictOnlineBkpHelp.Size = new System.Drawing.Size(13, 13);
            this.pictOnlineBkpHelp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictOnlineBkpHelp.TabIndex = 55;
            this.pictOnlineBkpHelp.TabStop = false;
            this.pictOnlineBkpHelp.Click += new System.EventHandler(this.pictOnlineBkpHelp_Click);
            // 
            // pictLocalBkpHelp
            // 
            this.pictLocalBkpHelp.BackColor = System.Drawing.Color.Transparent;
            this.pictLocalBkpHelp.Image = ((System.Drawing.Image)(resources.GetObject("pictLocalBkpHelp.Image")));
            this.pictLocalBkpHelp.Location = new System.Drawing.Point(351, 8);
            this.pictLocalBkpHelp.Name = "pictLocalBkpHelp";
            this.pictLocalBkpHelp.Size = new System.Drawing.Size(13, 13);
            this.pictLocalBkpHelp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictLocalBkpHelp.TabIndex = 54;
            this.pictLocalBkpHelp.TabStop = false;
            this.pictLocalBkpHelp.Click += new System.EventHandler(this.pictLocalBkpHelp_Click);
            // 
            // rbBothBackup
            // 
            this.rbBothBackup.AutoSize = true;
            this.rbBothBackup.Location = new System.Drawing.Point(530, 5);
            this.rbBothBackup.Name = "rbBothBackup";
            this.rbBothBackup.Size = new System.Drawing.Size(50, 19);
            this.rbBothBackup.TabIndex = 4;
            this.rbBothBackup.Text = "Both";
            this.rbBothBackup.UseVisualStyleBackColor = true;
            this.rbBothBackup.Visible = false;
            this.rbBothBackup.CheckedChanged += new System.EventHandler(this.rbBothBackup_CheckedChanged);
            // 
            // rbLocalBackup
            // 
            this.rbLocalBackup.AutoSize = true;
            this.rbLocalBackup.Location = new System.Drawing.Point(250, 5);
            this.rbLocalBackup.Name = "rbLocalBackup";
            this.rbLocalBackup.Size = new System.Drawing.Size(99, 19);
            this.rbLocalBackup.TabIndex = 3;
            this.rbLocalBackup.Text = "Local Backup";
            this.rbLocalBackup.UseVisualStyleBackColor = true;
            this.rbLocalBackup.CheckedChanged += new System.EventHandler(this.rbLocalBackup_CheckedChanged);
            // 
            // rbOnlineBackup
            // 
            this.rbOnlineBackup.AutoSize = true;
            this.rbOnlineBackup.Checked = true;
            this.rbOnlineBackup.Location = new System.Drawing.Point(11, 5);
            this.rbOnlineBackup.Name = "rbOnlineBackup";
            this.rbOnlineBackup.Size = new System.Drawing.Size(105, 19);
            this.rbOnlineBackup.TabIndex = 2;
            this.rbOnlineBackup.TabStop = true;
            this.rbOnlineBackup.Text = "Online Backup";
            this.rbOnlineBackup.UseVisualStyleBackColor = true;
            this.rbOnlineBackup.CheckedChanged += new System.EventHandler(this.rbOnlineBackup_CheckedChanged);
            // 
            // btnSaveBkpset
            // 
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
            this.btnSaveBkpset.Location = new System.Drawing.Point(38, 420);
            this.btnSaveBkpset.MinimumSize = new System.Drawing.Size(65, 27);
            this.btnSaveBkpset.Name = "btnSaveBkpset";
            this.btnSaveBkpset.Size = new System.Drawing.Size(65, 27);
            this.btnSaveBkpset.TabIndex = 5;
            this.btnSaveBkpset.Text = "&Save";
            this.btnSaveBkpset.UseVisualStyleBackColor = false;
            this.btnSaveBkpset.Visible = false;
            this.btnSaveBkpset.Click += new System.EventHandler(this.btnSaveBkpset_Click);
            // 
            // btnDeleteBkpset
            // 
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
            this.btnDeleteBkpset.Location = new System.Drawing.Point(110, 420);
            this.btnDeleteBkpset.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.btnDeleteBkpset.MinimumSize = new System.Drawing.Size(120, 27);
            this.btnDeleteBkpset.Name = "btnDeleteBkpset";
            this.btnDeleteBkpset.Size = new System.Drawing.Size(120, 27);
            this.btnDeleteBkpset.TabIndex = 6;
            this.btnDeleteBkpset.Text = "&Delete Backupset";
            this.btnDeleteBkpset.UseVisualStyleBackColor = false;
            this.btnDeleteBkpset.Visible = false;
            this.btnDeleteBkpset.Click += new System.EventHandler(this.btnDeleteBkpset_Click);
            // 
            // btnScheduleNow
            // 
            this.btnScheduleNow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnScheduleNow.AutoSize = true;
            this.btnScheduleNow.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnScheduleNow.BackColor = System.Drawing.Color.Transparent;
            this.btnScheduleNow.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(62)))), ((int)(((byte)(143)))));
            this.btnScheduleNow.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(183)))), ((int)(((byte)(28)))));
            this.btnScheduleNow.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.btnScheduleNow.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.btnScheduleNow.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(230)))), ((int)(((byte)(241)))));
            this.btnScheduleNow.FlatAppearance.BorderSize = 0;
            this.btnScheduleNow.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnScheduleNow.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnScheduleNow.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnScheduleNow.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnScheduleNow.ForeColor = System.Drawing.SystemColors.Window;
            this.btnScheduleNow.Location = new System.Drawing.Point(547, 420);
            this.btnScheduleNow.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.btnScheduleNow.MinimumSize = new System.Drawing.Size(110, 27);
            this.btnScheduleNow.Name = "btnScheduleNow";
            this.btnScheduleNow.Size = new System.Drawing.Size(110, 27);
            this.btnScheduleNow.TabIndex = 7;
            this.btnScheduleNow.Text = "Schedule &Now";
            this.btnScheduleNow.UseVisualStyleBackColor = false;
            this.btnScheduleNow.Click += new System.EventHandler(this.btnScheduleNow_Click);
            // 
            // pnlSysStateRestore
            // 
            this.pnlSysStateRestore.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlSysStateRestore.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(239)))), ((int)(((byte)(246)))));
            this.pnlSysStateRestore.Controls.Add(this.btnRestoreBrowse);
            this.pnlSysStateRestore.Controls.Add(this.pictSysRstHelp);
            this.pnlSysStateRestore.Controls.Add(this.btnViewLog);
            this.pnlSysStateRestore.Controls.Add(this.btnRestoreNow);
            this.pnlSysStateRestore.Controls.Add(this.txtTempPathRst);
            this.pnlSysStateRestore.Controls.Add(this.LBLRSTINFO5);
            this.pnlSysStateRestore.Controls.Add(this.lblRestoreProgSysState);
            this.pnlSysStateRestore.Controls.Add(this.LBLRSTINFO8);
            this.pnlSysStateRestore.Controls.Add(this.LBLRSTINFO4);
            this.pnlSysStateRestore.Controls.Add(this.LBLRSTINFO7);
            this.pnlSysStateRestore.Controls.Add(this.LBLRSTINFO3);
            this.pnlSysStateRestore.Controls.Add(this.LBLRSTINFO6);
            this.pnlSysStateRestore.Controls.Add(this.LBLRSTINFO2);
            this.pnlSysStateRestore.Controls.Add(this.label9);
            this.pnlSysStateRestore.Controls.Add(this.lblSysStateBkpDir);
            this.pnlSysStateRestore.Controls.Add(this.lblSysStateRestore);
            this.pnlSysStateRestore.Location = new System.Drawing.Point(14, 9);
            this.pnlSysStateRestore.Name = "pnlSysStateRestore";
            this.pnlSysStateRestore.Size = new System.Drawing.Size(717, 456);
            this.pnlSysStateRestore.TabIndex = 68;
            this.pnlSysStateRestore.Visible = false;
            this.pnlSysStateRestore.MouseHover += new System.EventHandler(this.pnlSysStateRestore_MouseHover);
            // 
            // btnRestoreBrowse
            // 
            this.btnRestoreBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRestoreBrowse.BackColor = System.Drawing.Color.Transparent;
            this.btnRestoreBrowse.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(62)))), ((int)(((byte)(143)))));
            this.btnRestoreBrowse.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(183)))), ((int)(((byte)(28)))));
            this.btnRestoreBrowse.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.btnRestoreBrowse.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.btnRestoreBrowse.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(230)))), ((int)(((byte)(241)))));
            this.btnRestoreBrowse.FlatAppearance.BorderSize = 0;
            this.btnRestoreBrowse.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnRestoreBrowse.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnRestoreBrowse.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnRestoreBrowse.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnRestoreBrowse.ForeColor = System.Drawing.SystemColors.Window;
            this.btnRestoreBrowse.Location = new System.Drawing.Point(654, 75);
            this.btnRestoreBrowse.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.btnRestoreBrowse.Name = "btnRestoreBrowse";
            this.btnRestoreBrowse.Size = new System.Drawing.Size(32, 22);
            this.btnRestoreBrowse.TabIndex = 114;
            this.btnRestoreBrowse.Text = ". . .";
            this.btnRestoreBrowse.UseVisualStyleBackColor = false;
            this.btnRestoreBrowse.Click += new System.EventHandler(this.btnRestoreBrowse_Click);
            // 
            // pictSysRstHelp
            // 
            this.pictSysRstHelp.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pictSysRstHelp.BackColor = System.Drawing.Color.Transparent;
            this.pictSysRstHelp.Image = ((System.Drawing.Image)(resources.GetObject("pictSysRstHelp.Image")));
            this.pictSysRstHelp.Location = new System.Drawing.Point(690, 80);
            this.pictSysRstHelp.Name = "pictSysRstHelp";
            this.pictSysRstHelp.Size = new System.Drawing.Size(13, 13);
            this.pictSysRstHelp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictSysRstHelp.TabIndex = 74;
            this.pictSysRstHelp.TabStop = false;
            this.pictSysRstHelp.Click += new System.EventHandler(this.pictSysRstHelp_Click);
            // 
            // btnViewLog
            // 
            this.btnViewLog.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnViewLog.AutoSize = true;
            this.btnViewLog.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnViewLog.BackColor = System.Drawing.Color.Transparent;
            this.btnViewLog.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(62)))), ((int)(((byte)(143)))));
            this.btnViewLog.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(183)))), ((int)(((byte)(28)))));
            this.btnViewLog.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.btnViewLog.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.btnViewLog.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(230)))), ((int)(((byte)(241)))));
            this.btnViewLog.FlatAppearance.BorderSize = 0;
            this.btnViewLog.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnViewLog.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnViewLog.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnViewLog.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnViewLog.ForeColor = System.Drawing.SystemColors.Window;
            this.btnViewLog.Location = new System.Drawing.Point(501, 400);
            this.btnViewLog.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.btnViewLog.MinimumSize = new System.Drawing.Size(85, 27);
            this.btnViewLog.Name = "btnViewLog";
            this.btnViewLog.Size = new System.Drawing.Size(85, 27);
            this.btnViewLog.TabIndex = 73;
            this.btnViewLog.Text = "View Log";
            this.btnViewLog.UseVisualStyleBackColor = false;
            this.btnViewLog.Visible = false;
            this.btnViewLog.Click += new System.EventHandler(this.btnViewLog_Click);
            // 
            // btnRestoreNow
            // 
            this.btnRestoreNow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRestoreNow.AutoSize = true;
            this.btnRestoreNow.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnRestoreNow.BackColor = System.Drawing.Color.Transparent;
            this.btnRestoreNow.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(62)))), ((int)(((byte)(143)))));
            this.btnRestoreNow.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(183)))), ((int)(((byte)(28)))));
            this.btnRestoreNow.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.btnRestoreNow.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.btnRestoreNow.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(230)))), ((int)(((byte)(241)))));
            this.btnRestoreNow.FlatAppearance.BorderSize = 0;
            this.btnRestoreNow.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnRestoreNow.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnRestoreNow.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnRestoreNow.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnRestoreNow.ForeColor = System.Drawing.SystemColors.Window;
            this.btnRestoreNow.Location = new System.Drawing.Point(591, 400);
            this.btnRestoreNow.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.btnRestoreNow.MinimumSize = new System.Drawing.Size(90, 27);
            this.btnRestoreNow.Name = "btnRestoreNow";
            this.btnRestoreNow.Size = new System.Drawing.Size(90, 27);
            this.btnRestoreNow.TabIndex = 65;
            this.btnRestoreNow.Text = "&Restore";
            this.btnRestoreNow.UseVisualStyleBackColor = false;
            this.btnRestoreNow.Click += new System.EventHandler(this.btnRestoreNow_Click);
            // 
            // txtTempPathRst
            // 
            this.txtTempPathRst.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtTempPathRst.BackColor = System.Drawing.Color.White;
            this.txtTempPathRst.Location = new System.Drawing.Point(330, 76);
            this.txtTempPathRst.Name = "txtTempPathRst";
            this.txtTempPathRst.ReadOnly = true;
            this.txtTempPathRst.Size = new System.Drawing.Size(317, 21);
            this.txtTempPathRst.TabIndex = 13;
            // 
            // LBLRSTINFO5
            // 
            this.LBLRSTINFO5.AutoSize = true;
            this.LBLRSTINFO5.BackColor = System.Drawing.Color.Transparent;
            this.LBLRSTINFO5.Location = new System.Drawing.Point(55, 236);
            this.LBLRSTINFO5.Name = "LBLRSTINFO5";
            this.LBLRSTINFO5.Size = new System.Drawing.Size(468, 15);
            this.LBLRSTINFO5.TabIndex = 9;
            this.LBLRSTINFO5.Text = "If the system is a domain controller, then the following components are also restored";
            // 
            // lblRestoreProgSysState
            // 
            this.lblRestoreProgSysState.AutoSize = true;
            this.lblRestoreProgSysState.BackColor = System.Drawing.Color.Transparent;
            this.lblRestoreProgSysState.Font = new System.Drawing.Font("Arial", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblRestoreProgSysState.ForeColor = System.Drawing.Color.Red;
            this.lblRestoreProgSysState.Location = new System.Drawing.Point(55, 380);
            this.lblRestoreProgSysState.Name = "lblRestoreProgSysState";
            this.lblRestoreProgSysState.Size = new System.Drawing.Size(310, 16);
            this.lblRestoreProgSysState.TabIndex = 12;
            this.lblRestoreProgSysState.Text = "System state data restore operation is in progress...";
            this.lblRestoreProgSysState.Visible = false;
            // 
            // LBLRSTINFO8
            // 
            this.LBLRSTINFO8.AutoSize = true;
            this.LBLRSTINFO8.BackColor = System.Drawing.Color.Transparent;
            this.LBLRSTINFO8.Location = new System.Drawing.Point(55, 322);
            this.LBLRSTINFO8.Name = "LBLRSTINFO8";
            this.LBLRSTINFO8.Size = new System.Drawing.Size(359, 15);
            this.LBLRSTINFO8.TabIndex = 12;
            this.LBLRSTINFO8.Text = "If the system is a certificate server, then that data is also restored";
            // 
            // LBLRSTINFO4
            // 
            this.LBLRSTINFO4.AutoSize = true;
            this.LBLRSTINFO4.BackColor = System.Drawing.Color.Transparent;
            this.LBLRSTINFO4.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.LBLRSTINFO4.Location = new System.Drawing.Point(86, 193);
            this.LBLRSTINFO4.Name = "LBLRSTINFO4";
            this.LBLRSTINFO4.Size = new System.Drawing.Size(77, 15);
            this.LBLRSTINFO4.TabIndex = 11;
            this.LBLRSTINFO4.Text = "The registry.";
            // 
            // LBLRSTINFO7
            // 
            this.LBLRSTINFO7.AutoSize = true;
            this.LBLRSTINFO7.BackColor = System.Drawing.Color.Transparent;
            this.LBLRSTINFO7.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.LBLRSTINFO7.Location = new System.Drawing.Point(86, 288);
            this.LBLRSTINFO7.Name = "LBLRSTINFO7";
            this.LBLRSTINFO7.Size = new System.Drawing.Size(178, 15);
            this.LBLRSTINFO7.TabIndex = 10;
            this.LBLRSTINFO7.Text = "The system volume (SYSVOL).";
            // 
            // LBLRSTINFO3
            // 
            this.LBLRSTINFO3.AutoSize = true;
            this.LBLRSTINFO3.BackColor = System.Drawing.Color.Transparent;
            this.LBLRSTINFO3.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.LBLRSTINFO3.Location = new System.Drawing.Point(86, 172);
            this.LBLRSTINFO3.Name = "LBLRSTINFO3";
            this.LBLRSTINFO3.Size = new System.Drawing.Size(239, 15);
            this.LBLRSTINFO3.TabIndex = 4;
            this.LBLRSTINFO3.Text = "The COM+ CLASS Registration Database.";
            // 
            // LBLRSTINFO6
            // 
            this.LBLRSTINFO6.AutoSize = true;
            this.LBLRSTINFO6.BackColor = System.Drawing.Color.Transparent;
            this.LBLRSTINFO6.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.LBLRSTINFO6.Location = new System.Drawing.Point(86, 263);
            this.LBLRSTINFO6.Name = "LBLRSTINFO6";
            this.LBLRSTINFO6.Size = new System.Drawing.Size(142, 15);
            this.LBLRSTINFO6.TabIndex = 3;
            this.LBLRSTINFO6.Text = "Active Directory (NTDS).";
            // 
            // LBLRSTINFO2
            // 
            this.LBLRSTINFO2.AutoSize = true;
            this.LBLRSTINFO2.BackColor = System.Drawing.Color.Transparent;
            this.LBLRSTINFO2.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.LBLRSTINFO2.Location = new System.Drawing.Point(86, 151);
            this.LBLRSTINFO2.Name = "LBLRSTINFO2";
            this.LBLRSTINFO2.Size = new System.Drawing.Size(80, 15);
            this.LBLRSTINFO2.TabIndex = 8;
            this.LBLRSTINFO2.Text = "The Boot file.";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.BackColor = System.Drawing.Color.Transparent;
            this.label9.Location = new System.Drawing.Point(55, 126);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(582, 15);
            this.label9.TabIndex = 7;
            this.label9.Text = "Following components will be restored, provided they are available in the 'IBSystemStateData' backup set.";
            // 
            // lblSysStateBkpDir
            // 
            this.lblSysStateBkpDir.AutoSize = true;
            this.lblSysStateBkpDir.BackColor = System.Drawing.Color.Transparent;
            this.lblSysStateBkpDir.Location = new System.Drawing.Point(50, 79);
            this.lblSysStateBkpDir.Name = "lblSysStateBkpDir";
            this.lblSysStateBkpDir.Size = new System.Drawing.Size(326, 15);
            this.lblSysStateBkpDir.TabIndex = 6;
            this.lblSysStateBkpDir.Text = "Select the System State backup folder 'IBSystemStateData'";
            // 
            // lblSysStateRestore
            // 
            this.lblSysStateRestore.AutoSize = true;
            this.lblSysStateRestore.BackColor = System.Drawing.Color.Transparent;
            this.lblSysStateRestore.Font = new System.Drawing.Font("Arial", 13F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblSysStateRestore.Location = new System.Drawing.Point(35, 31);
            this.lblSysStateRestore.Name = "lblSysStateRestore";
            this.lblSysStateRestore.Size = new System.Drawing.Size(176, 16);
            this.lblSysStateRestore.TabIndex = 5;
            this.lblSysStateRestore.Text = "System State Data Restore";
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
            // SystemStateControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.AutoSize = true;
            this.Controls.Add(this.pnlSysStateBackup);
            this.Controls.Add(this.pnlSysStateRestore);
            this.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.Name = "SystemStateControl";
            this.Size = new System.Drawing.Size(748, 480);
            this.pnlSysStateBackup.ResumeLayout(false);
            this.pnlSysStateBackup.PerformLayout();
            this.pnlBackupOptions.ResumeLayout(false);
            this.pnlBackupOptions.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictOnlineBkpHelp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictLocalBkpHelp)).EndInit();
            this.pnlSysStateRestore.ResumeLayout(false);
            this.pnlSysStateRestore.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictSysRstHelp)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion " Component Designer generated code "
    }
}
