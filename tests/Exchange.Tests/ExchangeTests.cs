// Tests of the Exchange helpers 003 (ExchBkp64.exe, 2000-2007) and 004 (ExchBkp2010.exe, 2010/2013), each mode started
// as 001 and 007 start them, over a copy of the sample Exchange host description (stubs/Exchange).
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace Tests
{
    public class ExchangeTests
    {
        /// <summary>
        /// Resolves two folders above the test assembly's folder. The constructor expects that
        /// folder to hold bin/ with the helper executables and stubs/Exchange with the sample host
        /// description.
        /// </summary>
        static readonly string Repo = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(ExchangeTests).Assembly.Location), "..", ".."));
        /// <summary>
        /// root is this test's data folder and holds the host description, drive tree and backup
        /// output. app holds the helper copies, is their working folder, and receives
        /// ExchTreeInfo.ini and the IBCOMMON files.
        /// </summary>
        readonly string root, app;

        /// <summary>A data folder holding copies of the helpers (so IBCOMMON is theirs) and of the host description.</summary>
        public ExchangeTests()
        {
            // Each test gets a folder name with a random 8-hex-digit suffix, so runs never see
            // each other's status or output files.
            root = TestPaths.NewFolder("exchange");
            app = Path.Combine(root, "app");
            Directory.CreateDirectory(Path.Combine(app, "IBCOMMON"));
            // The two helpers and the two libraries are copied side by side into app, so each
            // helper loads them from its own folder.
            foreach (string f in new[] { "ExchBkp64.exe", "ExchBkp2010.exe", "System.Management.Automation.dll", "libwin32stub.so" })
                File.Copy(Path.Combine(Repo, "bin", f), Path.Combine(app, f));
            // Copying "source/." puts the contents of stubs/Exchange, hidden files included,
            // directly into root. This gives the ExchangeHost.ini, drives/E/ExchDB and Shadows
            // paths that Host, Drive and the mode 1 test use.
            Shell("cp -r '" + Repo + "/stubs/Exchange/.' '" + root + "'");
            // Mono gives an empty Environment.SystemDirectory, so 004's "\diskshadow.exe" must be found in the working
            // folder under that name and then at /diskshadow.exe.
            foreach (string tool in new[] { "diskshadow.exe", "vssadmin.exe" })
                Shell("ln -sf '" + Repo + "/bin/VssTools.exe' '" + app + "/\\" + tool + "' && { [ -e /" + tool + " ] || ln -sf '" + Repo + "/bin/VssTools.exe' /" + tool + "; }");
        }

        static void Shell(string command)
        {
            // The whole command goes to sh as one double-quoted argument. Backslashes are
            // therefore doubled and double quotes escaped first, so that argument parsing hands sh
            // the command text unchanged. A command still running after 60 seconds fails the test.
            using (Process p = Process.Start(new ProcessStartInfo("sh", "-c \"" + command.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"") { UseShellExecute = false }))
                Assert.True(p.WaitForExit(60000), command + " did not end");
        }

        void Run(string exe, string args)
        {
            // The helper runs under mono with app as its working folder, so relative files such as
            // ExchTreeInfo.ini land in app.
            var info = new ProcessStartInfo("mono", "\"" + Path.Combine(app, exe) + "\" " + args) { UseShellExecute = false, WorkingDirectory = app, RedirectStandardOutput = true };
            // STUB_EXCHANGE_HOST points the helper at this test's own copy of the host
            // description, so Host edits and Mounted changes stay within the test.
            info.EnvironmentVariables["STUB_EXCHANGE_HOST"] = Path.Combine(root, "ExchangeHost.ini");
            using (Process p = Process.Start(info))
            {
                // Standard output is redirected and drained asynchronously with no handler
                // attached. The lines are discarded, but the child cannot stall on a full pipe.
                p.BeginOutputReadLine();
                // A run longer than two minutes fails the test. The finally block kills a child
                // that is still alive, so it does not outlive the test.
                try { Assert.True(p.WaitForExit(120000), exe + " " + args + " did not end"); }
                finally { if (!p.HasExited) p.Kill(); }
            }
        }

        /// <summary>
        /// Minimal INI reader. Any line starting with '[' switches the current section, with the
        /// brackets trimmed. The first line in the section starting with "key=" gives the text
        /// after '='. For example, "[IBEXCHINFO]" followed by "EXCHANGE=1" yields "1". Matching is
        /// case-sensitive and does no whitespace trimming. The trailing '=' keeps NODB from
        /// matching a NODB2 line.
        /// </summary>
        string Ini(string file, string section, string key)
        {
            string current = null;
            foreach (string line in File.ReadAllLines(file))
            {
                if (line.StartsWith("[")) current = line.Trim('[', ']');
                else if (current == section && line.StartsWith(key + "=")) return line.Substring(key.Length + 1);
            }
            // A missing section or key yields null, which Assert.Equal reports as a mismatch
            // against the expected text.
            return null;
        }

        /// <summary>
        /// Plain text replacement in the host description, applied to every occurrence. If from is
        /// absent, the file stays unchanged and the test runs on the default host.
        /// </summary>
        void Host(string from, string to) { string f = Path.Combine(root, "ExchangeHost.ini"); File.WriteAllText(f, File.ReadAllText(f).Replace(from, to)); }
        /// <summary>
        /// Maps a path on the stub's E: drive. For example, E:\ExchDB\MDB01\MDB01.edb from a backup
        /// INI becomes root/drives/E/ExchDB/MDB01/MDB01.edb.
        /// </summary>
        string Drive(string path) { return Path.Combine(root, "drives", "E", "ExchDB", path); }
        /// <summary>
        /// Status and control files that the helpers exchange live under app/IBCOMMON.
        /// </summary>
        string Common(string file) { return Path.Combine(app, "IBCOMMON", file); }

        [Fact]
        public void Helper2010_Mode0_ListsServerAndDatabasesWithoutRecoveryDatabase()
        {
            Run("ExchBkp2010.exe", "0");

            string ini = Path.Combine(app, "ExchTreeInfo.ini");
            Assert.Equal("1", Ini(ini, "IBEXCHINFO", "EXCHANGE"));
            Assert.Equal("EXCH01", Ini(ini, "IBEXCHINFO", "EXCHServer"));
            // Names are terminated, not separated, by a backspace character, so the last name also
            // ends with one. The expected value holds exactly these two names in this order.
            Assert.Equal("Public Folder Database 01\bMailbox Database 01\b", Ini(ini, "IBEXCHINFO", "EXCHDatabaseNames"));
        }

        [Fact]
        public void Helper2010_Mode4_ListsMailboxesOfEachDatabase()
        {
            Run("ExchBkp2010.exe", "4");

            string ini = Path.Combine(app, "ExchTreeInfo.ini");
            // In mode 4 each database name becomes a key listing its mailboxes, and the server
            // name becomes a key listing its databases.
            Assert.Equal("Administrator\bAlice Smith\bBob Jones\b", Ini(ini, "IBEXCHINFO", "Mailbox Database 01"));
            Assert.Equal("Public Folder Database 01\bMailbox Database 01\b", Ini(ini, "IBEXCHINFO", "EXCH01"));
        }

        [Fact]
        public void Helper2010_Mode1_BacksUpTheListedMountedDatabasesFromAShadowCopy()
        {
            // Marks as not mounted the database whose entry has the E01 log prefix. The assertions
            // below expect Public Folder Database 01 to be skipped.
            Host("LogFilePrefix=E01\nMounted=True", "LogFilePrefix=E01\nMounted=False");
            // The backup path keeps a trailing slash because the assertions build paths by plain
            // concatenation.
            string list = Path.Combine(root, "list.txt"), backup = Path.Combine(root, "backup") + "/";
            File.WriteAllText(list, "Mailbox Database 01\bPublic Folder Database 01\b");

            Run("ExchBkp2010.exe", "1 \"" + list + "\" \"" + backup + "\"");

            // The copied database file must match the sample's content byte for byte, and the log
            // set must hold the checkpoint file and both logs.
            Assert.Equal("MDB01 database pages\n", File.ReadAllText(backup + "Mailbox Database 01/MDB01.edb"));
            Assert.Equal(new[] { "E00.chk", "E0000000001.log", "E0000000002.log" }, Directory.GetFiles(backup + "Mailbox Database 01/Log Files").Select(Path.GetFileName).OrderBy(n => n));
            Assert.False(Directory.Exists(backup + "Public Folder Database 01"));
            Assert.True(File.Exists(backup + "ib-data.cab"));
            // Only one database is counted as backed up, although the list names two.
            Assert.Equal("1", Ini(backup + "ExchBackupINI.ini", "BACKEDUP Databases", "NODB"));
            // The Shadows folder must be empty after the run, so no shadow copy the helper made is
            // left behind.
            Assert.Empty(Directory.GetDirectories(Path.Combine(root, "Shadows")));
        }

        [Fact]
        public void Helper2010_Mode1_CancelledThroughStatusFile_CopiesNothing()
        {
            // A status file holding "2" is written before the helper starts, which the test name
            // marks as cancelled.
            File.WriteAllText(Common("ExchBackupStatus.txt"), "2");
            string list = Path.Combine(root, "list.txt"), backup = Path.Combine(root, "backup") + "/";
            File.WriteAllText(list, "Mailbox Database 01\b");

            Run("ExchBkp2010.exe", "1 \"" + list + "\" \"" + backup + "\"");

            // The backup INI is still written, but no database folder appears.
            Assert.True(File.Exists(backup + "ExchBackupINI.ini"));
            Assert.False(Directory.Exists(backup + "Mailbox Database 01"));
        }

        /// <summary>A VSS backup folder as mode 1 leaves it, for Mailbox Database 01.</summary>
        string VssBackup()
        {
            // The VSS backup folder has the same layout that mode 1's test checks: a database
            // folder, a "Log Files" subfolder, ib-data.cab and ExchBackupINI.ini.
            string backup = Path.Combine(root, "backup") + "/";
            Directory.CreateDirectory(backup + "Mailbox Database 01/Log Files");
            File.WriteAllText(backup + "Mailbox Database 01/MDB01.edb", "restored pages");
            File.WriteAllText(backup + "Mailbox Database 01/Log Files/E0000000009.log", "log9");
            File.WriteAllText(backup + "ib-data.cab", "ShadowCopySet={0}");
            // The INI keys the database's original file and log folder paths on E:. Drive maps
            // these to where the restored files are expected.
            File.WriteAllText(backup + "ExchBackupINI.ini", "[Mailbox Database 01]\nMailbox Database 01->Database File Path=E:\\ExchDB\\MDB01\\MDB01.edb\nMailbox Database 01->Database LogFolder Path=E:\\ExchDB\\MDB01\\Logs\\\n");
            // The restore list uses the same backspace-terminated format as mode 1's database
            // list.
            File.WriteAllText(Path.Combine(root, "restore.txt"), "Mailbox Database 01\b");
            return backup;
        }

        [Fact]
        public void Helper2010_Mode3_RestoresADismountedDatabaseAndMountsIt()
        {
            // The replacement is anchored on the Mailboxes line that follows. It turns
            // Mounted=True and AllowFileRestore=False into their opposites wherever the three
            // lines appear together in that order.
            Host("Mounted=True\nAllowFileRestore=False\nMailboxes", "Mounted=False\nAllowFileRestore=True\nMailboxes");
            string backup = VssBackup();

            // Mode 3 takes the backup folder first and the list file second, the reverse of mode
            // 1's argument order.
            Run("ExchBkp2010.exe", "3 \"" + backup + "\" \"" + Path.Combine(root, "restore.txt") + "\"");

            Assert.Equal("restored pages", File.ReadAllText(Drive("MDB01/MDB01.edb")));
            Assert.Equal("log9", File.ReadAllText(Drive("MDB01/Logs/E0000000009.log")));
            Assert.Equal("Mailbox Database 01", File.ReadAllText(Common("mount.txt")).Trim());
            // A successful restore also writes Mounted=True back into the host description.
            Assert.Equal("True", Ini(Path.Combine(root, "ExchangeHost.ini"), "Database Mailbox Database 01", "Mounted"));
            Assert.False(File.Exists(Common("Restorefailure.txt")));
        }

        [Fact]
        public void Helper2010_Mode3_MountedDatabase_IsLeftAloneAndFailureRecorded()
        {
            // The host description is left as copied, so the database keeps Mounted=True.
            string backup = VssBackup();

            Run("ExchBkp2010.exe", "3 \"" + backup + "\" \"" + Path.Combine(root, "restore.txt") + "\"");

            Assert.Equal("2", File.ReadAllText(Common("Restorefailure.txt")));
            // The drive still holds the sample database pages, so nothing from the backup was
            // written over it.
            Assert.Equal("MDB01 database pages\n", File.ReadAllText(Drive("MDB01/MDB01.edb")));
        }

        void Host2007()
        {
            // Switches the host to 2007, which this helper's tests run against.
            Host("Version=2010", "Version=2007");
            // IBDetails.ini names the session file that the 2007 helper appends its log to.
            File.WriteAllText(Common("IBDetails.ini"), "[ElmeRa]\nSessionFile=" + Path.Combine(root, "session.txt") + "\n");
            // The saved backup set names one storage group path, ended with a backslash and a
            // CRLF.
            File.WriteAllText(Common("TmpExchangeBackupSet.txt"), "D_EXCH01\\Microsoft Information Store\\First Storage Group\\\r\n");
        }

        [Fact]
        public void Helper2007_Mode3_ReportsExchangeInstalled()
        {
            Host2007();

            // For this helper, mode 3 only reports whether Exchange is installed. For the 2010
            // helper, mode 3 is a restore.
            Run("ExchBkp64.exe", "3");

            Assert.Equal("1", Ini(Path.Combine(app, "ExchTreeInfo.ini"), "IBEXCHINFO", "EXCHANGE"));
        }

        [Fact]
        public void Helper2007_Mode0_WritesStorageGroupsAndTheirDatabases()
        {
            Host2007();

            Run("ExchBkp64.exe", "0");

            string ini = Path.Combine(app, "ExchTreeInfo.ini");
            // This helper ends each name with '#' instead of a backspace.
            Assert.Equal("First Storage Group#", Ini(ini, "IBEXCHINFO", "EXCHInstanceNames"));
            Assert.Equal("Mailbox Database 01#Public Folder Database 01#", Ini(ini, "First Storage Group", "EXCHDatabaseNames"));
        }

        [Fact]
        public void Helper2007_Backup_CopiesTheSavedStorageGroupAndLogsToTheSession()
        {
            Host2007();
            string dest = Path.Combine(root, "dest");

            // A single quoted path, with no mode number, starts a backup into that destination.
            Run("ExchBkp64.exe", "\"" + dest + "\"");

            string set = Path.Combine(dest, "BriveDorExchBackupset");
            Assert.Equal("MDB01 database pages\n", File.ReadAllText(Path.Combine(set, "First Storage Group", "Mailbox Database 01", "MDB01.edb")));
            // NODB=2 records both databases of the storage group in the group's "BKP INFO OF->"
            // section.
            Assert.Equal("2", Ini(Path.Combine(set, "ExchBackupINI.ini"), "BKP INFO OF->First Storage Group", "NODB"));
            // The session log is UTF-16, so it must be read with Encoding.Unicode for the text to
            // match.
            Assert.Contains("Successfully completed the backup of storage group: 'First Storage Group'", File.ReadAllText(Path.Combine(root, "session.txt"), Encoding.Unicode));
        }

        [Fact]
        public void Helper2007_Backup_CancelledThroughStatusFile_CopiesNothing()
        {
            Host2007();
            File.WriteAllText(Common("ExchBackupStatus.txt"), "2");
            string dest = Path.Combine(root, "dest");

            Run("ExchBkp64.exe", "\"" + dest + "\"");

            // The cancelled backup creates no storage group folder inside the backup set.
            Assert.False(Directory.Exists(Path.Combine(dest, "BriveDorExchBackupset", "First Storage Group")));
        }

        [Fact]
        public void Helper2007_Restore_PutsTheSetBackAndRecordsStatus1()
        {
            Host2007();
            string set = Path.Combine(root, "set");
            Directory.CreateDirectory(Path.Combine(set, "SG", "Mailbox Database 01", "Logs"));
            File.WriteAllText(Path.Combine(set, "SG", "Mailbox Database 01", "MDB01.edb"), "restored pages");
            File.WriteAllText(Path.Combine(set, "SG", "Mailbox Database 01", "Logs", "E0000000009.log"), "log9");
            // The backup INI lists one storage group, SG, with one database and that database's
            // original paths on E:.
            File.WriteAllText(Path.Combine(set, "ExchBackupINI.ini"), "[BACKEDUP STORAGE GROUPS]\nNOSG=1\nSG1=SG\n[BKP INFO OF->SG]\nNODB=1\nDB1=Mailbox Database 01\n[Mailbox Database 01]\nMailbox Database 01->Database File Path=E:\\ExchDB\\MDB01\\MDB01.edb\nMailbox Database 01->Database LogFolder Path=E:\\ExchDB\\MDB01\\Logs\n");
            // ExRestStatus.ini gives a temporary folder and the backup INI location using Windows
            // separators. The helper later writes its Status key into this file.
            File.WriteAllText(Common("ExRestStatus.ini"), "[EXCHRESTORE]\nRestTempPath=" + root + "\\\\\nBackupINIFilePath=" + set + "\\ExchBackupINI.ini\n");
            // ExchRestoreINI.ini points the database at its folder inside the set, written with a
            // trailing backslash.
            File.WriteAllText(Common("ExchRestoreINI.ini"), "[RST OF->SG]\nMailbox Database 01->BKP PATH=" + set + "\\SG\\Mailbox Database 01\\\n");

            // After a leading space, "2" runs straight into the app path with no separator. The
            // helper therefore receives one argument: 2 followed by app and a slash.
            Run("ExchBkp64.exe", " 2" + app + "/");

            Assert.Equal("1", Ini(Common("ExRestStatus.ini"), "EXCHRESTORE", "Status"));
            Assert.Equal("restored pages", File.ReadAllText(Drive("MDB01/MDB01.edb")));
            Assert.Equal("log9", File.ReadAllText(Drive("MDB01/Logs/E0000000009.log")));
        }

        [Fact]
        public void Helper2007_Backup_DismountedGroupIsNotLoggedAsCompleted()
        {
            Host2007();
            // This backup set entry names a database rather than a storage group.
            File.WriteAllText(Common("TmpExchangeBackupSet.txt"), "F_EXCH01\\Microsoft Information Store\\First Storage Group\\Mailbox Database 01\\\r\n");
            // With this status entry for the database, the session log is expected to report it
            // dismounted and to record no completed group.
            File.WriteAllText(Common("ExchSystemPath.ini"), "[Status First Storage Group]\r\nMailbox Database 01=1\r\n");
            string dest = Path.Combine(root, "dest");

            Run("ExchBkp64.exe", "\"" + dest + "\"");

            string session = File.ReadAllText(Path.Combine(root, "session.txt"), Encoding.Unicode);
            Assert.Contains("Database is Dismounted", session);
            Assert.DoesNotContain("Successfully completed the backup of storage group", session);
        }
    }
}
