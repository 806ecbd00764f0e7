/*
 * Runs a disk-level backup of one Hyper-V virtual machine into a backup folder, and provides
 * helpers that encode, decode and check machine names for use as file names. vm_backup reads the
 * VM's disk and checkpoint map, stops early on duplicate or missing disks, and reads
 * getFull_IncStatus to choose between a full and an incremental run. It then takes a snapshot and
 * copies each disk with the external hypervdisk.exe from the assembly folder. It talks to that
 * tool only through files: hyperop.txt carries the result, hyperguid.txt a disk identifier and
 * changefile.txt a change list. Every status and identifier goes into Hypervbackup.ini inside the
 * backup folder, and the next incremental run reads that file back. Progress and cumulative size
 * are kept in text files under the IBCOMMON folder of get_iblocalpath().
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Diagnostics;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Management;
using System.Text.RegularExpressions;
using System.Linq;
namespace Hyperv
{
    /// <summary>
    /// Hyper-v backup actions
    /// </summary>
    public partial class vmbackup
    {
        /// <summary>
        /// Performs hyperv backup for the given virtual machine
        /// </summary>
        /// <param name="vmname">Machine name</param>
        /// <param name="vmid">Machine GUID</param>
        /// <param name="backupfolder">Backup folder location</param>
        /// <param name="error">Error string</param>
        public void vm_backup(string vmname, string vmid, string backupfolder, ref string error)
        {
            // Every exit from the backup passes through the finally block at the end: the early
            // returns, the normal end and any exception. The error string is set only for
            // duplicate child names, a missing disk, a folder that could not be deleted, and
            // exceptions. Most other failures are recorded only as status=failure under the vmid
            // section of the ini.
            try{
                writetrace("Entered vm_backup for vmname "+vmname);
            writetrace("Entered vm_backup for vmid "+vmid);
            // A trailing backslash is removed before the last separator is searched, so
            // "D:\Backups\VM1\" is cut at the same separator as "D:\Backups\VM1".
            string fileupdate = backupfolder;
            if (fileupdate.EndsWith("\\"))
            {
                fileupdate = fileupdate.TrimEnd('\\');
            }

            int lastslash = fileupdate.LastIndexOf('\\');
            
            if (lastslash > 0)
            {
                fileupdate = fileupdate.Substring(0, lastslash - 1);
                fileupdate += "\\IDHypervsummary.ini";
            }
            
            List<string> vhdpath = new List<string>();
            string IncOrFull = "";
            string backupType = "";
            string snapshotName = "";
            // backUpPath is the backup folder itself, while backupPath is the Hypervbackup.ini
            // file inside it; every writeini and readini below targets the second.
            string backUpPath = backupfolder;
            string snapShot_Guid = "";
            Hashtable ht_chkpabsvhd = new Hashtable();
            Hashtable ht_chkpabsvhdnew = new Hashtable();
            Hashtable ht_vhdrelchkpath = new Hashtable();
            long curBackupsize=0;
            string backupPath = backUpPath+"\\Hypervbackup.ini";
            // This call passes false here and true in the finally block, so the second call runs
            // on every exit; here its result is only traced.
            if(IsRecoveryCheckPointExist(vmname,vmid,false))
            {
                writetrace("Recovery snapshot found");
            }
            // ndisknot_found is a shared field that is cleared before the disk lookups, so the
            // check below sees only what those calls set during this run.
            ndisknot_found=false;
            writetrace("Going for getvmrec : "+vmname + " "+vmid);
            // Fills the map used for the rest of the backup. Each key is treated below as a disk
            // path. Its value is either the key itself or a ch_6-separated list of further disk
            // paths for that disk's checkpoint chain.
            GetVMMachinesvhdrecursive(vmname, vmid, ref ht_chkpabsvhd);

            writetrace(string.Format("count1 : {0}", ht_chkpabsvhd.Count));
            // Queries the Hyper-V WMI namespace root\virtualization\v2 for the VM's disk paths;
            // vhdpath is cleared before each use in both backup loops.
            vhdpath = GetVMMachines_Path(
            @"\root\virtualization\v2"
            , vmid, ref ht_chkpabsvhd);

            if (!Directory.Exists(backUpPath))
            {
                Directory.CreateDirectory(backUpPath);
            }
            Hashtable copyhash_snaphshot = new Hashtable();
            // Hashtable.Clone makes a shallow copy, and the backup loops iterate this copy rather
            // than the map filled above.
            copyhash_snaphshot = (Hashtable)ht_chkpabsvhd.Clone();
            writetrace(string.Format("count2 : {0}", copyhash_snaphshot.Count));
            // Duplicate child names end the run before any snapshot is taken; the return still
            // goes through the finally block.
            if (checking_for_childdup(copyhash_snaphshot))
            {
                writetrace("Duplicate name child snapshot found skipping backup");
                error= "Duplicate name child snapshot found skipping backup";
                writeini(backupPath, vmid, "Multiple_name_vhd", "true");
                writeini(backupPath, vmid, "status", "failure");
                return;
            }
            // A duplicate parent/child name only sets a marker and the run continues; the result
            // is kept in check so it can be written again after the folder is recreated.
            var check = checkforduplicateparent_child(copyhash_snaphshot);
           
            if (check)
            {
                writetrace("Duplicate name child snapshotfound");
                writeini(backupPath, vmid, "Duplicate_Child_snap", "true");
            }
            if(ndisknot_found)
            {
                writetrace("Disk not found error");
                error="Disk not found error";
                writeini(backupPath, vmid, "Disk_error", "true");
                writeini(backupPath, vmid, "status", "failure");
                return;
            }
            // Sets IncOrFull to the branch to run, compared below with "FULLBACKUP" and
            // "INCBACKUP". Any other value still leads to a snapshot below, but then matches
            // neither backup branch.
            getFull_IncStatus(vmname, vmid, backupPath, vmid, ref IncOrFull, ref backupType, copyhash_snaphshot, backUpPath, ref snapShot_Guid);

            bool configfilestatus = false;
            if (IncOrFull == "FULLBACKUP")
            {
                //Creating backupfolder
                if (System.IO.Directory.Exists(backupfolder))
                {   DeleteBackupsetfolder(backupfolder);
                }

                // If the folder still exists after DeleteBackupsetfolder, the run fails instead of
                // mixing old files into the new full set.
                if (!System.IO.Directory.Exists(backupfolder))
                {
                    System.IO.Directory.CreateDirectory(backupfolder);
                }
                else
                {
                    writetrace("unable to delete the directory");
                    error = "unable to delete the directory";
                    writeini(backupPath, vmid, "status", "failure");
                    return;
                }
                // Hypervbackup.ini lives inside the folder that was just deleted, so the duplicate
                // marker written earlier is gone and is written again here.
                if (check)
                 {
                        writetrace("Duplicate name child snapshotfound");
                        writeini(backupPath, vmid, "Duplicate_Child_snap", "true");
                }

                // Records the VM generation and its hard disk drive details in the fresh ini
                // before the configuration export.
                getvirtualmachinegeneration(vmid, vmname, backupPath);
                getvirtualharddiskdrive(vmid, vmname, backupPath);
                string snapshottype = "";
                //added for export of config files
                configfilestatus = exportsnapshot(vmname, vmid, backUpPath + "\\configuration",backupPath,ref snapshottype);

                if (configfilestatus)
                {
                    writetrace("exportsnapshot successfully backedup");
                    writeini(backupPath, "Exportstatus", "Status", "true");

                }
                // Write_Configfile runs whatever exportsnapshot returned.
                Write_Configfile(backUpPath + "\\configuration", backupPath);
                // Only an Exportstatus marker is written here; execution carries on with the
                // backup.
                if(snapshottype.Length>1)
                {
                    
                    
                    writeini(backupPath, "Exportstatus", "Snapshottype", "Recovery");
                    writetrace("Recovery snapshot found, skipping the backup");
                }
                writetrace(" Updating Ini with Name:: "+vmname);     
                writeini(backupPath, "VMDET", "Name", vmname);
                writeini(backupPath, "VMDET", "VID", vmid);
                string error_conf = "";
                // A failure to read the configuration version is only traced; the returned value
                // is written to the ini either way.
                string vmconfigversion = get_VmConfigurationVersion(vmid, ref error_conf);
                writeini(backupPath, "VMDET", "Configversion", vmconfigversion);
                if (error_conf.Length > 0)
                {
                    writetrace("ERRor in config version " + error_conf);
                }
                // Any exception while reading or writing the machine name is swallowed, so it
                // cannot stop the backup.
                try{
                    string compName=Environment.MachineName;
                    writeini(backupPath, "VMDET", "CompName", compName);
                }
                catch(Exception ex) {}
            }
            else
            {
                // Incremental runs do not export configuration again and count it as successful.
                configfilestatus = true;
            }
            // With configfilestatus false no snapshot is created below, so snapshotName stays
            // empty and the run ends on the "Failed to create snapshot" path.
            if (!configfilestatus)
            {
                writetrace("Export of config files failed, skipping the backup");
                writeini(backupPath, "Exportstatus", "Status", "false");
            }
            if (IncOrFull == "FULLBACKUP")
            {
                // backup_size_disk is a shared field that getbackupsetsize is read back through,
                // so it is zeroed first.
                backup_size_disk = 0;
                getbackupsetsize(copyhash_snaphshot);
                curBackupsize +=backup_size_disk;
                long NumberOfFreeBytes=0;
                // UNC paths use FreeSpace; otherwise the first three characters name the drive
                // root, so "D:\Backups\VM1" is checked on "D:\".
                if (backupfolder.StartsWith(@"\\"))
                {
                    // For network drives, use this instead.
                    NumberOfFreeBytes = FreeSpace(backupfolder);
                }
                else
                {
                    DriveInfo drive_InfoDest = new DriveInfo(backupfolder.Substring(0, 3));
                    // For nonremovable drives, you can use the AvailableFreeSpace property.
                    NumberOfFreeBytes = drive_InfoDest.AvailableFreeSpace;
                }
                // Clearing configfilestatus prevents the snapshot, and the run is then marked as
                // failed at the end.
                if (NumberOfFreeBytes < backup_size_disk)
                {

                    writetrace("Backup of disk failed due to freespace, skipping the backup");
                    writetrace("Backup of disk failed due to freespace of drive"+backupfolder.Substring(0, 3)+"::"+Convert.ToString(NumberOfFreeBytes));

                    configfilestatus = false;
                }
            }
            if (configfilestatus)
            {
                // Creates the backup snapshot and reads the disk map again right after it.
                // ht_chkpabsvhdnew is the baseline that the final comparison uses to detect
                // checkpoints added while disks were copied.
                CreateSnapshot_list(vmid, backupPath, ref snapshotName);
                GetVMMachinesvhdrecursive(vmname, vmid, ref ht_chkpabsvhdnew);
            }
            // A snapshot name of three characters or fewer is treated as a failed snapshot.
            if (snapshotName.Length > 3)
            {
                writetrace("Successfully created snapshot for vmname" + vmname+"Snapshotname:: "+snapshotName);
                Hashtable ht_newGUIDS = new Hashtable();
                
                // hypervdisk.exe and the files it leaves behind (hyperop.txt, hyperguid.txt,
                // changefile.txt) are all found in the directory of the running assembly.
                string exeloc = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);
                if (IncOrFull == "FULLBACKUP")
                {
                    #region Full Backup
                    writetrace("Selected full_backup for vm"+vmname);
                    string duplicate_parent = "";
                    string paramsExe;
                    bool flag = true;
                    bool chk_snapshot = false;
                    string list_vhds = "";
                    bool closeev = false;
                    string list_vhdpaths = "";
                    bool dup_flag = false;
                    string split_path = "";
                    string duplicate_vhds = "";

                    // Stores each disk's chain under a key made from its path with backslashes
                    // turned into spaces, so "C:\VMs\a.vhdx" becomes "C: VMs a.vhdx".
                    // duplicate_parent collects every key, separated by ch_6.
                    foreach (DictionaryEntry htentry in copyhash_snaphshot)
                    {
                        htentry.Value.ToString();
                        duplicate_parent += htentry.Key?.ToString() + ch_6;
                        string tempstrc = htentry.Key.ToString();
                        tempstrc = tempstrc.Replace("\\", " ");
                        writeini(backupPath, vmid, tempstrc, htentry.Value.ToString());
                        
                    }
                    writeini(backupPath, vmid, "parent_disk", duplicate_parent);
                    paramsExe = "";
                    flag = true;
                    chk_snapshot = false;
                    list_vhds = "";
                    closeev = false;
                    list_vhdpaths = "";
                    dup_flag = false;
                    split_path = "";
                    duplicate_vhds = "";
                    // The progress, percentage, total-size and cumulative-size files are shared
                    // through the IBCOMMON folder under the local path.
                    string localdir=get_iblocalpath();
                    string progressFile=localdir+"\\IBCOMMON\\HypervProgress.txt";
                    string progressFilePercentage=localdir+"\\IBCOMMON\\HypervProgressPercentage.txt";
                    bool isBackupProgressFileReadAccess= File.Exists(progressFile);
                    bool isBackupProgressFilePercentageReadAccess= File.Exists(progressFilePercentage);
                    long prevBackupSize=0;
                    long totalBackupSize=0;
                    StreamReader sreader=null;
                    try
                    {
                        // If HypervTotalSize.txt cannot be opened, the exception is swallowed and
                        // totalBackupSize stays 0, which turns off percentage writing in the
                        // polling loop.
                        sreader=new StreamReader(localdir+"\\IBCOMMON\\HypervTotalSize.txt");
                    }
                    catch{}
                    if(sreader !=null)
                    {
                        totalBackupSize = Convert.ToInt64(sreader.ReadLine());
                        sreader.Close();
                        
                    }
                    // Processes one disk entry at a time and stops at the start of the next entry
                    // after a cancel or a failed copy.
                    foreach (DictionaryEntry htentry in copyhash_snaphshot)
                    {
                        if (closeev)
                        {
                            writetrace("Check for cancel returned true loop skip diskcolletion");
                            break;
                        }
                        if (!flag)
                        {
                            writetrace("previous backup failed true loop skip diskcolletion");
                            break;
                        }
                        writetrace("full_backup for disk "+vmname);
                        // vhdpath is reused as the work list for this entry: the disk path first,
                        // then any chain members appended below.
                        vhdpath.Clear();
                        string key1 = htentry.Key.ToString();
                        vhdpath.Add(key1);
                        // split_path is the file name after the last backslash. Two disks such as
                        // "C:\A\disk.vhdx" and "D:\B\disk.vhdx" share "disk.vhdx", so the second
                        // Add throws on the duplicate key. That sets dup_flag, which stays set for
                        // all later entries.
                        int last_index = key1.LastIndexOf("\\");
                        split_path = key1.Substring(last_index + 1);
                        
                        try
                        {

                            ht_vhdrelchkpath.Add(split_path, split_path);
                        }
                        catch (Exception vb)
                        {
                            dup_flag = true;
                            writeini(backupPath, vmid, "Duplicate_pfound", "true");
                        }
                        string value1 = htentry.Value.ToString();
                        if (value1.EndsWith(ch_6.ToString()))
                        {
                            value1.TrimEnd(ch_6);
                            value1.TrimStart(ch_6);
                        }
                        // When the value differs from the key, it is split on ch_6 and each
                        // non-empty part is added as another disk to copy. chk_snapshot becomes
                        // true as soon as a part is visited.
                        if (key1 != value1)
                        {
                            string[] words = System.Text.RegularExpressions.Regex.Split(value1, ch_6.ToString());
                            for (int v = 0; v < words.Length; v++)
                            {
                                // required disk is present so setting snapshot true
                                chk_snapshot = true;
                                if (words[v] != "")
                                    vhdpath.Add(words[v]);

                            }
                        }
                        // list_vhdpaths is not reset between entries, so each write stores every
                        // path handled so far.
                        for (int asd = 0; asd < vhdpath.Count; asd++)
                        {
                            list_vhdpaths += vhdpath[asd] + ch_6.ToString();
                        }
                        writeini(backupPath, vmid, "vhdpath", list_vhdpaths);
                        // chk_snapshot is never cleared, so once an entry has a chain every later
                        // entry also writes Snapshot_found=true; the incremental branch reads this
                        // value.
                        if (chk_snapshot)
                        {
                            writeini(backupPath, vmid, "Snapshot_found", "true");

                        }
                        else
                        {
                            writeini(backupPath, vmid, "Snapshot_found", "false");
                        }
                        // Copies each disk of the entry in order; a cancel or failure breaks out,
                        // and the outer loop then stops through closeev or flag.
                        for (int j = 0; j < vhdpath.Count; j++)
                        {
                            //check for cancel and break from the loop
                            closeev = checkforcancel();
                            if (closeev)
                            {
                                flag = false;
                                writetrace("Checkforcancel returned true");
                            }
                            if (closeev)
                            {
                                writeini(backupPath, vmid, "status", "failure");
                                writeini(backupPath, vmid, "chk_cancel", "true");
                                break;
                            }
                            writetrace("full_backup for disk " + vhdpath[j]);
                            // vhda is the target file name under the backup folder and also the
                            // ini section for that disk.
                            string vhda = getlastindexvhd(vhdpath[j]);
                            string key = "";
                            // With duplicate file names the target keeps the whole source path
                            // minus colons, so "C:\A\disk.vhdx" becomes "C\A\disk.vhdx" under the
                            // backup folder. The directory from getdirindexvhd is created first so
                            // the copy has somewhere to land.
                            if (dup_flag)
                            {
                                duplicate_vhds = duplicate_vhds + "\u0006" + vhdpath[j];
                                string temp = vhdpath[j];
                                vhda = temp.Replace(":", "");
                                temp = getdirindexvhd(vhda);
                                Directory.CreateDirectory(backUpPath + "\\" + temp);
                            }
                            // Full copy command: source disk, target file and 4096. The last
                            // argument is empty here, while the incremental run passes
                            // changefile.txt in that position.
                            paramsExe = "RawIO \"" + vhdpath[j] + "\" \"" + backUpPath + "\\" + vhda + "\" 4096 \"\"";
                            key = vhda + ch_6 + key;
                            // list_vhds grows by one target name per disk and is rewritten to
                            // Allvhds/list after every successful copy.
                            list_vhds = list_vhds + ch_6.ToString() + vhda;
                            writetrace("New ParamsExe:: "+paramsExe);
                            // A leftover hyperop.txt is deleted first so an earlier result cannot
                            // be read as the result of this copy.
                            if (System.IO.File.Exists(exeloc+"\\hyperop.txt"))
                                System.IO.File.Delete(exeloc+"\\hyperop.txt");
                            // The tool runs in the background without a window, and this method
                            // waits on it in the polling loop below.
                            Process process = Process.Start(new ProcessStartInfo(exeloc+"\\hypervdisk.exe", paramsExe)
                            {
                                UseShellExecute = false,
                                ErrorDialog = false,
                                CreateNoWindow = true,
                                Verb = "runas",
                                RedirectStandardOutput = true
                            });
                            // Starts the asynchronous read of redirected output so the child is
                            // not held up by a full output pipe.
                            process.BeginOutputReadLine();

                            // Polls once a second until the tool exits. A cancel kills the
                            // process, and a kill that fails is ignored.
                            do
                            {
                                //check for cancel and kill the process if requested
                                closeev = checkforcancel();
                                if (closeev)
                                {
                                    flag = false;
                                    writetrace("Checkforcancel returned true");
                                    try
                                    {
                                        process.Kill();
                                    }

                                    catch (Exception vv) { }
                                }
                                try
                                {
                                    // The processed total is HypervBackupSize (earlier backups)
                                    // plus prevBackupSize (disks finished in this run) plus the
                                    // tool's current HypervProgress value. With 2000, 500 and 500
                                    // against a total of 6000, the percentage written is
                                    // 3000*100/6000 = 50.
                                    if(!closeev && File.Exists(progressFile))
                                    {
                                        long currentBytesProcessed=0;
                                        //read current backup size
                                        long currentVhdBackupSize= 0;
                                         
                                        if(File.Exists(localdir+"\\IBCOMMON\\HypervBackupSize.txt"))
                                        {
                                            sreader=new StreamReader(localdir+"\\IBCOMMON\\HypervBackupSize.txt");	
                                            if(sreader !=null)
                                            {
                                                currentVhdBackupSize = Convert.ToInt64(sreader.ReadLine());
                                                sreader.Close();

                                            }
                                        }
                                        
                                        sreader=new StreamReader(localdir+"\\IBCOMMON\\HypervProgress.txt");	
                                        if(sreader !=null)
                                        {
                                            currentBytesProcessed = currentVhdBackupSize + prevBackupSize + Convert.ToInt64(sreader.ReadLine());
                                            sreader.Close();

                                        }
                                        if(totalBackupSize >0)
                                        {
                                        
                                            StreamWriter swriter=new StreamWriter(progressFilePercentage,false);
                                            if(swriter!=null)
                                            {
                                                swriter.WriteLine((currentBytesProcessed*100)/totalBackupSize);
                                                swriter.Close();
                                            }
                                        }
                                    }
                                }
                                catch(Exception s){}
                                // Any error while reading or writing the progress files, for
                                // example while the tool is writing them, is swallowed, and
                                // polling simply continues.
                                Thread.Sleep(1000);
                            } while (!process.HasExited);
                            writetrace("New Process: HyperVDisk,  value: "+Convert.ToString(process.ExitCode));
                            // A cancel seen during polling is recorded only after the process has
                            // exited.
                            if (closeev)
                            {
                                writeini(backupPath, vmid, "status", "failure");
                                writeini(backupPath, vmid, "chk_cancel", "true");
                                break;
                            }
                            // A copy counts as successful only if hyperop.txt exists and reads
                            // "success" in any letter case; anything else fails the run and stops
                            // the loops.
                            if (System.IO.File.Exists(exeloc+"\\hyperop.txt"))
                            {
                                if (System.IO.File.ReadAllText(exeloc+"\\hyperop.txt").ToString().ToLower() == "success")
                                {
                                    writetrace("Successfully completed full_backup for disk " + vhdpath[j]);
                                    writeini(backupPath, vmid, "status", "success");
                                    // A full backup restarts the backup count at 1; incremental
                                    // runs increase it.
                                    writeini(backupPath, vmid, "Backupcount", "1");
                                    writebackupvhd(vhda, vmid, backupPath);
                                    writeini(backupPath, vhda, "path", vhdpath[j]);
                                    writeini(backupPath, "Allvhds", "list", list_vhds);
                                    //Writing backupped vhdsize to file

                                    try{
                                        // The finished disk's progress is added to prevBackupSize
                                        // and HypervProgress is reset to "0", so the next disk's
                                        // progress starts at zero and is not counted twice.
                                        if(System.IO.File.Exists(localdir+"\\IBCOMMON\\HypervProgress.txt"))
                                        {	
                                            sreader=new StreamReader(localdir+"\\IBCOMMON\\HypervProgress.txt");
                                            if(sreader !=null)
                                            {
                                                prevBackupSize += Convert.ToInt64(sreader.ReadLine());
                                                writetrace("new vhdBackupSize => "+prevBackupSize.ToString());
                                                sreader.Close();

                                            }
                                            StreamWriter sw=new StreamWriter(localdir+"\\IBCOMMON\\HypervProgress.txt",false); 
                                            if(sw != null)
                                            {
                                                sw.WriteLine("0");
                                                sw.Close();
                                            }
                                        }
                                    }
                                    catch(Exception vs){}
                                    // Asks the tool for the disk's current identifier, which is
                                    // read from hyperguid.txt and kept by source path for the
                                    // reference-point matching after the loop.
                                    paramsExe = "GetVirtualDiskInformation \"" + vhdpath[j] + "\" \"\" \"\" \"\"";
                                    
                                    writetrace("New ParamsExe:: "+paramsExe);
                                    executeprocess(exeloc+"\\hypervdisk.exe", paramsExe,0);
                                    if (System.IO.File.Exists(exeloc+"\\hyperguid.txt"))
                                    {
                                        string content = System.IO.File.ReadAllText(exeloc+"\\hyperguid.txt");
                                        // Hashtable.Add throws if the same path is seen twice, and
                                        // the outer catch then ends the run with the exception
                                        // message.
                                        ht_newGUIDS.Add(vhdpath[j], content);
                                    }
                                    continue;
                                    
                                }
                                else
                                {
                                    writetrace("Failure of  full_backup for disk " + vhdpath[j]);
                                    writeini(backupPath, vmid, "status", "failure");
                                    flag = false;
                                    break;
                                }
                            }
                            else
                            {
                                writetrace("Failure of  full_backup for disk " + vhdpath[j]);
                                writeini(backupPath, vmid, "status", "failure");
                                flag = false;
                                break;
                            }
                        }
                    }
                    // On failure the status is written again; on success the size of this full set
                    // is added to the cumulative HypervBackupSize value.
                    if (!flag)
                    {
                        writeini(backupPath, vmid, "status", "failure");
                        flag = false;
                    }
                    else
                    {
                        //Calculating total backup size and writing to file
                        long vhdBackupSize = 0;
                        
                        // A missing HypervBackupSize.txt counts as 0; otherwise, for example, 2000
                        // already stored plus a 4000 set gives 6000.
                        if(System.IO.File.Exists(localdir+"\\IBCOMMON\\HypervBackupSize.txt"))
                        {	
                            sreader=new StreamReader(localdir+"\\IBCOMMON\\HypervBackupSize.txt");
                            if(sreader !=null)
                            {
                                vhdBackupSize=Convert.ToInt64(sreader.ReadLine());
                                sreader.Close();

                            }
                        }
                        StreamWriter swriter=null;
                        swriter=new StreamWriter(localdir+"\\IBCOMMON\\HypervBackupSize.txt",false); 
                        if(swriter != null)
                        {
                            swriter.WriteLine(vhdBackupSize + backup_size_disk);
                            swriter.Close();

                        }
                        
                    }
                    //after completing the backup for all the vm's verifiying whether any snapshot is added while full backup
                    
                    List<string> ref_paths = new List<string>();
                    // Reads the disk map again and compares it with the baseline taken after the
                    // snapshot. When comparehashtable reports a difference, the run is marked as
                    // failed with othersnapshot_found.
                    Hashtable checkforothersnap = new Hashtable();
                    GetVMMachinesvhdrecursive(vmname, vmid, ref checkforothersnap);
                    if (!comparehashtable(ht_chkpabsvhdnew, checkforothersnap))
                    {

                        writeini(backupPath, vmid, "othersnapshot_found", "failure");
                        writeini(backupPath, vmid, "status", "failure");
                    }
                    // Records the paths collected while dup_flag was set.
                    writeini(backupPath, vmid, "Duplicate_parent", duplicate_vhds);
                    // Gets the reference-point strings for the snapshot, which are matched against
                    // the disk identifiers below.
                    ref_paths = convert_referencepoint(snapshotName, vmid);
                    // write the guids to ini
                    if (ht_newGUIDS.Count > 0 && ref_paths.Count > 0)
                    {
                        foreach (DictionaryEntry htentry in ht_newGUIDS)
                        {
                            string id = htentry.Value.ToString();
                            string formattingid = "";
                            string formattingid1 = "";
                            for (int i = 0; i < ref_paths.Count; i++)
                            {
                                // Only the parts before the last ':' are compared, so "abc:1" and
                                // "abc:2" match as "abc". On a match the identifier is stored
                                // under the disk path with its backslashes removed, which is the
                                // key the incremental run looks up.
                                int indexof = id.LastIndexOf(":");
                                if (indexof > 0)
                                {
                                    formattingid = id.Substring(0, indexof);
                                }
                                indexof = ref_paths[i].LastIndexOf(":");
                                if (indexof > 0)
                                {
                                    formattingid1 = ref_paths[i].Substring(0, indexof);
                                }
                                if (formattingid == formattingid1)
                                {
                                    string temp = htentry.Key.ToString().Replace("\\", "");
                                    writeini(backupPath, vmid, temp, id);

                                }

                                // With a checkpoint chain present, an empty identifier is still
                                // written so the key exists with an empty value.
                                if (chk_snapshot && id == "")
                                {
                                    writeini(backupPath, vmid, htentry.Key.ToString().Replace("\\", ""), id);
                                }

                            }
                        }
                    }
                    else
                    {
                        // Without any identifier or reference point the full set is marked as
                        // failed.
                        writeini(backupPath, vmid, "status", "failure");
                        writetrace("changed ID count " + Convert.ToString(ref_paths.Count));
                        flag = false;
                    }
#endregion
                }

                else
                {
                    #region Incarmental Backup
                    bool flag = true;
                    bool closeev = false;
                    long vhdbackupSize = 0;
                    // Only "INCBACKUP" reaches this block; any other value that is not
                    // "FULLBACKUP" takes a snapshot and then does nothing more.
                    if (IncOrFull == "INCBACKUP")
                    {
                        writetrace("Enetered INCBACKUP  for vmname"+vmname);
                        writetrace("Enetered INCBACKUP  for vmid"+vmid);
                        // Rewrites the current disk map in the same space-separated key form as
                        // the full run.
                        foreach (DictionaryEntry htentry in copyhash_snaphshot)
                        {
                            htentry.Value.ToString();
                            string tempstrc = htentry.Key.ToString();
                            tempstrc = tempstrc.Replace("\\", " ");
                            writeini(backupPath, vmid, tempstrc, htentry.Value.ToString());
                        }
                        backup_size_disk = 0;
                        getbackupsetsize(copyhash_snaphshot);
                        long curbackupSize=0;
                        try
                        {
                            writetrace("calculating backupfolder directory size");
                            DirectoryInfo dInfo = new DirectoryInfo(backupfolder);
                            // Measures the existing backup set. If that fails, the method returns
                            // without writing a status; the finally block still runs.
                            curbackupSize=total_filesize_vhd(backupfolder);
                        }catch(Exception ex)
                        {
                            writetrace("Error in directory dInfo"+ex.ToString());
                            return;
                        }
                         writetrace("Total backupset folder size "+Convert.ToString(curbackupSize));
                        long requiredspace=0;
                        try
                        {
                            // requiredspace is the growth over the existing set: 10 GB of disks
                            // against 8 GB already stored needs 2 GB. At zero or below, the
                            // free-space check is skipped.
                            requiredspace = backup_size_disk - curbackupSize;
                            writetrace("requiredspace in INCbackup"+Convert.ToString(requiredspace));
                        }catch(Exception vf)
                        {
                            writetrace("error in requiredspace"+vf.ToString());
                        }
                        if(requiredspace >0)
                        {
                            long NumberOfFreeBytes=0;
                            if (backupfolder.StartsWith(@"\\"))
                            {
                                // For network drives, use this instead.
                                NumberOfFreeBytes = FreeSpace(backupfolder);
                                writetrace("freespace_drive size in INC Backup"+Convert.ToString(NumberOfFreeBytes));
                            }
                            else
                            {
                                try{
                                    // If the drive lookup fails, the error is traced and
                                    // NumberOfFreeBytes stays 0, so any positive requiredspace
                                    // then fails the run.
                                    DriveInfo drive_InfoDest = new DriveInfo(backupfolder.Substring(0, 3)); 
                                    NumberOfFreeBytes = drive_InfoDest.AvailableFreeSpace;
                                    writetrace("freespace_drive size in INC Backupof drive "+backupfolder.Substring(0, 3)+"::"+Convert.ToString(NumberOfFreeBytes));
                                }catch(Exception t){ writetrace("error in getting freespace for Inc BackUP "+t.ToString());}
                            }
                            try
                            {
                                writetrace("freespace_drive in INCbackup"+Convert.ToString(NumberOfFreeBytes));
                                // Too little space fails the run before any disk is read.
                                if (NumberOfFreeBytes < requiredspace)
                                {
                                    writetrace("freespace is lessthan the required space for backup in INC backup skipping the backup");
                                    writeini(backupPath, vmid, "status", "failure");
                                    return;
                                }
                            }catch(Exception tb) {
                                writetrace("error in getting freespace for Inc BackUP "+tb.ToString());}
                        }
                        string paramsExe;
                        bool chk_snapshot = false;
                        
                        // prevBackupSize accumulates the finished disks' progress for this run and
                        // is passed to each copy call.
                        long prevBackupSize = 0;
                        foreach (DictionaryEntry htentry in copyhash_snaphshot)
                        {
                            vhdpath.Clear();
                            if (closeev)
                            {
                                flag = false;
                                writetrace("Checkforcancel true return fromm loop diskcollection");
                                break;
                            }
                            if (!flag)
                            {
                                writetrace("previous backup failed true loop skip diskcolletion in INCBackup");
                                break;
                            }
                            // Reads the Snapshot_found value stored by the previous run. When it
                            // is "true", a disk is queued only if a stored identifier exists under
                            // its backslash-free path; "C:\VMs\a.vhdx" is looked up as
                            // "C:VMsa.vhdx".
                            string snapshoot_found = readini(backupPath, vmid, "Snapshot_found","");
                            string key1= htentry.Key.ToString();
                            getdirindexvhd(key1);
                            if (snapshoot_found != "true")
                                vhdpath.Add(key1);
                            else if (snapshoot_found == "true")
                            {
                                string temp = key1.Replace("\\", "");
                                if (readini(backupPath, vmid, temp, "") != "")
                                    vhdpath.Add(key1);
                            }
                            string value1= htentry.Value.ToString();
                            if (value1.EndsWith(ch_6.ToString()))
                            {
                                value1.TrimEnd(ch_6);
                                value1.TrimStart(ch_6);
                            }
                            // Chain members are added as in the full run, and any chain marks
                            // Snapshot_found true; this branch never writes it back as false.
                            if (key1 != value1)
                            {
                                string[] words = System.Text.RegularExpressions.Regex.Split(value1, ch_6.ToString());
                                for (int v = 0; v < words.Length; v++)
                                {
                                    // required disk is present so setting snapshot true
                                    chk_snapshot = true;
                                    if (words[v] != "")
                                        vhdpath.Add(words[v]);
                                }
                            }
                            if (chk_snapshot)
                            {
                                writeini(backupPath, vmid, "Snapshot_found", "true");
                                
                            }
                            foreach (string vhd in vhdpath)
                            {
                                // matchedvhd is the identifier stored for this disk by the
                                // previous run, or empty if there is none.
                                string vhdpathkey = vhd.Replace("\\", "");
                                string matchedvhd = readini(backupPath, vmid, vhdpathkey, "");
                                if (!(chk_snapshot && matchedvhd == ""))
                                {//if a snapshot is added while full backup, querying it later whn the new snapshot in not created

                                    string fullsize = "";
                                    string vhdtype = "";
                                    // The disk's full size is required; without it no change query
                                    // is made and the disk fails below.
                                    GetVirtualHardDiskInfo_ForBackup(vhd, ref fullsize, ref vhdtype);
                                    // A leftover change list is deleted so only one produced for
                                    // this disk can be copied.
                                    if (System.IO.File.Exists(exeloc+"\\changefile.txt"))
                                        System.IO.File.Delete(exeloc+"\\changefile.txt");
                                    bool chk_success = false;
                                    if (fullsize.Length > 0)
                                    {
                                        writetrace(" vhdfullsize "+vhd+" ::"+fullsize);
                                        // Asks the tool for the blocks changed since the stored
                                        // identifier and has the change list written to
                                        // changefile.txt in the assembly folder.
                                        paramsExe = "GetVirtualDiskInformation \"" + vhd + "\" " + matchedvhd + " " + fullsize + " " + "\"" +exeloc+ "\"\\changefile.txt";
                                        writetrace("INCbackup  GetVirtualDiskInformation commandline "+paramsExe);
                                        executeprocess(exeloc+"\\hypervdisk.exe", paramsExe,0);
                                        if (System.IO.File.Exists(exeloc+"\\hyperop.txt"))
                                        {
                                            if (System.IO.File.ReadAllText(exeloc+"\\hyperop.txt").ToString().ToLower() == "success")
                                            {
                                                writetrace("GetVirtualDiskInformation for vhd/vhdx status ::"+vhd+" ::success");
                                                chk_success = true;
                                            }
                                            else
                                            {
                                                writetrace("GetVirtualDiskInformation for vhd/vhdx status ::"+vhd+" ::failure");
                                            }
                                        }
                                    }
                                    else
                                    {
                                        writetrace("unable to get vhdfullsize "+vhd);
                                    }
                                    // hyperop.txt is deleted after reading so the copy step below
                                    // reads only its own result.
                                    if (System.IO.File.Exists(exeloc+"\\hyperop.txt"))
                                    {
                                        try{System.IO.File.Delete(exeloc+"\\hyperop.txt");}
                                        catch(Exception tt){writetrace("error in deleting hyperop.txt file "+tt.ToString());}
                                    }
                                    // Both a successful query and a change list are needed;
                                    // otherwise the run fails and stops at this disk.
                                    if (chk_success && System.IO.File.Exists(exeloc+"\\changefile.txt"))
                                    {
                                        writetrace("Enetered INCBACKU changefile"+exeloc+"\\changefile.txt");
                                        string appendstr = getlastindexvhd(vhd);
                                        // Paths marked as duplicates use the colon-free full path,
                                        // which matches the target name the full run used for
                                        // them.
                                        if(checkforduplicatepath(backupPath,vmid,vhd))
                                        {
                                            appendstr = vhd.Replace(":","");

                                        }
                                        // Copies only the listed changes into the existing target
                                        // file of the full set.
                                        paramsExe = "RawIO \"" + vhd + "\" \"" +backUpPath + "\\" + appendstr + "\" 4096 \"" + exeloc+ "\\changefile.txt\"";
                                        writetrace("INCbackup   commandline "+paramsExe);
                                        // This copy call passes prevBackupSize where the other
                                        // calls pass 0.
                                        executeprocess(exeloc+"\\hypervdisk.exe", paramsExe,prevBackupSize);

                                        if (System.IO.File.Exists(exeloc+"\\hyperop.txt"))
                                        {
                                            if (System.IO.File.ReadAllText(exeloc+"\\hyperop.txt").ToString().ToLower() == "success")
                                            {
                                                
                                                writetrace("Successfully completed INCBACKUP for vmname"+vmname);
                                                writetrace("Successfully completed INCBACKUP for path"+vhd);
                                                writeini(backupPath, vmid, "status", "success");
                                                writebackupvhd(appendstr, vmid, backupPath);

                                            //Writing backupped vhdsize to file
                                        
                                              
                                                StreamReader sreader=null;
                                                // Adds the finished disk's progress to
                                                // prevBackupSize and resets HypervProgress to "0",
                                                // as in the full run.
                                                string localdir=get_iblocalpath();
                                                try{
                                                    if(System.IO.File.Exists(localdir+"\\IBCOMMON\\HypervProgress.txt"))
                                                    {	
                                                        sreader=new StreamReader(localdir+"\\IBCOMMON\\HypervProgress.txt");
                                                        if(sreader !=null)
                                                        {
                                                            
                                                            prevBackupSize += Convert.ToInt64(sreader.ReadLine());
                                                            sreader.Close();

                                                        }
                                                        StreamWriter sw=new StreamWriter(localdir+"\\IBCOMMON\\HypervProgress.txt",false); 
                                                        if(sw != null)
                                                        {
                                                            sw.WriteLine("0");
                                                            sw.Close();
                                                        }
                                                    }
                                                }
                                                catch(Exception s){}
                                                //getting recent guid
                                                paramsExe = "GetVirtualDiskInformation \"" + vhd + "\" \"\" \"\" \"\"";
                                                writetrace("INCbackup   GetVirtualDiskInformation recentid  "+paramsExe);
                                                executeprocess(exeloc+"\\hypervdisk.exe", paramsExe,0);
                                                // Here a cancel is checked only after each
                                                // successful copy, not while the tool runs.
                                                closeev=checkforcancel();
                                                if (closeev)
                                                    {
                                                        writeini(backupPath, vmid, "status", "failure");
                                                        flag = false;
                                                        writeini(backupPath, vmid, "status", "failure");
                                                        writeini(backupPath, vmid, "chk_cancel", "true");
                                                        break;

                                                    }
                                                if (System.IO.File.Exists(exeloc+"\\hyperguid.txt"))
                                                {
                                                    string content = System.IO.File.ReadAllText(exeloc+"\\hyperguid.txt");
                                                    writetrace("INCbackup   GetVirtualDiskInformation guid  "+content);

                                                    // The new identifier replaces the old one in the ini
                                                    // after the loop, so the next incremental run starts
                                                    // from this point.
                                                    ht_newGUIDS.Add(vhd, content);
                                                }
                                                continue;
                                            }
                                            else
                                            {
                                                writetrace("Failure of   INCBACKUP for vmname"+vmname);
                                                writetrace("Failure of   INCBACKUP for path"+vhd);
                                                writeini(backupPath, vmid, "status", "failure");
                                                flag = false;
                                                break;
                                            }
                                        }
                                        else
                                        {
                                            // A missing hyperop.txt after the copy counts as
                                            // failure.
                                            writeini(backupPath, vmid, "status", "failure");
                                            flag = false;
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        // Reached when the size, the change query or the change
                                        // list is missing.
                                        writetrace("Failure of   getvirtualdisk information failed for vmname"+vmname);
                                        writeini(backupPath, vmid, "status", "failure");
                                        flag = false;
                                        break;
                                    }
                                }
                            }
                        }
                        if (!flag)
                        {
                            writeini(backupPath, vmid, "status", "failure");
                            flag = false;
                        }
                        else
                        {
                            // The set's growth is added to HypervBackupSize: 10 GB of disks minus
                            // 8 GB measured earlier adds 2 GB.
                            vhdbackupSize += backup_size_disk - curbackupSize;
                            //Calculating total backup size and writing to file
                            long vhdBackupSize = 0;
                            
                            if(System.IO.File.Exists(get_iblocalpath()+"\\IBCOMMON\\HypervBackupSize.txt"))
                            {	
                                StreamReader sreader=new StreamReader(get_iblocalpath()+"\\IBCOMMON\\HypervBackupSize.txt");
                                if(sreader !=null)
                                {
                                    vhdBackupSize=Convert.ToInt64(sreader.ReadLine());
                                    sreader.Close();

                                }
                            }
                            StreamWriter swriter=null;
                            swriter=new StreamWriter(get_iblocalpath()+"\\IBCOMMON\\HypervBackupSize.txt",false); 
                            if(swriter != null)
                            {
                                swriter.WriteLine(vhdBackupSize + vhdbackupSize);
                                swriter.Close();
                            }
                            // Increases the stored count, for example "3" becomes "4"; with no
                            // stored count it starts at "1".
                            string tempbackupcount=readini(backupPath, vmid, "Backupcount", "");
                            if(tempbackupcount.Length > 0)
                            {
                                int intBackupcount=Convert.ToInt32(tempbackupcount);
                                intBackupcount += 1;
                                writeini(backupPath, vmid, "Backupcount",intBackupcount.ToString());
                            }
                            else
                            {
                                writeini(backupPath, vmid, "Backupcount", "1");
                            }
                        }
                        //after completing the backup for all the vm's verifiying whether any snapshot is added while full backup
                        
                        List<string> ref_paths = new List<string>();
                        Hashtable checkforothersnap = new Hashtable();
                        // Same check as in the full run, against the baseline taken right after
                        // this run's snapshot.
                        GetVMMachinesvhdrecursive(vmname, vmid, ref checkforothersnap);
                        if (!comparehashtable(ht_chkpabsvhdnew, checkforothersnap))
                        {

                            writeini(backupPath, vmid, "othersnapshot_found", "failure");
                            writeini(backupPath, vmid, "status", "failure");
                        }
                        ref_paths = convert_referencepoint(snapshotName, vmid);
                        // write the guids to ini
                        if (copyhash_snaphshot.Count > 0 && ref_paths.Count > 0)
                        {
                            foreach (DictionaryEntry htentry in ht_newGUIDS)
                            {
                                string id = htentry.Value.ToString();
                                string formattingid = "";
                                string formattingid1 = "";
                                for (int i = 0; i < ref_paths.Count; i++)
                                {
                                    int indexof = id.LastIndexOf(":");
                                    if (indexof > 0)
                                    {
                                        formattingid = id.Substring(0, indexof);
                                    }

                                    indexof = ref_paths[i].LastIndexOf(":");
                                    if (indexof > 0)
                                    {
                                        formattingid1 = ref_paths[i].Substring(0, indexof);
                                    }
                                    if (formattingid == formattingid1)
                                    {
                                        string temp = htentry.Key.ToString().Replace("\\", "");
                                        writeini(backupPath, vmid, temp, id);
                                        
                                    }

                                    if (chk_snapshot && id == "")
                                    {
                                        writeini(backupPath, vmid, htentry.Key.ToString().Replace("\\", ""), id);
                                    }

                                }
                            }
                        }
                        else
                        {
                            // With an empty disk map or no reference points, the run is marked as
                            // failed.
                            writeini(backupPath, vmid, "status", "failure");
                            writetrace("changed ID count " + Convert.ToString(ref_paths.Count));
                            flag = false;
                        }
                    #endregion
                    }
                }
            }
            else
            {
                // Reached when snapshot creation did not run or returned a name of three
                // characters or fewer.
                writetrace("Failed to create snapshot for vmname"+vmname);
                writeini(backupPath, vmid, "status", "failure");
            }
             
            return;
            }
            catch(Exception ex)
            {
                // Any exception ends the run with its message in error. No status is written here,
                // so the ini keeps whatever was last recorded.
                writetrace("Error in vm_backup function"+ex.ToString());
                error=ex.Message;
                return;
            }
            finally{
                // Runs on every exit once the try is entered, with true in place of the false used
                // at the start.
                IsRecoveryCheckPointExist(vmname,vmid,true);
            }
            
        }

        /// <summary>
        /// Converts a machine name for supported Hyper-v file system
        /// </summary>
        /// <param name="input">Machine name</param>
        /// <returns></returns>
        public string ConvertMachineNameForHyperV(string input) => HyperVMachineNameEncode(input);
        /// <summary>
        /// Checks whether the input string encoded accordingly for HyperVISOR convention
        /// </summary>
        /// <param name="input">Input string</param>
        /// <returns>Returns true if string encoded accordingly</returns>
        public bool IsEncodedForHyperV(string input) => Regex.IsMatch(input, "%\\d{2,3}");

        /// <summary>
        /// Converts the input string to supported hypervsisor file system convention
        /// </summary>
        /// <param name="vmname">VM name</param>
        /// <returns>Returns VM name for supported hypervisor convention</returns>
        public string HyperVMachineNameEncode(string vmname)
        {
            // ConvertMachineNameForHyperV forwards to this method, and IsEncodedForHyperV detects
            // its output pattern.
            writetrace($"Entered HyperVMachineNameEncode for vm: {vmname}");
            try
            {
                //'*', ':', '|', '\', '/', '"', '?', '<', '>' 
                var builder = new StringBuilder();
                foreach (var c in vmname)
                {
                    // Each of the nine listed characters becomes '%' plus its decimal code padded
                    // to at least two digits, so ':' gives "%58" and '|' gives "%124". That
                    // two-to-three digit width is what IsEncodedForHyperV's \d{2,3} and the decode
                    // alternation accept.
                    if ("*:|\\/\"?<>".Contains(c))
                    {
                        builder.AppendFormat("%{0:D2}", (int)c);
                    }
                    else
                    {
                        builder.Append(c);
                    }
                }
                writetrace($"Return name for vm: {builder}");
                // The result is trimmed, so leading or trailing spaces of the name are not kept.
                // For example, "a:b " encodes to "a%58b".
                return builder.ToString().Trim();
            }
            catch (Exception ex)
            {
                // A null name throws inside the loop and comes back as an empty string.
                writetrace($"Exception HyperVMachineNameEncode for vm: {vmname} :: {ex}");
                return string.Empty;
            }
        }

        /// <summary>
        /// Decodes the input string from Hyper-v non-supported file systemt to properform back to non-supported file system file system.
        /// </summary>
        /// <param name="vmname">Encoded Hyper-V formatter vm name</param>
        /// <returns>Returns Hyper-v non-supported vm name</returns>
        public string HyperVMachineNameDecode(string vmname)
        {
            writetrace($"Entered HyperVMachineNameDecode for vm: {vmname}");
            // Only the nine codes produced by the encoder are replaced, so a sequence such as
            // "%41" stays as it is; a null name throws and reaches the catch.
            try
            {

                // Replaces each % followed by the code of an encoded character with that character,
                // for example "%58" becomes ':'. Returns an empty string if parsing fails.
                return Regex.Replace(vmname, "%(124|34|42|47|58|60|62|63|92)",new MatchEvaluator(match => ((char)int.Parse(match.Groups[1].Value)).ToString()));
            }
            catch (Exception t)
            {
                // Callers get an empty string on failure, the same convention as the encoder.
                writetrace($"Exception HyperVMachineNameDecode for vm: {vmname} :: {t}");
                return string.Empty;
            }
        }

        /// <summary>
        /// Checks whether machine name contains any invalid characters
        /// </summary>
        /// <param name="vmname">Virtual machine name</param>
        /// <returns>Returns true if not contain any invalid avlue</returns>
        public bool isVMNameValidFilePath(string vmname) //new Changes For Special Character
        {
            // Returns true only when the name contains none of the characters the platform forbids
            // in file names.
            writetrace("Entered isVMNameValidFilePath for vm: " + vmname);
            var isValid = false;
            try
            {
               
                // Starts from the characters that Path.GetInvalidFileNameChars reports for the
                // current platform.
                string invalidFileNameChars = new string(Path.GetInvalidFileNameChars()); // :  \  "   / ?  *
                // Adds colon, slash, question mark, asterisk, backslash and double quote
                // explicitly. A repeated character in a regex character class does no harm.
                invalidFileNameChars = invalidFileNameChars + (":" + @"/?*\""");
                // Regex.Escape lets the characters form one bracketed class that matches any
                // single forbidden character.
                Regex invalidRegex = new Regex(string.Format(@"[{0}]", Regex.Escape(invalidFileNameChars)));
               
                if (invalidRegex.IsMatch(vmname))
                    return false;
                else
                    return true;
                
            }
            catch (Exception ex)
            {
                // A null name makes IsMatch throw, which lands here and leaves isValid false.
                writetrace($"Exception isVMNameValidFilePath for vm: {vmname} :: {ex}");
            }
            // Reached only after an exception, so the result is false in that case.
            return isValid;
        }
        
    }
}
