// Service background work per account: session-log upload, thumbnail generation and upload (ThumbnailsGen.exe), LDB merges.
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Web;
using IDComponent.AppResource;
using IDComponent.Connect;
using IDComponent.Utility.RSyncLDB;

namespace IDComponent.Utility.UtilityBackup
{
    public class UtilityBackup
    {
        readonly Util objUtil;
        readonly string IBCOMMON;

        public UtilityBackup(string sAppPath, string sExePath)
        {
            objUtil = new Util(sAppPath, sExePath);
            IBCOMMON = ResourceDictionary.Resources.GetResource("IBCOMMON");
        }

        string UserFolder(string sAppPath, string sUser)
        {
            return sAppPath + IBCOMMON + "\\" + sUser + "\\";
        }

        bool Post(string sAppPath, string sExePath, string sPath, string sData)
        {
            string sResponse;
            return new HttpConnect(sAppPath, sExePath).ExecutePost(ResourceDictionary.Resources.GetResource("WebServerAddress"), sPath, sData, false, "POST", out sResponse);
        }

        /// <summary>
        /// Uploads the session logs (Session\Backup and Session\Restore) changed since the last upload of each account;
        /// the time of the last upload is kept as "LastLogUpload" in the account's server INI.
        /// </summary>
        public void AutoLogUpload(string sAppPath, string sExePath, string sSource, string sAppId)
        {
            string serverIni = ResourceDictionary.Resources.GetResource("IBWINSERVERINI");
            string section = ResourceDictionary.Resources.GetResource("ELMERAIDRIVE");
            foreach (string user in UtilLDB.Accounts(sAppPath))
            {
                string last = string.Empty;
                objUtil.ReadUserProfile(UserFolder(sAppPath, user), serverIni, section, "LastLogUpload", ref last);
                DateTime since = string.IsNullOrEmpty(last) ? DateTime.MinValue : new DateTime(long.Parse(last));
                DateTime now = DateTime.Now;
                bool bAllSent = true;
                foreach (string kind in new[] { "Backup", "Restore" })
                {
                    string folder = (UserFolder(sAppPath, user) + "Session\\" + kind).Replace('\\', Path.DirectorySeparatorChar);
                    if (!Directory.Exists(folder))
                        continue;
                    foreach (string file in Directory.GetFiles(folder))
                    {
                        if (File.GetLastWriteTime(file) <= since)
                            continue;
                        string data = "username=" + HttpUtility.UrlEncode(user) + "&appid=" + sAppId + "&source=" + sSource + "&type=" + kind
                            + "&file=" + HttpUtility.UrlEncode(Path.GetFileName(file)) + "&content=" + HttpUtility.UrlEncode(File.ReadAllText(file));
                        bAllSent &= Post(sAppPath, sExePath, "/logupload", data);
                    }
                }
                if (bAllSent)
                    objUtil.WriteUserProfile(UserFolder(sAppPath, user), serverIni, section, "LastLogUpload", now.Ticks.ToString());
            }
        }

        /// <summary>
        /// For each account with a thumbnail list (ThumbnailList.txt, lines "image&lt;&lt;name"), runs ThumbnailsGen.exe into the
        /// account's Thumbnails folder, uploads the thumbnails it made and removes the list and the uploaded files.
        /// </summary>
        public void AutoThumbNailUpload(string sAppPath, string sExePath, string sAppId, string sSource)
        {
            foreach (string user in UtilLDB.Accounts(sAppPath))
            {
                string list = UserFolder(sAppPath, user) + "ThumbnailList.txt";
                if (!Util.FileExists_Long(list))
                    continue;
                string dest = UserFolder(sAppPath, user) + "Thumbnails";
                Util.CreateDirStructure(dest.Replace('\\', Path.DirectorySeparatorChar));
                try
                {
                    // The exe folder may be in Windows form (GetModuleFileName); the child is started by a path of this system.
                    ProcessStartInfo psi = new ProcessStartInfo(sExePath.Replace('\\', Path.DirectorySeparatorChar) + "ThumbnailsGen.exe", "\"" + list + "\" \"" + dest + "\" " + sAppId)
                    { UseShellExecute = false, CreateNoWindow = true };
                    using (Process p = Process.Start(psi))
                        p.WaitForExit();
                }
                catch (Exception ex)
                {
                    objUtil.Write_Trace("AutoThumbNailUpload: cannot run ThumbnailsGen: " + ex.Message);
                    continue;
                }
                bool bAllSent = true;
                // ThumbnailsGen keeps the folders of the target names (pics/a.jpg_THTIN); each file goes with that relative name.
                string folder = dest.Replace('\\', Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories))
                {
                    string data = "username=" + HttpUtility.UrlEncode(user) + "&appid=" + sAppId + "&source=" + sSource
                        + "&file=" + HttpUtility.UrlEncode(file.Substring(folder.Length)) + "&content=" + HttpUtility.UrlEncode(Convert.ToBase64String(File.ReadAllBytes(file)));
                    if (Post(sAppPath, sExePath, "/thumbupload", data))
                        File.Delete(file);
                    else
                        bAllSent = false;
                }
                if (bAllSent)
                    Util.DeleteFileEx(list);
            }
        }

        /// <summary>Merges the listings downloaded for online backups ("*.oldb") into each account's LDB.</summary>
        public void AutoOnlineLDBMerge(string sAppPath, string sExePath, string sAppId, string sSource)
        {
            foreach (string user in UtilLDB.Accounts(sAppPath))
                UtilLDB.MergeInto(objUtil, sAppPath, user, "oldb");
        }

        /// <summary>Merges the listings left by finished local backups ("*.ldb") into each account's LDB.</summary>
        public void AutoLDBMerge(string sAppPath, string sExePath, string sAppId, string sSource)
        {
            foreach (string user in UtilLDB.Accounts(sAppPath))
                UtilLDB.MergeInto(objUtil, sAppPath, user, "ldb");
        }
    }
}
