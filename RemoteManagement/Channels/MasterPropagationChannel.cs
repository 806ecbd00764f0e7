// A user's channel to the console's master (admin) settings: the stored XML is read once, then changes are polled
// and raised as MasterPropagationDataReceived; it also reports the machine alive and its backup status to the admin.
using System;
using System.Collections.Generic;
using System.Threading;
using RemoteManagement.RemoteManageUtil;

namespace RemoteManagement.Channels
{
    /// <summary>
    /// Reads the admin settings once, then polls for changes, and sends alive reports. Every call
    /// carries the same user, uuid and machine fields plus a kind value that tells the console
    /// which part is meant. ReadMasterPropagationChannel fetches the stored text on the caller's
    /// thread. StartPollingThread then raises each non-empty answer about changes. Both alive
    /// methods go through one private Post, and every failure is logged rather than thrown.
    /// </summary>
    public class MasterPropagationChannel
    {
        public delegate void MasterPropagationDataReceivedHandler(string username, string data, bool IsMemoryCall);
        public event MasterPropagationDataReceivedHandler MasterPropagationDataReceived;

        public bool Stop { get; set; }
        /// <summary>
        /// Read before every sleep, so a change applies from the next wait on.
        /// </summary>
        public int PollIntervalMs = 60000;

        private readonly ChannelParams channelParams;
        private readonly bool isWebSock;

        public MasterPropagationChannel(ChannelParams channelparams, bool isWebSock)
        {
            this.channelParams = channelparams;
            this.isWebSock = isWebSock;
        }

        public string UserName { get { return channelParams.Username; } }
        public string ServerIP { get { return channelParams.ServerIP; } }

        private Dictionary<string, string> Fields(string kind)
        {
            return new Dictionary<string, string> { { "user", channelParams.UsernameforChannel }, { "uuid", channelParams.SytemUUID }, { "machine", channelParams.MachineName }, { "kind", kind } };
        }

        /// <summary>The stored master settings (compressed /Admin/User XML), empty when none.</summary>
        public string ReadMasterPropagationChannel()
        {
            try
            {
                // A failure gives empty text, the same as having no stored settings.
                return ConsoleConnection.Get(channelParams.ServerIP, channelParams.PortNo, WebManageConstants.MASTERPROPAGATION, Fields("stored"));
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("ReadMasterPropagationChannel: " + ex.Message);
                return string.Empty;
            }
        }

        /// <summary>Polls the changes (compressed item lines) until Stop is set.</summary>
        public void StartPollingThread()
        {
            // Each call starts another background thread; setting Stop ends all of them after
            // their current wait.
            new Thread(() =>
            {
                while (!Stop)
                {
                    try
                    {
                        string data = ConsoleConnection.Get(channelParams.ServerIP, channelParams.PortNo, WebManageConstants.MASTERPROPAGATION, Fields("changes"));
                        // Stop is checked again after the GET, so a stop during the request raises
                        // nothing; an empty answer means no change.
                        if (!Stop && !string.IsNullOrEmpty(data))
                        {
                            // IsMemoryCall is always true from this thread.
                            MasterPropagationDataReceived?.Invoke(channelParams.Username, data, true);
                        }
                    }
                    catch (Exception ex)
                    {
                        RemoteLog.Write_Trace("MasterPropagationChannel " + channelParams.Username + ": " + ex.Message);
                    }
                    // The pause also follows a failure, so an unreachable console is retried once
                    // per interval.
                    Thread.Sleep(PollIntervalMs);
                }
            }) { IsBackground = true }.Start();
        }

        public void UpdateAliveTimetoAdmin(bool isMountedDriveOpacity)
        {
            Post(new Dictionary<string, string> { { "opacity", isMountedDriveOpacity ? "1" : "0" } });
        }

        public void UpdateBkpStatustoAdmin(string profilename, string status)
        {
            Post(new Dictionary<string, string> { { "profile", profilename }, { "bkpstatus", status } });
        }

        /// <summary>
        /// Both alive reports share kind alive and the ALIVE endpoint; extra fields overwrite base
        /// fields of the same name.
        /// </summary>
        private void Post(Dictionary<string, string> more)
        {
            try
            {
                Dictionary<string, string> fields = Fields("alive");
                foreach (KeyValuePair<string, string> f in more)
                {
                    fields[f.Key] = f.Value;
                }
                // The console's time is added last; without a ServerTime it is null and goes out
                // empty.
                fields["time"] = channelParams.TokenServerTime?.GetServerTime();
                ConsoleConnection.Post(channelParams.ServerIP, channelParams.PortNo, WebManageConstants.ALIVE, fields);
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("MasterPropagationChannel alive: " + ex.Message);
            }
        }
    }
}
