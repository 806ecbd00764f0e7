/*
 * Starts the tray application. It loads resources for appId and reads the system font, and it
 * quits if no font name comes back. A per-user global mutex stops a second copy from running, and
 * the Preferences form then runs holding that mutex. An optional first argument names the profile
 * directory: "mininstall" skips the profile check, and "min" suppresses that check's message.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using IDComponent.AppResource;
using IDComponent.Utility;
using UserControls;
using UserControls.Utility;

namespace BackupTray
{
    static class Program
    {
        /// <summary>
        /// Application name
        /// </summary>
        private static string appGuid = "80E7DE1D-E8EE-4491-8457-41E27EFB9CFA";

        /// <summary>
        /// Object name of the synchronized object between the processes
        /// </summary>
        public static Mutex mutex = null;

        /// <summary>
        /// Status of application
        /// </summary>
        public static int appId = 1;

        /// <summary>
        /// String for Font Name
        /// </summary>
        public static string strFontName = "Arial";

        /// <summary>
        /// Flag for load resource
        /// </summary>
        public static bool bLoadResource = false;
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            try
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                ResourceDictionary.Resources.LoadResources(appId);
                
                AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
                strFontName = Util.GetSysFont(); 
                Util.SetCurrentProfileUser(Environment.UserName);

                // A blank font name ends startup before any mutex is created.
                if (strFontName.Trim() == string.Empty) { return; }
                string profileDir = string.Empty;

                if (args.Length > 0) { profileDir = args[0].Trim(); }//Profile directory

                try
                {
                    // The name joins the GUID, appId and the Windows user name under the Global
                    // namespace, so one copy per user is allowed across all sessions.
                    mutex = new Mutex(false, "Global\\" + appGuid + appId + "" + Environment.UserName);
                    
                    using (mutex)
                    {
                        // A zero timeout tests ownership without waiting, so a second copy returns
                        // at once.
                        if (!mutex.WaitOne(0, false))
                        {                            
                            return;
                        }

                        GC.Collect();
                        try
                        {
                            string profileName = string.Empty;

                            // ToLower makes this test case-insensitive, so "MinInstall" also skips
                            // the profile check.
                            if (profileDir.ToLower() != "mininstall")//OBC Uninstall / update
                            {
                                if (!Util.CheckProfileAndStartTrayExe(ref profileName))
                                {
                                    // The message appears only when a profile name came back and
                                    // the argument is not "min", but startup ends either way.
                                    if (!string.IsNullOrEmpty(profileName)
                                        && (profileDir != "min"))
                                    {
                                        MessageBoxForm.Show(Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_SINGLE_PROFILE"), new string[] { ResourceDictionary.Resources.GetResource("ELMERAIDRIVE"), profileName }));
                                    }
                                    return;
                                }
                            }
                        }
                        catch { }

                        // Preferences receives the mutex, which stays held until Application.Run
                        // returns and the using block disposes it.
                        Application.Run(new Preferences(profileDir, mutex));
                    }
                }
                catch (System.Exception)
                {
                }
            }
            catch { }
        }

        /// <summary>
        /// Tells the user why the tray exe may not start. If its process belongs to another user,
        /// that user's name is shown and the method stops. A failed owner lookup leaves strUser
        /// empty, so only the running check applies.
        /// </summary>
        public static void CheckAndDisplayMessage()
        {
            string strUser = string.Empty;
            string strExeName = ResourceDictionary.Resources.GetResource("StrTrayExeName");
            try
            {
                strUser = Util.GetProcessOwner(strExeName);
            }
            catch { }

            if (!string.IsNullOrEmpty(strUser.Trim())
                && (!(Environment.UserName.Equals(strUser))))
            {
                MessageBoxForm.Show(string.Format(LocalizationUtility.GetLocalizedMessage("MSG_ANOTHER_USER_INSTANCE"), strUser), 0);                
                return;
            }

            if (Util.IsExeRunning(strExeName, false))
            {
                MessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_ANOTHER_INSTANCE"), 0);
            }
        }

        /// <summary>
        /// This handler is attached after resources load, so earlier failures fall to Main's outer
        /// catch instead.
        /// </summary>
        private static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            MessageBox.Show(e.ExceptionObject.ToString());
        }
    }
}
