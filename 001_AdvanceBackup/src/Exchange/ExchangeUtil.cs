/*
 * Records an Exchange destination path and version in an INI-style user profile through Util, and
 * runs an external command-line tool with no window, waiting until it exits. The section name,
 * file name and folder come from resource keys.
 */
using IDComponent;
using IDComponent.Utility;
using System;
using System.IO;
using System.Diagnostics;
using System.Threading;

namespace AdvanceBackup.Exchange
{
    public class ExchangeUtil
    {
        public static void WriteDestinationAndVersion(string Path,string version, int local)
        {

            string wbiwin = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");
            string cmn = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBCOMMON");
            string path = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("ELMERAIDRIVE");
            string LocalPath = Util.GetLocalPath();
            Util obj = new Util(LocalPath, System.Windows.Forms.Application.StartupPath);
            // local selects the key: 1 stores Path under APIEXCHANGE_LOCAL and 2 under
            // APIEXCHANGE_ONLINE; any other value stores no path.
            if (local == 1)
            {
                obj.WriteUserProfile(LocalPath, string.Format(@"\{0}\{1}", (object)cmn, (object)wbiwin), path,
                "APIEXCHANGE_LOCAL", Path);
            }
            else if (local == 2)
            {
                obj.WriteUserProfile(LocalPath, string.Format(@"\{0}\{1}", (object)cmn, (object)wbiwin), path,
                "APIEXCHANGE_ONLINE", Path);
            }
            // ExchVersion is written whatever local is.
            obj.WriteUserProfile(LocalPath, string.Format(@"\{0}\{1}", (object)cmn, (object)wbiwin), path,
               "ExchVersion", version);
        }
        public static void ShellExecuteforSQlExchange(String Executepath, String sCmdLine)
        {
            try
            {
                // Surrounding quotes are trimmed and backslashes become the platform separator, so
                // "\"C:\\Tools\\x.exe\"" yields C:\Tools\x.exe on Windows.
                ProcessStartInfo psInfo = new ProcessStartInfo(Executepath.Trim('"').Replace('\\', Path.DirectorySeparatorChar), sCmdLine);
                psInfo.UseShellExecute = false;
                psInfo.ErrorDialog = false;
                psInfo.CreateNoWindow = true;
                psInfo.RedirectStandardOutput = true;

                Process p = System.Diagnostics.Process.Start(psInfo);
                // Reading all redirected output keeps the child from blocking on a full pipe.
                string Result = p.StandardOutput.ReadToEnd();

                // Polls every millisecond until the process has exited.
                do
                {
                    Thread.Sleep(1);
                }
                while (!p.HasExited);

            }
            catch (Exception)
            {
              
            }
        }
    }
}
