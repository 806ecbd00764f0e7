// Manage Scheduler window: hosts 012's SchControl (ManageSch) with the schedule list of the logged-in user.
using System;
using System.Drawing;
using System.Windows.Forms;
using IDComponent.AppResource;
using IDComponent.Utility;
using UserControls;

namespace BackupTray
{
    /// <summary>
    /// Form for Managing Scheduled Jobs
    /// </summary>
    public partial class ManageScheduler : Form
    {
        public SchControl ManageSch;

        public ManageScheduler()
        {
            InitializeComponent();
            try
            {
                string strLocalPath = "", strFilePath = "", strUserName = "";
                new FileReadWrite().GetLocalandAppDataPath(ref strLocalPath, ref strFilePath);
                Util objUtil = new Util(strLocalPath, strFilePath);
                objUtil.ReadUserProfile(strLocalPath + ResourceDictionary.Resources.GetResource("IBCOMMON") + "\\", ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI"),
                    ResourceDictionary.Resources.GetResource("ELMERAIDRIVE"), "UserName", ref strUserName);
                ManageSch.SetUserDetails(strUserName, strLocalPath, strFilePath);
            }
            catch { }
        }

        private void InitializeComponent()
        {
            this.ManageSch = new SchControl();
            this.SuspendLayout();
            this.ManageSch.ShowSchListview = true;
            // Not docked: a list-mode SchControl sets its own height, which a Fill dock resets without end under Mono.
            this.ManageSch.Location = new Point(0, 0);
            this.ManageSch.Width = 700;
            this.ManageSch.Name = "ManageSch";
            this.AutoSize = true;
            this.Controls.Add(this.ManageSch);
            this.Name = "ManageScheduler";
            this.Text = Util.ProductName;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.FormClosing += new FormClosingEventHandler(this.ManageScheduler_FormClosing);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Selects the first schedule so the editing panel shows it.
        /// </summary>
        public void IntializeSelectedRecord()
        {
            if (ManageSch.Sch_list_lv.Items.Count > 0)
            {
                ManageSch.Sch_list_lv.Items[0].Selected = true;
                ManageSch.Sch_list_lv.Items[0].Focused = true;
            }
        }

        private void ManageScheduler_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The tray keeps one window and shows it again.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.Hide();
            }
        }
    }
}
