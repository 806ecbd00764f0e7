namespace Sync
{
    partial class FrmMessagebox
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmMessagebox));
            this.pictureBoxMessagebox = new System.Windows.Forms.PictureBox();
            this.labelMessagesText = new System.Windows.Forms.Label();
            this.labelCaption = new System.Windows.Forms.Label();
            this.buttonYes = new System.Windows.Forms.PictureBox();
            this.buttonOk = new System.Windows.Forms.PictureBox();
            this.buttonNo = new System.Windows.Forms.PictureBox();
            this.buttonCancel = new System.Windows.Forms.PictureBox();
            this.buttonOKOnly = new System.Windows.Forms.PictureBox();
            this.pbClose = new System.Windows.Forms.PictureBox();
            this.flowLayoutPnlButtons = new System.Windows.Forms.FlowLayoutPanel();
            this.btnOk = new CustomButton();
            this.btnNo = new CustomButton();
            this.btnYes = new CustomButton();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMessagebox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonYes)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonOk)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonNo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonCancel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonOKOnly)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureBoxMessagebox
            // 
            this.pictureBoxMessagebox.BackColor = System.Drawing.Color.Transparent;
            this.pictureBoxMessagebox.Location = new System.Drawing.Point(17, 58);
            this.pictureBoxMessagebox.Name = "pictureBoxMessagebox";
            this.pictureBoxMessagebox.Size = new System.Drawing.Size(62, 55);
            this.pictureBoxMessagebox.TabIndex = 0;
            this.pictureBoxMessagebox.TabStop = false;
            this.pictureBoxMessagebox.Visible = false;
            this.pictureBoxMessagebox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBoxMessagebox_MouseDown);
            // 
            // labelMessagesText
            // 
            this.labelMessagesText.BackColor = System.Drawing.Color.Transparent;
            this.labelMessagesText.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.labelMessagesText.ForeColor = System.Drawing.Color.Black;
            this.labelMessagesText.Location = new System.Drawing.Point(57, 56);
            this.labelMessagesText.Name = "labelMessagesText";
            this.labelMessagesText.Size = new System.Drawing.Size(276, 57);
            this.labelMessagesText.TabIndex = 1;
            this.labelMessagesText.Text = "Message Text";
            this.labelMessagesText.MouseDown += new System.Windows.Forms.MouseEventHandler(this.labelMessagesText_MouseDown);
            // 
            // labelCaption
            // 
            this.labelCaption.AutoSize = true;
            this.labelCaption.BackColor = System.Drawing.Color.Transparent;
            this.labelCaption.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel);
            this.labelCaption.ForeColor = System.Drawing.Color.FromArgb(0, 113, 188);
            this.labelCaption.Location = new System.Drawing.Point(16, 14);
            this.labelCaption.Name = "labelCaption";
            this.labelCaption.Size = new System.Drawing.Size(50, 15);
            this.labelCaption.TabIndex = 5;
            this.labelCaption.Text = "Caption";
            this.labelCaption.MouseDown += new System.Windows.Forms.MouseEventHandler(this.labelCaption_MouseDown);
            // 
            // buttonYes
            // 
            this.buttonYes.BackColor = System.Drawing.Color.Transparent;
            this.buttonYes.Image = global::Sync.Properties.Resources.ide_btn_small1;
            this.buttonYes.Location = new System.Drawing.Point(181, 121);
            this.buttonYes.Name = "buttonYes";
            this.buttonYes.Size = new System.Drawing.Size(87, 27);
            this.buttonYes.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.buttonYes.TabIndex = 7;
            this.buttonYes.TabStop = false;
            this.buttonYes.Click += new System.EventHandler(this.buttonYes_Click);
            this.buttonYes.Paint += new System.Windows.Forms.PaintEventHandler(this.buttonYes_Paint);
            this.buttonYes.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonYes_MouseDown);
            this.buttonYes.MouseEnter += new System.EventHandler(this.buttonYes_MouseEnter);
            this.buttonYes.MouseLeave += new System.EventHandler(this.buttonYes_MouseLeave);
            // 
            // buttonOk
            // 
            this.buttonOk.BackColor = System.Drawing.Color.Transparent;
            this.buttonOk.Image = global::Sync.Properties.Resources.ide_btn_small1;
            this.buttonOk.Location = new System.Drawing.Point(181, 121);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(87, 27);
            this.buttonOk.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.buttonOk.TabIndex = 8;
            this.buttonOk.TabStop = false;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            this.buttonOk.Paint += new System.Windows.Forms.PaintEventHandler(this.buttonOk_Paint);
            this.buttonOk.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonOk_MouseDown);
            this.buttonOk.MouseEnter += new System.EventHandler(this.buttonOk_MouseEnter);
            this.buttonOk.MouseLeave += new System.EventHandler(this.buttonOk_MouseLeave);
            // 
            // buttonNo
            // 
            this.buttonNo.BackColor = System.Drawing.Color.Transparent;
            this.buttonNo.Image = global::Sync.Properties.Resources.ide_btn_small1;
            this.buttonNo.Location = new System.Drawing.Point(280, 121);
            this.buttonNo.Name = "buttonNo";
            this.buttonNo.Size = new System.Drawing.Size(87, 27);
            this.buttonNo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.buttonNo.TabIndex = 9;
            this.buttonNo.TabStop = false;
            this.buttonNo.Click += new System.EventHandler(this.buttonNo_Click);
            this.buttonNo.Paint += new System.Windows.Forms.PaintEventHandler(this.buttonNo_Paint);
            this.buttonNo.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonNo_MouseDown);
            this.buttonNo.MouseEnter += new System.EventHandler(this.buttonNo_MouseEnter);
            this.buttonNo.MouseLeave += new System.EventHandler(this.buttonNo_MouseLeave);
            // 
            // buttonCancel
            // 
            this.buttonCancel.BackColor = System.Drawing.Color.Transparent;
            this.buttonCancel.Image = global::Sync.Properties.Resources.ide_btn_small1;
            this.buttonCancel.Location = new System.Drawing.Point(280, 121);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(87, 27);
            this.buttonCancel.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.buttonCancel.TabIndex = 10;
            this.buttonCancel.TabStop = false;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            this.buttonCancel.Paint += new System.Windows.Forms.PaintEventHandler(this.buttonCancel_Paint);
            this.buttonCancel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonCancel_MouseDown);
            this.buttonCancel.MouseLeave += new System.EventHandler(this.buttonCancel_MouseLeave);
            this.buttonCancel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.buttonCancel_MouseMove);
            // 
            // buttonOKOnly
            // 
            this.buttonOKOnly.BackColor = System.Drawing.Color.Transparent;
            this.buttonOKOnly.Image = global::Sync.Properties.Resources.ide_btn_small1;
            this.buttonOKOnly.Location = new System.Drawing.Point(280, 121);
            this.buttonOKOnly.Name = "buttonOKOnly";
            this.buttonOKOnly.Size = new System.Drawing.Size(87, 27);
            this.buttonOKOnly.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.buttonOKOnly.TabIndex = 12;
            this.buttonOKOnly.TabStop = false;
            this.buttonOKOnly.Visible = false;
            this.buttonOKOnly.Click += new System.EventHandler(this.buttonOk_Click);
            this.buttonOKOnly.Paint += new System.Windows.Forms.PaintEventHandler(this.buttonOKOnly_Paint);
            this.buttonOKOnly.MouseDown += new System.Windows.Forms.MouseEventHandler(this.buttonOKOnly_MouseDown);
            this.buttonOKOnly.MouseEnter += new System.EventHandler(this.buttonOKOnly_MouseEnter);
            this.buttonOKOnly.MouseLeave += new System.EventHandler(this.buttonOKOnly_MouseLeave);
            // 
            // pbClose
            // 
            this.pbClose.BackColor = System.Drawing.Color.Transparent;
            this.pbClose.Image = global::Sync.Properties.Resources.ide_ico_close1;
            this.pbClose.Location = new System.Drawing.Point(353, 14);
            this.pbClose.Name = "pbClose";
            this.pbClose.Size = new System.Drawing.Size(9, 10);
            this.pbClose.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pbClose.TabIndex = 13;
            this.pbClose.TabStop = false;
            this.pbClose.Click += new System.EventHandler(this.pbClose_Click);
            this.pbClose.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pbClose_MouseDown);
            this.pbClose.MouseEnter += new System.EventHandler(this.pbClose_MouseEnter);
            this.pbClose.MouseLeave += new System.EventHandler(this.pbClose_MouseLeave);
            // 
            // flowLayoutPnlButtons
            // 
            this.flowLayoutPnlButtons.AutoSize = true;
            this.flowLayoutPnlButtons.BackColor = System.Drawing.Color.Transparent;
            this.flowLayoutPnlButtons.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.flowLayoutPnlButtons.Location = new System.Drawing.Point(219, 115);
            this.flowLayoutPnlButtons.Name = "flowLayoutPnlButtons";
            this.flowLayoutPnlButtons.Size = new System.Drawing.Size(131, 33);
            this.flowLayoutPnlButtons.TabIndex = 14;
            // 
            // btnOk
            // 
            this.btnOk.AutoSize = true;
            this.btnOk.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnOk.BackColor = System.Drawing.Color.Transparent;
            this.btnOk.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(30, 62, 143);
            this.btnOk.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(234, 183, 28);
            this.btnOk.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(83, 145, 194);
            this.btnOk.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(0, 113, 188);
            this.btnOk.FlatAppearance.BorderSize = 0;
            this.btnOk.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnOk.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnOk.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOk.Font = new System.Drawing.Font("Arial", 13F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnOk.ForeColor = System.Drawing.Color.White;
            this.btnOk.Location = new System.Drawing.Point(206, 3);
            this.btnOk.MinimumSize = new System.Drawing.Size(87, 27);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(87, 27);
            this.btnOk.TabIndex = 2;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = false;
            this.btnOk.Visible = false;
            this.btnOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // btnNo
            // 
            this.btnNo.AutoSize = true;
            this.btnNo.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnNo.BackColor = System.Drawing.Color.Transparent;
            this.btnNo.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(30, 62, 143);
            this.btnNo.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(234, 183, 28);
            this.btnNo.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(83, 145, 194);
            this.btnNo.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(0, 113, 188);
            this.btnNo.FlatAppearance.BorderSize = 0;
            this.btnNo.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnNo.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnNo.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnNo.Font = new System.Drawing.Font("Arial", 13F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnNo.ForeColor = System.Drawing.Color.White;
            this.btnNo.Location = new System.Drawing.Point(113, 3);
            this.btnNo.MinimumSize = new System.Drawing.Size(87, 27);
            this.btnNo.Name = "btnNo";
            this.btnNo.Size = new System.Drawing.Size(87, 27);
            this.btnNo.TabIndex = 1;
            this.btnNo.Text = "No";
            this.btnNo.UseVisualStyleBackColor = false;
            this.btnNo.Visible = false;
            this.btnNo.Click += new System.EventHandler(this.buttonNo_Click);
            // 
            // btnYes
            // 
            this.btnYes.AutoSize = true;
            this.btnYes.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnYes.BackColor = System.Drawing.Color.Transparent;
            this.btnYes.CustomStyle.ClickColor = System.Drawing.Color.FromArgb(30, 62, 143);
            this.btnYes.CustomStyle.MouseHoverBorderColor = System.Drawing.Color.FromArgb(234, 183, 28);
            this.btnYes.CustomStyle.NormalColor = System.Drawing.Color.FromArgb(83, 145, 194);
            this.btnYes.CustomStyle.SelectionColor = System.Drawing.Color.FromArgb(0, 113, 188);
            this.btnYes.FlatAppearance.BorderSize = 0;
            this.btnYes.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnYes.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnYes.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnYes.Font = new System.Drawing.Font("Arial", 13F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Pixel, ((byte)(0)));
            this.btnYes.ForeColor = System.Drawing.Color.White;
            this.btnYes.Location = new System.Drawing.Point(3, 3);
            this.btnYes.Margin = new System.Windows.Forms.Padding(3, 3, 20, 3);
            this.btnYes.MinimumSize = new System.Drawing.Size(87, 27);
            this.btnYes.Name = "btnYes";
            this.btnYes.Size = new System.Drawing.Size(87, 27);
            this.btnYes.TabIndex = 0;
            this.btnYes.Text = "Yes";
            this.btnYes.UseVisualStyleBackColor = false;
            this.btnYes.Visible = false;
            this.btnYes.Click += new System.EventHandler(this.buttonYes_Click);
            // 
            // FrmMessagebox
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.Color.FromArgb(251, 253, 254);
            this.ClientSize = new System.Drawing.Size(378, 161);
            this.Controls.Add(this.flowLayoutPnlButtons);
            this.Controls.Add(this.pbClose);
            this.Controls.Add(this.labelCaption);
            this.Controls.Add(this.labelMessagesText);
            this.Controls.Add(this.pictureBoxMessagebox);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOKOnly);
            this.Controls.Add(this.buttonNo);
            this.Controls.Add(this.buttonYes);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FrmMessagebox";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.FrmMessagebox_Load);
            this.Shown += new System.EventHandler(this.FrmMessagebox_Shown);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.FrmMessagebox_Paint);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FrmMessagebox_KeyDown);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.FrmMessagebox_MouseDown);
            this.Resize += new System.EventHandler(this.FrmMessagebox_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMessagebox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonYes)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonOk)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonNo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonCancel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.buttonOKOnly)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbClose)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.PictureBox pictureBoxMessagebox;
        private System.Windows.Forms.Label labelMessagesText;
        private System.Windows.Forms.Label labelCaption;
        private System.Windows.Forms.PictureBox buttonYes;
        private System.Windows.Forms.PictureBox buttonOk;
        private System.Windows.Forms.PictureBox buttonNo;
        private System.Windows.Forms.PictureBox buttonCancel;
        private System.Windows.Forms.PictureBox buttonOKOnly;
        private System.Windows.Forms.PictureBox pbClose;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPnlButtons;
        private CustomButton btnYes;
        private CustomButton btnNo;
        private CustomButton btnOk;
    }
}
