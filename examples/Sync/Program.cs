// Example host of the 011 sync library: one job a start, named on the command line for the account named first; the data
// root is the one in IBLocalAppPath.txt beside the program, the account's settings its Sync_<Linux user>.config there.
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Sync;

namespace SyncExample
{
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            string job = args.Length > 1 ? args[1] : "";
            string arg = args.Length > 2 ? args[2] : null;
            string user = args.Length > 0 ? args[0] : "";
            string config = PathEngine.GetSyncConfigFullFilePath(user);
            bool retry;
            if (job == "versions" && arg != null)
            {
                // The version window (list, make current, restore); a make-current's status is shown as the host shows it.
                string status = new ShowVersionForm(arg, user, config).Show();
                // A restore goes on in the background under its progress window; the host keeps running until that closes.
                Thread.Sleep(1000);
                while (Application.OpenForms.Count > 0)
                {
                    Thread.Sleep(100);
                    Application.DoEvents();
                }
                Console.WriteLine(status ?? "no version made current");
                if (status != null)
                    FrmMessagebox.Show(status, "BriveDor", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            else if (job == "link")
                Console.WriteLine("linked: " + new SystemLink().LinkComputer(user, config));
            else if (job == "unlink")
                Console.WriteLine("unlinked: " + new SystemLink().UnLinkComputer(user, config));
            else if (job == "linkstatus")
                Console.WriteLine("linked: " + new SystemLink().GetLinkStatus(user, out retry, config) + ", retry: " + retry);
            else if (job == "quota")
            {
                QuotaCalculation.QuotaData quota = new QuotaCalculation().GetUsedQuota(user);
                Console.WriteLine(quota.UsedQuota == null ? "no quota (see the trace)" : "used " + QuotaCalculation.CalculateProperSize(Convert.ToDouble(quota.UsedQuota), 1)
                    + " of " + QuotaCalculation.CalculateProperSize(Convert.ToDouble(quota.TotalQuota), 1));
            }
            else if (job == "selective" && (arg == "add" || arg == "remove") && args.Length > 3)
            {
                // The folders left out of sync: one is added to the list or taken off it, then the list is printed.
                UserSettingsReaderWriter.SelectiveSyncReaderWriter lists = new UserSettingsReaderWriter.SelectiveSyncReaderWriter(user);
                if (arg == "add")
                    lists.SingleStatusWriteToUncheckedXMLList(args[3], "0");
                else
                    lists.RemoveSingleEntryFromUncheckedXML(args[3]);
                foreach (string folder in lists.GetUncheckedFullList().Keys)
                    Console.WriteLine("not synced: " + folder);
            }
            else if (job == "webaccess" && arg != null)
                Console.WriteLine("opened: " + new SyncWebAccess().Open(user, arg, config));
            else if (job == "idle")
            {
                // The tracker writes the limit of the state the system is in (idle or in use) to the backupBW file.
                // A file left from an earlier run is not this run's result.
                string bw = PathEngine.GetBackupBandWidthFilePath(config);
                DateTime before = File.Exists(bw) ? File.GetLastWriteTimeUtc(bw) : DateTime.MinValue;
                IdleTimeTracker tracker = new IdleTimeTracker();
                tracker.Start(user);
                Thread.Sleep(1000 * (arg != null ? int.Parse(arg) : 3));
                tracker.Stop();
                bool written = File.Exists(bw) && File.GetLastWriteTimeUtc(bw) != before;
                Console.WriteLine("backupBW: " + (written ? File.ReadAllText(bw) : "not written"));
            }
            else
            {
                Console.WriteLine("usage: SyncExample.exe <account> versions <file> | link | unlink | linkstatus | quota | selective add|remove <folder> | webaccess <path> | idle [seconds]");
                return 2;
            }
            return 0;
        }
    }
}
