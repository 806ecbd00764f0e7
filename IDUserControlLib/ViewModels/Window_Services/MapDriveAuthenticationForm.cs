// The mapped-drive credentials dialog: user name and password for one network drive.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace IDUserControlLib.ViewModels.Window_Services
{
    /// <summary>
    /// The dialog is built entirely in code; callers read UserName and Password after ShowDialog
    /// returns OK.
    /// </summary>
    internal class MapDriveAuthenticationForm : Form
    {
        private TextBox txtUserName = new TextBox();
        private TextBox txtPassword = new TextBox();
        private Button btnOk = new Button();
        private Button btnCancel = new Button();

        public MapDriveAuthenticationForm(string driveLetter, string uncPath)
        {
            this.Text = "Network drive login";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ClientSize = new Size(360, 165);

            // A colon is put after the drive letter, so "Z" shows as "Z:", followed by the network
            // path in parentheses.
            Label lblDrive = new Label() { Text = string.Format("Enter the login for {0}: ({1})", driveLetter, uncPath), Location = new Point(12, 12), Size = new Size(336, 30) };
            Label lblUserName = new Label() { Text = "User name", Location = new Point(12, 50), Size = new Size(90, 20) };
            Label lblPassword = new Label() { Text = "Password", Location = new Point(12, 82), Size = new Size(90, 20) };
            txtUserName.Location = new Point(108, 48);
            txtUserName.Size = new Size(240, 20);
            txtPassword.Location = new Point(108, 80);
            txtPassword.Size = new Size(240, 20);
            txtPassword.UseSystemPasswordChar = true;

            btnOk.Text = "OK";
            btnOk.Location = new Point(192, 124);
            // OK sets no DialogResult itself; it can close the dialog only through btnOk_Click,
            // which checks the fields first.
            btnOk.Click += new EventHandler(btnOk_Click);
            btnCancel.Text = "Cancel";
            btnCancel.Location = new Point(273, 124);
            // Cancel closes the dialog at once through its DialogResult, without any check.
            btnCancel.DialogResult = DialogResult.Cancel;

            this.Controls.AddRange(new Control[] { lblDrive, lblUserName, txtUserName, lblPassword, txtPassword, btnOk, btnCancel });
            // Enter goes through the same OK handler and its checks, and Esc acts as Cancel.
            this.AcceptButton = btnOk;
            this.CancelButton = btnCancel;
        }

        public string UserName
        {
            // The name is trimmed, so a name of only spaces counts as empty; the password is
            // returned untrimmed, with its spaces kept.
            get { return txtUserName.Text.Trim(); }
        }

        public string Password
        {
            get { return txtPassword.Text; }
        }

        /// <summary>
        /// The dialog closes with OK only once both a user name and a password are entered.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(UserName) || string.IsNullOrEmpty(Password))
            {
                // Returning without setting DialogResult keeps the dialog open, and no message is
                // shown.
                return;
            }
            this.DialogResult = DialogResult.OK;
            Close();
        }
    }
}
