// Requests on the local databases (LDB) of dedup accounts — files found, changed, deleted and renamed — and the
// operations that carry them out on IBCOMMON\<user>\LDB\<user>.db (table files) through SqliteWrapper.
using System;
using System.Collections.Generic;
using IDComponent.MFTEnumeration;
using IDComponent.TCP;
using IDComponent.Utility.RSyncLDB;
using SqliteWrapper;

namespace IDComponent.LDB
{
    /// <summary>
    /// Holds the helpers that the rename and deletion request types share.
    /// </summary>
    public static class DedupUtility
    {
        public enum DBOpType { FolderRenameOp, FileRenameOp }

        /// <summary>The id of a backup set in the databases: its name in lower case.</summary>
        public static string GetBkpSetID(string sBackupSetName)
        {
            // A null name gives an empty id, and surrounding spaces are dropped, so " Sales " and
            // "sales" give the same id "sales".
            return (sBackupSetName ?? string.Empty).Trim().ToLowerInvariant();
        }
    }

    /// <summary>
    /// Only UserName is read by the shown handlers; it picks which account's database the deletion
    /// runs on.
    /// </summary>
    public class DeletionData
    {
        public string BackupSetName { get; set; }
        public string UserName { get; set; }
        public string ProfileName { get; set; }
        public bool IsFullDBDelete { get; set; }
    }

    /// <summary>
    /// FolderPathList goes unchanged to MainDatabaseOperations.Delete, so a folder entry must end
    /// with "/" for its contents to be removed as well.
    /// </summary>
    public class DeleteDatabaseRequestArgs : EventArgs
    {
        public DeletionData DeletionInfo { get; set; }
        public List<string> FolderPathList { get; set; }
        public bool IsCDPRequest { get; set; }
    }

    /// <summary>A rename of a file or folder (old and new path) in one account's backup set.</summary>
    public class DBRename
    {
        public string UserName { get; private set; }
        public string ProfileName { get; private set; }
        public DedupUtility.DBOpType OpType { get; private set; }
        public string BackupSetId { get; private set; }
        public string OldName { get; private set; }
        public string NewName { get; private set; }
        public string BackupSetName { get; private set; }
        public string MPCName { get; set; }
        public string RenameId { get; set; }

        /// <summary>
        /// MPCName and RenameId are not set here and stay null until a caller assigns them.
        /// </summary>
        public DBRename(string sUserName, string sProfileName, DedupUtility.DBOpType opType, string sBackupSetId, bool bIsCDP, string sOldName, string sNewName, string sBackupSetName, bool bIsMappedDrive)
        {
            UserName = sUserName;
            ProfileName = sProfileName;
            OpType = opType;
            BackupSetId = sBackupSetId;
            OldName = sOldName;
            NewName = sNewName;
            BackupSetName = sBackupSetName;
        }
    }

    /// <summary>
    /// The rename handler reads UserName, OldName and NewName from RenameInfoObject.
    /// </summary>
    public class RenameDatabaseRequestArgs : EventArgs
    {
        public DBRename RenameInfoObject { get; set; }
        public bool IsCDP { get; set; }
    }

    /// <summary>The operations on the main local database of one account.</summary>
    public class MainDatabaseOperations
    {
        private readonly string m_AppPath;
        private readonly string m_UserName;

        /// <summary>
        /// Nothing is opened here; each operation opens and closes the database itself through Run.
        /// </summary>
        public MainDatabaseOperations(string sAppPath, string sUserName)
        {
            m_AppPath = sAppPath;
            m_UserName = sUserName;
        }

        /// <summary>Adds or updates the records (path, size, last write time).</summary>
        public bool InsertOrUpdate(List<RecordDetails> records)
        {
            // One prepared statement is bound again for each record, and all records share Run's
            // single transaction, so a batch is committed whole or not at all.
            return Run(db =>
            {
                DBCommand insert = (DBCommand)db.GetDBStatement("INSERT OR REPLACE INTO files VALUES (?, ?, ?)", false);
                foreach (RecordDetails record in records)
                {
                    insert.BindParameter(1, record.FilePath, typeof(string));
                    insert.BindParameter(2, record.FileSize, typeof(long));
                    // The "s" format gives a sortable yyyy-MM-ddTHH:mm:ss text that does not
                    // depend on culture.
                    insert.BindParameter(3, record.LastModified.ToString("s"), typeof(string));
                    db.ExecuteNonQuery(insert);
                }
                insert.Finalize();
            });
        }

        /// <summary>Deletes the paths, and for a folder ("/" at the end) everything below it.</summary>
        public bool Delete(List<string> paths)
        {
            return Run(db =>
            {
                // All four parameters take the same path. For "docs/" this deletes the row "docs/"
                // and every row starting with "docs/", such as "docs/a.txt". For "docs" with no
                // slash, only an exact match is deleted.
                DBCommand delete = (DBCommand)db.GetDBStatement("DELETE FROM files WHERE path = ? OR (substr(?, -1) = '/' AND substr(path, 1, length(?)) = ?)", false);
                foreach (string path in paths)
                {
                    for (int i = 1; i <= 4; i++)
                        delete.BindParameter(i, path, typeof(string));
                    db.ExecuteNonQuery(delete);
                }
                delete.Finalize();
            });
        }

        /// <summary>Moves the records of the old path (and below it) to the new path.</summary>
        public bool Rename(string sOldName, string sNewName)
        {
            // Trailing separators are cut so that length(?) + 1 in the SQL points just past the
            // old prefix.
            string oldPrefix = sOldName.TrimEnd('/', '\\'), newPrefix = sNewName.TrimEnd('/', '\\');
            return Run(db =>
            {
                // For old "a/b" and new "a/c", the row "a/b/x.txt" becomes "a/c" || substr(path,
                // 4), which is "a/c/x.txt". The row "a/bc" is left alone, because the prefix match
                // needs "a/b/".
                DBCommand rename = (DBCommand)db.GetDBStatement("UPDATE files SET path = ? || substr(path, length(?) + 1) WHERE path = ? OR substr(path, 1, length(?) + 1) = ? || '/'", false);
                rename.BindParameter(1, newPrefix, typeof(string));
                for (int i = 2; i <= 5; i++)
                    rename.BindParameter(i, oldPrefix, typeof(string));
                db.ExecuteNonQuery(rename);
                rename.Finalize();
            });
        }

        /// <summary>
        /// This returns false when the database cannot be opened and true only after COMMIT. If the
        /// work throws, COMMIT is skipped, the exception reaches the caller, and the database is
        /// still closed.
        /// </summary>
        private bool Run(Action<DBInterface> work)
        {
            DBInterface db = UtilLDB.Open(UtilLDB.LDBPath(m_AppPath, m_UserName));
            if (db == null)
                return false;
            try
            {
                db.ExecuteDML("BEGIN");
                work(db);
                db.ExecuteDML("COMMIT");
                return true;
            }
            finally
            {
                db.CloseDatabase();
            }
        }
    }
}

namespace IDComponent.Utility
{
    using IDComponent.LDB;

    /// <summary>The service's database requests of CDP and file enumeration, handed to the account's main database.</summary>
    public static class ServerOperationsManagerCDP
    {
        /// <summary>
        /// A new operations object is built for each request. It is returned on success and null on
        /// failure, so callers test the result for null.
        /// </summary>
        public static object Instance_FileFound(this ServerOperationsManager manager, FileFoundEventArgs args)
        {
            MainDatabaseOperations operations = new MainDatabaseOperations(Util.GetLocalPath(), args.UserName);
            return operations.InsertOrUpdate(args.ListFiles) ? operations : null;
        }

        /// <summary>
        /// Updates take the same path as newly found files; InsertOrUpdate replaces the rows that
        /// already exist.
        /// </summary>
        public static object UpdateDB_RequestHandler(this ServerOperationsManager manager, FileFoundEventArgs args)
        {
            return manager.Instance_FileFound(args);
        }

        public static object Instance_DatabaseDeleteRequested(this ServerOperationsManager manager, object sender, DeleteDatabaseRequestArgs args)
        {
            // The account comes from DeletionInfo, so that object must be set on the request.
            MainDatabaseOperations operations = new MainDatabaseOperations(Util.GetLocalPath(), args.DeletionInfo.UserName);
            return operations.Delete(args.FolderPathList) ? operations : null;
        }

        public static object Instance_DatabaseRenameRequested(this ServerOperationsManager manager, object sender, RenameDatabaseRequestArgs args)
        {
            MainDatabaseOperations operations = new MainDatabaseOperations(Util.GetLocalPath(), args.RenameInfoObject.UserName);
            return operations.Rename(args.RenameInfoObject.OldName, args.RenameInfoObject.NewName) ? operations : null;
        }

        /// <summary>An operation the service runs for its clients is under way (the disk-image exe runs).</summary>
        public static bool IsBackupRestoreRunning(this ServerOperationsManager manager)
        {
            // Whether an operation is running is judged only by whether the exe named in the
            // IBID_DISKIMAGEEXE resource is running.
            return Util.IsExeRunning(AppResource.ResourceDictionary.Resources.GetResource("IBID_DISKIMAGEEXE"), false);
        }
    }
}
