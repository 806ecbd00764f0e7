// The local listing databases (LDB, SQLite through SqliteWrapper) of each account: rebuild, merge and status.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using IDComponent.AppResource;
using SqliteWrapper;

namespace IDComponent.Utility.RSyncLDB
{
    /// <summary>
    /// Each account has IBCOMMON\&lt;user&gt;\LDB\&lt;user&gt;.db with table files(path, size, modified): the files backed up.
    /// A recalculation is asked by "ReCalculate_&lt;user&gt;" = "1&lt;&lt;date" in IBWINIDRIVE.INI and rebuilds it from the
    /// account's listing file LDB\Listing.txt (lines "path|size|modified"); status "2" while it runs, "0" after.
    /// </summary>
    public class UtilLDB
    {
        /// <summary>
        /// path is the primary key, so INSERT OR REPLACE on a known path overwrites its row instead
        /// of duplicating it; IF NOT EXISTS lets Open run this on every open.
        /// </summary>
        public const string CREATE_TABLE = "CREATE TABLE IF NOT EXISTS files (path TEXT PRIMARY KEY, size INTEGER, modified TEXT)";
        readonly Util objUtil;
        readonly string APPPATH;
        readonly string IBCOMMON;
        /// <summary>
        /// The request INI sits directly under APPPATH + IBCOMMON and is shared by all accounts;
        /// the accounts' own keys carry the user name as a suffix.
        /// </summary>
        readonly string INIFileName;
        readonly string COMPANYNAME;

        public UtilLDB(string sAppPath, string sExePath)
        {
            APPPATH = sAppPath;
            objUtil = new Util(sAppPath, sExePath);
            IBCOMMON = ResourceDictionary.Resources.GetResource("IBCOMMON");
            INIFileName = ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");
            COMPANYNAME = ResourceDictionary.Resources.GetResource("ELMERAIDRIVE");
        }

        /// <summary>
        /// The path is joined with backslashes; Open and MergeInto convert separators before they
        /// touch the file system.
        /// </summary>
        public static string LDBFolder(string sAppPath, string sUser)
        {
            return sAppPath + ResourceDictionary.Resources.GetResource("IBCOMMON") + "\\" + sUser + "\\LDB\\";
        }

        public static string LDBPath(string sAppPath, string sUser)
        {
            return LDBFolder(sAppPath, sUser) + sUser + ".db";
        }

        /// <summary>Status and the number of listing lines already put in the database by the current run.</summary>
        public void GetDBStatusAndDate(string strUserName, Util util, ref string strStatus, ref int intCurrJobRCnt)
        {
            string value = string.Empty;
            util.ReadUserProfile(APPPATH + IBCOMMON + "\\", INIFileName, COMPANYNAME, "ReCalculate_" + strUserName, ref value);
            // Split always yields at least one element, so parts[0] exists: "2<<x" gives status
            // "2", and an empty value gives "".
            string[] parts = value.Split(new string[] { "<<" }, StringSplitOptions.None);
            strStatus = parts[0].Trim();
            string count = string.Empty;
            util.ReadUserProfile(APPPATH + IBCOMMON + "\\", INIFileName, COMPANYNAME, "ReCalculateCount_" + strUserName, ref count);
            // A missing or non-numeric count leaves intCurrJobRCnt at 0.
            int.TryParse(count, out intCurrJobRCnt);
        }

        /// <summary>Rebuilds the database of every account whose recalculation was asked (status "1").</summary>
        public void AutoRsyncLDBRestore(string sGuid)
        {
            string strDBList = string.Empty;
            objUtil.ReadUserProfile(APPPATH + IBCOMMON + "\\", INIFileName, COMPANYNAME, "RecalculateListing", ref strDBList);
            // The account names are joined by "<<"; RemoveEmptyEntries drops empty pieces, so
            // "a<<<<b" yields a and b.
            foreach (string strUserName in Util.StripNull(strDBList, true).Split(new string[] { "<<" }, StringSplitOptions.RemoveEmptyEntries))
            {
                string strStatus = string.Empty;
                int nCount = 0;
                GetDBStatusAndDate(strUserName, objUtil, ref strStatus, ref nCount);
                // Only "1" (asked) goes on; "2" (running) and "0" (done) are skipped.
                if (strStatus != "1")
                    continue;
                // Status "2" and ReCalculateCurrentUser are written before the rebuild so readers
                // of the INI can see which account is in progress.
                objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\", INIFileName, COMPANYNAME, "ReCalculate_" + strUserName, "2<<" + DateTime.Now.ToString("MM/dd/yyyy"));
                objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\", INIFileName, COMPANYNAME, "ReCalculateCurrentUser", strUserName);
                bool bDone = RebuildLDB(strUserName);
                // A failed rebuild is set back to "1", so the next call retries it; success
                // records "0".
                objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\", INIFileName, COMPANYNAME, "ReCalculate_" + strUserName, (bDone ? "0<<" : "1<<") + DateTime.Now.ToString("MM/dd/yyyy"));
                objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\", INIFileName, COMPANYNAME, "ReCalculateCurrentUser", "");
            }
        }

        /// <summary>
        /// The new database is built only from the listing file, with every row inserted in one
        /// transaction; any failure returns false.
        /// </summary>
        bool RebuildLDB(string strUserName)
        {
            string listing = string.Empty;
            if (!objUtil.Read_File(LDBFolder(APPPATH, strUserName), "Listing.txt", Encoding.UTF8, ref listing))
            {
                objUtil.Write_Trace("AutoRsyncLDBRestore: no listing for " + strUserName);
                return false;
            }
            string dbPath = LDBPath(APPPATH, strUserName);
            // The old database is deleted only after the listing has been read, so a missing
            // listing keeps it. Rows absent from the listing vanish.
            Util.DeleteFileEx(dbPath);
            DBInterface db = Open(dbPath);
            if (db == null)
                return false;
            try
            {
                db.ExecuteDML("BEGIN");
                DBCommand insert = (DBCommand)db.GetDBStatement("INSERT OR REPLACE INTO files VALUES (?, ?, ?)", false);
                int nCount = 0;
                // Splitting on both '\r' and '\n' with RemoveEmptyEntries handles CRLF and LF
                // files and drops blank lines.
                foreach (string line in listing.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string[] f = line.Split('|');
                    long size;
                    // "a\b.txt|1024|x" gives size 1024 and modified "x"; a line without '|' gives
                    // size 0 and an empty modified, and a non-numeric size becomes 0.
                    long.TryParse(f.Length > 1 ? f[1] : "0", out size);
                    insert.BindParameter(1, f[0], typeof(string));
                    // SqliteWrapper binds no Int64; a whole double lands in the INTEGER column as an integer.
                    insert.BindParameter(2, size, typeof(double));
                    insert.BindParameter(3, f.Length > 2 ? f[2] : string.Empty, typeof(string));
                    db.ExecuteNonQuery(insert);
                    nCount++;
                }
                insert.Finalize();
                // COMMIT comes after every insert; an exception skips it, and SQLite discards the
                // uncommitted rows when the connection closes.
                db.ExecuteDML("COMMIT");
                // The line count is stored only when the rebuild succeeds, and GetDBStatusAndDate
                // reads it back.
                objUtil.WriteUserProfile(APPPATH + IBCOMMON + "\\", INIFileName, COMPANYNAME, "ReCalculateCount_" + strUserName, nCount.ToString());
                return true;
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("RebuildLDB " + strUserName + ": " + ex.Message);
                return false;
            }
            finally
            {
                db.CloseDatabase();
            }
        }

        /// <summary>Opens (creating) an LDB; null when it cannot be opened.</summary>
        public static DBInterface Open(string dbPath)
        {
            // Backslashes become the local separator and missing folders are created, so a new
            // database file can be made anywhere.
            string path = dbPath.Replace('\\', Path.DirectorySeparatorChar);
            Util.CreateDirStructure(Path.GetDirectoryName(path));
            DBInterface db = new DBInterface();
            if (!db.OpenDataBase(path).IsSuccess)
                return null;
            // The table is ensured on every open, so callers can query files even in a brand-new
            // database.
            db.ExecuteDML(CREATE_TABLE);
            return db;
        }

        /// <summary>Adds every row of each "*.&lt;suffix&gt;" database in the account's LDB folder to its main LDB and deletes the file.</summary>
        public static int MergeInto(Util util, string sAppPath, string sUser, string sSuffix)
        {
            // The main database is opened fresh for each matching file. An open failure stops the
            // loop and returns the count so far.
            string folder = LDBFolder(sAppPath, sUser).Replace('\\', Path.DirectorySeparatorChar);
            if (!Directory.Exists(folder))
                return 0;
            int nMerged = 0;
            foreach (string file in Directory.GetFiles(folder, "*." + sSuffix))
            {
                DBInterface db = Open(LDBPath(sAppPath, sUser));
                if (db == null)
                    return nMerged;
                try
                {
                    DBCommand attach = (DBCommand)db.GetDBStatement("ATTACH DATABASE ? AS m", false);
                    attach.BindParameter(1, file, typeof(string));
                    db.ExecuteNonQuery(attach);
                    attach.Finalize();
                    // INSERT OR REPLACE means a row from the attached file overwrites a main row
                    // with the same path.
                    db.ExecuteDML("INSERT OR REPLACE INTO files SELECT path, size, modified FROM m.files");
                    db.ExecuteDML("DETACH DATABASE m");
                }
                catch (Exception ex)
                {
                    util.Write_Trace("LDB merge of " + file + ": " + ex.Message);
                    // continue still runs the finally block, so the database closes; the file is
                    // kept and retried on the next call.
                    continue;
                }
                finally
                {
                    db.CloseDatabase();
                }
                // The file is deleted only after its rows were copied without an exception, and
                // only those files add to the count.
                File.Delete(file);
                nMerged++;
            }
            return nMerged;
        }

        /// <summary>Accounts that have a folder with a server INI under IBCOMMON.</summary>
        public static List<string> Accounts(string sAppPath)
        {
            List<string> users = new List<string>();
            string common = (sAppPath + ResourceDictionary.Resources.GetResource("IBCOMMON")).Replace('\\', Path.DirectorySeparatorChar);
            // Only folders that hold the server INI count as accounts; with no IBCOMMON folder the
            // list is empty.
            if (Directory.Exists(common))
                foreach (string dir in Directory.GetDirectories(common))
                    if (File.Exists(Path.Combine(dir, ResourceDictionary.Resources.GetResource("IBWINSERVERINI"))))
                        users.Add(Path.GetFileName(dir));
            return users;
        }
    }
}
