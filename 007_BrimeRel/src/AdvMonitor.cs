/*
 * Runs an Exchange database backup on a worker thread and reports its progress while waiting for
 * it. StartExchangeBackup splits the '\b'-separated command arguments and connects a UNC
 * destination with stored mapped-drive credentials. It then starts DoExchangeBackup on its own
 * thread and polls every five seconds. Each poll calls CalculateExchBackupProgress, which turns
 * the pipe-separated Exchange_BackupProgress.txt into an item string sent over TCP and copied to
 * exchbkpprogress_ui.txt, and reads the termination file for a cancel request. The worker and the
 * poller share only bExchBackupFailed; the constructor must run first, since it loads the resource
 * names and creates the objUtil every method uses.
 */
using ExchDBBkp;
using IDComponent.AppResource;
using IDComponent.TCP;
using IDComponent.Utility;
using Microsoft.Win32;
using Microsoft.Win32.SafeHandles;
using Newtonsoft.Json.Linq;
using OSInfo;
using Sqlwrapper;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Windows.Forms;
namespace BrimeRel
{  
    partial class AdvMonitor
    {

        #region Constants
        /// <summary>
        /// These are not compile-time constants: each starts empty and is filled from
        /// ResourceDictionary in the constructor, so they hold real names only after construction.
        /// </summary>
        string IBCOMMON = String.Empty;
        string APPPATH = "";
        string OPEN_FILE_STATUS_LAUNCH_FILE = String.Empty;
        string ADMIN_ADV_FILE = String.Empty;
        string ADMSTATUS = String.Empty;

        string ADMIN_ADV_FILE_DISKIMG = String.Empty;
        string ADMSTATUS_DISKIMG = String.Empty;
        string IBID_DISKIMAGEBACKUPEXE = String.Empty;
        string IBIDDISKIMAGEDATA = String.Empty;
        string IBIDDISKIMAGEDATA_DEDUP = String.Empty;
        string IB_ID_SYSTEMBKPEXE = String.Empty;
        string IBIDSYSTEMIMAGEDATA = String.Empty;
        string IBWININI = String.Empty;
        string ELMERAIDRIVE = String.Empty;
        string IBWINIDRIVEINI = String.Empty;
        string IBWINSERVERINI = String.Empty;
        string strSessionFile = String.Empty;


        #endregion
        string strLocalPath = null;
        public int totalMailBox;
        /// <summary>
        /// Written by the worker thread in DoExchangeBackup and read by the polling thread after
        /// the worker ends; volatile makes the polling thread read the current value rather than a
        /// cached one.
        /// </summary>
        volatile bool bExchBackupFailed = false;

      
        const uint IOCTL_VOLUME_GET_VOLUME_DISK_EXTENTS = 0x00560000;

        // internal variables
        IDComponent.Utility.Util objUtil = null;
        /// <summary>
        /// SetLastError = true on these imports lets Marshal.GetLastWin32Error report the Win32
        /// error after a failed call. This overload takes a SafeHandle and a ref byte count; the
        /// overload further down takes a raw IntPtr and an out count.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "DeviceIoControl", SetLastError = true)]
        public static  extern bool DeviceIoControl(
          SafeHandle hDevice, uint dwIoControlCode,
         IntPtr lpInBuffer, uint nInBufferSize,
          [Out] IntPtr lpOutBuffer, uint nOutBufferSize,
           ref uint lpBytesReturned, IntPtr lpOverlapped);

        /// <summary>
        /// CharSet.Auto picks the Unicode CreateFileW entry on current Windows, and the result
        /// comes back wrapped in a SafeFileHandle that closes itself on dispose.
        /// </summary>
        [DllImport("kernel32.dll", EntryPoint = "CreateFile", CharSet = CharSet.Auto, SetLastError = true, CallingConvention = CallingConvention.StdCall)]
        public static extern SafeFileHandle CreateFile(string lpFileName, uint dwDesiredAccess, uint dwShareMode, IntPtr SecurityAttributes, uint dwCreationDisposition, uint dwFlagsAndAttributes, IntPtr hTemplateFile);




        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool GetVolumeNameForVolumeMountPoint(string lpszVolumeMountPoint, [Out] StringBuilder lpszVolumeName, int cchBufferLength);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool DeviceIoControl(IntPtr hDevice, uint dwIoControlCode, IntPtr lpInBuffer, uint nInBufferSize, IntPtr lpOutBuffer, uint nOutBufferSize, out uint lpBytesReturned, IntPtr lpOverlapped);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern bool CloseHandle(IntPtr hObject);



        #region Constructors
        /// <summary>
        /// Stores the local base path and app path, then resolves every resource-backed name;
        /// objUtil is created last so it receives the paths already stored.
        /// </summary>
        public AdvMonitor(string localPath, string sAppPath)
        {
            // Local Domain path 
            strLocalPath = localPath;
            APPPATH = sAppPath;
            IBCOMMON = ResourceDictionary.Resources.GetResource("IBCOMMON");
            OPEN_FILE_STATUS_LAUNCH_FILE = ResourceDictionary.Resources.GetResource("OpenFileLaunchStatus");
            ADMIN_ADV_FILE = ResourceDictionary.Resources.GetResource("admadv");
            ADMSTATUS = ResourceDictionary.Resources.GetResource("admstatus");


            ADMIN_ADV_FILE_DISKIMG = ResourceDictionary.Resources.GetResource("ADMIN_ADV_FILE_DISKIMG");
            ADMSTATUS_DISKIMG = ResourceDictionary.Resources.GetResource("ADMSTATUS_DISKIMG");
            IB_ID_SYSTEMBKPEXE = ResourceDictionary.Resources.GetResource("IB_ID_SYSTEMBKPEXE");
            IBID_DISKIMAGEBACKUPEXE = ResourceDictionary.Resources.GetResource("IBID_DISKIMAGEEXE");
            IBIDDISKIMAGEDATA = ResourceDictionary.Resources.GetResource("IBIDDISKIMAGEDATA");
            // The only name here set from a literal instead of a resource lookup.
            IBIDDISKIMAGEDATA_DEDUP = "IDDriveImage";
            IBIDSYSTEMIMAGEDATA = ResourceDictionary.Resources.GetResource("IBIDSYSTEMIMAGEDATA");
            // Reads the same resource key as IBWINIDRIVEINI two lines below, so both fields end up
            // with the same value.
            IBWININI = ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");
            ELMERAIDRIVE = ResourceDictionary.Resources.GetResource("ELMERAIDRIVE");
            IBWINIDRIVEINI = ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");
            IBWINSERVERINI = ResourceDictionary.Resources.GetResource("IBWINSERVERINI");

            objUtil = new IDComponent.Utility.Util(strLocalPath, APPPATH);

        }
        #endregion

        #region StartExchangeBackup
        public Dictionary<string, DiskInfo> InternalDiskInfo = new Dictionary<string, DiskInfo>();


        /// <summary>
        /// Returns true only when the user cancelled; a completed backup, a failed backup, a
        /// connection or folder error and any exception all return false. Callers must read
        /// strAdmStatus ("1" completed, "3" cancelled) to tell success from failure.
        /// </summary>
        public bool StartExchangeBackup(string exchBackupFile, string cmdArgs, string termfile, string strAdmStatus,string sSessionFile)
        {
            ExchDBBkp.Exch_db objdb = null;
            string backuppath = string.Empty;

            try
            {


                string upgradestatus = string.Empty;
                bool bUserCancelled = false;
                string sAppUserName = string.Empty;
                Stopwatch swStopWatch = null;
                ProgressType progressType = ProgressType.ID_AM_GDRIVE_BACKUP_PROGRESS;
                string strUNCPath = string.Empty;
                backuppath = string.Empty;
                string sFinalUNCPath = string.Empty;

                // The three fields are the temporary or destination location, the backup type and
                // an optional UNC root. If the type field is missing, the index below throws and
                // the outer catch returns false.
                string[] arrCmdArgs = cmdArgs.Split(new char[] { '\b' });

                string tempLocation = arrCmdArgs[0];

                string strBackupType = arrCmdArgs[1];

                backuppath = tempLocation;

                // A missing third field leaves strUNCPath empty instead of failing the call.
                try
                {
                    strUNCPath = arrCmdArgs[2];
                }
                catch
                {

                }

                objUtil.Write_Trace("StartExchangeBackup - Parameters: exchBackupFile: " + exchBackupFile + " tempLocation: " + tempLocation + " strUNCPath: " + strUNCPath + " cmdArgs: " + cmdArgs);

                objdb = new ExchDBBkp.Exch_db();

                // With no session file given, a new timestamped one is created and passed back
                // through the ref argument, so every later Write_Log call uses it.
                if (string.IsNullOrEmpty(sSessionFile))
                    IDComponent.Utility.Util.CreateTimeStampFile(ref sSessionFile);

                objUtil.Write_Log(sSessionFile, "[HEADER:]", 0);

                try
                {
                    // Only UNC destinations go through credential lookup, folder creation and the
                    // write-access check; a local path goes straight to the backup.
                    if (backuppath.StartsWith(@"\\"))
                    {
                        bool bFoundMapDrive = false;
                        bool bFoundMapDrive1 = false;
                        string strTrimmedUNCPath = strUNCPath.TrimEnd('\\');
                        // First source of stored credentials. If a record comes back with an empty
                        // UNCPath, the lookup is repeated with the host part switched between IP
                        // address and host name.
                        MapDriveUNCInfo mapdriveinfo = objUtil.ReadMapInformation(string.Empty, strTrimmedUNCPath, false, false);
                        if (mapdriveinfo != null)
                        {
                            if (String.IsNullOrEmpty(mapdriveinfo.UNCPath))
                            {
                                string tempUNCPath = objUtil.ToggleIPAddressHostName(strTrimmedUNCPath);
                                mapdriveinfo = objUtil.ReadMapInformation(string.Empty, tempUNCPath, false, false);
                            }
                        }

                        // A match counts only when the record has a drive letter; otherwise the
                        // second source is tried below.
                        if ((mapdriveinfo != null) && (!string.IsNullOrEmpty(mapdriveinfo.DriveLetter)))
                        {
                            bFoundMapDrive = true;

                            string sQuotaInfo = string.Empty;
                            string strError = string.Empty;
                            List<string> netUseError = new List<string>();

                            // Connects with the stored credentials; sFinalUNCPath is filled
                            // through ref with the path the connection actually used, and is then
                            // put in place of the UNC root.
                            if (!objUtil.CheckNetUseCommand_upload(strTrimmedUNCPath, mapdriveinfo.UserName, mapdriveinfo.Password, ref netUseError, ref sFinalUNCPath, ""))
                            {

                                string strNetUseError = objUtil.GetErrorByPriority(netUseError);
                                string msg = "Unable to continue Exchange server backup. Reason: Unable to connect to network drive : " + sFinalUNCPath + " Error: " + strNetUseError;
                                objUtil.Write_Trace(msg + " Because of Net Use error.");
                                objUtil.Write_Log(sSessionFile, msg, 2);



                                // map_perm.txt carries the failure kind for other components: "3"
                                // connection failed, "2" no stored mapping found, "1" no write
                                // access.
                                File.WriteAllText(objUtil.APPDATA_PATH + IBCOMMON + @"\" + "map_perm.txt", "3");
                                return false;
                            }

                            // Util.nUncPaths is a shared static list, and the Contains check keeps
                            // each connection in it once. The second-source branch below never
                            // adds to it.
                            if (!Util.nUncPaths.Contains(sFinalUNCPath))
                            {
                                objUtil.Write_Trace("(2)Adding new connection to list 'Util.nUncPath'. Connection:" + sFinalUNCPath);
                                Util.nUncPaths.Add(sFinalUNCPath);
                            }
                            backuppath = backuppath.Replace(strUNCPath, sFinalUNCPath);
                            // Normalizes to exactly one trailing backslash: "\\host\share\Exch"
                            // and "\\host\share\Exch\\" both become "\\host\share\Exch\".
                            backuppath = (backuppath.TrimEnd('\\') + "\\");
                        }

                        if (!bFoundMapDrive)
                        {
                            objUtil.Write_Trace("[StartExchangeBackup] : Did not find map data in First file. Trying in second file.");

                            List<MapDetails> mapDrivesList = objUtil.GetMapDriveDetails();
                            string strNetworkpath = strUNCPath.TrimEnd('\\');
                            // Path comparison ignores case. The loop does not stop at the first
                            // match, so every matching row is connected in turn.
                            foreach (MapDetails outrow in mapDrivesList)
                            {
                                string remotePath = outrow.RemotePath;
                                remotePath = remotePath.TrimEnd('\\');
                                string Path_toMatch = strNetworkpath;

                                // If the direct comparison fails, the configured path is tried
                                // again with its host switched between IP address and host name.
                                if (Path_toMatch.ToLowerInvariant() != remotePath.ToLowerInvariant())
                                {
                                    Path_toMatch = objUtil.ToggleIPAddressHostName(strNetworkpath);
                                }

                                if (Path_toMatch.ToLowerInvariant() == remotePath.ToLowerInvariant())
                                {
                                    bFoundMapDrive1 = true;

                                    string sQuotaInfo = string.Empty;
                                    string strError = string.Empty;
                                    List<string> netUseError = new List<string>();


                                    if (!objUtil.CheckNetUseCommand(strNetworkpath, outrow.UserName, outrow.Password, ref netUseError, ref sFinalUNCPath, "", false))
                                    {

                                        string strNetUseError = objUtil.GetErrorByPriority(netUseError);
                                        string msg = "Unable to continue Exchange server backup. Reason: Unable to connect to network drive : " + sFinalUNCPath + " Error: " + strNetUseError;
                                        objUtil.Write_Trace(msg + " Because of Net Use error.");
                                        objUtil.Write_Log(sSessionFile, msg, 2);


                                        File.WriteAllText(objUtil.APPDATA_PATH + IBCOMMON + @"\" + "map_perm.txt", "3");
                                        return false;
                                    }
                                    backuppath = backuppath.Replace(strUNCPath, sFinalUNCPath);
                                    backuppath = (backuppath.TrimEnd('\\') + "\\");
                                }
                            }
                        }

                        if (!bFoundMapDrive && !bFoundMapDrive1)
                        {
                            string msg = "Unable to continue Exchange server backup. Reason: Unable to connect to network drive : " + strUNCPath;
                            objUtil.Write_Trace(msg + " Because Mapped drive details file not found.");
                            objUtil.Write_Log(sSessionFile, msg, 2);


                            File.WriteAllText(objUtil.APPDATA_PATH + IBCOMMON + @"\" + "map_perm.txt", "2");
                            return false;
                        }

                        // A creation error returns false at once. The second Exists check catches
                        // the case where CreateDirectory returned without error but the folder
                        // still isn't there.
                        if (!Directory.Exists(backuppath))
                        {
                            try
                            {
                                Directory.CreateDirectory(backuppath);
                            }
                            catch (Exception Ex1)
                            {
                                objUtil.Write_Log(sSessionFile, "Exchange server Backup: Error while creating the directory: " + backuppath + @"\ Reason: " + Ex1.Message.ToString(), 2);
                                objUtil.Write_Trace("AdvMonitor.StartExchangeBackup - Error in CreateDirectory:  " + backuppath + " Reason: " + Ex1.ToString());
                                return false;
                            }
                        }


                        if (!Directory.Exists(backuppath))
                        {
                            objUtil.Write_Log(sSessionFile, "Exchange server Backup: Unable to create the directory: " + backuppath, 2);
                            objUtil.Write_Trace("AdvMonitor.StartExchangeBackup: Exchange server Backup: Unable to create the directory: " + backuppath);
                            return false;
                        }

                        // A false Result means the folder can't be written to, which is reported
                        // through map_perm.txt as "1".
                        if (!objUtil.ChkforWriteAccess_Folder(backuppath).Result)
                        {
                            objUtil.Write_Log(sSessionFile, "Exchange server Backup: Unable to continue backup. Reason: Permission denied to the path: " + backuppath, 2);
                            objUtil.Write_Trace("AdvMonitor.StartExchangeBackup: Exchange server Backup: Unable to continue backup. Reason: Permission denied to the path: " + backuppath);
                            File.WriteAllText(objUtil.APPDATA_PATH + IBCOMMON + @"\" + "map_perm.txt", "1");
                            return false;
                        }

                    }
                }
                catch (Exception ExMap)
                {
                    objUtil.Write_Trace("Error in AdvMonitor.StartExchangeBackup, Mapped drive: " + ExMap.ToString());
                }

                try
                {
                    // The check is a case-insensitive suffix test: a type ending in "[local]" or
                    // "[LOCAL]" selects local-disk progress, one ending in "[Express]" selects the
                    // other type, and anything else keeps the network-drive default.
                    if (strBackupType.ToLowerInvariant().EndsWith("[Local]".ToLowerInvariant()))
                        progressType = ProgressType.ID_AM_LOCALHARDDISK_BACKUP_PROGRESS;
                    else if (strBackupType.ToLowerInvariant().EndsWith("[Express]".ToLowerInvariant()))
                        progressType = ProgressType.ID_BACKUP_PROGRESS_INFO;




                    objUtil.ReadUserProfile(objUtil.APPDATA_PATH + IBCOMMON + @"\", IBWINIDRIVEINI, ELMERAIDRIVE, "UserName", ref sAppUserName);

                    // Deletes the previous run's progress files, so the first poll skips reporting
                    // instead of showing old values.
                    IDComponent.Utility.Util.DeleteFileEx(strLocalPath + IBCOMMON + @"\" + "exchbkpprogress_ui.txt");
                    IDComponent.Utility.Util.DeleteFileEx(strLocalPath + IBCOMMON + @"\" + "Exchange_BackupProgress.txt");
                    swStopWatch = new Stopwatch();
                    swStopWatch.Reset();
                    swStopWatch.Start();
                }
                catch
                {
                }


                // Cleared before each start, so a failure from an earlier call on the same
                // instance does not carry over.
                bExchBackupFailed = false;
                // The lambda captures backuppath after the UNC rewrite, so the worker writes to
                // the connected path.
                Thread exchBackupThread = new Thread(() => DoExchangeBackup(objdb, exchBackupFile, backuppath));
                exchBackupThread.Name = "ExchBackupThread";
                exchBackupThread.Start();

                // A do-while loop, so at least one five-second wait and progress report happen
                // even if the worker ends at once. The loop runs until the worker thread ends or
                // the term file reads "3".
                do
                {
                    Thread.Sleep(5000);
                    CalculateExchBackupProgress(sAppUserName, swStopWatch, progressType);

                    objUtil.ReadUTF8file(strLocalPath, termfile, ref upgradestatus, -1);
                    if (upgradestatus.Trim() == "3")
                    {
                        bUserCancelled = true;
                        break;
                    }
                }
                while (exchBackupThread.IsAlive);

                // After the worker ends, progress is reported once more from the file as the
                // worker left it, and then the method waits another 30 seconds.
                try
                {
                    Thread.Sleep(5000);
                    CalculateExchBackupProgress(sAppUserName, swStopWatch, progressType);
                    Thread.Sleep(30000);
                }
                catch
                {
                }

                Thread.Sleep(500);
                // Built from the Hours, Minutes and Seconds parts only, so days are dropped. The
                // time also includes the trailing waits of about 35.5 seconds.
                string sTimeTaken = String.Format("{0:00}:{1:00}:{2:00}", swStopWatch.Elapsed.Hours, swStopWatch.Elapsed.Minutes, swStopWatch.Elapsed.Seconds);
                objUtil.WriteUserServerProfile("DISKIMAGETIMEELAPSED", sTimeTaken, sAppUserName);

                // A failed backup writes no status value to strAdmStatus and returns false right
                // away.
                if (bUserCancelled)
                    objUtil.WriteFile(strLocalPath + IBCOMMON + @"\", strAdmStatus, "3", System.Text.Encoding.Unicode);
                else if (bExchBackupFailed)
                {
                    objUtil.Write_Log(sSessionFile, "Exchange server Backup: Unable to complete the backup.", 2);
                    return false;
                }
                else
                    objUtil.WriteFile(strLocalPath + IBCOMMON + @"\", strAdmStatus, "1", System.Text.Encoding.Unicode);

                return bUserCancelled;
            }
            catch (Exception Ex)
            {
                objUtil.Write_Trace("Error in AdvMonitor.StartExchangeBackup: " + Ex.ToString());
                return false;
            }

        }
        #endregion

        #region CalculateExchBackupProgress
        /// <summary>
        /// Called every five seconds from StartExchangeBackup's polling loop. Any read or parse
        /// problem only skips this tick, so progress reporting never stops the backup.
        /// </summary>
        private void CalculateExchBackupProgress(string appUserName, Stopwatch swStopWatch,
                            ProgressType progressType)
        {

            string sProgressData = string.Empty;
            TimeSpan tsCurrent = TimeSpan.Zero, tsEstimatedLeft = TimeSpan.Zero;

            decimal lTimeLeft = 0;

            string dataField = string.Empty;

            int iCompletedFiles = 0;
            int iTotalfiles = 0;

            long lTotalBackupSize = 0;
            long lCompletedSize = 0;
            int backuppercent = 0;
            string exchBackupType = string.Empty;
            IDComponent.TCP.OpType opType = OpType.EXCHANGE_SERVER_BACKUP;
            try
            {
                if (File.Exists(strLocalPath + IBCOMMON + @"\" + "Exchange_BackupProgress.txt"))
                {
                    // FileShare.ReadWrite lets the file be opened while the worker still has it
                    // open for writing.
                    using (FileStream objFS = new FileStream(strLocalPath + IBCOMMON + @"\" + "Exchange_BackupProgress.txt", FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        using (StreamReader objSR = new StreamReader(objFS))
                        {
                            sProgressData = objSR.ReadToEnd().Trim();
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                objUtil.Write_Trace("Error in AdvMonitor.CalculateExchBackupProgress reading Exchange_BackupProgress.txt file: " + Ex.ToString());
            }

            if (string.IsNullOrEmpty(sProgressData))
            {
                objUtil.Write_Trace("AdvMonitor.CalculateExchBackupProgress sProgressData is empty.");
                return;
            }

            try
            {
                // Expected fields are type|percent|total size|completed size|completed files|total
                // files. For example, "Incremental|40|1000|400|4|10" gives 40 percent, 400 of 1000
                // bytes and 4 of 10 files. Extra fields are ignored, and a non-numeric field
                // throws and is traced below.
                string[] arrCmdArgs = sProgressData.Split(new char[] { '|' });

                if (arrCmdArgs.Length < 6)
                {
                    objUtil.Write_Trace("AdvMonitor.CalculateExchBackupProgress arrCmdArgs.Length: " + Convert.ToString(arrCmdArgs.Length));
                    return;
                }
                exchBackupType = arrCmdArgs[0];
                backuppercent = Convert.ToInt32(arrCmdArgs[1]);
                lTotalBackupSize = Convert.ToInt64(arrCmdArgs[2]);
                lCompletedSize = Convert.ToInt64(arrCmdArgs[3]);
                iCompletedFiles = Convert.ToInt32(arrCmdArgs[4]);
                iTotalfiles = Convert.ToInt32(arrCmdArgs[5]);


                tsCurrent = swStopWatch.Elapsed;
                string sTimeTaken = String.Format("{0:00}:{1:00}:{2:00}", tsCurrent.Hours, tsCurrent.Minutes, tsCurrent.Seconds);
                // The raw size strings are passed on, and the result is treated as seconds by
                // FromSeconds below.
                lTimeLeft = CalculateEstimatedTime(arrCmdArgs[2], arrCmdArgs[3], tsCurrent);

                tsEstimatedLeft = TimeSpan.FromSeconds(Convert.ToDouble(lTimeLeft));
                // Like the elapsed time, only the hour, minute and second parts are shown, so
                // 90000 seconds (1 day 1 hour) prints as "01:00:00".
                string sTimeLeft = String.Format("{0:00}:{1:00}:{2:00}", tsEstimatedLeft.Hours, tsEstimatedLeft.Minutes,
                    tsEstimatedLeft.Seconds);


                // isincremental prints True or False depending on whether the type contains
                // "incremental" in any case, and remainingfiles carries the total file count.
                dataField = String.Format("<item desc=\"{0}\" totpers=\"{1}\" telapse=\"{2}\" tleft=\"{3}\"  " +
                            "isincremental=\"{4}\" completedfiles=\"{5}\" remainingfiles=\"{6}\" cumsize=\"{7}\" totrfsize=\"{8}\"/>",
                            "ExchangeBkpProgress",
                            backuppercent,
                            sTimeTaken,
                            sTimeLeft,
                            exchBackupType.ToLower().Contains("incremental"),
                            Convert.ToString(iCompletedFiles),
                            Convert.ToString(iTotalfiles),
                            Convert.ToString(lCompletedSize),
                            Convert.ToString(lTotalBackupSize));

                // The message text is the progress type's integer value, then "::", then the item
                // string.
                IDComponent.TCPIP.Instance.SendMessage(new ProgressResponse(string.Empty,
                   Convert.ToString((int)progressType) + "::" + dataField,
                                        opType,
                                        appUserName, string.Empty, null));

                // Overwritten on every tick, so the UI file holds only the latest item.
                File.WriteAllText(strLocalPath + IBCOMMON + @"\" + "exchbkpprogress_ui.txt",
                            dataField);

                objUtil.Write_Trace("ExchangeBkpProgress: " + dataField + "\nTotalSize=" + Convert.ToString(lTotalBackupSize)
                    + " CompletedSize=" + Convert.ToString(lCompletedSize) + " TimeElaped=" + tsCurrent.TotalSeconds.ToString() + "Time Left = " + lTimeLeft.ToString());


            }
            catch (Exception Ex)
            {
                objUtil.Write_Trace("Error in AdvMonitor.CalculateExchBackupProgress: " + Ex.ToString());
            }
        }
        #endregion CalculateExchBackupProgress

        #region DoExchangeBackup
        /// <summary>
        /// Runs on the worker thread; errors are traced and flagged in bExchBackupFailed so the
        /// caller can tell failure from success.
        /// </summary>
        private void DoExchangeBackup( Exch_db objdb, string exchFile, string tempLocation)
        {
            try
            {
                objUtil.Write_Trace("Before calling objdb.ExchangeDatabaseBackup");
               
                // Blocks for the whole backup. The polling loop in StartExchangeBackup watches
                // IsAlive, so it ends when this call returns or throws, and a normal return counts
                // as success.
                objdb.ExchangeDatabaseBackup(exchFile, tempLocation);
                objUtil.Write_Trace("After calling objdb.ExchangeDatabaseBackup");
            }
            catch (Exception Ex)
            {
                bExchBackupFailed = true;
                objUtil.Write_Trace("Error in AdvMonitor.DoExchangeBackup: " + Ex.Message.ToString());
            }
        }
        #endregion DoExchangeBackup






    }
}
