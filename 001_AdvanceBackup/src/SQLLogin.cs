/*
 * A borderless dialog collects a SQL Server instance name and either Windows or SQL credentials,
 * then asks a background service, reached through the shared TCPClientWrapper singleton, to list
 * instances and check the login. The constructor subscribes to MessageReceived and then requests
 * the instance list. Replies arrive asynchronously, are moved onto the UI thread and are handled
 * by their command type. A successful login with databases stores the database list, server, user
 * and password in public properties and sets DialogResult to OK. An empty result cancels the
 * dialog, and a failed login shows the error and leaves the dialog open for another try.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using UserControls;
using IDComponent.Utility;
using IDComponent.AppResource;
using System.IO;
using IDComponent.TCP;
using IDComponent.AdvanceBackup.SQLUserDefinedTypes;
using IDComponent.AdvanceBackup;
using UserControls.Utility;

namespace AdvanceBackup
{
    /// <summary>
    /// Callers should read Databases, ServerName, UserName and Password only after DialogResult is
    /// OK, because only the successful SQLLogin reply path assigns all four.
    /// </summary>
    public class SQLLogin : RoundEdgedForm
    {
        #region Member Variables

        /// <summary>
        /// Used To Store The Path In Which The Application Data Will Be Stored
        /// </summary>
        private string appDataPath;

        /// <summary>
        /// An Instance Of IDComponent.Utility.Util ("IDComponent")
        /// </summary>
        private Util objUtil;

        /// <summary>
        /// Provides an inbuilt container class for the service to add multiple controls
        /// in a cumulative fashion.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// View the combo box control for the drop down list of the available SQL servers
        /// </summary>
        private ComboBox cmbServer;

        /// <summary>
        /// Radio button control to select windows authentication for the connection
        /// </summary>
        private RadioButton rbWinAuth;

        /// <summary>
        /// Radio button to select SQL authentication mode for the connection
        /// </summary>
        private RadioButton rbSQLAuth;

        /// <summary>
        /// The text box where the password of the user for SQL authentication can be entered
        /// </summary>
        private TextBox txtPassword;

        /// <summary>
        /// The text box where the username of the user for SQL authentication can be entered
        /// </summary>
        private TextBox txtUserName;

        /// <summary>
        /// The label with the username
        /// </summary>
        private Label LBLUSERNAME;

        /// <summary>
        /// SQL server Label
        /// </summary>
        private Label LBLSQLSERVER;

        /// <summary>
        /// Password label
        /// </summary>
        private Label LBLPASSWORD;

        /// <summary>
        /// connect label for the connection server
        /// </summary>
        private Label LBLCONNECTSERVER;

        /// <summary>
        /// ILIST COMPONENT
        /// </summary>
        private ImageList imageList1;

        /// <summary>
        /// Image to see the control of the picture close for the image
        /// </summary>
        private PictureBox pictLoginClose;

        /// <summary>
        /// Image to see the control of the picture the server for the image
        /// </summary>
        private PictureBox pictLognServRefresh;
        /// <summary>
        /// Sends the login command on click. It is disabled after a send succeeds and enabled again
        /// only when a SQLLogin reply arrives, so a reply that never comes leaves it disabled.
        /// </summary>
        private CustomButton BTNLOGINSQL;
        /// <summary>
        /// Backing control for the LoginHeader property, which lets callers retitle the dialog.
        /// </summary>
        private Label lblMessageTitleSql;
        /// <summary>
        /// Carries the localized refresh hint set in the constructor.
        /// </summary>
        private ToolTip toolTip1;

        #endregion
        /// <summary>
        /// The steps run in order: controls are created, then the handler is attached before the
        /// first request so its reply cannot be missed, and then localization runs before the
        /// layout fix-ups that depend on the localized label widths.
        /// </summary>
        public SQLLogin()
        {
            InitializeComponent();

            // Builds the utility used later for trace output, from the local data path and the
            // application folder.
            objUtil = new Util(Util.GetLocalPath(), Application.StartupPath);

            TCPClientWrapper.Instance.MessageReceived += new MessageReceivedEventHandler(Instance_MessageReceived);
            // The bool result is not checked here, so if the send fails the server list just stays
            // empty until the refresh image is clicked.
            TCPClientWrapper.Instance.SendMessage(new SQLInstanceList());
            this.toolTip1.SetToolTip(this.pictLognServRefresh, ToolTips.GetLocalizationString("SQL_REFRESH"));
            // Localization can change the text and so the width of the AutoSize labels, which is
            // why the positions below are recomputed afterwards.
            LocalizationUtility.RenderControls(this);

            // Puts the SQL option 5 px right of the Windows option, whose AutoSize width may have
            // changed. SQLLogin_Load later repeats this with a 6 px gap.
            rbSQLAuth.Left = rbWinAuth.Right + 5;
            // Keeps the text box's right edge fixed while it grows or shrinks next to the label.
            // For example, with Right = 88 + 252 = 340 and a label Right of 25 + 55 = 80, Width
            // becomes 255, then Left becomes 85, and Right stays at 340. Width must be set before
            // Left, because Right is read from the old position.
            txtUserName.Width = txtUserName.Right - LBLUSERNAME.Right - 5;
            txtUserName.Left = LBLUSERNAME.Right + 5;

            // The password box copies the username box's width and left edge, so the two stay
            // aligned whatever the label widths are.
            txtPassword.Width = txtUserName.Width;
            txtPassword.Left = txtUserName.Left;
        }

        /// <summary>
        /// Called by the TCP wrapper for every incoming message, possibly on a non-UI thread.
        /// Message types other than AdvanceBackupResponse, and command types other than the two
        /// handled, are ignored.
        /// </summary>
        void Instance_MessageReceived(object sender, TCPMessage message)
        {
            // Invoke re-runs this same method synchronously on the UI thread and the return stops
            // the worker-thread call, because controls may only be touched on the thread that
            // created them.
            if (this.InvokeRequired)
            {
                this.Invoke(new ParameterizedMethodInvoker(Instance_MessageReceived), new object[] { sender, message });
                return;
            }

            if (message is AdvanceBackupResponse)
            {
                AdvanceBackupResponse response = message as AdvanceBackupResponse;

                switch (response.CommandType)
                {
                    // The combo is cleared only on success, so a failed listing keeps whatever
                    // entries were there before.
                    case AdvanceCommands.SQLList:

                        if (response.IsSuccess)
                        {
                            this.cmbServer.Items.Clear();
                            // Only a string array is accepted. Any other payload leaves the combo
                            // empty after the Clear above.
                            if (response.Response != null && response.Response is string[])
                            {
                                string[] sqlInstList = response.Response as string[];
                                for (int i = 0; i < sqlInstList.Length; i++)
                                {
                                    this.cmbServer.Items.Add(sqlInstList[i]);
                                }
                                if (this.cmbServer.Items.Count > 0)
                                {
                                    // Preselects the first instance. With zero instances, any
                                    // typed text is kept.
                                    this.cmbServer.Text = cmbServer.Items[0].ToString();
                                }
                            }
                        }
                        // Checking SQL and then Windows makes rbSQLAuth raise CheckedChanged when
                        // it is turned off. That clears and disables both credential boxes, so
                        // every list reply resets the dialog to Windows authentication.
                        try
                        {
                            rbSQLAuth.Checked = true;
                            rbWinAuth.Checked = true;
                        }
                        catch
                        {
                        }
                        break;

                    case AdvanceCommands.SQLLogin:
                        // Enabled again before success or failure is checked, so the user can
                        // retry after an error.
                        BTNLOGINSQL.Enabled = true;
                        pictLoginClose.Enabled = true;

                        if (!response.IsSuccess)
                        {
                            UserControls.MessageBoxForm.Show(response.ErrorMessage);
                        }
                        else
                        {
                            if (response.Response != null)
                            {
                                // A payload of any other type becomes null through 'as', which
                                // then takes the no-databases branch below.
                                List<DatabaseDetail> dbs = response.Response as List<DatabaseDetail>;
                                this.Databases = dbs;
                            }

                            // Databases is also checked when Response is null, so a value kept
                            // from an earlier reply would be reused in that case.
                            if (this.Databases == null || this.Databases.Count == 0)
                            {
                                UserControls.MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_SQL_ADM_PRVG"), string.Empty, MessageBoxFormButtons.OK);
                                this.objUtil.Write_Trace("Unable to retrieve the database details. Ensure that you have given 'sysadmin' role to the NT AUTHORITY\\SYSTEM or the BUILTIN\\Administrators group in your SQL Server.");
                                // Cancel is used when the service cannot list any databases. The
                                // trace records the sysadmin hint for support.
                                this.DialogResult = DialogResult.Cancel;
                                // Removing a newly created delegate works because delegate
                                // equality compares target and method, so this detaches the
                                // handler added in the constructor.
                                TCPClientWrapper.Instance.MessageReceived -= new MessageReceivedEventHandler(Instance_MessageReceived);
                            }
                            else
                            {
                                // Values are read from the controls when the reply arrives, not
                                // when the button was clicked. Under Windows authentication the
                                // user name and password are empty strings.
                                this.ServerName = this.cmbServer.Text;
                                this.UserName = this.txtUserName.Text;
                                this.Password = this.txtPassword.Text;

                                this.DialogResult = DialogResult.OK;
                                TCPClientWrapper.Instance.MessageReceived -= new MessageReceivedEventHandler(Instance_MessageReceived);
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Null until a successful SQLLogin reply carries a non-null list.
        /// </summary>
        public List<DatabaseDetail> Databases
        {
            get;
            set;
        }

        public string ServerName
        {
            get;
            set;
        }

        public string UserName
        {
            get;
            set;
        }

        public string Password
        {
            get;
            set;
        }

        /// <summary>
        /// Passes straight through to the title label's text, so it can be set before or after the
        /// form is shown.
        /// </summary>
        public string LoginHeader
        {
            get
            {
                return lblMessageTitleSql.Text;
            }

            set
            {
                lblMessageTitleSql.Text = value;
            }
        }


        #region Control Events

        /// <summary>
        /// Login for the btn button
        /// </summary>
        /// <param name="sender">value</param>
        /// <param name="e">values a</param>
        private void btnLogin_Click(object sender, EventArgs e)
        {
            try
            {
                // Server text may be typed freely. Only an empty value is rejected here, and
                // nothing checks it against the listed instances.
                if (string.IsNullOrEmpty(cmbServer.Text))
                {
                    UserControls.MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_SQL_SRV_EMPTY"));
                    return;
                }

                // Credentials are required only for SQL authentication. With Windows
                // authentication the command is sent with the disabled, empty boxes' text.
                if (rbSQLAuth.Checked)
                {
                    if (string.IsNullOrEmpty(txtUserName.Text))
                    {
                        UserControls.MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_SQL_USR_EMPTY"));
                        return;
                    }

                    if (string.IsNullOrEmpty(txtPassword.Text))
                    {
                        UserControls.MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_SQL_PSWD_EMPTY"));
                        return;
                    }
                }

                this.Cursor = Cursors.WaitCursor;
                // A false return means the message could not be sent to the service. The result
                // itself comes back later through Instance_MessageReceived.
                if (!TCPClientWrapper.Instance.SendMessage(new SQLLoginCommand(txtUserName.Text, txtPassword.Text, cmbServer.Text)))
                {
                    this.Cursor = Cursors.Default;
                    UserControls.MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_SERVICE_NOT_WORKING"));
                    return;
                }

                this.Cursor = Cursors.Default;
                // The button is disabled only after a successful send, which blocks duplicate
                // login requests until the reply re-enables it.
                BTNLOGINSQL.Enabled = false;
            }
            catch (Exception ex)
            {
                this.Cursor = Cursors.Default;
                UserControls.MessageBoxForm.Show(ex.Message);
            }
        }

        /// <summary>
        /// CLICKED WINDOWS / SQL AUTHENTICATION
        /// </summary>
        /// <param name="sender">value</param>
        /// <param name="e">value</param>
        private void rbSQLAuth_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Credentials are wiped on every toggle in either direction, so switching modes
                // never carries a typed password across.
                txtPassword.Text = string.Empty;
                txtUserName.Text = string.Empty;

                // Both boxes are editable only while SQL authentication is selected.
                txtPassword.Enabled = this.rbSQLAuth.Checked;
                txtUserName.Enabled = this.rbSQLAuth.Checked;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Close for the picture box
        /// </summary>
        /// <param name="sender">value</param>
        /// <param name="e">value</param>
        private void pictLoginClose_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Detaches from the singleton before closing, so later replies are not delivered
                // to a closed form.
                TCPClientWrapper.Instance.MessageReceived -= new MessageReceivedEventHandler(Instance_MessageReceived);
                DialogResult = DialogResult.Cancel;
                this.Close();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Server refresh
        /// </summary>
        /// <param name="sender">value</param>
        /// <param name="e">value</param>
        private void pictLognServRefresh_Click(object sender, System.EventArgs e)
        {
            try
            {
                // The list is emptied at once and refilled when the SQLList reply arrives through
                // Instance_MessageReceived.
                this.cmbServer.Items.Clear();
                TCPClientWrapper.Instance.SendMessage(new SQLInstanceList());
            }
            catch (Exception)
            {
            }
        }

        #endregion 

        #region Custom Events for the mouse hover

        /// <summary>
        /// Server refresh hover
        /// </summary>
        /// <param name="sender">value</param>
        /// <param name="e">value</param>
        private void pictLognServRefresh_MouseHover(object sender, System.EventArgs e)
        {
            try
            {
                // The hover, down, up and leave handlers swap the refresh icon between its normal,
                // hover and click images, so leaving or releasing always returns it to normal.
                pictLognServRefresh.Image = Properties.Resources.ib_ico_loginrefresh_hover;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Login hover
        /// </summary>
        /// <param name="sender">value</param>
        /// <param name="e">value</param>
        private void btnLogin_MouseHover(object sender, System.EventArgs e)
        {
            try
            {
                // The login button uses the same image scheme. MouseUp and MouseLeave both restore
                // the normal image.
                BTNLOGINSQL.Image = Properties.Resources.ids_btn_serverlogin_hover;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Login mouse
        /// </summary>
        /// <param name="sender">value the parameter sender</param>
        /// <param name="e">this is the event argument</param>
        private void btnLogin_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                BTNLOGINSQL.Image = Properties.Resources.ids_btn_serverlogin_normal;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// login mouse click
        /// </summary>
        /// <param name="sender">value is the sender</param>
        /// <param name="e">values for the event argument</param>
        private void btnLogin_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                // The click image is shown only while the mouse is held down. MouseUp or
                // MouseLeave restores the normal image.
                BTNLOGINSQL.Image = Properties.Resources.ids_btn_serverlogin_click;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Server refresh mouse
        /// </summary>
        /// <param name="sender">sender is the parameter value</param>
        /// <param name="e">e is the event argument</param>
        private void pictLognServRefresh_MouseUp(object sender, MouseEventArgs e)
        {
            try
            {
                pictLognServRefresh.Image = Properties.Resources.ib_ico_loginrefresh_normal;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Server refresh mouse click act
        /// </summary>
        /// <param name="sender">values sender</param>
        /// <param name="e">value</param>
        private void pictLognServRefresh_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                pictLognServRefresh.Image = Properties.Resources.ib_ico_loginrefresh_click;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Login leave
        /// </summary>
        /// <param name="sender">values sender</param>
        /// <param name="e">value</param>
        private void btnLogin_MouseLeave(object sender, System.EventArgs e)
        {
            try
            {
                BTNLOGINSQL.Image = Properties.Resources.ids_btn_serverlogin_normal;
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Leave the mouse
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">event</param>
        private void pictLognServRefresh_MouseLeave(object sender, System.EventArgs e)
        {
            try
            {
                pictLognServRefresh.Image = Properties.Resources.ib_ico_loginrefresh_normal;
            }
            catch (Exception)
            {
            }
        }

        #endregion 

        private void SQLLogin_Load(object sender, System.EventArgs e)
        {
            try
            {
                // Load runs after the constructor, so this 6 px gap replaces the 5 px gap set
                // there.
                rbSQLAuth.Left = rbWinAuth.Right + 6;
            }
            catch
            {
            }
        }


        #region Windows Form Designer generated code

        protected override void Dispose(bool disposing)
        {
            // components holds only imageList1 and toolTip1. The other controls are disposed
            // through the form's Controls collection by the base Dispose.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// initializing the components and view the label text boxes and image
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SQLLogin));
            this.cmbServer = new System.Windows.Forms.ComboBox();
            this.rbWinAuth = new System.Windows.Forms.RadioButton();
            this.rbSQLAuth = new System.Windows.Forms.RadioButton();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.txtUserName = new System.Windows.Forms.TextBox();
            this.LBLUSERNAME = new System.Windows.Forms.Label();
            this.LBLSQLSERVER = new System.Windows.Forms.Label();
            this.LBLPASSWORD = new System.Windows.Forms.Label();
            this.LBLCONNECTSERVER = new System.Windows.Forms.Label();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.pictLognServRefresh = new System.Windows.Forms.PictureBox();
            this.pictLoginClose = new System.Windows.Forms.PictureBox();
            this.BTNLOGINSQL = new UserControls.CustomButton();
            this.lblMessageTitleSql = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pictLognServRefresh)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictLoginClose)).BeginInit();
            this.SuspendLayout();
            // 
            // cmbServer
            // 
            this.cmbServer.FormattingEnabled = true;
            this.cmbServer.Location = new System.Drawing.Point(25, 98);
            this.cmbServer.Name = "cmbServer";
            this.cmbServer.Size = new System.Drawing.Size(315, 21);
            this.cmbServer.TabIndex = 1;
            // 
            // rbWinAuth
            // 
            this.rbWinAuth.AutoSize = true;
            this.rbWinAuth.BackColor = System.Drawing.Color.Transparent;
            this.rbWinAuth.Location = new System.Drawing.Point(21, 160);
            this.rbWinAuth.Name = "rbWinAuth";
            this.rbWinAuth.Size = new System.Drawing.Size(140, 17);
            this.rbWinAuth.TabIndex = 3;
            this.rbWinAuth.TabStop = true;
            this.rbWinAuth.Text = "Windows Authentication";
            this.rbWinAuth.UseVisualStyleBackColor = false;
            // 
            // rbSQLAuth
            // 
            this.rbSQLAuth.AutoSize = true;
            this.rbSQLAuth.BackColor = System.Drawing.Color.Transparent;
            this.rbSQLAuth.Location = new System.Drawing.Point(172, 160);
            this.rbSQLAuth.Name = "rbSQLAuth";
            this.rbSQLAuth.Size = new System.Drawing.Size(117, 17);
            this.rbSQLAuth.TabIndex = 4;
            this.rbSQLAuth.TabStop = true;
            this.rbSQLAuth.Text = "SQL Authentication";
            this.rbSQLAuth.UseVisualStyleBackColor = false;
            this.rbSQLAuth.CheckedChanged += new System.EventHandler(this.rbSQLAuth_CheckedChanged);
            this.txtPassword.Location = new System.Drawing.Point(88, 225);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(252, 20);
            this.txtPassword.TabIndex = 6;
            this.txtUserName.Location = new System.Drawing.Point(88, 195);
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.Size = new System.Drawing.Size(252, 20);
            this.txtUserName.TabIndex = 5;
            // 
            // LBLUSERNAME
            // 
            this.LBLUSERNAME.AutoSize = true;
            this.LBLUSERNAME.BackColor = System.Drawing.Color.Transparent;
            this.LBLUSERNAME.Location = new System.Drawing.Point(25, 198);
            this.LBLUSERNAME.Name = "LBLUSERNAME";
            this.LBLUSERNAME.Size = new System.Drawing.Size(55, 13);
            this.LBLUSERNAME.TabIndex = 5;
            this.LBLUSERNAME.Text = "&Username";
            // 
            // LBLSQLSERVER
            // 
            this.LBLSQLSERVER.AutoSize = true;
            this.LBLSQLSERVER.BackColor = System.Drawing.Color.Transparent;
            this.LBLSQLSERVER.Location = new System.Drawing.Point(22, 79);
            this.LBLSQLSERVER.Name = "LBLSQLSERVER";
            this.LBLSQLSERVER.Size = new System.Drawing.Size(62, 13);
            this.LBLSQLSERVER.TabIndex = 5;
            this.LBLSQLSERVER.Text = "&SQL Server";
            // 
            // LBLPASSWORD
            // 
            this.LBLPASSWORD.AutoSize = true;
            this.LBLPASSWORD.BackColor = System.Drawing.Color.Transparent;
            this.LBLPASSWORD.Location = new System.Drawing.Point(27, 228);
            this.LBLPASSWORD.Name = "LBLPASSWORD";
            this.LBLPASSWORD.Size = new System.Drawing.Size(53, 13);
            this.LBLPASSWORD.TabIndex = 5;
            this.LBLPASSWORD.Text = "&Password";
            // 
            // LBLCONNECTSERVER
            // 
            this.LBLCONNECTSERVER.AutoSize = true;
            this.LBLCONNECTSERVER.BackColor = System.Drawing.Color.Transparent;
            this.LBLCONNECTSERVER.Location = new System.Drawing.Point(22, 134);
            this.LBLCONNECTSERVER.Name = "LBLCONNECTSERVER";
            this.LBLCONNECTSERVER.Size = new System.Drawing.Size(135, 13);
            this.LBLCONNECTSERVER.TabIndex = 5;
            this.LBLCONNECTSERVER.Text = "Connect to the SQL Server";
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "ide_pic_Close.PNG");
            // 
            // pictLognServRefresh
            // 
            this.pictLognServRefresh.BackColor = System.Drawing.Color.Transparent;
            this.pictLognServRefresh.Image = global::AdvanceBackup.Properties.Resources.ib_ico_loginrefresh_normal;
            this.pictLognServRefresh.Location = new System.Drawing.Point(351, 100);
            this.pictLognServRefresh.Name = "pictLognServRefresh";
            this.pictLognServRefresh.Size = new System.Drawing.Size(18, 20);
            this.pictLognServRefresh.TabIndex = 10;
            this.pictLognServRefresh.TabStop = false;
            this.pictLognServRefresh.Click += new System.EventHandler(this.pictLognServRefresh_Click);
            this.pictLognServRefresh.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictLognServRefresh_MouseDown);
            this.pictLognServRefresh.MouseLeave += new System.EventHandler(this.pictLognServRefresh_MouseLeave);
            this.pictLognServRefresh.MouseHover += new System.EventHandler(this.pictLognServRefresh_MouseHover);
            this.pictLognServRefresh.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictLognServRefresh_MouseUp);
            // 
            // pictLoginClose
            // 
            this.pictLoginClose.Image = global::AdvanceBackup.Properties.Resources.ide_pic_Close;
            this.pictLoginClose.Location = new System.Drawing.Point(368, 10);
            this.pictLoginClose.Name = "pictLoginClose";
            this.pictLoginClose.Size = new System.Drawing.Size(8, 11);
            this.pictLoginClose.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictLoginClose.TabIndex = 9;
            this.pictLoginClose.TabStop = false;
            this.pictLoginClose.Click += new System.EventHandler(this.pictLoginClose_Click);
            // 
            // BTNLOGINSQL
            // 
            this.BTNLOGINSQL.BackColor = System.Drawing.Color.Transparent;
            this.BTNLOGINSQL.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(62)))), ((int)(((byte)(143)))));
            this.BTNLOGINSQL.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(183)))), ((int)(((byte)(28)))));
            this.BTNLOGINSQL.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.BTNLOGINSQL.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.BTNLOGINSQL.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(217)))), ((int)(((byte)(230)))), ((int)(((byte)(241)))));
            this.BTNLOGINSQL.FlatAppearance.BorderSize = 0;
            this.BTNLOGINSQL.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.BTNLOGINSQL.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.BTNLOGINSQL.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BTNLOGINSQL.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.BTNLOGINSQL.ForeColor = System.Drawing.SystemColors.Window;
            this.BTNLOGINSQL.Location = new System.Drawing.Point(116, 269);
            this.BTNLOGINSQL.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.BTNLOGINSQL.Name = "BTNLOGINSQL";
            this.BTNLOGINSQL.Size = new System.Drawing.Size(170, 33);
            this.BTNLOGINSQL.TabIndex = 7;
            this.BTNLOGINSQL.Text = "&Connect To SQL Server";
            this.BTNLOGINSQL.UseVisualStyleBackColor = false;
            this.BTNLOGINSQL.Click += new System.EventHandler(this.btnLogin_Click);
            // 
            // lblMessageTitleSql
            // 
            this.lblMessageTitleSql.AutoSize = true;
            this.lblMessageTitleSql.BackColor = System.Drawing.Color.Transparent;
            this.lblMessageTitleSql.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblMessageTitleSql.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.lblMessageTitleSql.Location = new System.Drawing.Point(18, 23);
            this.lblMessageTitleSql.Name = "lblMessageTitleSql";
            this.lblMessageTitleSql.Size = new System.Drawing.Size(90, 19);
            this.lblMessageTitleSql.TabIndex = 80;
            this.lblMessageTitleSql.Text = "SQL Login";
            // 
            // SQLLogin
            // 
            this.AcceptButton = this.BTNLOGINSQL;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(385, 323);
            this.Controls.Add(this.lblMessageTitleSql);
            this.Controls.Add(this.BTNLOGINSQL);
            this.Controls.Add(this.pictLognServRefresh);
            this.Controls.Add(this.pictLoginClose);
            this.Controls.Add(this.LBLCONNECTSERVER);
            this.Controls.Add(this.LBLPASSWORD);
            this.Controls.Add(this.LBLSQLSERVER);
            this.Controls.Add(this.LBLUSERNAME);
            this.Controls.Add(this.txtUserName);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.rbSQLAuth);
            this.Controls.Add(this.rbWinAuth);
            this.Controls.Add(this.cmbServer);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "SQLLogin";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "SQLLogin";
            this.Load += new System.EventHandler(this.SQLLogin_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictLognServRefresh)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictLoginClose)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// Delegate used to marshal received messages to the UI thread
        /// </summary>
        /// <param name="param">sender</param>
        /// <param name="message">received message</param>
        public delegate void ParameterizedMethodInvoker(object param, TCPMessage message);
    }
}
