// Remote management of the service (007 RemoteManage over RemoteManagement): console writes, logs, settings, locks, channel.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using IDComponent.Utility;
using RemoteManagement.Channels;
using RemoteManagement.RemoteManageUtil;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The service's types are mostly non-public, so the tests reach them by name through
    /// reflection (New, Call, GetType) on the service assembly.
    /// </summary>
    public class RemoteManagementTests
    {
        /// <summary>
        /// A public type whose only use here is to locate the service assembly.
        /// </summary>
        static readonly Assembly Service = typeof(BrimeRel.RemoteManage.StringExtensions).Assembly;

        // A data root (ending with '/') with the common INI naming the profile "prof" of the account "alice".
        static string NewRoot()
        {
            // A fresh folder for each test, ending with '/' so the concatenated paths below work.
            string root = TestPaths.NewFolder("rm") + "/";
            new Util(root, root).WriteUserProfile(root + "IBCOMMON\\", "IBWINIDRIVE.INI", "ELMERAIDRIVE", "UserName", "alice");
            return root;
        }

        static object New(string type, params object[] args)
        {
            // Builds BrimeRel.RemoteManage.<type>, including non-public constructors. An unknown
            // name makes GetType return null, and CreateInstance then throws.
            return Activator.CreateInstance(Service.GetType("BrimeRel.RemoteManage." + type), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args, null);
        }

        static object Call(object target, string method, params object[] args)
        {
            // Finds the method by name alone, so an overloaded name throws
            // AmbiguousMatchException. Exceptions inside the method arrive wrapped in
            // TargetInvocationException.
            return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, args);
        }

        static string Read(string path)
        {
            // Paths are built with backslashes, as the service writes them, and turned into '/'
            // for the Unix file system.
            return File.ReadAllText(path.Replace('\\', '/'));
        }

        [Fact]
        public void ScheduleWrittenFromTheConsoleLandsInTheScheduleDataFile()
        {
            string root = NewRoot();
            // The same path serves as both roots, with a final false flag.
            object request = New("RequestProcess", root, root, false);
            // The item carries no uname; the record must take it from Username, so "alice" shows
            // up in the file.
            Call(request, "ParseRequest", new WebManageDataDetails { Username = "alice", ProfileName = "prof", DataType = ChannelType.SCHEDULER, Data = "<item bksetname=\"Default BackupSet_prof\" freq=\"1234567\" nxttrftime=\"10:30:00\" email=\"a@b\"/>" });
            string sch = Read(root + "IBCOMMON/schdata.txt");
            Assert.Contains("bksetname=\"Default BackupSet_prof\"", sch);
            Assert.Contains("uname=\"alice\"", sch);
            Assert.Contains("10:30:00", sch);
        }

        [Fact]
        public void BackupSetWrittenFromTheConsoleLandsInTheBackupSetXmlAndContent()
        {
            string root = NewRoot();
            object request = New("RequestProcess", root, root, false);
            // A header line naming the set, then one item per line after Environment.NewLine.
            Call(request, "ParseRequest", new WebManageDataDetails { Username = "alice", ProfileName = "prof", DataType = ChannelType.BKPSET, Data = "<backupsetname=\"LocalBackupSet_prof\"/>" + Environment.NewLine + "/data/a/" });
            Assert.Contains("Name=\"LocalBackupSet_prof\" Type=\"8\"", Read(root + "IBCOMMON/alice/BackupSets.xml"));
            List<string> items = new List<string>();
            new Util(root, root).ReadBackupSetContent("LocalBackupSet_prof", "alice", ref items);
            Assert.Equal(new[] { "/data/a/" }, items);
        }

        [Fact]
        public void LogRequestReadsTheSessionLogAndNothingOutsideIt()
        {
            string root = NewRoot();
            Directory.CreateDirectory(root + "IBCOMMON/prof/Session/Backup");
            File.WriteAllText(root + "IBCOMMON/prof/Session/Backup/l1.txt", "files: 3\r\n", Encoding.Unicode);
            // A file in the profile folder, two levels above the backup session logs.
            File.WriteAllText(root + "IBCOMMON/prof/secret.txt", "secret", Encoding.Unicode);
            object logs = New("LogviewProcess", root, root);
            // A name inside Session/Backup returns that log's text unchanged, in the UTF-16 it was
            // written in.
            Assert.Equal("files: 3\r\n", Call(logs, "ReadLogfile", "<item filename=\"l1.txt\" operation=\"backup\"/>", "prof"));
            // A name that climbs out of the session folder gets the empty reply item instead of
            // the file.
            Assert.Equal("<item cmd=\"empty\"/>", Call(logs, "ReadLogfile", "<item filename=\"../../secret.txt\" operation=\"backup\"/>", "prof"));
        }

        [Fact]
        public void PropagatedArchiveCleanupWritesTheOneNewerValue()
        {
            string root = NewRoot();
            Util util = new Util(root, root);
            // Both stored times are 150, between the incoming times: arch_cleanup_checked is newer
            // (200), while freq_days and freq_percent are older (100).
            util.WriteUserProfile(root + "IBCOMMON\\prof\\", "remotemanage.ini", "config", "freq_days_alice", "150");
            util.WriteUserProfile(root + "IBCOMMON\\prof\\", "remotemanage.ini", "config", "freq_percent_alice", "150");
            object request = New("RequestProcess", root, root, false);
            Newtonsoft.Json.Linq.JArray content = Newtonsoft.Json.Linq.JArray.Parse("[{\"arch_cleanup_checked\":{\"value\":\"1\",\"time\":\"200\"},\"freq_days\":{\"value\":\"30\",\"time\":\"100\"},\"freq_percent\":{\"value\":\"5\",\"time\":\"100\"}}]");
            Call(request, "ParseJsonArchivecleanup", "alice", "prof", content, true);
            string value = string.Empty;
            // The one newer value, arch_cleanup_checked = "1", must show up as AUTOSYNC in the
            // account's server INI.
            util.ReadUserProfile(root + "IBCOMMON\\alice\\", "IBWINSERVER.INI", "ELMERAIDRIVE", "AUTOSYNC", ref value);
            Assert.Equal("1", value);
        }

        [Fact]
        public void PropagatedBackupSetAfterAMacSetIsStillApplied()
        {
            string root = NewRoot();
            object request = New("RequestProcess", root, root, false);
            // Two entries: a "_mac" set with empty content, then the default set whose value is a
            // JSON string listing one path, with time 100.
            Newtonsoft.Json.Linq.JArray content = Newtonsoft.Json.Linq.JArray.Parse("[{\"bkpsetname\":\"Default BackupSet_mac\",\"bkpcontent\":\"{}\"},{\"bkpsetname\":\"Default BackupSet\",\"bkpcontent\":\"{\\\"value\\\":\\\"[{\\\\\\\"path\\\\\\\":\\\\\\\"/data/a/\\\\\\\"}]\\\",\\\"time\\\":\\\"100\\\"}\"}]");
            Call(request, "ParseJsonBkpsetData", new WebManageDataDetails { Username = "alice", ProfileName = "prof", DataType = ChannelType.Backupset, Data = "Default BackupSet", content = content, IsPropData = true });
            string value = string.Empty;
            // A time of "100" recorded for the account's default set shows that the second entry
            // was applied after the first.
            new Util(root, root).ReadUserProfile(root + "IBCOMMON\\prof\\", "remotemanage.ini", "backupset", "Default BackupSet_alice", ref value);
            Assert.Equal("100", value);
        }

        [Fact]
        public void RestoreRequestWithoutTheSnapshotFlagIsNotReportedAsStarted()
        {
            string root = NewRoot();
            object restore = New("RestoreProcess", root, root);
            // The content has a path and a target but no snapshot flag, so no answer object comes
            // back.
            object answer = Call(restore, "ProcessJsonRestoreRequest", new WebsockRequest { username = "alice", profilename = "prof", channeltype = ChannelType.restore, JObjectContent = Newtonsoft.Json.Linq.JObject.Parse("{\"content\":\"/data/a\",\"path\":\"/tmp/r\"}") });
            Assert.Null(answer);
        }

        [Fact]
        public void LatestLogsAreWellFormedXmlForASetNameWithAnAmpersand()
        {
            string root = NewRoot();
            Directory.CreateDirectory(root + "IBCOMMON/prof/Session/LOGXML");
            // Dated now in the service's own format and the invariant culture, so the record is
            // recent. The set name is stored escaped as "Docs &amp; Pics".
            File.WriteAllText(root + "IBCOMMON/prof/Session/LOGXML/l.xml", "<records><record><DateTime>" + DateTime.Now.ToString(Util.LOG_DATETIME_FORMAT, System.Globalization.CultureInfo.InvariantCulture) + "</DateTime><optype>Backup</optype><bkpset>Docs &amp; Pics</bkpset><uname>alice</uname><logfile>l1.txt</logfile></record></records>");
            object logs = New("LogviewProcess", root, root);
            string items = (string)Call(logs, "ReadLatestLogs", "alice", "prof", 30);
            // Items come back as sibling elements, so they are wrapped in one root before parsing.
            // Parsing fails if the ampersand is left raw, and the attribute must read back as
            // "Docs & Pics".
            Assert.Equal("Docs & Pics", System.Xml.Linq.XElement.Parse("<r>" + items + "</r>").Element("item").Attribute("backupsetname").Value);
        }

        [Fact]
        public void TreeNodeNamesGoIntoJsonAsTheyAre()
        {
            string dir = TestPaths.NewFolder("tree");
            Directory.CreateDirectory(dir + "/Docs & Pics");
            // GetChildren is public and static, so it is invoked with a null target.
            Newtonsoft.Json.Linq.JArray children = (Newtonsoft.Json.Linq.JArray)Service.GetType("BrimeRel.RemoteManage.TreeviewProcess").GetMethod("GetChildren").Invoke(null, new object[] { dir, Environment.UserName });
            // The JSON holds the folder name as it is, ampersand included, since JSON needs no XML
            // escaping.
            Assert.Equal("Docs & Pics", (string)children[0]["path"]);
        }

        [Fact]
        public void JsonSettingsMapToTheirIniKeysUnlessLocked()
        {
            string root = NewRoot();
            Util util = new Util(root, root);
            object settings = New("SettingsReadWrite", root, root);
            // chk_cdp maps to CDPCHECKED and slide_throttle to BANDWIDTH in the common INI. The
            // three false flags are passed the same on both calls.
            Call(settings, "WriteJsontoINI", new Dictionary<string, string> { { "chk_cdp", "1" }, { "slide_throttle", "40" }, { "chk_optcpu", "1" } }, "alice", "prof", false, false, false);
            string value = string.Empty;
            util.ReadUserProfile(root + "IBCOMMON\\", "IBWINIDRIVE.INI", "ELMERAIDRIVE", "CDPCHECKED", ref value);
            Assert.Equal("1", value);
            util.ReadUserProfile(root + "IBCOMMON\\", "IBWINIDRIVE.INI", "ELMERAIDRIVE", "BANDWIDTH", ref value);
            Assert.Equal("40", value);
            // The account's server INI is checked too: DEDUPCHECKED reads "0" after this write.
            util.ReadUserProfile(root + "IBCOMMON\\alice\\", "IBWINSERVER.INI", "ELMERAIDRIVE", "DEDUPCHECKED", ref value);
            Assert.Equal("0", value);
            // Round trip: reading the INI back as JSON gives chk_cdp "1" again.
            Assert.Equal("1", (string)((Newtonsoft.Json.Linq.JObject)Call(settings, "ConvertAllINIvalueToJson", "alice", "prof"))["chk_cdp"]);

            // bit 0 (chk_cdp) locked by the console: the key is left as it is
            util.WriteFile(root + "IBCOMMON\\alice\\", "adminall", "1", Encoding.UTF8);
            Call(settings, "WriteJsontoINI", new Dictionary<string, string> { { "chk_cdp", "0" } }, "alice", "prof", false, false, false);
            util.ReadUserProfile(root + "IBCOMMON\\", "IBWINIDRIVE.INI", "ELMERAIDRIVE", "CDPCHECKED", ref value);
            Assert.Equal("1", value);
        }

        [Fact]
        public void LockBitsMatchTheContextMenuAndShortStringsArePadded()
        {
            // The bit index the context-menu action reads for the default set.
            Assert.Equal(7, RemoteUtil.LockBitInfo["Default BackupSet"]);
            // An empty lock string comes back padded to 13 zeros.
            Assert.Equal("0000000000000", RemoteUtil.CheckLockBitIndex("", "lfreq"));
            // An account with no lock file still gets a 23-character settings string.
            Assert.Equal(23, new Util(NewRoot(), "").GetRemoteManageLockSettings("nobody").Length);
        }

        [Fact]
        public void ChannelHandsConsoleDataToTheServiceAndAnswersRequests()
        {
            // A random port in 18700–18899 makes clashes with other runs less likely.
            int port = 18700 + new Random().Next(200);
            // This listener plays the console on the loopback address and answers the channel's
            // /poll and /send calls.
            HttpListener console = new HttpListener();
            console.Prefixes.Add("http://127.0.0.1:" + port + "/");
            console.Start();
            List<string> posts = new List<string>();
            bool polled = false;
            new Thread(() =>
            {
                while (console.IsListening)
                {
                    HttpListenerContext ctx;
                    // GetContext throws once the listener is stopped, which ends the thread.
                    try { ctx = console.GetContext(); } catch { return; }
                    string body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
                    string answer = "OK";
                    if (ctx.Request.Url.AbsolutePath.EndsWith("/poll"))
                    {
                        // The first poll hands over one data message and one request with id 7;
                        // later polls return no messages.
                        answer = polled ? "{\"messages\":[]}" : "{\"messages\":[{\"kind\":\"data\",\"type\":\"SCHEDULER\",\"data\":\"<item freq=\\\"Hourly\\\"/>\"},{\"id\":\"7\",\"kind\":\"request\",\"type\":\"Log\",\"data\":\"<item cmd=\\\"getsystime\\\"/>\"}]}";
                        polled = true;
                    }
                    else if (ctx.Request.Url.AbsolutePath.EndsWith("/send"))
                    {
                        // Bodies are URL-decoded before they are stored, and the list is locked
                        // because the test thread reads it.
                        lock (posts) posts.Add(WebUtility.UrlDecode(body));
                    }
                    byte[] bytes = Encoding.UTF8.GetBytes(answer);
                    ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    ctx.Response.Close();
                }
            }) { IsBackground = true }.Start();

            WebManageDataDetails received = null;
            // ServerIP carries host and port together.
            ConnectedChannels channel = new ConnectedChannels(new ChannelParams { ServerIP = "127.0.0.1:" + port, Username = "alice", UsernameforChannel = "alice", ProfileName = "prof", AppPath = "", ExePath = "" }, true);
            channel.DataReceived += d => received = d;
            // The string returned here is what the channel posts back to the console as the reply
            // to the request.
            channel.WebsockRequestReceived += r => "answer to " + r.request;
            // Waits up to 100 × 100 ms = 10 s for both the data and a posted reply.
            for (int i = 0; i < 100 && (received == null || posts.Count == 0); i++) Thread.Sleep(100);
            channel.StopAllChannels(false);
            console.Stop();

            // The type string "SCHEDULER" from the console maps to ChannelType.Scheduler, and the
            // data arrives with its JSON escapes removed.
            Assert.Equal(ChannelType.Scheduler, received.DataType);
            Assert.Equal("<item freq=\"Hourly\"/>", received.Data);
            // The reply carries the request's id (7) and the handler's answer built from the
            // request text.
            Assert.Contains(posts, p => p.Contains("reply=7") && p.Contains("data=answer to <item cmd=\"getsystime\"/>"));
        }
    }
}
