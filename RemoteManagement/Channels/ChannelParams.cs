// Connection parameters of one profile's console channel (or of a user's master propagation channel).
namespace RemoteManagement.Channels
{
    public class ChannelParams
    {
        public string AppPath { get; set; }
        public string ExePath { get; set; }
        public string MachineName { get; set; }
        public string ProfileName { get; set; }
        /// <summary>The notify server, "host" or "host:port".</summary>
        public string ServerIP { get; set; }
        public string PortNo { get; set; }
        public bool IsWebSock { get; set; }
        public ServerTime TokenServerTime { get; set; }
        public string SytemUUID { get; set; }
        public string Username { get; set; }
        /// <summary>The account name the console knows the channel by.</summary>
        public string UsernameforChannel { get; set; }
    }
}
