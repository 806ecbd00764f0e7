// The Exchange restore steps dialog: what to prepare on the server before a database restore, with OK/Cancel when asked to confirm.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AdvanceBackup.Exchange
{
    /// <summary>
    /// Modal dialog listing the steps to prepare before a database restore. With askConfirm it
    /// offers Restore and Cancel; without it, it shows a single OK button.
    /// </summary>
    public class ExchangeRestoreSteps : Form
    {
        private readonly Label lblSteps = new Label();
        private readonly Button btnOK = new Button();
        private readonly Button btnCancel = new Button();

        /// <summary>Release of the server (2000 to 2013); the steps differ for 2010/2013.</summary>
        public long ExchVersion { get; set; }

        public ExchangeRestoreSteps(bool askConfirm)
        {
            Text = "Exchange Server restore";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new Size(460, 200);
            lblSteps.SetBounds(12, 12, 436, 140);
            // With confirmation, OK moves left to x 292 so that it sits beside Cancel at x 373.
            // Without confirmation, OK takes Cancel's spot on the right, since Cancel is hidden.
            btnOK.SetBounds(askConfirm ? 292 : 373, 164, 75, 25);
            btnCancel.SetBounds(373, 164, 75, 25);
            btnOK.Text = askConfirm ? "Restore" : "OK";
            btnCancel.Text = "Cancel";
            btnOK.DialogResult = DialogResult.OK;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Visible = askConfirm;
            Controls.AddRange(new Control[] { lblSteps, btnOK, btnCancel });
            AcceptButton = btnOK;
            // Without confirmation, Esc is routed to the OK button, so the dialog returns
            // DialogResult.OK however it is closed.
            CancelButton = askConfirm ? btnCancel : btnOK;
            // The text is chosen on Load rather than in the constructor because callers set
            // ExchVersion after construction. Only 2010 and 2013 get the first list; any other
            // value, including the unset 0 or 2007, gets the dismount/mount list.
            Load += (s, e) => lblSteps.Text = (ExchVersion == 2010 || ExchVersion == 2013)
                ? "1. Allow the selected databases to be overwritten by a restore.\r\n2. The databases are dismounted, their files and logs copied back, and mounted again.\r\n3. Check the mailboxes when the restore is complete."
                : "1. Dismount the stores to restore in Exchange System Manager.\r\n2. Allow the stores to be overwritten by a restore.\r\n3. Mount the stores when the restore is complete.";
        }
    }
}
