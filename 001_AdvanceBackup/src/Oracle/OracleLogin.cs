// The Oracle login dialog: user, password and host string, checked by a login through OracleLib before it closes.
using System;
using System.Drawing;
using System.Windows.Forms;
using OracleLib;

namespace AdvanceBackup.Oracle
{
    /// <summary>
    /// Modal login dialog that checks the credentials with oraclass.DatabaseStatus and closes with
    /// OK only when the check reports no error. On OK, the instance that logged in is left in
    /// OracleInstance.
    /// </summary>
    public class OracleLogin : Form
    {
        private readonly TextBox txtUserName = new TextBox();
        private readonly TextBox txtPassword = new TextBox { UseSystemPasswordChar = true };
        private readonly TextBox txtHostString = new TextBox();
        private readonly Button btnLogin = new Button { Text = "Login" };
        /// <summary>
        /// Only Cancel carries a DialogResult. Login has none, so the form stays open until
        /// btnLogin_Click sets OK.
        /// </summary>
        private readonly Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };

        /// <summary>
        /// User name and host string are trimmed, but the password is returned as typed, so leading
        /// or trailing spaces in it are kept.
        /// </summary>
        public string UserName { get { return txtUserName.Text.Trim(); } }
        public string Password { get { return txtPassword.Text; } }
        public string HostString { get { return txtHostString.Text.Trim(); } }
        /// <summary>
        /// Set only after a successful login, so it stays null when the dialog is cancelled or
        /// every attempt fails.
        /// </summary>
        public oraclass OracleInstance { get; private set; }

        public OracleLogin()
        {
            Text = "Oracle login";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new Size(320, 150);
            string[] captions = { "User name", "Password", "Host string" };
            TextBox[] boxes = { txtUserName, txtPassword, txtHostString };
            // Lays out three rows 30 pixels apart; for example, i = 2 puts the Host string label
            // at y 75 and its box at y 72.
            for (int i = 0; i < 3; i++)
            {
                Controls.Add(new Label { Text = captions[i], Bounds = new Rectangle(12, 15 + i * 30, 90, 20) });
                boxes[i].SetBounds(110, 12 + i * 30, 195, 22);
                Controls.Add(boxes[i]);
            }
            btnLogin.SetBounds(149, 112, 75, 25);
            btnCancel.SetBounds(230, 112, 75, 25);
            Controls.AddRange(new Control[] { btnLogin, btnCancel });
            AcceptButton = btnLogin;
            CancelButton = btnCancel;
            btnLogin.Click += btnLogin_Click;
        }

        /// <summary>Closes with OK once the database of the host string accepts the login; otherwise shows why.</summary>
        private void btnLogin_Click(object sender, EventArgs e)
        {
            // These locals receive DatabaseStatus's ref outputs. Only err and cfg are examined
            // here; the other outputs are discarded.
            string dbname = string.Empty, dbid = string.Empty, osUser = string.Empty, mode = string.Empty, err = string.Empty, cfg = string.Empty;
            oraclass instance = new oraclass();
            instance.DatabaseStatus(UserName, Password, HostString, ref dbname, ref dbid, ref osUser, ref mode, ref err, ref cfg);
            // Either message being non-empty counts as a failed login. cfg is shown in preference
            // to err, and the dialog stays open so the input can be corrected.
            if (!string.IsNullOrEmpty(cfg) || !string.IsNullOrEmpty(err))
            {
                UserControls.MessageBoxForm.Show(string.IsNullOrEmpty(cfg) ? err : cfg);
                return;
            }
            // The instance that passed the check is kept so that the caller can reuse it.
            OracleInstance = instance;
            // Setting DialogResult on a modal form closes it with OK.
            DialogResult = DialogResult.OK;
        }
    }
}
