// Test host for 011_Sync: a made folder as the program folder (Application.StartupPath), its data root, the engine's store,
// the engine stand-in beside the "exe" and the stand-in web server (stubs/WebServer) on the port the resource URLs name.
using System;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Sync;

namespace Tests
{
    /// <summary>
    /// One instance is shared by every test of a class that takes it as a class fixture, so the
    /// config file, store, environment variables and web server set up here persist from test to
    /// test.
    /// </summary>
    public class SyncHost : IDisposable
    {
        public const string User = "alice";
        public readonly string Root, App, DataRoot, UserDir, Store, WebLog, Config;
        readonly Process web;
        readonly StartupPath startup;

        public SyncHost()
        {
            Root = TestPaths.NewFolder("sync");
            App = Path.Combine(Root, "app");
            // DataRoot ends in "/" because the user folder and its files are built by plain string
            // concatenation onto it.
            DataRoot = Path.Combine(Root, "data") + "/";
            UserDir = DataRoot + "IBCOMMON/" + User + "/";
            Store = Path.Combine(Root, "store");
            WebLog = Path.Combine(Root, "web.log");
            Directory.CreateDirectory(App);
            Directory.CreateDirectory(UserDir);
            Directory.CreateDirectory(Store);
            startup = new StartupPath(Path.Combine(App, "host.exe"));
            // The program files come from a bin folder two levels above the folder holding the
            // test assembly.
            string repoBin = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(SyncHost).Assembly.Location), "..", "..", "bin"));
            File.Copy(Path.Combine(repoBin, "idevsutil_dedup.exe"), Path.Combine(App, "idevsutil_dedup.exe"));
            // Written as UTF-16 (Encoding.Unicode); the engine's paths derive from this file, so
            // it and the environment variables must be in place before Config is computed below.
            File.WriteAllText(Path.Combine(App, "IBLocalAppPath.txt"), DataRoot, Encoding.Unicode);
            File.WriteAllText(UserDir + User + ".txt", "pw", Encoding.Unicode);
            Environment.SetEnvironmentVariable("IDEVSUTIL_STORE", Store);
            Environment.SetEnvironmentVariable("userprofile", Path.Combine(Root, "profile"));
            Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", Path.Combine(Root, "profile", "Desktop"));
            Config = PathEngine.GetSyncConfigFullFilePath(User);
            web = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(repoBin, "WebServer.exe") + "\" 8480 --log \"" + WebLog + "\"") { UseShellExecute = false, RedirectStandardOutput = true });
            // Polls up to 100 times at 100 ms (about 10 s) until a TCP connect to port 8480
            // succeeds; if it never does, the constructor still returns without an error.
            for (int i = 0; i < 100; i++)
            {
                try { new TcpClient("127.0.0.1", 8480).Close(); break; }
                catch (SocketException) { Thread.Sleep(100); }
            }
        }

        public string WebRequests()
        {
            // Returns an empty string until the server has written its log.
            return File.Exists(WebLog) ? File.ReadAllText(WebLog) : "";
        }

        public void Dispose()
        {
            // Kill can throw if the process has already exited; that is ignored so the startup
            // path is still disposed.
            try { web.Kill(); } catch (Exception) { }
            startup.Dispose();
        }
    }
}
