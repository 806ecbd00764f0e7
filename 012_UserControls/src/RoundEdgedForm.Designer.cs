namespace UserControls
{
    partial class RoundEdgedForm
    {
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RoundEdgedForm));
            this.SuspendLayout();
            // 
            // RoundEdgedForm
            // 
            this.ClientSize = new System.Drawing.Size(292, 266);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "RoundEdgedForm";
            this.ResumeLayout(false);
        }
    }
}
