// The Hyper-V screen: a local backup set of virtual machines (saved and scheduled like the other sets; each machine with its
// id from the host's WMI, as HyperVBackup.exe's backup takes them) and the restore of a machine's backup folder through HyperVBackup.exe.
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Management;
using System.Text;
using System.Windows.Forms;
using IDComponent.AppResource;
using IDComponent.TCP;
using IDComponent.Utility;
using Hyperv;
using UserControls;
using static AdvanceBackup.AdvancedBackup;

namespace AdvanceBackup.HyperV
{
    /// <summary>
    /// Hosts two panels that fill the control, one for the backup set and one for restore, and
    /// Launch brings the requested one to the front. The backup set is read from and written to the
    /// set's _bkpdata.txt. A restore runs HyperVBackup.exe on a background worker so the UI stays
    /// responsive.
    /// </summary>
    public class HyperVControl : UserControl
    {
        /// <summary>Hyper-V backups go to a local drive only: the set is the tray's "IDHyperVBkset[Local]".</summary>
        static readonly string HYPERV_BKPSET = Constants.HYPERV_BKPSET + "[Local]";

        public event LaunchScheduleHandler LaunchSchedulerScreen;
        public event RefreshScheduleHandler RefreshSchedulerScreen;
        public event EventHandler<VersionInfoArgs> VersionInfoVisibleChanged;

        public AppDetails ApplicationDetails { get; set; }
        public bool IsRestoreInProgress { get; set; }

        private readonly Panel pnlBackup = new Panel { Dock = DockStyle.Fill };
        private readonly Panel pnlRestore = new Panel { Dock = DockStyle.Fill };
        /// <summary>
        /// Machine names are typed one per line; SaveBackupSet splits on both "\r\n" and "\n" and
        /// drops blank lines.
        /// </summary>
        private readonly TextBox txtMachines = new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical };
        private readonly TextBox txtBackupLocation = new TextBox();
        private readonly TextBox txtRestoreFolder = new TextBox();
        private readonly TextBox txtRestoreTarget = new TextBox();
        private readonly Button btnRestore = new Button { Text = "Restore" };
        private readonly Label lblStatus = new Label();
        /// <summary>
        /// Runs RunHyperVBackup off the UI thread; its bool result is read back in
        /// RunWorkerCompleted.
        /// </summary>
        private readonly BackgroundWorker bgRestore = new BackgroundWorker();

        public HyperVControl()
        {
            BackColor = Color.White;
            Controls.Add(pnlBackup);
            Controls.Add(pnlRestore);
            Add(pnlBackup, new Label { Text = "Virtual machines to back up (one a line)" }, 10, 10, 400, 20);
            Add(pnlBackup, txtMachines, 10, 32, 400, 120);
            Add(pnlBackup, new Label { Text = "Backup location" }, 10, 162, 400, 20);
            Add(pnlBackup, txtBackupLocation, 10, 184, 400, 22);
            Button btnSave = new Button { Text = "Save backup set" }, btnSchedule = new Button { Text = "Schedule now" }, btnDelete = new Button { Text = "Delete" };
            Add(pnlBackup, btnSave, 10, 216, 120, 25);
            Add(pnlBackup, btnSchedule, 140, 216, 120, 25);
            Add(pnlBackup, btnDelete, 270, 216, 120, 25);
            Add(pnlRestore, new Label { Text = "Backup folder of the virtual machine" }, 10, 10, 400, 20);
            Add(pnlRestore, txtRestoreFolder, 10, 32, 400, 22);
            Add(pnlRestore, new Label { Text = "Folder to restore into (empty: in place)" }, 10, 64, 400, 20);
            Add(pnlRestore, txtRestoreTarget, 10, 86, 400, 22);
            Add(pnlRestore, btnRestore, 10, 118, 120, 25);
            Add(pnlRestore, lblStatus, 140, 122, 300, 20);
            btnSave.Click += (s, e) => { if (SaveBackupSet()) MessageBoxForm.Show("Backup set saved."); };
            // The set is saved before scheduling. The scheduler opens only when the save succeeded
            // and a handler is attached, so an unknown machine name or an empty location stops it.
            btnSchedule.Click += (s, e) => { if (SaveBackupSet() && LaunchSchedulerScreen != null) LaunchSchedulerScreen(new ScheduleEventArgs { BackupSet = HYPERV_BKPSET }); };
            btnDelete.Click += (s, e) =>
            {
                // Removes the saved set under the same name and type used by SaveBackupSet. The
                // text boxes keep their contents.
                new Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath).RemoveBackupSet(HYPERV_BKPSET, BackupSetType.HyperV, ApplicationDetails.UserName);
                if (RefreshSchedulerScreen != null)
                    RefreshSchedulerScreen();
            };
            btnRestore.Click += btnRestore_Click;
            // The argument is the command-line string built in btnRestore_Click; the worker's
            // result is whether HyperVBackup.exe exited with 0.
            bgRestore.DoWork += (s, e) => e.Result = RunHyperVBackup((string)e.Argument);
            bgRestore.RunWorkerCompleted += (s, e) =>
            {
                // RunWorkerCompleted is raised back on the UI thread, so the button and label can
                // be updated here; this also clears the in-progress flag set in btnRestore_Click.
                IsRestoreInProgress = false;
                btnRestore.Enabled = true;
                // Anything other than a true bool counts as failure, so a nonzero exit code, or an
                // exception caught in RunHyperVBackup, shows "Restore failed.".
                lblStatus.Text = (e.Result is bool && (bool)e.Result) ? "Restore completed." : "Restore failed.";
            };
        }

        /// <summary>
        /// Places a control at pixel bounds and adds it to the given panel, which keeps the
        /// constructor's layout to one line per control.
        /// </summary>
        static void Add(Panel panel, Control control, int x, int y, int w, int h)
        {
            control.SetBounds(x, y, w, h);
            panel.Controls.Add(control);
        }

        public bool Launch(bool isBackup, bool isFromLocalBackup)
        {
            // Clears earlier input first, so a relaunch does not append machine names to those
            // already shown.
            Reset();
            (isBackup ? pnlBackup : pnlRestore).BringToFront();
            if (isBackup)
            {
                Util util = new Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);
                string data = string.Empty;
                // The first line of the file is "LocalPath=<folder>" and each following line is
                // "name\b\bid". Only the name before the first '\b' is shown, so "VM1\b\b<id>"
                // appears as "VM1". When the file cannot be read, both boxes stay empty.
                if (util.Read_File(ApplicationDetails.AppDataPath + "\\IBCOMMON\\" + ApplicationDetails.UserName + "\\", util.GetBackupsetFilename(HYPERV_BKPSET, ApplicationDetails.UserName, false) + "_bkpdata.txt", ref data))
                {
                    string[] lines = data.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                    txtBackupLocation.Text = lines.Length > 0 ? lines[0].Replace("LocalPath=", string.Empty) : string.Empty;
                    for (int i = 1; i < lines.Length; i++)
                        txtMachines.AppendText((i > 1 ? "\r\n" : string.Empty) + lines[i].Split('\b')[0]);
                }
            }
            if (VersionInfoVisibleChanged != null)
                VersionInfoVisibleChanged(this, new VersionInfoArgs(true));
            // Returns true in every case; a missing or unreadable set only leaves the form blank.
            return true;
        }

        public void Reset()
        {
            txtMachines.Text = txtBackupLocation.Text = txtRestoreFolder.Text = txtRestoreTarget.Text = lblStatus.Text = string.Empty;
        }

        /// <summary>
        /// The set IDHyperVBkset[Local] (HyperV), its drive as HYPERV_LOCALDRIVE in IBWINIDRIVE.INI (where the tray looks for it)
        /// and its _bkpdata.txt: LocalPath=, then one "name\b\bid" line a machine (the library's machine list form). The id is the
        /// Name of the host's Msvm_ComputerSystem whose ElementName is the machine name; a name the host has not is refused.
        /// </summary>
        private bool SaveBackupSet()
        {
            string[] machines = txtMachines.Text.Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
            if (machines.Length == 0 || txtBackupLocation.Text.Trim() == string.Empty)
            {
                MessageBoxForm.Show("Select the virtual machines and the backup location.");
                return false;
            }
            // Each typed entry is replaced in place by "ElementName\b\bName". GetVirtualMachine
            // matches either the display name or the id, so a typed id is saved under the
            // machine's display name. The first machine not found on the host stops the save
            // before anything is written.
            for (int i = 0; i < machines.Length; i++)
            {
                ManagementObject vm = WmiUtilities.GetVirtualMachine(machines[i].Trim(), new ManagementScope(@"root\virtualization\v2"));
                if (vm == null)
                {
                    MessageBoxForm.Show("The virtual machine " + machines[i].Trim() + " is not on this Hyper-V host.");
                    return false;
                }
                machines[i] = Convert.ToString(vm["ElementName"]) + "\b\b" + Convert.ToString(vm["Name"]);
            }
            Util util = new Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath);
            // Only the drive letter is stored, for example "D:\Backups" gives root "D:\" and,
            // after trimming '\' and ':', the value "D".
            util.WriteUserProfile(ApplicationDetails.AppDataPath + "\\IBCOMMON\\", ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI"), ResourceDictionary.Resources.GetResource("ELMERAIDRIVE"), "HYPERV_LOCALDRIVE", Path.GetPathRoot(txtBackupLocation.Text.Trim()).TrimEnd('\\', ':'));
            // Because of the &&, the _bkpdata.txt file is written only after the set XML has been
            // written successfully. It is Unicode, with the location line first and the machine
            // lines after it, which is the format Launch reads back.
            return util.WriteBackupSetXML(HYPERV_BKPSET, ApplicationDetails.UserName, BackupSetType.HyperV)
                && util.WriteFile(ApplicationDetails.AppDataPath + "\\IBCOMMON\\" + ApplicationDetails.UserName + "\\", util.GetBackupsetFilename(HYPERV_BKPSET, ApplicationDetails.UserName, false) + "_bkpdata.txt",
                    "LocalPath=" + txtBackupLocation.Text.Trim() + "\r\n" + string.Join("\r\n", machines), Encoding.Unicode);
        }

        private void btnRestore_Click(object sender, EventArgs e)
        {
            if (txtRestoreFolder.Text.Trim() == string.Empty)
            {
                MessageBoxForm.Show("Select the backup folder of the virtual machine.");
                return;
            }
            // The flag and the disabled button prevent a second restore from starting while the
            // worker is busy; both are reset in RunWorkerCompleted.
            IsRestoreInProgress = true;
            btnRestore.Enabled = false;
            lblStatus.Text = "Restoring...";
            string target = txtRestoreTarget.Text.Trim();
            // Builds the HyperVBackup.exe command: with an empty target, restoreinplace
            // "<folder>"; otherwise restore "<folder>" "<target>". The quotes keep paths
            // containing spaces as single arguments.
            bgRestore.RunWorkerAsync(target == string.Empty ? "restoreinplace \"" + txtRestoreFolder.Text.Trim() + "\""
                : "restore \"" + txtRestoreFolder.Text.Trim() + "\" \"" + target + "\"");
        }

        /// <summary>Runs HyperVBackup.exe beside the application with the job's arguments; true when it exits with 0.</summary>
        private bool RunHyperVBackup(string args)
        {
            try
            {
                // The exe is looked up in the application's startup folder. CreateNoWindow only
                // takes effect because UseShellExecute is false.
                using (Process p = Process.Start(new ProcessStartInfo(Path.Combine(Application.StartupPath, "HyperVBackup.exe"), args) { UseShellExecute = false, CreateNoWindow = true }))
                {
                    // Blocks the worker thread, not the UI, until the job finishes; success means
                    // exit code 0.
                    p.WaitForExit();
                    return p.ExitCode == 0;
                }
            }
            catch (Exception ex)
            {
                // A start failure, such as a missing exe, is traced and reported as a failed
                // restore instead of being thrown to the worker.
                new Util(ApplicationDetails.AppDataPath, ApplicationDetails.ExePath).Write_Trace("HyperVControl.RunHyperVBackup: " + ex.Message);
                return false;
            }
        }
    }
}
