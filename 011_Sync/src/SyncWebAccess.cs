/*
 * Opens a synced folder in the web interface in the default browser. It gets the user's password,
 * posts the credentials and folder to the token URL, and on a reply containing SUCCESS starts the
 * browser at the launch URL with the token appended. It returns true only when the browser was
 * started. Any other reply, or any exception, is traced and gives false.
 */
using System;
using System.Linq;
using System.Diagnostics;
using System.Web;

namespace Sync
{
    public class SyncWebAccess
    {
        public bool Open(string BriveDorUserName, string FolderPath, string ConfigPath)
        {
            try
            {
                TraceWriter.Write(TraceWriter.TraceType.INFORMATION, "Username is " + BriveDorUserName + " and Path to open is " + FolderPath);
                string Dnid_Password = EVSAPI.GetBriveDorPassword(BriveDorUserName);

                ScriptHandler scriptHandler = new ScriptHandler();

                BriveDorUserName = HttpUtility.UrlEncode(BriveDorUserName);
                Dnid_Password = HttpUtility.UrlEncode(Dnid_Password);

                // A path not ending in '/' is treated as a file, so its parent directory is used
                // with backslashes turned into '/'. For example, "docs\a.txt" gives "docs", and a
                // bare "a.txt" gives an empty path.
                if (!FolderPath.EndsWith("/"))
                {
                    FolderPath = System.IO.Path.GetDirectoryName(FolderPath).Replace("\\", "/");
                }

                // Every value is URL-encoded before joining, so '&' or '=' in a name, password or
                // path cannot split the form fields.
                FolderPath = HttpUtility.UrlEncode(FolderPath);

                string PostArguments = "uid=" + BriveDorUserName + "&" + "pwd=" + Dnid_Password + "&op_type=browseFolder"
                                        + "&folderPaths=" + FolderPath + "&from=sync";

                string Replay = scriptHandler.CallScriptPost((string)Sync.Properties.Resources.GetTokenUrl, PostArguments, ConfigPath);

                // An empty reply after trimming gives false without a trace entry.
                Replay = Replay.Trim();

                if (!String.IsNullOrEmpty(Replay))
                {
                    if (Replay.Contains("SUCCESS"))
                    {
                        // The "SUCCESS:" text is removed and the rest becomes the token, so
                        // "SUCCESS:abc" appends "abc" to the launch URL.
                        string UrlToken = Replay.Replace("SUCCESS:", "");
                        string FullBrowserUrl = (string)Sync.Properties.Resources.LaunchBrowser + UrlToken;

                        Process.Start(FullBrowserUrl);

                        return true;
                    }
                    else
                    {
                        TraceWriter.Write(TraceWriter.TraceType.FAILURE, "Failure response rcvd by web access is:  " + Replay);
                    }
                }

                return false;
            }
            catch (Exception ex)
            {
                TraceWriter.Write(TraceWriter.TraceType.FAILURE, "Exception in SyncWebAccess open: " + ex.Message + Environment.NewLine + ex.StackTrace);
                return false;
            }
        }
    }
}
