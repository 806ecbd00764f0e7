using System.Runtime;
using System.Windows.Forms;

namespace UserControls
{
    /// <summary>
    /// Custom listview control.
    /// </summary>
    public class BufferdListView : ListView
    {

        #region Constructors.

        public BufferdListView()
        {
            // Paints through an off-screen buffer and skips the separate background erase to
            // reduce flicker.
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
            // OnNotifyMessage is only called while this style is set.
            this.SetStyle(ControlStyles.EnableNotifyMessage, true);
        }

        #endregion Constructors.

        #region Protected methods.

        /// <summary>
        /// Method called when a message is sent to the control.
        /// </summary>
        /// <param name="m">Messsage.</param>
        protected override void OnNotifyMessage(Message m)
        {
            // Message 0x14 is kept from the base notification; every other message is passed on.
            if (m.Msg != 0x14)
                base.OnNotifyMessage(m);
        }
        #endregion Protected methods.

    }
}
