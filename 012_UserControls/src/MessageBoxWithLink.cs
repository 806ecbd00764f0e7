/*
 * Shows the message dialog with an OK button and a clickable line under the message holding the
 * given link, and returns the chosen result.
 */
using System.Windows.Forms;

namespace UserControls
{
    public class MessageBoxWithLink
    {
        #region Public Methods

        public static DialogResult Show(string text, string link)
        {
            MessageBoxForm msgBox = new MessageBoxForm();
            msgBox.linkLabel1.Text = link;
            msgBox.IsLinkVisible = true;
            msgBox.SetMessage(text, "OK");
            return msgBox.ShowDialog();
        } 
        #endregion
    }
}
