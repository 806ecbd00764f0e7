// Util members the service's continuous data protection (007 CDPUtil, CDPWatcher) and auto update call: path forms,
// file attributes, the CDP/sync/dedup switches of the INIs and the profile the Util works for.
using System;
using System.IO;
using IDComponent.AppResource;
using IDComponent.MFTEnumeration;

namespace IDComponent.Utility
{
    public partial class Util
    {
        /// <summary>The Windows profile this Util works for (the AppProfileUser of the common INI).</summary>
        public string ProfileUser { get; set; }

        /// <summary>A co-branded build (resource CoBrandProduct "1").</summary>
        public static bool IsCoBrandProduct
        {
            get { return ResourceDictionary.Resources.GetResource("CoBrandProduct") == "1"; }
        }

        /// <summary>The path with '/' separators, the form of the paths in the local databases and on the server.</summary>
        public static string ConvertToUnixPath(string sPath)
        {
            return (sPath ?? string.Empty).Replace('\\', '/');
        }

        /// <summary>
        /// The Win32 attribute bits of a file or folder (16 = directory) in iAttributes, -1 when it does not exist.
        /// </summary>
        public static bool GetFileattributesForLongfilePaths(bool bLongPath, bool bUnixPath, ref string sPath, out int iAttributes)
        {
            iAttributes = -1;
            try
            {
                string path = FsPath(sPath);
                if (File.Exists(path) || Directory.Exists(path))
                {
                    iAttributes = (int)File.GetAttributes(path);
                }
            }
            catch
            {
                iAttributes = -1;
            }
            return iAttributes != -1;
        }

        /// <summary>
        /// True when the path exists; bIsDir tells a folder, and the record gets its size and last write time.
        /// </summary>
        public static bool GetFileAttributes(string sPath, ref bool bIsDir, ref RecordDetails recordDetails)
        {
            string path = FsPath(sPath).TrimEnd('/');
            if (Directory.Exists(path))
            {
                bIsDir = true;
                recordDetails.LastModified = Directory.GetLastWriteTime(path);
                return true;
            }
            if (!File.Exists(path))
            {
                return false;
            }
            FileInfo info = new FileInfo(path);
            bIsDir = false;
            recordDetails.FileSize = info.Length;
            recordDetails.LastModified = info.LastWriteTime;
            return true;
        }

        /// <summary>True for a folder; for a file lSize gets its length. bLongPath accepts the \\?\ prefix.</summary>
        public bool IsDirectory(string sPath, bool bLongPath, ref long lSize)
        {
            string path = FsPath((sPath ?? string.Empty).Replace("\\\\?\\", string.Empty));
            if (Directory.Exists(path))
            {
                return true;
            }
            lSize = File.Exists(path) ? new FileInfo(path).Length : 0;
            return false;
        }

        /// <summary>Continuous data protection is on (CDPCHECKED "1" in the common INI).</summary>
        public bool IsCDPEnabled()
        {
            string sValue = string.Empty;
            ReadUserProfile(CommonPath, IniName, Section, "CDPCHECKED", ref sValue);
            return sValue.Trim() == "1";
        }

        /// <summary>Sync is on for the account ([Sync] SyncEnabled "1" in its server INI).</summary>
        public bool IsSyncEnabled(string sUserName)
        {
            string sValue = string.Empty;
            ReadUserProfile(CommonPath + sUserName + "\\", ResourceDictionary.Resources.GetResource("IBWINSERVERINI"), "Sync", "SyncEnabled", ref sValue);
            return sValue.Trim() == "1";
        }

        /// <summary>Dedup is switched off for the account (DEDUPDISABLED "1" in its server INI).</summary>
        public static bool IsDedupDisabled(string sUserName)
        {
            return ReadDedupKey(sUserName, "DEDUPDISABLED") == "1";
        }

        /// <summary>A dedup key of the account's server INI (section IBACKUPIDRIVE, as UtilDedup reads IsDedupServer).</summary>
        internal static string ReadDedupKey(string sUserName, string sKey)
        {
            string sValue = string.Empty;
            new Util(GetLocalPath(), string.Empty).ReadUserProfile(GetLocalPath() + ResourceDictionary.Resources.GetResource("IBCOMMON") + "\\" + sUserName + "\\",
                ResourceDictionary.Resources.GetResource("IBWINSERVERINI"), ResourceDictionary.Resources.GetResource("IBACKUPIDRIVE"), sKey, ref sValue);
            return sValue.Trim();
        }

        /// <summary>
        /// A backup of the account is under way while its term file (backup_term_&lt;user&gt;.txt or Localbackup_term_&lt;user&gt;.txt
        /// in the data root) holds "0", which is written when a backup starts ("3" asks it to stop).
        /// </summary>
        public static bool IsBackupRunning(string sUserName)
        {
            foreach (string sTerm in new[] { "backup_term_", "Localbackup_term_" })
            {
                string sValue = string.Empty;
                if (FileReadLineAll(WithSlash(GetLocalPath()), sTerm + sUserName + ".txt", true, System.Text.Encoding.UTF8, 1, ref sValue) && sValue.Trim().Trim('\uFEFF') == "0")
                {
                    return true;
                }
            }
            return false;
        }
    }

    public static class UtilDedupCDP
    {
        /// <summary>The account's dedup option is on (DEDUPCHECKED "1" in its server INI).</summary>
        public static bool IsDedupChecked(this UtilDedup utilDedup, string sUserName)
        {
            return Util.ReadDedupKey(sUserName, "DEDUPCHECKED") == "1";
        }
    }

    /// <summary>Traces of code that holds no Util: the common trace file of the data root.</summary>
    public static class IDLogger
    {
        public static void WriteTrace(string sMessage)
        {
            new Util(Util.GetLocalPath(), string.Empty).Write_Trace(sMessage);
        }
    }
}

// A namespace the service's CDP files import with no identifiable use.
namespace IDComponent.Utility.Model { internal static class NamespaceMarker { } }
