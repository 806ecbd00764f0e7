// WPF tray (009 LorsaRel) endpoints of the stand-in server: the daily account script calls (local-script activation, OS info).
namespace WebServer
{
    public static class LorsaHandlers
    {
        /// <summary>username, password and computer keep the account's local scripts active for that computer.</summary>
        [Endpoint("/cgi-bin/activate_local_script")]
        public static string ActivateLocalScript(Request r)
        {
            if (string.IsNullOrEmpty(r.Form["username"]) || string.IsNullOrEmpty(r.Form["password"]) || string.IsNullOrEmpty(r.Form["computer"]))
            {
                r.Status = 400;
                return "FAILURE: username, password and computer are required";
            }
            return "SUCCESS";
        }

        /// <summary>username, password, computer, os and version report the computer's system to the account.</summary>
        [Endpoint("/cgi-bin/os_info")]
        public static string OSInfo(Request r)
        {
            if (string.IsNullOrEmpty(r.Form["username"]) || string.IsNullOrEmpty(r.Form["os"]))
            {
                r.Status = 400;
                return "FAILURE: username and os are required";
            }
            return "SUCCESS";
        }
    }
}
