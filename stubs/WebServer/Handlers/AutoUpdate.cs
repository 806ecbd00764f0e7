// Auto update (007 AutoUpdateManager) endpoint of the stand-in server: the latest version and setup of an application,
// read at each request from the versions file (STUB_APP_VERSIONS, else AppVersions.txt beside the server), one
// "appname version setupname" a line.
using System;
using System.IO;
using System.Linq;

namespace WebServer
{
    public static class AutoUpdateHandlers
    {
        /// <summary>Form field appname gives {"version":"..","setupname":".."}, or the server's text for an unknown name.</summary>
        [Endpoint("/brivedor/app/getAppVersionAndSetup")]
        public static string GetAppVersionAndSetup(Request r)
        {
            string appname = r.Form["appname"];
            if (string.IsNullOrEmpty(appname))
                return "{\"version\":\"Enter application name\"}";
            string file = Environment.GetEnvironmentVariable("STUB_APP_VERSIONS") ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AppVersions.txt");
            string[] entry = (File.Exists(file) ? File.ReadAllLines(file) : new string[0]).Select(l => l.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries))
                .FirstOrDefault(f => f.Length >= 3 && string.Equals(f[0], appname, StringComparison.OrdinalIgnoreCase));
            if (entry == null)
                return "{\"version\":\"No application with the given name\"}";
            r.ContentType = "application/json";
            return "{\"version\":\"" + entry[1] + "\",\"setupname\":\"" + entry[2] + "\"}";
        }
    }
}
