// Tests of 001's advanced backup screens as the host joins them (the home screen, the SQL, System State and Exchange jobs),
// of the SQL requests' service side over the SQL Server stand-in, and of the set naming and dump file rules.
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using AdvanceBackup;
using AdvanceBackup.Exchange;
using AdvanceBackup.SQLServer;
using AdvanceBackup.SystemState;
using IDComponent.AdvanceBackup.SQL;
using IDComponent.AdvanceBackup.SQLUserDefinedTypes;
using IDComponent.TCP;
using IDComponent.Utility;
using Xunit;

namespace Tests
{
    public class AdvanceBackupTests
    {
        static readonly string Bin = Path.GetDirectoryName(typeof(Util).Assembly.Location);
        static readonly string Repo = Path.GetFullPath(Path.Combine(Bin, "..", ".."));
        readonly string root;
        readonly AppDetails app;

        /// <summary>A fresh data root (IBLocalAppPath.txt beside the assemblies), the SQL tools beside them and a copy of the SQL Server description.</summary>
        public AdvanceBackupTests()
        {
            root = TestPaths.NewFolder("advance");
            File.WriteAllText(Path.Combine(Bin, "IBLocalAppPath.txt"), root + "/", Encoding.Unicode);
            foreach (string exe in new[] { "IDSQLDBList.exe", "IDSQLBackup.exe" })
                File.Copy(Path.Combine(Repo, "bin", exe), Path.Combine(Bin, exe), true);
            Process.Start("cp", "-r '" + Repo + "/stubs/SQLServer' '" + root + "/sql'").WaitForExit();
            Environment.SetEnvironmentVariable("STUB_SQLSERVER_HOST", Path.Combine(root, "sql", "SqlServerHost.ini"));
            app = new AppDetails { AppDataPath = root, ExePath = Bin, UserName = "alice" };
        }

        static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        static object Call(object o, string name, params object[] args)
        {
            return o.GetType().GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(o, args);
        }

        string SetFile(string name, string suffix)
        {
            return Path.Combine(root, "IBCOMMON", "alice", name + suffix);
        }

        [Fact]
        public void HomeScreen_ResetGoesHomeWithLocalizedHeader()
        {
            using (Form form = new Form())
            {
                AdvancedBackup home = new AdvancedBackup { ApplicationDetails = app };
                form.Controls.Add(home);
                form.Show();
                NavigationEventArgs nav = null;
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
            AdvanceBackupResponse list = SQLInstance.HandleCommand(new SQLInstanceList());
            Assert.Equal(new[] { "SQL01", "SQL01\\SQLEXPRESS" }, (string[])list.Response);

            AdvanceBackupResponse login = SQLInstance.HandleCommand(new SQLLoginCommand("sa", "Secret1", "SQL01"));
            Assert.True(login.IsSuccess);
            Assert.Equal(new[] { "master", "Sales" }, ((System.Collections.Generic.List<DatabaseDetail>)login.Response).ConvertAll(d => d.Name).ToArray());

            AdvanceBackupResponse refused = SQLInstance.HandleCommand(new SQLLoginCommand("sa", "wrong", "SQL01"));
            Assert.False(refused.IsSuccess);
            Assert.Contains("Login failed", refused.ErrorMessage);
        }

        /// <summary>A dump parsed and restored under a new name into another folder (mode 5), as the restore screen sends it.</summary>
        [Fact]
        public void SqlRestore_ParsesDumpAndRestoresUnderNewName()
        {
            string dumps = TestPaths.NewFolder("dumps");
            File.WriteAllText(Path.Combine(dumps, "[Sales].dmp"), "SQLDUMP\nDatabase=Sales\nDataFile=C:\\SQLData\\Sales.mdf\nLogFile=C:\\SQLData\\Sales_log.ldf\n\nrows of Sales");
            DMPDetails dmp = (DMPDetails)SQLInstance.HandleCommand(new SQLParseDMP("sa", "Secret1", "SQL01", Path.Combine(dumps, "[Sales].dmp"))).Response;
            Assert.Equal("[Sales]", dmp.sRstDataBaseName);
            Assert.Equal("C:\\SQLData\\Sales.mdf", dmp.sRstDataPath);

            string args = "5 \"SQL01\" \"[Sales]\" \"sa\" \"Secret1\" \"" + dumps + "\" \"" + root + "\\IBCOMMON\" out.txt SQLErrorAttachFile.txt SQLAttachStatus.txt SQLTraceFile.txt \"[Sales2]\" \"C:\\Restored\" \"C:\\Restored\"";
            AdvanceBackupResponse restored = SQLInstance.HandleCommand(new SQLRestore(dmp.sDMPName, args));
            Assert.True(restored.IsSuccess);
            Assert.Equal(dmp.sDMPName, restored.Response);
            Assert.Equal("rows of Sales", File.ReadAllText(Path.Combine(root, "sql", "drives", "C", "Restored", "Sales2.mdf")));
            Assert.Contains("Sales2", ((System.Collections.Generic.List<DatabaseDetail>)SQLInstance.HandleCommand(new SQLLoginCommand("", "", "SQL01")).Response).ConvertAll(d => d.Name));
        }

        /// <summary>The set is named after the server ("\" as "##") and the destination; its settings file holds the checked databases.</summary>
        [Theory]
        [InlineData(null, "IDSQLServerBkset(SQL01##SQLEXPRESS)")]
        [InlineData("rbLocalBackup", "IDSQLServerBkset(SQL01##SQLEXPRESS)[Local]")]
        [InlineData("rbBothBackup", "IDSQLServerBkset(SQL01##SQLEXPRESS)[Both]")]
        public void SqlBackupSet_SavedUnderServerAndDestinationName(string destination, string setName)
        {
            SQLServerControl sql = new SQLServerControl { ApplicationDetails = app };
            typeof(SQLServerControl).GetField("m_strServerName", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(sql, "SQL01\\SQLEXPRESS");
            typeof(SQLServerControl).GetField("m_strUserName", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(sql, "sa");
            typeof(SQLServerControl).GetField("util", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(sql, new Util(root, Bin));
            if (destination != null)
                Field<RadioButton>(sql, destination).Checked = true;
            Field<TextBox>(sql, "txtbox_RestoreDestination").Text = root;
            ListView list = Field<UserControls.ListViewControl>(sql, "lvwBkpDatabases").m_ListViewControl;
            list.CheckBoxes = true;
            list.Items.Add("master");
            list.Items.Add("Sales").Checked = true;

            Assert.True((bool)Call(sql, "SaveBackupSet"));

            Assert.Contains("Name=\"" + setName + "\" Type=\"4\"", File.ReadAllText(Path.Combine(root, "IBCOMMON", "alice", "BackupSets.xml")));
            Hashtable content = new Util(root, Bin).GetSQLBackupsetContent("alice", setName);
            Assert.Equal(new[] { "Sales" }, (string[])content["Databases"]);
            Assert.Equal(root, content["LocalPath"]);
        }

        [Fact]
        public void SystemStateBackupSet_SavedWithItsDestination()
        {
            SystemStateControl sys = new SystemStateControl { ApplicationDetails = app };
            Field<TextBox>(sys, "txtTempPathBkp").Text = Path.Combine(root, "state");

            Assert.True((bool)Call(sys, "SaveBackupSet"));

            Assert.Contains("Name=\"IDSystemstateBkset\" Type=\"3\"", File.ReadAllText(Path.Combine(root, "IBCOMMON", "alice", "BackupSets.xml")));
            Assert.Equal(Path.Combine(root, "state"), File.ReadAllText(SetFile("IDSystemstateBkset", ".txt"), Encoding.Unicode));
            Assert.True(Directory.Exists(Path.Combine(root, "state")));
        }

        /// <summary>The release comes from the file version of the backup client named in the registry (esebcli2, 14.x: 2010).</summary>
        [Fact]
        public void ExchangeVersion_DetectedFromBackupClientInRegistry()
        {
            string registry = TestPaths.NewFolder("registry");
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", registry);
            Microsoft.Win32.Registry.SetValue(@"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Control\BackupRestore\DllPaths", "esebcli2", Path.Combine(Repo, "bin", "esebcli2.dll"));

            object exchange = Activator.CreateInstance(typeof(AdvancedBackup).Assembly.GetType("AdvanceBackup.ExchangeServer"));
            exchange.GetType().GetMethod("GetExchangeVersionInfo").Invoke(exchange, null);

            Assert.Equal(2010L, exchange.GetType().GetField("sExchangeVersion").GetValue(exchange));
            Assert.Contains("ExchVersion=2010", File.ReadAllText(Path.Combine(root, "IBWINIDRIVE.INI")));
        }

        [Fact]
        public void ExchangeUtil_WritesDestinationAndVersion()
        {
            ExchangeUtil.WriteDestinationAndVersion("/backups/exch", "2010", 1);
            string ini = File.ReadAllText(Path.Combine(root, "IBCOMMON", "IBWINIDRIVE.INI"));
            Assert.Contains("APIEXCHANGE_LOCAL=/backups/exch", ini);
            Assert.Contains("ExchVersion=2010", ini);
            Assert.DoesNotContain("APIEXCHANGE_ONLINE", ini);
        }
    }
}
