namespace UserControls
{
    partial class LogViewer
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
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LogViewer));
            this.imgListLogs = new System.Windows.Forms.ImageList(this.components);
            this.Menu_Logs = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuDeleteItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDeleteAllItems = new System.Windows.Forms.ToolStripMenuItem();
            this.Archive = new System.Windows.Forms.ToolStripMenuItem();
            this.splitContainer4 = new System.Windows.Forms.SplitContainer();
            this.lbl_WaterMarkNoItemsFound = new System.Windows.Forms.Label();
            this.listViewLogs = new UserControls.ListViewControl();
            this.tcLogs_LV = new System.Windows.Forms.TabControl();
            this.tpSummary_LV = new System.Windows.Forms.TabPage();
            this.rtbSummary = new UserControls.RichTextBoxEx();
            this.tpDetails_LV = new System.Windows.Forms.TabPage();
            this.rtbDetails = new UserControls.RichTextBoxEx();
            this.Menu_Logs.SuspendLayout();
            this.splitContainer4.Panel1.SuspendLayout();
            this.splitContainer4.Panel2.SuspendLayout();
            this.splitContainer4.SuspendLayout();
            this.tcLogs_LV.SuspendLayout();
            this.tpSummary_LV.SuspendLayout();
            this.tpDetails_LV.SuspendLayout();
            this.SuspendLayout();
            // 
            // imgListLogs
            // 
            this.imgListLogs.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgListLogs.ImageStream")));
            this.imgListLogs.TransparentColor = System.Drawing.Color.Transparent;
            this.imgListLogs.Images.SetKeyName(0, "ide_logico_default12px.png");
            this.imgListLogs.Images.SetKeyName(1, "ide_logico_backup12px.png");
            this.imgListLogs.Images.SetKeyName(2, "ide_logico_schedule12px.png");
            this.imgListLogs.Images.SetKeyName(3, "ide_logico_restore12px.png");
            this.imgListLogs.Images.SetKeyName(4, "ide_logico_search12px.png");
            this.imgListLogs.Images.SetKeyName(5, "ide_logico_delete12px.png");
            this.imgListLogs.Images.SetKeyName(6, "ide_logico_rename12px.png");
            this.imgListLogs.Images.SetKeyName(7, "ide_logico_cdp12px.png");
            this.imgListLogs.Images.SetKeyName(8, "ide_logico_archcleanup12px.png");
            this.imgListLogs.Images.SetKeyName(9, "ide_logico_putback12px.png");
            this.imgListLogs.Images.SetKeyName(10, "ide_logico_schedule12px.png");
            this.imgListLogs.Images.SetKeyName(11, "ide_logico_schedule12px.png");
            this.imgListLogs.Images.SetKeyName(12, "ide_logico_syncbackup.png");
            this.imgListLogs.Images.SetKeyName(13, "ide_logico_syncrestore.png");
            this.imgListLogs.Images.SetKeyName(14, "ide_logico_syncrename.png");
            this.imgListLogs.Images.SetKeyName(15, "ide_logico_syncdelete.png");
            this.imgListLogs.Images.SetKeyName(16, "ide_logico_backup12px (1).png");
            this.imgListLogs.Images.SetKeyName(17, "ide_logico_schedule12px (1).png");
            this.imgListLogs.Images.SetKeyName(18, "ide_logico_restore12px (1).png");
            this.imgListLogs.Images.SetKeyName(19, "ide_logico_schedule12px (1).png");
            this.imgListLogs.Images.SetKeyName(20, "Delete.png");
            this.imgListLogs.Images.SetKeyName(21, "ide_logico_backup12px.png");
            this.imgListLogs.Images.SetKeyName(22, "ide_logico_restore12px.png");
            this.imgListLogs.Images.SetKeyName(23, "ide_logico_backup12px.png");
            this.imgListLogs.Images.SetKeyName(24, "ide_logico_restore12px.png");
            this.imgListLogs.Images.SetKeyName(25, "ide_logico_backup12px.png");
            this.imgListLogs.Images.SetKeyName(26, "ide_logico_backup12px.png");
            this.imgListLogs.Images.SetKeyName(27, "ide_logico_restore12px.png");
            // 
            // Menu_Logs
            // 
            this.Menu_Logs.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuDeleteItem,
            this.mnuDeleteAllItems,
            this.Archive});
            this.Menu_Logs.Name = "Menu_BkpSet";
            this.Menu_Logs.Size = new System.Drawing.Size(210, 70);
            this.Menu_Logs.Opening += new System.ComponentModel.CancelEventHandler(this.Menu_Logs_Opening);
            // 
            // mnuDeleteItem
            // 
            this.mnuDeleteItem.Image = global::UserControls.Properties.Resources.deleteSelected;
            this.mnuDeleteItem.Name = "mnuDeleteItem";
            this.mnuDeleteItem.Size = new System.Drawing.Size(209, 22);
            this.mnuDeleteItem.Text = "Remove selected item(s)  ";
            this.mnuDeleteItem.Click += new System.EventHandler(this.tsmnuDeleteSelectedLogs_Click);
            // 
            // mnuDeleteAllItems
            // 
            this.mnuDeleteAllItems.Image = global::UserControls.Properties.Resources.deleteAll;
            this.mnuDeleteAllItems.Name = "mnuDeleteAllItems";
            this.mnuDeleteAllItems.Size = new System.Drawing.Size(209, 22);
            this.mnuDeleteAllItems.Text = "Remove all items";
            this.mnuDeleteAllItems.Click += new System.EventHandler(this.tsmnuDeleteAllLogs_Click);
            // 
            // Archive
            // 
            this.Archive.Image = global::UserControls.Properties.Resources.Archive;
            this.Archive.Name = "Archive";
            this.Archive.Size = new System.Drawing.Size(209, 22);
            this.Archive.Text = "Archive";
            this.Archive.Click += new System.EventHandler(this.tsmnuArchiveLog_Click);
            // 
            // splitContainer4
            // 
            this.splitContainer4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer4.Location = new System.Drawing.Point(0, 0);
            this.splitContainer4.Name = "splitContainer4";
            this.splitContainer4.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer4.Panel1
            // 
            this.splitContainer4.Panel1.Controls.Add(this.lbl_WaterMarkNoItemsFound);
            this.splitContainer4.Panel1.Controls.Add(this.listViewLogs);
            this.splitContainer4.Panel1MinSize = 100;
            // 
            // splitContainer4.Panel2
            // 
            this.splitContainer4.Panel2.Controls.Add(this.tcLogs_LV);
            this.splitContainer4.Panel2.Resize += new System.EventHandler(this.splitContainer4_Panel2_Resize);
            this.splitContainer4.Panel2MinSize = 100;
            this.splitContainer4.Size = new System.Drawing.Size(848, 520);
            this.splitContainer4.SplitterDistance = 250;
            this.splitContainer4.TabIndex = 2;
            // 
            // lbl_WaterMarkNoItemsFound
            // 
            this.lbl_WaterMarkNoItemsFound.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lbl_WaterMarkNoItemsFound.BackColor = System.Drawing.Color.White;
            this.lbl_WaterMarkNoItemsFound.Font = new System.Drawing.Font("Arial", 20.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_WaterMarkNoItemsFound.ForeColor = System.Drawing.SystemColors.ActiveBorder;
            this.lbl_WaterMarkNoItemsFound.Location = new System.Drawing.Point(12, 117);
            this.lbl_WaterMarkNoItemsFound.Name = "lbl_WaterMarkNoItemsFound";
            this.lbl_WaterMarkNoItemsFound.Size = new System.Drawing.Size(826, 32);
            this.lbl_WaterMarkNoItemsFound.TabIndex = 29;
            this.lbl_WaterMarkNoItemsFound.Text = "No items found";
            this.lbl_WaterMarkNoItemsFound.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lbl_WaterMarkNoItemsFound.Visible = false;
            // 
            // listViewLogs
            // 
            this.listViewLogs.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listViewLogs.ChkSelectAll = false;
            this.listViewLogs.EnableDynamicColumns = true;
            this.listViewLogs.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.listViewLogs.IsSorting = true;
            this.listViewLogs.Location = new System.Drawing.Point(5, 3);
            this.listViewLogs.Name = "listViewLogs";
            this.listViewLogs.Size = new System.Drawing.Size(840, 244);
            this.listViewLogs.TabIndex = 0;
            this.listViewLogs.Load += new System.EventHandler(this.listViewLogs_Load);
            // 
            // tcLogs_LV
            // 
            this.tcLogs_LV.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tcLogs_LV.Controls.Add(this.tpSummary_LV);
            this.tcLogs_LV.Controls.Add(this.tpDetails_LV);
            this.tcLogs_LV.DrawMode = System.Windows.Forms.TabDrawMode.OwnerDrawFixed;
            this.tcLogs_LV.Location = new System.Drawing.Point(5, 3);
            this.tcLogs_LV.Name = "tcLogs_LV";
            this.tcLogs_LV.SelectedIndex = 0;
            this.tcLogs_LV.Size = new System.Drawing.Size(840, 260);
            this.tcLogs_LV.TabIndex = 0;
            this.tcLogs_LV.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.tcLogs_DrawItem);
            this.tcLogs_LV.Resize += new System.EventHandler(this.tcLogs_Resize);
            // 
            // tpSummary_LV
            // 
            this.tpSummary_LV.BackColor = System.Drawing.Color.White;
            this.tpSummary_LV.Controls.Add(this.rtbSummary);
            this.tpSummary_LV.Location = new System.Drawing.Point(4, 22);
            this.tpSummary_LV.Name = "tpSummary_LV";
            this.tpSummary_LV.Padding = new System.Windows.Forms.Padding(3);
            this.tpSummary_LV.Size = new System.Drawing.Size(832, 234);
            this.tpSummary_LV.TabIndex = 0;
            this.tpSummary_LV.Text = "Summary";
            this.tpSummary_LV.UseVisualStyleBackColor = true;
            // 
            // rtbSummary
            // 
            this.rtbSummary.BackColor = System.Drawing.Color.White;
            this.rtbSummary.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.rtbSummary.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtbSummary.Location = new System.Drawing.Point(3, 3);
            this.rtbSummary.Name = "rtbSummary";
            this.rtbSummary.ReadOnly = true;
            this.rtbSummary.Size = new System.Drawing.Size(826, 228);
            this.rtbSummary.TabIndex = 0;
            this.rtbSummary.Text = "";
            this.rtbSummary.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.rtbSummary_LinkClicked);
            this.rtbSummary.KeyDown += new System.Windows.Forms.KeyEventHandler(this.RichTextBox_KeyDown);
            this.rtbSummary.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.RichTextBox_KeyPress);
            // 
            // tpDetails_LV
            // 
            this.tpDetails_LV.BackColor = System.Drawing.Color.White;
            this.tpDetails_LV.Controls.Add(this.rtbDetails);
            this.tpDetails_LV.Location = new System.Drawing.Point(4, 22);
            this.tpDetails_LV.Name = "tpDetails_LV";
            this.tpDetails_LV.Padding = new System.Windows.Forms.Padding(3);
            this.tpDetails_LV.Size = new System.Drawing.Size(832, 234);
            this.tpDetails_LV.TabIndex = 1;
            this.tpDetails_LV.Text = "Details";
            this.tpDetails_LV.UseVisualStyleBackColor = true;
            // 
            // rtbDetails
            // 
            this.rtbDetails.BackColor = System.Drawing.Color.White;
            this.rtbDetails.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.rtbDetails.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.rtbDetails.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtbDetails.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.rtbDetails.Location = new System.Drawing.Point(3, 3);
            this.rtbDetails.Name = "rtbDetails";
            this.rtbDetails.ReadOnly = true;
            this.rtbDetails.Size = new System.Drawing.Size(826, 228);
            this.rtbDetails.TabIndex = 0;
            this.rtbDetails.Text = "";
            this.rtbDetails.WordWrap = false;
            this.rtbDetails.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.rtbDetails_LinkClicked);
            this.rtbDetails.KeyDown += new System.Windows.Forms.KeyEventHandler(this.RichTextBox_KeyDown);
            this.rtbDetails.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.RichTextBox_KeyPress);
            // 
            // LogViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitContainer4);
            this.Name = "LogViewer";
            this.Size = new System.Drawing.Size(848, 520);
            this.VisibleChanged += new System.EventHandler(this.LogViewer_VisibleChanged);
            this.Resize += new System.EventHandler(this.LogViewer_Resize);
            this.Menu_Logs.ResumeLayout(false);
            this.splitContainer4.Panel1.ResumeLayout(false);
            this.splitContainer4.Panel2.ResumeLayout(false);
            this.splitContainer4.ResumeLayout(false);
            this.tcLogs_LV.ResumeLayout(false);
            this.tpSummary_LV.ResumeLayout(false);
            this.tpDetails_LV.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.SplitContainer splitContainer4;
        private ListViewControl listViewLogs;
        private System.Windows.Forms.ImageList imgListLogs;
        private System.Windows.Forms.ContextMenuStrip Menu_Logs;
        private System.Windows.Forms.ToolStripMenuItem mnuDeleteItem;
        private System.Windows.Forms.ToolStripMenuItem mnuDeleteAllItems;
        private System.Windows.Forms.ToolStripMenuItem Archive;
        public System.Windows.Forms.Label lbl_WaterMarkNoItemsFound;
        private System.Windows.Forms.TabControl tcLogs_LV;
        private System.Windows.Forms.TabPage tpSummary_LV;
        private RichTextBoxEx rtbSummary;
        private System.Windows.Forms.TabPage tpDetails_LV;
        public RichTextBoxEx rtbDetails;
    }
}
