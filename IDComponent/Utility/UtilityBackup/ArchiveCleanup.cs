// Archive cleanup: drops from an account's listing the backed-up files that are gone locally, on the account's schedule.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using IDComponent.AppResource;
using IDComponent.Utility.RSyncLDB;
using SqliteWrapper;

namespace IDComponent.Utility.AutoSync
{
    /// <summary>
    /// Settings in the account's server INI: AUTOSYNC ("1" on), AutoSyncDays (every n days), AutoSyncPercent (no cleanup
    /// when more than this share of the files is gone); the date of the last run is kept as LastAutoSync.
    /// </summary>
    public class ArchiveCleanup
    {
        readonly Util objUtil;
        readonly string APPPATH;

        public ArchiveCleanup(string sAppPath, string sExePath, string sAppId)
        {
            APPPATH = sAppPath;
            objUtil = new Util(sAppPath, sExePath);
        }

        /// <summary>
        /// Each account that UtilLDB.Accounts returns is checked against its own four INI settings,
        /// and Cleanup runs only when the account is due; one account being skipped does not stop
        /// the loop.
        /// </summary>
        public void AutoArchiveCleanup(string sGuid)
        {
            string serverIni = ResourceDictionary.Resources.GetResource("IBWINSERVERINI");
            string section = ResourceDictionary.Resources.GetResource("ELMERAIDRIVE");
            foreach (string user in UtilLDB.Accounts(APPPATH))
            {
                string folder = APPPATH + ResourceDictionary.Resources.GetResource("IBCOMMON") + "\\" + user + "\\";
                string on = string.Empty, days = string.Empty, percent = string.Empty, last = string.Empty;
                objUtil.ReadUserProfile(folder, serverIni, section, "AUTOSYNC", ref on);
                objUtil.ReadUserProfile(folder, serverIni, section, "AutoSyncDays", ref days);
                objUtil.ReadUserProfile(folder, serverIni, section, "AutoSyncPercent", ref percent);
                objUtil.ReadUserProfile(folder, serverIni, section, "LastAutoSync", ref last);
                int nDays, nPercent;
                DateTime lastRun;
                // Auto cleanup must be "1" and AutoSyncDays must be an integer; otherwise the
                // account is skipped and LastAutoSync is left untouched.
                if (on != "1" || !int.TryParse(days, out nDays))
                    continue;
                // A missing or unparsable LastAutoSync makes the account due at once. With the
                // last run 3 days ago and AutoSyncDays 7, 3 < 7 skips it; from 7 days on it runs.
                if (DateTime.TryParseExact(last, "MM/dd/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out lastRun) && (DateTime.Now - lastRun).TotalDays < nDays)
                    continue;
                // Defaulting to 100 never blocks cleanup, since gone can never exceed the row
                // count.
                if (!int.TryParse(percent, out nPercent))
                    nPercent = 100;
                Cleanup(user, nPercent);
                // The date is written even when Cleanup skipped or could not open the database, so
                // the next attempt waits another AutoSyncDays.
                objUtil.WriteUserProfile(folder, serverIni, section, "LastAutoSync", DateTime.Now.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Collects the listed paths missing on disk and deletes their rows, unless too large a
        /// share is missing; the database is closed on every exit.
        /// </summary>
        void Cleanup(string user, int nPercent)
        {
            DBInterface db = UtilLDB.Open(UtilLDB.LDBPath(APPPATH, user));
            if (db == null)
                return;
            try
            {
                List<string> gone = new List<string>();
                DataTable rows = (DataTable)db.ExecuteQuery("SELECT path FROM files").Data;
                foreach (DataRow row in rows.Rows)
                    if (!File.Exists(row[0].ToString().Replace('\\', Path.DirectorySeparatorChar)))
                        gone.Add(row[0].ToString());
                // For example, with 200 rows and 10 percent, 21 gone gives 2100 > 2000 and is
                // skipped, while 20 gone gives 2000 and is removed; an empty table is also
                // skipped.
                if (rows.Rows.Count == 0 || gone.Count * 100 > rows.Rows.Count * nPercent)
                {
                    objUtil.Write_Trace("AutoArchiveCleanup " + user + ": " + gone.Count + " of " + rows.Rows.Count + " files gone, above " + nPercent + "%, skipped");
                    return;
                }
                // One prepared statement is rebound for each path, and each delete runs on its
                // own, outside any transaction.
                DBCommand delete = (DBCommand)db.GetDBStatement("DELETE FROM files WHERE path = ?", false);
                foreach (string path in gone)
                {
                    delete.BindParameter(1, path, typeof(string));
                    db.ExecuteNonQuery(delete);
                }
                delete.Finalize();
                objUtil.Write_Trace("AutoArchiveCleanup " + user + ": removed " + gone.Count + " files");
            }
            finally
            {
                db.CloseDatabase();
            }
        }
    }
}
