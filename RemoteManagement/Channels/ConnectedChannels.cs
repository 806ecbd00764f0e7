// One profile's channel to the remote-management console. A poll thread fetches what the console sends (data it
// wrote, requests to answer, adoption and policy notices, whether a browser is attached) and raises the events;
// uploads and storage writes go back by POST. IsWebsock channels carry JSON, the others the attribute text.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using IDComponent.AppResource;
using IDComponent.Utility;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using RemoteManagement.RemoteManageUtil;

namespace RemoteManagement.Channels
{
    /// <summary>
    /// Links one profile to the console through a background poll thread and a set of POST calls,
    /// all built on the same identity fields. The constructor registers the machine first and then
    /// starts the thread. The thread turns each poll answer into a connect check, a browser-change
    /// event and one task per message. Dispatch sends each message to an event or to Answer, which
    /// posts the reply. The isEnabled flag gates incoming data and outgoing uploads, while
    /// adoption, policy and requests always pass and RMStatus/RMDisable still go out.
    /// StopAllChannels ends the thread, and nothing in the class restarts it.
    /// </summary>
    public class ConnectedChannels
    {
        public delegate void WebManageDataReceived(WebManageDataDetails datadetails);
        public delegate string WebManageWebsockHandler(WebsockRequest request);
        public delegate KeyValuePair<ChannelType, object> WebManageWebsocketHandler(WebsockRequest request);
        public delegate Dictionary<ChannelType, ServerWriteResponse> ServerUpdateHandler(string username, string profilename, bool forceupdate, bool IsWebSock, ChannelType channel);
        public delegate void BrowserCollectionChangedHandler(string username, string usernameforchannel, string serverIPPort, ServerTime servertoken, bool IsBrowserCleared);
        public delegate void AdoptMachineDataReceived(string username, string profilename);
        public delegate void websockpolicypropagationDataReceived(string username, string profilename, object content);
        public delegate void LastBackupStatusUpdateHandler(string profile, string username);

        public event WebManageDataReceived DataReceived;
        public event WebManageWebsockHandler WebsockRequestReceived;
        public event WebManageWebsocketHandler WebsocketJsonRequestReceived;
        public event ServerUpdateHandler UpdateServerRequest;
        public event BrowserCollectionChangedHandler BrowserCollectionChanged;
        public event AdoptMachineDataReceived AdoptMachineReceived;
        public event websockpolicypropagationDataReceived WebsockPolicyPropagationDataReceived;
        /// <summary>Raised when a websocket channel connects while the user's last backup is still marked running.</summary>
        public static event LastBackupStatusUpdateHandler LastBackupStatusUpdate;

        private readonly ChannelParams channelParams;
        /// <summary>
        /// Written by DisableEnableRemoteManage and ForceEnable on callers' threads and read by the
        /// poll thread and the dispatch tasks; volatile makes each change visible to them.
        /// </summary>
        private volatile bool isEnabled;
        /// <summary>
        /// Set only by StopAllChannels; the poll loop checks it before each GET and again after the
        /// answer arrives.
        /// </summary>
        private volatile bool isStopped;
        /// <summary>
        /// Holds the last browser flag the poll thread saw, so only a change raises
        /// BrowserCollectionChanged.
        /// </summary>
        private bool isBrowserConnected;
        /// <summary>
        /// False at start and after any failed GET, so the next parsed answer counts as a
        /// (re)connection and runs OnConnected.
        /// </summary>
        private bool isConnected;

        public ConnectedChannels(ChannelParams channelparams, bool isEnabled)
        {
            this.channelParams = channelparams;
            this.isEnabled = isEnabled;
            // Registration goes out before the poll thread starts, so the console has the enabled
            // flag before the first poll; a failed POST is only logged and the thread still
            // starts.
            RegisterMachineDetails(false, false);
            // A background thread does not keep the process alive; it runs until StopAllChannels
            // sets isStopped.
            new Thread(PollConsole) { IsBackground = true, Name = "RM " + channelparams.ProfileName }.Start();
        }

        public string Username { get { return channelParams.Username; } }
        public bool IsWebsock { get { return channelParams.IsWebSock; } }

        private bool forceEnable;
        /// <summary>Setting it enables the channel whatever the stored RemoteManage flag says.</summary>
        public bool ForceEnable
        {
            get { return forceEnable; }
            // Only turning it on changes isEnabled; setting false leaves the channel as it is, and
            // the console is not told either way.
            set { forceEnable = value; if (value) { isEnabled = true; } }
        }

        /// <summary>
        /// Base fields sent with every call of this channel; websock is 1 for websocket channels,
        /// else 0.
        /// </summary>
        private Dictionary<string, string> Identity()
        {
            return new Dictionary<string, string>
            {
                { "user", channelParams.UsernameforChannel }, { "profile", channelParams.ProfileName },
                { "uuid", channelParams.SytemUUID }, { "machine", channelParams.MachineName }, { "websock", IsWebsock ? "1" : "0" }
            };
        }

        /// <summary>
        /// Adds name/value pairs on top of the base fields and overwrites a base key of the same
        /// name, as PersistantStorageRead does with profile and uuid. An odd trailing name is
        /// ignored: with ("a","1","b") the loop stops after i=0 because 2+1 is not below 3.
        /// </summary>
        private Dictionary<string, string> Identity(params string[] more)
        {
            Dictionary<string, string> fields = Identity();
            for (int i = 0; i + 1 < more.Length; i += 2)
            {
                fields[more[i]] = more[i + 1];
            }
            return fields;
        }

        private string Post(string name, Dictionary<string, string> fields)
        {
            // Failures are logged and turned into null, so exceptions from the console never reach
            // the callers.
            try
            {
                return ConsoleConnection.Post(channelParams.ServerIP, channelParams.PortNo, name, fields);
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("ConnectedChannels " + name + ": " + ex.Message);
                return null;
            }
        }

        private string Get(string name, Dictionary<string, string> fields)
        {
            // Same failure handling as Post; the read methods turn the null into empty text or
            // null.
            try
            {
                return ConsoleConnection.Get(channelParams.ServerIP, channelParams.PortNo, name, fields);
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("ConnectedChannels " + name + ": " + ex.Message);
                return null;
            }
        }

        #region console to machine

        private void PollConsole()
        {
            while (!isStopped)
            {
                string answer = null;
                try
                {
                    // Called directly rather than through Get, so a failure can be told apart from
                    // an answer; 60 s, twice the default, is how long one poll may wait.
                    answer = ConsoleConnection.Get(channelParams.ServerIP, channelParams.PortNo, WebManageConstants.POLL, Identity(), 60000);
                }
                catch (Exception ex)
                {
                    RemoteLog.Write_Trace("Poll " + channelParams.ProfileName + ": " + ex.Message);
                    // Dropping the connected flag makes the next good answer run OnConnected
                    // again; the 10 s pause keeps an unreachable console from being polled in a
                    // tight loop.
                    isConnected = false;
                    Thread.Sleep(10000);
                    continue;
                }
                // A stop that came in while the GET was waiting takes effect here, so no events
                // are raised from that last answer.
                if (isStopped)
                {
                    break;
                }
                try
                {
                    JObject poll = JObject.Parse(answer);
                    // The flag is set before OnConnected, so the check runs once per reconnection;
                    // an answer that fails to parse leaves the flag unchanged.
                    if (!isConnected)
                    {
                        isConnected = true;
                        OnConnected();
                    }
                    // A missing or null browser field counts as no browser attached.
                    bool browser = poll.Value<bool?>("browser") ?? false;
                    if (browser != isBrowserConnected)
                    {
                        isBrowserConnected = browser;
                        // Raised only on a change, with a last argument that is true when the
                        // browser has gone; polls of true, true, false give one event with false,
                        // then one with true.
                        BrowserCollectionChanged?.Invoke(channelParams.Username, channelParams.UsernameforChannel, channelParams.ServerIP, channelParams.TokenServerTime, !browser);
                    }
                    // A missing messages array means nothing to dispatch. Each element is cast to
                    // JObject, and an element that is not an object throws into the catch below,
                    // so the messages after it in that answer are not dispatched.
                    foreach (JObject message in (poll["messages"] as JArray) ?? new JArray())
                    {
                        // Each message runs on its own task, so messages of one answer can be
                        // handled out of order and at the same time, and a slow handler does not
                        // hold up the next poll.
                        Task.Factory.StartNew(() => Dispatch(message));
                    }
                }
                catch (Exception ex)
                {
                    RemoteLog.Write_Trace("Poll answer " + channelParams.ProfileName + ": " + ex.Message);
                    // A bad answer is logged, and the loop polls again after 1 s.
                    Thread.Sleep(1000);
                }
            }
        }

        /// <summary>
        /// Runs on the poll thread at each (re)connection, and only for websocket channels that
        /// have a listener on the static event.
        /// </summary>
        private void OnConnected()
        {
            if (!IsWebsock || LastBackupStatusUpdate == null)
            {
                return;
            }
            string running = string.Empty;
            // Reads ISBACKUPRUNNING from the user's server INI under the application path; running
            // starts empty, and any value other than "1" raises nothing.
            new Util(channelParams.AppPath, channelParams.ExePath).ReadUserProfile(channelParams.AppPath + ResourceDictionary.Resources.GetResource("IBCOMMON") + "\\" + channelParams.Username + "\\",
                ResourceDictionary.Resources.GetResource("IBWINSERVERINI"), ResourceDictionary.Resources.GetResource("ELMERAIDRIVE"), "ISBACKUPRUNNING", ref running);
            if (running == "1")
            {
                // The event is static, so every subscriber hears it whichever channel connected.
                LastBackupStatusUpdate(channelParams.ProfileName, channelParams.Username);
            }
        }

        private void Dispatch(JObject message)
        {
            try
            {
                // A message without a kind is treated as console data.
                string kind = message.Value<string>("kind") ?? "data";
                ChannelType type = ChannelType.Null;
                string typeName = message.Value<string>("type");
                if (!string.IsNullOrEmpty(typeName))
                {
                    // Enum.Parse is case-sensitive and accepts the alias names, so "SCHEDULER" and
                    // "Scheduler" give the same value; an unknown name throws and the message is
                    // only logged. A missing type stays Null.
                    type = (ChannelType)Enum.Parse(typeof(ChannelType), typeName);
                }
                JToken content = message["content"];
                string data = message.Value<string>("data");

                // Adoption, policy and requests are handled even while remote management is
                // disabled; only plain data is gated.
                if (kind == "adopt")
                {
                    AdoptMachineReceived?.Invoke(channelParams.Username, channelParams.ProfileName);
                }
                else if (kind == "policy")
                {
                    WebsockPolicyPropagationDataReceived?.Invoke(channelParams.Username, channelParams.ProfileName, content);
                }
                else if (kind == "request")
                {
                    Answer(message.Value<string>("id"), type, data, content);
                }
                else if (isEnabled || type == ChannelType.RMStatus)
                {
                    DataReceived?.Invoke(new WebManageDataDetails
                    {
                        Username = channelParams.Username, ProfileName = channelParams.ProfileName, DataType = type,
                        Data = data, content = content, IsPropData = message.Value<bool?>("prop") ?? false
                    });
                }
                else
                {
                    RemoteLog.Write_Trace("Remote management disabled, " + type + " from the console dropped");
                }
            }
            catch (Exception ex)
            {
                // This runs on a task, so the error is logged here and the message is dropped.
                RemoteLog.Write_Trace("Dispatch: " + ex.Message);
            }
        }

        /// <summary>
        /// Every request gets a reply posted to SEND with its id, even when the channel is disabled
        /// or no handler is attached.
        /// </summary>
        private void Answer(string id, ChannelType type, string data, JToken content)
        {
            WebsockRequest request = new WebsockRequest { username = channelParams.Username, profilename = channelParams.ProfileName, channeltype = type, request = data, JObjectContent = content };
            // A missing id goes out as an empty reply value, since Query sends null as empty.
            Dictionary<string, string> reply = Identity("reply", id, "type", type.ToString());
            if (!isEnabled)
            {
                // A disabled channel answers "disabled" without calling any handler.
                reply["data"] = "disabled";
            }
            else if (IsWebsock)
            {
                // With no handler the default pair is used: Key is ChannelType.Null (value 0) and
                // Value is null, so the reply carries type Null and empty content.
                KeyValuePair<ChannelType, object> answer = WebsocketJsonRequestReceived != null ? WebsocketJsonRequestReceived(request) : new KeyValuePair<ChannelType, object>();
                // The handler may answer on another channel than the one asked; its key replaces
                // the request's type.
                reply["type"] = answer.Key.ToString();
                reply["content"] = answer.Value == null ? string.Empty : JsonConvert.SerializeObject(answer.Value);
            }
            else
            {
                // Legacy channels answer with plain text; a handler that returns null sends empty
                // data.
                reply["data"] = WebsockRequestReceived != null ? WebsockRequestReceived(request) : string.Empty;
            }
            Post(WebManageConstants.SEND, reply);
        }

        #endregion

        #region machine to console

        /// <summary>Uploads one item; while remote management is disabled only the status goes out.</summary>
        public void SendData(SendDataDetails data)
        {
            // While disabled, only RMStatus and RMDisable are uploaded; everything else returns
            // without a trace.
            if (!isEnabled && data.channeltype != ChannelType.RMStatus && data.channeltype != ChannelType.RMDisable)
            {
                return;
            }
            // A null datatosend is sent as empty data.
            Dictionary<string, string> fields = Identity("type", data.channeltype.ToString(), "data", data.datatosend ?? string.Empty);
            if (data.JObjectContent != null)
            {
                fields["content"] = JsonConvert.SerializeObject(data.JObjectContent);
            }
            // The storage part travels in the same POST as the data meant for the browsers.
            AddWrite(fields, data.datatowrite);
            Post(WebManageConstants.SEND, fields);
        }

        private static void AddWrite(Dictionary<string, string> fields, object write)
        {
            // Strings go as they are, and any other object is serialized to JSON and flagged with
            // writejson=1 so the two can be told apart. Null adds no write field, while an empty
            // string still adds an empty one.
            if (write is string)
            {
                fields["write"] = (string)write;
            }
            else if (write != null)
            {
                fields["write"] = JsonConvert.SerializeObject(write);
                fields["writejson"] = "1";
            }
        }

        /// <summary>Stores in the console what the service has for the channel (every channel for Null).</summary>
        public void UpdatePersistentStorage(bool forceupdate, ChannelType channel)
        {
            // Without a subscriber there is nothing to store.
            if (UpdateServerRequest == null)
            {
                return;
            }
            // The handler runs on the caller's thread and decides what to store for the channel;
            // each returned entry becomes one or more POSTs marked storeonly.
            foreach (KeyValuePair<ChannelType, ServerWriteResponse> item in UpdateServerRequest(channelParams.Username, channelParams.ProfileName, forceupdate, IsWebsock, channel))
            {
                if (item.Value.BackupsetDetails != null)
                {
                    // Backup sets are stored one per POST with the set name in data, so a channel
                    // with three sets makes three POSTs. Websocket channels wrap each set as a
                    // one-entry dictionary in the JSON format; the others send its text.
                    foreach (KeyValuePair<string, string> set in item.Value.BackupsetDetails)
                    {
                        Dictionary<string, string> fields = Identity("type", item.Key.ToString(), "data", set.Key, "storeonly", "1");
                        AddWrite(fields, IsWebsock ? RemoteUtil.GetBackupsetJsonFormat(new Dictionary<string, string> { { set.Key, set.Value } }) : set.Value);
                        Post(WebManageConstants.SEND, fields);
                    }
                }
                else
                {
                    // Without backup sets the whole content goes in one POST; a string stays text,
                    // and other objects become JSON.
                    Dictionary<string, string> fields = Identity("type", item.Key.ToString(), "storeonly", "1");
                    AddWrite(fields, item.Value.content);
                    Post(WebManageConstants.SEND, fields);
                }
            }
        }

        /// <summary>What the console keeps of one channel for a machine (another one's, during adoption).</summary>
        public string PersistantStorageRead(string profilename, string macid, ChannelType channel)
        {
            // Overriding profile and uuid lets this channel read another machine's storage; a
            // failed read gives empty text.
            return Get(WebManageConstants.READ, Identity("profile", profilename, "uuid", macid, "type", channel.ToString())) ?? string.Empty;
        }

        /// <summary>
        /// Every table the console keeps for a machine as one JSON object (backupset, scheduler, settings, config);
        /// empty names mean this machine, IsPropData asks for the propagated tables.
        /// </summary>
        public object WebsockDBReadAllTables(string profilename, string macid, bool IsPropData)
        {
            // prop is always sent; profile and uuid are replaced only when given, otherwise this
            // channel's own values stay.
            Dictionary<string, string> fields = Identity("prop", IsPropData ? "1" : "0");
            if (!string.IsNullOrEmpty(profilename))
            {
                fields["profile"] = profilename;
            }
            if (!string.IsNullOrEmpty(macid))
            {
                fields["uuid"] = macid;
            }
            string answer = Get(WebManageConstants.READALL, fields);
            // An empty answer or a failure gives null; an answer that is not JSON makes
            // JToken.Parse throw to the caller.
            return string.IsNullOrEmpty(answer) ? null : JToken.Parse(answer);
        }

        /// <summary>The propagation text the console has for the user.</summary>
        public string ReadPropagationChannel()
        {
            // A failure gives empty text.
            return Get(WebManageConstants.PROPAGATION, Identity()) ?? string.Empty;
        }

        public void RegisterMachineDetails(bool isReRegister, bool isNewBucket)
        {
            // Sends the current enabled flag, so each call made after isEnabled changes brings the
            // console up to date.
            Post(WebManageConstants.REGISTER, Identity("enabled", isEnabled ? "1" : "0", "reregister", isReRegister ? "1" : "0", "newbucket", isNewBucket ? "1" : "0"));
        }

        public void ReRegisterandGetNewToken()
        {
            // The server-time offset is refreshed first and its result is not checked; then the
            // machine registers again with reregister=1. Without a ServerTime only the
            // registration runs.
            channelParams.TokenServerTime?.StartServerTime(channelParams.ServerIP, channelParams.PortNo, IsWebsock);
            RegisterMachineDetails(true, false);
        }

        public void SendAdoptionDetails(string oldMachineProfile, string oldMacID, string oldDeviceID)
        {
            // The machine being adopted is named by its old profile, uuid and device, next to this
            // machine's own fields; the console's answer is ignored.
            Post(WebManageConstants.ADOPTION, Identity("oldprofile", oldMachineProfile, "olduuid", oldMacID, "olddevice", oldDeviceID));
        }

        #endregion

        public void DisableEnableRemoteManage(bool enable)
        {
            // The flag changes at once for incoming data and uploads, and then registration tells
            // the console.
            isEnabled = enable;
            RegisterMachineDetails(false, false);
        }

        public bool IsBrowserConnected()
        {
            // Reflects the last poll answer, so it can lag by up to one poll.
            return isBrowserConnected;
        }

        public string GetServerIPAddress()
        {
            return channelParams.ServerIP;
        }

        public string GetServerTime()
        {
            // Empty text when the channel has no ServerTime.
            return channelParams.TokenServerTime == null ? string.Empty : channelParams.TokenServerTime.GetServerTime();
        }

        public void StopAllChannels(bool unregister)
        {
            // The poll thread exits after its current GET returns, which can take up to the 60 s
            // timeout.
            isStopped = true;
            if (unregister)
            {
                // online=0 goes to the same REGISTER call that registration uses.
                Post(WebManageConstants.REGISTER, Identity("online", "0"));
            }
        }
    }
}
