namespace UserControls
{
    partial class SchControl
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SchControl));
            this.Menu_ManageSchList = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnu_Stop = new System.Windows.Forms.ToolStripMenuItem();
            this.mnu_Delete = new System.Windows.Forms.ToolStripMenuItem();
            this.mnu_Refresh = new System.Windows.Forms.ToolStripMenuItem();
            this.schToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.optMonthly = new System.Windows.Forms.CheckBox();
            this.DTPMonthly = new System.Windows.Forms.DateTimePicker();
            this.panelSch6 = new BufferedFlowLayoutPanel();
            this.listview_SchControl = new ListViewControl();
            this.pnl_SchOperations_schctrl = new BufferedFlowLayoutPanel();
            this.lbl_SchRefresh_schctrl = new System.Windows.Forms.Label();
            this.lbl_SchDelete_schctrl = new System.Windows.Forms.Label();
            this.lbl_SchStop_schctrl = new System.Windows.Forms.Label();
            this.flowLayoutPanel1 = new BufferedFlowLayoutPanel();
            this.panelSch1 = new BufferedFlowLayoutPanel();
            this.label11_schctrl = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.pictureBox1_ToHide = new System.Windows.Forms.PictureBox();
            this.DTPicker = new System.Windows.Forms.DateTimePicker();
            this.pictBkpStartTimeHelp = new System.Windows.Forms.PictureBox();
            this.pnl_BackupsetName = new BufferedFlowLayoutPanel();
            this.lbl_Backupsetname_schctrl = new System.Windows.Forms.Label();
            this.cmbbox_Backupsetname = new System.Windows.Forms.ComboBox();
            this.lbl_BkpsetType_schctrl = new System.Windows.Forms.Label();
            this.panelSch2 = new BufferedFlowLayoutPanel();
            this.flowPanelDailySchedule = new BufferedFlowLayoutPanel();
            this.chkDaily_schctrl = new System.Windows.Forms.CheckBox();
            this.pictDailySchHelp = new System.Windows.Forms.PictureBox();
            this.Panel_DaysCheckBox = new BufferedFlowLayoutPanel();
            this.ChkBox_Monday_schctrl = new System.Windows.Forms.CheckBox();
            this.ChkBox_Tuesday_schctrl = new System.Windows.Forms.CheckBox();
            this.ChkBox_Wednesday_schctrl = new System.Windows.Forms.CheckBox();
            this.ChkBox_Thursday_schctrl = new System.Windows.Forms.CheckBox();
            this.ChkBox_Friday_schctrl = new System.Windows.Forms.CheckBox();
            this.ChkBox_Saturday_schctrl = new System.Windows.Forms.CheckBox();
            this.ChkBox_Sunday_schctrl = new System.Windows.Forms.CheckBox();
            this.pictSelDayHelp = new System.Windows.Forms.PictureBox();
            this.panelSch3_schctrl = new BufferedFlowLayoutPanel();
            this.chkImmediate_schctrl = new System.Windows.Forms.CheckBox();
            this.optHourly_schctrl = new System.Windows.Forms.CheckBox();
            this.chkCutoffTime_schctrl = new System.Windows.Forms.CheckBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.pictureBox2_ToHide = new System.Windows.Forms.PictureBox();
            this.DTPCutoffTime = new System.Windows.Forms.DateTimePicker();
            this.pictCutOffTimeHelp = new System.Windows.Forms.PictureBox();
            this.panelSch4_schctrl = new BufferedFlowLayoutPanel();
            this.flowLayoutPanel2 = new BufferedFlowLayoutPanel();
            this.ChkEmailNotification_schctrl = new System.Windows.Forms.CheckBox();
            this.rbnNotifyAlways_schctrl = new System.Windows.Forms.RadioButton();
            this.rbnNotifyFailure_schctrl = new System.Windows.Forms.RadioButton();
            this.flowLayoutPanel3 = new BufferedFlowLayoutPanel();
            this.txtEmailNotification = new System.Windows.Forms.TextBox();
            this.panelSch5_schctrl = new BufferedFlowLayoutPanel();
            this.flowLayoutPanel5 = new BufferedFlowLayoutPanel();
            this.chkdesktop_schctrl = new System.Windows.Forms.CheckBox();
            this.pictNotifyOnDeskHelp_schctrl = new System.Windows.Forms.PictureBox();
            this.flowLayoutPanel6 = new BufferedFlowLayoutPanel();
            this.chkMissedBackup_schctrl = new System.Windows.Forms.CheckBox();
            this.flowLayoutPanel4 = new BufferedFlowLayoutPanel();
            this.lbl_ManageAllSch_schctrl = new System.Windows.Forms.Label();
            this.Menu_ManageSchList.SuspendLayout();
            this.panelSch6.SuspendLayout();
            this.pnl_SchOperations_schctrl.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.panelSch1.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1_ToHide)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictBkpStartTimeHelp)).BeginInit();
            this.pnl_BackupsetName.SuspendLayout();
            this.panelSch2.SuspendLayout();
            this.flowPanelDailySchedule.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictDailySchHelp)).BeginInit();
            this.Panel_DaysCheckBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictSelDayHelp)).BeginInit();
            this.panelSch3_schctrl.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2_ToHide)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictCutOffTimeHelp)).BeginInit();
            this.panelSch4_schctrl.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.flowLayoutPanel3.SuspendLayout();
            this.panelSch5_schctrl.SuspendLayout();
            this.flowLayoutPanel5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictNotifyOnDeskHelp_schctrl)).BeginInit();
            this.flowLayoutPanel6.SuspendLayout();
            this.flowLayoutPanel4.SuspendLayout();
            this.SuspendLayout();
            // 
            // Menu_ManageSchList
            // 
            this.Menu_ManageSchList.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnu_Stop,
            this.mnu_Delete,
            this.mnu_Refresh});
            this.Menu_ManageSchList.Name = "Menu_ManageSchList";
            this.Menu_ManageSchList.Size = new System.Drawing.Size(114, 70);
            this.Menu_ManageSchList.Opening += new System.ComponentModel.CancelEventHandler(this.Menu_ManageSchList_Opening);
            // 
            // mnu_Stop
            // 
            this.mnu_Stop.Image = ((System.Drawing.Image)(resources.GetObject("mnu_Stop.Image")));
            this.mnu_Stop.Name = "mnu_Stop";
            this.mnu_Stop.Size = new System.Drawing.Size(113, 22);
            this.mnu_Stop.Text = "Stop";
            this.mnu_Stop.Click += new System.EventHandler(this.mnu_Stop_Click);
            // 
            // mnu_Delete
            // 
            this.mnu_Delete.Image = ((System.Drawing.Image)(resources.GetObject("mnu_Delete.Image")));
            this.mnu_Delete.Name = "mnu_Delete";
            this.mnu_Delete.Size = new System.Drawing.Size(113, 22);
            this.mnu_Delete.Text = "Delete";
            this.mnu_Delete.Click += new System.EventHandler(this.mnu_Delete_Click);
            // 
            // mnu_Refresh
            // 
            this.mnu_Refresh.Image = ((System.Drawing.Image)(resources.GetObject("mnu_Refresh.Image")));
            this.mnu_Refresh.Name = "mnu_Refresh";
            this.mnu_Refresh.Size = new System.Drawing.Size(113, 22);
            this.mnu_Refresh.Text = "Refresh";
            this.mnu_Refresh.Click += new System.EventHandler(this.mnu_Refresh_Click);
            // 
            // schToolTip
            // 
            this.schToolTip.AutomaticDelay = 3000;
            this.schToolTip.AutoPopDelay = 30000;
            this.schToolTip.InitialDelay = 200;
            this.schToolTip.ReshowDelay = 200;
            this.schToolTip.ShowAlways = true;
            // 
            // optMonthly
            // 
            this.optMonthly.AutoSize = true;
            this.optMonthly.Location = new System.Drawing.Point(2, 543);
            this.optMonthly.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.optMonthly.Name = "optMonthly";
            this.optMonthly.Size = new System.Drawing.Size(101, 16);
            this.optMonthly.TabIndex = 19;
            this.optMonthly.Text = " Monthly Schedule";
            this.optMonthly.UseVisualStyleBackColor = true;
            this.optMonthly.Visible = false;
            // 
            // DTPMonthly
            // 
            this.DTPMonthly.CustomFormat = "dd";
            this.DTPMonthly.Enabled = false;
            this.DTPMonthly.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.DTPMonthly.Location = new System.Drawing.Point(115, 540);
            this.DTPMonthly.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.DTPMonthly.Name = "DTPMonthly";
            this.DTPMonthly.ShowUpDown = true;
            this.DTPMonthly.Size = new System.Drawing.Size(38, 17);
            this.DTPMonthly.TabIndex = 20;
            this.DTPMonthly.Value = new System.DateTime(2012, 7, 31, 0, 0, 0, 0);
            this.DTPMonthly.Visible = false;
            // 
            // panelSch6
            // 
            this.panelSch6.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelSch6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(241)))), ((int)(((byte)(247)))));
            this.panelSch6.Controls.Add(this.listview_SchControl);
            this.panelSch6.Controls.Add(this.pnl_SchOperations_schctrl);
            this.panelSch6.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.panelSch6.Location = new System.Drawing.Point(0, 0);
            this.panelSch6.Margin = new System.Windows.Forms.Padding(0);
            this.panelSch6.Name = "panelSch6";
            this.panelSch6.Size = new System.Drawing.Size(710, 114);
            this.panelSch6.TabIndex = 87;
            this.panelSch6.Visible = false;
            this.panelSch6.WrapContents = false;
            // 
            // listview_SchControl
            // 
            this.listview_SchControl.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(241)))), ((int)(((byte)(247)))));
            this.listview_SchControl.ChkSelectAll = false;
            this.listview_SchControl.EnableDynamicColumns = false;
            this.listview_SchControl.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.listview_SchControl.IsSorting = false;
            this.listview_SchControl.Location = new System.Drawing.Point(0, 0);
            this.listview_SchControl.Margin = new System.Windows.Forms.Padding(0);
            this.listview_SchControl.Name = "listview_SchControl";
            this.listview_SchControl.Size = new System.Drawing.Size(710, 96);
            this.listview_SchControl.TabIndex = 34;
            // 
            // pnl_SchOperations_schctrl
            // 
            this.pnl_SchOperations_schctrl.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(241)))), ((int)(((byte)(247)))));
            this.pnl_SchOperations_schctrl.Controls.Add(this.lbl_SchRefresh_schctrl);
            this.pnl_SchOperations_schctrl.Controls.Add(this.lbl_SchDelete_schctrl);
            this.pnl_SchOperations_schctrl.Controls.Add(this.lbl_SchStop_schctrl);
            this.pnl_SchOperations_schctrl.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.pnl_SchOperations_schctrl.Location = new System.Drawing.Point(0, 96);
            this.pnl_SchOperations_schctrl.Margin = new System.Windows.Forms.Padding(0);
            this.pnl_SchOperations_schctrl.Name = "pnl_SchOperations_schctrl";
            this.pnl_SchOperations_schctrl.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.pnl_SchOperations_schctrl.Size = new System.Drawing.Size(710, 18);
            this.pnl_SchOperations_schctrl.TabIndex = 17;
            // 
            // lbl_SchRefresh_schctrl
            // 
            this.lbl_SchRefresh_schctrl.AutoSize = true;
            this.lbl_SchRefresh_schctrl.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lbl_SchRefresh_schctrl.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lbl_SchRefresh_schctrl.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.lbl_SchRefresh_schctrl.Location = new System.Drawing.Point(665, 0);
            this.lbl_SchRefresh_schctrl.Name = "lbl_SchRefresh_schctrl";
            this.lbl_SchRefresh_schctrl.Size = new System.Drawing.Size(42, 13);
            this.lbl_SchRefresh_schctrl.TabIndex = 3;
            this.lbl_SchRefresh_schctrl.Text = "Refresh";
            this.lbl_SchRefresh_schctrl.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lbl_ManageAllSch_MouseDown);
            this.lbl_SchRefresh_schctrl.MouseLeave += new System.EventHandler(this.lbl_ManageAllSch_MouseLeave);
            this.lbl_SchRefresh_schctrl.MouseHover += new System.EventHandler(this.lbl_ManageAllSch_MouseHover);
            this.lbl_SchRefresh_schctrl.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lbl_SchRefresh_MouseUp);
            // 
            // lbl_SchDelete_schctrl
            // 
            this.lbl_SchDelete_schctrl.AutoSize = true;
            this.lbl_SchDelete_schctrl.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lbl_SchDelete_schctrl.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lbl_SchDelete_schctrl.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.lbl_SchDelete_schctrl.Location = new System.Drawing.Point(621, 0);
            this.lbl_SchDelete_schctrl.Name = "lbl_SchDelete_schctrl";
            this.lbl_SchDelete_schctrl.Size = new System.Drawing.Size(38, 13);
            this.lbl_SchDelete_schctrl.TabIndex = 3;
            this.lbl_SchDelete_schctrl.Text = "Delete";
            this.lbl_SchDelete_schctrl.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lbl_ManageAllSch_MouseDown);
            this.lbl_SchDelete_schctrl.MouseLeave += new System.EventHandler(this.lbl_ManageAllSch_MouseLeave);
            this.lbl_SchDelete_schctrl.MouseHover += new System.EventHandler(this.lbl_ManageAllSch_MouseHover);
            this.lbl_SchDelete_schctrl.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lbl_SchDelete_MouseUp);
            // 
            // lbl_SchStop_schctrl
            // 
            this.lbl_SchStop_schctrl.AutoSize = true;
            this.lbl_SchStop_schctrl.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lbl_SchStop_schctrl.Font = new System.Drawing.Font("Arial", 10F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lbl_SchStop_schctrl.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.lbl_SchStop_schctrl.Location = new System.Drawing.Point(586, 0);
            this.lbl_SchStop_schctrl.Name = "lbl_SchStop_schctrl";
            this.lbl_SchStop_schctrl.Size = new System.Drawing.Size(29, 13);
            this.lbl_SchStop_schctrl.TabIndex = 3;
            this.lbl_SchStop_schctrl.Text = "Stop";
            this.lbl_SchStop_schctrl.Visible = false;
            this.lbl_SchStop_schctrl.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lbl_ManageAllSch_MouseDown);
            this.lbl_SchStop_schctrl.MouseLeave += new System.EventHandler(this.lbl_ManageAllSch_MouseLeave);
            this.lbl_SchStop_schctrl.MouseHover += new System.EventHandler(this.lbl_ManageAllSch_MouseHover);
            this.lbl_SchStop_schctrl.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lbl_SchStop_MouseUp);
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.flowLayoutPanel1.AutoScroll = true;
            this.flowLayoutPanel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(251)))), ((int)(((byte)(251)))), ((int)(((byte)(251)))));
            this.flowLayoutPanel1.Controls.Add(this.panelSch1);
            this.flowLayoutPanel1.Controls.Add(this.panelSch2);
            this.flowLayoutPanel1.Controls.Add(this.panelSch3_schctrl);
            this.flowLayoutPanel1.Controls.Add(this.panelSch4_schctrl);
            this.flowLayoutPanel1.Controls.Add(this.panelSch5_schctrl);
            this.flowLayoutPanel1.Controls.Add(this.flowLayoutPanel4);
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(3, 123);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(900, 532);
            this.flowLayoutPanel1.TabIndex = 18;
            this.flowLayoutPanel1.WrapContents = false;
            // 
            // panelSch1
            // 
            this.panelSch1.AutoSize = true;
            this.panelSch1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(241)))), ((int)(((byte)(247)))));
            this.panelSch1.Controls.Add(this.label11_schctrl);
            this.panelSch1.Controls.Add(this.panel1);
            this.panelSch1.Controls.Add(this.pictBkpStartTimeHelp);
            this.panelSch1.Controls.Add(this.pnl_BackupsetName);
            this.panelSch1.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.panelSch1.ImeMode = System.Windows.Forms.ImeMode.On;
            this.panelSch1.Location = new System.Drawing.Point(20, 20);
            this.panelSch1.Margin = new System.Windows.Forms.Padding(20, 20, 20, 3);
            this.panelSch1.MinimumSize = new System.Drawing.Size(687, 47);
            this.panelSch1.Name = "panelSch1";
            this.panelSch1.Size = new System.Drawing.Size(687, 47);
            this.panelSch1.TabIndex = 10;
            // 
            // label11_schctrl
            // 
            this.label11_schctrl.AutoSize = true;
            this.label11_schctrl.BackColor = System.Drawing.Color.Transparent;
            this.label11_schctrl.Location = new System.Drawing.Point(20, 19);
            this.label11_schctrl.Margin = new System.Windows.Forms.Padding(20, 19, 2, 0);
            this.label11_schctrl.Name = "label11_schctrl";
            this.label11_schctrl.Size = new System.Drawing.Size(84, 15);
            this.label11_schctrl.TabIndex = 31;
            this.label11_schctrl.Text = "Job start time:";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.pictureBox1_ToHide);
            this.panel1.Controls.Add(this.DTPicker);
            this.panel1.Location = new System.Drawing.Point(109, 10);
            this.panel1.Margin = new System.Windows.Forms.Padding(3, 10, 3, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(108, 29);
            this.panel1.TabIndex = 84;
            // 
            // pictureBox1_ToHide
            // 
            this.pictureBox1_ToHide.BackColor = System.Drawing.Color.White;
            this.pictureBox1_ToHide.Location = new System.Drawing.Point(85, 7);
            this.pictureBox1_ToHide.Margin = new System.Windows.Forms.Padding(3, 20, 3, 3);
            this.pictureBox1_ToHide.Name = "pictureBox1_ToHide";
            this.pictureBox1_ToHide.Size = new System.Drawing.Size(20, 17);
            this.pictureBox1_ToHide.TabIndex = 33;
            this.pictureBox1_ToHide.TabStop = false;
            // 
            // DTPicker
            // 
            this.DTPicker.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.DTPicker.Location = new System.Drawing.Point(1, 5);
            this.DTPicker.Margin = new System.Windows.Forms.Padding(10, 10, 2, 3);
            this.DTPicker.Name = "DTPicker";
            this.DTPicker.ShowUpDown = true;
            this.DTPicker.Size = new System.Drawing.Size(105, 21);
            this.DTPicker.TabIndex = 32;
            this.DTPicker.Value = new System.DateTime(2012, 7, 19, 23, 45, 0, 0);
            this.DTPicker.EnabledChanged += new System.EventHandler(this.DTPicker_EnabledChanged);
            this.DTPicker.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.DTPicker_KeyPress);
            this.DTPicker.KeyUp += new System.Windows.Forms.KeyEventHandler(this.DTPicker_KeyUp);
            this.DTPicker.MouseDown += new System.Windows.Forms.MouseEventHandler(this.DTPicker_MouseDown);
            this.DTPicker.MouseUp += new System.Windows.Forms.MouseEventHandler(this.DTPicker_MouseUp);
            // 
            // pictBkpStartTimeHelp
            // 
            this.pictBkpStartTimeHelp.BackColor = System.Drawing.Color.Transparent;
            this.pictBkpStartTimeHelp.Image = global::UserControls.Properties.Resources.ide_help12_1;
            this.pictBkpStartTimeHelp.Location = new System.Drawing.Point(223, 20);
            this.pictBkpStartTimeHelp.Margin = new System.Windows.Forms.Padding(3, 20, 3, 3);
            this.pictBkpStartTimeHelp.Name = "pictBkpStartTimeHelp";
            this.pictBkpStartTimeHelp.Size = new System.Drawing.Size(12, 12);
            this.pictBkpStartTimeHelp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictBkpStartTimeHelp.TabIndex = 83;
            this.pictBkpStartTimeHelp.TabStop = false;
            this.pictBkpStartTimeHelp.Click += new System.EventHandler(this.SchHelpIcons_Click);
            this.pictBkpStartTimeHelp.MouseLeave += new System.EventHandler(this.SchHelpIcons_MouseLeave);
            // 
            // pnl_BackupsetName
            // 
            this.pnl_BackupsetName.AutoSize = true;
            this.pnl_BackupsetName.Controls.Add(this.lbl_Backupsetname_schctrl);
            this.pnl_BackupsetName.Controls.Add(this.cmbbox_Backupsetname);
            this.pnl_BackupsetName.Controls.Add(this.lbl_BkpsetType_schctrl);
            this.pnl_BackupsetName.Location = new System.Drawing.Point(256, 10);
            this.pnl_BackupsetName.Margin = new System.Windows.Forms.Padding(18, 10, 3, 3);
            this.pnl_BackupsetName.MinimumSize = new System.Drawing.Size(400, 29);
            this.pnl_BackupsetName.Name = "pnl_BackupsetName";
            this.pnl_BackupsetName.Size = new System.Drawing.Size(401, 29);
            this.pnl_BackupsetName.TabIndex = 35;
            this.pnl_BackupsetName.Visible = false;
            // 
            // lbl_Backupsetname_schctrl
            // 
            this.lbl_Backupsetname_schctrl.AutoSize = true;
            this.lbl_Backupsetname_schctrl.BackColor = System.Drawing.Color.Transparent;
            this.lbl_Backupsetname_schctrl.Location = new System.Drawing.Point(2, 6);
            this.lbl_Backupsetname_schctrl.Margin = new System.Windows.Forms.Padding(2, 6, 2, 3);
            this.lbl_Backupsetname_schctrl.Name = "lbl_Backupsetname_schctrl";
            this.lbl_Backupsetname_schctrl.Size = new System.Drawing.Size(99, 15);
            this.lbl_Backupsetname_schctrl.TabIndex = 35;
            this.lbl_Backupsetname_schctrl.Text = "backupset name";
            // 
            // cmbbox_Backupsetname
            // 
            this.cmbbox_Backupsetname.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbbox_Backupsetname.FormattingEnabled = true;
            this.cmbbox_Backupsetname.Location = new System.Drawing.Point(109, 3);
            this.cmbbox_Backupsetname.Margin = new System.Windows.Forms.Padding(6, 3, 2, 3);
            this.cmbbox_Backupsetname.Name = "cmbbox_Backupsetname";
            this.cmbbox_Backupsetname.Size = new System.Drawing.Size(189, 23);
            this.cmbbox_Backupsetname.TabIndex = 34;
            this.cmbbox_Backupsetname.DropDown += new System.EventHandler(this.cmbbox_Backupsetname_DropDown);
            this.cmbbox_Backupsetname.SelectedIndexChanged += new System.EventHandler(this.cmbbox_Backupsetname_SelectedIndexChanged);
            this.cmbbox_Backupsetname.DropDownClosed += new System.EventHandler(this.cmbbox_Backupsetname_DropDownClosed);
            // 
            // lbl_BkpsetType_schctrl
            // 
            this.lbl_BkpsetType_schctrl.AutoSize = true;
            this.lbl_BkpsetType_schctrl.Location = new System.Drawing.Point(306, 6);
            this.lbl_BkpsetType_schctrl.Margin = new System.Windows.Forms.Padding(6, 6, 2, 3);
            this.lbl_BkpsetType_schctrl.Name = "lbl_BkpsetType_schctrl";
            this.lbl_BkpsetType_schctrl.Size = new System.Drawing.Size(93, 15);
            this.lbl_BkpsetType_schctrl.TabIndex = 85;
            this.lbl_BkpsetType_schctrl.Text = "[Online Backup]";
            // 
            // panelSch2
            // 
            this.panelSch2.AutoSize = true;
            this.panelSch2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(241)))), ((int)(((byte)(247)))));
            this.panelSch2.Controls.Add(this.flowPanelDailySchedule);
            this.panelSch2.Controls.Add(this.Panel_DaysCheckBox);
            this.panelSch2.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.panelSch2.Location = new System.Drawing.Point(20, 100);
            this.panelSch2.Margin = new System.Windows.Forms.Padding(20, 30, 3, 3);
            this.panelSch2.MinimumSize = new System.Drawing.Size(687, 86);
            this.panelSch2.Name = "panelSch2";
            this.panelSch2.Size = new System.Drawing.Size(687, 86);
            this.panelSch2.TabIndex = 11;
            // 
            // flowPanelDailySchedule
            // 
            this.flowPanelDailySchedule.BackColor = System.Drawing.Color.Transparent;
            this.flowPanelDailySchedule.Controls.Add(this.chkDaily_schctrl);
            this.flowPanelDailySchedule.Controls.Add(this.pictDailySchHelp);
            this.flowPanelDailySchedule.Location = new System.Drawing.Point(20, 10);
            this.flowPanelDailySchedule.Margin = new System.Windows.Forms.Padding(20, 10, 3, 3);
            this.flowPanelDailySchedule.Name = "flowPanelDailySchedule";
            this.flowPanelDailySchedule.Size = new System.Drawing.Size(514, 26);
            this.flowPanelDailySchedule.TabIndex = 85;
            // 
            // chkDaily_schctrl
            // 
            this.chkDaily_schctrl.AutoSize = true;
            this.chkDaily_schctrl.BackColor = System.Drawing.Color.Transparent;
            this.chkDaily_schctrl.Checked = true;
            this.chkDaily_schctrl.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkDaily_schctrl.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.chkDaily_schctrl.Location = new System.Drawing.Point(2, 3);
            this.chkDaily_schctrl.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.chkDaily_schctrl.Name = "chkDaily_schctrl";
            this.chkDaily_schctrl.Size = new System.Drawing.Size(108, 19);
            this.chkDaily_schctrl.TabIndex = 16;
            this.chkDaily_schctrl.Text = "Daily Schedule";
            this.chkDaily_schctrl.UseVisualStyleBackColor = false;
            this.chkDaily_schctrl.CheckedChanged += new System.EventHandler(this.chkDaily_CheckedChanged);
            this.chkDaily_schctrl.Click += new System.EventHandler(this.chkDaily_Click);
            // 
            // pictDailySchHelp
            // 
            this.pictDailySchHelp.BackColor = System.Drawing.Color.Transparent;
            this.pictDailySchHelp.Image = global::UserControls.Properties.Resources.ide_help12_1;
            this.pictDailySchHelp.Location = new System.Drawing.Point(115, 6);
            this.pictDailySchHelp.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.pictDailySchHelp.Name = "pictDailySchHelp";
            this.pictDailySchHelp.Size = new System.Drawing.Size(12, 12);
            this.pictDailySchHelp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictDailySchHelp.TabIndex = 84;
            this.pictDailySchHelp.TabStop = false;
            this.pictDailySchHelp.Click += new System.EventHandler(this.SchHelpIcons_Click);
            this.pictDailySchHelp.MouseLeave += new System.EventHandler(this.SchHelpIcons_MouseLeave);
            // 
            // Panel_DaysCheckBox
            // 
            this.Panel_DaysCheckBox.AutoSize = true;
            this.Panel_DaysCheckBox.BackColor = System.Drawing.Color.Transparent;
            this.Panel_DaysCheckBox.Controls.Add(this.ChkBox_Monday_schctrl);
            this.Panel_DaysCheckBox.Controls.Add(this.ChkBox_Tuesday_schctrl);
            this.Panel_DaysCheckBox.Controls.Add(this.ChkBox_Wednesday_schctrl);
            this.Panel_DaysCheckBox.Controls.Add(this.ChkBox_Thursday_schctrl);
            this.Panel_DaysCheckBox.Controls.Add(this.ChkBox_Friday_schctrl);
            this.Panel_DaysCheckBox.Controls.Add(this.ChkBox_Saturday_schctrl);
            this.Panel_DaysCheckBox.Controls.Add(this.ChkBox_Sunday_schctrl);
            this.Panel_DaysCheckBox.Controls.Add(this.pictSelDayHelp);
            this.Panel_DaysCheckBox.Location = new System.Drawing.Point(20, 49);
            this.Panel_DaysCheckBox.Margin = new System.Windows.Forms.Padding(20, 10, 3, 3);
            this.Panel_DaysCheckBox.Name = "Panel_DaysCheckBox";
            this.Panel_DaysCheckBox.Size = new System.Drawing.Size(510, 25);
            this.Panel_DaysCheckBox.TabIndex = 17;
            this.Panel_DaysCheckBox.WrapContents = false;
            // 
            // ChkBox_Monday_schctrl
            // 
            this.ChkBox_Monday_schctrl.AutoSize = true;
            this.ChkBox_Monday_schctrl.BackColor = System.Drawing.Color.Transparent;
            this.ChkBox_Monday_schctrl.Checked = true;
            this.ChkBox_Monday_schctrl.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ChkBox_Monday_schctrl.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.ChkBox_Monday_schctrl.Location = new System.Drawing.Point(2, 3);
            this.ChkBox_Monday_schctrl.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.ChkBox_Monday_schctrl.Name = "ChkBox_Monday_schctrl";
            this.ChkBox_Monday_schctrl.Size = new System.Drawing.Size(49, 19);
            this.ChkBox_Monday_schctrl.TabIndex = 17;
            this.ChkBox_Monday_schctrl.Text = "Mon";
            this.ChkBox_Monday_schctrl.UseVisualStyleBackColor = false;
            this.ChkBox_Monday_schctrl.CheckedChanged += new System.EventHandler(this.ChkBoxWeeks_CheckedChanged);
            this.ChkBox_Monday_schctrl.Click += new System.EventHandler(this.ChkBox_Weeks_Click);
            // 
            // ChkBox_Tuesday_schctrl
            // 
            this.ChkBox_Tuesday_schctrl.AutoSize = true;
            this.ChkBox_Tuesday_schctrl.BackColor = System.Drawing.Color.Transparent;
            this.ChkBox_Tuesday_schctrl.Checked = true;
            this.ChkBox_Tuesday_schctrl.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ChkBox_Tuesday_schctrl.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.ChkBox_Tuesday_schctrl.Location = new System.Drawing.Point(78, 3);
            this.ChkBox_Tuesday_schctrl.Margin = new System.Windows.Forms.Padding(25, 3, 2, 3);
            this.ChkBox_Tuesday_schctrl.Name = "ChkBox_Tuesday_schctrl";
            this.ChkBox_Tuesday_schctrl.Size = new System.Drawing.Size(47, 19);
            this.ChkBox_Tuesday_schctrl.TabIndex = 18;
            this.ChkBox_Tuesday_schctrl.Text = "Tue";
            this.ChkBox_Tuesday_schctrl.UseVisualStyleBackColor = false;
            this.ChkBox_Tuesday_schctrl.CheckedChanged += new System.EventHandler(this.ChkBoxWeeks_CheckedChanged);
            this.ChkBox_Tuesday_schctrl.Click += new System.EventHandler(this.ChkBox_Weeks_Click);
            // 
            // ChkBox_Wednesday_schctrl
            // 
            this.ChkBox_Wednesday_schctrl.AutoSize = true;
            this.ChkBox_Wednesday_schctrl.BackColor = System.Drawing.Color.Transparent;
            this.ChkBox_Wednesday_schctrl.Checked = true;
            this.ChkBox_Wednesday_schctrl.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ChkBox_Wednesday_schctrl.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.ChkBox_Wednesday_schctrl.Location = new System.Drawing.Point(152, 3);
            this.ChkBox_Wednesday_schctrl.Margin = new System.Windows.Forms.Padding(25, 3, 2, 3);
            this.ChkBox_Wednesday_schctrl.Name = "ChkBox_Wednesday_schctrl";
            this.ChkBox_Wednesday_schctrl.Size = new System.Drawing.Size(51, 19);
            this.ChkBox_Wednesday_schctrl.TabIndex = 19;
            this.ChkBox_Wednesday_schctrl.Text = "Wed";
            this.ChkBox_Wednesday_schctrl.UseVisualStyleBackColor = false;
            this.ChkBox_Wednesday_schctrl.CheckedChanged += new System.EventHandler(this.ChkBoxWeeks_CheckedChanged);
            this.ChkBox_Wednesday_schctrl.Click += new System.EventHandler(this.ChkBox_Weeks_Click);
            // 
            // ChkBox_Thursday_schctrl
            // 
            this.ChkBox_Thursday_schctrl.AutoSize = true;
            this.ChkBox_Thursday_schctrl.BackColor = System.Drawing.Color.Transparent;
            this.ChkBox_Thursday_schctrl.Checked = true;
            this.ChkBox_Thursday_schctrl.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ChkBox_Thursday_schctrl.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.ChkBox_Thursday_schctrl.Location = new System.Drawing.Point(230, 3);
            this.ChkBox_Thursday_schctrl.Margin = new System.Windows.Forms.Padding(25, 3, 2, 3);
            this.ChkBox_Thursday_schctrl.Name = "ChkBox_Thursday_schctrl";
            this.ChkBox_Thursday_schctrl.Size = new System.Drawing.Size(47, 19);
            this.ChkBox_Thursday_schctrl.TabIndex = 20;
            this.ChkBox_Thursday_schctrl.Text = "Thu";
            this.ChkBox_Thursday_schctrl.UseVisualStyleBackColor = false;
            this.ChkBox_Thursday_schctrl.CheckedChanged += new System.EventHandler(this.ChkBoxWeeks_CheckedChanged);
            this.ChkBox_Thursday_schctrl.Click += new System.EventHandler(this.ChkBox_Weeks_Click);
            // 
            // ChkBox_Friday_schctrl
            // 
            this.ChkBox_Friday_schctrl.AutoSize = true;
            this.ChkBox_Friday_schctrl.BackColor = System.Drawing.Color.Transparent;
            this.ChkBox_Friday_schctrl.Checked = true;
            this.ChkBox_Friday_schctrl.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ChkBox_Friday_schctrl.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.ChkBox_Friday_schctrl.Location = new System.Drawing.Point(304, 3);
            this.ChkBox_Friday_schctrl.Margin = new System.Windows.Forms.Padding(25, 3, 2, 3);
            this.ChkBox_Friday_schctrl.MaximumSize = new System.Drawing.Size(200, 0);
            this.ChkBox_Friday_schctrl.Name = "ChkBox_Friday_schctrl";
            this.ChkBox_Friday_schctrl.Size = new System.Drawing.Size(40, 19);
            this.ChkBox_Friday_schctrl.TabIndex = 21;
            this.ChkBox_Friday_schctrl.Text = "Fri";
            this.ChkBox_Friday_schctrl.UseVisualStyleBackColor = false;
            this.ChkBox_Friday_schctrl.CheckedChanged += new System.EventHandler(this.ChkBoxWeeks_CheckedChanged);
            this.ChkBox_Friday_schctrl.Click += new System.EventHandler(this.ChkBox_Weeks_Click);
            // 
            // ChkBox_Saturday_schctrl
            // 
            this.ChkBox_Saturday_schctrl.AutoSize = true;
            this.ChkBox_Saturday_schctrl.BackColor = System.Drawing.Color.Transparent;
            this.ChkBox_Saturday_schctrl.Checked = true;
            this.ChkBox_Saturday_schctrl.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ChkBox_Saturday_schctrl.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.ChkBox_Saturday_schctrl.Location = new System.Drawing.Point(371, 3);
            this.ChkBox_Saturday_schctrl.Margin = new System.Windows.Forms.Padding(25, 3, 2, 3);
            this.ChkBox_Saturday_schctrl.Name = "ChkBox_Saturday_schctrl";
            this.ChkBox_Saturday_schctrl.Size = new System.Drawing.Size(44, 19);
            this.ChkBox_Saturday_schctrl.TabIndex = 22;
            this.ChkBox_Saturday_schctrl.Text = "Sat";
            this.ChkBox_Saturday_schctrl.UseVisualStyleBackColor = false;
            this.ChkBox_Saturday_schctrl.CheckedChanged += new System.EventHandler(this.ChkBoxWeeks_CheckedChanged);
            this.ChkBox_Saturday_schctrl.Click += new System.EventHandler(this.ChkBox_Weeks_Click);
            // 
            // ChkBox_Sunday_schctrl
            // 
            this.ChkBox_Sunday_schctrl.AutoSize = true;
            this.ChkBox_Sunday_schctrl.BackColor = System.Drawing.Color.Transparent;
            this.ChkBox_Sunday_schctrl.Checked = true;
            this.ChkBox_Sunday_schctrl.CheckState = System.Windows.Forms.CheckState.Checked;
            this.ChkBox_Sunday_schctrl.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.ChkBox_Sunday_schctrl.Location = new System.Drawing.Point(442, 3);
            this.ChkBox_Sunday_schctrl.Margin = new System.Windows.Forms.Padding(25, 3, 2, 3);
            this.ChkBox_Sunday_schctrl.Name = "ChkBox_Sunday_schctrl";
            this.ChkBox_Sunday_schctrl.Size = new System.Drawing.Size(48, 19);
            this.ChkBox_Sunday_schctrl.TabIndex = 23;
            this.ChkBox_Sunday_schctrl.Text = "Sun";
            this.ChkBox_Sunday_schctrl.UseVisualStyleBackColor = false;
            this.ChkBox_Sunday_schctrl.CheckedChanged += new System.EventHandler(this.ChkBoxWeeks_CheckedChanged);
            this.ChkBox_Sunday_schctrl.Click += new System.EventHandler(this.ChkBox_Weeks_Click);
            // 
            // pictSelDayHelp
            // 
            this.pictSelDayHelp.BackColor = System.Drawing.Color.Transparent;
            this.pictSelDayHelp.Image = global::UserControls.Properties.Resources.ide_help12_1;
            this.pictSelDayHelp.Location = new System.Drawing.Point(495, 6);
            this.pictSelDayHelp.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.pictSelDayHelp.Name = "pictSelDayHelp";
            this.pictSelDayHelp.Size = new System.Drawing.Size(12, 12);
            this.pictSelDayHelp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictSelDayHelp.TabIndex = 84;
            this.pictSelDayHelp.TabStop = false;
            this.pictSelDayHelp.Click += new System.EventHandler(this.SchHelpIcons_Click);
            this.pictSelDayHelp.MouseLeave += new System.EventHandler(this.SchHelpIcons_MouseLeave);
            // 
            // panelSch3_schctrl
            // 
            this.panelSch3_schctrl.AutoSize = true;
            this.panelSch3_schctrl.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(241)))), ((int)(((byte)(247)))));
            this.panelSch3_schctrl.Controls.Add(this.chkImmediate_schctrl);
            this.panelSch3_schctrl.Controls.Add(this.optHourly_schctrl);
            this.panelSch3_schctrl.Controls.Add(this.chkCutoffTime_schctrl);
            this.panelSch3_schctrl.Controls.Add(this.panel2);
            this.panelSch3_schctrl.Controls.Add(this.pictCutOffTimeHelp);
            this.panelSch3_schctrl.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.panelSch3_schctrl.Location = new System.Drawing.Point(20, 219);
            this.panelSch3_schctrl.Margin = new System.Windows.Forms.Padding(20, 30, 3, 3);
            this.panelSch3_schctrl.MinimumSize = new System.Drawing.Size(687, 46);
            this.panelSch3_schctrl.Name = "panelSch3_schctrl";
            this.panelSch3_schctrl.Size = new System.Drawing.Size(687, 46);
            this.panelSch3_schctrl.TabIndex = 35;
            // 
            // chkImmediate_schctrl
            // 
            this.chkImmediate_schctrl.AutoSize = true;
            this.chkImmediate_schctrl.BackColor = System.Drawing.Color.Transparent;
            this.chkImmediate_schctrl.Location = new System.Drawing.Point(20, 13);
            this.chkImmediate_schctrl.Margin = new System.Windows.Forms.Padding(20, 13, 2, 3);
            this.chkImmediate_schctrl.Name = "chkImmediate_schctrl";
            this.chkImmediate_schctrl.Size = new System.Drawing.Size(161, 19);
            this.chkImmediate_schctrl.TabIndex = 17;
            this.chkImmediate_schctrl.Text = "Start the job immediately";
            this.chkImmediate_schctrl.UseVisualStyleBackColor = false;
            this.chkImmediate_schctrl.CheckedChanged += new System.EventHandler(this.chkImmediate_CheckedChanged);
            this.chkImmediate_schctrl.Click += new System.EventHandler(this.chkImmediate_Click);
            // 
            // optHourly_schctrl
            // 
            this.optHourly_schctrl.AutoSize = true;
            this.optHourly_schctrl.Location = new System.Drawing.Point(193, 13);
            this.optHourly_schctrl.Margin = new System.Windows.Forms.Padding(10, 13, 2, 3);
            this.optHourly_schctrl.Name = "optHourly_schctrl";
            this.optHourly_schctrl.Size = new System.Drawing.Size(119, 19);
            this.optHourly_schctrl.TabIndex = 18;
            this.optHourly_schctrl.Text = " Hourly Schedule";
            this.optHourly_schctrl.UseVisualStyleBackColor = true;
            this.optHourly_schctrl.CheckedChanged += new System.EventHandler(this.optHourly_CheckedChanged);
            this.optHourly_schctrl.Click += new System.EventHandler(this.optHourly_Click);
            // 
            // chkCutoffTime_schctrl
            // 
            this.chkCutoffTime_schctrl.AutoSize = true;
            this.chkCutoffTime_schctrl.BackColor = System.Drawing.Color.Transparent;
            this.chkCutoffTime_schctrl.Location = new System.Drawing.Point(324, 13);
            this.chkCutoffTime_schctrl.Margin = new System.Windows.Forms.Padding(10, 13, 2, 3);
            this.chkCutoffTime_schctrl.Name = "chkCutoffTime_schctrl";
            this.chkCutoffTime_schctrl.Size = new System.Drawing.Size(93, 19);
            this.chkCutoffTime_schctrl.TabIndex = 26;
            this.chkCutoffTime_schctrl.Text = "Cut-off Time";
            this.chkCutoffTime_schctrl.UseVisualStyleBackColor = false;
            this.chkCutoffTime_schctrl.CheckStateChanged += new System.EventHandler(this.chkCutoffTime_CheckedChanged);
            this.chkCutoffTime_schctrl.EnabledChanged += new System.EventHandler(this.chkCutoffTime_EnabledChanged);
            this.chkCutoffTime_schctrl.Click += new System.EventHandler(this.chkCutoffTime_Click);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.pictureBox2_ToHide);
            this.panel2.Controls.Add(this.DTPCutoffTime);
            this.panel2.Location = new System.Drawing.Point(425, 6);
            this.panel2.Margin = new System.Windows.Forms.Padding(6, 6, 3, 3);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(104, 29);
            this.panel2.TabIndex = 35;
            // 
            // pictureBox2_ToHide
            // 
            this.pictureBox2_ToHide.BackColor = System.Drawing.Color.White;
            this.pictureBox2_ToHide.Location = new System.Drawing.Point(79, 7);
            this.pictureBox2_ToHide.Name = "pictureBox2_ToHide";
            this.pictureBox2_ToHide.Size = new System.Drawing.Size(20, 17);
            this.pictureBox2_ToHide.TabIndex = 34;
            this.pictureBox2_ToHide.TabStop = false;
            // 
            // DTPCutoffTime
            // 
            this.DTPCutoffTime.Format = System.Windows.Forms.DateTimePickerFormat.Time;
            this.DTPCutoffTime.Location = new System.Drawing.Point(2, 5);
            this.DTPCutoffTime.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.DTPCutoffTime.Name = "DTPCutoffTime";
            this.DTPCutoffTime.ShowUpDown = true;
            this.DTPCutoffTime.Size = new System.Drawing.Size(100, 21);
            this.DTPCutoffTime.TabIndex = 27;
            this.DTPCutoffTime.Value = new System.DateTime(2012, 7, 19, 20, 0, 0, 0);
            this.DTPCutoffTime.ValueChanged += new System.EventHandler(this.DTPCutoffTime_ValueChanged);
            this.DTPCutoffTime.EnabledChanged += new System.EventHandler(this.DTPCutoffTime_EnabledChanged);
            // 
            // pictCutOffTimeHelp
            // 
            this.pictCutOffTimeHelp.BackColor = System.Drawing.Color.Transparent;
            this.pictCutOffTimeHelp.Image = global::UserControls.Properties.Resources.ide_help12_1;
            this.pictCutOffTimeHelp.Location = new System.Drawing.Point(535, 15);
            this.pictCutOffTimeHelp.Margin = new System.Windows.Forms.Padding(3, 15, 3, 3);
            this.pictCutOffTimeHelp.Name = "pictCutOffTimeHelp";
            this.pictCutOffTimeHelp.Size = new System.Drawing.Size(12, 12);
            this.pictCutOffTimeHelp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictCutOffTimeHelp.TabIndex = 84;
            this.pictCutOffTimeHelp.TabStop = false;
            this.pictCutOffTimeHelp.Click += new System.EventHandler(this.SchHelpIcons_Click);
            this.pictCutOffTimeHelp.MouseLeave += new System.EventHandler(this.SchHelpIcons_MouseLeave);
            // 
            // panelSch4_schctrl
            // 
            this.panelSch4_schctrl.AutoSize = true;
            this.panelSch4_schctrl.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(241)))), ((int)(((byte)(247)))));
            this.panelSch4_schctrl.Controls.Add(this.flowLayoutPanel2);
            this.panelSch4_schctrl.Controls.Add(this.flowLayoutPanel3);
            this.panelSch4_schctrl.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.panelSch4_schctrl.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.panelSch4_schctrl.Location = new System.Drawing.Point(20, 298);
            this.panelSch4_schctrl.Margin = new System.Windows.Forms.Padding(20, 30, 3, 3);
            this.panelSch4_schctrl.MinimumSize = new System.Drawing.Size(687, 74);
            this.panelSch4_schctrl.Name = "panelSch4_schctrl";
            this.panelSch4_schctrl.Size = new System.Drawing.Size(687, 75);
            this.panelSch4_schctrl.TabIndex = 13;
            this.panelSch4_schctrl.WrapContents = false;
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.AutoSize = true;
            this.flowLayoutPanel2.Controls.Add(this.ChkEmailNotification_schctrl);
            this.flowLayoutPanel2.Controls.Add(this.rbnNotifyAlways_schctrl);
            this.flowLayoutPanel2.Controls.Add(this.rbnNotifyFailure_schctrl);
            this.flowLayoutPanel2.Location = new System.Drawing.Point(3, 3);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Size = new System.Drawing.Size(376, 30);
            this.flowLayoutPanel2.TabIndex = 85;
            // 
            // ChkEmailNotification_schctrl
            // 
            this.ChkEmailNotification_schctrl.AutoSize = true;
            this.ChkEmailNotification_schctrl.BackColor = System.Drawing.Color.Transparent;
            this.ChkEmailNotification_schctrl.Location = new System.Drawing.Point(20, 8);
            this.ChkEmailNotification_schctrl.Margin = new System.Windows.Forms.Padding(20, 8, 2, 3);
            this.ChkEmailNotification_schctrl.Name = "ChkEmailNotification_schctrl";
            this.ChkEmailNotification_schctrl.Size = new System.Drawing.Size(120, 19);
            this.ChkEmailNotification_schctrl.TabIndex = 29;
            this.ChkEmailNotification_schctrl.Text = "Email notification";
            this.ChkEmailNotification_schctrl.UseVisualStyleBackColor = false;
            this.ChkEmailNotification_schctrl.CheckedChanged += new System.EventHandler(this.ChkEmailNotification_CheckedChanged);
            this.ChkEmailNotification_schctrl.Click += new System.EventHandler(this.ChkEmailNotification_Click);
            // 
            // rbnNotifyAlways_schctrl
            // 
            this.rbnNotifyAlways_schctrl.AutoSize = true;
            this.rbnNotifyAlways_schctrl.Enabled = false;
            this.rbnNotifyAlways_schctrl.Location = new System.Drawing.Point(162, 8);
            this.rbnNotifyAlways_schctrl.Margin = new System.Windows.Forms.Padding(20, 8, 3, 3);
            this.rbnNotifyAlways_schctrl.Name = "rbnNotifyAlways_schctrl";
            this.rbnNotifyAlways_schctrl.Size = new System.Drawing.Size(96, 19);
            this.rbnNotifyAlways_schctrl.TabIndex = 31;
            this.rbnNotifyAlways_schctrl.TabStop = true;
            this.rbnNotifyAlways_schctrl.Text = "Notify always";
            this.rbnNotifyAlways_schctrl.UseVisualStyleBackColor = true;
            this.rbnNotifyAlways_schctrl.CheckedChanged += new System.EventHandler(this.rbnNotifyAlways_CheckedChanged);
            // 
            // rbnNotifyFailure_schctrl
            // 
            this.rbnNotifyFailure_schctrl.AutoSize = true;
            this.rbnNotifyFailure_schctrl.Enabled = false;
            this.rbnNotifyFailure_schctrl.Location = new System.Drawing.Point(264, 8);
            this.rbnNotifyFailure_schctrl.Margin = new System.Windows.Forms.Padding(3, 8, 3, 3);
            this.rbnNotifyFailure_schctrl.Name = "rbnNotifyFailure_schctrl";
            this.rbnNotifyFailure_schctrl.Size = new System.Drawing.Size(109, 19);
            this.rbnNotifyFailure_schctrl.TabIndex = 32;
            this.rbnNotifyFailure_schctrl.TabStop = true;
            this.rbnNotifyFailure_schctrl.Text = "Notify on failure";
            this.rbnNotifyFailure_schctrl.UseVisualStyleBackColor = true;
            // 
            // flowLayoutPanel3
            // 
            this.flowLayoutPanel3.Controls.Add(this.txtEmailNotification);
            this.flowLayoutPanel3.Location = new System.Drawing.Point(3, 39);
            this.flowLayoutPanel3.Name = "flowLayoutPanel3";
            this.flowLayoutPanel3.Size = new System.Drawing.Size(451, 33);
            this.flowLayoutPanel3.TabIndex = 86;
            // 
            // txtEmailNotification
            // 
            this.txtEmailNotification.Enabled = false;
            this.txtEmailNotification.ForeColor = System.Drawing.Color.Gray;
            this.txtEmailNotification.Location = new System.Drawing.Point(20, 3);
            this.txtEmailNotification.Margin = new System.Windows.Forms.Padding(20, 3, 2, 3);
            this.txtEmailNotification.Name = "txtEmailNotification";
            this.txtEmailNotification.Size = new System.Drawing.Size(373, 21);
            this.txtEmailNotification.TabIndex = 30;
            this.txtEmailNotification.Tag = "";
            this.txtEmailNotification.Text = "Example: user1@mail.example;user2@mail.example";
            this.txtEmailNotification.Click += new System.EventHandler(this.txtEmailNotification_Click);
            this.txtEmailNotification.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtEmailNotification_KeyDown);
            this.txtEmailNotification.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtEmailNotification_KeyUp);
            this.txtEmailNotification.Leave += new System.EventHandler(this.txtEmailNotification_Leave);
            // 
            // panelSch5_schctrl
            // 
            this.panelSch5_schctrl.AutoSize = true;
            this.panelSch5_schctrl.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(241)))), ((int)(((byte)(247)))));
            this.panelSch5_schctrl.Controls.Add(this.flowLayoutPanel5);
            this.panelSch5_schctrl.Controls.Add(this.flowLayoutPanel6);
            this.panelSch5_schctrl.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.panelSch5_schctrl.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.panelSch5_schctrl.Location = new System.Drawing.Point(20, 406);
            this.panelSch5_schctrl.Margin = new System.Windows.Forms.Padding(20, 30, 3, 3);
            this.panelSch5_schctrl.MinimumSize = new System.Drawing.Size(687, 86);
            this.panelSch5_schctrl.Name = "panelSch5_schctrl";
            this.panelSch5_schctrl.Size = new System.Drawing.Size(687, 86);
            this.panelSch5_schctrl.TabIndex = 85;
            // 
            // flowLayoutPanel5
            // 
            this.flowLayoutPanel5.Controls.Add(this.chkdesktop_schctrl);
            this.flowLayoutPanel5.Controls.Add(this.pictNotifyOnDeskHelp_schctrl);
            this.flowLayoutPanel5.Location = new System.Drawing.Point(20, 3);
            this.flowLayoutPanel5.Margin = new System.Windows.Forms.Padding(20, 3, 3, 3);
            this.flowLayoutPanel5.Name = "flowLayoutPanel5";
            this.flowLayoutPanel5.Size = new System.Drawing.Size(451, 27);
            this.flowLayoutPanel5.TabIndex = 86;
            // 
            // chkdesktop_schctrl
            // 
            this.chkdesktop_schctrl.AutoSize = true;
            this.chkdesktop_schctrl.BackColor = System.Drawing.Color.Transparent;
            this.chkdesktop_schctrl.Checked = true;
            this.chkdesktop_schctrl.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkdesktop_schctrl.Location = new System.Drawing.Point(0, 5);
            this.chkdesktop_schctrl.Margin = new System.Windows.Forms.Padding(0, 5, 2, 3);
            this.chkdesktop_schctrl.Name = "chkdesktop_schctrl";
            this.chkdesktop_schctrl.Size = new System.Drawing.Size(141, 19);
            this.chkdesktop_schctrl.TabIndex = 22;
            this.chkdesktop_schctrl.Text = "Notify me on desktop";
            this.chkdesktop_schctrl.UseVisualStyleBackColor = false;
            this.chkdesktop_schctrl.CheckedChanged += new System.EventHandler(this.chkdesktop_CheckedChanged);
            this.chkdesktop_schctrl.Click += new System.EventHandler(this.chkdesktop_Click);
            // 
            // pictNotifyOnDeskHelp_schctrl
            // 
            this.pictNotifyOnDeskHelp_schctrl.BackColor = System.Drawing.Color.Transparent;
            this.pictNotifyOnDeskHelp_schctrl.Image = global::UserControls.Properties.Resources.ide_help12_1;
            this.pictNotifyOnDeskHelp_schctrl.Location = new System.Drawing.Point(146, 7);
            this.pictNotifyOnDeskHelp_schctrl.Margin = new System.Windows.Forms.Padding(3, 7, 3, 3);
            this.pictNotifyOnDeskHelp_schctrl.Name = "pictNotifyOnDeskHelp_schctrl";
            this.pictNotifyOnDeskHelp_schctrl.Size = new System.Drawing.Size(12, 12);
            this.pictNotifyOnDeskHelp_schctrl.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictNotifyOnDeskHelp_schctrl.TabIndex = 84;
            this.pictNotifyOnDeskHelp_schctrl.TabStop = false;
            this.pictNotifyOnDeskHelp_schctrl.Click += new System.EventHandler(this.SchHelpIcons_Click);
            this.pictNotifyOnDeskHelp_schctrl.MouseLeave += new System.EventHandler(this.SchHelpIcons_MouseLeave);
            // 
            // flowLayoutPanel6
            // 
            this.flowLayoutPanel6.Controls.Add(this.chkMissedBackup_schctrl);
            this.flowLayoutPanel6.Location = new System.Drawing.Point(20, 36);
            this.flowLayoutPanel6.Margin = new System.Windows.Forms.Padding(20, 3, 3, 3);
            this.flowLayoutPanel6.Name = "flowLayoutPanel6";
            this.flowLayoutPanel6.Size = new System.Drawing.Size(530, 32);
            this.flowLayoutPanel6.TabIndex = 85;
            // 
            // chkMissedBackup_schctrl
            // 
            this.chkMissedBackup_schctrl.AutoSize = true;
            this.chkMissedBackup_schctrl.Location = new System.Drawing.Point(0, 10);
            this.chkMissedBackup_schctrl.Margin = new System.Windows.Forms.Padding(0, 10, 2, 3);
            this.chkMissedBackup_schctrl.Name = "chkMissedBackup_schctrl";
            this.chkMissedBackup_schctrl.Size = new System.Drawing.Size(444, 19);
            this.chkMissedBackup_schctrl.TabIndex = 24;
            this.chkMissedBackup_schctrl.Text = "Start the missed scheduled backup / restore when the computer is turned on";
            this.chkMissedBackup_schctrl.UseVisualStyleBackColor = true;
            this.chkMissedBackup_schctrl.Click += new System.EventHandler(this.chkMissedBackup_Click);
            // 
            // flowLayoutPanel4
            // 
            this.flowLayoutPanel4.AutoSize = true;
            this.flowLayoutPanel4.Controls.Add(this.lbl_ManageAllSch_schctrl);
            this.flowLayoutPanel4.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.flowLayoutPanel4.Location = new System.Drawing.Point(20, 505);
            this.flowLayoutPanel4.Margin = new System.Windows.Forms.Padding(20, 10, 3, 3);
            this.flowLayoutPanel4.MaximumSize = new System.Drawing.Size(686, 0);
            this.flowLayoutPanel4.MinimumSize = new System.Drawing.Size(686, 0);
            this.flowLayoutPanel4.Name = "flowLayoutPanel4";
            this.flowLayoutPanel4.Size = new System.Drawing.Size(686, 15);
            this.flowLayoutPanel4.TabIndex = 86;
            // 
            // lbl_ManageAllSch_schctrl
            // 
            this.lbl_ManageAllSch_schctrl.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lbl_ManageAllSch_schctrl.AutoSize = true;
            this.lbl_ManageAllSch_schctrl.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lbl_ManageAllSch_schctrl.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lbl_ManageAllSch_schctrl.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.lbl_ManageAllSch_schctrl.Location = new System.Drawing.Point(453, 0);
            this.lbl_ManageAllSch_schctrl.Margin = new System.Windows.Forms.Padding(3, 0, 20, 0);
            this.lbl_ManageAllSch_schctrl.Name = "lbl_ManageAllSch_schctrl";
            this.lbl_ManageAllSch_schctrl.Size = new System.Drawing.Size(213, 15);
            this.lbl_ManageAllSch_schctrl.TabIndex = 16;
            this.lbl_ManageAllSch_schctrl.Text = "View and manage all scheduled jobs ";
            this.lbl_ManageAllSch_schctrl.Visible = false;
            this.lbl_ManageAllSch_schctrl.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lbl_ManageAllSch_MouseDown);
            this.lbl_ManageAllSch_schctrl.MouseLeave += new System.EventHandler(this.lbl_ManageAllSch_MouseLeave);
            this.lbl_ManageAllSch_schctrl.MouseHover += new System.EventHandler(this.lbl_ManageAllSch_MouseHover);
            this.lbl_ManageAllSch_schctrl.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lbl_ManageAllSch_MouseUp);
            // 
            // SchControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.panelSch6);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.optMonthly);
            this.Controls.Add(this.DTPMonthly);
            this.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.Name = "SchControl";
            this.Size = new System.Drawing.Size(900, 657);
            this.Load += new System.EventHandler(this.SchControl_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.SchControl_Paint);
            this.Resize += new System.EventHandler(this.SchControl_Resize);
            this.Menu_ManageSchList.ResumeLayout(false);
            this.panelSch6.ResumeLayout(false);
            this.pnl_SchOperations_schctrl.ResumeLayout(false);
            this.pnl_SchOperations_schctrl.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.panelSch1.ResumeLayout(false);
            this.panelSch1.PerformLayout();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1_ToHide)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictBkpStartTimeHelp)).EndInit();
            this.pnl_BackupsetName.ResumeLayout(false);
            this.pnl_BackupsetName.PerformLayout();
            this.panelSch2.ResumeLayout(false);
            this.panelSch2.PerformLayout();
            this.flowPanelDailySchedule.ResumeLayout(false);
            this.flowPanelDailySchedule.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictDailySchHelp)).EndInit();
            this.Panel_DaysCheckBox.ResumeLayout(false);
            this.Panel_DaysCheckBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictSelDayHelp)).EndInit();
            this.panelSch3_schctrl.ResumeLayout(false);
            this.panelSch3_schctrl.PerformLayout();
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2_ToHide)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictCutOffTimeHelp)).EndInit();
            this.panelSch4_schctrl.ResumeLayout(false);
            this.panelSch4_schctrl.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            this.flowLayoutPanel3.ResumeLayout(false);
            this.flowLayoutPanel3.PerformLayout();
            this.panelSch5_schctrl.ResumeLayout(false);
            this.flowLayoutPanel5.ResumeLayout(false);
            this.flowLayoutPanel5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictNotifyOnDeskHelp_schctrl)).EndInit();
            this.flowLayoutPanel6.ResumeLayout(false);
            this.flowLayoutPanel6.PerformLayout();
            this.flowLayoutPanel4.ResumeLayout(false);
            this.flowLayoutPanel4.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox optHourly_schctrl;
        private System.Windows.Forms.CheckBox chkMissedBackup_schctrl;
        private System.Windows.Forms.CheckBox chkdesktop_schctrl;
        private System.Windows.Forms.TextBox txtEmailNotification;
        private System.Windows.Forms.CheckBox ChkEmailNotification_schctrl;
        private System.Windows.Forms.DateTimePicker DTPCutoffTime;
        private System.Windows.Forms.CheckBox chkCutoffTime_schctrl;
        private System.Windows.Forms.CheckBox chkImmediate_schctrl;
        private System.Windows.Forms.CheckBox ChkBox_Sunday_schctrl;
        private System.Windows.Forms.CheckBox ChkBox_Saturday_schctrl;
        private System.Windows.Forms.CheckBox ChkBox_Friday_schctrl;
        private System.Windows.Forms.CheckBox ChkBox_Thursday_schctrl;
        private System.Windows.Forms.CheckBox ChkBox_Wednesday_schctrl;
        private System.Windows.Forms.CheckBox ChkBox_Tuesday_schctrl;
        private System.Windows.Forms.CheckBox ChkBox_Monday_schctrl;
        private System.Windows.Forms.CheckBox chkDaily_schctrl;
        private System.Windows.Forms.DateTimePicker DTPicker;
        private System.Windows.Forms.Label label11_schctrl;
        private System.Windows.Forms.ContextMenuStrip Menu_ManageSchList;
        private System.Windows.Forms.ToolStripMenuItem mnu_Stop;
        private System.Windows.Forms.ToolStripMenuItem mnu_Delete;
        private System.Windows.Forms.PictureBox pictureBox1_ToHide;
        private System.Windows.Forms.PictureBox pictureBox2_ToHide;
        private System.Windows.Forms.ComboBox cmbbox_Backupsetname;
        private System.Windows.Forms.Label lbl_Backupsetname_schctrl;
        private System.Windows.Forms.Label lbl_ManageAllSch_schctrl;
        private System.Windows.Forms.ToolStripMenuItem mnu_Refresh;
        private BufferedFlowLayoutPanel pnl_SchOperations_schctrl;
        private System.Windows.Forms.Label lbl_SchRefresh_schctrl;
        private System.Windows.Forms.Label lbl_SchDelete_schctrl;
        private System.Windows.Forms.Label lbl_SchStop_schctrl;
        private System.Windows.Forms.RadioButton rbnNotifyFailure_schctrl;
        private System.Windows.Forms.RadioButton rbnNotifyAlways_schctrl;
        private System.Windows.Forms.PictureBox pictBkpStartTimeHelp;
        private System.Windows.Forms.PictureBox pictNotifyOnDeskHelp_schctrl;
        private System.Windows.Forms.PictureBox pictCutOffTimeHelp;
        private System.Windows.Forms.PictureBox pictSelDayHelp;
        private System.Windows.Forms.PictureBox pictDailySchHelp;
        private System.Windows.Forms.ToolTip schToolTip;
        private BufferedFlowLayoutPanel panelSch1;
        private BufferedFlowLayoutPanel pnl_BackupsetName;
        private System.Windows.Forms.Panel panel1;
        private BufferedFlowLayoutPanel flowLayoutPanel1;
        public ListViewControl listview_SchControl;
        private System.Windows.Forms.CheckBox optMonthly;
        private System.Windows.Forms.DateTimePicker DTPMonthly;
        private System.Windows.Forms.Label lbl_BkpsetType_schctrl;
        private System.Windows.Forms.Panel panel2;
        private BufferedFlowLayoutPanel panelSch2;
        private BufferedFlowLayoutPanel panelSch3_schctrl;
        private BufferedFlowLayoutPanel Panel_DaysCheckBox;
        private BufferedFlowLayoutPanel flowPanelDailySchedule;
        private BufferedFlowLayoutPanel panelSch4_schctrl;
        private BufferedFlowLayoutPanel panelSch5_schctrl;
        private BufferedFlowLayoutPanel flowLayoutPanel2;
        private BufferedFlowLayoutPanel flowLayoutPanel3;
        private BufferedFlowLayoutPanel panelSch6;
        private BufferedFlowLayoutPanel flowLayoutPanel4;
        private BufferedFlowLayoutPanel flowLayoutPanel6;
        private BufferedFlowLayoutPanel flowLayoutPanel5;
    }
}
