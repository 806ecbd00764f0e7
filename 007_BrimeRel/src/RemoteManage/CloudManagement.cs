/*
 * Keeps one set of remote-management channels for each logged-in profile and moves data between
 * the machine's local state and those channels. The local state is INI profile values, backup-set
 * files, the shared schedule file, statistics files and logs. The single instance comes from
 * Instance. Its constructor reads the HTTPS and API flags, subscribes to local TCP server events,
 * statistics and enumeration events, network and power events, starts an hourly timer and launches
 * the background sender loop. Outgoing items go into a queue through the public SendData, and the
 * parameterless SendData drains that queue on a worker task, handing each item to the
 * ConnectedChannels stored under its profile name in profileChannelList. Incoming data from the
 * channels arrives through the connectedchannel_* handlers, which StartChannelsforProfile wires
 * up. Nearly every path branches on IsWebsock, building JSON tokens for websock channels and
 * "<item .../>" strings for the others.
 */
namespace BrimeRel.RemoteManage
{
    using IDComponent;
    using IDComponent.AppResource;
    using IDComponent.Key;
    using IDComponent.MFTEnumeration;
    using IDComponent.Utility;
    using IDComponent.Utility.NetworkManager;
    using IDComponent.Impersonation;
    using IDComponent.TCP;
    using IDComponent.Wimlib;
    using Microsoft.Win32;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using RemoteManagement.Channels;
    using RemoteManagement.RemoteManageUtil;
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Web;
    using System.Xml.Linq;

    /// <summary>
    /// Built only through the Instance property, because the constructor is private. The
    /// constructor subscribes to static and singleton events, so each instance created would add
    /// another set of handlers.
    /// </summary>
    internal class CloudManagement
    {
        /// <summary>
        /// Utility bound only to the application and executable paths, with no profile. It serves
        /// most INI reads and writes. Code that needs profile-specific behaviour creates a
        /// short-lived Util that also takes the profile name.
        /// </summary>
        private IDComponent.Utility.Util objUtil;
        /// <summary>
        /// Filled on first access to Instance.
        /// </summary>
        private static CloudManagement instance = null;
        /// <summary>
        /// Running channels, keyed by profile name. An entry exists only between
        /// StartChannelsforProfile and Stop, or until a deleted computer is removed. Many handlers
        /// index it directly without checking, so a message for a profile with no channels throws
        /// and ends in the handler's own catch.
        /// </summary>
        private Dictionary<string, ConnectedChannels> profileChannelList;
        /// <summary>
        /// Per-profile INI file holding change flags and pending data: status, bkpstatus, logdata,
        /// settingsdata, schdata, backupset, bkpnames and install_&lt;user&gt;. Most Get* readers
        /// below clear a flag after they consume it, so each change is reported once unless
        /// forceupdate is set.
        /// </summary>
        private const string WEBMANAGEINI = "remotemanage.ini";
  
        /// <summary>
        /// Keyed by lowercased user name. A channel is added when the browser collection of a
        /// ConnectedChannels changes and removed when that collection is cleared.
        /// </summary>
        Dictionary<string, PropagationChannel> propagationChannels = null;
        /// <summary>
        /// Keyed by profile name. Several profile keys of the same user can point at one
        /// MasterPropagationChannel object, so removing a key does not stop the channel; only
        /// setting Stop does.
        /// </summary>
        Dictionary<string, MasterPropagationChannel> masterPropagationChannels = null;
        /// <summary>
        /// User name to the profiles sharing that user's master channel. StartMasterPropChannel
        /// reuses the channel stored under the first profile in the list for each profile added
        /// later.
        /// </summary>
        Dictionary<string, List<string>> userProfileMapping = null;
        /// <summary>
        /// Application data path from Util.GetLocalPath. It prefixes every INI folder built below
        /// as APPPATH + IBCOMMON + "\\" + name + "\\".
        /// </summary>
        string APPPATH = String.Empty;
        /// <summary>
        /// Folder of the entry assembly. It is passed with APPPATH to every Util, ServerTime and
        /// process helper created here.
        /// </summary>
        string EXEPATH = String.Empty;
        string ELMERAIDRIVE = String.Empty;
        string IBCOMMON = String.Empty;
        string SCHDATAFILE = String.Empty;
        string IBWINIDRIVEINI = String.Empty;
        string IBWINSERVERINI = String.Empty;
        string APPID = String.Empty;
        /// <summary>
        /// Suffix appended to channel user names whenever APPID is not "1". GetMasterChannelParams
        /// strips it again to get the plain name for the server-time request.
        /// </summary>
        string ELMERAID = "_APP_ID_PLACEHOLDER";
      /// <summary>
      /// Serializes SendStats runs started from statistics events with channel creation in
      /// StartChannelsforProfile.
      /// </summary>
      private object lockobj;
        /// <summary>
        /// Makes GetChannelParams run one call at a time. The timer, network events and message
        /// handlers can all reach it at once.
        /// </summary>
        private object lockgetparams;
        /// <summary>
        /// Time the last progress item was accepted into the queue. SendData drops progress items
        /// that arrive less than 5 s later. SendProgress resets it to MinValue when a backup
        /// starts, so the first progress item of the new run always passes.
        /// </summary>
        private DateTime lastprogressTime = DateTime.MinValue;
        /// <summary>
        /// Held in a field so the hourly timer stays referenced for the life of the instance.
        /// </summary>
        private System.Threading.Timer _timer;
        /// <summary>
        /// Flipped between 0 and 1 by SendProgress each time a manual backup starts. Sent as the
        /// gid of backup progress items and of the stop item that follows a manual backup result.
        /// </summary>
        private int BackupID;
        /// <summary>
        /// Sent as the gid of restore and member-restore progress items and of restore stop items.
        /// None of the shown paths change it, so it keeps its default of 0.
        /// </summary>
        private int RestoreID;
        /// <summary>
        /// Flipped between 0 and 1 each time a scheduled backup starts, through REQ_PROG_PARAM.
        /// Sent as the gid of the stop item after a scheduled backup result.
        /// </summary>
        private int SchBkpID;

        /// <summary>
        /// Placeholder sent for size and count while a path has no statistics yet.
        /// </summary>
        private const string SCANNING_TXT = "scanning";
        /// <summary>
        /// Sent for size and count when a path ending in a backslash is not an existing directory.
        /// </summary>
        private const string FOLDER_MISSING = "folder missing";
        /// <summary>
        /// Sent for size and count when a path without a trailing backslash is not an existing
        /// file.
        /// </summary>
        private const string FILE_MISSING = "file missing";


        /// <summary>
        /// Reads the global flags first, because later calls such as GetChannelParams choose INI
        /// keys by RemoteUtil.UseHttps. Then it creates the collections, subscribes to events and
        /// starts the timer and the sender task. The collections and the queue must exist before
        /// any subscription, because the handlers index them.
        /// </summary>
        private CloudManagement()
        {
            APPPATH = IDComponent.Utility.Util.GetLocalPath();
            EXEPATH = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location);
            objUtil = new IDComponent.Utility.Util(APPPATH, EXEPATH);
            lockobj = new object();
            lockgetparams = new object();
            // Created before the sender task starts at the end of the constructor, which reads
            // this queue as soon as it runs.
            SendataQueue = new Queue<SendDataDetails>();

            ELMERAIDRIVE = ResourceDictionary.Resources.GetResource("ELMERAIDRIVE");
            IBCOMMON = ResourceDictionary.Resources.GetResource("IBCOMMON");
            SCHDATAFILE = ResourceDictionary.Resources.GetResource("schDataFile");
            IBWINIDRIVEINI = ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");
            IBWINSERVERINI = ResourceDictionary.Resources.GetResource("IBWINSERVERINI");
            APPID = ResourceDictionary.Resources.GetResource("Id");

            string runOldAPi = string.Empty;
            // RMENC is read from the drive-wide INI in the IBCOMMON folder, not from a user
            // folder.
            objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "RMENC", ref runOldAPi);
            // RunOldAPI is set only when RMENC is exactly "0"; an empty or missing value leaves it
            // false. The HTTPS check below can still force it to true.
            RemoteUtil.RunOldAPI = !string.IsNullOrEmpty(runOldAPi) && runOldAPi == "0";

            string useHttps = string.Empty;
            objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "EnableHttps", ref useHttps);
            // A missing EnableHttps counts as enabled. With HTTPS on, RunOldAPI is forced to true
            // whatever RMENC held. Any other value, such as "0", turns HTTPS off and leaves
            // RunOldAPI as RMENC set it.
            if (string.IsNullOrEmpty(useHttps) || useHttps == "1")
            {
                RemoteUtil.UseHttps = true;
                RemoteUtil.RunOldAPI = true;
            }
            else
            {
                RemoteUtil.UseHttps = false;
            }

            // ConvertToOldAPI runs once here and again on each timer tick while RunOldAPI stays
            // true. Nothing in this class sets RunOldAPI back to false after start.
            if(RemoteUtil.RunOldAPI)
            {
                WebManageConstants.ConvertToOldAPI();
            }

            this.profileChannelList = new Dictionary<string, ConnectedChannels>();
            propagationChannels = new Dictionary<string, PropagationChannel>();
            masterPropagationChannels = new Dictionary<string, MasterPropagationChannel>();
            userProfileMapping = new Dictionary<string, List<string>>();
            // Messages received from the local TCP server are dispatched by
            // Instance_MessageReceived, and messages it has sent are handled by
            // Instance_ServerMessageSent.
            TCPIP.Instance.MessageReceived += new TCP.MessageReceivedEventHandler(Instance_MessageReceived);
            TCPIP.Instance.ServerMessageSent += new EventHandler<MessageEventArgs>(Instance_ServerMessageSent);
            // Per-backup-set statistics from the server manager are forwarded on their own thread
            // by Instance_BackupSetTotalStatsReceived.
            TCP.ServerOperationsManager.Instance.BackupSetTotalStatsReceived += new TCP.ServerOperationsManager.BackupSetTotalStatisticsHandler(Instance_BackupSetTotalStatsReceived);
            EnumerationStatistics.Instance.OnBackupsetEnumerationCompleted += Instance_OnBackupsetEnumerationCompleted;
            // Starts signalled, so the first WaitOne of the sender loop returns at once and the
            // loop checks the queue right away.
            this.SendDataProcessStartSignal = new AutoResetEvent(true);

            // Passed only as the timer state. CheckForNotifyIPChange ignores its argument, so this
            // event is never set or waited on.
            AutoResetEvent autoEvent = new AutoResetEvent(false);

            // First tick after 30 s, then every hour. Each tick re-checks account status, notify
            // server addresses and the HTTPS setting for every logged-in profile.
            _timer = new System.Threading.Timer(
               new TimerCallback(CheckForNotifyIPChange),
               autoEvent,
               Convert.ToInt32(30 * 1000), // wait for 30 sec for IP change if any, then hit every 1 hr
               Convert.ToInt32(60 * 60 * 1000)); // Every 1 hr

            // Network availability changes re-read propagated data through GetAllPropagatedData,
            // which does nothing while the network is down.
            NetworkManager.AvailabilityChanged += new NetworkConnectionStatusChangedHandler(this.ConnectionStatusChanged);

            // The parameterless SendData loops forever, so the task started here never completes.
            Task.Factory.StartNew(this.SendData);

            // SystemEvents.PowerModeChanged is a static event. Only Resume is acted on, in
            // OnPowerChange.
            SystemEvents.PowerModeChanged += OnPowerChange;
            // to send last inprogress backup status(if exist) whenever websock start connection after service restart 
            ConnectedChannels.LastBackupStatusUpdate -= new ConnectedChannels.LastBackupStatusUpdateHandler(this.LastInProgressBackupStatus);
            // Removing before adding keeps at most one subscription on the static event. A
            // delegate built from the same target and method compares equal, so the removal
            // matches an earlier one.
            ConnectedChannels.LastBackupStatusUpdate += new ConnectedChannels.LastBackupStatusUpdateHandler(this.LastInProgressBackupStatus);
        }

        /// <summary>
        /// Raised by ConnectedChannels when a websock connection starts. It reuses SendProgress as
        /// if a manual backup had just started, with isFailureUpdate set, so a websock channel gets
        /// an lbs value ending in "_1_0". Like a real start, this also flips BackupID.
        /// </summary>
        private void LastInProgressBackupStatus(string profile, string username)
        {
            try
            {
                // Contents "1" is the only value for which SendProgress builds and sends a backup
                // status item.
                TCPCommand command = new TCPCommand(Commands.REQ_BACK_PROG_PARAM, "1") { ProfileName = profile };
                TCPMessage message = new TCPMessage() { ProfileName = profile };
                SendProgress(command, message, true);
                // Blocks the raising thread for a second after queuing. The item itself goes out
                // on the sender loop's thread.
                System.Threading.Thread.Sleep(1000); // wait for 1s to send the status
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("LastInProgressBackupStatus: " + ex.Message);
            }
        }
        
        /// <summary>
        /// Resume re-reads propagated data for every logged-in profile, on the thread that raised
        /// the power event.
        /// </summary>
        private void OnPowerChange(object s, PowerModeChangedEventArgs e)
        {
            switch (e.Mode)
            {
                case PowerModes.Resume:
                    // GetAllPropagatedData sleeps 5 s first whenever the network is available, so
                    // this handler blocks for at least that long.
                    this.GetAllPropagatedData();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Runs SendStats directly on the raising thread without lockobj, unlike
        /// Instance_BackupSetTotalStatsReceived.
        /// </summary>
        void Instance_OnBackupsetEnumerationCompleted(string username, string profilename, string backupsetname, string filename)
        {
            RemoteLog.Write_Trace("OnBackupsetEnumerationCompleted, in SendStats.");

            try
            {
                // sendtoDB is set, so this path also builds the persistent-storage copy.
                this.SendStats(filename, username, backupsetname, profilename, true);
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("Instance_OnBackupsetEnumerationCompleted: " + ex.Message);
            }
        }

        /// <summary>
        /// Each statistics event gets its own thread, and lockobj makes those threads run SendStats
        /// one at a time. The catch only covers creating and starting the thread, and logs the file
        /// name. Failures inside SendStats are logged by SendStats.
        /// </summary>
        void Instance_BackupSetTotalStatsReceived(string fileName, string userName, string backupsetName, string profileName)
        {
            try
            {
                Thread iThread = new Thread(() =>
                {
                    lock (lockobj)
                    {
                        SendStats(fileName, userName, backupsetName, profileName);
                    }
                });

                iThread.Start();              
            }
            catch (Exception) 
            {
                RemoteLog.Write_Trace("[FileCountAndSize] : Exception in Instance_BackupSetTotalStatsReceived, xml file name : " + fileName);	
            }
        }

        /// <summary>
        /// Turns a statistics XML file, plus its sibling text list of paths, into one queued
        /// backup-set item. For each path line, AppendSizeAndCount looks up size and file count.
        /// With sendtoDB set, the item also carries a datatowrite copy in the format
        /// RemoteUtil.GetBackupsetJsonFormat builds.
        /// </summary>
        private void SendStats(string fileName, string userName, string backupsetName, string profileName, bool sendtoDB = false)
        {
            try
            {
                if (Util.IsThinClient == false)
                {
                    if ((this.profileChannelList.ContainsKey(profileName) == false || this.profileChannelList[profileName].IsWebsock == false))
                    {
                        return;
                    }
                }

                // Waits a second before loading the statistics file.
                Thread.Sleep(1000);
                RemoteLog.Write_Trace("Backupset Statistics received, in SendStats.");
                // The root's "item" elements carry path, size and filecount attributes, one per
                // entry in the set.
                XDocument bkpStatsDoc = XDocument.Load(fileName);
                var items = bkpStatsDoc.Root.Elements("item").ToList();

                object bkpstatsJson = null;
                List<BackupsetStats> bkpstats = new List<BackupsetStats>();
                // Without any item element nothing is sent. Otherwise each line of the text file
                // becomes one BackupsetStats. The text file name is the XML name with every "xml"
                // replaced by "txt", so "set1.xml" becomes "set1.txt".
                if (items.Count() > 0)
                {
                    bkpstats = File.ReadAllLines(fileName.Replace("xml", "txt"))
                                                          .Select(x => AppendSizeAndCount(x, items)).ToList<BackupsetStats>();
                }
                else
                {
                    return;
                }

                SendDataDetails sendData = new SendDataDetails();
                // Websock channels need the set kind. A name containing "default" in any case,
                // such as "Default BackupSet_PC1", maps to WimlibBackupset; any other name maps to
                // LocalbackupBackupset. Non-websock channels always use the generic Backupset
                // type.
                sendData.channeltype = profileChannelList[profileName].IsWebsock == true ? (backupsetName.ToLowerInvariant().Contains("default") ? ChannelType.WimlibBackupset : ChannelType.LocalbackupBackupset) : ChannelType.Backupset;
                sendData.profilename = profileName;
                sendData.username = userName;
                sendData.datatosend = backupsetName;

                // A thin client sends a non-websock channel compressed JSON text in datatowrite. A
                // websock channel gets the stats as a JArray in JObjectContent, plus a formatted
                // copy in datatowrite when sendtoDB is set.
                if (Util.IsThinClient)
                {
                    objUtil.Write_Trace("SENDING ENUMERATION STATS");
                    string compressedbkpStats = Util.CompressString(JsonConvert.SerializeObject(bkpstats));
                    if (profileChannelList[profileName].IsWebsock == false)
                    {
                        sendData.datatowrite = compressedbkpStats;
                    }
                    else
                    {
                        bkpstatsJson = JArray.FromObject(bkpstats);
                        sendData.JObjectContent = bkpstatsJson;
                        if (sendtoDB == true)
                        {
                            sendData.datatowrite = RemoteUtil.GetBackupsetJsonFormat(new Dictionary<string, string>() { { backupsetName, JsonConvert.SerializeObject(bkpstats) } });
                        }
                    }
                }
                else
                {
                    // Only websock channels get this far on a non-thin client, because of the
                    // guard at the top, so this path always builds JSON.
                    bkpstatsJson = JArray.FromObject(bkpstats);
                    sendData.JObjectContent = bkpstatsJson;
                    if (sendtoDB == true)
                    {
                        sendData.datatowrite = RemoteUtil.GetBackupsetJsonFormat(new Dictionary<string, string>() { { backupsetName, JsonConvert.SerializeObject(bkpstats) } });
                    }
                }

                // Queues the item; the sender loop delivers it later to the profile's
                // ConnectedChannels.
                SendData(sendData);
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("[FileCountAndSizeParsing] : Exception in SendStats. \n" + ex.Message);
            }
        }

        /// <summary>
        /// Matches one backup-set path line against the statistics items by exact, case-sensitive
        /// comparison with each item's path attribute; the first match decides the result. Paths
        /// not rooted, folders (trailing backslash) missing on disk and files missing on disk get
        /// marker strings instead of numbers. If a check throws, the catch returns the empty
        /// BackupsetStats created first, with all fields null.
        /// </summary>
        private BackupsetStats AppendSizeAndCount(string bkpset, List<XElement> items)
        {
            BackupsetStats vals = new BackupsetStats();
            try
            {
                foreach (var itm in items)
                {
                    string bkp = (string)itm.Attribute("path");
                    if (bkpset == bkp)
                    {
                        string size = (string)itm.Attribute("size");
                        string count = (string)itm.Attribute("filecount");

                        // A relative path such as "Docs\\a.txt" fails IsPathRooted and is reported
                        // as "Invalid Path" in both fields before any disk check.
                        if (!Path.IsPathRooted(bkp))
                        {
                            return new BackupsetStats()
                            {
                                path = bkp,
                                size = "Invalid Path",
                                count = "Invalid Path"
                            };
                        }
                        else if (bkp.EndsWith("\\") && !Directory.Exists(bkp))
                        {
                            return new BackupsetStats()
                            {
                                path = bkp,
                                size = FOLDER_MISSING,
                                count = FOLDER_MISSING
                            };
                        }
                        else if (!bkp.EndsWith("\\") && !File.Exists(bkp))
                        {
                            return new BackupsetStats()
                            {
                                path = bkp,
                                size = FILE_MISSING,
                                count = FILE_MISSING
                            };
                        }
                        else
                        {
                            // Earlier branches have already shown the path exists on disk, so a
                            // "0" size or count passes through unchanged. Example: size "" gives
                            // "scanning", size "0" gives "0" and size "2048" gives "2048". The
                            // file count follows the same rules.
                            return new BackupsetStats()
                            {
                                path = bkp,
                                size = string.IsNullOrEmpty(size) ? SCANNING_TXT : size.ToLowerInvariant() == "0" ? (Directory.Exists(bkp) || File.Exists(bkp) == true ? size :
                                       File.GetAttributes(bkp).HasFlag(FileAttributes.Directory) == true ? FOLDER_MISSING : FILE_MISSING) : size,
                                count = string.IsNullOrEmpty(count) ? SCANNING_TXT : count.ToLowerInvariant() == "0" ? (Directory.Exists(bkp) || File.Exists(bkp) == true ? count :
                                        File.GetAttributes(bkp).HasFlag(FileAttributes.Directory) == true ? FOLDER_MISSING : FILE_MISSING) : count
                            };
                        }
                    }
                }

                // No item had this path. A relative path is still "Invalid Path" and an absent
                // file is still "file missing". A folder entry, or an existing file, is reported
                // as scanning without checking whether the folder exists.
                if (!Path.IsPathRooted(bkpset))
                {
                    return new BackupsetStats()
                    {
                        path = bkpset,
                        size = "Invalid Path",
                        count = "Invalid Path"
                    };
                }
                else if (!bkpset.EndsWith("\\") && !File.Exists(bkpset))
                {
                    return new BackupsetStats()
                    {
                        path = bkpset,
                        size = FILE_MISSING,
                        count = FILE_MISSING
                    };
                }
                else
                {
                    return new BackupsetStats()
                    {
                        path = bkpset,
                        size = SCANNING_TXT,
                        count = SCANNING_TXT
                    };
                }
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("[FileCountAndSizeParsing] : Exception in AppendSizeAndCount. " + ex.Message);
                // Returns the empty BackupsetStats created at the start, so a failure still adds
                // an element rather than breaking the caller's Select.
                return vals;
            }
        }

        /// <summary>
        /// Handler for NetworkManager.AvailabilityChanged; the event arguments are not used.
        /// </summary>
        private void ConnectionStatusChanged(Object sender,NetworkConnectionStatusChangedArgs e)
        {
            this.GetAllPropagatedData();
        }

        /// <summary>
        /// Pulls propagated data for every logged-in profile when the network is up. For each
        /// profile, it reads the propagation data of the profile's existing ConnectedChannels and,
        /// for non-websock users, the data of the user's master propagation channel. It builds
        /// channel parameters only to learn the user and profile names; no channel is started here.
        /// </summary>
        private void GetAllPropagatedData()
        {
            if (NetworkManager.IsAvailable)
            {
                RemoteLog.Write_Trace("Network is available.");
                // Waits 5 s after the network comes up before touching the profiles.
                Thread.Sleep(5000);
                // GetLoggedInProfileUsers pairs each profile name, the key, with its user name,
                // the value.
                foreach (KeyValuePair<string, string> kvpair in objUtil.GetLoggedInProfileUsers())
                {
                    IDComponent.Utility.Util objUtilProfile = new IDComponent.Utility.Util(APPPATH, EXEPATH, kvpair.Key);

                    // Under APPID "4", an account whose ACCTYPE is "ibwin" in any case returns
                    // from the whole method, so profiles later in the loop are skipped as well.
                    if (APPID == "4")
                    {
                        string accType = string.Empty;
                        objUtilProfile.ReadUserProfile(APPPATH + IBCOMMON + "\\" + kvpair.Value.Trim() + "\\", IBWINSERVERINI, ELMERAIDRIVE, "ACCTYPE", ref accType);
                        if (accType.ToLowerInvariant() == "ibwin")
                        {
                            RemoteLog.Write_Trace(kvpair.Value + " old user");
                            return;
                        }
                    }

                    // GetChannelParams returns null when the notify server entry is empty,
                    // AdoptLogout is "1" or the server time cannot be started. Those profiles skip
                    // the propagation read.
                    ChannelParams newChannel = GetChannelParams(kvpair.Value.ToLowerInvariant(), kvpair.Key);
                    if (newChannel != null)
                    {
                        // Finds the running channel by comparing profile names case-insensitively.
                        // With no match, FirstOrDefault yields a pair with a null Value, and
                        // UpdatefromPropagationChannel swallows the resulting exception.
                        UpdatefromPropagationChannel(newChannel.Username, kvpair.Key, profileChannelList.Where(x => x.Key.ToLowerInvariant() == newChannel.ProfileName.ToLowerInvariant()).FirstOrDefault().Value);
                    }
                    // GetMasterChannelParams returns null for websock users and for the plan types
                    // it excludes, so only the remaining accounts read master propagation data
                    // here.
                    ChannelParams masterChannel = GetMasterChannelParams(kvpair.Value.ToLowerInvariant(), kvpair.Key);
                    if (masterChannel != null)
                    {
                        // Looks up the master channel by case-insensitive profile name and hands
                        // it over with the master parameters' user name.
                        UpdatefromMasterPropagationChannel(masterChannel.Username, masterPropagationChannels.Where(x => x.Key.ToLowerInvariant() == masterChannel.ProfileName.ToLowerInvariant()).FirstOrDefault().Value);
                    }
                }
            }
            else
            {
                RemoteLog.Write_Trace("Network is not available");
            }
        }
        /// <summary>
        /// Hourly timer callback; the state argument is not used. For each logged-in profile it
        /// skips accounts marked AdoptLogout, stops channels for accounts whose ACCSTATUS is "C" or
        /// "E", and otherwise restarts channels whose notify server address changed. It then
        /// re-reads the HTTPS setting and restarts the profile's channels when that setting flips.
        /// </summary>
        private void CheckForNotifyIPChange(object state)
        {
            foreach (KeyValuePair<string, string> kvpair in objUtil.GetLoggedInProfileUsers())
            {
                string adopt_logout = String.Empty;
                // AdoptLogout "1" skips the profile entirely, including the HTTPS re-check further
                // down.
                objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + kvpair.Value + "\\", IBWINSERVERINI, ELMERAIDRIVE, "AdoptLogout", ref adopt_logout);
                if (adopt_logout == "1")
                    continue;

                IDComponent.Utility.Util objUtilProfile = new IDComponent.Utility.Util(APPPATH, EXEPATH, kvpair.Key);
                string accstatus = string.Empty;
                objUtilProfile.ReadUserProfile(APPPATH + IBCOMMON + "\\" + kvpair.Value + "\\", IBWINSERVERINI, ELMERAIDRIVE, "ACCSTATUS", ref accstatus);
                // ACCSTATUS "C" or "E" only stops the profile's channels. The master propagation
                // channel is left as it is.
                if (accstatus == "C" || accstatus == "E")
                {
                    Stop(kvpair.Key);
                }
                else
                {
                    // As in GetAllPropagatedData, an "ibwin" account under APPID "4" returns from
                    // the whole callback, so later profiles wait for the next tick.
                    if (APPID == "4")
                    {
                        string accType = string.Empty;
                        objUtilProfile.ReadUserProfile(APPPATH + IBCOMMON + "\\" + kvpair.Value.Trim() + "\\", IBWINSERVERINI, ELMERAIDRIVE, "ACCTYPE", ref accType);
                        if (accType.ToLowerInvariant() == "ibwin")
                        {
                            RemoteLog.Write_Trace(kvpair.Value + " old user");
                            return;
                        }
                    }
                    // Compares stored notify server addresses with the running channels and
                    // restarts the ones that changed. A profile with no channels is restarted
                    // through LoginChanged.
                    CheckandRestartChannels(kvpair.Value, kvpair.Key);
                }

                // Keeps the HTTPS value in force before this re-read, so a change made in the INI
                // since the last check can be detected.
                bool useHttpsPrev = RemoteUtil.UseHttps;
                string useHttps = string.Empty;
                objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "EnableHttps", ref useHttps);
                // Same rule as in the constructor: a missing or "1" EnableHttps turns HTTPS on and
                // forces RunOldAPI true, and any other value turns HTTPS off.
                if (string.IsNullOrEmpty(useHttps) || useHttps == "1")
                {
                    RemoteUtil.UseHttps = true;
                    RemoteUtil.RunOldAPI = true;
                }
                else
                {
                    RemoteUtil.UseHttps = false;
                }

                if (RemoteUtil.RunOldAPI)
                {
                    WebManageConstants.ConvertToOldAPI();
                }

                // A flipped HTTPS setting changes which NOTIFYSERVERIP key GetChannelParams reads,
                // so the channels are stopped and started again, with forceEnable false.
                if (useHttpsPrev != RemoteUtil.UseHttps)
                {
                    RemoteLog.Write_Trace("Shifting to http: " + RemoteUtil.UseHttps);
                    Stop(kvpair.Key);
                    Start(kvpair.Value, kvpair.Key,false);
                }
                    
            }
        }

        /// <summary>
        /// Creates the single instance on first read. Every later read returns that same object.
        /// </summary>
        public static CloudManagement Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new CloudManagement();
                }
                return instance;
            }
        }

        /// <summary>
        /// Reacts to messages the local TCP server has sent. Backup and restore progress is
        /// forwarded to browsers; a backup or restore result becomes log, status, stop and
        /// schedule-status items; backup commands go to SendProgress; scheduler commands resend the
        /// schedule. Any exception, including a missing profile entry in profileChannelList, ends
        /// in the trace at the bottom.
        /// </summary>
        void Instance_ServerMessageSent(object sender, IDComponent.TCP.MessageEventArgs e)
        {
            string progress = string.Empty;
            object progjsonObj = null;
            object loginfojson = null;
            try
            {
                // Only Backup, SchBackup, Restore and Memberrestore progress is forwarded;
                // progress for other operation types is ignored.
                if (e.Message.Type == MessageType.Progress)
                {
                    ProgressResponse tcpmsg = e.Message as ProgressResponse;
                    if (tcpmsg.OpType == OpType.Backup ||
                        tcpmsg.OpType == OpType.SchBackup ||
                        tcpmsg.OpType == OpType.Restore ||
                        tcpmsg.OpType == OpType.Memberrestore)
                    {
                        // Drops everything before the payload: the text from the first "<item"
                        // when present, otherwise from the first "{". Example: "hdr{...}" becomes
                        // "{...}".
                        progress = e.Message.Contents.Contains("<item") ? e.Message.Contents.Remove(0, e.Message.Contents.IndexOf("<item")) : e.Message.Contents.Remove(0, e.Message.Contents.IndexOf("{"));

                        if (profileChannelList[e.Message.ProfileName].IsWebsock == true)
                        {       
                            IDictionary<string, string> progressInfo = new Dictionary<string, string>();
                            // Websock channels get a dictionary. Both "MSG_PREP_FILE_LIST" and
                            // "MSG_ADV" payloads are reported with desc "MSG_PREP_FILE_LIST"; for
                            // MSG_ADV the set name is left empty.
                            if (progress.Contains("MSG_PREP_FILE_LIST"))
                            {
                                progressInfo.Add("desc", "MSG_PREP_FILE_LIST");
                                progressInfo.Add("username", Util.GetAttributeValue("username=\"", progress));
                                progressInfo.Add("bkpSetName", Util.GetAttributeValue("bkpSetName=\"", progress));
                            }
                            else if (progress.Contains("MSG_ADV"))
                            {
                                progressInfo.Add("desc", "MSG_PREP_FILE_LIST");
                                progressInfo.Add("username", Util.GetAttributeValue("username=\"", progress));
                                progressInfo.Add("bkpSetName", "");
                            }
                            else
                            {
                                // Any other payload uses the message's own JObjectContent
                                // dictionary, so the prgtype and gid keys below are added to that
                                // same object.
                                progressInfo = tcpmsg.JObjectContent;
                            }

                            // prgtype is 2 for a manual backup, 1 for a scheduled backup, 3 for a
                            // restore and 4 for a member restore. Both backup kinds take their gid
                            // from BackupID, and both restore kinds from RestoreID.
                            if (tcpmsg.OpType == OpType.Backup)
                            {
                                progressInfo.Add("prgtype", "2");
                                progressInfo.Add("gid", this.BackupID.ToString());
                            }
                            else if (tcpmsg.OpType == OpType.SchBackup)
                            {
                                progressInfo.Add("prgtype", "1");
                                progressInfo.Add("gid", this.BackupID.ToString());
                            }
                            else if (tcpmsg.OpType == OpType.Restore)
                            {
                                progressInfo.Add("prgtype", "3");
                                progressInfo.Add("gid", this.RestoreID.ToString());
                            }
                            else if (tcpmsg.OpType == OpType.Memberrestore)
                            {
                                progressInfo.Add("prgtype", "4");
                                progressInfo.Add("gid", this.RestoreID.ToString());
                            }

                            progjsonObj = JObject.FromObject(progressInfo);
                        }
                        else
                        {
                            // Non-websock payloads are XML-like. The text is cut at the last "/>",
                            // and the extra attributes are appended before closing it again.
                            // Example: with BackupID 1, a manual backup's <item p="5"/> becomes
                            // <item p="5" prgtype="2" gid="1"/>.
                            progress = progress.Remove(progress.LastIndexOf("/>"));

                            if (tcpmsg.OpType == OpType.Backup)
                            {
                                progress = progress + " prgtype=\"2\" gid=\"" + this.BackupID.ToString() + "\"/>";
                            }
                            else if (tcpmsg.OpType == OpType.SchBackup)
                            {
                                progress = progress + " prgtype=\"1\" gid=\"" + this.BackupID.ToString() + "\"/>";
                            }
                            else if (tcpmsg.OpType == OpType.Restore)
                            {
                                progress = progress + " prgtype=\"3\" gid=\"" + this.RestoreID.ToString() + "\"/>";
                            }
                            else if (tcpmsg.OpType == OpType.Memberrestore)
                            {
                                progress = progress + " prgtype=\"4\" gid=\"" + this.RestoreID.ToString() + "\"/>";
                            }
                        }

                        // Progress is queued only while a browser is connected. isProgress marks
                        // it for the 5-second throttle in SendData, so most progress items are
                        // dropped.
                        if (this.IsBrowserConnected(e.Message.ProfileName))
                        {
                            SendDataDetails sendData = new SendDataDetails();
                            sendData.profilename = e.Message.ProfileName;
                            sendData.channeltype = ChannelType.Progress;
                            if (profileChannelList[e.Message.ProfileName].IsWebsock == true)
                            {
                                sendData.JObjectContent = progjsonObj;
                            }
                            else
                            {
                                sendData.datatosend = progress;
                            }
                            sendData.isProgress = true;
                            this.SendData(sendData);
                        }
                    }
                }
                else if (e.Message.Type == MessageType.Response && e.Message is BackupRestoreResult)
                {
                    BackupRestoreResult backupRestoreRes = e.Message as BackupRestoreResult;

                    if (!profileChannelList.ContainsKey(backupRestoreRes.ProfileName) && !DeleteComputerUtil.IsComputerDeleted(backupRestoreRes.UserName, backupRestoreRes.ProfileName))
                    {
                        Start(backupRestoreRes.UserName, backupRestoreRes.ProfileName, false);
                        RemoteLog.Write_Trace("Machine is offline.Hence starting the websock for profile - " + backupRestoreRes.ProfileName + ", before sending backup-restore result");
                    }

                    // CDP results stop here, after the channel check, so none of the log or status
                    // items below are sent for them.
                    if (backupRestoreRes.IsCDP) { return; }

                    LogviewProcess logview = new LogviewProcess(APPPATH, EXEPATH);
                    SendDataDetails sendData = new SendDataDetails();
                    sendData.profilename = backupRestoreRes.ProfileName;
                    sendData.username = backupRestoreRes.UserName;
                    sendData.channeltype = ChannelType.Log;
                    // Websock channels get the latest JSON logs as the payload. datatowrite stores
                    // them as a single-element array whose "logdata" value is the log JArray
                    // serialized to text. Both log readers get 30 as their count argument.
                    if (profileChannelList[e.Message.ProfileName].IsWebsock == true)
                    {
                        sendData.JObjectContent = logview.ReadLatestJsonLogs(backupRestoreRes.UserName, backupRestoreRes.ProfileName, 30);
                        sendData.datatowrite = JArray.FromObject(new List<Dictionary<string, string>>() { new Dictionary<string, string>() { { "logdata", ((JArray)sendData.JObjectContent).ToString() } } });
                    }
                    else
                    {
                        sendData.datatowrite = logview.ReadLatestLogs(backupRestoreRes.UserName, backupRestoreRes.ProfileName, 30);
                    }
                    SendData(sendData);

                    System.Threading.Thread.Sleep(50);
                    // Only "backup", "schbackup" and "restore", compared case-insensitively,
                    // produce the status, stop and schedule items below. A member restore result
                    // gets only the log item.
                    if (backupRestoreRes.OpType.ToLowerInvariant() == "backup" || backupRestoreRes.OpType.ToLowerInvariant() == "schbackup" || backupRestoreRes.OpType.ToLowerInvariant() == "restore")
                    {
                        string lastbkpTime = GetserverTime(backupRestoreRes.ProfileName);
                        string loginfo = String.Empty;

                        string isinProgress = string.Empty;
                        objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + backupRestoreRes.UserName + "\\", IBWINSERVERINI, ELMERAIDRIVE, "LastBackupStatus", ref isinProgress);
                        // A stored LastBackupStatus of three or more characters gives its first
                        // character as the status; for example "1xx" gives "1". Otherwise the
                        // result decides: "0" when Errors is empty and Result is true, "1" in any
                        // other case.
                        if (!string.IsNullOrEmpty(isinProgress) && isinProgress.Length >= 3)
                        {
                            isinProgress = isinProgress[0].ToString();
                        }
                        else
                        {
                            isinProgress = string.IsNullOrEmpty(backupRestoreRes.Errors) && backupRestoreRes.Result == true ? "0" : "1";
                        }

                        if (profileChannelList[e.Message.ProfileName].IsWebsock == true)
                        {
                            Dictionary<string, string> loginfoJson = new Dictionary<string, string>();
                            string lastbkpTimestamp = string.IsNullOrEmpty(lastbkpTime) ? Util.DatetimeToLong(DateTime.Now).ToString() : lastbkpTime;
                            // lbs joins the timestamp, the status and the backup kind: 2 for a
                            // local backup, 1 for a wimlib backup, 0 otherwise. Example: a time of
                            // "123456", status "0" and a wimlib backup give "123456_0_1". When the
                            // server time is empty, the current local time converted by
                            // DatetimeToLong replaces the timestamp.
                            loginfoJson.Add("lbs", lastbkpTimestamp + "_" + isinProgress + "_" + (backupRestoreRes.IsLocalBackup == true ? "2" : (backupRestoreRes.IsWimlibBackup == true ? "1" : "0")));
                            // "la" keeps the raw server time, which may be empty even when lbs has
                            // a fallback timestamp.
                            loginfoJson.Add("la", lastbkpTime);
                            progjsonObj = JObject.FromObject(loginfoJson);
                            loginfojson = JArray.FromObject(new List<Dictionary<string, string>>() { loginfoJson });

                            try
                            {
                                RemoteLog.Write_Trace("[BackupRestoreResult] : " + loginfojson?.ToString());
                            }
                            catch (Exception ex)
                            {
                                RemoteLog.Write_Trace("[BackupRestoreResult] ex: " + ex.Message);
                                // Fallback trace, used only if building the first trace throws.
                                // Its suffix is "1" for a local backup and "0" otherwise.
                                RemoteLog.Write_Trace("[BackupRestoreResult] : " + lastbkpTimestamp + "_" + isinProgress + "_" + (backupRestoreRes.IsLocalBackup == true ? "1" : "0"));
                            }
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(lastbkpTime))
                            {
                                // For non-websock channels the time attribute is the server time,
                                // or the current local time converted by DatetimeToLong when the
                                // server time is empty; inprogress is always "0" here because the
                                // run has ended.
                                loginfo = String.Format("<item inprogress=\"0\" status=\"{0}\" time=\"{1}\"/>", isinProgress, lastbkpTime);
                            }
                            else
                            {
                                loginfo = String.Format("<item inprogress=\"0\" status=\"{0}\" time=\"{1}\"/>", isinProgress, Util.DatetimeToLong(DateTime.Now));
                            }

                            RemoteLog.Write_Trace("[BackupRestoreResult] : " + loginfo);
                        }
                        try
                        {
                            // Passes the status to the admin side through the profile's master
                            // channel. Profiles without a master channel throw on the lookup, and
                            // the empty catch ignores it.
                            this.masterPropagationChannels[backupRestoreRes.ProfileName].UpdateBkpStatustoAdmin(backupRestoreRes.ProfileName, isinProgress);
                        }
                        catch { }
                        
                        // Restore results skip the Backupstatus item; both backup kinds send it.
                        if (backupRestoreRes.OpType.ToLowerInvariant() != "restore")
                        {
                            SendDataDetails sendData2 = new SendDataDetails();
                            sendData2.profilename = e.Message.ProfileName;
                            sendData2.channeltype = ChannelType.Backupstatus;
                            if (profileChannelList[e.Message.ProfileName].IsWebsock == true)
                            {
                                sendData2.JObjectContent = progjsonObj;
                                sendData2.datatowrite = loginfojson;
                            }
                            else
                            {
                                sendData2.datatowrite = loginfo;
                            }
                            this.SendData(sendData2);
                        }

                        // Chooses the operation type and gid for the stop item: scheduled backup 2
                        // with SchBkpID, manual backup 1 with BackupID, restore 3 with RestoreID.
                        int opType = 1;
                        int Id = 0;

                        if (backupRestoreRes.OpType.ToLowerInvariant() == "schbackup")
                        {
                            opType = 2;
                            Id = this.SchBkpID;
                        }
                        else if (backupRestoreRes.OpType.ToLowerInvariant() == "backup")
                        {
                            opType = 1;
                            Id = this.BackupID;
                        }
                        else if (backupRestoreRes.OpType.ToLowerInvariant() == "restore")
                        {
                            opType = 3;
                            Id = this.RestoreID;
                        }

                        System.Threading.Thread.Sleep(50);
                        string loginfo2 = String.Empty;


                        // The "?stop" item reuses loginfojson, replacing the status array built
                        // above; this is why the Backupstatus item has already been queued. It is
                        // not flagged isProgress, so the throttle never drops it.
                        if (profileChannelList[e.Message.ProfileName].IsWebsock == true)
                        {
                            IDictionary<string, string> loginfoJson = new Dictionary<string, string>();
                            loginfoJson.Add("desc", "?stop");
                            loginfoJson.Add("prgtype", opType.ToString());
                            loginfoJson.Add("gid", Id.ToString());
                            loginfojson = JObject.FromObject(loginfoJson);

                        }
                        else
                        {
                            loginfo2 = String.Format("<item desc=\"?stop\" prgtype=\"{0}\" gid=\"{1}\"/>", opType.ToString(), Id);
                        }

                        SendDataDetails sendData3 = new SendDataDetails();
                        sendData3.profilename = e.Message.ProfileName;
                        sendData3.channeltype = ChannelType.Progress;
                        if (profileChannelList[e.Message.ProfileName].IsWebsock == true)
                        {
                            sendData3.JObjectContent = loginfojson;
                        }
                        else
                        {
                            sendData3.datatosend = loginfo2;
                        }
                        this.SendData(sendData3);

                        // Websock channels also get a fresh schedule status from
                        // GetJsonBackupEvents, so the next scheduled time shown updates after each
                        // run.
                        if (profileChannelList[e.Message.ProfileName].IsWebsock == true)
                        {
                            loginfojson = this.GetJsonBackupEvents(backupRestoreRes.UserName, e.Message.ProfileName);

                            SendDataDetails sendData4 = new SendDataDetails();
                            sendData4.profilename = e.Message.ProfileName;
                            sendData4.channeltype = ChannelType.Jsonscheduledstatus;
                            sendData4.JObjectContent = loginfojson;
                            this.SendData(sendData4);
                        }
                    }
                }
                else if (e.Message.Type == MessageType.Command && e.Message is TCPCommand)
                {
                    // A TCPCommand goes through SendProgress, which only acts on backup-start
                    // commands whose Contents is "1".
                    TCPCommand command = e.Message as TCPCommand;
                    SendProgress(command, e.Message);
                    // For BACKUPSTATUSCOMMAND the Contents field is used as the user name for
                    // GetJsonBackupEvents.
                    if (e.Message is TCPCommand && (e.Message as TCPCommand).Command == Commands.BACKUPSTATUSCOMMAND)
                    {
                        if (profileChannelList[e.Message.ProfileName].IsWebsock == true)
                        {
                            loginfojson = this.GetJsonBackupEvents(e.Message.Contents, e.Message.ProfileName);

                            SendDataDetails sendData = new SendDataDetails();
                            sendData.profilename = e.Message.ProfileName;
                            sendData.channeltype = ChannelType.Jsonscheduledstatus;
                            sendData.JObjectContent = loginfojson;
                            this.SendData(sendData);
                        }
                    }
                }
                else if (e.Message is RemoteManageSchCommand)
                {
                    SchedulerFormat(e.Message);

                    if (profileChannelList[e.Message.ProfileName].IsWebsock == true)
                    {
                        loginfojson = this.GetJsonBackupEvents((e.Message as RemoteManageSchCommand).UserName, e.Message.ProfileName);

                        SendDataDetails sendData = new SendDataDetails();
                        sendData.profilename = e.Message.ProfileName;
                        sendData.channeltype = ChannelType.Jsonscheduledstatus;
                        sendData.JObjectContent = loginfojson;
                        this.SendData(sendData);
                    }
                }
            }
            catch (Exception ex) {
                RemoteLog.Write_Trace("Instance_ServerMessageSent: " + ex.Message);
            }
        }
        /// <summary>
        /// Copies an old machine's data into the current profile during adoption. For non-websock
        /// channels, each stored channel (both backup-set kinds, scheduler and settings) is read
        /// from persistent storage, rewritten for this machine and passed to
        /// connectedchannel_DataReceived as if it had just arrived. Websock channels load the old
        /// machine's JSON tables instead. Nothing happens unless IsOldDataRequired is set, and
        /// every exception is swallowed.
        /// </summary>
        private void GetOldMachineData(TCPMessage message)
        {
            try
            {
                RemoteManageAdoptionRequestCommand cmd = message as RemoteManageAdoptionRequestCommand;
                RemoteLog.Write_Trace("RemoteManageAdoptionRequestCommand received.");
                if (cmd.IsOldDataRequired)
                {
                    if (!profileChannelList[cmd.CurrentProfName].IsWebsock)
                    {
                        // Fixed order: both backup-set kinds first, then the scheduler, then the
                        // settings.
                        ChannelType[] channels = new ChannelType[] { ChannelType.WimlibBackupset, ChannelType.LocalbackupBackupset, ChannelType.Scheduler, ChannelType.Settings };
                        foreach (ChannelType channel in channels)
                        {
                            string filecontent = profileChannelList[cmd.CurrentProfName].PersistantStorageRead(cmd.OldMachineProfile, cmd.OldMacID, channel);
                            if (!string.IsNullOrEmpty(filecontent))
                            {
                                RemoteLog.Write_Trace("[CONTENT] : " + filecontent);
                                string content = filecontent;
                                if (channel == ChannelType.WimlibBackupset || channel == ChannelType.LocalbackupBackupset)
                                {
                                    // Backup-set content may be stored compressed. If
                                    // decompression fails or gives empty text, the original text
                                    // is used unchanged.
                                    bool issuccess = Util.DecompressString(filecontent, ref content);
                                    RemoteLog.Write_Trace("[AFTER-COMPRESSION] : " + content);
                                    if (!string.IsNullOrEmpty(content) & issuccess)
                                    {
                                        // The decompressed text is kept for the merge below.
                                    }
                                    else
                                    {
                                        content = filecontent;
                                    }

                                    List<string> bkpCDP = new List<string>();
                                    // Old sets are merged into this profile's own set of the same
                                    // kind. Example: for current profile "PC2", the wimlib set
                                    // name is "Default BackupSet_PC2".
                                    var bkpSetname = channel == ChannelType.WimlibBackupset ? "Default BackupSet_" : "LocalBackupSet_";
                                    bkpSetname += cmd.CurrentProfName;
                                    objUtil.GetBackupSetContent(bkpSetname, cmd.UserName, ref bkpCDP);

                                    // Appends the old lines to the set's current content and
                                    // removes duplicates ignoring case, so "C:\\A\\" and "c:\\a\\"
                                    // count as one entry.
                                    bkpCDP.AddRange(content.Split(new string[] { Environment.NewLine }, StringSplitOptions.None));
                                    bkpCDP = bkpCDP.Distinct(StringComparer.InvariantCultureIgnoreCase).ToList();

                                    List<string> formattedbkpSet = new List<string>();

                                    // Content starting with "/" is used as it stands. Any other
                                    // content goes through PrepareBackupset, which drops nested
                                    // entries and puts folders first.
                                    if (!content.StartsWith("/"))
                                    {
                                        formattedbkpSet = PrepareBackupset(bkpCDP);
                                    }
                                    else
                                    {
                                        formattedbkpSet = bkpCDP;
                                    }

                                    if (formattedbkpSet.Count > 0)
                                    {
                                        content = string.Join(Environment.NewLine, formattedbkpSet.Distinct(StringComparer.InvariantCultureIgnoreCase));
                                        // Prefixes a header line naming the set, with the name
                                        // URL-decoded; for example "PC%20A" becomes "PC A". When
                                        // the merged list is empty, no header is added and the
                                        // content stays as decompressed.
                                        content = "<backupsetname=\"" + HttpUtility.UrlDecode(bkpSetname) + "\"/>" + Environment.NewLine + content;
                                    }

                                    RemoteLog.Write_Trace("[AFTER-BKPSETPARSING] : " + content);
                                }
                                else if (channel == ChannelType.Scheduler)
                                {
                                    // Schedule lines are rebuilt one by one. A line without
                                    // bksetname is kept unchanged; a line whose set starts with
                                    // "Default" or "Local" and contains the old profile name is
                                    // rewritten; every other line is dropped.
                                    content = string.Empty;
                                    foreach (string eachSch in filecontent.Split(new string[] { Environment.NewLine }, StringSplitOptions.None))
                                    {
                                        string modifiedSch = string.Empty;
                                        string bksetname = Util.GetAttributeValue("bksetname=\"", eachSch);
                                        if (string.IsNullOrEmpty(bksetname))
                                        {
                                            content += (string.IsNullOrEmpty(modifiedSch) ? eachSch : modifiedSch) + Environment.NewLine;
                                        }
                                        else if (bksetname.StartsWith("Default") || bksetname.StartsWith("Local"))
                                        { 
                                            if (bksetname.Contains(cmd.OldMachineProfile))
                                            {
                                                string oldProfileUser = "ProfileUser=\"" + cmd.OldMachineProfile + "\"";
                                                string currentProfileUser = "ProfileUser=\"" + cmd.CurrentProfName + "\"";
                                                // Example: old profile "OLD", current "NEW",
                                                // bksetname "Default BackupSet_OLD":
                                                // ProfileUser="OLD" becomes ProfileUser="NEW" and
                                                // bksetname becomes "Default BackupSet_NEW".
                                                modifiedSch = eachSch.Replace(oldProfileUser, currentProfileUser);

                                                string oldBkpset = "bksetname=\"" + bksetname + "\"";
                                                string newBkpset = bksetname.StartsWith("Default") ? "Default BackupSet_" : "LocalBackupSet_";
                                                newBkpset = "bksetname=\"" + newBkpset + cmd.CurrentProfName + "\"";

                                                content += modifiedSch.Replace(oldBkpset, newBkpset) + Environment.NewLine;
                                            }
                                        }
                                    }
                                }
                                else if (channel == ChannelType.Settings)
                                {
                                    // Replaces the old machine's txt_mpc value with this machine's
                                    // computer name for the user. ParseExcludedData then turns the
                                    // pipe-separated exclude list into separate lines.
                                    string mpc_value = Util.GetAttributeValue("txt_mpc=\"", filecontent);
                                    string old_mpc = "txt_mpc=\"" + mpc_value + "\"";
                                    string mpcname = objUtil.GetCompName(cmd.UserName);
                                    string new_mpc = "txt_mpc=\"" + mpcname + "\"";
                                    content = content.Replace(old_mpc, new_mpc);
                                    content = this.ParseExcludedData(content);
                                }

                                RemoteLog.Write_Trace("Transferring channel : " + channel + ", data : " + content);
                                WebManageDataDetails webDetails = new WebManageDataDetails();
                                webDetails.Username = cmd.UserName;
                                webDetails.ProfileName = cmd.CurrentProfName;
                                // Both backup-set kinds are delivered as the generic Backupset
                                // type.
                                webDetails.DataType = channel == ChannelType.WimlibBackupset || channel == ChannelType.LocalbackupBackupset ? ChannelType.Backupset : channel;
                                webDetails.Data = content;
                                this.connectedchannel_DataReceived(webDetails);
                            }
                        }
                        // Set once the stored channels have been processed, whether or not any
                        // held data.
                        RemoteUtil.IsDataPropagated = true;
                    }
                    else
                    {
                        // Websock adoption reads the old machine's tables with IsPropData false,
                        // so ParseJsonMachinePropData rewrites set names and schedules for this
                        // profile.
                        GetMachineWebsockDataFromJsonDB(cmd.UserName, cmd.CurrentProfName, cmd.OldMachineProfile, cmd.OldMacID, false, cmd.IsOldDataRequired);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Normalizes a schedule time to "MM-dd-yyyy H:mm:ss" using the invariant culture. It tries
        /// that same format first, then "yyyy-MM-dd HH:mm:ss zzz", then "yyyy-MM-dd HH:mm:ss". When
        /// none of the three parses, the input is returned unchanged.
        /// </summary>
        private string ParseSchTimeFormat(string nxtTrfValue)
        {
            string parsedVal = string.Empty;

            try
            {
                parsedVal = DateTime.ParseExact(nxtTrfValue, "MM-dd-yyyy H:mm:ss", System.Globalization.CultureInfo.InvariantCulture).ToString("MM-dd-yyyy H:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
            }
            catch {}

            // The second and third formats are tried only while the earlier attempts have left
            // parsedVal empty.
            if(string.IsNullOrEmpty(parsedVal))
            {
                try
                {
                    parsedVal = DateTime.ParseExact(nxtTrfValue, "yyyy-MM-dd HH:mm:ss zzz", System.Globalization.CultureInfo.InvariantCulture).ToString("MM-dd-yyyy H:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
                }
                catch { }
            }

            if (string.IsNullOrEmpty(parsedVal))
            {
                try
                {
                    parsedVal = DateTime.ParseExact(nxtTrfValue, "yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture).ToString("MM-dd-yyyy H:mm:ss", System.Globalization.CultureInfo.InvariantCulture);
                }
                catch { }
            }

            if (!string.IsNullOrEmpty(parsedVal))
            {
                return parsedVal;
            }
            else
            {
                return nxtTrfValue;
            }
        }

        /// <summary>
        /// Sorts the caller's list in place, so the caller sees its order change.
        /// </summary>
        private List<string> PrepareBackupset(List<string> bkpContent)
        {
            // drops paths that lie under another entry of the set, then lists folders before files
            bkpContent.Sort();
            List<string> cleanedupbackupSet = new List<string>();
            List<string> childpaths = new List<string>();
            List<string> files = new List<string>();
            List<string> fileonlypaths = new List<string>();
            try
            {
                // The loop keeps walking the original sorted list, while bkpContent is rebound
                // each time to a new list without the subpaths found so far.
                foreach (var item in bkpContent)
                {
                    // Collects every other entry that IsSubPathOf places under the current item.
                    // An entry equal to the item itself is not removed.
                    childpaths.AddRange(bkpContent.Where(x => x.IsSubPathOf(item) && x != item));
                    bkpContent = bkpContent.Except(childpaths).ToList();
                }

                // Despite its name, the list called files holds the entries ending in a backslash,
                // which are the folders; fileonlypaths holds the rest. Example: "C:\\A\\",
                // "C:\\A\\b.txt" and "D:\\c.txt" give "C:\\A\\" then "D:\\c.txt", when IsSubPathOf
                // puts b.txt under C:\\A\\.
                files.AddRange(bkpContent.Where(a => a.EndsWith("\\")));
                fileonlypaths.AddRange(bkpContent.Except(files));

                cleanedupbackupSet.AddRange(files);
                cleanedupbackupSet.AddRange(fileonlypaths);

                return cleanedupbackupSet;
            }
            catch (Exception)
            {
                RemoteLog.Write_Trace("Exception occured in PrepareBackupset");
                // On an exception, returns whatever was added so far. That is usually an empty
                // list, because the lists are only copied in at the end.
                return cleanedupbackupSet;
            }
            finally
            {
                // Clears only the helper lists. The returned list is a separate List, so its
                // contents are kept.
                childpaths.Clear();
                files.Clear();
                fileonlypaths.Clear();
            }
        }
        /// <summary>
        /// Dispatches messages received from the local TCP server by type. The checks run in order
        /// and the first match wins, so the general TCPCommand branch sees only messages no earlier
        /// branch took. Adoption, nickname, stop and login messages run on pool tasks; all other
        /// branches run on the calling thread.
        /// </summary>
        private void Instance_MessageReceived(object sender, TCPMessage message)
        {
            try
            {
                if (message is RemoteManageSchCommand)
                {
                    SchedulerFormat(message);
                    try
                    {
                        // After the schedule is sent, the admin side's alive time is refreshed
                        // through the profile's master channel, if it has one.
                        if (this.masterPropagationChannels.Keys.Contains(message.ProfileName))
                        {
                            this.masterPropagationChannels[message.ProfileName].UpdateAliveTimetoAdmin(false);
                        }
                    }
                    catch { }
                }
                else if (message is RemoteManageBkpSetCommand || message is BackupSetChangedFromContextMenu)
                {
                    this.BackupsetFormat(message);
                }
                else if (message is RemoteManageSettingsCommand)
                {
                    RemoteManageSettingsCommand cmd = message as RemoteManageSettingsCommand;
                    // SettingsFormat has no catch of its own, so its failures are logged by this
                    // method's catch.
                    this.SettingsFormat(cmd.UserName, cmd.ProfileName);

                    // Every logged-in profile of the same user, compared case-insensitively, also
                    // gets an RMDisable item carrying no content.
                    foreach (KeyValuePair<string, string> kvpair in objUtil.GetLoggedInProfileUsers())
                    {
                        if (kvpair.Value.ToLowerInvariant() == cmd.UserName.ToLowerInvariant())
                        {
                            SendDataDetails sendData = new SendDataDetails();
                            sendData.profilename = kvpair.Key;
                            sendData.username = cmd.UserName;
                            sendData.channeltype = ChannelType.RMDisable;
                            this.SendData(sendData);
                        }
                    }
                }
                else if (message is RemoteManageLogCommand)
                {
                    this.LogviewFormat(message);
                }
                else if (message is RemoteManageStatusCommand)
                {
                    RemoteManageStatusCommand cmd = message as RemoteManageStatusCommand;

                    SendDataDetails sendData = new SendDataDetails();
                    sendData.profilename = cmd.ProfileName;
                    sendData.channeltype = ChannelType.RMStatus;

                    // The status content is built from the INI values with forceupdate set, so it
                    // is produced even when the status flag is empty.
                    if (profileChannelList[message.ProfileName].IsWebsock == true)
                    {
                        sendData.JObjectContent = GetJsonstatusContent(cmd.UserName, cmd.ProfileName, true);
                        sendData.datatowrite = new JArray(sendData.JObjectContent); 
                    }
                    else
                    {
                        sendData.datatowrite = GetstatusContent(cmd.UserName, cmd.ProfileName, true);
                    }

                    // Contents "0" enables remote management and then sends the status.
                    if (cmd.Contents == "0")
                    {
                        this.profileChannelList[cmd.ProfileName].DisableEnableRemoteManage(true);
                        this.SendData(sendData);
                    }
                    else
                    {
                        // Any other Contents value sends the status and then disables remote
                        // management. For a non-websock channel the same object is queued a second
                        // time after datatosend is set to <item disable="1"/>.
                        if (profileChannelList[message.ProfileName].IsWebsock == false) 
                        {
                            this.SendData(sendData);
                            sendData.datatosend = "<item disable=\"1\"/>";
                        }
                        this.SendData(sendData);
                        this.profileChannelList[cmd.ProfileName].DisableEnableRemoteManage(false);
                    }
                    
                    try
                    {
                        this.masterPropagationChannels[cmd.ProfileName].UpdateAliveTimetoAdmin(false);
                    }
                    catch { }
                }
                else if (message is RemoteManagBkpsetNameCommand)
                {
                    this.BkpsetNamesFormat(message);
                }
                else if (message.Type == MessageType.Command && message is LoginCommand)
                {
                    // Login handling can stop and restart channels, which includes waits, so it
                    // runs on a pool task and does not block the TCP receive path.
                    Task.Factory.StartNew(() =>
                    {
                        this.LoginChangedForBriveDor(message);
                    });
                }
                else if (message.Type == MessageType.Command && message is NewBucketCreated)
                {
                    NewBucketCreated messageObj = message as NewBucketCreated;
                    if (profileChannelList.ContainsKey(messageObj.ProfileName))
                    {
                        // Re-registers this profile's machine with the server, passing false then
                        // true.
                        profileChannelList[messageObj.ProfileName].RegisterMachineDetails(false, true);
                        List<string> profilelist = new List<string>();
                        // Every other profile known to this installation is marked deleted. The
                        // key is <profile>_RMDelete = "1", written under the user's registry key
                        // in both HKEY_LOCAL_MACHINE and HKEY_CURRENT_USER, and IsComputerDeleted
                        // = "1" is written to the INI in the user's folder. Only the profile named
                        // in the message is left unmarked.
                        objUtil.ReadProfileNames(ref profilelist);
                        profilelist.Remove(messageObj.ProfileName);
                        string regPath = ResourceDictionary.Resources.GetResource("IDREGPATH");
                        foreach (string csid in profilelist)
                        {
                            if (!string.IsNullOrEmpty(csid))
                            {
                                IDComponent.Utility.Util objUtilCsid = new IDComponent.Utility.Util(APPPATH, EXEPATH, csid);
                                Util.WriteIntoRegistry("HKEY_LOCAL_MACHINE", @"SOFTWARE\" + regPath + @"\" + messageObj.UserName + @"\", csid + @"_RMDelete", "1", "String");
                                Util.WriteIntoRegistry("HKEY_CURRENT_USER", @"SOFTWARE\" + regPath + @"\" + messageObj.UserName + @"\", csid + @"_RMDelete", "1", "String");
                                objUtilCsid.WriteUserProfile(Util.GetAppDataPath() + @"IBCOMMON\" + messageObj.UserName + @"\", IBWINSERVERINI, ELMERAIDRIVE, "IsComputerDeleted", "1");
                            }
                        }
                    }
                }
                else if (message is RemoteManagArchiveCleanupCommand)
                {
                    RemoteManagArchiveCleanupCommand cmd = message as RemoteManagArchiveCleanupCommand;

                    SendDataDetails archCleanup = new SendDataDetails();
                    archCleanup.profilename = cmd.ProfileName;
                    archCleanup.channeltype = ChannelType.FreqArchive;
                    archCleanup.datatosend = cmd.Contents;
                    archCleanup.datatowrite = cmd.Contents;

                    // datatosend and datatowrite both start as the raw Contents. For websock
                    // channels datatowrite is replaced by an array holding the command's
                    // JObjectContent dictionary.
                    if (profileChannelList[message.ProfileName].IsWebsock == true)
                    {
                        archCleanup.JObjectContent = cmd.JObjectContent;
                        archCleanup.datatowrite = JArray.FromObject(new List<IDictionary<string, string>>(){cmd.JObjectContent});
                    }

                    this.SendData(archCleanup);
                }
                else if (message.Type == MessageType.Command && message is TCPCommand)
                {
                    TCPCommand tcpCommand = message as TCPCommand;
                    // Every TCPCommand goes through SendProgress first, which only acts on
                    // backup-start commands whose Contents is "1".
                    SendProgress(tcpCommand, message);
                    if (tcpCommand.Command == Commands.UPDATE_RM_STATUS)
                    {
                        // Non-empty Contents triggers a status update. Non-websock channels
                        // forward the Contents as they are; websock channels rebuild the status
                        // from the INI. Empty Contents makes the channel register again and fetch
                        // a new token.
                        if (!string.IsNullOrEmpty(tcpCommand.Contents))
                        {
                            SendDataDetails sendData = new SendDataDetails();
                            sendData.profilename = tcpCommand.ProfileName;
                            sendData.channeltype = ChannelType.RMStatus;

                            if (profileChannelList[tcpCommand.ProfileName].IsWebsock == false)
                            {
                                sendData.datatosend = tcpCommand.Contents;
                                sendData.datatowrite = tcpCommand.Contents;
                            }
                            else
                            {
                                sendData.JObjectContent = GetJsonstatusContent(profileChannelList[tcpCommand.ProfileName].Username, tcpCommand.ProfileName, true);
                                sendData.datatowrite = new JArray(sendData.JObjectContent); 
                            }

                            this.SendData(sendData);
                        }
                        else
                        {
                            profileChannelList[tcpCommand.ProfileName].ReRegisterandGetNewToken();
                        }
                        try
                        {
                            this.masterPropagationChannels[tcpCommand.ProfileName].UpdateAliveTimetoAdmin(false);
                        }
                        catch { }
                    }
                    else if (tcpCommand.Command == Commands.MOUNTDRIVE)
                    {
                        // The drive value goes out as JSON text {"drive": ...} in datatosend on
                        // both kinds of channel. Websock channels also get it as a JObject.
                        IDictionary<string, string> opacityData = new Dictionary<string, string>();
                        opacityData.Add("drive", tcpCommand.Contents.ToString());
                        SendDataDetails sData = new SendDataDetails();
                        sData.profilename = tcpCommand.ProfileName;
                        sData.channeltype = ChannelType.MountedDrive;
                        sData.datatosend = JObject.FromObject(opacityData).ToString();
                        if (profileChannelList[message.ProfileName].IsWebsock == true)
                        {
                            sData.JObjectContent = JObject.FromObject(opacityData);
                        }

                        this.SendData(sData);
                    }
                    else if (tcpCommand.Command == Commands.REQ_BACKUP_SET)
                    {
                        this.BackupsetFormat(message);
                    }
                    else if (tcpCommand.Command == Commands.MNTDRV_OPACITY)
                    {
                        try
                        {
                            // MNTDRV_OPACITY sends nothing itself; it only refreshes the admin
                            // alive time, passing true where the other paths pass false.
                            this.masterPropagationChannels[tcpCommand.ProfileName].UpdateAliveTimetoAdmin(true);
                        }
                        catch { }
                    }
                }
                else if (message is RemoteManageAdoptionRequestCommand)
                {
                   // Adoption, nickname updates and adoption stops each start and stop channels,
                   // so they run on pool tasks.
                   Task.Factory.StartNew(() =>
                    {
                        this.AdoptNewMachine(message);
                    });
                }
                else if (message is UpdateNickName)
                {
                    Task.Factory.StartNew(() =>
                    {
                        this.NickNameUpdate(message);
                    });
                }
                else if (message is RemoteManageStopCommand)
                {
                    Task.Factory.StartNew(() =>
                    {
                        this.StopRMDuringAdopt(message);
                    });
                }
            } 
            catch(Exception ex)
            {
                RemoteLog.Write_Trace("Instance_MesssageReceived: " + ex.Message);
            }
        }
        /// <summary>
        /// Stops both the profile's channels and its master channel through the same path the
        /// channel's AdoptMachineReceived event uses.
        /// </summary>
        private void StopRMDuringAdopt(TCPMessage message)
        {
            try
            {
                RemoteManageStopCommand cmd = message as RemoteManageStopCommand;
                RemoteLog.Write_Trace("RM stopped due to adopt log off");
                this.NewChannel_AdoptMachineReceived(cmd.UserName, cmd.ProfileName);
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("StopRMDuringAdopt: " + ex.Message);
            }
        }
        /// <summary>
        /// Makes sure the profile has running channels after a nickname change. For a profile
        /// already in masterPropagationChannels, StartMasterPropChannel finds the user in
        /// userProfileMapping and returns without creating another master channel.
        /// </summary>
        private void NickNameUpdate(TCPMessage message)
        {
            try
            {
                UpdateNickName msg = message as UpdateNickName;
                if(msg != null)
                {
                    if (!this.profileChannelList.ContainsKey(msg.ProfileName))
                    {
                        this.Start(msg.UserName, msg.ProfileName, false);
                    }

                    if (this.masterPropagationChannels.ContainsKey(msg.ProfileName))
                    {
                        this.StartMasterPropChannel(msg.UserName, msg.ProfileName);
                    }
                } 
            }
            catch(Exception ex)
            {
                RemoteLog.Write_Trace("NickNameUpdate: " + ex.Message);
            }

        }
        /// <summary>
        /// Adoption runs in a fixed order: copy the old machine's data, make sure this profile's
        /// channels run, start a master channel for non-websock channels, then send the adoption
        /// details through the profile's channel.
        /// </summary>
        private void AdoptNewMachine(TCPMessage message)
        {
            try
            {
                GetOldMachineData(message);
                RemoteManageAdoptionRequestCommand msg = message as RemoteManageAdoptionRequestCommand;
                if (!this.profileChannelList.ContainsKey(msg.CurrentProfName))
                {
                    this.Start(msg.UserName, msg.CurrentProfName, false);
                }

                // Only non-websock channels get a master propagation channel here, matching
                // GetMasterChannelParams, which returns null for websock users.
                if (!profileChannelList[msg.CurrentProfName].IsWebsock)
                {
                    if (!this.masterPropagationChannels.ContainsKey(msg.CurrentProfName))
                    {
                        this.StartMasterPropChannel(msg.UserName, msg.CurrentProfName);
                    }
                }
                profileChannelList[msg.CurrentProfName].SendAdoptionDetails(msg.OldMachineProfile, msg.OldMacID, msg.OldDeviceID);
            }
            catch(Exception ex)
            {
                RemoteLog.Write_Trace("AdoptNewMachine: " + ex.Message);
            }
        }
       
        /// <summary>
        /// Handles the start of a manual backup (REQ_BACK_PROG_PARAM) or a scheduled backup
        /// (REQ_PROG_PARAM) whose Contents is "1". It sends an in-progress backup status item and
        /// flips the matching run id, BackupID or SchBkpID. Any other command or Contents value
        /// does nothing.
        /// </summary>
        private void SendProgress(TCPCommand command, TCPMessage message, bool isFailureUpdate = false)
        {
            try
            {
                if (command.Command == Commands.REQ_BACK_PROG_PARAM || command.Command == Commands.REQ_PROG_PARAM)
                {
                    if (command.Contents == "1")
                    {
                        string lastbkpTime = GetserverTime(command.ProfileName);
                        string loginfo = String.Empty;
                        object loginfojson = null;
                        // Resets the throttle, so the first progress item of the new run is queued
                        // even if the previous run's last item was under 5 s ago.
                        lastprogressTime = DateTime.MinValue;
                        if (profileChannelList[message.ProfileName].IsWebsock == false)
                        {
                            // Non-websock: an in-progress item whose time is the server time, or
                            // the current local time converted by DatetimeToLong when the server
                            // time is empty.
                            if (!string.IsNullOrEmpty(lastbkpTime))
                            {
                                loginfo = String.Format("<item inprogress=\"1\" status=\"0\" time=\"{0}\"/>", lastbkpTime);
                            } 
                            else
                            {
                                loginfo = String.Format("<item inprogress=\"1\" status=\"0\" time=\"{0}\"/>", Util.DatetimeToLong(DateTime.Now));
                            }
                        }
                        else
                        {
                            IDictionary<string, string> loginfoJson = new Dictionary<string, string>();
                            string lastbkpTimestamp = string.IsNullOrEmpty(lastbkpTime) ? Util.DatetimeToLong(DateTime.Now).ToString() : lastbkpTime;

                            // Websock: lbs ends in "_1_0" for the failure update sent when a
                            // connection starts (from LastInProgressBackupStatus) and in "_3_0"
                            // for a real start. Example: server time "123456" on a real start
                            // gives "123456_3_0".
                            if (isFailureUpdate)
                            {
                                loginfoJson.Add("lbs", lastbkpTimestamp + "_1_0");
                            }
                            else
                            {
                                loginfoJson.Add("lbs", lastbkpTimestamp + "_3_0");
                            }
                            
                            loginfoJson.Add("la", lastbkpTime);
                            loginfojson = JObject.FromObject(loginfoJson);
                        }

                        // Flips between 0 and 1. Example: BackupID 0 becomes 1 on one manual start
                        // and returns to 0 on the next. REQ_PROG_PARAM flips SchBkpID the same
                        // way.
                        if (command.Command == Commands.REQ_BACK_PROG_PARAM)
                        {
                            if (this.BackupID == 0)
                                this.BackupID = 1;
                            else
                                this.BackupID = 0;
                        }
                        else
                        {
                            if (this.SchBkpID == 0)
                                this.SchBkpID = 1;
                            else
                                this.SchBkpID = 0;
                        }

                        SendDataDetails sendData = new SendDataDetails();
                        sendData.profilename = message.ProfileName;
                        sendData.channeltype = ChannelType.Backupstatus;
                        // Websock channels get the status object as the payload, and as a
                        // one-element JArray for datatowrite.
                        if (profileChannelList[message.ProfileName].IsWebsock == true)
                        {
                            sendData.JObjectContent = loginfojson;
                            sendData.datatowrite = new JArray(loginfojson);
                        }
                        else
                        {
                            sendData.datatowrite = loginfo;
                        }
                        this.SendData(sendData);
                    }
                    else if (command.Command == Commands.REQ_RES_PROG_PARAM)
                    {
                        if (this.RestoreID == 0)
                            this.RestoreID = 1;
                        else
                            this.RestoreID = 0;
                    }
                }
            }
            catch (Exception ex) {
                RemoteLog.Write_Trace("SendProgress: " + ex.Message);
            }
        }
      
        /// <summary>
        /// Handler for RequestProcess.BackupStatusEvent; it sends an in-progress backup status for
        /// the profile. Websock channels get lbs ending in "_3_0", as on a real backup start. The
        /// profile must have channels, otherwise the lookup throws and the catch logs it.
        /// </summary>
        public void SendBackupStatus(WebManageDataDetails webManageData)
        {
            try
            {
                string lastbkpTime = string.Empty;
                string loginfo = string.Empty;

                SendDataDetails sendData = new SendDataDetails();
                sendData.profilename = webManageData.ProfileName;
                sendData.channeltype = ChannelType.Backupstatus;
                sendData.username = webManageData.Username;

                if (profileChannelList[webManageData.ProfileName].IsWebsock == true)
                {
                    lastbkpTime = GetserverTime(webManageData.ProfileName);
                    object loginfojson = null;
                    IDictionary<string, string> loginfoJson = new Dictionary<string, string>();
                    string lastbkpTimestamp = string.IsNullOrEmpty(lastbkpTime) ? Util.DatetimeToLong(DateTime.Now).ToString() : lastbkpTime;
                    loginfoJson.Add("lbs", lastbkpTimestamp + "_3_0");
                    loginfoJson.Add("la", lastbkpTime);
                    loginfojson = JObject.FromObject(loginfoJson);
                    sendData.JObjectContent = loginfojson;
                    sendData.datatowrite = new JArray(loginfojson);
                }
                else
                {
                    // lastbkpTime is only read in the websock branch, so on this path it is still
                    // empty and the current local time converted by DatetimeToLong is always used.
                    if (!string.IsNullOrEmpty(lastbkpTime))
                    {
                        loginfo = String.Format("<item inprogress=\"1\" status=\"0\" time=\"{0}\"/>", lastbkpTime);
                    }
                    else
                    {
                        loginfo = String.Format("<item inprogress=\"1\" status=\"0\" time=\"{0}\"/>", Util.DatetimeToLong(DateTime.Now));
                    }
                    sendData.datatowrite = loginfo;
                }
               
                this.SendData(sendData);
            }
            catch (Exception ex) {
                RemoteLog.Write_Trace("SendBackupStatus: " + ex.Message);
            }
        }
        /// <summary>
        /// Handles a login message. When the user differs from the previous one, ignoring case,
        /// everything restarts through LoginChanged. Otherwise a "stop" mark left by
        /// connectedchannel_UpdateServerRequest restarts the channels and clears the mark, and
        /// without that mark the notify server addresses are re-checked and the machine
        /// re-registered. Master propagation data is then refreshed for users with a master channel
        /// unless an "adminall" file exists in the user's folder.
        /// </summary>
        private void LoginChangedForBriveDor(TCPMessage message)
        {
            try
            {
                LoginCommand loginCmd = message as LoginCommand;
                
                if(loginCmd.PreviousUser.ToLowerInvariant() != loginCmd.Contents.ToLowerInvariant())
                {
                    this.LoginChanged(loginCmd.ProfileName, loginCmd.Contents);
                }
                else
                {
                    string accstatus = string.Empty;
                    this.objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + loginCmd.Contents + "\\", IBWINSERVERINI, ELMERAIDRIVE, "ACCSTATUS_" + loginCmd.Contents, ref accstatus);
                    // The key is "ACCSTATUS_" followed by the user name, in the user's own INI
                    // folder. It is written as "stop" when the server reports a closed, expired or
                    // "M" account status.
                    if (accstatus == "stop")
                    {
                        if (!profileChannelList.ContainsKey(loginCmd.ProfileName) || profileChannelList[loginCmd.ProfileName] == null)
                        {
                            this.Start(loginCmd.Contents, loginCmd.ProfileName, false);
                        }
                        // Clearing the mark means a later login takes the re-check path instead.
                        this.objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + loginCmd.Contents + "\\", IBWINSERVERINI, ELMERAIDRIVE, "ACCSTATUS_" + loginCmd.Contents, string.Empty);
                    }
                    else
                    {
                        CheckandRestartChannels(loginCmd.Contents, loginCmd.ProfileName);
                        if (profileChannelList.ContainsKey(loginCmd.ProfileName))
                        {
                            profileChannelList[loginCmd.ProfileName].RegisterMachineDetails(false, false);
                        }
                    }
                    if (masterPropagationChannels.Keys.Contains(loginCmd.ProfileName) && userProfileMapping.Keys.Contains(loginCmd.Contents)
                        && Util.FileExists(APPPATH + IBCOMMON + "\\" + loginCmd.Contents + "\\adminall") == false)
                    {
                        // The refresh reads the shared master channel stored under this profile,
                        // so it also applies to the user's other profiles.
                        this.UpdatefromMasterPropagationChannel(loginCmd.Contents, masterPropagationChannels[loginCmd.ProfileName]);
                    }
                }
            } 
            catch(Exception ex)
            {
                RemoteLog.Write_Trace("LoginChangedForBriveDor: " + ex.Message);
            }
        }
        /// <summary>
        /// Sends the backup-set name list with forceupdate set, so it is sent even when the
        /// bkpnames flag is not "1"; GetBkpsetnames clears that flag. An empty result, meaning no
        /// names or an error, sends nothing.
        /// </summary>
        private void BkpsetNamesFormat(TCPMessage message)
        {
            try
            {
                RemoteManagBkpsetNameCommand cmd = message as RemoteManagBkpsetNameCommand;
                SendDataDetails sendData = new SendDataDetails();
                sendData.channeltype = ChannelType.Bkpsetnameslist;
                sendData.profilename = cmd.ProfileName;
                sendData.username = cmd.UserName;
                // For websock channels the names come back as JSON array text, and that string
                // goes into datatowrite.
                string data = this.GetBkpsetnames(cmd.UserName, cmd.ProfileName, true, profileChannelList[cmd.ProfileName].IsWebsock);
                if (!string.IsNullOrEmpty(data))
                {
                    sendData.datatowrite = data;
                    this.SendData(sendData);
                }
            }
            catch (Exception) { }
        }
        /// <summary>
        /// Sends the latest logs as the Log channel, with 30 passed to the log reader. Websock
        /// channels store the same serialized-logs wrapper that the result path in
        /// Instance_ServerMessageSent builds.
        /// </summary>
        private void LogviewFormat(TCPMessage message)
        {
            try
            {
                RemoteManageLogCommand cmd = message as RemoteManageLogCommand;
                SendDataDetails logview = new SendDataDetails();
                LogviewProcess logprocess = new LogviewProcess(APPPATH, EXEPATH);
                logview.channeltype = ChannelType.Log;
                logview.profilename = cmd.ProfileName;
                logview.username = cmd.UserName;
                if (profileChannelList[message.ProfileName].IsWebsock == true)
                {
                    logview.JObjectContent = logprocess.ReadLatestJsonLogs(cmd.UserName, cmd.ProfileName, 30);
                    logview.datatowrite = JArray.FromObject(new List<Dictionary<string, string>>() { new Dictionary<string, string>() { { "logdata", ((JArray)logview.JObjectContent).ToString() } } });
                }
                else
                {
                    logview.datatowrite = logprocess.ReadLatestLogs(cmd.UserName, cmd.ProfileName, 30);
                }
                this.SendData(logview);
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Sends every setting of the profile. Websock channels get the INI values converted to
        /// JSON plus a one-element array copy; others get the raw INI text. It has no catch, so
        /// failures reach the caller's handler.
        /// </summary>
        private void SettingsFormat(string username, string profilename)
        {
            SendDataDetails sendData = new SendDataDetails();
            SettingsReadWrite settingFile = new SettingsReadWrite(APPPATH, EXEPATH);
            sendData.channeltype = ChannelType.Settings;
            sendData.profilename = profilename;
            sendData.username = username;
            if (profileChannelList[profilename].IsWebsock == true)
            {
                sendData.JObjectContent = settingFile.ConvertAllINIvalueToJson(username, profilename);
                sendData.datatowrite = new JArray(sendData.JObjectContent);
            }
            else
            {
                sendData.datatowrite = settingFile.ReadAllINIvalue(username, profilename);
            }
            SendData(sendData);
        }

        /// <summary>
        /// Both message types carry the same fields and resend the named backup set through
        /// SendBackupData; any other message does nothing.
        /// </summary>
        private void BackupsetFormat(TCPMessage message)
        {
            try
            {
                if (message is RemoteManageBkpSetCommand)
                {
                    RemoteManageBkpSetCommand cmd = message as RemoteManageBkpSetCommand;
                    RemoteLog.Write_Trace("RemoteManageBkpSetCommand recieved, " + cmd.UserName + "::" + cmd.ProfileName + "::" + cmd.BackupSetName + "::" + cmd.Contents);
                    this.SendBackupData(cmd.UserName, cmd.ProfileName, cmd.BackupSetName);
                }
                else if (message is BackupSetChangedFromContextMenu)
                {
                    BackupSetChangedFromContextMenu cmd = message as BackupSetChangedFromContextMenu;
                    RemoteLog.Write_Trace("BackupSetChangedFromContextMenu recieved, " + cmd.UserName + "::" + cmd.ProfileName + "::" + cmd.BackupSetName + "::" + cmd.Contents);
                    this.SendBackupData(cmd.UserName, cmd.ProfileName, cmd.BackupSetName);
                }
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Reads a backup set's path list and queues it. The channel type is chosen with the same
        /// "default" rule as in SendStats.
        /// </summary>
        private void SendBackupData(string userName, string profName, string backupsetName)
        {
            try
            {
                RemoteLog.Write_Trace("value recieved, " + userName + "::" + profName + "::" + backupsetName);
                List<string> backupSetContent = new List<string>();
                SendDataDetails sendData = new SendDataDetails();
                sendData.channeltype = profileChannelList[profName].IsWebsock == true ? (backupsetName.ToLowerInvariant().Contains("default") ? ChannelType.WimlibBackupset : ChannelType.LocalbackupBackupset) : ChannelType.Backupset;
                sendData.profilename = profName;
                sendData.username = userName;
                objUtil.ReadBackupSetContent(backupsetName, userName, ref backupSetContent);
                sendData.datatosend = backupsetName;

                if (profileChannelList[profName].IsWebsock == true)
                {
                    // Websock channels get a JArray of entries with only path set. datatowrite is
                    // that array serialized and formatted by GetBackupsetJsonFormat under the
                    // set's name. An empty set makes ConvertToJson return null, which serializes
                    // as "null".
                    sendData.JObjectContent = ConvertToJson(backupSetContent);
                    sendData.datatowrite = RemoteUtil.GetBackupsetJsonFormat(new Dictionary<string, string>() { { backupsetName, JsonConvert.SerializeObject(sendData.JObjectContent) } });
                }
                else
                {
                    // Non-websock channels get the paths one per line.
                    sendData.datatowrite = string.Join(Environment.NewLine, backupSetContent.ToArray());
                }
                this.SendData(sendData);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Resends the full schedule list of the command's user and profile. The "SchCmdtoMainUI"
        /// Contents value is skipped with nothing sent.
        /// </summary>
        private void SchedulerFormat(TCPMessage message)
        {
            try
            {
                RemoteManageSchCommand cmd = message as RemoteManageSchCommand;
                if (cmd.Contents == "SchCmdtoMainUI")
                {
                    return;
                }
                SendDataDetails sendData = new SendDataDetails();
                sendData.channeltype = ChannelType.Scheduler;
                sendData.profilename = cmd.ProfileName;
                sendData.username = cmd.UserName;

                // datatosend carries the command's own schedule content; datatowrite carries the
                // complete list read from the schedule file with forceupdate set.
                string schdList = cmd.SchContent ;
                sendData.datatosend = schdList;

                if (profileChannelList[message.ProfileName].IsWebsock == true)
                {
                    // Websock channels use the same JArray for both datatowrite and
                    // JObjectContent; it is null when reading the schedule file fails.
                    sendData.datatowrite = sendData.JObjectContent = GetJsonScheduleData(cmd.UserName, cmd.ProfileName, true);
                }
                else
                {
                    sendData.datatowrite = GetScheduleData(cmd.UserName, cmd.ProfileName, true);
                }
                
                this.SendData(sendData);

                if (profileChannelList[message.ProfileName].IsWebsock == true)
                {
                    // For websock channels, a command that names a deleted scheduled set also
                    // queues a DeleteSchBkpset item holding [{"bksetname": name}].
                    if (!string.IsNullOrEmpty(cmd.DeleteSchBkpset))
                    {
                        SendDataDetails delSchSet = new SendDataDetails();
                        delSchSet.channeltype = ChannelType.DeleteSchBkpset;
                        delSchSet.profilename = cmd.ProfileName;
                        delSchSet.username = cmd.UserName;
                        delSchSet.datatowrite = JArray.FromObject(new List<Dictionary<string, string>> { new Dictionary<string, string> { { "bksetname", cmd.DeleteSchBkpset } } });
                        this.SendData(delSchSet);
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// False when the profile has no channels, because the failed lookup is caught.
        /// </summary>
        private bool IsBrowserConnected(string profilename)
        {
            try
            {
                return profileChannelList[profilename].IsBrowserConnected();
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Empty when the profile has no channels or the call fails. Callers then use the current
        /// local time converted by DatetimeToLong.
        /// </summary>
        private string GetserverTime(string profilename)
        {
            try
            {
                return profileChannelList[profilename].GetServerTime();
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Stops every channel of the profile and forgets it. For an unknown profile, the lookup
        /// throws before Remove and the exception is swallowed, so the call does nothing.
        /// </summary>
        public void Stop(string profilename)
        {
            try
            {
                profileChannelList[profilename].StopAllChannels(true);
                profileChannelList.Remove(profilename);
            }
            catch { }
        }
        /// <summary>
        /// Lowercases the user name before building parameters. It does nothing when the parameters
        /// come back null or the profile already has channels, since StartChannelsforProfile
        /// returns early then.
        /// </summary>
        private void Start(string username, string profilename, bool forceEnable)
        {
            try
            {
                ChannelParams channelparams = GetChannelParams(username.ToLowerInvariant(), profilename);
                if (channelparams != null)
                {
                    StartChannelsforProfile(channelparams, forceEnable);
                }
            }
            catch { }
        }

        /// <summary>
        /// Restarts channels whose server address changed in the INI. For a user with a master
        /// channel, a sub-account compares its parent notify address with the master channel's
        /// ServerIP. For a running profile channel, the notify address is compared with the
        /// channel's current address. A profile with no channels is started through LoginChanged,
        /// unless its master channel was just restarted. All exceptions are swallowed.
        /// </summary>
        private void CheckandRestartChannels(string username, string profilename)
        {
            string NotifyserverIP = string.Empty;
            try
            {
                bool isMasterPrevChannelRestarted = false;
                if (userProfileMapping.Keys.Contains(username))
                {
                    string subacc = "";
                    this.objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + username.Trim() + "\\", IBWINSERVERINI, ELMERAIDRIVE, "SUBACC", ref subacc);
                    // Only sub-accounts, where SUBACC is "true" in any case, read the parent
                    // address. For other users NotifyserverIP stays empty here, so the master
                    // channel is never restarted by this check.
                    if (!string.IsNullOrEmpty(subacc) && subacc.ToLowerInvariant() == "true")
                    {
                        string parentNotifyIP = string.Empty;
                        // The HTTPS key variant is read when RemoteUtil.UseHttps is set, matching
                        // the key GetMasterChannelParams used to build the channel.
                        objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + username + "\\", IBWINSERVERINI, ELMERAIDRIVE,RemoteUtil.UseHttps ? "PARENTNOTIFYSERVERIP_RM_HTTPS" :  "PARENTNOTIFYSERVERIP_RM", ref parentNotifyIP);
                        if (string.IsNullOrEmpty(parentNotifyIP))
                        {
                            RemoteLog.Write_Trace("CheckandRestartChannels: Parent Notify server for " + username + " is empty.");
                        }
                        NotifyserverIP = parentNotifyIP;
                    }

                    try
                    {
                        // A profile without a master channel throws on this lookup; the empty
                        // catch moves on to the profile channel check.
                        string prevIP = masterPropagationChannels[profilename].ServerIP;
                        if (!string.IsNullOrEmpty(NotifyserverIP) && prevIP != NotifyserverIP)
                        {
                            this.RestartMasterPropChannel(username, profilename);
                            RemoteLog.Write_Trace("Master channel restarted, prevIP : " + prevIP + "currentIP : " + NotifyserverIP);
                            isMasterPrevChannelRestarted = true;
                        }
                    }
                    catch { }
                }

                if (profileChannelList.Keys.Contains(profilename))
                {
                    // Overwrites NotifyserverIP with the profile's own notify address, whatever
                    // the parent check above left there.
                    objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + username + "\\", IBWINSERVERINI, ELMERAIDRIVE, RemoteUtil.UseHttps ? "NOTIFYSERVERIP_RM_HTTPS" : "NOTIFYSERVERIP_RM", ref NotifyserverIP);
                    // With no configured address there is nothing to compare against, so the
                    // method returns and leaves the channels as they are.
                    if (string.IsNullOrEmpty(NotifyserverIP))
                    {
                        return;
                    }

                    string prevIP = profileChannelList[profilename].GetServerIPAddress();
                    // Example: a channel running against address A while the INI now holds B: the
                    // channels are stopped, the method waits 2 s, and they are started against B.
                    if (!string.IsNullOrEmpty(NotifyserverIP) && prevIP != NotifyserverIP)
                    {
                        this.Stop(profilename);
                        System.Threading.Thread.Sleep(2000);
                        RemoteLog.Write_Trace("propagation channel restarted, prevIP : " + prevIP + "currentIP : " + NotifyserverIP);
                        Start(username, profilename, false);
                    }
                }
                else
                {
                    // No channels are running for this profile. A full LoginChanged stops and
                    // restarts both channel kinds, so it is skipped when the master channel has
                    // just been restarted.
                    if (!isMasterPrevChannelRestarted)
                    {
                        this.LoginChanged(profilename, username);
                    }
                }
            }
            catch (Exception)
            {
            }
        }
        
        /// <summary>
        /// Builds the parameters for one profile's channels from the user's INI values. It returns
        /// null when the notify server entry is empty, when AdoptLogout is "1", or when ServerTime
        /// cannot be started. If anything else throws, the partly filled object is still returned.
        /// </summary>
        private ChannelParams GetChannelParams(string username, string profilename)
        {
            lock (lockgetparams)
            {
                ChannelParams channelparams = new ChannelParams();
                ServerTime serverTime = new ServerTime(APPPATH, EXEPATH, username);
                string NotifyserverIP = string.Empty;
                try
                {
                    channelparams.AppPath = APPPATH;
                    channelparams.ExePath = EXEPATH;
                    channelparams.MachineName = Environment.MachineName.ToUpper();
                    channelparams.ProfileName = profilename;
                    // The key read depends on RemoteUtil.UseHttps: NOTIFYSERVERIP_RM_HTTPS or
                    // NOTIFYSERVERIP_RM.
                    objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + username + "\\", IBWINSERVERINI, ELMERAIDRIVE, RemoteUtil.UseHttps ? "NOTIFYSERVERIP_RM_HTTPS" : "NOTIFYSERVERIP_RM", ref NotifyserverIP);
                    if (string.IsNullOrEmpty(NotifyserverIP))
                    {
                        RemoteLog.Write_Trace("GetChannelParams: Notify server for " + username + " is empty.");
                        return null;
                    }

                    string wssenabled = string.Empty;
                    objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + username + "\\", IBWINSERVERINI, ELMERAIDRIVE, "WSSENABLED", ref wssenabled);
                    // Websock is used only when WSSENABLED is exactly "1"; an empty value or any
                    // other value means a non-websock channel.
                    channelparams.IsWebSock = (!string.IsNullOrEmpty(wssenabled) && wssenabled == "1");

                    string eventStatus = string.Empty;
                    objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + username + "\\", IBWINSERVERINI, ELMERAIDRIVE, "AdoptLogout", ref eventStatus);
                    // An account that logged out during adoption gets no channels until the mark
                    // is cleared.
                    if (eventStatus == "1")
                    {
                        return null;
                    }
                    
                    channelparams.ServerIP = NotifyserverIP;

                    // The time token must start before the parameters are usable. A failure
                    // returns null, and callers then start no channel.
                    if (!serverTime.StartServerTime(channelparams.ServerIP, channelparams.PortNo, channelparams.IsWebSock))
                    {
                        return null;
                    }
                    channelparams.TokenServerTime = serverTime;
                    channelparams.SytemUUID = objUtil.GetUUID(true);
                    channelparams.Username = username;
                    // Under APPID "1" the channel user name is the lowercased user name with no
                    // suffix.
                    if (APPID == "1")
                    {
                        channelparams.UsernameforChannel = username.ToLowerInvariant();
                    }
                    else
                    {
                        // Outside APPID "1", channel user names carry the ELMERAID suffix.
                        channelparams.UsernameforChannel = username.ToLowerInvariant() + ELMERAID;
                    }

                    channelparams.PortNo = "443";

                    // For websock sub-accounts, the channel user comes from MAINACCOUNT, read into
                    // the same subacc variable, plus the suffix outside APPID "1". Non-websock
                    // sub-accounts keep their own user name here; the master channel uses
                    // MAINACCOUNT instead.
                    if (channelparams.IsWebSock == true)
                    {
                        string subacc = "";
                        this.objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + username.Trim() + "\\", IBWINSERVERINI, ELMERAIDRIVE, "SUBACC", ref subacc);
                        if (!string.IsNullOrEmpty(subacc) && subacc.ToLowerInvariant() == "true")
                        {
                            this.objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + username.Trim() + "\\", IBWINSERVERINI, ELMERAIDRIVE, "MAINACCOUNT", ref subacc);
                            if (APPID == "1")
                            {
                                channelparams.UsernameforChannel = subacc.ToLowerInvariant();
                            }
                            else
                            {
                                channelparams.UsernameforChannel = subacc.ToLowerInvariant() + ELMERAID;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
                return channelparams;
            }
        }
       
        /// <summary>
        /// Stops the profile's channels and its master channel, then starts both for the new user,
        /// with forceEnable false for the channels. Under APPID "4", an "ibwin" account returns
        /// after stopping and starts nothing.
        /// </summary>
        public void LoginChanged(string profilename, string newusername)
        {
            try
            {
                this.Stop(profilename);
                StopMasterPropChannel(profilename);
                IDComponent.Utility.Util objUtilProfile = new IDComponent.Utility.Util(APPPATH, EXEPATH, profilename);

                if (APPID == "4")
                {
                    string accType = string.Empty;
                    objUtilProfile.ReadUserProfile(APPPATH + IBCOMMON + "\\" + newusername.Trim() + "\\", IBWINSERVERINI, ELMERAIDRIVE, "ACCTYPE", ref accType);
                    if (accType.ToLowerInvariant() == "ibwin")
                    {
                        RemoteLog.Write_Trace(newusername + " old user");
                        return;
                    }
                }

                // When GetChannelParams returns null, only the master channel is attempted.
                ChannelParams channelparams = GetChannelParams(newusername.ToLowerInvariant(), profilename);
                if (channelparams != null)
                {
                    StartChannelsforProfile(channelparams, false);
                }
                StartMasterPropChannel(newusername, profilename);
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("LoginChanged: " + newusername + " : " + ex.Message);
            }
        }

        /// <summary>
        /// Starts channels for every logged-in profile at service start, after tracing the active
        /// profile names. An "ibwin" account under APPID "4" returns from the whole method, so
        /// later profiles are not started by this call.
        /// </summary>
        public void StartWebManagement()
        {
            try
            {
                Dictionary<string, string> userProfile = objUtil.GetLoggedInProfileUsers();

                string pNames = "Active ProfileNames : " + Environment.NewLine;
                foreach (KeyValuePair<string, string> kvpair in userProfile)
                {
                    pNames += "ProfileName : " + kvpair.Key + Environment.NewLine;
                }

                RemoteLog.Write_Trace(pNames);
                foreach (KeyValuePair<string, string> kvpair in userProfile)
                {
                    IDComponent.Utility.Util objUtilProfile = new IDComponent.Utility.Util(APPPATH, EXEPATH, kvpair.Key);

                    if (APPID == "4")
                    {
                        string accType = string.Empty;
                        objUtilProfile.ReadUserProfile(APPPATH + IBCOMMON + "\\" + kvpair.Value.Trim() + "\\", IBWINSERVERINI, ELMERAIDRIVE, "ACCTYPE", ref accType);
                        if (accType.ToLowerInvariant() == "ibwin")
                        {
                            RemoteLog.Write_Trace(kvpair.Value + " old user");
                            return;
                        }
                    }

                    ChannelParams channelparams = GetChannelParams(kvpair.Value.ToLowerInvariant(), kvpair.Key);
                    if (channelparams != null)
                    {
                        StartChannelsforProfile(channelparams, false);
                    }
                    // Passes the lowercased user name, so userProfileMapping is keyed by
                    // lowercased names on this path.
                    StartMasterPropChannel(kvpair.Value.ToLowerInvariant(), kvpair.Key);
                }
            }
            catch { }
        }

        /// <summary>
        /// Creates, or shares, the master propagation channel of a user. It runs only under APPID
        /// "1"; any other APPID returns at once.
        /// </summary>
        private void StartMasterPropChannel(string username, string profilename)
        {
            try
            {
                if (APPID != "1")
                { return; }

                // Null for websock users, excluded plans, missing notify addresses or a failed
                // time token; then no master channel is created.
                ChannelParams masterChannelParams = GetMasterChannelParams(username, profilename);
                if (masterChannelParams == null)
                {
                    RemoteLog.Write_Trace("masterChannelParams is null for " + username + "::" + profilename);
                    return;
                }

                // A user can have only one master channel. A second profile of the same user is
                // mapped to the channel of the first profile in the list, profiles[0], and no new
                // polling thread is started.
                if (userProfileMapping.Keys.Contains(masterChannelParams.Username))
                {
                    List<string> profiles = userProfileMapping[masterChannelParams.Username];
                    if (!profiles.Contains(masterChannelParams.ProfileName))
                    {
                        this.masterPropagationChannels.Add(masterChannelParams.ProfileName, masterPropagationChannels[profiles[0]]);
                        profiles.Add(masterChannelParams.ProfileName);
                        userProfileMapping[masterChannelParams.Username] = profiles;
                    }
                    RemoteLog.Write_Trace("Already in userProfileMapping " + username + "::" + profilename);
                    return;
                }

                // The mapping entry is written before the channel is built, so the check above
                // sees the user on later calls.
                userProfileMapping[masterChannelParams.Username] = new List<string>() { masterChannelParams.ProfileName };

                MasterPropagationChannel masterPropagChannel = new MasterPropagationChannel(masterChannelParams, false);
                if (masterPropagChannel != null)
                {
                    this.masterPropagationChannels.Add(masterChannelParams.ProfileName, masterPropagChannel);
                    // Reads and applies the channel's current data once, then subscribes for later
                    // changes and starts polling.
                    this.UpdatefromMasterPropagationChannel(masterChannelParams.Username, masterPropagChannel);
                    masterPropagChannel.MasterPropagationDataReceived += new MasterPropagationChannel.MasterPropagationDataReceivedHandler(this.masterpropchannel_MasterPropagationDataReceived);
                    masterPropagChannel.StartPollingThread();
                }
                RemoteLog.Write_Trace("Master Propagation started for " + masterChannelParams.Username);

            }
            catch { }
        }

        /// <summary>
        /// Builds master channel parameters. Websock users (WSSENABLED "1") get null. A sub-account
        /// connects as its MAINACCOUNT at the parent notify address; any other account connects as
        /// itself at its own notify address, unless its plan excludes it. A failed time token
        /// returns null; any other exception returns the partly filled object.
        /// </summary>
        private ChannelParams GetMasterChannelParams(string username, string profilename)
        {
            string wssenabled = string.Empty;
            objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + username + "\\", IBWINSERVERINI, ELMERAIDRIVE, "WSSENABLED", ref wssenabled);
            if (!string.IsNullOrEmpty(wssenabled) && wssenabled == "1")
            {
                return null;
            }

            ChannelParams masterchannelParams = new ChannelParams();
            string username2 = string.Empty;
            ServerTime servertimetoken = new ServerTime(APPPATH, EXEPATH, username);
            try
            {
                masterchannelParams.AppPath = APPPATH;
                masterchannelParams.ExePath = EXEPATH;
                masterchannelParams.MachineName = Environment.MachineName.ToUpper();
                masterchannelParams.PortNo = "443";
                masterchannelParams.ProfileName = profilename;

                string subacc = "";
                this.objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + username.Trim() + "\\", IBWINSERVERINI, ELMERAIDRIVE, "SUBACC", ref subacc);
                // A sub-account is marked by SUBACC "true" in any case. The MAINACCOUNT value is
                // read into the same subacc variable.
                if (!string.IsNullOrEmpty(subacc) && subacc.ToLowerInvariant() == "true")
                {
                    string NotifyserverIP = string.Empty;
                    this.objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + username.Trim() + "\\", IBWINSERVERINI, ELMERAIDRIVE, "MAINACCOUNT", ref subacc);
                    if (APPID == "1")
                    {
                        masterchannelParams.UsernameforChannel = subacc.ToLowerInvariant();
                    }
                    else
                    {
                        masterchannelParams.UsernameforChannel = subacc.ToLowerInvariant() + ELMERAID;
                    }
                    
                    objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + username + "\\", IBWINSERVERINI, ELMERAIDRIVE, RemoteUtil.UseHttps ? "PARENTNOTIFYSERVERIP_RM_HTTPS" :"PARENTNOTIFYSERVERIP_RM", ref NotifyserverIP);
					if (string.IsNullOrEmpty(NotifyserverIP))
                    {
                        RemoteLog.Write_Trace("GetMasterChannelParams: Parent Notify server for " + username + " is empty.");
						return null;
                    }

					masterchannelParams.ServerIP = NotifyserverIP;
                    // username2 is the main account name without the suffix. It stays empty for a
                    // non-sub account, so only sub-accounts pass a user name to StartServerTime.
                    username2 = masterchannelParams.UsernameforChannel.Replace(ELMERAID, string.Empty);
                }
                else
                {
                    string plan = string.Empty;
                    string splplan = string.Empty;
                    objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + username.Trim() + "\\", IBWINSERVERINI, ELMERAIDRIVE, "PLAN", ref plan);
                    objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + username.Trim() + "\\", IBWINSERVERINI, ELMERAIDRIVE, "PLAN_SPECIAL", ref splplan);
                    // && binds tighter than ||, so this reads as (unpaid with no special plan) or
                    // personal. Example: PLAN "unpaid" with PLAN_SPECIAL "x" is allowed, while
                    // PLAN "personal" is excluded whatever PLAN_SPECIAL holds.
                    if (plan.ToLowerInvariant() == "unpaid" && string.IsNullOrEmpty(splplan) || plan.ToLowerInvariant() == "personal")
                    { return null; }

                    string NotifyserverIP = string.Empty;
                    if (APPID == "1")
                    {
                        masterchannelParams.UsernameforChannel = username;
                    }
                    else
                    {
                        masterchannelParams.UsernameforChannel = username + ELMERAID;
                    }

                    objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + username + "\\", IBWINSERVERINI, ELMERAIDRIVE, RemoteUtil.UseHttps ? "NOTIFYSERVERIP_RM_HTTPS" : "NOTIFYSERVERIP_RM", ref NotifyserverIP);
					if (string.IsNullOrEmpty(NotifyserverIP))
                    {
                        RemoteLog.Write_Trace("GetMasterChannelParams: Notify server for " + username + " is empty.");
						return null;
                    }

					masterchannelParams.ServerIP = NotifyserverIP;
                }

                if (!servertimetoken.StartServerTime(masterchannelParams.ServerIP, masterchannelParams.PortNo, username2, false))
                {
                    RemoteLog.Write_Trace("GetMasterChannelParams server time is null");
                    return null;
                }
                masterchannelParams.TokenServerTime = servertimetoken;
                masterchannelParams.SytemUUID = objUtil.GetUUID(true);
                // Username keeps the caller's account name even for sub-accounts.
                // StartMasterPropChannel and RestartMasterPropChannel key userProfileMapping by
                // this value.
                masterchannelParams.Username = username;
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("GetMasterChannelParams:" + ex.Message);
            }
            return masterchannelParams;
        }

        /// <summary>
        /// Rebuilds the shared master channel of a user, for example after its server address
        /// changed. It stops the old channel, removes every profile key that pointed at it, waits 2
        /// s, then creates one new channel and registers it under all those profiles again. A user
        /// missing from userProfileMapping throws on the first lookup, and the catch ends the call.
        /// </summary>
        private void RestartMasterPropChannel(string username, string profilename)
        {
            List<string> profiles = new List<string>();
            try
            {
                profiles = userProfileMapping[username];
                if (profiles.Contains(profilename))
                {
                    // All of the user's profiles share one object, so stopping it through one key
                    // stops it for all of them.
                    masterPropagationChannels[profilename].Stop = true;
                    foreach (string profile in profiles)
                    {
                        masterPropagationChannels.Remove(profile);
                    }
                    userProfileMapping.Remove(username);
                }

                System.Threading.Thread.Sleep(2000);
                if (profiles.Count > 0)
                {
                    // New parameters are built for the profile passed in, with the user name
                    // lowercased. If they come back null, the next line throws and the catch ends
                    // the rebuild with no master channel registered for these profiles.
                    ChannelParams masterChannelParams = GetMasterChannelParams(username.ToLowerInvariant(), profilename);
                    userProfileMapping[masterChannelParams.Username] = profiles;
                    MasterPropagationChannel masterPropagChannel = new MasterPropagationChannel(masterChannelParams, false);
                    foreach (var profile in profiles)
                    {
                        this.masterPropagationChannels.Add(profile, masterPropagChannel);
                    }
                    masterPropagChannel.MasterPropagationDataReceived += new MasterPropagationChannel.MasterPropagationDataReceivedHandler(this.masterpropchannel_MasterPropagationDataReceived);
                    masterPropagChannel.StartPollingThread();
                    RemoteLog.Write_Trace("Master Propagation restarted for " + masterChannelParams.Username);
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Applies master propagation data through a new RequestProcess in non-websock mode;
        /// exceptions are only traced.
        /// </summary>
        private void masterpropchannel_MasterPropagationDataReceived(string username, string data, bool IsMemoryCall)
        {
            try
            {
                RequestProcess processreq = new RequestProcess(APPPATH, EXEPATH, false);
                processreq.ParaseMasterPropagationData(username, data, IsMemoryCall);
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("masterpropchannel_MasterPropagationDataReceived: " + ex.Message);
            }
        }

        /// <summary>
        /// Detaches one profile from its user's shared master channel. The channel is stopped only
        /// when the last profile using it is removed. If the channel's user name is not in
        /// userProfileMapping, the profile's key is left in place.
        /// </summary>
        public void StopMasterPropChannel(string profilename)
        {
            try
            {
                if (this.masterPropagationChannels.ContainsKey(profilename))
                {
                    MasterPropagationChannel masterpropchannel = masterPropagationChannels[profilename];
                    if (userProfileMapping.Keys.Contains(masterpropchannel.UserName))
                    {
                        List<string> profiles = userProfileMapping[masterpropchannel.UserName];
                        profiles.Remove(profilename);
                        if (profiles.Count <= 0)
                        {
                            this.masterPropagationChannels[profilename].Stop = true;
                            userProfileMapping.Remove(masterpropchannel.UserName);
                        }
                        masterPropagationChannels.Remove(profilename);
                    }
                }
            }
            catch { }
        }
        /// <summary>
        /// Stops the user's whole master channel, if the profile belongs to that user, and returns
        /// the profiles that used it. For an unknown user the empty list is returned.
        /// </summary>
        public List<string> StopMasterPropChannelforUsername(string username, string profilename)
        {
            List<string> profiles = new List<string>();
            try
            {         
                profiles = userProfileMapping[username];
                if (profiles.Contains(profilename))
                {
                    masterPropagationChannels[profilename].Stop = true;
                    foreach (string profile in profiles)
                    {
                        masterPropagationChannels.Remove(profile);
                    }
                    userProfileMapping.Remove(username);
                }
                return profiles;
            }
            catch { return profiles; }
        }

        /// <summary>
        /// Keeps one polling propagation channel per lowercased user while a browser is attached.
        /// The first browser creates and starts the channel; a second profile of the same user
        /// finds it already present. Clearing the browsers stops the channel and removes it.
        /// </summary>
        private void connectedchannel_BrowserCollectionChanged(string username, string usernameforchannel, string serverIPPort, ServerTime servertoken, bool IsBrowserCleared)
        {
            try
            {
                if (!IsBrowserCleared)
                {
                    if (!propagationChannels.Keys.Contains(username.ToLowerInvariant()))
                    {
                        PropagationChannel propagationChannel = new PropagationChannel(username.ToLowerInvariant(), usernameforchannel, this.APPPATH, this.EXEPATH);
                        propagationChannel.PropagationDataReceived += new PropagationChannel.PropagationDataReceivedHandler(this.propchannel_PropagationDataReceived);
                        propagationChannel.StartPollingThread(serverIPPort, servertoken);
                        propagationChannels.Add(username.ToLowerInvariant(), propagationChannel);
                        RemoteLog.Write_Trace("Propagation started for " + username);
                    }
                }
                else
                {
                    if (propagationChannels.Keys.Contains(username.ToLowerInvariant()))
                    {
                        this.propagationChannels[username.ToLowerInvariant()].Stop = true;
                        propagationChannels.Remove(username.ToLowerInvariant());
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Applies propagation data through a new RequestProcess in non-websock mode; any exception
        /// is rethrown to the raising channel.
        /// </summary>
        private void propchannel_PropagationDataReceived(string username, string data, bool forceupdate)
        {
            try
            {
                RequestProcess processreq = new RequestProcess(APPPATH, EXEPATH, false);
                processreq.ParasePropagationData(username, data, forceupdate);
            }
            catch (Exception)
            { throw; }
        }

        /// <summary>
        /// Called by a ConnectedChannels to collect what it should write to the server. It returns
        /// a map from channel type to content, covering every type when channel is Null or just the
        /// one requested. Each section is added only when its INI change flag was set or
        /// forceupdate is true. Accounts whose ACCSTATUS is "C", "E" or "M" are stopped instead,
        /// and an empty map is returned.
        /// </summary>
        private Dictionary<ChannelType, ServerWriteResponse> connectedchannel_UpdateServerRequest(string username, string profilename, bool forceupdate, bool IsWebSock, ChannelType channel = ChannelType.Null)
        {
            Dictionary<ChannelType, ServerWriteResponse> channelContent = new Dictionary<ChannelType, ServerWriteResponse>();
            string status = string.Empty;
            try
            {
                this.objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + username + "\\", IBWINSERVERINI, ELMERAIDRIVE, "ACCSTATUS", ref status);
                // Closed, expired or "M" accounts stop the channel and set ACCSTATUS_<user> to
                // "stop". That mark is what LoginChangedForBriveDor later uses to start it again.
                if (status == "C" || status == "E" || status == "M")
                {
                    this.Stop(profilename);
                    // The "stop" mark is what lets LoginChangedForBriveDor start the channels
                    // again on the next login of the same user.
                    this.objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + username + "\\", IBWINSERVERINI, ELMERAIDRIVE, "ACCSTATUS_" + username, "stop");
                    return channelContent;
                }

                if (channel == ChannelType.Null || channel == ChannelType.Backupstatus)
                {
                    // GetBackupStatus returns a string and never null, so this check always
                    // passes.
                    object backupstatus = GetBackupStatus(username, profilename, forceupdate, IsWebSock);
                    if (backupstatus != null)
                    {
                        if (IsWebSock)
                        {
                            // Websock content becomes [{"lbs": value}] even when the value is
                            // empty. Non-websock content is added only when the text is non-empty.
                            backupstatus = JArray.FromObject(new List<Dictionary<string, string>>() { new Dictionary<string, string>() { { "lbs", ((string)backupstatus) } } });
                        }

                        if (IsWebSock || (!IsWebSock && !string.IsNullOrEmpty(backupstatus.ToString())))
                        {
                            channelContent.Add(ChannelType.Backupstatus, new ServerWriteResponse() { BackupsetDetails = null, content = backupstatus });
                        }
                    }
                }

                if (channel == ChannelType.Null || channel == ChannelType.Backupset)
                {
                    // Websock channels get stats-based JSON per set; non-websock channels get raw
                    // or thin-client content. The section is added when any set changed or when
                    // forced, even if that leaves an empty dictionary.
                    Dictionary<string, string> backupsetdetails = IsWebSock ? GetJsonBackupsetData(username, profilename, forceupdate) : GetBackupsetData(username, profilename, forceupdate);
                    if (backupsetdetails.Count > 0 || forceupdate)
                    {
                        channelContent.Add(ChannelType.Backupset, new ServerWriteResponse() { BackupsetDetails = backupsetdetails, content = string.Empty });
                    }
                }

                if (channel == ChannelType.Null || channel == ChannelType.Scheduler)
                {
                    // GetJsonScheduleData returns null unless its schdata flag is "1" or
                    // forceupdate is set, and the non-websock reader returns empty text; in those
                    // cases no Scheduler section is added.
                    object scheduledetails = IsWebSock ? GetJsonScheduleData(username, profilename, forceupdate) : GetScheduleData(username, profilename, forceupdate);
                    if (scheduledetails != null || forceupdate)
                    {
                        if (IsWebSock || (!IsWebSock && !string.IsNullOrEmpty(scheduledetails.ToString())))
                        {
                            channelContent.Add(ChannelType.Scheduler, new ServerWriteResponse() { BackupsetDetails = null, content = scheduledetails });
                        }
                    }
                }

                if (channel == ChannelType.Null || channel == ChannelType.Settings)
                {
                    // Websock settings are wrapped in a JArray here, so the null check below
                    // passes for them.
                    object settingformat = IsWebSock ? new JArray(GetJsonSettingsContent(username, profilename, forceupdate)) : GetSettingsContent(username, profilename, forceupdate);
                    if (settingformat != null || forceupdate)
                    {
                        if (IsWebSock || (!IsWebSock && !string.IsNullOrEmpty(settingformat.ToString())))
                        {
                            channelContent.Add(ChannelType.Settings, new ServerWriteResponse() { BackupsetDetails = null, content = settingformat });
                        }
                    }
                }

                if (channel == ChannelType.Null || channel == ChannelType.Log)
                {
                    object logcontent = string.Empty;
                    // The log readers clear the logdata flag and return true when they read logs.
                    // Non-websock content is added only when it has text; websock content is
                    // wrapped as [{"logdata": "<log array as text>"}].
                    if ((IsWebSock ? GetJsonLogContent(username, profilename, forceupdate,ref logcontent) : GetLogContent(username, profilename, forceupdate,ref logcontent)) ||  forceupdate)
                    {
                        if ((!IsWebSock) && !string.IsNullOrEmpty(logcontent.ToString()))
                        {
                            channelContent.Add(ChannelType.Log, new ServerWriteResponse() { BackupsetDetails = null, content = logcontent });
                        }
                        else if (IsWebSock && logcontent != null)
                        {
                            object JsonLogContent = JArray.FromObject(new List<Dictionary<string, string>>() { new Dictionary<string, string>() { { "logdata", ((JArray)logcontent).ToString() } } });
                            channelContent.Add(ChannelType.Log, new ServerWriteResponse() { BackupsetDetails = null, content = JsonLogContent });
                        }
                    }
                }

                if (channel == ChannelType.Null || channel == ChannelType.Bkpsetnameslist)
                {
                    // Non-empty only when the bkpnames flag was "1" or forceupdate is set, and at
                    // least one name was found.
                    string bkpsetnames = GetBkpsetnames(username, profilename, forceupdate, IsWebSock);

                    if (!string.IsNullOrEmpty(bkpsetnames))
                    {
                        channelContent.Add(ChannelType.Bkpsetnameslist, new ServerWriteResponse() { BackupsetDetails = null, content = bkpsetnames });
                    }
                }

                if (channel == ChannelType.Null || channel == ChannelType.FreqArchive)
                {
                    object freqArchContent = GetArchiveCleanupContent(username, profilename, forceupdate, IsWebSock);

                    // The archive cleanup settings are always built, but sent only on a forced
                    // update. Websock content is wrapped in a JArray.
                    if (forceupdate)
                    {
                        channelContent.Add(ChannelType.FreqArchive, new ServerWriteResponse() { BackupsetDetails = null, content = IsWebSock ? new JArray(freqArchContent) : (object)freqArchContent });
                    }
                }

            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("connectedchannel_UpdateServerRequest Error: " + ex.Message);
            }
            return channelContent;
        }

        /// <summary>
        /// Reads the archive cleanup flag and its day and percent values from the user's INI.
        /// Websock channels get a JObject; others get an "&lt;item .../&gt;" string. On an
        /// exception it returns null.
        /// </summary>
        private object GetArchiveCleanupContent(string username, string profilename, bool forceupdate, bool Iswebsock)
        {
            object vals = null;
            try
            {
                string archcleanupchecked = string.Empty;
                string freqindays = string.Empty;
                string freqinpercent = string.Empty;

                objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + username + "\\", IBWINSERVERINI, ELMERAIDRIVE, "AUTOSYNC", ref archcleanupchecked);
                objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + username + "\\", IBWINSERVERINI, ELMERAIDRIVE, "AutoSyncDays", ref freqindays);
                objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + username + "\\", IBWINSERVERINI, ELMERAIDRIVE, "AutoSyncPercent", ref freqinpercent);

                // Defaults apply only when all three values are empty. Example: with nothing
                // stored, the result is arch_cleanup_checked "0", freq_days "30", freq_percent
                // "5". If any one value is set, the empty ones stay empty.
                if(string.IsNullOrEmpty(archcleanupchecked) && string.IsNullOrEmpty(freqindays) && string.IsNullOrEmpty(freqinpercent))
                {
                    archcleanupchecked = "0";
                    freqindays = "30";
                    freqinpercent = "5";
                }

                if (Iswebsock)
                {
                    IDictionary<string, string> archcleanup = new Dictionary<string, string>() {
                                                                      {"arch_cleanup_checked", archcleanupchecked},
                                                                      {"freq_days", freqindays},
                                                                      {"freq_percent", freqinpercent}
                                                                  };
                    vals = JObject.FromObject(archcleanup);
                }
                else
                {
                    vals = String.Format("<item arch_cleanup_checked=\"{0}\" freq_days=\"{1}\" freq_percent=\"{2}\"/>", archcleanupchecked, freqindays, freqinpercent);
                }
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("GetArchiveCleanupContent: " + ex.Message);
            }
            return vals;
        }

        /// <summary>
        /// Answers requests in the older attribute format, chosen by channel type: tree-view
        /// browsing, log reads and other commands, and restore. Any other channel type, or any
        /// exception, returns an empty string.
        /// </summary>
        private string connectedchannel_WebsockRequestReceived(WebsockRequest requestcontent)
        {
            string jsonResp = string.Empty;
            try
            {
                if (requestcontent.channeltype == ChannelType.TreeviewNode)
                {
                    // Without a type attribute the request browses the local folder tree. With
                    // one, it browses the local-backup tree of the user and profile. On a thin
                    // client, non-empty results are compressed.
                    string nodename = Util.GetAttributeValue("name=\"", requestcontent.request);
                    if (!string.IsNullOrEmpty(nodename))
                    {
                        if (string.IsNullOrEmpty(Util.GetAttributeValue("type=\"", requestcontent.request)))
                        {
                            jsonResp = TreeviewProcess.GetChildrens(nodename, requestcontent.profilename);
                            if (Util.IsThinClient && !string.IsNullOrEmpty(jsonResp)) { jsonResp = Util.CompressString(jsonResp); }
                        }
                        else
                        {
                            jsonResp = objUtil.GetRemoteTreeLocalBackupChilds(requestcontent.username, requestcontent.profilename, nodename);
                            if (Util.IsThinClient && !string.IsNullOrEmpty(jsonResp)) { jsonResp = Util.CompressString(jsonResp); }
                        }
                    }
                }
                else if (requestcontent.channeltype == ChannelType.Log)
                {
                    LogviewProcess logprocess = new LogviewProcess(APPPATH, EXEPATH);
                    string noofdays = Util.GetAttributeValue("noofdays=\"", requestcontent.request);
                    if (!string.IsNullOrEmpty(noofdays))
                    {
                        // noofdays is passed straight to Convert.ToInt32; a value that is not a
                        // number throws, and the catch returns an empty response.
                        jsonResp = logprocess.ReadLatestLogs(requestcontent.username, requestcontent.profilename, Convert.ToInt32(noofdays));
                    }
                    else if (!string.IsNullOrEmpty(Util.GetAttributeValue("setting=\"", requestcontent.request)))
                    {
                        // The value of the setting attribute is passed as GetBackupsettings' user
                        // name argument.
                        jsonResp = this.GetBackupsettings(Util.GetAttributeValue("setting=\"", requestcontent.request), requestcontent.profilename);
                    }
                    else if (!string.IsNullOrEmpty(Util.GetAttributeValue("cmd=\"", requestcontent.request)))
                    {
                        string cmd = Util.GetAttributeValue("cmd=\"", requestcontent.request);
                        // The cmd attribute is compared ignoring case; an unknown command leaves
                        // the response empty.
                        if (cmd.ToLowerInvariant() == "senderr")
                        {
                            jsonResp = this.SendErrorReport(requestcontent.username, requestcontent.profilename, requestcontent.request);
                        }
                        else if (cmd.ToLowerInvariant() == "setdrive")
                        {
                            jsonResp = this.SetLocalBackupDrive(requestcontent.username, requestcontent.profilename, Util.GetAttributeValue("drive=\"", requestcontent.request));
                        }
                        else if (cmd.ToLowerInvariant() == "getlsize")
                        {
                            jsonResp = this.GetLocalBackupSize(requestcontent.username, requestcontent.profilename);
                        }
                        else if (cmd.ToLowerInvariant() == "logdelete")
                        {
                            jsonResp = logprocess.LogDelete(requestcontent.profilename, requestcontent.request);
                        }
                        else if (cmd.ToLowerInvariant() == "getsystime")
                        {
                            // The system time is formatted with the current culture's default
                            // DateTime format.
                            jsonResp = "<item systime=\"" + DateTime.Now.ToString() + "\"/>";
                        }
                    }
                    else if (!requestcontent.request.StartsWith("<item ip"))
                    {
                        jsonResp = logprocess.ReadLogfile(requestcontent.request, requestcontent.profilename);
                    }
                }
                else if (requestcontent.channeltype == ChannelType.Restore)
                {
                    RestoreProcess restoreprocess = new RestoreProcess(APPPATH, EXEPATH);
                    // Restore requests pass the profile's websock flag; an unknown profile throws,
                    // and the catch returns an empty reply.
                    jsonResp = restoreprocess.ProcessRestoreRequest(requestcontent, this.profileChannelList[requestcontent.profilename].IsWebsock);
                }
            }
            catch (Exception) { }

            return jsonResp;
        }

        /// <summary>
        /// Builds the schedule status object. It always has lbs, the last-backup state ("2", or "0"
        /// once a propagated backup is done), and lbt, the last backup time. nss and nst, the
        /// next-schedule flag and text, are added as the scheduler state allows. On an exception,
        /// whatever keys were added so far are returned.
        /// </summary>
        private JObject GetJsonBackupEvents(string username, string profilename)
        {
            IDComponent.Utility.Util objUtilProfile = new IDComponent.Utility.Util(APPPATH, EXEPATH, profilename);

            IDictionary<string, string> remoteData = new Dictionary<string, string>();
            try
            {
                string inprogress = "2";

                decimal isbackupRunning = 0;
                bool ispropbkpdone = false;
                objUtil.GetLastBackupStatus(username, ref isbackupRunning, ref ispropbkpdone);

                string lastbkpTime = string.Empty;
                // The value from GetLastBackupStatus is read as seconds since the Unix epoch in
                // UTC and converted to local time before DatetimeToLong. Example: 60 becomes one
                // minute after the epoch, shown in local time.
                lastbkpTime = Convert.ToDouble(isbackupRunning).ToString();
                DateTime myDate;
                {
                    DateTime newTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                    newTime = newTime.AddSeconds(Convert.ToDouble(lastbkpTime));
                    myDate = newTime.ToLocalTime();

                    if (ispropbkpdone)
                    {
                        inprogress = "0";
                    }

                    remoteData.Add("lbs", inprogress);
                    remoteData.Add("lbt", ((long)Util.DatetimeToLong(myDate)).ToString());
                }

                string schDataFile = ResourceDictionary.Resources.GetResource("schDataFile");
                string DisableAllSchdulers = String.Empty;
                objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "DisableAllSchdulers", ref DisableAllSchdulers);
                // DisableAllSchdulers "1" in the drive-wide INI reports nss "0" with the text
                // "Backup Status : Disabled".
                if (DisableAllSchdulers != String.Empty && DisableAllSchdulers == "1")
                {
                    remoteData.Add("nss", "0");
                    remoteData.Add("nst", "Backup Status : Disabled");
                }
                else
                {
                    string nextTrfValue = objUtil.GetNextScheduleTime(username, objUtilProfile,null);

                    if (!string.IsNullOrEmpty(nextTrfValue))
                    {
                        string nxtKeyval = string.Empty;
                        DateTime val;
                        // A next time that parses as a date gives nss "1" and the converted
                        // timestamp. Text that does not parse is passed through with nss "0". An
                        // empty value adds neither key.
                        if (DateTime.TryParse(nextTrfValue, out val))
                        {
                            nxtKeyval = ((long)Util.DatetimeToLong(val)).ToString();
                            remoteData.Add("nss", "1");
                        }
                        else
                        {
                            nxtKeyval = nextTrfValue;
                            remoteData.Add("nss", "0");
                        }
                        remoteData.Add("nst", nxtKeyval.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("Exception occured in GetJsonBackupEvents, message : " + ex.Message);
            }
            return JObject.FromObject(remoteData);
        }

        /// <summary>
        /// Returns the space used by the wimlib local backup. Websock channels get the plain text,
        /// others an lsize item. An empty size is reported as "0 KB"; on an exception the result is
        /// "0".
        /// </summary>
        private string GetLocalBackupSize(string username, string profilename)
        {
            string size = "0";
            try
            {
                string wimSize = new WimlibLocalFolderSize().GetWimlibSpaceUsed(objUtil);
                if (wimSize == "")
                {
                    wimSize = "0 KB";
                }

                if (profileChannelList[profilename].IsWebsock)
                {
                    size = wimSize;
                }
                else
                {
                    size = String.Format("<item lsize=\"{0}\"/>", wimSize);
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in GetLocalBackupSize:" + ex.Message);
            }

            return size;
        }

        /// <summary>
        /// Stores the chosen local backup drive in the drive-wide INI and notifies the local server
        /// with a RemoteManageBkpSetCommand. It returns the success reply for the channel kind even
        /// if an exception was swallowed. An empty drive string throws when its first character is
        /// taken, so nothing is stored.
        /// </summary>
        private string SetLocalBackupDrive(string username, string profilename, string drive)
        {
            try
            {
                string localDrive = drive;
                // A value holding both brackets takes the single character after the last '[' as
                // the drive letter. Example: "Store [Z]" gives "Z"; the full text is stored with a
                // backspace-separated "WifiMap" type.
                if (drive.Contains('[') && drive.Contains(']'))
                {
                    localDrive = drive.Substring(drive.LastIndexOf('[') + 1, 1);

                    //new format
                    objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "PortableNameAndType", String.Format("{0}\bWifiMap", drive));

                    //old format - for backwardcompatability
                    objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "PortableType", "WifiMap");
                }
                else
                {
                    // Otherwise the drive type is read while impersonating the profile. Fixed and
                    // CD-ROM drives become "Local Disk", network drives "NetworkDrive" and
                    // removable drives "RemovableDisk"; any other type leaves the text empty.
                    // Example: a fixed "D:\\" stores "Local Disk [D]" followed by a backspace and
                    // "Default".
                    using (ImpersonationUtil.ImpersonateAsUser(profilename))
                    {

                        DriveInfo dinfo = new DriveInfo(localDrive[0].ToString());
                        string driveType = string.Empty;
                        switch (dinfo.DriveType)
                        {
                            case DriveType.Fixed:
                            case DriveType.CDRom:
                                driveType = "Local Disk";
                                break;
                            case DriveType.Network:
                                driveType = "NetworkDrive";
                                break;
                            case DriveType.Removable:
                                driveType = "RemovableDisk";
                                break;
                        }

                        //new format
                        objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "LocalPortableNameAndType", String.Format("{0} [{1}]\bDefault", driveType, localDrive[0].ToString()));

                        //old format - for backwardcompatability
                        objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "LocalPortableType", "Default");
                    }
                }

                // Both branches finish by storing only the first character of the chosen drive
                // letter.
                objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "LocalPortableDrive", localDrive[0].ToString());
                TCPIP.Instance.SendMessage(new RemoteManageBkpSetCommand(username, string.Empty, profilename, drive) { ProfileName = profilename, IsProfileSpecific = true });
            }
            catch (Exception)
            { }
            return profileChannelList[profilename].IsWebsock ? "success" : "<item cmd=\"ok\"/>";
        }

        /// <summary>
        /// Central handler for data arriving from a profile's channels, and for data replayed
        /// during adoption or propagation. RMStatus data can trigger a desktop reinstall or disable
        /// remote management; Deletecomputer data can remove this computer; everything else goes to
        /// RequestProcess.ParseRequest. A fresh RequestProcess is created for each call, with
        /// handlers attached so status and backup-set changes flow back into this class.
        /// </summary>
        private void connectedchannel_DataReceived(WebManageDataDetails datadetails)
        {
            try
            {
                string isInstallRequired = string.Empty;
                string registeredtime = string.Empty;
                RequestProcess processrequest = new RequestProcess(APPPATH, EXEPATH, profileChannelList[datadetails.ProfileName].IsWebsock);
                processrequest.RemotemanageStatusChanged += new RequestProcess.RemoteManageStatusHandler(this.requestprocess_RemotemanageStatusChanged);
                processrequest.BackupStatusEvent += new RequestProcess.BackupStatusHandler(this.SendBackupStatus);
                processrequest.BackupsetUpdateEvent += new RequestProcess.BackupsetUpdateHandlerforNonDedup(this.Requestprocess_BackupsetUpdateEvent);

                if (datadetails.DataType == ChannelType.RMStatus)
                {
                    string cmd = string.Empty;

                    if (profileChannelList[datadetails.ProfileName].IsWebsock == true)
                    {
                        // Direct websock messages carry a "cmd" key. Propagated data instead
                        // carries an array whose first object may hold an "install" JSON string.
                        if (!datadetails.IsPropData)
                        {
                            IDictionary<string, string> wsRequest = RemoteUtil.ConvertFromJObject(datadetails.content);
                            cmd = wsRequest.ContainsKey("cmd") ? wsRequest["cmd"] : string.Empty;
                        }
                        else
                        { 
                            var propContent = ((JObject)((JArray)datadetails.content)[0]);
                            if(propContent.ContainsKey("install"))
                            {
                                string install = (((JObject)((JArray)datadetails.content)[0])).GetValue("install").ToString();
                                // An empty install value stops processing at once, before the
                                // handlers are detached.
                                if (string.IsNullOrEmpty(install)) { return; }

                                IDictionary<string, string> propContentValue = RemoteUtil.ConvertFromJson(install);
                                // registeredtime is the install request's "time" value. It is
                                // compared below with the last install time stored for the user.
                                registeredtime = propContentValue != null ? propContentValue["time"].ToString() : "";
                                if (propContentValue != null && propContentValue.ContainsKey("machines"))
                                {
                                    // No listed machines means the install applies to every
                                    // machine. Otherwise it applies only when the list holds this
                                    // machine's "<uuid>_<hostname>" id. An install object without
                                    // a "machines" key also applies.
                                    string[] machines = (propContentValue["machines"].ToString()).Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                                    if (machines.Count() == 0)
                                    {
                                        cmd = "install";
                                    }
                                    else
                                    {
                                        string macid = objUtil.GetUUID(true);
                                        string hname = Environment.MachineName;
                                        string device_id = macid + "_" + hname;
                                        if (machines.Contains(device_id))
                                        {
                                            cmd = "install";
                                        }
                                    }
                                }
                                else
                                {
                                    cmd = "install";
                                }
                            }
                        }
                    }
                    else
                    {
                        cmd = Util.GetAttributeValue("cmd=\"", datadetails.Data);
                    }

                    if (cmd.ToLowerInvariant() == "install")
                    {
                        RemoteLog.Write_Trace("Inside cmd.ToLowerInvariant() == install,  datadetails.DataType : " + datadetails.DataType + "\nTrace : \n" + Environment.StackTrace);

                        objUtil.ReadUserProfile(this.APPPATH + IBCOMMON + "\\" + datadetails.ProfileName + "\\", WEBMANAGEINI, "config", "install_" + datadetails.Username, ref isInstallRequired);

                        // Each install request runs once. Example: stored time 100 and request
                        // time 100 give 0 <= 0, so the request is skipped. Request time 150 gives
                        // 50 > 0, so 150 is stored and the reinstall runs.
                        if (!string.IsNullOrEmpty(isInstallRequired) && !string.IsNullOrEmpty(registeredtime) && (long.Parse(registeredtime) - long.Parse(isInstallRequired)) <= 0)
                        {
                            processrequest.RemotemanageStatusChanged -= new RequestProcess.RemoteManageStatusHandler(this.requestprocess_RemotemanageStatusChanged);
                            return;
                        }
                        objUtil.WriteUserProfile(this.APPPATH + IBCOMMON + "\\" + datadetails.ProfileName + "\\", WEBMANAGEINI, "config", "install_" + datadetails.Username, registeredtime);
                        processrequest.ReinstallDesktopApp(datadetails.ProfileName,false);
                    }
                    else
                    {
                        // Only a disabled result acts here, by turning remote management off for
                        // the profile; an enabled result changes nothing.
                        bool isEnabled = profileChannelList[datadetails.ProfileName].IsWebsock == true ? processrequest.ParseJsonStatus(datadetails) : processrequest.ParseStatus(datadetails);
                        if (!isEnabled)
                        {
                            profileChannelList[datadetails.ProfileName].DisableEnableRemoteManage(isEnabled);
                        }
                    }
                }
                else if (datadetails.DataType == ChannelType.Deletecomputer)
                {
                    RemoteLog.Write_Trace("Delete Computer WebSockRequest Received");
                    var jsondata = JsonConvert.DeserializeObject<List<Dictionary<string, string>>>(datadetails.content.ToString());
                    Dictionary<string, string> deletedComputerData = jsondata.FirstOrDefault();
                    
                    if(deletedComputerData != null)
                    {
                        objUtil.Write_Trace("deletedComputerData[pname] ==  : " + deletedComputerData["pname"] + "==" + datadetails.ProfileName);
                        objUtil.Write_Trace("deletedComputerData[mid] ==  : " + deletedComputerData["mid"] + "==" + objUtil.GetUUID(true));
                        objUtil.Write_Trace("deletedComputerData[hname] ==  : " + deletedComputerData["hname"] + "==" + System.Environment.MachineName.ToUpper());
                        objUtil.Write_Trace("deletedComputerData[cname] ==  : " + deletedComputerData["cname"] + "==" + datadetails.Username);
                        objUtil.Write_Trace("deletedComputerData[nname] ==  : " + deletedComputerData["nname"] + "==" + objUtil.GetCompName(datadetails.Username));
                        // Only a request aimed at this exact computer deletes it. The machine id,
                        // account name and computer name must all match; the host name and profile
                        // name must match or be empty.
                        if (profileChannelList[datadetails.ProfileName].IsWebsock && deletedComputerData["mid"] == objUtil.GetUUID(true) && deletedComputerData["cname"] == datadetails.Username && deletedComputerData["nname"] == objUtil.GetCompName(datadetails.Username) && (deletedComputerData["hname"] == System.Environment.MachineName.ToUpper() || string.IsNullOrEmpty(deletedComputerData["hname"])) && (deletedComputerData["pname"] == datadetails.ProfileName || string.IsNullOrEmpty(deletedComputerData["pname"])))
                        {
                            // Stop items for any running operation are queued before deletion,
                            // while the profile is still in profileChannelList and can still be
                            // found by the sender loop.
                            SendStopData(datadetails.ProfileName);
                            if (DeleteComputerUtil.DeleteComputer(datadetails.Username, datadetails.ProfileName))
                            {
                                RemoteLog.Write_Trace("Computer With ProfileName : " + datadetails.ProfileName + " Removed Successfully! Stopping Remote Manage!");
                                profileChannelList[datadetails.ProfileName].DisableEnableRemoteManage(false);
                                if (profileChannelList.ContainsKey(datadetails.ProfileName))
                                {
                                    this.profileChannelList.Remove(datadetails.ProfileName);
                                }
                            }
                        }
                    }
                }
                else
                {
                    // All other data types are parsed and applied by RequestProcess.
                    processrequest.ParseRequest(datadetails);
                }
                processrequest.RemotemanageStatusChanged -= new RequestProcess.RemoteManageStatusHandler(this.requestprocess_RemotemanageStatusChanged);
                processrequest.BackupsetUpdateEvent -= new RequestProcess.BackupsetUpdateHandlerforNonDedup(this.Requestprocess_BackupsetUpdateEvent);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// While a backup or restore is running, queues three stop items, one for each operation
        /// kind: scheduled backup (2) with SchBkpID, manual backup (1) with BackupID, and restore
        /// (3) with RestoreID. This clears whatever progress the browser shows. Nothing is sent
        /// when no operation is running.
        /// </summary>
        private void SendStopData(string profileName)
        {
            object loginfojson = null;
            try
            {
                int opType = 1;
                int Id = 0;
                if (TCP.ServerOperationsManager.Instance.IsBackupRestoreRunning())
                {
                    for (int i = 0; i < 3; i++)
                    {
                        if (i == 0)
                        {
                            opType = 2;
                            Id = this.SchBkpID;
                        }
                        else if (i == 1)
                        {
                            opType = 1;
                            Id = this.BackupID;
                        }
                        else if (i == 2)
                        {
                            opType = 3;
                            Id = this.RestoreID;
                        }

                        string loginfo2 = string.Empty;
                        if (profileChannelList[profileName].IsWebsock == true)
                        {
                            IDictionary<string, string> loginfoJson = new Dictionary<string, string>();
                            loginfoJson.Add("desc", "?stop");
                            loginfoJson.Add("prgtype", opType.ToString());
                            loginfoJson.Add("gid", Id.ToString());
                            loginfojson = JObject.FromObject(loginfoJson);

                        }
                        else
                        {
                            loginfo2 = String.Format("<item desc=\"?stop\" prgtype=\"{0}\" gid=\"{1}\"/>", opType.ToString(), Id);
                        }

                        SendDataDetails sendStopData = new SendDataDetails();
                        sendStopData.profilename = profileName;
                        sendStopData.channeltype = ChannelType.Progress;
                        if (profileChannelList[profileName].IsWebsock == true)
                        {
                            sendStopData.JObjectContent = loginfojson;
                        }
                        else
                        {
                            sendStopData.datatosend = loginfo2;
                        }
                        this.SendData(sendStopData);
                    }
                }
            }
            catch (Exception ex) {
                RemoteLog.Write_Trace("SendStopData: " + ex.Message);
            }
        }
        /// <summary>
        /// Handler for RequestProcess.BackupsetUpdateEvent; it resends the named set to the
        /// channel.
        /// </summary>
        private void Requestprocess_BackupsetUpdateEvent(string userName, string profileName, string backupsetName)
        {
            try
            {
                this.SendBackupData(userName, profileName, backupsetName);
            }
            catch (Exception ex) {
                RemoteLog.Write_Trace("Requestprocess_BackupsetUpdateEvent: " + ex.Message);
            }
        }

        /// <summary>
        /// Refreshes the admin alive time when RequestProcess reports a status change. Profiles
        /// without a master channel throw on the lookup and are ignored.
        /// </summary>
        private void requestprocess_RemotemanageStatusChanged(string profilename)
        {
            try
            {
                this.masterPropagationChannels[profilename].UpdateAliveTimetoAdmin(false);
            }
            catch { }
        }

        /// <summary>
        /// Builds the non-websock status item from the user's RemoteManage and RemoteLogout values.
        /// It does so when the profile's status flag is non-empty or forceupdate is set, and leaves
        /// the flag in place. RemoteManage "0" gives disable="1", and an empty RemoteLogout gives
        /// block="0".
        /// </summary>
        private string GetstatusContent(string username, string profilename, bool forceupdate)
        {
            string statusformat = string.Empty;
            string rmStatus = string.Empty;
            string blockLogout = string.Empty;
            string status = string.Empty;
            IDComponent.Utility.Util objUtilprofile = new IDComponent.Utility.Util(APPPATH, EXEPATH, profilename);

            try
            {
                objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + profilename + "\\", WEBMANAGEINI, ELMERAIDRIVE, "status", ref status);
                if (!string.IsNullOrEmpty(status) | forceupdate)
                {
                    objUtilprofile.ReadUserProfile(APPPATH + IBCOMMON + "\\" + username + "\\", IBWINSERVERINI, ELMERAIDRIVE, "RemoteManage", ref rmStatus);
                    objUtilprofile.ReadUserProfile(APPPATH + IBCOMMON + "\\" + username + "\\", IBWINSERVERINI, ELMERAIDRIVE, "RemoteLogout", ref blockLogout);
                    statusformat = String.Format("<item disable=\"{0}\" block=\"{1}\"/>", rmStatus == "0" ? "1" : "0", string.IsNullOrEmpty(blockLogout) ? "0" : blockLogout);
                }
            }
            catch (Exception)
            {
            }
            return statusformat;
        }
        /// <summary>
        /// Returns a pending backup status stored in the profile's bkpstatus entry and clears it,
        /// so each status is sent once. Otherwise, on a forced websock update while ISBACKUPRUNNING
        /// is "1", it asks for the last backup status and sets the flag back to "0". In every other
        /// case it returns an empty string.
        /// </summary>
        private string GetBackupStatus(string username, string profilename, bool forceupdate, bool Iswebsock)
        {
            string backupstatus = string.Empty;
            string backupprogress = string.Empty;
            string isBackupRunning = string.Empty;
            try
            {
                objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + profilename + "\\", WEBMANAGEINI, ELMERAIDRIVE, "bkpstatus", ref backupprogress);

                objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + username + "\\", IBWINSERVERINI, ELMERAIDRIVE, "ISBACKUPRUNNING", ref isBackupRunning);

                if (!string.IsNullOrEmpty(backupprogress))
                {
                    objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + profilename + "\\", WEBMANAGEINI, ELMERAIDRIVE, "bkpstatus", string.Empty);
                    backupstatus = backupprogress;
                }
                else if (forceupdate && Iswebsock && isBackupRunning.Equals("1"))
                {
                    backupstatus = new IDComponent.Utility.Util(APPPATH, EXEPATH, profilename).LastBackuStatus(username, Iswebsock);
                    objUtil.WriteUserServerProfile("ISBACKUPRUNNING", "0", username);
                }
            }
            catch (Exception)
            {
            }
            return backupstatus;
        }
        /// <summary>
        /// Reads the latest logs, with 30 as the count argument, when the logdata flag is "1" or
        /// forceupdate is set. It clears the flag and returns true, with the logs in logcontent. It
        /// returns false when nothing was read or reading failed.
        /// </summary>
        private bool GetLogContent(string username, string profilename, bool forceupdate, ref object logcontent)
        {
            string logformat = string.Empty;
            try
            {
                objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + profilename + "\\", WEBMANAGEINI, ELMERAIDRIVE, "logdata", ref logformat);

                if ((logformat == "1") | forceupdate)
                {
                    objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + profilename + "\\", WEBMANAGEINI, ELMERAIDRIVE, "logdata", string.Empty);
                    LogviewProcess process = new LogviewProcess(APPPATH, EXEPATH);
                    logcontent = process.ReadLatestLogs(username, profilename, 30);
                    return true;
                }
            }
            catch (Exception)
            { }
            return false;
        }
        /// <summary>
        /// Runs UpdateCDPBackwardCompatability for the user on every call. It returns the raw
        /// settings text, with the exclude list split into lines, only when the settingsdata flag
        /// is "1" or forceupdate is set; otherwise it returns an empty string.
        /// </summary>
        private object GetSettingsContent(string username, string profilename, bool forceupdate)
        {
            string settingformat = string.Empty;
            string status = string.Empty;
            try
            {
               
                objUtil.UpdateCDPBackwardCompatability(username);

                objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + profilename + "\\", WEBMANAGEINI, ELMERAIDRIVE, "settingsdata", ref status);
                if ((status == "1") | forceupdate)
                {
                    objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + profilename + "\\", WEBMANAGEINI, ELMERAIDRIVE, "settingsdata", string.Empty);
                    SettingsReadWrite readfromini = new SettingsReadWrite(APPPATH, EXEPATH);
                    settingformat = readfromini.ReadAllINIvalue(username, profilename);
                    settingformat = ParseExcludedData(settingformat);
                    return settingformat;
                }
            }
            catch (Exception)
            { }
            return settingformat;
        }

        /// <summary>
        /// Replaces the pipe separators in the lst_exclude attribute with line breaks. Example:
        /// lst_exclude="a|b" becomes lst_exclude="a", a line break, then b". A list without "|" is
        /// left as it is.
        /// </summary>
        private string ParseExcludedData(string setcontent)
        {
            try
            {
                if (setcontent.Contains("lst_exclude"))
                {
                    string excludedData = Util.GetAttributeValue("lst_exclude=\"", setcontent);
                    if (!string.IsNullOrEmpty(excludedData) && excludedData.Contains('|'))
                    {
                        string val1 = "lst_exclude=\"" + excludedData + "\"";
                        string val2 = excludedData.Replace("|", Environment.NewLine);
                        string val3 = "lst_exclude=\"" + val2 + "\"";
                        setcontent = setcontent.Replace(val1, val3);
                    }
                }
            }
            catch { RemoteLog.Write_Trace("Exception in ParseExcludedData"); }

            return setcontent;
        }

        /// <summary>
        /// Collects the user's and profile's schedules from the shared schedule file, when the
        /// schdata flag is "1" or forceupdate is set. It then appends one item with desknoti and
        /// misssch and clears the flag. Both values default to "1" when unset.
        /// </summary>
        private string GetScheduleData(string username, string profilename, bool forceupdate)
        {
            string schdataformat = string.Empty;
            string status = string.Empty;
            try
            {
                objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + profilename + "\\", WEBMANAGEINI, ELMERAIDRIVE, "schdata", ref status);
                if ((status == "1") | forceupdate)
                {
                    string fileContent = string.Empty;
                    objUtil.Read_File(APPPATH + "\\" + IBCOMMON + "\\", SCHDATAFILE, ref fileContent);
                    // Splitting on both "\n" and "\r" and dropping empty entries handles files
                    // with CRLF or LF line ends.
                    foreach (string item in fileContent.Split(new string[] { "\n", "\r" }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        // uname and ProfileUser are compared ignoring case, so a schedule written
                        // as "PC1" still matches the profile "pc1".
                        if (Util.GetAttributeValue("uname=\"", item).ToLowerInvariant() == username.ToLowerInvariant() && Util.GetAttributeValue("ProfileUser=\"", item).ToLowerInvariant() == profilename.ToLowerInvariant())
                        {
                            string tempsch = string.Empty;
                            GlobalType.Scheduledval ScheduledStructure = new GlobalType.Scheduledval();
                            Util.LoadSchedulerStructure(item, ref ScheduledStructure);
                            Util.BuildRemoteManageXMLOutput(ScheduledStructure, ref tempsch);
                            schdataformat = schdataformat + tempsch + Environment.NewLine;
                        }
                    }

                    string misssch = string.Empty;
                    string desknoti = string.Empty;
                    objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "MISSEDBACKUP", ref misssch);
                    objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "desktopnotify", ref desknoti);
                    if (string.IsNullOrEmpty(misssch))
                    {
                        misssch = "1";
                    }
                    if (string.IsNullOrEmpty(desknoti))
                    {
                        desknoti = "1";
                    }
                    schdataformat = schdataformat + String.Format("<item desknoti=\"{0}\" misssch=\"{1}\"/>", desknoti, misssch);
                    objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + profilename + "\\", WEBMANAGEINI, ELMERAIDRIVE, "schdata", string.Empty);
                }
            }
            catch (Exception)
            {
            }
            return schdataformat;
        }

        /// <summary>
        /// Backup-set content for non-websock channels. Pending set names in the backupset entry
        /// are split on "&lt;&lt;"; for example "A&lt;&lt;B" gives A and B. Those sets are read and
        /// the entry cleared. On a forced update with nothing pending, every set of the user is
        /// read, through statistics files on a thin client. Exceptions return what was built so
        /// far.
        /// </summary>
        private Dictionary<string, string> GetBackupsetData(string username, string profilename, bool forceupdate)
        {
            string backupset = string.Empty;
            Dictionary<string, string> bkpsetresult = new Dictionary<string, string>();
            try
            {
                objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + profilename + "\\", WEBMANAGEINI, ELMERAIDRIVE, "backupset", ref backupset);
                if (!string.IsNullOrEmpty(backupset))
                {
                    string[] backupSetDetails = backupset.Split(new string[] { "<<" }, StringSplitOptions.RemoveEmptyEntries);
                    if (backupSetDetails.Length != 0)
                    {
                        // Thin clients send JSON with scanning placeholders, compressed. Other
                        // clients send each set's paths one per line.
                        if (Util.IsThinClient)
                        {
                            bkpsetresult = GetBackupsetContents(username, backupSetDetails.ToList<string>());
                        }
                        else
                        {
                            foreach (string bkpset in backupSetDetails)
                            {
                                List<string> bkpsetcontent = new List<string>();
                                objUtil.ReadBackupSetContent(bkpset, username, ref bkpsetcontent);
                                string bkpsetdetails = String.Join(Environment.NewLine, bkpsetcontent.ToArray());
                                bkpsetresult.Add(bkpset, bkpsetdetails);
                            }
                        }
                    }
                    objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + profilename + "\\", WEBMANAGEINI, ELMERAIDRIVE, "backupset", string.Empty);
                }
                else if (forceupdate)
                {
                    List<string> backupsetnames = new List<string>();
                    if (APPID != "4")
                    {
                        // Under APPID "4" the set names are read with the profile name; otherwise
                        // without it. Both readers are called with 0 and then 8 as their third
                        // argument.
                        objUtil.ReadXMLBackupset(username, ref backupsetnames, 0);
                        objUtil.ReadXMLBackupset(username, ref backupsetnames, 8);
                    }
                    else
                    {
                        objUtil.ReadXMLBackupsetWithProfile(username, ref backupsetnames, 0, Util.StripSpecialChars(profilename));
                        objUtil.ReadXMLBackupsetWithProfile(username, ref backupsetnames, 8, Util.StripSpecialChars(profilename));
                    }
                    if (!Util.IsThinClient)
                    {
                        foreach (string bkpset in backupsetnames)
                        {
                            List<string> bkpsetcontent = new List<string>();
                            objUtil.ReadBackupSetContent(bkpset, username, ref bkpsetcontent);
                            string bkpsetdetails = String.Join(Environment.NewLine, bkpsetcontent.ToArray());
                            bkpsetresult.Add(bkpset, bkpsetdetails);
                        }
                    }
                    else
                    {
                        // Waits 2 s before reading the statistics file names.
                        Thread.Sleep(2000);
                        Dictionary<string, string> fileNames = objUtil.GetStatisticsFileNames(username);
                        string desc = string.Empty;
                        // The statistics files are used only when there is exactly one file per
                        // set. The result is kept only when every file produced an entry;
                        // otherwise every set falls back to scanning placeholders.
                        if (fileNames != null && fileNames.Count == backupsetnames.Count())
                        {
                            foreach (KeyValuePair<string, string> files in fileNames)
                            {
                                if (File.Exists(APPPATH + IBCOMMON + "\\" + username.Trim() + @"\" + files.Value))
                                {
                                    XDocument bkpStatsDoc = XDocument.Load(APPPATH + IBCOMMON + "\\" + username.Trim() + @"\" + files.Value);
                                    var items = bkpStatsDoc.Root.Elements("item").ToList();
                                    if (items.Count() > 0)
                                    {
                                        var vals = (from s in File.ReadAllLines(APPPATH + IBCOMMON + "\\" + username.Trim() + @"\" + files.Value.Replace("xml", "txt"))
                                                    select AppendSizeAndCount(s, items)).ToArray();

                                        desc = JsonConvert.SerializeObject(vals);
                                        bkpsetresult.Add(files.Key, Util.CompressString(desc));
                                    }
                                }
                            }

                            if (bkpsetresult.Count < backupsetnames.Count())
                            {
                                bkpsetresult.Clear();
                                bkpsetresult = GetBackupsetContents(username, backupsetnames);
                            }
                        }
                        else
                        {
                            bkpsetresult = GetBackupsetContents(username, backupsetnames);
                        }
                    }
                }
            }
            catch { }
            return bkpsetresult;
        }
        
        /// <summary>
        /// Builds one JSON list per set, marking every path as scanning for size and count. A set
        /// with no paths gives an empty string. On a thin client each string is compressed,
        /// including the empty ones.
        /// </summary>
        private Dictionary<string, string> GetBackupsetContents(string username, List<string> bkpSets)
        {
            Dictionary<string, string> bkpsetcontent = new Dictionary<string, string>();
            foreach (string bkpset in bkpSets)
            {
                List<string> bkpSetContent = new List<string>();
                objUtil.ReadBackupSetContent(bkpset, username, ref bkpSetContent);
                var vals = (from a in bkpSetContent
                            select new BackupsetStats { path = a, size = SCANNING_TXT, count = SCANNING_TXT });

                string bkpsetJson = vals.Count() > 0 ? JsonConvert.SerializeObject(vals) : string.Empty;
                if (Util.IsThinClient)
                {
                    bkpsetJson = Util.CompressString(bkpsetJson);
                }
                bkpsetcontent.Add(bkpset, bkpsetJson);
            }
            return bkpsetcontent;
        }

        /// <summary>
        /// Lists the profile's backup-set names when the bkpnames flag is "1" or forceupdate is
        /// set, and clears the flag. Websock channels get a JSON array of {"bkpsetname": name};
        /// others get one &lt;item bkpsetname="..."/&gt; per line. It returns an empty string when
        /// no names were found.
        /// </summary>
        private string GetBkpsetnames(string username, string profilename, bool forceupdate, bool Iswebsock)
        {
            string bkpsetnames = string.Empty;
            List<string> backupsetnames = new List<string>();
            string backupsetnamesformat = String.Empty;
            List<IDictionary<string, string>> bkpnamesJson = new List<IDictionary<string, string>>();
            try
            {
                objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + profilename + "\\", WEBMANAGEINI, ELMERAIDRIVE, "bkpnames", ref bkpsetnames);
                if ((bkpsetnames == "1") | forceupdate)
                {
                    objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + profilename + "\\", WEBMANAGEINI, ELMERAIDRIVE, "bkpnames", string.Empty);
                    // Reads only the names returned for 0 as the third argument, filtered by the
                    // profile name with special characters stripped.
                    objUtil.ReadXMLBackupsetWithProfile(username, ref backupsetnames, 0, Util.StripSpecialChars(profilename));
                    if (backupsetnames.Count() > 0)
                    {
                        foreach (string bkpset in backupsetnames)
                        {
                            if (Iswebsock)
                            {
                                IDictionary<string, string> bkpset_JSON = new Dictionary<string, string>();
                                bkpset_JSON.Add("bkpsetname", bkpset);
                                bkpnamesJson.Add(bkpset_JSON);
                            }
                            else
                            {
                                backupsetnamesformat += "<item bkpsetname=\"" + bkpset + "\"/>" + Environment.NewLine;
                            }
                        }
                        if (Iswebsock)
                        {
                            backupsetnamesformat = JsonConvert.SerializeObject(bkpnamesJson);
                        }
                    }
                }
            }
            catch (Exception)
            { }
            return backupsetnamesformat;
        }

        /// <summary>
        /// Sends an error report by e-mail on a background thread. The fields come from a JSON
        /// object for websock channels or from attributes for the others. The acknowledgement for
        /// the channel kind is returned whether or not anything was sent; the final profile lookup
        /// has no catch of its own.
        /// </summary>
        private string SendErrorReport(string username, string profilename, object content)
        {
            string email = string.Empty;
            string contactno = string.Empty;
            string subject = string.Empty;
            string msg = string.Empty;
            string ticketno = string.Empty;

            try
            {
                if (profileChannelList[profilename].IsWebsock == true)
                {
                    IDictionary<string, string> details = RemoteUtil.ConvertFromJObject(content);
                    email = details["email"];
                    contactno = details["cno"];
                    ticketno = details["tno"];
                    msg = details["msg"];
                }
                else
                {
                    string contentStr = (string)content;
                    email = Util.GetAttributeValue("email=\"", contentStr);
                    contactno = Util.GetAttributeValue("cno=\"", contentStr);
                    ticketno = Util.GetAttributeValue("tno=\"", contentStr);
                    msg = Util.GetAttributeValue("msg=\"", contentStr);
                }

                // Example: ticket "  42 " gives a subject ending in "[#42]". An empty ticket
                // leaves the bracket out.
                if (string.IsNullOrEmpty(ticketno))
                {
                    subject = ELMERAIDRIVE + " Windows error report";
                }
                else
                {
                    subject = ELMERAIDRIVE + " Windows error report [#" + ticketno.Trim() + "]";
                }

                // Without an e-mail address no report is sent, but the acknowledgement is still
                // returned.
                if (!string.IsNullOrEmpty(email))
                {
                    Thread iThread = new Thread(() =>
                    {
                        objUtil.SendErrorReport(username, email, contactno, subject, msg);
                    });

                    iThread.Start();
                }
            }
            catch { }

            return profileChannelList[profilename].IsWebsock ? "success" : "<item cmd=\"ok\"/>";
        }
       
        /// <summary>
        /// Builds one non-websock item with the local IP (only when known), the application
        /// version, the backup location name, the PortableDrive value and the next schedule. The
        /// next schedule is "Immediate" for an instant schedule and "No Event" when there is none.
        /// On an exception the partly built text is returned.
        /// </summary>
        private string GetBackupsettings(string username, string profilename)
        {
            StringBuilder info = new StringBuilder();
            string portableDrive = string.Empty;
            IDComponent.Utility.Util objUtilprofile = new IDComponent.Utility.Util(APPPATH, EXEPATH, profilename);
            try
            {
                info.Append("<item ");

                if (!string.IsNullOrEmpty(Util.GetLocalIPAddress()))
                {
                    info.Append("ip=\"" + Util.GetLocalIPAddress() + "\" ");
                }

                info.Append("version=\"" + Util.GetAppVersion() + "\" ");
                info.Append("bkploc=\"" + objUtil.GetCompName(username) + "\" ");

                objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "PortableDrive", ref portableDrive);
                if (!string.IsNullOrEmpty(portableDrive))
                {
                    info.Append("drive=\"" + portableDrive + "\" ");
                }
                else
                {
                    info.Append("drive=\"" + string.Empty + "\" ");
                }

                bool isIstantSch = false;
                DateTime? nextSchBkpTime = objUtilprofile.GetImmediateSchedulerData(username, ref isIstantSch);

                if (nextSchBkpTime != null)
                {
                    info.Append("nxtsch=\"" + (isIstantSch ? "Immediate" : nextSchBkpTime.ToString()) + "\"/>");
                }
                else
                {
                    info.Append("nxtsch=\"No Event\"/>");
                }
            }
            catch (Exception) { }
            return info.ToString();
        }

        /// <summary>
        /// Creates and registers the channels for one profile. It returns null when the profile
        /// already has channels or creation throws. Under lockobj the existence check and the Add
        /// happen together, so two callers cannot both add the same profile. Handlers are attached
        /// before propagated data is applied and persistent storage is updated, so events raised by
        /// those steps are handled.
        /// </summary>
        private ConnectedChannels StartChannelsforProfile(ChannelParams channelparams, bool forceenable)
        {
            string IsRemoteManageEnabled = string.Empty;
            try
            {
                IDComponent.Utility.Util objUtilProfile = new IDComponent.Utility.Util(APPPATH, EXEPATH, channelparams.ProfileName);
                lock (this.lockobj)
                {
                    if (profileChannelList.Keys.Contains(channelparams.ProfileName))
                    {
                        return null;
                    }

                    objUtilProfile.ReadUserProfile(APPPATH + IBCOMMON + "\\" + channelparams.Username.Trim() + "\\", IBWINSERVERINI, ELMERAIDRIVE, "RemoteManage", ref IsRemoteManageEnabled);
                    
                    // Only RemoteManage "0" starts the channels disabled. An empty or any other
                    // value counts as enabled.
                    ConnectedChannels channel = new ConnectedChannels(channelparams, IsRemoteManageEnabled == "0" ? false : true);
                    if (channel != null)
                    {
                        this.profileChannelList.Add(channelparams.ProfileName, channel);
                        channel.DataReceived += new ConnectedChannels.WebManageDataReceived(this.connectedchannel_DataReceived);
                        channel.WebsockRequestReceived += new ConnectedChannels.WebManageWebsockHandler(this.connectedchannel_WebsockRequestReceived);
                        channel.UpdateServerRequest += new ConnectedChannels.ServerUpdateHandler(this.connectedchannel_UpdateServerRequest);
                        channel.BrowserCollectionChanged += new ConnectedChannels.BrowserCollectionChangedHandler(this.connectedchannel_BrowserCollectionChanged);
                        channel.AdoptMachineReceived += new ConnectedChannels.AdoptMachineDataReceived(this.NewChannel_AdoptMachineReceived);
                        channel.WebsocketJsonRequestReceived += new ConnectedChannels.WebManageWebsocketHandler(this.connectedchannel_JsonWebsocketContentRequested);
                        channel.WebsockPolicyPropagationDataReceived += new ConnectedChannels.websockpolicypropagationDataReceived(this.connectedchannel_WebsockPolicyPropagationDataReceived);
                        channel.ForceEnable = forceenable;
                        // Applies propagated data before the first persistent-storage update,
                        // passing true with ChannelType.Null.
                        this.UpdatefromPropagationChannel(channelparams.Username, channelparams.ProfileName, channel);
                        channel.UpdatePersistentStorage(true, ChannelType.Null);
                    }
                    return channel;
                }
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("StartChannelsforProfile: " + ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// Stops the profile's channels and its master channel, for example when this machine is
        /// adopted elsewhere or logs off during adoption. Exceptions are only traced.
        /// </summary>
        private void NewChannel_AdoptMachineReceived(string username, string profilename)
        {
            try
            {
                RemoteLog.Write_Trace("Channels are stopped due to adoption. " + username + " ::: " + profilename);
                this.Stop(profilename);
                this.StopMasterPropChannel(profilename);
            }
            catch(Exception ex)
            {
                RemoteLog.Write_Trace("NewChannel_AdoptMachineReceived: " + ex.Message);
            }
        }

        /// <summary>
        /// Applies propagated data to a profile. Non-websock channels read their propagation data
        /// and parse it. Websock channels load the profile's own tables, with empty old-machine
        /// ids, through GetMachineWebsockDataFromJsonDB as propagation data.
        /// </summary>
        private void UpdatefromPropagationChannel(string username, string profilename, ConnectedChannels channel)
        {
            string propdata = string.Empty;
            try
            {
                if (!channel.IsWebsock)
                {
                    propdata = channel.ReadPropagationChannel();
                    if (!string.IsNullOrEmpty(propdata))
                    {
                        RequestProcess processreq = new RequestProcess(APPPATH, EXEPATH, channel.IsWebsock);
                        processreq.ParasePropagationData(username, propdata, false);
                    }
                }
                else
                {
                    this.GetMachineWebsockDataFromJsonDB(username, profilename, string.Empty, string.Empty, true);
                }
            }
            catch { }
        }

        /// <summary>
        /// Reads the master channel's current data and applies it for the given user; empty data is
        /// ignored, and so is any exception.
        /// </summary>
        private void UpdatefromMasterPropagationChannel(string username, MasterPropagationChannel masterpropchannel)
        {
            string propdata = string.Empty;
            try
            {
                propdata = masterpropchannel.ReadMasterPropagationChannel();
                if (!string.IsNullOrEmpty(propdata))
                {
                    RequestProcess processreq = new RequestProcess(APPPATH, EXEPATH, false);
                    processreq.ParaseMasterPropagationData(username, propdata, false);
                }
            }
            catch { }
        }

        /// <summary>
        /// Queues one item for delivery and wakes the sender loop. Progress items are throttled:
        /// one is accepted only if at least 5 s have passed since the last accepted one. Example:
        /// progress accepted at 0 s, dropped at 3 s, accepted at 6 s. Other items are always
        /// queued.
        /// </summary>
        public void SendData(SendDataDetails data)
        {
            try
            {
                lock (this.SendataQueue)
                {
                    if (data.isProgress)
                    {
                        if (DateTime.Now.Subtract(this.lastprogressTime).TotalSeconds >= 5)
                        {
                            this.SendataQueue.Enqueue(data);
                            this.lastprogressTime = DateTime.Now;
                        }
                    }
                    else
                    {
                        this.SendataQueue.Enqueue(data);
                    }
                }

                this.SendDataProcessStartSignal.Set();
            }
            catch (Exception ex) {
                RemoteLog.Write_Trace("Failed to send data : " + ex.Message);
            }
        }

        /// <summary>
        /// Wakes the sender loop. As an auto-reset event, a Set made while the loop is busy is
        /// remembered once, so an item queued just before WaitOne is not left waiting.
        /// </summary>
        private readonly AutoResetEvent SendDataProcessStartSignal;
        /// <summary>
        /// Shared by every producer thread and the sender loop. Enqueue and Dequeue take a lock on
        /// the queue itself.
        /// </summary>
        private Queue<SendDataDetails> SendataQueue;
        
        /// <summary>
        /// Runs forever on the task started by the constructor. It takes one item at a time and
        /// hands it to the ConnectedChannels of the item's profile, pausing 100 ms after each item.
        /// Items for profiles with no channels are traced and dropped. A failure on one item is
        /// logged, and the loop carries on.
        /// </summary>
        private void SendData()
        {
            try
            {
                while (true)
                {
                    try
                    {
                        // The count is read without the lock. Since this loop is the only reader
                        // that dequeues, a positive count still holds when Dequeue runs.
                        if (this.SendataQueue.Count > 0)
                        {
                            SendDataDetails data;
                            lock (this.SendataQueue)
                            {
                                data = this.SendataQueue.Dequeue();
                            }
                            
                            if(profileChannelList.ContainsKey(data.profilename))
                            {
                                profileChannelList[data.profilename].SendData(data);
                            } 
                            else
                            {
                                RemoteLog.Write_Trace("Profile name missing : " + data.profilename);
                            }

                            System.Threading.Thread.Sleep(100);
                        }
                        else
                        {
                            // Sleeps until SendData signals that a new item was queued.
                            this.SendDataProcessStartSignal.WaitOne();
                        }
                    }
                    catch (Exception ex)
                    {
                        RemoteLog.Write_Trace("Failed to send data : " + ex.Message);
                    }
                }
            }
            catch (Exception ex) {
                RemoteLog.Write_Trace("Failed to send data : " + ex.Message);
            }
        }
        private bool resetProgressTime = false;

        /// <summary>
        /// Policy propagation from a websock channel is parsed as propagation data (IsPropData
        /// true), so set names are kept and not rewritten for this profile.
        /// </summary>
        private void connectedchannel_WebsockPolicyPropagationDataReceived(string username, string profilename, object content)
        {
            try
            {
                this.ParseJsonMachinePropData(username, profilename, content, true);
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("connectedchannel_WebsockPolicyPropagationDataReceived: " + ex.Message);
            }
        }

        /// <summary>
        /// Reads all stored tables for the profile, or for an old machine when the old profile and
        /// id are given, and passes them on for parsing. A null or non-JObject result is traced and
        /// nothing is applied.
        /// </summary>
        private void GetMachineWebsockDataFromJsonDB(string username, string profilename, string OldMachineProfile, string OldMacID, bool IsPropData, bool isAdoptionData = false)
        {
            try
            {
                object remMachineData = profileChannelList[profilename].WebsockDBReadAllTables(OldMachineProfile, OldMacID, IsPropData);
                if (remMachineData == null)
                {
                    RemoteLog.Write_Trace("GetOldMachineWebsockDataFromJsonDB is empty ::" + OldMachineProfile + "::" + OldMacID);
                    return;
                }
                if (remMachineData is JObject == false)
                {
                    RemoteLog.Write_Trace("GetOldMachineWebsockDataFromJsonDB val is + " + remMachineData.ToString() + "::" + OldMachineProfile + "::" + OldMacID);
                    return;
                }
                this.ParseJsonMachinePropData(username, profilename, remMachineData, IsPropData, isAdoptionData);
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("GetOldMachineWebsockDataFromJsonDB: " + ex.Message);
            }
        }

        /// <summary>
        /// Splits a JSON object of stored tables into items for connectedchannel_DataReceived, with
        /// each column name compared ignoring case. When IsPropData is false the data comes from
        /// adoption: backup sets are merged into this profile's sets, and schedule set names are
        /// rewritten. When it is true the data is applied as propagated. Backup sets are applied on
        /// the calling thread; scheduler, settings and config items go to pool tasks.
        /// </summary>
        private void ParseJsonMachinePropData(string username, string profilename, object content, bool IsPropData, bool isAdoptionData = false)
        {
            try
            {
                // For parsing and sending the data to WebManage channels 
                foreach (var column in (JObject)content)
                {
                    if (column.Key.ToLowerInvariant() == "backupset")
                    {
                        foreach (JToken backupset in (JArray)column.Value)
                        {
                            try
                            {
                                List<string> bkpSet = new List<string>();
                                WebManageDataDetails webDetails = new WebManageDataDetails();
                                webDetails.Username = username;
                                webDetails.ProfileName = profilename;
                                webDetails.DataType = ChannelType.Backupset;
                                // Adoption merges the old set's paths into this profile's set of
                                // the same kind, removing duplicates ignoring case. A failure
                                // skips only that set.
                                if (!IsPropData)
                                {
                                    RemoteLog.Write_Trace("Transferring bkpset channel : " + backupset["bkpsetname"] + ", data : " + backupset["bkpcontent"]);
                                    try
                                    {
                                        // The kind is taken from the text before the first "_".
                                        // Example: "LocalBackupSet_OLD" gives "localbackupset", so
                                        // the target is "LocalBackupSet_" + profilename. Any other
                                        // prefix targets the default set.
                                        if (backupset["bkpsetname"].ToString().ToLowerInvariant().Split('_')[0] == "localbackupset")
                                        {
                                            webDetails.Data = "LocalBackupSet_" + profilename;
                                        }
                                        else{
                                            webDetails.Data = "Default BackupSet_" + profilename;
                                        }
                                        objUtil.GetBackupSetContent(webDetails.Data, username, ref bkpSet);
                                        
                                        List<string> cpDBContent = JArray.Parse(backupset["bkpcontent"].ToString()).ToObject<List<BackupsetStats>>().Select(x => x.path).ToList();
                                        RemoteLog.Write_Trace("[BEFORE-BKPSETPARSING] : " + string.Join(Environment.NewLine, cpDBContent));
                                        bkpSet.AddRange(cpDBContent);
                                        bkpSet = bkpSet.Distinct(StringComparer.InvariantCultureIgnoreCase).ToList();
                                        RemoteLog.Write_Trace("[AFTER-BKPSETPARSING] : " + string.Join(Environment.NewLine, bkpSet));

                                        webDetails.content = this.ConvertToJson(bkpSet);
                                    }
                                    catch(Exception ex) { RemoteLog.Write_Trace("ParseJsonMachinePropData bkpset: " + ex.Message); continue; }
                                }
                                else
                                {
                                    // Propagated sets whose names end in "_mac" or "_linux" are
                                    // skipped.
                                    if(backupset["bkpsetname"].ToString().ToLowerInvariant().EndsWith("_mac") || backupset["bkpsetname"].ToString().ToLowerInvariant().EndsWith("_linux"))
                                    {
                                        continue;
                                    }
                                    RemoteLog.Write_Trace("Transferring bkpset channel : " + backupset["bkpsetname"] + ", data : " + backupset["bkpcontent"]);
                                    webDetails.Data = backupset["bkpsetname"].ToString();
                                    // Propagated sets keep their own names, and the raw entry is
                                    // passed on wrapped in a one-element array.
                                    webDetails.content = new JArray(backupset);
                                }
                                
                                webDetails.IsPropData = IsPropData;
                                connectedchannel_DataReceived(webDetails);
                            }
                            catch (Exception ex) { RemoteLog.Write_Trace("Backupset in ParseJsonMachinePropData" + backupset.ToString() + ex.Message); }
                        }
                    }
                    else if (column.Key.ToLowerInvariant() == "scheduler")
                    {
                        var schedulelist = new JArray();
                        foreach (JObject schedule in (IEnumerable<JToken>)column.Value)
                        {
                            RemoteLog.Write_Trace("Transferring sch channel : " + schedule.ToString());
                            JObject scheduleobj;
                            if (!IsPropData)
                            {
                                scheduleobj = schedule;
                                // Adoption rewrites each schedule in place. The set name becomes
                                // this profile's default or local set, chosen by whether it starts
                                // with "default" in any case, and profileuser becomes this
                                // profile.
                                scheduleobj["bksetname"] = (scheduleobj["bksetname"].ToString().ToLowerInvariant().StartsWith("default") ? "Default BackupSet_" : "LocalBackupSet_") + profilename;
                                scheduleobj["profileuser"] = profilename;
                            }
                            else
                            {
                                scheduleobj = schedule;
                            }
                            schedulelist.Add(scheduleobj);
                        }

                        WebManageDataDetails webDetails = new WebManageDataDetails();
                        webDetails.Username = username;
                        webDetails.ProfileName = profilename;
                        webDetails.DataType = ChannelType.Scheduler;
                        webDetails.content = schedulelist;
                        webDetails.IsPropData = IsPropData;

                        // All schedules go to one pool task as a single array.
                        Task.Factory.StartNew(() =>
                        {
                            connectedchannel_DataReceived(webDetails);
                        });
                    }
                    else if (column.Key.ToLowerInvariant() == "settings")
                    {
                        WebManageDataDetails webDetails = new WebManageDataDetails();
                        webDetails.Username = username;
                        webDetails.ProfileName = profilename;
                        webDetails.DataType = ChannelType.Settings;
                        webDetails.IsPropData = IsPropData;
                        webDetails.IsAdoptionData = isAdoptionData;
                        // Propagated settings are applied as one array. For adoption each setting
                        // object is sent on its own, with a non-empty txt_mpc replaced by this
                        // machine's computer name and empty objects skipped.
                        if (IsPropData)
                        {
                            webDetails.content = column.Value as JArray;
                            Task.Factory.StartNew(() =>
                            {
                                connectedchannel_DataReceived(webDetails);
                            });
                        }
                        else
                        {
                            foreach (JObject eachsetting in (IEnumerable<JToken>)column.Value)
                            {
                                RemoteLog.Write_Trace("Transferring settings channel: " + eachsetting.ToString());
                                string mpc = objUtil.GetCompName(username);
                                if(eachsetting.ContainsKey("txt_mpc") && !string.IsNullOrEmpty(eachsetting["txt_mpc"].ToString()))
                                {
                                    eachsetting["txt_mpc"] = mpc;
                                }
                                if (eachsetting.Count > 0)
                                {
                                    WebManageDataDetails settingDetails = new WebManageDataDetails();
                                    settingDetails.Username = username;
                                    settingDetails.ProfileName = profilename;
                                    settingDetails.DataType = ChannelType.Settings;
                                    settingDetails.IsPropData = IsPropData;
                                    settingDetails.IsAdoptionData = isAdoptionData;
                                    settingDetails.content = eachsetting;
                                    // Each setting gets its own details object for its task.
                                    Task.Factory.StartNew(() =>
                                    {
                                        connectedchannel_DataReceived(settingDetails);
                                    });
                                }
                            }
                        }
                    }
                    else if (column.Key.ToLowerInvariant() == "config")
                    {
                        WebManageDataDetails webDetails = new WebManageDataDetails();
                        webDetails.Username = username;
                        webDetails.ProfileName = profilename;
                        webDetails.DataType = ChannelType.FreqArchive;
                        webDetails.IsPropData = IsPropData;
                        // Propagated config is dispatched three times on separate tasks, as
                        // FreqArchive, LockUninstall and RMStatus. The RMStatus pass is the one
                        // that can start the install handling in connectedchannel_DataReceived.
                        if (IsPropData)
                        {
                            webDetails.content = column.Value as JArray;
                            Task.Factory.StartNew(() =>
                            {
                                connectedchannel_DataReceived(webDetails);
                            });

                            WebManageDataDetails lockwebDetails = new WebManageDataDetails();
                            lockwebDetails.Username = username;
                            lockwebDetails.ProfileName = profilename;
                            lockwebDetails.DataType = ChannelType.LockUninstall;
                            lockwebDetails.IsPropData = IsPropData;
                            lockwebDetails.content = column.Value as JArray;
                            Task.Factory.StartNew(() =>
                            {
                                connectedchannel_DataReceived(lockwebDetails);
                            });

                            WebManageDataDetails installDetails = new WebManageDataDetails();
                            installDetails.Username = username;
                            installDetails.ProfileName = profilename;
                            installDetails.DataType = ChannelType.RMStatus;
                            installDetails.IsPropData = IsPropData;
                            installDetails.content = column.Value as JArray;
                            Task.Factory.StartNew(() =>
                            {
                                connectedchannel_DataReceived(installDetails);
                            });
                        }
                        else
                        {
                            // For adoption, each config object goes only to FreqArchive.
                            foreach (JObject data in (IEnumerable<JToken>)column.Value)
                            {
                                RemoteLog.Write_Trace("Transferring config channel: " + data.ToString());
                                WebManageDataDetails configDetails = new WebManageDataDetails();
                                configDetails.Username = username;
                                configDetails.ProfileName = profilename;
                                configDetails.DataType = ChannelType.FreqArchive;
                                configDetails.IsPropData = IsPropData;
                                configDetails.content = data;
                                Task.Factory.StartNew(() =>
                                {
                                    connectedchannel_DataReceived(configDetails);
                                });
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("ParseJsonMachinePropData: " + ex.Message);
            }
        }

        /// <summary>
        /// Turns a list of paths into a JArray of BackupsetStats with only path set. An empty list
        /// or an exception gives null.
        /// </summary>
        private JArray ConvertToJson(List<string> bkpsetcontent)
        {
            try
            {
                var items = (from a in bkpsetcontent
                             select new BackupsetStats { path = a });
                return items.Count() > 0 ? JArray.FromObject(items) : null;
            }
            catch(Exception ex) { RemoteLog.Write_Trace("Exception occured in ConvertToJson, message " + ex.Message); }
            return null;
        }

        /// <summary>
        /// Answers JSON requests from a websock channel. The reply pairs a channel type with its
        /// content; the type may differ from the request's, as for BackupsetdetailsforDefault,
        /// which is answered as WimlibBackupset. Types with no handling, and any exception
        /// (including a missing "name" or "setting" key), return the default pair with null
        /// content.
        /// </summary>
        private KeyValuePair<ChannelType, object> connectedchannel_JsonWebsocketContentRequested(WebsockRequest requestcontent)
        {
            KeyValuePair<ChannelType, object> jsonresp = new KeyValuePair<ChannelType, object>();
            try
            {
                IDictionary<string, string> content = RemoteUtil.ConvertFromJObject(requestcontent.JObjectContent);
                LogviewProcess logprocess = new LogviewProcess(this.APPPATH, this.EXEPATH);

                switch (requestcontent.channeltype)
                {
                    case ChannelType.TreeviewNode:
                        if (!string.IsNullOrEmpty(content["name"]))
                        {
                            // Tree requests need a non-empty "name"; an empty one leaves the
                            // default reply.
                            jsonresp = new KeyValuePair<ChannelType, object>(ChannelType.TreeviewNode, TreeviewProcess.GetChildren(content["name"], requestcontent.profilename));
                        }
                        break;
                    case ChannelType.Restore:
                    case ChannelType.BrowseFiles:
                    case ChannelType.BFSearch:
                    case ChannelType.VersionRestore:
                    case ChannelType.getRestoreDBSize:
                    // All restore-related types, whatever their case, go to one RestoreProcess
                    // call that receives the whole request.
                    case ChannelType.getpath: case ChannelType.setpath: case ChannelType.restore: case ChannelType.lrestore: case ChannelType.stop: case ChannelType.getrestoreset:
                        RestoreProcess restoreprocess = new RestoreProcess(this.APPPATH, this.EXEPATH);
                        jsonresp = new KeyValuePair<ChannelType, object>(requestcontent.channeltype, restoreprocess.ProcessJsonRestoreRequest(requestcontent));
                        break;
                    case ChannelType.backupsettings:
                        string jsonrequest_bkpset = content["setting"].ToString();
                        if (!string.IsNullOrEmpty(jsonrequest_bkpset))
                            jsonresp = new KeyValuePair<ChannelType, object>(requestcontent.channeltype, this.GetJsonBackupsettings(jsonrequest_bkpset, requestcontent.profilename));
                        break;
                    case ChannelType.BackupsetdetailsforDefault:
                        string defaultBkpset = string.Empty;
                        if (!string.IsNullOrEmpty(content["name"]))
                        {
                            defaultBkpset = content["name"];
                        }
                        else
                        {
                            // Without a name, the profile's default set "Default BackupSet_" +
                            // profile is used. The local variant below falls back to
                            // "LocalBackupSet_" + profile.
                            defaultBkpset = "Default BackupSet_" + requestcontent.profilename;    
                        }
                        jsonresp = new KeyValuePair<ChannelType, object>(ChannelType.WimlibBackupset, GetJsonBackupsetDetails(requestcontent, defaultBkpset));
                        break;

                    case ChannelType.BackupsetdetailsforLocal:
                        string localBkpset = string.Empty;
                        if (!string.IsNullOrEmpty(content["name"]))
                        {
                            localBkpset = content["name"];
                        }
                        else
                        {
                            localBkpset = "LocalBackupSet_" + requestcontent.profilename;
                        }
                        
                        jsonresp = new KeyValuePair<ChannelType, object>(ChannelType.LocalbackupBackupset, GetJsonBackupsetDetails(requestcontent, localBkpset));
                        break;

                    case ChannelType.freqarchive:
                        jsonresp = new KeyValuePair<ChannelType, object>(ChannelType.FreqArchive, this.GetArchiveCleanupContent(requestcontent.username, requestcontent.profilename, true, profileChannelList[requestcontent.profilename].IsWebsock));
                        break;

                    case ChannelType.scheduler:
                        jsonresp = new KeyValuePair<ChannelType, object>(ChannelType.Scheduler, this.GetJsonScheduleData(requestcontent.username, requestcontent.profilename, true));
                        break;

                    case ChannelType.settings:
                        jsonresp = new KeyValuePair<ChannelType, object>(ChannelType.Settings, this.GetJsonSettingsContent(requestcontent.username, requestcontent.profilename, true));
                        break;

                    case ChannelType.logs:
                        object jsonresp_log = null;
                        // Reads the logs with forceupdate set; if reading fails, the reply carries
                        // null content.
                        this.GetJsonLogContent(requestcontent.username, requestcontent.profilename, true,ref jsonresp_log);
                        jsonresp = new KeyValuePair<ChannelType, object>(ChannelType.Log, jsonresp_log);
                        break;

                    case ChannelType.OpenFile:
                        string jsonrequest_log = logprocess.ReadJsonLogfile(requestcontent.JObjectContent, requestcontent.profilename, requestcontent.username);
                        jsonresp = new KeyValuePair<ChannelType, object>(ChannelType.OpenFile, jsonrequest_log);
                        break;
                    case ChannelType.LogDelete:
                        string jsonrequest_logdelete = logprocess.LogJsonDelete(requestcontent.profilename, requestcontent.JObjectContent);
                        jsonresp = new KeyValuePair<ChannelType, object>(ChannelType.LogDelete, jsonrequest_logdelete);
                        break;
                    case ChannelType.sendtimeout:
                        jsonresp = new KeyValuePair<ChannelType, object>(ChannelType.sendtimeout, this.SendErrorReport(requestcontent.username, requestcontent.profilename, requestcontent.JObjectContent));
                        break;
                    case ChannelType.setdrive:
                        IDictionary<string, string> jsondata = RemoteUtil.ConvertFromJObject(requestcontent.JObjectContent);
                        jsonresp = new KeyValuePair<ChannelType, object>(ChannelType.setdrive, this.SetLocalBackupDrive(requestcontent.username, requestcontent.profilename, jsondata["drive"]));
                        break;
                    case ChannelType.getlocalbkpsize:
                        jsonresp = new KeyValuePair<ChannelType, object>(ChannelType.getlocalbkpsize, this.GetLocalBackupSize(requestcontent.username, requestcontent.profilename));
                        break;
                    case ChannelType.systime:
                        // Replies with the current local DateTime value itself, not a formatted
                        // string.
                        jsonresp = new KeyValuePair<ChannelType, object>(ChannelType.systime, DateTime.Now);
                        break;
                    case ChannelType.Jsonscheduledstatus:
                        jsonresp = new KeyValuePair<ChannelType, object>(ChannelType.Jsonscheduledstatus, this.GetJsonBackupEvents(requestcontent.username, requestcontent.profilename));
                        break;
                    case ChannelType.Log:
                    case ChannelType.Backupstatus:
                    case ChannelType.Progress:
                    case ChannelType.RMStatus:
                    case ChannelType.Bkpsetnameslist:
                    case ChannelType.AdoptMachine:
                    case ChannelType.DeleteSchBkpset:
                    case ChannelType.MountedDrive:
                    case ChannelType.RMDisable:
                    case ChannelType.EncType:
                    case ChannelType.FreqArchive:
                    case ChannelType.FreqArchiveCleanup:
                    case ChannelType.DedupLicense:
                    case ChannelType.DedupTotalSizeandCount:
                    case ChannelType.SettingsSessSucc:
                    case ChannelType.SnapShotFailed:
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("Error occured in connectedchannel_WebsocketRequestReceived, message : " + ex.Message);
            }
            return jsonresp;
        }

        /// <summary>
        /// Returns a set's entries as JSON. For a dedup server user, the first statistics file that
        /// exists decides: an XML file yields size and count per path through AppendSizeAndCount,
        /// and any other file yields plain paths with empty size and count. Other users get plain
        /// paths from the set content. It returns null when nothing is found or an exception
        /// occurs.
        /// </summary>
        private JArray GetJsonBackupsetDetails(WebsockRequest request, string backupsetname)
        {
            try
            {
                if (UtilDedup.Instance.IsDedupServerUser(request.username))
                {
                    var fileNames = objUtil.GetStatisticsFileName(request.username, backupsetname);
                    string desc = string.Empty;
                    if (fileNames != null && fileNames.Count > 0)
                    {
                        foreach (KeyValuePair<string, string> eachitem in fileNames)
                        {
                            if (File.Exists(APPPATH + IBCOMMON +  "\\" + request.username.Trim() + @"\" + eachitem.Value))
                            {
                                // An XML statistics file with no item elements returns null at
                                // once, without checking later files.
                                if (eachitem.Value.EndsWith("xml"))
                                {
                                    XDocument bkpStatsDoc = XDocument.Load(APPPATH + IBCOMMON + "\\" + request.username.Trim() + @"\" + eachitem.Value);
                                    var items = bkpStatsDoc.Root.Elements("item").ToList();
                                    if (items.Count() > 0)
                                    {
                                        var vals = (from s in File.ReadAllLines(APPPATH + IBCOMMON + "\\" + request.username.Trim() + @"\" + eachitem.Value.Replace("xml", "txt"))
                                                    select AppendSizeAndCount(s, items)).ToArray();

                                        return vals.Count() > 0 ? JArray.FromObject(vals) : null;
                                    }
                                    else
                                    {
                                        return null;
                                    }
                                }
                                else
                                {

                                    var vals = (from s in File.ReadAllLines(APPPATH + IBCOMMON + "\\" + request.username.Trim() + @"\" + eachitem.Value)
                                                select new BackupsetStats { path = s, count = "", size = "" }).ToArray();

                                    return vals.Count() > 0 ? JArray.FromObject(vals) : null;
                                }
                            }
                        }
                    }
                }
                else
                {
                    List<string> bkpsetcontent = new List<string>();
                    objUtil.ReadBackupSetContent(backupsetname, request.username, ref bkpsetcontent);
                    return ConvertToJson(bkpsetcontent);
                }
            }
            catch (Exception ex) { RemoteLog.Write_Trace("Exception occured in GetJsonBackupsetDetails, " + ex.Message); }
            return null;
        }

        /// <summary>
        /// Builds the websock status object when the status flag is non-empty or forceupdate is
        /// set. dk is "0" when RemoteManage is "1" or empty and "1" otherwise; blc is RemoteLogout,
        /// defaulting to "0". Non-websock profiles get null.
        /// </summary>
        private JObject GetJsonstatusContent(string username, string profilename, bool forceupdate)
        {
            JObject statusformat = null;
            string rmStatus = string.Empty;
            string blockLogout = string.Empty;
            string status = string.Empty;
            IDComponent.Utility.Util objUtilprofile = new IDComponent.Utility.Util(APPPATH, EXEPATH, profilename);

            try
            {
                objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + profilename + "\\", WEBMANAGEINI, ELMERAIDRIVE, "status", ref status);
                if (!string.IsNullOrEmpty(status) | forceupdate)
                {
                    objUtilprofile.ReadUserProfile(APPPATH + IBCOMMON + "\\" + username + "\\", IBWINSERVERINI, ELMERAIDRIVE, "RemoteManage", ref rmStatus);
                    objUtilprofile.ReadUserProfile(APPPATH + IBCOMMON + "\\" + username + "\\", IBWINSERVERINI, ELMERAIDRIVE, "RemoteLogout", ref blockLogout);

                    // Example: RemoteManage "0" gives dk "1", and an unset RemoteManage gives dk
                    // "0".
                    rmStatus = (rmStatus == "1" || string.IsNullOrEmpty(rmStatus)) ? "0" : "1";
                    blockLogout = string.IsNullOrEmpty(blockLogout) ? "0" : blockLogout;

                    if (profileChannelList[profilename].IsWebsock == true)
                    {
                        IDictionary<string, string> statusjson = new Dictionary<string, string>();
                        statusjson.Add("dk", rmStatus);
                        statusjson.Add("blc", blockLogout);
                        statusformat = JObject.FromObject(statusjson);
                    }
                    else
                    {
                        statusformat = null;
                    }
                }
            }
            catch (Exception)
            {
            }
            return statusformat;
        }
        /// <summary>
        /// Same rules as GetLogContent, but reads the latest logs in JSON form with 30 as the count
        /// argument.
        /// </summary>
        private bool GetJsonLogContent(string username, string profilename, bool forceupdate, ref object logcontent)
        {
            string logformat = string.Empty;
            try
            {
                objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + profilename + "\\", WEBMANAGEINI, ELMERAIDRIVE, "logdata", ref logformat);
                if ((logformat == "1") | forceupdate)
                {
                    objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + profilename + "\\", WEBMANAGEINI, ELMERAIDRIVE, "logdata", string.Empty);
                    LogviewProcess process = new LogviewProcess(APPPATH, EXEPATH);
                    logcontent = process.ReadLatestJsonLogs(username, profilename, 30);
                    return true;
                }
            }
            catch (Exception)
            { }
            return false;
        }
        /// <summary>
        /// Same rules as GetSettingsContent, but returns the settings as a JSON object, or null
        /// when the flag is not "1" and no update is forced.
        /// </summary>
        private object GetJsonSettingsContent(string username, string profilename, bool forceupdate)
        {
            JObject settingformat = null;
            string status = string.Empty;
            try
            {
                objUtil.UpdateCDPBackwardCompatability(username);

                objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + profilename + "\\", WEBMANAGEINI, ELMERAIDRIVE, "settingsdata", ref status);
                if ((status == "1") | forceupdate)
                {
                    objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + profilename + "\\", WEBMANAGEINI, ELMERAIDRIVE, "settingsdata", string.Empty);
                    SettingsReadWrite readfromini = new SettingsReadWrite(APPPATH, EXEPATH);
                    settingformat = readfromini.ConvertAllINIvalueToJson(username, profilename);
                    return settingformat;
                }
            }
            catch (Exception)
            { }
            return settingformat;
        }
        /// <summary>
        /// JSON schedule list for the user and profile when the schdata flag is "1" or forceupdate
        /// is set. Every matching schedule gets desknoti and misssch, both defaulting to "1".
        /// Unlike GetScheduleData, it leaves the schdata flag in place. It returns null when not
        /// asked to update or on an exception.
        /// </summary>
        private object GetJsonScheduleData(string username, string profilename, bool forceupdate)
        {
            string schdata = string.Empty;
            List<IDictionary<string, string>> schdataformat = new List<IDictionary<string, string>>();
            try
            {
                objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + profilename + "\\", WEBMANAGEINI, ELMERAIDRIVE, "schdata", ref schdata);
                if ((schdata == "1") | forceupdate)
                {
                    string fileContent = string.Empty;
                    objUtil.Read_File(APPPATH + "\\" + IBCOMMON + "\\", SCHDATAFILE, ref fileContent);
                    // Lines are split on "\n" and "\r" with empties dropped, and matched on uname
                    // and ProfileUser ignoring case.
                    foreach (string item in fileContent.Split(new string[] { "\n", "\r" }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        if (Util.GetAttributeValue("uname=\"", item).ToLowerInvariant() == username.ToLowerInvariant() && Util.GetAttributeValue("ProfileUser=\"", item).ToLowerInvariant() == profilename.ToLowerInvariant())
                        {
                            IDictionary<string, string> schedulesJson = new Dictionary<string, string>();
                            string misssch = string.Empty;
                            string desknoti = string.Empty;

                            objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "MISSEDBACKUP", ref misssch);
                            objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "desktopnotify", ref desknoti);

                            if (string.IsNullOrEmpty(misssch))
                            {
                                misssch = "1";
                            }
                            if (string.IsNullOrEmpty(desknoti))
                            {
                                desknoti = "1";
                            }
                            Util.LoadJsonSchedulerStructure(item, ref schedulesJson);

                            schedulesJson.Add("desknoti", desknoti);
                            schedulesJson.Add("misssch", misssch);
                            schdataformat.Add(schedulesJson);
                        }
                    }
                    return JArray.FromObject(schdataformat);
                }
            }
            catch (Exception ex) { RemoteLog.Write_Trace("Error occured in GetJsonScheduleData, message : " + ex.Message); }
            return null;
        }

        /// <summary>
        /// Same selection as GetJsonScheduleData, with one more filter: the schedule's bksetname
        /// must equal the requested name exactly, case included.
        /// </summary>
        private JObject GetJsonScheduleDataByBkpsetname(string username, string profilename, bool forceupdate, string bkpsetname)
        {
            string schdata = string.Empty;
            List<IDictionary<string, string>> schdataformat = new List<IDictionary<string, string>>();
            try
            {
                objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + profilename + "\\", WEBMANAGEINI, ELMERAIDRIVE, "schdata", ref schdata);
                if ((schdata == "1") | forceupdate)
                {
                    string fileContent = string.Empty;
                    objUtil.Read_File(APPPATH + "\\" + IBCOMMON + "\\", SCHDATAFILE, ref fileContent);
                    foreach (string item in fileContent.Split(new string[] { "\n", "\r" }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        if (Util.GetAttributeValue("bksetname=\"", item) == bkpsetname && Util.GetAttributeValue("uname=\"", item).ToLowerInvariant() == username.ToLowerInvariant() && Util.GetAttributeValue("ProfileUser=\"", item).ToLowerInvariant() == profilename.ToLowerInvariant())
                        {
                            IDictionary<string, string> schedulesJson = new Dictionary<string, string>();
                            string misssch = string.Empty;
                            string desknoti = string.Empty;

                            objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "MISSEDBACKUP", ref misssch);
                            objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "desktopnotify", ref desknoti);

                            if (string.IsNullOrEmpty(misssch))
                            {
                                misssch = "1";
                            }
                            if (string.IsNullOrEmpty(desknoti))
                            {
                                desknoti = "1";
                            }
                            Util.LoadJsonSchedulerStructure(item, ref schedulesJson);

                            schedulesJson.Add("desknoti", desknoti);
                            schedulesJson.Add("misssch", misssch);
                            schdataformat.Add(schedulesJson);
                        }
                    }
                    return JObject.FromObject(schdataformat);
                }
            }
            catch (Exception ex) { RemoteLog.Write_Trace("Error occured in GetJsonScheduleData, message : " + ex.Message); }
            return null;
        }

        /// <summary>
        /// Backup-set content for websock channels. Pending names in the backupset entry
        /// ("&lt;&lt;"-separated) are read and the entry cleared. A forced update with nothing
        /// pending reads every set, trying the statistics files first. Unlike GetBackupsetData, the
        /// non-thin path also goes through GetBackupsetContents, which compresses only on a thin
        /// client.
        /// </summary>
        private Dictionary<string, string> GetJsonBackupsetData(string username, string profilename, bool forceupdate)
        {
            string backupset = string.Empty;
            Dictionary<string, string> bkpsetresult = new Dictionary<string, string>();
            try
            {
                objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\" + profilename + "\\", WEBMANAGEINI, ELMERAIDRIVE, "backupset", ref backupset);
                if (!string.IsNullOrEmpty(backupset))
                {
                    string[] backupSetDetails = backupset.Split(new string[] { "<<" }, StringSplitOptions.RemoveEmptyEntries);
                    if (backupSetDetails.Length != 0)
                    {
                        bkpsetresult = GetBackupsetContents(username, backupSetDetails.ToList<string>());
                    }
                    objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\" + profilename + "\\", WEBMANAGEINI, ELMERAIDRIVE, "backupset", string.Empty);
                }
                else if (forceupdate)
                {
                    List<string> backupsetnames = new List<string>();
                    if (APPID != "4")
                    {
                        objUtil.ReadXMLBackupset(username, ref backupsetnames, 0);
                        objUtil.ReadXMLBackupset(username, ref backupsetnames, 8);
                    }
                    else
                    {
                        objUtil.ReadXMLBackupsetWithProfile(username, ref backupsetnames, 0, Util.StripSpecialChars(profilename));
                        objUtil.ReadXMLBackupsetWithProfile(username, ref backupsetnames, 8, Util.StripSpecialChars(profilename));
                    }
                    Thread.Sleep(2000);
                    Dictionary<string, string> fileNames = objUtil.GetStatisticsFileNames(username);
                    string desc = string.Empty;
                    // As in GetBackupsetData, the statistics files are used only when there is
                    // exactly one per set and every one produced an entry; otherwise every set
                    // falls back to scanning placeholders.
                    if (fileNames != null && fileNames.Count == backupsetnames.Count())
                    {
                        foreach (KeyValuePair<string, string> files in fileNames)
                        {
                            if (File.Exists(APPPATH + IBCOMMON + "\\" + username.Trim() + @"\" + files.Value))
                            {
                                XDocument bkpStatsDoc = XDocument.Load(APPPATH + IBCOMMON + "\\" + username.Trim() + @"\" + files.Value);
                                var items = bkpStatsDoc.Root.Elements("item").ToList();
                                if (items.Count() > 0)
                                {
                                    var vals = (from s in File.ReadAllLines(APPPATH + IBCOMMON + "\\" + username.Trim() + @"\" + files.Value.Replace("xml", "txt"))
                                                select AppendSizeAndCount(s, items)).ToArray();

                                    desc = JsonConvert.SerializeObject(vals);
                                    bkpsetresult.Add(files.Key, Util.CompressString(desc));
                                }
                            }
                        }
                        if (bkpsetresult.Count < backupsetnames.Count())
                        {
                            bkpsetresult.Clear();
                            bkpsetresult = GetBackupsetContents(username, backupsetnames);
                        }
                    }
                    else
                    {
                       bkpsetresult = GetBackupsetContents(username, backupsetnames);
                    }
                }
            }
            catch(Exception ex) 
            {
                RemoteLog.Write_Trace("Exception in GetBackupsetData \n" + ex.Message + "\n" + ex.StackTrace);
             }
            return bkpsetresult;
        }
       
        /// <summary>
        /// Reads each named set and converts its paths to BackupsetStats with only path set, keyed
        /// by set name.
        /// </summary>
        private Dictionary<string, JObject> GetJsonBackupsetContents(string username, List<string> bkpSets)
        {
            Dictionary<string, JObject> bkpsetcontent = new Dictionary<string, JObject>();
            foreach (string bkpset in bkpSets)
            {
                List<string> bkpSetContent = new List<string>();
                objUtil.ReadBackupSetContent(bkpset, username, ref bkpSetContent);
                var vals = (from a in bkpSetContent
                            select new BackupsetStats { path = a });
                bkpsetcontent.Add(bkpset, JObject.FromObject(vals));
            }
            return bkpsetcontent;
        }

        /// <summary>
        /// Builds the websock backup settings object. It holds the local IP when known, version,
        /// backup location, the LocalPortableDrive value (the XML variant uses PortableDrive) and
        /// the next schedule text. On a thin client it also holds clienttype, which is always "2"
        /// there. On an exception the keys added so far are returned.
        /// </summary>
        private JObject GetJsonBackupsettings(string username, string profilename)
        {
            string localdrive = string.Empty;
            IDComponent.Utility.Util objUtilprofile = new IDComponent.Utility.Util(APPPATH, EXEPATH, profilename);

            IDictionary<string, string> remoteData = new Dictionary<string, string>();
            try
            {
                if (!string.IsNullOrEmpty(Util.GetLocalIPAddress()))
                {
                    remoteData.Add("ip", Util.GetLocalIPAddress());
                }

                remoteData.Add("version", Util.GetAppVersion());
                remoteData.Add("bkploc", objUtil.GetCompName(username));
                objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "LocalPortableDrive", ref localdrive);
                if (!string.IsNullOrEmpty(localdrive))
                {
                    remoteData.Add("drive", localdrive);
                }
                else
                {
                    remoteData.Add("drive", string.Empty);
                }

                bool isIstantSch = false;
                DateTime? nextSchBkpTime = objUtilprofile.GetImmediateSchedulerData(username, ref isIstantSch);

                if (nextSchBkpTime != null)
                {
                    // A schedule marked instant reads "Immediate"; otherwise the next time is
                    // shown with the default DateTime formatting, or "No Event" when there is
                    // none.
                    remoteData.Add("nxtsch", isIstantSch ? "Immediate" : nextSchBkpTime.ToString());
                }
                else
                {
                    remoteData.Add("nxtsch", "No Event");
                }

                if (Util.IsThinClient)
                {
                    remoteData.Add("clienttype", !Util.IsThinClient ? "1" : "2");
                }

            }
            catch (Exception ex) { RemoteLog.Write_Trace("Exception occured in GetJsonBackupsettings, message : " + ex.Message); }
            return JObject.FromObject(remoteData);
        }
    }
}
