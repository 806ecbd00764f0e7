// Tests of the service's continuous data protection and auto update (007 CDPUtil, CDPWatcher, SchBackup.ExecuteCDPBackup,
// AutoUpdateManager) on a data root made by the test; set entries are in the product's Windows form.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using BrimeRel;
using IDComponent.AppResource;
using IDComponent.Scheduler;
using IDComponent.Utility;
using IDComponent.Utility.CDP;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Each test makes its own data root for account u with NewRoot. Tests of the running service
    /// start it in a separate AppDomain through WhileCdpRuns; the others call CDPUtil, CDPWatcher
    /// and AutoUpdateManager directly, reaching private members by reflection.
    /// </summary>
    public class CDPTests
    {
        /// <summary>
        /// The folder of the assembly holding Util, with a trailing slash; the domain created for
        /// CDP uses it as its base.
        /// </summary>
        static readonly string Bin = Path.GetDirectoryName(typeof(Util).Assembly.Location) + "/";
        /// <summary>
        /// The current user's name from Util, used both as the INI's AppProfileUser and in set file
        /// names.
        /// </summary>
        static readonly string Profile = Util.CurrentUser(null);

        /// <summary>A data root for account "u" logged in on this profile, with CDP on; IBLocalAppPath.txt beside the assemblies names it.</summary>
        static string NewRoot(string name, string ini)
        {
            string root = TestPaths.NewFolder(name) + "/";
            Directory.CreateDirectory(root + "IBCOMMON/u");
            // This file is shared by all tests, so each NewRoot call repoints it to the new root.
            File.WriteAllText(Bin + "IBLocalAppPath.txt", root, Encoding.Unicode);
            // The caller's extra INI lines go after the fixed ones and must each end in a newline.
            File.WriteAllText(root + "IBCOMMON/IBWINIDRIVE.INI", "[ELMERAIDRIVE]\nUserName=u\nAppProfileUser=" + Profile + "\n" + ini);
            File.WriteAllText(root + "IBCOMMON/u/IBWINSERVER.INI", "[ELMERAIDRIVE]\nACCTYPE=ibbackup\n");
            // Loads resource set 1 in this domain. StartCDP loads it again in the CDP domain,
            // because AppDomains do not share static state.
            ResourceDictionary.Resources.LoadResources(1);
            return root;
        }

        static string Win(string path) { return path.Replace('/', '\\'); }

        /// <summary>
        /// A missing file reads as empty, so waits can poll a file that has not been written yet.
        /// </summary>
        static string Read(string path) { return File.Exists(path) ? File.ReadAllText(path) : ""; }

        static bool WaitFor(Func<bool> condition, int seconds)
        {
            // Polls ten times a second for the given number of seconds, then checks once more.
            for (int i = 0; i < seconds * 10 && !condition(); i++)
                Thread.Sleep(100);
            return condition();
        }

        /// <summary>The service's CDP start (as OnStart runs it), in its own domain so its endless threads end with the test.</summary>
        public static void StartCDP()
        {
            // Reads the root named by the path file that NewRoot wrote beside the assemblies.
            string root = Util.GetLocalPath();
            ResourceDictionary.Resources.LoadResources(1);
            // The set information is loaded before the CDP objects are built.
            CDPBkpsetUtil.Instance.LoadCDPBkpsetInformation();
            CDPUtil cdp = new CDPUtil(root, Bin);
            // The timer is initialized before the watcher starts, the same order the
            // IsBackupsetItem test keeps.
            cdp.InitializeCDPTimer();
            cdp.StartCDPWatcher();
            // A background thread, so this loop does not keep the process alive; unloading the
            // domain ends it.
            new Thread(() => cdp.StartCDPBackup("brimerel", new SchBackup(root, Bin))) { IsBackground = true }.Start();
        }

        /// <summary>Runs the steps while the service's CDP runs in its own domain; drive, when given, is the stand-in's one fixed drive.</summary>
        static void WhileCdpRuns(string name, string drive, Action steps)
        {
            // The variable is set only when a drive is given, and it is cleared in finally either
            // way.
            if (drive != null)
                Environment.SetEnvironmentVariable("WIN32STUB_DRIVE", drive);
            // A new domain based in Bin, so the service's static state starts fresh for each run.
            AppDomain domain = AppDomain.CreateDomain(name, null, Bin, null, false);
            try
            {
                // StartCDP is static, so DoCallBack runs it in the new domain without marshalling
                // an instance.
                domain.DoCallBack(StartCDP);
                // Gives the watchers two seconds to start before the steps change files.
                Thread.Sleep(2000);
                steps();
            }
            finally
            {
                // Unloading aborts the domain's threads, including the endless CDP loop.
                AppDomain.Unload(domain);
                Environment.SetEnvironmentVariable("WIN32STUB_DRIVE", null);
            }
        }

        [Fact]
        public void Cdp_ChangeInASetFolder_IsListedAndStartsTheCdpBackup()
        {
            // CDP is on and set to real-time for this root.
            string root = NewRoot("cdp", "CDPCHECKED=1\nCDPFREQ=Real-time\n");
            Directory.CreateDirectory(root + "docs");
            Directory.CreateDirectory(root + "other");
            // The set lists the docs folder in Windows form with a trailing backslash, in UTF-16;
            // the other folder stays outside it.
            File.WriteAllText(root + "IBCOMMON/u/Default BackupSet_" + Profile + ".txt", Win(root + "docs/") + "\r\n", Encoding.Unicode);
            WhileCdpRuns("cdp", null, () =>
            {
                File.WriteAllText(root + "docs/a.txt", "changed");
                // A change outside the set must not be listed.
                File.WriteAllText(root + "other/b.txt", "not in the set");
                Assert.True(WaitFor(() => Read(root + "IBCOMMON/u/CDPList.txt").Contains(Win(root + "docs/a.txt")), 60));
                Assert.DoesNotContain("b.txt", Read(root + "IBCOMMON/u/CDPList.txt"));
                // The start of the CDP backup must appear in the trace.
                Assert.Contains("[CDP] Service starts the CDP backup", Read(root + "IBCOMMON/Trace.txt"));
                // TempCDPList.txt must end up empty, ignoring a byte-order mark and NUL
                // characters.
                Assert.True(WaitFor(() => Read(root + "IBCOMMON/u/TempCDPList.txt").Trim('\uFEFF', '\0') == "", 20));
            });
        }

        [Fact]
        public void Cdp_RenameInASetFolder_IsListedAndTheDriveWatcherStarts()
        {
            string root = NewRoot("rename", "CDPCHECKED=1\nCDPFREQ=Real-time\n");
            Directory.CreateDirectory(root + "docs");
            File.WriteAllText(root + "docs/old.txt", "a");
            File.WriteAllText(root + "IBCOMMON/u/Default BackupSet_" + Profile + ".txt", Win(root + "docs/") + "\r\n", Encoding.Unicode);
            // The stand-in's one fixed drive: the data root, as a run from bin/ has it.
            WhileCdpRuns("rename", root, () =>
            {
                // Renaming a file inside the set folder must list the new name.
                File.Move(root + "docs/old.txt", root + "docs/new.txt");
                Assert.True(WaitFor(() => Read(root + "IBCOMMON/u/CDPList.txt").Contains(Win(root + "docs/new.txt")), 60));
                // The trace must show the drive watcher added for the fixed drive, which here is
                // the root.
                Assert.Contains("Added drive for CDP: " + root, Read(root + "IBCOMMON/Trace.txt"));
                Assert.DoesNotContain("ERROR WatcherFileFolder", Read(root + "IBCOMMON/Trace.txt"));
            });
        }

        [Fact]
        public void Cdp_SetFolderMissingAtStart_CreatedByARename_GetsItsWatcher()
        {
            string root = NewRoot("latefolder", "CDPCHECKED=1\nCDPFREQ=Real-time\n");
            Directory.CreateDirectory(root + "staging");
            // The set names docs, which does not exist yet; it comes into being only through the
            // move below.
            File.WriteAllText(root + "IBCOMMON/u/Default BackupSet_" + Profile + ".txt", Win(root + "docs/") + "\r\n", Encoding.Unicode);
            WhileCdpRuns("latefolder", root, () =>
            {
                Directory.Move(root + "staging", root + "docs");
                // The trace names the folder in Windows form without the trailing backslash.
                Assert.True(WaitFor(() => Read(root + "IBCOMMON/Trace.txt").Contains("CDP started for: " + Win(root + "docs")), 60));
                // Once the watcher is up, a new file in the folder must be listed.
                File.WriteAllText(root + "docs/a.txt", "new");
                Assert.True(WaitFor(() => Read(root + "IBCOMMON/u/CDPList.txt").Contains(Win(root + "docs/a.txt")), 60));
            });
        }

        [Fact]
        public void CdpWatcher_Rename_ListsOldAndNewNameInWindowsForm()
        {
            // Mono's watcher reports a rename as Deleted and Created, so the Renamed event is raised here as Windows raises it.
            string root = NewRoot("renamed", "");
            Directory.CreateDirectory(root + "docs");
            File.WriteAllText(root + "docs/new.txt", "a");
            CDPWatcher watcher = new CDPWatcher(root, Bin);
            // OnChanged is private and is called with a null sender. The event args give the
            // folder, then the new name, then the old name.
            typeof(CDPWatcher).GetMethod("OnChanged", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(watcher, new object[] { null, new RenamedEventArgs(WatcherChangeTypes.Renamed, root + "docs", "new.txt", "old.txt") });
            // Each entry is the Windows path, then >>, then the change type's number. Contains is
            // used because Global.listbackup is static and can hold other entries.
            Assert.Contains(Win(root + "docs/old.txt") + ">>" + (int)CDPChangeType.OldName, Global.listbackup);
            Assert.Contains(Win(root + "docs/new.txt") + ">>" + (int)CDPChangeType.NewName, Global.listbackup);
        }

        [Fact]
        public void IsBackupsetItem_MatchesFolderContentAndListedFiles_NotOthers()
        {
            string root = NewRoot("match", "");
            Directory.CreateDirectory(root + "docs/sub");
            File.WriteAllText(root + "docs/sub/a.txt", "a");
            File.WriteAllText(root + "single.txt", "s");
            File.WriteAllText(root + "docsx.txt", "x");
            CDPUtil cdp = new CDPUtil(root, Bin);
            cdp.InitializeCDPTimer();
            // One profile with one set, holding a folder entry with a trailing backslash and a
            // single file entry.
            var sets = new Dictionary<string, List<BackupSetInformation>> { { Profile, new List<BackupSetInformation> { new BackupSetInformation { BackupSetName = "Default BackupSet_" + Profile, UserAccount = "u", BackupSetContent = new List<string> { Win(root + "docs/"), Win(root + "single.txt") } } } } };
            // Each path is checked as a Modified change against those sets.
            Func<string, bool> match = path => cdp.IsBackupsetItem(new CDPNotificationInfo { FileName = path, Action = CDPChangeType.Modified }, sets);
            // A file in a subfolder matches the folder entry.
            Assert.True(match(Win(root + "docs/sub/a.txt")));
            Assert.True(match(Win(root + "single.txt")));
            // docsx.txt starts with the same letters as docs but lies outside the folder, so it
            // does not match.
            Assert.False(match(Win(root + "docsx.txt")));
            // A path under the folder that does not exist on disk does not match either.
            Assert.False(match(Win(root + "docs/gone.txt")));
        }

        static Process StartWebServer(string versions, string log)
        {
            // The version list is written beside the log and passed to the server through an
            // environment variable.
            File.WriteAllText(Path.GetDirectoryName(log) + "/AppVersions.txt", versions);
            // The server exe sits in the main bin folder, not the tests' one.
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + Bin.Replace("/tests/bin/", "/bin/") + "WebServer.exe\" 18089 --log \"" + log + "\"") { UseShellExecute = false, RedirectStandardOutput = true };
            info.EnvironmentVariables["STUB_APP_VERSIONS"] = Path.GetDirectoryName(log) + "/AppVersions.txt";
            Process web = Process.Start(info);
            // Waits up to 10 seconds for the port. The result is not checked, so a server that
            // never listens shows up only as later failures.
            WaitFor(() => { try { new TcpClient("127.0.0.1", 18089).Close(); return true; } catch (SocketException) { return false; } }, 10);
            return web;
        }

        static void Tick(string root)
        {
            AutoUpdateManager manager = new AutoUpdateManager(root, Bin);
            // Runs one tick of the private timer handler synchronously with a null state, on a new
            // manager each time.
            typeof(AutoUpdateManager).GetMethod("AutoUpdate_TimerTick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(manager, new object[] { null });
        }

        [Fact]
        public void AutoUpdate_NewerVersionIsRecordedAndReinstalled_OncePerDay()
        {
            string root = NewRoot("update", "");
            Process web = StartWebServer("BriveDor 999.0.0.0 BriveDorSetup.exe", root + "web.log");
            try
            {
                // Two ticks on the same day must make only one version request.
                Tick(root);
                Tick(root);
                // Splitting the log on the request name leaves one piece after each request.
                // Exactly one piece may name the app; a second request would make two.
                Assert.Single(Read(root + "web.log").Split(new[] { "getAppVersionAndSetup" }, StringSplitOptions.None), s => s.Contains("appname=BriveDor"));
                string date = string.Empty;
                new Util(root, Bin).ReadUserProfile(root + "IBCOMMON\\", "IBWINIDRIVE.INI", "ELMERAIDRIVE", "VersionCheckDate", ref date);
                // The check date saved in the INI must be today's, in the Util format.
                Assert.Equal(new Util(root, Bin).FormatDate(), date);
                // The trace must show the update going ahead with no backup or restore running.
                Assert.Contains("Update Software:No backup/Restore running and application is closed", Read(root + "IBCOMMON/Trace.txt"));
            }
            finally
            {
                web.Kill();
                web.WaitForExit();
            }
        }

        [Fact]
        public void AutoUpdate_TurnedOffFromTheConsole_ChecksNoVersion()
        {
            string root = NewRoot("updateoff", "");
            // The console's settings writer is looked up by name in the service assembly.
            object settings = Activator.CreateInstance(typeof(CDPUtil).Assembly.GetType("BrimeRel.RemoteManage.SettingsReadWrite"), root, Bin);
            // chk_update=0 turns the update check off for account u on this profile.
            settings.GetType().GetMethod("WritetoINI").Invoke(settings, new object[] { "<item chk_update=\"0\"/>", "u", Profile, true, false });
            Process web = StartWebServer("BriveDor 999.0.0.0 BriveDorSetup.exe", root + "web.log");
            try
            {
                Tick(root);
                // No version request may reach the server.
                Assert.DoesNotContain("getAppVersionAndSetup", Read(root + "web.log"));
            }
            finally
            {
                web.Kill();
                web.WaitForExit();
            }
        }

        [Fact]
        public void AutoUpdate_SameOrOlderVersion_IsNoUpdate()
        {
            string root = NewRoot("noupdate", "");
            // The server offers exactly the running version.
            Process web = StartWebServer("BriveDor " + Util.GetAppVersion() + " BriveDorSetup.exe", root + "web.log");
            try
            {
                Tick(root);
                // The version is still requested, but no update must follow.
                Assert.Contains("getAppVersionAndSetup", Read(root + "web.log"));
                Assert.DoesNotContain("Update Software:No backup/Restore running", Read(root + "IBCOMMON/Trace.txt"));
            }
            finally
            {
                web.Kill();
                web.WaitForExit();
            }
        }
    }
}
