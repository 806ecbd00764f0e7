// Stand-in for the sync engine id_sync.exe that the tray starts as "id_sync.exe <account>". It listens on the pipe
// SyncReceiver<profile>2 for the tray's commands (TBIPC101 pause, 102 resume, 103 sync folder changed, 104 exit,
// 105 hello) and writes status codes to the tray's pipe SyncReceiver<profile>: "1011||n" for the n files found in the
// sync folder of the user's sync config, then "1014" (up to date); the files reported are the tray's recent files
// (RecentList in the account's SyncRecentList_<Windows user>.config). Every command received is printed.
using System;
using System.IO;
using System.Linq;
using System.Threading;
using CSNamedPipeClient;
using IDComponent.NamedPipes;

namespace IdSyncStandIn
{
    static class Program
    {
        static NativeNamedPipeClient toTray;
        static string user;
        static bool paused;
        static readonly ManualResetEvent exit = new ManualResetEvent(false);

        static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.Error.WriteLine("usage: id_sync.exe USER");
                return 1;
            }
            user = args[0];
            // The pipes are the profile's, named as the trays name them (the account can change under a running tray).
            string profile = IDComponent.Utility.Util.CurrentUser(IDComponent.Utility.Util.GetLocalPath());
            toTray = new NativeNamedPipeClient { PipeName = @"\\.\pipe\SyncReceiver" + profile };
            NamedPipe commands = new NamedPipe { PipeName = @"\\.\pipe\SyncReceiver" + profile + "2" };
            commands.DataReceived += OnCommand;
            commands.Start();
            ReportFolder();
            exit.WaitOne();
            commands.Stop();
            return 0;
        }

        static void OnCommand(string message)
        {
            string command = message.Trim('\0', ' ', '\r', '\n');
            Console.WriteLine("command " + command);
            switch (command)
            {
                case "TBIPC101":
                    paused = true;
                    break;
                case "TBIPC102":
                    paused = false;
                    ReportFolder();
                    break;
                case "TBIPC103":
                case "TBIPC105":
                    ReportFolder();
                    break;
                case "TBIPC104":
                    exit.Set();
                    break;
            }
        }

        /// <summary>
        /// Counts the files of the sync folder and tells the tray; they become the recent files, synced up.
        /// </summary>
        static void ReportFolder()
        {
            if (paused) return;
            string folder = string.Empty;
            try
            {
                folder = Sync.UserSettingsReaderWriter.GetConfigurationValue(Sync.PathEngine.GetSyncConfigFullFilePath(user), Sync.ConfigurationKey.SyncFolderPath);
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("no sync config: " + ex.Message);
            }
            string[] files = new string[0];
            if (!string.IsNullOrEmpty(folder) && Directory.Exists(folder))
                files = Directory.GetFiles(folder, "*", SearchOption.AllDirectories);
            if (files.Length > 0)
            {
                // As the tray reads them: "\docs\a.txt|1" (path in the sync folder, 1 synced up), joined by "/".
                string recent = string.Join("/", files.Select(f => f.Substring(folder.TrimEnd('/', '\\').Length).Replace('/', '\\') + "|1"));
                Sync.UserSettingsReaderWriter.SetConfigurationValue(Sync.PathEngine.GetSyncRecentListFullFilePath(user), Sync.ConfigurationKey.RecentList, recent);
                Send("1011||" + files.Length);
            }
            Send("1014");
        }

        static void Send(string status)
        {
            bool sent = toTray.SendMessage(status);
            Console.WriteLine((sent ? "sent " : "not sent ") + status);
        }
    }
}
