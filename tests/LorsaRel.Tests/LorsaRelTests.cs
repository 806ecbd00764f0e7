// Tests of 009 LorsaRel (WPF tray) view-model logic that runs without windows: TCP commands, quota, progress lines, scheduler control and its tooltip text, the error report address; the tray menu's bindings and text keys; the sync engine's status and the recent files.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using IDComponent.Localization;
using IDComponent.TCP;
using IDComponent.Utility;
using LorsaRel.View_Models;
using LorsaRel.ViewModels;
using LorsaRel.ViewModels.TCP;
using LorsaRel.ViewModels.Utility;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Every test here runs in one process against the tray's singletons, chiefly
    /// TrayViewModelService.Instance and its helpers. State that one test leaves, such as scheduler
    /// flags, IniParams entries and INI keys, is still there for the next. Assertions that depend
    /// on earlier state therefore compare before and after values instead of fixed ones.
    /// </summary>
    public class LorsaRelTests
    {
        /// <summary>
        /// The data root shared by every test in the class. It ends with '/', so expressions like
        /// Root + Common + "alice\\" build paths by plain concatenation.
        /// </summary>
        static readonly string Root;
        /// <summary>
        /// A Util rooted at Root for both of its paths. The class uses it to seed and read the
        /// common IBWINIDRIVE.INI the way the tray's helpers see it.
        /// </summary>
        static readonly Util ObjUtil;
        /// <summary>
        /// The common subfolder under the data root, written with a backslash like the other INI
        /// paths in this file.
        /// </summary>
        const string Common = "IBCOMMON\\";
        /// <summary>
        /// Two folders above the test assembly's folder. Src, bin/LorsaRel.exe, bin/Sync and
        /// stubs/Explorer are all found from here.
        /// </summary>
        static readonly string Repo = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(Util).Assembly.Location), "..", ".."));
        /// <summary>
        /// The tray's source tree. The XAML test and the text-key scan read files from it directly,
        /// so neither needs a built window.
        /// </summary>
        static readonly string Src = Path.Combine(Repo, "009_BackupTray", "src", "LorsaRel");

        // One data root for the class: the tray's helpers are singletons that read the root once.
        static LorsaRelTests()
        {
            // NewFolder gives a fresh folder for each run, so INI keys written by earlier runs
            // cannot leak in.
            Root = TestPaths.NewFolder("lorsarel") + "/";
            // Writes IBLocalAppPath.txt in UTF-16 beside the test assembly, naming Root. It must
            // exist before any tray singleton is first touched, because each reads its root once.
            File.WriteAllText(Path.Combine(Path.GetDirectoryName(typeof(Util).Assembly.Location), "IBLocalAppPath.txt"), Root, Encoding.Unicode);
            ObjUtil = new Util(Root, Root);
            // The user name goes under both IBACKUPIDRIVE and ELMERAIDRIVE, so whichever section a
            // helper reads, the account is "alice".
            ObjUtil.WriteUserProfile(Root + Common, "IBWINIDRIVE.INI", "IBACKUPIDRIVE", "UserName", "alice");
            ObjUtil.WriteUserProfile(Root + Common, "IBWINIDRIVE.INI", "ELMERAIDRIVE", "UserName", "alice");
            // As the tray's start does before its helpers read the profile.
            TrayHelper.SetLocalPath();
            // FromService invokes the MessageReceived delegate held by TCPClientWrapper.Instance.
            // The client is created here once so that delegate exists before any test sends a
            // message.
            TCPTrayClientOperations.Instance.CreateClient();
        }

        /// <summary>
        /// Reads one key from the common IBWINIDRIVE.INI through ObjUtil. The result starts as
        /// string.Empty and is filled by ReadUserProfile through ref.
        /// </summary>
        static string Ini(string section, string key)
        {
            string value = string.Empty;
            ObjUtil.ReadUserProfile(Root + Common, "IBWINIDRIVE.INI", section, key, ref value);
            return value;
        }

        // A message as the service's connection hands it on: through the client's MessageReceived.
        static void FromService(TCPMessage message)
        {
            // Reads the private field that backs the MessageReceived event on TCPClient and calls
            // the delegate directly, so no socket is involved. If nothing has subscribed, the
            // field is null and the call throws NullReferenceException, which fails the test
            // instead of passing it silently.
            FieldInfo field = typeof(TCPClient).GetField("MessageReceived", BindingFlags.Instance | BindingFlags.NonPublic);
            ((MessageReceivedEventHandler)field.GetValue(TCPClientWrapper.Instance))(TCPClientWrapper.Instance, message);
        }

        [Fact]
        public void TcpCommands_ReachTheBalloonTheSchedulerStateAndThePauseState()
        {
            // Stays null until the balloon event fires, so a command that raised no balloon fails
            // the Assert.Equal below.
            List<string> balloon = null;
            TrayViewModelService.ShowBalloonHandler onBalloon = (t, m) => balloon = new List<string> { t, m };
            // The service is a singleton, so both handlers are removed in the finally block;
            // otherwise later tests would keep writing into these locals.
            TrayViewModelService.Instance.ShowBalloonEvent += onBalloon;
            // Nullable so that "event never raised" stays null; Assert.True on a null bool? fails.
            bool? paused = null;
            EventHandler<bool> onPause = (s, p) => paused = p;
            TCPTrayClientOperations.Instance.PauseCommandReceived += onPause;
            try
            {
                // DISPLAYMSG carries a text key, not text. The balloon shows Util.ProductName as
                // its title and the key's localized message as its body.
                FromService(new TCPCommand(Commands.DISPLAYMSG, "MSG_QUOTA_EXCEEDED"));
                Assert.Equal(new List<string> { Util.ProductName, LorsaRel.LocalizationUtility.GetLocalizedMessage("MSG_QUOTA_EXCEEDED") }, balloon);

                // The scheduler-started flag is stored as the string sent ("1") under the key
                // SCHJOBSTARTED in SchedulerHelper.IniParams.
                FromService(new TCPCommand(Commands.SCHJOBSTARTED, "1"));
                Assert.Equal("1", TrayViewModelService.Instance.SchedulerHelper.IniParams["SCHJOBSTARTED"]);

                // "1" both raises PauseCommandReceived with true and records PauseStatus = "1" in
                // the scheduler's parameters.
                FromService(new TCPCommand(Commands.WM_PAUSESTATUS, "1"));
                Assert.True(paused);
                Assert.Equal("1", TrayViewModelService.Instance.SchedulerHelper.IniParams["PauseStatus"]);
            }
            finally
            {
                TrayViewModelService.Instance.ShowBalloonEvent -= onBalloon;
                TCPTrayClientOperations.Instance.PauseCommandReceived -= onPause;
            }
        }

        [Fact]
        public void OverQuota_CountsOnlyForTheLoggedInUser()
        {
            // Starts the account at QUOTALIMIT "0" in its own IBWINSERVER.INI. LoadIniDetails then
            // loads that state, so the first message is judged against a not-exceeded quota.
            new Util(Root, Root).WriteUserProfile(Root + Common + "alice\\", "IBWINSERVER.INI", "ELMERAIDRIVE", "QUOTALIMIT", "0");
            TrayViewModelService.Instance.QuotaHelper.LoadIniDetails("alice");
            // Reports "alice" as the logged-in user; the quota command is compared against what
            // this handler returns.
            TCPTrayClientOperations.GetUserNameHandler user = () => "alice";
            TCPTrayClientOperations.Instance.GetUserName += user;
            try
            {
                // The argument is the flag and a user name joined by char 3. The flag here belongs
                // to "bob", who is not the logged-in user, so bQuotaLimitExceeded must stay false.
                FromService(new TCPCommand(Commands.OVERQUOTALIMIT, "1" + (char)3 + "bob"));
                Assert.False(TrayViewModelService.Instance.QuotaHelper.bQuotaLimitExceeded);

                // The same flag for the logged-in user sets bQuotaLimitExceeded and stores
                // QUOTALIMIT "1" in the quota parameters.
                FromService(new TCPCommand(Commands.OVERQUOTALIMIT, "1" + (char)3 + "alice"));
                Assert.True(TrayViewModelService.Instance.QuotaHelper.bQuotaLimitExceeded);
                Assert.Equal("1", TrayViewModelService.Instance.QuotaHelper.IniParams["QUOTALIMIT"]);

                // A "0" flag for the same user clears the exceeded state again.
                FromService(new TCPCommand(Commands.OVERQUOTALIMIT, "0" + (char)3 + "alice"));
                Assert.False(TrayViewModelService.Instance.QuotaHelper.bQuotaLimitExceeded);
            }
            finally
            {
                TCPTrayClientOperations.Instance.GetUserName -= user;
            }
        }

        [Fact]
        public void ProgressLine_FillsTheProgressViewAndStopClosesIt()
        {
            // The view model is never handed the message itself. It sees the progress line only
            // through the service's dispatch of the client message that FromService raises.
            ShowProgressViewModel vm = new ShowProgressViewModel();
            bool closed = false;
            vm.CloseAppEvent += () => closed = true;

            // The line is "1::" followed by one XML item. fname escapes '&' as &amp;, so the view
            // model must XML-decode it: FilePath has to contain "a&b.txt", not "a&amp;b.txt".
            // totpers="25" yields both "25%" and the number 25.
            FromService(new ProgressResponse(string.Empty, "1::<item fname=\"docs\\a&amp;b.txt\" size=\"2048\" cumsize=\"1024\" totrfsize=\"4096\" totpers=\"25\" telapse=\"00:00:05\" tleft=\"00:00:15\" bckstart=\"0\" username=\"alice\"/>",
                OpType.LocalBackup, "alice", string.Empty));
            Assert.Equal("25%", vm.ProgressPercentage);
            Assert.Equal(25, vm.ProgressValue);
            Assert.Equal("00:00:15", vm.EstimatedTimeLeft);
            Assert.Equal("alice", vm.UserName);
            Assert.Contains("a&b.txt", vm.FilePath);
            // A running progress line also marks the scheduler job as started ("1") in the shared
            // scheduler parameters.
            Assert.Equal("1", TrayViewModelService.Instance.SchedulerHelper.IniParams["SCHJOBSTARTED"]);
            Assert.False(closed);

            // The "stop" payload after the same "1::" prefix raises CloseAppEvent and resets
            // SCHJOBSTARTED to "0".
            FromService(new ProgressResponse(string.Empty, "1::stop", OpType.LocalBackup, "alice", string.Empty));
            Assert.True(closed);
            Assert.Equal("0", TrayViewModelService.Instance.SchedulerHelper.IniParams["SCHJOBSTARTED"]);
        }

        [Fact]
        public void SchedulerControl_TogglesDisableAllAndPauseInTheIniAndTheMenu()
        {
            var helper = TrayViewModelService.Instance.SchedulerHelper;
            // The starting value is unknown because the INI persists across tests and runs, so the
            // toggle is checked against it: "1" must become "0", and anything else must become
            // "1".
            string before = Ini("ELMERAIDRIVE", "DisableAllSchdulers");
            // The INI key is read as spelled, DisableAllSchdulers, for both the before and after
            // values.
            helper.EnableDisableScheduledJob(null);
            string after = Ini("ELMERAIDRIVE", "DisableAllSchdulers");
            Assert.Equal(before == "1" ? "0" : "1", after);
            // The menu flag UpdateDisableAllSchIsVisible follows the INI: it is true exactly when
            // all jobs are now disabled.
            Assert.Equal(after == "1", TrayViewModelService.Instance.UpdateDisableAllSchIsVisible);
            // The tooltip names the disabled state only while all jobs are disabled.
            Assert.Equal(after == "1" ? LorsaRel.LocalizationUtility.GetLocalizedMessage("MSG_DISABLEDALLSCHJOBS") : "", helper.GetSchedulejobStatus());

            // Forces the "can pause" menu state first, so the call below takes the pause path
            // whatever an earlier test left behind.
            TrayViewModelService.Instance.UpdateScheduledPauseVisible = true;
            TrayViewModelService.Instance.UpdateSchPauseEnable = true;
            // The first call pauses: PAUSEBACKUP_SCH becomes "1", Resume is enabled and Pause is
            // hidden.
            helper.PauseResumeScheduledJobs();
            Assert.Equal("1", Ini("ELMERAIDRIVE", "PAUSEBACKUP_SCH"));
            Assert.True(TrayViewModelService.Instance.UpdateSchResumeEnable);
            Assert.False(TrayViewModelService.Instance.UpdateScheduledPauseVisible);

            // The second call undoes the first: PAUSEBACKUP_SCH returns to "0" and Pause shows
            // again.
            helper.PauseResumeScheduledJobs();
            Assert.Equal("0", Ini("ELMERAIDRIVE", "PAUSEBACKUP_SCH"));
            Assert.True(TrayViewModelService.Instance.UpdateScheduledPauseVisible);
        }

        [Fact]
        public void StopScheduledJobs_WritesTheTermFiles()
        {
            TrayViewModelService.Instance.SchedulerHelper.StopScheduledJobs();
            // Trim strips a byte-order mark, NULs, spaces and line ends, so the comparison holds
            // whether the file was written as UTF-8, as UTF-16 or with a trailing newline.
            Assert.Equal("3", File.ReadAllText(Root + "schedule_term.txt").Trim('\uFEFF', '\0', ' ', '\r', '\n'));
            Assert.Equal("3", File.ReadAllText(Root + "schedulerestore_term.txt").Trim('\uFEFF', '\0', ' ', '\r', '\n'));
        }

        [Fact]
        public void ErrorReport_AcceptsOnlyAnAddressWithADomain()
        {
            ErrorReportViewModel vm = new ErrorReportViewModel();
            // Rejected forms: empty, no local part, nothing after '@', a domain starting with '.',
            // and a domain with no dot. Each address is passed as the assertion message, so a
            // failure names the one that slipped through.
            foreach (string bad in new[] { "", "@x.com", "bob@", "bob@.com", "bob@localhost" })
            {
                vm.EmailAddress = bad;
                Assert.False(vm.ValidateEmailAddress(), bad);
            }
            vm.EmailAddress = "bob@example.com";
            Assert.True(vm.ValidateEmailAddress());
        }

        // The tray menu as the view binds it: Resume shows while Pause is hidden; each remote-management item passes
        // whether remote management is on now ("true" asks to turn it off); a recent-file item passes its file.
        [Fact]
        public void TrayMenu_ResumeShowsWhenPauseHides_ItemsPassTheirArgument()
        {
            // The WPF presentation namespace. Every element in the XAML lives in it, so lookups
            // must qualify names with it.
            XNamespace wpf = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
            // Parses the view's source XAML, so the bindings are checked without creating any
            // window.
            List<XElement> items = XDocument.Load(Path.Combine(Src, "Views", "TrayIconView.xaml")).Descendants(wpf + "MenuItem").ToList();
            // Single throws if no item, or more than one item, has the exact Header, so renamed or
            // duplicated menu entries fail here.
            Func<string, XElement> item = header => items.Single(i => (string)i.Attribute("Header") == header);

            // Only the start of the binding is compared; whatever follows the comma inside the
            // Visibility binding is not checked.
            Assert.StartsWith("{Binding ScheduledPauseVisible,", (string)item("Pause scheduled backup").Attribute("Visibility"));
            // Resume's visibility comes from its style: a default setter collapses it, and one
            // DataTrigger shows it.
            XElement resumeStyle = item("Resume scheduled backup").Element(wpf + "MenuItem.Style").Element(wpf + "Style");
            Assert.Equal("Collapsed", (string)resumeStyle.Element(wpf + "Setter").Attribute("Value"));
            // There must be exactly one trigger. It sets Visible when ScheduledPauseVisible is
            // False, so Resume appears exactly when Pause hides.
            XElement trigger = resumeStyle.Descendants(wpf + "DataTrigger").Single();
            Assert.Equal(new[] { "{Binding ScheduledPauseVisible}", "False", "Visible" },
                new[] { (string)trigger.Attribute("Binding"), (string)trigger.Attribute("Value"), (string)trigger.Element(wpf + "Setter").Attribute("Value") });

            // Keys each remote-management item by the property in its Visibility binding. For
            // example, "{Binding DisableWebAccess, …}" splits on space and comma into "{Binding",
            // "DisableWebAccess", …, and index 1 is the property. ToDictionary throws if two items
            // bind the same property.
            Dictionary<string, string> remote = items.Where(i => (string)i.Attribute("Command") == "{Binding RemoteManageCommand}")
                .ToDictionary(i => ((string)i.Attribute("Visibility")).Split(' ', ',')[1], i => (string)i.Attribute("CommandParameter"));
            // The item shown while access is enabled (DisableWebAccess) passes "true", meaning
            // remote management is on now; the other item passes "false".
            Assert.Equal(new Dictionary<string, string> { { "DisableWebAccess", "true" }, { "EnableWebAccess", "false" } }, remote);

            // Recent files are generated items, so their CommandParameter comes from a style
            // setter rather than an attribute on the MenuItem.
            XElement recent = item("Recently changed files").Descendants(wpf + "Setter").Single(s => (string)s.Attribute("Property") == "CommandParameter");
            Assert.Equal("{Binding FullPath}", (string)recent.Attribute("Value"));
            // A WPF binding to a missing property fails silently at run time, so the property's
            // existence is checked by reflection.
            Assert.NotNull(typeof(RecentFileViewModel).GetProperty("FullPath"));
        }

        // Every text key the tray's code looks up (and the progress description it translates) is in the string table.
        [Fact]
        public void EveryTextKeyOfTheTray_ResolvesToText()
        {
            // Collects every string literal passed as the first argument to GetLocalizedMessage or
            // GetLocalizationString in the tray's .cs files. Keys built at run time cannot be
            // found this way, which is why the one translated for progress is appended by name.
            List<string> keys = Directory.GetFiles(Src, "*.cs", SearchOption.AllDirectories)
                .SelectMany(f => Regex.Matches(File.ReadAllText(f), "(?:GetLocalizedMessage|GetLocalizationString)\\(\"([^\"]+)\"").Cast<Match>())
                .Select(m => m.Groups[1].Value).Concat(new[] { "MSG_PREP_FILE_LIST" }).Distinct().ToList();
            // Guards the check below: if the regex or Src matched nothing, Assert.Empty would pass
            // with zero keys. The count is shown as the message when this fails.
            Assert.True(keys.Count > 100, keys.Count.ToString());
            // An empty string from the resource manager means the key has no text.
            Assert.Empty(keys.Where(k => LocalizationResourceManager.GetLocalizedMessage(k) == string.Empty));
        }

        // The account's sync config naming a new sync folder with the files (the engine reads SyncFolderPath, LorsaRel SyncFolder).
        static string SyncFolder(params string[] files)
        {
            // Each call makes a new folder. Each file is written with its own relative name as
            // content, creating subfolders such as "docs" first.
            string folder = TestPaths.NewFolder("syncfolder");
            foreach (string file in files)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(folder, file)));
                File.WriteAllText(Path.Combine(folder, file), file);
            }
            // The sync config is per account ("alice") and per OS user. Both keys below are set to
            // the same folder so that the engine and the tray agree on it.
            string config = Root + Common + "alice\\Sync_" + Environment.UserName + ".config";
            Sync.UserSettingsReaderWriter.SetConfigurationValue(config, Sync.ConfigurationKey.SyncFolderPath, folder);
            Sync.UserSettingsReaderWriter.SetConfigurationValue(config, Sync.ConfigurationKey.SyncFolder, folder);
            return folder;
        }

        // EnableSync and StartOrStopSync start <exe dir>\Sync\id_sync.exe: a copy of the build's bin/Sync whose IBLocalAppPath.txt names the
        // tray's data root. Returns when the engine has sent its last status ("1014").
        static void RunEngine()
        {
            // Fails early with a plain assertion if the tray has not been built, since bin/Sync is
            // copied from beside it.
            Assert.True(File.Exists(Path.Combine(Repo, "bin", "LorsaRel.exe")));
            // A fresh folder for each run. Only the top-level files of bin/Sync are copied;
            // subfolders are not.
            string sync = Path.Combine(TestPaths.NewFolder("lorsabin"), "Sync");
            Directory.CreateDirectory(sync);
            foreach (string file in Directory.GetFiles(Path.Combine(Repo, "bin", "Sync")))
            {
                File.Copy(file, Path.Combine(sync, Path.GetFileName(file)), true);
            }
            // Same UTF-16 file and same root as in the static constructor, so the engine writes
            // where the tray reads.
            File.WriteAllText(Path.Combine(sync, "IBLocalAppPath.txt"), Root, Encoding.Unicode);
            // Runs the engine under mono for account "alice", with the path quoted in case it has
            // spaces. Standard output is redirected so status lines can be read.
            Process engine = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(sync, "id_sync.exe") + "\" alice")
                { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
            try
            {
                string line = string.Empty;
                // Keeps reading lines until one ends with "1014". Each read may wait up to 30 s. A
                // null line means the engine closed its output before sending that status.
                while (!line.EndsWith("1014"))
                {
                    Task<string> next = engine.StandardOutput.ReadLineAsync();
                    Assert.True(next.Wait(30000) && next.Result != null, "no status from the engine");
                    line = next.Result;
                }
            }
            finally
            {
                // The engine may still be running after its last status, so it is killed; the wait
                // for exit is capped at 5 s.
                if (!engine.HasExited)
                {
                    engine.Kill();
                }
                engine.WaitForExit(5000);
            }
        }

        // The engine started from the Sync folder beside the tray finds the tray's data root, so its status reaches the tray's pipe:
        // "1011||2" shows the balloon of the two files added, "1014" the up-to-date tooltip.
        [Fact]
        public void SyncEngine_StartsFromTheSyncFolderBesideTheTray()
        {
            SyncFolder("a.txt", "b.txt");
            // Sets up the tray's sync side before the engine runs, so the statuses the engine
            // sends have a listener.
            TrayViewModelService.Instance.SyncHelper.InitializeSync("alice", ObjUtil);
            RunEngine();
            string upToDate = LorsaRel.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_FILES_ARE_UPTODATE");
            // Statuses arrive asynchronously, so this polls for up to 100 × 100 ms = 10 s before
            // asserting.
            for (int i = 0; i < 100 && TrayViewModelService.Instance.SyncToolTip != upToDate; i++)
            {
                Thread.Sleep(100);
            }
            Assert.Equal(upToDate, TrayViewModelService.Instance.SyncToolTip);
            // Element 1 of BalloonToolTip is the message. It is the "files added" text with the
            // count 2 formatted in, one for each of a.txt and b.txt.
            Assert.Equal(string.Format(LorsaRel.LocalizationUtility.GetLocalizedMessage("MSG_SYNC_FILES_ADDED"), "2"), TrayViewModelService.Instance.BalloonToolTip[1]);
        }

        // After the engine has run over a sync folder with two files, the tray's recent files (read as the menu opens) are both,
        // synced up; choosing one starts Explorer (stubs/Explorer on PATH) on that file. The tray's sync paths come from the
        // IBLocalAppPath.txt beside the tray's exe.
        [Fact]
        public void RecentFiles_AreTheFilesTheEngineSynced_ChoosingOneShowsItInExplorer()
        {
            string folder = SyncFolder("docs/a.txt", "docs/b.txt");
            RunEngine();
            // The original PATH is kept so the finally block can restore it for later tests.
            string path = Environment.GetEnvironmentVariable("PATH");
            // The file where the Explorer stub records the arguments it was started with. The poll
            // below waits for it to appear.
            string log = Path.Combine(TestPaths.NewFolder("explorer"), "starts.txt");
            // Points the tray's startup path at a LorsaRel.exe beside the test assembly, where the
            // static constructor wrote IBLocalAppPath.txt. It is disposed in the finally block.
            StartupPath startup = new StartupPath(Path.Combine(Path.GetDirectoryName(typeof(Util).Assembly.Location), "LorsaRel.exe"));
            // Puts the stub folder first on PATH (':' is the Unix separator), so "Explorer"
            // resolves to the stub.
            Environment.SetEnvironmentVariable("PATH", Path.Combine(Repo, "stubs", "Explorer") + ":" + path);
            Environment.SetEnvironmentVariable("STUB_EXPLORER_LOG", log);
            try
            {
                // Does what opening the menu does, which reads the recent files from the sync
                // data.
                TrayViewModelService.Instance.SyncHelper.ShowHideSyncMenuItem("alice");
                // Keys are paths relative to the sync folder with a leading backslash; each value
                // is 1.
                Assert.Equal(new Dictionary<string, int> { { "\\docs\\a.txt", 1 }, { "\\docs\\b.txt", 1 } }, TrayViewModelService.Instance.SyncHelper.GetSyncRecentFiles());
                RecentFileViewModel item = new RecentFileViewModel("\\docs\\b.txt", "b.txt", 1);
                // The command receives FullPath, as the menu's CommandParameter binding passes it.
                item.OpenFileCommand.Execute(item.FullPath);
                for (int i = 0; i < 100 && !File.Exists(log); i++)
                {
                    Thread.Sleep(100);
                }
                // The stub logs "/select, " and the full file path. Here that is the sync folder
                // joined with the relative path, backslashes turned into '/'.
                Assert.Equal("/select, " + folder + "/docs/b.txt", File.ReadAllText(log).Trim());
            }
            finally
            {
                startup.Dispose();
                Environment.SetEnvironmentVariable("PATH", path);
                Environment.SetEnvironmentVariable("STUB_EXPLORER_LOG", null);
            }
        }
    }
}
