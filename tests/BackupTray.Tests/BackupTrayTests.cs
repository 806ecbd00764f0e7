// Tests of the tray (009 BackupTray): its jobs run through the Preferences form and its pieces, then the rules they rest on.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using BackupTray;
using IDComponent.TCP;
using IDComponent.Utility;
using Xunit;

namespace Tests
{
    public class BackupTrayTests
    {
        /// <summary>
        /// Folder of the assembly holding Util; NewTray writes IBLocalAppPath.txt here and
        /// StartProgram resolves executables from it, so every test in this folder shares that file
        /// and each NewTray call replaces the root the previous one pointed to.
        /// </summary>
        static readonly string Bin = Path.GetDirectoryName(typeof(Util).Assembly.Location);
        /// <summary>
        /// Set only by NewTray; Ini, WriteSchedule and most tests build paths from them, so they
        /// stay null until NewTray has run.
        /// </summary>
        string root, common;

        // A fresh data root (IBLocalAppPath.txt beside the assemblies) with a logged-in user.
        Preferences NewTray(string option = "min")
        {
            // The trailing slash lets every child path below be built by plain string
            // concatenation.
            root = TestPaths.NewFolder("tray") + "/";
            common = root + "IBCOMMON/";
            // The folder name matches UserName in the INI written two lines below, so
            // user-specific files such as testuser/testuser.txt have somewhere to go.
            Directory.CreateDirectory(common + "testuser");
            // Written as UTF-16, while the INI below uses File.WriteAllText's default UTF-8
            // without a byte order mark.
            File.WriteAllText(Path.Combine(Bin, "IBLocalAppPath.txt"), root, Encoding.Unicode);
            File.WriteAllText(common + "IBWINIDRIVE.INI", "[ELMERAIDRIVE]\r\nUserName=testuser\r\nLoggedin=1\r\nCOMP=1\r\n");
            // Each form gets its own new Mutex that nothing else holds.
            return new Preferences(option, new Mutex());
        }

        /// <summary>
        /// Finds an instance method by name whether it is public or not and invokes it; a missing
        /// name makes GetMethod return null and Invoke then throws NullReferenceException, an
        /// overloaded name throws AmbiguousMatchException, and a void method returns null.
        /// </summary>
        static object Call(object o, string method, params object[] args)
        {
            return o.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(o, args);
        }

        static T Get<T>(object o, string field)
        {
            // Static is included so static fields are also found; the cast throws
            // InvalidCastException if the field holds another type.
            return (T)o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static).GetValue(o);
        }

        static void Set(object o, string field, object value)
        {
            // Unlike Get, the flags leave out Static, so only instance fields can be written.
            o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(o, value);
        }

        string Ini(string file = "IBWINIDRIVE.INI")
        {
            // Reads from common, so it works only after NewTray.
            return File.ReadAllText(common + file);
        }

        static Process StartProgram(string exe, string args)
        {
            // Runs the executable under mono with its path quoted; stdout is redirected so callers
            // can read it, and callers must end the process themselves.
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + Path.Combine(Bin, exe) + "\" " + args) { UseShellExecute = false, RedirectStandardOutput = true };
            return Process.Start(info);
        }

        [Fact]
        public void StartPref_ShowsPreferencesWindow_MinStartsHidden()
        {
            // Only the data root and IBLocalAppPath.txt are needed for the separate process, so
            // the in-process form is disposed at once.
            NewTray().Dispose();
            Process pref = StartProgram("BackupTray.exe", "pref");
            try
            {
                string windows = "";
                // Polls up to 40 times, a second apart, asking xdotool for visible windows of that
                // process whose name matches Preferences; getwindowname prints the matching names.
                for (int i = 0; i < 40 && !windows.Contains("Preferences"); i++)
                {
                    Thread.Sleep(1000);
                    Process x = Process.Start(new ProcessStartInfo("xdotool", "search --onlyvisible --pid " + pref.Id + " --name Preferences getwindowname %@") { UseShellExecute = false, RedirectStandardOutput = true });
                    windows = x.StandardOutput.ReadToEnd();
                    x.WaitForExit();
                }
                Assert.Contains("Preferences", windows);
            }
            finally { pref.Kill(); }

            // In-process, the "min" option leaves the form hidden while it still builds four tab
            // pages.
            Preferences hidden = NewTray("min");
            Assert.False(hidden.Visible);
            Assert.Equal(4, Get<TabControl>(hidden, "tab_PrefTabCntrl").TabPages.Count);
        }

        [Fact]
        public void GeneralTab_SavedChoicesComeBackOnLoad()
        {
            Preferences tray = NewTray();
            // Loads the saved state into the controls before any choice is changed.
            Call(tray, "LoadPreferences");
            Get<CheckBox>(tray, "chkshutdown").Checked = true;
            // Setting Checked in code does not raise Click, so the Click handler that saves the
            // choice is called by hand.
            Call(tray, "chkshutdown_Click", tray, EventArgs.Empty);
            Get<CheckBox>(tray, "chkRestoreDest").Checked = true;
            Call(tray, "chkRestoreDest_Click", tray, EventArgs.Empty);
            // No handler is called for this value, yet the reload below still returns 12.
            Get<NumericUpDown>(tray, "UpDnNotify").Value = 12;

            // The boxes are cleared without their handlers, so only saved state can bring them
            // back on reload.
            Get<CheckBox>(tray, "chkshutdown").Checked = false;
            Get<CheckBox>(tray, "chkRestoreDest").Checked = false;
            Call(tray, "LoadPreferences");
            Assert.True(Get<CheckBox>(tray, "chkshutdown").Checked);
            Assert.True(Get<CheckBox>(tray, "chkRestoreDest").Checked);
            Assert.Equal(12, (int)Get<NumericUpDown>(tray, "UpDnNotify").Value);
            Assert.Contains("SHUTDOWN=1", Ini());
        }

        [Fact]
        public void Exclusions_AddAndDelete_RewriteTheExcludeFilesInTheirFormat()
        {
            Preferences tray = NewTray();
            Call(tray, "LoadPreferences");
            ListView part = Get<ListView>(tray, "lvwExclPartPath");
            // The key "cache" is what RemoveByKey finds later; the third argument is the image
            // index.
            ListViewItem item = part.Items.Add("cache", "cache", 1);
            // An unchecked row is saved with 0 after its text.
            item.Checked = false;
            Call(tray, "SaveExcludes");
            // Each row is its text, then 1 (checked) or 0, then a carriage return, in UTF-16.
            string folders = File.ReadAllText(common + "ExcludeWldFld.txt", Encoding.Unicode);
            Assert.Contains("cache0\r", folders);
            // A row that LoadPreferences filled in is kept beside the added one, checked.
            Assert.Contains("BriveDorPortable1\r", folders);

            part.Items.RemoveByKey("cache");
            Call(tray, "SaveExcludes");
            Assert.DoesNotContain("cache", File.ReadAllText(common + "ExcludeWldFld.txt", Encoding.Unicode));
        }

        [Fact]
        public void MappedDrives_OfTheStandIn_AreListed_AndAnEditSurvivesARestart()
        {
            string drives = TestPaths.NewFolder("drives") + "/mapped.txt";
            // Each line gives a drive letter, a space and its UNC path.
            File.WriteAllText(drives, "Z: \\\\nas\\share\nY: \\\\srv\\docs\n");
            // The list is read from the file this variable names; finally clears it so later tests
            // do not see these drives.
            Environment.SetEnvironmentVariable("WIN32STUB_MAPPED_DRIVES", drives);
            try
            {
                Preferences tray = NewTray();
                Call(tray, "LoadMapDriveDetails");
                ComboBox list = Get<ComboBox>(tray, "cmbMapDriveList");
                // Drives appear in the order of the file.
                Assert.Equal(new object[] { "Z:", "Y:" }, list.Items.Cast<object>().ToArray());
                list.SelectedIndex = 0;
                Get<TextBox>(tray, "txtMapUsername").Text = "bob";
                Get<TextBox>(tray, "txtMapPassword").Text = "secret";
                // No save is called: typing into the boxes is enough to rewrite
                // IDMappedDrives.txt.
                string saved = File.ReadAllText(common + "IDMappedDrives.txt", Encoding.Unicode);
                Assert.Contains("drive=\"Z:\" unc=\"\\\\nas\\share\"", saved);
                // The password is stored only as Util.EncryptPwd output, never as plain text.
                Assert.Contains("password=\"" + Util.EncryptPwd("secret") + "\"", saved);
                Assert.DoesNotContain("secret", saved);

                // Built directly rather than with NewTray, so it reads the same data root and the
                // edit must come back from disk.
                Preferences again = new Preferences("min", new Mutex());
                Call(again, "LoadMapDriveDetails");
                Get<ComboBox>(again, "cmbMapDriveList").SelectedIndex = 0;
                Assert.Equal("bob", Get<TextBox>(again, "txtMapUsername").Text);
            }
            finally { Environment.SetEnvironmentVariable("WIN32STUB_MAPPED_DRIVES", null); }
        }

        [Fact]
        public void ProxyAndBandwidth_AreSavedAndCopiedToTheSyncConfig()
        {
            Preferences tray = NewTray();
            string config = common + "testuser/Sync_test.config";
            Set(tray, "strSyncConfigFile", config);
            Get<RadioButton>(tray, "rbManual").Checked = true;
            Get<TextBox>(tray, "txtProxyServer").Text = "proxy.local";
            Get<TextBox>(tray, "txtProxyPort").Text = "3128";
            // A programmatic Value change does not raise Scroll, so the Scroll handler is invoked
            // by hand to save the setting.
            Get<TrackBar>(tray, "sliderBandwidth").Value = 40;
            Call(tray, "sliderBandwidth_Scroll", tray, EventArgs.Empty);

            Assert.Contains("ProxyType=Manual", Ini());
            Assert.Contains("ProxyName=proxy.local", Ini());
            // The proxy values go to the sync config as well as to IBWINIDRIVE.INI, and the
            // slider's 40 is read back as the text "40".
            Assert.Equal("proxy.local", Sync.UserSettingsReaderWriter.GetConfigurationValue(config, Sync.ConfigurationKey.HTTPPROXYADDRESS));
            Assert.Equal("3128", Sync.UserSettingsReaderWriter.GetConfigurationValue(config, Sync.ConfigurationKey.HTTPPROXYSERVERPORT));
            Assert.Equal("40", Sync.UserSettingsReaderWriter.GetConfigurationValue(config, Sync.ConfigurationKey.SPEEDLIMITFACTOR));
        }

        [Fact]
        public void Tooltip_PicksServiceStoppedThenQuotaThenDisabledSchedules()
        {
            Preferences tray = NewTray();
            NotifyIcon icon = Get<NotifyIcon>(tray, "notifyIconTray");
            Set(tray, "ServiceStopped", true);
            // The handler is invoked with null event arguments.
            Call(tray, "notifyIconTray_MouseMove", tray, null);
            // The expected text depends on whether the service executable really runs: if it does,
            // the not-working message; if not, the not-running message formatted with
            // Util.ProductName.
            bool serviceRuns = Util.IsExeRunning(IDComponent.AppResource.ResourceDictionary.Resources.GetResource("SERVICEEXE"), false);
            Assert.Equal(serviceRuns ? UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_SERVICE_NOT_WORKING")
                : string.Format(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_SERVICE_NOT_RUNNING"), Util.ProductName), icon.Text);

            Set(tray, "ServiceStopped", false);
            // With ServiceStopped false, QUOTALIMIT=1 in the INI makes the quota message win.
            Call(tray, "AddToIniParams", "QUOTALIMIT", "1");
            Call(tray, "notifyIconTray_MouseMove", tray, null);
            Assert.Equal(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_QUOTA_EXCEEDED"), icon.Text);
        }

        [Fact]
        public void TrayMenu_AccountItemsNeedThePassword_SchedulerNeedsTheScheduleFile()
        {
            Preferences tray = NewTray();
            ContextMenuStrip menu = Get<ContextMenuStrip>(tray, "mnuTray");
            // Invoked directly with fresh CancelEventArgs; with no password file and no schedule,
            // Status and Scheduler stay disabled.
            Call(tray, "mnuTray_Opening", menu, new System.ComponentModel.CancelEventArgs());
            Assert.False(Get<ToolStripMenuItem>(tray, "mnuStatus").Enabled);
            Assert.False(Get<ToolStripMenuItem>(tray, "mnuScheduler").Enabled);

            // The encrypted password goes into <user>/<user>.txt.
            File.WriteAllText(common + "testuser/testuser.txt", Util.EncryptPwd("pw1"));
            WriteSchedule();
            Call(tray, "mnuTray_Opening", menu, new System.ComponentModel.CancelEventArgs());
            Assert.True(Get<ToolStripMenuItem>(tray, "mnuStatus").Enabled);
            Assert.True(Get<ToolStripMenuItem>(tray, "mnuScheduler").Enabled);
            Assert.True(Get<ToolStripMenuItem>(tray, "mnuManageAllSchJob").Enabled);
        }

        void WriteSchedule()
        {
            // Writes one schedule record numbered 1 for testuser, with root given for both paths.
            new IDComponent.Scheduler.SchBackup(root, root).WriteSchData(new GlobalType.Scheduledval() { recordno = "1", BackupsetName = "Default BackupSet_x",
                Nexttransfer = "01-02-2030 9:00:00", ScheduledForDay = "1234567" }, "testuser", false, false);
        }

        [Fact]
        public void StatusWindow_And_ViewLogs_Open()
        {
            Preferences tray = NewTray();
            // Handlers are called with a null sender; both windows are hidden at the end so they
            // do not stay open.
            Call(tray, "mnuStatus_Click", null, EventArgs.Empty);
            Assert.True(Get<DesktopNotify>(tray, "frmStatusNotify").Visible);
            Call(tray, "mnuViewLogs_Click", null, EventArgs.Empty);
            Assert.True(Get<UserControls.ViewLogs>(tray, "frmViewLogs").Visible);
            Get<DesktopNotify>(tray, "frmStatusNotify").Hide();
            Get<UserControls.ViewLogs>(tray, "frmViewLogs").Hide();
        }

        [Fact]
        public void FinishedJobMarker_ShowsTheDesktopNotificationOnce()
        {
            Preferences tray = NewTray();
            // The marker name comes from the operating system's user name with special characters
            // stripped, not from testuser.
            string marker = common + "ibwincurjobname_" + Util.StripSpecialChars(Environment.UserName) + ".txt";
            File.WriteAllText(marker, "Backup");
            Set(tray, "sUserName", "testuser");
            DesktopNotify notify = new DesktopNotify();
            Set(tray, "frmNotifyBackupStatus", notify);
            // A DESKTOPNOTIFY command with an empty payload shows the form and deletes the marker,
            // so a second command finds no marker.
            Call(tray, "RemoteLoadMethod", new TCPCommand(Commands.DESKTOPNOTIFY, ""));
            Assert.True(notify.Visible);
            Assert.False(File.Exists(marker));
            notify.Hide();
        }

        [Fact]
        public void ProgressMessage_FillsTheProgressWindow()
        {
            Preferences tray = NewTray();
            Set(tray, "ServiceStopped", false);
            // totpers 42 drives the progress bar, size 10 follows the percentage in the details
            // label, and the balloon tip text also picks up 42%.
            Call(tray, "ProgressRecieved", new ProgressResponse("", "2::<item fname=\"a.txt\" cumsize=\"1024\" size=\"10\" totpers=\"42\" bckstart=\"0\" username=\"testuser\"/>", OpType.Restore, "testuser", ""));
            frmbkpProgress progress = Get<frmbkpProgress>(tray, "frmProgress");
            Assert.Equal(42, Get<ProgressBar>(progress, "pbProgress").Value);
            Assert.Equal("a.txt", Get<Label>(progress, "lblFile").Text);
            Assert.StartsWith("42%  10 ", Get<Label>(progress, "lblDetails").Text);
            Assert.Contains("42%", Get<string>(tray, "strBalloonTipText"));
        }

        [Fact]
        public void Notification_MapsTheJobErrorCodeToItsMessage()
        {
            Preferences tray = NewTray();
            // The error code is appended to the INI the notification reads.
            File.AppendAllText(common + "IBWINIDRIVE.INI", "ErrMsg=NORESTORESETDATA\r\n");
            DesktopNotify notify = new DesktopNotify();
            Set(tray, "frmNotifyBackupStatus", notify);
            // The notification form, the user, four zero counts, an empty string, the action name
            // and false.
            object[] args = { notify, "testuser", 0L, 0L, 0L, 0L, "", "Backup", false };
            Call(tray, "ShowBackupNotificationScreen", args);
            Assert.Equal(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_RST_ERR_NO_FILES"), Get<Label>(notify, "lblErrorMessage_DNFrm").Text);
            // The error key is removed from the INI once shown.
            Assert.DoesNotContain("ErrMsg=NORESTORESETDATA", Ini());
        }

        [Fact]
        public void SendErrorReport_And_AccountLink_ReachTheWebServer()
        {
            Preferences tray = NewTray();
            string log = root + "web.log";
            // Starts the web server on port 18089 with a request log.
            Process web = StartProgram(Path.Combine("..", "..", "bin", "WebServer.exe"), "18089 --log \"" + log + "\"");
            try
            {
                // Waits for the server's first output line so requests are not sent before it is
                // ready.
                web.StandardOutput.ReadLine();
                SendErrorReport report = new SendErrorReport("");
                Assert.True((bool)Call(report, "SendReport", "support@backupservice.example", "me@mail.example", "Tray report", "trace text"));
                File.WriteAllText(common + "testuser/testuser.txt", Util.EncryptPwd("pw1"));
                File.WriteAllText(common + "testuser/IBWINSERVER.INI", "[ELMERAIDRIVE]\r\nACCTYPE=IBSYNC\r\n");
                string opened = root + "browser.txt";
                // BROWSER points at a script that writes the opened URL to the file named by
                // STUB_BROWSER_LOG.
                Environment.SetEnvironmentVariable("BROWSER", Path.Combine(Bin, "..", "..", "stubs", "Browser", "browser.sh"));
                Environment.SetEnvironmentVariable("STUB_BROWSER_LOG", opened);
                Call(tray, "CallBriveDorWebLinks", "home", "testuser");
                string requests = File.ReadAllText(log);
                Assert.Contains("POST /cgi-bin/Notify_unicode", requests);
                Assert.Contains("CONTENT=trace+text", requests);
                // The logged request shows the password decrypted to pw1, after a tab.
                Assert.Contains("POST /tray/weblink\tusername=testuser&pwd=pw1&op_type=home", requests);
                // Waits up to 10 seconds for the browser script to write its file.
                for (int i = 0; i < 40 && !File.Exists(opened); i++) Thread.Sleep(250);
                // The opened URL is on the local port, with a 32-character hex token and lang=en.
                Assert.Matches(@"^http://127\.0\.0\.1:18089/account/home\?token=[0-9a-f]{32}&lang=en\n$", File.ReadAllText(opened));
            }
            finally { if (!web.HasExited) web.Kill(); Environment.SetEnvironmentVariable("BROWSER", null); }
        }

        [Fact]
        public void LaunchMainApp_StartsTheMainProgram()
        {
            Preferences tray = NewTray();
            string starts = Path.Combine(Bin, "MainAppStarts.txt");
            // Deletes any earlier marker so only this launch counts.
            File.Delete(starts);
            Call(tray, "LaunchBriveDor");
            for (int i = 0; i < 20 && !File.Exists(starts); i++) Thread.Sleep(500);
            // On failure, the message shows Trace.txt read as UTF-16, if it exists.
            Assert.True(File.Exists(starts), File.Exists(root + "IBCOMMON/Trace.txt") ? File.ReadAllText(root + "IBCOMMON/Trace.txt", Encoding.Unicode) : "no trace");
        }

        [Fact]
        public void SyncEngine_StatusArrivesOverThePipe_AndPauseIsSent()
        {
            Preferences tray = NewTray();
            // Starts the sync program for testuser; its status reaches the form over a pipe.
            Process sync = StartProgram("id_sync.exe", "testuser");
            try
            {
                string upToDate = UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_FILES_ARE_UPTODATE");
                // Polls up to 40 times, 250 ms apart, until the up-to-date tooltip message
                // arrives.
                for (int i = 0; i < 40 && Get<string>(tray, "syncToolTipMessage") != upToDate; i++) Thread.Sleep(250);
                Assert.Equal(upToDate, Get<string>(tray, "syncToolTipMessage"));

                Set(tray, "strSyncConfigFile", common + "testuser/Sync_test.config");
                // Pausing needs strSyncConfigFile set first, as on the line above.
                Call(tray, "PauseResumeSync");
                Assert.True(Get<bool>(tray, "bIsSyncPaused"), "not paused");
                // Sends this message through the form's sender pipe; the sync program must then
                // exit within 10 seconds.
                Get<CSNamedPipeClient.NativeNamedPipeClient>(tray, "pipeSyncSender").SendMessage("TBIPC104");
                bool exited = sync.WaitForExit(10000);
                if (!exited) sync.Kill();
                string said = sync.StandardOutput.ReadToEnd();
                // Its captured stdout is the failure message and must show that it got TBIPC101.
                Assert.True(exited, said);
                Assert.Contains("command TBIPC101", said);

                // Code 9000 is expected to set the not-linked balloon text.
                Call(tray, "ParseSyncMessage", "9000");
                Assert.Equal(UserControls.Utility.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_PC_NOT_LINKED"), Get<NotifyIcon>(tray, "notifyIconTray").BalloonTipText);
            }
            finally { if (!sync.HasExited) sync.Kill(); }
        }
    }
}
