/*
 * Collects facts about the local Exchange installation and prepares restore data by exchanging INI
 * files with helper programs. GetExchangeVersionInfo maps the file version of an Exchange driver
 * or backup DLL to a release year, and GetExchangeStatusinfo records each storage group, database
 * and mount status through CDOEXM. ReadExchnageBackupIni turns a backup set's ExchBackupINI.ini
 * into a hashtable of group names to database lists, which WriteExchangeProfile matches against
 * the selected entries and the files in the backup folder to write ExchRestoreINI.ini.
 * ExchSrvrRestore then starts a version-specific helper executable and reads its result back from
 * ExRestStatus.ini. The three tree methods query ExchangeAPI.dll directly. They share the
 * IBLocalpath and sExchangeVersion fields, and IsExchange overwrites any year stored earlier.
 */
using System;
using System.IO;
using System.Text;
using System.Diagnostics;
using System.Runtime.InteropServices;
using ADODB;
using CDOEXM;
using AdvanceBackup.Exchange;
using IDComponent.Utility;
using IDComponent.AppResource;
using System.Collections;
using System.Windows.Forms;
using System.Collections.Generic;


namespace AdvanceBackup
{
    
    /// <summary>
    /// One instance carries IBLocalpath and sExchangeVersion between calls. The year written by
    /// GetExchangeVersionInfo and the native result written by IsExchange land in the same field,
    /// so whichever ran last decides what later readers see.
    /// </summary>
    internal class ExchangeServer
    {
        #region Declarations
        /// <summary>
        /// Each resource lookup runs once, when the type is first used. GetExchangeVersionInfo uses
        /// IBWININI and ELMERAIDRIVE as the INI file and section. ExchSrvrRestore uses the
        /// IB_ID_EXCHBKP* values as helper executable names. WriteExchangeProfile looks up
        /// ELMERAIDRIVEEXCHBACKUPSET in the folder path.
        /// </summary>
        private static string IBIDSYSTEMSTATE = ResourceDictionary.Resources.GetResource("IBIDSYSTEMSTATE");
        private static string IB_ID_SQLBACKUPEXE = ResourceDictionary.Resources.GetResource("IB_ID_SQLBACKUPEXE");
        private static string IB_ID_SQLDBLISTEXE = ResourceDictionary.Resources.GetResource("IB_ID_SQLDBLISTEXE");
        private static string IB_ID_SHAREPOINTEXE = ResourceDictionary.Resources.GetResource("IB_ID_SHAREPOINTEXE");
        private static string IB_ID_EXCHBKP64EXE = ResourceDictionary.Resources.GetResource("IB_ID_EXCHBKP64EXE");
        private static string IB_ID_EXCHBKP2010EXE = ResourceDictionary.Resources.GetResource("IB_ID_EXCHBKP2010EXE");
        private static string IB_ID_EXCHBKP2013EXE = ResourceDictionary.Resources.GetResource("IB_ID_EXCHBKP2013EXE");
        private static string IB_ID_EXCHBKPEXE = ResourceDictionary.Resources.GetResource("IB_ID_EXCHBKPEXE");
        private static string IB_ID_EXCHBRICKEXE = ResourceDictionary.Resources.GetResource("IB_ID_EXCHBRICKEXE");
        private static string ELMERA_BRIVEDOR_REGEXE = ResourceDictionary.Resources.GetResource("ELMERA_BRIVEDOR_REGEXE");
        private static string IB_ID_SYSTEMBKPEXE = ResourceDictionary.Resources.GetResource("IB_ID_SYSTEMBKPEXE");
        private static string IBIDEXCHBRICKBKSET = ResourceDictionary.Resources.GetResource("IBIDEXCHBRICKBKSET");
        private static string IBIDEXCHBRICKINI = ResourceDictionary.Resources.GetResource("IBIDEXCHBRICKINI");
        private static string ELMERAIDRIVE = ResourceDictionary.Resources.GetResource("ELMERAIDRIVE");
        private static string IBIDEXCHBRICK = ResourceDictionary.Resources.GetResource("IBIDEXCHBRICK");
        private static string ELMERAIDRIVEEXCHBACKUPSET = ResourceDictionary.Resources.GetResource("ELMERAIDRIVEEXCHBACKUPSET");
        private static string IBIDSYSTEMSTATEDATA = ResourceDictionary.Resources.GetResource("IBIDSYSTEMSTATEDATA");
        private static string IBCOMMON= ResourceDictionary.Resources.GetResource("IBCOMMON");
        private static string IBWININI = ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");
        public const int MAX_PATH = 3072;
        public const int MAX_ALTERNATE = 14;
        /// <summary>
        /// This is the root folder under which the IBCOMMON INI files are read and written. The
        /// constructor sets it, and GetExchangeStatusinfo and WriteExchangeProfile set it again
        /// from Util.GetLocalPath before use.
        /// </summary>
        public string IBLocalpath;

        /// <summary>
        /// GetExchangeVersionInfo sets this to a release year such as 2007 and leaves it unchanged
        /// for unknown versions. IsExchange sets it to the raw native result. The three tree
        /// methods query Exchange only when it equals 1.
        /// </summary>
        public long sExchangeVersion;
        /// <summary>
        /// This is set by the three tree methods to the server name returned by GetServerName,
        /// after its padding spaces and NULs are trimmed.
        /// </summary>
        private string sExchangeServerName;

        /// <summary>
        /// These are native entry points in ExchangeAPI.dll. The tree methods call SetPrivilegeBkp
        /// and then LoadExchangeDll before any of the name-query functions, and they stop with
        /// false if either returns false.
        /// </summary>
        [DllImport("ExchangeAPI.dll")]
        private static extern long IsExchangeInstalled();

        [DllImport("ExchangeAPI.dll")]
        private static extern bool FreeExchangeDll();

        [DllImport("ExchangeAPI.dll")]
        private static extern bool LoadExchangeDll();

        [DllImport("ExchangeAPI.dll")]
        private static extern bool SetPrivilegeBkp();

        [DllImport("ExchangeAPI.dll")]
        private static extern bool ReleasePrivilege();

        [DllImport("ExchangeAPI.dll")]
        private static extern long GetServerName([MarshalAs(UnmanagedType.LPWStr)] string wszServername);

        [DllImport("ExchangeAPI.dll")]
        private static extern long GetBackupRestoreRegistered([MarshalAs(UnmanagedType.LPWStr)] string wszServername,
                                                               [MarshalAs(UnmanagedType.LPWStr)] string wszRegisterApps);

        [DllImport("ExchangeAPI.dll")]
        private static extern long GetInstanceNames(string wszServername, string wszAnnotation, [MarshalAs(UnmanagedType.LPWStr)] string wszInstancenames);

        [DllImport("ExchangeAPI.dll")]
        private static extern long GetDatabaseDisplaynames(string wszServername, string wszAnnotation, string wszInstancenames, [MarshalAs(UnmanagedType.LPWStr)] string wszDatabasename);

        [DllImport("kernel32")]
        private static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        /// <summary>
        /// This is the handle value of -1 that GetFolderSizeitems compares with FindFirstFile's
        /// result to tell whether a search was opened.
        /// </summary>
        private IntPtr INVALID_HANDLE_VALUE = new IntPtr(-1);
        #endregion
        #region Constructor
        public ExchangeServer()
        {
            // The local path is needed by nearly every method to locate IBCOMMON and the other INI
            // files, so it is resolved once at construction.
            IBLocalpath = Util.GetLocalPath();
        }
        #endregion
        #region GetExchangeVersionInfo
        /// <summary>
        /// Writes the detected Exchange release year to the ExchVersion key of the ELMERAIDRIVE
        /// section in IBWININI, and stores the same year in sExchangeVersion. Only the first three
        /// characters of the file version are used to choose the year.
        /// </summary>
        public void GetExchangeVersionInfo()
        {
            // Any exception ends the method silently. This includes a version string shorter than
            // three characters, for which Substring throws. Keys written before the failure
            // remain, and sExchangeVersion keeps its previous value.
            try
            {
                string pszFilePath;
                string exchVersion = "";
                string exchSpNo = "";
                // The path is built as the system directory plus "Drivers\exifs.sys". The
                // trailing-backslash check keeps the separator from being doubled or dropped.
                pszFilePath = System.Environment.SystemDirectory;
                if (!pszFilePath.EndsWith("\\"))
                {
                    pszFilePath += "\\";
                }
                pszFilePath += "Drivers\\exifs.sys";
                Util util = new Util(IBLocalpath, Application.StartupPath);
                if (File.Exists(pszFilePath))
                {
                    FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(pszFilePath);
                    exchVersion = versionInfo.FileVersion;
                    // For example, a FileVersion of "6.5.7638.1" becomes "6.5". Taking three
                    // characters keeps major and minor versions for the 6.x releases, while only
                    // the first one or two characters matter for the later checks.
                    exchVersion = exchVersion.Substring(0, 3);
                }
                else
                {
                    OperatingSystem osInfo;
                    string sVersion;
                    int idVersion;
                    osInfo = Environment.OSVersion;
                    sVersion = osInfo.Version.ToString();
                    idVersion = System.Convert.ToInt32(sVersion.Substring(0, 1));
   
                    string registry = "";
                    // When the driver file is absent, the version is taken from the esebcli2 DLL
                    // path registered under BackupRestore\DllPaths. A missing value leaves
                    // registry empty, File.Exists then returns false, and exchVersion stays "".
                    object ilocPathval2 = Util.ReadFromRegistry("HKEY_LOCAL_MACHINE", @"SYSTEM\CurrentControlSet\Control\BackupRestore\DllPaths", "esebcli2");
                    if (ilocPathval2 != null)
                        registry = ilocPathval2.ToString();
                    if (File.Exists(registry))
                    {
                        FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(registry);
                        exchVersion = versionInfo.FileVersion;
                        exchVersion = exchVersion.Substring(0, 3);
                    }
                }
                // The mapping works as follows: "6.0" gives 2000 and "6.5" gives 2003; a first
                // character "8" or first two characters "08" give 2007; "14" gives 2010 and "15"
                // gives 2013. Anything else, and an empty version, writes "0" without changing
                // sExchangeVersion.
                if (!String.IsNullOrEmpty(exchVersion))
                {
                    if (exchVersion == "6.0")
                    {

                        util.WriteUserProfile(IBLocalpath, "\\" + IBWININI, ELMERAIDRIVE, "ExchVersion", "2000");
                        sExchangeVersion = System.Convert.ToInt32("2000");
                    }
                    else if (exchVersion == "6.5")
                    {

                        util.WriteUserProfile(IBLocalpath, "\\" + IBWININI, ELMERAIDRIVE, "ExchVersion", "2003");
                        sExchangeVersion = System.Convert.ToInt32("2003");
                    }
                    else if ((exchVersion).Substring(0, 1) == "8" || (exchVersion).Substring(0, 2) == "08")
                    {
                        util.WriteUserProfile(IBLocalpath, "\\" + IBWININI, ELMERAIDRIVE, "ExchVersion", "2007");
                        sExchangeVersion = System.Convert.ToInt32("2007");

                    }
                    else if ((exchVersion).Substring(0, 2) == "14")
                    {
                        util.WriteUserProfile(IBLocalpath, "\\" + IBWININI, ELMERAIDRIVE, "ExchVersion", "2010");
                        sExchangeVersion = System.Convert.ToInt32("2010");

                    }
                    else if ((exchVersion).Substring(0, 2) == "15")
                    {
                        util.WriteUserProfile(IBLocalpath, "\\" + IBWININI, ELMERAIDRIVE, "ExchVersion", "2013");
                        sExchangeVersion = System.Convert.ToInt32("2013");

                    }
                    else
                        util.WriteUserProfile(IBLocalpath, "\\" + IBWININI, ELMERAIDRIVE, "ExchVersion", "0");
                }
                else
                    util.WriteUserProfile(IBLocalpath, "\\" + IBWININI, ELMERAIDRIVE, "ExchVersion", "0");
                util.WriteUserProfile(IBLocalpath, "\\" + IBWININI, ELMERAIDRIVE, "ExchSPNo", exchSpNo);
            }
            catch (Exception)
            {
            }
        }
        #endregion
        #region GetExchangeStatusinfo
        /// <summary>
        /// Records each storage group on the local server in ExchSystemPathRestore.ini, along with
        /// its system path, its databases and their mount status. WriteExchangeProfile later reads
        /// these keys. Each status's number (0 mounted, 1 dismounted) also goes to ExchSystemPath.ini,
        /// where the backup helper reads it. It returns false on any failure, and keys written before the failure remain.
        /// </summary>
        public bool GetExchangeStatusinfo()
        {
            try
            {
                // IBLocalpath is refreshed here because the INI paths below are built from it.
                IBLocalpath = IDComponent.Utility.Util.GetLocalPath();
                Util util = new Util(IBLocalpath, Application.StartupPath);

                // Each CDOEXM object is created once and then re-opened with DataSource.Open for
                // every name in the loops below. Its properties therefore always describe the item
                // opened last.
                IExchangeServer objExchangeServer = new ExchangeServerClass();

                IStorageGroup objStorageGroup = new StorageGroupClass();


                MailboxStoreDB objMailboxStoreDB = new MailboxStoreDBClass();


                PublicStoreDB objPublicStoreDB = new PublicStoreDBClass();


                // The enumeration targets the machine this code runs on, opened read-only.
                string LocalServer = System.Environment.MachineName;

                //Open an instance on local machine...
                objExchangeServer.DataSource.Open(LocalServer,
                    null,
                    ConnectModeEnum.adModeRead,
                    RecordCreateOptionsEnum.adCreateNonCollection,
                    RecordOpenOptionsEnum.adOpenSource,
                    null,
                    null);

                // colcnt numbers the storage groups from 1. It produces the keys SG1, SG2 and so
                // on in the EXCHDETAILS section.
                int colcnt = 0;
                string strcnt = "";
                //
                // Enumerate the StorageGroups collection in the local Exchange server.
                foreach (object objStgName in (Array)objExchangeServer.StorageGroups)
                {
                    // If StorageGroups or a store list cannot be cast to Array, or an Open call
                    // fails, the exception reaches the catch and the method returns false.
                    colcnt = colcnt + 1;
                    // Open an instance of the referenced StorageGroup object.
                    //
                    #region  Check for the System File Path

                    objStorageGroup.DataSource.Open(objStgName.ToString(),
                        null,
                        ConnectModeEnum.adModeRead,
                        RecordCreateOptionsEnum.adCreateNonCollection,
                        RecordOpenOptionsEnum.adOpenSource,
                        null,
                        null);

                    // strcnt is reused: first as the SGn key, then as DBn, then as the status
                    // text, so it holds whatever was assigned last.
                    strcnt = "SG" + System.Convert.ToString(colcnt);
                    string strSgName = objStorageGroup.Name;
                    util.WriteUserProfile(IBLocalpath + "\\IBCOMMON", "ExchSystemPathRestore.ini", "SYSPATH", objStorageGroup.Name, objStorageGroup.SystemFilePath);
                    util.WriteUserProfile(IBLocalpath + "\\IBCOMMON", "ExchSystemPathRestore.ini", "EXCHDETAILS", strcnt, objStorageGroup.Name);
                    // NOSG is rewritten on each pass, so it ends up equal to the number of groups.
                    // With three groups it is written as 1, 2 and then 3.
                    util.WriteUserProfile(IBLocalpath + "\\IBCOMMON", "ExchSystemPathRestore.ini", "EXCHDETAILS", "NOSG", System.Convert.ToString(colcnt));

                    // dbCnt is reset for each storage group but shared by that group's mailbox and
                    // public stores. With two mailbox stores and one public store the keys are
                    // DB1, DB2 and DB3, and NODB ends at 3.
                    int dbCnt = 0;
                    #endregion
                    //Check Mailbox stores for status + Path

                    foreach (string objStoreName in (Array)objStorageGroup.MailboxStoreDBs)
                    {
                        // Open an instance of the referenced MailboxStoreDB object.
                        dbCnt = dbCnt + 1;
                        objMailboxStoreDB.DataSource.Open(objStoreName,
                            null,
                            ConnectModeEnum.adModeRead,
                            RecordCreateOptionsEnum.adCreateNonCollection,
                            RecordOpenOptionsEnum.adOpenSource,
                            null,
                            null);


                        // The database number is read here, before strcnt is overwritten with the
                        // status text further down.
                        strcnt = "DB" + dbCnt;
                        Console.WriteLine("Store Name: " + objMailboxStoreDB.Name);
                        Console.WriteLine("Status: " + objMailboxStoreDB.Status);
                        Console.WriteLine("Storage Quota Limit: " + objMailboxStoreDB.StoreQuota);
                        Console.WriteLine("Over Quota Limit: " + objMailboxStoreDB.OverQuotaLimit);
                        Console.WriteLine("HardLimit: " + objMailboxStoreDB.HardLimit);
                        Console.WriteLine("");

                        // The group's section maps DBn to the store name, and NODB is rewritten so
                        // it always holds the latest count.
                        util.WriteUserProfile(IBLocalpath + "\\IBCOMMON", "ExchSystemPathRestore.ini", strSgName, strcnt, objMailboxStoreDB.Name);
                        util.WriteUserProfile(IBLocalpath + "\\IBCOMMON", "ExchSystemPathRestore.ini", strSgName, "NODB", Convert.ToString(dbCnt));

                        // The status's ToString text goes to ExchSystemPathRestore.ini.
                        // WriteExchangeProfile compares that text with "cdoexmOffline".
                        object objStatus = objMailboxStoreDB.Status;
                        strcnt = objStatus.ToString();

                        util.WriteUserProfile(IBLocalpath + "\\IBCOMMON", "ExchSystemPathRestore.ini", "Status " + strSgName, objMailboxStoreDB.Name, strcnt);
                        // The same status goes to ExchSystemPath.ini as its integer value, under
                        // the same "Status <group>" section and store-name key.
                        util.WriteUserProfile(IBLocalpath + "\\IBCOMMON", "ExchSystemPath.ini", "Status " + strSgName, objMailboxStoreDB.Name, Convert.ToInt32(objStatus).ToString());
                        util.WriteUserProfile(IBLocalpath + "\\IBCOMMON", "ExchSystemPathRestore.ini", "Status " + strSgName, "NODB", dbCnt.ToString());

                    }


                    //Check Public stores for status + Path
                    foreach (string objStoreName in (Array)objStorageGroup.PublicStoreDBs)
                    {
                        // Open an instance of the referenced PublicStoreDB object.
                        objPublicStoreDB.DataSource.Open(objStoreName,
                            null,
                            ConnectModeEnum.adModeRead,
                            RecordCreateOptionsEnum.adCreateNonCollection,
                            RecordOpenOptionsEnum.adOpenSource,
                            null,
                            null);
                        Console.WriteLine("Store Name: " + objPublicStoreDB.Name);
                        Console.WriteLine("Status: " + objPublicStoreDB.Status);
                        Console.WriteLine("");

                        // Public stores continue the mailbox numbering instead of restarting it,
                        // so they never collide with the DBn keys already written for this group.
                        dbCnt = dbCnt + 1;
                        strcnt = "DB" + dbCnt;
                        util.WriteUserProfile(IBLocalpath + "\\IBCOMMON", "ExchSystemPathRestore.ini", strSgName, strcnt, objPublicStoreDB.Name);
                        util.WriteUserProfile(IBLocalpath + "\\IBCOMMON", "ExchSystemPathRestore.ini", strSgName, "NODB", dbCnt.ToString());


                        object objStatus = objPublicStoreDB.Status;
                        strcnt = objStatus.ToString();
                        util.WriteUserProfile(IBLocalpath + "\\IBCOMMON", "ExchSystemPathRestore.ini", "Status " + strSgName, objPublicStoreDB.Name, strcnt);
                        util.WriteUserProfile(IBLocalpath + "\\IBCOMMON", "ExchSystemPath.ini", "Status " + strSgName, objPublicStoreDB.Name, Convert.ToInt32(objStatus).ToString());
                        util.WriteUserProfile(IBLocalpath + "\\IBCOMMON", "ExchSystemPathRestore.ini", "Status " + strSgName, "NODB", dbCnt.ToString());


                    }

                }
                // This point is reached only when every group and store was opened and written
                // without an exception.
                return true;
            }
            catch (Exception)
            {
                return false;
            }

        }
        #endregion
        #region GetEndIndex
        /// <summary>
        /// Returns the folder part of a path with its backslash, to which the callers add the file
        /// name. For example, "C:\Bkp\Set\ExchBackupINI.ini" gives "C:\Bkp\Set\". A path without a
        /// backslash gives "", and a null path throws inside the try: the error is traced and "" is returned.
        /// </summary>
        public string GetEndIndex(string sPath)
        {
            Util util = new Util(IBLocalpath, Application.StartupPath);
            try
            {
                int iIndex = sPath.LastIndexOf('\\');
                return sPath.Substring(0, iIndex + 1);
            }
            catch (Exception ex)
            {
                util.Write_Trace("Error in  GetEndIndex reason " + ex.ToString());
                return "";
            }
        }
        #endregion
        #region WriteExchangeProfile
        public void WriteExchangeProfile(ref Hashtable Exchgangeinfo, string m_Folderpath, string Storagepath, int nversion, ref int nStgCount, ref int dbcount)
        {
            try
            {
                List<string> lstfile = new List<string>();
                Hashtable hststg = new Hashtable();
                Hashtable hstdb = new Hashtable();
                string[] strdb = Storagepath.Split('\u0008');
                IBLocalpath = IDComponent.Utility.Util.GetLocalPath();
                // Both copies of ExchRestoreINI.ini are deleted first, so keys from an earlier run
                // cannot mix with the ones written now.
                Util.Delete(false, IBLocalpath + @"\IBCOMMON\\ExchRestoreINI.ini");
                Util.Delete(false, Application.StartupPath + @"\IBCOMMON\\ExchRestoreINI.ini");
                for (int nstc = 0; nstc < (strdb.Length); nstc++)
                {
                    string upstoname = "";
                    if (strdb[nstc] != System.String.Empty)
                    {
                         // The group part of the selection is the text before the first backslash.
                         // For example, "SG1\Mailbox Store" gives "SG1". An entry with no
                         // backslash makes Substring throw, which ends the whole method through
                         // the outer catch.
                         int lastind = strdb[nstc].IndexOf("\\");
                         upstoname = strdb[nstc].Substring(0, lastind);
                        Util util = new Util(IBLocalpath, Application.StartupPath);
                        List<string> lstSource = new List<string>();
                        // The backup folder is listed in full, recursively, once for each
                        // non-empty selection. The list is then used to check that a group's files
                        // really exist in the backup.
                        GetFolderSizeitems(m_Folderpath, "*.*", false, ref lstSource);
                        util.Write_Trace("File List : " + string.Join("+", lstSource.ToArray()) + "\r\nApp data path : " + IBLocalpath);
                        int itemp = m_Folderpath.IndexOf(ELMERAIDRIVEEXCHBACKUPSET);
                        List<string> lststgpath = new List<string>();
                        // Every key is tried, including the server-name key that
                        // ReadExchnageBackupIni adds. Only the key equal to the selection's group
                        // passes the check further down.
                        foreach (string stgpath in Exchgangeinfo.Keys)
                        {


                            // A file counts for a group when its full path starts with the backup
                            // folder plus the group name. For example, "D:\Set\" plus "SG1"
                            // matches "D:\Set\SG1\Priv1.edb".
                            string storagepath = m_Folderpath + stgpath;
                            for (int arrcnt = 0; arrcnt < lstSource.Count; arrcnt++)
                            {
                                // This length test keeps Substring from throwing on paths shorter
                                // than the prefix.
                                if (lstSource[arrcnt].Length >= storagepath.Length)
                                {

                                    if (lstSource[arrcnt].Substring(0, storagepath.Length) == storagepath)
                                    {

                                        if (upstoname.IndexOf('\\') > 0)
                                        {
                                            upstoname = upstoname.Substring(0, upstoname.IndexOf('\\'));
                                        }

                                        // Only the group named in the current selection is
                                        // registered. The other keys are skipped even when their
                                        // files exist.
                                        if (upstoname == stgpath)
                                        {
                                            // hststg lives for the whole call and is keyed by
                                            // group name. A group selected through several
                                            // databases, such as "SG1\DB1" and "SG1\DB2", is
                                            // therefore numbered and written only once.
                                            object objstg = hststg[stgpath];
                                            if (objstg == null)
                                            {
                                                hststg.Add(stgpath, stgpath);
                                                // nStgCount is a ref counter, so numbering continues
                                                // from the caller's value. Starting at 0 gives
                                                // NOSG=1 and SG1=<group> for the first new group.
                                                nStgCount = nStgCount + 1;
                                                // For 2007 the group count and name go to the
                                                // startup folder as well as to IBLocalpath. Other
                                                // versions write only the IBLocalpath copy.
                                                if (nversion == 2007)
                                                {
                                                    util.WriteUserProfile(Application.StartupPath, "\\IBCOMMON\\ExchRestoreINI.ini", "RESTORE INFORMATION", "NOSG", nStgCount.ToString());
                                                    util.WriteUserProfile(Application.StartupPath, "\\IBCOMMON\\ExchRestoreINI.ini", "RESTORE INFORMATION", "SG" + nStgCount.ToString(), stgpath);
                                                }
                                                util.Write_Trace("App data path1 : " + IBLocalpath);
                                                util.WriteUserProfile(IBLocalpath, "\\IBCOMMON\\ExchRestoreINI.ini", "RESTORE INFORMATION", "NOSG", nStgCount.ToString());
                                                util.WriteUserProfile(IBLocalpath, "\\IBCOMMON\\ExchRestoreINI.ini", "RESTORE INFORMATION", "SG" + nStgCount.ToString(), stgpath);

                                            }

                                            // The group is listed for the database pass below,
                                            // both when it is new and when it was already seen. A
                                            // group seen before then leaves the file loop at once,
                                            // so its log path is written only the first time.
                                            lststgpath.Add(stgpath);
                                            if (objstg != null)
                                            {
                                                break;
                                            }

                                            // The prefix of the matched file equals storagepath,
                                            // so logpath is the group folder followed by "Log
                                            // Files". Because of the escaped literal, the
                                            // separators on each side are doubled, for example
                                            // "D:\Set\SG1\\Log Files\\".
                                            string logpath = lstSource[arrcnt].Substring(0, storagepath.Length) + "\\\\Log Files\\\\";

                                            // A group folder without a Log Files directory gets no
                                            // LOG PATH key, but it stays registered and listed.
                                            if (Directory.Exists(logpath) == false)
                                                break;

                                            // The log path goes to the startup folder's copy for
                                            // 2007, and to the IBLocalpath copy otherwise.
                                            if (nversion == 2007)
                                            {
                                                util.WriteUserProfile(Application.StartupPath, "\\IBCOMMON\\\\ExchRestoreINI.ini", "RST OF->" + stgpath, stgpath + "->LOG PATH", logpath);
                                            }
                                            else
                                                util.WriteUserProfile(IBLocalpath, "\\IBCOMMON\\\\ExchRestoreINI.ini", "RST OF->" + stgpath, stgpath + "->LOG PATH", logpath);
                                            // Only the first matching file is needed to confirm
                                            // the group, so the file loop stops here.
                                            break;
                                        }

                                    }

                                }


                            }


                        }



                        // Each group confirmed for this selection is checked against its database
                        // list from the backup INI.
                        for (int nstgcnt = 0; nstgcnt < lststgpath.Count; nstgcnt++)
                        {
                            object objinfo = Exchgangeinfo[lststgpath[nstgcnt]];
                            if (objinfo != null)
                            {
                                string strinfo = objinfo.ToString();
                                // The list can hold empty pieces because ReadExchnageBackupIni
                                // doubles separators. Those pieces are skipped by the next check.
                                string[] strvalue = strinfo.Split('\u0008');
                                for (int cnt = 0; cnt < strvalue.Length; cnt++)
                                {
                                    if (strvalue[cnt] != "")
                                    {
                                        // strstr is the current selection, such as "SG1\DB1". It
                                        // is compared with "group\database" built from the backup
                                        // INI.
                                        string strstr = strdb[nstc]; char ch = '\u0008';
                                        strstr.Replace(@"\\\\", ch.ToString());
                                        string storagepath = lststgpath[nstgcnt] + "\\" + strvalue[cnt];
                                        string retbkppath = "";
                                        // A database matches when its "group\database" text equals
                                        // the selection or begins with it. retbkppath holds that
                                        // leading part and stays "" when the built path is not
                                        // longer than the selection.
                                        if (storagepath.Length > strstr.Length)
                                        {
                                            retbkppath = storagepath.Substring(0, strstr.Length);
                                        }
                                        if (strstr == storagepath || retbkppath == strstr)
                                        {
                                            string bkpstatus = "";
                                            string nobkppath = "Status " + lststgpath[nstgcnt];
                                            string nohndet = strvalue[cnt];
                                            // This reads the status text that
                                            // GetExchangeStatusinfo wrote for this database under
                                            // "Status <group>" in ExchSystemPathRestore.ini.
                                            util.ReadUserProfile(IBLocalpath + "\\IBCOMMON\\", "ExchSystemPathRestore.ini", nobkppath, nohndet, ref bkpstatus);

                                            // A database is recorded for restore only if it is
                                            // offline, or if it has no recorded status (for
                                            // example, a database no longer on the server). Any
                                            // other status, such as a mounted store, is only
                                            // traced.
                                            if (bkpstatus == "cdoexmOffline" || bkpstatus == "")
                                            {
                                                string storagepathr = lststgpath[nstgcnt] + "\\" + strvalue[cnt];
                                                string retbkppathr = "";
                                                if (storagepath.Length > strstr.Length)
                                                {
                                                    retbkppathr = storagepath.Substring(0, strstr.Length);
                                                }
                                                if (strstr == storagepathr || retbkppathr == strstr)
                                                {
                                                    // hstdb is keyed by the selection text, not by the
                                                    // database. Each selection therefore records at most
                                                    // one database, even when several names begin with
                                                    // it.
                                                    object objdb = hstdb[strstr];
                                                    if (objdb == null)
                                                    {
                                                        hstdb.Add(strstr, strstr);

                                                        // dbcount is a ref counter shared by all groups.
                                                        // NODB in each "RST OF-><group>" section holds the
                                                        // running total, not a per-group count. For example,
                                                        // one database in SG1 and then one in SG2 gives DB1
                                                        // under SG1, and DB2 with NODB=2 under SG2.
                                                        dbcount = dbcount + 1;

                                                        // For the 2007 format a database is recorded
                                                        // under the startup folder, beside its log path.
                                                        // Otherwise it is recorded under IBLocalpath.
                                                        if (nversion == 2007)
                                                        {
                                                            util.WriteUserProfile(Application.StartupPath + "\\IBCOMMON\\", "\\ExchRestoreINI.ini", "RST OF->" + lststgpath[nstgcnt], "NODB", dbcount.ToString());
                                                            util.WriteUserProfile(Application.StartupPath + "\\IBCOMMON\\", "\\ExchRestoreINI.ini", "RST OF->" + lststgpath[nstgcnt], strvalue[cnt] + "->BKP PATH", m_Folderpath + lststgpath[nstgcnt] + "\\" + strvalue[cnt] + "\\");
                                                            util.WriteUserProfile(Application.StartupPath + "\\IBCOMMON\\", "\\ExchRestoreINI.ini", "RST OF->" + lststgpath[nstgcnt], "DB" + dbcount.ToString(), strvalue[cnt]);
                                                        }
                                                        else
                                                        {
                                                            util.WriteUserProfile(IBLocalpath + "\\IBCOMMON\\", "\\ExchRestoreINI.ini", "RST OF->" + lststgpath[nstgcnt], "NODB", dbcount.ToString());
                                                            util.WriteUserProfile(IBLocalpath + "\\IBCOMMON\\", "\\ExchRestoreINI.ini", "RST OF->" + lststgpath[nstgcnt], strvalue[cnt] + "->BKP PATH", m_Folderpath + lststgpath[nstgcnt] + "\\" + strvalue[cnt] + "\\");
                                                            util.WriteUserProfile(IBLocalpath + "\\IBCOMMON\\", "\\ExchRestoreINI.ini", "RST OF->" + lststgpath[nstgcnt], "DB" + dbcount.ToString(), strvalue[cnt]);

                                                        }
                                                        lstfile.Add(lststgpath[nstgcnt] + "\\" + strvalue[cnt]);
                                                    }

                                                }
                                            }
                                            else
                                            {
                                                // This marks a database the selection matched that
                                                // was not offline, so it gets no restore keys.
                                                util.Write_Trace("Unable Reastore the Database");
                                            }
                                        }


                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

        }
        #endregion

        #region GetFolderSizeitems
        /// <summary>
        /// Appends to m_enumFiles the full path of every file below sEnumPath that matches
        /// SearchCriteria, descending into subfolders recursively; folders themselves are not
        /// added. Failures are swallowed, so the list can be partial.
        /// </summary>
        public void GetFolderSizeitems(string sEnumPath, string SearchCriteria, bool bFile, ref List<string> m_enumFiles)
        {
            IntPtr hFind = new IntPtr(-1);
            string key = "";
            IDComponent.Utility.UtilDeclare.WIN32_FIND_DATA m_fData = new IDComponent.Utility.UtilDeclare.WIN32_FIND_DATA();
            bool fFound = false;
            string sTemp = "";
            string sSrchKey = "";
            string sEnumTemp = "";
            const string sLongPathPrefix = @"\\?\";
            int i = 0;
            try
            {
                sEnumTemp = sEnumPath;

                //Get the search key
                if (!bFile)
                {
                    // A single character is treated as a drive letter. For example, "D" becomes
                    // "D:\" before the pattern is added.
                    if (sEnumTemp.Length == 1)
                    {
                        sEnumTemp += ":\\";
                    }

                    if (!sEnumTemp.EndsWith("\\"))
                    {
                        sEnumTemp += "\\";
                    }
                    // With bFile false the search key is the folder, the pattern and a trailing
                    // NUL, for example "D:\Set\*.*\0".
                    sSrchKey = sEnumTemp + SearchCriteria + "\0";
                }
                else
                {
                    sSrchKey = sEnumTemp;
                }

                // Keys longer than 240 characters get the "\\?\" long-path prefix so that
                // FindFirstFile can accept paths beyond the usual length limit.
                if (sSrchKey.Length > 240)
                    hFind = IDComponent.Utility.UtilDeclare.FindFirstFile(sLongPathPrefix + sSrchKey, out m_fData);
                else
                    hFind = IDComponent.Utility.UtilDeclare.FindFirstFile(sSrchKey, out m_fData);
                // A failed FindFirstFile skips the loop and leaves the list unchanged. An empty or
                // missing folder therefore adds nothing.
                if (hFind != INVALID_HANDLE_VALUE)
                {
                    do
                    {
                        // The one-millisecond pause per entry slows the listing in proportion to
                        // the number of entries.
                        System.Threading.Thread.Sleep(1);
                        ++i;
                        key = Util.StripNull(m_fData.cFileName, false);
                        // The "." and ".." entries are skipped so the recursion never walks back
                        // up or loops on the same folder.
                        if (key != "." && key != "..")
                        {
                            m_fData.cFileName = Util.StripNull(m_fData.cFileName, false);
                            // An entry whose name is empty after NULs are stripped is skipped. The
                            // next entry is fetched before continue, because continue jumps
                            // straight to the loop condition.
                            if (m_fData.cFileName.CompareTo("") == 0)
                            {
                                fFound = IDComponent.Utility.UtilDeclare.FindNextFile(hFind, ref m_fData);
                                continue;
                            }

                            if (!bFile)
                            {
                                sTemp = m_fData.cFileName;
                            }
                            if (i % 10 == 0)
                            {
                                i = 0;
                            }
                            // An entry is used only if its attributes can be read at the built
                            // path. Entries that fail this check are neither listed nor searched
                            // into.
                            if (IDComponent.Utility.UtilDeclare.GetFileAttributes(sEnumTemp + sTemp) != IDComponent.Utility.UtilDeclare.INVALID_FILE_ATTRIBUTES)
                            {
                                // Folders are searched recursively with the same pattern, and
                                // other entries are appended as folder plus name.
                                if (sTemp != "" && (m_fData.dwFileAttributes & FileAttributes.Directory) != 0)
                                {
                                    GetFolderSizeitems(sEnumTemp + sTemp, SearchCriteria, bFile, ref m_enumFiles);
                                }
                                else
                                {
                                    m_enumFiles.Add(sEnumTemp + sTemp);
                                }
                            }
                        }
                        fFound = IDComponent.Utility.UtilDeclare.FindNextFile(hFind, ref m_fData);
                    } while (fFound);

                    // The search handle is closed once the entries run out, and the field is reset
                    // so the check below does nothing.
                    if (hFind != INVALID_HANDLE_VALUE)
                    {
                        IDComponent.Utility.UtilDeclare.FindClose(hFind);
                        hFind = INVALID_HANDLE_VALUE;
                    }
                }

                if (hFind != INVALID_HANDLE_VALUE)
                {
                    IDComponent.Utility.UtilDeclare.FindClose(hFind);
                    hFind = INVALID_HANDLE_VALUE;
                }
            }
            catch
            {
            }
        }
        #endregion

        #region ReadExchnageBackupIni
         /// <summary>
         /// Reads ExchBackupINI.ini from the folder of sIniFilePath; the file name in that path is
         /// ignored. It fills Exchgangeinfo in one of two layouts. Any exception, including a
         /// non-numeric count or a repeated key in Hashtable.Add, is traced, and entries added
         /// before it remain.
         /// </summary>
         public void ReadExchnageBackupIni(string sIniFilePath, ref string sServername, ref string sExchVer, ref Hashtable Exchgangeinfo)
        {

            Util util;
            util = new Util(IBLocalpath, Application.StartupPath);
            try
            {
                string sprodline = "";
                int k;



                string EndIndex = GetEndIndex(sIniFilePath);
                //Getting the  Server Name
                util.ReadUserProfile(GetEndIndex(sIniFilePath), "ExchBackupINI.ini", "Microsoft Exchange Server",
                    "SNAME", ref sprodline);
                // The server name comes from SNAME, or from SAName when SNAME is empty.
                if (sprodline == "")
                {
                    util.ReadUserProfile(GetEndIndex(sIniFilePath), "ExchBackupINI.ini", "Microsoft Exchange Server",
                    "SAName", ref sprodline);
                }
                sServername = sprodline;
                sprodline = "";
                //Getting the backup Type

                util.ReadUserProfile(GetEndIndex(sIniFilePath), "ExchBackupINI.ini", "Microsoft Exchange Server", "VSSBackup", ref sprodline);
                // A VSSBackup value of at least two characters selects the VSS layout. An empty or
                // one-character value falls through to the storage-group layout.
                if (sprodline.Length > 1)
                {
                    sExchVer = "VSSBackup";

                    //Reading the database
                    util.ReadUserProfile(GetEndIndex(sIniFilePath), "ExchBackupINI.ini", "BACKEDUP Databases", "NODB", ref sprodline);
                    // The NODB count drives the DB1..DBk loop, and a non-numeric count throws into
                    // the catch. sExchVer is set only in this branch.
                    k = System.Convert.ToInt32(sprodline);
                    string sdatabase = "";
                    for (int i = 1; i <= k; i++)
                    {


                        string storagepath = "";
                        util.ReadUserProfile(GetEndIndex(sIniFilePath), "ExchBackupINI.ini", "BACKEDUP Databases", "DB" + System.Convert.ToString(i), ref storagepath);
                        sdatabase = storagepath + '\u0008' + sdatabase;




                    }
                    // In the VSS layout the whole database list is stored under the server name as
                    // a single entry.
                    Exchgangeinfo.Add(sServername, sdatabase);




                }
                else
                {
                    // In the storage-group layout, each group maps to its databases, and the
                    // server name maps to the list of groups.
                    string sstoragepath = "";
                    string sdatabase = "";

                    util.ReadUserProfile(GetEndIndex(sIniFilePath), "ExchBackupINI.ini", "BACKEDUP STORAGE GROUPS", "NOSG", ref sprodline);
                    // A missing NOSG leaves Exchgangeinfo unchanged, because nothing in this
                    // branch is added.
                    if (sprodline.Length >= 1)
                    {
                        int scnt = System.Convert.ToInt32(sprodline);
                        for (int i = 1; i <= scnt; i++)
                        {
                            util.ReadUserProfile(GetEndIndex(sIniFilePath), "ExchBackupINI.ini", "BACKEDUP STORAGE GROUPS", "SG" + System.Convert.ToString(i), ref sprodline);
                            // Group names of one character or less are skipped.
                            if (sprodline.Length > 1)
                            {
                                sstoragepath = sstoragepath + '\u0008' + sprodline;
                                string DBDet = "";
                                string SDBDet = "BKP INFO OF->" + sprodline;
                                string nobkppath = "NODB";
                                util.ReadUserProfile(GetEndIndex(sIniFilePath), "ExchBackupINI.ini", SDBDet, nobkppath, ref DBDet);
                                // The database list for this group is rebuilt from the "BKP INFO
                                // OF-><group>" section, using its NODB count.
                                if (DBDet.Length >= 1)
                                {
                                    int dbcnt = System.Convert.ToInt32(DBDet);

                                    sdatabase = "";
                                    for (int j = 1; j <= dbcnt; j++)
                                    {
                                        string storagepath = "";


                                        util.ReadUserProfile(GetEndIndex(sIniFilePath), "ExchBackupINI.ini", "BKP INFO OF->" + sprodline, "DB" + System.Convert.ToString(j), ref storagepath);
                                        sdatabase = storagepath + '\u0008' + sdatabase + '\u0008';
                                    }

                                }
                                // Hashtable.Add throws on a repeated group name. The catch then
                                // traces the error, and the remaining groups and the server entry
                                // are not added.
                                Exchgangeinfo.Add(sprodline, sdatabase);
                            }

                        }
                        // The server key is added last, after every group entry.
                        Exchgangeinfo.Add(sServername, sstoragepath);
                    }
                }


            }
            catch (Exception ex)
            {
                util.Write_Trace("Error in Read in ReadExchangeBackupIni Reason::" + ex.ToString());
            }
        }
        #endregion

        #region ExchangeRestore
        public void ExchangeRestore()
        {
            Util util = new Util(IBLocalpath, Application.StartupPath);
        }
        #endregion
        #region IsExchange
        /// <summary>
        /// Returns the native IsExchangeInstalled result, which the tree methods treat as 0 for
        /// "not available", and stores it in sExchangeVersion.
        /// </summary>
        public long IsExchange()
        {
            int nResult = 0;
            Util Util = new Util(IBLocalpath, Application.StartupPath);
            try
            {
                // This assignment replaces any year set by GetExchangeVersionInfo. If the call
                // throws, for example because ExchangeAPI.dll cannot be loaded, the field keeps
                // its earlier value.
                nResult = (int)IsExchangeInstalled();
                sExchangeVersion = nResult;
            }
            catch (Exception ex)
            {
                // The error is traced and 0 is returned. The tree methods then log that the server
                // is unavailable and return true.
                Util.Write_Trace("Error in IsExchange " + ex.ToString());
            }
            return nResult;
        }
        #endregion
        #region FillExchangeTreefor2007
        /// <summary>
        /// Writes the server name, the registered backup applications, the Information Store
        /// instance names and each instance's database names to ExchTreeInfo.ini under IBLocalpath.
        /// It returns false only when SetPrivilegeBkp or LoadExchangeDll fails; an unavailable
        /// server or any exception still gives true.
        /// </summary>
        public bool FillExchangeTreefor2007()
        {
            try
            {
                string serName = "";
                string AnnotName = "";
                string Dbnames = "";
                string[] arrName = null;
                Util Util = new Util(IBLocalpath, Application.StartupPath);
                try
                {
                    // IsExchange both tests availability and sets sExchangeVersion, which is
                    // copied into exchVersion below.
                    if (IsExchange() == 0)
                    {
                        Util.Write_Trace("Unable to retrieve the information from Exchange Server.\\nPlease check if exchange server is running."); ;
                    }
                    else
                    {
                        long exchVersion = sExchangeVersion;
                        // The privilege is requested and the DLL loaded before any name queries,
                        // and a failure in either stops the method with false.
                        Boolean status = SetPrivilegeBkp();
                        if (status == false)
                        {
                            Util.Write_Trace("Error in SetPrivilegeBkp");
                            return status;
                        }


                        if (LoadExchangeDll() == false)
                        {
                            Util.Write_Trace("Error in LoadExchangeDll");
                            return false;
                        }

                        // The padded strings hold 600, 3000 and 600 spaces. The code reads the
                        // results back from these same strings after each native call, trimming
                        // spaces and NULs.
                        string sServername = "";
                        sServername = sServername.PadLeft(600, ' ');
                        string sAnnotation = "";
                        string sInstance = "";
                        sInstance = sInstance.PadLeft(600, ' ');
                        sAnnotation = sAnnotation.PadLeft(3000, ' ');
                        serName = sServername;
                        AnnotName = sAnnotation;
                        // The queries run only when IsExchange returned 1. Any other non-zero
                        // value still takes the privilege and loads the DLL, but queries nothing.
                        if (exchVersion == 1)
                        {
                            // A non-zero return skips the EXCHServer key, but the code still
                            // queries the registered applications.
                            int ret = (int)GetServerName(serName);
                            if (ret == 0)
                            {
                                sExchangeServerName = serName.Trim().Trim('\0');
                                serName = serName.Trim().Trim('\0');
                                Util.WriteUserProfile(IBLocalpath, "\\ExchTreeInfo.ini", "IBEXCHINFO", "EXCHServer", serName);

                            }

                            if ((int)GetBackupRestoreRegistered("", AnnotName) == 0)
                            {
                                AnnotName = AnnotName.Trim().Trim('\0');
                                Util.WriteUserProfile(IBLocalpath, "\\ExchTreeInfo.ini", "IBEXCHINFO", "EXCHAnnotName", AnnotName);
                                // The registered names are separated by '#'. Only the one equal to
                                // "Microsoft Information Store", ignoring case, is explored
                                // further.
                                arrName = AnnotName.Split('#');

                                for (int j = 0; j < arrName.Length; j++)
                                {

                                    if (arrName[j].ToLower() == "Microsoft Information Store".ToLower())
                                    {
                                        string dispname = "";
                                        dispname = dispname.PadLeft(6000, ' ');
                                        // The instance names come back in a 6000-character buffer.
                                        // That buffer is written to the INI before trimming, and
                                        // then split on '#'.
                                        GetInstanceNames(serName, arrName[j], dispname);
                                        Util.WriteUserProfile(IBLocalpath, "\\ExchTreeInfo.ini", "IBEXCHINFO", "EXCHInstanceNames", dispname);

                                        dispname = dispname.Trim().Trim('\0');

                                        string[] TempArr = dispname.Split('#');
                                        for (int k = 0; k < TempArr.Length; k++)
                                        {
                                            // Every instance reuses the same 600-space string as
                                            // its database-name buffer. Empty pieces between '#'
                                            // separators are skipped.
                                            Dbnames = sInstance;
                                            if (TempArr[k] != "")
                                            {
                                                GetDatabaseDisplaynames(serName, arrName[j],
                                                    TempArr[k], Dbnames);
                                                Util.WriteUserProfile(IBLocalpath, "\\ExchTreeInfo.ini", TempArr[k],
                                                    "EXCHDatabaseNames", Dbnames);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }

            }
            catch (Exception)
            {
            }
            // True is returned both after a successful query and after any swallowed exception.
            return true;
        }
        #endregion
        #region FillExchangeTreeview
        /// <summary>
        /// Runs the same steps as FillExchangeTreefor2007, with the same buffer sizes, the same
        /// gate on sExchangeVersion equal to 1, and the same return values. It writes the same keys
        /// to ExchTreeInfo.ini under IBLocalpath.
        /// </summary>
        public bool FillExchangeTreeview()
        {
            try
            {
                string serName = "";
                string AnnotName = "";
                string Dbnames = "";
                string[] arrName = null; 
                Util Util = new Util(IBLocalpath, Application.StartupPath);
                try
                {
                    if (IsExchange() == 0)
                    {
                        // If Exchange is unavailable, the condition is only traced and the method
                        // still returns true.
                        Util.Write_Trace("Unable to retrieve the information from Exchange Server.\\nPlease check if exchange server is running."); ;
                    }
                    else
                    {
                        long exchVersion = sExchangeVersion;
                        Boolean status = SetPrivilegeBkp();
                        if (status == false)
                        {
                            Util.Write_Trace("Error in SetPrivilegeBkp");
                            return status;
                        }

                    
                        if (LoadExchangeDll() == false)
                        {
                            Util.Write_Trace("Error in LoadExchangeDll");
                            return false;
                        }

                        string sServername = "";
                        sServername = sServername.PadLeft(600, ' ');
                        string sAnnotation = "";
                        string sInstance = "";
                        sInstance = sInstance.PadLeft(600, ' ');
                        sAnnotation = sAnnotation.PadLeft(3000, ' ');
                        serName = sServername;
                        AnnotName = sAnnotation;
                        if (exchVersion == 1)
                        {
                            int ret = (int)GetServerName(serName);
                            if (ret == 0)
                            {
                                sExchangeServerName = serName.Trim().Trim('\0');
                                serName = serName.Trim().Trim('\0');
                                Util.WriteUserProfile(IBLocalpath, "\\ExchTreeInfo.ini", "IBEXCHINFO", "EXCHServer", serName);

                            }

                            if ((int)GetBackupRestoreRegistered("", AnnotName) == 0)
                            {
                                AnnotName = AnnotName.Trim().Trim('\0');
                                Util.WriteUserProfile(IBLocalpath, "\\ExchTreeInfo.ini", "IBEXCHINFO", "EXCHAnnotName", AnnotName);
                                arrName = AnnotName.Split('#');

                                for (int j = 0; j < arrName.Length; j++)
                                {
                                   
                                    if (arrName[j].ToLower() == "Microsoft Information Store".ToLower())
                                    {
                                        string dispname = "";
                                        dispname = dispname.PadLeft(6000, ' ');
                                        GetInstanceNames(serName, arrName[j], dispname);
                                        Util.WriteUserProfile(IBLocalpath, "\\ExchTreeInfo.ini", "IBEXCHINFO", "EXCHInstanceNames", dispname);

                                        dispname = dispname.Trim().Trim('\0');

                                        string[] TempArr = dispname.Split('#');
                                        for (int k = 0; k < TempArr.Length; k++)
                                        {
                                            // Each non-empty instance writes its database names
                                            // under a section named after the instance itself.
                                            Dbnames = sInstance;
                                            if (TempArr[k] != "")
                                            {
                                                GetDatabaseDisplaynames(serName,arrName[j],
                                                    TempArr[k], Dbnames);
                                                Util.WriteUserProfile(IBLocalpath, "\\ExchTreeInfo.ini",  TempArr[k],
                                                    "EXCHDatabaseNames", Dbnames);

                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }

            }
            catch (Exception)
            {
            }
            return true;
        }
        #endregion
        #region FillExchangeview
        /// <summary>
        /// Does the same queries as FillExchangeTreeview, and also returns them to the caller.
        /// Server receives the trimmed server name, and ExchangeTree receives "EXCHAnnotName", the
        /// instance list under the server name, and the database names under each instance.
        /// Exceptions, including duplicate keys, are swallowed, so true can come with a partial
        /// table.
        /// </summary>
        public bool FillExchangeview(ref string Server,ref Hashtable ExchangeTree)
        {
            try
            {
                string serName = "";
                string AnnotName = "";
                string Dbnames = "";
                string[] arrName = null;
                Util Util = new Util(IBLocalpath, Application.StartupPath);
                try
                {
                    if (IsExchange() == 0)
                    {
                        Util.Write_Trace("Unable to retrieve the information from Exchange Server.\\nPlease check if exchange server is running."); ;
                    }
                    else
                    {
                        long exchVersion = sExchangeVersion;
                        Boolean status = SetPrivilegeBkp();
                        if (status == false)
                        {
                            Util.Write_Trace("Error in SetPrivilegeBkp");
                            return status;
                        }


                        if (LoadExchangeDll() == false)
                        {
                            Util.Write_Trace("Error in LoadExchangeDll");
                            return false;
                        }

                        string sServername = "";
                        sServername = sServername.PadLeft(600, ' ');
                        string sAnnotation = "";
                        string sInstance = "";
                        sInstance = sInstance.PadLeft(600, ' ');
                        sAnnotation = sAnnotation.PadLeft(3000, ' ');
                        serName = sServername;
                        AnnotName = sAnnotation;
                        if (exchVersion == 1)
                        {
                            int ret = (int)GetServerName(serName);
                            if (ret == 0)
                            {
                                sExchangeServerName = serName.Trim().Trim('\0');
                                serName = serName.Trim().Trim('\0');
                                // Server is set only when GetServerName returns 0. Otherwise it
                                // keeps the caller's value, which is then used as a key below.
                                Server = serName;
                                Util.WriteUserProfile(IBLocalpath, "\\ExchTreeInfo.ini", "IBEXCHINFO", "EXCHServer", serName);

                            }

                            if ((int)GetBackupRestoreRegistered("", AnnotName) == 0)
                            {
                                AnnotName = AnnotName.Trim().Trim('\0');
                                Util.WriteUserProfile(IBLocalpath, "\\ExchTreeInfo.ini", "IBEXCHINFO", "EXCHAnnotName", AnnotName);
                                arrName = AnnotName.Split('#');

                                for (int j = 0; j < arrName.Length; j++)
                                {
                                   
                                    if (arrName[j].ToLower() == "Microsoft Information Store".ToLower())
                                    {
                                        // Hashtable.Add throws on a repeated key. Calling this
                                        // method twice with the same table therefore stops at this
                                        // line, and the method still returns true.
                                        ExchangeTree.Add("EXCHAnnotName", "Microsoft Information Store");
                                        string dispname = "";
                                        dispname = dispname.PadLeft(6000, ' ');
                                        GetInstanceNames(serName, arrName[j], dispname);
                                        Util.WriteUserProfile(IBLocalpath, "\\ExchTreeInfo.ini", "IBEXCHINFO", "EXCHInstanceNames", dispname);

                                        dispname = dispname.Trim().Trim('\0');
                                        // The server name maps to the trimmed instance list, still
                                        // separated by '#'. A null Server makes Add throw into the
                                        // catch.
                                        ExchangeTree.Add(Server,dispname);
                                        string[] TempArr = dispname.Split('#');
                                        for (int k = 0; k < TempArr.Length; k++)
                                        {
                                            string sDbnames = "";
                                            // Unlike the other two tree methods, each instance
                                            // gets a fresh 600-space buffer for its database
                                            // names.
                                            sDbnames = sDbnames.PadLeft(600, ' ');
                                            Dbnames = sDbnames;
                                            if (TempArr[k] != "")
                                            {
                                                GetDatabaseDisplaynames(serName,arrName[j],
                                                    TempArr[k], Dbnames);
                                                Dbnames = Dbnames.Trim().Trim('\0');
                                                // The database names are trimmed before they go into
                                                // the table. They are written to ExchTreeInfo.ini in
                                                // the same trimmed form.
                                                ExchangeTree.Add(TempArr[k],Dbnames);
                                                Util.WriteUserProfile(IBLocalpath, "\\ExchTreeInfo.ini", TempArr[k],
                                                    "EXCHDatabaseNames", Dbnames);

                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }

            }
            catch (Exception)
            {
            }
            return true;
        }
        #endregion
        #region ExchSrvrRestore
        /// <summary>
        /// Starts the restore helper for VersionExch, passing it TempPath and ExchIniPath through
        /// ExRestStatus.ini, and returns true only if Status in that file reads "1" afterwards. Any
        /// exception gives false.
        /// </summary>
        public bool  ExchSrvrRestore(string TempPath, string ExchIniPath,long VersionExch)
        {
            string sOption="";
            string ilocPathsrc1 = "";
            string sCmdline = "";
            bool bRetStatus=true;
            try
            {
                Util objutil = new Util(IBLocalpath, Application.StartupPath);
                // The folder ends in the system's separator: Mono reads a trailing backslash in the helper's
                // arguments as an unfinished escape and does not start it.
                ilocPathsrc1 = IDComponent.Utility.Util.GetShortPath(System.Windows.Forms.Application.StartupPath + Path.DirectorySeparatorChar);
                // The old status file is deleted first, so a Status left by an earlier run is not
                // read as this run's result.
                Util.Delete(false, IBLocalpath + @"\IBCOMMON\ExRestStatus.ini");  
                // writing the restore ini file to the local path IBCOMMON\ExRestStatus.ini
                objutil.WriteUserProfile(IBLocalpath + "\\IBCOMMON\\", "ExRestStatus.ini", "EXCHRESTORE", "RestTempPath", TempPath + "\\\\");
                // TempPath is stored with two backslashes appended, and the backup INI path is
                // stored as given. The helper reads both from the EXCHRESTORE section.
                objutil.WriteUserProfile(IBLocalpath + "\\IBCOMMON\\", "ExRestStatus.ini", "EXCHRESTORE", "BackupINIFilePath", ExchIniPath);
                // For 2007 the helper is IB_ID_EXCHBKP64EXE, quoted, in the startup folder, with
                // an option of " 2" followed directly by that folder and no space between them.
                // For 2010 and 2013 the helper's resource name is passed alone, with no option.
                if (VersionExch == 2007)
                {
                    sOption = " 2" + ilocPathsrc1;
                    
                   sCmdline = "\"" + ilocPathsrc1 + IB_ID_EXCHBKP64EXE + "\"";

                }
                else if (VersionExch == 2010)
                {
                    sCmdline = IB_ID_EXCHBKP2010EXE;
                }
                else if (VersionExch == 2013)
                {
                    sCmdline = IB_ID_EXCHBKP2013EXE;
                }
                    else
                {
                    // Any version other than 2007, 2010 or 2013 uses IB_ID_EXCHBKPEXE from the
                    // startup folder, with the same " 2" plus folder option as 2007.
                    sOption = " 2" + ilocPathsrc1;
                    sCmdline ="\"" + ilocPathsrc1 + IB_ID_EXCHBKPEXE + "\"";
                }
                // The status is read right after this call returns, so the result is correct only
                // if the helper has written Status by then.
                ExchangeUtil.ShellExecuteforSQlExchange(sCmdline, sOption);
                string ExchRestatud = "";

                // reading the status from the local path ini file
                 objutil.ReadUserProfile(IBLocalpath + "\\IBCOMMON\\", "ExRestStatus.ini", "EXCHRESTORE", "Status", ref ExchRestatud);
                 // Only the exact text "1" counts as success. An empty or any other value gives
                 // false.
                 bRetStatus = ((ExchRestatud == "1") ? true : false);
                 
            }
            catch (Exception)
            {
                bRetStatus = false; 
            }
            return bRetStatus;
        }
        #endregion
    }


}
