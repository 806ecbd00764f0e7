// Tests of 010 RemoteManageReadWrite: each action code run as the program (a copy beside its own IBLocalAppPath.txt) on a data root the test made.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using IDComponent.Scheduler;
using IDComponent.Utility;
using Xunit;
using Scheduledval = IDComponent.Utility.GlobalType.Scheduledval;

namespace Tests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so every test gets its own root, program copy and
    /// data folder.
    /// </summary>
    public class RemoteManageTests
    {
        const string User = "rmuser";
        static readonly string BinDir = Path.GetDirectoryName(typeof(RemoteManageTests).Assembly.Location);
        /// <summary>
        /// The OS user name. Sets read from the profile are named "Default BackupSet_" plus this
        /// value.
        /// </summary>
        static readonly string Profile = Environment.UserName;
        /// <summary>
        /// A new folder for each test instance; appDir, dataRoot, common and userDir all lie under
        /// it.
        /// </summary>
        readonly string root = TestPaths.NewFolder("rm");
        readonly string appDir, dataRoot, common, userDir;
        readonly Util util;

        public RemoteManageTests()
        {
            appDir = Path.Combine(root, "app");
            dataRoot = Path.Combine(root, "data") + "/";
            common = Path.Combine(root, "data", "IBCOMMON");
            userDir = Path.Combine(common, User);
            Directory.CreateDirectory(appDir);
            Directory.CreateDirectory(userDir);
            // Copies the libraries, native .so files, .xml files, and every file whose name starts
            // with RemoteManageReadWrite.exe. The program then runs from appDir beside its own
            // IBLocalAppPath.txt.
            foreach (string file in Directory.GetFiles(BinDir).Where(f => f.EndsWith(".dll") || f.EndsWith(".so") || f.EndsWith(".xml") || Path.GetFileName(f).StartsWith("RemoteManageReadWrite.exe")))
                File.Copy(file, Path.Combine(appDir, Path.GetFileName(file)));
            // UTF-16 text naming the data root. Its trailing '/' lets the program and util build
            // paths by concatenation.
            File.WriteAllText(Path.Combine(appDir, "IBLocalAppPath.txt"), dataRoot, Encoding.Unicode);
            // The user of the context menu (codes 5 and up) and of the profile (codes below 5).
            File.WriteAllText(Path.Combine(common, "IBWINIDRIVE.INI"), "[ELMERAIDRIVE]\nUserName=" + User + "\n[" + Profile + "ELMERAIDRIVE]\nUSERNAME=" + User + "\n");
            // A Util over the same data root the program uses, with appDir as its application
            // path, so the tests read and write what the program sees.
            util = new Util(dataRoot, appDir);
        }

        /// <summary>
        /// Runs the program; with a key, waits for the message box it opens (one not on the display before the start)
        /// and presses the key there. The program is ended in any case.
        /// </summary>
        void Run(string arg, string key = null)
        {
            // Message boxes already on screen are recorded, so the one this run opens is the one
            // that is new.
            string[] before = Boxes();
            // The argument is a '1', the action digit, then the temp file name. The exe is found
            // relative to WorkingDirectory.
            Process p = Process.Start(new ProcessStartInfo("mono", "RemoteManageReadWrite.exe " + arg) { WorkingDirectory = appDir, UseShellExecute = false });
            try
            {
                if (key != null)
                {
                    string window = null;
                    // Looks for the new box every 500 ms, for up to 30 s. It stops early if the
                    // program has already ended, because a finished program opens no box.
                    for (int i = 0; i < 60 && window == null && !p.HasExited; i++)
                    {
                        Thread.Sleep(500);
                        window = Boxes().Except(before).FirstOrDefault();
                    }
                    Assert.NotNull(window);
                    Thread.Sleep(1000);
                    // Focuses the box and waits for the focus to take hold (--sync) before sending
                    // the key, such as "Return".
                    Xdotool("windowfocus --sync " + window + " key " + key);
                }
                // Every run must end on its own within 60 s; otherwise the finally block kills it.
                Assert.True(p.WaitForExit(60000), "the program did not end");
            }
            finally
            {
                if (!p.HasExited) p.Kill();
                p.Dispose();
            }
        }

        /// <summary>The visible windows of 012's MessageBoxForm (Mono's X11 windows carry no pid).</summary>
        static string[] Boxes()
        {
            // One window id per output line; empty output gives an empty array.
            return Xdotool("search --onlyvisible --name \"^MessageBoxForm$\"").Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }

        static string Xdotool(string args)
        {
            Process p = Process.Start(new ProcessStartInfo("xdotool", args) { UseShellExecute = false, RedirectStandardOutput = true });
            try
            {
                // Output is read asynchronously before WaitForExit, so a full pipe cannot stall
                // xdotool while the test waits on it.
                System.Threading.Tasks.Task<string> output = p.StandardOutput.ReadToEndAsync();
                Assert.True(p.WaitForExit(20000), "xdotool " + args + " did not end");
                return output.Result.Trim();
            }
            finally
            {
                if (!p.HasExited) p.Kill();
                p.Dispose();
            }
        }

        string TempSet(string name, params string[] lines)
        {
            // The temp file lives in the account's folder, one item per line. For codes 5 and up,
            // the tests put the target set's name on the first line.
            string file = Path.Combine(userDir, name + ".txt");
            File.WriteAllLines(file, lines);
            return file;
        }

        List<string> SetContent(string set)
        {
            List<string> items = new List<string>();
            // Reads the named set's items for the test account; the list stays empty if the set
            // has no content.
            util.ReadBackupSetContent(set, User, ref items);
            return items;
        }

        string Folder(string name)
        {
            // Source folders sit under root/src, outside the data root.
            string dir = Path.Combine(root, "src", name);
            Directory.CreateDirectory(dir);
            return dir;
        }

        string NewFile(string dir, string name)
        {
            string file = Path.Combine(dir, name);
            // The file's content is its own name.
            File.WriteAllText(file, name);
            return file;
        }

        string Ini(string section, string key)
        {
            string value = string.Empty;
            // Reads from the common INI that the constructor wrote.
            util.ReadUserProfile(common + "/", "IBWINIDRIVE.INI", section, key, ref value);
            return value;
        }

        [Fact]
        public void Code1SavesTheTempFileAsTheDefaultSet()
        {
            string file = TempSet("rm1", "/data/a", "/data/b");
            // "11rm1" is action 1 with the temp file "rm1". Its lines become the content of the
            // profile's default set.
            Run("11rm1");
            Assert.Equal(new[] { "/data/a", "/data/b" }, SetContent("Default BackupSet_" + Profile));
            Assert.Equal(BackupSetType.DEFAULT, util.GetBackupsetType("Default BackupSet_" + Profile, User));
            // After a successful save, the temp file is gone.
            Assert.False(File.Exists(file));
        }

        [Fact]
        public void Code2SavesTheScheduleSettingsAsTheDefaultSchedule()
        {
            // Frequency and NTT are the settings that action 2 turns into a schedule record.
            util.WriteUserProfile(common + "/", "IBWINIDRIVE.INI", "ELMERAIDRIVE", "Frequency", "1,3,5");
            util.WriteUserProfile(common + "/", "IBWINIDRIVE.INI", "ELMERAIDRIVE", "NTT", "12-14-2026 9:30:00");
            Run("12");
            // Single requires exactly one schedule record under IBCOMMON.
            string record = new SchUtil(dataRoot).GetSchListItems("IBCOMMON").Single();
            Assert.Contains("bksetname=\"Default BackupSet_" + Profile + "\"", record);
            Assert.Contains("freq=\"1,3,5\"", record);
            Assert.Contains("nxttrftime=\"12-14-2026 9:30:00\"", record);
            // uname is taken from the INI's user, not from the OS user.
            Assert.Contains("uname=\"" + User + "\"", record);
        }

        [Fact]
        public void Code3CopiesTheDefaultSetToTheRemoteManageSet()
        {
            // Seeds the profile's default set; action 3 must copy it unchanged into "RemoteManage
            // BackupSet".
            util.WriteBackupSetContent("Default BackupSet_" + Profile, User, new List<string> { "/data/a", "/data/b" });
            Run("13");
            Assert.Equal(new[] { "/data/a", "/data/b" }, SetContent("RemoteManage BackupSet"));
        }

        [Fact]
        public void Code4LoadsTheDefaultScheduleIntoTheSettings()
        {
            List<Scheduledval> list = new List<Scheduledval>();
            // Writes one schedule record for the default set directly through SchBackup. Action 4
            // must then copy its days, next time and cutoff into the INI.
            new SchBackup(dataRoot, appDir, ref list).WriteSchData(new Scheduledval { recordno = "1", BackupsetName = "Default BackupSet_" + Profile, ScheduledForDay = "2,4", Nexttransfer = "12-15-2026 8:00:00", CuttOffTime = "12-15-2026 9:00:00" }, User, false, false);
            Run("14");
            Assert.Equal("2,4", Ini("ELMERAIDRIVE", "Frequency"));
            Assert.Equal("12-15-2026 8:00:00", Ini("ELMERAIDRIVE", "NTT"));
            Assert.Equal("12-15-2026 9:00:00", Ini("ELMERAIDRIVE", "Cutoff"));
        }

        [Fact]
        public void Code5AddsTheContextMenuItemsToTheDefaultSet()
        {
            string a = Folder("A"), f = NewFile(Folder("B"), "f.txt");
            string file = TempSet("ctx", "default backupset", a, f);
            Run("15ctx");
            // Context-menu codes name the set after Util.CurrentUser(dataRoot), not after the
            // OS-user profile. The temp file's first line picks the default set.
            Assert.Equal(new[] { a, f }, SetContent("Default BackupSet_" + Util.CurrentUser(dataRoot)));
            Assert.False(File.Exists(file));
        }

        [Fact]
        public void Code6SchedulesTheBackupNowSetAfterYes()
        {
            string a = Folder("A");
            TempSet("now", "any set", a);
            // Action 6 asks first; "Return" presses the box's default button, which is the Yes of
            // the test name.
            Run("16now", "Return");
            string set = "BackupNow BackupSet_" + Util.CurrentUser(dataRoot);
            Assert.Equal(new[] { a }, SetContent(set));
            // The set is stored with the BACKUP_NOW type. Frequency "Immediate" and a single
            // schedule record for the set make it run at once.
            Assert.Equal(BackupSetType.BACKUP_NOW, util.GetBackupsetType(set, User));
            Assert.Equal("Immediate", Ini("ELMERAIDRIVE", "Frequency"));
            string record = new SchUtil(dataRoot).GetSchListItems("IBCOMMON").Single();
            Assert.Contains("bksetname=\"" + set + "\"", record);
            Assert.Contains("freq=\"Immediate\"", record);
        }

        [Fact]
        public void Code7ShowsItsMessageAndChangesNothing()
        {
            TempSet("x", "default backupset", Folder("A"));
            // Action 7 only shows its box. The default set stays empty and the temp file is kept.
            Run("17x", "Return");
            Assert.Empty(SetContent("Default BackupSet_" + Util.CurrentUser(dataRoot)));
            Assert.True(File.Exists(Path.Combine(userDir, "x.txt")));
        }

        [Fact]
        public void AFolderReplacesTheItemsItHoldsAndCoversNewOnes()
        {
            string a = Folder("A"), c = Folder("C"), b = Folder("B");
            string ax = NewFile(a, "x.txt"), ay = NewFile(a, "y.txt"), cz = NewFile(c, "z.txt"), bf = NewFile(b, "f.txt");
            // Before: a/y.txt, folder C and a/x.txt.
            util.WriteBackupSetContent("Default BackupSet_" + Util.CurrentUser(dataRoot), User, new List<string> { ay, c, ax });
            // Adds folder A, c/z.txt, b/f.txt and a/y.txt again.
            TempSet("ctx", "default backupset", a, cz, bf, ay);
            Run("15ctx");
            // Trace: A replaces a/y.txt and a/x.txt, which it holds. c/z.txt and the repeated
            // a/y.txt are dropped because C and A already cover them. b/f.txt is new. The result
            // is C, A, B's file.
            Assert.Equal(new[] { c, a, bf }, SetContent("Default BackupSet_" + Util.CurrentUser(dataRoot)));
        }

        [Fact]
        public void AFolderKeepsSiblingsWhoseNamesStartWithItsName()
        {
            string a = Folder("A"), ab = Folder("AB"), abc = Folder("ABC");
            util.WriteBackupSetContent("Default BackupSet_" + Util.CurrentUser(dataRoot), User, new List<string> { ab });
            TempSet("ctx", "default backupset", a);
            Run("15ctx");
            // AB survives adding A because it is a sibling, even though its path starts with A's
            // path.
            Assert.Equal(new[] { ab, a }, SetContent("Default BackupSet_" + Util.CurrentUser(dataRoot)));
            TempSet("ctx", "default backupset", abc);
            Run("15ctx");
            // Adding ABC likewise removes neither A nor AB, so all three folders remain.
            Assert.Equal(new[] { a, ab, abc }, SetContent("Default BackupSet_" + Util.CurrentUser(dataRoot)));
        }

        [Fact]
        public void TheFileNameIsEverythingAfterTheActionDigit()
        {
            string a = Folder("A");
            TempSet("55", "default backupset", a);
            // "1555": the action digit is 5 and the file name is the rest, "55", even though that
            // is digits too.
            Run("1555");
            Assert.Equal(new[] { a }, SetContent("Default BackupSet_" + Util.CurrentUser(dataRoot)));
        }

        [Fact]
        public void AMobileOnlyAccountAddsNothing()
        {
            // The account type in the server profile is MOBILE. The program shows a box, dismissed
            // with "Return", and adds nothing.
            util.WriteUserServerProfile("ACCTYPE", "MOBILE", User);
            TempSet("ctx", "default backupset", Folder("A"));
            Run("15ctx", "Return");
            Assert.Empty(SetContent("Default BackupSet_" + Util.CurrentUser(dataRoot)));
        }

        [Fact]
        public void TheAdminLockBitRefusesTheAdd()
        {
            // The only '1' is at index 7, the index that RemoteUtil.LockBitInfo gives "Default
            // BackupSet" in the remote management tests. The add is refused after its box.
            File.WriteAllText(Path.Combine(userDir, "adminall"), "0000000100000000000000");
            TempSet("ctx", "default backupset", Folder("A"));
            Run("15ctx", "Return");
            Assert.Empty(SetContent("Default BackupSet_" + Util.CurrentUser(dataRoot)));
        }
    }
}
