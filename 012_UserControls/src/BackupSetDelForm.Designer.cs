namespace UserControls
{
    partial class BackupSetDelForm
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BackupSetDelForm));
            this.btnYes = new UserControls.CustomButton();
            this.btnNo = new UserControls.CustomButton();
            this.SelectedItemsGrid = new System.Windows.Forms.DataGridView();
            this.Itempath = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lblMessageBkpDelConfirm = new System.Windows.Forms.Label();
            this.ProductName = new System.Windows.Forms.Label();
            this.pictClose = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.SelectedItemsGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictClose)).BeginInit();
            this.SuspendLayout();
            // 
            // btnYes
            // 
            this.btnYes.BackColor = System.Drawing.Color.Transparent;
            this.btnYes.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(30, 62, 143);
            this.btnYes.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(234, 183, 28);
            this.btnYes.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(0, 113, 188);
            this.btnYes.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(0, 113, 188);
            this.btnYes.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.btnYes.FlatAppearance.BorderSize = 0;
            this.btnYes.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnYes.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnYes.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnYes.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnYes.ForeColor = System.Drawing.Color.White;
            this.btnYes.Location = new System.Drawing.Point(338, 279);
            this.btnYes.Name = "btnYes";
            this.btnYes.Size = new System.Drawing.Size(64, 27);
            this.btnYes.TabIndex = 0;
            this.btnYes.Text = "Yes";
            this.btnYes.UseVisualStyleBackColor = false;
            // 
            // btnNo
            // 
            this.btnNo.BackColor = System.Drawing.Color.Transparent;
            this.btnNo.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(30, 62, 143);
            this.btnNo.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(234, 183, 28);
            this.btnNo.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(0, 113, 188);
            this.btnNo.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(0, 113, 188);
            this.btnNo.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnNo.FlatAppearance.BorderSize = 0;
            this.btnNo.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnNo.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnNo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnNo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnNo.ForeColor = System.Drawing.Color.White;
            this.btnNo.Location = new System.Drawing.Point(414, 279);
            this.btnNo.Name = "btnNo";
            this.btnNo.Size = new System.Drawing.Size(60, 27);
            this.btnNo.TabIndex = 1;
            this.btnNo.Text = "No";
            this.btnNo.UseVisualStyleBackColor = false;
            // 
            // SelectedItemsGrid
            // 
            this.SelectedItemsGrid.AllowUserToAddRows = false;
            this.SelectedItemsGrid.AllowUserToDeleteRows = false;
            this.SelectedItemsGrid.AllowUserToResizeColumns = false;
            this.SelectedItemsGrid.AllowUserToResizeRows = false;
            this.SelectedItemsGrid.BackgroundColor = System.Drawing.SystemColors.ControlLightLight;
            this.SelectedItemsGrid.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.SelectedItemsGrid.CellBorderStyle = System.Windows.Forms.DataGridViewCellBorderStyle.None;
            this.SelectedItemsGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.SelectedItemsGrid.ColumnHeadersVisible = false;
            this.SelectedItemsGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Itempath});
            this.SelectedItemsGrid.GridColor = System.Drawing.SystemColors.ControlLightLight;
            this.SelectedItemsGrid.Location = new System.Drawing.Point(19, 90);
            this.SelectedItemsGrid.Name = "SelectedItemsGrid";
            this.SelectedItemsGrid.ReadOnly = true;
            this.SelectedItemsGrid.RowHeadersVisible = false;
            this.SelectedItemsGrid.RowTemplate.Height = 20;
            this.SelectedItemsGrid.RowTemplate.ReadOnly = true;
            this.SelectedItemsGrid.Size = new System.Drawing.Size(455, 174);
            this.SelectedItemsGrid.TabIndex = 2;
            this.SelectedItemsGrid.SelectionChanged += new System.EventHandler(this.SelectedItemsGrid_SelectionChanged);
            // 
            // Itempath
            // 
            this.Itempath.DataPropertyName = "Path";
            this.Itempath.HeaderText = "Column1";
            this.Itempath.Name = "Itempath";
            this.Itempath.ReadOnly = true;
            // 
            // lblMessageBkpDelConfirm
            // 
            this.lblMessageBkpDelConfirm.AutoSize = true;
            this.lblMessageBkpDelConfirm.BackColor = System.Drawing.Color.Transparent;
            this.lblMessageBkpDelConfirm.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMessageBkpDelConfirm.Location = new System.Drawing.Point(21, 67);
            this.lblMessageBkpDelConfirm.Name = "lblMessageBkpDelConfirm";
            this.lblMessageBkpDelConfirm.Size = new System.Drawing.Size(184, 15);
            this.lblMessageBkpDelConfirm.TabIndex = 3;
            this.lblMessageBkpDelConfirm.Text = "Click \"Yes\" to remove the item(s)";
            // 
            // ProductName
            // 
            this.ProductName.AutoSize = true;
            this.ProductName.BackColor = System.Drawing.Color.Transparent;
            this.ProductName.Font = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.ProductName.ForeColor = System.Drawing.Color.FromArgb(0, 113, 188);
            this.ProductName.Location = new System.Drawing.Point(23, 14);
            this.ProductName.Name = "ProductName";
            this.ProductName.Size = new System.Drawing.Size(58, 21);
            this.ProductName.TabIndex = 5;
            this.ProductName.Text = "label2";
            // 
            // pictClose
            // 
            this.pictClose.BackColor = System.Drawing.Color.Transparent;
            this.pictClose.Image = ((System.Drawing.Image)(resources.GetObject("pictClose.Image")));
            this.pictClose.Location = new System.Drawing.Point(476, 8);
            this.pictClose.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.pictClose.Name = "pictClose";
            this.pictClose.Size = new System.Drawing.Size(9, 10);
            this.pictClose.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictClose.TabIndex = 98;
            this.pictClose.TabStop = false;
            this.pictClose.Click += new System.EventHandler(this.pictClose_Click);
            // 
            // BackupSetDelForm
            // 
            this.AcceptButton = this.btnYes;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnNo;
            this.ClientSize = new System.Drawing.Size(493, 317);
            this.ControlBox = false;
            this.Controls.Add(this.pictClose);
            this.Controls.Add(this.ProductName);
            this.Controls.Add(this.lblMessageBkpDelConfirm);
            this.Controls.Add(this.SelectedItemsGrid);
            this.Controls.Add(this.btnNo);
            this.Controls.Add(this.btnYes);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "BackupSetDelForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "BackupSetDelForm";
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.BackupSetDelForm_MouseDown);
            ((System.ComponentModel.ISupportInitialize)(this.SelectedItemsGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictClose)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private CustomButton btnYes;
        private CustomButton btnNo;
        private System.Windows.Forms.DataGridView SelectedItemsGrid;
        private System.Windows.Forms.DataGridViewTextBoxColumn Itempath;
        private System.Windows.Forms.Label lblMessageBkpDelConfirm;
        private System.Windows.Forms.Label ProductName;
        private System.Windows.Forms.PictureBox pictClose;
    }
}
