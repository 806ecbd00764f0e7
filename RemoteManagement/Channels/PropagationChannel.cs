// Polls the console for the settings it propagates to a user's machines while a browser is attached; new text is
// raised as PropagationDataReceived.
using System;
using System.Collections.Generic;
using System.Threading;
using RemoteManagement.RemoteManageUtil;

namespace RemoteManagement.Channels
{
    /// <summary>
    /// Polls one console address for a user's propagated settings on a background thread and raises
    /// only text that differs from the previous answer; setting Stop ends the loop after its
    /// current wait.
    /// </summary>
    public class PropagationChannel
    {
        public delegate void PropagationDataReceivedHandler(string username, string data, bool forceupdate);
        public event PropagationDataReceivedHandler PropagationDataReceived;

        /// <summary>Set to end the polling.</summary>
        public bool Stop { get; set; }

        private readonly string username;
        private readonly string usernameForChannel;
        private readonly string appPath;
        private readonly string exePath;
        public int PollIntervalMs = 30000;

        public PropagationChannel(string username, string usernameforchannel, string apppath, string exepath)
        {
            this.username = username;
            this.usernameForChannel = usernameforchannel;
            this.appPath = apppath;
            this.exePath = exepath;
        }

        public void StartPollingThread(string serverIPPort, ServerTime servertoken)
        {
            new Thread(() =>
            {
                // Kept per thread, so the first non-empty answer is always raised; answers A, A, B
                // raise A and then B.
                string last = string.Empty;
                while (!Stop)
                {
                    try
                    {
                        // The combined address goes in with a null port; the console's current
                        // time is added when a ServerTime is given, otherwise the field is empty.
                        string data = ConsoleConnection.Get(serverIPPort, null, WebManageConstants.PROPAGATION, new Dictionary<string, string> { { "user", usernameForChannel }, { "time", servertoken?.GetServerTime() } });
                        if (!Stop && !string.IsNullOrEmpty(data) && data != last)
                        {
                            last = data;
                            // forceupdate is always false from polling.
                            PropagationDataReceived?.Invoke(username, data, false);
                        }
                    }
                    catch (Exception ex)
                    {
                        RemoteLog.Write_Trace("PropagationChannel " + username + ": " + ex.Message);
                    }
                    // A failed poll is logged and waits the full interval, just like a good one.
                    Thread.Sleep(PollIntervalMs);
                }
            }) { IsBackground = true }.Start();
        }
    }
}
