// Progress window of a running backup, restore or sync: fed by the tray from the service's progress messages.
using System;
using System.Drawing;
using System.Windows.Forms;
using IDComponent.Utility;
using UserControls.Utility;

namespace BackupTray
{
    public partial class frmbkpProgress : Form
    {
        /// <summary>
        /// SyncPauseUpdated is raised with no data by the sync pause button, while PauseResUpdated
        /// carries the new pause state of the backup pause button.
        /// </summary>
        public delegate void SyncPause();
        public event SyncPause SyncPauseUpdated;
        public event EventHandler<Util.StatusEventArgs> PauseResUpdated;

        private Label lblTitle;
        private Label lblFile;
        private Label lblDetails;
        private Label lblBW;
        private Label lblSync;
        private System.Windows.Forms.ProgressBar pbProgress;
        private Button btnPause;
        private Button btnSyncPause;
        private Timer timerElapsed;
        /// <summary>
        /// Pause state shown on btnPause; it is changed through SetRestPauseStatus, which keeps
        /// this flag and the button caption in step.
        /// </summary>
        private bool bPaused = false;
        /// <summary>
        /// Time of the last UpdateProgressBar call, read each second by the timer to decide whether
        /// the window has stalled.
        /// </summary>
        private DateTime dtLastUpdate = DateTime.Now;

        public string UserName { get; set; }

        public frmbkpProgress()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds the controls in code. SetRestPauseStatus runs near the end because it writes
        /// btnPause.Text, so btnPause must already exist by then.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblTitle = new Label() { Name = "lblTitle", Location = new Point(12, 10), Size = new Size(420, 20), Font = new Font(Program.strFontName, 10F, FontStyle.Bold) };
            this.lblFile = new Label() { Name = "lblFile", Location = new Point(12, 36), Size = new Size(420, 20), AutoEllipsis = true };
            this.pbProgress = new System.Windows.Forms.ProgressBar() { Name = "pbProgress", Location = new Point(12, 60), Size = new Size(420, 18), Minimum = 0, Maximum = 100 };
            this.lblDetails = new Label() { Name = "lblDetails", Location = new Point(12, 84), Size = new Size(420, 36) };
            this.lblBW = new Label() { Name = "lblBW", Location = new Point(12, 122), Size = new Size(420, 20) };
            this.lblSync = new Label() { Name = "lblSync", Location = new Point(12, 146), Size = new Size(420, 20), AutoEllipsis = true };
            this.btnPause = new Button() { Name = "btnPause", Location = new Point(244, 174), Size = new Size(90, 26) };
            this.btnSyncPause = new Button() { Name = "btnSyncPause", Location = new Point(342, 174), Size = new Size(90, 26) };
            this.timerElapsed = new Timer() { Interval = 1000 };
            this.btnPause.Click += new EventHandler(this.btnPause_Click);
            this.btnSyncPause.Click += new EventHandler(this.btnSyncPause_Click);
            this.timerElapsed.Tick += new EventHandler(this.timerElapsed_Tick);
            this.ClientSize = new Size(446, 212);
            this.Controls.AddRange(new Control[] { lblTitle, lblFile, pbProgress, lblDetails, lblBW, lblSync, btnPause, btnSyncPause });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.Name = "frmbkpProgress";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = Util.ProductName;
            this.FormClosing += new FormClosingEventHandler(this.frmbkpProgress_FormClosing);
            SetRestPauseStatus(false);
            this.btnSyncPause.Text = LocalizationUtility.GetLocalizedMessage("MENU_SYNC_STATUS_PAUSE");
        }

        public void SetTitle(string strTitle)
        {
            this.lblTitle.Text = strTitle;
            this.Text = Util.ProductName + " - " + strTitle;
        }

        public void SetLablebox(string strText)
        {
            this.lblFile.Text = strText;
        }

        public void SetProgressBarValue(int nValue)
        {
            // ProgressBar.Value throws outside Minimum..Maximum, so the input is clamped to 0-100:
            // 130 shows as 100 and -5 as 0.
            this.pbProgress.Value = Math.Max(0, Math.Min(100, nValue));
        }

        /// <summary>
        /// Shows the file progress controls while files move; hides them for status lines.
        /// </summary>
        public void SetResetBkpProgressctl(bool bShow)
        {
            this.pbProgress.Visible = bShow;
            this.lblDetails.Visible = bShow;
            this.btnPause.Enabled = bShow;
        }

        public void SetRestPauseStatus(bool bIsPaused)
        {
            this.bPaused = bIsPaused;
            this.btnPause.Text = LocalizationUtility.GetLocalizedMessage(bIsPaused ? "TT_RESUMESCHBACKUP" : "TT_PAUSESCHBACKUP");
        }

        public void SetBWValue(string strValue)
        {
            this.lblBW.Text = strValue;
        }

        public void UpdateSyncProgress(string strMessage)
        {
            this.lblSync.Text = strMessage;
        }

        public void EnableDisableTimer(bool bEnable)
        {
            this.timerElapsed.Enabled = bEnable;
        }

        /// <summary>
        /// Fills the window from one progress line: file, percentage, sizes, rate and times.
        /// </summary>
        public void UpdateProgressBar(AttributeDetails details, int optype)
        {
            int nPercent = 0;
            // A value that is not a plain integer, such as "37.5" or an empty string, leaves
            // nPercent at 0. A value above 100, such as "120", fills the bar but is printed
            // unclamped as 120% in the label.
            int.TryParse(details.fTotpercentage, out nPercent);
            SetProgressBarValue(nPercent);
            this.lblFile.Text = details.fName;
            // Trim removes the blanks that empty leading or trailing fields would leave, for
            // example when fSize is empty.
            this.lblDetails.Text = string.Format("{0}%  {1}  {2}  {3} / {4}", nPercent, details.fSize, details.fTrfrate, details.fTotelapse, details.fTotleft).Trim();
            dtLastUpdate = DateTime.Now;
            // Each update re-arms the stall timer, so the one-minute count starts again from this
            // call.
            EnableDisableTimer(true);
        }

        private void timerElapsed_Tick(object sender, EventArgs e)
        {
            // A window left without progress for a minute has lost its job.
            if (DateTime.Now.Subtract(dtLastUpdate).TotalSeconds > 60 && this.Visible)
            {
                this.Hide();
                EnableDisableTimer(false);
            }
        }

        private void btnPause_Click(object sender, EventArgs e)
        {
            // The state is toggled before the event is raised, so the event reports the new state.
            // Pressing while running sends Status "1" (paused), and pressing while paused sends
            // "0".
            SetRestPauseStatus(!bPaused);
            if (PauseResUpdated != null)
                PauseResUpdated(this, new Util.StatusEventArgs() { Status = bPaused ? "1" : "0" });
        }

        private void btnSyncPause_Click(object sender, EventArgs e)
        {
            if (SyncPauseUpdated != null)
                SyncPauseUpdated();
        }

        private void frmbkpProgress_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a user close, from the title bar or Alt+F4, is turned into a hide, which keeps
            // the window for reuse. Closes for other reasons, such as a system shutdown, go ahead.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.Hide();
            }
        }
    }
}
