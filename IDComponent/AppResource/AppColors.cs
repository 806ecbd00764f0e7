// Colours of the product's windows.
using System.Drawing;

namespace IDComponent.AppResource
{
    /// <summary>
    /// Fixed RGB colours for the windows: a near-white background and a mid-grey popup border.
    /// </summary>
    public static class AppColors
    {
        public static readonly Color APP_BACKGRND = Color.FromArgb(251, 251, 251);
        public static readonly Color POPUP_BORDER = Color.FromArgb(160, 160, 160);
    }
}
