/*
 * Runs a single-volume or whole-disk (system) image backup and hands the prepared job to
 * ServerOperationsManager. The same code also records disk details in the destination's
 * Backup.ini, tests write access to a file, empties a backup folder and lists databases on a
 * server. DoDiskImageBackup works in fixed stages: build the image file name, turn a UNC
 * destination into a connected network path, build the destination folder, check free space and
 * the file system, create the folder, choose a full or incremental run, then launch the job and
 * log the result. Backup.ini inside the destination folder is the state shared between runs; it is
 * read for the last BackupStatus, IsSinglePartition and DiskType, and written with
 * BackupDiskSpaceAvailable and, for system images, the drive list. Each early exit logs to the
 * trace and the session log and returns false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using BriveDor.DiskImageBackup;
using System.Management;
using IDComponent.Utility;
using System.IO;
using IDComponent.AdvanceBackup;
using IDComponent.AdvanceBackup.SQLUserDefinedTypes;
using IDComponent.AdvanceBackup.SQL;
using IDComponent.AppResource;
using IDComponent.TCP;
using System.Security.AccessControl;
using System.Security.Principal;
namespace BrimeRel
{
    partial class AdvMonitor
    {
        /// <summary>
        /// Returns true only when StartDiskImageBackup reports success. Every failed check and
        /// every exception caught by the outer handler leaves the result false. bIsSystemImgBackup
        /// selects one of two naming schemes: a whole disk named like "Disk1", or a single volume
        /// whose first character is its drive letter. For system images strDiskSize must parse as a
        /// 64-bit integer. If it does not, the conversion throws inside the DriveInfo block and the
        /// method returns false.
        /// </summary>
        public bool DoDiskImageBackup(string username, string strDiskImgDestPath, string strSourceDiveLetter, string strDiskId, string strDiskSize, string strTotalDiskSize, bool bIsSystemImgBackup, bool bSchedule, string sSessionlog)
        {
            bool bRetVal = false;
            try
            {
                // The trailing backslash lets the image executable's name be appended directly
                // when the command line is built further down.
                string strCommonExePath = objUtil.EXEPATH + "\\";
                string arguments = string.Empty;
                string strDriveName = strDiskImgDestPath, diskimgfilename = string.Empty;
                bool bOSDrive = false;
                string ssDiskImgFileName = string.Empty, ssDiskImgProgress = string.Empty, backupstatus = string.Empty;

                if (bIsSystemImgBackup)
                {
                    string sHDDImagePath = string.Empty;

                    BriveDor.DiskImageBackup.DiskBackup.PartitionType partitionType = DiskBackup.PartitionType.NONE;
                    // The disk number is whatever remains after "Disk" is removed and the text
                    // trimmed, so "Disk 2" and "Disk2" both give "2".
                    var diskIndex = strSourceDiveLetter.Replace("Disk", string.Empty).Trim();
                    var drivesList = new RestoreUtil(username, Util.StripSpecialChars(Util.GetCurrentProfilename()))
                        .GetVolumesOfDisk(diskIndex);
                    // With no volumes the partition type stays NONE, giving e.g.
                    // "DiskImage_NONE[Disk1].img". Otherwise the first volume decides the type, so
                    // GPT gives "DiskImage_GPT[Disk1].img".
                    if (drivesList.Count > 0)
                    {
                        sHDDImagePath = drivesList[0].ToString();
                        var diskBackupHdd = new DiskBackup();
                        partitionType = diskBackupHdd.GetDiskPartitionType(sHDDImagePath);
                    }
                    diskimgfilename = "DiskImage_" + partitionType.ToString() + "[" + strSourceDiveLetter.Trim().ToString() + "].img";
                }
                else
                {
                    // Only the first character of the source is used, so "C:\" gives
                    // "DiskImage[C].img".
                    diskimgfilename = "DiskImage[" + strSourceDiveLetter[0].ToString() + "].img";
                }
                #region resource ID
                try
                {
                    // Dedup server users get fixed folder names, and everyone else gets the names
                    // from the resource dictionary. These two fields pick the data folder under
                    // the destination root. Any exception here is swallowed, which leaves the
                    // fields holding their earlier values.
                    if (IDComponent.Utility.UtilDedup.Instance.IsDedupServerUser(username))
                    {
                        IBIDDISKIMAGEDATA = "IDDriveImage";
                    }
                    else
                    {
                        IBIDDISKIMAGEDATA = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBIDDISKIMAGEDATA");
                    }
                    if (IDComponent.Utility.UtilDedup.Instance.IsDedupServerUser(username))
                    {
                        IBIDSYSTEMIMAGEDATA = "IDHDImage";
                    }
                    else
                    {
                        IBIDSYSTEMIMAGEDATA = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBIDSYSTEMIMAGEDATA");
                    }
                }
                catch { }
                #endregion

                #region DiskImage Backup UNC Path

                // Only UNC destinations go through the mapping lookup. Local drive paths go
                // straight on to building the destination folder.
                if (strDiskImgDestPath.StartsWith(@"\\"))
                {
                    bool bMapDriveFound = false;
                    bool bMapDriveFound_file2 = false;

                    string strPath = strDiskImgDestPath.TrimEnd('\\');
                    // The first lookup uses the path as given. If it yields no UNC path, the
                    // lookup is repeated with the host part switched between IP address and host
                    // name.
                    MapDriveUNCInfo mappedDriveInfo = objUtil.ReadMapInformation(string.Empty, strPath, false, false);
                    if (String.IsNullOrEmpty(mappedDriveInfo.UNCPath))
                    {
                        string toggledPath = objUtil.ToggleIPAddressHostName(strPath);
                        objUtil.Write_Trace("ToggleIPAddressHostName" + toggledPath);
                        mappedDriveInfo = objUtil.ReadMapInformation(string.Empty, toggledPath, false, false);
                    }
                    if (mappedDriveInfo != null && !String.IsNullOrEmpty(mappedDriveInfo.DriveLetter))
                    {
                        bMapDriveFound = true;
                        string spath = string.Empty;
                        List<string> netUseErrCodeList = new List<string>();
                        // Connects with the stored credentials. On success spath receives the
                        // connected path, which then replaces both the destination and the root
                        // used to build folders.
                        if (!objUtil.CheckNetUseCommand_upload(strPath, mappedDriveInfo.UserName,
                            mappedDriveInfo.Password, ref netUseErrCodeList, ref spath, ""))
                        {
                            var netUseErrCode = objUtil.GetErrorByPriority(netUseErrCodeList);
                            string sError = "Unable to continue disk image backup. Reason: Unable to connect to network drive : " + spath + " Error: " + netUseErrCode;
                            objUtil.Write_Trace(sError + " Because of Net Use error.");
                            objUtil.Write_Log(sSessionlog, sError, (Int32)LogLevel.ERR);
                            // map_perm.txt records which network step failed: "3" for a failed
                            // connection, "2" when no mapping is known and "1" when the network
                            // path shows no free space.
                            File.WriteAllText(objUtil.APPDATA_PATH + IBCOMMON + "\\map_perm.txt", "3");

                            return bRetVal;
                        }
                        else
                        {
                            //once again checking whether the newly mapped drive is already in nUncPath
                            string newUncPath = spath;
                            // Util.nUncPaths is a shared list of connections, and this check keeps
                            // each path in it only once.
                            if (!Util.nUncPaths.Contains(spath))
                            {
                                objUtil.Write_Trace("Adding new connection to list 'Util.nUncPath'. Connection:" + spath);
                                Util.nUncPaths.Add(spath);
                            }
                            strDiskImgDestPath = newUncPath;
                            strDriveName = newUncPath;
                            // Trimming and then appending one backslash leaves exactly one
                            // trailing separator, so "\\srv\share\\" and "\\srv\share" both become
                            // "\\srv\share\".
                            strDriveName = strDriveName.TrimEnd('\\') + "\\";
                        }
                    }

                    // Runs only when the first lookup found no drive letter. The second source of
                    // mappings is the list returned by GetMapDriveDetails.
                    if (!bMapDriveFound == true)
                    {

                        objUtil.Write_Trace("[DoDiskImageBackup] : Did not find map data in First file. Trying in second file.");
                        #region MapData Search in File Map_NetData

                        List<MapDetails> map_details = objUtil.GetMapDriveDetails();

                        string strPath_file_2 = strDiskImgDestPath.TrimEnd('\\');
                        foreach (MapDetails dict in map_details)
                        {
                            string spath = dict.RemotePath;
                            spath = spath.TrimEnd('\\');
                            string strPath_file_2_copy = strPath_file_2;
                            // The comparison ignores case. When the path as given does not match,
                            // its IP/host-toggled form is compared instead.
                            if (strPath_file_2_copy.ToLowerInvariant() != spath.ToLowerInvariant())
                            {
                                strPath_file_2_copy = objUtil.ToggleIPAddressHostName(strPath_file_2);
                            }
                            // The loop has no break, so every matching entry is tried in turn. A
                            // connection failure on any of them aborts the backup, and each
                            // success overwrites the destination with the returned path.
                            if (strPath_file_2_copy.ToLowerInvariant() == spath.ToLowerInvariant())
                            {
                                bMapDriveFound_file2 = true;
                                string bitmask = string.Empty;
                                List<string> netUseErrCodeList = new List<string>();
                                if (!objUtil.CheckNetUseCommand_upload(strPath_file_2, dict.UserName, dict.Password, ref netUseErrCodeList, ref bitmask, string.Empty))
                                {
                                    var netUseErrCode = objUtil.GetErrorByPriority(netUseErrCodeList);
                                    string sError = "Unable to continue disk image backup. Reason: Unable to connect to network drive : " + bitmask + " Error: " + netUseErrCode;

                                    objUtil.Write_Trace(sError + " Because of Net Use error.");
                                    objUtil.Write_Log(sSessionlog, sError, (Int32)LogLevel.ERR);
                                    File.WriteAllText(objUtil.APPDATA_PATH + IBCOMMON + "\\map_perm.txt", "3");
                                    return bRetVal;
                                }
                                else
                                {
                                    if (!Util.nUncPaths.Contains(bitmask))
                                    {
                                        objUtil.Write_Trace("(2)Adding new connection to list 'Util.nUncPath'. Connection:" + bitmask);
                                        Util.nUncPaths.Add(bitmask);
                                    }
                                    strDriveName = strDiskImgDestPath = bitmask;
                                    strDriveName = strDriveName.TrimEnd('\\') + "\\";
                                }
                            }
                        }
                        #endregion
                    }

                    // Reached when neither lookup matched, so no stored credentials exist for this
                    // share.
                    if (!(bMapDriveFound || bMapDriveFound_file2))
                    {
                        string sError = "Unable to continue disk image backup. Reason: Unable to connect to network drive : " + strDiskImgDestPath;
                        objUtil.Write_Trace(sError + " Because Mapped drive details file not found.");
                        objUtil.Write_Log(sSessionlog, sError, (Int32)LogLevel.ERR);
                        File.WriteAllText(objUtil.APPDATA_PATH + IBCOMMON + "\\map_perm.txt", "2");
                        return bRetVal;
                    }
                }
                #endregion

                Int64 uiDiskSize = 0;
                string strCompName = string.Empty;
                // The machine name forms one level of the destination folder. GetCompName is used
                // only if the environment reports no name.
                strCompName = Environment.MachineName;
                if (string.IsNullOrEmpty(strCompName))
                {
                    strCompName = objUtil.GetCompName(username);
                }

                #region remove DB content if Dedup user
                // For dedup server users, the folders named by the resource values under the
                // destination root are removed before the run. A failed delete is traced and the
                // backup continues.
                if (UtilDedup.Instance.IsDedupServerUser(username))
                {
                    try
                    {
                        var s = strDriveName + IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBIDDISKIMAGEDATA");
                        if (Directory.Exists(s))
                        {
                            Util.ForceDeleteDirectory(s);
                        }
                        s = strDriveName + IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBIDSYSTEMIMAGEDATA");
                        if (Directory.Exists(s))
                        {
                            Util.ForceDeleteDirectory(s);
                        }
                    }
                    catch (Exception ex)
                    {
                        objUtil.Write_Trace("Error in AdvMonitor.DoDiskImageBackup. Delete exception: " + ex.Message);
                        objUtil.Write_Trace(objUtil.FormatExceptionData(ex));
                        // Ignore the error if Delete fails
                    }
                }
                #endregion remove DB content if Dedup user

                //Check if Backupini file is there for each backup destination
                #region start
                try
                {
                    if (bIsSystemImgBackup)
                    {
                        backupstatus = string.Empty;
                        // Checks the folder built from root, system-image data folder, machine
                        // name and trimmed disk name. This is the same folder strDriveName is
                        // extended to further down.
                        string sSystemImageDestinationPath = strDriveName + IBIDSYSTEMIMAGEDATA + @"\" + strCompName + @"\" + strSourceDiveLetter.Trim().ToString();
                        ssDiskImgFileName = sSystemImageDestinationPath;
                        objUtil.ReadUserProfile(ssDiskImgFileName + @"\", "Backup.ini", "DiskBackup", "BackupStatus", ref backupstatus);
                        // Any stored status other than "success" (trimmed, any case) means the
                        // last run did not finish, and so does an empty value from a missing file.
                        // In that case the folder's files are removed before writing again.
                        if (backupstatus.ToLowerInvariant().Trim() != "success".Trim())
                        {
                            ClearBackupFolder(ssDiskImgFileName);
                        }
                        // Marks space as available before checking. The free-space check below
                        // writes False when it fails, so the key always holds the latest result.
                        objUtil.WriteDiskBackupIniFile(ssDiskImgFileName + @"\", "Backup.ini", "DiskBackup", "BackupDiskSpaceAvailable", "True");
                    }
                    else
                    {
                        backupstatus = string.Empty;
                        string sDiskImageDestinationPath = strDriveName + IBIDDISKIMAGEDATA + @"\" + strCompName + @"\" + strSourceDiveLetter[0].ToString();
                        ssDiskImgFileName = sDiskImageDestinationPath;
                        objUtil.ReadUserProfile(ssDiskImgFileName + @"\", "Backup.ini", "DiskBackup", "BackupStatus", ref backupstatus);
                        if (backupstatus.ToLowerInvariant().Trim() != "success".Trim())
                        {
                            ClearBackupFolder(ssDiskImgFileName);
                        }
                        objUtil.WriteDiskBackupIniFile(ssDiskImgFileName + @"\", "Backup.ini", "DiskBackup", "BackupDiskSpaceAvailable", "True");
                    }

                    //Read single paritition key if it is true - diskimgfilename has to be replaced with disktype which is MBR/GPT

                    string ssSinglePartition = string.Empty, ssPartitionType = string.Empty;
                    // When the last backup recorded a single partition, the stored DiskType is
                    // inserted into the file name: "DiskImage[C].img" with "MBR" becomes
                    // "DiskImage[MBR_C].img". System-image names begin with "DiskImage_", so this
                    // replacement leaves them as they are.
                    objUtil.ReadUserProfile(ssDiskImgFileName + @"\", "Backup.ini", "DiskBackup", "IsSinglePartition", ref ssSinglePartition);
                    objUtil.Write_Trace("sIniVal: " + ssSinglePartition);
                    if (ssSinglePartition.Trim().ToLowerInvariant() == "true")
                    {
                        objUtil.ReadUserProfile(ssDiskImgFileName + @"\", "Backup.ini", "DiskBackup", "DiskType", ref ssPartitionType);
                        diskimgfilename = diskimgfilename.Replace("DiskImage[", "DiskImage[" + ssPartitionType + "_");
                        objUtil.Write_Trace("checking image file name for single partition in ssDiskImgFileName " + diskimgfilename);
                        objUtil.Write_Trace("checking image file name for single partition in single parition size " + strDriveName);
                    }
                }
                catch (Exception se)
                {
                    objUtil.Write_Trace("Error in AdvMonitor.DoDiskImageBackup. Exception in inival single part " + se.ToString());
                }
                #endregion ENd

                if (bIsSystemImgBackup)
                {
                    // From here on strDriveName is the full destination folder, e.g. "E:\" +
                    // "IDDriveImage" + "\PC01\" + "C" gives "E:\IDDriveImage\PC01\C".
                    strDriveName = strDriveName + IBIDSYSTEMIMAGEDATA + @"\" + strCompName + @"\" + strSourceDiveLetter.Trim().ToString();
                }
                else
                {
                    strDriveName = strDriveName + IBIDDISKIMAGEDATA + @"\" + strCompName + @"\" + strSourceDiveLetter[0].ToString();
                }

                string strMsgbxText = string.Empty;
                Int64 freeDriveSpace = 0;
                Int64 dbSize = 0;
                Int64 sourceTotalspace = 0;
                UInt64 uMBRGPTFreeSpace = 0;

                try
                {
                    System.IO.DriveInfo objDriveInfo = null;
                    #region DriveInfo operations
                    objUtil.Write_Trace("AdvMonitor.DoDiskImageBackup() : strDiskImgDestPath: " + strDiskImgDestPath);
                    // One leading backslash is enough here for the path to be treated as a network
                    // location.
                    if (strDiskImgDestPath.StartsWith(@"\"))//Network path selected
                    {
                        // Zero free space on a network path is treated as an access problem, and
                        // the run stops with map_perm.txt set to "1".
                        uMBRGPTFreeSpace = Util.GetDriveFreeSpace(strDiskImgDestPath);
                        objUtil.Write_Trace("DiskImage Backup - Available free space for mapped Drive : " + Convert.ToString(uMBRGPTFreeSpace));
                        if (uMBRGPTFreeSpace <= 0)
                        {
                            strMsgbxText = "Unable to continue disk image backup to the mapped drive: " + strDiskImgDestPath + " Run BriveDor service in Administrator mode.";
                            objUtil.Write_Trace(strMsgbxText);
                            objUtil.Write_Log(sSessionlog, strMsgbxText, (Int32)LogLevel.ERR);
                            File.WriteAllText(objUtil.APPDATA_PATH + IBCOMMON + "\\map_perm.txt", "1");
                            return bRetVal;
                        }
                    }
                    else
                    {
                        objUtil.Write_Trace("AdvMonitor.DoDiskImageBackup() : Inside else condition - strDiskImgDestPath: " + strDiskImgDestPath);
                        // The first three characters give the drive root, e.g. "E:\" from
                        // "E:\Backups".
                        objDriveInfo = new DriveInfo(strDiskImgDestPath.Substring(0, 3));
                        if (!objDriveInfo.IsReady)
                        {
                            objUtil.Write_Trace("AdvMonitor.DoDiskImageBackup() : Drive not ready condition - Drive: " + strDiskImgDestPath.Substring(0, 3));
                            strMsgbxText = string.Format("Selected drive {0} is not ready.", strDiskImgDestPath.Substring(0, 3));
                            objUtil.Write_Trace(strMsgbxText);
                            objUtil.Write_Log(sSessionlog, strMsgbxText, (Int32)LogLevel.ERR);
                            return bRetVal;
                        }
                        uMBRGPTFreeSpace = System.Convert.ToUInt64(objDriveInfo.TotalFreeSpace);
                    }
                    try
                    {
                        // An existing image with the target name counts as available space,
                        // because this run reuses or replaces that file.
                        string diskImageFileName = strDriveName + @"\" + diskimgfilename;
                        if (File.Exists(diskImageFileName))
                        {
                            FileInfo fileinbfo = new FileInfo(diskImageFileName);
                            dbSize = fileinbfo.Length;
                        }
                    }
                    catch (Exception ex)
                    {
                        objUtil.Write_Trace(objUtil.FormatExceptionData(ex));
                    }
                    // For example, 50 GB free plus a 20 GB existing image gives 70 GB available. A
                    // free space above Int64.MaxValue would make the conversion throw, and the
                    // catch below would end the method with false.
                    freeDriveSpace = System.Convert.ToInt64(uMBRGPTFreeSpace) + dbSize;
                    if (bIsSystemImgBackup)//isSystemImage
                    {
                        // For system images the caller's size string serves as both the required
                        // space and uiDiskSize, which CheckForIncremental receives later.
                        sourceTotalspace = uiDiskSize = Convert.ToInt64(strDiskSize);
                    }
                    else//Disk Image
                    {
                        // When IsDriveBitLockerEnabled returns true, the size comes from
                        // GetLockedVolumeTotalSize instead of DriveInfo, and uiDiskSize stays 0.
                        if (!IsDriveBitLockerEnabled(strSourceDiveLetter))
                        {
                            objDriveInfo = new DriveInfo(strSourceDiveLetter);
                            sourceTotalspace = uiDiskSize = objDriveInfo.TotalSize;
                        }
                        else
                        {
                            sourceTotalspace = GetLockedVolumeTotalSize(strSourceDiveLetter);
                        }
                    }
                    if (!bIsSystemImgBackup)
                    {
                        DiskBackup diskBackup = new DiskBackup();
                        string osDrive = diskBackup.GetOSDrive();
                        // Compares the OS drive with the first two characters of the source, e.g.
                        // "C:" from "C:\". String.Equals here is ordinal and case-sensitive.
                        bOSDrive = osDrive.Equals(strSourceDiveLetter.Substring(0, 2));
                        if (bOSDrive)
                        {
                            //* When we proceed with the backup, the status of the source OS drive is taking into account.
                            //* But destination drive is not registered in the source machine.
                            //* In the bridging SaveBackupLogFile() would not be called without registering the destination drive.
                            //* So assigning the destination path here to get the required status stored in the destination path.
                            DiskBackup.DiskImageDestinationPath = strDriveName;

                            #region
                            // When the OS is not on a single system partition, the size of the
                            // first bootable partition is added to the required space. For
                            // example, 1,085,440 blocks of 512 bytes adds 555,745,280 bytes.
                            if (!diskBackup.IsSingleSystemOSPartition())
                            {
                                var diskIndex = diskBackup.GetDiskIndex(osDrive);
                                // Calculate bootable partition size - MBR/GPT
                                var bootablePartition = diskBackup.GetBootablePartitionInfo(diskIndex);
                                if (null != bootablePartition && bootablePartition.Count > 0)
                                {
                                    var bootableSize = bootablePartition[0].NumberOfBlocks * bootablePartition[0].BlockSize;
                                    sourceTotalspace += Convert.ToInt64(bootableSize);
                                }
                            }
                            #endregion
                        }
                    }
                    else
                    {
                        // System images also publish their destination folder through the static
                        // DiskImageDestinationPath.
                        DiskBackup.DiskImageDestinationPath = strDriveName;
                    }
                }
                catch (System.Exception ex)
                {
                    // Any failure in this block ends the backup with false, such as an unparsable
                    // size string or a drive that cannot be read.
                    objUtil.Write_Trace("Error in AdvMonitor.DoDiskImageBackup DriveInfo" + objUtil.FormatExceptionData(ex));
                    return bRetVal;
                }
                #endregion DriveInfo operations

                #region Destination file sytem check

                try
                {
                    //Check if destination is NTFS.FAT,exFAT 
                    string sDestinationFS = objUtil.GetDriveFormat(strDiskImgDestPath[0].ToString());
                    // An empty format result skips the check. Any other value must contain one of
                    // the listed names, or the backup stops. An exception here is only traced, and
                    // the run continues.
                    if (!string.IsNullOrEmpty(sDestinationFS))
                    {
                        if (!(sDestinationFS.ToLowerInvariant().Contains("ntfs") ||
                       sDestinationFS.ToLowerInvariant().Contains("fat") ||
                       sDestinationFS.ToLowerInvariant().Contains("xfat") ||
                       sDestinationFS.ToLowerInvariant().Contains("refs")))
                        {
                            var strMessage = string.Format("File system type of destination location is not supported. You may try again by changing the destination location from \"{0}:\" drive to any other drive of your choice.", strDriveName[0].ToString());
                            objUtil.Write_Trace(strMessage);
                            objUtil.Write_Log(sSessionlog, strMessage, (Int32)LogLevel.ERR);
                            return bRetVal;
                        }
                    }
                }
                catch (Exception ex)
                {
                    objUtil.Write_Trace("Error in AdvMonitor.DoDiskImageBackup GetDriveFormat" + objUtil.FormatExceptionData(ex));
                }

                #endregion

                #region Free space check
                // Equal amounts also fail, because required space must be strictly less than
                // available space. For example, 70 GB available against 60 GB required passes,
                // while 60 GB against 60 GB stops.
                if ((freeDriveSpace <= sourceTotalspace))
                {
                    string sBackupFile = string.Empty;
                    // For the OS drive the message notes that the size includes the MBR/GPT boot
                    // partition.
                    string backupFileSizeString = (bOSDrive ? IDComponent.Utility.Util.FormatSize(sourceTotalspace) + " (OS + MBR/GPT)" : IDComponent.Utility.Util.FormatSize(sourceTotalspace));
                    // A network destination showing zero bytes gets a message that also asks for
                    // the network connection to be checked.
                    if (strDiskImgDestPath.StartsWith(@"\") && freeDriveSpace == 0)
                    {
                        sBackupFile = string.Format((bIsSystemImgBackup ? "Unable to create Disk Image. Reason: Available disk space ({0}) on selected drive ({1}) [ensure network is connected] is lesser than the space required ({2}) for creating Disk Image of ({3}) disk(s)." : "Unable to create Disk Image. \n\nReason: Available disk space ({0}) on selected drive ({1}) [ensure network is connected] is lesser than the space required ({2}) for creating Disk Image of ({3}) drive."), IDComponent.Utility.Util.FormatSize(freeDriveSpace), strDiskImgDestPath.StartsWith(@"\") ? strDiskImgDestPath.ToString() : strDiskImgDestPath[0].ToString(), backupFileSizeString, strSourceDiveLetter);
                    }
                    else
                    {
                        sBackupFile = string.Format((bIsSystemImgBackup ? "Unable to create Disk Image. Reason: Available disk space ({0}) on selected drive ({1}) is lesser than the space required ({2}) for creating Disk Image of ({3}) disk(s)." : "Unable to create Disk Image. \n\nReason: Available disk space ({0}) on selected drive ({1}) is lesser than the space required ({2}) for creating Disk Image of ({3}) drive."), IDComponent.Utility.Util.FormatSize(freeDriveSpace), strDiskImgDestPath.StartsWith(@"\") ? strDiskImgDestPath.ToString() : strDiskImgDestPath[0].ToString(), backupFileSizeString, strSourceDiveLetter);
                    }
                    objUtil.Write_Trace(sBackupFile);
                    objUtil.Write_Log(sSessionlog, sBackupFile, (Int32)LogLevel.ERR);

                    // Records the failed space check in Backup.ini, where the next run can read
                    // it.
                    objUtil.WriteDiskBackupIniFile(ssDiskImgFileName + @"\", "Backup.ini", "DiskBackup", "BackupDiskSpaceAvailable", "False");
                    return bRetVal;
                }
                #endregion
                Thread.Sleep(100);

                #region Check for folder creation permissions
                try
                {
                    // Creates the whole folder chain with the long-path helpers. If creation
                    // fails, the message cites write access and the run stops.
                    if (!String.IsNullOrEmpty(strDriveName) && !Util.DirectoryExists_Long(strDriveName))
                    {
                        if (!Util.CreateDirStructure(strDriveName + @"\"))
                        {
                            string sError = string.Format("Unable to continue the operation. Ensure that you have write access permission for the destination location", IBACKUPIDRIVE);
                            objUtil.Write_Trace(sError);
                            objUtil.Write_Log(sSessionlog, sError, (Int32)LogLevel.ERR);
                            return bRetVal;
                        }
                    }
                }
                catch (Exception ex)
                {
                    objUtil.Write_Trace(objUtil.FormatExceptionData(ex));
                    return bRetVal;
                }

                try
                {
                    // A second creation attempt with the standard API; an exception here also ends
                    // the run with false.
                    if (!Directory.Exists(strDriveName))
                    {
                        Directory.CreateDirectory(strDriveName);
                    }

                }
                catch (Exception ex)
                {
                    objUtil.Write_Trace(objUtil.FormatExceptionData(ex));
                    return bRetVal;
                }
                #endregion

                #region backup operation

                //Create runBackup commandline
                string exeFileName = String.Format("\"{0}{1}\"", strCommonExePath, IBID_DISKIMAGEBACKUPEXE);
                string diskimgDestPath = strDriveName;
                string strBackupConfigIniFilePath = diskimgDestPath + @"\Backup.ini";
                // From here diskimgfilename is the full path inside the destination folder rather
                // than a bare name. The rest of the method and the job description use this full
                // path.
                diskimgfilename = diskimgDestPath + @"\" + diskimgfilename;
                // Turns a volume path such as "\\?\Volume{id}\" into the device form
                // "\\.\Volume{id}" without the trailing backslash.
                strDiskId = strDiskId.Replace("?", ".").TrimEnd('\\');

                // CheckForIncremental makes the full-or-incremental decision from the size, the
                // folder, Backup.ini and the image path.
                bool isIncrementalBackup = objUtil.CheckForIncremental(uiDiskSize, diskimgDestPath, strBackupConfigIniFilePath, diskimgfilename);
                objUtil.Write_Trace("DiskImageControl.DoDiskImageBackup - Incrementalbackup = " + (isIncrementalBackup ? "true" : "false"));

                string strLogLaunchBackup = "Started disk image " + (isIncrementalBackup ? "incremental" : "full") + " backup of " + strSourceDiveLetter + (bIsSystemImgBackup ? " to " : " drive to ") + strDiskImgDestPath;
                objUtil.Write_Log(sSessionlog, strLogLaunchBackup, (Int32)LogLevel.INFO);
                objUtil.Write_Trace(strLogLaunchBackup);

                arguments = "";
                UInt64 commandlineSize = 0;
                {
                    var backup = new BriveDor.DiskImageBackup.DiskBackup();
                    objUtil.Write_Trace("\n\n\n[New Disk Image]: Start ********************************************************************************************************");
                    arguments = backup.PrepareDriveBackupCommand(strSourceDiveLetter, diskimgfilename, strDiskId, strDiskSize, bIsSystemImgBackup, out commandlineSize, isIncrementalBackup);

                    // The source identifier and total count are appended after the prepared
                    // command, so they always come last in the arguments.
                    arguments = arguments + " srcdrive=" + strSourceDiveLetter + " totalcount=" + strTotalDiskSize;
                }

                objUtil.Write_Trace("Disk Image Backup Cmdline : " + arguments);
                objUtil.Write_Trace("Started Disk Image backup for '" + strSourceDiveLetter + "' drive with disk name: " + strDiskId);

                bool checkIncrementalPermission = false;
                if (isIncrementalBackup)
                {
                    // An incremental run writes into the existing image, so a read-only flag or
                    // any Deny rule on that file stops the run.
                    checkIncrementalPermission = CheckForFileWriteAccess(diskimgfilename);
                    if (checkIncrementalPermission == false)
                    {
                        var strMessage = "There is no write permission for the file " + diskimgfilename + "Incremental backup cannot continue.";
                        objUtil.Write_Trace(strMessage);
                        objUtil.Write_Log(sSessionlog, strMessage, (Int32)LogLevel.ERR);
                        return bRetVal;
                    }
                }
                else
                {
                    // This case is executed only if the user backup the Disk image for first time or the previous backup set erased.
                    ClearBackupFolder(diskimgDestPath);
                    // The flag is written again because emptying the folder also deleted
                    // Backup.ini, which lives in that same folder.
                    objUtil.WriteDiskBackupIniFile(ssDiskImgFileName + @"\", "Backup.ini", "DiskBackup", "BackupDiskSpaceAvailable", "True");

                    #region Delete `diskimage[C].img` file before backup to avoid issues.
                    // If the image still exists after the folder was cleared, it could not be
                    // deleted, and a full backup is not started over it.
                    if (File.Exists(diskimgfilename))
                    {
                        String strMessage = "Unable to continue backup as " + diskimgfilename + " file could not be deleted. \n\nTry deleting the file manually and then try the backup again.";
                        objUtil.Write_Trace(strMessage);
                        objUtil.Write_Log(sSessionlog, strMessage, (Int32)LogLevel.ERR);
                        return bRetVal;
                    }
                    #endregion

                    // Reset the incremental count
                    objUtil.WriteDiskBackupCount(diskimgDestPath, "Backup.ini", 0);
                }

                // Only system images record the drive list, OS drive, total size and media type in
                // Backup.ini.
                if (bIsSystemImgBackup)
                {
                    WriteDrivesListToIni(diskimgDestPath, strSourceDiveLetter, username, strDiskSize);
                }

                // Removes result files from a previous run, so the new run's output is not mixed
                // with stale data.
                Util.DeleteFileEx(objUtil.APPDATA_PATH + IBCOMMON + "\\DiskImgOpFile.txt");
                Util.DeleteFileEx(objUtil.APPDATA_PATH + IBCOMMON + "\\PermissionError.txt");

                // sch_term_diskimg.txt sits directly under the APPDATA path, not in the IBCOMMON
                // folder.
                if (File.Exists ((string)objUtil.APPDATA_PATH + "sch_term_diskimg.txt"))
                {
                    Util.DeleteFileEx((string)objUtil.APPDATA_PATH + "sch_term_diskimg.txt");
                }

                // The job is passed as six CRLF-separated lines in a fixed order: the "DiskBackup"
                // tag, the quoted executable path, the arguments, the source, the full image path
                // and the command line size. Changing this order changes what StartDiskImageBackup
                // receives.
                string str = string.Format("{0}\r\n{1}\r\n{2}\r\n{3}\r\n{4}\r\n{5}", "DiskBackup", exeFileName,
                    arguments, strSourceDiveLetter, diskimgfilename, commandlineSize);
                Util.DeleteFileEx(objUtil.APPDATA_PATH + IBCOMMON + "\\disk_output.txt");
                // If DeleteFileEx left the file in place, DeleteBackupFile is tried as a second
                // method.
                if (File.Exists(objUtil.APPDATA_PATH + IBCOMMON + "\\disk_output.txt"))
                {
                    Util.DeleteBackupFile(objUtil.APPDATA_PATH + IBCOMMON + "\\disk_output.txt");
                }
                // This call's result becomes the method's return value. The status checks below
                // only log and never change it.
                bRetVal = ServerOperationsManager.Instance.StartDiskImageBackup(str, bIsSystemImgBackup, strDiskSize, username, "");
                #endregion

                #region log
                ssDiskImgProgress = string.Empty;
                // Reads the status the run wrote into Backup.ini in the destination folder, and
                // logs completion or failure from it.
                objUtil.ReadUserProfile(diskimgDestPath + @"\", "Backup.ini", "DiskBackup", "BackupStatus", ref ssDiskImgProgress);

                if (ssDiskImgProgress.ToLowerInvariant().Trim() == "success".Trim())
                {
                    objUtil.Write_Trace("Completed disk image backup of " + strSourceDiveLetter + (bIsSystemImgBackup ? "" : " drive."));
                    objUtil.Write_Log(sSessionlog, "Completed disk image backup of " + strSourceDiveLetter + (bIsSystemImgBackup ? " to " : " drive to ") + diskimgfilename, (Int32)LogLevel.INF);
                }
                else
                {
                    objUtil.Write_Trace("Disk image backup failed for " + strSourceDiveLetter + (bIsSystemImgBackup ? "" : " drive."));
                    objUtil.Write_Log(sSessionlog, "Disk image backup failed for " + strSourceDiveLetter + (bIsSystemImgBackup ? " to " : " drive to ") + diskimgfilename, (Int32)LogLevel.ERR);
                }
                // Check whether the key is having 'GPT_BackupStatus' or 'MBR_BackupStatus' and its value as 'failed'.
                string ssDiskImgPartitionType = string.Empty;
                // When a DiskType is stored, its "<type>_BackupStatus" key is checked, e.g.
                // "GPT_BackupStatus". A non-empty value other than "success" logs that the boot
                // partition part failed.
                objUtil.ReadUserProfile(diskimgDestPath + @"\", "Backup.ini", "DiskBackup", "DiskType", ref ssDiskImgPartitionType);
                if (!string.IsNullOrEmpty(ssDiskImgPartitionType))
                {
                    string partitionLastBackupStatus = string.Empty;
                    objUtil.ReadUserProfile(diskimgDestPath + @"\", "Backup.ini", "DiskBackup", ssDiskImgPartitionType + "_BackupStatus", ref partitionLastBackupStatus);
                    if (!string.IsNullOrEmpty(partitionLastBackupStatus) && partitionLastBackupStatus.Trim().ToLowerInvariant() != "success")
                    {
                        objUtil.Write_Log(sSessionlog, "MBR/GPT Partition backup of drive failed. MBR/GPT Partition is required for restoring Operating System drive on dissimilar hardware[different computer].", (Int32)LogLevel.ERR);
                    }
                }
                #endregion
            }
            catch (System.Exception ex)
            {
                // Unexpected exceptions are traced with their full text. The result stays as last
                // set: false unless StartDiskImageBackup had already returned true.
                objUtil.Write_Trace("Error in AdvMonitor.DoDiskImageBackup : " + ex.ToString());
            }
            return bRetVal;
        }

        /// <summary>
        /// Records details of a whole disk in Backup.ini under strDestinationPath: its volumes, the
        /// OS drive when that drive is on this disk, the total size and the media type. Each key is
        /// written in its own try block, so one failure does not stop the later keys, and no error
        /// reaches the caller.
        /// </summary>
        private void WriteDrivesListToIni(string strDestinationPath, string strSourceDisk, string userName, string strDiskSize)
        {
            try
            {
                #region write drives list
                string drivesList = string.Empty;
                // Uses the same disk-number rule as the caller: "Disk1" becomes "1".
                var diskIndex = strSourceDisk.Replace("Disk", string.Empty).Trim();
                var restoreUtil = new RestoreUtil(userName, Util.StripSpecialChars(Util.GetCurrentProfilename()));
                var tmpList = restoreUtil.GetVolumesOfDiskHDD(diskIndex);
                try
                {
                    if (tmpList.Count > 0)
                    {
                        // Volumes are joined with "#", so "C:\" and "D:\" give "C:\#D:\". An empty
                        // list writes no DrivesList key and is only traced.
                        drivesList = string.Join("#", tmpList.ToArray());
                        try
                        {
                            // Creates the folder if it is missing, so the ini write has somewhere
                            // to go. A failure here is ignored.
                            if (!System.IO.Directory.Exists(strDestinationPath))
                            {
                                System.IO.Directory.CreateDirectory(strDestinationPath);
                            }
                        }
                        catch (Exception)
                        { }
                        objUtil.WriteDiskBackupIniFile(strDestinationPath, "Backup.ini",
                            "DiskBackup", "DrivesList", drivesList);
                    }
                    else
                    {
                        objUtil.Write_Trace("AdvMonitor.WriteDrivesListToIni: " +
                            "Drives list is empty for Disk: " + strSourceDisk);
                    }
                }
                catch (Exception)
                { }
                #endregion

                #region write OSDrive
                try
                {
                    string osDrive = string.Empty;
                    var diskBackup = new DiskBackup();
                    osDrive = diskBackup.GetOSDrive();
                    osDrive = osDrive.Trim();
                    // The boot partition check uses the disk that holds the OS drive, not the disk
                    // being backed up.
                    var OsDiskIndex = diskBackup.GetDiskIndex(osDrive);
                    bool isBootPresent = CheckBootPartitionPresence(OsDiskIndex);
                    bool osDrivePresent = false;
                    if (isBootPresent)
                    {
                        foreach (string driveToBackup in tmpList)
                        {
                            // The match ignores case and trailing backslashes, so "c:" equals
                            // "C:\".
                            if (driveToBackup.Trim().TrimEnd('\\').Equals(osDrive.TrimEnd('\\'), StringComparison.OrdinalIgnoreCase))
                            {
                                osDrivePresent = true;
                                break;
                            }
                        }
                        objUtil.WriteDiskBackupIniFile(strDestinationPath, "Backup.ini",
                        "DiskBackup", "OSDrive", (osDrivePresent ? osDrive : string.Empty));

                    }
                    else
                    {
                        // When the OS disk has no boot partition, the OSDrive key is written
                        // empty.
                        objUtil.Write_UITrace("If boot partitions are not present, write an empty string to the INI file");
                        objUtil.WriteDiskBackupIniFile(strDestinationPath, "Backup.ini",
                           "DiskBackup", "OSDrive", string.Empty);
                    }
                    objUtil.WriteDiskBackupIniFile(strDestinationPath, "Backup.ini",
                       "DiskBackup", "OSDrive", (osDrivePresent ? osDrive : " "));
                }
                catch (Exception)
                { }
                #endregion

                #region write TotalDiskSize
                try
                {
                    //In order to ensure that the global disk image manager works fine, writing the 'TotalDiskSize' variable into the config file
                    objUtil.WriteDiskBackupIniFile(strDestinationPath, "Backup.ini",
                        "DiskBackup", "TotalDiskSize", strDiskSize);
                }
                catch (Exception)
                { }
                #endregion

                #region write media type
                try
                {
                    // The media type comes from the first disk whose index equals this disk
                    // number. If no disk matches, an empty value is written.
                    var diskInformation = restoreUtil.GetDiskInformation();
                    var diskMediaType = string.Empty;
                    if (diskInformation.Count() > 0)
                    {
                        foreach (var disk in diskInformation)
                        {
                            if (diskIndex.Trim() == disk.Index.Trim())
                            {
                                diskMediaType = disk.MediaType;
                                break;
                            }
                        }
                    }
                    objUtil.WriteDiskBackupIniFile(strDestinationPath, "Backup.ini",
                        "DiskBackup", "DiskMediaType", diskMediaType);
                }
                catch (Exception)
                { }
                #endregion
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in AdvMonitor.WriteDrivesListToIni: " + ex.ToString());
            }
        }
        // If boot partitions are not present, the INI file should have an empty string value against the bootpartition key.
        public bool CheckBootPartitionPresence(string diskIndex)
        {
            bool bIsBootPartitionPresent = false;
            try
            {
                DiskBackup diskBackup = new DiskBackup();
                if (diskBackup.isBootablePartitionPresent(diskIndex))
                {
                    objUtil.Write_UITrace("Boot partition found for disk with index " + diskIndex + ".");
                    bIsBootPartitionPresent = true;
                }
                else
                {
                    objUtil.Write_UITrace("No boot partition found for disk with index " + diskIndex + ".");
                    bIsBootPartitionPresent = false;
                }

            }
            catch (Exception ex)
            {
                objUtil.Write_UITrace("Exception during boot partition check: " + ex.Message);
                bIsBootPartitionPresent = false;
            }
            return bIsBootPartitionPresent;
        }

        /// <summary>
        /// Decides whether an existing image file can be written for an incremental run. A
        /// read-only flag fails the check at once. Otherwise every access rule is examined,
        /// explicit and inherited, for any account, and a single Deny rule of any kind fails the
        /// check. Any exception also returns false, such as a missing file or an unreadable ACL.
        /// </summary>
        private static bool CheckForFileWriteAccess(string sDestinationpath)
        {
            try
            {
                System.IO.FileInfo fInfo = new System.IO.FileInfo(sDestinationpath);
                if (fInfo.IsReadOnly)
                {
                    return false;
                }
                AuthorizationRuleCollection rules = fInfo.GetAccessControl().GetAccessRules(true, true, typeof(NTAccount));

                foreach (FileSystemAccessRule rule in rules)
                {
                    if (rule.AccessControlType == AccessControlType.Deny)
                    {
                        return false;
                    }
                }

                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Deletes the files directly inside path and leaves subfolders and their contents in
        /// place; a missing folder means nothing is done. Each file gets DeleteFileEx, then a 100
        /// ms pause, then DeleteBackupFile if it still exists. An exception stops the loop and is
        /// only traced, so some files may remain.
        /// </summary>
        private void ClearBackupFolder(string path)
        {
            try
            {
                if (!Directory.Exists(path)) return;
                foreach (string filename in Directory.GetFiles(path))
                {
                    objUtil.Write_Trace("DiskImageControl.ClearBackupFolder - ::" + filename);
                    Util.DeleteFileEx(filename);
                    Thread.Sleep(100);
                    if (File.Exists(filename))
                    {
                        Util.DeleteBackupFile(filename);
                    }
                }
            }
            catch (System.Exception ex)
            {
                objUtil.Write_Trace("Error in AdvMonitor.ClearBackupFolder:" + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Returns the names of the databases SQLInstance reports for the given server and
        /// credentials, or an empty list when any step fails.
        /// </summary>
        private List<string> GetSQLDatabaseList(string servername, string username, string password)
        {
            List<string> resultList = resultList = new List<string>();
            try
            {
                List<IDComponent.AdvanceBackup.SQLUserDefinedTypes.DatabaseDetail> Databases = new List<IDComponent.AdvanceBackup.SQLUserDefinedTypes.DatabaseDetail>();
                IDComponent.AdvanceBackup.SQL.SQLInstance objGetDatabase = new IDComponent.AdvanceBackup.SQL.SQLInstance();
                string tmpError = string.Empty;
                objGetDatabase.ServerName = servername;
                objGetDatabase.Username = username;
                objGetDatabase.Password = password;
                objGetDatabase.TraceFile = "SQLTraceFile.txt";
                objGetDatabase.ErrorLog = @"SQLError.txt";
                objGetDatabase.OutputLog = @"SQLDBList.txt";
                objGetDatabase.Error = tmpError;
                // The three log files live in the SQLInstance application folder. They are deleted
                // first so that results from an earlier call cannot be read as current.
                objGetDatabase.AppPath = objGetDatabase.LocalAppPath + "\\";
                string appPath_error = string.Format("{0}{1}", objGetDatabase.AppPath, objGetDatabase.ErrorLog);
                string appPath_trace = string.Format("{0}{1}", objGetDatabase.AppPath, objGetDatabase.TraceFile);
                string appPath_output = string.Format("{0}{1}", objGetDatabase.AppPath, objGetDatabase.OutputLog);

                Util.Delete(false, appPath_error);
                Util.Delete(false, appPath_trace);
                Util.Delete(false, appPath_output);

                objGetDatabase.GetDatabaseFromDLL();

                // The list is fetched only when SQLInstance reports no error and no error log file
                // was written. In every other case the result stays empty.
                if (string.IsNullOrEmpty(objGetDatabase.Error))
                {
                    if (File.Exists(appPath_error))
                    {
                        StreamReader sr = new StreamReader(appPath_error);
                        if (sr != null)
                        {
                            tmpError = sr.ReadToEnd();
                            sr.Close();
                        }
                    }
                    else
                    {
                        Databases = objGetDatabase.GetDatabaseList();
                    }
                }

                // Names are copied in the order GetDatabaseList returned them.
                if (Databases.Count > 0)
                {
                    foreach (DatabaseDetail data in Databases)
                    {
                        resultList.Add(data.Name);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are traced, and whatever was collected so far is returned, usually an
                // empty list.
                objUtil.Write_Trace("SQL backup - Error in AdvMonitor.GetSQLDatabaseList: " + ex.ToString());
            }
            return resultList;
        }
    }
}
