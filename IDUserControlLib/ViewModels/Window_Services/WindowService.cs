// Opens the product's small windows; here the mapped-drive credentials dialog that stores the login for a network drive.
using System;
using System.Windows.Forms;

using IDComponent.Utility;

namespace IDUserControlLib.ViewModels.Window_Services
{
    public static class WindowService
    {
        /// <summary>
        /// The program that asks for the window.
        /// </summary>
        public enum WindowType
        {
            ContextMenu,
            Preferences
        }

        /// <summary>
        /// Asks for the user name and password of a network drive and saves them with the mapped
        /// drive details; false when the user cancels.
        /// </summary>
        public static bool ShowMapDriveAuthenticationWindow(string driveLetter, string uncPath, WindowType windowType)
        {
            using (MapDriveAuthenticationForm frmAuth = new MapDriveAuthenticationForm(driveLetter, uncPath))
            {
                if (frmAuth.ShowDialog() != DialogResult.OK)
                {
                    return false;
                }

                Util objUtil = new Util(Util.GetLocalPath(), AppDomain.CurrentDomain.BaseDirectory);
                CheckMapDrive.SaveMapDriveDetails(driveLetter, uncPath, frmAuth.UserName, frmAuth.Password, objUtil);
                return true;
            }
        }
    }
}
