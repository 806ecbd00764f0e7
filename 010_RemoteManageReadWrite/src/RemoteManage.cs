/*
 * Runs as a short-lived helper whose single argument packs an application id (first character), an
 * action code (second character) and, for some actions, the name of a temporary backup-set file
 * (the rest). The constructor loads the app's resource strings, resolves the exe folder and the
 * local data folder, and reads the user name; the Util and SchBackup helpers it builds are then
 * shared by every other method. Main calls SetProfileSecificData to suffix the set names, runs the
 * pre-checks for actions 6 to 9, takes a per-app named mutex and then dispatches to methods that
 * copy, merge or schedule backup-set data. The merge path writes the result and then notifies
 * another process through the TCP client wrapper.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Text;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Linq;
using System.Diagnostics;
using IDComponent.MFTEnumeration;
using Transmitters = IDComponent.TCP;
using IDComponent.Utility;
using IDComponent.Utility.Msg_Window;
using IDUserControlLib.ViewModels.MessageBoxServices;
using IDUserControlLib.ViewModels.Utility;
using System.Windows;
using IDUserControlLib.ViewModels.Window_Services;
using System.Web;
using IDComponent.Localization;
using IDComponent.Logging;
using IDComponent.TCP;
using IDComponent;
using IDComponent.Scheduler;
using IDComponent.Utility.UNC;

namespace RemoteManageReadWrite
{
    /// <summary>
    /// Instance state is shared by all methods: resource-derived names, resolved paths and the user
    /// name set by the constructor, and set names that SetProfileSecificData later suffixes, so
    /// that call must come before any set is read or written.
    /// </summary>
    class RemoteManage
    {
        #region Variables 
        /// <summary>
        /// Resource names and file names are filled in by the constructor from the application's
        /// resource dictionary and stay empty until then.
        /// </summary>
        string BACKUPSET_FILE_NAME = string.Empty;
        string IBWINSERVERINI = string.Empty;
        string IBWINIDRIVEINI = string.Empty;
        string ELMERAIDRIVE = string.Empty;
        string IBCOMMON = string.Empty;
        string SCHDATAFILE = string.Empty;
        string BACKUPSET_NAME = string.Empty;
        /// <summary>
        /// Target set for context-menu items whose first path is on a network or removable drive or
        /// is a UNC path; AddContextMenuItemsToBackupSet switches to it.
        /// </summary>
        string MAPPED_DRIVE_BACKUPSET_NAME = string.Empty;
        string REMOTE_MANAGE_DEFAULT_BKPSET = string.Empty;
        string IBLOCAL_PATH_FILE_NAME = string.Empty;
        /// <summary>
        /// Name of the immediate-backup set; for app id "1" every context-menu set name other than
        /// "default backupset" is mapped to it.
        /// </summary>
        private string BACKUPNOWSET = string.Empty;
        /// <summary>
        /// Application id kept as the resource string and compared against "1", "3" and "4" to
        /// choose behaviour.
        /// </summary>
        private string APPID = string.Empty;
        private string strCurLanguageCode = string.Empty;
        /// <summary>
        /// Set name last chosen by AddContextMenuItemsToBackupSet; Main's action 5 sends it in the
        /// content-changed message and it stays empty if the merge returned before choosing a set.
        /// </summary>
        private string bkpset_name = string.Empty;
        #endregion

        #region Methods Declarations

        /// <summary>
        /// Folder of the running exe, always ending in a backslash once GetLocalandAppDataPath
        /// succeeds.
        /// </summary>
        string applicationPath;
        /// <summary>
        /// Data folder read from the local-path file next to the exe, or the exe folder when that
        /// file is missing or blank; used as the root of the IBCOMMON tree.
        /// </summary>
        string localPath;
        /// <summary>
        /// User name read from the drive INI in the constructor; for remote-manage actions
        /// SetProfileSecificData replaces it with the profile-specific value.
        /// </summary>
        string strUserName;

        /// <summary>
        /// Buffer size, in characters, passed to GetModuleFileName and GetPrivateProfileString.
        /// </summary>
        private const int MAX_PATH_LEN = 1024;

        Util objUtil;
        SchBackup objScheduler;

        /// <summary>
        /// Win32 call; with a zero module handle it writes the full path of the current process's
        /// exe into the buffer and returns the number of characters copied.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern uint GetModuleFileName([In] IntPtr hModule, [Out] StringBuilder lpFilename, [In][MarshalAs(UnmanagedType.U4)] int nSize);

        #endregion

        /// <summary>
        /// Order matters here: resources must load before any GetResource call, the local-path file
        /// name must be known before paths are resolved, and Util needs both paths before the user
        /// profile can be read.
        /// </summary>
        public RemoteManage(int nAPP_ID)
        {
            IDComponent.AppResource.ResourceDictionary.Resources.LoadResources(nAPP_ID);
            IBWINSERVERINI = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBWINSERVERINI");
            IBWINIDRIVEINI = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");
            ELMERAIDRIVE = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("ELMERAIDRIVE");
            IBCOMMON = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBCOMMON");
            SCHDATAFILE = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("schDataFile");
            BACKUPSET_FILE_NAME = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("BackupsetFileName");
            BACKUPSET_NAME = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("BackupsetName");
            MAPPED_DRIVE_BACKUPSET_NAME = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("MappedDriveBackupsetName");
            REMOTE_MANAGE_DEFAULT_BKPSET = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("RemoteMgmtBksetName");
            IBLOCAL_PATH_FILE_NAME = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBLocalAppPathFName");
            APPID = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("Id");
            BACKUPNOWSET = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("BackupNowSetName");
            GetLocalandAppDataPath(ref localPath, ref applicationPath);
            objUtil = new Util(localPath, applicationPath);
            string strTemp = "";
            // Reads UserName from the ELMERAIDRIVE section of the drive INI under
            // localPath\IBCOMMON\; strTemp starts empty, so an empty name is what later path
            // building sees if the read yields nothing.
            objUtil.ReadUserProfile(localPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "UserName", ref strTemp);
            if (strTemp != "")
            {
                strTemp.TrimEnd();
                strTemp.TrimStart();
            }
            strUserName = strTemp;
            // The scheduler gets the same two paths as Util so both helpers resolve files under
            // the same roots.
            objScheduler = new SchBackup(localPath, applicationPath);
            // Sets the UI culture to the chosen language so that localized message boxes shown
            // later use it.
            LocalizationResourceManager.Instance.ConfigureLocalizationLanguage();
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(LocalizationResourceManager.Instance.UserChosenLanguage);
        }

        /// <summary>
        /// Get current running exe path
        /// </summary>
        private string GetWindowModuleFileName()
        {
            // The buffer is sized and padded to MAX_PATH_LEN before its Capacity is passed as
            // nSize to GetModuleFileName.
            StringBuilder sModuleFilePath = new StringBuilder(MAX_PATH_LEN);
            sModuleFilePath.Append('\0', MAX_PATH_LEN);

            // Any exception from the native call is swallowed, so callers get whatever the buffer
            // holds and must cope with a path that has no backslash.
            try
            {
                GetModuleFileName(IntPtr.Zero, sModuleFilePath, sModuleFilePath.Capacity);
            }
            catch
            {
            }

            return sModuleFilePath.ToString();
        }

        /// <summary>
        /// Opens folder+file for shared reading and, when the stream is not empty, puts either the
        /// first line or the whole text into sFileData. Returns true whenever the file was opened,
        /// even if it was empty and sFileData was left unchanged; returns false if the path is
        /// empty, the file is missing or any step throws.
        /// </summary>
        private bool FileReadLineAll(string sFolderPath, string sFilePath, bool bReadLine, Encoding EncMode, ref string sFileData)
        {
            StreamReader sr = null;
            FileStream fs = null;
            try
            {
                if ((sFolderPath + sFilePath != "") && File.Exists((sFolderPath + sFilePath)))
                {
                    fs = File.Open((sFolderPath + sFilePath), FileMode.Open, FileAccess.Read, FileShare.Read);

                    if (fs != null)
                    {
                        sr = new StreamReader(fs, EncMode);

                        // An empty file skips both reads, so the caller's previous value of
                        // sFileData survives.
                        if (!sr.EndOfStream)
                        {
                            if (bReadLine)
                            {
                                sFileData = sr.ReadLine();
                            }
                            else
                            {
                                sFileData = sr.ReadToEnd();
                            }
                        }

                        // Reader and stream are closed here on success, on the not-found path
                        // below and in the catch, so no handle outlives the call.
                        sr.Close();
                        sr.Dispose();

                        fs.Close();
                        fs.Dispose();

                        return true;
                    }
                }

                if (null != fs)
                {
                    fs.Close();
                    fs.Dispose();
                }

                return false;
            }
            catch
            {
                if (null != sr)
                {
                    sr.Close();
                    sr.Dispose();
                }

                if (null != fs)
                {
                    fs.Close();
                    fs.Dispose();
                }
                return false;
            }
        }

        /// <summary>
        /// Derives both folders. Example: exe "C:\App\tool.exe" gives strExePath "C:\App\"; if the
        /// local-path file holds "D:\Data\r\n", the newlines are trimmed and a backslash is added,
        /// giving "D:\Data\"; if the file is missing, strPath stays empty and strLocalPath becomes
        /// "C:\App\".
        /// </summary>
        private void GetLocalandAppDataPath(ref string strLocalPath, ref string strExePath)
        {
            string strPath = string.Empty;
            try
            {
                string strExePathLocal = GetWindowModuleFileName();
                // Cutting at the last backslash drops the exe file name and keeps the folder.
                if (strExePathLocal.LastIndexOf("\\") > 0)
                {
                    strExePath = strExePathLocal.Substring(0, strExePathLocal.LastIndexOf("\\"));
                }

                if (!strExePath.EndsWith("\\"))
                {
                    strExePath = strExePath + "\\";
                }

                // The file is read whole as UTF-16 (Encoding.Unicode), and its name comes from the
                // IBLocalAppPathFName resource.
                FileReadLineAll(strExePath, IBLOCAL_PATH_FILE_NAME, false, Encoding.Unicode, ref strPath);
                // The blank test trims all whitespace, but only CR and LF are stripped from the
                // value that is kept.
                strLocalPath = !String.IsNullOrEmpty(strPath.Trim()) ? strPath.Trim(new char[] { '\n', '\r' }) : strExePath;

                if (!strLocalPath.EndsWith("\\"))
                {
                    strLocalPath = strLocalPath + "\\";
                }

                if (!strExePath.EndsWith("\\"))
                {
                    strExePath = strExePath + "\\";
                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// Imports a temporary set file "&lt;localPath&gt;IBCOMMON\&lt;user&gt;\&lt;name&gt;.txt"
        /// into the default set: it creates the default set's XML, reads the file's items, writes
        /// them as the set content and deletes the temporary file. Returns true once the file
        /// existed and no exception occurred, whatever WriteBackupSetContent reported; returns
        /// false when the file is absent.
        /// </summary>
        private bool SaveBackupSetData(string strBksetFname)
        {
            try
            {
                string filePath = localPath + IBCOMMON + "\\" + strUserName + "\\" + strBksetFname + ".txt";

                if (Util.FileExists_Long(filePath))
                {
                    objUtil.WriteBackupSetXML(BACKUPSET_NAME, strUserName, BackupSetType.DEFAULT);

                    List<string> strBackupsetItems = new List<string>();
                    objUtil.ReadBackupSetData(strUserName, "", ref strBackupsetItems, filePath, true);

                    bool bRetVal = objUtil.WriteBackupSetContent(BACKUPSET_NAME, strUserName, strBackupsetItems);
                    Util.DeleteFileEx(filePath);
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                objUtil.Write_Trace("Error in SaveBackupSetData");
                return false;
            }
        }

        /// <summary>
        /// Delegates to the scheduler to write the default schedule for the current user; both a
        /// false result and an exception are traced and turned into false.
        /// </summary>
        private bool SaveDefaultBackupSetSchedule()
        {
            try
            {
                if (objScheduler.WriteDefaultBkupSch(strUserName))
                {
                    return true;
                }
                else
                {
                    objUtil.Write_Trace("Error SaveDefaultBackupSetSchedule");
                    return false;
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in SaveDefaultBackupSetSchedule" + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Copies the default backupset content to the remote manage backupset
        /// </summary>
        /// <returns></returns>
        private bool ProcessDefaultBksetItems()
        {
            // The result is true whenever no exception occurs; the value returned by
            // WriteBackupSetContent is not checked.
            try
            {
                List<string> bkpsetItems = new List<string>();
                // Read the default backupset
                objUtil.ReadBackupSetContent(BACKUPSET_NAME, strUserName, ref bkpsetItems);
                // Write the backupset content to the remote manage backupset
                bool bRetVal = objUtil.WriteBackupSetContent(REMOTE_MANAGE_DEFAULT_BKPSET, strUserName, bkpsetItems);
                return true;
            }
            catch
            {
                objUtil.Write_Trace("Error in ProcessDefaultBksetItems");
                return false;
            }

        }

        /// <summary>
        /// Loads the default schedule data for the current user through the scheduler; any
        /// exception is traced and reported as false.
        /// </summary>
        private bool ProcessDefaultSchItems()
        {
            try
            {
                objScheduler.LoadDefaultSchData(strUserName);
                return true;
            }
            catch
            {
                objUtil.Write_Trace("Error in ProcessDefaultSchItems");
                return false;
            }
        }

        /// <summary>
        /// True when strItem equals strFolder or lies below it. Adding the separator before the
        /// ordinal, case-sensitive prefix test keeps siblings apart: "C:\Data\a.txt" is under
        /// "C:\Data" (prefix "C:\Data\"), but "C:\Database" is not.
        /// </summary>
        private static bool IsSameOrUnderPath(string strItem, string strFolder)
        {
            if (strItem.Equals(strFolder))
                return true;
            string strPrefix = strFolder.EndsWith(Path.DirectorySeparatorChar.ToString()) ? strFolder : strFolder + Path.DirectorySeparatorChar;
            return strItem.StartsWith(strPrefix, StringComparison.Ordinal);
        }

        /// <summary>
        /// Treats a path as mapped-drive content when Util resolves it to a UNC path (leading "\\")
        /// or when it is on a removable drive.
        /// </summary>
        bool IsMappedDriveContextMenuItemAdded(string newlyAddedDrivePath)
        {
            if (objUtil.GetUNCPath(newlyAddedDrivePath).StartsWith(@"\\") || objUtil.IsRemovableDrive(newlyAddedDrivePath))
                return true;

            return false;
        }

        /// <summary>
        /// Merges a temporary context-menu file into an existing backup set. The file's first line
        /// names the target set and the remaining lines are the paths to add. Returns false when
        /// the file is missing, when mapped-drive authentication fails or when an exception occurs;
        /// otherwise it deletes the temporary file and returns true.
        /// </summary>
        private bool AddContextMenuItemsToBackupSet(string sTempContextBkSetName)
        {
            try
            {
                // The handler is attached before the connection starts so that the register
                // message goes out as soon as the connection is made.
                Transmitters.TCPClientWrapper.Instance.clientConnected += client_clientConnected;
                Transmitters.TCPClientWrapper.Instance.StartClientConnection();

                string strBackupSetFileName = localPath + IBCOMMON + "\\" + strUserName + "\\" + sTempContextBkSetName + ".txt";
                string strContextMenuBackupSetName = string.Empty;
                string newlyAddedPath = string.Empty;
                bool isNewItemAdded = false;
                bool isItMappedDriveBackupset = false;

                if (Util.FileExists_Long(strBackupSetFileName))
                {
                    List<string> strTempBackupsetItems = new List<string>();
                    objUtil.ReadBackupSetData(strUserName, "", ref strTempBackupsetItems, strBackupSetFileName, true);
                    // At least two lines are needed, the set name plus one path; a shorter file is
                    // only deleted.
                    if (strTempBackupsetItems.Count() > 1)
                    {
                        // This copy is used only to choose the target set and to check
                        // authentication; the merge itself uses strTempBackupsetItems.
                        List<string> normalBkSetItems = new List<string>(strTempBackupsetItems);

                        strContextMenuBackupSetName = strTempBackupsetItems.ElementAt(0);
                        if (String.IsNullOrEmpty(strContextMenuBackupSetName))
                        {
                            // An empty set name returns true without deleting the temporary file.
                            return true;
                        }

                        List<string> bkpSetTempItems = new List<string>();
                        // For app id "1" the name in the file selects only between the default set
                        // (case-insensitive "default backupset") and the backup-now set.
                        if (APPID == "1")
                        {
                            if (strContextMenuBackupSetName.ToLowerInvariant() == "default backupset")
                            {
                                strContextMenuBackupSetName = BACKUPSET_NAME;
                            }
                            else
                            {
                                strContextMenuBackupSetName = BACKUPNOWSET;
                            }
                        }

                        normalBkSetItems.RemoveAt(0);
                        // A UNC first path is kept whole; a drive path is cut to its root, for
                        // example "E:\Photos\x.jpg" becomes "E:\".
                        string checkForBackupsetName = normalBkSetItems[0].StartsWith(@"\\") ? normalBkSetItems[0] : normalBkSetItems[0].Substring(0, 3);

                        // Sets other than backup-now are redirected to the mapped-drive set when
                        // the first path is network, removable or UNC; a request naming the
                        // mapped-drive set for local content falls back to the default set.
                        if (strContextMenuBackupSetName != BACKUPNOWSET)
                        {
                            if (IsMappedDriveContextMenuItemAdded(checkForBackupsetName) || checkForBackupsetName.StartsWith(@"\\"))
                            {
                                strContextMenuBackupSetName = MAPPED_DRIVE_BACKUPSET_NAME;
                                isItMappedDriveBackupset = true;
                            }
                            else if (strContextMenuBackupSetName == MAPPED_DRIVE_BACKUPSET_NAME)
                            {
                                strContextMenuBackupSetName = BACKUPSET_NAME;

                            }
                        }
                        else
                        {
                            // For the backup-now set every network or UNC item must pass the
                            // authentication check; on failure the temporary file is deleted and
                            // the merge is abandoned.
                            if (!CheckForMappedDriveAuthentication(normalBkSetItems))
                            {
                                Util.DeleteFileEx(strBackupSetFileName);
                                return false;
                            }
                        }
                        bkpset_name = strContextMenuBackupSetName;
                        // The current content of the chosen set is loaded, the header line is
                        // dropped from the new items, and the existing list is sorted so that
                        // entries under a new folder can be removed as a run of consecutive items
                        // starting at the first match.
                        objUtil.ReadBackupSetContent(strContextMenuBackupSetName, strUserName, ref bkpSetTempItems);
                        strTempBackupsetItems.RemoveAt(0);
                        bkpSetTempItems.Sort();
                        // Distinct drops repeated new paths, and empty lines are skipped.
                        foreach (var strNewPath in strTempBackupsetItems.Distinct().ToList())
                        {
                            if (string.IsNullOrEmpty(strNewPath))
                            {
                                continue;
                            }
                            // nIndexPoistion counts the existing items passed so far, so it holds
                            // the index of the current item; it reaches bkSetTempCount only if the
                            // inner loop ends without a break.
                            int nIndexPoistion = 0;
                            int bkSetTempCount = bkpSetTempItems.Count();

                            foreach (string strExistingItem in bkpSetTempItems)
                            {
                                if (!string.IsNullOrEmpty(strExistingItem))
                                {
                                    // The new path covers this existing entry; an exact match
                                    // breaks early and leaves the index below the count, so
                                    // nothing is added.
                                    if (IsSameOrUnderPath(strExistingItem, strNewPath))
                                    {
                                        if (strExistingItem.Equals(strNewPath))
                                        {
                                            break;
                                        }

                                        // When the new path is a file, the entry is only stepped
                                        // past. GetAttributes throws for a path that no longer
                                        // exists, and the outer catch then aborts the whole merge
                                        // with false.
                                        if ((File.GetAttributes(strNewPath) & FileAttributes.Directory) != FileAttributes.Directory)
                                        {
                                            nIndexPoistion++;
                                            continue;
                                        }

                                        // The new path is a folder: count the consecutive entries
                                        // under it, starting at this one. Example: existing
                                        // ["C:\A\x.txt", "C:\A\y.txt", "D:\z"] and new folder
                                        // "C:\A" give a run of 2 at index 0, leaving ["D:\z",
                                        // "C:\A"].
                                        int toBeRemoveItems = 0;
                                        string nextItem = strExistingItem;
                                        while (IsSameOrUnderPath(nextItem, strNewPath))
                                        {
                                            toBeRemoveItems++;

                                            // Stops the count when the run reaches the end of the
                                            // list, so RemoveRange never goes past it.
                                            if ((nIndexPoistion + toBeRemoveItems) >= bkSetTempCount)
                                                break;

                                            nextItem = bkpSetTempItems[nIndexPoistion + toBeRemoveItems];
                                        }
                                        bkpSetTempItems.RemoveRange(nIndexPoistion, toBeRemoveItems);

                                        bkpSetTempItems.Add(strNewPath);
                                        isNewItemAdded = true;

                                        break;
                                    }
                                    else if (IsSameOrUnderPath(strNewPath, strExistingItem))
                                    {
                                        if (((File.GetAttributes(strExistingItem) & FileAttributes.Directory) == FileAttributes.Directory))
                                        {
                                            break;
                                        }
                                    }
                                }
                                nIndexPoistion++;
                            }
                            // No existing entry matched or covered the new path, so it is
                            // appended.
                            if (nIndexPoistion == bkSetTempCount && !string.IsNullOrEmpty(strNewPath))
                            {
                                bkpSetTempItems.Add(strNewPath);
                                isNewItemAdded = true;
                            }
                        }

                        // The set is written only when something new was added.
                        if (isNewItemAdded)
                        {
                            objUtil.WriteBackupSetContent(strContextMenuBackupSetName, strUserName, bkpSetTempItems, 0, false, isItMappedDriveBackupset);

                            // Sets other than backup-now are announced with two messages, a
                            // process command followed by the change details with the original
                            // item list, separated and followed by fixed pauses.
                            if (strContextMenuBackupSetName != BACKUPNOWSET)
                            {
                                Thread.Sleep(1000);
                                Transmitters.TCPClientWrapper.Instance.SendMessage(new Transmitters.TCPCommand(Transmitters.Commands.PROCESS_CONTEXT_MENU_BKPSET, strContextMenuBackupSetName));
                                Thread.Sleep(500);
                                Transmitters.TCPClientWrapper.Instance.SendMessage(new Transmitters.BackupSetChangedFromContextMenu(strContextMenuBackupSetName, strTempBackupsetItems, Environment.UserName, strUserName));
                                Thread.Sleep(5000);
                            }
                        }
                    }
                    // Reached whether or not anything was added, so a processed temporary file is
                    // always removed on this path.
                    Util.DeleteFileEx(strBackupSetFileName);
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in AddContextMenuItemsToBackupSet. Reason: " + ex.Message);
                return false;
            }

        }

        /// <summary>
        /// Returns false only when the user declines the authentication window or a UNC share check
        /// fails; every other outcome, including exceptions, returns true.
        /// </summary>
        bool CheckForMappedDriveAuthentication(List<string> items)
        {
            try
            {
                IEnumerable<string> networkDrives = new List<string>();
                List<string> authDriveLetters = new List<string>();

                // Roots of the network drives, for example "Z:\", are matched against the start of
                // each item.
                networkDrives = DriveInfo.GetDrives().ToList().Where(x => x.DriveType == DriveType.Network).Select(x => x.Name);

                foreach (var networkDrive in networkDrives)
                {
                    authDriveLetters.AddRange(items.Where(item => networkDrives.Any(x => item.StartsWith(networkDrive))));
                }
                // Reduces the matching items to distinct drive letters, for example "Z:\docs\a"
                // gives "Z".
                authDriveLetters = authDriveLetters.Select(x => x.Substring(0, 1)).Distinct().ToList();

                foreach (string driveLetter in authDriveLetters)
                {
                    string localDrive = driveLetter;

                    UncUtil uncUtility = new UncUtil(objUtil.APPDATA_PATH, objUtil.EXEPATH);
                    // The UNC path is looked up for the "Z:" form of the letter.
                    string unc_path = uncUtility.GetUNCPath(String.Format("{0}:", localDrive[0]));
                    
                    if (string.IsNullOrEmpty(unc_path.Trim()))
                    {
                        objUtil.Write_Trace("Unable to get the UNC path for destination drive: ", LogType.REAL_TIME);
                        // A letter with no UNC path stops the loop over the remaining letters, but
                        // the UNC share checks below still run.
                        break;
                    }

                    objUtil.Write_Trace("Remote Manage  Checking for open network");
                    //Check for open network drive
                    MapDriveUNCInfo openNetwork = objUtil.ReadMapInformation(localDrive.Substring(0, 1), unc_path, true, false);
                    // When the stored map information does not mark the drive as open, credentials
                    // are required.
                    if (openNetwork == null || !openNetwork.IsOpen)
                    {
                        objUtil.Write_Trace("Remote Manage  "+driveLetter+" is closed network");

                        MapDriveUNCInfo authInfo = objUtil.ReadMapInformation(localDrive.Substring(0, 1), unc_path, true, false);
                        // The authentication window opens when there is no stored entry, when the
                        // entry has neither drive letter nor UNC path, or when it has a drive
                        // letter but lacks a user name or password.
                        if (authInfo == null || ((!String.IsNullOrEmpty(localDrive) && authInfo.DriveLetter == null && authInfo.UNCPath == null) || (authInfo != null && !String.IsNullOrEmpty(authInfo.DriveLetter) && (String.IsNullOrEmpty(authInfo.UserName) || String.IsNullOrEmpty(authInfo.Password)))))
                        {
                            objUtil.Write_Trace("Remote Manage  showing auth window");
                            bool bResult = WindowService.ShowMapDriveAuthenticationWindow(localDrive, unc_path, WindowService.WindowType.ContextMenu);
                            if (!bResult)
                                return false;
                        }
                    }
                    else
                    {
                        // Open network drives need no credentials; only their details are saved.
                        CheckMapDrive.SaveOpenNetworkMapDriveDetails(driveLetter, unc_path, objUtil);
                    }
                }

                // Each distinct UNC item is reduced to its server and share, for example
                // "\\srv\share\dir" splits to ["srv", "share", "dir"] and checks "\\srv\share";
                // items with no share part are skipped.
                foreach (string uncPath in items.Where(a => a.StartsWith(@"\")).Distinct().ToList())
                {
                    string[] uncNameSplits = uncPath.Trim('\\').Split('\\');
                    if (uncNameSplits.Length > 1)
                    {
                        bool retValue = CheckMapDrive.CheckForUNCPath(String.Format(@"\\{0}\{1}", uncNameSplits[0], uncNameSplits[1]), objUtil);
                        if (!retValue)
                        {
                            return false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in RemoteManageReadWrite.CheckForMappedDriveAuthentication " + ex.Message);
            }
            return true;
        }

        /// <summary>
        /// Connection handler for the TCP client: it registers this process as "CONTEXTMENU" and
        /// then blocks for three seconds.
        /// </summary>
        void client_clientConnected(object sender, EventArgs e)
        {
            TCPServer.WriteTrace("RemoteManage Connected");
            objUtil.Write_Trace("CONTEXTMENU Connected.Sending Register client message.");
            Transmitters.TCPClientWrapper.Instance.SendMessage(new Transmitters.TCPCommand(Transmitters.Commands.REGISTER_CLIENT, "CONTEXTMENU"));
            Thread.Sleep(3000);
        }

        /// <summary>
        /// Handles a context-menu "back up now": it creates the backup-now set XML, merges the
        /// items, then writes a web-management schedule, marks the profile's frequency as Immediate
        /// with the current time as NTT and an empty Cutoff, and saves the default schedule.
        /// IsContextMenuBkpset is true only for the duration of the call because finally resets it,
        /// including when the merge fails and the method returns early.
        /// </summary>
        private void AddSchBackupSet(string sTempContextBkSetName)
        {
            try
            {
                objScheduler.IsContextMenuBkpset = true;
                objUtil.WriteBackupSetXML(BACKUPNOWSET, strUserName, BackupSetType.BACKUP_NOW);
                //Write the context menu item to backupset
                if (!AddContextMenuItemsToBackupSet(sTempContextBkSetName))
                {
                    return;
                }
                objScheduler.WriteWebMgmtSchINI("1", "", "", "", "", "", "");
                string strNTT = DateTime.Now.ToString();
                objUtil.WriteUserProfile(objUtil.APPDATA_PATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "Frequency", "Immediate");
                objUtil.WriteUserProfile(objUtil.APPDATA_PATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "NTT", strNTT);
                objUtil.WriteUserProfile(objUtil.APPDATA_PATH + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "Cutoff", "");

                //Save the default plan sch.
                SaveDefaultBackupSetSchedule();
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error AddSchBackupSet: " + ex.Message);
            }
            finally
            {
                objScheduler.IsContextMenuBkpset = false;
            }

        }

        /// <summary>
        /// Called once by Main, with true for action codes below 5. Each call appends a suffix to
        /// the set names, so calling it twice would append twice. For app ids other than "1" it
        /// returns before suffixing BACKUPNOWSET and before writing the trace.
        /// </summary>
        public void SetProfileSecificData(bool isRemoteManage)
        {
            if (isRemoteManage)
            {
                StringBuilder strUsername = new StringBuilder(MAX_PATH_LEN);
                // Reads USERNAME from the section "<profile name><ELMERAIDRIVE>" of the drive INI;
                // the returned character count cuts the buffer to the exact value.
                uint uValue = UtilDeclare.GetPrivateProfileString(Util.GetCurrentProfilename() + ELMERAIDRIVE, "USERNAME", "", strUsername, MAX_PATH_LEN, localPath + IBCOMMON + "\\" + IBWINIDRIVEINI);
                strUserName = strUsername.ToString();
                strUserName = strUserName.Substring(0, (int)uValue);
                objScheduler.BackupsetName = (objScheduler.BackupsetName + "_" + Util.GetCurrentProfilename());
                BACKUPSET_NAME = BACKUPSET_NAME + "_" + Util.GetCurrentProfilename();
                // The mapped-drive set is suffixed with the current user in both branches, while
                // the other names use the profile name in remote-manage mode.
                MAPPED_DRIVE_BACKUPSET_NAME = MAPPED_DRIVE_BACKUPSET_NAME + "_" + Util.CurrentUser(objUtil.APPDATA_PATH);
                if (APPID != "1")
                {
                    return;
                }
                BACKUPNOWSET = BACKUPNOWSET + "_" + Util.GetCurrentProfilename();
            }
            else
            {
                objScheduler.BackupsetName = (objScheduler.BackupsetName + "_" + Util.CurrentUser(objUtil.APPDATA_PATH));
                BACKUPSET_NAME = BACKUPSET_NAME + "_" + Util.CurrentUser(objUtil.APPDATA_PATH);
                MAPPED_DRIVE_BACKUPSET_NAME = MAPPED_DRIVE_BACKUPSET_NAME + "_" + Util.CurrentUser(objUtil.APPDATA_PATH);
                if (APPID != "1")
                {
                    return;
                }
                BACKUPNOWSET = BACKUPNOWSET + "_" + Util.CurrentUser(objUtil.APPDATA_PATH);
            }
            objUtil.Write_Trace("Remote Manage - App Path: " + objUtil.APPDATA_PATH + " Backupset name: " + BACKUPSET_NAME + " User Name: " + strUserName);
        }

        /// <summary>
        /// To upgrade the IBWin user account to Rsync 360 on click of the link
        /// </summary>
        public void UpgradeAccount()
        {
            // Posts the stored credentials to an upgrade endpoint and opens a browser link chosen
            // from the reply and the app id.
            string strData = string.Empty;
            string strAccType = string.Empty;
            string strPostParam = string.Empty;
            string strServerName = string.Empty;
            string strDefaultServer = string.Empty;
            string strEncodePassword = string.Empty;
            bool bIbrOnly = false;
            bool bProxyStatus = false;
            try
            {
                string strPasswd = string.Empty;
                // The saved password is read from "<user>.txt" in the user's folder and decrypted
                // before it is sent.
                objUtil.Read_File(localPath + "IBCOMMON\\" + strUserName + "\\", strUserName + ".txt", ref strPasswd);

                strEncodePassword = Util.DecryptPwd(strPasswd);

                // For app id "4", an account type equal to the literal tested below switches to
                // the alternate parameters and success link.
                if (APPID == "4" && objUtil.ReadServerProfile(localPath + IBCOMMON + "\\", IBWINSERVERINI, ELMERAIDRIVE, "ACCTYPE", strUserName, strEncodePassword, ref strAccType))
                {
                    if (strAccType != "" && strAccType == "IBWIN")
                    {
                        bIbrOnly = true;
                    }
                }

                if (APPID == "3" || APPID == "4")
                {
                    // Apps "3" and "4" take the server from the user's SERVERNAME entry; one
                    // specific host is swapped for another, and the alternate account type always
                    // uses a fixed host.
                    objUtil.ReadUserProfile(localPath + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI, ELMERAIDRIVE, "SERVERNAME", ref strServerName);

                    if (!string.IsNullOrEmpty(strServerName))
                    {
                        if (!bIbrOnly)
                        {
                            if (strServerName.ToLowerInvariant() == "www.backupservice.example")
                            {
                                strDefaultServer = "www5.backupservice.example";
                            }
                            else
                            {
                                strDefaultServer = strServerName;
                            }
                        }
                        else
                        {
                            strDefaultServer = "www.backupservice.example";
                        }
                    }
                    else
                    {
                        // With no server name, the home link (formatted with the language code) is
                        // opened instead of posting.
                        if (IDComponent.AppResource.ResourceDictionary.Resources.GetResource("HomeLink").Length > 0)
                        {
                            Process.Start(string.Format(IDComponent.AppResource.ResourceDictionary.Resources.GetResource("HomeLink"), strCurLanguageCode));
                            return;
                        }
                    }
                }
                else if (IDComponent.AppResource.ResourceDictionary.Resources.GetResource("TomcatServerName").Length > 0)
                {
                    strDefaultServer = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("TomcatServerName");
                }

                // The post body is the resource prefix followed by the URL-encoded user name and
                // password and op_type=upgrade; without the ServerParameters resource the body
                // stays empty.
                if (IDComponent.AppResource.ResourceDictionary.Resources.GetResource("ServerParameters").Length > 0)
                {
                    if (bIbrOnly)
                    {
                        strPostParam = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("ServerParametersrsync") + HttpUtility.UrlEncode(strUserName) + "&pwd=" + HttpUtility.UrlEncode(strEncodePassword) + "&op_type=upgrade";
                    }
                    else
                    {
                        strPostParam = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("ServerParameters") + HttpUtility.UrlEncode(strUserName) + "&pwd=" + HttpUtility.UrlEncode(strEncodePassword) + "&op_type=upgrade";
                    }
                }

                bProxyStatus = objUtil.GetProxyStatus();
                // On success the text after "SUCCESS:" and the language fill the success link; a failed
                // post opens the plain upgrade link instead.
                if (new IDComponent.Connect.HttpConnect(localPath, applicationPath).ExecutePost(strDefaultServer, strPostParam, "", bProxyStatus, "POST", out strData, "application/x-www-form-urlencoded"))
                {
                    strData = strData.Trim(new char[] { '\n', '\r' });
                    if (strData.Contains("SUCCESS:"))
                    {
                        strData = strData.Replace("SUCCESS:", "");
                        if (!bIbrOnly)
                        {
                            if (IDComponent.AppResource.ResourceDictionary.Resources.GetResource("SuccessLink").Length > 0)
                            {
                                if (APPID == "4")
                                {
                                    Process.Start("https://" + strDefaultServer + IDComponent.AppResource.ResourceDictionary.Resources.GetResource("SuccessLink") + strData);
                                }
                                else if (APPID == "1")
                                {
                                    // The language tag is cut at the first hyphen, for example
                                    // "fr-FR" gives "fr" for the success link.
                                    Process.Start(string.Format(IDComponent.AppResource.ResourceDictionary.Resources.GetResource("SuccessLink"), strData, LocalizationResourceManager.Instance.UserChosenLanguage.Split(new char[] { '-' }, StringSplitOptions.RemoveEmptyEntries)[0]));
                                }
                            }
                        }
                        else if (IDComponent.AppResource.ResourceDictionary.Resources.GetResource("SuccessLinkrsync").Length > 0)
                        {
                            Process.Start(IDComponent.AppResource.ResourceDictionary.Resources.GetResource("SuccessLinkrsync") + strData);
                        }
                    }
                }
                else
                {
                    // When the post fails, the plain upgrade link is opened if that resource is
                    // set.
                    if (IDComponent.AppResource.ResourceDictionary.Resources.GetResource("UpgradeLink").Length > 0)
                    {
                        Process.Start(IDComponent.AppResource.ResourceDictionary.Resources.GetResource("UpgradeLink"));
                    }
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("rallavel - UpgradeAccount: " + ex.Message);
            }
        }

        /// <summary>
        /// Returns true for any mobile-only account, whatever the user answers, so Main exits;
        /// answering yes also starts the upgrade.
        /// </summary>
        public bool CheckIfMobileOnlyAcc()
        {
            if (objUtil.CheckforMobileOnlyAcc(strUserName))
            {
                if (BriveDorMessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_ACCT_MOBILE_ONLY"), PopupType.WARNING_YESNO, WindowType.SMALL))
                {
                    UpgradeAccount();
                    return true;
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Reports whether the first path of a temporary set (index 1, after the name line) is on a
        /// network or removable drive or is UNC. Example: "Z:\docs" gives "Z:", which matches the
        /// root "Z:\". Returns false for lists of one item or fewer and when any exception occurs.
        /// </summary>
        public static bool CheckForDrive(RemoteManage objWebmgmet, List<string> bkpSetItems)
        {

            try
            {
                IEnumerable<string> networkDrives = new List<string>();
                networkDrives = DriveInfo.GetDrives().ToList().Where(x => (x.DriveType == DriveType.Network || x.DriveType == DriveType.Removable)).Select(x => x.Name);
                bool bMDrive = false;
                if (bkpSetItems.Count > 1)
                {
                    string path = bkpSetItems[1];
                    bool isNetwork = path.StartsWith(@"\\");
                    bMDrive = networkDrives.Any(item => item.StartsWith(path.Substring(0, 2))) || isNetwork;
                }
                return bMDrive;
            }
            catch (Exception)
            {
                return false;
            }
        }

        static string guid = string.Empty;

        /// <summary>
        /// Main function
        /// </summary>
        /// <param name="args">Command line arguments</param>
        [STAThread()]
        static void Main(string[] args)
        {
            // The argument looks like "15MySet": app id 1, action 5, file name "MySet".
            string strAppAction = "";
            if (args.Length == 0 || string.IsNullOrEmpty(args[0]))
            {
                return;
            }

            string strAppID = args[0].Trim();

            strAppID = args[0].Substring(0, 1);
            int nAppID = Convert.ToInt32(strAppID);

            strAppAction = args[0].Substring(1, 1);

            Mutex mtxRemoteManage = null;
            try
            {
                RemoteManage objWebmgmet = new RemoteManage(nAppID);
                int nAction = 0;
                // A non-numeric action leaves nAction at 0, which counts as remote-manage mode.
                int.TryParse(strAppAction, out nAction);
                objWebmgmet.SetProfileSecificData(nAction < 5);
                // For app id 1, a mobile-only account ends the run before any action.
                if (nAppID == 1)
                {
                    if (objWebmgmet.CheckIfMobileOnlyAcc())
                    {
                        return;
                    }
                }

                // First pass: action 6 checks a per-app mutex and asks for confirmation, and
                // actions 7 to 9 only show an error and exit.
                switch (strAppAction.ToLowerInvariant())
                {
                    case "6":
                        //Start Backup now
                        using (Mutex mtxContextMenuBkup = new Mutex(false, "Global\\ContextMenu_BackupNow" + strAppID))
                        {
                            // A zero timeout makes a second instance exit at once while another
                            // holds the mutex.
                            if (mtxContextMenuBkup.WaitOne(0, false))
                            {
                                if (!BriveDorMessageBoxForm.ShowYesNoDialog(LocalizationUtility.GetLocalizedMessage("MSG_BKPNOW_STATUS"), PopupType.QUESTION, WindowType.SMALL))
                                {
                                    return;
                                }
                            }
                            else
                            {
                                return;
                            }
                        }
                        break;
                    case "7":
                        BriveDorMessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_BKPNOW_CANT_START"), PopupType.ERROR, WindowType.SMALL, null);
                        return;
                    case "8":
                        BriveDorMessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_BKPNOW_NO_BKPSET"), PopupType.ERROR, WindowType.SMALL, null);
                        return;
                    case "9":
                        BriveDorMessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_BKPNOW_CANT_START_LOGIN"), PopupType.ERROR, WindowType.SMALL, null);
                        return;
                    default:
                        break;
                }

                // Per-app mutex in the Global namespace, so set-changing actions from any session
                // run one at a time; the wait is capped at three seconds, after which this
                // instance exits without acting.
                mtxRemoteManage = new Mutex(false, "Global\\098F39BC302A4fbc8A45CA7361C8611A" + strAppID);
                if (!mtxRemoteManage.WaitOne(3000, false))
                {
                    return;
                }
                strAppAction = strAppAction.ToLowerInvariant();
                switch (strAppAction)
                {
                    case "1":
                        if (args[0].Length >= 2)//the rest of args[0] is the backupset file name
                            objWebmgmet.SaveBackupSetData(args[0].Substring(2));
                        break;
                    case "2":
                        objWebmgmet.SaveDefaultBackupSetSchedule();
                        break;
                    case "3":
                        objWebmgmet.ProcessDefaultBksetItems();
                        break;
                    case "4":
                        objWebmgmet.ProcessDefaultSchItems();
                        break;
                    case "5":
                        // The lock string must be at least 22 characters long, and its eighth
                        // character set to '1' blocks context-menu edits.
                        bool isLocked = false;
                        string s = objWebmgmet.objUtil.GetRemoteManageLockSettings(objWebmgmet.strUserName);
                        if (!string.IsNullOrEmpty(s) && s.Length >= 22)
                        {
                            if (s[7] == '1')
                                isLocked = true;
                        }

                        if (isLocked)
                        {
                            BriveDorMessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("ERROR_ADMIN_LOCKED_SETTING"), PopupType.ERROR, WindowType.SMALL, null);
                            break;
                        }

                        List<string> bkpSetItems = new List<string>();
                        string backupType = string.Empty;
                        objWebmgmet.objUtil.ReadUserProfile(objWebmgmet.localPath + objWebmgmet.IBCOMMON + "\\" + objWebmgmet.strUserName + "\\", objWebmgmet.IBWINSERVERINI, objWebmgmet.ELMERAIDRIVE, "BACKUPTYPE", ref backupType);
                        // The temporary set file is read here, before
                        // AddContextMenuItemsToBackupSet deletes it, so its items remain available
                        // for the message sent below.
                        string file = objWebmgmet.localPath + objWebmgmet.IBCOMMON + "\\" + objWebmgmet.strUserName + "\\" + args[0].Substring(2) + ".txt";
                        objWebmgmet.objUtil.ReadBackupSetData(objWebmgmet.strUserName, "", ref bkpSetItems, file, true);

                        //Variable sets the mapped drive context return value. 
                        bool isMappedDrive = false;
                        isMappedDrive = CheckForDrive(objWebmgmet, bkpSetItems);

                        // A running backup for a dedup user blocks the edit, except for the
                        // network backup types, which only warn when the content is on a mapped
                        // drive and then merge anyway.
                        if (Util.IsBackupRunning(objWebmgmet.strUserName) && UtilDedup.Instance.IsDedupServerUser(objWebmgmet.strUserName) && (backupType != "NETWORK_INT" && backupType != "NETWORK_SCH"))
                        {
                            BriveDorMessageBoxForm.Show("The backup set cannot be modified while a backup is in progress. To modify the backup set, wait until the backup is completed or stop the backup.", PopupType.ERROR, WindowType.SMALL, null);
                        }
                        else
                        {
                            if (Util.IsBackupRunning(objWebmgmet.strUserName) && UtilDedup.Instance.IsDedupServerUser(objWebmgmet.strUserName))
                            {
                                if (backupType == "NETWORK_INT" || backupType == "NETWORK_SCH")
                                {
                                    //Message box - only for S2S network bkpset
                                    if (isMappedDrive)
                                    {
                                        BriveDorMessageBoxForm.Show(LocalizationUtility.GetLocalizedMessage("MSG_MAPDRIVE_BKP_STOP"), PopupType.ERROR, WindowType.SMALL, null);
                                    }
                                }
                            }
                            objWebmgmet.AddContextMenuItemsToBackupSet(args[0].Substring(2));
                        }
                        //send tcp message:
                        if (bkpSetItems != null && bkpSetItems.Count > 0)
                        {
                            bkpSetItems.RemoveAt(0);
                            if (!bkpSetItems.Any(item => objWebmgmet.objUtil.GetUNCPath(item).StartsWith(@"\\")))
                            {
                                BackupSetContentChanged contentChanged = new BackupSetContentChanged(objWebmgmet.strUserName, objWebmgmet.bkpset_name, false, BackupSetChangeType.FolderSize, new List<string>(), string.Empty, EnumRequestSource.BACKUP);
                                contentChanged.ProfileName = Util.StripSpecialChars(Util.GetCurrentProfilename());
                                TCPClientWrapper.Instance.SendMessage(contentChanged);
                            }
                        }

                        break;
                    // The remainder of the argument names the temporary file for the backup-now
                    // merge.
                    case "6":// If selected source from context menu
                        objWebmgmet.AddSchBackupSet(args[0].Substring(2));
                        break;
                    default:
                        break;
                }
                // The mutex is released and closed after the dispatched action returns.
                mtxRemoteManage.ReleaseMutex();
                if (mtxRemoteManage != null)
                {
                    mtxRemoteManage.Close();
                }
            }
            catch (Exception)
            {
                // Any exception ends the run after the mutex is released and its handle closed.
                if (null != mtxRemoteManage)
                {
                    mtxRemoteManage.ReleaseMutex();
                }

                if (null != mtxRemoteManage)
                {
                    mtxRemoteManage.Close();
                }
            }
        }
    }
}
