// Remote (re)install: downloads the product setup from the console's setup address and starts it with CommandlineAgs.
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using IDComponent.AppResource;

namespace RemoteManagement.RemoteManageUtil
{
    public class SetupDownloadManager
    {
        public string CommandlineAgs { get; set; }

        /// <summary>The setup comes from the resource SetupDownloadLink; the download goes to the temp folder.</summary>
        public void DownloadAndInsatll()
        {
            try
            {
                string link = ResourceDictionary.Resources.GetResource("SetupDownloadLink");
                string setupFile = Path.Combine(Path.GetTempPath(), Path.GetFileName(new Uri(link).AbsolutePath));
                using (WebClient client = new WebClient())
                {
                    client.DownloadFile(link, setupFile);
                }
                RemoteLog.Write_Trace("Setup downloaded to " + setupFile + ", starting it with " + CommandlineAgs);
                Process.Start(new ProcessStartInfo(setupFile, CommandlineAgs ?? string.Empty) { UseShellExecute = false });
            }
            catch (Exception ex)
            {
                RemoteLog.Write_Trace("DownloadAndInsatll: " + ex.Message);
            }
        }
    }
}
