/*
 * Lists a server's storage groups and databases through two native 64-bit DLLs and the Windows
 * profile-string API, and backs the chosen groups up to a local folder. Control usually enters at
 * EXchangetoLocaldisk. It calls FillExchangeTreeview, which calls IsExchange, loads the native
 * library and stores the server and annotation names in static fields. It then groups the entries
 * of exEnumbackupitems by storage group and calls DoExchangeBack once per group. DoExchangeBack
 * and RetDatabaseList read those static fields, so FillExchangeTreeview must succeed first. Most
 * methods catch their own exceptions, log them through WriteTrace and return a failure value
 * instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace WindowsApplication1
{
    static partial class Module1
    {
        public static string sSessionFileName;

        public static string sExchBackupDest;

        public static bool OPER_ABORT;

        /// <summary>
        /// Prefix for the trace file, the tree-info INI and the IBCOMMON folder; it is joined
        /// without a separator in most places, so it must end with a backslash.
        /// </summary>
        public static string sInstallPath;

        /// <summary>
        /// Prefix for IBWINIDRIVE.INI, whose ELMERAIDRIVE/ExchVersion value picks the version
        /// number passed to the native backup; like sInstallPath it needs a trailing backslash.
        /// </summary>
        public static string sCommonPath;

        /// <summary>
        /// This and the next three names are passed as bare file names, with no directory, to every
        /// DOBACKUP call in DoExchangeBack.
        /// </summary>
        private const string sTraceFileName = "ExchAPIBackupTrace.txt";

        private const string sLogFileName = "ExchAPIBackupLog.txt";

        private const string sErrorFileName = "ExchAPIErrorLog.txt";

        private const string sStatusFileName = "ExchBackupStatus.txt";

        /// <summary>
        /// Set by IsExchange to the value returned by IsExchangeInstalled, or 0 on failure;
        /// FillExchangeTreeview only enumerates when it is 1, and RetDatabaseList does nothing when
        /// it is 0.
        /// </summary>
        private static long sExchangeVersion;

        /// <summary>
        /// Holds the '#'-terminated database list of the storage group being processed, such as
        /// "DB1#DB2#". EXchangetoLocaldisk resets it for each group and builds it up again.
        /// </summary>
        private static string sDatabaseName;

        private static string sBackupDestPath;

        private static bool bBkupstatus;

        /// <summary>
        /// Filled by FillExchangeTreeview from GetServerName and cleared at the start of each call;
        /// DoExchangeBack refuses to back up only when this and the annotation name are both empty.
        /// </summary>
        private static string sExchangeServerName;

        /// <summary>
        /// Set to the trimmed registered-application entry that matches the fixed store name in
        /// FillExchangeTreeview; RetDatabaseList passes it by reference to the native call.
        /// </summary>
        private static string sExchangeAnnotationName;

        private static string sJobname;

        private const long MAX_COMPUTERNAME = 15L;

        private const int MAX_PATH = 260;

        /// <summary>
        /// VBByRefStr lets the native function write its result into the passed string, so every
        /// caller of these imports must pass a string already sized to hold the answer.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32", EntryPoint = "GetSystemDirectoryA", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, SetLastError = true)]
        public static extern long GetSystemDirectory([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VBByRefStr)] ref string lpBuffer, long nSize);

        [System.Runtime.InteropServices.DllImport("kernel32", EntryPoint = "WritePrivateProfileStringA", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, SetLastError = true)]
        public static extern long WritePrivateProfileString([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VBByRefStr)] ref string lpApplicationName, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VBByRefStr)] ref string lpKeyName, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VBByRefStr)] ref string lpString, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VBByRefStr)] ref string lpFileName);

        /// <summary>
        /// Returns the number of characters copied into lpReturnedString; Trf_ReadProfile uses that
        /// count to cut the space-filled buffer down to the value.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32", EntryPoint = "GetPrivateProfileStringA", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, SetLastError = true)]
        public static extern long GetPrivateProfileString([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VBByRefStr)] ref string lpApplicationName, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VBByRefStr)] ref string lpKeyName, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VBByRefStr)] ref string lpDefault, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VBByRefStr)] ref string lpReturnedString, long nSize, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VBByRefStr)] ref string lpFileName);

        [System.Runtime.InteropServices.DllImport("kernel32", EntryPoint = "GetShortPathNameA", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, SetLastError = true)]
        public static extern long GetShortPathName([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VBByRefStr)] ref string lpszLongPath, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.VBByRefStr)] ref string lpszShortPath, long cchBuffer);

        [System.Runtime.InteropServices.DllImport("kernel32", EntryPoint = "Sleep", ExactSpelling = true, CharSet = System.Runtime.InteropServices.CharSet.Ansi, SetLastError = true)]
        public static extern void Sleep(long dwMilliseconds);

        [DllImport("kernel32", EntryPoint = "GetComputerNameA", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern long GetComputerName([MarshalAs(UnmanagedType.VBByRefStr)] ref string lpBuffer, long nSize);

        [DllImport("ExchangeAPI64.dll", EntryPoint = "IsExchangeInstalled", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern long IsExchangeInstalled();

        [DllImport("ExchangeAPI64.dll", EntryPoint = "FreeExchangeDll", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern bool FreeExchangeDll();

        [DllImport("ExchangeAPI64.dll", EntryPoint = "SetPrivilegeBkp", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern bool SetPrivilegeBkp();

        [DllImport("ExchangeAPI64.dll", EntryPoint = "ReleasePrivilege", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern bool ReleasePrivilege();

        /// <summary>
        /// The name is written into the same string the caller passed in, so FillExchangeTreeview
        /// passes a 600-space string and reads it back; the code treats any nonzero return as an
        /// error.
        /// </summary>
        [DllImport("ExchangeAPI64.dll", EntryPoint = "GetServerName", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern long GetServerName([MarshalAs(UnmanagedType.LPWStr)] string wszServername);

        [DllImport("ExchangeAPI64.dll", EntryPoint = "GetBackupRestoreRegistered", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern long GetBackupRestoreRegistered([MarshalAs(UnmanagedType.VBByRefStr)] ref string wszServername, [MarshalAs(UnmanagedType.LPWStr)] string wszRegisterApps);

        [DllImport("ExchangeAPI64.dll", EntryPoint = "GetInstanceNames", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern long GetInstanceNames([MarshalAs(UnmanagedType.VBByRefStr)] ref string wszServername, [MarshalAs(UnmanagedType.VBByRefStr)] ref string wszAnnotation, [MarshalAs(UnmanagedType.LPWStr)] string wszInstancenames);

        [DllImport("ExchangeAPI64.dll", EntryPoint = "GetDatabaseDisplaynames", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern long GetDatabaseDisplaynames([MarshalAs(UnmanagedType.VBByRefStr)] ref string wszServername, [MarshalAs(UnmanagedType.VBByRefStr)] ref string wszAnnotation, [MarshalAs(UnmanagedType.VBByRefStr)] ref string wszInstancenames, [MarshalAs(UnmanagedType.LPWStr)] string wszDatabasename);

        /// <summary>
        /// The return code decides the outcome in EXchangetoLocaldisk: 0 logs success, -1 counts a
        /// failure, 2 stops with status 2, and -3 stops with status 4 after logging insufficient
        /// disk space.
        /// </summary>
        [DllImport("ExchangeAPI64.dll", EntryPoint = "DoBackup", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern long DOBACKUP([MarshalAs(UnmanagedType.VBByRefStr)] ref string sServerName, [MarshalAs(UnmanagedType.VBByRefStr)] ref string sAnnotationName, [MarshalAs(UnmanagedType.VBByRefStr)] ref string InstName, [MarshalAs(UnmanagedType.VBByRefStr)] ref string dbname, [MarshalAs(UnmanagedType.VBByRefStr)] ref string BkpPath, [MarshalAs(UnmanagedType.VBByRefStr)] ref string cTraceFile, [MarshalAs(UnmanagedType.VBByRefStr)] ref string cLogFile, [MarshalAs(UnmanagedType.VBByRefStr)] ref string cErrorLogFile, [MarshalAs(UnmanagedType.VBByRefStr)] ref string cStatusFile, long nExchVersionNum);

        [DllImport("ExchangeAPI64.dll", EntryPoint = "CopyINIFileToBkpSet", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern bool CopyINIFileToBkpSet([MarshalAs(UnmanagedType.VBByRefStr)] ref string BkpPath);

        [DllImport("ExchangeAPI64.dll", EntryPoint = "CreateBkpINIFile", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern bool CreateBkpINIFile();

        [DllImport("ExchangeAPI64.dll", EntryPoint = "LoadExchangeDll", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern bool LoadExchangeDll();

        [DllImport("ExchangeAPI64.dll", EntryPoint = "GetExchServerVersion", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern long GetExchServerVersion();

        [DllImport("ExchangeAPI64.dll", EntryPoint = "GetExchServPackVersion", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern long GetExchServPackVersion();

        /// <summary>
        /// Restore-side entry points come from the separate ExchangeRestore64.dll and take a
        /// restore path, an INI path and the same version number the backup side uses.
        /// </summary>
        [DllImport("ExchangeRestore64.dll", EntryPoint = "Restore", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool ExchangeRestore([MarshalAs(UnmanagedType.VBByRefStr)] ref string sTempRestorePath, [MarshalAs(UnmanagedType.VBByRefStr)] ref string sBackupINIFilePath, long nExchVersionNum);

        [DllImport("ExchangeRestore64.dll", EntryPoint = "IsExchangeInstalledRest", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern long IsExchangeInstalledRest();

        [DllImport("ExchangeRestore64.dll", EntryPoint = "IsExchangeInstalledRest", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern long IsExchangeInstalledRest1();

        [DllImport("ExchangeRestore64.dll", EntryPoint = "FreeExchangeDllRest", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool FreeExchangeDllRest();

        [DllImport("ExchangeRestore64.dll", EntryPoint = "SetPrivilegeRst", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool SetPrivilegeRst();

        [DllImport("ExchangeRestore64.dll", EntryPoint = "LoadExchangeDllRest", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool LoadExchangeDllRest();

        [DllImport("ExchangeRestore64.dll", EntryPoint = "ReleasePrivilegeRst", ExactSpelling = true, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern bool ReleasePrivilegeRst();
        /// <summary>
        /// The items to back up, one path string per entry, read with 1-based indexes.
        /// EXchangetoLocaldisk parses each entry and groups the entries by the third
        /// backslash-separated segment left after dropping the first two characters.
        /// </summary>
        public static Microsoft.VisualBasic.Collection exEnumbackupitems = new Microsoft.VisualBasic.Collection();

        /// <summary>
        /// Returns IsExchangeInstalled's value unchanged and copies it into sExchangeVersion, which
        /// is 0 when nothing is installed or the native call throws. FillExchangeTreeview only goes
        /// on to enumerate when the value is exactly 1.
        /// </summary>
        public static long IsExchange()
        {
            Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
            long result;

            try
            {
                long installedVersion = IsExchangeInstalled();
                result = installedVersion;
                // Reset first so a stale value from an earlier call never remains when the native
                // call returns 0.
                sExchangeVersion = 0;

                if (installedVersion != 0)
                {
                    sExchangeVersion = installedVersion;
                }
            }
            catch (Exception ex)
            {
                Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(ex);
                // A failed call, for example when the DLL cannot be loaded, is reported as 0, the
                // same as "not installed", and callers cannot tell the two apart.
                result = 0;
                sExchangeVersion = 0;
                WriteTrace(" Error in IsExchange, Reason : " + Microsoft.VisualBasic.CompilerServices.Conversions.ToString(Microsoft.VisualBasic.Information.Err().Number) + "  " + Microsoft.VisualBasic.Information.Err().Description);
                Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
            }

            return result;
        }

        /// <summary>
        /// Returns the native DOBACKUP code, or -1 when no server or annotation is known or an
        /// exception occurs. sDatabaseName here is the parameter, a '#'-joined list, and it hides
        /// the static field of the same name. bRelease is not read.
        /// </summary>
        public static long DoExchangeBack(string sStorageGp, string sDatabaseName, string sBkupPath, bool bRelease = false)
        {
            Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
            long result;

            try
            {
                // The guard below fails only when both the server name and the annotation name are
                // empty. A server name with an empty annotation still reaches DOBACKUP.
                result = 0;

                // If there is an Exchange Device, then perform the backup
                if (!(string.IsNullOrEmpty(sExchangeServerName) & string.IsNullOrEmpty(sExchangeAnnotationName)))
                {
                    // Read again on every call, so a change to the INI takes effect for the next
                    // group. An empty or blank value becomes 0; a non-numeric value makes ToLong
                    // throw and the call returns -1.
                    string versionText = Trf_ReadProfile(sCommonPath + "IBWINIDRIVE.INI", "ELMERAIDRIVE", "ExchVersion");
                    long exchVersion;

                    if (Microsoft.VisualBasic.Strings.Trim(versionText) != "")
                    {
                        exchVersion = Microsoft.VisualBasic.CompilerServices.Conversions.ToLong(versionText);
                    }
                    else
                    {
                        exchVersion = 0;
                    }

                    string serverName = Microsoft.VisualBasic.Strings.Trim(sExchangeServerName);
                    string annotationName = Microsoft.VisualBasic.Strings.Trim(sExchangeAnnotationName);
                    string traceFile = sTraceFileName;
                    string logFile = sLogFileName;
                    string errorFile = sErrorFileName;
                    string statusFile = sStatusFileName;

                    // Only the value 2007 is passed through as the version number; any other
                    // value, including numbers read from the INI, is sent as 0.
                    if (exchVersion == 2007)
                    {
                        result = DOBACKUP(ref serverName, ref annotationName, ref sStorageGp, ref sDatabaseName, ref sBkupPath, ref traceFile, ref logFile, ref errorFile, ref statusFile, exchVersion);
                    }
                    else
                    {
                        result = DOBACKUP(ref serverName, ref annotationName, ref sStorageGp, ref sDatabaseName, ref sBkupPath, ref traceFile, ref logFile, ref errorFile, ref statusFile, 0);
                    }
                }
                else
                {
                    // -1 is the same code DOBACKUP failures use, so EXchangetoLocaldisk counts a
                    // missing server or annotation as a failed group.
                    result = -1;
                }
            }
            catch (Exception ex)
            {
                Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(ex);
                result = -1;
                WriteTrace(" Error in DoExchangeBack , Reason : " + Microsoft.VisualBasic.CompilerServices.Conversions.ToString(Microsoft.VisualBasic.Information.Err().Number) + "  " + Microsoft.VisualBasic.Information.Err().Description);
                Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
            }

            return result;
        }

        /// <summary>
        /// Copies the backup INI into the backup folder through the native call once all groups are
        /// processed; a false return or an exception both yield false and a trace line.
        /// </summary>
        public static bool ExchCopyINIToBkpSet(string sBkupPath)
        {
            Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
            bool result;

            try
            {
                result = true;

                if (!CopyINIFileToBkpSet(ref sBkupPath))
                {
                    WriteTrace("Error in CopyINIFileToBkpSet : False");
                    result = false;
                }
            }
            catch (Exception ex)
            {
                Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(ex);
                result = false;
                WriteTrace("Error in ExchCopyINIToBkpSet Reason: " + Microsoft.VisualBasic.CompilerServices.Conversions.ToString(Microsoft.VisualBasic.Information.Err().Number) + "  " + Microsoft.VisualBasic.Information.Err().Description);
                Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
            }

            return result;
        }

        /// <summary>
        /// Asks the native library to create the backup INI; EXchangetoLocaldisk calls this before
        /// any group is backed up and stops with status 0 if it fails, so ExchCopyINIToBkpSet later
        /// has a file to copy.
        /// </summary>
        public static bool ExchCreateBkpINI()
        {
            Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
            bool result;

            try
            {
                result = true;

                if (!CreateBkpINIFile())
                {
                    result = false;
                    WriteTrace("Error in CreateBkpINIFile Reason: " + Microsoft.VisualBasic.CompilerServices.Conversions.ToString(Microsoft.VisualBasic.Information.Err().Number) + "  " + Microsoft.VisualBasic.Information.Err().Description);
                }
            }
            catch (Exception ex)
            {
                Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(ex);
                result = false;
                WriteTrace("Error in ExchCreateBkpINI Reason: " + Microsoft.VisualBasic.CompilerServices.Conversions.ToString(Microsoft.VisualBasic.Information.Err().Number) + "  " + Microsoft.VisualBasic.Information.Err().Description);
                Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
            }

            return result;
        }

        /// <summary>
        /// Frees the native library and releases the backup privilege that FillExchangeTreeview and
        /// RetDatabaseList acquire. The two return values are ignored, so the result is false only
        /// when a call throws.
        /// </summary>
        public static bool ExchBkpReleaseDLL()
        {
            Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
            bool result;

            try
            {
                result = true;
                FreeExchangeDll();
                ReleasePrivilege();
            }
            catch (Exception ex)
            {
                Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(ex);
                result = false;
                WriteTrace("Error in ExchBkpReleaseDLL Reason: " + Microsoft.VisualBasic.CompilerServices.Conversions.ToString(Microsoft.VisualBasic.Information.Err().Number) + "  " + Microsoft.VisualBasic.Information.Err().Description);
                Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
            }

            return result;
        }

        /// <summary>
        /// Fills sExchangeServerName and sExchangeAnnotationName and, when the command line starts
        /// with "0", writes server, annotation, instance and database lists to ExchTreeInfo.ini.
        /// The steps run in order: check installation, set the privilege, load the DLL, get the
        /// server name, then get the registered applications, instances and databases.
        /// </summary>
        public static bool FillExchangeTreeview()
        {
            Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
            bool result;

            try
            {
                string treeInfoFile = sInstallPath + "ExchTreeInfo.ini";
                result = true;
                // Cleared before any check so an early return leaves both names empty, which makes
                // DoExchangeBack return -1 rather than use names from an earlier run.
                sExchangeServerName = "";
                sExchangeAnnotationName = "";

                if (IsExchange() == 0)
                {
                    WriteTrace("Unable to retrieve the information from Exchange Server.\r\nPlease check if exchange server is running.");
                    return false;
                }

                long exchangeVersion = sExchangeVersion;
                // The native calls write into these strings, so they are pre-sized; each result is
                // later cut at its first carriage return or null by StripNull.
                string serverName = new string(' ', 600);
                string registeredApps = new string(' ', 3000);
                string registeredServer = new string('\0', 3000);

                // The privilege is set and the library loaded before any query. A failure here
                // returns false, which EXchangetoLocaldisk logs and treats as an overall status of
                // 0.
                if (!SetPrivilegeBkp())
                {
                    WriteTrace("Error in SetPrivilegeBkp Reason : " + Microsoft.VisualBasic.CompilerServices.Conversions.ToString(Microsoft.VisualBasic.Information.Err().Number) + "  " + Microsoft.VisualBasic.Information.Err().Description);
                    return false;
                }

                if (!LoadExchangeDll())
                {
                    WriteTrace("Error in LoadExchangeDll Reason : " + Microsoft.VisualBasic.CompilerServices.Conversions.ToString(Microsoft.VisualBasic.Information.Err().Number) + "  " + Microsoft.VisualBasic.Information.Err().Description);
                    return false;
                }

                // Any installed value other than 1 returns true with the server and annotation
                // names still empty, so the backup loop runs but every DoExchangeBack call returns
                // -1.
                if (exchangeVersion != 1)
                {
                    return result;
                }

                if (GetServerName(serverName) != 0)
                {
                    WriteTrace("Error in GetServerName Reason : " + Microsoft.VisualBasic.CompilerServices.Conversions.ToString(Microsoft.VisualBasic.Information.Err().Number) + "  " + Microsoft.VisualBasic.Information.Err().Description);
                    return false;
                }

                serverName = StripNull(serverName);
                string section = "IBEXCHINFO";
                string key = Microsoft.VisualBasic.Strings.Trim("EXCHServer");
                string value = Microsoft.VisualBasic.Strings.Trim(serverName);
                // The server name is written to the [IBEXCHINFO] section of ExchTreeInfo.ini
                // whatever the command line says; only the later writes depend on writeInfo.
                WritePrivateProfileString(ref section, ref key, ref value, ref treeInfoFile);
                sExchangeServerName = Microsoft.VisualBasic.Strings.Trim(serverName);

                if (GetBackupRestoreRegistered(ref registeredServer, registeredApps) != 0)
                {
                    WriteTrace("Error in GetBackupRestoreRegistered Reason : " + Microsoft.VisualBasic.CompilerServices.Conversions.ToString(Microsoft.VisualBasic.Information.Err().Number) + "  " + Microsoft.VisualBasic.Information.Err().Description);
                    return false;
                }

                // Interaction.Command returns the program's command-line arguments; only a line
                // whose trimmed text begins with "0" turns on the extra INI writes below.
                bool writeInfo = Microsoft.VisualBasic.Interaction.Command().Trim().StartsWith("0", StringComparison.Ordinal);

                if (writeInfo)
                {
                    section = "IBEXCHINFO";
                    key = Microsoft.VisualBasic.Strings.Trim("EXCHAnnotName");
                    value = Microsoft.VisualBasic.Strings.Trim(registeredApps);
                    WritePrivateProfileString(ref section, ref key, ref value, ref treeInfoFile);
                }

                // The registered-application list is '#'-separated after StripNull cuts it at the
                // first carriage return or null.
                string[] annotations = StripNull(registeredApps).Split('#');

                // The last split element is never visited. For a list ending in '#', such as
                // "A#B#", that element is the empty tail, and indexes 0 and 1 cover A and B.
                for (int annotationIndex = 0; annotationIndex <= annotations.Length - 2; annotationIndex++)
                {
                    // Only the entry equal to the fixed store name, ignoring case and surrounding
                    // spaces, is enumerated; every other registered application is skipped.
                    if (Microsoft.VisualBasic.Strings.UCase(Microsoft.VisualBasic.Strings.Trim(annotations[annotationIndex])) != Microsoft.VisualBasic.Strings.UCase("Microsoft Information Store"))
                    {
                        continue;
                    }

                    // If the list held the store name more than once, the last match would win
                    // here.
                    sExchangeAnnotationName = Microsoft.VisualBasic.Strings.Trim(annotations[annotationIndex]);
                    string instanceNames = new string(' ', 3000);

                    // The untrimmed array element is passed by reference, so the native call
                    // receives the annotation exactly as the split produced it.
                    if (GetInstanceNames(ref serverName, ref annotations[annotationIndex], instanceNames) != 0)
                    {
                        WriteTrace("Error in GetInstanceNames Reason : " + Microsoft.VisualBasic.CompilerServices.Conversions.ToString(Microsoft.VisualBasic.Information.Err().Number) + "  " + Microsoft.VisualBasic.Information.Err().Description);
                        return false;
                    }

                    if (writeInfo)
                    {
                        section = "IBEXCHINFO";
                        key = Microsoft.VisualBasic.Strings.Trim("EXCHInstanceNames");
                        value = Microsoft.VisualBasic.Strings.Trim(instanceNames);
                        WritePrivateProfileString(ref section, ref key, ref value, ref treeInfoFile);
                    }

                    string[] instances = StripNull(instanceNames).Split('#');

                    // As with annotations, the final element after the trailing '#' is skipped;
                    // instances whose database query fails are skipped silently.
                    for (int instanceIndex = 0; instanceIndex <= instances.Length - 2; instanceIndex++)
                    {
                        string databaseNames = new string(' ', 3000);

                        if (GetDatabaseDisplaynames(ref serverName, ref annotations[annotationIndex], ref instances[instanceIndex], databaseNames) == 0)
                        {
                            if (writeInfo)
                            {
                                key = Microsoft.VisualBasic.Strings.Trim("EXCHDatabaseNames");
                                value = Microsoft.VisualBasic.Strings.Trim(databaseNames);
                                // Each instance name becomes its own INI section, holding that
                                // instance's database list under EXCHDatabaseNames.
                                WritePrivateProfileString(ref instances[instanceIndex], ref key, ref value, ref treeInfoFile);
                            }

                            result = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(ex);
                result = false;
                WriteTrace(" Error in FillExchangeTreeview , Reason : " + Microsoft.VisualBasic.CompilerServices.Conversions.ToString(Microsoft.VisualBasic.Information.Err().Number) + "  " + Microsoft.VisualBasic.Information.Err().Description);
                Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
            }

            return result;
        }

        /// <summary>
        /// Copies every storage group named in exEnumbackupitems into
        /// &lt;dest&gt;\BriveDorExchBackupset\ and calls the native backup once for each group.
        /// </summary>
        public static long EXchangetoLocaldisk(string sDestPath)
        {
            // Overall status returned: 1 normally, 2 after a cancel or a DOBACKUP code of 2, 4 on
            // insufficient disk space, and 0 when the tree lookup or INI creation fails or an
            // exception occurs.
            long backupResult = 0;
            // Names of storage groups already backed up, so later items of the same group are not
            // backed up a second time.
            Microsoft.VisualBasic.Collection processedGroups = new Microsoft.VisualBasic.Collection();
            Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
            long status;

            try
            {
                if (!sDestPath.EndsWith(@"\"))
                {
                    sDestPath = sDestPath + @"\";
                }

                status = 1;
                bool skipDatabaseList = false;

                // FillExchangeTreeview must succeed first because it sets the server and
                // annotation names that DoExchangeBack and RetDatabaseList pass to the native
                // calls.
                if (!FillExchangeTreeview())
                {
                    Opt_WriteInto_TransferLog("Failed to continue the Exchange server backup Reason: Failed to retrieve the Exchange FillExchangeTreeview list.", 0);
                    return 0;
                }

                if (Microsoft.VisualBasic.Strings.Right(sDestPath, 1) != @"\")
                {
                    sDestPath = sDestPath + @"\";
                }

                // Any earlier backup set folder is deleted with everything in it and then created
                // again, so each run starts from an empty BriveDorExchBackupset.
                if (Directory.Exists(Microsoft.VisualBasic.Strings.Trim(sDestPath) + "BriveDorExchBackupset"))
                {
                    Directory.Delete(Microsoft.VisualBasic.Strings.Trim(sDestPath + "BriveDorExchBackupset"), true);
                }

                if (!Directory.Exists(Microsoft.VisualBasic.Strings.Trim(sDestPath) + "BriveDorExchBackupset"))
                {
                    Directory.CreateDirectory(Microsoft.VisualBasic.Strings.Trim(sDestPath + "BriveDorExchBackupset"));
                }
                // From here on sDestPath points inside the backup set folder, and that path is
                // what DOBACKUP and ExchCopyINIToBkpSet receive.
                sDestPath = Microsoft.VisualBasic.Strings.Trim(sDestPath) + @"BriveDorExchBackupset\";

                // The backup INI is created before the group loop; without it the method returns 0
                // and no group is backed up.
                if (!ExchCreateBkpINI())
                {
                    WriteTrace("Error in calling ExchCreateBkpINI in EXchangetoLocaldisk : False");
                    Opt_WriteInto_TransferLog("Error in calling ExchCreateBkpINI in EXchangetoLocaldisk : False", 0);
                    return 0;
                }

                // Per-database mount status is read from this file, in sections named "Status
                // <group>" keyed by database name.
                string systemPathFile = sInstallPath + @"\IBCOMMON\ExchSystemPath.ini";
                int failedCount = 0;
                int itemCount = exEnumbackupitems.Count;

                // Each item is visited in order, but the whole group is backed up when its first
                // item is reached; later items of that group are recognised and skipped.
                for (int itemIndex = 1; itemIndex <= itemCount; itemIndex++)
                {
                    bool alreadyProcessed = false;
                    int processedCount = processedGroups.Count;

                    // An item counts as processed when any one of its backslash-separated segments
                    // equals a stored group name; the scan stops at the first match.
                    for (int groupIndex = 1; groupIndex <= processedCount && !alreadyProcessed; groupIndex++)
                    {
                        string[] itemPathParts = Microsoft.VisualBasic.Strings.Split(Microsoft.VisualBasic.CompilerServices.Conversions.ToString(exEnumbackupitems[itemIndex]), @"\", -1, Microsoft.VisualBasic.CompareMethod.Binary);

                        if (itemPathParts.Length - 1 > 0)
                        {
                            for (int partIndex = 0; partIndex < itemPathParts.Length; partIndex++)
                            {
                                // This comparison is case-sensitive (binary), while the group
                                // match inside the inner loop ignores case, so an item whose group
                                // differs only in case from a processed one is not recognised
                                // here.
                                if (Microsoft.VisualBasic.Strings.Trim(itemPathParts[partIndex]) != "" & Microsoft.VisualBasic.Strings.Trim(Microsoft.VisualBasic.CompilerServices.Conversions.ToString(processedGroups[groupIndex])) != "" && Microsoft.VisualBasic.CompilerServices.Operators.ConditionalCompareObjectEqual(itemPathParts[partIndex], processedGroups[groupIndex], false))
                                {
                                    alreadyProcessed = true;
                                    break;
                                }
                            }
                        }
                    }

                    // When CheckForCancel returns true the status becomes 2 and the item is
                    // skipped; the loop does not break, so each remaining item is checked again.
                    if (CheckForCancel())
                    {
                        status = 2;
                        continue;
                    }
                    sDatabaseName = "";

                    if (alreadyProcessed)
                    {
                        continue;
                    }

                    // skipDatabaseList is set when any database of the group is reported
                    // dismounted or unavailable; it stops the fallback to the full database list.
                    skipDatabaseList = false;
                    bool groupAdded = false;
                    string groupName = "";
                    string message;

                    // Scans from the current item to the end of the list and collects every entry
                    // of the same group, so the whole group is backed up in one DOBACKUP call.
                    for (int entryIndex = itemIndex; entryIndex <= itemCount; entryIndex++)
                    {
                        // Mid drops the first two characters before splitting. For example,
                        // "X:\A\SG1\DB1" becomes "\A\SG1\DB1", which splits into "", "A", "SG1",
                        // "DB1", giving group SG1 and database DB1. Any entry with fewer than four
                        // parts throws, and the method returns 0.
                        string[] entryParts = Microsoft.VisualBasic.Strings.Split(Microsoft.VisualBasic.Strings.Mid(Microsoft.VisualBasic.CompilerServices.Conversions.ToString(exEnumbackupitems[entryIndex]), 3), @"\", -1, Microsoft.VisualBasic.CompareMethod.Binary);

                        // The first entry, which is always the current item, fixes the group name
                        // and records it as processed.
                        if (!groupAdded)
                        {
                            processedGroups.Add(entryParts[2], null, null, null);
                            groupName = entryParts[2];
                            groupAdded = true;
                        }

                        if (Microsoft.VisualBasic.Strings.UCase(groupName) != Microsoft.VisualBasic.Strings.UCase(entryParts[2]))
                        {
                            continue;
                        }

                        string versionText = Trf_ReadProfile(sCommonPath + "IBWINIDRIVE.INI", "ELMERAIDRIVE", "ExchVersion");
                        long exchVersion;

                        if (Microsoft.VisualBasic.Strings.Trim(versionText) != "")
                        {
                            exchVersion = Microsoft.VisualBasic.CompilerServices.Conversions.ToLong(versionText);
                        }
                        else
                        {
                            exchVersion = 0;
                        }

                        // The database part is trimmed; an entry with an empty database part adds
                        // a lone "#", which the check after the loop turns back into an empty
                        // list.
                        string databaseName = Microsoft.VisualBasic.Strings.Trim(entryParts[3]);

                        // For any version value other than 2007, each database is checked against
                        // the status INI first. With 2007 every database is added without a check.
                        if (exchVersion != 2007)
                        {
                            string databaseStatus = Microsoft.VisualBasic.Strings.Trim(Trf_ReadProfile(systemPathFile, "Status " + groupName, databaseName));

                            // Status "1" means the database is logged as dismounted and left out;
                            // the whole group is then not backed up unless other databases of the
                            // group reach the list.
                            if (databaseStatus == "1")
                            {
                                message = "Unable to perform the backup for the database '" + groupName + "'->'" + databaseName + "' Reason : 'Database is Dismounted'";
                                WriteTrace(message);
                                Opt_WriteInto_TransferLog(message, 0);
                                skipDatabaseList = true;
                            }
                            else if (databaseStatus == "")
                            {
                                // A missing status is only reported when the entry names a
                                // database, and it also blocks the full-list fallback. A status
                                // other than "0", "1" or empty leaves the database out without a
                                // log line.
                                if (databaseName != "")
                                {
                                    message = "Unable to perform the backup for the database of the storage group '" + groupName + "' Reason : 'Database is not available'";
                                    WriteTrace(message);
                                    Opt_WriteInto_TransferLog(message, 0);
                                    skipDatabaseList = true;
                                }
                            }
                            else if (databaseStatus == "0")
                            {
                                // Builds the '#'-terminated list. For example, "" then "DB1" gives
                                // "DB1#", and adding "DB2" gives "DB1#DB2#".
                                sDatabaseName = Microsoft.VisualBasic.Strings.Trim(Microsoft.VisualBasic.Strings.Trim(sDatabaseName) + databaseName) + "#";
                            }
                        }
                        else
                        {
                            sDatabaseName = Microsoft.VisualBasic.Strings.Trim(Microsoft.VisualBasic.Strings.Trim(sDatabaseName) + databaseName) + "#";
                        }
                    }

                    if (Microsoft.VisualBasic.Strings.Trim(sDatabaseName) == "#")
                    {
                        sDatabaseName = "";
                    }

                    // Removes any folder left for this group inside the fresh backup set before
                    // the native backup writes to it.
                    if (Directory.Exists(sDestPath + groupName + @"\"))
                    {
                        Directory.Delete(sDestPath + groupName, true);
                    }

                    // Processes pending window messages so the form stays responsive between
                    // groups.
                    Application.DoEvents();

                    // When nothing was listed, for example for an item that names only the group,
                    // and no database was flagged, the group's full database list is fetched from
                    // the server instead.
                    if (Microsoft.VisualBasic.Strings.Trim(sDatabaseName) == "" & Microsoft.VisualBasic.Strings.Trim(groupName) != "")
                    {
                        if (!skipDatabaseList)
                        {
                            sDatabaseName = RetDatabaseList(groupName);
                        }
                    }

                    if (Microsoft.VisualBasic.Strings.Trim(sDatabaseName) == "#")
                    {
                        sDatabaseName = "";
                    }

                    backupResult = -1;

                    if (Microsoft.VisualBasic.Strings.Trim(sDatabaseName) != "")
                    {
                        // Left with Len - 1 drops the trailing '#', so "DB1#DB2#" is logged as
                        // "DB1#DB2".
                        Opt_WriteInto_TransferLog("Started backup of storage group: '" + groupName + "', Database : '" + Microsoft.VisualBasic.Strings.Left(sDatabaseName, Microsoft.VisualBasic.Strings.Len(sDatabaseName) - 1) + "'.", 0);
                        backupResult = DoExchangeBack(groupName, sDatabaseName, Microsoft.VisualBasic.Strings.Trim(sDestPath), false);
                    }

                    // backupResult is set to -1 for each group, so a group that calls no backup
                    // is counted as failed rather than reporting the previous group's result.
                    if (backupResult == 0)
                    {
                        if (string.IsNullOrEmpty(sDatabaseName))
                        {
                            Opt_WriteInto_TransferLog("Successfully completed the backup of storage group: '" + groupName + "'.", 0);
                        }
                        else
                        {
                            Opt_WriteInto_TransferLog("Successfully completed the backup of storage group: '" + groupName + "', Database : '" + Microsoft.VisualBasic.Strings.Left(sDatabaseName, Microsoft.VisualBasic.Strings.Len(sDatabaseName) - 1) + "'.", 0);
                        }
                    }
                    else if (backupResult == -1)
                    {
                        // Counted once per failed group, including groups that called no backup,
                        // but a failure line is only logged when there is a database list to show.
                        failedCount = failedCount + 1;

                        if (Microsoft.VisualBasic.Strings.Len(sDatabaseName) > 1)
                        {
                            Opt_WriteInto_TransferLog("Failed to complete the backup of storage group: '" + groupName + "', Database : '" + Microsoft.VisualBasic.Strings.Left(sDatabaseName, Microsoft.VisualBasic.Strings.Len(sDatabaseName) - 1) + "'.", 0);
                        }
                    }
                    else if (backupResult == 2)
                    {
                        // A DOBACKUP code of 2 writes status "2" and stops the loop, leaving later
                        // groups unprocessed.
                        WriteExchangeBackupStatus("2");
                        status = 2;
                        break;
                    }
                    else if (backupResult == -3)
                    {
                        // Insufficient disk space at the destination stops the loop after status
                        // "4" is written, and the method returns 4.
                        Opt_WriteInto_TransferLog("Unable to continue the Exchange server backup, Reason : Insufficient disk space in " + Microsoft.VisualBasic.Strings.Trim(sDestPath), 2);
                        WriteExchangeBackupStatus("4");
                        status = 4;
                        break;
                    }
                }

                WriteTrace("Path of the Exchange Server : " + sDestPath);

                // failedCount counts groups but is compared with the number of items, so the INI
                // is copied unless that group count equals the item count. For example, three
                // items of one failed group give 1 against 3, and the copy still runs.
                if (failedCount != exEnumbackupitems.Count)
                {
                    if (!ExchCopyINIToBkpSet(sDestPath))
                    {
                        WriteTrace("Error in ExchCopyINIToBkpSet : False " + Microsoft.VisualBasic.CompilerServices.Conversions.ToString(Microsoft.VisualBasic.Information.Err().Number) + " " + Microsoft.VisualBasic.Information.Err().Description);
                        Opt_WriteInto_TransferLog("Error in ExchCopyINIToBkpSet : False " + Microsoft.VisualBasic.CompilerServices.Conversions.ToString(Microsoft.VisualBasic.Information.Err().Number) + " " + Microsoft.VisualBasic.Information.Err().Description, 0);
                    }
                }
                else
                {
                    WriteTrace("Failed to backup all the content of backupset");
                }
            }
            catch (Exception ex)
            {
                Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(ex);
                // Any exception, including a malformed item or a failed folder delete, makes the
                // result 0 whatever status was reached before.
                status = 0;
                WriteTrace("Error in ExchangetoLocaldisk Reason: " + Microsoft.VisualBasic.Information.Err().Description + "  " + Microsoft.VisualBasic.CompilerServices.Conversions.ToString(Microsoft.VisualBasic.Information.Err().Number));
                Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
            }

            return status;
        }

        /// <summary>
        /// Empties the collection by removing its first element once per original element; each
        /// removal moves the rest down, so index 1 is always valid until the end.
        /// </summary>
        public static void ClearBacksetData(Microsoft.VisualBasic.Collection backv)
        {
            Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();

            try
            {
                int itemCount = backv.Count;

                for (int index = 1; index <= itemCount; index++)
                {
                    backv.Remove(1);
                }
            }
            catch (Exception ex)
            {
                Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(ex);
                WriteTrace("Error Reason :" + Microsoft.VisualBasic.Information.Err().Description + "in procedure ClearBacksetData of Module DBaction");
                Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
            }
        }

        /// <summary>
        /// Appends one line to SerTraceFile.txt in UTF-16 under sInstallPath + "IBCOMMON\". This
        /// method catches nothing, so an exception here also escapes from the catch blocks that
        /// call it.
        /// </summary>
        public static void WriteTrace(string TraceMsg)
        {
            string traceFileName = "SerTraceFile.txt";
            StreamWriter writer = new StreamWriter(sInstallPath + "IBCOMMON\\" + traceFileName, true, Encoding.Unicode);
            writer.WriteLine(TraceMsg);
            writer.Close();
        }

        /// <summary>
        /// Cuts a native-filled buffer at its first carriage return, then at its first null. For
        /// example, "abc\0   " gives "abc". The result is null if an exception occurs.
        /// </summary>
        public static string StripNull(string WhatStr)
        {
            string result = null;
            Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();

            try
            {
                int position = Microsoft.VisualBasic.Strings.InStr(WhatStr, "\r", Microsoft.VisualBasic.CompareMethod.Binary);
                string text;

                if (position > 0)
                {
                    text = Microsoft.VisualBasic.Strings.Left(WhatStr, position - 1);
                }
                else
                {
                    text = WhatStr;
                }
                // The null position is searched in the original string but applied to the
                // shortened one. For "ab\r\0", text is "ab", the null is at position 4, and
                // Left("ab", 3) still returns "ab".
                position = Microsoft.VisualBasic.Strings.InStr(WhatStr, "\0", Microsoft.VisualBasic.CompareMethod.Binary);

                if (position > 0)
                {
                    result = Microsoft.VisualBasic.Strings.Left(text, position - 1);
                }
                else
                {
                    result = text;
                }
            }
            catch (Exception ex)
            {
                Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(ex);
                WriteTrace("Error Reason :" + Microsoft.VisualBasic.Information.Err().Description + "in procedure StripNull of Module modGeneral");
                Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
            }

            return result;
        }

        /// <summary>
        /// Reads the esebcli2 value from the BackupRestore DllPaths key under HKEY_LOCAL_MACHINE; a
        /// missing key or value, or a failed open, ends in the catch and returns null.
        /// </summary>
        public static string ReadExchPathFromRegistry(string rKey)
        {
            Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
            Microsoft.Win32.RegistryKey dllPathsKey;
            string result = null;

            try
            {
                dllPathsKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SYSTEM\\CurrentControlSet\\Control\\BackupRestore\\DllPaths", true);
                string dllPath = Microsoft.VisualBasic.CompilerServices.Conversions.ToString(dllPathsKey.GetValue("esebcli2"));
                dllPathsKey.Close();
                result = dllPath;
            }
            catch (Exception ex)
            {
                Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(ex);
                WriteTrace("Error in ReadExchPathFromRegistry Unable to query the registry, reason : " + Microsoft.VisualBasic.Information.Err().Description);
                Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
            }

            return result;
        }

        /// <summary>
        /// Returns the INI value, or "" when the key is absent because the default passed is "", or
        /// null after an exception. Callers wrap it in Strings.Trim, which turns null into "".
        /// </summary>
        public static string Trf_ReadProfile(string sFilepath, string sSection, string param)
        {
            Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
            string result = null;

            try
            {
                string buffer = new string(' ', 256);
                result = "";
                string defaultValue = "";
                // The 256-character buffer limits values to 255 characters; longer ones come back
                // shortened by the API.
                long length = GetPrivateProfileString(ref sSection, ref param, ref defaultValue, ref buffer, 256, ref sFilepath);
                // The returned count marks where the value ends inside the space-filled buffer.
                // For a value "2007", the count is 4 and Left keeps exactly those four characters.
                string value = Microsoft.VisualBasic.Strings.Left(buffer, (int)length);

                if (value != "")
                {
                    result = value;
                }
            }
            catch (Exception ex)
            {
                Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(ex);
                WriteTrace("Error in Trf_ReadProfile " + Microsoft.VisualBasic.CompilerServices.Conversions.ToString(Microsoft.VisualBasic.Information.Err().Number) + "  " + Microsoft.VisualBasic.Information.Err().Description);
                Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
            }

            return result;
        }

        /// <summary>
        /// Gets a storage group's '#'-separated database list using the server and annotation names
        /// stored by FillExchangeTreeview. When no list is obtained, the result is the untouched
        /// 3000-space string, which callers see as empty after trimming.
        /// </summary>
        public static string RetDatabaseList(string sStorageGroup)
        {
            string result;
            string databaseList = new string(' ', 3000);
            string buffer = new string(' ', 3000);
            Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();

            try
            {
                // Nothing is queried when IsExchange found no installation; the privilege is set
                // again before each lookup.
                if (sExchangeVersion != 0)
                {
                    if (!SetPrivilegeBkp())
                    {
                        WriteTrace("Error in SetPrivilegeBkp Reason : " + Microsoft.VisualBasic.CompilerServices.Conversions.ToString(Microsoft.VisualBasic.Information.Err().Number) + "  " + Microsoft.VisualBasic.Information.Err().Description);
                        return "";
                    }

                    // The static name fields are passed by reference, so the native call receives
                    // the values FillExchangeTreeview stored.
                    if (GetDatabaseDisplaynames(ref sExchangeServerName, ref sExchangeAnnotationName, ref sStorageGroup, buffer) == 0)
                    {
                        databaseList = StripNull(buffer);
                    }
                }
                result = databaseList;
            }
            catch (Exception ex)
            {
                Microsoft.VisualBasic.CompilerServices.ProjectData.SetProjectError(ex);
                result = "";
                WriteTrace("Error in function RetDatabaseList of external Exchange exe " + Microsoft.VisualBasic.Information.Err().Description);
                Microsoft.VisualBasic.CompilerServices.ProjectData.ClearProjectError();
            }

            return result;
        }

        /// <summary>
        /// Overwrites Exchtreestatus.txt under sInstallPath + "IBCOMMON\" with the given text
        /// rather than appending to it; any exception reaches the caller.
        /// </summary>
        public static void Exchtreeinfo(string svalue)
        {
            StreamWriter writer;
            string statusFileName = "Exchtreestatus.txt";
            writer = new StreamWriter(sInstallPath + "IBCOMMON\\" + statusFileName);
            writer.Write(svalue);
            writer.Close();
        }
    }
}
