// Code-behind of the "view logs" window: opens 012's ViewLogs form for the logged-in user and closes with it.
using System;
using System.Windows;

using ResourceDictionary = IDComponent.AppResource.ResourceDictionary;
using IDComponent.Utility;

namespace LorsaRel.Views.Windows
{
    public partial class ActivityLogLaunch : Window
    {
        public ActivityLogLaunch()
        {
            InitializeComponent();
            // The work waits until the window has loaded. The user name is re-read from the common
            // settings file each time the window opens.
            Loaded += (s, e) =>
            {
                string strAppPath = Util.GetAppDataPath();
                string strUserName = string.Empty;
                new Util(strAppPath, AppDomain.CurrentDomain.BaseDirectory).ReadUserProfile(strAppPath + ResourceDictionary.Resources.GetResource("IBCOMMON") + "\\",
                    ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI"), ResourceDictionary.Resources.GetResource("ELMERAIDRIVE"), "UserName", ref strUserName);
                UserControls.ViewLogs frmViewLogs = new UserControls.ViewLogs(strAppPath, AppDomain.CurrentDomain.BaseDirectory);
                frmViewLogs.UserName = strUserName;
                frmViewLogs.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
                // Closing the form also closes this window, so the window lives exactly as long as
                // the log viewer.
                frmViewLogs.FormClosed += (o, a) => Close();
                // Show is modeless, so the Loaded handler returns at once and both windows stay
                // open together.
                frmViewLogs.Show();
            };
        }
    }
}
