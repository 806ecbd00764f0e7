// Example host of the advanced backup screens: AdvancedBackup in a Form, for the account named on the command line
// (else the UserName of IBWINIDRIVE.INI, else the Windows user); the data root is the one in IBLocalAppPath.txt.
using System;
using System.Windows.Forms;
using AdvanceBackup;
using IDComponent.AppResource;
using IDComponent.Utility;

namespace AdvanceBackupExample
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            // The host connects to the service from its start; the screens send their requests over this connection.
            IDComponent.TCP.TCPClientWrapper.Instance.StartClientConnection();
            string dataRoot = Util.GetLocalPath();
            string user = args.Length > 0 ? args[0] : string.Empty;
            if (user == string.Empty)
                new Util(dataRoot, Application.StartupPath).ReadUserProfile(dataRoot + ResourceDictionary.Resources.GetResource("IBCOMMON") + "\\",
                    ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI"), ResourceDictionary.Resources.GetResource("ELMERAIDRIVE"), "UserName", ref user);
            if (string.IsNullOrEmpty(user))
                user = Environment.UserName;

            Form form = new Form { Text = "Advanced backup / restore", Width = 800, Height = 640 };
            AdvancedBackup advancedBackup = new AdvancedBackup
            {
                Dock = DockStyle.Fill,
                // Both folders end with their separator: the screens add file names to them with and without one.
                ApplicationDetails = new AppDetails { AppDataPath = dataRoot, ExePath = Application.StartupPath + "\\", UserName = user }
            };
            advancedBackup.Navigated += e => form.Text = e.HeaderText;
            advancedBackup.LaunchSchedulerScreen += e => MessageBox.Show("Schedule the backup set " + e.BackupSet, form.Text);
            advancedBackup.HandleServiceStopped += (s, e) => MessageBox.Show("The backup service is not running.", form.Text);
            Button btnHome = new Button { Text = "Home", Dock = DockStyle.Top };
            // A host leaves the screens only when no restore is running (reading the property names the busy one).
            btnHome.Click += (s, e) => { if (!advancedBackup.IsRestoreInProgress) advancedBackup.ResetControls(); };
            form.Controls.Add(advancedBackup);
            form.Controls.Add(btnHome);
            Application.Run(form);
        }
    }
}
