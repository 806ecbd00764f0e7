// The backup sets continuous data protection matches changes against (the default set of every logged-in profile), the
// event that rebuilds the watchers, and the checksum worker of CDP dumps for dedup accounts.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using IDComponent.AppResource;

namespace IDComponent.Utility.CDP
{
    /// <summary>One backup set of one account, as CDP matches changed paths against it.</summary>
    public class BackupSetInformation
    {
        public string BackupSetName { get; set; }
        public string UserAccount { get; set; }
        public List<string> BackupSetContent { get; set; }
        public bool isBackupButtonEnabled { get; set; }
    }

    public partial class CDPBkpsetUtil
    {
        public delegate void RefreshCDPItemsHandler();

        /// <summary>Raised after the sets were reloaded, so the watchers follow them.</summary>
        public event RefreshCDPItemsHandler RefreshCDPItems;

        /// <summary>Profile name to the backup sets of its account.</summary>
        public Dictionary<string, List<BackupSetInformation>> dictProfileUserAccountBkupSet = new Dictionary<string, List<BackupSetInformation>>();

        /// <summary>Reloads the default backup set of every logged-in profile, then raises RefreshCDPItems.</summary>
        public void LoadCDPBkpsetInformation()
        {
            Util util = new Util(Util.GetLocalPath(), AppDomain.CurrentDomain.BaseDirectory);
            string sDefaultSet = ResourceDictionary.Resources.GetResource("BackupsetName");
            lock (dictProfileUserAccountBkupSet)
            {
                dictProfileUserAccountBkupSet.Clear();
                foreach (KeyValuePair<string, string> profile in util.GetLoggedInProfileUsers())
                {
                    List<string> items = new List<string>();
                    util.ReadBackupSetContent(sDefaultSet + "_" + profile.Key, profile.Value, ref items);
                    dictProfileUserAccountBkupSet[profile.Key] = new List<BackupSetInformation> { new BackupSetInformation { BackupSetName = sDefaultSet + "_" + profile.Key, UserAccount = profile.Value, BackupSetContent = items } };
                }
            }
            RefreshCDPItems?.Invoke();
        }
    }

    /// <summary>A CDP dump waiting for checksums: IBCOMMON\CDPCHECKSUMDUMP\&lt;DumpFileName&gt;, one path a line.</summary>
    public class CDPProcessArgs
    {
        public string ProfileName { get; set; }
        public string UserName { get; set; }
        public string DumpFileName { get; set; }
        public string BackupsetName { get; set; }
        public int FileCountinDump { get; set; }
    }

    /// <summary>
    /// Makes the checksums of the files in CDP dumps on one worker thread: each dump gets "&lt;md5&gt; &lt;path&gt;" lines in
    /// &lt;dump&gt;.md5 beside it and is then deleted. A renamed folder is dumped (its files) and handled the same way.
    /// </summary>
    public class CDPChecksumProcessWrapper
    {
        private static readonly CDPChecksumProcessWrapper instance = new CDPChecksumProcessWrapper();
        public static CDPChecksumProcessWrapper Instance { get { return instance; } }

        private readonly BlockingCollection<CDPProcessArgs> queue = new BlockingCollection<CDPProcessArgs>();

        private CDPChecksumProcessWrapper()
        {
            new Thread(Work) { IsBackground = true, Name = "CDPChecksum" }.Start();
        }

        private static string DumpFolder
        {
            get { return Util.GetLocalPath() + ResourceDictionary.Resources.GetResource("IBCOMMON") + "\\CDPCHECKSUMDUMP\\"; }
        }

        public void EnqueueCDPChecksumCreation(CDPProcessArgs args)
        {
            queue.Add(args);
        }

        /// <summary>Dumps the files under the renamed folder as a dump named after the rename id and queues it.</summary>
        public void AddToEnumerationList(string sRenameId, string sFolderPath, string sUserName, string sProfileName)
        {
            Util util = new Util(Util.GetLocalPath(), string.Empty);
            string[] files = Directory.GetFiles(Util.ConvertToWinPath(sFolderPath).TrimEnd('\\').Replace('\\', Path.DirectorySeparatorChar), "*", SearchOption.AllDirectories);
            string sDump = sRenameId + "_CDP_" + sProfileName + ".txt";
            util.WriteFile(DumpFolder, sDump, string.Join(Environment.NewLine, files.Select(Util.ConvertToUnixPath)), Encoding.UTF8);
            EnqueueCDPChecksumCreation(new CDPProcessArgs { ProfileName = sProfileName, UserName = sUserName, DumpFileName = sDump, FileCountinDump = files.Length });
        }

        private void Work()
        {
            foreach (CDPProcessArgs args in queue.GetConsumingEnumerable())
            {
                Util util = new Util(Util.GetLocalPath(), string.Empty);
                try
                {
                    string sDump = (DumpFolder + args.DumpFileName).Replace('\\', Path.DirectorySeparatorChar);
                    StringBuilder sums = new StringBuilder();
                    using (MD5 md5 = MD5.Create())
                    {
                        foreach (string sFile in File.ReadAllLines(sDump).Where(l => l.Trim().Length > 0))
                        {
                            string path = Util.ConvertToWinPath(sFile).Replace('\\', Path.DirectorySeparatorChar);
                            if (File.Exists(path))
                            {
                                using (FileStream stream = File.OpenRead(path))
                                {
                                    sums.AppendLine(BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", "").ToLowerInvariant() + " " + sFile);
                                }
                            }
                        }
                    }
                    File.WriteAllText(sDump + ".md5", sums.ToString());
                    File.Delete(sDump);
                }
                catch (Exception ex)
                {
                    util.Write_Trace("CDPChecksumProcessWrapper: " + args.DumpFileName + " " + ex.Message);
                }
            }
        }
    }
}
