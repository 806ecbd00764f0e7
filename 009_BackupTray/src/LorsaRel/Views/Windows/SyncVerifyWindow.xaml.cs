// Code-behind of the sync verification: _status is true once the password typed matches the account's saved password.
using System;
using System.Windows;

using ResourceDictionary = IDComponent.AppResource.ResourceDictionary;
using IDComponent.Utility;

namespace IDUserControlLib.Views.Windows.Cloud_Drive
{
    public partial class SyncVerifyWindow : Window
    {
        /// <summary>
        /// Stays false until OK_Click finds a match, and also stays false if the window is closed
        /// any other way.
        /// </summary>
        public bool _status;

        public SyncVerifyWindow()
        {
            InitializeComponent();
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            string strAppPath = Util.GetAppDataPath();
            string strCommon = strAppPath + ResourceDictionary.Resources.GetResource("IBCOMMON") + "\\";
            Util objUtil = new Util(strAppPath, AppDomain.CurrentDomain.BaseDirectory);
            string strUserName = string.Empty;
            string strPass = string.Empty;
            objUtil.ReadUserProfile(strCommon, ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI"), ResourceDictionary.Resources.GetResource("ELMERAIDRIVE"), "UserName", ref strUserName);
            // The saved password is read from a text file named after the trimmed user name, in a
            // folder of the same name under the common folder.
            objUtil.Read_File(strCommon + strUserName.Trim() + "\\", strUserName.Trim() + ".txt", ref strPass);
            // An empty saved password counts as a failure even when the box is empty too, so an
            // account with no stored password never passes.
            _status = strPass != string.Empty && Util.DecryptPwd(strPass) == PasswordBox.Password;
            // Only a match closes the window; otherwise the error text is shown and the user can
            // try again.
            if (_status)
                Close();
            else
                ErrorText.Visibility = Visibility.Visible;
        }
    }
}
