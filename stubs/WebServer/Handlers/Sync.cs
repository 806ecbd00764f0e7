// Sync web API of the stand-in server (011_Sync's URLs): device link/unlink/status, browse and share tokens, server address,
// account details, video conversion and the push-notification broadcast. Links and tokens are kept in memory.
using System;
using System.Collections.Generic;
using System.Web;

namespace WebServer
{
    public static class SyncHandlers
    {
        static readonly HashSet<string> linked = new HashSet<string>();
        static readonly Dictionary<string, string> tokens = new Dictionary<string, string>();

        static string Device(Request r)
        {
            return r.Form["username"] + "|" + r.Form["device_id"];
        }

        static string Tree(string attributes)
        {
            return "<?xml version=\"1.0\" encoding=\"UTF-8\"?><root><tree " + attributes + "/></root>";
        }

        [Endpoint("/sync/LinkComputer")]
        public static string LinkComputer(Request r)
        {
            if (string.IsNullOrEmpty(r.Form["username"]) || string.IsNullOrEmpty(r.Form["device_id"]))
                return Tree("message=\"ERROR\" desc=\"username and device_id are required\"");
            lock (linked) linked.Add(Device(r));
            return Tree("message=\"SUCCESS\" desc=\"device " + HttpUtility.HtmlAttributeEncode(r.Form["device_name"]) + " linked\"");
        }

        [Endpoint("/sync/UnlinkComputer")]
        public static string UnlinkComputer(Request r)
        {
            bool removed;
            lock (linked) removed = linked.Remove(Device(r));
            return removed ? Tree("message=\"SUCCESS\" desc=\"device unlinked\"") : Tree("message=\"ERROR\" desc=\"device not linked\"");
        }

        [Endpoint("/sync/LinkStatus")]
        public static string LinkStatus(Request r)
        {
            bool isLinked;
            lock (linked) isLinked = linked.Contains(Device(r));
            return Tree("message=\"SUCCESS\" device_status=\"" + (isLinked ? "Y" : "N") + "\"");
        }

        /// <summary>op_type browseFolder or share: gives "SUCCESS:&lt;token&gt;" for the folder or file paths sent.</summary>
        [Endpoint("/sync/GetToken")]
        public static string GetToken(Request r)
        {
            string path = r.Form["folderPaths"] ?? r.Form["filePaths"];
            if (string.IsNullOrEmpty(r.Form["uid"]) || path == null)
                return "ERROR: uid and folderPaths or filePaths are required";
            string token = Guid.NewGuid().ToString("N");
            lock (tokens) tokens[token] = r.Form["op_type"] + " " + path;
            return "SUCCESS:" + token;
        }

        /// <summary>The page the browser opens with a token.</summary>
        [Endpoint("/sync/Browse")]
        public static string Browse(Request r)
        {
            string what;
            lock (tokens) tokens.TryGetValue(r.Query["token"] ?? "", out what);
            r.ContentType = "text/html; charset=utf-8";
            if (what == null)
                r.Status = 403;
            return "<html><body>" + HttpUtility.HtmlEncode(what ?? "unknown token") + "</body></html>";
        }

        /// <summary>The engine server of the account: this machine, as the request reached it.</summary>
        [Endpoint("/sync/ServerAPI")]
        public static string ServerAPI(Request r)
        {
            if (string.IsNullOrEmpty(r.Form["uid"]))
                return Tree("message=\"ERROR\" desc=\"uid is required\"");
            string host = r.Raw.Url.Host;
            return Tree("message=\"SUCCESS\" cmdUtilityServer=\"" + host + "\" cmdUtilityServerIP=\"" + host + "\" webApiServer=\"" + host + "\" webApiServerIP=\"" + host + "\"");
        }

        [Endpoint("/sync/AccountDetails")]
        public static string AccountDetails(Request r)
        {
            if (string.IsNullOrEmpty(r.Form["username"]))
                return Tree("message=\"ERROR\" desc=\"username is required\"");
            return Tree("message=\"SUCCESS\" username=\"" + HttpUtility.HtmlAttributeEncode(r.Form["username"]) + "\"" + (r.Form["access_token"] == "Y" ? " access_token=\"" + Guid.NewGuid().ToString("N") + "\"" : ""));
        }

        [Endpoint("/sync/VideoConversion")]
        public static string VideoConversion(Request r)
        {
            string[] files = r.Form.GetValues("p") ?? new string[0];
            return Tree("message=\"SUCCESS\" queued=\"" + files.Length + "\"");
        }

        [Endpoint("/pns/broadcast")]
        public static string Broadcast(Request r)
        {
            return r.Form["action"] == "push" && !string.IsNullOrEmpty(r.Form["payLoad"]) ? "SUCCESS" : "ERROR: action=push and payLoad are required";
        }
    }
}
