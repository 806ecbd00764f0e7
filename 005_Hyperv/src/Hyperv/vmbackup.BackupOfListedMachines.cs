/*
 * Backs up one Hyper-V virtual machine's disks into a folder and records each outcome in a
 * Hypervbackup.ini file inside that folder. It also provides a helper that strips characters a
 * file name cannot hold. vm_backup reads the disk chains and rejects duplicate-name child disks or
 * missing disks. It then asks getFull_IncStatus whether to run a full or an incremental pass, and
 * takes a snapshot before either pass copies anything. Each disk is copied by running
 * hypervdisk.exe from the program's own directory, which reports through hyperop.txt and leaves
 * the disk's change id in hyperguid.txt. Text files under IBCOMMON carry byte counts from one
 * machine's backup to the next for progress reporting.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Collections;
using System.Text.RegularExpressions;
using System.Diagnostics;
using System.Management;
using System.Threading;
using System.Reflection;



namespace Hyperv
{
    public partial class vmbackup
    {
        /// <summary>
        /// Trims whitespace and trailing dots, then splits on every character a file name may not
        /// hold and joins the pieces, which deletes those characters. Example: " My:VM?. " trims to
        /// "My:VM?", splits into "My", "VM" and "", and returns "MyVM". A null name throws at the
        /// Trim call, which sits outside the try block. An exception inside the try returns an
        /// empty string.
        /// </summary>
        public string modifyVMNameToValidFilePath(string vmname)
        {
            writetrace("Entered modifyVMNameToValidFilePath for vm: " + vmname);
            string nameStr = string.Empty;
            vmname = vmname.Trim().TrimEnd('.');
            try
            {
                string invalidFileNameChars = new string(Path.GetInvalidFileNameChars());
                // The extra characters are appended so they are removed whatever the platform's
                // invalid list holds. A character listed twice in the separator set makes no
                // difference to Split.
                invalidFileNameChars = invalidFileNameChars + ":/?*" + "\\" + "\"";
                nameStr = string.Concat<string>(vmname.Split(invalidFileNameChars.ToCharArray()));
            }
            catch (Exception e)
            {
                writetrace("Exception modifyVMNameToValidFilePath for vm: " + vmname + " :: " + e.ToString());
            }

            writetrace("Return name for vm: " + nameStr);
            return nameStr;
        }


        /// <summary>
        /// Runs one machine's backup from start to finish. Early failures set error and write
        /// status=failure under the vmid section. Failures from the snapshot step on mostly write
        /// only to the ini, or nothing, and leave error untouched, so callers must read the ini for
        /// the outcome. hypervMachines is read only to compute a total size when
        /// HypervTotalSize.txt yields nothing.
        /// </summary>
        public void vm_backup(string vmname, string vmid, string backupfolder, ref string error, List<string> hypervMachines)
        {
            try
            {
                writetrace("Entered vm_backup for vmname " + vmname);
                writetrace("Entered vm_backup for vmid " + vmid);
                string temp_backupfolder = backupfolder;
                if (temp_backupfolder.EndsWith("\\"))
                {
                    temp_backupfolder = temp_backupfolder.TrimEnd('\\');
                }
                int pos_lastslash = temp_backupfolder.LastIndexOf('\\');
                if (pos_lastslash > 0)
                {
                    temp_backupfolder = temp_backupfolder.Substring(0, pos_lastslash - 1);
                    temp_backupfolder += "\\" + "IDHypervsummary.ini";
                }

                List<string> getvhd_path = new List<string>();


                string backuptype = "";
                string FileToTransfer = "";

                string completelocation = "";
                string lastdirpath = backupfolder;
                string db_guid = "";
                Hashtable printvhd = new Hashtable();
                // parent_snap receives the disk chain read right after the snapshot and is the
                // baseline for the comparison made once copying ends.
                Hashtable parent_snap = new Hashtable();
                // dupnamevhd holds each disk file name seen in the full pass. Only its key
                // collisions are used.
                Hashtable dupnamevhd = new Hashtable();
                long finaltotalvhdbkpsize = 0;

                string ibdir_path = get_iblocalpath();
                // The status ini lives inside the backup folder itself, so whatever is written to
                // it before the full-backup folder delete is removed along with that folder.
                string backupstatus_ini = lastdirpath + "\\Hypervbackup.ini";


                // The result is only logged. The matching call with a third argument sits in the
                // finally block and runs on every exit from this method.
                if (IsRecoveryCheckPointExist(vmname, vmid))
                {
                    writetrace("Recovery snapshot found");
                }

                // The flag is cleared before the disk enumeration so that a value left over from
                // an earlier machine cannot fail this one. It is tested after the duplicate checks
                // below.
                ndisknot_found = false;
                writetrace("Going for getvmrec : " + vmname + " " + vmid);
                // The copy loops below treat each value in printvhd in one of two ways. A value
                // equal to its key means a disk with no differencing disks. Any other value is a
                // ch_6-separated list of differencing disk paths, which are copied after the
                // parent.
                GetVMMachinesvhdrecursive(vmname, vmid, ref printvhd);
                writetrace(string.Format("count1 : {0}", printvhd.Count));
                // The returned list serves only as a scratch buffer: both copy loops clear it and
                // refill it for each disk.
                getvhd_path = GetVMMachines_Path(@"\root\virtualization\v2", vmid, ref printvhd);
                if (!Directory.Exists(lastdirpath))
                {
                    Directory.CreateDirectory(lastdirpath);
                }
                Hashtable allvhdpath = new Hashtable();
                // allvhdpath is the disk list that every later step iterates, from the duplicate
                // checks to the id matching.
                allvhdpath = (Hashtable)printvhd.Clone();

                writetrace(string.Format("count2 : {0}", allvhdpath.Count));
                // A duplicate-name child disk ends the run before anything is deleted or copied.
                // It is the only exit that records Multiple_name_vhd.
                if (checking_for_childdup(allvhdpath))
                {
                    writetrace("Duplicate name child snapshot found skipping backup");
                    error = "Duplicate name child snapshot found skipping backup";
                    writeini(backupstatus_ini, vmid, "Multiple_name_vhd", "true");
                    writeini(backupstatus_ini, vmid, "status", "failure");
                    return;
                }

                // Unlike the check above, a duplicate parent/child name only raises a flag in the
                // ini, and the backup continues.
                bool printchild = checkforduplicateparent_child(allvhdpath);


                if (printchild == true)
                {
                    writetrace("Duplicate name child snapshotfound");
                    writeini(backupstatus_ini, vmid, "Duplicate_Child_snap", "true");
                }

                // Tested after the duplicate-child check, so that failure takes precedence. A
                // missing disk stops the run before the backup folder is touched.
                if (ndisknot_found == true)
                {
                    writetrace("Disk not found error");
                    error = "Disk not found error";
                    writeini(backupstatus_ini, vmid, "Disk_error", "true");
                    writeini(backupstatus_ini, vmid, "status", "failure");
                    return;
                }


                // Sets FileToTransfer to the mode for this run. Only "FULLBACKUP" and "INCBACKUP"
                // are handled below. Any other value still creates the snapshot but copies no
                // disk.
                getFull_IncStatus(vmname, vmid, backupstatus_ini, vmid, ref FileToTransfer, ref backuptype, allvhdpath, lastdirpath, ref completelocation);
           
                bool resultexport = false;
                // A full backup starts from an empty folder. If the delete leaves the folder in
                // place, the method returns with a failure status.
                if (FileToTransfer == "FULLBACKUP")
                {
                    // DeleteBackupsetfolder clears out the previous backup set, including the
                    // status ini. The existence check that follows decides whether a fresh folder
                    // can be made.
                    if (Directory.Exists(backupfolder) == true)
                    {
                        DeleteBackupsetfolder(backupfolder);
                    }
                    if (Directory.Exists(backupfolder) == false)
                    {
                        Directory.CreateDirectory(backupfolder);
                    }
                    else
                    {
                        // The folder survived the delete, so old and new files could mix. The run
                        // stops with error set.
                        writetrace("unable to delete the directory");
                        error = "unable to delete the directory";
                        writeini(backupstatus_ini, vmid, "status", "failure");
                        return;
                    }
                    // Written again because the ini lives in the backup folder that was just
                    // deleted and recreated, which removed the copy written before the mode check.
                    if (printchild == true)
                    {
                        writetrace("Duplicate name child snapshotfound");
                        writeini(backupstatus_ini, vmid, "Duplicate_Child_snap", "true");
                    }

                    // These calls and the export all receive the ini path of the freshly created
                    // folder and run before any disk is copied.
                    getvirtualmachinegeneration(vmid, vmname, backupstatus_ini);
                    getvirtualharddiskdrive(vmid, vmname, backupstatus_ini);
                    string export_snapshottype = "";
                    // export_snapshottype comes back longer than one character when the export
                    // reports a snapshot type. Only a false return stops the disk copy; a Recovery
                    // type is merely recorded below.
                    resultexport = exportsnapshot(vmname, vmid, lastdirpath + "\\configuration", backupstatus_ini, ref export_snapshottype);
                    if (resultexport == true)
                    {
                        writetrace("exportsnapshot successfully backedup");
                        writeini(backupstatus_ini, "Exportstatus", "Status", "true");
                    }
                    
                    // Write_Configfile runs whether or not the export succeeded.
                    Write_Configfile(lastdirpath + "\\configuration", backupstatus_ini);
                    
                    if (export_snapshottype.Length > 1)
                    {
                        writeini(backupstatus_ini, "Exportstatus", "Snapshottype", "Recovery");
                        writetrace("Recovery snapshot found, skipping the backup");
                    }
                    writetrace(" Updating Ini with Name:: " + vmname);

                    // VMDET holds identity data (name, id, configuration version, host name) in
                    // its own section, apart from the per-vmid disk entries.
                    writeini(backupstatus_ini, "VMDET", "Name", vmname);
                    writeini(backupstatus_ini, "VMDET", "VID", vmid);
                    
                    string out_error = "";
                    // A failure here only logs out_error. Whatever version string comes back is
                    // still written.
                    string vmconfigversion = get_VmConfigurationVersion(vmid, ref out_error);
                    writeini(backupstatus_ini, "VMDET", "Configversion", vmconfigversion);
                    if (out_error.Length > 0)
                        writetrace("ERRor in config version " + out_error);
                    try
                    {
                        string computername;
                        // Environment.MachineName can throw InvalidOperationException. The empty
                        // catch keeps a missing host name from failing the backup.
                        computername = Environment.MachineName;
                        writeini(backupstatus_ini, "VMDET", "CompName", computername);
                    }
                    catch (Exception) { }
                }
                else
                {
                    // An incremental run exports nothing, so it counts as a successful export and
                    // goes straight to the snapshot.
                    resultexport = true;
                }
                
                // Reached for a full run whose export failed. The snapshot step below is skipped,
                // db_guid stays empty, and the run ends on the snapshot-failure branch.
                if (resultexport == false)
                {
                    writetrace("Export of config files failed, skipping the backup");
                    writeini(backupstatus_ini, "Exportstatus", "Status", "false");
                }

                if (FileToTransfer == "FULLBACKUP")
                {
                    // backup_size_disk is reset before getbackupsetsize, so the value read
                    // afterwards reflects only this machine's disks.
                    backup_size_disk = 0;
                    getbackupsetsize(allvhdpath);
                    finaltotalvhdbkpsize += backup_size_disk;
                    writetrace(string.Format("Total data size inside: {0}, disksize: {1}", finaltotalvhdbkpsize, backup_size_disk));

                    long freespace_drive = 0;

                    // if backup destination folder is a UNC path, use different logic to detect free space
                    if (backupfolder.StartsWith(@"\\"))
                        freespace_drive = FreeSpace(backupfolder);
                    else
                    {
                        // A local path's drive root is taken as its first three characters, for
                        // example "D:\" from "D:\Backups\VM1". A path shorter than three
                        // characters throws, and the run ends in the outer catch.
                        DriveInfo drvinfo = new DriveInfo(backupfolder.Substring(0, 3));
                        freespace_drive = drvinfo.AvailableFreeSpace;
                    }

                    // Compared against the full disk size, since the folder was emptied above. A
                    // shortfall skips the snapshot, so the run ends as a snapshot failure.
                    if (freespace_drive < backup_size_disk)
                    {
                        writetrace("Backup of disk failed due to freespace, skipping the backup");
                        writetrace("Backup of disk failed due to freespace of drive" + backupfolder.Substring(0, 3) + "::" + Convert.ToString(freespace_drive));
                        resultexport = false;
                    }
                }
                if (resultexport)
                {
                    // The snapshot is taken only after the checks pass, and db_guid receives its
                    // identifier. The chain read right after it is the baseline for detecting
                    // snapshots made while copying.
                    CreateSnapshot_list(vmid, backupstatus_ini, ref db_guid);
                    GetVMMachinesvhdrecursive(vmname, vmid, ref parent_snap);
                }
                // A db_guid of three characters or fewer, including the empty default, counts as a
                // failed snapshot.
                if (db_guid.Length > 3)
                {
                    writetrace("Successfully created snapshot for vmname" + vmname + "Snapshotname:: " + db_guid);
                    long oldvhdsize = 0;
                    try
                    {
                        // HypervTotalSize.txt is expected to hold one integer line. A missing or
                        // unreadable file leaves oldvhdsize at 0, which triggers the recalculation
                        // below.
                        StreamReader reader = new StreamReader(ibdir_path + "\\IBCOMMON\\HypervTotalSize.txt");
                        if (reader != null)
                        {
                            oldvhdsize = Convert.ToInt64(reader.ReadLine());
                            reader.Close();
                        }
                    }
                    catch { }

                    if (oldvhdsize == 0)
                    {
                        writetrace("Calculating total size from vm_backup");
                        // GetBackupTotalSize receives the list of machines to size when no stored
                        // total was found.
                        GetBackupTotalSize(hypervMachines, backupfolder, ref oldvhdsize);
                        writetrace(string.Format("Calculated total size from vm_backup : {0}", oldvhdsize));
                    }

                    // Maps each copied disk path to the id text that hypervdisk.exe writes to
                    // hyperguid.txt. After matching, these ids are stored as reference points that
                    // the next incremental run reads back.
                    Hashtable GUIDcollection = new Hashtable();
                    string paramsexe;

                    // hypervdisk.exe and the files it exchanges with this method (hyperop.txt,
                    // hyperguid.txt, changefile.txt) all sit in the directory of the running
                    // assembly.
                    string vmnamemodified_path = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                    if (FileToTransfer == "FULLBACKUP")
                    {
                        writetrace("Selected full_backup for vm" + vmname);

                        string parent_disklist = "";
                        // Each disk's chain is stored under its path with backslashes turned into
                        // spaces, so "C:\VMs\a.vhdx" becomes "C: VMs a.vhdx". Change ids later use
                        // a second key form with backslashes removed ("C:VMsa.vhdx"), so the two
                        // kinds of entry never share a key.
                        foreach (DictionaryEntry Entry_disk in allvhdpath)
                        {
                            string diskvalue = Entry_disk.Value.ToString();
                            parent_disklist = parent_disklist + Entry_disk.Key + ch_6.ToString();
                            string diskkey = Entry_disk.Key.ToString();
                            diskkey = diskkey.Replace("\\", " ");
                            writeini(backupstatus_ini, vmid, diskkey, diskvalue);
                        }
                        writeini(backupstatus_ini, vmid, "parent_disk", parent_disklist);

                        // delta_diskvalue is never cleared between disks. Each vhdpath write
                        // therefore holds the paths of every disk handled so far, each followed by
                        // ch_6.
                        string delta_diskvalue = "";
                        paramsexe = "";
                        bool all_diskrevert = true;
                        // is_delta turns true at the first disk that has differencing disks and
                        // stays true. Later disks therefore also record Snapshot_found=true, and
                        // the id matching afterwards treats the whole machine as having
                        // differencing disks.
                        bool is_delta = false;

                        string iblist = "";
                        string iblist_vhd = "";
                        bool breakloop = false;
                        string identicalname = "";
                        // identicalnamefound likewise stays true once any two disks share a file
                        // name. From then on, every later disk uses full-path target names.
                        bool identicalnamefound = false;
                        long tempvhdTotalSize = 0;
                        long oldTotalSize = 0;

                        StreamReader sr = null;
                        // oldTotalSize is the denominator of the progress percentage. This read
                        // has no try around it, so a missing file throws to the outer catch and
                        // ends the run with its message in error.
                        sr = new StreamReader(ibdir_path + "\\IBCOMMON\\HypervTotalSize.txt");
                        if (sr != null)
                        {
                            oldTotalSize = Convert.ToInt64(sr.ReadLine());
                            sr.Close();
                        }

                        foreach (DictionaryEntry Entry_parentvhd in allvhdpath)
                        {
                            // Both flags stop the remaining disks: breakloop after a cancel,
                            // all_diskrevert after a failed copy.
                            if (breakloop)
                            {
                                writetrace("Check for cancel returned true loop skip diskcolletion");
                                break;
                            }
                            if (all_diskrevert == false)
                            {
                                writetrace("previous backup failed true loop skip diskcolletion");
                                break;
                            }
                            writetrace("full_backup for disk " + vmname);
                            // getvhd_path is reused as this disk's work list: the parent first,
                            // then its differencing disks.
                            getvhd_path.Clear();
                            string vhdpath = Entry_parentvhd.Key.ToString();
                            getvhd_path.Add(vhdpath);

                            int lastpos = vhdpath.LastIndexOf("\\");
                            // The file name after the last backslash is what the duplicate test
                            // compares. "C:\A\disk.vhdx" and "D:\B\disk.vhdx" both yield
                            // "disk.vhdx", so the second Add throws ArgumentException and the
                            // catch marks the duplicate.
                            identicalname = vhdpath.Substring(lastpos + 1);

                            try
                            {
                                dupnamevhd.Add(identicalname, identicalname);
                            }
                            catch (Exception)
                            {
                                identicalnamefound = true;
                                writeini(backupstatus_ini, vmid, "Duplicate_pfound", "true");
                            }


                            if (Entry_parentvhd.Value.ToString().EndsWith(ch_6.ToString()))
                            {
                                (Entry_parentvhd.Value.ToString()).TrimEnd(ch_6);
                                (Entry_parentvhd.Value.ToString()).TrimStart(ch_6);
                            }
                            // A value equal to its key means the disk has no differencing disks.
                            // Otherwise the value is split on ch_6 and each non-empty part is
                            // queued after the parent, so empty pieces from leading or trailing
                            // separators are dropped.
                            if (!(vhdpath == Entry_parentvhd.Value.ToString()))
                            {
                                string[] allvhdpath_delta = Regex.Split(Entry_parentvhd.Value.ToString(), ch_6.ToString());
                                for (int i = 0; i < allvhdpath_delta.Length; i++)
                                {
                                    is_delta = true;
                                    if (allvhdpath_delta[i] != "")
                                    {
                                        getvhd_path.Add(allvhdpath_delta[i]);
                                    }
                                }
                            }
                            for (int i = 0; i < getvhd_path.Count; i++)
                            {
                                delta_diskvalue += getvhd_path[i] + ch_6.ToString();
                            }
                            writeini(backupstatus_ini, vmid, "vhdpath", delta_diskvalue);
                            if (is_delta == true)
                            {
                                // Snapshot_found is read back by the incremental pass to decide
                                // how each parent disk is treated.
                                writeini(backupstatus_ini, vmid, "Snapshot_found", "true");

                            }
                            else
                            {
                                writeini(backupstatus_ini, vmid, "Snapshot_found", "false");
                            }
                            for (int i = 0; i < getvhd_path.Count; i++)
                            {
                                // Cancel is polled before each disk's copy starts and again every
                                // second while it runs.
                                breakloop = checkforcancel();
                                if (breakloop == true)
                                {
                                    all_diskrevert = false;
                                    writetrace("Checkforcancel returned true");
                                }
                                if (breakloop == true)
                                {
                                    writeini(backupstatus_ini, vmid, "status", "failure");
                                    writeini(backupstatus_ini, vmid, "chk_cancel", "true");
                                    break;
                                }
                                writetrace("full_backup for disk " + getvhd_path[i]);
                                // The default target name comes from getlastindexvhd. Duplicate
                                // file names instead use the full source path with colons removed,
                                // so "C:\A\disk.vhdx" becomes "C\A\disk.vhdx". The folder that
                                // getdirindexvhd derives from that path is created under
                                // lastdirpath before the copy.
                                var raw_path_source = getlastindexvhd(getvhd_path[i]);
                                if (identicalnamefound)
                                {
                                    // iblist collects the source paths copied under full-path
                                    // names. It is saved as Duplicate_parent after the loop.
                                    iblist = iblist + "\u0006" + getvhd_path[i];
                                    string raw_path_source1 = getvhd_path[i];
                                    raw_path_source = raw_path_source1.Replace(":", "");
                                    raw_path_source1 = getdirindexvhd(raw_path_source);
                                    Directory.CreateDirectory(lastdirpath + "\\" + raw_path_source1);

                                }
                                // The full pass leaves the last argument empty. The incremental
                                // pass puts the changefile.txt path in that slot instead.
                                paramsexe = "RawIO " + "\"" + getvhd_path[i] + "\"" + " " + "\"" + lastdirpath + "\\" + raw_path_source + "\" 4096 \"\"";

                                // iblist_vhd grows by one target name per disk. After each
                                // successful copy it is rewritten as the Allvhds list, naming
                                // every target up to and including that disk.
                                iblist_vhd = iblist_vhd + ch_6 + raw_path_source;

                                writetrace("New ParamsExe:: " + paramsexe);
                                ProcessStartInfo add_hyperv = new ProcessStartInfo(vmnamemodified_path + "\\hypervdisk.exe", paramsexe);
                                add_hyperv.UseShellExecute = false;
                                add_hyperv.ErrorDialog = false;

                                add_hyperv.CreateNoWindow = true;
                                add_hyperv.Verb = "runas";
                                add_hyperv.RedirectStandardOutput = true;
                                // Output is redirected and read asynchronously, and the text is
                                // discarded.
                                File.Delete(vmnamemodified_path + "\\hyperop.txt");
                                // The loop below waits by polling HasExited rather than calling
                                // WaitForExit, so it can react to a cancel and refresh progress
                                // each second.
                                var backupprocess = Process.Start(add_hyperv);
                                // The empty handler together with BeginOutputReadLine keeps
                                // draining the redirected output, so the child process is not
                                // blocked by a full pipe.
                                backupprocess.OutputDataReceived += (s, ev) => { };
                                backupprocess.BeginOutputReadLine();
                                do
                                {
                                    breakloop = checkforcancel();
                                    if (breakloop == true)
                                    {
                                        all_diskrevert = false;
                                        writetrace("Checkforcancel returned true");
                                        try
                                        {
                                            // Kill errors, for example when the process has just
                                            // exited, are ignored. The loop keeps polling until
                                            // HasExited is true either way.
                                            backupprocess.Kill();

                                        }
                                        catch (Exception) { }
                                    }
                                    else
                                    {
                                        // Progress reporting is best effort: a missing file or a
                                        // parse error is swallowed, and the copy keeps running.
                                        try
                                        {
                                            if (File.Exists(ibdir_path + "\\IBCOMMON\\HypervProgress.txt"))
                                            {
                                                long oldvhdsizeprog = 0;
                                                long previousvhdbk = 0;
                                                if (File.Exists(ibdir_path + "\\IBCOMMON\\HypervBackupSize.txt"))
                                                {
                                                    sr = new StreamReader(ibdir_path + "\\IBCOMMON\\HypervBackupSize.txt");
                                                    if (sr != null)
                                                    {
                                                        previousvhdbk = Convert.ToInt64(sr.ReadLine());
                                                        sr.Close();
                                                    }

                                                }
                                                sr = new StreamReader(ibdir_path + "\\IBCOMMON\\HypervProgress.txt");
                                                if (sr != null)
                                                {
                                                    // The numerator adds three counts: bytes from
                                                    // earlier machines (HypervBackupSize.txt), finished
                                                    // disks of this machine (tempvhdTotalSize), and the
                                                    // current disk's progress. Example: 2000 + 500 + 500
                                                    // = 3000 against a total of 6000 gives 50.
                                                    oldvhdsizeprog = (previousvhdbk + tempvhdTotalSize + Convert.ToInt64(sr.ReadLine()));

                                                    sr.Close();
                                                }

                                                // A total of 0 would divide by zero, so no
                                                // percentage is written then. Integer division
                                                // truncates, so 2999 * 100 / 6000 writes 49.
                                                if (oldTotalSize > 0)
                                                {
                                                    // The percentage file is overwritten, not appended,
                                                    // so it always holds a single number.
                                                    StreamWriter sw = new StreamWriter(ibdir_path + "\\IBCOMMON\\HypervProgressPercentage.txt", false);
                                                    if (sw != null)
                                                    {
                                                        sw.WriteLine((oldvhdsizeprog * 100) / oldTotalSize);
                                                        sw.Close();

                                                    }
                                                }
                                            }
                                        }
                                        catch (Exception) { }
                                    }
                                    Thread.Sleep(1000);

                                }
                                while (!backupprocess.HasExited);

                                // The exit code is only logged. Success is judged solely by
                                // hyperop.txt below.
                                writetrace("New Process:HyperVDisk,  value: " + Convert.ToString(backupprocess.ExitCode));
                                // A cancelled copy marks failure and skips the remaining disks;
                                // the outer loop then stops on breakloop.
                                if (breakloop == true)
                                {
                                    writeini(backupstatus_ini, vmid, "status", "failure");
                                    writeini(backupstatus_ini, vmid, "chk_cancel", "true");
                                    break;
                                }
                                // hyperop.txt is deleted before each copy starts, so only this
                                // disk's result is read here.
                                if (File.Exists(vmnamemodified_path + "\\hyperop.txt"))
                                {
                                    // The whole file, lowercased, must equal "success" exactly.
                                    // Extra whitespace or a trailing newline counts as failure.
                                    if (File.ReadAllText(vmnamemodified_path + "\\hyperop.txt").ToString().ToLower() == "success")
                                    {
                                        writetrace("Successfully completed full_backup for disk " + getvhd_path[i]);
                                        writeini(backupstatus_ini, vmid, "status", "success");
                                        // A full run restarts the backup count at 1. The
                                        // incremental pass increments it.
                                        writeini(backupstatus_ini, vmid, "Backupcount", "1");
                                        writebackupvhd(raw_path_source, vmid, backupstatus_ini);
                                        writeini(backupstatus_ini, raw_path_source, "path", getvhd_path[i]);
                                        writeini(backupstatus_ini, "Allvhds", "list", iblist_vhd);
                                        // The finished disk's final progress is moved into
                                        // tempvhdTotalSize and the file is reset to 0, so the next
                                        // disk's live progress is not counted twice in the
                                        // percentage.
                                        if (File.Exists(ibdir_path + "\\IBCOMMON\\HypervProgress.txt"))
                                        {
                                            sr = new StreamReader(ibdir_path + "\\IBCOMMON\\HypervProgress.txt");
                                            if (sr != null)
                                            {
                                                tempvhdTotalSize = tempvhdTotalSize + Convert.ToInt64(sr.ReadLine());
                                                writetrace("new vhdBackupSize => " + tempvhdTotalSize.ToString());
                                                sr.Close();

                                            }

                                            try
                                            {
                                                StreamWriter sw = new StreamWriter(ibdir_path + "\\IBCOMMON\\HypervProgress.txt", false);
                                                if (sw != null)
                                                {
                                                    sw.WriteLine("0");
                                                    sw.Close();
                                                }
                                            }
                                            catch (Exception e)
                                            {
                                                writetrace(e.Message);
                                            }
                                        }

                                        // Run after the copy to get the disk's current change id,
                                        // which is read from hyperguid.txt. A disk with no such
                                        // file gets no id and takes no part in the matching after
                                        // the loop.
                                        paramsexe = "GetVirtualDiskInformation \"" + getvhd_path[i] + "\" \"\" \"\" \"\"";
                                        writetrace("New ParamsExe:: " + paramsexe);
                                        executeprocess(vmnamemodified_path + "\\hypervdisk.exe", paramsexe, 0);
                                        if (File.Exists(vmnamemodified_path + "\\hyperguid.txt"))
                                        {
                                            string resultguid = File.ReadAllText(vmnamemodified_path + "\\hyperguid.txt");
                                            // Hashtable.Add throws on a path already present,
                                            // which ends the run in the outer catch.
                                            GUIDcollection.Add(getvhd_path[i], resultguid);
                                        }


                                    }

                                    else
                                    {
                                        // A result other than "success" fails the disk. That stops
                                        // this disk's chain and, through all_diskrevert, the
                                        // remaining disks.
                                        writetrace("Failure of  full_backup for disk " + getvhd_path[i]);
                                        writeini(backupstatus_ini, vmid, "status", "failure");
                                        all_diskrevert = false;
                                        break;
                                    }
                                }
                                else
                                {
                                    // A missing hyperop.txt is treated the same as a failed copy.
                                    writetrace("Failure of  full_backup for disk " + getvhd_path[i]);
                                    writeini(backupstatus_ini, vmid, "status", "failure");
                                    all_diskrevert = false;
                                    break;
                                }
                            }
                        }

                        // HypervBackupSize.txt keeps a running byte total across machines and only
                        // grows when every disk succeeded. Example: 10000 stored plus a
                        // backup_size_disk of 4000 writes 14000, the figure the next machine's
                        // progress formula starts from.
                        if (!all_diskrevert)
                        {
                            writeini(backupstatus_ini, vmid, "status", "failure");
                            all_diskrevert = false;
                        }
                        else
                        {
                            long previousvhdbk = 0;
                            if (File.Exists(ibdir_path + "\\IBCOMMON\\HypervBackupSize.txt"))
                            {
                                sr = new StreamReader(ibdir_path + "\\IBCOMMON\\HypervBackupSize.txt");
                                if (sr != null)
                                {
                                    previousvhdbk = Convert.ToInt64(sr.ReadLine());
                                    sr.Close();
                                }
                            }
                            StreamWriter sw = null;
                            sw = new StreamWriter(ibdir_path + "\\IBCOMMON\\HypervBackupSize.txt", false);
                            if (sw != null)
                            {
                                sw.WriteLine(previousvhdbk + backup_size_disk);
                                sw.Close();
                            }
                        }

                        // The chain is read again and compared with the one taken right after the
                        // snapshot. Any difference means another snapshot appeared during the
                        // copy, and the run is marked failed, though ids are still written below.
                        List<string> getvhd_reference = new List<string>();
                        Hashtable parent_snap1 = new Hashtable();
                        GetVMMachinesvhdrecursive(vmname, vmid, ref parent_snap1);
                        if (comparehashtable(parent_snap, parent_snap1) == false)
                        {
                            writeini(backupstatus_ini, vmid, "othersnapshot_found", "failure");
                            writeini(backupstatus_ini, vmid, "status", "failure");
                        }
                        writeini(backupstatus_ini, vmid, "Duplicate_parent", iblist);
                        // convert_referencepoint turns the snapshot id into reference strings,
                        // which are matched against the ids collected during the copy.
                        getvhd_reference = convert_referencepoint(db_guid, vmid);

                        // With no collected ids or no references nothing can be matched, so the
                        // run is failed and the method returns.
                        if (GUIDcollection.Count > 0 && getvhd_reference.Count > 0)
                        {
                            foreach (DictionaryEntry Entry_parentvhd in GUIDcollection)
                            {
                                string guid1_path = Entry_parentvhd.Value.ToString();
                                string guid1_path1 = "";
                                string guid2_path = "";
                                // Ids are compared without the part after their last colon.
                                // Example: a collected id "X:5" and a reference "X:9" both reduce
                                // to "X", so "X:5" is stored under the disk's key for the next
                                // incremental run.
                                for (int i = 0; i < getvhd_reference.Count; i++)
                                {
                                    int pos1 = guid1_path.LastIndexOf(":");
                                    if (pos1 > 0)
                                    {
                                        guid1_path1 = guid1_path.Substring(0, pos1);
                                    }

                                    int pos2 = getvhd_reference[i].LastIndexOf(":");
                                    if (pos2 > 0)
                                    {
                                        guid2_path = getvhd_reference[i].Substring(0, pos2);
                                    }
                                    if (guid1_path1 == guid2_path)
                                    {
                                        // This key drops backslashes entirely, the form the
                                        // incremental pass reads back.
                                        string key1 = Entry_parentvhd.Key.ToString().Replace("\\", "");
                                        writeini(backupstatus_ini, vmid, key1, guid1_path);
                                    }
                                    // An empty collected id on a machine with differencing disks
                                    // is written as an empty value, which makes the incremental
                                    // pass skip that path.
                                    if (is_delta == true && guid1_path == "")
                                    {
                                        writeini(backupstatus_ini, vmid, Entry_parentvhd.Key.ToString().Replace("\\", ""), guid1_path);
                                    }
                                }
                            }
                        }
                        else
                        {
                            writeini(backupstatus_ini, vmid, "status", "failure");
                            writetrace("changed ID count " + Convert.ToString(getvhd_reference.Count));
                            all_diskrevert = false;
                            return;
                        }
                    }
                    else
                    {
                        // These locals share names with the full branch's but are separate
                        // variables scoped to this branch.
                        bool all_diskrevert = true;
                        bool breakloop = false;

                        if (FileToTransfer == "INCBACKUP")
                        {
                            writetrace(" Enetered INCBACKUP  for vmname" + vmname);
                            writetrace(" Enetered INCBACKUP  for vmid" + vmid);

                            // Chains are rewritten under the space-form keys, so the ini reflects
                            // the disks as they are now.
                            foreach (DictionaryEntry Entry_parentvhd in allvhdpath)
                            {
                                string vhdpath = Entry_parentvhd.Key.ToString();
                                string undonames = vhdpath.Replace("\\", " ");
                                writeini(backupstatus_ini, vmid, undonames, Entry_parentvhd.Value.ToString());
                            }

                            backup_size_disk = 0;
                            getbackupsetsize(allvhdpath);
                            long backupsetfolder_size = 0;
                            try
                            {
                                writetrace("calculating backupfolder directory size");
                                DirectoryInfo d = new DirectoryInfo(backupfolder);
                                // backupsetfolder_size is what the folder already holds. Only
                                // growth beyond it needs free space.
                                backupsetfolder_size = total_filesize_vhd(backupfolder);
                            }
                            catch (Exception es)
                            {
                                writetrace("Error in directory dInfo" + es.ToString());
                                return;
                            }

                            writetrace("Total backupset folder size " + Convert.ToString(backupsetfolder_size));

                            long requiredspace = 0;
                            try
                            {
                                // Example: 50000 bytes of disks against 40000 already stored needs
                                // 10000 free. Zero or a negative value means the disks have not
                                // grown, and the free-space check is skipped.
                                requiredspace = (backup_size_disk - backupsetfolder_size);
                                writetrace("requiredspace in INCbackup" + Convert.ToString(requiredspace));
                            }
                            catch (Exception es)
                            {
                                writetrace("error in requiredspace" + es.ToString());
                            }
                            if (requiredspace > 0)
                            {
                                long freespace_drive = 0;

                                // if backup destination folder is a UNC path, use different logic to detect free space
                                if (backupfolder.StartsWith(@"\\"))
                                {
                                    freespace_drive = FreeSpace(backupfolder);
                                    writetrace("freespace_drive size in INC Backup" + Convert.ToString(freespace_drive));
                                }
                                else
                                {
                                    try
                                    {
                                        // If the drive query throws, freespace_drive stays 0, and
                                        // the comparison below fails the run whenever space is
                                        // required.
                                        DriveInfo drvinfo = new DriveInfo(backupfolder.Substring(0, 3));
                                        freespace_drive = drvinfo.AvailableFreeSpace;
                                        writetrace("freespace_drive size in INC Backupof drive " + backupfolder.Substring(0, 3) + "::" + Convert.ToString(freespace_drive));
                                    }
                                    catch (Exception es)
                                    {
                                        writetrace("error in getting freespace for Inc BackUP " + es.ToString());
                                    }
                                }

                                try
                                {
                                    writetrace("freespace_drive in INCbackup" + Convert.ToString(freespace_drive));
                                    if (freespace_drive < requiredspace)
                                    {
                                        writetrace("freespace is lessthan the required space for backup in INC backup skipping the backup");
                                        writeini(backupstatus_ini, vmid, "status", "failure");
                                        // This exit passes through the finally block but leaves
                                        // error empty; only the ini records the failure.
                                        return;
                                    }
                                }
                                catch (Exception es)
                                {
                                    writetrace("error in getting freespace for Inc BackUP " + es.ToString());
                                }
                            }
                            bool is_delta = false;

                            // previousvhdbk accumulates the progress counts of disks finished in
                            // this pass and is passed as the third argument to executeprocess for
                            // each copy.
                            long previousvhdbk = 0;
                            foreach (DictionaryEntry Entry_parentvhd in allvhdpath)
                            {
                                getvhd_path.Clear();
                                if (breakloop == true)
                                {
                                    all_diskrevert = false;
                                    writetrace("Checkforcancel true return fromm loop diskcollection");
                                    break;
                                }
                                if (all_diskrevert == false)
                                {
                                    writetrace("previous backup failed true loop skip diskcolletion in INCBackup");
                                    break;
                                }

                                // Snapshot_found is read on every disk. A value written by the
                                // full run, or by an earlier disk in this loop, decides whether
                                // the parent needs a stored id before it is copied.
                                string snap_found = readini(backupstatus_ini, vmid, "Snapshot_found", "");
                                var lastpath = Entry_parentvhd.Key.ToString();
                                var identicalname = getdirindexvhd(lastpath);

                                // Without differencing disks the parent is always copied. With
                                // them, it is copied only when an id is stored under its
                                // no-backslash key.
                                if (!(snap_found == "true"))
                                {
                                    getvhd_path.Add(lastpath);
                                }

                                if (snap_found == "true")
                                {
                                    string undoname = lastpath.Replace("\\", "");
                                    string referencepoint = readini(backupstatus_ini, vmid, undoname, "");

                                    if (referencepoint != "")
                                    {
                                        getvhd_path.Add(lastpath);
                                    }
                                }
                                if (Entry_parentvhd.Value.ToString().EndsWith(ch_6.ToString()))
                                {
                                    (Entry_parentvhd.Value.ToString()).TrimEnd(ch_6);
                                    (Entry_parentvhd.Value.ToString()).TrimStart(ch_6);
                                }
                                // Differencing disk paths are queued after the parent, as in the
                                // full pass.
                                if (!(lastpath == Entry_parentvhd.Value.ToString()))
                                {
                                    string[] delta_disk = Regex.Split(Entry_parentvhd.Value.ToString(), ch_6.ToString());
                                    for (int i = 0; i < delta_disk.Length; i++)
                                    {
                                        is_delta = true;
                                        if (delta_disk[i] != "")
                                        {
                                            getvhd_path.Add(delta_disk[i]);
                                        }
                                    }
                                }
                                if (is_delta == true)
                                {
                                    // Written true as soon as any disk has differencing disks. It
                                    // is not set back to false during this pass.
                                    writeini(backupstatus_ini, vmid, "Snapshot_found", "true");

                                }
                                foreach (string getvhd_path2 in getvhd_path)
                                {
                                    string key1_path = getvhd_path2.Replace("\\", "");
                                    string compare_GUID = readini(backupstatus_ini, vmid, key1_path, "");
                                    // A path is skipped when the machine has differencing disks
                                    // and no id is stored for it. Otherwise the stored id is
                                    // handed to hypervdisk.exe along with the disk's full size to
                                    // produce changefile.txt.
                                    if (!(is_delta == true && compare_GUID == ""))
                                    {
                                        string vhdsize_full = "";
                                        string regionsize = "";
                                        GetVirtualHardDiskInfo_ForBackup(getvhd_path2, ref vhdsize_full, ref regionsize);
                                        // changefile.txt is removed first, so only a file produced
                                        // by this call can pass the check before the copy.
                                        if (File.Exists(vmnamemodified_path + "\\changefile.txt"))
                                        {
                                            File.Delete(vmnamemodified_path + "\\changefile.txt");
                                        }
                                        bool res = false;
                                        // An empty full size leaves res false, which fails the
                                        // disk after the cleanup below.
                                        if (vhdsize_full.Length > 0)
                                        {
                                            writetrace(" vhdfullsize " + getvhd_path2 + " ::" + vhdsize_full);

                                            paramsexe = "GetVirtualDiskInformation \"" + getvhd_path2 + "\" " + compare_GUID + " " + vhdsize_full + " \"" + vmnamemodified_path + "\"" + "\\changefile.txt";
                                            writetrace("INCbackup  GetVirtualDiskInformation commandline " + paramsexe);
                                            executeprocess(vmnamemodified_path + "\\hypervdisk.exe", paramsexe, 0);
                                            if (File.Exists(vmnamemodified_path + "\\hyperop.txt"))
                                            {
                                                if (File.ReadAllText(vmnamemodified_path + "\\hyperop.txt").ToString().ToLower() == "success")
                                                {
                                                    writetrace("GetVirtualDiskInformation for vhd/vhdx status ::" +getvhd_path2 + " ::success");
                                                    res = true;
                                                }
                                                else
                                                {
                                                    writetrace("GetVirtualDiskInformation for vhd/vhdx status ::" + getvhd_path2 + " ::failure");
                                                }
                                            }
                                        }
                                        else
                                        {
                                            writetrace("unable to get vhdfullsize " + getvhd_path2);
                                        }

                                        // hyperop.txt is removed after reading, so the check after
                                        // the copy below reads only the copy's own result.
                                        if (File.Exists(vmnamemodified_path + "\\hyperop.txt"))
                                        {
                                            try
                                            {
                                                File.Delete(vmnamemodified_path + "\\hyperop.txt");
                                            }

                                            catch (Exception ef)
                                            {
                                                writetrace("error in deleting hyperop.txt file " + ef.ToString());
                                            }
                                        }

                                        if (res == true && File.Exists(vmnamemodified_path + "\\changefile.txt"))
                                        {
                                            writetrace("Enetered INCBACKU changefile" + vmnamemodified_path + "\\changefile.txt");
                                            var raw_path_source = getlastindexvhd(getvhd_path2);
                                            // When checkforduplicatepath reports the path, the
                                            // target uses the colon-free full path, the same
                                            // naming the full pass gives to duplicate file names.
                                            if (checkforduplicatepath(backupstatus_ini, vmid, getvhd_path2))
                                            {
                                                raw_path_source = getvhd_path2.Replace(":", "");
                                            }
                                            // Same argument layout as the full copy, with
                                            // changefile.txt in the last slot so the copy works
                                            // from the change list produced above.
                                            paramsexe = "RawIO " + "\"" + getvhd_path2 + "\"" + " " + "\"" + lastdirpath + "\\" + raw_path_source + "\" 4096 \"" + vmnamemodified_path + "\\" + "changefile.txt" + "\"";
                                            writetrace("INCbackup   commandline " + paramsexe);
                                            executeprocess(vmnamemodified_path + "\\hypervdisk.exe", paramsexe, previousvhdbk);
                                            if (File.Exists(vmnamemodified_path + "\\hyperop.txt"))
                                            {
                                                if (File.ReadAllText(vmnamemodified_path + "\\hyperop.txt").ToString().ToLower() == "success")
                                                {
                                                    writetrace("Successfully completed INCBACKUP for vmname" + vmname);
                                                    writetrace("Successfully completed INCBACKUP for path" + getvhd_path2);
                                                    writeini(backupstatus_ini, vmid, "status", "success");
                                                    // Backupcount is not touched per disk. It is updated
                                                    // once, after all disks succeed.
                                                    writebackupvhd(raw_path_source, vmid, backupstatus_ini);

                                                    StreamReader sr = null;
                                                    StreamWriter sw;
                                                    try
                                                    {
                                                        if (File.Exists(ibdir_path + "\\IBCOMMON\\HypervProgress.txt"))
                                                        {
                                                            sr = new StreamReader(ibdir_path + "\\IBCOMMON\\HypervProgress.txt");
                                                            if (sr != null)
                                                            {
                                                                // This disk's progress is added to previousvhdbk,
                                                                // and the file is reset to 0 before the next copy.
                                                                previousvhdbk = previousvhdbk + Convert.ToInt64(sr.ReadLine());
                                                                sr.Close();
                                                            }
                                                            sw = new System.IO.StreamWriter(ibdir_path + "\\IBCOMMON\\HypervProgress.txt", false);
                                                            if (sw != null)
                                                            {
                                                                sw.WriteLine("0");
                                                                sw.Close();
                                                            }
                                                        }
                                                    }
                                                    catch (Exception) { }

                                                    paramsexe = "GetVirtualDiskInformation \"" + getvhd_path2 + "\" \"\" \"\" \"\"";
                                                    writetrace("INCbackup   GetVirtualDiskInformation recentid  " + paramsexe);
                                                    executeprocess(vmnamemodified_path + "\\hypervdisk.exe", paramsexe, 0);
                                                    // In this pass cancel is checked only after a disk
                                                    // finishes, before its new id is recorded.
                                                    breakloop = checkforcancel();
                                                    if (breakloop == true)
                                                    {
                                                        writeini(backupstatus_ini, vmid, "status", "failure");
                                                        all_diskrevert = false;
                                                        writeini(backupstatus_ini, vmid, "status", "failure");
                                                        writeini(backupstatus_ini, vmid, "chk_cancel", "true");
                                                        break;
                                                    }

                                                    if (File.Exists(vmnamemodified_path + "\\hyperguid.txt"))
                                                    {
                                                        string resultguid = File.ReadAllText(vmnamemodified_path + "\\hyperguid.txt");
                                                        writetrace("INCbackup   GetVirtualDiskInformation guid  " + resultguid);
                                                        // The new id reaches the ini only through the
                                                        // matching step after the loop.
                                                        GUIDcollection.Add(getvhd_path2, resultguid);
                                                    }
                                                }
                                                else
                                                {
                                                    writetrace("Failure of   INCBACKUP for vmname" + vmname);
                                                    writetrace("Failure of   INCBACKUP for path" + getvhd_path2);
                                                    writeini(backupstatus_ini, vmid, "status", "failure");
                                                    all_diskrevert = false;
                                                    break;
                                                }
                                            }
                                            else
                                            {
                                                // A missing hyperop.txt after the copy also fails
                                                // the disk.
                                                writeini(backupstatus_ini, vmid, "status", "failure");
                                                all_diskrevert = false;
                                                break;
                                            }
                                        }
                                        else
                                        {
                                            // Reached when the change query failed or produced no
                                            // changefile.txt. Either way, the disk and the pass
                                            // fail.
                                            writetrace("Failure of   getvirtualdisk information failed for vmname" + vmname);
                                            writeini(backupstatus_ini, vmid, "status", "failure");
                                            all_diskrevert = false;
                                            break;
                                        }
                                    }
                                }
                            }
                            if (!all_diskrevert)
                            {
                                writeini(backupstatus_ini, vmid, "status", "failure");
                                all_diskrevert = false;
                            }
                            else
                            {
                                // Only the growth is added. Example: disks of 50000 with 40000
                                // already in the folder add 10000 to the running total in
                                // HypervBackupSize.txt.
                                finaltotalvhdbkpsize += backup_size_disk - backupsetfolder_size;

                                long previousbackupsize = 0;
                                if (File.Exists(get_iblocalpath() + "\\IBCOMMON\\HypervBackupSize.txt"))
                                {
                                    StreamReader sr = new StreamReader(get_iblocalpath() + "\\IBCOMMON\\HypervBackupSize.txt");
                                    if (sr != null)
                                    {
                                        previousbackupsize = Convert.ToInt64(sr.ReadLine());
                                        sr.Close();
                                    }
                                }
                                StreamWriter sw = null;
                                sw = new StreamWriter(get_iblocalpath() + "\\IBCOMMON\\HypervBackupSize.txt", false);
                                if (sw != null)
                                {
                                    sw.WriteLine(previousbackupsize + finaltotalvhdbkpsize);
                                    sw.Close();
                                }


                                // Backupcount counts the full run plus each incremental run after
                                // it: "3" becomes "4", and a missing entry starts at "1". A
                                // non-numeric value throws to the outer catch.
                                string backupcount = readini(backupstatus_ini, vmid, "Backupcount", "");
                                if (backupcount.Length > 0)
                                {
                                    int count2 = Convert.ToInt32(backupcount);
                                    count2++;
                                    writeini(backupstatus_ini, vmid, "Backupcount", count2.ToString());
                                }
                                else
                                {
                                    writeini(backupstatus_ini, vmid, "Backupcount", "1");
                                }
                            }
                            List<string> getvhd_reference = new List<string>();
                            Hashtable parent_snap1 = new Hashtable();
                            GetVMMachinesvhdrecursive(vmname, vmid, ref parent_snap1);

                            // Same comparison as in the full pass: a chain that changed since the
                            // snapshot marks the run failed but does not stop the id matching.
                            if (comparehashtable(parent_snap, parent_snap1) == false)
                            {
                                writeini(backupstatus_ini, vmid, "othersnapshot_found", "failure");
                                writeini(backupstatus_ini, vmid, "status", "failure");
                            }
                            getvhd_reference = convert_referencepoint(db_guid, vmid);
                               

                            // This guard tests the disk list rather than the collected ids. An
                            // incremental run that copied no disk therefore still reaches the
                            // matching loop, which then writes nothing.
                            if (allvhdpath.Count > 0 && getvhd_reference.Count > 0)
                            {
                                foreach (DictionaryEntry Entry_parentvhd in GUIDcollection)
                                {
                                    string guid1_path = Entry_parentvhd.Value.ToString();
                                    string guid1_path1 = "";
                                    string guid2_path = "";
                                    // The same prefix match as the full pass, before the last
                                    // colon of each string.
                                    for (int i = 0; i < getvhd_reference.Count; i++)
                                    {
                                        int pos1 = guid1_path.LastIndexOf(":");
                                        if (pos1 > 0)
                                        {
                                            guid1_path1 = guid1_path.Substring(0, pos1);
                                        }
                                        int pos2 = getvhd_reference[i].LastIndexOf(":");
                                        if (pos2 > 0)
                                        {
                                            guid2_path = getvhd_reference[i].Substring(0, pos2);
                                        }
                                        if (guid1_path1 == guid2_path)
                                        {
                                            string key1 = Entry_parentvhd.Key.ToString().Replace("\\", "");
                                            writeini(backupstatus_ini, vmid, key1, guid1_path);
                                        }
                                        if (is_delta == true && guid1_path == "")
                                        {
                                            writeini(backupstatus_ini, vmid, Entry_parentvhd.Key.ToString().Replace("\\", ""), guid1_path);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                writeini(backupstatus_ini, vmid, "status", "failure");
                                writetrace("changed ID count " + Convert.ToString(getvhd_reference.Count));
                                all_diskrevert = false;
                                return;
                            }
                        }
                    }
                }
                else
                {
                    // Also reached when the export or the free-space check failed, since neither
                    // path creates a snapshot.
                    writetrace("Failed to create snapshot for vmname" + vmname);
                    writeini(backupstatus_ini, vmid, "status", "failure");
                }
                return;
            }

            catch (Exception e)
            {
                // Any exception ends here, including failed file reads above. error gets the
                // message, but the ini keeps whatever status was written last.
                writetrace("Error in vm_backup function" + e.ToString());
                error = e.Message;
                return;
            }
            finally
            {
                // Runs on every exit, including the early returns and the catch.
                IsRecoveryCheckPointExist(vmname, vmid, true);
            }
        }
    }
}
