/*
 * Builds the per-user file and folder paths the sync client uses. All of them are rooted at a base
 * directory read from IBLocalAppPath.txt in the application's startup folder, followed by the
 * IBCOMMON subfolder. Most getters read that text file again on every call and append names
 * straight onto its contents. Several getters record the user name they were given in
 * PathEngineValues.BriveDorUserName, and TraceFilePath later reads it, so the trace path follows
 * whichever user was resolved last. The file also chooses and creates the sync folder, and marks a
 * cache folder hidden and system.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Security.AccessControl;
using System.Security.Principal;
using System.IO;
using System.Runtime.InteropServices;

namespace Sync
{
    /// <summary>
    /// Every member is static, and the only shared state is the static fields in PathEngineValues.
    /// Most methods trace a failure and return null or "" instead of throwing.
    /// </summary>
    public class PathEngine
    {
        /// <summary>
        /// Returns &lt;base&gt;IBCOMMON\&lt;user&gt;\Sync_&lt;windows user&gt;.config, or null
        /// after tracing the exception when the base file cannot be read. For example, base
        /// C:\Data\ with user alice and Windows user bob gives
        /// C:\Data\IBCOMMON\alice\Sync_bob.config.
        /// </summary>
        public static string GetSyncConfigFullFilePath(string BriveDorUserName)
        {
            try
            {
                // The name is recorded before the read, so the shared value changes even when the
                // read then fails.
                PathEngineValues.BriveDorUserName = BriveDorUserName;
                // The file is read as UTF-16 here, but GetBriveDorIniPath reads the same file as
                // UTF-8. Both reads must agree on how the file was written.
                string IBLocalAppPath = File.ReadAllText(Application.StartupPath + "\\IBLocalAppPath.txt", Encoding.Unicode);
                // No separator is added between the file's text and IBCOMMON, so the stored base
                // must end in a backslash. Any trailing newline in the file ends up inside the
                // path.
                string SyncConfigPath = IBLocalAppPath + "IBCOMMON\\";
                return SyncConfigPath + BriveDorUserName + "\\" + PathEngineValues.SyncConfigFileName;
            }
            catch (Exception ex)
            {
                TraceWriter.Write(TraceWriter.TraceType.FAILURE, "### Exception in GetSyncConfigFullFilePath: " + ex.Message + Environment.NewLine + ex.StackTrace);
                return null;
            }
        }
        /// <summary>
        /// The sync state file (logged-in, paused, closed flags) beside the config file:
        /// &lt;base&gt;IBCOMMON\&lt;user&gt;\SyncAppData_&lt;windows user&gt;.config, or null on failure.
        /// </summary>
        public static string GetSyncAppDataFullFilePath(string BriveDorUserName)
        {
            // Only the folder lookup can fail here. Its null is passed on, so the result is never
            // a bare file name.
            string folder = GetUserIDFolderPath(BriveDorUserName);
            return folder == null ? null : folder + "SyncAppData_" + Environment.UserName + ".config";
        }
        /// <summary>
        /// The recent files list: &lt;base&gt;IBCOMMON\&lt;user&gt;\SyncRecentList_&lt;windows user&gt;.config, or null on failure.
        /// </summary>
        public static string GetSyncRecentListFullFilePath(string BriveDorUserName)
        {
            string folder = GetUserIDFolderPath(BriveDorUserName);
            return folder == null ? null : folder + "SyncRecentList_" + Environment.UserName + ".config";
        }
        /// <summary>
        /// Returns &lt;base&gt;IBCOMMON\&lt;user&gt;\ with a trailing backslash, which the
        /// file-name getters rely on when they append a bare name. A read failure returns null
        /// without tracing, unlike GetSyncConfigFullFilePath.
        /// </summary>
        public static string GetUserIDFolderPath(string BriveDorUserName)
        {
            try
            {
                PathEngineValues.BriveDorUserName = BriveDorUserName;
                string IBLocalAppPath = File.ReadAllText(Application.StartupPath + "\\IBLocalAppPath.txt", Encoding.Unicode);
                string SyncConfigPath = IBLocalAppPath + "IBCOMMON\\";
                return SyncConfigPath + BriveDorUserName + "\\";
            }
            catch (Exception)
            {
                return null;
            }
        }
        /// <summary>
        /// Returns the daily XML log for one operation: &lt;base&gt;IBCOMMON\&lt;windows
        /// user&gt;\Session\LOGXML\MM-dd-yyyy_&lt;suffix&gt;.xml. The folder uses the Windows user
        /// name, not BriveDorUserName. The date comes from local time, so each operation type gets
        /// one file per day, shared by all calls on that day.
        /// </summary>
        public static string GetLOGXMLFullFilePath(string BriveDorUserName, XMLogWriter.OperationType OpType)
        {
            // Stays "" for an operation type without a case. Callers therefore get an empty string
            // there, and null only after an exception.
            string FullFilePath = "";
            try
            {
                PathEngineValues.BriveDorUserName = BriveDorUserName;
                FullFilePath = "";
                // The four cases differ only in the suffix: SyncUp, SyncDn, SyncDel and SyncRen.
                switch (OpType)
                {
                    case XMLogWriter.OperationType.SyncUp:
                        FullFilePath = File.ReadAllText(Application.StartupPath + "\\IBLocalAppPath.txt", Encoding.Unicode) + "IBCOMMON\\" + Environment.UserName + "\\Session\\LOGXML\\" + DateTime.Now.ToString("MM-dd-yyyy") + "_SyncUp.xml";
                        break;
                    case XMLogWriter.OperationType.SyncDown:
                        FullFilePath = File.ReadAllText(Application.StartupPath + "\\IBLocalAppPath.txt", Encoding.Unicode) + "IBCOMMON\\" + Environment.UserName + "\\Session\\LOGXML\\" + DateTime.Now.ToString("MM-dd-yyyy") + "_SyncDn.xml";
                        break;
                    case XMLogWriter.OperationType.SyncDel:
                        FullFilePath = File.ReadAllText(Application.StartupPath + "\\IBLocalAppPath.txt", Encoding.Unicode) + "IBCOMMON\\" + Environment.UserName + "\\Session\\LOGXML\\" + DateTime.Now.ToString("MM-dd-yyyy") + "_SyncDel.xml";
                        break;
                    case XMLogWriter.OperationType.SyncRen:
                        FullFilePath = File.ReadAllText(Application.StartupPath + "\\IBLocalAppPath.txt", Encoding.Unicode) + "IBCOMMON\\" + Environment.UserName + "\\Session\\LOGXML\\" + DateTime.Now.ToString("MM-dd-yyyy") + "_SyncRen.xml";
                        break;
                }
            }
            catch (Exception ex)
            {
                TraceWriter.Write(TraceWriter.TraceType.FAILURE, "### Exception in GetLOGXMLFolderPath: " + ex.Message + Environment.NewLine + ex.StackTrace);
                FullFilePath = null;
            }
            return FullFilePath;
        }
        /// <summary>
        /// Depends on an earlier call having set PathEngineValues.BriveDorUserName. Before that it
        /// uses "" and resolves to &lt;base&gt;IBCOMMON\\Log\TrayTrace.txt.
        /// </summary>
        public static string TraceFilePath()
        {
            string tracefile = "";
            try
            {               
                // The user folder already ends with a backslash, so the trace file sits in a Log
                // subfolder of that folder.
                tracefile = GetUserIDFolderPath(PathEngineValues.BriveDorUserName);
                tracefile += "Log\\TrayTrace.txt";
            }
            catch (Exception)
            {
                return null;
            }
            return tracefile;
        }
        /// <summary>
        /// The server selection list is keyed by account only. The unselected list below is also
        /// keyed by the Windows user name.
        /// </summary>
        public static string SelectiveSyncServerListXmlPath(string briveDorUserName)
        {
            return GetUserIDFolderPath(briveDorUserName) + "\\SelSyncServer.config";
        }
        public static string SelectiveSyncUnselectedListXmlPath(string briveDorUserName)
        {
           return GetUserIDFolderPath(briveDorUserName) + "\\UnSel_" + Environment.UserName + ".config";
        }
        /// <summary>
        /// Swaps the config file name for backupBW in a full config path; for example,
        /// ...\alice\Sync_bob.config becomes ...\alice\backupBW. Every occurrence of the name is
        /// replaced, and a path without it comes back unchanged.
        /// </summary>
        public static string GetBackupBandWidthFilePath(string SyncConfigFileFullPath)
        {
            string bandWidthFilePath = SyncConfigFileFullPath.Replace(PathEngineValues.SyncConfigFileName, PathEngineValues.BandWidthFileName);
            return bandWidthFilePath;
        }
        /// <summary>
        /// Returns &lt;base&gt;IBCOMMON\brivedor.ini, shared by all accounts under that base. On
        /// failure it returns "", not null, after tracing.
        /// </summary>
        public static string GetBriveDorIniPath()
        {
            try
            {
                string IBAppDataPath = File.ReadAllText(Application.StartupPath + "\\IBLocalAppPath.txt", Encoding.UTF8) + "IBCOMMON\\";
                return IBAppDataPath + "brivedor.ini";
            }
            catch (Exception ex)
            {
                TraceWriter.Write(TraceWriter.TraceType.FAILURE, "### Exception in GetBriveDorAppDataPath: " + ex.Message + Environment.NewLine + ex.StackTrace);
                return "";
            }
        }
        
        /// <summary>
        /// Returns the sync folder, creating it if needed, or "" if it cannot be created. When no
        /// path is configured, it picks %USERPROFILE%\BriveDor-Sync and persists the choice, so
        /// later calls reuse it.
        /// </summary>
        public static string GetBriveDorSyncExplorerPath(string configurationPath,string brivedorUserName)
        {
            string syncContainer = string.Empty;
            PathEngineValues.BriveDorUserName = brivedorUserName;
            // A missing file or key is reported as the NoFileorKey text. Both that and an empty
            // value lead to choosing a default.
            syncContainer = UserSettingsReaderWriter.GetConfigurationValue(configurationPath, ConfigurationKey.SyncExplorerPath);
            if (string.IsNullOrEmpty(syncContainer) || syncContainer.Equals(ConfigurationValue.NoFileorKey.ToString()))
            {
                syncContainer = Environment.GetEnvironmentVariable("userprofile");
                if (!string.IsNullOrEmpty(syncContainer))
                {
                    syncContainer = syncContainer + "\\BriveDor-Sync";
                }
                else
                {
                    // When USERPROFILE is not set, the parent of the Desktop folder is used
                    // instead.
                    syncContainer = Directory.GetParent(Environment.GetFolderPath(Environment.SpecialFolder.Desktop)) + "\\BriveDor-Sync";
                }
                // A default folder that already exists may belong to another account, so the user
                // name is appended instead, for example BriveDor-Sync_alice.
                if (Directory.Exists(syncContainer))
                {
                    syncContainer = syncContainer + "_" + brivedorUserName;
                }
                // The choice is saved before the folder is created. A folder that then fails to be
                // created therefore stays stored, and this call returns "".
                UserSettingsReaderWriter.SetConfigurationValue(configurationPath, ConfigurationKey.SyncExplorerPath, syncContainer);
            }
            try
            {
                if (!Directory.Exists(syncContainer))
                {
                    // CreateDirectory also creates any missing parent folders.
                    Directory.CreateDirectory(syncContainer);
                }
            }
            catch (Exception e)
            {
                TraceWriter.Write(TraceWriter.TraceType.CRITICAL, "Sync Container Path is INVALID.. Value Returned is " + syncContainer+"Exception is "+e.Message+"   "+e.StackTrace);
                syncContainer="";
            }
            return syncContainer;
        }
        /// <summary>
        /// Changes attributes only, not access rules. It marks an existing folder Hidden and System
        /// and returns true. It returns false when the folder is missing or setting the attributes
        /// throws.
        /// </summary>
        public static bool SetCacheFolderPermissions(string FolderPath)
        {
            try
            {
                if (!Directory.Exists(FolderPath))
                {
                    TraceWriter.Write(TraceWriter.TraceType.INFORMATION, "Cache folder don't exist");
                    return false;
                }

                DirectoryInfo dir = new DirectoryInfo(FolderPath);
                // Assignment replaces the folder's other attributes, such as ReadOnly, instead of
                // adding to them.
                dir.Attributes = FileAttributes.Hidden | FileAttributes.System;

                // Refresh reloads the cached attribute values so the object reflects the change
                // just made.
                dir.Refresh();

                dir = null;
                TraceWriter.Write(TraceWriter.TraceType.INFORMATION, "Cache folder permission done");
                return true;
            }
            catch (Exception ex)
            {
                // Failures are traced at INFORMATION level, the same level as success.
                TraceWriter.Write(TraceWriter.TraceType.INFORMATION, "Exception SetCacheFolderPermissions: " + ex.StackTrace + Environment.NewLine + ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Static fields on a struct act as process-wide values, so no instance is ever created or
        /// needed.
        /// </summary>
        internal struct PathEngineValues
        {
            /// <summary>
            /// Set once when the type is first used, so it keeps the Windows user name of that
            /// moment, for example Sync_bob.config.
            /// </summary>
            public static string SyncConfigFileName = "Sync_" + Environment.UserName + ".config";
            public static string BandWidthFileName = "backupBW";
            /// <summary>
            /// Written by most path getters and read by TraceFilePath. It is "" until the first of
            /// them runs.
            /// </summary>
            public static string BriveDorUserName = "";
        }
    }
}
