// Tests of 001's advanced backup screens as the host joins them (the home screen and its restore guard, the SQL, Exchange,
// mailbox, Oracle, SharePoint, System State and Hyper-V jobs), of the SQL requests' service side over the SQL Server stand-in,
// and of the set naming and dump file rules.
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Collections.Generic;
using AdvanceBackup;
using AdvanceBackup.Exchange;
using AdvanceBackup.HyperV;
using AdvanceBackup.Oracle;
using AdvanceBackup.SharePoint;
using AdvanceBackup.SQLServer;
using AdvanceBackup.SystemState;
using IDComponent.AdvanceBackup.SQL;
using IDComponent.AdvanceBackup.SQLUserDefinedTypes;
using IDComponent.TCP;
using IDComponent.Utility;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Drives the advanced backup screens and the SQL service side through their own entry points,
    /// often setting and reading private members by reflection, and checks the files they write
    /// under a per-test data root. The constructor builds that root and points the SQL host
    /// variable at a fresh copy of its description; some tests copy the Exchange or Hyper-V
    /// descriptions in the same way and point their own variables at them. Modal dialogs are
    /// answered by a Windows Forms timer that runs while the code under test pumps messages, and
    /// Answering collects the message box texts it closes. The Exchange helpers build up in order:
    /// LegacyHost prepares the host and the ExchBkp64.exe folder, then SaveLegacySet,
    /// BackedUpByTheHelper or RestoredOnTheScreen use them.
    /// </summary>
    public class AdvanceBackupTests
    {
        /// <summary>
        /// The output folder is taken from the assembly holding Util, so it is the folder the code
        /// under test is loaded from.
        /// </summary>
        static readonly string Bin = Path.GetDirectoryName(typeof(Util).Assembly.Location);
        /// <summary>
        /// Two folders above Bin; the tests expect bin/ (tool executables) and stubs/ (host
        /// descriptions) under it.
        /// </summary>
        static readonly string Repo = Path.GetFullPath(Path.Combine(Bin, "..", ".."));
        readonly string root;
        readonly AppDetails app;

        /// <summary>A fresh data root (IBLocalAppPath.txt beside the assemblies), the SQL tools beside them and a copy of the SQL Server description.</summary>
        public AdvanceBackupTests()
        {
            // A new folder per test instance, so a test never sees files left by another one.
            root = TestPaths.NewFolder("advance");
            // Written as UTF-16 (Encoding.Unicode), with a trailing "/" after the root; it is
            // overwritten each time, so it always names the root of the test that is running.
            File.WriteAllText(Path.Combine(Bin, "IBLocalAppPath.txt"), root + "/", Encoding.Unicode);
            // Copied with overwrite allowed, since every test instance repeats this step into the
            // same Bin folder.
            foreach (string exe in new[] { "IDSQLDBList.exe", "IDSQLBackup.exe" })
                File.Copy(Path.Combine(Repo, "bin", exe), Path.Combine(Bin, exe), true);
            // The SQL description is copied rather than used in place, because restores write into
            // it (SqlRestore checks a file under root/sql/drives); cp is given up to 60 seconds.
            Process.Start("cp", "-r '" + Repo + "/stubs/SQLServer' '" + root + "/sql'").WaitForExit(60000);
            // A process-wide variable, so each test in the process sees the copy made by the most
            // recent constructor.
            Environment.SetEnvironmentVariable("STUB_SQLSERVER_HOST", Path.Combine(root, "sql", "SqlServerHost.ini"));
            app = new AppDetails { AppDataPath = root, ExePath = Bin, UserName = "alice" };
        }

        /// <summary>
        /// Reads a public or non-public instance field by name; a wrong name gives a null FieldInfo
        /// and a NullReferenceException, and a wrong T an InvalidCastException.
        /// </summary>
        static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        /// <summary>
        /// Only non-public instance methods are found, and the name must not be overloaded;
        /// exceptions thrown inside come out wrapped in TargetInvocationException.
        /// </summary>
        static object Call(object o, string name, params object[] args)
        {
            return o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);
        }

        /// <summary>Runs the action, closing each message box it shows and accepting each SQL login; the texts the boxes showed.</summary>
        static List<string> Answering(Action action)
        {
            List<string> shown = new List<string>();
            // A Windows Forms timer ticks on the UI thread, so the boxes are only handled while
            // the action shows a modal dialog or otherwise pumps messages.
            using (Timer timer = new Timer { Interval = 200 })
            {
                timer.Tick += (s, e) =>
                {
                    // Each tick handles at most one form, and each branch returns at once, so the
                    // loop never goes on over OpenForms after it has changed.
                    foreach (Form f in Application.OpenForms)
                        if (f is UserControls.MessageBoxForm)
                        {
                            // The box's text is read before closing, while its child controls
                            // still exist.
                            shown.Add(Texts(f));
                            f.Close();
                            return;
                        }
                        else if (f is SQLLogin)
                        {
                            // Setting DialogResult ends the modal login dialog as if OK had been
                            // pressed; its fields are left as they are.
                            f.DialogResult = DialogResult.OK;
                            return;
                        }
                };
                timer.Start();
                // Runs synchronously inside the using block; the timer is disposed only after the
                // action has returned.
                action();
            }
            return shown;
        }

        /// <summary>
        /// Concatenates a control's text and, depth first, the texts of all its children, each
        /// preceded by a space; a box titled "Error" holding a label "Failed" gives "Error Failed",
        /// followed by its buttons' texts.
        /// </summary>
        static string Texts(Control c)
        {
            string text = c.Text;
            foreach (Control child in c.Controls)
                text += " " + Texts(child);
            return text;
        }

        /// <summary>A copy of a stand-in's folder (stubs/name) under the data root.</summary>
        string Copy(string name)
        {
            // The source folder's last name is kept, so Copy("HyperV/host") yields root/host.
            Process.Start("cp", "-r '" + Repo + "/stubs/" + name + "' '" + root + "'").WaitForExit(60000);
            return Path.Combine(root, Path.GetFileName(name));
        }

        /// <summary>
        /// For example ("IDSystemstateBkset", ".txt") gives
        /// root/IBCOMMON/alice/IDSystemstateBkset.txt, the user folder of the app's UserName.
        /// </summary>
        string SetFile(string name, string suffix)
        {
            return Path.Combine(root, "IBCOMMON", "alice", name + suffix);
        }

        [Fact]
        public void HomeScreen_ResetGoesHomeWithLocalizedHeader()
        {
            using (Form form = new Form())
            {
                // The control has to be placed on a shown form before ResetControls so that it can
                // raise Navigated.
                AdvancedBackup home = new AdvancedBackup { ApplicationDetails = app };
                form.Controls.Add(home);
                form.Show();
                NavigationEventArgs nav = null;
                // nav stays null unless ResetControls raises Navigated, and the asserts below then
                // fail with a NullReferenceException.
                home.Navigated += e => nav = e;
                home.ResetControls();
                Assert.False(nav.FromHomeScreen);
                Assert.Equal("Advanced backup / restore", nav.HeaderText);
                Assert.Equal(AdvanceScreen.Home, home.CurrentScreen);
            }
        }

        [Fact]
        public void SqlService_ListsInstancesAndDatabasesAndRefusesABadLogin()
        {
            // The instance list comes from the copied SQL description through the same dispatcher
            // that the SQL requests use.
            AdvanceBackupResponse list = SQLInstance.HandleCommand(new SQLInstanceList());
            Assert.Equal(new[] { "SQL01", "SQL01\\SQLEXPRESS" }, (string[])list.Response);

            // A successful login answers with a List of DatabaseDetail, not with a string.
            AdvanceBackupResponse login = SQLInstance.HandleCommand(new SQLLoginCommand("sa", "Secret1", "SQL01"));
            Assert.True(login.IsSuccess);
            Assert.Equal(new[] { "master", "Sales" }, ((System.Collections.Generic.List<DatabaseDetail>)login.Response).ConvertAll(d => d.Name).ToArray());

            // A wrong password is reported through IsSuccess and ErrorMessage instead of an
            // exception.
            AdvanceBackupResponse refused = SQLInstance.HandleCommand(new SQLLoginCommand("sa", "wrong", "SQL01"));
            Assert.False(refused.IsSuccess);
            Assert.Contains("Login failed", refused.ErrorMessage);
        }

        /// <summary>A dump parsed and restored under a new name into another folder (mode 5), as the restore screen sends it.</summary>
        [Fact]
        public void SqlRestore_ParsesDumpAndRestoresUnderNewName()
        {
            // The dump is a text file: header lines, a blank line, then the body that ends up as
            // the data file's content.
            string dumps = TestPaths.NewFolder("dumps");
            File.WriteAllText(Path.Combine(dumps, "[Sales].dmp"), "SQLDUMP\nDatabase=Sales\nDataFile=C:\\SQLData\\Sales.mdf\nLogFile=C:\\SQLData\\Sales_log.ldf\n\nrows of Sales");
            // Parsing keeps the brackets of the file name as the database name, "[Sales]", and
            // takes the data path from the DataFile line.
            DMPDetails dmp = (DMPDetails)SQLInstance.HandleCommand(new SQLParseDMP("sa", "Secret1", "SQL01", Path.Combine(dumps, "[Sales].dmp"))).Response;
            Assert.Equal("[Sales]", dmp.sRstDataBaseName);
            Assert.Equal("C:\\SQLData\\Sales.mdf", dmp.sRstDataPath);

            // Space-separated fields: mode 5, the quoted server, database, login and password, the
            // dump folder, the IBCOMMON folder, four output file names, then the new name
            // "[Sales2]" and its data and log folders.
            string args = "5 \"SQL01\" \"[Sales]\" \"sa\" \"Secret1\" \"" + dumps + "\" \"" + root + "\\IBCOMMON\" out.txt SQLErrorAttachFile.txt SQLAttachStatus.txt SQLTraceFile.txt \"[Sales2]\" \"C:\\Restored\" \"C:\\Restored\"";
            AdvanceBackupResponse restored = SQLInstance.HandleCommand(new SQLRestore(dmp.sDMPName, args));
            Assert.True(restored.IsSuccess);
            Assert.Equal(dmp.sDMPName, restored.Response);
            // The C:\Restored target is resolved inside the copy's drives/C folder; the new name
            // loses its brackets in the file name, and the file holds only the dump's body.
            Assert.Equal("rows of Sales", File.ReadAllText(Path.Combine(root, "sql", "drives", "C", "Restored", "Sales2.mdf")));
            // A later login with empty credentials must list the restored database, so the restore
            // is kept in the copied description.
            Assert.Contains("Sales2", ((System.Collections.Generic.List<DatabaseDetail>)SQLInstance.HandleCommand(new SQLLoginCommand("", "", "SQL01")).Response).ConvertAll(d => d.Name));
        }

        /// <summary>A selection holding a file not named [db].dmp is refused; the next, good one lists its dump once.</summary>
        [Fact]
        public void SqlRestore_RejectedSelectionThenAGoodOne_ListsTheDumpOnce()
        {
            // sales.dmp has the same content as the good file, so only its name, without brackets,
            // can make it unacceptable.
            string dumps = TestPaths.NewFolder("dumps"), good = Path.Combine(dumps, "[Sales].dmp"), bad = Path.Combine(dumps, "sales.dmp");
            File.WriteAllText(good, "SQLDUMP\nDatabase=Sales\nDataFile=C:\\SQLData\\Sales.mdf\nLogFile=C:\\SQLData\\Sales_log.ldf\n\nrows of Sales");
            File.Copy(good, bad);
            SQLServerControl sql = new SQLServerControl { ApplicationDetails = app };
            List<string> selection = null;
            using (Form form = new Form())
            using (Timer timer = new Timer { Interval = 200 })
            {
                form.Controls.Add(sql);
                timer.Tick += (s, e) =>
                {
                    // OpenForms is copied first because setting DialogResult or closing changes
                    // the collection while it is walked.
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                        if (f is SQLLogin)
                            f.DialogResult = DialogResult.OK;
                        else if (f is UserControls.LocalFileBrowseDialog)
                        {
                            // The selection is read when the timer ticks, so each Launch below
                            // receives whatever list was assigned just before it.
                            typeof(UserControls.LocalFileBrowseDialog).GetProperty("FileNames").SetValue(f, selection);
                            f.DialogResult = DialogResult.OK;
                        }
                        else if (f is UserControls.MessageBoxForm)
                            f.Close();
                };
                timer.Start();
                selection = new List<string> { good, bad };
                // The mixed selection must make Launch return false; the closing branch above
                // dismisses any message box it shows.
                Assert.False(sql.Launch(false, false));
                selection = new List<string> { good };
                Assert.True(sql.Launch(false, false));
            }

            // The service's answer to the parse request, given to each handler the control left subscribed.
            AdvanceBackupResponse parsed = SQLInstance.HandleCommand(new SQLParseDMP("sa", "Secret1", "SQL01", good));
            // Reads the private delegate behind the MessageReceived event of the TCPClientWrapper
            // singleton, so the parse reply can be delivered without a server.
            Delegate received = (Delegate)typeof(TCPClient).GetField("MessageReceived", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(TCPClientWrapper.Instance);
            // Only handlers whose target is this control are called; handlers left by other
            // controls on the singleton are not.
            foreach (Delegate handler in received.GetInvocationList())
                if (handler.Target == sql)
                    handler.DynamicInvoke(TCPClientWrapper.Instance, parsed);
            // Exactly one row may show the good path, although Launch ran twice and the reply is
            // fed to every handler the control left subscribed.
            Assert.Single(Field<UserControls.ListViewControl>(sql, "lvwRstDatabases").m_ListViewControl.Items.Cast<ListViewItem>(), item => item.Text == good);
        }

        [Fact]
        public void SqlBackup_SecondVisitCountsACheckedDatabaseOnce()
        {
            SQLServerControl sql = new SQLServerControl { ApplicationDetails = app };
            using (Form form = new Form())
            {
                form.Controls.Add(sql);
                // Both launches run inside Answering, so login dialogs and message boxes from each
                // visit are dealt with.
                Answering(() => { Assert.True(sql.Launch(true, false)); Assert.True(sql.Launch(true, false)); });
                ListView list = Field<UserControls.ListViewControl>(sql, "lvwBkpDatabases").m_ListViewControl;
                // The second column holds the size text that the size label adds up when an item
                // is checked.
                list.Items.Add("Sales").SubItems.Add("39 KB");
                list.Items[0].Checked = true;
                // With one checked item of 39 KB the label must read 39 KB; a total counted once
                // per visit would read more.
                Assert.Equal("39 KB", Field<Label>(sql, "lblBkpSizeValue").Text);
            }
        }

        /// <summary>The set is named after the server ("\" as "##") and the destination; its settings file holds the checked databases.</summary>
        [Theory]
        [InlineData(null, "IDSQLServerBkset(SQL01##SQLEXPRESS)")]
        [InlineData("rbLocalBackup", "IDSQLServerBkset(SQL01##SQLEXPRESS)[Local]")]
        [InlineData("rbBothBackup", "IDSQLServerBkset(SQL01##SQLEXPRESS)[Both]")]
        public void SqlBackupSet_SavedUnderServerAndDestinationName(string destination, string setName)
        {
            SQLServerControl sql = new SQLServerControl { ApplicationDetails = app };
            // The private fields stand for a finished login; the backslash in the server name is
            // what the set name replaces with "##".
            typeof(SQLServerControl).GetField("m_strServerName", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(sql, "SQL01\\SQLEXPRESS");
            typeof(SQLServerControl).GetField("m_strUserName", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(sql, "sa");
            typeof(SQLServerControl).GetField("util", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(sql, new Util(root, Bin));
            // With null no radio button is touched, so the default destination is kept and the
            // name has no suffix, as in the first data row.
            if (destination != null)
                Field<RadioButton>(sql, destination).Checked = true;
            Field<TextBox>(sql, "txtbox_RestoreDestination").Text = root;
            ListView list = Field<UserControls.ListViewControl>(sql, "lvwBkpDatabases").m_ListViewControl;
            // Without CheckBoxes the Checked state of an item would not be shown on the list, so
            // the checkbox mode is switched on before items are checked.
            list.CheckBoxes = true;
            list.Items.Add("master");
            list.Items.Add("Sales").Checked = true;

            // SaveBackupSet returns a bool through Call, and true means the set was saved.
            Assert.True((bool)Call(sql, "SaveBackupSet"));

            // Type 4 is the type number this set is stored with in the user's BackupSets.xml.
            Assert.Contains("Name=\"" + setName + "\" Type=\"4\"", File.ReadAllText(Path.Combine(root, "IBCOMMON", "alice", "BackupSets.xml")));
            // Read back through Util, so the test checks the stored format as Util understands it:
            // only the checked "Sales" is kept, and the local path is the restore destination
            // text.
            Hashtable content = new Util(root, Bin).GetSQLBackupsetContent("alice", setName);
            Assert.Equal(new[] { "Sales" }, (string[])content["Databases"]);
            Assert.Equal(root, content["LocalPath"]);
        }

        [Fact]
        public void SystemStateBackupSet_SavedWithItsDestination()
        {
            SystemStateControl sys = new SystemStateControl { ApplicationDetails = app };
            // A folder that does not exist yet; the save is expected to create it.
            Field<TextBox>(sys, "txtTempPathBkp").Text = Path.Combine(root, "state");

            Assert.True((bool)Call(sys, "SaveBackupSet"));

            Assert.Contains("Name=\"IDSystemstateBkset\" Type=\"3\"", File.ReadAllText(Path.Combine(root, "IBCOMMON", "alice", "BackupSets.xml")));
            // The set file is UTF-16 and holds only the destination path.
            Assert.Equal(Path.Combine(root, "state"), File.ReadAllText(SetFile("IDSystemstateBkset", ".txt"), Encoding.Unicode));
            Assert.True(Directory.Exists(Path.Combine(root, "state")));
        }

        [Fact]
        public void SystemStateBackupSet_UnwritableSetFileIsNoSave()
        {
            SystemStateControl sys = new SystemStateControl { ApplicationDetails = app };
            Field<TextBox>(sys, "txtTempPathBkp").Text = Path.Combine(root, "state");
            // A folder sits where BackupSets.xml has to be written, so writing it fails.
            Directory.CreateDirectory(Path.Combine(root, "IBCOMMON", "alice", "BackupSets.xml"));

            // A failed write must come back as false rather than as an exception.
            Assert.False((bool)Call(sys, "SaveBackupSet"));
        }

        /// <summary>The release comes from the file version of the backup client named in the registry (esebcli2, 14.x: 2010).</summary>
        [Theory]
        [InlineData("AdvanceBackup.ExchangeServer")]
        [InlineData("AdvanceBackup.ExchangeServer2007")]
        public void ExchangeVersion_DetectedFromBackupClientInRegistry(string type)
        {
            string registry = TestPaths.NewFolder("registry");
            // Mono reads its emulated registry from this folder, so the variable has to be set
            // before the Registry call below.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", registry);
            // The backup client's value under DllPaths names the dll in the repository's bin
            // folder; its file version (14.x) is what the code maps to 2010.
            Microsoft.Win32.Registry.SetValue(@"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\BackupRestore\DllPaths", "esebcli2", Path.Combine(Repo, "bin", "esebcli2.dll"));

            // Both types are created by name from the screens' assembly, and each data row runs
            // the same steps against one of them.
            object exchange = Activator.CreateInstance(typeof(AdvancedBackup).Assembly.GetType(type));
            exchange.GetType().GetField("IBLocalpath").SetValue(exchange, root);
            exchange.GetType().GetMethod("GetExchangeVersionInfo").Invoke(exchange, null);

            // The version field is a long, so the expected value is 2010L; a boxed int would not
            // be equal to it.
            Assert.Equal(2010L, exchange.GetType().GetField("sExchangeVersion").GetValue(exchange));
            // This INI is directly under the data root, not under IBCOMMON as in the next test.
            Assert.Contains("ExchVersion=2010", File.ReadAllText(Path.Combine(root, "IBWINIDRIVE.INI")));
        }

        [Fact]
        public void ExchangeUtil_WritesDestinationAndVersion()
        {
            // With a local path and 1 as the last argument, only the local destination key is
            // written, next to the version.
            ExchangeUtil.WriteDestinationAndVersion("/backups/exch", "2010", 1);
            string ini = File.ReadAllText(Path.Combine(root, "IBCOMMON", "IBWINIDRIVE.INI"));
            Assert.Contains("APIEXCHANGE_LOCAL=/backups/exch", ini);
            Assert.Contains("ExchVersion=2010", ini);
            Assert.DoesNotContain("APIEXCHANGE_ONLINE", ini);
        }

        /// <summary>The host leaves the screens only when no restore runs: the guard names the busy one.</summary>
        [Fact]
        public void RestoreGuard_NamesTheScreenWithARestoreRunning()
        {
            AdvancedBackup home = new AdvancedBackup { ApplicationDetails = app };
            bool busy = true;
            // No restore is running, so no message box may appear and the guard reports false.
            Assert.Empty(Answering(() => busy = home.IsRestoreInProgress));
            Assert.False(busy);

            // Sets the public flag on the host's Hyper-V screen child, as a running restore would.
            Field<HyperVControl>(home, "hyperVControl1").IsRestoreInProgress = true;
            List<string> shown = Answering(() => busy = home.IsRestoreInProgress);
            Assert.True(busy);
            // The first box the guard shows must name the busy screen; an empty list throws here.
            Assert.Contains("Hyper-V", shown[0]);
        }

        /// <summary>The Exchange screen for a host of the version, set to back up to a local folder (the data root).</summary>
        ExchangeServerControl ExchangeScreen(long version)
        {
            ExchangeServerControl exchange = new ExchangeServerControl { ApplicationDetails = app };
            // The version is a private long field and decides how the screen builds its trees and
            // saves sets.
            typeof(ExchangeServerControl).GetField("sExchangeVersion", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(exchange, version);
            // A Util bound to the test root and Bin, the same pair the other save tests use.
            typeof(ExchangeServerControl).GetField("util", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(exchange, new Util(root, Bin));
            // The local radio button selects the "[Local]" suffix of the set name and the
            // APIEXCHANGE_LOCAL entry.
            Field<RadioButton>(exchange, "rbLocalBackup").Checked = true;
            Field<TextBox>(exchange, "txtTempLocation").Text = root;
            return exchange;
        }

        [Fact]
        public void ExchangeBackupSet_SavesCheckedDatabasesForLocalDestination()
        {
            ExchangeServerControl exchange = ExchangeScreen(2010L);
            ListView list = Field<UserControls.ListViewControl>(exchange, "lvwExchBackup").m_ListViewControl;
            list.CheckBoxes = true;
            list.Items.Add("Mailbox Database 01").Checked = true;
            list.Items.Add("Recovery DB");
            list.Items.Add("Public Folder Database 01").Checked = true;

            Assert.True((bool)Call(exchange, "SaveBackupSet"));

            Assert.Contains("Name=\"IDExchangeBkset[Local]\" Type=\"5\"", File.ReadAllText(Path.Combine(root, "IBCOMMON", "alice", "BackupSets.xml")));
            // The checked names are joined by '\b' in list order; the unchecked Recovery DB is
            // left out.
            Assert.Equal("Mailbox Database 01\bPublic Folder Database 01", File.ReadAllText(Path.Combine(root, "IBCOMMON", "TmpExchangeBackupSet.txt")));
            Assert.Contains("APIEXCHANGE_LOCAL=" + root, File.ReadAllText(Path.Combine(root, "IBCOMMON", "IBWINIDRIVE.INI")));
        }

        /// <summary>The host description of the release (a copy of stubs/Exchange) and a folder holding ExchBkp64.exe (003) with
        /// this data root.</summary>
        string LegacyHost(string version, out string helper)
        {
            // A fresh copy per test, since ExchangeHost.ini is rewritten below and restores change
            // its drives folder.
            string host = Copy("Exchange");
            helper = Path.Combine(root, "app");
            // The copied description is written for 2010, and only that Version line is changed to
            // the requested release.
            File.WriteAllText(Path.Combine(host, "ExchangeHost.ini"), File.ReadAllText(Path.Combine(host, "ExchangeHost.ini")).Replace("Version=2010", "Version=" + version));
            Directory.CreateDirectory(Path.Combine(helper, "IBCOMMON"));
            // ExchBkp64.exe is copied with libwin32stub.so, since both files go into the helper's
            // folder.
            foreach (string f in new[] { "ExchBkp64.exe", "libwin32stub.so" })
                File.Copy(Path.Combine(Repo, "bin", f), Path.Combine(helper, f));
            // The helper folder gets its own IBLocalAppPath.txt with the same root, so the helper
            // reads the set the screen saved.
            File.WriteAllText(Path.Combine(helper, "IBLocalAppPath.txt"), root + "/", Encoding.Unicode);
            Environment.SetEnvironmentVariable("STUB_EXCHANGE_HOST", Path.Combine(host, "ExchangeHost.ini"));
            return host;
        }

        /// <summary>
        /// Keys are the annotation name, the server mapped to its '#'-terminated storage groups,
        /// and the group mapped to its '#'-terminated databases; the tree is built from them.
        /// </summary>
        static readonly Hashtable LegacyGroups = new Hashtable { { "EXCHAnnotName", "Microsoft Information Store" }, { "EXCH01", "First Storage Group#" }, { "First Storage Group", "Mailbox Database 01#Public Folder Database 01#Recovery DB#" } };

        /// <summary>Single databases of the group of three ticked and saved on the release's screen.</summary>
        void SaveLegacySet(long version, params int[] ticked)
        {
            ExchangeServerControl exchange = ExchangeScreen(version);
            // The tree is filled from LegacyGroups for server EXCH01 before anything is ticked.
            Call(exchange, "FillExchangeBackupTreeView", "EXCH01", LegacyGroups);
            foreach (int i in ticked)
                Field<TreeView>(exchange, "tvExchange").Nodes[0].Nodes[0].Nodes[0].Nodes[i].Checked = true;
            Assert.True((bool)Call(exchange, "SaveBackupSet"));
        }

        /// <summary>ExchBkp64.exe (003) backs the saved set up into dest; the storage group's folder in the backup set.</summary>
        string BackedUpByTheHelper(string helper, string dest)
        {
            // Run under mono with the helper folder as working folder, so it finds its own
            // IBLocalAppPath.txt.
            ProcessStartInfo info = new ProcessStartInfo("mono", "ExchBkp64.exe \"" + dest + "\"") { UseShellExecute = false, WorkingDirectory = helper };
            Process p = Process.Start(info);
            try
            {
                Assert.True(p.WaitForExit(60000));
            }
            finally
            {
                // A helper still running after 60 seconds is killed, so it does not outlive the
                // test.
                if (!p.HasExited) p.Kill();
            }
            // The helper writes one folder per database inside the storage group's folder under
            // this set folder.
            return Path.Combine(dest, "BriveDorExchBackupset", "First Storage Group");
        }

        /// <summary>A 2007 set of two single databases (of a group of three) saved on the screen comes back ticked on a
        /// reopened screen and is backed up by ExchBkp64.exe (003).</summary>
        [Fact]
        public void ExchangeBackupSet2007_SingleDatabasesTickedOnReopenAndBackedUpByTheHelper()
        {
            string helper;
            LegacyHost("2007", out helper);
            SaveLegacySet(2007L, 0, 1);
            ExchangeServerControl reopened = ExchangeScreen(2007L);
            Call(reopened, "FillExchangeBackupTreeView", "EXCH01", LegacyGroups);
            // SetStoredValues reads the saved set back onto the newly filled tree.
            Call(reopened, "SetStoredValues");
            // The two saved databases must be ticked and Recovery DB must not.
            Assert.Equal(new[] { true, true, false }, Field<TreeView>(reopened, "tvExchange").Nodes[0].Nodes[0].Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Checked));

            string set = BackedUpByTheHelper(helper, Path.Combine(root, "dest"));
            Assert.True(File.Exists(Path.Combine(set, "Mailbox Database 01", "MDB01.edb")));
            Assert.True(File.Exists(Path.Combine(set, "Public Folder Database 01", "PF01.edb")));
        }

        /// <summary>Saving a 2003 set records each database's mount state for ExchBkp64.exe (003), which backs up the mounted
        /// database and leaves out the dismounted one.</summary>
        [Fact]
        public void ExchangeBackupSet2003_DismountedDatabaseLeftOutByTheHelper()
        {
            string helper, host = LegacyHost("2003", out helper), ini = Path.Combine(host, "ExchangeHost.ini");
            // Marks the database whose log prefix is E01 as dismounted; the asserts below show it
            // is the public folder database.
            File.WriteAllText(ini, File.ReadAllText(ini).Replace("LogFilePrefix=E01\nMounted=True", "LogFilePrefix=E01\nMounted=False"));
            SaveLegacySet(2003L, 0, 1);

            string set = BackedUpByTheHelper(helper, Path.Combine(root, "dest"));
            Assert.Equal(File.ReadAllBytes(Path.Combine(host, "drives", "E", "ExchDB", "MDB01", "MDB01.edb")), File.ReadAllBytes(Path.Combine(set, "Mailbox Database 01", "MDB01.edb")));
            // The dismounted database gets no folder in the set; the mounted one is copied byte
            // for byte.
            Assert.False(Directory.Exists(Path.Combine(set, "Public Folder Database 01")));
        }

        /// <summary>
        /// Each pair is a database's display name and the stem of its folder and .edb file.
        /// </summary>
        static readonly string[][] LegacyDatabases = { new[] { "Mailbox Database 01", "MDB01" }, new[] { "Public Folder Database 01", "PF01" } };

        /// <summary>A backup set of the two databases of the first storage group (files holding "restored &lt;name&gt;"), both
        /// ticked on the release's restore screen and restored by ExchBkp64.exe, which the screen starts from the program
        /// folder (Application.StartupPath) in the working folder; the message the screen showed.</summary>
        string RestoredOnTheScreen(long version, string helper)
        {
            string set = Path.Combine(root, "ELMERAIDRIVEEXCHBACKUPSET");
            // The INI names the server, one storage group and its two databases; the file and log
            // paths of each database are appended in the loop.
            string ini = "[Microsoft Exchange Server]\nSNAME=EXCH01\n[BACKEDUP STORAGE GROUPS]\nNOSG=1\nSG1=First Storage Group\n[BKP INFO OF->First Storage Group]\nNODB=2\nDB1=Mailbox Database 01\nDB2=Public Folder Database 01\n";
            foreach (string[] db in LegacyDatabases)
            {
                Directory.CreateDirectory(Path.Combine(set, "First Storage Group", db[0], "Logs"));
                // Each .edb holds "restored <stem>", so after the restore the host's file shows
                // whether it was replaced.
                File.WriteAllText(Path.Combine(set, "First Storage Group", db[0], db[1] + ".edb"), "restored " + db[1]);
                ini += "[" + db[0] + "]\n" + db[0] + "->Database File Path=E:\\ExchDB\\" + db[1] + "\\" + db[1] + ".edb\n" + db[0] + "->Database LogFolder Path=E:\\ExchDB\\" + db[1] + "\\Logs\n";
            }
            File.WriteAllText(Path.Combine(set, "ExchBackupINI.ini"), ini);

            ExchangeServerControl exchange = ExchangeScreen(version);
            Field<TextBox>(exchange, "txtExchBkpDir").Text = set;
            Field<TextBox>(exchange, "txtExchTmpLoc").Text = root;
            // The array is passed to Invoke so the method's by-reference results come back in
            // read[1] (server) and read[3] (database table).
            object[] read = { set + "\\ExchBackupINI.ini", "", "", new Hashtable() };
            // The reader is called on the screen's own objExchangeServer.
            typeof(AdvancedBackup).Assembly.GetType("AdvanceBackup.ExchangeServer").GetMethod("ReadExchnageBackupIni").Invoke(Field<object>(exchange, "objExchangeServer"), read);
            // The restore tree is built from what the reader returned, the server name and the
            // table of databases.
            Call(exchange, "FillExchangeRestoreTreeView", read[1], read[3]);
            foreach (TreeNode db in Field<TreeView>(exchange, "tvExchRestore").Nodes[0].Nodes[0].Nodes[0].Nodes)
                db.Checked = true;

            string cwd = Environment.CurrentDirectory, shown = null;
            // Makes Application.StartupPath the helper folder until it is disposed in the finally
            // block.
            StartupPath startup = new StartupPath(Path.Combine(helper, "host.exe"));
            Environment.CurrentDirectory = helper;
            try
            {
                using (Timer timer = new Timer { Interval = 200 })
                {
                    timer.Tick += (s, e) =>
                    {
                        // OpenForms is copied before forms are accepted or closed; the restore
                        // steps dialog is accepted and the text of the message box is kept.
                        foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                            if (f is ExchangeRestoreSteps)
                                f.DialogResult = DialogResult.OK;
                            else if (f is UserControls.MessageBoxForm)
                            {
                                shown = Texts(f);
                                f.Close();
                            }
                    };
                    timer.Start();
                    // The click handler is called directly, as pressing the restore button would.
                    Call(exchange, "btnExchRestore_Click", null, EventArgs.Empty);
                    // Messages are pumped until a box has been shown or 120 seconds have passed;
                    // on timeout the result is null and the caller's assert fails.
                    for (Stopwatch wait = Stopwatch.StartNew(); shown == null && wait.Elapsed.TotalSeconds < 120; System.Threading.Thread.Sleep(50))
                        Application.DoEvents();
                }
            }
            finally
            {
                // The working folder and the startup path are restored even when the restore
                // throws.
                Environment.CurrentDirectory = cwd;
                startup.Dispose();
            }
            return shown;
        }

        /// <summary>Two databases of a 2007 backup set ticked on the restore screen are both put back.</summary>
        [Fact]
        public void ExchangeRestore2007_TwoDatabasesTickedOnTheScreen_BothRestored()
        {
            string helper, host = LegacyHost("2007", out helper);
            // With both databases ticked on a 2007 host, the message reports completion and both
            // host files hold the backed-up content.
            Assert.Contains("restore is complete", RestoredOnTheScreen(2007L, helper));
            foreach (string[] db in LegacyDatabases)
                Assert.Equal("restored " + db[1], File.ReadAllText(Path.Combine(host, "drives", "E", "ExchDB", db[1], db[1] + ".edb")));
        }

        /// <summary>Of two databases of a 2003 backup set ticked on the restore screen, only the dismounted one is put back
        /// (its restore information under the data root); the mounted one is left as it is.</summary>
        [Fact]
        public void ExchangeRestore2003_OnlyTheDismountedDatabaseRestored()
        {
            string helper, host = LegacyHost("2003", out helper), ini = Path.Combine(host, "ExchangeHost.ini");
            // This time the E00 database, MDB01 by the asserts, is dismounted while the public
            // folder database stays mounted.
            File.WriteAllText(ini, File.ReadAllText(ini).Replace("LogFilePrefix=E00\nMounted=True", "LogFilePrefix=E00\nMounted=False"));
            // One of the two ticked databases is not put back, and the message reports failure.
            Assert.Contains("restore failed", RestoredOnTheScreen(2003L, helper));
            Assert.Equal("restored MDB01", File.ReadAllText(Path.Combine(host, "drives", "E", "ExchDB", "MDB01", "MDB01.edb")));
            // The mounted database's file must still equal the repository's original copy.
            Assert.Equal(File.ReadAllText(Path.Combine(Repo, "stubs", "Exchange", "drives", "E", "ExchDB", "PF01", "PF01.edb")), File.ReadAllText(Path.Combine(host, "drives", "E", "ExchDB", "PF01", "PF01.edb")));
        }

        /// <summary>The restore reads the backup folder's ExchBackupINI.ini: the server and the databases backed up.</summary>
        [Fact]
        public void ExchangeRestore_ReadsTheBackupFoldersDescription()
        {
            string folder = TestPaths.NewFolder("ELMERAIDRIVEEXCHBACKUPSET");
            // CRLF line ends, and a flat "BACKEDUP Databases" section instead of storage group
            // sections.
            File.WriteAllText(Path.Combine(folder, "ExchBackupINI.ini"), "[Microsoft Exchange Server]\r\nSAName=EXCH01\r\nVSSBackup=True\r\n[BACKEDUP Databases]\r\nDB1=Mailbox Database 01\r\nDB2=Public Folder Database 01\r\nNODB=2\r\n");
            object exchange = Activator.CreateInstance(typeof(AdvancedBackup).Assembly.GetType("AdvanceBackup.ExchangeServer"));
            object[] args = { folder + "\\ExchBackupINI.ini", "", "", new Hashtable() };

            exchange.GetType().GetMethod("ReadExchnageBackupIni").Invoke(exchange, args);

            Assert.Equal("EXCH01", args[1]);
            // VSSBackup=True comes back as the key name "VSSBackup" in the third argument.
            Assert.Equal("VSSBackup", args[2]);
            // Keyed by server name, the databases come out in reverse order, DB2 before DB1, each
            // followed by '\b'.
            Assert.Equal("Public Folder Database 01\bMailbox Database 01\b", ((Hashtable)args[3])["EXCH01"]);
        }

        [Fact]
        public void MailboxTree_ListsTheMailboxsFolders()
        {
            Environment.SetEnvironmentVariable("STUB_EXCHANGE_HOST", Path.Combine(Copy("Exchange"), "ExchangeHost.ini"));
            List<string> folders = new List<string>();

            // The list is passed by ref and filled with the top-level folder names of the mailbox.
            new BrickLevel().DB_Mailboxes("EXCH01", "Mailbox Database 01", "Alice Smith", ref folders);

            Assert.Equal(new[] { "Inbox", "Sent Items" }, folders);
        }

        /// <summary>The set is named after the host string and the destination; its settings file holds the login and the databases.</summary>
        [Fact]
        public void OracleBackupSet_SavedUnderHostAndDestinationName()
        {
            OracleServerControl oracle = new OracleServerControl { ApplicationDetails = app };
            // The three private fields stand for the login the screen would otherwise ask for.
            foreach (string[] f in new[] { new[] { "hostString", "ORCL" }, new[] { "userName", "system" }, new[] { "password", "manager" } })
                typeof(OracleServerControl).GetField(f[0], BindingFlags.NonPublic | BindingFlags.Instance).SetValue(oracle, f[1]);
            Field<RadioButton>(oracle, "rbLocalBackup").Checked = true;
            Field<TextBox>(oracle, "txtOracleBackupLoc").Text = root;
            Field<UserControls.ListViewControl>(oracle, "lvwOracleBackup").m_ListViewControl.Items.Add("ORCL");

            Assert.True((bool)Call(oracle, "SaveBackupSet"));

            // The host string ORCL becomes "(ORCL_DB)" in the name, and the local destination adds
            // "[Local]"; Type 7.
            Assert.Contains("Name=\"IDOracleBkset(ORCL_DB)[Local]\" Type=\"7\"", File.ReadAllText(Path.Combine(root, "IBCOMMON", "alice", "BackupSets.xml")));
            string[] lines = File.ReadAllLines(SetFile("IDOracleBkset(ORCL_DB)[Local]", "_bkpdata.txt"), Encoding.Unicode);
            // The set file is UTF-16: server, user name, a password line, the local path, then the
            // listed databases.
            Assert.Equal(new[] { "Server=ORCL", "Username=system", "LocalPath=" + root, "ORCL" }, new[] { lines[0], lines[1], lines[3], lines[4] });
            // The third line is only required not to hold the password as typed.
            Assert.NotEqual("Password=manager", lines[2]);
        }

        /// <summary>A fully checked web application goes into the set file whole; the set names the file and its location.</summary>
        [Fact]
        public void SharePointBackupSet_SavesTheCheckedWebApplication()
        {
            SharePointControl sharePoint = new SharePointControl { ApplicationDetails = app };
            Directory.CreateDirectory(Path.Combine(root, "IBCOMMON", "alice"));
            Field<TextBox>(sharePoint, "txtLocalBackupLoc").Text = root;
            TreeView tree = Field<TreeView>(sharePoint, "trvSPBackup");
            TreeNode webApp = tree.Nodes.Add("SharePoint - 80");
            // Each node's Tag carries its SPNode type, which the save reads next to the Checked
            // state.
            webApp.Tag = new SharepointLib.SPNode { Text = "SharePoint - 80", Type = SharepointLib.SPNodeType.SPWebApp };
            webApp.Nodes.Add("http://intranet").Tag = new SharepointLib.SPNode { Text = "http://intranet", Type = SharepointLib.SPNodeType.SPWeb };
            // The web application and its only web are both checked, so the application counts as
            // fully checked.
            webApp.Checked = webApp.Nodes[0].Checked = true;

            Assert.True((bool)Call(sharePoint, "SaveBackupSet"));

            Assert.Contains("Name=\"IDSharePointBkset\" Type=\"6\"", File.ReadAllText(Path.Combine(root, "IBCOMMON", "alice", "BackupSets.xml")));
            // A fully checked application is written whole, its name followed by '#'.
            Assert.Contains("Backup=SharePoint - 80#", File.ReadAllText(Path.Combine(root, "IBCOMMON", "alice", "TempShBkupSet.ini")));
            // The set file starts with the local location and a CRLF.
            Assert.StartsWith(root + "\r\n", File.ReadAllText(SetFile("IDSharePointBkset", "_bkpdata.txt"), Encoding.Unicode));
        }

        /// <summary>Each machine is saved with its id from the host; a machine the host has not is refused.</summary>
        [Fact]
        public void HyperVBackupSet_SavesEachMachineWithItsId()
        {
            // Copy("HyperV/host") lands in root/host, and the variable points the screen at its
            // HyperVHost.ini.
            Environment.SetEnvironmentVariable("STUB_HYPERV_HOST", Path.Combine(Copy("HyperV/host"), "HyperVHost.ini"));
            HyperVControl hyperV = new HyperVControl { ApplicationDetails = app };
            Field<TextBox>(hyperV, "txtBackupLocation").Text = root;
            // The text box takes one machine name per line.
            Field<TextBox>(hyperV, "txtMachines").Text = "web01";

            Assert.True((bool)Call(hyperV, "SaveBackupSet"));
            Assert.Contains("Name=\"IDHyperVBkset[Local]\" Type=\"13\"", File.ReadAllText(Path.Combine(root, "IBCOMMON", "alice", "BackupSets.xml")));
            // After the LocalPath line, each machine is written as its name, two '\b' characters
            // and the id the host gives for it.
            Assert.Equal("LocalPath=" + root + "\r\nweb01\b\b5C1F3A8E-2B7D-4E61-9A0C-7D2E8F4B1A63", File.ReadAllText(SetFile("IDHyperVBkset[Local]", "_bkpdata.txt"), Encoding.Unicode));

            // web01 is known to the host but db99 is not.
            Field<TextBox>(hyperV, "txtMachines").Text = "web01\r\ndb99";
            bool saved = true;
            // The first message box must name the unknown machine, and the save must then report
            // false.
            Assert.Contains("db99", Answering(() => saved = (bool)Call(hyperV, "SaveBackupSet"))[0]);
            Assert.False(saved);
        }

        /// <summary>The helper runs a program (its path may come quoted) and returns when it has exited.</summary>
        [Fact]
        public void ExchangeUtil_RunsTheProgramToItsEnd()
        {
            string done = Path.Combine(root, "done.txt");
            // The program path comes in quotes and must still be run; sh sleeps one second before
            // writing the file.
            ExchangeUtil.ShellExecuteforSQlExchange("\"/bin/sh\"", "-c \"sleep 1; echo ok > '" + done + "'\"");
            // Reading straight after the call works only if it waited for the program to exit;
            // echo adds the trailing newline.
            Assert.Equal("ok\n", File.ReadAllText(done));
        }
    }
}
