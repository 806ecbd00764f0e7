/*
 * Backs up one or more disks or volumes in sequence from a single command string, and keeps a
 * progress file and a status file up to date so other processes can follow the job. A first pass
 * over the "||"-separated items adds up their sizes. A second pass runs DoDiskImageBackup on each
 * item, explains failures from Disk_trace.txt, checks the terminate file for a stop request, and
 * rewrites the progress file. At the end it sends one BackupRestoreResult over TCP, records the
 * elapsed time and writes "3" or "1" to the admin status file. The static DiskImageBackup counters
 * are shared with the backup code and are reset before and after the run.
 */
using IDComponent.BackupRestore;
using IDComponent.TCP;
using IDComponent.Utility;
using BriveDor.DiskImageBackup;
using System;
using System.IO;
using System.Threading;

namespace BrimeRel
{
    partial class AdvMonitor
    {
        /// <summary>
        /// Returns true only when the run was stopped through the terminate file. It returns false
        /// after a normal finish, after a malformed item or after an unexpected exception; backup
        /// success itself is reported through the TCP result message.
        /// </summary>
        public bool StartDiskImageBackup(string sCmdArgs, string termfile, string strAdmStatus, string sSessionFile)
        {
            try
            {
                objUtil.Write_Trace("Entered AdvMonitor.StartDiskImageBackup: 1");
                string sTarget = string.Empty;
                string sDrive = string.Empty;
                string sDiskId = string.Empty;
                string sDiskSize = string.Empty;
                string strDiskSize = string.Empty;
                Int64 nDiskSize = 0;
                Int64 nCompletedDiskSize = 0;
                Int64 nDiskSizeRemaining = 0;
                Int64 nLastDiskSize = 0;
                bool bRetVal = false;
                bool bStopped = false;
                string bPauseReason = string.Empty;

                bool sIsVolume = false;
                string LogPath = string.Empty;
                string UserName = string.Empty;
                int completedFilesCount = 0;
                int remainingFilesCount = 0;


                // With no session file given, a new timestamped log file is created, and every log
                // line of this run goes to that path.
                if (string.IsNullOrEmpty(sSessionFile))
                {
                    IDComponent.Utility.Util.CreateTimeStampFile(ref LogPath);
                }
                else
                {
                    LogPath = sSessionFile;
                }

                objUtil.Write_Trace("Entered AdvMonitor.StartDiskImageBackup: 2");

                objUtil.Write_Log(LogPath, "[HEADER:]", ID_TRC_LEVEL.ConnectionStream);

                // These static progress values are shared with the backup engine and must start at
                // zero, so that a previous run's figures do not leak into this one.
                DiskImageBackup.nCountValCompleted = 0;
                DiskImageBackup.timeTaken = TimeSpan.Zero;
                DiskImageBackup.tmEstimatedTimeLeft = TimeSpan.Zero;


                // Each "||" item holds fields separated by char 8: target, source drive, disk id
                // and, for a volume, a size. For example, "T<8>C:<8>1<8>5000" is a volume of 5000
                // bytes, while "T<8>C:<8>1" is a whole drive whose size is looked up.
                string[] arrs = sCmdArgs.Split(new[] { "||" }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string PartItem in arrs)
                {
                    try
                    {
                        string[] SubItems = PartItem.Split(new[] { (char)8 }, StringSplitOptions.RemoveEmptyEntries);
                        // The first pass only totals sizes. An item that throws is traced and left
                        // out of the total, but it is still counted in arrs.Length below.
                        if (SubItems.Length >= 4)
                            nDiskSize += Convert.ToInt64(SubItems[3]);

                        else if (SubItems.Length >= 3)
                        {
                            sDrive = SubItems[1].ToString();
                            // A BitLocker-locked drive is sized through GetLockedVolumeTotalSize,
                            // while any other drive takes the capacity reported by
                            // DiskBackup.GetVolumeInfo.
                            if (IsDriveBitLockerEnabled(sDrive))
                            {
                                Int64 cotalBytes = GetLockedVolumeTotalSize(sDrive);
                                nDiskSize += (long)cotalBytes;
                            }
                            else
                            {
                                DiskBackup objDiskBackup = new DiskBackup();
                                BriveDor.DiskImageBackup.DiskBackup.VolumeInfo objVolumeInfo = objDiskBackup.GetVolumeInfo(sDrive);
                                nDiskSize += (long)objVolumeInfo.Capacity;
                            }
                        }
                    }
                    catch (Exception ex1)
                    {
                        objUtil.Write_Trace("Error in AdvMonitor.StartDiskImageBackup: ex1" + ex1.ToString());
                    }
                }


                objUtil.Write_Trace("Entered AdvMonitor.StartDiskImageBackup: 3");
                // Nothing has been copied yet, so the remaining size equals the grand total.
                nDiskSizeRemaining = nDiskSize;
                strDiskSize = Convert.ToString(nDiskSize);


                // New Dis Image Progress
                string strMessage;
                // The first progress message shows every item as remaining, with the total size
                // formatted by FormatSizeDiskImg2Digit.
                remainingFilesCount = arrs.Length;
                strMessage = "Completed files:" + Convert.ToString(completedFilesCount) + System.Environment.NewLine + "Remaining files:" + Convert.ToString(remainingFilesCount) + " (" + Util.FormatSizeDiskImg2Digit(nDiskSizeRemaining) + ")";

                objUtil.Write_Trace("Entered AdvMonitor.StartDiskImageBackup: 4");

                objUtil.Write_Trace("AdvMonitor.StartDiskImageBackup: diskprogfiles.txt file path: " + objUtil.APPDATA_PATH + IBCOMMON + "\\\\" + "diskprogfiles.txt");
                objUtil.Write_Trace("AdvMonitor.StartDiskImageBackup: Before writing diskprogfiles.txt");
                // A failure to write this initial progress file is only traced, so the backup
                // still goes ahead.
                try
                {
                    File.WriteAllText(objUtil.APPDATA_PATH + IBCOMMON + "\\\\" + "diskprogfiles.txt", strMessage);
                }
                catch (Exception ex2)
                {
                    objUtil.Write_Trace("Error in AdvMonitor.StartDiskImageBackup: ex2" + ex2.ToString());
                }
                objUtil.Write_Trace("AdvMonitor.StartDiskImageBackup: After writing diskprogfiles.txt");

                objUtil.ReadUserProfile(objUtil.APPDATA_PATH + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "UserName", ref UserName);

                // The elapsed-time profile value is cleared first, and the real figure is written
                // only after every item has been processed.
                objUtil.WriteUserServerProfile("DISKIMAGETIMEELAPSED", "", UserName);
                DiskImageBackup.nCountValCompleted = 0;
                DiskImageBackup.timeTaken = TimeSpan.Zero;
                DiskImageBackup.tmEstimatedTimeLeft = TimeSpan.Zero;
                DiskImageBackup.TotalTimeElaplsed = TimeSpan.Zero;

                foreach (string PartItem in arrs)
                {
                    try
                    {
                        // Moves any earlier Disk_trace.txt into Disk_trace_r.txt, so the failure
                        // scan below reads only this item's trace.
                        DeleteDisk_traceFile(objUtil.APPDATA_PATH + IBCOMMON + "\\", "Disk_trace.txt");
                        string[] SubItems = PartItem.Split(new[] { (char)8 }, StringSplitOptions.RemoveEmptyEntries);
                        // An item with four or more fields is a volume, and its size comes
                        // straight from the fourth field. The sIsVolume value left by the last
                        // item decides the operation type sent at the end.
                        if (SubItems.Length >= 4)
                        {
                            sTarget = SubItems[0].ToString();
                            sDrive = SubItems[1].ToString();
                            sDiskId = SubItems[2].ToString();
                            sDiskSize = SubItems[3].ToString();
                            sIsVolume = sIsVolume = true;
                            nLastDiskSize = Convert.ToInt64(sDiskSize);
                        }
                        else if (SubItems.Length >= 3)
                        {
                            sTarget = SubItems[0].ToString();
                            sDrive = SubItems[1].ToString();
                            sDiskId = SubItems[2].ToString();
                            sIsVolume = sIsVolume = false;

                            if (IsDriveBitLockerEnabled(sDrive))
                            {
                                nLastDiskSize = GetLockedVolumeTotalSize(sDrive);
                            }
                            else
                            {
                                System.IO.DriveInfo objDriveInfo = new System.IO.DriveInfo(sDrive);
                                nLastDiskSize = objDriveInfo.TotalSize;
                            }

                        }
                        else
                        {
                            // An item with fewer than three fields ends the whole method at once.
                            // No result message is sent and the status file is not written, even
                            // if earlier items have already been backed up.
                            objUtil.Write_Trace("Error in AdvMonitor.StartDiskImageBackup: Arguments not received properly.");
                            return false;
                        }

                        objUtil.Write_Trace("AdvanceBackupInterfaces.StartDiskImageBackup. Parameters=> strDestinationPath: " + sTarget + " strSourceDiveLetter: " + sDrive + " strDiskId: " + sDiskId + " strDiskSize: " + sDiskSize);
                        objUtil.ReadUserProfile(objUtil.APPDATA_PATH + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "UserName", ref UserName);

                        // The user name is read again before each item, and sDiskSize keeps the
                        // previous volume's value when the current item is a drive.
                        if (!DoDiskImageBackup(UserName, sTarget, sDrive, sDiskId, sDiskSize, strDiskSize, sIsVolume, true, LogPath))
                        {
                            string FurtherReason = string.Empty;
                            try
                            {
                                string DiskTracePath = objUtil.APPDATA_PATH + IBCOMMON + "\\" + "Disk_trace.txt";
                                string sDiskTraceData = string.Empty;
                                string[] sDiskTrace = null;
                                // The trace is searched for the first line that contains "invalid
                                // argument" together with "writing" or "reading", ignoring case.
                                // "writing" is checked first, so a line that contains both words
                                // is reported as a write failure on the target.
                                if (File.Exists(DiskTracePath))
                                {
                                    objUtil.File_ReadLineAll(objUtil.APPDATA_PATH + IBCOMMON + "\\", "Disk_trace.txt", false, System.Text.Encoding.UTF8, 0, ref sDiskTraceData);
                                    if (!string.IsNullOrEmpty(sDiskTraceData))
                                    {
                                        sDiskTrace = sDiskTraceData.Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);

                                        if (sDiskTrace != null && sDiskTrace.Length >= 0)
                                        {
                                            foreach (string strLine in sDiskTrace)
                                            {
                                                if (strLine.ToLowerInvariant().Contains("Invalid argument".ToLowerInvariant()))
                                                {
                                                    if (strLine.ToLowerInvariant().Contains("writing".ToLowerInvariant()) ||
                                                        strLine.ToLowerInvariant().Contains("reading".ToLowerInvariant())
                                                       )
                                                    {
                                                        if (strLine.ToLowerInvariant().Contains("writing".ToLowerInvariant()))
                                                        {
                                                            FurtherReason = "Reason: Failed to write on the target disk.";
                                                        }
                                                        else
                                                        {
                                                            FurtherReason = "Reason: Failed to read the source disk.";
                                                        }
                                                        break;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            catch (Exception ex3)
                            {
                                objUtil.Write_Trace("Error in AdvMonitor.StartDiskImageBackup: Disk_trace.txt" + ex3.ToString());
                            }
                            // When the trace is missing, empty, unreadable or has no matching
                            // line, a generic read/write reason is used instead.
                            if (string.IsNullOrEmpty(FurtherReason))
                            {
                                FurtherReason = "Reason: A disk read / write error occurred.";
                            }
                            // A failed item is logged with its reason and the loop moves on. The
                            // word "drive" appears in the message only for whole-drive items.
                            objUtil.Write_Log(LogPath, "Disk Image Backup of " + sDrive + " " + ((sIsVolume == true) ? "" : "drive") + " to " + sTarget + " failed. " + FurtherReason, ID_TRC_LEVEL.ErrorStream);
                        }
                        else
                        {
                            // bRetVal becomes true once any single item succeeds, and later
                            // failures never clear it.
                            bRetVal = true;
                        }




                        Thread.Sleep(100);
                        // The terminate file is read after each item, and a content of "3" means
                        // stop. That break comes before the progress update, so the stopped item
                        // is not counted as completed.
                        objUtil.ReadUTF8file(strLocalPath, termfile, ref bPauseReason, -1);
                        if (bPauseReason.Trim() == "3")
                        {
                            bStopped = true;
                            break;
                        }
                        Thread.Sleep(100);

                        // New Disk Image Progress
                        completedFilesCount++;
                        remainingFilesCount--;
                        // Progress is worked out by subtraction. For example, with a total of 500
                        // GB and a first item of 200 GB, the message reads completed 1 (200 GB)
                        // and remaining total-1 (300 GB). The first pass and this pass can size
                        // the same drive by different means.
                        nCompletedDiskSize += nLastDiskSize ;
                        nDiskSizeRemaining = nDiskSize - nCompletedDiskSize;
                        strMessage = "Completed files:" + Convert.ToString(completedFilesCount) + " (" + Util.FormatSizeDiskImg2Digit(nCompletedDiskSize) + ")" + System.Environment.NewLine + "Remaining files:" + Convert.ToString(remainingFilesCount) + " (" + Util.FormatSizeDiskImg2Digit(nDiskSizeRemaining) + ")";
                        // Unlike the first write, an exception here is caught by the per-item
                        // handler below. That skips only the rest of this item's work, not the
                        // remaining items.
                        File.WriteAllText(objUtil.APPDATA_PATH + IBCOMMON + "\\\\" + "diskprogfiles.txt", strMessage);
                    }
                    catch (Exception ex3)
                    {
                        objUtil.Write_Trace("Error in AdvMonitor.StartDiskImageBackup: ex3" + ex3.ToString());
                    }
                }

                // Exactly one result message is sent for the whole batch, carrying the combined
                // bRetVal. It is sent whether the run finished normally or was stopped.
                IDComponent.TCPIP.Instance.SendMessage(new BackupRestoreResult(_result: bRetVal,
                                                                    szTarget: "",
                                                                    szLogfile: "",
                                                                    szOp: sIsVolume == true ? OpType.DiskImageBackup_Volume.ToString() : OpType.DiskImageBackup_Drive.ToString(),
                                                                    bAsyncJob: false,
                                                                    bUserCancelled: false,
                                                                    szUser: UserName,
                                                                    bBitlockerEnabled: false)
                                                                    { ProfileName = IDComponent.Utility.Util.GetCurrentProfilename() });


                // The elapsed time is written as hh:mm:ss from the Hours, Minutes and Seconds
                // parts of TotalTimeElaplsed. Hours excludes whole days, so 25 hours is written as
                // "01".
                objUtil.WriteUserServerProfile("DISKIMAGETIMEELAPSED", string.Format("{0:00}:{1:00}:{2:00}", DiskImageBackup.TotalTimeElaplsed.Hours, DiskImageBackup.TotalTimeElaplsed.Minutes, DiskImageBackup.TotalTimeElaplsed.Seconds), UserName);

                // The admin status file gets "3" for a run stopped by the user and "1" otherwise,
                // written in Unicode encoding under strLocalPath.
                if (bStopped)
                {
                    objUtil.WriteFile(strLocalPath + IBCOMMON + "\\", strAdmStatus, "3", System.Text.Encoding.Unicode);
                }
                else
                {
                    objUtil.WriteFile(strLocalPath + IBCOMMON + "\\", strAdmStatus, "1", System.Text.Encoding.Unicode);
                }
                // The shared counters are cleared again, so a later reader of these statics does
                // not see this run's totals.
                DiskImageBackup.nCountValCompleted = 0;
                DiskImageBackup.timeTaken = TimeSpan.Zero;
                DiskImageBackup.tmEstimatedTimeLeft = TimeSpan.Zero;
                DiskImageBackup.TotalTimeElaplsed = TimeSpan.Zero;
                objUtil.Write_Trace("End of AdvMonitor.StartDiskImageBackup.");
                return bStopped;
            }
            catch (Exception ex3)
            {
                objUtil.Write_Trace("Error in AdvMonitor.StartDiskImageBackup: " + ex3.Message.ToString());
                return false;
            }
        }

        /// <summary>
        /// Expects sDisk_tracePath to end with a separator, since the file name is joined to it
        /// directly. The old trace is appended to Disk_trace_r.txt before it is deleted, so its
        /// contents build up in that file across items and runs.
        /// </summary>
        private void DeleteDisk_traceFile(string sDisk_tracePath, string sDisk_traceFileName)
        {
            try
            {
                if (File.Exists(sDisk_tracePath + sDisk_traceFileName))
                {
                    objUtil.WriteFile_Append(sDisk_tracePath, "Disk_trace_r.txt", File.ReadAllText(sDisk_tracePath + sDisk_traceFileName), System.Text.Encoding.UTF8);
                    IDComponent.Utility.Util.DeleteFileEx(sDisk_tracePath + sDisk_traceFileName);
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in AdvMonitor.DeleteDisk_traceFile: " + ex.ToString());
            }
        }
    }
}
