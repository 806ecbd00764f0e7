// Product message box service: shows a message in 012's branded UserControls.MessageBoxForm and returns the user's choice.
using System.Windows.Forms;

using UserControls;

namespace IDUserControlLib.ViewModels.MessageBoxServices
{
    /// <summary>
    /// Kind of popup; it decides the buttons the box shows.
    /// </summary>
    public enum PopupType
    {
        ERROR,
        ERROR_WITH_OK,
        INFORMATION_WITH_OK,
        BriveDorMessageBox,
        QUESTION,
        YesNo,
        WARNING_YESNO,
        WARNING_WITH_YES_NO_BUTTON,
        STOPBKP,
        SERVICE_ERROR_MSG_WINDOW,
        SHUTDOWN_MESSAGE_BOX
    }

    /// <summary>
    /// The window a popup belongs to.
    /// </summary>
    public enum WindowType
    {
        SMALL,
        MessageBox,
        SimpleWindow,
        PREFERENCES,
        TRAY,
        STOP
    }

    public static class BriveDorMessageBoxForm
    {
        /// <summary>
        /// Shows the message; true when the user answered Yes or OK.
        /// </summary>
        public static bool Show(string message, PopupType popupType, WindowType windowType, object owner = null)
        {
            DialogResult result = MessageBoxForm.Show(message, string.Empty, GetButtons(popupType));
            return result == DialogResult.Yes || result == DialogResult.OK;
        }

        /// <summary>
        /// Asks a Yes/No question; true only for Yes.
        /// </summary>
        public static bool ShowYesNoDialog(string message, PopupType popupType, WindowType windowType)
        {
            return MessageBoxForm.Show(message, string.Empty, MessageBoxFormButtons.YesNo) == DialogResult.Yes;
        }

        /// <summary>
        /// Tells the user that the backup service is stopped.
        /// </summary>
        public static void ShowServiceStopmessage(PopupType popupType, WindowType windowType)
        {
            Show(string.Format(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_SERVICE_STOPPED"), IDComponent.Utility.Util.ProductName), popupType, windowType);
        }

        /// <summary>
        /// Asks whether to turn the computer off now (the default text when message is empty); true only for Yes.
        /// </summary>
        public static bool ShowShutdownDialog(string message, PopupType popupType, WindowType windowType)
        {
            if (string.IsNullOrEmpty(message))
                message = UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_SHUTDOWN_CONFIRM");
            return ShowYesNoDialog(message, popupType, windowType);
        }

        private static MessageBoxFormButtons GetButtons(PopupType popupType)
        {
            switch (popupType)
            {
                case PopupType.QUESTION:
                case PopupType.YesNo:
                case PopupType.WARNING_YESNO:
                case PopupType.WARNING_WITH_YES_NO_BUTTON:
                case PopupType.STOPBKP:
                    return MessageBoxFormButtons.YesNo;
                default:
                    return MessageBoxFormButtons.OK;
            }
        }
    }
}
