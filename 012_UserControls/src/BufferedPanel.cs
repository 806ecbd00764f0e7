using System.ComponentModel;
using System.Windows.Forms;

namespace UserControls
{
    /// <summary>
    /// Panel control preventing flickering.
    /// </summary>
    public class BufferedPanel : Panel
    {
        private IContainer components;

        #region Constructors

        public BufferedPanel()
        {
            this.DoubleBuffered = true;
            // AllPaintingInWmPaint only takes effect with UserPaint set, so both are enabled
            // together.
            this.SetStyle(ControlStyles.DoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);
            // Applies the changed styles to a handle that may already exist.
            UpdateStyles();
        }
        #endregion

        private void AutoScaleMode()
        {
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components is only created by InitializeComponent, which the constructor does not
            // call, so it can be null here.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}
