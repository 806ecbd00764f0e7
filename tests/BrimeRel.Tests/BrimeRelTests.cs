// Tests of the service (007): the TCP server, backup-set statistics, the advanced-backup dispatcher, the VSS snapshot service and the LDB loops.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using BrimeRel;
using IDComponent;
using IDComponent.MFTEnumeration;
using IDComponent.TCP;
using IDComponent.Utility;
using IDComponent.Utility.RSyncLDB;
using Xunit;

namespace Tests
{
    public class BrimeRelTests
    {
        /// <summary>
        /// Resolves to the bin folder two levels above the test run folder and ends in a slash, so
        /// callers append file names by plain concatenation, as in BIN + "IDSQLBackup.exe".
        /// </summary>
        static readonly string BIN = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "bin")) + "/";

        /// <summary>A data root with IBCOMMON, holding a copy of the backup exe stand-in and the path file beside it.</summary>
        static string NewRoot(string name)
        {
            // The trailing slash lets every caller append relative names such as
            // "IBCOMMON/admadv.txt" directly.
            string root = TestPaths.NewFolder(name) + "/";
            Directory.CreateDirectory(root + "IBCOMMON");
            // The dispatch tests run this copy; tests of other request types copy their own exes
            // next to it.
            File.Copy(BIN + "IDSystemStateBackup.exe", root + "IDSystemStateBackup.exe");
            // Written as UTF-16 and holding the root itself, trailing slash included.
            File.WriteAllText(root + "IBLocalAppPath.txt", root, Encoding.Unicode);
            return root;
        }

        /// <summary>Writes the admadv request and runs one pass of the dispatcher's poll (StartAdvBackup).</summary>
        static string Dispatch(string root, params string[] lines)
        {
            // The request names the exe in Windows form, as the GUI writes it (Hyper-V: exe\bargs, args left as they are).
            int b = (lines[0] + "\b").IndexOf('\b');
            // Appending a backspace means IndexOf always finds one, so b is the full length when
            // the line has none. Only the part before b gets backslashes: "/r/a.exe", a backspace
            // and "/r/bk" become "\r\a.exe", the backspace and "/r/bk".
            lines[0] = lines[0].Substring(0, b).Replace('/', '\\') + lines[0].Substring(b);
            // Lines are joined with a bare newline. The tests pass the exe line, then the
            // arguments, then term.txt, and some add a type line after it.
            File.WriteAllText(root + "IBCOMMON/admadv.txt", string.Join("\n", lines));
            Type type = typeof(BrimeRelService).Assembly.GetType("BrimeRel.AdvMonitor");
            // The monitor type is looked up by name and built with the root as both constructor
            // arguments.
            object monitor = Activator.CreateInstance(type, root, root);
            // Invoke returns only when StartAdvBackup does, so the status file below is read after
            // the whole pass, with no waiting.
            type.GetMethod("StartAdvBackup", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(monitor, null);
            string status = root + "IBCOMMON/admstatus.txt";
            // Null means the pass wrote no status file, which the rules test expects for the
            // requests it refuses. The file is read as UTF-16.
            return File.Exists(status) ? File.ReadAllText(status, Encoding.Unicode) : null;
        }

        static List<TCPMessage> Listen(TCPClient client)
        {
            List<TCPMessage> got = new List<TCPMessage>();
            // The handler appends under a lock on the list. It sees only messages received after
            // this call, so tests subscribe before sending anything they expect back.
            client.MessageReceived += (s, m) => { lock (got) got.Add(m); };
            return got;
        }

        static TCPClient Connect(string name)
        {
            TCPClient client = new TCPClient();
            ManualResetEvent connected = new ManualResetEvent(false);
            client.clientConnected += (s, e) => connected.Set();
            client.StartClientConnection();
            // Fails the test if the client has not connected within 10 seconds.
            Assert.True(connected.WaitOne(10000));
            // The name sent with CLIENTNAME is what the server then lists in ClientNames.
            client.SendMessage(new TCPCommand(Commands.CLIENTNAME, name));
            return client;
        }

        static bool WaitFor(Func<bool> condition)
        {
            // Polls up to 100 times, 100 ms apart, about 10 seconds in all. The condition is
            // checked once more after the loop, so a state reached during the last sleep still
            // counts.
            for (int i = 0; i < 100 && !condition(); i++)
                Thread.Sleep(100);
            return condition();
        }

        [Fact]
        public void TcpServer_RegistersClients_RelaysBetweenThem_AndAnswersServiceTest()
        {
            // Starts the singleton server that the TCP tests share, including the dispatch and
            // stats tests.
            TCPIP.Instance.Start();
            TCPClient tray = Connect("TRAY"), gui = Connect("MAINUI");
            List<TCPMessage> trayGot = Listen(tray), guiGot = Listen(gui);
            // Waits until the server has registered both names before anything is sent between the
            // clients.
            Assert.True(WaitFor(() => TCPIP.Instance.ClientNames.Contains("TRAY") && TCPIP.Instance.ClientNames.Contains("MAINUI")));

            // Sent by the GUI client; it must reach the tray and must not come back to the GUI.
            gui.SendMessage(new TCPCommand(Commands.WM_SHOW_PROGRESS, "ShowProgress"));
            // The tray expects a SERVICETEST reply carrying the same token it sent.
            tray.SendMessage(new TCPCommand(Commands.SERVICETEST, "token1"));
            // Raised on the service side and addressed to MAINUI; the GUI must get exactly one
            // ApplicationCommand.
            TCPIP.Instance.ProcessApplicationCommands("", new ApplicationCommand("MAINUI", ApplicationCommands.StartBackup, "input", 1, "set"));

            // Two messages for the tray, the relayed progress command and the test reply, and one
            // for the GUI.
            Assert.True(WaitFor(() => trayGot.Count >= 2 && guiGot.Count >= 1));
            Assert.Contains(trayGot, m => m is TCPCommand && ((TCPCommand)m).Command == Commands.WM_SHOW_PROGRESS);
            Assert.Contains(trayGot, m => m is TCPCommand && ((TCPCommand)m).Command == Commands.SERVICETEST && m.Contents == "token1");
            Assert.Single(guiGot, m => m is ApplicationCommand);
            Assert.DoesNotContain(guiGot, m => m is TCPCommand);
            tray.StopListening();
            gui.StopListening();
        }

        [Fact]
        public void BackupSetContentChangedFromTheContextMenu_WritesTheSetStatistics_ForTheConsole()
        {
            string root = NewRoot("stats");
            // Points the path file beside the assembly of Util at this root too, besides the copy
            // NewRoot wrote inside the root.
            File.WriteAllText(Path.GetDirectoryName(typeof(Util).Assembly.Location) + "/IBLocalAppPath.txt", root, Encoding.Unicode);
            // Two files of 5 and 3 bytes, so the stats must show size 8 and filecount 2.
            Directory.CreateDirectory(root + "data/sub");
            File.WriteAllText(root + "data/a.txt", "12345");
            File.WriteAllText(root + "data/sub/b.txt", "123");
            // The set item is in Windows form with a trailing backslash, and the stats must echo
            // it unchanged.
            string item = (root + "data/").Replace('/', '\\');
            new Util(root, root).WriteBackupSetContent("Photos", "alice", item);
            string written = null;
            // Captures the stats file path only for this account, the set Photos and profile p1;
            // any other event leaves it null.
            ServerOperationsManager.Instance.BackupSetTotalStatsReceived += (file, user, set, profile) => { if (user == "alice" && set == "Photos" && profile == "p1") written = file; };
            TCPIP.Instance.Start();
            // The service's own handler, as OnStart registers it.
            TCPIP.Instance.MessageReceived += (MessageReceivedEventHandler)Delegate.CreateDelegate(typeof(MessageReceivedEventHandler), typeof(BrimeRelService).GetMethod("OnBackupSetContentChanged", BindingFlags.NonPublic | BindingFlags.Static));
            TCPClient menu = Connect("CONTEXTMENU");
            // ProfileName p1 must match the filter above. The change type is FolderSize, with an
            // empty item list.
            menu.SendMessage(new BackupSetContentChanged("alice", "Photos", false, BackupSetChangeType.FolderSize, new List<string>(), string.Empty, EnumRequestSource.BACKUP) { ProfileName = "p1" });

            Assert.True(WaitFor(() => written != null));
            // The event gives a Windows-form path, which is turned to slashes before loading.
            XElement stats = XDocument.Load(written.Replace('\\', '/')).Root.Element("item");
            Assert.Equal(item, (string)stats.Attribute("path"));
            Assert.Equal("8", (string)stats.Attribute("size"));
            Assert.Equal("2", (string)stats.Attribute("filecount"));
            // A .txt named like the stats file holds the item path. A leading byte-order mark is
            // trimmed before comparing.
            Assert.Equal(item, File.ReadAllText(written.Replace('\\', '/').Replace(".xml", ".txt")).Trim('\uFEFF'));
            menu.StopListening();
        }

        [Fact]
        public void SystemStateRequest_RunsTheExe_SendsProgress_AndWritesStatus1()
        {
            string root = NewRoot("sysstate");
            TCPIP.Instance.Start();
            TCPClient tray = Connect("TRAY");
            List<TCPMessage> got = Listen(tray);
            // There is no type line here; the request is just the exe, -b and term.txt.
            string status = Dispatch(root, root + "IDSystemStateBackup.exe", "-b", "term.txt");
            Assert.Equal("1", status);
            // The hostname file under IBCOMMON/SystemState shows the copied exe ran against this
            // root.
            Assert.True(File.Exists(root + "IBCOMMON/SystemState/hostname"));
            // Progress reaches the tray client later, so it is waited for. The status, by
            // contrast, is returned by Dispatch after the pass.
            Assert.True(WaitFor(() => got.Exists(m => m is ProgressResponse && m.Contents.Contains("SystemStateBkpProgress"))));
            // The pass removes the request file once it has handled it.
            Assert.False(File.Exists(root + "IBCOMMON/admadv.txt"));
            tray.StopListening();
        }

        [Fact]
        public void Dispatcher_Rules_Cancel_Error_UnknownType_MissingLines()
        {
            string root = NewRoot("rules");
            // A term.txt holding 3 before the run makes the status 3 instead of 1.
            File.WriteAllText(root + "term.txt", "3");
            Assert.Equal("3", Dispatch(root, root + "IDSystemStateBackup.exe", "-b", "term.txt"));
            // Each step deletes the status file because Dispatch returns whatever status file
            // exists. A leftover one would hide a later step that writes none.
            File.Delete(root + "IBCOMMON/admstatus.txt");
            File.Delete(root + "term.txt");

            // An exe path that does not exist gives the status ERROR.
            Assert.Equal("ERROR", Dispatch(root, root + "missing.exe", "-b", "term.txt"));
            File.Delete(root + "IBCOMMON/admstatus.txt");

            // An unknown type line is refused with no status file, yet the request file is still
            // removed.
            Assert.Null(Dispatch(root, root + "IDSystemStateBackup.exe", "-b", "term.txt", "NoSuchType"));
            Assert.False(File.Exists(root + "IBCOMMON/admadv.txt"));
            // The same holds for a request of only two lines.
            Assert.Null(Dispatch(root, root + "IDSystemStateBackup.exe", "-b"));
            Assert.False(File.Exists(root + "IBCOMMON/admadv.txt"));
        }

        [Fact]
        public void SqlRequest_RunsItsExe_AndWritesStatus1_AndTheDumps()
        {
            string root = NewRoot("sql");
            // The exe and libwin32stub.so are placed in the root beside the other exes.
            File.Copy(BIN + "IDSQLBackup.exe", root + "IDSQLBackup.exe");
            File.Copy(BIN + "libwin32stub.so", root + "libwin32stub.so");
            // Copies the server tree from the stubs folder with cp, waiting up to a minute.
            Process.Start("cp", "-r " + BIN + "../stubs/SQLServer " + root + "sql").WaitForExit(60000);
            // The copied server tree is found through this variable.
            Environment.SetEnvironmentVariable("STUB_SQLSERVER_HOST", root + "sql/SqlServerHost.ini");
            // The argument line quotes each path and ends with the database Sales, whose dump must
            // land in root/dest.
            Assert.Equal("1", Dispatch(root, "sql", "4 \"SQL01\" \"sa\" \"Secret1\" \"" + root + "dest\" \"" + root + "IBCOMMON\" SQLError.txt \"Sales\"", "term.txt", "SQL Server"));
            // The dump [Sales].dmp must end with the whole content of the database's mdf file.
            Assert.EndsWith(File.ReadAllText(root + "sql/drives/C/SQLData/Sales.mdf"), File.ReadAllText(root + "dest/[Sales].dmp"));
        }

        [Fact]
        public void DiskImageRequest_ImagesTheDiskDevice_IntoItsFolder_AndRecordsSuccess_NotForAMissingDevice()
        {
            string root = NewRoot("diskimg");
            File.Copy(BIN + "IDDiskImageBackup.exe", root + "IDDiskImageBackup.exe");
            Directory.CreateDirectory(root + "disk0");
            File.WriteAllText(root + "disk0/a.txt", "disk content");
            // target \b disk \b device (a folder standing for it) \b size; disk 1's device does not exist
            Assert.Equal("1", Dispatch(root, "x", root + "img/\bDisk0\b" + root + "disk0\b1048576||" + root + "img/\bDisk1\b" + root + "disk1\b1048576", "term.txt", "DiskImage"));
            // Images go under IDSystemImage, then the machine name, then the disk name given in
            // the request.
            string folder = root + "img/IDSystemImage/" + Environment.MachineName + "/Disk0/";
            // Single requires exactly one DiskImage_ file, and that file must hold the device
            // folder's file content.
            Assert.Contains("disk content", File.ReadAllText(Directory.GetFiles(folder, "DiskImage_*.img").Single()));
            Assert.Contains("BackupStatus=success", File.ReadAllText(folder + "Backup.ini"));
            string missing = root + "img/IDSystemImage/" + Environment.MachineName + "/Disk1/";
            // The missing device still gets its folder and Backup.ini, but no image and no success
            // entry.
            Assert.Empty(Directory.GetFiles(missing, "*.img"));
            Assert.DoesNotContain("BackupStatus=success", File.ReadAllText(missing + "Backup.ini"));
        }

        [Fact]
        public void EntireMachineRequest_SnapshotsTheVolumes_AndWritesTheStateFileWithOsAndDisks()
        {
            string root = NewRoot("emb");
            File.Copy(BIN + "SystemBackUp.exe", root + "SystemBackUp.exe");
            // What a Windows host always has.
            Environment.SetEnvironmentVariable("SystemDrive", "/");
            // set type \b destination \b work folder (SystemBackUp.exe's) \b account
            Assert.Equal("1", Dispatch(root, "x", "IDMachineBkset[Local]\b-\b" + root + "\balice", "term.txt", "MachineBackup"));
            // state.xml is written into IBCOMMON. It holds an OsInfo version and a disk element
            // whose partitions include the drive set as SystemDrive.
            XElement state = XDocument.Load(root + "IBCOMMON/state.xml").Root;
            Assert.Equal("10.0.19045", (string)state.Element("OsInfo").Attribute("Version"));
            Assert.Contains(state.Element("disk").Elements("partition"), p => (string)p.Attribute("name") == "/");
            // globalpath.txt in the work folder starts with the first shadow copy's device path
            // followed by #.
            Assert.StartsWith(@"\\?\GLOBALROOT\Device\HarddiskVolumeShadowCopy1#", File.ReadAllText(root + "globalpath.txt"));
        }

        [Fact]
        public void Microsoft365Request_BacksUpEachMailbox_IntoItsOflFile()
        {
            string root = NewRoot("o365");
            // Copied into the root, as the other request types copy their exes.
            File.Copy(BIN + "Microsoft.Identity.Client.dll", root + "Microsoft.Identity.Client.dll");
            foreach (string box in new[] { "alice", "bob" })
            {
                // Each mailbox folder holds one message whose subject names its box, so each .ofl
                // can be checked for its own mailbox.
                Directory.CreateDirectory(root + "O365Mailboxes/" + box + "@contoso.example");
                File.WriteAllText(root + "O365Mailboxes/" + box + "@contoso.example/1.eml", "Subject: to " + box);
            }
            // The mailbox stand-in's root (resource O365MailboxRoot) is relative to the working folder.
            string cwd = Environment.CurrentDirectory;
            // The working folder is restored in finally, so later tests do not run from this root.
            Environment.CurrentDirectory = root;
            try
            {
                // Seven fields joined by backspaces: root, admin account, tenant, destination
                // root/o365, false, Local and an empty last field.
                string args = string.Join("\b", root, "admin@contoso.example", "tenant=contoso.example", root + "o365", "false", "Local", "");
                // || separates those fields from the backspace-separated list of mailboxes to back
                // up.
                Assert.Equal("1", Dispatch(root, "x", args + "||alice@contoso.example\bbob@contoso.example", "term.txt", "Office 365"));
            }
            finally
            {
                Environment.CurrentDirectory = cwd;
            }
            foreach (string box in new[] { "alice", "bob" })
                Assert.Contains("Subject: to " + box, File.ReadAllText(root + "o365/contoso.example/" + box + "/" + box + ".ofl"));
        }

        [Fact]
        public void LogAndThumbnailUpload_PostTheNewLogs_AndTheThumbnailsThatThumbnailsGenMade()
        {
            string root = NewRoot("upload");
            // A finished backup log for the account, which the log upload must post.
            Directory.CreateDirectory(root + "IBCOMMON/alice/Session/Backup");
            // The account's server INI holds only its section header.
            File.WriteAllText(root + "IBCOMMON/alice/IBWINSERVER.INI", "[ELMERAIDRIVE]\r\n");
            File.WriteAllText(root + "IBCOMMON/alice/Session/Backup/run1.xml", "log of run 1");
            using (System.Drawing.Bitmap image = new System.Drawing.Bitmap(300, 200))
                image.Save(root + "a.png", System.Drawing.Imaging.ImageFormat.Png);
            // One list entry: the source path, then <<, then the name to upload under, written as
            // UTF-16.
            File.WriteAllText(root + "IBCOMMON/alice/ThumbnailList.txt", root + "a.png<<pics/a.png\n", Encoding.Unicode);
            // WebServer.exe runs as its own process on port 18089, logging to web.log in the root.
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + BIN + "WebServer.exe\" 18089 --log " + root + "web.log") { UseShellExecute = false };
            // Uploaded files are stored under root/uploads, where the checks below look.
            info.EnvironmentVariables["STUB_UPLOAD_DIR"] = root + "uploads";
            Process web = Process.Start(info);
            try
            {
                // Waits until the port accepts a connection; a refused connect counts as not
                // ready.
                Assert.True(WaitFor(() => { try { new System.Net.Sockets.TcpClient("127.0.0.1", 18089).Close(); return true; } catch (System.Net.Sockets.SocketException) { return false; } }));
                IDComponent.Utility.UtilityBackup.UtilityBackup backup = new IDComponent.Utility.UtilityBackup.UtilityBackup(root, BIN);
                backup.AutoLogUpload(root, BIN, "Service", "1");
                // The exe folder as the service has it from GetModuleFileName: Windows form after the root.
                backup.AutoThumbNailUpload(root, "/" + BIN.Substring(1).Replace('/', '\\'), "1", "Service");
                // Logs land under the account and the session kind, without the Session folder
                // level.
                Assert.Equal("log of run 1", File.ReadAllText(root + "uploads/alice/Backup/run1.xml"));
                // Each image gives three thumbnail files, each suffix appended to the uploaded
                // name.
                foreach (string kind in new[] { "_THTIN", "_THSML", "_THINT" })
                    Assert.True(File.Exists(root + "uploads/alice/Thumbnails/pics/a.png" + kind));
                // The list file is removed once its entries are uploaded.
                Assert.False(File.Exists(root + "IBCOMMON/alice/ThumbnailList.txt"));
            }
            finally
            {
                // Killed in finally, so a failed check does not leave port 18089 taken for the
                // next test.
                web.Kill();
                web.WaitForExit();
            }
        }

        [Fact]
        public void HyperVRequest_RunsTheExeAndArgsOfItsFirstLine_AndTheVmBackupLands()
        {
            string root = NewRoot("hyperv");
            // Copies the rest of bin. The filter skips files NewRoot already copied, since
            // File.Copy without overwrite throws on an existing target.
            foreach (string f in Directory.GetFiles(BIN).Where(f => !File.Exists(root + Path.GetFileName(f))))
                File.Copy(f, root + Path.GetFileName(f));
            // The host tree, with the VM's disk, is copied from the stubs folder into root/host.
            Process.Start("cp", "-r " + BIN + "../stubs/HyperV/host " + root + "host").WaitForExit(60000);
            Environment.SetEnvironmentVariable("STUB_HYPERV_HOST", root + "host/HyperVHost.ini");
            string id = "5C1F3A8E-2B7D-4E61-9A0C-7D2E8F4B1A63";
            // The exe and its arguments share the first line, separated by a backspace. Dispatch
            // turns only the exe part to Windows form, and the second line is just -.
            Assert.Equal("1", Dispatch(root, root + "HyperVBackup.exe\bbackup " + root + "bk web01 " + id, "-", "term.txt", "Hyper-V"));
            // The backup folder is the VM name and its id joined by an underscore, and the disk
            // must match the host's byte for byte.
            Assert.True(File.ReadAllBytes(root + "host/VMs/web01/Virtual Hard Disks/web01.vhdx").SequenceEqual(File.ReadAllBytes(root + "bk/web01_" + id + "/web01.vhdx")));
        }

        [Fact]
        public void VssSnapshotService_AnswersTheInputFile()
        {
            string root = NewRoot("vss");
            Directory.CreateDirectory(root + "data");
            // The input file lists one folder per line; here only root/data.
            File.WriteAllLines(root + "IBCOMMON/VSSSNAPSHOT_INPUTFILE", new[] { root + "data" });
            new VSSAPISnapshot(root, root).StartVSSFromAPI();
            // The output file is waited for rather than read at once.
            Assert.True(WaitFor(() => File.Exists(root + "IBCOMMON/VSSSNAPSHOT_OUTPUTFILE")));
            // The answer is three parts joined by #: the original path, the shadow device path and
            // a path ending in the folder name.
            string[] parts = File.ReadAllText(root + "IBCOMMON/VSSSNAPSHOT_OUTPUTFILE").Trim().Split('#');
            Assert.Equal(root + "data", parts[0]);
            Assert.StartsWith(@"\\?\GLOBALROOT\Device\HarddiskVolumeShadowCopy", parts[1]);
            Assert.EndsWith("data", parts[2]);
            // The input file is consumed by the run.
            Assert.False(File.Exists(root + "IBCOMMON/VSSSNAPSHOT_INPUTFILE"));
        }

        [Fact]
        public void LdbLoops_RebuildAskedListing_AndMergeFinishedBackups()
        {
            string root = NewRoot("ldb");
            Util util = new Util(root, root);
            // Asks for the account's listing to be rebuilt; the value ends with <<.
            util.WriteUserProfile(root + "IBCOMMON\\", "IBWINIDRIVE.INI", "ELMERAIDRIVE", "RecalculateListing", "alice<<");
            // The account's recalculation status starts as 1, followed by << and more text.
            util.WriteUserProfile(root + "IBCOMMON\\", "IBWINIDRIVE.INI", "ELMERAIDRIVE", "ReCalculate_alice", "1<<01/01/2024");
            util.WriteUserProfile(root + "IBCOMMON\\alice\\", "IBWINSERVER.INI", "ELMERAIDRIVE", "ACCTYPE", "x");
            Directory.CreateDirectory(root + "IBCOMMON/alice/LDB");
            // Two listing rows, in the form path|size|text, that the rebuilt database must
            // contain.
            File.WriteAllText(root + "IBCOMMON/alice/LDB/Listing.txt", "/a|1|t1\n/b|2|t2\n");
            new UtilLDB(root, root).AutoRsyncLDBRestore("brimerel");
            string status = string.Empty;
            util.ReadUserProfile(root + "IBCOMMON\\", "IBWINIDRIVE.INI", "ELMERAIDRIVE", "ReCalculate_alice", ref status);
            // After the rebuild the status must begin with 0<<.
            Assert.StartsWith("0<<", status);

            // A finished run's database with one more row, /c of size 3, to be merged.
            SqliteWrapper.DBInterface merge = UtilLDB.Open(root + "IBCOMMON/alice/LDB/run1.ldb");
            merge.ExecuteDML("INSERT INTO files VALUES ('/c', 3, 't3')");
            merge.CloseDatabase();
            new IDComponent.Utility.UtilityBackup.UtilityBackup(root, root).AutoLDBMerge(root, root, "1", "Service");
            SqliteWrapper.DBInterface db = UtilLDB.Open(UtilLDB.LDBPath(root, "alice"));
            System.Data.DataTable files = (System.Data.DataTable)db.ExecuteQuery("SELECT path, size FROM files").Data;
            // Three rows: /a and /b from the listing plus /c from the merged run.
            Assert.Equal(3, files.Rows.Count);
            // /b keeps its size of 2 from the listing.
            Assert.Equal("2", files.Rows.Cast<System.Data.DataRow>().Single(r => (string)r[0] == "/b")[1].ToString());
            db.CloseDatabase();
            // The run database is deleted once it has been merged.
            Assert.False(File.Exists(root + "IBCOMMON/alice/LDB/run1.ldb"));
        }
    }
}
