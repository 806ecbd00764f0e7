/*
 * Restores Hyper-V virtual machine disks from a backup folder described by an INI file read
 * through readini, and checks whether a VM's current disk layout still matches a backup.
 * comparestring and check_sameconfig compare the disk lists recorded in the INI with the disks
 * found for the VM now. For backups whose INI flags a duplicate parent, Multiple_disk_child_merge
 * copies every listed VHD into a new timestamped folder and merges each attached disk into the
 * root of its parent chain with Merge-VHD. generatenewidrestore_withduplicateparent instead moves
 * nested disks into the backup root, runs a new-ID restore, moves them back, then lets
 * attachidescscicontroller copy the nested disks and repoint each controller slot. Controller IDs
 * come from the '#'-separated Attach_controller/ID entry, and each maps to a disk path under
 * Attach_disk.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Management;
using System.Text.RegularExpressions;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using System.Security;
using System.Collections;
using System.Threading;
using ClassLibrary1;
using System.Security.Principal;

namespace Hyperv
{
    public partial class vmbackup
    {
        /// <summary>
        /// Returns true only when both strings split on ch_6 into the same number of pieces and
        /// every non-empty source piece matches some non-empty destination piece, ignoring case.
        /// Order does not matter. With sep as the separator, "A&lt;sep&gt;b&lt;sep&gt;" against
        /// "B&lt;sep&gt;a&lt;sep&gt;" gives three pieces each, finds A and b, and returns true.
        /// Duplicates are not counted, so "a&lt;sep&gt;a" against "a&lt;sep&gt;c" also returns
        /// true. An empty argument, a source whose pieces are all empty, or an exception such as a
        /// null argument gives false.
        /// </summary>
        public static bool comparestring(string source, string destination)
        {
            // Holds the outcome for the last non-empty source piece checked. It is reset for each
            // piece, so it ends true only if no piece failed.
            bool found = false;
            try
            {


                // If either string is empty, every check is skipped and the result stays false.
                if ((source.Length > 0 && destination.Length > 0))
                {
                    // Regex.Split treats the separator's string form as a pattern. A trailing
                    // separator yields a trailing empty piece, which the loops below skip.
                    string[] SplitSource = Regex.Split(source, ch_6.ToString());
                    string[] splidestiantion = System.Text.RegularExpressions.Regex.Split(destination, ch_6.ToString());
                    // Piece counts include empty pieces, so lists that differ only by a trailing
                    // separator count as different before any content is compared.
                    if (SplitSource.Length != splidestiantion.Length)
                    {
                        writetrace(" comparestring splitsource and destiantion length not same");
                        found = false;
                    }
                    else
                    {
                        writetrace(" comparestring source" + source);
                        writetrace(" comparestring destination" + destination);
                        writetrace("splitting 1");
                        writetrace(" comparestring splitsource length" + SplitSource.Length);
                        writetrace(" comparestring splitsource length" + splidestiantion.Length);
                        for (int i = 0; i < SplitSource.Length; i++)
                        {
                            if (SplitSource[i] != "")
                            {
                                found = false;
                                for (int j = 0; j < splidestiantion.Length; j++)
                                {
                                    // The inner scan does not stop at the first hit. Any matching
                                    // destination piece sets found, and empty destination pieces
                                    // never match.
                                    if (splidestiantion[j] != "" && (SplitSource[i].ToLower().ToString() == splidestiantion[j].ToLower().ToString()))
                                    {
                                        found = true;
                                    }
                                }
                                // The first source piece with no match ends the whole comparison
                                // with false.
                                if (!found)
                                {
                                    writetrace("string not found in the in the list");
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception eee)
            {
                // Exceptions are logged and swallowed, and the method returns whatever found holds
                // at that point.
                writetrace("error in comparestring " + eee.ToString());
            }

            return found;
        }
        /// <summary>
        /// Decides whether the VM's current disks match what the backup INI recorded under the
        /// section named vmid. It gathers the current disks with GetVMMachinesvhdrecursive_restore
        /// and compares their keys with the parent_disk entry as an unordered ch_6 list. It then
        /// checks each key's value against the INI entry of the same name. If that fails and a
        /// parent path was reported, it compares the INI vhdpath list with the paths List_VM reads
        /// from WMI and returns comparehashtable's verdict.
        /// </summary>
        public static bool check_sameconfig(string inipath, string vmname, string vmid)
        {
            bool found = false;
            try
            {
                writetrace("Enetered  check_sameconfig");

                Hashtable hasht = new Hashtable();
                string parent = "";

                // Fills hasht and parent through ref arguments. The fallback comparison further
                // down only runs when parent comes back non-empty.
                GetVMMachinesvhdrecursive_restore(vmname, vmid, ref hasht, ref parent);

                string check_parent = "";
                // Joins every key with a trailing ch_6, so keys A and B give A<sep>B<sep>.
                // Hashtable enumeration order is not defined, so the key order here can differ
                // from the order stored in the INI.
                foreach (System.Collections.DictionaryEntry val in hasht)
                {
                    check_parent = check_parent + val.Key.ToString() + ch_6.ToString();
                }

                string checkdisk = readini(inipath, vmid, "parent_disk", "");



                // An exact case-insensitive match is only logged here. found is still false at
                // this point, so comparestring below decides in every case, and a different key
                // order is tolerated.
                if (checkdisk.ToLower().ToString() != check_parent.ToLower().ToString())
                {
                    writetrace("Enetered  check_sameconfig checkdisk" + checkdisk);
                    writetrace("Enetered  check_sameconfig parentdisk" + check_parent);
                    writetrace("Enetered  check_sameconfig check_sameconfig nfound false");
                    found = false;
                }

                if (!found)
                {
                    writetrace("Enetered  comparestring");
                    found = comparestring(checkdisk, check_parent);
                }

                if (found)
                {
                    foreach (System.Collections.DictionaryEntry val in hasht)
                    {
                        checkdisk = "";
                        string child_key = val.Key.ToString();

                        // Each disk key becomes an INI key name by replacing backslashes with
                        // spaces, so C:\vm\a.vhdx becomes "C: vm a.vhdx". The value stored under
                        // that name must equal the table's value for the disk.
                        child_key = child_key.Replace("\\", " ");
                        string child_value = val.Value.ToString();
                        checkdisk = readini(inipath, vmid, child_key, "");
                        writetrace("Enetered  check_sameconfig hard_disk" + checkdisk);
                        writetrace("Enetered  check_sameconfig child" + child_value);

                        // The first value that differs, ignoring case, ends the loop with false.
                        // Every entry must agree for found to stay true.
                        if (checkdisk.ToLower().ToString() != child_value.ToLower().ToString())
                        {
                            writetrace("Enetered  check_sameconfig child and child not same so returning false ");
                            found = false;
                            break;
                        }
                        else
                        {
                            found = true;
                        }
                    }
                }
                // Fallback when the stored lists disagree: the INI vhdpath list is compared with
                // the VM's live paths. If vhdpath is empty, the method falls through and returns
                // false.
                if (!found && parent.Length > 0)
                {
                    Hashtable backuptable = new Hashtable();
                    Hashtable runningtable = new Hashtable();
                    checkdisk = readini(inipath, vmid, "vhdpath", "");
                    if (checkdisk.Length > 0)
                    {



                        // backuptable maps each lower-cased path to its original spelling.
                        // Hashtable.Add throws on a repeated key, including paths that differ only
                        // in case, and the empty catch keeps the first occurrence.
                        string[] SplitSource = Regex.Split(checkdisk, ch_6.ToString());
                        if (SplitSource.Length != 0)
                        {
                            for (int j = 0; j < SplitSource.Length; j++)
                            {
                                if (SplitSource[j] != "")
                                {
                                    try
                                    {
                                        backuptable.Add(SplitSource[j].ToString().ToLower(), SplitSource[j].ToString());
                                    }
                                    catch (Exception)
                                    {

                                    }
                                }
                            }
                        }
                        // runningtable is filled by List_VM.GetVMMachines_Path for this vmid from
                        // the root\virtualization\v2 WMI namespace. comparehashtable's result is
                        // returned directly and bypasses found.
                        List_VM.GetVMMachines_Path("\\root\\virtualization\\v2", vmid, ref runningtable);
                        return comparehashtable(backuptable, runningtable);


                    }
                }
                return found;
            }
            catch (Exception ex)
            {
                // An exception is logged and the method returns the value found held at that
                // point.
                writetrace("Error in checksameconfig" + ex.ToString());
            }

            return found;
        }
        /// <summary>
        /// Points the existing hard disk drive at one controller slot of the VM whose VMId equals
        /// vmid to the file at path, using Set-VMHardDiskDrive. IDE_string is a comma list of
        /// controller type, number and location, so IDE,0,0 gives ctype IDE, cnumber 0 and
        /// clocation 0. Fewer than three parts throws inside the try and returns false. Returns
        /// true when the pipeline finishes with an empty error stream.
        /// </summary>
        public bool attach_IDE_CONTROLLER(string vmid, string IDE_string, string path)
        {
            bool bRet = true;
            try
            {
                writetrace("Enteted in attach_IDE_CONTROLLER");
                //   IDE,0,0
                String[] SplitSource;
                SplitSource = IDE_string.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
                // Values reach the script as param() arguments through AddParameter rather than
                // being pasted into its text, so paths containing spaces or quotes arrive
                // unchanged.
                String id_string = "param($vmid, $ctype, $cnumber, $clocation, $path) get-vm | Where-Object {$_.vmid -eq $vmid} | Get-VMHardDiskDrive -ControllerType $ctype -ControllerNumber $cnumber -ControllerLocation $clocation | Set-VMHardDiskDrive -path $path";
                writetrace("attach_IDE_CONTROLLER new vid" + vmid);
                writetrace("attach_IDE_CONTROLLER IDE_string " + IDE_string);
                writetrace("attach_IDE_CONTROLLER id_string " + id_string);
                using (Runspace runspace = RunspaceFactory.CreateRunspace())
                {
                    // open it
                    runspace.Open();
                    try
                    {
                        // Changing the execution policy is best effort. Any exception is logged,
                        // and the script still runs in the same runspace.
                        RunspaceInvoke scriptInvoker = new RunspaceInvoke(runspace);

                        scriptInvoker.Invoke("Set-ExecutionPolicy RemoteSigned");
                    }
                    catch (Exception ex)
                    {
                        writetrace("Exception in runspace scriptInvoker " + ex.ToString());
                    }
                    using (PowerShell powerShellInstance = PowerShell.Create())
                    {
                        // use "AddScript" to add the contents of a script file to the end of the execution pipeline.
                        // use "AddCommand" to add individual commands/cmdlets to the end of the execution pipeline.
                        powerShellInstance.Runspace = runspace;
                        powerShellInstance.AddScript(id_string);
                        powerShellInstance.AddParameter("vmid", vmid);
                        // The three comma parts are bound positionally: part 0 to ctype, part 1 to
                        // cnumber, part 2 to clocation.
                        powerShellInstance.AddParameter("ctype", SplitSource[0]);
                        powerShellInstance.AddParameter("cnumber", SplitSource[1]);
                        powerShellInstance.AddParameter("clocation", SplitSource[2]);
                        powerShellInstance.AddParameter("path", path);



                        // invoke execution on the pipeline (collecting output)
                        PSDataCollection<PSObject> outputCollection = new PSDataCollection<PSObject>();
                        powerShellInstance.Streams.Error.Clear();
                        powerShellInstance.Streams.Warning.Clear();

                        // Runs asynchronously into outputCollection and polls IsCompleted once a
                        // second, logging each wait, so the calling thread blocks until the cmdlet
                        // chain ends. The collected output is never read.
                        IAsyncResult async = powerShellInstance.BeginInvoke<PSObject, PSObject>(null, outputCollection);
                        while (!async.IsCompleted)
                        {
                            writetrace("Waiting for pipeline to finish...");
                            Thread.Sleep(1000);



                        }
                        // Success is judged only by whether the error stream, cleared just before
                        // the call, received any record. Every record is logged.
                        if (powerShellInstance.Streams.Error.Count > 0)
                        {
                            bRet = false;
                            foreach (var err in powerShellInstance.Streams.Error)
                            {
                                writetrace("Error in attach_ide" + err.ToString());
                            }
                        }
                        else
                        {
                            bRet = true;
                        }

                    }
                }

            }
            catch (Exception ex)
            {
                writetrace("Error in attach_IDEC_CONTROLLER " + ex.ToString());
                bRet = false;
            }
            return bRet;
        }
        /// <summary>
        /// Follows the same flow as attach_IDE_CONTROLLER but runs Add-VMHardDiskDrive. It creates
        /// a new drive at the given controller type, number and location with path as its file,
        /// rather than changing the file of a drive already there. Returns false on any
        /// error-stream record or exception, including an IDE_string with fewer than three comma
        /// parts.
        /// </summary>
        public bool attach_IDE_CONTROLLER_newvm(string vmid, string IDE_string, string path)
        {
            bool bRet = true;
            try
            {

                writetrace("Entered in attach_IDE_CONTROLLER_newvm ");

                //   IDE,0,0
                String[] SplitSource;
                SplitSource = IDE_string.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
                String id_string = "param($vmid, $ctype, $cnumber, $clocation, $path) get-vm | Where-Object {$_.vmid -eq $vmid} | Add-VMHardDiskDrive -ControllerType $ctype -ControllerNumber $cnumber -ControllerLocation $clocation -path $path";
                writetrace("attach_IDE_CONTROLLER new vid" + vmid);
                writetrace("attach_IDE_CONTROLLER IDE_string " + IDE_string);
                writetrace("attach_IDE_CONTROLLER id_string " + id_string);
                using (Runspace runspace = RunspaceFactory.CreateRunspace())
                {
                    // open it
                    runspace.Open();
                    try
                    {
                        RunspaceInvoke scriptInvoker = new RunspaceInvoke(runspace);

                        scriptInvoker.Invoke("Set-ExecutionPolicy RemoteSigned");
                    }
                    catch (Exception ex)
                    {
                        writetrace("Exception in runspace scriptInvoker " + ex.ToString());
                    }
                    using (PowerShell powerShellInstance = PowerShell.Create())
                    {
                        // use "AddScript" to add the contents of a script file to the end of the execution pipeline.
                        // use "AddCommand" to add individual commands/cmdlets to the end of the execution pipeline.
                        powerShellInstance.Runspace = runspace;
                        powerShellInstance.AddScript(id_string);
                        powerShellInstance.AddParameter("vmid", vmid);
                        powerShellInstance.AddParameter("ctype", SplitSource[0]);
                        powerShellInstance.AddParameter("cnumber", SplitSource[1]);
                        powerShellInstance.AddParameter("clocation", SplitSource[2]);
                        powerShellInstance.AddParameter("path", path);

                        // invoke execution on the pipeline (collecting output)
                        PSDataCollection<PSObject> outputCollection = new PSDataCollection<PSObject>();
                        powerShellInstance.Streams.Error.Clear();
                        powerShellInstance.Streams.Warning.Clear();

                        // Unlike attach_IDE_CONTROLLER, waiting is logged once before the
                        // one-second poll loop and once after it, not on every pass.
                        IAsyncResult async = powerShellInstance.BeginInvoke<PSObject, PSObject>(null, outputCollection);
                        writetrace("Waiting for pipeline to finish...");
                        while (!async.IsCompleted)
                        {



                            Thread.Sleep(1000);
                        }
                        writetrace("Completed for pipeline to finish...");
                        // Every error record is logged before the result becomes false. An empty
                        // error stream means success.
                        if (powerShellInstance.Streams.Error.Count > 0)
                        {
                            bRet = false;
                            foreach (var err in powerShellInstance.Streams.Error)
                            {
                                writetrace("Error in attach_ide_new" + err.ToString());
                            }
                        }
                        else
                        {
                            bRet = true;
                        }

                    }
                }

            }
            catch (Exception ex)
            {
                writetrace("Error in power_vmrestore " + ex.ToString());
                bRet = false;
            }
            return bRet;
        }
        /// <summary>
        /// Restores the attached disks of a new VM. For each controller ID in Attach_controller/ID,
        /// it looks up the disk path under Attach_disk and copies the matching backup subfolder
        /// into copyfolder. It then repoints that controller slot of new_vid to the copied file.
        /// Returns true only if at least one disk was processed and no attach call failed. Copy
        /// errors are logged but do not affect the result.
        /// </summary>
        public bool attachidescscicontroller(string backupfolder, string inipath, string new_vid, string vmid, string copyfolder, string vmname)
        {
            bool bRet = false;
            try
            {
                writetrace("Enetered attachidescscicontroller ");
                bool attachfailed = false;
                string attach = readini(inipath, "Attach_controller", "ID", "");
                if (attach.Length > 0)
                {
                    // IDs have the IDE,0,0 form that attach_IDE_CONTROLLER expects and are
                    // separated by '#'. Empty pieces from doubled or trailing '#' are skipped.
                    string[] split_attach_controller = attach.Split(new char[] { '#' });
                    if (split_attach_controller.Length != 0)
                    {
                        for (int j = 0; j < split_attach_controller.Length; j++)
                        {
                            if (split_attach_controller[j] != "")
                            {
                                string temp = readini(inipath, "Attach_disk", split_attach_controller[j], "");
                                // Removing every colon turns an absolute path into a relative one,
                                // so D:\VMs\disk.vhdx becomes D\VMs\disk.vhdx. That string is both
                                // the INI section checked for a path key and the file location
                                // under copyfolder used by the attach below.
                                temp = temp.Replace(":", "");
                                if (readini(inipath, temp, "path", "").Length > 0)
                                {
                                    // sindex comes from getdirindexvhd on the relative disk path.
                                    // Its folder is created under copyfolder before anything is
                                    // copied, even when the backup has no such folder.
                                    string sindex = getdirindexvhd(temp);
                                    string destination = backupfolder + "\\" + sindex;
                                    Directory.CreateDirectory(copyfolder + "\\" + sindex);
                                    string new_copypath = copyfolder + "\\" + sindex;
                                    writetrace("Enetered attachidescscicontroller dest" + new_copypath);
                                    // When the backup lacks the folder, nothing is copied, but the
                                    // attach below still runs against copyfolder\temp.
                                    if (Directory.Exists(destination))
                                    {
                                        string lindex = "";
                                        // Every file under the folder, at any depth, is copied
                                        // into the target folder chosen so far, overwriting any
                                        // earlier copy.
                                        foreach (string file in Directory.GetFiles(backupfolder + "\\" + sindex, "*.*", SearchOption.AllDirectories))
                                        {
                                            string fi = file.ToLower();
                                            // A file whose lower-cased path contains vmname_vmid
                                            // after its first character gets its target folder
                                            // from the path after that marker: getdirindexvhd of
                                            // the remainder, dropping its first component if it
                                            // holds a backslash. new_copypath is not reset between
                                            // files, so later files without the marker reuse the
                                            // last folder chosen.
                                            int findsindex = fi.LastIndexOf(vmname.ToLower() + "_" + vmid.ToLower());

                                            if (findsindex > 0)
                                            {
                                                string subpath = fi.Substring(findsindex + 1);
                                                subpath = subpath.Trim(new char[] { '\\' });
                                                string fsub = getdirindexvhd(subpath);
                                                int indfsdub = fsub.IndexOf('\\');
                                                if (indfsdub > 0)
                                                {
                                                    fsub = fsub.Substring(indfsdub);
                                                    fsub = fsub.Trim(new char[] { '\\' });
                                                }
                                                Directory.CreateDirectory(copyfolder + "\\" + fsub);
                                                new_copypath = copyfolder + "\\" + fsub;
                                            }


                                            writetrace("Enetered attachidescscicontroller copy" + file + "DEstination " + new_copypath + "\\" + lindex);
                                            // The copy keeps the file name part that
                                            // getlastindexvhd extracts from the source path.
                                            lindex = getlastindexvhd(file);
                                            try
                                            {
                                                File.Copy(file, new_copypath + "\\" + lindex, true);
                                            }
                                            catch (Exception ex)
                                            {
                                                writetrace("Error in file copy newPath" + file + "dest" + new_copypath + "\\" + lindex + "Reason " + ex.ToString());
                                            }
                                        }
                                    }

                                    // The attach points the drive at copyfolder\temp, the
                                    // colon-stripped relative path, so the copy is expected there.
                                    // attachfailed can only turn true, so a single failure makes
                                    // the final result false even if later disks attach.
                                    attachfailed |= !attach_IDE_CONTROLLER(new_vid, split_attach_controller[j], copyfolder + "\\" + temp);
                                    bRet = !attachfailed;
                                }
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // An exception is logged and the current bRet is returned. It is false unless an
                // earlier disk had already attached.
                writetrace("Error in attachidescicontroller" + ex.ToString());
            }
            return bRet;
        }
        /// <summary>
        /// Copies every VHD named in the ch_6-separated Allvhds/list INI value from backupfolder to
        /// the same relative path under restorefolder, overwriting existing files. Listed names
        /// missing from the backup are skipped without error. The first failed copy stops the loop
        /// and returns false. An empty list returns true.
        /// </summary>
        public bool copyallvhd_restoredirectory(string inipath, string vmid, string backupfolder, string restorefolder)
        {
            bool bRet = true;
            try
            {
                writetrace("Enetered copyallvhd_restoredirectory");
                string s = readini(inipath, "Allvhds", "list", "");
                // A trailing separator leaves an empty last entry, which the loop skips.
                string[] vhdlist = s.Split((char)ch_6);
                if (vhdlist.Length != 0)
                {
                    for (int i = 0; i < vhdlist.Length; i++)
                    {
                        if (vhdlist[i] != "")
                        {
                            writetrace("Filecopy from same directory");
                            // A bare file name is copied straight into restorefolder. A name
                            // containing a backslash needs its subfolder created first.
                            if (!vhdlist[i].Contains("\\"))
                            {
                                if (File.Exists(backupfolder + "\\" + vhdlist[i]))
                                {
                                    writetrace("Filecopy Source::" + backupfolder + "\\" + vhdlist[i] + "Destnation ::" + restorefolder + "\\" + vhdlist[i]);
                                    try
                                    {
                                        File.Copy(backupfolder + "\\" + vhdlist[i], restorefolder + "\\" + vhdlist[i], true);

                                    }
                                    catch (Exception ex)
                                    {
                                        bRet = false;
                                        writetrace("Filecopy failed" + ex.ToString());
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                writetrace("Filecopy from diferent directory");
                                // The subfolder from getdirindexvhd is created under restorefolder
                                // because File.Copy does not create missing directories and would
                                // fail writing restorefolder\entry.
                                string fold = getdirindexvhd(vhdlist[i]);
                                Directory.CreateDirectory(restorefolder + "\\" + fold);

                                if (File.Exists(backupfolder + "\\" + vhdlist[i]))
                                {
                                    writetrace("Filecopy Source::" + backupfolder + "\\" + vhdlist[i] + "Destnation ::" + restorefolder + "\\" + vhdlist[i]);
                                    try
                                    {
                                        File.Copy(backupfolder + "\\" + vhdlist[i], restorefolder + "\\" + vhdlist[i], true);

                                    }
                                    catch (Exception ex)
                                    {
                                        bRet = false;
                                        writetrace("Error in file copy" + ex.ToString());
                                        break;
                                    }
                                }
                            }


                        }
                    }
                }
            }
            catch (Exception ex)
            {
                writetrace("Error in copyallvhd" + ex.ToString());
                bRet = false;
            }

            return bRet;
        }
        /// <summary>
        /// Merges the differencing disk at child into destination with the Merge-VHD cmdlet in a
        /// private runspace and waits for it by polling once a second. Returns false on the first
        /// error record or on any exception, including a pipeline failure rethrown by EndInvoke,
        /// and true otherwise. The catch does not log.
        /// </summary>
        public static bool merge_powershell(string child, string destination)
        {
            bool bRet = true;
            try
            {
                writetrace("Enetered merge_powershell ");
                writetrace("Enetered merge_powershell path" + child);
                writetrace("Enetered merge_powershell destination" + destination);
                // create Powershell runspace
                using (Runspace runspace = RunspaceFactory.CreateRunspace())
                {
                    // open it
                    runspace.Open();
                    try
                    {
                        RunspaceInvoke scriptInvoker = new RunspaceInvoke(runspace);

                        scriptInvoker.Invoke("Set-ExecutionPolicy RemoteSigned");
                    }
                    catch (Exception ex)
                    {
                        writetrace("Exception in runspace scriptInvoker " + ex.ToString());
                    }

                    string output = "";

                    using (PowerShell powerShellInstance = PowerShell.Create())
                    {
                        // use "AddScript" to add the contents of a script file to the end of the execution pipeline.
                        // use "AddCommand" to add individual commands/cmdlets to the end of the execution pipeline.
                        powerShellInstance.Runspace = runspace;
                        // AddCommand with named parameters calls the cmdlet directly, so no script
                        // text is parsed. Path names the child and DestinationPath the disk it is
                        // merged into.
                        powerShellInstance.AddCommand("Merge-VHD");

                        powerShellInstance.AddParameter("path", child);
                        powerShellInstance.AddParameter("DestinationPath", destination);

                        // invoke execution on the pipeline (collecting output)
                        PSDataCollection<PSObject> outputCollection = new PSDataCollection<PSObject>();
                        powerShellInstance.Streams.Error.Clear();
                        powerShellInstance.Streams.Warning.Clear();

                        IAsyncResult async = powerShellInstance.BeginInvoke<PSObject, PSObject>(null, outputCollection);
                        while (!async.IsCompleted)
                        {
                            writetrace("Waiting for pipeline to finish...");
                            Thread.Sleep(1000);
                        }
                        // EndInvoke raises a failed pipeline as an exception, and the outer catch
                        // turns it into false.
                        powerShellInstance.EndInvoke(async);
                        // Only the first error record is logged and added to output before the
                        // method returns false.
                        if (powerShellInstance.Streams.Error.Count > 0)
                        {
                            foreach (var err in powerShellInstance.Streams.Error)
                            {
                                writetrace("Error in merge_shell" + err.ToString());
                                output = output + err.ToString();
                                return false;
                            }
                        }
                        // Output is optional. With no objects, bRet stays true. With one, its Name
                        // property is logged. An object lacking a string Name throws here, and the
                        // catch turns the result into false.
                        foreach (PSObject resobj in outputCollection)
                        {
                            string res = (string)resobj.Properties["Name"].Value;
                            writetrace("Success + " + res);
                            bRet = true;
                            break;
                        }


                        return bRet;
                    }
                }
            }
            catch (Exception)
            {

                bRet = false;
            }
            return bRet;

        }
        /// <summary>
        /// Finds the root of curretn_controllerpath's parent chain by calling
        /// GetVirtualHardDiskInfo_recursive until it returns null or empty. It merges the starting
        /// disk into that root with merge_powershell, returns the root through parent, and records
        /// start → root in hashtable. For c.avhdx with parent b.avhdx, whose parent is a.vhdx, the
        /// loop ends on a.vhdx, so c.avhdx is merged into a.vhdx and hashtable gains c.avhdx →
        /// a.vhdx.
        /// </summary>
        public bool Merge_vhds(string vhddestination, string inipath, string curretn_controllerpath, ref Hashtable hashtable, ref string parent)
        {
            bool bRet = true;
            try
            {
                writetrace("Entered Merge_vhds");
                String current_source = curretn_controllerpath;
                String lvmname = "";
                while (true)
                {
                    // Each returned parent path is trimmed before it becomes the next disk to
                    // query. An empty or null result marks the root.
                    String parent_path = GetVirtualHardDiskInfo_recursive(current_source, "", "");
                    if (parent_path == "" || parent_path == null)
                    {
                        break;
                    }
                    lvmname = current_source.Trim() + ch_6.ToString() + lvmname;
                    current_source = parent_path.Trim();
                }
                // If the disk has no parent, the loop exits at once and the same path is passed to
                // merge_powershell as both child and destination.
                parent = current_source;
                bRet = merge_powershell(curretn_controllerpath, current_source);
                // The entry is added whether or not the merge succeeded. Hashtable.Add throws on a
                // key already present, and the catch reports that as false.
                hashtable.Add(curretn_controllerpath, current_source);
            }
            catch (Exception ex)
            {
                writetrace("Error in merge_VHDS" + ex.ToString());
                bRet = false;
            }
            return bRet;
        }
        /// <summary>
        /// Prepares a merged copy of a backup whose INI marks a duplicate parent for vmid. It picks
        /// a drive, creates a uniquely named folder for the VM, grants access to it, copies all
        /// listed VHDs there, then merges each attached disk into the root of its chain. Each
        /// successfully merged controller ID is added to map_controler with its root disk path.
        /// Returns true only when the flag is set, at least one merge ran and none failed. A
        /// missing flag returns false after the copy.
        /// </summary>
        public bool Multiple_disk_child_merge(string vmname, string vmid, string backupfolder, ref Hashtable map_controler)
        {
            bool bRet = false;
            List<string> file_move_fromsourcelist = new List<string>();
            Hashtable map_sourcetodest = new Hashtable();
            bool bnreaplce = false;
            List<string> movefilist = new List<string>();
            Hashtable map_drivetovhd = new Hashtable();
            bool mergefailed = false;
            
            bool found = false;
 
            try
            {
                writetrace("Enetered Multiple_disk_child_merge");
                // Every setting is read from Hypervbackup.ini at the top of the backup folder.
                string inipath = backupfolder + "\\Hypervbackup.ini";
                string configpath = "";
                string virtualmachinepath = "";
                string vhddestinationpath = "";
                string vhdsourcepath = "";

                string config_file_name = readini(inipath, "Config", "ConfigurationFile", "");
                if (config_file_name.Length > 0)
                {
                    configpath = backupfolder + "\\configuration\\";
                    configpath += config_file_name;
                }

                long dLong = 0;
                vhdsourcepath = backupfolder;
                string systemRoot = Path.GetPathRoot(Environment.SystemDirectory);
                // dLong is the space the restore needs: the sizes total_filesize_config and
                // total_filesize_vhd report for the backup folder, added together.
                dLong = total_filesize_config(backupfolder);
                dLong += total_filesize_vhd(backupfolder);



                // The first three characters of the system root form a drive root such as C:\ for
                // DriveInfo. That drive is used if its free space covers dLong. Otherwise
                // getdrivefreespace fills droot, and an empty droot aborts with false.
                DriveInfo c = new DriveInfo(systemRoot.Substring(0, 3));
                string droot = "";
                if (c.AvailableFreeSpace >= dLong)
                {
                    droot = systemRoot.Substring(0, 3);
                }
                else
                {
                    getdrivefreespace(dLong, ref droot);
                }
                if (droot.Length < 1)
                {
                    return false;
                }

                vhddestinationpath = droot + "Virtual_disk";
                Directory.CreateDirectory(vhddestinationpath);


                // The name from ConvertMachineNameForHyperV plus the current DateTime ticks gives
                // a new folder on every run, such as name_<ticks>, so earlier restores are not
                // overwritten.
                vhddestinationpath = droot + @"Virtual_disk\" + ConvertMachineNameForHyperV(vmname) + "_" + DateTime.Now.Ticks.ToString();
                writetrace("vhddestinationpath is " + vhddestinationpath);
                Directory.CreateDirectory(vhddestinationpath);
                // Grants the running user full control of the new folder, inherited by its files
                // and subfolders. A failure is only logged, and the restore continues.
                try
                {
                    // create a file System.DirectoryInfo object
                    System.IO.DirectoryInfo dInfo = new System.IO.DirectoryInfo(vhddestinationpath);

                    // create a System.Security.AccessControl.DirectorySecurity object
                    // and set it to the access control of the file system object
                    System.Security.AccessControl.DirectorySecurity fileSecurity = dInfo.GetAccessControl();

                    // get the current Windows Identity
                    WindowsIdentity WI = WindowsIdentity.GetCurrent();

                    // create a new FileSystemAccessRule, allowing Full Control for the current user
                    System.Security.AccessControl.FileSystemAccessRule fsAccessRule = new System.Security.AccessControl.FileSystemAccessRule(WI.User,
                                           System.Security.AccessControl.FileSystemRights.FullControl,
                                           System.Security.AccessControl.InheritanceFlags.ObjectInherit | System.Security.AccessControl.InheritanceFlags.ContainerInherit,
                                           System.Security.AccessControl.PropagationFlags.None,
                                           System.Security.AccessControl.AccessControlType.Allow);

                    // add the access rule to the file sytem 
                    fileSecurity.AddAccessRule(fsAccessRule);

                    // set the modified File or File System Permissions
                    dInfo.SetAccessControl(fileSecurity);
                }
                catch (Exception ex)
                {

                    writetrace("error in Multiple_disk_child_merge " + ex.ToString());
                }

                // A second rule grants the same rights to the BUILTIN\Hyper-V Administrators
                // group, also best effort.
                try
                {
                    // create a file System.DirectoryInfo object
                    System.IO.DirectoryInfo dInfo = new System.IO.DirectoryInfo(vhddestinationpath);

                    // create a System.Security.AccessControl.DirectorySecurity object
                    // and set it to the access control of the file system object
                    System.Security.AccessControl.DirectorySecurity fileSecurity = dInfo.GetAccessControl();

                    // get the current Windows Identity
                    WindowsIdentity WI = WindowsIdentity.GetCurrent();

                    // create a new FileSystemAccessRule, allowing Full Control for the Hyper-V Administrators group
                    System.Security.AccessControl.FileSystemAccessRule fsAccessRule = new System.Security.AccessControl.FileSystemAccessRule(@"BUILTIN\Hyper-V Administrators",
                                           System.Security.AccessControl.FileSystemRights.FullControl,
                                           System.Security.AccessControl.InheritanceFlags.ObjectInherit | System.Security.AccessControl.InheritanceFlags.ContainerInherit,
                                           System.Security.AccessControl.PropagationFlags.None,
                                           System.Security.AccessControl.AccessControlType.Allow);

                    // add the access rule to the file sytem 
                    fileSecurity.AddAccessRule(fsAccessRule);

                    // set the modified File or File System Permissions
                    dInfo.SetAccessControl(fileSecurity);
                }
                catch (Exception ex)
                {

                    writetrace("error in Multiple_disk_child_merge " + ex.ToString());
                }
                writetrace("copyallvhd_restoredirectory");
                // A failed copy aborts before any merge, so nothing is merged from a partial set
                // of disks.
                if (copyallvhd_restoredirectory(inipath, vmid, backupfolder, vhddestinationpath) == false)
                {
                    writetrace("copyallvhd_restoredirectory failed");
                    return false;
                }

                // Merging only happens when the INI section for vmid has a non-empty
                // Duplicate_parent value.
                if (readini(inipath, vmid, "Duplicate_parent", "").Length > 0)
                {

                    writetrace("Finding  dup_parent");
                    string attach = readini(inipath, "Attach_controller", "ID", "");
                    writetrace("Attach_controller");
                    if (attach.Length > 0)
                    {
                        string[] split_attach_controller = attach.Split(new char[] { '#' });
                        if (split_attach_controller.Length != 0)
                        {
                            for (int j = 0; j < split_attach_controller.Length; j++)
                            {
                                if (split_attach_controller[j] != "")
                                {
                                    string temp = readini(inipath, "Attach_disk", split_attach_controller[j], "");
                                    if (temp.Length > 0)
                                    {
                                        writetrace("Entered Merge_vhds :");
                                        // Colons are stripped as in attachidescscicontroller,
                                        // which turns the disk path into a relative path that also
                                        // names an INI section.
                                        temp = temp.Replace(":", "");
                                        if (readini(inipath, temp, "path", "").Length > 0)
                                        {
                                            // With a path entry, the disk is used at its relative
                                            // path inside the new folder. The else branch uses
                                            // only the file name from getlastindexvhd, which
                                            // points at a copy placed directly in the folder.
                                            string current_source = vhddestinationpath + "\\" + temp;
                                            string parent = "";

                                            writetrace("Entered Merge_vhds");

                                            // map_sourcetodest is shared by all disks. If two
                                            // controllers name the same disk, the second Add
                                            // inside Merge_vhds throws, and that disk counts as a
                                            // failed merge.
                                            if (Merge_vhds(vhddestinationpath, inipath, current_source, ref map_sourcetodest, ref parent))
                                            {
                                                bnreaplce = true;
                                                writetrace("Entered Merge_vhds success");
                                                // map_controler.Add throws if the caller's table
                                                // already holds this ID. The outer catch then
                                                // returns false.
                                                map_controler.Add(split_attach_controller[j], parent);
                                            }
                                            else
                                            {
                                                writetrace("Entered Merge_vhds failure");
                                                bnreaplce = false;
                                                // mergefailed stays set for the rest of the loop,
                                                // while bnreaplce only reflects the latest disk.
                                                mergefailed = true;
                                            }
                                        }
                                        else
                                        {
                                            writetrace("Entered Merge_vhds without :");
                                            string laindex = getlastindexvhd(temp);

                                            string parent = "";
                                            string fold = getdirindexvhd(temp);

                                            if (Merge_vhds(vhddestinationpath, inipath, vhddestinationpath + "\\" + laindex, ref map_sourcetodest, ref parent))
                                            {
                                                writetrace("Entered Merge_vhds true :");
                                                bnreaplce = true;
                                                map_controler.Add(split_attach_controller[j], parent);
                                            }
                                            else
                                            {
                                                writetrace("Entered Merge_vhds false :");
                                                bnreaplce = false;
                                                mergefailed = true;
                                            }
                                        }

                                    }
                                }
                            }

                        }
                    }
                }

                // Both flags are needed: bnreaplce is false when no merge ran, and mergefailed
                // records any failure along the way.
                return bnreaplce && !mergefailed;
            }
            catch (Exception ex)
            {
                writetrace("error in Multiple_disk_child_merge " + ex.ToString());
            }
            // Reached only after an exception, and returns false.
            return bRet;

        }
        /// <summary>
        /// Restores a backup under a new VM ID when its INI marks a duplicate parent for vmid.
        /// Nested .vhd and .vhdx files from each attached disk's folder are moved up into the
        /// backup root, power_vmrestore_newid restores the VM into a new timestamped folder, and
        /// the moved files are put back. If a disk qualified and a new ID came back, copies
        /// carrying the moved names are deleted and attachidescscicontroller repoints each
        /// controller slot. The result is then the attach result, otherwise the restore's own
        /// result.
        /// </summary>
        public bool generatenewidrestore_withduplicateparent(string vmname, string vmid, string backupfolder)
        {
            bool bRet = false;
            List<string> fromsourcelist = new List<string>();
            Hashtable datatable = new Hashtable();
            bool bnreaplce = false;
            List<string> movefilist = new List<string>();
            try
            {
                writetrace("Enetered generatenewidrestore_withduplicateparent");
                string inipath = backupfolder + "\\Hypervbackup.ini";
                string pszFilePath = "";
                string vhdsourcepath = "";
                string vhddestinationpath = "";
                string virtualmachinepath = "";

                string config_file_name = readini(inipath, "Config", "ConfigurationFile", "");
                if (config_file_name.Length > 0)
                {
                    pszFilePath = backupfolder + "\\configuration\\";
                    pszFilePath += config_file_name;
                }

                long dLong = 0;
                vhdsourcepath = backupfolder;
                string systemRoot = Path.GetPathRoot(Environment.SystemDirectory);
                dLong = total_filesize_config(backupfolder);
                dLong += total_filesize_vhd(backupfolder);



                // Drive selection matches Multiple_disk_child_merge: the system drive if it has
                // room for the backup's configuration and VHD sizes, otherwise the one
                // getdrivefreespace picks, with false when none is found.
                DriveInfo c = new DriveInfo(systemRoot.Substring(0, 3));
                string droot = "";
                if (c.AvailableFreeSpace >= dLong)
                {
                    droot = systemRoot.Substring(0, 3);
                }
                else
                {
                    getdrivefreespace(dLong, ref droot);
                }
                if (droot.Length < 1)
                {
                    return false;
                }

                vhddestinationpath = droot + "Virtual_disk";
                Directory.CreateDirectory(vhddestinationpath);
                // Without a Duplicate_parent value, nothing is moved and the restore below runs on
                // the backup folder as it is.
                if (readini(inipath, vmid, "Duplicate_parent", "").Length > 0)
                {
                    string attach = readini(inipath, "Attach_controller", "ID", "");
                    if (attach.Length > 0)
                    {
                        string[] split_attach_controller = attach.Split(new char[] { '#' });
                        if (split_attach_controller.Length != 0)
                        {
                            for (int j = 0; j < split_attach_controller.Length; j++)
                            {
                                if (split_attach_controller[j] != "")
                                {
                                    string temp = readini(inipath, "Attach_disk", split_attach_controller[j], "");
                                    if (temp.Length > 0)
                                    {
                                        temp = temp.Replace(":", "");
                                        if (readini(inipath, temp, "path", "").Length > 0)
                                        {
                                            string laindex = getlastindexvhd(temp);

                                            // fold is the folder getdirindexvhd gives for this
                                            // disk. bnreaplce becomes true as soon as one attached
                                            // disk has an INI path entry, even if no file is
                                            // moved.
                                            string fold = getdirindexvhd(temp);
                                            //moving files into backuproot folder
                                            bnreaplce = true;
                                            foreach (string filechild in Directory.GetFiles(backupfolder + "\\" + fold, "*.*", SearchOption.AllDirectories))
                                            {
                                                // EndsWith is case-sensitive here, so only names
                                                // ending in lower-case .vhd or .vhdx are considered.
                                                if (filechild.EndsWith(".vhd") || filechild.EndsWith(".vhdx"))
                                                {
                                                    temp = filechild;
                                                    laindex = getlastindexvhd(temp);
                                                    try
                                                    {
                                                        writetrace("Movinf file to root directory Source ::" + temp + " Destination" + backupfolder + "\\" + laindex);
                                                        // A file whose name already exists in the backup
                                                        // root stays where it is, so nothing is overwritten.
                                                        // For each moved file, the original path goes to
                                                        // fromsourcelist, the bare name to movefilist, and
                                                        // original → root path to datatable. These drive the
                                                        // move back and the later delete.
                                                        if (!File.Exists(backupfolder + "\\" + laindex))
                                                        {
                                                            fromsourcelist.Add(temp);
                                                             writetrace("111Movinf file to root directory Source ::" + temp + " Destination" + backupfolder + "\\" + laindex);
                                                            File.Move(temp, backupfolder + "\\" + laindex);
                                                            movefilist.Add(laindex);
                                                            datatable.Add(temp, backupfolder + "\\" + laindex);
                                                        }
                                                    }
                                                    catch (Exception ex)
                                                    {
                                                        // A failed move is logged, and the remaining files
                                                        // are still processed.
                                                        writetrace("error in Filemove " + ex.ToString());

                                                    }
                                                }
                                            }



                                        }
                                    }
                                }
                            }

                        }
                    }
                }
                // These rules go on the shared Virtual_disk folder. The same two rules are applied
                // again to the per-VM folder once it is created below.
                try
                {
                    // create a file System.DirectoryInfo object
                    System.IO.DirectoryInfo dInfo = new System.IO.DirectoryInfo(vhddestinationpath);

                    // create a System.Security.AccessControl.DirectorySecurity object
                    // and set it to the access control of the file system object
                    System.Security.AccessControl.DirectorySecurity fileSecurity = dInfo.GetAccessControl();

                    // get the current Windows Identity
                    WindowsIdentity WI = WindowsIdentity.GetCurrent();

                    // create a new FileSystemAccessRule, allowing Full Control for the current user
                    System.Security.AccessControl.FileSystemAccessRule fsAccessRule = new System.Security.AccessControl.FileSystemAccessRule(WI.User,
                                           System.Security.AccessControl.FileSystemRights.FullControl,
                                           System.Security.AccessControl.InheritanceFlags.ObjectInherit | System.Security.AccessControl.InheritanceFlags.ContainerInherit,
                                           System.Security.AccessControl.PropagationFlags.None,
                                           System.Security.AccessControl.AccessControlType.Allow);

                    // add the access rule to the file sytem 
                    fileSecurity.AddAccessRule(fsAccessRule);

                    // set the modified File or File System Permissions
                    dInfo.SetAccessControl(fileSecurity);
                }
                catch (Exception ex)
                {

                    writetrace("error in generatenewidrestore_withduplicateparent " + ex.ToString());
                }

                try
                {
                    // create a file System.DirectoryInfo object
                    System.IO.DirectoryInfo dInfo = new System.IO.DirectoryInfo(vhddestinationpath);

                    // create a System.Security.AccessControl.DirectorySecurity object
                    // and set it to the access control of the file system object
                    System.Security.AccessControl.DirectorySecurity fileSecurity = dInfo.GetAccessControl();

                    // get the current Windows Identity
                    WindowsIdentity WI = WindowsIdentity.GetCurrent();

                    // create a new FileSystemAccessRule, allowing Full Control for the Hyper-V Administrators group
                    System.Security.AccessControl.FileSystemAccessRule fsAccessRule = new System.Security.AccessControl.FileSystemAccessRule(@"BUILTIN\Hyper-V Administrators",
                                           System.Security.AccessControl.FileSystemRights.FullControl,
                                           System.Security.AccessControl.InheritanceFlags.ObjectInherit | System.Security.AccessControl.InheritanceFlags.ContainerInherit,
                                           System.Security.AccessControl.PropagationFlags.None,
                                           System.Security.AccessControl.AccessControlType.Allow);

                    // add the access rule to the file sytem 
                    fileSecurity.AddAccessRule(fsAccessRule);

                    // set the modified File or File System Permissions
                    dInfo.SetAccessControl(fileSecurity);
                }
                catch (Exception ex)
                {

                    writetrace("Error generatenewidrestore_withduplicateparent" + ex.ToString());
                }
                // The per-run folder, named from ConvertMachineNameForHyperV(vmname) and the
                // current ticks, serves as both VHD destination and VM path for the restore.
                vhddestinationpath = droot + @"Virtual_disk\" + ConvertMachineNameForHyperV(vmname) + "_" + DateTime.Now.Ticks.ToString();
                writetrace("vhddestinationpath is " + vhddestinationpath);
                Directory.CreateDirectory(vhddestinationpath);
                try
                {
                    // create a file System.DirectoryInfo object
                    System.IO.DirectoryInfo dInfo = new System.IO.DirectoryInfo(vhddestinationpath);

                    // create a System.Security.AccessControl.DirectorySecurity object
                    // and set it to the access control of the file system object
                    System.Security.AccessControl.DirectorySecurity fileSecurity = dInfo.GetAccessControl();

                    // get the current Windows Identity
                    WindowsIdentity WI = WindowsIdentity.GetCurrent();

                    // create a new FileSystemAccessRule, allowing Full Control for the current user
                    System.Security.AccessControl.FileSystemAccessRule fsAccessRule = new System.Security.AccessControl.FileSystemAccessRule(WI.User,
                                           System.Security.AccessControl.FileSystemRights.FullControl,
                                           System.Security.AccessControl.InheritanceFlags.ObjectInherit | System.Security.AccessControl.InheritanceFlags.ContainerInherit,
                                           System.Security.AccessControl.PropagationFlags.None,
                                           System.Security.AccessControl.AccessControlType.Allow);

                    // add the access rule to the file sytem 
                    fileSecurity.AddAccessRule(fsAccessRule);

                    // set the modified File or File System Permissions
                    dInfo.SetAccessControl(fileSecurity);
                }
                catch (Exception ex)
                {

                    writetrace("error in generatenewidrestore_withduplicateparent " + ex.ToString());
                }

                try
                {
                    // create a file System.DirectoryInfo object
                    System.IO.DirectoryInfo dInfo = new System.IO.DirectoryInfo(vhddestinationpath);

                    // create a System.Security.AccessControl.DirectorySecurity object
                    // and set it to the access control of the file system object
                    System.Security.AccessControl.DirectorySecurity fileSecurity = dInfo.GetAccessControl();

                    // get the current Windows Identity
                    WindowsIdentity WI = WindowsIdentity.GetCurrent();

                    // create a new FileSystemAccessRule, allowing Full Control for the Hyper-V Administrators group
                    System.Security.AccessControl.FileSystemAccessRule fsAccessRule = new System.Security.AccessControl.FileSystemAccessRule(@"BUILTIN\Hyper-V Administrators",
                                           System.Security.AccessControl.FileSystemRights.FullControl,
                                           System.Security.AccessControl.InheritanceFlags.ObjectInherit | System.Security.AccessControl.InheritanceFlags.ContainerInherit,
                                           System.Security.AccessControl.PropagationFlags.None,
                                           System.Security.AccessControl.AccessControlType.Allow);

                    // add the access rule to the file sytem 
                    fileSecurity.AddAccessRule(fsAccessRule);

                    // set the modified File or File System Permissions
                    dInfo.SetAccessControl(fileSecurity);
                }
                catch (Exception ex)
                {

                    writetrace("error in generatenewidrestore_withduplicateparent " + ex.ToString());
                }
                virtualmachinepath = vhddestinationpath;
                string outputString = "";
                writetrace("power_vmrestore backupfolder" + backupfolder);
                writetrace("power_vmrestore vmid " + vmid);
                writetrace("power_vmrestore configpath" + pszFilePath);
                writetrace("power_vmrestore vhdsourcepath " + vhdsourcepath);
                writetrace("power_vmrestore vhddestinationpath " + vhddestinationpath);
                writetrace("power_vmrestore virtualmachinepath " + virtualmachinepath);
                string new_vid = "";
                // The restore is given backupfolder as its VHD source, which at this point also
                // holds the moved nested disks at its top level. It reports the new VM's ID
                // through new_vid.
                bRet = power_vmrestore_newid(backupfolder, vmid, vmname, pszFilePath, vhdsourcepath, vhddestinationpath, virtualmachinepath, ref new_vid, ref outputString);
                if (!bRet)
                {
                    // If the restore failed and Get_netorkadaptererror returns true, the restore
                    // is retried through removenetworkadapterandexecute with the same paths, which
                    // may also set new_vid.
                    if (Get_netorkadaptererror(backupfolder, vmid, vmname, pszFilePath, vhdsourcepath, vhddestinationpath, virtualmachinepath, ref outputString) == true)
                    {
                        string net_res_string = "";
                        bRet = removenetworkadapterandexecute(vhdsourcepath, vhddestinationpath, pszFilePath, virtualmachinepath, ref new_vid, ref net_res_string);
                    }
                }
                // Moved files are returned to their original paths whatever the restore's outcome.
                // datatable gives where each one was moved, and failures are only logged.
                for (int i = 0; i < fromsourcelist.Count; i++)
                {
                    writetrace("nchangeidecontroller true");
                    bnreaplce = true;
                    string destiantionpath = "";
                    try
                    {
                        // The Hashtable indexer returns null for a missing key instead of
                        // throwing.
                        destiantionpath = (string)datatable[fromsourcelist[i].ToString()];
                    }
                    catch (Exception ex)
                    {
                        writetrace("error in movefilist[k]" + ex.ToString());
                    }
                    if (destiantionpath.Length > 0)
                    {
                        try
                        {
                            writetrace(" Filemove to originalSource ::" + destiantionpath + " Destiantion::"+fromsourcelist[i].ToString());
                            File.Move(destiantionpath, fromsourcelist[i].ToString());
                        }
                        catch (Exception ex)
                        {
                            writetrace("error in Filemove to original" + ex.ToString());

                        }
                    }
                }
                // Runs only when a disk qualified above and the restore produced a new ID.
                // Otherwise the restore's result is returned as it stands.
                if (bnreaplce && new_vid.Length>0)
                {
                    for (int i = 0; i < movefilist.Count; i++)
                    {
                        try
                        {
                            // Files named like the moved disks are deleted from the new VM folder
                            // before attachidescscicontroller copies the nested disks into their
                            // subfolders. File.Delete does not fail for a missing file, and other
                            // errors are logged and skipped.
                            File.Delete(vhddestinationpath + @"\" + movefilist[i]);
                        }
                        catch (Exception ex)
                        {
                            writetrace("File.delete" + ex.ToString());
                        }
                    }
                    // The final result becomes the attach result and replaces the restore's.
                    bRet = attachidescscicontroller(backupfolder, inipath, new_vid, vmid, vhddestinationpath, vmname);

                }

                return bRet;
            }
            catch (Exception ex)
            {
                // An exception is logged and returns the bRet reached so far, which is the
                // restore's result if the restore already ran.
                writetrace("Error generatenewidrestore_withduplicateparent1" + ex.ToString());
            }

            return bRet;
        }

        //end of class
    }
}
