// Progress window of a version restore: destination, file name and a progress bar that EVSAPI fills from the engine's output.
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Sync.Classes;

namespace Sync
{
    /// <summary>
    /// Tag is expected to hold the engine's process id as an int; without one, closing neither asks
    /// nor ends anything.
    /// </summary>
    internal class FormProgressforVersion : Form
    {
        /// <summary>
        /// The bar and LabelConnecting are internal fields, so code outside the form can update
        /// them directly.
        /// </summary>
        internal ProgressBar ProgressBarVersion = new ProgressBar();
        internal Label LabelConnecting = new Label();
        private Label lblHeader = new Label();
        private Label lblDestination = new Label();
        private Label lblFileName = new Label();
        private Button btnClose = new Button();

        /// <summary>
        /// Write-only; each set prefixes the localized label, so callers pass only the path itself.
        /// </summary>
        public string LabelDestinationPath
        {
            set { lblDestination.Text = LocalizationResourceManager.Instance.GetLocalizedString("LABELDESTINATION") + " " + value; }
        }

        public string LabelFileName
        {
            set { lblFileName.Text = LocalizationResourceManager.Instance.GetLocalizedString("LABELFILENAME") + " " + value; }
        }

        public FormProgressforVersion()
        {
            Text = "BriveDor";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            // The client area is fixed at 420 by 170 and every control is placed by hand below:
            // rows start at x 12 and are 396 wide, ending at 408, and the close button's right
            // edge is 318 + 90 = 408 too.
            ClientSize = new Size(420, 170);
            BackColor = Color.FromArgb(251, 253, 254);
            lblHeader.Font = new Font("Arial", 10, FontStyle.Bold);
            lblHeader.Text = LocalizationResourceManager.Instance.GetLocalizedString("LBLVERSIONRESTOREPROGHEADER");
            LabelConnecting.Text = LocalizationResourceManager.Instance.GetLocalizedString("LABELCONNECTING");
            btnClose.Text = LocalizationResourceManager.Instance.GetLocalizedString("BTN_CLOSE");
            lblHeader.SetBounds(12, 10, 396, 20);
            lblDestination.SetBounds(12, 38, 396, 18);
            lblFileName.SetBounds(12, 58, 396, 18);
            ProgressBarVersion.SetBounds(12, 84, 396, 20);
            LabelConnecting.SetBounds(12, 108, 396, 18);
            btnClose.SetBounds(318, 134, 90, 26);
            // The bar counts in percent, from the default minimum of 0 to 100.
            ProgressBarVersion.Maximum = 100;
            btnClose.Click += delegate { Close(); };
            FormClosing += FormProgressforVersion_FormClosing;
            Controls.AddRange(new Control[] { lblHeader, lblDestination, lblFileName, ProgressBarVersion, LabelConnecting, btnClose });
        }

        /// <summary>
        /// Closing by the user while the engine (its id in Tag) still runs asks first, then ends the engine.
        /// </summary>
        private void FormProgressforVersion_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Any close reason other than UserClosing, a Tag that is not an int, or an engine that
            // has already ended lets the form close without asking.
            if (e.CloseReason != CloseReason.UserClosing || !(Tag is int) || !EngineRuns())
            {
                return;
            }
            if (FrmMessagebox.Show(LocalizationResourceManager.Instance.GetLocalizedString("CANCELRESTOREQUESTION"), "BriveDor", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                // No keeps the form open and leaves the engine running.
                e.Cancel = true;
                return;
            }
            try
            {
                // Yes ends the engine, and the form then goes on closing.
                Process.GetProcessById((int)Tag).Kill();
            }
            catch (Exception ex)
            {
                // A failure to end it, for example because the process exited between the check
                // and Kill, is only logged, and the form still closes.
                TraceWriter.Write(TraceWriter.TraceType.FAILURE, "Exception while cancelling version restore: " + ex.Message);
            }
        }

        /// <summary>
        /// Whether the engine (its id in Tag) still runs; the bar can be below 100 after it ended, its last lines arriving late.
        /// </summary>
        private bool EngineRuns()
        {
            try
            {
                // GetProcessById throws when no process has that id; that case lands in the catch
                // and counts as ended.
                return !Process.GetProcessById((int)Tag).HasExited;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
