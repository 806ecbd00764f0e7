// The console's clock: fetched once when a channel starts (no answer means no channel), then kept as an offset.
using System;
using System.Collections.Generic;
using RemoteManagement.RemoteManageUtil;

namespace RemoteManagement.Channels
{
    public class ServerTime
    {
        private readonly string appPath;
        private readonly string exePath;
        private readonly string username;
        private long offsetSeconds;

        public ServerTime(string apppath, string exepath, string username)
        {
            this.appPath = apppath;
            this.exePath = exepath;
            this.username = username;
        }

        public bool StartServerTime(string serverIP, string port, bool isWebSock)
        {
            return StartServerTime(serverIP, port, username, isWebSock);
        }

        /// <summary>Asks the console for its time (seconds since 1970 UTC) for user; false when it gives none.</summary>
        public bool StartServerTime(string serverIP, string port, string user, bool isWebSock)
        {
            try
            {
                string answer = ConsoleConnection.Get(serverIP, port, WebManageConstants.SERVERTIME, new Dictionary<string, string> { { "user", user }, { "websock", isWebSock ? "1" : "0" } });
                long serverSeconds;
                if (!long.TryParse(answer.Trim(), out serverSeconds))
                {
                    RemoteLog.Write_Trace("StartServerTime: no time from " + serverIP + " : " + answer);
                    return false;
                }
                offsetSeconds = serverSeconds - NowSeconds();
                return true;
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("StartServerTime: " + serverIP + " : " + ex.Message);
                return false;
            }
        }

        /// <summary>The console's current time, seconds since 1970 UTC.</summary>
        public string GetServerTime()
        {
            return (NowSeconds() + offsetSeconds).ToString();
        }

        private static long NowSeconds()
        {
            return (long)(DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
        }
    }
}
