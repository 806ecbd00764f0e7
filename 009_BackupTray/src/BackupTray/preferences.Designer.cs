using System.Windows.Forms;
using System;
using System.Drawing;
using UserControls;
namespace BackupTray
{
    public partial class Preferences : Form
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Preferences));
            this.pnl_TopRight = new System.Windows.Forms.Panel();
            this.pic_Close = new System.Windows.Forms.PictureBox();
            this.pic_Minimize = new System.Windows.Forms.PictureBox();
            this.lbl_BlueStrip = new System.Windows.Forms.Label();
            this.imageListFilesDir = new System.Windows.Forms.ImageList(this.components);
            this.lblPreferences = new System.Windows.Forms.Label();
            this.lblAppUsername = new System.Windows.Forms.Label();
            this.lblChangePswd = new System.Windows.Forms.Label();
            this.mnu_lvwExclFullPath = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuExclInsertFullPathFile = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuExclDeleteFullPath = new System.Windows.Forms.ToolStripMenuItem();
            this.mnu_lvwExclPartPath = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuExclInserPartPathFile = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuExclInsertPartPathDir = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuExclDeletePartPath = new System.Windows.Forms.ToolStripMenuItem();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.mnuTray = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuQuotaUpgrade = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuReferral = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuLaunchBriveDor = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuBriveDorWebsite = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuCheckForUpdate = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuPreferences = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuStatus = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnu_ViewProgress_1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuScheduler = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuManageAllSchJob = new System.Windows.Forms.ToolStripMenuItem();
            this.mnu_ViewProgress = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuPauseBackup = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuStopSchBackup = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDisableBackupSch = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuBackupNow = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuEditScheduler = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuCDP = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuWebManagement = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuBriveDorSync = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuViewLogs_TrayCMItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuSendErrReport = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuHelp = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuQuit = new System.Windows.Forms.ToolStripMenuItem();
            this.notifyIconTray = new System.Windows.Forms.NotifyIcon(this.components);
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.mnu_Empty = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.pic_TopSeparator = new System.Windows.Forms.PictureBox();
            this.toolTips = new System.Windows.Forms.ToolTip(this.components);
            this.pictHelp = new System.Windows.Forms.PictureBox();
            this.pictResize = new System.Windows.Forms.PictureBox();
            this.timer_NotificMsg = new System.Windows.Forms.Timer(this.components);
            this.imglstTrayIcons = new System.Windows.Forms.ImageList(this.components);
            this.timer_ReadSchData = new System.Windows.Forms.Timer(this.components);
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.btnUpgrade = new UserControls.CustomButton();
            this.cmbChooseLanguages = new System.Windows.Forms.ComboBox();
            this.lblChooseLang = new System.Windows.Forms.Label();
            this.lbl_TabControlPatch = new System.Windows.Forms.Label();
            this.updateFlowPanel = new UserControls.BufferedFlowLayoutPanel();
            this.pict_Logo = new System.Windows.Forms.PictureBox();
            this.lbl_Version_Pref = new System.Windows.Forms.Label();
            this.btnCheckUpdate = new UserControls.CustomButton();
            this.tab_PrefTabCntrl = new UserControls.TabControlEx();
            this.Generaltabpage = new System.Windows.Forms.TabPage();
            this.panelGeneral = new System.Windows.Forms.Panel();
            this.chkSleepMode2 = new System.Windows.Forms.CheckBox();
            this.pictEnableAutoUpdate = new System.Windows.Forms.PictureBox();
            this.chkEnableAutoUpdate = new System.Windows.Forms.CheckBox();
            this.pictMultiProfileHelp = new System.Windows.Forms.PictureBox();
            this.chkMultiProfile = new System.Windows.Forms.CheckBox();
            this.btnVSStemppath = new UserControls.CustomButton();
            this.chkSleepMode = new System.Windows.Forms.CheckBox();
            this.pictSleepModeHelp = new System.Windows.Forms.PictureBox();
            this.pnlMirrRel = new UserControls.BufferedPanel();
            this.chkMirrRel = new System.Windows.Forms.CheckBox();
            this.cmbMirrRel = new System.Windows.Forms.ComboBox();
            this.lblMirrorRelative2 = new System.Windows.Forms.Label();
            this.pnl_CDPBkpsetName = new UserControls.BufferedPanel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.cmb_CDPBkpsetName = new System.Windows.Forms.ComboBox();
            this.lblBkpSetName = new System.Windows.Forms.Label();
            this.lblMPC2 = new System.Windows.Forms.Label();
            this.lblMPC1 = new System.Windows.Forms.Label();
            this.pictRestoreHelp = new System.Windows.Forms.PictureBox();
            this.chkRestoreDest = new System.Windows.Forms.CheckBox();
            this.pictVerHelp = new System.Windows.Forms.PictureBox();
            this.chkVer = new System.Windows.Forms.CheckBox();
            this.pictOpenFileBrowse = new System.Windows.Forms.PictureBox();
            this.pictAlert7days = new System.Windows.Forms.PictureBox();
            this.pictMPC = new System.Windows.Forms.PictureBox();
            this.pictOpenFile = new System.Windows.Forms.PictureBox();
            this.pictCDPHelp = new System.Windows.Forms.PictureBox();
            this.textBox_MPC = new System.Windows.Forms.TextBox();
            this.chk7DaysAlert = new System.Windows.Forms.CheckBox();
            this.UpDnNotify = new System.Windows.Forms.NumericUpDown();
            this.lblAlertMsg = new System.Windows.Forms.Label();
            this.chkshutdown = new System.Windows.Forms.CheckBox();
            this.chkMultiPC = new System.Windows.Forms.CheckBox();
            this.txtVSStemppath = new System.Windows.Forms.TextBox();
            this.lblCache = new System.Windows.Forms.Label();
            this.chkVSSforOPenfiles = new System.Windows.Forms.CheckBox();
            this.cmbCDPFreq = new System.Windows.Forms.ComboBox();
            this.lblCDPFreq = new System.Windows.Forms.Label();
            this.chkCDP = new System.Windows.Forms.CheckBox();
            this.Excludetabpage = new System.Windows.Forms.TabPage();
            this.panelExclude = new System.Windows.Forms.Panel();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.lblExclInfo = new System.Windows.Forms.Label();
            this.pictExclHelp = new System.Windows.Forms.PictureBox();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.lvwExclFullPath = new System.Windows.Forms.ListView();
            this.colmn1 = new System.Windows.Forms.ColumnHeader();
            this.lvwExclPartPath = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.lblExclTitle = new System.Windows.Forms.Label();
            this.Advancedabpage = new System.Windows.Forms.TabPage();
            this.panelAdvanced = new System.Windows.Forms.Panel();
            this.txtMapPassword = new System.Windows.Forms.TextBox();
            this.lblPassword = new System.Windows.Forms.Label();
            this.lblUsername = new System.Windows.Forms.Label();
            this.txtMapUsername = new System.Windows.Forms.TextBox();
            this.txtShareName = new System.Windows.Forms.TextBox();
            this.lblShareName = new System.Windows.Forms.Label();
            this.lblDrives = new System.Windows.Forms.Label();
            this.cmbMapDriveList = new System.Windows.Forms.ComboBox();
            this.lblMsg1 = new System.Windows.Forms.Label();
            this.txtChfEncKey = new System.Windows.Forms.TextBox();
            this.lblCnfEncKey = new System.Windows.Forms.Label();
            this.chkEncryption = new System.Windows.Forms.CheckBox();
            this.txtEncKey = new System.Windows.Forms.TextBox();
            this.lblMsg3 = new System.Windows.Forms.Label();
            this.lblMsg4 = new System.Windows.Forms.Label();
            this.lblMsg6 = new System.Windows.Forms.Label();
            this.lblMsg5 = new System.Windows.Forms.Label();
            this.lblMsg2 = new System.Windows.Forms.Label();
            this.lblEncKey = new System.Windows.Forms.Label();
            this.pictMapDriveHelp = new System.Windows.Forms.PictureBox();
            this.pictMapSetupHelp = new System.Windows.Forms.PictureBox();
            this.lblMapDriveSetup = new System.Windows.Forms.Label();
            this.lblMessage = new System.Windows.Forms.Label();
            this.chkAuthentication = new System.Windows.Forms.CheckBox();
            this.Networktabpage = new System.Windows.Forms.TabPage();
            this.panelNetwork = new System.Windows.Forms.Panel();
            this.flowLayoutPanel5 = new System.Windows.Forms.FlowLayoutPanel();
            this.lblBW2 = new System.Windows.Forms.Label();
            this.Sliderpause = new System.Windows.Forms.TrackBar();
            this.lblPause = new System.Windows.Forms.Label();
            this.flowLayoutPanel4 = new System.Windows.Forms.FlowLayoutPanel();
            this.lblBW1 = new System.Windows.Forms.Label();
            this.sliderBandwidth = new System.Windows.Forms.TrackBar();
            this.lablBandWidth = new System.Windows.Forms.Label();
            this.flowLayoutPanel10 = new System.Windows.Forms.FlowLayoutPanel();
            this.lblServer = new System.Windows.Forms.Label();
            this.txtProxyServer = new System.Windows.Forms.TextBox();
            this.lblPort = new System.Windows.Forms.Label();
            this.txtProxyPort = new System.Windows.Forms.TextBox();
            this.flowLayoutPanel9 = new System.Windows.Forms.FlowLayoutPanel();
            this.txtProxyPassword = new System.Windows.Forms.TextBox();
            this.lblProxyPassword = new System.Windows.Forms.Label();
            this.flowLayoutPanel8 = new System.Windows.Forms.FlowLayoutPanel();
            this.txtProxyUsername = new System.Windows.Forms.TextBox();
            this.lblProxyUsername = new System.Windows.Forms.Label();
            this.flowLayoutPanel7 = new System.Windows.Forms.FlowLayoutPanel();
            this.lblBWThrottle = new System.Windows.Forms.Label();
            this.pictBW = new System.Windows.Forms.PictureBox();
            this.chkbandwidth = new System.Windows.Forms.CheckBox();
            this.pictAutoPause = new System.Windows.Forms.PictureBox();
            this.pictProxy = new System.Windows.Forms.PictureBox();
            this.lblProxyDetails = new System.Windows.Forms.Label();
            this.chkProxyAuthenticate = new System.Windows.Forms.CheckBox();
            this.rbManual = new System.Windows.Forms.RadioButton();
            this.rbAuto = new System.Windows.Forms.RadioButton();
            this.rbNoProxy = new System.Windows.Forms.RadioButton();
            this.pictSleepMode2Help = new System.Windows.Forms.PictureBox();
            this.pnl_TopRight.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pic_Close)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_Minimize)).BeginInit();
            this.mnu_lvwExclFullPath.SuspendLayout();
            this.mnu_lvwExclPartPath.SuspendLayout();
            this.mnuTray.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pic_TopSeparator)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictHelp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictResize)).BeginInit();
            this.flowLayoutPanel1.SuspendLayout();
            this.updateFlowPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pict_Logo)).BeginInit();
            this.tab_PrefTabCntrl.SuspendLayout();
            this.Generaltabpage.SuspendLayout();
            this.panelGeneral.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictEnableAutoUpdate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictMultiProfileHelp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictSleepModeHelp)).BeginInit();
            this.pnlMirrRel.SuspendLayout();
            this.pnl_CDPBkpsetName.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictRestoreHelp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictVerHelp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictOpenFileBrowse)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictAlert7days)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictMPC)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictOpenFile)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictCDPHelp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.UpDnNotify)).BeginInit();
            this.Excludetabpage.SuspendLayout();
            this.panelExclude.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictExclHelp)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.Advancedabpage.SuspendLayout();
            this.panelAdvanced.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictMapDriveHelp)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictMapSetupHelp)).BeginInit();
            this.Networktabpage.SuspendLayout();
            this.panelNetwork.SuspendLayout();
            this.flowLayoutPanel5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Sliderpause)).BeginInit();
            this.flowLayoutPanel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sliderBandwidth)).BeginInit();
            this.flowLayoutPanel10.SuspendLayout();
            this.flowLayoutPanel9.SuspendLayout();
            this.flowLayoutPanel8.SuspendLayout();
            this.flowLayoutPanel7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictBW)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictAutoPause)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictProxy)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictSleepMode2Help)).BeginInit();
            this.SuspendLayout();
            // 
            // pnl_TopRight
            // 
            this.pnl_TopRight.AutoSize = true;
            this.pnl_TopRight.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pnl_TopRight.BackColor = System.Drawing.Color.Transparent;
            this.pnl_TopRight.Controls.Add(this.pic_Close);
            this.pnl_TopRight.Controls.Add(this.pic_Minimize);
            this.pnl_TopRight.Location = new System.Drawing.Point(712, 6);
            this.pnl_TopRight.Name = "pnl_TopRight";
            this.pnl_TopRight.Size = new System.Drawing.Size(66, 17);
            this.pnl_TopRight.TabIndex = 2;
            // 
            // pic_Close
            // 
            this.pic_Close.Image = global::BackupTray.Properties.Resources.ide_pic_Close;
            this.pic_Close.Location = new System.Drawing.Point(54, 4);
            this.pic_Close.Name = "pic_Close";
            this.pic_Close.Size = new System.Drawing.Size(9, 10);
            this.pic_Close.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pic_Close.TabIndex = 2;
            this.pic_Close.TabStop = false;
            this.pic_Close.MouseHover += new System.EventHandler(this.pic_Close_MouseHover);
            this.pic_Close.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pic_Close_MouseUp);
            // 
            // pic_Minimize
            // 
            this.pic_Minimize.Image = ((System.Drawing.Image)(resources.GetObject("pic_Minimize.Image")));
            this.pic_Minimize.Location = new System.Drawing.Point(34, 4);
            this.pic_Minimize.Name = "pic_Minimize";
            this.pic_Minimize.Size = new System.Drawing.Size(9, 10);
            this.pic_Minimize.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pic_Minimize.TabIndex = 0;
            this.pic_Minimize.TabStop = false;
            this.pic_Minimize.Visible = false;
            this.pic_Minimize.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pic_Minimize_MouseMove);
            this.pic_Minimize.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pic_Minimize_MouseUp);
            // 
            // lbl_BlueStrip
            // 
            this.lbl_BlueStrip.BackColor = System.Drawing.Color.Transparent;
            this.lbl_BlueStrip.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_BlueStrip.ForeColor = System.Drawing.Color.WhiteSmoke;
            this.lbl_BlueStrip.Location = new System.Drawing.Point(149, 76);
            this.lbl_BlueStrip.Name = "lbl_BlueStrip";
            this.lbl_BlueStrip.Size = new System.Drawing.Size(618, 17);
            this.lbl_BlueStrip.TabIndex = 3;
            this.lbl_BlueStrip.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lbl_BlueStrip.Paint += new System.Windows.Forms.PaintEventHandler(this.lbl_BlueStrip_Paint);
            // 
            // imageListFilesDir
            // 
            this.imageListFilesDir.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListFilesDir.ImageStream")));
            this.imageListFilesDir.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListFilesDir.Images.SetKeyName(0, "idewin_ico_file.bmp");
            this.imageListFilesDir.Images.SetKeyName(1, "idewin_ico_folder.bmp");
            this.imageListFilesDir.Images.SetKeyName(2, "idewin_ico_drive.bmp");
            // 
            // lblPreferences
            // 
            this.lblPreferences.AutoSize = true;
            this.lblPreferences.BackColor = System.Drawing.Color.Transparent;
            this.lblPreferences.Font = new System.Drawing.Font("Arial", 21F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblPreferences.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.lblPreferences.Location = new System.Drawing.Point(29, 28);
            this.lblPreferences.Name = "lblPreferences";
            this.lblPreferences.Size = new System.Drawing.Size(125, 24);
            this.lblPreferences.TabIndex = 24;
            this.lblPreferences.Text = "Preferences";
            // 
            // lblAppUsername
            // 
            this.lblAppUsername.BackColor = System.Drawing.Color.Transparent;
            this.lblAppUsername.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblAppUsername.Location = new System.Drawing.Point(432, 6);
            this.lblAppUsername.Name = "lblAppUsername";
            this.lblAppUsername.Size = new System.Drawing.Size(295, 17);
            this.lblAppUsername.TabIndex = cCaption;
            this.lblAppUsername.Text = "jdoe@mail.example";
            this.lblAppUsername.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblAppUsername.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Form1_MouseDown);
            // 
            // lblChangePswd
            // 
            this.lblChangePswd.AutoSize = true;
            this.lblChangePswd.BackColor = System.Drawing.Color.Transparent;
            this.lblChangePswd.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblChangePswd.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(31)))), ((int)(((byte)(129)))), ((int)(((byte)(195)))));
            this.lblChangePswd.Location = new System.Drawing.Point(308, 10);
            this.lblChangePswd.Margin = new System.Windows.Forms.Padding(3, 10, 3, 0);
            this.lblChangePswd.Name = "lblChangePswd";
            this.lblChangePswd.Size = new System.Drawing.Size(110, 15);
            this.lblChangePswd.TabIndex = 26;
            this.lblChangePswd.Text = "Change Password";
            this.lblChangePswd.Click += new System.EventHandler(this.lblChangePswd_Click);
            this.lblChangePswd.MouseMove += new System.Windows.Forms.MouseEventHandler(this.lblChangePswd_MouseMove);
            // 
            // mnu_lvwExclFullPath
            // 
            this.mnu_lvwExclFullPath.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuExclInsertFullPathFile,
            this.mnuExclDeleteFullPath});
            this.mnu_lvwExclFullPath.Name = "mnu_lvwExclFullPath";
            this.mnu_lvwExclFullPath.Size = new System.Drawing.Size(179, 48);
            // 
            // mnuExclInsertFullPathFile
            // 
            this.mnuExclInsertFullPathFile.Image = ((System.Drawing.Image)(resources.GetObject("mnuExclInsertFullPathFile.Image")));
            this.mnuExclInsertFullPathFile.Name = "mnuExclInsertFullPathFile";
            this.mnuExclInsertFullPathFile.Size = new System.Drawing.Size(178, 22);
            this.mnuExclInsertFullPathFile.Text = "Insert Files / Folders";
            this.mnuExclInsertFullPathFile.Click += new System.EventHandler(this.mnuExclInsertFullPathFile_Click);
            // 
            // mnuExclDeleteFullPath
            // 
            this.mnuExclDeleteFullPath.Image = ((System.Drawing.Image)(resources.GetObject("mnuExclDeleteFullPath.Image")));
            this.mnuExclDeleteFullPath.Name = "mnuExclDeleteFullPath";
            this.mnuExclDeleteFullPath.Size = new System.Drawing.Size(178, 22);
            this.mnuExclDeleteFullPath.Text = "Delete";
            this.mnuExclDeleteFullPath.Click += new System.EventHandler(this.mnuExclDeleteFullPath_Click);
            // 
            // mnu_lvwExclPartPath
            // 
            this.mnu_lvwExclPartPath.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuExclInserPartPathFile,
            this.mnuExclInsertPartPathDir,
            this.mnuExclDeletePartPath});
            this.mnu_lvwExclPartPath.Name = "mnu_lvwFileFullPath";
            this.mnu_lvwExclPartPath.Size = new System.Drawing.Size(207, 70);
            // 
            // mnuExclInserPartPathFile
            // 
            this.mnuExclInserPartPathFile.Image = ((System.Drawing.Image)(resources.GetObject("mnuExclInserPartPathFile.Image")));
            this.mnuExclInserPartPathFile.Name = "mnuExclInserPartPathFile";
            this.mnuExclInserPartPathFile.Size = new System.Drawing.Size(206, 22);
            this.mnuExclInserPartPathFile.Text = "Insert partial file name";
            this.mnuExclInserPartPathFile.Click += new System.EventHandler(this.mnuExclInserPartPathFile_Click);
            // 
            // mnuExclInsertPartPathDir
            // 
            this.mnuExclInsertPartPathDir.Image = ((System.Drawing.Image)(resources.GetObject("mnuExclInsertPartPathDir.Image")));
            this.mnuExclInsertPartPathDir.Name = "mnuExclInsertPartPathDir";
            this.mnuExclInsertPartPathDir.Size = new System.Drawing.Size(206, 22);
            this.mnuExclInsertPartPathDir.Text = "Insert partial folder name";
            this.mnuExclInsertPartPathDir.Click += new System.EventHandler(this.mnuExclInsertPartPathDir_Click);
            // 
            // mnuExclDeletePartPath
            // 
            this.mnuExclDeletePartPath.Image = ((System.Drawing.Image)(resources.GetObject("mnuExclDeletePartPath.Image")));
            this.mnuExclDeletePartPath.Name = "mnuExclDeletePartPath";
            this.mnuExclDeletePartPath.Size = new System.Drawing.Size(206, 22);
            this.mnuExclDeletePartPath.Text = "Delete";
            this.mnuExclDeletePartPath.Click += new System.EventHandler(this.mnuExclDeletePartPath_Click);
            // 
            // mnuTray
            // 
            this.mnuTray.Font = new System.Drawing.Font("Tahoma", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.mnuTray.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuQuotaUpgrade,
            this.mnuReferral,
            this.toolStripMenuItem5,
            this.mnuLaunchBriveDor,
            this.mnuBriveDorWebsite,
            this.toolStripMenuItem4,
            this.mnuCheckForUpdate,
            this.toolStripSeparator2,
            this.mnuPreferences,
            this.toolStripMenuItem6,
            this.mnuStatus,
            this.toolStripSeparator1,
            this.mnu_ViewProgress_1,
            this.toolStripSeparator4,
            this.mnuScheduler,
            this.toolStripMenuItem1,
            this.mnuCDP,
            this.mnuWebManagement,
            this.toolStripSeparator3,
            this.mnuBriveDorSync,
            this.toolStripMenuItem2,
            this.mnuViewLogs_TrayCMItem,
            this.mnuSendErrReport,
            this.mnuHelp,
            this.toolStripMenuItem3,
            this.mnuQuit});
            this.mnuTray.Name = "mnuTray";
            this.mnuTray.Size = new System.Drawing.Size(209, 416);
            this.mnuTray.Opening += new System.ComponentModel.CancelEventHandler(this.mnuTray_Opening);
            this.mnuTray.DoubleClick += new System.EventHandler(this.mnuTray_DoubleClick);
            // 
            // mnuQuotaUpgrade
            // 
            this.mnuQuotaUpgrade.Image = ((System.Drawing.Image)(resources.GetObject("mnuQuotaUpgrade.Image")));
            this.mnuQuotaUpgrade.Name = "mnuQuotaUpgrade";
            this.mnuQuotaUpgrade.Size = new System.Drawing.Size(208, 22);
            this.mnuQuotaUpgrade.Text = "Upgrade Storage";
            this.mnuQuotaUpgrade.ToolTipText = "Upgrade to a higher storage plan";
            this.mnuQuotaUpgrade.Click += new System.EventHandler(this.mnuUpgradeAccount_Click);
            // 
            // mnuReferral
            // 
            this.mnuReferral.Image = ((System.Drawing.Image)(resources.GetObject("mnuReferral.Image")));
            this.mnuReferral.Name = "mnuReferral";
            this.mnuReferral.Size = new System.Drawing.Size(208, 22);
            this.mnuReferral.Text = "Refer Friends / Earn Credits";
            this.mnuReferral.Click += new System.EventHandler(this.mnuReferral_Click);
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            this.toolStripMenuItem5.Size = new System.Drawing.Size(205, 6);
            // 
            // mnuLaunchBriveDor
            // 
            this.mnuLaunchBriveDor.Image = ((System.Drawing.Image)(resources.GetObject("mnuLaunchBriveDor.Image")));
            this.mnuLaunchBriveDor.Name = "mnuLaunchBriveDor";
            this.mnuLaunchBriveDor.Size = new System.Drawing.Size(208, 22);
            this.mnuLaunchBriveDor.Text = "Start BriveDor";
            this.mnuLaunchBriveDor.Click += new System.EventHandler(this.mnuLaunchBriveDor_Click);
            // 
            // mnuBriveDorWebsite
            // 
            this.mnuBriveDorWebsite.Image = ((System.Drawing.Image)(resources.GetObject("mnuBriveDorWebsite.Image")));
            this.mnuBriveDorWebsite.Name = "mnuBriveDorWebsite";
            this.mnuBriveDorWebsite.Size = new System.Drawing.Size(208, 22);
            this.mnuBriveDorWebsite.Text = "Access Files from Web";
            this.mnuBriveDorWebsite.ToolTipText = "Access, Restore, Share files / folders, etc via Web";
            this.mnuBriveDorWebsite.Click += new System.EventHandler(this.mnuBriveDorWebsite_Click);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            this.toolStripMenuItem4.Size = new System.Drawing.Size(205, 6);
            // 
            // mnuCheckForUpdate
            // 
            this.mnuCheckForUpdate.Image = ((System.Drawing.Image)(resources.GetObject("mnuCheckForUpdate.Image")));
            this.mnuCheckForUpdate.Name = "mnuCheckForUpdate";
            this.mnuCheckForUpdate.Size = new System.Drawing.Size(208, 22);
            this.mnuCheckForUpdate.Text = "Check for Latest Version";
            this.mnuCheckForUpdate.ToolTipText = "Upgrade to latest version of BriveDor";
            this.mnuCheckForUpdate.Click += new System.EventHandler(this.mnuCheckForUpdate_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(205, 6);
            // 
            // mnuPreferences
            // 
            this.mnuPreferences.Image = ((System.Drawing.Image)(resources.GetObject("mnuPreferences.Image")));
            this.mnuPreferences.Name = "mnuPreferences";
            this.mnuPreferences.Size = new System.Drawing.Size(208, 22);
            this.mnuPreferences.Text = "Preferences";
            this.mnuPreferences.ToolTipText = "Customize application settings";
            this.mnuPreferences.Click += new System.EventHandler(this.mnuPreferences_Click);
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            this.toolStripMenuItem6.Size = new System.Drawing.Size(205, 6);
            // 
            // mnuStatus
            // 
            this.mnuStatus.Image = ((System.Drawing.Image)(resources.GetObject("mnuStatus.Image")));
            this.mnuStatus.Name = "mnuStatus";
            this.mnuStatus.Size = new System.Drawing.Size(208, 22);
            this.mnuStatus.Text = "Status";
            this.mnuStatus.Click += new System.EventHandler(this.mnuStatus_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(205, 6);
            // 
            // mnu_ViewProgress_1
            // 
            this.mnu_ViewProgress_1.Image = ((System.Drawing.Image)(resources.GetObject("mnu_ViewProgress_1.Image")));
            this.mnu_ViewProgress_1.Name = "mnu_ViewProgress_1";
            this.mnu_ViewProgress_1.Size = new System.Drawing.Size(208, 22);
            this.mnu_ViewProgress_1.Text = "Show Progress";
            this.mnu_ViewProgress_1.Click += new System.EventHandler(this.mnu_ViewProgress_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(205, 6);
            // 
            // mnuScheduler
            // 
            this.mnuScheduler.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuManageAllSchJob,
            this.mnu_ViewProgress,
            this.mnuPauseBackup,
            this.mnuStopSchBackup,
            this.mnuDisableBackupSch,
            this.mnuBackupNow,
            this.mnuEditScheduler});
            this.mnuScheduler.Image = ((System.Drawing.Image)(resources.GetObject("mnuScheduler.Image")));
            this.mnuScheduler.Name = "mnuScheduler";
            this.mnuScheduler.Size = new System.Drawing.Size(208, 22);
            this.mnuScheduler.Text = "Scheduler";
            // 
            // mnuManageAllSchJob
            // 
            this.mnuManageAllSchJob.Image = ((System.Drawing.Image)(resources.GetObject("mnuManageAllSchJob.Image")));
            this.mnuManageAllSchJob.Name = "mnuManageAllSchJob";
            this.mnuManageAllSchJob.Size = new System.Drawing.Size(218, 22);
            this.mnuManageAllSchJob.Text = "Manage all the scheduled jobs";
            this.mnuManageAllSchJob.Click += new System.EventHandler(this.mnuManageAllSchJob_Click);
            // 
            // mnu_ViewProgress
            // 
            this.mnu_ViewProgress.Image = ((System.Drawing.Image)(resources.GetObject("mnu_ViewProgress.Image")));
            this.mnu_ViewProgress.Name = "mnu_ViewProgress";
            this.mnu_ViewProgress.Size = new System.Drawing.Size(218, 22);
            this.mnu_ViewProgress.Text = "Show progress";
            this.mnu_ViewProgress.Visible = false;
            this.mnu_ViewProgress.Click += new System.EventHandler(this.mnu_ViewProgress_Click);
            // 
            // mnuPauseBackup
            // 
            this.mnuPauseBackup.Image = ((System.Drawing.Image)(resources.GetObject("mnuPauseBackup.Image")));
            this.mnuPauseBackup.Name = "mnuPauseBackup";
            this.mnuPauseBackup.Size = new System.Drawing.Size(218, 22);
            this.mnuPauseBackup.Text = "Pause the scheduled job";
            this.mnuPauseBackup.Click += new System.EventHandler(this.mnuPauseBackup_Click);
            // 
            // mnuStopSchBackup
            // 
            this.mnuStopSchBackup.Image = ((System.Drawing.Image)(resources.GetObject("mnuStopSchBackup.Image")));
            this.mnuStopSchBackup.Name = "mnuStopSchBackup";
            this.mnuStopSchBackup.Size = new System.Drawing.Size(218, 22);
            this.mnuStopSchBackup.Text = "Stop the scheduled job";
            this.mnuStopSchBackup.Click += new System.EventHandler(this.mnuStopSchBackup_Click);
            // 
            // mnuDisableBackupSch
            // 
            this.mnuDisableBackupSch.Image = ((System.Drawing.Image)(resources.GetObject("mnuDisableBackupSch.Image")));
            this.mnuDisableBackupSch.Name = "mnuDisableBackupSch";
            this.mnuDisableBackupSch.Size = new System.Drawing.Size(218, 22);
            this.mnuDisableBackupSch.Text = "Disable all the scheduled jobs";
            this.mnuDisableBackupSch.Click += new System.EventHandler(this.mnuDisableBackupSch_Click);
            // 
            // mnuBackupNow
            // 
            this.mnuBackupNow.Image = ((System.Drawing.Image)(resources.GetObject("mnuBackupNow.Image")));
            this.mnuBackupNow.Name = "mnuBackupNow";
            this.mnuBackupNow.Size = new System.Drawing.Size(218, 22);
            this.mnuBackupNow.Text = "Backup Now";
            this.mnuBackupNow.Visible = false;
            // 
            // mnuEditScheduler
            // 
            this.mnuEditScheduler.Image = ((System.Drawing.Image)(resources.GetObject("mnuEditScheduler.Image")));
            this.mnuEditScheduler.Name = "mnuEditScheduler";
            this.mnuEditScheduler.Size = new System.Drawing.Size(218, 22);
            this.mnuEditScheduler.Text = "Edit";
            this.mnuEditScheduler.Visible = false;
            this.mnuEditScheduler.Click += new System.EventHandler(this.mnuEditScheduler_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            this.toolStripMenuItem1.Size = new System.Drawing.Size(205, 6);
            // 
            // mnuCDP
            // 
            this.mnuCDP.Image = ((System.Drawing.Image)(resources.GetObject("mnuCDP.Image")));
            this.mnuCDP.Name = "mnuCDP";
            this.mnuCDP.Size = new System.Drawing.Size(208, 22);
            this.mnuCDP.Text = "Continuous Data Protection";
            this.mnuCDP.Click += new System.EventHandler(this.mnuCDP_Click);
            // 
            // mnuWebManagement
            // 
            this.mnuWebManagement.Image = ((System.Drawing.Image)(resources.GetObject("mnuWebManagement.Image")));
            this.mnuWebManagement.Name = "mnuWebManagement";
            this.mnuWebManagement.Size = new System.Drawing.Size(208, 22);
            this.mnuWebManagement.Text = "Remote Manage";
            this.mnuWebManagement.ToolTipText = "Manage backup set, Schedule backup, etc via Web";
            this.mnuWebManagement.Click += new System.EventHandler(this.mnuWebManagement_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(205, 6);
            // 
            // mnuBriveDorSync
            // 
            this.mnuBriveDorSync.Enabled = false;
            this.mnuBriveDorSync.Image = ((System.Drawing.Image)(resources.GetObject("mnuBriveDorSync.Image")));
            this.mnuBriveDorSync.Name = "mnuBriveDorSync";
            this.mnuBriveDorSync.Size = new System.Drawing.Size(208, 22);
            this.mnuBriveDorSync.Text = "Sync";
            this.mnuBriveDorSync.Visible = false;
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(205, 6);
            // 
            // mnuViewLogs_TrayCMItem
            // 
            this.mnuViewLogs_TrayCMItem.Image = ((System.Drawing.Image)(resources.GetObject("mnuViewLogs_TrayCMItem.Image")));
            this.mnuViewLogs_TrayCMItem.Name = "mnuViewLogs_TrayCMItem";
            this.mnuViewLogs_TrayCMItem.Size = new System.Drawing.Size(208, 22);
            this.mnuViewLogs_TrayCMItem.Text = "View Logs";
            this.mnuViewLogs_TrayCMItem.Click += new System.EventHandler(this.mnuViewLogs_Click);
            // 
            // mnuSendErrReport
            // 
            this.mnuSendErrReport.Image = ((System.Drawing.Image)(resources.GetObject("mnuSendErrReport.Image")));
            this.mnuSendErrReport.Name = "mnuSendErrReport";
            this.mnuSendErrReport.Size = new System.Drawing.Size(208, 22);
            this.mnuSendErrReport.Text = "Send Error Report";
            this.mnuSendErrReport.Click += new System.EventHandler(this.mnuSendErrReport_Click);
            // 
            // mnuHelp
            // 
            this.mnuHelp.Image = ((System.Drawing.Image)(resources.GetObject("mnuHelp.Image")));
            this.mnuHelp.Name = "mnuHelp";
            this.mnuHelp.ShowShortcutKeys = false;
            this.mnuHelp.Size = new System.Drawing.Size(208, 22);
            this.mnuHelp.Text = "Online Help";
            this.mnuHelp.Click += new System.EventHandler(this.mnuHelp_Click);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            this.toolStripMenuItem3.Size = new System.Drawing.Size(205, 6);
            // 
            // mnuQuit
            // 
            this.mnuQuit.Image = ((System.Drawing.Image)(resources.GetObject("mnuQuit.Image")));
            this.mnuQuit.Name = "mnuQuit";
            this.mnuQuit.Size = new System.Drawing.Size(208, 22);
            this.mnuQuit.Text = "Quit BriveDor Tray";
            this.mnuQuit.Click += new System.EventHandler(this.mnuShutdownIndicator_Click);
            // 
            // notifyIconTray
            // 
            this.notifyIconTray.ContextMenuStrip = this.mnuTray;
            this.notifyIconTray.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIconTray.Icon")));
            this.notifyIconTray.Visible = true;
            this.notifyIconTray.BalloonTipClicked += new System.EventHandler(this.notifyIconTray_BalloonTipClicked);
            this.notifyIconTray.BalloonTipClosed += new System.EventHandler(this.notifyIconTray_BalloonTipClosed);
            this.notifyIconTray.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.notifyIconTray_MouseDoubleClick);
            this.notifyIconTray.MouseMove += new System.Windows.Forms.MouseEventHandler(this.notifyIconTray_MouseMove);
            this.notifyIconTray.MouseUp += new System.Windows.Forms.MouseEventHandler(this.notifyIconTray_MouseUp);
            // 
            // toolTip1
            // 
            this.toolTip1.AutomaticDelay = 3000;
            this.toolTip1.AutoPopDelay = 30000;
            this.toolTip1.InitialDelay = 200;
            this.toolTip1.IsBalloon = true;
            this.toolTip1.ReshowDelay = 200;
            this.toolTip1.ShowAlways = true;
            // 
            // mnu_Empty
            // 
            this.mnu_Empty.Name = "mnu_Empty";
            this.mnu_Empty.Size = new System.Drawing.Size(61, 4);
            // 
            // pic_TopSeparator
            // 
            this.pic_TopSeparator.BackColor = System.Drawing.Color.Transparent;
            this.pic_TopSeparator.Image = ((System.Drawing.Image)(resources.GetObject("pic_TopSeparator.Image")));
            this.pic_TopSeparator.Location = new System.Drawing.Point(400, 28);
            this.pic_TopSeparator.Name = "pic_TopSeparator";
            this.pic_TopSeparator.Size = new System.Drawing.Size(378, 2);
            this.pic_TopSeparator.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pic_TopSeparator.TabIndex = 9;
            this.pic_TopSeparator.TabStop = false;
            // 
            // toolTips
            // 
            this.toolTips.ShowAlways = true;
            this.toolTips.UseAnimation = false;
            // 
            // pictHelp
            // 
            this.pictHelp.BackColor = System.Drawing.Color.Transparent;
            this.pictHelp.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictHelp.Image = ((System.Drawing.Image)(resources.GetObject("pictHelp.Image")));
            this.pictHelp.Location = new System.Drawing.Point(512, 8);
            this.pictHelp.Margin = new System.Windows.Forms.Padding(3, 8, 3, 3);
            this.pictHelp.Name = "pictHelp";
            this.pictHelp.Size = new System.Drawing.Size(16, 16);
            this.pictHelp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictHelp.TabIndex = 75;
            this.pictHelp.TabStop = false;
            this.pictHelp.Click += new System.EventHandler(this.pictHelp_Click);
            this.pictHelp.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictHelp_MouseDown_1);
            this.pictHelp.MouseLeave += new System.EventHandler(this.pictHelp_MouseLeave_1);
            this.pictHelp.MouseHover += new System.EventHandler(this.pictHelp_MouseHover_1);
            this.pictHelp.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictHelp_MouseUp_1);
            // 
            // pictResize
            // 
            this.pictResize.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.pictResize.BackColor = System.Drawing.Color.Transparent;
            this.pictResize.Image = ((System.Drawing.Image)(resources.GetObject("pictResize.Image")));
            this.pictResize.Location = new System.Drawing.Point(776, 530);
            this.pictResize.Name = "pictResize";
            this.pictResize.Size = new System.Drawing.Size(14, 13);
            this.pictResize.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictResize.TabIndex = 27;
            this.pictResize.TabStop = false;
            this.pictResize.Visible = false;
            // 
            // timer_NotificMsg
            // 
            this.timer_NotificMsg.Enabled = true;
            this.timer_NotificMsg.Interval = 86400000;
            this.timer_NotificMsg.Tick += new System.EventHandler(this.timer_NotificMsg_Tick);
            // 
            // imglstTrayIcons
            // 
            this.imglstTrayIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imglstTrayIcons.ImageStream")));
            this.imglstTrayIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.imglstTrayIcons.Images.SetKeyName(0, "brivedor_sync_tray01.ico");
            this.imglstTrayIcons.Images.SetKeyName(1, "brivedor_sync_tray05.ico");
            this.imglstTrayIcons.Images.SetKeyName(2, "brivedor_sync_tray04.ico");
            this.imglstTrayIcons.Images.SetKeyName(3, "brivedor_sync_tray03.ico");
            this.imglstTrayIcons.Images.SetKeyName(4, "brivedor_sync_tray02.ico");
            // 
            // timer_ReadSchData
            // 
            this.timer_ReadSchData.Interval = 300000;
            this.timer_ReadSchData.Tick += new System.EventHandler(this.timer_ReadSchData_Tick);
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoSize = true;
            this.flowLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            this.flowLayoutPanel1.Controls.Add(this.pictHelp);
            this.flowLayoutPanel1.Controls.Add(this.btnUpgrade);
            this.flowLayoutPanel1.Controls.Add(this.lblChangePswd);
            this.flowLayoutPanel1.Controls.Add(this.cmbChooseLanguages);
            this.flowLayoutPanel1.Controls.Add(this.lblChooseLang);
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(231, 40);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(531, 34);
            this.flowLayoutPanel1.TabIndex = 79;
            this.flowLayoutPanel1.WrapContents = false;
            // 
            // btnUpgrade
            // 
            this.btnUpgrade.AutoSize = true;
            this.btnUpgrade.BackColor = System.Drawing.Color.Transparent;
            this.btnUpgrade.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(((int)(((byte)(214)))), ((int)(((byte)(76)))), ((int)(((byte)(73)))));
            this.btnUpgrade.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(183)))), ((int)(((byte)(28)))));
            this.btnUpgrade.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(243)))), ((int)(((byte)(95)))), ((int)(((byte)(92)))));
            this.btnUpgrade.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(243)))), ((int)(((byte)(95)))), ((int)(((byte)(92)))));
            this.btnUpgrade.FlatAppearance.BorderSize = 0;
            this.btnUpgrade.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnUpgrade.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnUpgrade.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnUpgrade.Font = new System.Drawing.Font("Arial", 13F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnUpgrade.ForeColor = System.Drawing.Color.White;
            this.btnUpgrade.Location = new System.Drawing.Point(424, 3);
            this.btnUpgrade.Name = "btnUpgrade";
            this.btnUpgrade.Size = new System.Drawing.Size(82, 26);
            this.btnUpgrade.TabIndex = 77;
            this.btnUpgrade.Text = "&Upgrade";
            this.btnUpgrade.UseVisualStyleBackColor = false;
            this.btnUpgrade.Click += new System.EventHandler(this.btnUpgrade_Click);
            this.btnUpgrade.MouseHover += new System.EventHandler(this.btnUpgrade_MouseHover);
            // 
            // cmbChooseLanguages
            // 
            this.cmbChooseLanguages.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbChooseLanguages.FormattingEnabled = true;
            this.cmbChooseLanguages.Location = new System.Drawing.Point(205, 7);
            this.cmbChooseLanguages.Margin = new System.Windows.Forms.Padding(3, 7, 10, 3);
            this.cmbChooseLanguages.Name = "cmbChooseLanguages";
            this.cmbChooseLanguages.Size = new System.Drawing.Size(90, 23);
            this.cmbChooseLanguages.TabIndex = 124;
            this.cmbChooseLanguages.SelectedIndexChanged += new System.EventHandler(this.cmbChooseLanguages_SelectedIndexChanged);
            // 
            // lblChooseLang
            // 
            this.lblChooseLang.AutoSize = true;
            this.lblChooseLang.BackColor = System.Drawing.Color.Transparent;
            this.lblChooseLang.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblChooseLang.Location = new System.Drawing.Point(90, 10);
            this.lblChooseLang.Margin = new System.Windows.Forms.Padding(2, 10, 2, 0);
            this.lblChooseLang.MaximumSize = new System.Drawing.Size(300, 0);
            this.lblChooseLang.Name = "lblChooseLang";
            this.lblChooseLang.Size = new System.Drawing.Size(110, 15);
            this.lblChooseLang.TabIndex = 125;
            this.lblChooseLang.Text = "Choose Language";
            // 
            // lbl_TabControlPatch
            // 
            this.lbl_TabControlPatch.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(251)))), ((int)(((byte)(251)))), ((int)(((byte)(251)))));
            this.lbl_TabControlPatch.Location = new System.Drawing.Point(209, 116);
            this.lbl_TabControlPatch.Name = "lbl_TabControlPatch";
            this.lbl_TabControlPatch.Size = new System.Drawing.Size(79, 8);
            this.lbl_TabControlPatch.TabIndex = 20;
            this.lbl_TabControlPatch.Paint += new System.Windows.Forms.PaintEventHandler(this.lbl_TabControlPatch_Paint);
            // 
            // updateFlowPanel
            // 
            this.updateFlowPanel.BackColor = System.Drawing.Color.Transparent;
            this.updateFlowPanel.Controls.Add(this.pict_Logo);
            this.updateFlowPanel.Controls.Add(this.lbl_Version_Pref);
            this.updateFlowPanel.Controls.Add(this.btnCheckUpdate);
            this.updateFlowPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.updateFlowPanel.Location = new System.Drawing.Point(11, 416);
            this.updateFlowPanel.Name = "updateFlowPanel";
            this.updateFlowPanel.Size = new System.Drawing.Size(145, 125);
            this.updateFlowPanel.TabIndex = 14;
            // 
            // pict_Logo
            // 
            this.pict_Logo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.pict_Logo.BackColor = System.Drawing.Color.Transparent;
            this.pict_Logo.Image = ((System.Drawing.Image)(resources.GetObject("pict_Logo.Image")));
            this.pict_Logo.Location = new System.Drawing.Point(3, 3);
            this.pict_Logo.Name = "pict_Logo";
            this.pict_Logo.Size = new System.Drawing.Size(91, 36);
            this.pict_Logo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pict_Logo.TabIndex = 22;
            this.pict_Logo.TabStop = false;
            // 
            // lbl_Version_Pref
            // 
            this.lbl_Version_Pref.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lbl_Version_Pref.AutoSize = true;
            this.lbl_Version_Pref.BackColor = System.Drawing.Color.Transparent;
            this.lbl_Version_Pref.Font = new System.Drawing.Font("Arial", 8.9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lbl_Version_Pref.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(137)))), ((int)(((byte)(137)))), ((int)(((byte)(137)))));
            this.lbl_Version_Pref.Location = new System.Drawing.Point(3, 42);
            this.lbl_Version_Pref.Name = "lbl_Version_Pref";
            this.lbl_Version_Pref.Size = new System.Drawing.Size(122, 12);
            this.lbl_Version_Pref.TabIndex = 12;
            this.lbl_Version_Pref.Text = "v10.0.0.16 Date 05/10/2013";
            this.lbl_Version_Pref.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnCheckUpdate
            // 
            this.btnCheckUpdate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnCheckUpdate.AutoSize = true;
            this.btnCheckUpdate.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnCheckUpdate.BackColor = System.Drawing.Color.Transparent;
            this.btnCheckUpdate.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(62)))), ((int)(((byte)(143)))));
            this.btnCheckUpdate.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(183)))), ((int)(((byte)(28)))));
            this.btnCheckUpdate.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.btnCheckUpdate.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.btnCheckUpdate.FlatAppearance.BorderSize = 0;
            this.btnCheckUpdate.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnCheckUpdate.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnCheckUpdate.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCheckUpdate.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnCheckUpdate.ForeColor = System.Drawing.Color.White;
            this.btnCheckUpdate.HasToolTip = true;
            this.btnCheckUpdate.Location = new System.Drawing.Point(3, 57);
            this.btnCheckUpdate.MaximumSize = new System.Drawing.Size(136, 34);
            this.btnCheckUpdate.MinimumSize = new System.Drawing.Size(0, 30);
            this.btnCheckUpdate.Name = "btnCheckUpdate";
            this.btnCheckUpdate.Size = new System.Drawing.Size(122, 30);
            this.btnCheckUpdate.TabIndex = 78;
            this.btnCheckUpdate.Text = "&Check for Updates";
            this.btnCheckUpdate.UseVisualStyleBackColor = false;
            this.btnCheckUpdate.Click += new System.EventHandler(this.btnCheckUpdate_Click);
            this.btnCheckUpdate.MouseHover += new System.EventHandler(this.btnCheckUpdate_MouseHover);
            // 
            // tab_PrefTabCntrl
            // 
            this.tab_PrefTabCntrl.Alignment = System.Windows.Forms.TabAlignment.Left;
            this.tab_PrefTabCntrl.Controls.Add(this.Generaltabpage);
            this.tab_PrefTabCntrl.Controls.Add(this.Excludetabpage);
            this.tab_PrefTabCntrl.Controls.Add(this.Advancedabpage);
            this.tab_PrefTabCntrl.Controls.Add(this.Networktabpage);
            this.tab_PrefTabCntrl.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
            this.tab_PrefTabCntrl.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.tab_PrefTabCntrl.HeaderAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            this.tab_PrefTabCntrl.HeaderFont = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tab_PrefTabCntrl.HeaderHeight = 0;
            this.tab_PrefTabCntrl.ItemSize = new System.Drawing.Size(36, 145);
            this.tab_PrefTabCntrl.Location = new System.Drawing.Point(9, 91);
            this.tab_PrefTabCntrl.Multiline = true;
            this.tab_PrefTabCntrl.Name = "tab_PrefTabCntrl";
            this.tab_PrefTabCntrl.SelectedIndex = 0;
            this.tab_PrefTabCntrl.Size = new System.Drawing.Size(760, 430);
            this.tab_PrefTabCntrl.SizeMode = System.Windows.Forms.TabSizeMode.Fixed;
            this.tab_PrefTabCntrl.TabIndex = 0;
            this.tab_PrefTabCntrl.SelectedIndexChanged += new System.EventHandler(this.tab_PrefTabCntrl_SelectedIndexChanged);
            this.tab_PrefTabCntrl.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tab_PrefTabCntrl_Selecting);
            this.tab_PrefTabCntrl.Selected += new System.Windows.Forms.TabControlEventHandler(this.tab_MainTabCntrl_Selected);
            // 
            // Generaltabpage
            // 
            this.Generaltabpage.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(251)))), ((int)(((byte)(251)))), ((int)(((byte)(251)))));
            this.Generaltabpage.Controls.Add(this.panelGeneral);
            this.Generaltabpage.Location = new System.Drawing.Point(149, 4);
            this.Generaltabpage.Margin = new System.Windows.Forms.Padding(0);
            this.Generaltabpage.Name = "Generaltabpage";
            this.Generaltabpage.Size = new System.Drawing.Size(607, 422);
            this.Generaltabpage.TabIndex = 0;
            this.Generaltabpage.Text = "General";
            // 
            // panelGeneral
            // 
            this.panelGeneral.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelGeneral.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(239)))), ((int)(((byte)(246)))));
            this.panelGeneral.Controls.Add(this.pictSleepMode2Help);
            this.panelGeneral.Controls.Add(this.chkSleepMode2);
            this.panelGeneral.Controls.Add(this.pictEnableAutoUpdate);
            this.panelGeneral.Controls.Add(this.chkEnableAutoUpdate);
            this.panelGeneral.Controls.Add(this.pictMultiProfileHelp);
            this.panelGeneral.Controls.Add(this.chkMultiProfile);
            this.panelGeneral.Controls.Add(this.btnVSStemppath);
            this.panelGeneral.Controls.Add(this.chkSleepMode);
            this.panelGeneral.Controls.Add(this.pictSleepModeHelp);
            this.panelGeneral.Controls.Add(this.pnlMirrRel);
            this.panelGeneral.Controls.Add(this.pnl_CDPBkpsetName);
            this.panelGeneral.Controls.Add(this.lblMPC2);
            this.panelGeneral.Controls.Add(this.lblMPC1);
            this.panelGeneral.Controls.Add(this.pictRestoreHelp);
            this.panelGeneral.Controls.Add(this.chkRestoreDest);
            this.panelGeneral.Controls.Add(this.pictVerHelp);
            this.panelGeneral.Controls.Add(this.chkVer);
            this.panelGeneral.Controls.Add(this.pictOpenFileBrowse);
            this.panelGeneral.Controls.Add(this.pictAlert7days);
            this.panelGeneral.Controls.Add(this.pictMPC);
            this.panelGeneral.Controls.Add(this.pictOpenFile);
            this.panelGeneral.Controls.Add(this.pictCDPHelp);
            this.panelGeneral.Controls.Add(this.textBox_MPC);
            this.panelGeneral.Controls.Add(this.chk7DaysAlert);
            this.panelGeneral.Controls.Add(this.UpDnNotify);
            this.panelGeneral.Controls.Add(this.lblAlertMsg);
            this.panelGeneral.Controls.Add(this.chkshutdown);
            this.panelGeneral.Controls.Add(this.chkMultiPC);
            this.panelGeneral.Controls.Add(this.txtVSStemppath);
            this.panelGeneral.Controls.Add(this.lblCache);
            this.panelGeneral.Controls.Add(this.chkVSSforOPenfiles);
            this.panelGeneral.Controls.Add(this.cmbCDPFreq);
            this.panelGeneral.Controls.Add(this.lblCDPFreq);
            this.panelGeneral.Controls.Add(this.chkCDP);
            this.panelGeneral.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.panelGeneral.Location = new System.Drawing.Point(20, 10);
            this.panelGeneral.Name = "panelGeneral";
            this.panelGeneral.Size = new System.Drawing.Size(568, 405);
            this.panelGeneral.TabIndex = 13;
            this.panelGeneral.Paint += new System.Windows.Forms.PaintEventHandler(this.panelGeneral_Paint);
            this.panelGeneral.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Panel_MouseMove);
            // 
            // chkSleepMode2
            // 
            this.chkSleepMode2.AutoSize = true;
            this.chkSleepMode2.BackColor = System.Drawing.Color.Transparent;
            this.chkSleepMode2.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.chkSleepMode2.Location = new System.Drawing.Point(132, 193);
            this.chkSleepMode2.Name = "chkSleepMode2";
            this.chkSleepMode2.Size = new System.Drawing.Size(346, 19);
            this.chkSleepMode2.TabIndex = 100;
            this.chkSleepMode2.Text = "Do not let your computer Sleep or Hibernate during backup";
            this.chkSleepMode2.UseVisualStyleBackColor = false;
            this.chkSleepMode2.Click += new System.EventHandler(this.chkSleepMode2_Click);
            // 
            // pictEnableAutoUpdate
            // 
            this.pictEnableAutoUpdate.BackColor = System.Drawing.Color.Transparent;
            this.pictEnableAutoUpdate.Image = ((System.Drawing.Image)(resources.GetObject("pictEnableAutoUpdate.Image")));
            this.pictEnableAutoUpdate.Location = new System.Drawing.Point(350, 187);
            this.pictEnableAutoUpdate.Name = "pictEnableAutoUpdate";
            this.pictEnableAutoUpdate.Size = new System.Drawing.Size(13, 13);
            this.pictEnableAutoUpdate.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictEnableAutoUpdate.TabIndex = 99;
            this.pictEnableAutoUpdate.TabStop = false;
            this.pictEnableAutoUpdate.Click += new System.EventHandler(this.pictEnableAutoUpdate_Click);
            // 
            // chkEnableAutoUpdate
            // 
            this.chkEnableAutoUpdate.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.chkEnableAutoUpdate.AutoSize = true;
            this.chkEnableAutoUpdate.BackColor = System.Drawing.Color.Transparent;
            this.chkEnableAutoUpdate.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.chkEnableAutoUpdate.Location = new System.Drawing.Point(177, 187);
            this.chkEnableAutoUpdate.Name = "chkEnableAutoUpdate";
            this.chkEnableAutoUpdate.Size = new System.Drawing.Size(171, 19);
            this.chkEnableAutoUpdate.TabIndex = 98;
            this.chkEnableAutoUpdate.Text = "Notify for software updates";
            this.chkEnableAutoUpdate.UseVisualStyleBackColor = false;
            this.chkEnableAutoUpdate.CheckedChanged += new System.EventHandler(this.chkEnableAutoUpdate_CheckedChanged);
            // 
            // pictMultiProfileHelp
            // 
            this.pictMultiProfileHelp.BackColor = System.Drawing.Color.Transparent;
            this.pictMultiProfileHelp.Image = ((System.Drawing.Image)(resources.GetObject("pictMultiProfileHelp.Image")));
            this.pictMultiProfileHelp.Location = new System.Drawing.Point(265, 282);
            this.pictMultiProfileHelp.Name = "pictMultiProfileHelp";
            this.pictMultiProfileHelp.Size = new System.Drawing.Size(13, 13);
            this.pictMultiProfileHelp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictMultiProfileHelp.TabIndex = 96;
            this.pictMultiProfileHelp.TabStop = false;
            this.pictMultiProfileHelp.Click += new System.EventHandler(this.pictMultiProfileHelp_Click);
            // 
            // chkMultiProfile
            // 
            this.chkMultiProfile.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.chkMultiProfile.AutoSize = true;
            this.chkMultiProfile.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.chkMultiProfile.Location = new System.Drawing.Point(20, 280);
            this.chkMultiProfile.Name = "chkMultiProfile";
            this.chkMultiProfile.Size = new System.Drawing.Size(240, 19);
            this.chkMultiProfile.TabIndex = 95;
            this.chkMultiProfile.Text = "Allow BriveDor only for current profile (test)";
            this.chkMultiProfile.UseVisualStyleBackColor = true;
            this.chkMultiProfile.Click += new System.EventHandler(this.chkMultiProfile_Click);
            // 
            // btnVSStemppath
            // 
            this.btnVSStemppath.AutoSize = true;
            this.btnVSStemppath.BackColor = System.Drawing.Color.Transparent;
            this.btnVSStemppath.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(62)))), ((int)(((byte)(143)))));
            this.btnVSStemppath.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(234)))), ((int)(((byte)(183)))), ((int)(((byte)(28)))));
            this.btnVSStemppath.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.btnVSStemppath.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.btnVSStemppath.FlatAppearance.BorderSize = 0;
            this.btnVSStemppath.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnVSStemppath.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnVSStemppath.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnVSStemppath.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnVSStemppath.ForeColor = System.Drawing.Color.White;
            this.btnVSStemppath.Location = new System.Drawing.Point(375, 76);
            this.btnVSStemppath.Name = "btnVSStemppath";
            this.btnVSStemppath.Size = new System.Drawing.Size(32, 24);
            this.btnVSStemppath.TabIndex = 94;
            this.btnVSStemppath.Text = ". . .";
            this.btnVSStemppath.UseVisualStyleBackColor = false;
            this.btnVSStemppath.Click += new System.EventHandler(this.btnVSStemppath_Click);
            // 
            // chkSleepMode
            // 
            this.chkSleepMode.AutoSize = true;
            this.chkSleepMode.BackColor = System.Drawing.Color.Transparent;
            this.chkSleepMode.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.chkSleepMode.Location = new System.Drawing.Point(20, 370);
            this.chkSleepMode.Name = "chkSleepMode";
            this.chkSleepMode.Size = new System.Drawing.Size(304, 19);
            this.chkSleepMode.TabIndex = 93;
            this.chkSleepMode.Text = "Wake up the computer from Hibernate/Sleep mode";
            this.chkSleepMode.UseVisualStyleBackColor = false;
            this.chkSleepMode.Click += new System.EventHandler(this.chkSleepMode_Click);
            // 
            // pictSleepModeHelp
            // 
            this.pictSleepModeHelp.BackColor = System.Drawing.Color.Transparent;
            this.pictSleepModeHelp.Image = ((System.Drawing.Image)(resources.GetObject("pictSleepModeHelp.Image")));
            this.pictSleepModeHelp.Location = new System.Drawing.Point(350, 373);
            this.pictSleepModeHelp.Name = "pictSleepModeHelp";
            this.pictSleepModeHelp.Size = new System.Drawing.Size(13, 13);
            this.pictSleepModeHelp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictSleepModeHelp.TabIndex = 92;
            this.pictSleepModeHelp.TabStop = false;
            this.pictSleepModeHelp.Click += new System.EventHandler(this.pictSleepModeHelp_Click);
            // 
            // pnlMirrRel
            // 
            this.pnlMirrRel.BackColor = System.Drawing.Color.Transparent;
            this.pnlMirrRel.Controls.Add(this.chkMirrRel);
            this.pnlMirrRel.Controls.Add(this.cmbMirrRel);
            this.pnlMirrRel.Controls.Add(this.lblMirrorRelative2);
            this.pnlMirrRel.Location = new System.Drawing.Point(279, 127);
            this.pnlMirrRel.Name = "pnlMirrRel";
            this.pnlMirrRel.Size = new System.Drawing.Size(270, 32);
            this.pnlMirrRel.TabIndex = 89;
            // 
            // chkMirrRel
            // 
            this.chkMirrRel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.chkMirrRel.AutoSize = true;
            this.chkMirrRel.Checked = true;
            this.chkMirrRel.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkMirrRel.Enabled = false;
            this.chkMirrRel.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.chkMirrRel.Location = new System.Drawing.Point(4, 7);
            this.chkMirrRel.Name = "chkMirrRel";
            this.chkMirrRel.Size = new System.Drawing.Size(65, 19);
            this.chkMirrRel.TabIndex = 77;
            this.chkMirrRel.Text = "Enable";
            this.chkMirrRel.UseVisualStyleBackColor = true;
            // 
            // cmbMirrRel
            // 
            this.cmbMirrRel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMirrRel.FormattingEnabled = true;
            this.cmbMirrRel.Items.AddRange(new object[] {
            "Mirror Path",
            "Relative Path"});
            this.cmbMirrRel.Location = new System.Drawing.Point(77, 4);
            this.cmbMirrRel.Name = "cmbMirrRel";
            this.cmbMirrRel.Size = new System.Drawing.Size(115, 23);
            this.cmbMirrRel.TabIndex = 76;
            this.cmbMirrRel.SelectedIndexChanged += new System.EventHandler(this.cmbMirrRel_SelectedIndexChanged);
            // 
            // lblMirrorRelative2
            // 
            this.lblMirrorRelative2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMirrorRelative2.AutoSize = true;
            this.lblMirrorRelative2.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblMirrorRelative2.Location = new System.Drawing.Point(198, 8);
            this.lblMirrorRelative2.Margin = new System.Windows.Forms.Padding(0);
            this.lblMirrorRelative2.Name = "lblMirrorRelative2";
            this.lblMirrorRelative2.Size = new System.Drawing.Size(64, 15);
            this.lblMirrorRelative2.TabIndex = 75;
            this.lblMirrorRelative2.Text = "for backup";
            // 
            // pnl_CDPBkpsetName
            // 
            this.pnl_CDPBkpsetName.Controls.Add(this.pictureBox1);
            this.pnl_CDPBkpsetName.Controls.Add(this.cmb_CDPBkpsetName);
            this.pnl_CDPBkpsetName.Controls.Add(this.lblBkpSetName);
            this.pnl_CDPBkpsetName.Location = new System.Drawing.Point(286, 40);
            this.pnl_CDPBkpsetName.Name = "pnl_CDPBkpsetName";
            this.pnl_CDPBkpsetName.Size = new System.Drawing.Size(284, 26);
            this.pnl_CDPBkpsetName.TabIndex = 56;
            this.pnl_CDPBkpsetName.Visible = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(262, 7);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(13, 13);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 42;
            this.pictureBox1.TabStop = false;
            // 
            // cmb_CDPBkpsetName
            // 
            this.cmb_CDPBkpsetName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmb_CDPBkpsetName.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cmb_CDPBkpsetName.FormattingEnabled = true;
            this.cmb_CDPBkpsetName.Items.AddRange(new object[] {
            "Real-time",
            "10 Minutes",
            "30 Minutes",
            "60 Minutes"});
            this.cmb_CDPBkpsetName.Location = new System.Drawing.Point(113, 2);
            this.cmb_CDPBkpsetName.Margin = new System.Windows.Forms.Padding(0);
            this.cmb_CDPBkpsetName.Name = "cmb_CDPBkpsetName";
            this.cmb_CDPBkpsetName.Size = new System.Drawing.Size(143, 23);
            this.cmb_CDPBkpsetName.TabIndex = 18;
            this.cmb_CDPBkpsetName.SelectedIndexChanged += new System.EventHandler(this.cmb_CDPBkpsetName_SelectedIndexChanged);
            // 
            // lblBkpSetName
            // 
            this.lblBkpSetName.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblBkpSetName.AutoSize = true;
            this.lblBkpSetName.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblBkpSetName.Location = new System.Drawing.Point(4, 6);
            this.lblBkpSetName.Margin = new System.Windows.Forms.Padding(0);
            this.lblBkpSetName.Name = "lblBkpSetName";
            this.lblBkpSetName.Size = new System.Drawing.Size(102, 15);
            this.lblBkpSetName.TabIndex = 19;
            this.lblBkpSetName.Text = "Backupset Name";
            // 
            // lblMPC2
            // 
            this.lblMPC2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMPC2.AutoSize = true;
            this.lblMPC2.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblMPC2.Location = new System.Drawing.Point(394, 168);
            this.lblMPC2.Margin = new System.Windows.Forms.Padding(0);
            this.lblMPC2.Name = "lblMPC2";
            this.lblMPC2.Size = new System.Drawing.Size(123, 15);
            this.lblMPC2.TabIndex = 55;
            this.lblMPC2.Text = "folder in your account";
            // 
            // lblMPC1
            // 
            this.lblMPC1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMPC1.AutoSize = true;
            this.lblMPC1.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblMPC1.Location = new System.Drawing.Point(37, 171);
            this.lblMPC1.Margin = new System.Windows.Forms.Padding(0);
            this.lblMPC1.Name = "lblMPC1";
            this.lblMPC1.Size = new System.Drawing.Size(210, 15);
            this.lblMPC1.TabIndex = 54;
            this.lblMPC1.Text = "Application is configured to backup to";
            // 
            // pictRestoreHelp
            // 
            this.pictRestoreHelp.BackColor = System.Drawing.Color.Transparent;
            this.pictRestoreHelp.Image = ((System.Drawing.Image)(resources.GetObject("pictRestoreHelp.Image")));
            this.pictRestoreHelp.Location = new System.Drawing.Point(310, 257);
            this.pictRestoreHelp.Name = "pictRestoreHelp";
            this.pictRestoreHelp.Size = new System.Drawing.Size(13, 13);
            this.pictRestoreHelp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictRestoreHelp.TabIndex = 53;
            this.pictRestoreHelp.TabStop = false;
            this.pictRestoreHelp.Click += new System.EventHandler(this.pictRestoreHelp_Click);
            // 
            // chkRestoreDest
            // 
            this.chkRestoreDest.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.chkRestoreDest.AutoSize = true;
            this.chkRestoreDest.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.chkRestoreDest.Location = new System.Drawing.Point(20, 254);
            this.chkRestoreDest.Name = "chkRestoreDest";
            this.chkRestoreDest.Size = new System.Drawing.Size(278, 19);
            this.chkRestoreDest.TabIndex = 10;
            this.chkRestoreDest.Text = "Ask where to save files / folders before restore";
            this.chkRestoreDest.UseVisualStyleBackColor = true;
            this.chkRestoreDest.Click += new System.EventHandler(this.chkRestoreDest_Click);
            // 
            // pictVerHelp
            // 
            this.pictVerHelp.BackColor = System.Drawing.Color.Transparent;
            this.pictVerHelp.Image = ((System.Drawing.Image)(resources.GetObject("pictVerHelp.Image")));
            this.pictVerHelp.Location = new System.Drawing.Point(145, 221);
            this.pictVerHelp.Name = "pictVerHelp";
            this.pictVerHelp.Size = new System.Drawing.Size(13, 13);
            this.pictVerHelp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictVerHelp.TabIndex = 51;
            this.pictVerHelp.TabStop = false;
            this.pictVerHelp.Click += new System.EventHandler(this.pictVerHelp_Click);
            // 
            // chkVer
            // 
            this.chkVer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.chkVer.AutoSize = true;
            this.chkVer.BackColor = System.Drawing.Color.Transparent;
            this.chkVer.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.chkVer.Location = new System.Drawing.Point(20, 218);
            this.chkVer.Name = "chkVer";
            this.chkVer.Size = new System.Drawing.Size(116, 19);
            this.chkVer.TabIndex = 50;
            this.chkVer.Text = "Enable Versions";
            this.chkVer.UseVisualStyleBackColor = false;
            this.chkVer.Click += new System.EventHandler(this.chkVer_Click);
            // 
            // pictOpenFileBrowse
            // 
            this.pictOpenFileBrowse.BackColor = System.Drawing.Color.Transparent;
            this.pictOpenFileBrowse.Image = ((System.Drawing.Image)(resources.GetObject("pictOpenFileBrowse.Image")));
            this.pictOpenFileBrowse.Location = new System.Drawing.Point(411, 82);
            this.pictOpenFileBrowse.Name = "pictOpenFileBrowse";
            this.pictOpenFileBrowse.Size = new System.Drawing.Size(13, 13);
            this.pictOpenFileBrowse.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictOpenFileBrowse.TabIndex = 45;
            this.pictOpenFileBrowse.TabStop = false;
            this.pictOpenFileBrowse.Click += new System.EventHandler(this.pictOpenFileBrowse_Click);
            this.pictOpenFileBrowse.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictHelp_MouseDown);
            this.pictOpenFileBrowse.MouseLeave += new System.EventHandler(this.pictHelp_MouseLeave);
            this.pictOpenFileBrowse.MouseHover += new System.EventHandler(this.pictHelp_MouseHover);
            this.pictOpenFileBrowse.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictHelp_MouseUp);
            // 
            // pictAlert7days
            // 
            this.pictAlert7days.BackColor = System.Drawing.Color.Transparent;
            this.pictAlert7days.Image = ((System.Drawing.Image)(resources.GetObject("pictAlert7days.Image")));
            this.pictAlert7days.Location = new System.Drawing.Point(353, 312);
            this.pictAlert7days.Name = "pictAlert7days";
            this.pictAlert7days.Size = new System.Drawing.Size(13, 13);
            this.pictAlert7days.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictAlert7days.TabIndex = 44;
            this.pictAlert7days.TabStop = false;
            this.pictAlert7days.Click += new System.EventHandler(this.pictAlert7days_Click);
            // 
            // pictMPC
            // 
            this.pictMPC.BackColor = System.Drawing.Color.Transparent;
            this.pictMPC.Image = ((System.Drawing.Image)(resources.GetObject("pictMPC.Image")));
            this.pictMPC.Location = new System.Drawing.Point(140, 135);
            this.pictMPC.Name = "pictMPC";
            this.pictMPC.Size = new System.Drawing.Size(13, 13);
            this.pictMPC.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictMPC.TabIndex = 43;
            this.pictMPC.TabStop = false;
            this.pictMPC.Click += new System.EventHandler(this.pictMPC_Click);
            this.pictMPC.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictHelp_MouseDown);
            this.pictMPC.MouseLeave += new System.EventHandler(this.pictHelp_MouseLeave);
            this.pictMPC.MouseHover += new System.EventHandler(this.pictHelp_MouseHover);
            this.pictMPC.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictHelp_MouseUp);
            // 
            // pictOpenFile
            // 
            this.pictOpenFile.BackColor = System.Drawing.Color.Transparent;
            this.pictOpenFile.Image = ((System.Drawing.Image)(resources.GetObject("pictOpenFile.Image")));
            this.pictOpenFile.Location = new System.Drawing.Point(149, 53);
            this.pictOpenFile.Name = "pictOpenFile";
            this.pictOpenFile.Size = new System.Drawing.Size(13, 13);
            this.pictOpenFile.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictOpenFile.TabIndex = 42;
            this.pictOpenFile.TabStop = false;
            this.pictOpenFile.Click += new System.EventHandler(this.pictOpenFile_Click);
            // 
            // pictCDPHelp
            // 
            this.pictCDPHelp.BackColor = System.Drawing.Color.Transparent;
            this.pictCDPHelp.Image = ((System.Drawing.Image)(resources.GetObject("pictCDPHelp.Image")));
            this.pictCDPHelp.Location = new System.Drawing.Point(206, 11);
            this.pictCDPHelp.Name = "pictCDPHelp";
            this.pictCDPHelp.Size = new System.Drawing.Size(13, 13);
            this.pictCDPHelp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictCDPHelp.TabIndex = 41;
            this.pictCDPHelp.TabStop = false;
            this.pictCDPHelp.Click += new System.EventHandler(this.pictCDPHelp_Click);
            this.pictCDPHelp.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictHelp_MouseDown);
            this.pictCDPHelp.MouseLeave += new System.EventHandler(this.pictHelp_MouseLeave);
            this.pictCDPHelp.MouseHover += new System.EventHandler(this.pictHelp_MouseHover);
            this.pictCDPHelp.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictHelp_MouseUp);
            // 
            // textBox_MPC
            // 
            this.textBox_MPC.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.textBox_MPC.ForeColor = System.Drawing.Color.Black;
            this.textBox_MPC.Location = new System.Drawing.Point(208, 165);
            this.textBox_MPC.MaxLength = 40;
            this.textBox_MPC.Name = "textBox_MPC";
            this.textBox_MPC.Size = new System.Drawing.Size(75, 21);
            this.textBox_MPC.TabIndex = 6;
            this.textBox_MPC.TextChanged += new System.EventHandler(this.textBox_MPC_TextChanged);
            this.textBox_MPC.Enter += new System.EventHandler(this.textBox_MPC_Enter);
            this.textBox_MPC.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox_MPC_KeyDown);
            this.textBox_MPC.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_MPC_KeyPress);
            this.textBox_MPC.Leave += new System.EventHandler(this.textBox_MPC_Leave);
            this.textBox_MPC.MouseDown += new System.Windows.Forms.MouseEventHandler(this.textBox_MPC_MouseDown);
            // 
            // chk7DaysAlert
            // 
            this.chk7DaysAlert.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.chk7DaysAlert.AutoSize = true;
            this.chk7DaysAlert.Checked = true;
            this.chk7DaysAlert.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chk7DaysAlert.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.chk7DaysAlert.Location = new System.Drawing.Point(20, 309);
            this.chk7DaysAlert.Margin = new System.Windows.Forms.Padding(0);
            this.chk7DaysAlert.Name = "chk7DaysAlert";
            this.chk7DaysAlert.Size = new System.Drawing.Size(247, 19);
            this.chk7DaysAlert.TabIndex = 7;
            this.chk7DaysAlert.Text = "Alert me if the scheduled backup fails for";
            this.chk7DaysAlert.UseVisualStyleBackColor = true;
            this.chk7DaysAlert.CheckedChanged += new System.EventHandler(this.chk7DaysAlert_CheckedChanged);
            this.chk7DaysAlert.Click += new System.EventHandler(this.chk7DaysAlert_Click);
            // 
            // UpDnNotify
            // 
            this.UpDnNotify.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.UpDnNotify.AutoSize = true;
            this.UpDnNotify.BackColor = System.Drawing.SystemColors.Window;
            this.UpDnNotify.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.UpDnNotify.Location = new System.Drawing.Point(272, 308);
            this.UpDnNotify.Margin = new System.Windows.Forms.Padding(0);
            this.UpDnNotify.Maximum = new decimal(new int[] {
            30,
            0,
            0,
            0});
            this.UpDnNotify.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.UpDnNotify.Name = "UpDnNotify";
            this.UpDnNotify.Size = new System.Drawing.Size(37, 21);
            this.UpDnNotify.TabIndex = 8;
            this.UpDnNotify.Value = new decimal(new int[] {
            7,
            0,
            0,
            0});
            this.UpDnNotify.ValueChanged += new System.EventHandler(this.UpDnNotify_ValueChanged);
            this.UpDnNotify.KeyDown += new System.Windows.Forms.KeyEventHandler(this.UpDnNotify_KeyDown);
            // 
            // lblAlertMsg
            // 
            this.lblAlertMsg.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblAlertMsg.AutoSize = true;
            this.lblAlertMsg.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblAlertMsg.Location = new System.Drawing.Point(319, 310);
            this.lblAlertMsg.Margin = new System.Windows.Forms.Padding(0);
            this.lblAlertMsg.Name = "lblAlertMsg";
            this.lblAlertMsg.Size = new System.Drawing.Size(33, 15);
            this.lblAlertMsg.TabIndex = 33;
            this.lblAlertMsg.Text = "days";
            // 
            // chkshutdown
            // 
            this.chkshutdown.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.chkshutdown.AutoSize = true;
            this.chkshutdown.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.chkshutdown.Location = new System.Drawing.Point(20, 350);
            this.chkshutdown.Name = "chkshutdown";
            this.chkshutdown.Size = new System.Drawing.Size(365, 19);
            this.chkshutdown.TabIndex = 9;
            this.chkshutdown.Text = "Automatic power off after the completion of the scheduled jobs";
            this.chkshutdown.UseVisualStyleBackColor = true;
            this.chkshutdown.Click += new System.EventHandler(this.chkshutdown_Click);
            this.chkshutdown.MouseUp += new System.Windows.Forms.MouseEventHandler(this.chkshutdown_MouseUp);
            // 
            // chkMultiPC
            // 
            this.chkMultiPC.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.chkMultiPC.AutoSize = true;
            this.chkMultiPC.Checked = true;
            this.chkMultiPC.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkMultiPC.Enabled = false;
            this.chkMultiPC.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.chkMultiPC.Location = new System.Drawing.Point(20, 134);
            this.chkMultiPC.Margin = new System.Windows.Forms.Padding(0);
            this.chkMultiPC.Name = "chkMultiPC";
            this.chkMultiPC.Size = new System.Drawing.Size(117, 19);
            this.chkMultiPC.TabIndex = 5;
            this.chkMultiPC.Text = "Backup location";
            this.chkMultiPC.UseVisualStyleBackColor = true;
            // 
            // txtVSStemppath
            // 
            this.txtVSStemppath.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtVSStemppath.BackColor = System.Drawing.Color.White;
            this.txtVSStemppath.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtVSStemppath.Location = new System.Drawing.Point(84, 78);
            this.txtVSStemppath.Margin = new System.Windows.Forms.Padding(0);
            this.txtVSStemppath.Name = "txtVSStemppath";
            this.txtVSStemppath.ReadOnly = true;
            this.txtVSStemppath.ShortcutsEnabled = false;
            this.txtVSStemppath.Size = new System.Drawing.Size(284, 21);
            this.txtVSStemppath.TabIndex = 4;
            this.txtVSStemppath.TextChanged += new System.EventHandler(this.txtVSStemppath_TextChanged);
            // 
            // lblCache
            // 
            this.lblCache.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCache.AutoSize = true;
            this.lblCache.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblCache.Location = new System.Drawing.Point(37, 80);
            this.lblCache.Margin = new System.Windows.Forms.Padding(0);
            this.lblCache.Name = "lblCache";
            this.lblCache.Size = new System.Drawing.Size(43, 15);
            this.lblCache.TabIndex = 27;
            this.lblCache.Text = "Cache";
            // 
            // chkVSSforOPenfiles
            // 
            this.chkVSSforOPenfiles.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.chkVSSforOPenfiles.AutoSize = true;
            this.chkVSSforOPenfiles.Checked = true;
            this.chkVSSforOPenfiles.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkVSSforOPenfiles.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.chkVSSforOPenfiles.Location = new System.Drawing.Point(20, 51);
            this.chkVSSforOPenfiles.Name = "chkVSSforOPenfiles";
            this.chkVSSforOPenfiles.Size = new System.Drawing.Size(122, 19);
            this.chkVSSforOPenfiles.TabIndex = 3;
            this.chkVSSforOPenfiles.Text = "Open file Backup";
            this.chkVSSforOPenfiles.UseVisualStyleBackColor = true;
            this.chkVSSforOPenfiles.CheckedChanged += new System.EventHandler(this.chkVSSforOPenfiles_CheckedChanged);
            // 
            // cmbCDPFreq
            // 
            this.cmbCDPFreq.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbCDPFreq.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbCDPFreq.Enabled = false;
            this.cmbCDPFreq.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cmbCDPFreq.FormattingEnabled = true;
            this.cmbCDPFreq.Location = new System.Drawing.Point(410, 11);
            this.cmbCDPFreq.Margin = new System.Windows.Forms.Padding(0);
            this.cmbCDPFreq.Name = "cmbCDPFreq";
            this.cmbCDPFreq.Size = new System.Drawing.Size(133, 23);
            this.cmbCDPFreq.TabIndex = 2;
            this.cmbCDPFreq.SelectedIndexChanged += new System.EventHandler(this.cmbCDPFreq_SelectedIndexChanged);
            // 
            // lblCDPFreq
            // 
            this.lblCDPFreq.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCDPFreq.AutoSize = true;
            this.lblCDPFreq.Enabled = false;
            this.lblCDPFreq.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblCDPFreq.Location = new System.Drawing.Point(341, 15);
            this.lblCDPFreq.Margin = new System.Windows.Forms.Padding(0);
            this.lblCDPFreq.Name = "lblCDPFreq";
            this.lblCDPFreq.Size = new System.Drawing.Size(64, 15);
            this.lblCDPFreq.TabIndex = 17;
            this.lblCDPFreq.Text = "Frequency";
            // 
            // chkCDP
            // 
            this.chkCDP.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.chkCDP.AutoSize = true;
            this.chkCDP.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.chkCDP.Location = new System.Drawing.Point(20, 9);
            this.chkCDP.Name = "chkCDP";
            this.chkCDP.Size = new System.Drawing.Size(177, 19);
            this.chkCDP.TabIndex = 1;
            this.chkCDP.Text = "Continuous Data Protection";
            this.chkCDP.UseVisualStyleBackColor = true;
            this.chkCDP.CheckedChanged += new System.EventHandler(this.chkCDP_CheckedChanged);
            this.chkCDP.EnabledChanged += new System.EventHandler(this.chkCDP_EnabledChanged);
            this.chkCDP.Click += new System.EventHandler(this.chkCDP_Click);
            // 
            // Excludetabpage
            // 
            this.Excludetabpage.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(251)))), ((int)(((byte)(251)))), ((int)(((byte)(251)))));
            this.Excludetabpage.Controls.Add(this.panelExclude);
            this.Excludetabpage.Location = new System.Drawing.Point(149, 4);
            this.Excludetabpage.Margin = new System.Windows.Forms.Padding(0);
            this.Excludetabpage.Name = "Excludetabpage";
            this.Excludetabpage.Size = new System.Drawing.Size(607, 422);
            this.Excludetabpage.TabIndex = 1;
            this.Excludetabpage.Text = "Exclude";
            // 
            // panelExclude
            // 
            this.panelExclude.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelExclude.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(239)))), ((int)(((byte)(246)))));
            this.panelExclude.Controls.Add(this.flowLayoutPanel2);
            this.panelExclude.Controls.Add(this.pictExclHelp);
            this.panelExclude.Controls.Add(this.splitContainer1);
            this.panelExclude.Controls.Add(this.lblExclTitle);
            this.panelExclude.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.panelExclude.Location = new System.Drawing.Point(20, 10);
            this.panelExclude.Name = "panelExclude";
            this.panelExclude.Size = new System.Drawing.Size(568, 392);
            this.panelExclude.TabIndex = 15;
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.flowLayoutPanel2.Controls.Add(this.lblExclInfo);
            this.flowLayoutPanel2.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.flowLayoutPanel2.Location = new System.Drawing.Point(20, 375);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Size = new System.Drawing.Size(533, 17);
            this.flowLayoutPanel2.TabIndex = 44;
            // 
            // lblExclInfo
            // 
            this.lblExclInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.lblExclInfo.AutoSize = true;
            this.lblExclInfo.BackColor = System.Drawing.Color.Transparent;
            this.lblExclInfo.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(137)))), ((int)(((byte)(137)))), ((int)(((byte)(137)))));
            this.lblExclInfo.Location = new System.Drawing.Point(345, 0);
            this.lblExclInfo.Name = "lblExclInfo";
            this.lblExclInfo.Size = new System.Drawing.Size(185, 15);
            this.lblExclInfo.TabIndex = 43;
            this.lblExclInfo.Text = "*Right click to add / delete items.";
            // 
            // pictExclHelp
            // 
            this.pictExclHelp.BackColor = System.Drawing.Color.Transparent;
            this.pictExclHelp.Image = ((System.Drawing.Image)(resources.GetObject("pictExclHelp.Image")));
            this.pictExclHelp.Location = new System.Drawing.Point(250, 23);
            this.pictExclHelp.Name = "pictExclHelp";
            this.pictExclHelp.Size = new System.Drawing.Size(13, 13);
            this.pictExclHelp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictExclHelp.TabIndex = 42;
            this.pictExclHelp.TabStop = false;
            this.pictExclHelp.Click += new System.EventHandler(this.pictExclHelp_Click);
            this.pictExclHelp.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictHelp_MouseDown);
            this.pictExclHelp.MouseLeave += new System.EventHandler(this.pictHelp_MouseLeave);
            this.pictExclHelp.MouseHover += new System.EventHandler(this.pictHelp_MouseHover);
            this.pictExclHelp.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictHelp_MouseUp);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer1.BackColor = System.Drawing.Color.Transparent;
            this.splitContainer1.Location = new System.Drawing.Point(20, 53);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.lvwExclFullPath);
            this.splitContainer1.Panel1MinSize = 5;
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.lvwExclPartPath);
            this.splitContainer1.Panel2MinSize = 0;
            this.splitContainer1.Size = new System.Drawing.Size(533, 320);
            this.splitContainer1.SplitterDistance = 150;
            this.splitContainer1.SplitterWidth = 15;
            this.splitContainer1.TabIndex = 2;
            // 
            // lvwExclFullPath
            // 
            this.lvwExclFullPath.Alignment = System.Windows.Forms.ListViewAlignment.Left;
            this.lvwExclFullPath.AllowColumnReorder = true;
            this.lvwExclFullPath.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvwExclFullPath.BackColor = System.Drawing.SystemColors.Window;
            this.lvwExclFullPath.CheckBoxes = true;
            this.lvwExclFullPath.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colmn1});
            this.lvwExclFullPath.ContextMenuStrip = this.mnu_lvwExclFullPath;
            this.lvwExclFullPath.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lvwExclFullPath.FullRowSelect = true;
            this.lvwExclFullPath.GridLines = true;
            this.lvwExclFullPath.Location = new System.Drawing.Point(3, 2);
            this.lvwExclFullPath.Name = "lvwExclFullPath";
            this.lvwExclFullPath.ShowGroups = false;
            this.lvwExclFullPath.Size = new System.Drawing.Size(523, 145);
            this.lvwExclFullPath.TabIndex = 1;
            this.lvwExclFullPath.UseCompatibleStateImageBehavior = false;
            this.lvwExclFullPath.View = System.Windows.Forms.View.Details;
            this.lvwExclFullPath.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvwExclFullPath_ColumnClick);
            this.lvwExclFullPath.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lvwExclFullPath_ItemChecked);
            this.lvwExclFullPath.KeyUp += new System.Windows.Forms.KeyEventHandler(this.lvwExclFullPath_KeyUp);
            this.lvwExclFullPath.MouseLeave += new System.EventHandler(this.lvwExclude_MouseLeave);
            // 
            // colmn1
            // 
            this.colmn1.Text = "Files / Folders with full path names";
            this.colmn1.Width = 540;
            // 
            // lvwExclPartPath
            // 
            this.lvwExclPartPath.Alignment = System.Windows.Forms.ListViewAlignment.Left;
            this.lvwExclPartPath.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lvwExclPartPath.CheckBoxes = true;
            this.lvwExclPartPath.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.lvwExclPartPath.ContextMenuStrip = this.mnu_lvwExclPartPath;
            this.lvwExclPartPath.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lvwExclPartPath.FullRowSelect = true;
            this.lvwExclPartPath.GridLines = true;
            this.lvwExclPartPath.LabelEdit = true;
            this.lvwExclPartPath.Location = new System.Drawing.Point(3, 2);
            this.lvwExclPartPath.Name = "lvwExclPartPath";
            this.lvwExclPartPath.ShowGroups = false;
            this.lvwExclPartPath.Size = new System.Drawing.Size(523, 144);
            this.lvwExclPartPath.TabIndex = 3;
            this.lvwExclPartPath.UseCompatibleStateImageBehavior = false;
            this.lvwExclPartPath.View = System.Windows.Forms.View.Details;
            this.lvwExclPartPath.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.lvwExclPartPath_ColumnClick);
            this.lvwExclPartPath.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.lvwExclPartPath_ItemChecked);
            this.lvwExclPartPath.KeyUp += new System.Windows.Forms.KeyEventHandler(this.lvwExclPartPath_KeyUp);
            this.lvwExclPartPath.MouseLeave += new System.EventHandler(this.lvwExclude_MouseLeave);
            this.lvwExclPartPath.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lvwExclPartPath_MouseUp);
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Files / Folders with partial names";
            this.columnHeader1.Width = 540;
            // 
            // lblExclTitle
            // 
            this.lblExclTitle.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblExclTitle.AutoSize = true;
            this.lblExclTitle.Font = new System.Drawing.Font("Arial", 13F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblExclTitle.Location = new System.Drawing.Point(16, 20);
            this.lblExclTitle.Name = "lblExclTitle";
            this.lblExclTitle.Size = new System.Drawing.Size(227, 16);
            this.lblExclTitle.TabIndex = 6;
            this.lblExclTitle.Text = "Exclude files / folders from backup";
            // 
            // Advancedabpage
            // 
            this.Advancedabpage.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(251)))), ((int)(((byte)(251)))), ((int)(((byte)(251)))));
            this.Advancedabpage.Controls.Add(this.panelAdvanced);
            this.Advancedabpage.Location = new System.Drawing.Point(149, 4);
            this.Advancedabpage.Margin = new System.Windows.Forms.Padding(0);
            this.Advancedabpage.Name = "Advancedabpage";
            this.Advancedabpage.Size = new System.Drawing.Size(607, 422);
            this.Advancedabpage.TabIndex = 2;
            this.Advancedabpage.Text = "Advanced";
            // 
            // panelAdvanced
            // 
            this.panelAdvanced.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelAdvanced.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(239)))), ((int)(((byte)(246)))));
            this.panelAdvanced.Controls.Add(this.txtMapPassword);
            this.panelAdvanced.Controls.Add(this.lblPassword);
            this.panelAdvanced.Controls.Add(this.lblUsername);
            this.panelAdvanced.Controls.Add(this.txtMapUsername);
            this.panelAdvanced.Controls.Add(this.txtShareName);
            this.panelAdvanced.Controls.Add(this.lblShareName);
            this.panelAdvanced.Controls.Add(this.lblDrives);
            this.panelAdvanced.Controls.Add(this.cmbMapDriveList);
            this.panelAdvanced.Controls.Add(this.lblMsg1);
            this.panelAdvanced.Controls.Add(this.txtChfEncKey);
            this.panelAdvanced.Controls.Add(this.lblCnfEncKey);
            this.panelAdvanced.Controls.Add(this.chkEncryption);
            this.panelAdvanced.Controls.Add(this.txtEncKey);
            this.panelAdvanced.Controls.Add(this.lblMsg3);
            this.panelAdvanced.Controls.Add(this.lblMsg4);
            this.panelAdvanced.Controls.Add(this.lblMsg6);
            this.panelAdvanced.Controls.Add(this.lblMsg5);
            this.panelAdvanced.Controls.Add(this.lblMsg2);
            this.panelAdvanced.Controls.Add(this.lblEncKey);
            this.panelAdvanced.Controls.Add(this.pictMapDriveHelp);
            this.panelAdvanced.Controls.Add(this.pictMapSetupHelp);
            this.panelAdvanced.Controls.Add(this.lblMapDriveSetup);
            this.panelAdvanced.Controls.Add(this.lblMessage);
            this.panelAdvanced.Controls.Add(this.chkAuthentication);
            this.panelAdvanced.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.panelAdvanced.Location = new System.Drawing.Point(20, 10);
            this.panelAdvanced.Name = "panelAdvanced";
            this.panelAdvanced.Size = new System.Drawing.Size(568, 392);
            this.panelAdvanced.TabIndex = 16;
            this.panelAdvanced.Paint += new System.Windows.Forms.PaintEventHandler(this.panelAdvanced_Paint);
            this.panelAdvanced.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Panel_MouseMove);
            // 
            // txtMapPassword
            // 
            this.txtMapPassword.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMapPassword.ContextMenuStrip = this.mnu_Empty;
            this.txtMapPassword.Enabled = false;
            this.txtMapPassword.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtMapPassword.Location = new System.Drawing.Point(375, 114);
            this.txtMapPassword.MaxLength = 128;
            this.txtMapPassword.Name = "txtMapPassword";
            this.txtMapPassword.PasswordChar = '*';
            this.txtMapPassword.Size = new System.Drawing.Size(167, 21);
            this.txtMapPassword.TabIndex = 75;
            this.txtMapPassword.TextChanged += new System.EventHandler(this.txtMapPassword_TextChanged);
            // 
            // lblPassword
            // 
            this.lblPassword.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblPassword.AutoSize = true;
            this.lblPassword.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblPassword.Location = new System.Drawing.Point(305, 117);
            this.lblPassword.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(63, 15);
            this.lblPassword.TabIndex = 76;
            this.lblPassword.Text = "Password";
            // 
            // lblUsername
            // 
            this.lblUsername.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblUsername.AutoSize = true;
            this.lblUsername.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblUsername.Location = new System.Drawing.Point(37, 117);
            this.lblUsername.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.lblUsername.Name = "lblUsername";
            this.lblUsername.Size = new System.Drawing.Size(66, 15);
            this.lblUsername.TabIndex = 74;
            this.lblUsername.Text = "Username";
            // 
            // txtMapUsername
            // 
            this.txtMapUsername.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMapUsername.ContextMenuStrip = this.mnu_Empty;
            this.txtMapUsername.Enabled = false;
            this.txtMapUsername.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtMapUsername.Location = new System.Drawing.Point(110, 114);
            this.txtMapUsername.MaxLength = 128;
            this.txtMapUsername.Name = "txtMapUsername";
            this.txtMapUsername.Size = new System.Drawing.Size(142, 21);
            this.txtMapUsername.TabIndex = 73;
            this.txtMapUsername.TextChanged += new System.EventHandler(this.txtMapUsername_TextChanged);
            // 
            // txtShareName
            // 
            this.txtShareName.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtShareName.BackColor = System.Drawing.SystemColors.Window;
            this.txtShareName.ContextMenuStrip = this.mnu_Empty;
            this.txtShareName.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtShareName.Location = new System.Drawing.Point(309, 37);
            this.txtShareName.Name = "txtShareName";
            this.txtShareName.ReadOnly = true;
            this.txtShareName.Size = new System.Drawing.Size(233, 21);
            this.txtShareName.TabIndex = 71;
            // 
            // lblShareName
            // 
            this.lblShareName.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblShareName.AutoSize = true;
            this.lblShareName.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblShareName.Location = new System.Drawing.Point(227, 40);
            this.lblShareName.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.lblShareName.Name = "lblShareName";
            this.lblShareName.Size = new System.Drawing.Size(75, 15);
            this.lblShareName.TabIndex = 72;
            this.lblShareName.Text = "Share name";
            // 
            // lblDrives
            // 
            this.lblDrives.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblDrives.AutoSize = true;
            this.lblDrives.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblDrives.Location = new System.Drawing.Point(37, 40);
            this.lblDrives.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.lblDrives.Name = "lblDrives";
            this.lblDrives.Size = new System.Drawing.Size(42, 15);
            this.lblDrives.TabIndex = 70;
            this.lblDrives.Text = "Drives";
            // 
            // cmbMapDriveList
            // 
            this.cmbMapDriveList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbMapDriveList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMapDriveList.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.cmbMapDriveList.FormattingEnabled = true;
            this.cmbMapDriveList.Location = new System.Drawing.Point(85, 37);
            this.cmbMapDriveList.MaxDropDownItems = cCaption;
            this.cmbMapDriveList.Name = "cmbMapDriveList";
            this.cmbMapDriveList.Size = new System.Drawing.Size(113, 23);
            this.cmbMapDriveList.TabIndex = 69;
            this.cmbMapDriveList.SelectedIndexChanged += new System.EventHandler(this.cmbMapDriveList_SelectedIndexChanged);
            // 
            // lblMsg1
            // 
            this.lblMsg1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMsg1.AutoSize = true;
            this.lblMsg1.BackColor = System.Drawing.Color.Transparent;
            this.lblMsg1.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblMsg1.Location = new System.Drawing.Point(20, 230);
            this.lblMsg1.Name = "lblMsg1";
            this.lblMsg1.Size = new System.Drawing.Size(47, 14);
            this.lblMsg1.TabIndex = 64;
            this.lblMsg1.Text = "Warning";
            // 
            // txtChfEncKey
            // 
            this.txtChfEncKey.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtChfEncKey.Enabled = false;
            this.txtChfEncKey.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtChfEncKey.Location = new System.Drawing.Point(402, 197);
            this.txtChfEncKey.MaxLength = 128;
            this.txtChfEncKey.Name = "txtChfEncKey";
            this.txtChfEncKey.PasswordChar = '*';
            this.txtChfEncKey.Size = new System.Drawing.Size(130, 21);
            this.txtChfEncKey.TabIndex = 56;
            // 
            // lblCnfEncKey
            // 
            this.lblCnfEncKey.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblCnfEncKey.AutoSize = true;
            this.lblCnfEncKey.BackColor = System.Drawing.Color.Transparent;
            this.lblCnfEncKey.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblCnfEncKey.Location = new System.Drawing.Point(265, 200);
            this.lblCnfEncKey.Name = "lblCnfEncKey";
            this.lblCnfEncKey.Size = new System.Drawing.Size(132, 15);
            this.lblCnfEncKey.TabIndex = 63;
            this.lblCnfEncKey.Text = "Confirm Encryption key";
            // 
            // chkEncryption
            // 
            this.chkEncryption.AutoSize = true;
            this.chkEncryption.BackColor = System.Drawing.Color.Transparent;
            this.chkEncryption.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.chkEncryption.Location = new System.Drawing.Point(20, 168);
            this.chkEncryption.Name = "chkEncryption";
            this.chkEncryption.Size = new System.Drawing.Size(299, 19);
            this.chkEncryption.TabIndex = 54;
            this.chkEncryption.Text = "Enable 256-bit proprietary encryption on storage";
            this.chkEncryption.UseVisualStyleBackColor = false;
            this.chkEncryption.Click += new System.EventHandler(this.chkEncryption_Click);
            // 
            // txtEncKey
            // 
            this.txtEncKey.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtEncKey.Enabled = false;
            this.txtEncKey.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtEncKey.Location = new System.Drawing.Point(110, 197);
            this.txtEncKey.MaxLength = 128;
            this.txtEncKey.Name = "txtEncKey";
            this.txtEncKey.PasswordChar = '*';
            this.txtEncKey.Size = new System.Drawing.Size(130, 21);
            this.txtEncKey.TabIndex = 55;
            // 
            // lblMsg3
            // 
            this.lblMsg3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMsg3.BackColor = System.Drawing.Color.Transparent;
            this.lblMsg3.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblMsg3.Location = new System.Drawing.Point(20, 270);
            this.lblMsg3.Name = "lblMsg3";
            this.lblMsg3.Size = new System.Drawing.Size(525, 45);
            this.lblMsg3.TabIndex = 61;
            this.lblMsg3.Text = resources.GetString("lblMsg3.Text");
            // 
            // lblMsg4
            // 
            this.lblMsg4.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMsg4.BackColor = System.Drawing.Color.Transparent;
            this.lblMsg4.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblMsg4.Location = new System.Drawing.Point(20, 318);
            this.lblMsg4.Name = "lblMsg4";
            this.lblMsg4.Size = new System.Drawing.Size(525, 31);
            this.lblMsg4.TabIndex = 60;
            this.lblMsg4.Text = "3. Encryption key once set, can not be changed. To use this option on another comp" +
                "uter for the same account, the same key must be provided for it to work correctl" +
                "y.";
            // 
            // lblMsg6
            // 
            this.lblMsg6.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMsg6.AutoSize = true;
            this.lblMsg6.BackColor = System.Drawing.Color.Transparent;
            this.lblMsg6.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblMsg6.Location = new System.Drawing.Point(20, 370);
            this.lblMsg6.Name = "lblMsg6";
            this.lblMsg6.Size = new System.Drawing.Size(363, 14);
            this.lblMsg6.TabIndex = 57;
            this.lblMsg6.Text = "5. All encrypted data will be backed up to a folder called \'Encrypted_Data\'.";
            // 
            // lblMsg5
            // 
            this.lblMsg5.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMsg5.AutoSize = true;
            this.lblMsg5.BackColor = System.Drawing.Color.Transparent;
            this.lblMsg5.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblMsg5.Location = new System.Drawing.Point(20, 352);
            this.lblMsg5.Name = "lblMsg5";
            this.lblMsg5.Size = new System.Drawing.Size(441, 14);
            this.lblMsg5.TabIndex = 58;
            this.lblMsg5.Text = "4. Files encrypted using ElmeRa for Windows can be decrypted only with this appl" +
                "ication.";
            // 
            // lblMsg2
            // 
            this.lblMsg2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMsg2.AutoSize = true;
            this.lblMsg2.BackColor = System.Drawing.Color.Transparent;
            this.lblMsg2.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblMsg2.Location = new System.Drawing.Point(20, 250);
            this.lblMsg2.Name = "lblMsg2";
            this.lblMsg2.Size = new System.Drawing.Size(416, 14);
            this.lblMsg2.TabIndex = 59;
            this.lblMsg2.Text = "1. This is in addition to the default 128-bit SSL encryption, used to transfer yo" +
                "ur data.";
            // 
            // lblEncKey
            // 
            this.lblEncKey.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblEncKey.AutoSize = true;
            this.lblEncKey.BackColor = System.Drawing.Color.Transparent;
            this.lblEncKey.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblEncKey.Location = new System.Drawing.Point(20, 200);
            this.lblEncKey.Name = "lblEncKey";
            this.lblEncKey.Size = new System.Drawing.Size(85, 15);
            this.lblEncKey.TabIndex = 62;
            this.lblEncKey.Text = "Encryption key";
            // 
            // pictMapDriveHelp
            // 
            this.pictMapDriveHelp.BackColor = System.Drawing.Color.Transparent;
            this.pictMapDriveHelp.Image = ((System.Drawing.Image)(resources.GetObject("pictMapDriveHelp.Image")));
            this.pictMapDriveHelp.Location = new System.Drawing.Point(155, 18);
            this.pictMapDriveHelp.Name = "pictMapDriveHelp";
            this.pictMapDriveHelp.Size = new System.Drawing.Size(13, 13);
            this.pictMapDriveHelp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictMapDriveHelp.TabIndex = 41;
            this.pictMapDriveHelp.TabStop = false;
            this.pictMapDriveHelp.Click += new System.EventHandler(this.pictMapDriveHelp_Click);
            this.pictMapDriveHelp.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictHelp_MouseDown);
            this.pictMapDriveHelp.MouseLeave += new System.EventHandler(this.pictHelp_MouseLeave);
            this.pictMapDriveHelp.MouseHover += new System.EventHandler(this.pictHelp_MouseHover);
            this.pictMapDriveHelp.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictHelp_MouseUp);
            // 
            // pictMapSetupHelp
            // 
            this.pictMapSetupHelp.BackColor = System.Drawing.Color.Transparent;
            this.pictMapSetupHelp.Image = ((System.Drawing.Image)(resources.GetObject("pictMapSetupHelp.Image")));
            this.pictMapSetupHelp.Location = new System.Drawing.Point(164, 91);
            this.pictMapSetupHelp.Name = "pictMapSetupHelp";
            this.pictMapSetupHelp.Size = new System.Drawing.Size(13, 13);
            this.pictMapSetupHelp.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictMapSetupHelp.TabIndex = 39;
            this.pictMapSetupHelp.TabStop = false;
            this.pictMapSetupHelp.Click += new System.EventHandler(this.pictMapSetupHelp_Click);
            this.pictMapSetupHelp.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictHelp_MouseDown);
            this.pictMapSetupHelp.MouseLeave += new System.EventHandler(this.pictHelp_MouseLeave);
            this.pictMapSetupHelp.MouseHover += new System.EventHandler(this.pictHelp_MouseHover);
            this.pictMapSetupHelp.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictHelp_MouseUp);
            // 
            // lblMapDriveSetup
            // 
            this.lblMapDriveSetup.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMapDriveSetup.AutoSize = true;
            this.lblMapDriveSetup.Font = new System.Drawing.Font("Arial", 13F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblMapDriveSetup.Location = new System.Drawing.Point(18, 15);
            this.lblMapDriveSetup.Name = "lblMapDriveSetup";
            this.lblMapDriveSetup.Size = new System.Drawing.Size(133, 16);
            this.lblMapDriveSetup.TabIndex = 38;
            this.lblMapDriveSetup.Text = "Mapped drive setup";
            // 
            // lblMessage
            // 
            this.lblMessage.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMessage.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblMessage.Location = new System.Drawing.Point(35, 67);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(486, 37);
            this.lblMessage.TabIndex = 36;
            this.lblMessage.Text = "Authenticate to allow the scheduled backup of the mapped drive in system Log-off " +
                "mode";
            this.lblMessage.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // chkAuthentication
            // 
            this.chkAuthentication.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.chkAuthentication.AutoSize = true;
            this.chkAuthentication.Font = new System.Drawing.Font("Arial", 13F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.chkAuthentication.Location = new System.Drawing.Point(40, 87);
            this.chkAuthentication.Name = "chkAuthentication";
            this.chkAuthentication.Size = new System.Drawing.Size(119, 20);
            this.chkAuthentication.TabIndex = 3;
            this.chkAuthentication.Text = "Authentication";
            this.chkAuthentication.UseVisualStyleBackColor = true;
            this.chkAuthentication.CheckedChanged += new System.EventHandler(this.chkAuthentication_CheckedChanged);
            // 
            // Networktabpage
            // 
            this.Networktabpage.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(251)))), ((int)(((byte)(251)))), ((int)(((byte)(251)))));
            this.Networktabpage.Controls.Add(this.panelNetwork);
            this.Networktabpage.Location = new System.Drawing.Point(149, 4);
            this.Networktabpage.Margin = new System.Windows.Forms.Padding(0);
            this.Networktabpage.Name = "Networktabpage";
            this.Networktabpage.Size = new System.Drawing.Size(607, 422);
            this.Networktabpage.TabIndex = 3;
            this.Networktabpage.Text = "Network";
            // 
            // panelNetwork
            // 
            this.panelNetwork.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panelNetwork.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(239)))), ((int)(((byte)(246)))));
            this.panelNetwork.Controls.Add(this.flowLayoutPanel5);
            this.panelNetwork.Controls.Add(this.flowLayoutPanel4);
            this.panelNetwork.Controls.Add(this.flowLayoutPanel10);
            this.panelNetwork.Controls.Add(this.flowLayoutPanel9);
            this.panelNetwork.Controls.Add(this.flowLayoutPanel8);
            this.panelNetwork.Controls.Add(this.flowLayoutPanel7);
            this.panelNetwork.Controls.Add(this.pictProxy);
            this.panelNetwork.Controls.Add(this.lblProxyDetails);
            this.panelNetwork.Controls.Add(this.chkProxyAuthenticate);
            this.panelNetwork.Controls.Add(this.rbManual);
            this.panelNetwork.Controls.Add(this.rbAuto);
            this.panelNetwork.Controls.Add(this.rbNoProxy);
            this.panelNetwork.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.panelNetwork.Location = new System.Drawing.Point(20, 10);
            this.panelNetwork.Name = "panelNetwork";
            this.panelNetwork.Size = new System.Drawing.Size(568, 392);
            this.panelNetwork.TabIndex = 17;
            this.panelNetwork.Paint += new System.Windows.Forms.PaintEventHandler(this.panelNetwork_Paint);
            this.panelNetwork.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Panel_MouseMove);
            // 
            // flowLayoutPanel5
            // 
            this.flowLayoutPanel5.Controls.Add(this.lblBW2);
            this.flowLayoutPanel5.Controls.Add(this.Sliderpause);
            this.flowLayoutPanel5.Controls.Add(this.lblPause);
            this.flowLayoutPanel5.Location = new System.Drawing.Point(20, 337);
            this.flowLayoutPanel5.Name = "flowLayoutPanel5";
            this.flowLayoutPanel5.Size = new System.Drawing.Size(517, 36);
            this.flowLayoutPanel5.TabIndex = 54;
            // 
            // lblBW2
            // 
            this.lblBW2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblBW2.AutoSize = true;
            this.lblBW2.BackColor = System.Drawing.Color.Transparent;
            this.lblBW2.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblBW2.Location = new System.Drawing.Point(3, 5);
            this.lblBW2.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.lblBW2.Name = "lblBW2";
            this.lblBW2.Size = new System.Drawing.Size(81, 28);
            this.lblBW2.TabIndex = 40;
            this.lblBW2.Text = "PC not in use";
            this.lblBW2.Visible = false;
            // 
            // Sliderpause
            // 
            this.Sliderpause.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Sliderpause.AutoSize = false;
            this.Sliderpause.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(239)))), ((int)(((byte)(246)))));
            this.Sliderpause.Location = new System.Drawing.Point(90, 3);
            this.Sliderpause.Maximum = 100;
            this.Sliderpause.Minimum = 1;
            this.Sliderpause.MinimumSize = new System.Drawing.Size(0, 27);
            this.Sliderpause.Name = "Sliderpause";
            this.Sliderpause.Size = new System.Drawing.Size(278, 27);
            this.Sliderpause.TabIndex = 11;
            this.Sliderpause.TickStyle = System.Windows.Forms.TickStyle.None;
            this.Sliderpause.Value = 100;
            this.Sliderpause.Visible = false;
            this.Sliderpause.Scroll += new System.EventHandler(this.Sliderpause_Scroll);
            // 
            // lblPause
            // 
            this.lblPause.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblPause.AutoSize = true;
            this.lblPause.BackColor = System.Drawing.Color.Transparent;
            this.lblPause.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblPause.Location = new System.Drawing.Point(374, 7);
            this.lblPause.Margin = new System.Windows.Forms.Padding(3, 7, 3, 0);
            this.lblPause.Name = "lblPause";
            this.lblPause.Size = new System.Drawing.Size(39, 26);
            this.lblPause.TabIndex = 42;
            this.lblPause.Text = "100%";
            this.lblPause.Visible = false;
            // 
            // flowLayoutPanel4
            // 
            this.flowLayoutPanel4.Controls.Add(this.lblBW1);
            this.flowLayoutPanel4.Controls.Add(this.sliderBandwidth);
            this.flowLayoutPanel4.Controls.Add(this.lablBandWidth);
            this.flowLayoutPanel4.Location = new System.Drawing.Point(20, 293);
            this.flowLayoutPanel4.Name = "flowLayoutPanel4";
            this.flowLayoutPanel4.Size = new System.Drawing.Size(517, 34);
            this.flowLayoutPanel4.TabIndex = 53;
            // 
            // lblBW1
            // 
            this.lblBW1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblBW1.AutoSize = true;
            this.lblBW1.BackColor = System.Drawing.Color.Transparent;
            this.lblBW1.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblBW1.Location = new System.Drawing.Point(3, 5);
            this.lblBW1.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.lblBW1.Name = "lblBW1";
            this.lblBW1.Size = new System.Drawing.Size(61, 28);
            this.lblBW1.TabIndex = 39;
            this.lblBW1.Text = "PC in use";
            // 
            // sliderBandwidth
            // 
            this.sliderBandwidth.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.sliderBandwidth.AutoSize = false;
            this.sliderBandwidth.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(239)))), ((int)(((byte)(246)))));
            this.sliderBandwidth.Location = new System.Drawing.Point(70, 3);
            this.sliderBandwidth.Maximum = 100;
            this.sliderBandwidth.Minimum = 1;
            this.sliderBandwidth.MinimumSize = new System.Drawing.Size(0, 27);
            this.sliderBandwidth.Name = "sliderBandwidth";
            this.sliderBandwidth.Size = new System.Drawing.Size(278, 27);
            this.sliderBandwidth.TabIndex = 10;
            this.sliderBandwidth.TickStyle = System.Windows.Forms.TickStyle.None;
            this.sliderBandwidth.Value = 100;
            this.sliderBandwidth.Scroll += new System.EventHandler(this.sliderBandwidth_Scroll);
            // 
            // lablBandWidth
            // 
            this.lablBandWidth.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lablBandWidth.AutoSize = true;
            this.lablBandWidth.BackColor = System.Drawing.Color.Transparent;
            this.lablBandWidth.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lablBandWidth.Location = new System.Drawing.Point(354, 7);
            this.lablBandWidth.Margin = new System.Windows.Forms.Padding(3, 7, 3, 0);
            this.lablBandWidth.Name = "lablBandWidth";
            this.lablBandWidth.Size = new System.Drawing.Size(39, 26);
            this.lablBandWidth.TabIndex = 41;
            this.lablBandWidth.Text = "100%";
            // 
            // flowLayoutPanel10
            // 
            this.flowLayoutPanel10.BackColor = System.Drawing.Color.Transparent;
            this.flowLayoutPanel10.Controls.Add(this.lblServer);
            this.flowLayoutPanel10.Controls.Add(this.txtProxyServer);
            this.flowLayoutPanel10.Controls.Add(this.lblPort);
            this.flowLayoutPanel10.Controls.Add(this.txtProxyPort);
            this.flowLayoutPanel10.Location = new System.Drawing.Point(170, 44);
            this.flowLayoutPanel10.Name = "flowLayoutPanel10";
            this.flowLayoutPanel10.Size = new System.Drawing.Size(367, 28);
            this.flowLayoutPanel10.TabIndex = 52;
            // 
            // lblServer
            // 
            this.lblServer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblServer.AutoSize = true;
            this.lblServer.BackColor = System.Drawing.Color.Transparent;
            this.lblServer.Enabled = false;
            this.lblServer.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblServer.Location = new System.Drawing.Point(3, 6);
            this.lblServer.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.lblServer.Name = "lblServer";
            this.lblServer.Size = new System.Drawing.Size(42, 15);
            this.lblServer.TabIndex = 29;
            this.lblServer.Text = "Server";
            // 
            // txtProxyServer
            // 
            this.txtProxyServer.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtProxyServer.ContextMenuStrip = this.mnu_Empty;
            this.txtProxyServer.Enabled = false;
            this.txtProxyServer.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtProxyServer.Location = new System.Drawing.Point(51, 3);
            this.txtProxyServer.MaxLength = 128;
            this.txtProxyServer.Name = "txtProxyServer";
            this.txtProxyServer.Size = new System.Drawing.Size(145, 21);
            this.txtProxyServer.TabIndex = 4;
            this.txtProxyServer.TextChanged += new System.EventHandler(this.txtProxyServer_TextChanged);
            // 
            // lblPort
            // 
            this.lblPort.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblPort.AutoSize = true;
            this.lblPort.BackColor = System.Drawing.Color.Transparent;
            this.lblPort.Enabled = false;
            this.lblPort.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblPort.Location = new System.Drawing.Point(202, 6);
            this.lblPort.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
            this.lblPort.Name = "lblPort";
            this.lblPort.Size = new System.Drawing.Size(29, 15);
            this.lblPort.TabIndex = 30;
            this.lblPort.Text = "Port";
            // 
            // txtProxyPort
            // 
            this.txtProxyPort.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtProxyPort.ContextMenuStrip = this.mnu_Empty;
            this.txtProxyPort.Enabled = false;
            this.txtProxyPort.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtProxyPort.Location = new System.Drawing.Point(237, 3);
            this.txtProxyPort.MaxLength = 128;
            this.txtProxyPort.Name = "txtProxyPort";
            this.txtProxyPort.Size = new System.Drawing.Size(103, 21);
            this.txtProxyPort.TabIndex = 5;
            this.txtProxyPort.TextChanged += new System.EventHandler(this.txtProxyPort_TextChanged);
            this.txtProxyPort.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtProxyPort_KeyPress);
            // 
            // flowLayoutPanel9
            // 
            this.flowLayoutPanel9.BackColor = System.Drawing.Color.Transparent;
            this.flowLayoutPanel9.Controls.Add(this.txtProxyPassword);
            this.flowLayoutPanel9.Controls.Add(this.lblProxyPassword);
            this.flowLayoutPanel9.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.flowLayoutPanel9.Location = new System.Drawing.Point(156, 170);
            this.flowLayoutPanel9.Name = "flowLayoutPanel9";
            this.flowLayoutPanel9.Size = new System.Drawing.Size(381, 26);
            this.flowLayoutPanel9.TabIndex = 51;
            // 
            // txtProxyPassword
            // 
            this.txtProxyPassword.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtProxyPassword.ContextMenuStrip = this.mnu_Empty;
            this.txtProxyPassword.Enabled = false;
            this.txtProxyPassword.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtProxyPassword.Location = new System.Drawing.Point(125, 3);
            this.txtProxyPassword.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.txtProxyPassword.MaxLength = 128;
            this.txtProxyPassword.Name = "txtProxyPassword";
            this.txtProxyPassword.PasswordChar = '*';
            this.txtProxyPassword.Size = new System.Drawing.Size(253, 21);
            this.txtProxyPassword.TabIndex = 8;
            this.txtProxyPassword.TextChanged += new System.EventHandler(this.txtProxyPassword_TextChanged);
            // 
            // lblProxyPassword
            // 
            this.lblProxyPassword.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblProxyPassword.AutoSize = true;
            this.lblProxyPassword.BackColor = System.Drawing.Color.Transparent;
            this.lblProxyPassword.Enabled = false;
            this.lblProxyPassword.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblProxyPassword.Location = new System.Drawing.Point(62, 6);
            this.lblProxyPassword.Margin = new System.Windows.Forms.Padding(3, 6, 0, 0);
            this.lblProxyPassword.Name = "lblProxyPassword";
            this.lblProxyPassword.Size = new System.Drawing.Size(63, 15);
            this.lblProxyPassword.TabIndex = 34;
            this.lblProxyPassword.Text = "Password";
            // 
            // flowLayoutPanel8
            // 
            this.flowLayoutPanel8.BackColor = System.Drawing.Color.Transparent;
            this.flowLayoutPanel8.Controls.Add(this.txtProxyUsername);
            this.flowLayoutPanel8.Controls.Add(this.lblProxyUsername);
            this.flowLayoutPanel8.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.flowLayoutPanel8.Location = new System.Drawing.Point(156, 128);
            this.flowLayoutPanel8.Name = "flowLayoutPanel8";
            this.flowLayoutPanel8.Size = new System.Drawing.Size(381, 26);
            this.flowLayoutPanel8.TabIndex = 50;
            // 
            // txtProxyUsername
            // 
            this.txtProxyUsername.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtProxyUsername.ContextMenuStrip = this.mnu_Empty;
            this.txtProxyUsername.Enabled = false;
            this.txtProxyUsername.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.txtProxyUsername.Location = new System.Drawing.Point(125, 3);
            this.txtProxyUsername.Margin = new System.Windows.Forms.Padding(0, 3, 3, 3);
            this.txtProxyUsername.MaxLength = 128;
            this.txtProxyUsername.Name = "txtProxyUsername";
            this.txtProxyUsername.Size = new System.Drawing.Size(253, 21);
            this.txtProxyUsername.TabIndex = 7;
            this.txtProxyUsername.TextChanged += new System.EventHandler(this.txtProxyUsername_TextChanged);
            // 
            // lblProxyUsername
            // 
            this.lblProxyUsername.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblProxyUsername.AutoSize = true;
            this.lblProxyUsername.BackColor = System.Drawing.Color.Transparent;
            this.lblProxyUsername.Enabled = false;
            this.lblProxyUsername.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblProxyUsername.Location = new System.Drawing.Point(59, 6);
            this.lblProxyUsername.Margin = new System.Windows.Forms.Padding(3, 6, 0, 0);
            this.lblProxyUsername.Name = "lblProxyUsername";
            this.lblProxyUsername.Size = new System.Drawing.Size(66, 15);
            this.lblProxyUsername.TabIndex = 33;
            this.lblProxyUsername.Text = "Username";
            // 
            // flowLayoutPanel7
            // 
            this.flowLayoutPanel7.Controls.Add(this.lblBWThrottle);
            this.flowLayoutPanel7.Controls.Add(this.pictBW);
            this.flowLayoutPanel7.Controls.Add(this.chkbandwidth);
            this.flowLayoutPanel7.Controls.Add(this.pictAutoPause);
            this.flowLayoutPanel7.Location = new System.Drawing.Point(22, 251);
            this.flowLayoutPanel7.Name = "flowLayoutPanel7";
            this.flowLayoutPanel7.Size = new System.Drawing.Size(515, 29);
            this.flowLayoutPanel7.TabIndex = 49;
            // 
            // lblBWThrottle
            // 
            this.lblBWThrottle.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblBWThrottle.AutoSize = true;
            this.lblBWThrottle.BackColor = System.Drawing.Color.Transparent;
            this.lblBWThrottle.Font = new System.Drawing.Font("Arial", 13F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblBWThrottle.Location = new System.Drawing.Point(3, 5);
            this.lblBWThrottle.Margin = new System.Windows.Forms.Padding(3, 5, 3, 0);
            this.lblBWThrottle.Name = "lblBWThrottle";
            this.lblBWThrottle.Size = new System.Drawing.Size(125, 20);
            this.lblBWThrottle.TabIndex = 45;
            this.lblBWThrottle.Text = "Bandwidth throttle";
            this.lblBWThrottle.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lblBWThrottle_MouseUp);
            // 
            // pictBW
            // 
            this.pictBW.BackColor = System.Drawing.Color.Transparent;
            this.pictBW.Image = ((System.Drawing.Image)(resources.GetObject("pictBW.Image")));
            this.pictBW.Location = new System.Drawing.Point(134, 7);
            this.pictBW.Margin = new System.Windows.Forms.Padding(3, 7, 3, 3);
            this.pictBW.Name = "pictBW";
            this.pictBW.Size = new System.Drawing.Size(13, 13);
            this.pictBW.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictBW.TabIndex = 48;
            this.pictBW.TabStop = false;
            this.pictBW.Click += new System.EventHandler(this.pictBW_Click);
            // 
            // chkbandwidth
            // 
            this.chkbandwidth.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.chkbandwidth.AutoSize = true;
            this.chkbandwidth.BackColor = System.Drawing.Color.Transparent;
            this.chkbandwidth.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.chkbandwidth.Location = new System.Drawing.Point(200, 3);
            this.chkbandwidth.Margin = new System.Windows.Forms.Padding(50, 3, 3, 3);
            this.chkbandwidth.Name = "chkbandwidth";
            this.chkbandwidth.Size = new System.Drawing.Size(90, 19);
            this.chkbandwidth.TabIndex = 9;
            this.chkbandwidth.Text = "Auto-Pause";
            this.chkbandwidth.UseVisualStyleBackColor = false;
            this.chkbandwidth.CheckedChanged += new System.EventHandler(this.chkbandwidth_CheckedChanged);
            // 
            // pictAutoPause
            // 
            this.pictAutoPause.BackColor = System.Drawing.Color.Transparent;
            this.pictAutoPause.Image = ((System.Drawing.Image)(resources.GetObject("pictAutoPause.Image")));
            this.pictAutoPause.Location = new System.Drawing.Point(296, 5);
            this.pictAutoPause.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.pictAutoPause.Name = "pictAutoPause";
            this.pictAutoPause.Size = new System.Drawing.Size(13, 13);
            this.pictAutoPause.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictAutoPause.TabIndex = 46;
            this.pictAutoPause.TabStop = false;
            this.pictAutoPause.Click += new System.EventHandler(this.pictAutoPause_Click);
            // 
            // pictProxy
            // 
            this.pictProxy.BackColor = System.Drawing.Color.Transparent;
            this.pictProxy.Image = ((System.Drawing.Image)(resources.GetObject("pictProxy.Image")));
            this.pictProxy.Location = new System.Drawing.Point(121, 20);
            this.pictProxy.Name = "pictProxy";
            this.pictProxy.Size = new System.Drawing.Size(13, 13);
            this.pictProxy.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictProxy.TabIndex = 47;
            this.pictProxy.TabStop = false;
            this.pictProxy.Click += new System.EventHandler(this.pictProxy_Click);
            // 
            // lblProxyDetails
            // 
            this.lblProxyDetails.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblProxyDetails.AutoSize = true;
            this.lblProxyDetails.Font = new System.Drawing.Font("Arial", 13F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.lblProxyDetails.Location = new System.Drawing.Point(17, 17);
            this.lblProxyDetails.Name = "lblProxyDetails";
            this.lblProxyDetails.Size = new System.Drawing.Size(97, 16);
            this.lblProxyDetails.TabIndex = 35;
            this.lblProxyDetails.Text = "Proxy settings";
            // 
            // chkProxyAuthenticate
            // 
            this.chkProxyAuthenticate.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.chkProxyAuthenticate.AutoSize = true;
            this.chkProxyAuthenticate.BackColor = System.Drawing.Color.Transparent;
            this.chkProxyAuthenticate.Enabled = false;
            this.chkProxyAuthenticate.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.chkProxyAuthenticate.Location = new System.Drawing.Point(203, 94);
            this.chkProxyAuthenticate.Name = "chkProxyAuthenticate";
            this.chkProxyAuthenticate.Size = new System.Drawing.Size(199, 19);
            this.chkProxyAuthenticate.TabIndex = 6;
            this.chkProxyAuthenticate.Text = "Proxy server requires password";
            this.chkProxyAuthenticate.UseVisualStyleBackColor = false;
            this.chkProxyAuthenticate.Click += new System.EventHandler(this.chkProxyAuthenticate_Click);
            this.chkProxyAuthenticate.MouseUp += new System.Windows.Forms.MouseEventHandler(this.chkProxyAuthenticate_MouseUp);
            // 
            // rbManual
            // 
            this.rbManual.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.rbManual.AutoSize = true;
            this.rbManual.BackColor = System.Drawing.Color.Transparent;
            this.rbManual.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.rbManual.Location = new System.Drawing.Point(22, 113);
            this.rbManual.Name = "rbManual";
            this.rbManual.Size = new System.Drawing.Size(65, 19);
            this.rbManual.TabIndex = 3;
            this.rbManual.TabStop = true;
            this.rbManual.Text = "Manual";
            this.rbManual.UseVisualStyleBackColor = false;
            this.rbManual.CheckedChanged += new System.EventHandler(this.rbManual_CheckedChanged);
            this.rbManual.MouseUp += new System.Windows.Forms.MouseEventHandler(this.rbManual_MouseUp);
            // 
            // rbAuto
            // 
            this.rbAuto.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.rbAuto.AutoSize = true;
            this.rbAuto.BackColor = System.Drawing.Color.Transparent;
            this.rbAuto.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.rbAuto.Location = new System.Drawing.Point(22, 83);
            this.rbAuto.Name = "rbAuto";
            this.rbAuto.Size = new System.Drawing.Size(86, 19);
            this.rbAuto.TabIndex = 2;
            this.rbAuto.TabStop = true;
            this.rbAuto.Text = "Auto-detect";
            this.rbAuto.UseVisualStyleBackColor = false;
            this.rbAuto.CheckedChanged += new System.EventHandler(this.rbAuto_CheckedChanged);
            this.rbAuto.Click += new System.EventHandler(this.rbAuto_Click);
            this.rbAuto.MouseUp += new System.Windows.Forms.MouseEventHandler(this.rbAuto_MouseUp);
            // 
            // rbNoProxy
            // 
            this.rbNoProxy.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.rbNoProxy.AutoSize = true;
            this.rbNoProxy.BackColor = System.Drawing.Color.Transparent;
            this.rbNoProxy.Checked = true;
            this.rbNoProxy.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.rbNoProxy.Location = new System.Drawing.Point(22, 53);
            this.rbNoProxy.Name = "rbNoProxy";
            this.rbNoProxy.Size = new System.Drawing.Size(73, 19);
            this.rbNoProxy.TabIndex = 1;
            this.rbNoProxy.TabStop = true;
            this.rbNoProxy.Text = "No Proxy";
            this.rbNoProxy.UseVisualStyleBackColor = false;
            this.rbNoProxy.CheckedChanged += new System.EventHandler(this.rbNoProxy_CheckedChanged);
            // 
            // pictSleepMode2Help
            // 
            this.pictSleepMode2Help.BackColor = System.Drawing.Color.Transparent;
            this.pictSleepMode2Help.Image = ((System.Drawing.Image)(resources.GetObject("pictSleepMode2Help.Image")));
            this.pictSleepMode2Help.Location = new System.Drawing.Point(278, 196);
            this.pictSleepMode2Help.Name = "pictSleepMode2Help";
            this.pictSleepMode2Help.Size = new System.Drawing.Size(13, 13);
            this.pictSleepMode2Help.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictSleepMode2Help.TabIndex = 101;
            this.pictSleepMode2Help.TabStop = false;
            this.pictSleepMode2Help.Click += new System.EventHandler(this.pictSleepMode2Help_Click);
            // 
            // Preferences
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(793, 545);
            this.ControlBox = false;
            this.Controls.Add(this.lblPreferences);
            this.Controls.Add(this.updateFlowPanel);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.pictResize);
            this.Controls.Add(this.lblAppUsername);
            this.Controls.Add(this.lbl_TabControlPatch);
            this.Controls.Add(this.pic_TopSeparator);
            this.Controls.Add(this.lbl_BlueStrip);
            this.Controls.Add(this.pnl_TopRight);
            this.Controls.Add(this.tab_PrefTabCntrl);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(793, 545);
            this.Name = "Preferences";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "ElmeRa Preferences";
            this.Load += new System.EventHandler(this.Preferences_Load);
            this.Shown += new System.EventHandler(this.Preferences_Shown);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Form1_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Preferences_MouseMove);
            this.Move += new System.EventHandler(this.Preferences_Move);
            this.Resize += new System.EventHandler(this.Preferences_Resize);
            this.pnl_TopRight.ResumeLayout(false);
            this.pnl_TopRight.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pic_Close)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pic_Minimize)).EndInit();
            this.mnu_lvwExclFullPath.ResumeLayout(false);
            this.mnu_lvwExclPartPath.ResumeLayout(false);
            this.mnuTray.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pic_TopSeparator)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictHelp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictResize)).EndInit();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.updateFlowPanel.ResumeLayout(false);
            this.updateFlowPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pict_Logo)).EndInit();
            this.tab_PrefTabCntrl.ResumeLayout(false);
            this.Generaltabpage.ResumeLayout(false);
            this.panelGeneral.ResumeLayout(false);
            this.panelGeneral.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictEnableAutoUpdate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictMultiProfileHelp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictSleepModeHelp)).EndInit();
            this.pnlMirrRel.ResumeLayout(false);
            this.pnlMirrRel.PerformLayout();
            this.pnl_CDPBkpsetName.ResumeLayout(false);
            this.pnl_CDPBkpsetName.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictRestoreHelp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictVerHelp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictOpenFileBrowse)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictAlert7days)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictMPC)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictOpenFile)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictCDPHelp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.UpDnNotify)).EndInit();
            this.Excludetabpage.ResumeLayout(false);
            this.panelExclude.ResumeLayout(false);
            this.panelExclude.PerformLayout();
            this.flowLayoutPanel2.ResumeLayout(false);
            this.flowLayoutPanel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictExclHelp)).EndInit();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.Advancedabpage.ResumeLayout(false);
            this.panelAdvanced.ResumeLayout(false);
            this.panelAdvanced.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictMapDriveHelp)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictMapSetupHelp)).EndInit();
            this.Networktabpage.ResumeLayout(false);
            this.panelNetwork.ResumeLayout(false);
            this.panelNetwork.PerformLayout();
            this.flowLayoutPanel5.ResumeLayout(false);
            this.flowLayoutPanel5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Sliderpause)).EndInit();
            this.flowLayoutPanel4.ResumeLayout(false);
            this.flowLayoutPanel4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sliderBandwidth)).EndInit();
            this.flowLayoutPanel10.ResumeLayout(false);
            this.flowLayoutPanel10.PerformLayout();
            this.flowLayoutPanel9.ResumeLayout(false);
            this.flowLayoutPanel9.PerformLayout();
            this.flowLayoutPanel8.ResumeLayout(false);
            this.flowLayoutPanel8.PerformLayout();
            this.flowLayoutPanel7.ResumeLayout(false);
            this.flowLayoutPanel7.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictBW)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictAutoPause)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictProxy)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictSleepMode2Help)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #region Windows Form Designer generated fields

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Panel pnl_TopRight;
        private System.Windows.Forms.PictureBox pic_Close;
        private System.Windows.Forms.PictureBox pic_Minimize;
        private System.Windows.Forms.Label lbl_BlueStrip;
        private System.Windows.Forms.ImageList imageListFilesDir;
        private System.Windows.Forms.Label lblPreferences;
        private System.Windows.Forms.Label lblAppUsername;
        private System.Windows.Forms.Label lblChangePswd;
        private System.Windows.Forms.ContextMenuStrip mnu_lvwExclFullPath;
        private System.Windows.Forms.ToolStripMenuItem mnuExclInsertFullPathFile;
        private System.Windows.Forms.ToolStripMenuItem mnuExclDeleteFullPath;
        private System.Windows.Forms.ContextMenuStrip mnu_lvwExclPartPath;
        private System.Windows.Forms.ToolStripMenuItem mnuExclInserPartPathFile;
        private System.Windows.Forms.ToolStripMenuItem mnuExclInsertPartPathDir;
        private System.Windows.Forms.ToolStripMenuItem mnuExclDeletePartPath;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.ContextMenuStrip mnuTray;
        private System.Windows.Forms.ToolStripMenuItem mnuQuotaUpgrade;
        private System.Windows.Forms.ToolStripMenuItem mnuReferral;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem5;
        private System.Windows.Forms.ToolStripMenuItem mnuLaunchBriveDor;
        private System.Windows.Forms.ToolStripMenuItem mnuBriveDorWebsite;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem4;
        private System.Windows.Forms.ToolStripMenuItem mnuCheckForUpdate;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem mnuPreferences;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem6;
        private System.Windows.Forms.ToolStripMenuItem mnuStatus;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem mnu_ViewProgress_1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private System.Windows.Forms.ToolStripMenuItem mnuScheduler;
        private System.Windows.Forms.ToolStripMenuItem mnuManageAllSchJob;
        private System.Windows.Forms.ToolStripMenuItem mnu_ViewProgress;
        private System.Windows.Forms.ToolStripMenuItem mnuPauseBackup;
        private System.Windows.Forms.ToolStripMenuItem mnuStopSchBackup;
        private System.Windows.Forms.ToolStripMenuItem mnuDisableBackupSch;
        private System.Windows.Forms.ToolStripMenuItem mnuBackupNow;
        private System.Windows.Forms.ToolStripMenuItem mnuEditScheduler;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem mnuCDP;
        private System.Windows.Forms.ToolStripMenuItem mnuWebManagement;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem mnuBriveDorSync;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem mnuViewLogs_TrayCMItem;
        private System.Windows.Forms.ToolStripMenuItem mnuSendErrReport;
        private System.Windows.Forms.ToolStripMenuItem mnuHelp;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem3;
        private System.Windows.Forms.ToolStripMenuItem mnuQuit;
        private System.Windows.Forms.NotifyIcon notifyIconTray;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ContextMenuStrip mnu_Empty;
        private System.Windows.Forms.PictureBox pic_TopSeparator;
        private System.Windows.Forms.ToolTip toolTips;
        private System.Windows.Forms.PictureBox pictHelp;
        private System.Windows.Forms.PictureBox pictResize;
        private System.Windows.Forms.Timer timer_NotificMsg;
        private System.Windows.Forms.ImageList imglstTrayIcons;
        private System.Windows.Forms.Timer timer_ReadSchData;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private UserControls.CustomButton btnUpgrade;
        private System.Windows.Forms.ComboBox cmbChooseLanguages;
        private System.Windows.Forms.Label lblChooseLang;
        private System.Windows.Forms.Label lbl_TabControlPatch;
        private UserControls.BufferedFlowLayoutPanel updateFlowPanel;
        private System.Windows.Forms.PictureBox pict_Logo;
        private System.Windows.Forms.Label lbl_Version_Pref;
        private UserControls.CustomButton btnCheckUpdate;
        private UserControls.TabControlEx tab_PrefTabCntrl;
        private System.Windows.Forms.TabPage Generaltabpage;
        private System.Windows.Forms.Panel panelGeneral;
        private System.Windows.Forms.CheckBox chkSleepMode2;
        private System.Windows.Forms.PictureBox pictEnableAutoUpdate;
        private System.Windows.Forms.CheckBox chkEnableAutoUpdate;
        private System.Windows.Forms.PictureBox pictMultiProfileHelp;
        private System.Windows.Forms.CheckBox chkMultiProfile;
        private UserControls.CustomButton btnVSStemppath;
        private System.Windows.Forms.CheckBox chkSleepMode;
        private System.Windows.Forms.PictureBox pictSleepModeHelp;
        private UserControls.BufferedPanel pnlMirrRel;
        private System.Windows.Forms.CheckBox chkMirrRel;
        private System.Windows.Forms.ComboBox cmbMirrRel;
        private System.Windows.Forms.Label lblMirrorRelative2;
        private UserControls.BufferedPanel pnl_CDPBkpsetName;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.ComboBox cmb_CDPBkpsetName;
        private System.Windows.Forms.Label lblBkpSetName;
        private System.Windows.Forms.Label lblMPC2;
        private System.Windows.Forms.Label lblMPC1;
        private System.Windows.Forms.PictureBox pictRestoreHelp;
        private System.Windows.Forms.CheckBox chkRestoreDest;
        private System.Windows.Forms.PictureBox pictVerHelp;
        private System.Windows.Forms.CheckBox chkVer;
        private System.Windows.Forms.PictureBox pictOpenFileBrowse;
        private System.Windows.Forms.PictureBox pictAlert7days;
        private System.Windows.Forms.PictureBox pictMPC;
        private System.Windows.Forms.PictureBox pictOpenFile;
        private System.Windows.Forms.PictureBox pictCDPHelp;
        private System.Windows.Forms.TextBox textBox_MPC;
        private System.Windows.Forms.CheckBox chk7DaysAlert;
        private System.Windows.Forms.NumericUpDown UpDnNotify;
        private System.Windows.Forms.Label lblAlertMsg;
        private System.Windows.Forms.CheckBox chkshutdown;
        private System.Windows.Forms.CheckBox chkMultiPC;
        private System.Windows.Forms.TextBox txtVSStemppath;
        private System.Windows.Forms.Label lblCache;
        private System.Windows.Forms.CheckBox chkVSSforOPenfiles;
        private System.Windows.Forms.ComboBox cmbCDPFreq;
        private System.Windows.Forms.Label lblCDPFreq;
        private System.Windows.Forms.CheckBox chkCDP;
        private System.Windows.Forms.TabPage Excludetabpage;
        private System.Windows.Forms.Panel panelExclude;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel2;
        private System.Windows.Forms.Label lblExclInfo;
        private System.Windows.Forms.PictureBox pictExclHelp;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.ListView lvwExclFullPath;
        private System.Windows.Forms.ColumnHeader colmn1;
        private System.Windows.Forms.ListView lvwExclPartPath;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.Label lblExclTitle;
        private System.Windows.Forms.TabPage Advancedabpage;
        private System.Windows.Forms.Panel panelAdvanced;
        private System.Windows.Forms.TextBox txtMapPassword;
        private System.Windows.Forms.Label lblPassword;
        private System.Windows.Forms.Label lblUsername;
        private System.Windows.Forms.TextBox txtMapUsername;
        private System.Windows.Forms.TextBox txtShareName;
        private System.Windows.Forms.Label lblShareName;
        private System.Windows.Forms.Label lblDrives;
        private System.Windows.Forms.ComboBox cmbMapDriveList;
        private System.Windows.Forms.Label lblMsg1;
        private System.Windows.Forms.TextBox txtChfEncKey;
        private System.Windows.Forms.Label lblCnfEncKey;
        private System.Windows.Forms.CheckBox chkEncryption;
        private System.Windows.Forms.TextBox txtEncKey;
        private System.Windows.Forms.Label lblMsg3;
        private System.Windows.Forms.Label lblMsg4;
        private System.Windows.Forms.Label lblMsg6;
        private System.Windows.Forms.Label lblMsg5;
        private System.Windows.Forms.Label lblMsg2;
        private System.Windows.Forms.Label lblEncKey;
        private System.Windows.Forms.PictureBox pictMapDriveHelp;
        private System.Windows.Forms.PictureBox pictMapSetupHelp;
        private System.Windows.Forms.Label lblMapDriveSetup;
        private System.Windows.Forms.Label lblMessage;
        private System.Windows.Forms.CheckBox chkAuthentication;
        private System.Windows.Forms.TabPage Networktabpage;
        private System.Windows.Forms.Panel panelNetwork;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel5;
        private System.Windows.Forms.Label lblBW2;
        private System.Windows.Forms.TrackBar Sliderpause;
        private System.Windows.Forms.Label lblPause;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel4;
        private System.Windows.Forms.Label lblBW1;
        private System.Windows.Forms.TrackBar sliderBandwidth;
        private System.Windows.Forms.Label lablBandWidth;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel10;
        private System.Windows.Forms.Label lblServer;
        private System.Windows.Forms.TextBox txtProxyServer;
        private System.Windows.Forms.Label lblPort;
        private System.Windows.Forms.TextBox txtProxyPort;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel9;
        private System.Windows.Forms.TextBox txtProxyPassword;
        private System.Windows.Forms.Label lblProxyPassword;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel8;
        private System.Windows.Forms.TextBox txtProxyUsername;
        private System.Windows.Forms.Label lblProxyUsername;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel7;
        private System.Windows.Forms.Label lblBWThrottle;
        private System.Windows.Forms.PictureBox pictBW;
        private System.Windows.Forms.CheckBox chkbandwidth;
        private System.Windows.Forms.PictureBox pictAutoPause;
        private System.Windows.Forms.PictureBox pictProxy;
        private System.Windows.Forms.Label lblProxyDetails;
        private System.Windows.Forms.CheckBox chkProxyAuthenticate;
        private System.Windows.Forms.RadioButton rbManual;
        private System.Windows.Forms.RadioButton rbAuto;
        private System.Windows.Forms.RadioButton rbNoProxy;
        private System.Windows.Forms.PictureBox pictSleepMode2Help;

        #endregion
    }
}
