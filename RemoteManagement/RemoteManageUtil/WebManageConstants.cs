// Addresses of the remote-management console (the notify server named by NOTIFYSERVERIP_RM in the server INI).
namespace RemoteManagement.RemoteManageUtil
{
    public static class WebManageConstants
    {
        /// <summary>Root of every console path; the old API has no version part.</summary>
        public static string ApiRoot = "/rm/v2/";

        public const string SERVERTIME = "servertime";
        public const string REGISTER = "register";
        public const string POLL = "poll";
        public const string SEND = "send";
        public const string READ = "read";
        public const string READALL = "readall";
        public const string PROPAGATION = "propagation";
        public const string MASTERPROPAGATION = "masterprop";
        public const string ALIVE = "alive";
        public const string ADOPTION = "adopt";
        public const string SETUP = "setup";

        public static void ConvertToOldAPI()
        {
            ApiRoot = "/rm/";
        }

        /// <summary>http(s)://server[:port]/root/name; a server given with its port keeps it.</summary>
        public static string Url(string serverIP, string port, string name)
        {
            string host = serverIP.Contains(":") || string.IsNullOrEmpty(port) ? serverIP : serverIP + ":" + port;
            return (RemoteUtil.UseHttps ? "https://" : "http://") + host + ApiRoot + name;
        }
    }
}
