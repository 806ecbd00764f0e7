// Tray (009 BackupTray) endpoints of the stand-in server: the account web-link token and the error report mail.
// Reports are kept in memory and counted; the request log of the server holds their text.
using System;
using System.Collections.Generic;

namespace WebServer
{
    public static class TrayHandlers
    {
        static readonly List<string> reports = new List<string>();

        /// <summary>username, pwd and op_type form fields (home, pwd_change, upgrade, ...) give "SUCCESS:&lt;token&gt;" for the web page.</summary>
        [Endpoint("/tray/weblink")]
        public static string WebLink(Request r)
        {
            if (string.IsNullOrEmpty(r.Form["username"]) || string.IsNullOrEmpty(r.Form["pwd"]) || string.IsNullOrEmpty(r.Form["op_type"]))
                return "FAILURE: username, pwd and op_type are required";
            return "SUCCESS:" + Guid.NewGuid().ToString("N");
        }

        /// <summary>Error report mail: EMAIL (to), SUBJECT, CONTENT and user_email form fields.</summary>
        [Endpoint("/cgi-bin/Notify_unicode")]
        public static string NotifyUnicode(Request r)
        {
            if (string.IsNullOrEmpty(r.Form["EMAIL"]) || string.IsNullOrEmpty(r.Form["CONTENT"]))
            {
                r.Status = 400;
                return "FAILURE: EMAIL and CONTENT are required";
            }
            int count;
            lock (reports)
            {
                reports.Add(r.Form["SUBJECT"]);
                count = reports.Count;
            }
            return "SUCCESS: report " + count + " sent to " + r.Form["EMAIL"];
        }
    }
}
