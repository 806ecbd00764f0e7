// File enumeration of backup sets: the excluded items, the queue of enumeration requests and the found-files records it
// hands to the local databases of dedup accounts.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using IDComponent.TCP;
using IDComponent.Utility;

namespace IDComponent.MFTEnumeration
{
    public enum EnumRequestSource { onlinebackup, WEBMANAGE, IDENUM, BACKUP }

    public enum BackupSetChangeType { none, None = none, FolderSize }

    /// <summary>One file or folder of a backup set as the local database keeps it.</summary>
    public class RecordDetails
    {
        public string FilePath { get; set; }
        public long FileSize { get; set; }
        public DateTime LastModified { get; set; }
        public bool IsCDP { get; set; }
    }

    /// <summary>Files found for one account's backup set.</summary>
    public class FileFoundEventArgs : EventArgs
    {
        public string BackupSetId { get; set; }
        public string BackupSetName { get; set; }
        public string ProfileName { get; set; }
        public string UserName { get; set; }
        public string MPCName { get; set; }
        public bool IsCDPRequest { get; set; }
        public List<RecordDetails> ListFiles { get; set; }
    }

    /// <summary>The items left out of every backup: the exclude lists of the common folder (any list, the item or below it).</summary>
    public class ExcludedItems
    {
        private static readonly ExcludedItems instance = new ExcludedItems();
        public static ExcludedItems Instance { get { return instance; } }

        public bool IsExcluded(string sPath)
        {
            string path = Util.ConvertToWinPath(sPath).TrimEnd('\\') + "\\";
            foreach (string item in new Util(Util.GetLocalPath(), string.Empty).ReadExcludeItems().Values.SelectMany(v => v))
            {
                if (item.Trim().Length > 0 && path.StartsWith(Util.ConvertToWinPath(item).TrimEnd('\\') + "\\", StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }
    }

    /// <summary>Enumerate the files of a backup set (or of the paths named) for one account.</summary>
    public class FileEnumRequest
    {
        public string BackupSetName { get; private set; }
        public string UserName { get; private set; }
        public string ProfileName { get; private set; }
        public BackupSetChangeType ChangeType { get; private set; }
        public List<string> Paths { get; private set; }
        public EnumRequestSource Source { get; private set; }

        public FileEnumRequest(string sBackupSetName, string sUserName, string sProfileName, bool bFullEnum, BackupSetChangeType changeType, List<string> lstPaths, bool bForce, EnumRequestSource source)
        {
            BackupSetName = sBackupSetName;
            UserName = sUserName;
            ProfileName = sProfileName;
            ChangeType = changeType;
            Paths = lstPaths ?? new List<string>();
            Source = source;
        }
    }

    /// <summary>
    /// Runs enumeration requests one at a time: the files under each path (the set's content when none is named), not
    /// excluded, go to the account's local database when the account is a dedup server user.
    /// </summary>
    public class FileEnumHandler
    {
        private static readonly FileEnumHandler instance = new FileEnumHandler();
        public static FileEnumHandler Instance { get { return instance; } }

        private readonly BlockingCollection<FileEnumRequest> queue = new BlockingCollection<FileEnumRequest>();

        private FileEnumHandler()
        {
            new Thread(() => { foreach (FileEnumRequest request in queue.GetConsumingEnumerable()) Enumerate(request); }) { IsBackground = true, Name = "FileEnum" }.Start();
        }

        public void EnqueueRequest(FileEnumRequest request)
        {
            queue.Add(request);
        }

        private void Enumerate(FileEnumRequest request)
        {
            Util util = new Util(Util.GetLocalPath(), string.Empty);
            try
            {
                List<string> paths = request.Paths;
                if (paths.Count == 0)
                {
                    util.ReadBackupSetContent(request.BackupSetName, request.UserName, ref paths);
                }
                List<RecordDetails> found = new List<RecordDetails>();
                XElement stats = new XElement("stats");
                foreach (string sPath in paths)
                {
                    string path = Util.ConvertToWinPath(sPath).TrimEnd('\\').Replace('\\', Path.DirectorySeparatorChar);
                    IEnumerable<string> files = Directory.Exists(path) ? Directory.EnumerateFiles(path, "*", SearchOption.AllDirectories) : File.Exists(path) ? new[] { path } : new string[0];
                    int count = found.Count;
                    foreach (string file in files.Where(f => !ExcludedItems.Instance.IsExcluded(f)))
                    {
                        FileInfo info = new FileInfo(file);
                        found.Add(new RecordDetails { FilePath = Util.ConvertToUnixPath(file), FileSize = info.Length, LastModified = info.LastWriteTime });
                    }
                    stats.Add(new XElement("item", new XAttribute("path", sPath), new XAttribute("size", found.Skip(count).Sum(r => r.FileSize)), new XAttribute("filecount", found.Count - count)));
                }
                // The set's statistics (IBCOMMON\<user>\<set file>_stats.xml, its paths in _stats.txt) for the console.
                if (request.BackupSetName != null)
                {
                    string folder = Util.GetLocalPath() + AppResource.ResourceDictionary.Resources.GetResource("IBCOMMON") + "\\" + request.UserName + "\\";
                    string name = util.GetBackupsetFilename(request.BackupSetName, request.UserName, false) + "_stats";
                    util.WriteFile(folder, name + ".txt", string.Join(Environment.NewLine, paths), System.Text.Encoding.UTF8);
                    util.WriteFile(folder, name + ".xml", stats.ToString(), System.Text.Encoding.UTF8);
                    ServerOperationsManager.Instance.RaiseBackupSetTotalStatsReceived(folder + name + ".xml", request.UserName, request.BackupSetName, request.ProfileName);
                }
                if (found.Count > 0 && UtilDedup.Instance.IsDedupServerUser(request.UserName))
                {
                    ServerOperationsManager.Instance.Instance_FileFound(new FileFoundEventArgs { BackupSetName = request.BackupSetName, UserName = request.UserName, ProfileName = request.ProfileName, ListFiles = found });
                }
            }
            catch (Exception ex)
            {
                util.Write_Trace("FileEnumHandler: " + request.BackupSetName + " " + ex.Message);
            }
        }
    }
}
