namespace AdvanceBackup.SQLServer
{
    partial class SQLServerControl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SQLServerControl));
            this.pnlSqlServer = new System.Windows.Forms.Panel();
            this.pnlSqlRestore = new System.Windows.Forms.Panel();
            this.lblRestoreProgress = new System.Windows.Forms.Label();
            this.btnBrowseDMP = new UserControls.CustomButton();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.bufferedPanel1 = new UserControls.BufferedPanel();
            this.LBLLOGFILE = new System.Windows.Forms.Label();
            this.LBLDBFILEDETAILS = new System.Windows.Forms.Label();
            this.LBLFILENAME = new System.Windows.Forms.Label();
            this.lblDMPFileName = new System.Windows.Forms.Label();
            this.LBLDATAFILE = new System.Windows.Forms.Label();
            this.txtDataFileName = new System.Windows.Forms.TextBox();
            this.txtLogFileName = new System.Windows.Forms.TextBox();
            this.bufferedPanel2 = new UserControls.BufferedPanel();
            this.btnDataBrowse = new UserControls.CustomButton();
            this.btnLogBrowse = new UserControls.CustomButton();
            this.LBLRESTOREDBDETAILS = new System.Windows.Forms.Label();
            this.LBLDBNAME = new System.Windows.Forms.Label();
            this.LBLDATAFILELOC = new System.Windows.Forms.Label();
            this.LBLTXNLOGLOC = new System.Windows.Forms.Label();
            this.txtRstLogFileName = new System.Windows.Forms.TextBox();
            this.txtDatabaseName = new System.Windows.Forms.TextBox();
            this.txtRstDataFileName = new System.Windows.Forms.TextBox();
            this.btnRestore = new UserControls.CustomButton();
            this.lvwRstDatabases = new UserControls.ListViewControl();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.LBLSELDBFILE = new System.Windows.Forms.Label();
            this.BTNVIEWERRORLOG = new UserControls.CustomButton();
            this.pnlSqlBackup = new System.Windows.Forms.Panel();
            this.btnBrowsePath = new UserControls.CustomButton();
            this.pnlBackupOptions = new UserControls.BufferedPanel();
            this.pictOnlineBkpHelp = new System.Windows.Forms.PictureBox();
            this.pictLocalBkpHelp = new System.Windows.Forms.PictureBox();
            this.rbBothBackup = new System.Windows.Forms.RadioButton();
            this.rbLocalBackup = new System.Windows.Forms.RadioButton();
            this.rbOnlineBackup = new System.Windows.Forms.RadioButton();
            this.btnSaveBkpset = new UserControls.CustomButton();
            this.btnDeleteBkpset = new UserControls.CustomButton();
            this.btnSqlBkpSchNow = new UserControls.CustomButton();
            this.lblBkpSizeValue = new System.Windows.Forms.Label();
            this.lvwBkpDatabases = new UserControls.ListViewControl();
            this.txtbox_RestoreDestination = new System.Windows.Forms.TextBox();
            this.lblSQLLocalBkpPath = new System.Windows.Forms.Label();
            this.lblBkpSize = new System.Windows.Forms.Label();
            this.lblInfo = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.txtBoxToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.bufferedFlowLayoutPanel1 = new UserControls.BufferedFlowLayoutPanel();
            this.pnlSqlServer.SuspendLayout();
            this.pnlSqlRestore.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.bufferedPanel1.SuspendLayout();
            this.bufferedPanel2.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.pnlSqlBackup.SuspendLayout();
            this.pnlBackupOptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictOnlineBkpHelp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictLocalBkpHelp)).BeginInit();
            this.bufferedFlowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlSqlServer
            // 
            this.pnlSqlServer.BackColor = System.Drawing.Color.Transparent;
            this.pnlSqlServer.Controls.Add(this.pnlSqlRestore);
            this.pnlSqlServer.Controls.Add(this.pnlSqlBackup);
            this.pnlSqlServer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlSqlServer.Location = new System.Drawing.Point(0, 0);
            this.pnlSqlServer.Name = "pnlSqlServer";
            this.pnlSqlServer.Size = new System.Drawing.Size(748, 482);
            this.pnlSqlServer.TabIndex = 0;
            // 
            // pnlSqlRestore
            // 
            this.pnlSqlRestore.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlSqlRestore.BackColor = System.Drawing.Color.FromArgb(235, 239, 246);
            this.pnlSqlRestore.Controls.Add(this.lblRestoreProgress);
            this.pnlSqlRestore.Controls.Add(this.btnBrowseDMP);
            this.pnlSqlRestore.Controls.Add(this.tableLayoutPanel1);
            this.pnlSqlRestore.Controls.Add(this.btnRestore);
            this.pnlSqlRestore.Controls.Add(this.lvwRstDatabases);
            this.pnlSqlRestore.Controls.Add(this.LBLSELDBFILE);
            this.pnlSqlRestore.Controls.Add(this.BTNVIEWERRORLOG);
            this.pnlSqlRestore.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.pnlSqlRestore.Location = new System.Drawing.Point(14, 9);
            this.pnlSqlRestore.Name = "pnlSqlRestore";
            this.pnlSqlRestore.Size = new System.Drawing.Size(721, 458);
            this.pnlSqlRestore.TabIndex = 2;
            // 
            // lblRestoreProgress
            // 
            this.lblRestoreProgress.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblRestoreProgress.AutoSize = true;
            this.lblRestoreProgress.BackColor = System.Drawing.Color.Transparent;
            this.lblRestoreProgress.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblRestoreProgress.ForeColor = System.Drawing.Color.Red;
            this.lblRestoreProgress.Location = new System.Drawing.Point(26, 421);
            this.lblRestoreProgress.Name = "lblRestoreProgress";
            this.lblRestoreProgress.Size = new System.Drawing.Size(266, 15);
            this.lblRestoreProgress.TabIndex = 108;
            this.lblRestoreProgress.Text = "Restore operation is in progress, please wait ...";
            this.lblRestoreProgress.Visible = false;
            // 
            // btnBrowseDMP
            // 
            this.btnBrowseDMP.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowseDMP.AutoSize = true;
            this.btnBrowseDMP.BackColor = System.Drawing.Color.Transparent;
            this.btnBrowseDMP.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(30, 62, 143);
            this.btnBrowseDMP.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(234, 183, 28);
            this.btnBrowseDMP.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(0, 113, 188);
            this.btnBrowseDMP.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(0, 113, 188);
            this.btnBrowseDMP.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(217, 230, 241);
            this.btnBrowseDMP.FlatAppearance.BorderSize = 0;
            this.btnBrowseDMP.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnBrowseDMP.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnBrowseDMP.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnBrowseDMP.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnBrowseDMP.ForeColor = System.Drawing.SystemColors.Window;
            this.btnBrowseDMP.Location = new System.Drawing.Point(534, 205);
            this.btnBrowseDMP.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.btnBrowseDMP.Name = "btnBrowseDMP";
            this.btnBrowseDMP.Size = new System.Drawing.Size(156, 27);
            this.btnBrowseDMP.TabIndex = 5;
            this.btnBrowseDMP.Text = "&Add database files to list";
            this.btnBrowseDMP.UseVisualStyleBackColor = false;
            this.btnBrowseDMP.Click += new System.EventHandler(this.btnBrowseDMP_Click);
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 48.73096F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 0.5076142F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50.76142F));
            this.tableLayoutPanel1.Controls.Add(this.bufferedPanel1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.bufferedPanel2, 2, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(29, 235);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 1;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(678, 177);
            this.tableLayoutPanel1.TabIndex = 106;
            // 
            // bufferedPanel1
            // 
            this.bufferedPanel1.Controls.Add(this.bufferedFlowLayoutPanel1);
            this.bufferedPanel1.Controls.Add(this.LBLLOGFILE);
            this.bufferedPanel1.Controls.Add(this.LBLDBFILEDETAILS);
            this.bufferedPanel1.Controls.Add(this.LBLDATAFILE);
            this.bufferedPanel1.Controls.Add(this.txtDataFileName);
            this.bufferedPanel1.Controls.Add(this.txtLogFileName);
            this.bufferedPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bufferedPanel1.Location = new System.Drawing.Point(3, 3);
            this.bufferedPanel1.Name = "bufferedPanel1";
            this.bufferedPanel1.Size = new System.Drawing.Size(324, 171);
            this.bufferedPanel1.TabIndex = 104;
            // 
            // LBLLOGFILE
            // 
            this.LBLLOGFILE.AutoSize = true;
            this.LBLLOGFILE.BackColor = System.Drawing.Color.Transparent;
            this.LBLLOGFILE.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.LBLLOGFILE.Location = new System.Drawing.Point(11, 106);
            this.LBLLOGFILE.Name = "LBLLOGFILE";
            this.LBLLOGFILE.Size = new System.Drawing.Size(50, 15);
            this.LBLLOGFILE.TabIndex = 103;
            this.LBLLOGFILE.Text = "Log file:";
            // 
            // LBLDBFILEDETAILS
            // 
            this.LBLDBFILEDETAILS.AutoSize = true;
            this.LBLDBFILEDETAILS.BackColor = System.Drawing.Color.Transparent;
            this.LBLDBFILEDETAILS.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.LBLDBFILEDETAILS.Location = new System.Drawing.Point(3, 11);
            this.LBLDBFILEDETAILS.Name = "LBLDBFILEDETAILS";
            this.LBLDBFILEDETAILS.Size = new System.Drawing.Size(170, 15);
            this.LBLDBFILEDETAILS.TabIndex = 88;
            this.LBLDBFILEDETAILS.Text = "Database backup file details:";
            // 
            // LBLFILENAME
            // 
            this.LBLFILENAME.AutoSize = true;
            this.LBLFILENAME.BackColor = System.Drawing.Color.Transparent;
            this.LBLFILENAME.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.LBLFILENAME.Location = new System.Drawing.Point(3, 0);
            this.LBLFILENAME.Name = "LBLFILENAME";
            this.LBLFILENAME.Size = new System.Drawing.Size(65, 15);
            this.LBLFILENAME.TabIndex = 89;
            this.LBLFILENAME.Text = "File name:";
            // 
            // lblDMPFileName
            // 
            this.lblDMPFileName.AutoSize = true;
            this.lblDMPFileName.BackColor = System.Drawing.Color.Transparent;
            this.lblDMPFileName.Location = new System.Drawing.Point(74, 0);
            this.lblDMPFileName.Name = "lblDMPFileName";
            this.lblDMPFileName.Size = new System.Drawing.Size(10, 15);
            this.lblDMPFileName.TabIndex = 102;
            this.lblDMPFileName.Text = ":";
            // 
            // LBLDATAFILE
            // 
            this.LBLDATAFILE.AutoSize = true;
            this.LBLDATAFILE.BackColor = System.Drawing.Color.Transparent;
            this.LBLDATAFILE.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.LBLDATAFILE.Location = new System.Drawing.Point(6, 64);
            this.LBLDATAFILE.Name = "LBLDATAFILE";
            this.LBLDATAFILE.Size = new System.Drawing.Size(55, 15);
            this.LBLDATAFILE.TabIndex = 83;
            this.LBLDATAFILE.Text = "Data file:";
            // 
            // txtDataFileName
            // 
            this.txtDataFileName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDataFileName.BackColor = System.Drawing.Color.White;
            this.txtDataFileName.Location = new System.Drawing.Point(6, 82);
            this.txtDataFileName.Name = "txtDataFileName";
            this.txtDataFileName.ReadOnly = true;
            this.txtDataFileName.Size = new System.Drawing.Size(303, 21);
            this.txtDataFileName.TabIndex = 7;
            this.txtDataFileName.MouseLeave += new System.EventHandler(this.TextBox_MouseLeave);
            this.txtDataFileName.MouseHover += new System.EventHandler(this.TextBox_MouseHover);
            // 
            // txtLogFileName
            // 
            this.txtLogFileName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtLogFileName.BackColor = System.Drawing.Color.White;
            this.txtLogFileName.Location = new System.Drawing.Point(6, 126);
            this.txtLogFileName.Name = "txtLogFileName";
            this.txtLogFileName.ReadOnly = true;
            this.txtLogFileName.Size = new System.Drawing.Size(303, 21);
            this.txtLogFileName.TabIndex = 8;
            this.txtLogFileName.MouseLeave += new System.EventHandler(this.TextBox_MouseLeave);
            this.txtLogFileName.MouseHover += new System.EventHandler(this.TextBox_MouseHover);
            // 
            // bufferedPanel2
            // 
            this.bufferedPanel2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.bufferedPanel2.Controls.Add(this.btnDataBrowse);
            this.bufferedPanel2.Controls.Add(this.btnLogBrowse);
            this.bufferedPanel2.Controls.Add(this.LBLRESTOREDBDETAILS);
            this.bufferedPanel2.Controls.Add(this.LBLDBNAME);
            this.bufferedPanel2.Controls.Add(this.LBLDATAFILELOC);
            this.bufferedPanel2.Controls.Add(this.LBLTXNLOGLOC);
            this.bufferedPanel2.Controls.Add(this.txtRstLogFileName);
            this.bufferedPanel2.Controls.Add(this.txtDatabaseName);
            this.bufferedPanel2.Controls.Add(this.txtRstDataFileName);
            this.bufferedPanel2.Location = new System.Drawing.Point(336, 3);
            this.bufferedPanel2.Name = "bufferedPanel2";
            this.bufferedPanel2.Size = new System.Drawing.Size(339, 171);
            this.bufferedPanel2.TabIndex = 105;
            // 
            // btnDataBrowse
            // 
            this.btnDataBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnDataBrowse.BackColor = System.Drawing.Color.Transparent;
            this.btnDataBrowse.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(30, 62, 143);
            this.btnDataBrowse.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(234, 183, 28);
            this.btnDataBrowse.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(0, 113, 188);
            this.btnDataBrowse.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(0, 113, 188);
            this.btnDataBrowse.FlatAppearance.BorderSize = 0;
            this.btnDataBrowse.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnDataBrowse.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnDataBrowse.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDataBrowse.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnDataBrowse.ForeColor = System.Drawing.Color.White;
            this.btnDataBrowse.Location = new System.Drawing.Point(288, 79);
            this.btnDataBrowse.Name = "btnDataBrowse";
            this.btnDataBrowse.Size = new System.Drawing.Size(32, 21);
            this.btnDataBrowse.TabIndex = 112;
            this.btnDataBrowse.Text = ". . .";
            this.btnDataBrowse.UseVisualStyleBackColor = false;
            this.btnDataBrowse.Click += new System.EventHandler(this.btnDataBrowse_Click);
            // 
            // btnLogBrowse
            // 
            this.btnLogBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnLogBrowse.BackColor = System.Drawing.Color.Transparent;
            this.btnLogBrowse.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(30, 62, 143);
            this.btnLogBrowse.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(234, 183, 28);
            this.btnLogBrowse.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(0, 113, 188);
            this.btnLogBrowse.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(0, 113, 188);
            this.btnLogBrowse.FlatAppearance.BorderSize = 0;
            this.btnLogBrowse.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnLogBrowse.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnLogBrowse.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnLogBrowse.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnLogBrowse.ForeColor = System.Drawing.Color.White;
            this.btnLogBrowse.Location = new System.Drawing.Point(288, 123);
            this.btnLogBrowse.Name = "btnLogBrowse";
            this.btnLogBrowse.Size = new System.Drawing.Size(32, 21);
            this.btnLogBrowse.TabIndex = 111;
            this.btnLogBrowse.Text = ". . .";
            this.btnLogBrowse.UseVisualStyleBackColor = false;
            this.btnLogBrowse.Click += new System.EventHandler(this.btnLogBrowse_Click);
            // 
            // LBLRESTOREDBDETAILS
            // 
            this.LBLRESTOREDBDETAILS.AutoSize = true;
            this.LBLRESTOREDBDETAILS.BackColor = System.Drawing.Color.Transparent;
            this.LBLRESTOREDBDETAILS.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.LBLRESTOREDBDETAILS.Location = new System.Drawing.Point(12, 9);
            this.LBLRESTOREDBDETAILS.Name = "LBLRESTOREDBDETAILS";
            this.LBLRESTOREDBDETAILS.Size = new System.Drawing.Size(152, 15);
            this.LBLRESTOREDBDETAILS.TabIndex = 90;
            this.LBLRESTOREDBDETAILS.Text = "Restore database details:";
            // 
            // LBLDBNAME
            // 
            this.LBLDBNAME.AutoSize = true;
            this.LBLDBNAME.BackColor = System.Drawing.Color.Transparent;
            this.LBLDBNAME.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.LBLDBNAME.Location = new System.Drawing.Point(12, 35);
            this.LBLDBNAME.Name = "LBLDBNAME";
            this.LBLDBNAME.Size = new System.Drawing.Size(99, 15);
            this.LBLDBNAME.TabIndex = 84;
            this.LBLDBNAME.Text = "Database name:";
            // 
            // LBLDATAFILELOC
            // 
            this.LBLDATAFILELOC.AutoSize = true;
            this.LBLDATAFILELOC.BackColor = System.Drawing.Color.Transparent;
            this.LBLDATAFILELOC.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.LBLDATAFILELOC.Location = new System.Drawing.Point(12, 62);
            this.LBLDATAFILELOC.Name = "LBLDATAFILELOC";
            this.LBLDATAFILELOC.Size = new System.Drawing.Size(101, 15);
            this.LBLDATAFILELOC.TabIndex = 85;
            this.LBLDATAFILELOC.Text = "Data file location:";
            // 
            // LBLTXNLOGLOC
            // 
            this.LBLTXNLOGLOC.AutoSize = true;
            this.LBLTXNLOGLOC.BackColor = System.Drawing.Color.Transparent;
            this.LBLTXNLOGLOC.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.LBLTXNLOGLOC.Location = new System.Drawing.Point(12, 106);
            this.LBLTXNLOGLOC.Name = "LBLTXNLOGLOC";
            this.LBLTXNLOGLOC.Size = new System.Drawing.Size(145, 15);
            this.LBLTXNLOGLOC.TabIndex = 86;
            this.LBLTXNLOGLOC.Text = "Transaction Log location:";
            // 
            // txtRstLogFileName
            // 
            this.txtRstLogFileName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtRstLogFileName.BackColor = System.Drawing.Color.White;
            this.txtRstLogFileName.Location = new System.Drawing.Point(12, 124);
            this.txtRstLogFileName.Name = "txtRstLogFileName";
            this.txtRstLogFileName.ReadOnly = true;
            this.txtRstLogFileName.Size = new System.Drawing.Size(269, 21);
            this.txtRstLogFileName.TabIndex = 10;
            this.txtRstLogFileName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtbox_AvoidKeyEvents);
            this.txtRstLogFileName.MouseLeave += new System.EventHandler(this.TextBox_MouseLeave);
            this.txtRstLogFileName.MouseHover += new System.EventHandler(this.TextBox_MouseHover);
            // 
            // txtDatabaseName
            // 
            this.txtDatabaseName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDatabaseName.Location = new System.Drawing.Point(103, 32);
            this.txtDatabaseName.Name = "txtDatabaseName";
            this.txtDatabaseName.Size = new System.Drawing.Size(178, 21);
            this.txtDatabaseName.TabIndex = 97;
            this.txtDatabaseName.Leave += new System.EventHandler(this.txtDatabaseName_Leave);
            // 
            // txtRstDataFileName
            // 
            this.txtRstDataFileName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtRstDataFileName.BackColor = System.Drawing.Color.White;
            this.txtRstDataFileName.Location = new System.Drawing.Point(12, 80);
            this.txtRstDataFileName.Name = "txtRstDataFileName";
            this.txtRstDataFileName.ReadOnly = true;
            this.txtRstDataFileName.Size = new System.Drawing.Size(269, 21);
            this.txtRstDataFileName.TabIndex = 9;
            this.txtRstDataFileName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtbox_AvoidKeyEvents);
            this.txtRstDataFileName.MouseLeave += new System.EventHandler(this.TextBox_MouseLeave);
            this.txtRstDataFileName.MouseHover += new System.EventHandler(this.TextBox_MouseHover);
            // 
            // btnRestore
            // 
            this.btnRestore.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnRestore.AutoSize = true;
            this.btnRestore.BackColor = System.Drawing.Color.Transparent;
            this.btnRestore.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnRestore.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(30, 62, 143);
            this.btnRestore.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(234, 183, 28);
            this.btnRestore.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(0, 113, 188);
            this.btnRestore.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(0, 113, 188);
            this.btnRestore.FlatAppearance.BorderSize = 0;
            this.btnRestore.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnRestore.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnRestore.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnRestore.Font = new System.Drawing.Font("Arial", 13F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.btnRestore.ForeColor = System.Drawing.SystemColors.Window;
            this.btnRestore.Location = new System.Drawing.Point(601, 420);
            this.btnRestore.MinimumSize = new System.Drawing.Size(90, 27);
            this.btnRestore.Name = "btnRestore";
            this.btnRestore.Size = new System.Drawing.Size(90, 27);
            this.btnRestore.TabIndex = 11;
            this.btnRestore.Text = "&Restore";
            this.btnRestore.UseVisualStyleBackColor = false;
            this.btnRestore.Click += new System.EventHandler(this.btnRestore_Click);
            // 
            // lvwRstDatabases
            // 
            this.lvwRstDatabases.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvwRstDatabases.ChkSelectAll = false;
            this.lvwRstDatabases.ContextMenuStrip = this.contextMenuStrip1;
            this.lvwRstDatabases.EnableDynamicColumns = true;
            this.lvwRstDatabases.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lvwRstDatabases.IsSorting = false;
            this.lvwRstDatabases.Location = new System.Drawing.Point(29, 48);
            this.lvwRstDatabases.Name = "lvwRstDatabases";
            this.lvwRstDatabases.Size = new System.Drawing.Size(661, 149);
            this.lvwRstDatabases.TabIndex = 6;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(108, 26);
            this.contextMenuStrip1.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip1_Opening);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Size = new System.Drawing.Size(107, 22);
            this.deleteToolStripMenuItem.Text = "Delete";
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // LBLSELDBFILE
            // 
            this.LBLSELDBFILE.AutoSize = true;
            this.LBLSELDBFILE.BackColor = System.Drawing.Color.Transparent;
            this.LBLSELDBFILE.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.LBLSELDBFILE.Location = new System.Drawing.Point(26, 18);
            this.LBLSELDBFILE.Name = "LBLSELDBFILE";
            this.LBLSELDBFILE.Size = new System.Drawing.Size(444, 15);
            this.LBLSELDBFILE.TabIndex = 87;
            this.LBLSELDBFILE.Text = "Select the database backup file ('.dmp') to be restored to your MS SQL Server";
            // 
            // BTNVIEWERRORLOG
            // 
            this.BTNVIEWERRORLOG.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.BTNVIEWERRORLOG.AutoSize = true;
            this.BTNVIEWERRORLOG.BackColor = System.Drawing.Color.Transparent;
            this.BTNVIEWERRORLOG.Cursor = System.Windows.Forms.Cursors.Hand;
            this.BTNVIEWERRORLOG.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(30, 62, 143);
            this.BTNVIEWERRORLOG.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(234, 183, 28);
            this.BTNVIEWERRORLOG.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(0, 113, 188);
            this.BTNVIEWERRORLOG.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(0, 113, 188);
            this.BTNVIEWERRORLOG.FlatAppearance.BorderSize = 0;
            this.BTNVIEWERRORLOG.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.BTNVIEWERRORLOG.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.BTNVIEWERRORLOG.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BTNVIEWERRORLOG.Font = new System.Drawing.Font("Arial", 13F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.BTNVIEWERRORLOG.ForeColor = System.Drawing.SystemColors.Window;
            this.BTNVIEWERRORLOG.Location = new System.Drawing.Point(476, 420);
            this.BTNVIEWERRORLOG.MinimumSize = new System.Drawing.Size(118, 27);
            this.BTNVIEWERRORLOG.Name = "BTNVIEWERRORLOG";
            this.BTNVIEWERRORLOG.Size = new System.Drawing.Size(118, 27);
            this.BTNVIEWERRORLOG.TabIndex = 107;
            this.BTNVIEWERRORLOG.Text = "View Error Log";
            this.BTNVIEWERRORLOG.UseVisualStyleBackColor = false;
            this.BTNVIEWERRORLOG.Visible = false;
            this.BTNVIEWERRORLOG.Click += new System.EventHandler(this.btnViewErrorLog_Click);
            // 
            // pnlSqlBackup
            // 
            this.pnlSqlBackup.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlSqlBackup.BackColor = System.Drawing.Color.FromArgb(235, 239, 246);
            this.pnlSqlBackup.Controls.Add(this.btnBrowsePath);
            this.pnlSqlBackup.Controls.Add(this.pnlBackupOptions);
            this.pnlSqlBackup.Controls.Add(this.btnSaveBkpset);
            this.pnlSqlBackup.Controls.Add(this.btnDeleteBkpset);
            this.pnlSqlBackup.Controls.Add(this.btnSqlBkpSchNow);
            this.pnlSqlBackup.Controls.Add(this.lblBkpSizeValue);
            this.pnlSqlBackup.Controls.Add(this.lvwBkpDatabases);
            this.pnlSqlBackup.Controls.Add(this.txtbox_RestoreDestination);
            this.pnlSqlBackup.Controls.Add(this.lblSQLLocalBkpPath);
            this.pnlSqlBackup.Controls.Add(this.lblBkpSize);
            this.pnlSqlBackup.Controls.Add(this.lblInfo);
            this.pnlSqlBackup.Location = new System.Drawing.Point(14, 9);
            this.pnlSqlBackup.Margin = new System.Windows.Forms.Padding(20);
            this.pnlSqlBackup.Name = "pnlSqlBackup";
            this.pnlSqlBackup.Size = new System.Drawing.Size(721, 458);
            this.pnlSqlBackup.TabIndex = 1;
            this.pnlSqlBackup.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pnlSqlBackup_MouseMove);
            // 
            // btnBrowsePath
            // 
            this.btnBrowsePath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowsePath.BackColor = System.Drawing.Color.Transparent;
            this.btnBrowsePath.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(30, 62, 143);
            this.btnBrowsePath.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(234, 183, 28);
            this.btnBrowsePath.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(0, 113, 188);
            this.btnBrowsePath.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(0, 113, 188);
            this.btnBrowsePath.FlatAppearance.BorderSize = 0;
            this.btnBrowsePath.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnBrowsePath.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnBrowsePath.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnBrowsePath.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnBrowsePath.ForeColor = System.Drawing.Color.White;
            this.btnBrowsePath.Location = new System.Drawing.Point(678, 326);
            this.btnBrowsePath.Name = "btnBrowsePath";
            this.btnBrowsePath.Size = new System.Drawing.Size(32, 21);
            this.btnBrowsePath.TabIndex = 112;
            this.btnBrowsePath.Text = ". . .";
            this.btnBrowsePath.UseVisualStyleBackColor = false;
            this.btnBrowsePath.Click += new System.EventHandler(this.btnBrowsePath_Click);
            // 
            // pnlBackupOptions
            // 
            this.pnlBackupOptions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlBackupOptions.BackColor = System.Drawing.Color.FromArgb(206, 214, 228);
            this.pnlBackupOptions.Controls.Add(this.pictOnlineBkpHelp);
            this.pnlBackupOptions.Controls.Add(this.pictLocalBkpHelp);
            this.pnlBackupOptions.Controls.Add(this.rbBothBackup);
            this.pnlBackupOptions.Controls.Add(this.rbLocalBackup);
            this.pnlBackupOptions.Controls.Add(this.rbOnlineBackup);
            this.pnlBackupOptions.Location = new System.Drawing.Point(37, 365);
            this.pnlBackupOptions.Name = "pnlBackupOptions";
            this.pnlBackupOptions.Size = new System.Drawing.Size(647, 29);
            this.pnlBackupOptions.TabIndex = 111;
            // 
            // pictOnlineBkpHelp
            // 
            this.pictOnlineBkpHelp.BackColor = System.Drawing.Color.Transparent;
            this.pictOnlineBkpHelp.Image = ((System.Drawing.Image)(resources.GetObject("pictOnlineBkpHelp.Image")));
            this.pictOnlineBkpHelp.Location = new System.Drawing.Point(118, 8);
            this.pictOnlineBkpHelp.Name = "pictOnlineBkpHelp";
            this.pictOnlineBkpHelp.Size = new System.Drawing.Size(13, 13);
            this.pictOnlineBkpHelp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictOnlineBkpHelp.TabIndex = 57;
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
            this.pictLocalBkpHelp.TabIndex = 56;
            this.pictLocalBkpHelp.TabStop = false;
            this.pictLocalBkpHelp.Click += new System.EventHandler(this.pictLocalBkpHelp_Click);
            // 
            // rbBothBackup
            // 
            this.rbBothBackup.AutoSize = true;
            this.rbBothBackup.Location = new System.Drawing.Point(580, 6);
            this.rbBothBackup.Name = "rbBothBackup";
            this.rbBothBackup.Size = new System.Drawing.Size(47, 17);
            this.rbBothBackup.TabIndex = 4;
            this.rbBothBackup.Text = "Both";
            this.rbBothBackup.UseVisualStyleBackColor = true;
            this.rbBothBackup.Visible = false;
            this.rbBothBackup.CheckedChanged += new System.EventHandler(this.rbLocalBackup_CheckedChanged);
            // 
            // rbLocalBackup
            // 
            this.rbLocalBackup.AutoSize = true;
            this.rbLocalBackup.Location = new System.Drawing.Point(250, 6);
            this.rbLocalBackup.Name = "rbLocalBackup";
            this.rbLocalBackup.Size = new System.Drawing.Size(91, 17);
            this.rbLocalBackup.TabIndex = 3;
            this.rbLocalBackup.Text = "Local Backup";
            this.rbLocalBackup.UseVisualStyleBackColor = true;
            this.rbLocalBackup.CheckedChanged += new System.EventHandler(this.rbLocalBackup_CheckedChanged);
            // 
            // rbOnlineBackup
            // 
            this.rbOnlineBackup.AutoSize = true;
            this.rbOnlineBackup.Checked = true;
            this.rbOnlineBackup.Location = new System.Drawing.Point(11, 6);
            this.rbOnlineBackup.Name = "rbOnlineBackup";
            this.rbOnlineBackup.Size = new System.Drawing.Size(95, 17);
            this.rbOnlineBackup.TabIndex = 2;
            this.rbOnlineBackup.TabStop = true;
            this.rbOnlineBackup.Text = "Online Backup";
            this.rbOnlineBackup.UseVisualStyleBackColor = true;
            this.rbOnlineBackup.CheckedChanged += new System.EventHandler(this.rbOnlineBackup_CheckedChanged);
            // 
            // btnSaveBkpset
            // 
            this.btnSaveBkpset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnSaveBkpset.AutoSize = true;
            this.btnSaveBkpset.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnSaveBkpset.BackColor = System.Drawing.Color.Transparent;
            this.btnSaveBkpset.Cursor = System.Windows.Forms.Cursors.Default;
            this.btnSaveBkpset.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(30, 62, 143);
            this.btnSaveBkpset.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(234, 183, 28);
            this.btnSaveBkpset.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(0, 113, 188);
            this.btnSaveBkpset.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(0, 113, 188);
            this.btnSaveBkpset.FlatAppearance.BorderSize = 0;
            this.btnSaveBkpset.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnSaveBkpset.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnSaveBkpset.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSaveBkpset.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.btnSaveBkpset.ForeColor = System.Drawing.SystemColors.Window;
            this.btnSaveBkpset.Location = new System.Drawing.Point(29, 415);
            this.btnSaveBkpset.MinimumSize = new System.Drawing.Size(65, 27);
            this.btnSaveBkpset.Name = "btnSaveBkpset";
            this.btnSaveBkpset.Size = new System.Drawing.Size(65, 27);
            this.btnSaveBkpset.TabIndex = 67;
            this.btnSaveBkpset.Text = "&Save";
            this.btnSaveBkpset.UseVisualStyleBackColor = false;
            this.btnSaveBkpset.Visible = false;
            this.btnSaveBkpset.Click += new System.EventHandler(this.btnSaveBkpset_Click);
            // 
            // btnDeleteBkpset
            // 
            this.btnDeleteBkpset.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnDeleteBkpset.AutoSize = true;
            this.btnDeleteBkpset.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnDeleteBkpset.BackColor = System.Drawing.Color.Transparent;
            this.btnDeleteBkpset.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(30, 62, 143);
            this.btnDeleteBkpset.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(234, 183, 28);
            this.btnDeleteBkpset.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(0, 113, 188);
            this.btnDeleteBkpset.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(0, 113, 188);
            this.btnDeleteBkpset.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(217, 230, 241);
            this.btnDeleteBkpset.FlatAppearance.BorderSize = 0;
            this.btnDeleteBkpset.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnDeleteBkpset.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnDeleteBkpset.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDeleteBkpset.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnDeleteBkpset.ForeColor = System.Drawing.SystemColors.Window;
            this.btnDeleteBkpset.Location = new System.Drawing.Point(99, 415);
            this.btnDeleteBkpset.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.btnDeleteBkpset.MinimumSize = new System.Drawing.Size(118, 27);
            this.btnDeleteBkpset.Name = "btnDeleteBkpset";
            this.btnDeleteBkpset.Size = new System.Drawing.Size(118, 27);
            this.btnDeleteBkpset.TabIndex = 66;
            this.btnDeleteBkpset.Text = "&Delete Backupset";
            this.btnDeleteBkpset.UseVisualStyleBackColor = false;
            this.btnDeleteBkpset.Visible = false;
            this.btnDeleteBkpset.Click += new System.EventHandler(this.btnDeleteBkpset_Click);
            // 
            // btnSqlBkpSchNow
            // 
            this.btnSqlBkpSchNow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnSqlBkpSchNow.AutoSize = true;
            this.btnSqlBkpSchNow.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnSqlBkpSchNow.BackColor = System.Drawing.Color.Transparent;
            this.btnSqlBkpSchNow.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(30, 62, 143);
            this.btnSqlBkpSchNow.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(234, 183, 28);
            this.btnSqlBkpSchNow.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(0, 113, 188);
            this.btnSqlBkpSchNow.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(0, 113, 188);
            this.btnSqlBkpSchNow.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(217, 230, 241);
            this.btnSqlBkpSchNow.FlatAppearance.BorderSize = 0;
            this.btnSqlBkpSchNow.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnSqlBkpSchNow.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnSqlBkpSchNow.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSqlBkpSchNow.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnSqlBkpSchNow.ForeColor = System.Drawing.SystemColors.Window;
            this.btnSqlBkpSchNow.Location = new System.Drawing.Point(581, 415);
            this.btnSqlBkpSchNow.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.btnSqlBkpSchNow.MinimumSize = new System.Drawing.Size(110, 27);
            this.btnSqlBkpSchNow.Name = "btnSqlBkpSchNow";
            this.btnSqlBkpSchNow.Size = new System.Drawing.Size(110, 27);
            this.btnSqlBkpSchNow.TabIndex = 3;
            this.btnSqlBkpSchNow.Text = "Schedule &Now";
            this.btnSqlBkpSchNow.UseVisualStyleBackColor = false;
            this.btnSqlBkpSchNow.Click += new System.EventHandler(this.btnSqlBkpSchNow_Click);
            // 
            // lblBkpSizeValue
            // 
            this.lblBkpSizeValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblBkpSizeValue.AutoSize = true;
            this.lblBkpSizeValue.BackColor = System.Drawing.Color.Transparent;
            this.lblBkpSizeValue.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblBkpSizeValue.Location = new System.Drawing.Point(641, 302);
            this.lblBkpSizeValue.Name = "lblBkpSizeValue";
            this.lblBkpSizeValue.Size = new System.Drawing.Size(47, 15);
            this.lblBkpSizeValue.TabIndex = 64;
            this.lblBkpSizeValue.Text = "0 Bytes";
            // 
            // lvwBkpDatabases
            // 
            this.lvwBkpDatabases.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvwBkpDatabases.ChkSelectAll = false;
            this.lvwBkpDatabases.EnableDynamicColumns = true;
            this.lvwBkpDatabases.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lvwBkpDatabases.IsSorting = false;
            this.lvwBkpDatabases.Location = new System.Drawing.Point(35, 41);
            this.lvwBkpDatabases.Name = "lvwBkpDatabases";
            this.lvwBkpDatabases.Size = new System.Drawing.Size(655, 253);
            this.lvwBkpDatabases.TabIndex = 2;
            // 
            // txtbox_RestoreDestination
            // 
            this.txtbox_RestoreDestination.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtbox_RestoreDestination.BackColor = System.Drawing.Color.White;
            this.txtbox_RestoreDestination.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtbox_RestoreDestination.Location = new System.Drawing.Point(215, 327);
            this.txtbox_RestoreDestination.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.txtbox_RestoreDestination.Name = "txtbox_RestoreDestination";
            this.txtbox_RestoreDestination.ReadOnly = true;
            this.txtbox_RestoreDestination.Size = new System.Drawing.Size(473, 21);
            this.txtbox_RestoreDestination.TabIndex = 1;
            this.txtbox_RestoreDestination.TabStop = false;
            this.txtbox_RestoreDestination.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtbox_AvoidKeyEvents);
            // 
            // lblSQLLocalBkpPath
            // 
            this.lblSQLLocalBkpPath.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblSQLLocalBkpPath.AutoSize = true;
            this.lblSQLLocalBkpPath.BackColor = System.Drawing.Color.Transparent;
            this.lblSQLLocalBkpPath.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblSQLLocalBkpPath.Location = new System.Drawing.Point(35, 330);
            this.lblSQLLocalBkpPath.Name = "lblSQLLocalBkpPath";
            this.lblSQLLocalBkpPath.Size = new System.Drawing.Size(168, 15);
            this.lblSQLLocalBkpPath.TabIndex = 57;
            this.lblSQLLocalBkpPath.Text = "SQL Server local backup path";
            // 
            // lblBkpSize
            // 
            this.lblBkpSize.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblBkpSize.AutoSize = true;
            this.lblBkpSize.BackColor = System.Drawing.Color.Transparent;
            this.lblBkpSize.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblBkpSize.Location = new System.Drawing.Point(568, 302);
            this.lblBkpSize.Name = "lblBkpSize";
            this.lblBkpSize.Size = new System.Drawing.Size(76, 15);
            this.lblBkpSize.TabIndex = 58;
            this.lblBkpSize.Text = "Backup size:";
            // 
            // lblInfo
            // 
            this.lblInfo.AutoSize = true;
            this.lblInfo.BackColor = System.Drawing.Color.Transparent;
            this.lblInfo.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblInfo.Location = new System.Drawing.Point(34, 21);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(364, 15);
            this.lblInfo.TabIndex = 56;
            this.lblInfo.Text = "Select the database(s) that you want to backup to your account";
            // 
            // toolTip1
            // 
            this.toolTip1.IsBalloon = true;
            // 
            // bufferedFlowLayoutPanel1
            // 
            this.bufferedFlowLayoutPanel1.Controls.Add(this.LBLFILENAME);
            this.bufferedFlowLayoutPanel1.Controls.Add(this.lblDMPFileName);
            this.bufferedFlowLayoutPanel1.Location = new System.Drawing.Point(3, 35);
            this.bufferedFlowLayoutPanel1.Name = "bufferedFlowLayoutPanel1";
            this.bufferedFlowLayoutPanel1.Size = new System.Drawing.Size(316, 21);
            this.bufferedFlowLayoutPanel1.TabIndex = 104;
            // 
            // SQLServerControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.pnlSqlServer);
            this.Name = "SQLServerControl";
            this.Size = new System.Drawing.Size(748, 482);
            this.pnlSqlServer.ResumeLayout(false);
            this.pnlSqlRestore.ResumeLayout(false);
            this.pnlSqlRestore.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.bufferedPanel1.ResumeLayout(false);
            this.bufferedPanel1.PerformLayout();
            this.bufferedPanel2.ResumeLayout(false);
            this.bufferedPanel2.PerformLayout();
            this.contextMenuStrip1.ResumeLayout(false);
            this.pnlSqlBackup.ResumeLayout(false);
            this.pnlSqlBackup.PerformLayout();
            this.pnlBackupOptions.ResumeLayout(false);
            this.pnlBackupOptions.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictOnlineBkpHelp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictLocalBkpHelp)).EndInit();
            this.bufferedFlowLayoutPanel1.ResumeLayout(false);
            this.bufferedFlowLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel pnlSqlServer;
        private System.Windows.Forms.Panel pnlSqlRestore;
        private System.Windows.Forms.TextBox txtRstLogFileName;
        private System.Windows.Forms.TextBox txtLogFileName;
        private System.Windows.Forms.TextBox txtDatabaseName;
        private System.Windows.Forms.TextBox txtRstDataFileName;
        private System.Windows.Forms.TextBox txtDataFileName;
        private System.Windows.Forms.Label LBLTXNLOGLOC;
        private System.Windows.Forms.Label LBLDATAFILELOC;
        private System.Windows.Forms.Label LBLDATAFILE;
        private System.Windows.Forms.Label LBLDBNAME;
        private System.Windows.Forms.Label LBLFILENAME;
        private System.Windows.Forms.Label LBLRESTOREDBDETAILS;
        private System.Windows.Forms.Label LBLDBFILEDETAILS;
        private System.Windows.Forms.Label LBLSELDBFILE;
        private System.Windows.Forms.Panel pnlSqlBackup;
        private System.Windows.Forms.Label lblBkpSizeValue;
        private UserControls.ListViewControl lvwBkpDatabases;
        private System.Windows.Forms.Label lblSQLLocalBkpPath;
        private System.Windows.Forms.Label lblBkpSize;
        private System.Windows.Forms.Label lblInfo;
        private UserControls.ListViewControl lvwRstDatabases;
        private System.Windows.Forms.Label lblDMPFileName;
        private UserControls.BufferedPanel bufferedPanel1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private UserControls.BufferedPanel bufferedPanel2;
        private System.Windows.Forms.Label lblRestoreProgress;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
        private System.Windows.Forms.ToolTip txtBoxToolTip;
        private System.Windows.Forms.Label LBLLOGFILE;
        private UserControls.BufferedPanel pnlBackupOptions;
        private System.Windows.Forms.RadioButton rbBothBackup;
        private System.Windows.Forms.RadioButton rbLocalBackup;
        private System.Windows.Forms.RadioButton rbOnlineBackup;
        private System.Windows.Forms.PictureBox pictOnlineBkpHelp;
        private System.Windows.Forms.PictureBox pictLocalBkpHelp;
        private UserControls.CustomButton btnSqlBkpSchNow;
        private UserControls.CustomButton btnRestore;
        private UserControls.CustomButton BTNVIEWERRORLOG;
        private UserControls.CustomButton btnSaveBkpset;
        private UserControls.CustomButton btnDeleteBkpset;
        private UserControls.CustomButton btnBrowseDMP;
        private UserControls.CustomButton btnBrowsePath;
        private UserControls.CustomButton btnDataBrowse;
        private UserControls.CustomButton btnLogBrowse;
        private UserControls.BufferedFlowLayoutPanel bufferedFlowLayoutPanel1;
    }
}
