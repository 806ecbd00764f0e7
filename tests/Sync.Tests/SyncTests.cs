// Tests of 011_Sync: one per job (settings, paths, selective sync, idle bandwidth, device link, version history, quota,
// web access, image metadata, shortcut, message box, INI, logs), then the config rules the jobs rest on.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Sync;
using Xunit;

namespace Tests
{
    /// <summary>
    /// IClassFixture gives every test here the same SyncHost, so what one test writes to
    /// host.Config, the store or the INI file is still there for the tests that run after it.
    /// </summary>
    public class SyncTests : IClassFixture<SyncHost>
    {
        readonly SyncHost host;
        public SyncTests(SyncHost host) { this.host = host; }

        static string Get(string cfg, ConfigurationKey key) { return UserSettingsReaderWriter.GetConfigurationValue(cfg, key); }
        static void Set(string cfg, ConfigurationKey key, string value) { UserSettingsReaderWriter.SetConfigurationValue(cfg, key, value); }

        /// <summary>
        /// Depth-first: each child is checked itself and then through its own children before the
        /// next sibling, so the first match in control order wins; null when nothing matches.
        /// </summary>
        static T Find<T>(Control parent) where T : Control
        {
            foreach (Control c in parent.Controls)
            {
                T found = c as T ?? Find<T>(c);
                if (found != null) return found;
            }
            return null;
        }

        /// <summary>
        /// Polls up to 100 times with 100 ms sleeps (about 10 s), pumping the message queue with
        /// DoEvents so UI-thread work can run; on timeout it returns quietly and leaves the
        /// caller's asserts to fail.
        /// </summary>
        static void WaitFor(Func<bool> done)
        {
            for (int i = 0; i < 100 && !done(); i++) { Thread.Sleep(100); Application.DoEvents(); }
        }

        /// <summary>Sets the account keys the engine calls read and makes a file with two past versions in the store.</summary>
        string MakeVersionedFile(string name, bool withVersions = true)
        {
            // The sync folder lies under the profile folder the host set as userprofile; the
            // returned path continues it with "/" separators.
            string syncRoot = Path.Combine(host.Root, "profile", "BriveDor-Sync");
            Set(host.Config, ConfigurationKey.SUserId, SyncHost.User);
            Set(host.Config, ConfigurationKey.EncodedPassword, "encoded");
            Set(host.Config, ConfigurationKey.SyncServerDNS, "127.0.0.1");
            Set(host.Config, ConfigurationKey.SyncExplorerPath, syncRoot);
            Set(host.Config, ConfigurationKey.PNS, "127.0.0.1:8480");
            // The version tests read and check the files at this place under the store, so the
            // engine calls are expected to act on it; past versions sit beside the file with
            // _IBVER001 and _IBVER002 suffixes.
            string remote = Path.Combine(host.Store, SyncHost.User, "ibackup", "docs", name);
            Directory.CreateDirectory(Path.GetDirectoryName(remote));
            if (withVersions)
            {
                File.WriteAllText(remote + "_IBVER001", "first");
                File.WriteAllText(remote + "_IBVER002", "second, longer");
            }
            File.WriteAllText(remote, "current");
            return syncRoot + "/docs/" + name;
        }

        /// <summary>
        /// Runs a call that shows a modal window: act runs once find returns a visible form; after 30 s every window this run
        /// opened is closed, so the call returns.
        /// </summary>
        static T Modal<T>(Func<Form> find, Action<Form> act, Func<T> show)
        {
            // A WinForms timer ticks from the thread's message loop, which the modal window's own
            // loop keeps running while show blocks, so act runs on the UI thread during the call.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 200 };
            timer.Tick += delegate
            {
                Form form = find();
                if (form == null || !form.Visible) return;
                // Stopped before act so act runs only once even if the form stays visible.
                timer.Stop();
                act(form);
            };
            // Fires first after 30000 ms and then every 1000 ms on a thread-pool thread, hence
            // BeginInvoke onto each form's own thread; ToArray copies the list because closing
            // forms changes OpenForms.
            System.Threading.Timer deadline = new System.Threading.Timer(delegate
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                    if (form.IsHandleCreated) form.BeginInvoke((MethodInvoker)form.Close);
            }, null, 30000, 1000);
            timer.Start();
            // Both timers are disposed whether show returns or throws.
            try { return show(); }
            finally { timer.Dispose(); deadline.Dispose(); }
        }

        /// <summary>Opens the version window over the engine stand-in; act runs once it lists the rows.</summary>
        static string ShowVersions(string file, Action<Form, DataGridView> act)
        {
            // The window is found by its type name; the string returned is whatever Show returns,
            // which the tests read as the status text.
            return Modal(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "FormFileVersionList"), form => act(form, Find<DataGridView>(form)),
                () => new ShowVersionForm(file, SyncHost.User, PathEngine.GetSyncConfigFullFilePath(SyncHost.User)).Show());
        }

        /// <summary>Clicks a cell of a version's row while another row is selected, as under Mono, which selects the clicked row after CellClick.</summary>
        static void Click(DataGridView grid, int column, string version)
        {
            // Rows are matched on the version number text in the first column.
            DataGridViewRow row = grid.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells[0].Value == version);
            // Selecting some other row first needs the grid to hold at least two rows; First
            // throws otherwise.
            grid.Rows.Cast<DataGridViewRow>().First(r => r != row).Selected = true;
            // OnCellClick is protected, so it is raised through reflection with the column and the
            // chosen row's index.
            typeof(DataGridView).GetMethod("OnCellClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(grid, new object[] { new DataGridViewCellEventArgs(column, row.Index) });
        }

        [Fact]
        public void Settings_AreWrittenToTheConfigFileAndReadBack()
        {
            Set(host.Config, ConfigurationKey.SyncPopUp, "True");
            Assert.Equal("True", Get(host.Config, ConfigurationKey.SyncPopUp));
            // The raw file check shows the value is stored as an add element with key and value
            // attributes.
            Assert.Contains("key=\"SyncPopUp\" value=\"True\"", File.ReadAllText(host.Config));
        }

        [Fact]
        public void Paths_ComeFromIBLocalAppPathAndTheSyncFolderIsCreatedOnce()
        {
            // The engine joins the "/"-ended data root with backslash separators and names the
            // file after the OS user, so the exact mixed string is compared.
            Assert.Equal(host.DataRoot + "IBCOMMON\\alice\\Sync_" + Environment.UserName + ".config", host.Config);
            string cfg = host.UserDir + "paths.config";
            string first = PathEngine.GetBriveDorSyncExplorerPath(cfg, SyncHost.User);
            Assert.True(Directory.Exists(first));
            Assert.Equal(first, Get(cfg, ConfigurationKey.SyncExplorerPath));
            // A second call returns the path already stored in the config instead of making
            // another folder.
            Assert.Equal(first, PathEngine.GetBriveDorSyncExplorerPath(cfg, SyncHost.User));
        }

        [Fact]
        public void SelectiveSync_KeepsTheUncheckedList()
        {
            var lists = new UserSettingsReaderWriter.SelectiveSyncReaderWriter(SyncHost.User);
            // The single write returns true, and "0" is read back for the same key.
            Assert.True(lists.SingleStatusWriteToUncheckedXMLList("/old.txt", "0"));
            Assert.Equal("0", lists.SingleStatusReadFromUncheckedXMLList("/old.txt"));
            lists.UnSelectedWrite(new SortedDictionary<string, string> { { "/a", "1" }, { "/b", "1" } });
            lists.RemoveSingleEntryFromUncheckedXML("/a");
            // Only "/b" is expected, so the list written by UnSelectedWrite replaced the earlier
            // "/old.txt" entry and removing "/a" leaves one key.
            Assert.Equal(new[] { "/b" }, lists.GetUncheckedFullList().Keys.ToArray());
        }

        [Fact]
        public void IdleTracker_WritesTheIdleBandwidth_ThenTheInUseOneWhileKeysAreTyped()
        {
            Set(host.Config, ConfigurationKey.BandWidthForSystemIdle, "900");
            Set(host.Config, ConfigurationKey.BandWidthForSystemInUse, "100");
            string bw = PathEngine.GetBackupBandWidthFilePath(host.Config);
            IdleTimeTracker tracker = new IdleTimeTracker();
            tracker.Start(SyncHost.User);
            // 2 s without input on this run's display (DISPLAY) count as idle here, for the tracker's 2 minutes.
            object timer = typeof(IdleTimeTracker).GetField("idleTimeTracking", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(tracker);
            // The private timer's MaxIdleTime is set through reflection with a uint (2u), since
            // SetValue rejects a boxed int for a uint property.
            timer.GetType().GetProperty("MaxIdleTime").SetValue(timer, 2u);
            try
            {
                // Waits up to about 10 s for the tracker's first write of the bandwidth file.
                WaitFor(() => File.Exists(bw));
                Thread.Sleep(500);
                // After 2 s without input the idle value 900 is expected.
                Assert.Equal("900", File.ReadAllText(bw));
                // Keys typed for 3 s; the tracker looks once a second.
                for (int i = 0; i < 15; i++)
                {
                    // Each pass sends one shift key press through xdotool and waits at most 5 s
                    // for it to exit.
                    System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("xdotool", "key shift") { UseShellExecute = false }).WaitForExit(5000);
                    Thread.Sleep(200);
                }
            }
            finally
            {
                tracker.Stop();
            }
            // Read after Stop: the last value written while keys were typed is the in-use 100.
            Assert.Equal("100", File.ReadAllText(bw));
        }

        [Fact]
        public void DeviceLink_LinksReportsAndUnlinks()
        {
            SystemLink link = new SystemLink();
            bool retry;
            // The order matters: status reads true only between the link and the unlink.
            Assert.True(link.LinkComputer(SyncHost.User, host.Config));
            Assert.True(link.GetLinkStatus(SyncHost.User, out retry, host.Config));
            Assert.True(link.UnLinkComputer(SyncHost.User, host.Config));
            Assert.False(link.GetLinkStatus(SyncHost.User, out retry, host.Config));
            Assert.False(retry);
            // The web server logs each request as method and path, a tab, then the body, which is
            // why the tab is in the expected text.
            Assert.Contains("POST /sync/LinkComputer\tusername=alice&password=", host.WebRequests());
        }

        [Fact]
        public void VersionWindow_ListsTheVersionsInTheIniLanguageAndMakesOneCurrent()
        {
            string file = MakeVersionedFile("report.txt");
            string ini = PathEngine.GetBriveDorIniPath();
            // Written through the INI helper first so the file exists before a section is appended
            // to it by hand.
            ReadWriteINI.IniWriteValue(ReadWriteINI.INISection.BriveDorSync, ReadWriteINI.INIKey.Paused, "1", ini);
            // The file APIs need "/" in place of the engine's backslashes; the section named after
            // the OS user plus BriveDor carries the de-DE language the German header below checks.
            File.AppendAllText(ini.Replace('\\', '/'), "[" + Environment.UserName + "BriveDor]\nCurrentLanguage=de-DE\n");
            // Reading Paused back shows the appended section leaves the existing one readable.
            Assert.Equal("1", ReadWriteINI.IniReadValue(ReadWriteINI.INISection.BriveDorSync, ReadWriteINI.INIKey.Paused, ini));
            string[] versions = null, headers = null;
            string status = ShowVersions(file, (form, grid) =>
            {
                versions = grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[0].Value).ToArray();
                headers = grid.Columns.Cast<DataGridViewColumn>().Select(c => c.HeaderText).ToArray();
                // Column 3 is the make-current column whose header is checked below; the click is
                // on version "1".
                Click(grid, 3, "1");
            });
            // Rows are listed newest first: 2, then 1.
            Assert.Equal(new[] { "2", "1" }, versions);
            Assert.Equal("Als Aktuell festlegen", headers[3]);
            Assert.Equal("Made version 1 as current version for the file /docs/report.txt", status);
            string remote = Path.Combine(host.Store, SyncHost.User, "ibackup", "docs", "report.txt");
            // After version 1 is made current the file holds its text "first", and the former
            // current text is kept as a new version, _IBVER003.
            Assert.Equal("first", File.ReadAllText(remote));
            Assert.Equal("current", File.ReadAllText(remote + "_IBVER003"));
        }

        [Fact]
        public void VersionWindow_RestoresAVersionIntoTheChosenFolder()
        {
            string file = MakeVersionedFile("plan.txt");
            string dest = Path.Combine(host.Root, "restored");
            // Runs off the UI thread because the folder dialog opens modally inside ShowVersions;
            // it polls up to 200 times at 100 ms (about 20 s).
            new Thread(() =>
            {
                for (int i = 0; i < 200; i++, Thread.Sleep(100))
                {
                    UserControls.LocalFolderBrowseDialog dialog = Application.OpenForms.OfType<UserControls.LocalFolderBrowseDialog>().FirstOrDefault();
                    if (dialog == null || !dialog.IsHandleCreated) continue;
                    // The folder and the result are set through Invoke on the dialog's own thread;
                    // setting DialogResult to OK closes the modal dialog.
                    dialog.Invoke((MethodInvoker)delegate
                    {
                        typeof(UserControls.LocalFolderBrowseDialog).GetProperty("SelectedFolder").SetValue(dialog, dest);
                        dialog.DialogResult = DialogResult.OK;
                    });
                    return;
                }
            }) { IsBackground = true }.Start();
            // Column 4 on version 2 restores that version, whose text is "second, longer".
            ShowVersions(file, (form, grid) => Click(grid, 4, "2"));
            string restored = Path.Combine(dest, "plan.txt");
            // The file can exist before its content is written, so the wait also needs it to be
            // non-empty.
            WaitFor(() => File.Exists(restored) && File.ReadAllText(restored).Length > 0);
            Assert.Equal("second, longer", File.ReadAllText(restored));
            // The finished restore closes its progress window without asking whether to cancel it.
            WaitFor(() => !Application.OpenForms.Cast<Form>().Any(f => f.GetType().Name == "FormProgressforVersion" || f is FrmMessagebox));
            FrmMessagebox[] questions = Application.OpenForms.OfType<FrmMessagebox>().ToArray();
            // Any message box still open fails the test, and the finally closes them so no window
            // is left behind for later tests on the shared host.
            try { Assert.Empty(questions); }
            finally { foreach (FrmMessagebox box in questions) box.BeginInvoke((MethodInvoker)box.Close); }
        }

        [Fact]
        public void VersionWindow_SaysNoVersionAvailableForAFileWithoutPastVersions()
        {
            string file = MakeVersionedFile("single.txt", false);
            // Deleting the INI drops the de-DE section an earlier test may have appended on the
            // shared host, so the message is expected in English.
            File.Delete(PathEngine.GetBriveDorIniPath().Replace('\\', '/'));
            string text = null;
            string status = Modal(() => Application.OpenForms.OfType<FrmMessagebox>().FirstOrDefault(),
                box => { text = box.Controls.Find("labelMessagesText", true)[0].Text; box.Close(); },
                () => new ShowVersionForm(file, SyncHost.User, host.Config).Show());
            Assert.Equal("No Version available", text);
            // For a file with no past versions Show returns null.
            Assert.Null(status);
        }

        [Fact]
        public void Quota_AsksForTheServerAndCountsTheStore()
        {
            Set(host.Config, ConfigurationKey.SUserId, SyncHost.User);
            Set(host.Config, ConfigurationKey.EncodedPassword, "encoded");
            // The server name is emptied here, yet the call still reaches the web server, as the
            // logged ServerAPI request shows.
            Set(host.Config, ConfigurationKey.SyncServerDNS, "");
            Directory.CreateDirectory(Path.Combine(host.Store, SyncHost.User, "ibackup"));
            // The expected usage sums every file under the user's store folder, including version
            // files other tests on the shared host left there.
            long used = Directory.GetFiles(Path.Combine(host.Store, SyncHost.User), "*", SearchOption.AllDirectories).Sum(f => new FileInfo(f).Length);
            QuotaCalculation.QuotaData quota = new QuotaCalculation().GetUsedQuota(SyncHost.User);
            Assert.Equal(used.ToString(), quota.UsedQuota);
            Assert.True(long.Parse(quota.TotalQuota) >= used);
            Assert.Contains("POST /sync/ServerAPI\tuid=alice&pwd=", host.WebRequests());
            // 1572864 bytes / 1048576 = 1.5, shown with one decimal place as "1.5 Mb".
            Assert.Equal("1.5 Mb", QuotaCalculation.CalculateProperSize(1572864, 1));
        }

        [Fact]
        public void WebAccess_SharesAnItemWithAToken()
        {
            // The backslash path is sent with "/" separators, URL-encoded as %2f, as the logged
            // request shows.
            string answer = EVSAPI.ShareItemOnBrivedor(SyncHost.User, "\\photos\\a.jpg", host.Config);
            Assert.StartsWith("SUCCESS:", answer);
            Assert.Contains("op_type=share&from=sync&filePaths=%2fphotos%2fa.jpg", host.WebRequests());
        }

        [Fact]
        public void WebAccess_OpensTheFolderOfAPathWithAToken()
        {
            // Only the parent folder "/photos" of the given file path goes into folderPaths.
            new SyncWebAccess().Open(SyncHost.User, "/photos/a.jpg", host.Config);
            Assert.Contains("op_type=browseFolder&folderPaths=%2fphotos&from=sync", host.WebRequests());
        }

        [Fact]
        public void ImageMetadata_ReadsDateCameraAndPosition()
        {
            string jpg = Path.Combine(host.Root, "photo.jpg");
            using (Bitmap bmp = new Bitmap(8, 8))
            using (MemoryStream ms = new MemoryStream())
            {
                // The Exif segment is spliced in after the first two bytes, the JPEG
                // start-of-image marker.
                bmp.Save(ms, ImageFormat.Jpeg);
                byte[] plain = ms.ToArray();
                byte[] exif = Exif("2020:05:06 07:08:09", "Acme");
                File.WriteAllBytes(jpg, plain.Take(2).Concat(exif).Concat(plain.Skip(2)).ToArray());
            }
            // The GPS rationals give 51 + 30/60 + 36/3600 = 51.51 and 0 + 30/60 + 0/3600 = 0.5;
            // the date's colons come back as slashes.
            Assert.Equal("Dt:2020/05/06 07:08:09|Lt:51.51,Lg:0.5|Dev:Acme", EVSAPI.GetImageAttributes(jpg));
        }

        /// <summary>An APP1 Exif segment: IFD0 with Make and DateTime and a GPS IFD with 51/1 30/1 36/1 and 0/1 30/1 0/1.</summary>
        static byte[] Exif(string date, string make)
        {
            // The TIFF header "II" plus 42 declares little-endian order, which BitConverter's
            // output matches on little-endian machines; u32(ifd0) then writes IFD0's offset 8.
            List<byte> t = new List<byte>(Encoding.ASCII.GetBytes("II*\0"));
            Action<int> u16 = v => t.AddRange(BitConverter.GetBytes((ushort)v));
            Action<int> u32 = v => t.AddRange(BitConverter.GetBytes(v));
            byte[] makeBytes = Encoding.ASCII.GetBytes(make + "\0"), dateBytes = Encoding.ASCII.GetBytes(date + "\0");
            // Offsets count from the TIFF header: with "Acme" and a 19-character date, data = 8 +
            // 2 + 36 + 4 = 50, gps = 50 + 5 + 20 = 75 and gpsData = 75 + 2 + 24 + 4 = 105.
            int ifd0 = 8, data = ifd0 + 2 + 3 * 12 + 4, gps = data + makeBytes.Length + dateBytes.Length, gpsData = gps + 2 + 2 * 12 + 4;
            u32(ifd0); u16(3);
            // Each 12-byte entry is tag, type, count, offset; 272 (Make) and 306 (DateTime) are
            // ASCII strings (type 2) kept in the data area.
            u16(272); u16(2); u32(makeBytes.Length); u32(data);
            u16(306); u16(2); u32(dateBytes.Length); u32(data + makeBytes.Length);
            // Tag 0x8825 is the GPS IFD pointer, one long (type 4) holding the gps offset.
            u16(0x8825); u16(4); u32(1); u32(gps);
            u32(0);
            t.AddRange(makeBytes); t.AddRange(dateBytes);
            u16(2);
            // GPS tags 2 and 4 (latitude, longitude) each hold three rationals (type 5) of 8
            // bytes, so longitude starts 24 bytes after latitude.
            u16(2); u16(5); u32(3); u32(gpsData);
            u16(4); u16(5); u32(3); u32(gpsData + 24);
            u32(0);
            // Numerator and denominator pairs: 51/1 30/1 36/1 for latitude, then 0/1 30/1 0/1 for
            // longitude.
            foreach (int v in new[] { 51, 1, 30, 1, 36, 1, 0, 1, 30, 1, 0, 1 }) u32(v);
            byte[] body = Encoding.ASCII.GetBytes("Exif\0\0").Concat(t).ToArray();
            // The segment length is big-endian and counts its own two bytes but not the FF E1
            // marker; body is 6 + 153 = 159 bytes, so it is 161.
            return new byte[] { 0xFF, 0xE1, (byte)((body.Length + 2) >> 8), (byte)(body.Length + 2) }.Concat(body).ToArray();
        }

        [Fact]
        public void FavouriteShortcut_PointsAtTheSyncFolder()
        {
            new CreateFavouriteShortcut().Create(SyncHost.User);
            // The shortcut lands under Links in the profile folder the host set as userprofile.
            string lnk = Path.Combine(host.Root, "profile", "Links", "Sync.lnk");
            byte[] bytes = File.ReadAllBytes(lnk);
            Assert.Equal(0x4C, bytes[0]);
            // The target path must appear in the file's bytes read with the default encoding.
            Assert.Contains(PathEngine.GetBriveDorSyncExplorerPath(host.Config, SyncHost.User), Encoding.Default.GetString(bytes));
        }

        [Fact]
        public void MessageBox_ReturnsTheButtonPressed()
        {
            // The No button's protected OnClick is raised through reflection, and the modal Show
            // must then return DialogResult.No.
            Assert.Equal(DialogResult.No, Modal(() => Application.OpenForms.OfType<FrmMessagebox>().FirstOrDefault(),
                box => typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                    .Invoke(box.Controls.Find("buttonNo", true)[0], new object[] { EventArgs.Empty }),
                () => FrmMessagebox.Show("Keep the file?", "BriveDor", MessageBoxButtons.YesNo, MessageBoxIcon.Question)));
        }

        [Fact]
        public void Logs_WriteTheXmlRecordAndTheTrace()
        {
            string xml = PathEngine.GetLOGXMLFullFilePath(SyncHost.User, XMLogWriter.OperationType.SyncUp);
            XMLogWriter.Write("05/06/2020 07:08", SyncHost.User, "SyncUp", "up.log", xml);
            // The record holds user name, operation type and log file name in that sequence.
            Assert.Contains("<uname>alice</uname><optype>SyncUp</optype><logfile>up.log</logfile>", File.ReadAllText(xml.Replace('\\', '/')));
            // Calling it on a missing file is what writes the trace line checked below to the
            // user's Log/TrayTrace.txt.
            EVSAPI.GetImageAttributes(Path.Combine(host.Root, "none.jpg"));
            Assert.Contains("[INFORMATION]  Image does not exists", File.ReadAllText(host.UserDir + "Log/TrayTrace.txt"));
        }

        [Fact]
        public void Config_IsRecoveredFromItsBackupWhenBroken()
        {
            string cfg = host.UserDir + "broken.config";
            // The backup holds a valid config with Pause set, while the main file is left empty.
            File.WriteAllText(cfg + ".bak", "<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration><appSettings><add key=\"Pause\" value=\"Yes\" /></appSettings></configuration>");
            File.WriteAllText(cfg, "");
            Assert.Equal("Yes", Get(cfg, ConfigurationKey.Pause));
        }

        [Fact]
        public void Config_BrokenWithoutBackupReadsAsNoFileorKey()
        {
            string cfg = host.UserDir + "empty.config";
            File.WriteAllText(cfg, "");
            // Run on a task with a 60 s limit so a read that never returns fails the test instead
            // of stopping the run.
            System.Threading.Tasks.Task<string> read = System.Threading.Tasks.Task.Run(() => Get(cfg, ConfigurationKey.Pause));
            Assert.True(read.Wait(60000));
            Assert.Equal("NoFileorKey", read.Result);
        }

        [Fact]
        public void EncryptedKeys_AreStoredEncryptedAndReadBackPlain()
        {
            Set(host.Config, ConfigurationKey.PasswordforProxy, "s3cret");
            // The stored form must not contain the plain text, yet reading it back returns it.
            Assert.DoesNotContain("s3cret", File.ReadAllText(host.Config));
            Assert.Equal("s3cret", Get(host.Config, ConfigurationKey.PasswordforProxy));
        }

        [Fact]
        public void MissingKey_ReadsAsNoFileorKey()
        {
            Assert.Equal("NoFileorKey", Get(host.Config, ConfigurationKey.ReferenceID));
            // A missing key and a missing file give the same "NoFileorKey" answer.
            Assert.Equal("NoFileorKey", Get(host.UserDir + "absent.config", ConfigurationKey.Password));
        }
    }
}
