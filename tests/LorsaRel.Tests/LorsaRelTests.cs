// Tests of 009 LorsaRel (WPF tray) view-model logic that runs without windows: TCP commands, quota, progress lines, scheduler control and its tooltip text, the error report address; the tray menu's bindings, its text keys and the sync engine's place.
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
    public class LorsaRelTests
    {
        static readonly string Root;
        static readonly Util ObjUtil;
        const string Common = "IBCOMMON\\";
        static readonly string Repo = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(Util).Assembly.Location), "..", ".."));
        static readonly string Src = Path.Combine(Repo, "009_BackupTray", "src", "LorsaRel");

        // One data root for the class: the tray's helpers are singletons that read the root once.
        static LorsaRelTests()
        {
            Root = TestPaths.NewFolder("lorsarel") + "/";
            File.WriteAllText(Path.Combine(Path.GetDirectoryName(typeof(Util).Assembly.Location), "IBLocalAppPath.txt"), Root, Encoding.Unicode);
            ObjUtil = new Util(Root, Root);
            ObjUtil.WriteUserProfile(Root + Common, "IBWINIDRIVE.INI", "IBACKUPIDRIVE", "UserName", "alice");
            ObjUtil.WriteUserProfile(Root + Common, "IBWINIDRIVE.INI", "ELMERAIDRIVE", "UserName", "alice");
            // As the tray's start does before its helpers read the profile.
            TrayHelper.SetLocalPath();
            TCPTrayClientOperations.Instance.CreateClient();
        }

        static string Ini(string section, string key)
        {
            string value = string.Empty;
            ObjUtil.ReadUserProfile(Root + Common, "IBWINIDRIVE.INI", section, key, ref value);
            return value;
        }

        // A message as the service's connection hands it on: through the client's MessageReceived.
        static void FromService(TCPMessage message)
        {
            FieldInfo field = typeof(TCPClient).GetField("MessageReceived", BindingFlags.Instance | BindingFlags.NonPublic);
            ((MessageReceivedEventHandler)field.GetValue(TCPClientWrapper.Instance))(TCPClientWrapper.Instance, message);
        }

        [Fact]
        public void TcpCommands_ReachTheBalloonTheSchedulerStateAndThePauseState()
        {
            List<string> balloon = null;
            TrayViewModelService.ShowBalloonHandler onBalloon = (t, m) => balloon = new List<string> { t, m };
            TrayViewModelService.Instance.ShowBalloonEvent += onBalloon;
            bool? paused = null;
            EventHandler<bool> onPause = (s, p) => paused = p;
            TCPTrayClientOperations.Instance.PauseCommandReceived += onPause;
            try
            {
                FromService(new TCPCommand(Commands.DISPLAYMSG, "MSG_QUOTA_EXCEEDED"));
                Assert.Equal(new List<string> { Util.ProductName, LorsaRel.LocalizationUtility.GetLocalizedMessage("MSG_QUOTA_EXCEEDED") }, balloon);

                FromService(new TCPCommand(Commands.SCHJOBSTARTED, "1"));
                Assert.Equal("1", TrayViewModelService.Instance.SchedulerHelper.IniParams["SCHJOBSTARTED"]);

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
            new Util(Root, Root).WriteUserProfile(Root + Common + "alice\\", "IBWINSERVER.INI", "ELMERAIDRIVE", "QUOTALIMIT", "0");
            TrayViewModelService.Instance.QuotaHelper.LoadIniDetails("alice");
            TCPTrayClientOperations.GetUserNameHandler user = () => "alice";
            TCPTrayClientOperations.Instance.GetUserName += user;
            try
            {
                FromService(new TCPCommand(Commands.OVERQUOTALIMIT, "1" + (char)3 + "bob"));
                Assert.False(TrayViewModelService.Instance.QuotaHelper.bQuotaLimitExceeded);

                FromService(new TCPCommand(Commands.OVERQUOTALIMIT, "1" + (char)3 + "alice"));
                Assert.True(TrayViewModelService.Instance.QuotaHelper.bQuotaLimitExceeded);
                Assert.Equal("1", TrayViewModelService.Instance.QuotaHelper.IniParams["QUOTALIMIT"]);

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
            ShowProgressViewModel vm = new ShowProgressViewModel();
            bool closed = false;
            vm.CloseAppEvent += () => closed = true;

            FromService(new ProgressResponse(string.Empty, "1::<item fname=\"docs\\a&amp;b.txt\" size=\"2048\" cumsize=\"1024\" totrfsize=\"4096\" totpers=\"25\" telapse=\"00:00:05\" tleft=\"00:00:15\" bckstart=\"0\" username=\"alice\"/>",
                OpType.LocalBackup, "alice", string.Empty));
            Assert.Equal("25%", vm.ProgressPercentage);
            Assert.Equal(25, vm.ProgressValue);
            Assert.Equal("00:00:15", vm.EstimatedTimeLeft);
            Assert.Equal("alice", vm.UserName);
            Assert.Contains("a&b.txt", vm.FilePath);
            Assert.Equal("1", TrayViewModelService.Instance.SchedulerHelper.IniParams["SCHJOBSTARTED"]);
            Assert.False(closed);

            FromService(new ProgressResponse(string.Empty, "1::stop", OpType.LocalBackup, "alice", string.Empty));
            Assert.True(closed);
            Assert.Equal("0", TrayViewModelService.Instance.SchedulerHelper.IniParams["SCHJOBSTARTED"]);
        }

        [Fact]
        public void SchedulerControl_TogglesDisableAllAndPauseInTheIniAndTheMenu()
        {
            var helper = TrayViewModelService.Instance.SchedulerHelper;
            string before = Ini("ELMERAIDRIVE", "DisableAllSchdulers");
            helper.EnableDisableScheduledJob(null);
            string after = Ini("ELMERAIDRIVE", "DisableAllSchdulers");
            Assert.Equal(before == "1" ? "0" : "1", after);
            Assert.Equal(after == "1", TrayViewModelService.Instance.UpdateDisableAllSchIsVisible);
            // The tooltip names the disabled state only while all jobs are disabled.
            Assert.Equal(after == "1" ? LorsaRel.LocalizationUtility.GetLocalizedMessage("MSG_DISABLEDALLSCHJOBS") : "", helper.GetSchedulejobStatus());

            TrayViewModelService.Instance.UpdateScheduledPauseVisible = true;
            TrayViewModelService.Instance.UpdateSchPauseEnable = true;
            helper.PauseResumeScheduledJobs();
            Assert.Equal("1", Ini("ELMERAIDRIVE", "PAUSEBACKUP_SCH"));
            Assert.True(TrayViewModelService.Instance.UpdateSchResumeEnable);
            Assert.False(TrayViewModelService.Instance.UpdateScheduledPauseVisible);

            helper.PauseResumeScheduledJobs();
            Assert.Equal("0", Ini("ELMERAIDRIVE", "PAUSEBACKUP_SCH"));
            Assert.True(TrayViewModelService.Instance.UpdateScheduledPauseVisible);
        }

        [Fact]
        public void StopScheduledJobs_WritesTheTermFiles()
        {
            TrayViewModelService.Instance.SchedulerHelper.StopScheduledJobs();
            Assert.Equal("3", File.ReadAllText(Root + "schedule_term.txt").Trim('\uFEFF', '\0', ' ', '\r', '\n'));
            Assert.Equal("3", File.ReadAllText(Root + "schedulerestore_term.txt").Trim('\uFEFF', '\0', ' ', '\r', '\n'));
        }

        [Fact]
        public void ErrorReport_AcceptsOnlyAnAddressWithADomain()
        {
            ErrorReportViewModel vm = new ErrorReportViewModel();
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
            XNamespace wpf = "http://schemas.microsoft.com/winfx/2006/xaml/presentation";
            List<XElement> items = XDocument.Load(Path.Combine(Src, "Views", "TrayIconView.xaml")).Descendants(wpf + "MenuItem").ToList();
            Func<string, XElement> item = header => items.Single(i => (string)i.Attribute("Header") == header);

            Assert.StartsWith("{Binding ScheduledPauseVisible,", (string)item("Pause scheduled backup").Attribute("Visibility"));
            XElement resumeStyle = item("Resume scheduled backup").Element(wpf + "MenuItem.Style").Element(wpf + "Style");
            Assert.Equal("Collapsed", (string)resumeStyle.Element(wpf + "Setter").Attribute("Value"));
            XElement trigger = resumeStyle.Descendants(wpf + "DataTrigger").Single();
            Assert.Equal(new[] { "{Binding ScheduledPauseVisible}", "False", "Visible" },
                new[] { (string)trigger.Attribute("Binding"), (string)trigger.Attribute("Value"), (string)trigger.Element(wpf + "Setter").Attribute("Value") });

            Dictionary<string, string> remote = items.Where(i => (string)i.Attribute("Command") == "{Binding RemoteManageCommand}")
                .ToDictionary(i => ((string)i.Attribute("Visibility")).Split(' ', ',')[1], i => (string)i.Attribute("CommandParameter"));
            Assert.Equal(new Dictionary<string, string> { { "DisableWebAccess", "true" }, { "EnableWebAccess", "false" } }, remote);

            XElement recent = item("Recently changed files").Descendants(wpf + "Setter").Single(s => (string)s.Attribute("Property") == "CommandParameter");
            Assert.Equal("{Binding FullPath}", (string)recent.Attribute("Value"));
            Assert.NotNull(typeof(RecentFileViewModel).GetProperty("FullPath"));
        }

        // Every text key the tray's code looks up (and the progress description it translates) is in the string table.
        [Fact]
        public void EveryTextKeyOfTheTray_ResolvesToText()
        {
            List<string> keys = Directory.GetFiles(Src, "*.cs", SearchOption.AllDirectories)
                .SelectMany(f => Regex.Matches(File.ReadAllText(f), "(?:GetLocalizedMessage|GetLocalizationString)\\(\"([^\"]+)\"").Cast<Match>())
                .Select(m => m.Groups[1].Value).Concat(new[] { "MSG_PREP_FILE_LIST" }).Distinct().ToList();
            Assert.True(keys.Count > 100, keys.Count.ToString());
            Assert.Empty(keys.Where(k => LocalizationResourceManager.GetLocalizedMessage(k) == string.Empty));
        }

        // EnableSync and StartOrStopSync start <exe dir>\Sync\id_sync.exe: the build puts the engine stand-in there, and it runs from there.
        [Fact]
        public void SyncEngine_StartsFromTheSyncFolderBesideTheTray()
        {
            Assert.True(File.Exists(Path.Combine(Repo, "bin", "LorsaRel.exe")));
            Process engine = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(Repo, "bin", "Sync", "id_sync.exe") + "\" lorsa" + Process.GetCurrentProcess().Id)
                { UseShellExecute = false, RedirectStandardOutput = true, RedirectStandardError = true });
            try
            {
                Task<string> line = engine.StandardOutput.ReadLineAsync();
                Assert.True(line.Wait(30000), "no status from the engine");
                Assert.EndsWith("1014", line.Result);
            }
            finally
            {
                if (!engine.HasExited)
                {
                    engine.Kill();
                }
                engine.WaitForExit(5000);
            }
        }
    }
}
