/*
 * Drives an incremental entire-machine backup scan and provides helpers for volumes, child
 * processes, raw volume size and BitLocker status. IncrementalEMBBackup starts a USN journal
 * reader on a thread and then runs NtfsReaderSync.exe twice through LaunchDBProcess: first an
 * update pass, then an ACL pass. Threads and processes coordinate only through marker files in the
 * enumeration folder: UsnStatus.txt, ntfsLaunched.txt, ntfsReaderSync.txt and
 * ntfsReaderSyncComplete.txt. EntireMachineBackup.Instance holds the state they share, including
 * EMBStatusPath, which is switched between the passes, and emptyBkpsetEvent. Cancellation reaches
 * the launchers through a "3" read from the terminate file.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Linq;
using IDComponent.Utility ;
using IDComponent.BackupRestore ;
namespace BrimeRel
{
    partial class AdvMonitor
    {

        /// <summary>
        /// Blocks until both reader passes finish or fail, then leaves "SUCCESS" or "FAILURE" for
        /// waiters. It writes "SUCCESS" itself only when there is nothing to read; otherwise the
        /// reader or a failure branch supplies the result. The wait loops have no timeout, so
        /// progress depends on the USN thread writing UsnStatus.txt and on LaunchDBProcess writing
        /// ntfsLaunched.txt.
        /// </summary>
        void IncrementalEMBBackup(string ApplicationStartupPath, string source, string termfile, string strAdmStatus, IDComponent.Utility.Util objUtil,Dictionary<String,String> volumes,string username,bool isOnlineBackup,string sSessionlog,bool NoBitmapError)
        {
            // Declared outside the try so the catch block can still write "FAILURE" to the
            // completion file.
            string EMB_Status_Complete_Path=string.Empty;
            try
            {
                // This bare image name is what the IsExeRunning calls below use to find or kill
                // the reader process.
                string ntfsExe = "NtfsReaderSync.exe";
                string ntfsExePath = ApplicationStartupPath + "\\" + ntfsExe;

                string ntfsDbPath = EntireMachineBackup.Instance.EMBdbPath;

                string sFromLocalStatusPath = EntireMachineBackup.Instance.EnumerationFolderPath + "ntfsReaderSync.txt";
                EMB_Status_Complete_Path = EntireMachineBackup.Instance.EnumerationFolderPath + "ntfsReaderSyncComplete.txt";
                
                string usnstatus = EntireMachineBackup.Instance.EnumerationFolderPath + "UsnStatus.txt";
                // Argument order is database path, startup folder, enumeration folder, then mode.
                // The startup folder is trimmed and then ends in two backslashes, e.g. C:\App\
                // becomes "C:\App\\". Under Windows argument parsing the closing quote is then not
                // taken as escaped, and the value arrives as C:\App\.
                string ntfsCmdArgs = "\"" + ntfsDbPath + "\" " + "\"" + ApplicationStartupPath.TrimEnd('\\') + "\\\\" + "\" " + "\"" + EntireMachineBackup.Instance.EnumerationFolderPath + "\\" + "\" UPDATE";
                string ntfsLaunched = EntireMachineBackup.Instance.EnumerationFolderPath + "ntfsLaunched.txt";

                string ntfstmpDbPath = EntireMachineBackup.Instance.EMBdbPath + "_NTFS";
                string strDBFolder = EntireMachineBackup.Instance.EMBdbPath + "_FAT";

                // Stale status and completion files from an earlier run are removed first.
                // Otherwise the polling loops below would see them at once and end before the new
                // reader has done anything.
                if (System.IO.File.Exists(sFromLocalStatusPath))
                {
                    IDComponent.Utility.Util.DeleteFileEx(sFromLocalStatusPath);
                }
                if (System.IO.File.Exists(EMB_Status_Complete_Path))
                {
                    Util.DeleteFileEx(EMB_Status_Complete_Path);

                }


                // Builds <APPDATA_PATH><IBCOMMON>\<current user>\EMB and force-deletes it. The
                // check afterwards only logs whether the delete took effect and does not stop the
                // backup.
                string sClientPath = objUtil.APPDATA_PATH + objUtil.IBCOMMON;

                string userName = Util.CurrentUser(objUtil.APPDATA_PATH);
                if (!sClientPath.EndsWith("\\"))
                    sClientPath += "\\";
                string emb_path = sClientPath + userName;
                if (!emb_path.EndsWith("\\"))
                    emb_path += "\\";
                emb_path += "EMB";
                Util.ForceDeleteDirectory(emb_path);
                if (System.IO.Directory.Exists(emb_path))
                {
                    objUtil.Write_SystemBkpRestrTrace("directory exists after deletion::" + emb_path, Util.Operation.error);

                }
                else
                {
                    objUtil.Write_SystemBkpRestrTrace("directory does not exists after deletion::" + emb_path, Util.Operation.error);
                }

                // Must be set before LaunchDBProcess starts, because that method reads
                // EMBStatusPath on entry to decide where it writes "FAILURE".
                EntireMachineBackup.Instance.EMBStatusPath = sFromLocalStatusPath;
                // The event is reset before the USN thread starts, so the wait below blocks until
                // it is signalled again during this run.
                EntireMachineBackup.Instance.emptyBkpsetEvent.Reset();
                // The USN journal reader runs concurrently and is never joined; the rest of this
                // method hears from it only through the flag, the event and UsnStatus.txt.
                Thread usreadernThread = new Thread(delegate ()
                {
                    UsnJournal.UsnProgram.GetJournalService(volumes, objUtil, false,username,isOnlineBackup);
                });
                usreadernThread.Start();
                //Do NTFS Read
                if (EntireMachineBackup.Instance.isEmptyBackupSet)
                {
                    objUtil.Write_SystemBkpRestrTrace( "waiting for signal to deteremine empty set or not",  Util.Operation.error);
                    // This wait happens only while the flag is set; once signalled, the flag is
                    // read again to choose between running the reader and reporting success
                    // directly.
                    EntireMachineBackup.Instance.emptyBkpsetEvent.WaitOne();
                    objUtil.Write_SystemBkpRestrTrace( "signalled to deteremine empty set or not",  Util.Operation.error);

                }
                    if (!EntireMachineBackup.Instance.isEmptyBackupSet)
                    {
                    
                   
                    // NoBitmapError selects the UPDATE mode; otherwise UPDATENTFS is passed. The
                    // NoBitmapError case builds the same string as the initial value above.
                    if (NoBitmapError)
                    {
                        ntfsCmdArgs = "\"" + ntfsDbPath + "\" " + "\"" + ApplicationStartupPath.TrimEnd('\\') + "\\\\" + "\" " + "\"" + EntireMachineBackup.Instance.EnumerationFolderPath + "\\" + "\" UPDATE";
                    }
                    else
                    {
                        ntfsCmdArgs = "\"" + ntfsDbPath + "\" " + "\"" + ApplicationStartupPath.TrimEnd('\\') + "\\\\" + "\" " + "\"" + EntireMachineBackup.Instance.EnumerationFolderPath + "\\" + "\" UPDATENTFS";
                    }
                    // LaunchDBProcess blocks while polling the child, so it gets its own thread,
                    // and this method continues in parallel.
                    Thread thrNtfs = new Thread(delegate ()
                    {
                        LaunchDBProcess("\"" + ApplicationStartupPath + "\\NtfsReaderSync.exe\"", ntfsCmdArgs, termfile, strAdmStatus);
                    });
                    thrNtfs.Start();
                    // Waits, checking once a second, until UsnStatus.txt exists.
                    do
                    {
                        Thread.Sleep(1000);
                    }
                    while (!File.Exists(usnstatus));


                    // A "fullscan" status, matched case-insensitively, kills any running reader
                    // and deletes the database if one exists, resetting the backup count to 0. It
                    // then overwrites the status with "rescan". The kill runs even when no
                    // database file exists.
                    if (File.Exists(usnstatus) && File.ReadAllText(usnstatus).ToLowerInvariant().Contains("fullscan"))
                    {
                        Util.IsExeRunning(ntfsExe, true);
                        if (File.Exists(ntfsDbPath))
                        {
                            Util.DeleteFileEx(ntfsDbPath);
                            objUtil.Write_SystemBkpRestrTrace("AdvMonitor:IncrementalEMBBackup:fullscan case:Deleting db", Util.Operation.error);
                            Util.DeleteFileEx(ntfsDbPath);
                            if(File.Exists(ntfsDbPath))
                              {
                                objUtil.Write_SystemBkpRestrTrace("AdvMonitor:IncrementalEMBBackup:fullscan case:db still exists", Util.Operation.error);

                            }  
                            EntireMachineBackup.Instance.SetBackupCountForCurrentBackup(username, isOnlineBackup, 0, true);
                            
                        }
                        File.WriteAllText(usnstatus, "rescan");
                    }


                    // ntfsLaunched.txt is written by LaunchDBProcess right after Process.Start, or
                    // in its catch, so this wait ends once a launch has been attempted.
                    do
                    {
                        Thread.Sleep(1000);
                    }
                    while (!File.Exists(ntfsLaunched));

                    // Fixed grace period so the reader can start before the first IsExeRunning
                    // check.
                    Thread.Sleep(5000);
                    // Spins until the reader writes its status file. If the reader is no longer
                    // running and no status file exists, "FAILURE" is written to EMBStatusPath,
                    // which here still equals sFromLocalStatusPath, so the read below finds it.
                    do
                    {

                        if (!Util.IsExeRunning(ntfsExe, false))
                        {
                            if (!File.Exists(sFromLocalStatusPath))
                            {

                                objUtil.Write_SystemBkpRestrTrace("IncrementalEMBBackup: NTFSReader is not running", Util.Operation.error);
                                File.WriteAllText(EntireMachineBackup.Instance.EMBStatusPath, "FAILURE");
                                break;
                            }
                        }


                    } while (!File.Exists(sFromLocalStatusPath));

                    objUtil.Write_SystemBkpRestrTrace("IncrementalEMBBackup: NTFSReader UPDATE completed", Util.Operation.error);

                    // Despite the name, this is a file: the database path with "_FAT" appended. If
                    // it exists it is deleted, and the outcome is logged either way.
                    if (File.Exists(strDBFolder))
                    {
                        if (!Util.DeleteFileEx(strDBFolder))
                        {
                            objUtil.Write_SystemBkpRestrTrace("IncrementalEMBBackup:UpdateForIncrementalBackup:Client FATDB exist:" + strDBFolder, Util.Operation.error);
                        }
                        else
                        {
                            objUtil.Write_SystemBkpRestrTrace("IncrementalEMBBackup:UpdateForIncrementalBackup:FATDB deleted from client ", Util.Operation.error);
                        }
                    }

                    
                    // The launch marker must be removed here. Otherwise the ACL-pass wait below
                    // would see the old marker and move on before the second reader is started.
                    Util.DeleteFileEx(ntfsLaunched);
                   Thread.Sleep(5000);
                    string ntfsStatus = null;
                    // Reads the update-pass result with one retry after 5 seconds; a second
                    // failure throws to the outer catch, which marks the completion file
                    // "FAILURE".
                    try
                    {
                        ntfsStatus = File.ReadAllText(EntireMachineBackup.Instance.EMBStatusPath);
                    }catch(Exception e)
                    {
                        objUtil.Write_SystemBkpRestrTrace("IncrementalEMBBackup: NTFSReader Reading of status failed:" + EntireMachineBackup.Instance.EMBStatusPath+e.Message, Util.Operation.error);

                        Thread.Sleep(5000);
                        ntfsStatus = File.ReadAllText(EntireMachineBackup.Instance.EMBStatusPath);

                    }
                    // From here EMBStatusPath names the completion file, so the second
                    // LaunchDBProcess reports failure there and the ACL-pass loop watches the same
                    // file.
                    EntireMachineBackup.Instance.EMBStatusPath = EMB_Status_Complete_Path;//end of ntfs read

                    // A failed update pass skips the ACL pass. An error file whose text includes
                    // "No Bitmap Data" is copied into the session log at level 2 first. The
                    // completion file then gets "FAILURE" so outside waiters see a result.
                    if (ntfsStatus.Contains("FAILURE"))
                    {
                        if (File.Exists(sFromLocalStatusPath + "_error.txt"))
                        {
                            String sError = File.ReadAllText(sFromLocalStatusPath + "_error.txt");
                            if (sError.Contains("No Bitmap Data"))
                            {
                                objUtil.Write_Log(sSessionlog, sError, 2);
                            }
                        }
                        File.WriteAllText(EntireMachineBackup.Instance.EMBStatusPath, "FAILURE");
                        objUtil.Write_SystemBkpRestrTrace("IncrementalEMBBackup: Setting Failure in status "+ EntireMachineBackup.Instance.EMBStatusPath, Util.Operation.error);
                        return;
                    }
                        // Same choice as for the first pass, with UPDATEACL when NoBitmapError is
                        // set and UPDATEACLNTFS otherwise.
                        if (NoBitmapError)
                        {
                            ntfsCmdArgs = "\"" + ntfsDbPath + "\" " + "\"" + ApplicationStartupPath.TrimEnd('\\') + "\\\\" + "\" " + "\"" + EntireMachineBackup.Instance.EnumerationFolderPath + "\\" + "\" UPDATEACL";
                        }
                        else
                        {
                            ntfsCmdArgs = "\"" + ntfsDbPath + "\" " + "\"" + ApplicationStartupPath.TrimEnd('\\') + "\\\\" + "\" " + "\"" + EntireMachineBackup.Instance.EnumerationFolderPath + "\\" + "\" UPDATEACLNTFS";
                        }


                        Thread thrDB = new Thread(delegate ()
                        {
                            LaunchDBProcess("\"" + ApplicationStartupPath + "\\NtfsReaderSync.exe\"", ntfsCmdArgs, termfile, strAdmStatus);
                        });
                        thrDB.Start();


                        do
                        {
                            Thread.Sleep(1000);
                        }
                        while (!File.Exists(ntfsLaunched));

                        Thread.Sleep(5000);
                        // Same spin pattern as the first pass, but it ends on the completion file.
                        // If the reader has stopped without writing it, "FAILURE" is written there
                        // and the loop breaks.
                        do
                        {

                            if (!Util.IsExeRunning(ntfsExe, false))
                            {
                                if (!File.Exists(EntireMachineBackup.Instance.EMBStatusPath))
                                {

                                    objUtil.Write_SystemBkpRestrTrace("IncrementalEMBBackup: NTFSReader-Updateacl is not running", Util.Operation.error);
                                    File.WriteAllText(EntireMachineBackup.Instance.EMBStatusPath, "FAILURE");
                                    break;
                                }

                            }


                        } while (!File.Exists(EMB_Status_Complete_Path));

                        // A missing zipped database is only logged; the method still treats the
                        // ACL pass as completed.
                        if (!File.Exists(EntireMachineBackup.Instance.EMBdbZipPath))
                        {
                            objUtil.Write_SystemBkpRestrTrace("IncrementalEMBBackup: NTFSReader-DB does not exist:" + EntireMachineBackup.Instance.EMBdbZipPath, Util.Operation.error);
                        }

                        objUtil.Write_SystemBkpRestrTrace("IncrementalEMBBackup: NTFSReader UPDATEACL completed", Util.Operation.error);

                }
                else
                {
                    objUtil.Write_SystemBkpRestrTrace("no changes found  from usn , skipping ntfsreader ", Util.Operation.error);
                    // Nothing to enumerate, so success is reported directly without launching the
                    // reader.
                    File.WriteAllText(EMB_Status_Complete_Path, "SUCCESS");
                }

            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in IncrementalEMBBackup: " + ex.Message.ToString());
                // Every exception ends with "FAILURE" in the completion file so processes polling
                // it are not left waiting.
                File.WriteAllText(EMB_Status_Complete_Path, "FAILURE");
                objUtil.Write_Trace("Created ntfs reader sync file: " + EMB_Status_Complete_Path);
            }
        }

        /// <summary>
        /// Each line of globalpath.txt is split on '#'; only lines whose second field is a single
        /// drive letter count. For example, "Vol1#C" on an NTFS drive adds key "C:" with value
        /// "Vol1", while a FAT drive letter goes to rescanVolumes instead. Any exception clears the
        /// whole dictionary, so callers get all NTFS volumes or none. Letters already added to
        /// rescanVolumes stay in that list. Errors include a line without '#', a drive that is not
        /// ready, or a duplicate letter.
        /// </summary>
        Dictionary<String, String> GetVolumesFromGlobalPath(string ApplicationStartupPath, List<String> rescanVolumes)
        {
            Dictionary<String, String> fullVol = new Dictionary<string, string>();

            try
            {
                StreamReader sr = new StreamReader(ApplicationStartupPath + "\\globalpath.txt");
                String strLine = string.Empty;
                while ((strLine = sr.ReadLine()) != null)
                {
                    String[] spl = strLine.Split('#');

                    if (spl[1].Length == 1)
                    {
                        DriveInfo drive = new DriveInfo(spl[1]);
                      
                        if (drive.DriveFormat.ToLower().Equals("ntfs"))
                        {
                          
                            fullVol.Add(spl[1] + ":", spl[0]);
                        }
                        else
                        {
                          
                            rescanVolumes.Add(spl[1]);
                        }
                    }
                }
                
                
            }
            catch (Exception ex)
            {
                objUtil.Write_SystemBkpRestrTrace("error in GetVolumesFromGlobalPath::" + ex.ToString(), Util.Operation.error);
                fullVol.Clear();
            }
             return fullVol;

    }

    /// <summary>
    /// Starts the given executable hidden, then polls once a second until it exits, checking the
    /// terminate file for cancellation. It writes "1" to the status file on normal exit, "3" on
    /// cancel and "ERROR" on exception. The child's exit code is not examined.
    /// </summary>
    private void LaunchUSNProcess(string sExePathAndName, string cmdLine, string termfile, string strAdmStatus)
    {
        try
        {
            string exeName = String.Empty;

            // Reduces a quoted full path to its file name, e.g. "C:\App\X.exe" with quotes goes to
            // \X.exe", then X.exe", then X.exe, for use with IsExeRunning.
            exeName = sExePathAndName.TrimEnd('\\');
            exeName = exeName.Substring(exeName.LastIndexOf('\\'));
            exeName = exeName.Trim('\\');
            exeName = exeName.Replace("\"", "");

            objUtil.Write_Trace("LaunchUSNProcess Parameters -  " + sExePathAndName + " cmdLine: " + cmdLine + " termfile: " + termfile + " strAdmStatus: " + strAdmStatus);
            ProcessStartInfo startInfo = new ProcessStartInfo(sExePathAndName, cmdLine);

            startInfo.UseShellExecute = false;
            startInfo.ErrorDialog = false;
            startInfo.CreateNoWindow = true;
            startInfo.RedirectStandardOutput = false;
            startInfo.Verb = "runas";
            startInfo.WindowStyle = ProcessWindowStyle.Hidden;


            objUtil.Write_Trace("AdvMonitor.LaunchUSNProcess: Before exe launch.");
            Process process = Process.Start(startInfo);

            bool status = true;
            do
            {
                Util.IsExeRunning(exeName, false);
                Thread.Sleep(1000);

                string strRet = string.Empty;
                objUtil.ReadUTF8file(strLocalPath, termfile, ref strRet);
                // A "3" in the terminate file means cancel: the child is killed, "3" is written to
                // the status file, and polling stops before the process exits.
                if (strRet.Trim() == "3")
                {
                    objUtil.Write_SystemBkpRestrTrace("AdvMonitor.LaunchUSNProcess:Cancelled, Killing USN", Util.Operation.error);
                    Util.IsExeRunning(exeName, true);
                    objUtil.WriteFile(strLocalPath + IBCOMMON + "\\", strAdmStatus, "3", new System.Text.UnicodeEncoding());
                    status = false;
                    break;
                }

            } while (!process.HasExited);

            objUtil.Write_Trace("AdvMonitor.LaunchUSNProcess: After exe ended.");
            Thread.Sleep(100); //wait for usn to write out file write status

            if (status)
            {
                objUtil.WriteFile(strLocalPath + IBCOMMON + "\\", strAdmStatus, "1", new System.Text.UnicodeEncoding());

            }
            else
            {
                objUtil.WriteFile(strLocalPath + IBCOMMON + "\\", strAdmStatus, "3", new System.Text.UnicodeEncoding());

            }

        }
        catch (Exception ex)
        {
            objUtil.WriteFile(strLocalPath + IBCOMMON + "\\", strAdmStatus, "ERROR", new System.Text.UnicodeEncoding());
            objUtil.Write_Trace("ERROR LaunchUSNProcess:" + ex.ToString());

        }
    }

    /// <summary>
    /// Works like LaunchUSNProcess, with three differences. It first kills any running copy of the
    /// reader. It writes ntfsLaunched.txt so IncrementalEMBBackup can stop waiting. It also watches
    /// SystemBackUp.exe and fails the run if that process disappears.
    /// </summary>
    private void LaunchDBProcess(string sExePathAndName, string cmdLine, string termfile, string strAdmStatus)
    {
        try
        {
            string exeName = String.Empty;

            exeName = sExePathAndName.TrimEnd('\\');
            exeName = exeName.Substring(exeName.LastIndexOf('\\'));
            exeName = exeName.Trim('\\');
            exeName = exeName.Replace("\"", "");

            objUtil.Write_Trace("LaunchDBProcess Parameters -  " + sExePathAndName + " cmdLine: " + cmdLine + " termfile: " + termfile + " strAdmStatus: " + strAdmStatus);
            string EMB_Status;
            // Captured on entry, so the later switch of EMBStatusPath to the completion file does
            // not change where this run writes "FAILURE".
            EMB_Status = EntireMachineBackup.Instance.EMBStatusPath;

            Util.IsExeRunning(exeName, true);
            ProcessStartInfo startInfo = new ProcessStartInfo(sExePathAndName, cmdLine);
             
            startInfo.UseShellExecute = false;
            startInfo.ErrorDialog = false;
            startInfo.CreateNoWindow = true;
            startInfo.RedirectStandardOutput = false;
            startInfo.Verb = "runas";
            startInfo.WindowStyle = ProcessWindowStyle.Hidden;
            objUtil.Write_Trace("AdvMonitor.LaunchDBProcess: Before exe launch.");
            // The enumeration folder is created if missing, because the launch marker below is
            // written into it.
            if(!Directory.Exists(EntireMachineBackup.Instance.EnumerationFolderPath))
            {
                objUtil.Write_SystemBkpRestrTrace("AdvMonitor.LaunchDBProcess:EnumerationFolderPath does not exists, creating:" + EntireMachineBackup.Instance.EnumerationFolderPath, Util.Operation.error);
                Util.CreateDirStructure(EntireMachineBackup.Instance.EnumerationFolderPath);
            }
            Process process = Process.Start(startInfo);
            // This marker is the only launch signal IncrementalEMBBackup waits on.
            File.WriteAllText(EntireMachineBackup.Instance.EnumerationFolderPath + "ntfsLaunched.txt", "launched");

            bool status = true;
            // With the one-second sleep, counting to 100 means SystemBackUp.exe is checked roughly
            // every 100 seconds rather than on every pass.
            int tics = 0;
            do
            {
                tics++;
                if (tics == 100)
                {
                    tics = 0;
                    // If SystemBackUp.exe is gone, the reader is killed and "FAILURE" goes to the
                    // status path captured on entry. The status file then gets "3" below, as on
                    // cancel.
                    if (!Util.IsExeRunning("SystemBackUp.exe", false))
                    {
                        //to take care of usnjournal crash scenarios. Kill ntfsreader.exe also
                        Util.IsExeRunning(exeName, true);
                        objUtil.Write_SystemBkpRestrTrace("LaunchDBProcess: Setting Failure in status "+ EntireMachineBackup.Instance.EMBStatusPath, Util.Operation.error);
                        File.WriteAllText(EMB_Status, "FAILURE");
                        status = false;
                        break;
                    }
                }

                Util.IsExeRunning(exeName, false);
                Thread.Sleep(1000);

                string strRet = string.Empty;
                objUtil.ReadUTF8file(strLocalPath, termfile, ref strRet);
                if (strRet.Trim() == "3")
                {
                    objUtil.Write_SystemBkpRestrTrace("AdvMonitor.LaunchDBProcess:Cancelled, Killing NTFSReader", Util.Operation.error);
                    Util.IsExeRunning(exeName, true);
                    objUtil.WriteFile(strLocalPath + IBCOMMON + "\\", strAdmStatus, "3", new System.Text.UnicodeEncoding());
                    status = false;
                    break;
                }

            } while (!process.HasExited);

            objUtil.Write_Trace("AdvMonitor.LaunchDBProcess: After exe ended.");
            Thread.Sleep(100);

            if (status)
            {
                objUtil.WriteFile(strLocalPath + IBCOMMON + "\\", strAdmStatus, "1", new System.Text.UnicodeEncoding());

            }
            else
            {
                objUtil.WriteFile(strLocalPath + IBCOMMON + "\\", strAdmStatus, "3", new System.Text.UnicodeEncoding());

            }

        }
        catch (Exception ex)
        {
            objUtil.WriteFile(strLocalPath + IBCOMMON + "\\", strAdmStatus, "ERROR", new System.Text.UnicodeEncoding());
            objUtil.Write_Trace("ERROR LaunchDBProcess:" + ex.ToString());
            if (!Directory.Exists(EntireMachineBackup.Instance.EnumerationFolderPath))
            {
                objUtil.Write_SystemBkpRestrTrace("Exception:AdvMonitor.LaunchDBProcess:EnumerationFolderPath does not exists, creating:" + EntireMachineBackup.Instance.EnumerationFolderPath, Util.Operation.error);
                Util.CreateDirStructure(EntireMachineBackup.Instance.EnumerationFolderPath);
            }

            // The marker is written even after an exception, so the caller's wait loop for
            // ntfsLaunched.txt still ends; the folder is recreated first if needed.
            File.WriteAllText(EntireMachineBackup.Instance.EnumerationFolderPath + "ntfsLaunched.txt", "launched");
        }
    }
    /// <summary>
    /// Returns the length in bytes of the volume's first disk extent, or -1 if the volume cannot be
    /// opened or the extents query fails. Only Extents[0] is read, so for a volume spread over
    /// several extents the result covers just the first.
    /// </summary>
    public long GetLockedVolumeTotalSize(String driveLetter)
    {
        // Normalizes input such as "C:\" or "c:" to the bare letter, so the device path becomes
        // \\.\C:.
        string sDrive = driveLetter.Trim().TrimEnd(new char[] { ':', '\\' });

        // Open the volume without read or write access
        var handle = CreateFile("\\\\.\\" + sDrive + ":",
            0x00000000,
            0x00000003, // Share Read + Write
            IntPtr.Zero, 0x00000003, // Open existing
            0, IntPtr.Zero);

        if (handle == null || handle.IsInvalid)
        {
            objUtil.Write_Trace(string.Format("Failed to open volume {0}. Error: {1}", driveLetter, Marshal.GetLastWin32Error()));
            return -1 ;
        }


        using (handle)
        {
            const int ExtentCount = 10; // Number of extents to allocate for
            // The buffer has room for the header plus ten extents; a volume with more extents than
            // fit makes the call fail, and -1 is returned.
            int bufferSize = Marshal.SizeOf(typeof(VOLUME_DISK_EXTENTS)) + (Marshal.SizeOf(typeof(DISK_EXTENT)) * ExtentCount);
            IntPtr buffer = Marshal.AllocHGlobal(bufferSize);

            uint bytesReturned = 0;
            Int64 totalSize = -1;
            try
            {
                if (DeviceIoControl(handle.DangerousGetHandle(), IOCTL_VOLUME_GET_VOLUME_DISK_EXTENTS,
                    IntPtr.Zero, 0, buffer, (uint)bufferSize, out bytesReturned, IntPtr.Zero))
                {
                    var result = (VOLUME_DISK_EXTENTS)Marshal.PtrToStructure(buffer, typeof(VOLUME_DISK_EXTENTS));

                    totalSize = result.Extents[0].ExtentLength;
                }
                else
                {
                    objUtil.Write_Trace(string.Format("Failed to get total size for {0}. Error: {1}", driveLetter, Marshal.GetLastWin32Error()));
                }
            }
            finally
            {
                // The unmanaged buffer is freed on both the success and failure paths; the handle
                // is released by the using block.
                Marshal.FreeHGlobal(buffer); // Ensure the allocated memory is freed
            }

            return totalSize;
        }
    }

    /// <summary>
    /// Reduces the input to its first letter plus a colon, e.g. "  d:\data" becomes "d:", and
    /// queries Win32_EncryptableVolume in the BitLocker WMI namespace. Only the first returned
    /// volume is looked at, since every branch inside the loop returns. ProtectionStatus 2 gives
    /// true; 1 and any other value give false. No match, WMI errors and any other exception also
    /// give false.
    /// </summary>
    public bool IsDriveBitLockerEnabled(string sourceDrive)
    {
        try
        {
            // Normalize the source drive string
            string sDrive = (sourceDrive ?? string.Empty).Trim();

            if (string.IsNullOrEmpty(sDrive))
            {
                objUtil.Write_Trace("Error: sourceDrive is null or empty");
                return false;
            }

            // Extract the actual drive letter using FirstOrDefault without trimming
            char driveLetter = sDrive.FirstOrDefault(c => char.IsLetter(c));

            // FirstOrDefault yields '\0' when the string contains no letter, which is treated as
            // invalid input.
            if (driveLetter == default(char))
            {
                objUtil.Write_Trace("Error: No valid drive letter found in sourceDrive: " + sourceDrive);
                return false;
            }

            // Format the drive letter with a trailing colon
            sDrive = string.Format("{0}:", driveLetter);

            // Log the normalized drive letter
            objUtil.Write_Trace("Checking BitLocker status for drive: " + sDrive);

            // WMI query to get BitLocker info
            string query = "SELECT * FROM Win32_EncryptableVolume WHERE DriveLetter = '" + sDrive + "'";
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(@"Root\CIMV2\Security\MicrosoftVolumeEncryption", query))
            {
                foreach (ManagementObject drive in searcher.Get())
                {
                    try
                    {
                        // Unboxing to uint throws if the property is missing or null; the general
                        // catch below then returns false.
                        uint protectionStatus = (uint)drive["ProtectionStatus"];

                        if (protectionStatus == 2)
                        {
                            objUtil.Write_Trace("Drive " + sDrive + " is BitLocker protected.");
                            return true;
                        }
                        if (protectionStatus == 1)
                        {
                            objUtil.Write_Trace("Drive " + sDrive + " is  BitLocker protected but in unlocked state");
                            return false;
                        }
                        else
                        {
                            return false ;
                        }
                    }
                    finally
                    {
                        // Each management object is disposed even when a return leaves the loop
                        // from inside the try.
                        drive.Dispose();
                    }
                }
            }

            objUtil.Write_Trace("No BitLocker information found for drive " + sDrive);
            return false;
        }
        catch (ManagementException ex)
        {
            objUtil.Write_Trace("WMI Error in IsDriveBitLockerEnabled: " + ex.Message);
            return false;
        }
        catch (Exception ex)
        {
            objUtil.Write_Trace("General Error in IsDriveBitLockerEnabled: " + ex.Message);
            return false;
        }
    }
}
}
