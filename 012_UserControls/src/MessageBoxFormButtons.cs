// The button sets MessageBoxForm lays out, and the handler its link variant calls.
using System.Windows.Forms;

namespace UserControls
{
    public enum MessageBoxFormButtons
    {
        OK,
        OKCancel,
        RetryCancel,
        YesNo,
        YesNoCancel,
        LocateLogOpenClose,
        LogOpenClose,
        UpgradeContinue,
        UpgradeClose,
        LogOpenCloseRTO,
        RunStopExitCancel
    }

    public delegate void MessageBoxLinkClickedHandler(LinkLabelLinkClickedEventArgs e);
}
