namespace Sync
{
    partial class FormFileVersionList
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            this.DataGridView_FileVersion = new System.Windows.Forms.DataGridView();
            this.lbllVersionDesc = new System.Windows.Forms.Label();
            this.pbClose = new System.Windows.Forms.PictureBox();
            this.lblVersionListHeader = new System.Windows.Forms.Label();
            this.Version = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.FileSize = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.LastModifiedDate = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ColumnRestore = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Download = new System.Windows.Forms.DataGridViewImageColumn();
            ((System.ComponentModel.ISupportInitialize)(this.DataGridView_FileVersion)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).BeginInit();
            this.SuspendLayout();
            // 
            // DataGridView_FileVersion
            // 
            this.DataGridView_FileVersion.AllowUserToAddRows = false;
            this.DataGridView_FileVersion.AllowUserToDeleteRows = false;
            this.DataGridView_FileVersion.AllowUserToOrderColumns = true;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.White;
            this.DataGridView_FileVersion.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.DataGridView_FileVersion.BackgroundColor = System.Drawing.Color.White;
            this.DataGridView_FileVersion.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.DataGridView_FileVersion.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.DataGridView_FileVersion.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Version,
            this.FileSize,
            this.LastModifiedDate,
            this.ColumnRestore,
            this.Download});
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.DataGridView_FileVersion.DefaultCellStyle = dataGridViewCellStyle2;
            this.DataGridView_FileVersion.GridColor = System.Drawing.Color.Gray;
            this.DataGridView_FileVersion.Location = new System.Drawing.Point(18, 87);
            this.DataGridView_FileVersion.MultiSelect = false;
            this.DataGridView_FileVersion.Name = "DataGridView_FileVersion";
            this.DataGridView_FileVersion.ReadOnly = true;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.DataGridView_FileVersion.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.DataGridView_FileVersion.RowHeadersVisible = false;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.DataGridView_FileVersion.RowsDefaultCellStyle = dataGridViewCellStyle4;
            this.DataGridView_FileVersion.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.DataGridView_FileVersion.Size = new System.Drawing.Size(510, 275);
            this.DataGridView_FileVersion.TabIndex = 3;
            this.DataGridView_FileVersion.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.DataGridView_FileVersion_CellClick);
            // 
            // lbllVersionDesc
            // 
            this.lbllVersionDesc.BackColor = System.Drawing.Color.Transparent;
            this.lbllVersionDesc.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lbllVersionDesc.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(64)))), ((int)(((byte)(64)))));
            this.lbllVersionDesc.Location = new System.Drawing.Point(19, 45);
            this.lbllVersionDesc.Name = "lbllVersionDesc";
            this.lbllVersionDesc.Size = new System.Drawing.Size(486, 32);
            this.lbllVersionDesc.TabIndex = 4;
            this.lbllVersionDesc.Text = "labelversion";
            this.lbllVersionDesc.Visible = false;
            this.lbllVersionDesc.MouseDown += new System.Windows.Forms.MouseEventHandler(this.frmFileVersionList_MouseDown);
            // 
            // pbClose
            // 
            this.pbClose.BackColor = System.Drawing.Color.Transparent;
            this.pbClose.Image = global::Sync.Properties.Resources.ide_ico_close1;
            this.pbClose.Location = new System.Drawing.Point(522, 14);
            this.pbClose.Name = "pbClose";
            this.pbClose.Size = new System.Drawing.Size(9, 10);
            this.pbClose.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbClose.TabIndex = 20;
            this.pbClose.TabStop = false;
            this.pbClose.Click += new System.EventHandler(this.pbClose_Click);
            this.pbClose.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbClose_MouseDown);
            this.pbClose.MouseLeave += new System.EventHandler(this.pbClose_MouseLeave);
            this.pbClose.MouseHover += new System.EventHandler(this.pbClose_MouseHover);
            // 
            // lblVersionListHeader
            // 
            this.lblVersionListHeader.AutoSize = true;
            this.lblVersionListHeader.BackColor = System.Drawing.Color.Transparent;
            this.lblVersionListHeader.Font = new System.Drawing.Font("Arial", 16F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.lblVersionListHeader.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            this.lblVersionListHeader.Location = new System.Drawing.Point(19, 18);
            this.lblVersionListHeader.Name = "lblVersionListHeader";
            this.lblVersionListHeader.Size = new System.Drawing.Size(76, 19);
            this.lblVersionListHeader.TabIndex = 21;
            this.lblVersionListHeader.Text = "Versions";
            this.lblVersionListHeader.MouseDown += new System.Windows.Forms.MouseEventHandler(this.frmFileVersionList_MouseDown);
            // 
            // Version
            // 
            this.Version.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            dataGridViewCellStyle5.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Version.DefaultCellStyle = dataGridViewCellStyle5;
            this.Version.FillWeight = 40.58399F;
            this.Version.HeaderText = "Version";
            this.Version.Name = "Version";
            this.Version.ReadOnly = true;
            // 
            // FileSize
            // 
            this.FileSize.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.FileSize.FillWeight = 55.6373F;
            this.FileSize.HeaderText = "Size";
            this.FileSize.Name = "FileSize";
            this.FileSize.ReadOnly = true;
            // 
            // LastModifiedDate
            // 
            this.LastModifiedDate.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this.LastModifiedDate.FillWeight = 133.4218F;
            this.LastModifiedDate.HeaderText = "Modified Date";
            this.LastModifiedDate.Name = "LastModifiedDate";
            this.LastModifiedDate.ReadOnly = true;
            // 
            // ColumnRestore
            // 
            dataGridViewCellStyle6.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(113)))), ((int)(((byte)(188)))));
            dataGridViewCellStyle6.SelectionForeColor = System.Drawing.Color.White;
            this.ColumnRestore.DefaultCellStyle = dataGridViewCellStyle6;
            this.ColumnRestore.HeaderText = "Make current";
            this.ColumnRestore.Name = "ColumnRestore";
            this.ColumnRestore.ReadOnly = true;
            this.ColumnRestore.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.ColumnRestore.ToolTipText = "Make this Current Version";
            this.ColumnRestore.Width = 130;
            // 
            // Download
            // 
            this.Download.HeaderText = "Download";
            this.Download.Name = "Download";
            this.Download.ReadOnly = true;
            this.Download.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.Download.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.Download.ToolTipText = "Download";
            // 
            // FormFileVersionList
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(547, 384);
            this.Controls.Add(this.lblVersionListHeader);
            this.Controls.Add(this.pbClose);
            this.Controls.Add(this.lbllVersionDesc);
            this.Controls.Add(this.DataGridView_FileVersion);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = global::Sync.Properties.Resources.idrivedesktop;
            this.MaximizeBox = false;
            this.Name = "FormFileVersionList";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Version History";
            this.Load += new System.EventHandler(this.FormFileVersionList_Load);
            this.Shown += new System.EventHandler(this.FormFileVersionList_Shown);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.FrmFileVersionList_Paint);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.frmFileVersionList_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.frmFileVersionList_MouseMove);
            this.Resize += new System.EventHandler(this.frmFileVersionList_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.DataGridView_FileVersion)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        public System.Windows.Forms.DataGridView DataGridView_FileVersion;
        private System.Windows.Forms.Label lbllVersionDesc;
        private System.Windows.Forms.PictureBox pbClose;
        private System.Windows.Forms.Label lblVersionListHeader;
        private System.Windows.Forms.DataGridViewTextBoxColumn Version;
        private System.Windows.Forms.DataGridViewTextBoxColumn FileSize;
        private System.Windows.Forms.DataGridViewTextBoxColumn LastModifiedDate;
        private System.Windows.Forms.DataGridViewTextBoxColumn ColumnRestore;
        private System.Windows.Forms.DataGridViewImageColumn Download;
    }
}
