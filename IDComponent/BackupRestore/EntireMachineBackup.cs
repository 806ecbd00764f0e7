// State of the entire-machine backup shared by the service's steps, with its zip helper, ACL database and the disk list for restore.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Xml;
using IDComponent.AppResource;
using IDComponent.Utility;

namespace IDComponent.BackupRestore
{
    /// <summary>
    /// Holds the state of one entire-machine backup run in a process-wide singleton. Initialize
    /// resets the work paths, the empty-set flag and event, and the drive list; the steps then add
    /// drives through AddDrive and read copies of the list through Drives. Backup counts and the
    /// running flag are read and written per account in the drive INI. Each of those calls looks up
    /// the INI's folder, file and section in the resource dictionary.
    /// EntireMachineBackupProcessManager zips a metadata folder into a file beside it and unpacks a
    /// zip. SystemBackupACL keeps one object per database path; the object opens its database on
    /// the first SetInitialFlagsForUpdate and leaves the cache on DisposeItems.
    /// </summary>
    public enum EntireMachineBackupType { NONE, FULLACL, INCRACL }

    public enum EnumerationStatus { NOT_STARTED, NO_CHANGES, CHANGED, COMPLETED }

    public class EntireMachineBackupDriveInfo
    {
        public string Drive { get; set; }
        public EnumerationStatus EnumerationCompleteStatus { get; set; }
        public string SnapshotPath { get; set; }
        public long TotalFilesCount { get; set; }
    }

    /// <summary>
    /// One run's state. Backup counts and status are kept per account in the drive INI: EMBCount_&lt;user&gt;[_Online],
    /// EMBStatus_&lt;user&gt; ("1" while a backup runs).
    /// </summary>
    public class EntireMachineBackup
    {
        /// <summary>
        /// Every step of a run shares this one object. Initialize resets only some fields;
        /// OperationType, the db paths and the block flags keep their earlier values.
        /// </summary>
        static readonly EntireMachineBackup instance = new EntireMachineBackup();
        public static EntireMachineBackup Instance { get { return instance; } }

        public EntireMachineBackupType OperationType = EntireMachineBackupType.NONE;
        public string EnumerationFolderPath = string.Empty;
        public string EMBStatusPath = string.Empty;
        public string EMBdbPath = string.Empty;
        public string EMBdbZipPath = string.Empty;
        public bool EMBBlockCurrentLocalBackup;
        public bool EMBLocalBackupBlock;
        public bool isEmptyBackupSet;
        public bool isDiskInfoUpdateFailed;
        public List<XmlElement> diskXmlelement = new List<XmlElement>();
        public XmlDocument stateXmlreport;
        public ManualResetEvent emptyBkpsetEvent = new ManualResetEvent(false);
        readonly List<EntireMachineBackupDriveInfo> drives = new List<EntireMachineBackupDriveInfo>();

        /// <summary>
        /// Returns a copy taken under the lock, so callers can iterate it while other threads call
        /// AddDrive or Initialize. Changes to the copy do not reach the run's list, but the drive
        /// objects themselves are shared.
        /// </summary>
        public List<EntireMachineBackupDriveInfo> Drives { get { lock (drives) return drives.ToList(); } }

        /// <summary>Starts a run in the work folder: Enumeration\ for the listings and the status file beside it.</summary>
        public void Initialize(string sWorkDir)
        {
            // With sWorkDir "C:\Work", the listings go to "C:\Work\Enumeration\" and the status
            // file is "C:\Work\EMBStatus.txt".
            EnumerationFolderPath = sWorkDir + "\\Enumeration\\";
            EMBStatusPath = sWorkDir + "\\EMBStatus.txt";
            isEmptyBackupSet = true;
            isDiskInfoUpdateFailed = false;
            // Makes the event non-signalled again, so waiters block until the new run sets it.
            emptyBkpsetEvent.Reset();
            lock (drives)
                drives.Clear();
        }

        public void AddDrive(EntireMachineBackupDriveInfo drive)
        {
            lock (drives)
                drives.Add(drive);
        }

        /// <summary>
        /// Gathers the drive INI location for the count and status methods: the IBCOMMON folder
        /// under the local data root (with a trailing backslash), the file named by IBWINIDRIVEINI
        /// and the section named by ELMERAIDRIVE.
        /// </summary>
        Util Ini(out string folder, out string ini, out string section)
        {
            folder = Util.GetLocalPath() + ResourceDictionary.Resources.GetResource("IBCOMMON") + "\\";
            ini = ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");
            section = ResourceDictionary.Resources.GetResource("ELMERAIDRIVE");
            return new Util(Util.GetLocalPath(), string.Empty);
        }

        public int GetBackupCount(string sUser, bool bOnline)
        {
            string folder, ini, section, value = string.Empty;
            // The key depends on account and destination, e.g. user "user1" online reads
            // EMBCount_user1_Online. A missing or non-numeric value yields 0.
            Ini(out folder, out ini, out section).ReadUserProfile(folder, ini, section, "EMBCount_" + sUser + (bOnline ? "_Online" : string.Empty), ref value);
            int count;
            return int.TryParse(value, out count) ? count : 0;
        }

        /// <summary>Sets the count, or adds one to it when bIncrement is set.</summary>
        public void SetBackupCountForCurrentBackup(string sUser, bool bOnline, int nCount, bool bIncrement)
        {
            string folder, ini, section;
            // With bIncrement, nCount is ignored and the stored value is raised by one: stored 4
            // becomes 5, and an absent value becomes 1.
            int count = bIncrement ? GetBackupCount(sUser, bOnline) + 1 : nCount;
            Ini(out folder, out ini, out section).WriteUserProfile(folder, ini, section, "EMBCount_" + sUser + (bOnline ? "_Online" : string.Empty), count.ToString());
        }

        public int GetBackupStatus(string sUser)
        {
            string folder, ini, section, value = string.Empty;
            Ini(out folder, out ini, out section).ReadUserProfile(folder, ini, section, "EMBStatus_" + sUser, ref value);
            // Only the exact string "1" counts as running; an absent value, "0" or anything else
            // gives 0.
            return value == "1" ? 1 : 0;
        }

        public void SetBackupStatus(string sUser, bool bRunning)
        {
            string folder, ini, section;
            Ini(out folder, out ini, out section).WriteUserProfile(folder, ini, section, "EMBStatus_" + sUser, bRunning ? "1" : "0");
        }
    }

    /// <summary>Packs and unpacks the metadata folders of the entire-machine backup.</summary>
    public class EntireMachineBackupProcessManager
    {
        /// <summary>
        /// Turns backslashes into the platform separator and drops trailing separators, so
        /// "C:\Meta\" becomes "C:\Meta" on Windows and the ".zip" suffix lands beside the folder,
        /// not inside it.
        /// </summary>
        static string Fs(string path)
        {
            return path.Replace('\\', Path.DirectorySeparatorChar).TrimEnd(Path.DirectorySeparatorChar);
        }

        /// <summary>Zips the folder into "&lt;folder&gt;.zip" beside it.</summary>
        public bool Compress_Directory(string sFolder)
        {
            string zip = Fs(sFolder) + ".zip";
            // Removes an older zip first, because CreateFromDirectory throws when the target file
            // exists. Any other failure surfaces as an exception, not as false.
            if (File.Exists(zip))
                File.Delete(zip);
            ZipFile.CreateFromDirectory(Fs(sFolder), zip);
            return true;
        }

        public bool DotNetUnZipFile(string sZipFile, string sDestination, bool bOverwrite)
        {
            Directory.CreateDirectory(Fs(sDestination));
            using (ZipArchive archive = ZipFile.OpenRead(Fs(sZipFile)))
                foreach (ZipArchiveEntry entry in archive.Entries)
                {
                    string target = Path.Combine(Fs(sDestination), entry.FullName);
                    Directory.CreateDirectory(Path.GetDirectoryName(target));
                    // Entries with an empty Name are folder entries and only get their directory
                    // created. Without bOverwrite, files that already exist are kept.
                    if (entry.Name.Length > 0 && (bOverwrite || !File.Exists(target)))
                        entry.ExtractToFile(target, true);
                }
            return true;
        }
    }

    /// <summary>The ACL database of a system backup: one open instance per database file.</summary>
    public class SystemBackupACL
    {
        /// <summary>
        /// Keyed by the exact path string with the default case-sensitive comparer; the lock keeps
        /// concurrent GetInstance calls from creating two objects for one path.
        /// </summary>
        static readonly Dictionary<string, SystemBackupACL> instances = new Dictionary<string, SystemBackupACL>();
        SqliteWrapper.DBInterface db;
        readonly string dbPath;

        SystemBackupACL(string path)
        {
            dbPath = path;
        }

        public static SystemBackupACL GetInstance(string sDbPath, string sEnumerationFolder)
        {
            lock (instances)
            {
                SystemBackupACL acl;
                if (!instances.TryGetValue(sDbPath, out acl))
                    instances[sDbPath] = acl = new SystemBackupACL(sDbPath);
                return acl;
            }
        }

        /// <summary>Marks every item as not yet seen, so the next enumeration tells which ones changed.</summary>
        public void SetInitialFlagsForUpdate()
        {
            // Opens the database on first use, after creating its folder. The table is created
            // only if absent, so rows from an earlier run in the same file remain.
            if (db == null)
            {
                string path = dbPath.Replace('\\', Path.DirectorySeparatorChar);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                db = new SqliteWrapper.DBInterface();
                db.OpenDataBase(path);
                db.ExecuteDML("CREATE TABLE IF NOT EXISTS acl (path TEXT PRIMARY KEY, acl TEXT, seen INTEGER)");
            }
            db.ExecuteDML("UPDATE acl SET seen = 0");
        }

        public void DisposeItems()
        {
            // Closing and removing the object from the cache means the next GetInstance for this
            // path builds a new object, which opens the database again on
            // SetInitialFlagsForUpdate.
            if (db != null)
                db.CloseDatabase();
            db = null;
            lock (instances)
                instances.Remove(dbPath);
        }
    }
}
