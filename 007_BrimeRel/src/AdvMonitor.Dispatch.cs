/*
 * Watches for an admin request file on its own thread and runs the backup that the file describes,
 * reporting results through small files under strLocalPath + IBCOMMON. StartMonitorAdv starts a
 * loop that checks for ADMIN_ADV_FILE every 10 seconds. GetCommandInfoandLunch parses the file's
 * lines, sends the request by its type line to a type-specific starter or to
 * LaunchAdvacnceProcess, and then deletes the file. LaunchAdvacnceProcess prepares disk-image or
 * system-state inputs and starts the executable hidden. It then polls every 5 seconds until the
 * executable exits or a termination flag appears, while the two progress methods turn progress
 * files into messages sent through IDComponent.TCPIP and into UI snapshot files. Outcomes are
 * mostly written as "1", "3" or "ERROR" to the status file named by strAdmStatus.
 */
#region namespaces
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Diagnostics;
using System.Threading;
using IDComponent;
using IDComponent.Utility;
using IDComponent.TCP;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;
#endregion

namespace BrimeRel
{
    partial class AdvMonitor
    {
        private partial class Native
        {
            /// <summary>
            /// Win32 generic access-right masks with the values from the Windows SDK, in the form
            /// CreateFile takes for its desired-access argument.
            /// </summary>
            public const uint GENERIC_ALL = 0x10000000;
            public const uint GENERIC_EXECUTE = 0x20000000;
            public const uint GENERIC_WRITE = 0x40000000;
            public const uint GENERIC_READ = 0x80000000;

            /// <summary>
            /// Win32 share-mode flags and the OPEN_EXISTING creation disposition, which makes
            /// CreateFile fail instead of creating a file that does not exist.
            /// </summary>
            public const uint FILE_SHARE_READ = 0x00000001;
            public const uint FILE_SHARE_WRITE = 0x00000002;
            public const uint OPEN_EXISTING = 3;

            public const uint FILE_ATTRIBUTE_READONLY = 0x00000001;
            /// <summary>
            /// ERROR_INSUFFICIENT_BUFFER is the Win32 error reported when an output buffer is too
            /// small. IOCTL_DISK_GET_DRIVE_LAYOUT_EX is the DeviceIoControl code that returns a
            /// disk's partition layout, whose size is not known in advance.
            /// </summary>
            public const int ERROR_INSUFFICIENT_BUFFER = 122;
            public const uint IOCTL_DISK_GET_DRIVE_LAYOUT_EX = 0x00070050;
        }

        /// <summary>
        /// Runs one external backup executable to completion and records its outcome in the status
        /// file strAdmStatus: "1" after a normal exit, "3" when the file named by termfile reads
        /// "3", and "ERROR" when an exception escapes. Before launch it rewrites the command line
        /// for the disk-image executable and writes the input file for the system-state executable.
        /// Several system-state failures return before anything is launched.
        /// </summary>
        private void LaunchAdvacnceProcess(string sExePathAndName, string cmdline, string termfile, string strAdmStatus)
        {
            try
            {
                string exepath = string.Empty;

                // Reduces the full path to the bare executable name, which is used both to choose
                // the branch and to poll IsExeRunning. For example, "C:\Prog\Tool.exe" becomes
                // "\Tool.exe" after LastIndexOf and then "Tool.exe" after the trim; a closing
                // quote is removed by the Replace.
                exepath = sExePathAndName.TrimEnd('\\');
                exepath = exepath.Substring(exepath.LastIndexOf('\\'));
                exepath = exepath.Trim('\\');
                exepath = exepath.Replace("\"", "");
                string dskimagefilepath = string.Empty;
                string imgdestdir = string.Empty;
                // bdskimg marks a disk-image run that has a srcdrive= argument, and it turns on
                // the permission check for a missing image after the process ends.
                bool bdskimg = false;
                string appusername = string.Empty;
                Stopwatch stopWatch = null;

                objUtil.Write_Trace("AdvMonitor.LaunchAdvacnceProcess Parameters -  " + sExePathAndName + " cmdline: " + cmdline + " termfile: " + termfile + " strAdmStatus: " + strAdmStatus);

                // Executable names are compared lower-cased, so the match ignores case.
                if (exepath.ToLowerInvariant() == IBID_DISKIMAGEBACKUPEXE.ToLowerInvariant())
                {
                    IDComponent.Utility.Util.IsExeRunning(exepath, true);
                    string cmdl = string.Empty;
                    cmdl = cmdline;

                    // Only a command line that carries srcdrive= is treated as a disk-image run.
                    // The srcdrive= part is cut from the command line passed to the executable,
                    // and its value is kept for naming the image.
                    if (cmdl.ToLowerInvariant().Contains("srcdrive="))
                    {
                        bdskimg = true;
                        // A stale DiskImgOpFile.txt is removed first, so the file only names the
                        // image path of the current run.
                        if (File.Exists(strLocalPath + IBCOMMON + "\\" + "DiskImgOpFile.txt"))
                        {
                            Util.DeleteBackupFile(strLocalPath + IBCOMMON + "\\" + "DiskImgOpFile.txt");
                        }

                        string targetfile = string.Empty;
                        // Worked example: cmdl "if=X of=D:\Img\disk.img bs=1M srcdrive=C:" gives
                        // srcdrv "C:", and cmdline becomes "if=X of=D:\Img\disk.img bs=1M " with
                        // srcdrive= dropped.
                        string srcdrv = cmdl.Substring(cmdl.IndexOf("srcdrive="));
                        srcdrv = srcdrv.Replace("srcdrive=", "");
                        cmdline = cmdline.Substring(0, cmdline.IndexOf("srcdrive="));

                        // Continuing the example, the text from "of=" has "bs=" at index 19.
                        // Substring(3, 19) yields "D:\Img\disk.img bs=", the next cut at "bs="
                        // yields "D:\Img\disk.img ", and Trim gives targetfile "D:\Img\disk.img".
                        targetfile = cmdl.Substring(cmdl.IndexOf("of="));
                        targetfile = targetfile.Substring(3, targetfile.IndexOf("bs="));
                        targetfile = targetfile.Substring(0, targetfile.IndexOf("bs="));
                        targetfile = targetfile.Trim();

                        // imgdestdir is the permission.dat path beside the image, e.g.
                        // "D:\Img\permission.dat", and it is probed only if no image exists after
                        // the run. dsdrv is the first character of the target, here the drive
                        // letter "D".
                        imgdestdir = targetfile.Substring(0, targetfile.LastIndexOf("\\")) + "\\permission.dat";

                        string dsdrv = targetfile[0].ToString();

                        // An existing image is deleted so the run writes a new one. If the file
                        // still exists a second later, the run is sent to a new time-stamped name
                        // instead.
                        if (File.Exists(targetfile))
                        {
                            Util.DeleteBackupFile(targetfile);
                            Thread.Sleep(1000);
                            if (File.Exists(targetfile))
                            {
                                string strimgfilename = string.Empty;
                                Util.CreateTimeStampFile(ref strimgfilename);
                                strimgfilename = strimgfilename.Replace("-", "");
                                strimgfilename = strimgfilename.Replace(" ", "");
                                // The new name sits under IBIDDISKIMAGEDATA on the same drive and
                                // includes the source drive letter. For source "C:" it is
                                // "D:\<IBIDDISKIMAGEDATA>\DiskImage[C]_<stamp>.img", with hyphens
                                // and spaces removed from the stamp.
                                string targetfileNew = dsdrv + ":\\" + IBIDDISKIMAGEDATA + "\\DiskImage[" + srcdrv[0].ToString() + "]" + "_" + strimgfilename + ".img";
                                dskimagefilepath = targetfileNew;
                                // Replaces the old target inside the command line, so the
                                // executable writes to the new name.
                                cmdline = cmdline.Replace(targetfile, targetfileNew);
                                objUtil.WriteFile(strLocalPath + IBCOMMON + "\\", "DiskImgOpFile.txt", dskimagefilepath, System.Text.Encoding.Unicode);
                            }
                            else
                            {
                                dskimagefilepath = targetfile;
                            }
                        }
                        else
                        {
                            dskimagefilepath = targetfile;
                        }
                        // DiskImgOpFile.txt ends up holding the image path this run writes,
                        // whether that is the original name or the renamed one.
                        objUtil.WriteFile(strLocalPath + IBCOMMON + "\\", "DiskImgOpFile.txt", dskimagefilepath, System.Text.Encoding.Unicode);
                    }
                }
                else if (exepath.ToLowerInvariant() == IB_ID_SYSTEMBKPEXE.ToLowerInvariant())
                {
                    string sysbkppath = string.Empty;
                    string con2srcPath = string.Empty;
                    string connectedPath = string.Empty;
                    string appUsername = string.Empty;
                    string metadataFileName = string.Empty;
                    string str2SysStateIp = string.Empty;
                    string arguments = string.Empty;
                    objUtil.Read_File(strLocalPath + IBCOMMON + "\\", "sysdestpath.txt", System.Text.Encoding.Unicode, ref sysbkppath);
                    IDComponent.Utility.Util.DeleteFileEx(strLocalPath + IBCOMMON + "\\" + "sysdestpath.txt");
                    WriteAppVersion();

                    // Only UNC destinations need a network connection and the SysStateInput.dat
                    // file. A local destination skips straight to the folder reset below.
                    if (!string.IsNullOrEmpty(sysbkppath) && sysbkppath.StartsWith(@"\\"))
                    {
                        con2srcPath = sysbkppath;
                        // appUsername here is the session name from IBWININI and is used for this
                        // branch's Write_Log entries. The user name for progress messages is read
                        // separately later.
                        objUtil.ReadUserProfile(strLocalPath + IBCOMMON + "\\", IBWININI, ELMERAIDRIVE, "SessionFile", ref appUsername);

                        bool bMappedDriveExists = false, bMappedDriveExists1 = false;
                        string con2srcPath_en = con2srcPath.TrimEnd('\\');
                        // Stored credentials are looked up first by the path as given and then
                        // with host name and IP address swapped, so a share saved under either
                        // form is found.
                        var obj = objUtil.ReadMapInformation(string.Empty, con2srcPath_en, false, false);

                        if (string.IsNullOrEmpty(obj.UNCPath))
                        {
                            //try with by toggling the previous setting and retry.
                            string strval = objUtil.ToggleIPAddressHostName(con2srcPath_en);
                            obj = objUtil.ReadMapInformation(string.Empty, strval, false, false);
                        }

                        if (obj != null && !string.IsNullOrEmpty(obj.DriveLetter))
                        {
                            bMappedDriveExists = true;

                            List<string> listerrors = new List<string>();

                            // Connects to the share with the stored credentials; on success
                            // connectedPath receives the path to use in place of the UNC root. On
                            // failure map_perm.txt is set to "3" and the method returns before
                            // launching, without writing strAdmStatus.
                            if (!objUtil.CheckNetUseCommand_upload(con2srcPath_en, obj.UserName, obj.Password, ref listerrors, ref connectedPath, ""))
                            {
                                string err = objUtil.GetErrorByPriority(listerrors);
                                string failedBKPReason = "Unable to continue System State backup. Reason: Unable to connect to network drive : " + connectedPath + " Error: " + err;
                                objUtil.Write_Trace(failedBKPReason + " Because of Net Use error.");
                                objUtil.Write_Log(appUsername, failedBKPReason, 2);
                                File.WriteAllText(objUtil.APPDATA_PATH + IBCOMMON + "\\" + "map_perm.txt", "3");
                                return;
                            }

                            // Replaces the UNC prefix with the connected path and forces exactly
                            // one trailing backslash.
                            sysbkppath = sysbkppath.Replace(con2srcPath, connectedPath);
                            sysbkppath = sysbkppath.TrimEnd('\\') + @"\";
                        }
                        // Fallback: the full map list from GetMapDriveDetails is searched,
                        // matching each remote path case-insensitively, either directly or after
                        // swapping host name and IP. Each matching entry is connected, and its
                        // connection is added to the shared Util.nUncPaths list if it is not
                        // already there.
                        if (!bMappedDriveExists)
                        {
                            objUtil.Write_Trace("[AdvMonitor.LaunchAdvacnceProcess()]: System State backup: Did not find map data in First file. Trying in second file.");
                            List<MapDetails> listMaps = objUtil.GetMapDriveDetails();
                            string sourcepath = con2srcPath_en;

                            foreach (MapDetails _mapdetails in listMaps)
                            {
                                string _remotepath = _mapdetails.RemotePath;
                                _remotepath = _remotepath.TrimEnd('\\');
                                string sourcepath_bk = sourcepath;
                                if (sourcepath_bk.ToLowerInvariant() != _remotepath.ToLowerInvariant())
                                {
                                    sourcepath_bk = objUtil.ToggleIPAddressHostName(sourcepath);
                                }
                                if (sourcepath_bk.ToLowerInvariant() == _remotepath.ToLowerInvariant())
                                {
                                    bMappedDriveExists1 = true;
                                    List<string> listerrors = new List<string>();
                                    if (!objUtil.CheckNetUseCommand_upload(sourcepath, _mapdetails.UserName, _mapdetails.Password, ref listerrors, ref connectedPath, ""))
                                    {
                                        string err = objUtil.GetErrorByPriority(listerrors);
                                        string failedBKPReason = "Unable to continue System State backup. Reason: Unable to connect to network drive : " + connectedPath + " Error: " + err;
                                        objUtil.Write_Trace(failedBKPReason + " Because of Net Use error.");
                                        objUtil.Write_Log(appUsername, failedBKPReason, 2);
                                        File.WriteAllText(objUtil.APPDATA_PATH + IBCOMMON + "\\" + "map_perm.txt", "3");
                                        return;
                                    }
                                    if (!IDComponent.Utility.Util.nUncPaths.Contains(connectedPath))
                                    {
                                        objUtil.Write_Trace("(2)Adding new connection to list 'Util.nUncPath'. Connection:" + connectedPath);
                                        IDComponent.Utility.Util.nUncPaths.Add(connectedPath);
                                    }
                                    sysbkppath = sysbkppath.Replace(con2srcPath, connectedPath);
                                    sysbkppath = sysbkppath.TrimEnd('\\') + @"\";
                                }
                            }
                        }

                        // map_perm.txt codes set in this branch: "3" when the connection failed,
                        // "2" when no stored map matched, and "1" when there is no write access.
                        // Each of these returns before the process starts.
                        if (!bMappedDriveExists && !bMappedDriveExists1)
                        {
                            // failed to connect to map with user credentials
                            string failedBKPReason = "Unable to continue System State backup. Reason: Unable to connect to network drive : " + con2srcPath;
                            objUtil.Write_Trace(failedBKPReason + " Because Mapped drive details file not found.");
                            objUtil.Write_Log(appUsername, failedBKPReason, 2);
                            File.WriteAllText(objUtil.APPDATA_PATH + IBCOMMON + "\\" + "map_perm.txt", "2");

                            return;
                        }
                        else if (!Directory.Exists(sysbkppath))
                        {
                            #region try to create the path.
                            try
                            {
                                System.IO.Directory.CreateDirectory(sysbkppath);
                            }
                            catch (Exception ex)
                            {
                                objUtil.Write_Log(appUsername, "System State Backup: Error while creating the directory: " + sysbkppath + "\\" + " Reason: " + ex.Message.ToString(), 2);
                                objUtil.Write_Trace("AdvMonitor.LaunchAdvacnceProcess() System State Backup - Error in CreateDirectory:  " + sysbkppath + " Reason: " + ex.ToString());
                                return;
                            }
                            #endregion
                        }

                        if (!Directory.Exists(sysbkppath))
                        {
                            objUtil.Write_Log(appUsername, "System State Backup: Unable to create the directory: " + sysbkppath, 2);
                            objUtil.Write_Trace("AdvMonitor.LaunchAdvacnceProcess(): System State Backup: Unable to create the directory: " + sysbkppath);
                            return;
                        }

                        // The write probe runs before any input is written, so a share that can be
                        // reached but not written to is reported as code "1" and the backup is
                        // never started.
                        if (!objUtil.ChkforWriteAccess_Folder(sysbkppath).Result)
                        {
                            objUtil.Write_Log(appUsername, "System State Backup: Unable to continue backup. Reason: Permission denied to the path: " + sysbkppath, 2);
                            objUtil.Write_Trace("AdvMonitor.LaunchAdvacnceProcess(): System State Backup: Unable to continue backup. Reason: Permission denied to the path: " + sysbkppath);
                            File.WriteAllText(objUtil.APPDATA_PATH + IBCOMMON + "\\" + "map_perm.txt", "1");
                            return;
                        }

                        // The input file is deleted and then rewritten, so the executable never
                        // reads arguments left from an earlier run.
                        string sysDataFilePath = string.Format("{0}{1}", strLocalPath, "SysStateInput.dat");
                        Util.Delete(false, sysDataFilePath);

                        metadataFileName = string.Format(@"{0}\{1}", sysbkppath, "IBMetadata.xml");
                        str2SysStateIp = "-b";

                        // Fields are separated and ended by a backspace character: the trace
                        // folder under strLocalPath, the file names for trace, errors and status,
                        // the "-b" switch, the destination folder and the metadata path. With
                        // strLocalPath "C:\App\", the string begins with C:\App\IBCOMMON\ followed
                        // by a backspace and sysbkptracefile.txt.
                        arguments = string.Concat(strLocalPath, "IBCOMMON\\",
                            "\b", "sysbkptracefile.txt",
                            "\b", "sysbkperrorfile.txt",
                            "\b", "sysbkpstatusfile.txt",
                            "\b", str2SysStateIp,
                            "\b", sysbkppath,
                            "\b", metadataFileName,
                            "\b");
                        objUtil.Write_Trace("AdvMonitor.LaunchAdvacnceProcess(): System State Backup: System state Input data: " + arguments);

                        // Written as UTF-16 (Encoding.Unicode) with append off, which replaces any
                        // earlier content.
                        using (StreamWriter SW = new System.IO.StreamWriter(strLocalPath + "SysStateInput.dat", false, System.Text.Encoding.Unicode))
                        {
                            SW.Write(arguments);
                            SW.Close();
                        }

                    } // if (!string.IsNullOrEmpty(sysbkppath) && sysbkppath.StartsWith(@"\\"))

                    #region Deleting the IBSysImage folder if exists

                    // Runs for any non-empty destination, UNC or local, deleting the old backup
                    // set folder and creating it again empty. If the folder survives deletion,
                    // sysdestpathdel.txt records it, status becomes "1" and nothing is launched.
                    // If the folder cannot be created again, the reason goes to
                    // sysbkperrorfile.txt and the method also stops with "1".
                    try
                    {
                        if (!string.IsNullOrEmpty(sysbkppath))
                        {
                            Util.DeleteBackupsetfolder(sysbkppath);
                            if (System.IO.Directory.Exists(sysbkppath))
                            {
                                objUtil.WriteFile(strLocalPath + IBCOMMON + "\\",
                                   "sysdestpathdel.txt", "sysdestpathdel" + sysbkppath, System.Text.Encoding.Unicode);
                                objUtil.WriteFile(strLocalPath + IBCOMMON + "\\",
                                    strAdmStatus, "1", System.Text.Encoding.Unicode);
                                return;
                            }
                            else
                            {
                                Directory.CreateDirectory(sysbkppath);
                                if (!Directory.Exists(sysbkppath))
                                {
                                    objUtil.WriteFile(strLocalPath + IBCOMMON + "\\",
                                       "sysbkperrorfile.txt", "Unable to create the folder " + sysbkppath, System.Text.Encoding.Unicode);
                                    objUtil.WriteFile(strLocalPath + IBCOMMON + "\\",
                                    strAdmStatus, "1", System.Text.Encoding.Unicode);
                                    return;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Exceptions here are only traced, and execution falls through to the
                        // launch.
                        objUtil.Write_Trace(objUtil.FormatExceptionData(ex));
                    }
                    #endregion
                }

                string brickLevelBackupData = string.Empty;
                var msgType = ProgressType.CUSTOM;
                try
                {
                    // Cluster and SysStateBackup command lines carry a descriptor after a
                    // backspace: element 0 is the real argument string and element 1 names the
                    // machine-level target. For example, "SysStateBackup" + backspace +
                    // "Host[Local]" launches with an empty command line and msgType
                    // MACHINE_LEVEL_BACKUP_LOCAL. A suffix of "[Express]" picks the express type,
                    // and anything else keeps CUSTOM.
                    if (cmdline.Contains("ClusterBackup") || cmdline.Contains("SysStateBackup"))
                    {
                        var cmdSplitArr = cmdline.Split('\b');
                        brickLevelBackupData = cmdSplitArr[1];
                        cmdline = cmdSplitArr[0] == "SysStateBackup" ? string.Empty : cmdSplitArr[0];

                        if (brickLevelBackupData.ToLowerInvariant().EndsWith("[Local]".ToLowerInvariant()))
                            msgType = ProgressType.MACHINE_LEVEL_BACKUP_LOCAL;
                        else if (brickLevelBackupData.ToLowerInvariant().EndsWith("[Express]".ToLowerInvariant()))
                            msgType = ProgressType.MACHINE_LEVEL_BACKUP_EXPRESS;
                    }

                    // appusername is the account that progress messages and the elapsed time are
                    // sent under. The old Exchange progress files are removed so figures from a
                    // previous run are not reported again.
                    objUtil.ReadUserProfile(objUtil.APPDATA_PATH + IBCOMMON + "\\",
                        IBWINIDRIVEINI, ELMERAIDRIVE, "UserName", ref appusername);
                    Util.DeleteFileEx(strLocalPath + IBCOMMON + "\\exchbrickbkpprogress_ui.txt");
                    Util.DeleteFileEx(strLocalPath + IBCOMMON + "\\ExchBrickBackupProgress.txt");

                    // The stopwatch starts just before launch and drives the elapsed and time-left
                    // values in progress messages. Failures in this block are swallowed, so the
                    // launch still happens.
                    stopWatch = new Stopwatch();
                    stopWatch.Reset();
                    stopWatch.Start();
                }
                catch { }


                // Started hidden, with no window and no output redirect. The method does not wait
                // on pExeShell; it polls by executable name below.
                ProcessStartInfo psiInfoEx = new ProcessStartInfo(sExePathAndName.Replace('\\', Path.DirectorySeparatorChar), cmdline);
                psiInfoEx.UseShellExecute = false;
                psiInfoEx.ErrorDialog = false;
                psiInfoEx.CreateNoWindow = true;
                psiInfoEx.RedirectStandardOutput = false;
                psiInfoEx.Verb = "runas";
                psiInfoEx.WindowStyle = ProcessWindowStyle.Hidden;
                Process pExeShell = Process.Start(psiInfoEx);

                bool bReturn = true;
                bool isRunning = false;

                // isRunning is sampled before the 5-second sleep. After the process exits, one
                // more pass still reports progress and checks the termination file before the loop
                // ends.
                do
                {
                    isRunning = IDComponent.Utility.Util.IsExeRunning(exepath, false);
                    System.Threading.Thread.Sleep(5000);

                    string tfcontent = string.Empty;

                    try
                    {
                        // Exchange brick-level progress is reported only for ClusterBackup command
                        // lines, and system-state progress only for the system-state executable.
                        // Errors in either are swallowed, so polling continues.
                        if (cmdline.Contains("ClusterBackup"))
                        {
                            CalculateExchBrickBackupProgress(appusername, stopWatch, msgType);
                        }
                    }
                    catch { }

                    try
                    {
                        if (exepath.ToLowerInvariant() == IB_ID_SYSTEMBKPEXE.ToLowerInvariant())
                        {
                            CalculateSysStateBackupProgress(appusername, stopWatch, msgType);
                        }
                    }
                    catch { }

                    // A termfile content of "3" requests a stop: status becomes "3", bReturn is
                    // cleared and the loop ends without waiting for exit. pExeShell.Kill is tried,
                    // with errors ignored, only when the IsExeRunning call returns false.
                    objUtil.ReadUTF8file(strLocalPath, termfile, ref tfcontent, -1);
                    if (tfcontent.Trim() == "3")
                    {
                        isRunning = IDComponent.Utility.Util.IsExeRunning(exepath, true);
                        if (!isRunning)
                        {
                            isRunning = IDComponent.Utility.Util.IsExeRunning(exepath.ToLowerInvariant(), true);
                            GC.Collect();
                            try
                            {
                                pExeShell.Kill();
                            }
                            catch { }
                        }
                        objUtil.WriteFile(strLocalPath + IBCOMMON + "\\",
                                    strAdmStatus, "3", System.Text.Encoding.Unicode);
                        bReturn = false;
                        break;
                    }

                } while (isRunning);

                // For a disk-image run that left no image file, PermissionError.txt is removed and
                // then written as "3" if the destination, probed through imgdestdir, is not
                // writable.
                if (bdskimg)
                {
                    if (!File.Exists(dskimagefilepath))
                    {
                        Util.DeleteFileEx(strLocalPath + IBCOMMON + "\\PermissionError.txt");
                        if (!objUtil.CheckImgbkfWritePermission(imgdestdir))
                        {
                            objUtil.WriteFile(strLocalPath + IBCOMMON + "\\",
                                     "PermissionError.txt", "3", System.Text.Encoding.Unicode);
                        }
                    }
                }
                System.Threading.Thread.Sleep(100);
                // Elapsed time is stored as hh:mm:ss in the DISKIMAGETIMEELAPSED server-profile
                // entry for every executable except the disk-image one. For example, 1 h 2 min 5 s
                // gives "01:02:05".
                if (exepath.ToLowerInvariant() != IBID_DISKIMAGEBACKUPEXE.ToLowerInvariant())
                {
                    string strTimeElapsed = string.Format("{0:00}:{1:00}:{2:00}", stopWatch.Elapsed.Hours, stopWatch.Elapsed.Minutes, stopWatch.Elapsed.Seconds);
                    objUtil.WriteUserServerProfile("DISKIMAGETIMEELAPSED", strTimeElapsed, appusername);
                }
                // Final status: "1" after the process exits and "3" after a termination request.
                // The "3" repeats the write already made inside the loop.
                if (bReturn)
                {
                    objUtil.WriteFile(strLocalPath + IBCOMMON + "\\",
                        strAdmStatus, "1", System.Text.Encoding.Unicode);
                }
                else
                {
                    objUtil.WriteFile(strLocalPath + IBCOMMON + "\\",
                        strAdmStatus, "3", System.Text.Encoding.Unicode);
                }
            }
            catch (Exception ex)
            {
                // Any escaped exception, including one from the command-line parsing above, sets
                // the status to "ERROR" and is traced.
                objUtil.WriteFile(strLocalPath + IBCOMMON + "\\",
                        strAdmStatus, "ERROR", System.Text.Encoding.Unicode);
                objUtil.Write_Trace("ERROR LaunchAdvacnceProcess:" + ex.ToString());
            }

        }

        /// <summary>
        /// Writes the current application version to IBCOMMON\appVersion.txt under strLocalPath.
        /// Failures are traced and not rethrown, so a system-state run goes on without the file.
        /// </summary>
        private void WriteAppVersion()
        {
            try
            {
                var appVer = IDComponent.Utility.Util.GetAppVersion();
                File.WriteAllText(Path.Combine(strLocalPath, IBCOMMON, "appVersion.txt"), appVer);
                objUtil.Write_Trace("WriteAppVersion: " + appVer);
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in AdvMonitor.WriteAppVersion: " + ex.ToString());
            }
        }

        /// <summary>
        /// Turns the system-state executable's SystemProgress file into one progress message per
        /// poll, sent through IDComponent.TCPIP and prefixed with the numeric progressType and
        /// "::". Only fname, completed size and completed file count come from the file. Percent,
        /// remaining files and total size stay 0, tleft stays empty, and isincremental is "False"
        /// because lastItem is empty.
        /// </summary>
        private void CalculateSysStateBackupProgress(string appUserName, Stopwatch swStopWatch, ProgressType progressType)
        {
            string sProgressData = string.Empty;
            TimeSpan totalTimeEplased = TimeSpan.Zero;
            string sMessage = string.Empty;
            string TotalTimeEplased = string.Empty;
            string timeLeft = "";
            int completedFiles = 0;
            int remainingFiles = 0;
            long completedSize = 0;
            long totalSetSize = 0;
            string fname = string.Empty;
            int percentCompleted = 0;
            string lastItem = string.Empty;
            OpType opType = OpType.DISKIMAGE_BACKUP_PROGRESS;

            try
            {
                if (File.Exists(strLocalPath + IBCOMMON + "\\SystemProgress"))
                {
                    // FileShare.Read admits other readers but makes the open fail while another
                    // handle has the file open for writing. That failure is traced and treated as
                    // no data.
                    using (FileStream fReader = new FileStream(strLocalPath + IBCOMMON + "\\SystemProgress", FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        using (StreamReader sReader = new StreamReader(fReader))
                        {
                            sProgressData = sReader.ReadToEnd().Trim();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace(objUtil.FormatExceptionData(ex));
            }

            // With no progress data, a message with zero counts and only the elapsed time is still
            // sent. The UI snapshot file is not written in this case.
            if (string.IsNullOrEmpty(sProgressData))
            {
                totalTimeEplased = swStopWatch.Elapsed;
                TotalTimeEplased = string.Format("{0:00}:{1:00}:{2:00}", totalTimeEplased.Hours,
                    totalTimeEplased.Minutes, totalTimeEplased.Seconds);
                sMessage = string.Format(@"<item desc=""{0}"" fname=""{1}"" totpers=""{2}"" telapse=""{3}"" tleft=""{4}""  isincremental=""{5}"" completedfiles=""{6}"" remainingfiles=""{7}"" cumsize=""{8}"" totrfsize=""{9}""/>",
                    "SystemStateBkpProgress", fname, percentCompleted, TotalTimeEplased, timeLeft,
                    lastItem.ToLower().Contains("incremental"), Convert.ToString(completedFiles), Convert.ToString(remainingFiles), Convert.ToString(completedSize), Convert.ToString(totalSetSize));

                IDComponent.TCPIP.Instance.SendMessage(new IDComponent.TCP.ProgressResponse(string.Empty,
                    ((int)progressType).ToString() + "::" + sMessage, opType, appUserName, string.Empty, null));
                return;
            }

            try
            {
                // Expected format is name|bytes|files; e.g. "C:\Windows\a.dll|1048576|12" gives
                // fname "C:\Windows\a.dll", completedSize 1048576 and completedFiles 12. Fewer
                // than three fields sends nothing, extra fields are ignored, and non-numeric
                // counts throw and are traced.
                string[] arrCmdArgs = sProgressData.Split('|');

                if (arrCmdArgs.Length < 3)
                {
                    objUtil.Write_Trace("AdvMonitor.CalculateSysStateBackupProgress arrCmdArgs.Length: " + Convert.ToString(arrCmdArgs.Length));
                    return;
                }

                fname = arrCmdArgs[0];
                completedSize = Convert.ToInt64(arrCmdArgs[1]);
                completedFiles = Convert.ToInt32(arrCmdArgs[2]);

                totalTimeEplased = swStopWatch.Elapsed;
                TotalTimeEplased = string.Format("{0:00}:{1:00}:{2:00}", totalTimeEplased.Hours, totalTimeEplased.Minutes, totalTimeEplased.Seconds);

                timeLeft = "";
                sMessage = string.Format(@"<item desc=""{0}"" fname=""{1}"" totpers=""{2}"" telapse=""{3}"" tleft=""{4}""  isincremental=""{5}"" completedfiles=""{6}"" remainingfiles=""{7}"" cumsize=""{8}"" totrfsize=""{9}""/>",
                    "SystemStateBkpProgress", fname, percentCompleted, TotalTimeEplased, timeLeft,
                    lastItem.ToLower().Contains("incremental"), Convert.ToString(completedFiles), Convert.ToString(remainingFiles), Convert.ToString(completedSize), Convert.ToString(totalSetSize));

                IDComponent.TCPIP.Instance.SendMessage(new IDComponent.TCP.ProgressResponse(string.Empty,
                    ((int)progressType).ToString() + "::" + sMessage, opType, appUserName, string.Empty, null));

                // The same XML item is saved to sysstatebkpprogress_ui.txt, replacing the previous
                // snapshot.
                File.WriteAllText(strLocalPath + IBCOMMON + "\\" + "sysstatebkpprogress_ui.txt", sMessage);

            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in AdvMonitor.CalculateSysStateBackupProgress: " + ex.ToString());
            }
        }

        /// <summary>
        /// Follows the system-state variant for the Exchange brick-level progress file, but all
        /// counts come from the file and a time-left estimate is added. It sends nothing when the
        /// file is missing, unreadable or empty.
        /// </summary>
        private void CalculateExchBrickBackupProgress(string appUserName, Stopwatch swStopWatch, ProgressType progressType)
        {
            string sProgressData = string.Empty;
            TimeSpan totalTimeEplased = TimeSpan.Zero;
            TimeSpan timeLeft = TimeSpan.Zero;
            decimal estimatedTimeToComplete = default(decimal);
            string sMessage = string.Empty;
            int completedFiles = 0;
            int remainingFiles = 0;
            long completedSize = 0;
            long totalSetSize = 0;
            int percentCompleted = 0;
            string lastItem = string.Empty;
            OpType opType = OpType.MACHINE_LEVEL_BACKUP_PROGRESS;

            try
            {
                if (File.Exists(strLocalPath + IBCOMMON + "\\ExchBrickBackupProgress.txt"))
                {
                    using (FileStream fReader = new FileStream(strLocalPath + IBCOMMON + "\\ExchBrickBackupProgress.txt", FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        using (StreamReader sReader = new StreamReader(fReader))
                        {
                            sProgressData = sReader.ReadToEnd().Trim();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace(objUtil.FormatExceptionData(ex));
            }

            if (string.IsNullOrEmpty(sProgressData))
            {
                objUtil.Write_Trace("AdvMonitor.CalculateExchBrickBackupProgress sProgressData is empty.");
                return;
            }

            try
            {
                // Fields are: [0] unused here, [1] percent, [2] total bytes, [3] completed bytes,
                // [4] completed files and [5] remaining files. E.g. "x|40|1000|400|8|12" gives
                // 40%, 400 of 1000 bytes, 8 files done and 12 left. Fewer than six fields sends
                // nothing.
                string[] arrCmdArgs = sProgressData.Split('|');

                if (arrCmdArgs.Length < 6)
                {
                    objUtil.Write_Trace("AdvMonitor.CalculateExchBrickBackupProgress arrCmdArgs.Length: " + Convert.ToString(arrCmdArgs.Length));
                    return;
                }

                percentCompleted = Convert.ToInt32(arrCmdArgs[1]);
                totalSetSize = Convert.ToInt64(arrCmdArgs[2]);
                completedSize = Convert.ToInt64(arrCmdArgs[3]);
                completedFiles = Convert.ToInt32(arrCmdArgs[4]);
                remainingFiles = Convert.ToInt32(arrCmdArgs[5]);

                totalTimeEplased = swStopWatch.Elapsed;
                var strTotalTimeEplased = string.Format("{0:00}:{1:00}:{2:00}", totalTimeEplased.Hours, totalTimeEplased.Minutes, totalTimeEplased.Seconds);
                // CalculateEstimatedTime receives the raw total and completed strings along with
                // the elapsed time. Its result is taken as seconds, so 3725 becomes "01:02:05".
                estimatedTimeToComplete = CalculateEstimatedTime(arrCmdArgs[2], arrCmdArgs[3], totalTimeEplased);
                timeLeft = TimeSpan.FromSeconds(Convert.ToDouble(estimatedTimeToComplete));
                var strTimeLeft = string.Format("{0:00}:{1:00}:{2:00}", timeLeft.Hours, timeLeft.Minutes, timeLeft.Seconds);

                sMessage = string.Format(@"<item desc=""{0}"" totpers=""{1}"" telapse=""{2}"" tleft=""{3}""  isincremental=""{4}"" completedfiles=""{5}"" remainingfiles=""{6}"" cumsize=""{7}"" totrfsize=""{8}""/>",
                    "BrickLevelBkpProgress", percentCompleted, strTotalTimeEplased, strTimeLeft,
                    lastItem.ToLower().Contains("incremental"), Convert.ToString(completedFiles), Convert.ToString(remainingFiles), Convert.ToString(completedSize), Convert.ToString(totalSetSize));

                IDComponent.TCPIP.Instance.SendMessage(new IDComponent.TCP.ProgressResponse(string.Empty,
                    ((int)progressType).ToString() + "::" + sMessage, opType, appUserName, string.Empty, null));

                // Snapshot for the UI, which LaunchAdvacnceProcess deletes before each launch.
                File.WriteAllText(strLocalPath + IBCOMMON + "\\" + "exchbrickbkpprogress_ui.txt", sMessage);
                objUtil.Write_Trace("BrickLevelBkpProgress: " + sMessage + "\nTotalSize=" + Convert.ToString(totalSetSize) + " CompletedSize=" + Convert.ToString(completedSize) + " TimeElaped=" + totalTimeEplased.TotalSeconds.ToString() + "Time Left = " + estimatedTimeToComplete.ToString());
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in AdvMonitor.CalculateExchBrickBackupProgress: " + ex.ToString());
            }
        }

        /// <summary>
        /// Reads one request file from strLocalPath + IBCOMMON and runs it. Its non-empty lines
        /// are: executable path, command line, termination file name (passed to
        /// LaunchAdvacnceProcess as termfile), an optional backup type and an optional restore
        /// path. With fewer than three lines nothing runs; with exactly three the executable is
        /// launched directly.
        /// </summary>
        private void GetCommandInfoandLunch(String strAdmAdvFile, string strAdmStatus)
        {
            string advExePath = string.Empty;
            string advExeCmdLine = string.Empty;
            string admAdvFile = "";
            string admstatus = string.Empty;
            String strTextRead = string.Empty;

            try
            {
                objUtil.Read_File(strLocalPath + IBCOMMON + "\\", strAdmAdvFile, ref admAdvFile);
                // Splitting on "\n" with empty entries removed means blank lines are not counted,
                // and the TrimEnd calls below strip the '\r' from CRLF lines.
                String[] strTxtLines = admAdvFile.Split(new String[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
                if (strTxtLines.Length >= 3)
                {
                    advExePath = strTxtLines[0].TrimEnd(new char[] { '\r', '\n' });
                    advExeCmdLine = strTxtLines[1].TrimEnd(new char[] { '\r', '\n' });
                    admstatus = strTxtLines[2].TrimEnd(new char[] { '\r', '\n' });

                    if (strTxtLines.Length >= 4)
                    {
                        // Exchange requests go to StartExchangeBackup only when the profile's
                        // ExchVersion reads exactly "2010" or "2013"; any other value uses the
                        // generic launcher.
                        if (strTxtLines[3].TrimEnd(new char[] { '\r', '\n' }) == "Exchange Server")
                        {
                            objUtil.ReadUserProfile(strLocalPath + IBCOMMON + "\\", IBWININI, ELMERAIDRIVE, "ExchVersion", ref strTextRead);

                            if (strTextRead == "2010" || strTextRead == "2013")
                            {
                                string restorepath = string.Empty;
                                if (strTxtLines.Length >= 5)
                                {
                                    restorepath = strTxtLines[4];
                                }


                                //Start the Exchange Brick Level Backup for exchange 2010 and 2013
                                if (StartExchangeBackup(advExePath, advExeCmdLine, admstatus, strAdmStatus, restorepath))
                                {
                                    // For each typed starter, a true result writes status "3" and
                                    // false writes "1".
                                    objUtil.WriteFile(strLocalPath + IBCOMMON + "\\",
                                            strAdmStatus, "3", System.Text.Encoding.Unicode);
                                }
                                else
                                {
                                    objUtil.WriteFile(strLocalPath + IBCOMMON + "\\",
                                            strAdmStatus, "1", System.Text.Encoding.Unicode);
                                }
                            }
                            else
                            {
                                //launhc the process for exchange 2007
                                LaunchAdvacnceProcess(advExePath, advExeCmdLine, admstatus, strAdmStatus);
                            }

                        }
                        else if (strTxtLines[3].TrimEnd(new char[] { '\r', '\n' }) == "SQL Server")
                        {
                            string restorepath = string.Empty;
                            if (strTxtLines.Length >= 5)
                            {
                                restorepath = strTxtLines[4];
                            }

                            if (StartSQLBackup(advExeCmdLine, admstatus, strAdmStatus, restorepath))
                            {
                                objUtil.WriteFile(strLocalPath + IBCOMMON + "\\",
                                        strAdmStatus, "3", System.Text.Encoding.Unicode);
                            }
                            else
                            {
                                objUtil.WriteFile(strLocalPath + IBCOMMON + "\\",
                                        strAdmStatus, "1", System.Text.Encoding.Unicode);
                            }
                        }
                        else if (strTxtLines[3].TrimEnd(new char[] { '\r', '\n' }) == "VMware")
                        {
                            string restorepath = string.Empty;
                            if (strTxtLines.Length >= 5)
                            {
                                restorepath = strTxtLines[4];
                            }

                            //Start the Vmware backup from here
                            if (StartVMwareBackup(advExeCmdLine, admstatus, strAdmStatus, restorepath))
                            {
                                objUtil.WriteFile(strLocalPath + IBCOMMON + "\\",
                                        strAdmStatus, "3", System.Text.Encoding.Unicode);
                            }
                            else
                            {
                                objUtil.WriteFile(strLocalPath + IBCOMMON + "\\",
                                        strAdmStatus, "1", System.Text.Encoding.Unicode);
                            }
                        }
                        else if (strTxtLines[3].TrimEnd(new char[] { '\r', '\n' }) == "Hyper-V")
                        {
                            string restorepath = string.Empty;
                            if (strTxtLines.Length >= 5)
                            {
                                restorepath = strTxtLines[4];
                            }

                            // Hyper-V requests may pack the executable and command line into the
                            // first line, separated by a backspace. With two or more parts these
                            // replace the first two lines' values; otherwise those values stand.
                            string[] cmdargs = strTxtLines[0].Split(new char[] { '\b' }, StringSplitOptions.RemoveEmptyEntries);
                            if (cmdargs.Length > 1)
                            {
                                advExePath = cmdargs[0];
                                advExeCmdLine = cmdargs[1];
                            }

                            //Start the Hyper-V backup from here
                            if (StartHyperVBackup(advExePath, advExeCmdLine, admstatus, strAdmStatus, restorepath))
                            {
                                objUtil.WriteFile(strLocalPath + IBCOMMON + "\\",
                                        strAdmStatus, "3", System.Text.Encoding.Unicode);
                            }
                            else
                            {
                                objUtil.WriteFile(strLocalPath + IBCOMMON + "\\",
                                        strAdmStatus, "1", System.Text.Encoding.Unicode);
                            }
                        }
                        else if (strTxtLines[3].TrimEnd(new char[] { '\r', '\n' }) == "DiskImage")
                        {
                            string restorepath = string.Empty;
                            if (strTxtLines.Length >= 5)
                            {
                                restorepath = strTxtLines[4];
                            }

                            if (StartDiskImageBackup(advExeCmdLine, admstatus, strAdmStatus, restorepath))
                            {
                                objUtil.WriteFile(strLocalPath + IBCOMMON + "\\",
                                        strAdmStatus, "3", System.Text.Encoding.Unicode);
                            }
                            else
                            {
                                objUtil.WriteFile(strLocalPath + IBCOMMON + "\\",
                                        strAdmStatus, "1", System.Text.Encoding.Unicode);
                            }
                        }
                        else if (strTxtLines[3].TrimEnd(new char[] { '\r', '\n' }) == "MachineBackup")
                        {
                            string restorepath = string.Empty;
                            if (strTxtLines.Length >= 5)
                            {
                                restorepath = strTxtLines[4];
                            }

                            if (StartSystemBackup(advExeCmdLine, admstatus, strAdmStatus, restorepath))
                            {
                                objUtil.WriteFile(strLocalPath + IBCOMMON + "\\",
                                        strAdmStatus, "3", System.Text.Encoding.Unicode);
                            }
                            else
                            {
                                objUtil.WriteFile(strLocalPath + IBCOMMON + "\\",
                                        strAdmStatus, "1", System.Text.Encoding.Unicode);
                            }
                        }
                        else if (strTxtLines[3].TrimEnd(new char[] { '\r', '\n' }) == "Office 365")
                        {
                            // The Office 365 request file is deleted before the backup starts, not
                            // only after it.
                            System.Threading.Thread.Sleep(100);

                            Util.DeleteFileEx(strLocalPath + IBCOMMON + "\\" + strAdmAdvFile);

                            string o365restorepath = string.Empty;
                            if (strTxtLines.Length >= 5)
                            {
                                o365restorepath = strTxtLines[4];
                            }

                            if (StartOffice365Backup(advExeCmdLine, admstatus, strAdmStatus, o365restorepath))
                            {
                                objUtil.WriteFile(strLocalPath + IBCOMMON + "\\",
                                        strAdmStatus, "3", System.Text.Encoding.Unicode);
                            }
                            else
                            {
                                objUtil.WriteFile(strLocalPath + IBCOMMON + "\\",
                                        strAdmStatus, "1", System.Text.Encoding.Unicode);
                            }
                        }
                    }
                    else
                    {
                        //launch the process
                        LaunchAdvacnceProcess(advExePath, advExeCmdLine, admstatus, strAdmStatus);
                    }
                }

                // Deleting the request file after handling keeps StartAdvBackup from running the
                // same request on the next poll. A request with an unrecognised type line is
                // removed here without running anything.
                System.Threading.Thread.Sleep(100);
                Util.DeleteFileEx(strLocalPath + IBCOMMON + "\\" + strAdmAdvFile);

            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("ERROR GetCommandInfo:" + ex.ToString());
            }

        }

        /// <summary>
        /// Starts the polling thread. A new Thread is a foreground thread by default, so the loop
        /// keeps the process alive, and each call starts another independent loop.
        /// </summary>
        public void StartMonitorAdv()
        {
            try
            {

                Thread advThread = new Thread(() =>
                {
                    LaunchAdvThread();
                });

                advThread.Start();

            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("ERROR StartVSS:" + ex.ToString());
            }

        }

        /// <summary>
        /// Acts only when ADMIN_ADV_FILE exists, using ADMSTATUS as the status file name.
        /// Exceptions are traced, so the polling loop survives them.
        /// </summary>
        private void StartAdvBackup()
        {
            try
            {
                if (Util.FileExists_Long(strLocalPath + IBCOMMON + "\\" + ADMIN_ADV_FILE))
                {
                    GetCommandInfoandLunch(ADMIN_ADV_FILE, ADMSTATUS);
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("ERROR StartAdvBackup:" + ex.ToString());
            }
        }

        /// <summary>
        /// Checks every 10 seconds, with the first check 10 seconds after start. A request runs
        /// synchronously on this thread, so a long backup delays the next check and requests are
        /// handled one at a time.
        /// </summary>
        private void LaunchAdvThread()
        {
            while (true)
            {
                System.Threading.Thread.Sleep(10000);
                StartAdvBackup();
            }
        }
    }
}
