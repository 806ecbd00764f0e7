/*
 * Flow layout panel that turns on double buffering and painting of all output in WM_PAINT, then
 * calls UpdateStyles so the changed styles apply to the control.
 */
using System.Windows.Forms;

namespace UserControls
{
    /// <summary>
    /// Flow layout panel control preventing flickering.
    /// </summary>
    public class BufferedFlowLayoutPanel : FlowLayoutPanel
    {

        #region Constructors

        public BufferedFlowLayoutPanel()
        {
            this.DoubleBuffered = true;
            this.SetStyle(ControlStyles.DoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint, true);           
            UpdateStyles();
        }
        #endregion


        private void AutoScaleMode()
        {
        }
    }
}
