// More of vmbackup: the INI, trace, path, size and process helpers, the full/incremental decision, and the Hyper-V host
// queries (disk chains, checkpoints, reference points, drives) the backup and restore jobs call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Management;
using System.Management.Automation;
using System.Threading;
using ClassLibrary1;
using IDComponent.Utility;

namespace Hyperv
{
    public partial class vmbackup
    {
        /// <summary>The term file of the running job, as the service hands it to advanced backups: "3" in it cancels the job.</summary>
        public static string termfile = "";

        public static void writetrace(string message)
        {
            new Util(null, null).Write_Trace("Hyperv: " + message);
        }

        public static void writeini(string inipath, string section, string key, string value)
        {
            new Util(null, null).WriteUserProfile("", inipath, section, key, value);
        }

        public static string readini(string inipath, string section, string key, string def)
        {
            string value = "";
            // An empty value counts as missing. When the read fails or yields "", def comes back,
            // so callers cannot tell a key stored empty from an absent one.
            return new Util(null, null).ReadUserProfile("", inipath, section, key, ref value) && value.Length > 0 ? value : def;
        }

        public static bool checkforcancel()
        {
            try
            {
                // Cancel is requested only when termfile is set, the file exists and its text,
                // after trimming NUL, space, CR and LF, is exactly "3". So "3\r\n" counts but "30"
                // does not. A read error, such as the file being held by its writer, is traced and
                // treated as no cancel, and the caller's next poll tries again.
                return termfile.Length > 0 && File.Exists(termfile) && File.ReadAllText(termfile).Trim('\0', ' ', '\r', '\n') == "3";
            }
            catch (Exception ex)
            {
                writetrace("Error in checkforcancel " + ex.Message);
                return false;
            }
        }

        /// <summary>The data root (its IBCOMMON folder holds the progress files), without a trailing separator.</summary>
        public string get_iblocalpath()
        {
            // The local path is fetched once and cached in iblocalpath. The trailing separator is
            // stripped so callers can append "\\IBCOMMON\\" without doubling it. An empty result
            // is not cached, so the lookup repeats on the next call.
            if (iblocalpath.Length == 0)
            {
                iblocalpath = Util.GetLocalPath().TrimEnd('\\', '/');
            }
            return iblocalpath;
        }

        /// <summary>The file-name part of a path.</summary>
        public string getlastindexvhd(string path)
        {
            // With no separator LastIndexOfAny gives -1, and the +1 returns the whole string.
            // "D:\\vm\\a.vhdx" gives "a.vhdx", and a path ending in a separator gives "".
            return path.Substring(path.LastIndexOfAny(new char[] { '\\', '/' }) + 1);
        }

        /// <summary>The folder part of a path ("" when it has none).</summary>
        public string getdirindexvhd(string path)
        {
            int index = path.LastIndexOfAny(new char[] { '\\', '/' });
            // The test is index > 0, so a separator at position 0 also yields "". "C:\\a.vhdx"
            // gives "C:".
            return index > 0 ? path.Substring(0, index) : "";
        }

        /// <summary>True when both tables hold the same paths with the same values, ignoring case.</summary>
        public static bool comparehashtable(Hashtable first, Hashtable second)
        {
            // The second table's keys and values are lowercased into a dictionary, and the first
            // table is then checked against it. A null value passes through Convert.ToString as
            // "", so null and "" compare equal.
            if (first.Count != second.Count)
            {
                return false;
            }
            Dictionary<string, string> other = new Dictionary<string, string>();
            foreach (DictionaryEntry entry in second)
            {
                other[entry.Key.ToString().ToLower()] = Convert.ToString(entry.Value).ToLower();
            }
            foreach (DictionaryEntry entry in first)
            {
                string value;
                if (!other.TryGetValue(entry.Key.ToString().ToLower(), out value) || value != Convert.ToString(entry.Value).ToLower())
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>True when two differencing disks of the chains have the same file name (they would overwrite each other).</summary>
        public bool checking_for_childdup(Hashtable disks)
        {
            Hashtable names = new Hashtable();
            foreach (DictionaryEntry entry in disks)
            {
                // A value equal to its key marks a standalone disk with no differencing disks, so
                // there is nothing to check. Children are compared by file name only,
                // case-insensitively, so "C:\\a\\x.avhdx" and "D:\\b\\X.avhdx" collide. The first
                // clash returns true.
                if (entry.Key.ToString() == entry.Value.ToString())
                {
                    continue;
                }
                foreach (string child in entry.Value.ToString().Split(ch_6).Where(c => c.Length > 0))
                {
                    string name = getlastindexvhd(child).ToLower();
                    if (names.ContainsKey(name))
                    {
                        writetrace("Duplicate child disk name " + child);
                        return true;
                    }
                    names.Add(name, child);
                }
            }
            return false;
        }

        /// <summary>True when the full backup stored this disk under its full path (a parent of the same name was met).</summary>
        public bool checkforduplicatepath(string inipath, string vmid, string vhd)
        {
            // Duplicate_parent is a ch_6-separated list. Empty pieces left by trailing separators
            // are skipped, and the match is on the whole path, ignoring case.
            return readini(inipath, vmid, "Duplicate_parent", "").Split(ch_6).Any(p => p.Length > 0 && string.Equals(p, vhd, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Sets fullOrInc to "INCBACKUP" when the backup set in folder can take changed blocks: the last backup succeeded, its
        /// configuration and disks are all there, the disk chains are the ones recorded, and each disk in use has an RCT id.
        /// Otherwise "FULLBACKUP". backupType gets "Incremental" or "Full", laststatus the status of the last backup.
        /// </summary>
        public void getFull_IncStatus(string vmname, string vmid, string inipath, string vmid_section, ref string fullOrInc, ref string backupType, Hashtable disks, string folder, ref string laststatus)
        {
            // The full-backup defaults are set first, so an early mismatch or an exception leaves
            // a full backup. The checks below run in order, and the first one that fails names the
            // reason.
            fullOrInc = "FULLBACKUP";
            backupType = "Full";
            string reason = "";
            try
            {
                laststatus = readini(inipath, vmid_section, "status", "");
                // Each base disk path is followed by ch_6, in the hashtable's enumeration order.
                // The result is compared with the stored parent_disk through comparestring.
                string parents = string.Join("", disks.Keys.Cast<object>().Select(k => k.ToString() + ch_6));
                // The status must be exactly "success". Any other text, or an ini file that does
                // not exist, forces a full backup.
                if (!File.Exists(inipath) || laststatus != "success")
                {
                    reason = "no successful backup in the set";
                }
                else if (readini(inipath, "Exportstatus", "Status", "") != "true" || !check_for_virtualmachine(folder))
                {
                    reason = "configuration missing from the set";
                }
                else if (!comparestring(readini(inipath, vmid_section, "parent_disk", ""), parents))
                {
                    reason = "disks changed";
                }
                else if (readini(inipath, "Allvhds", "list", "").Split(ch_6).Any(v => v.Length > 0 && !File.Exists(folder + "\\" + v)))
                {
                    reason = "disk copy missing from the set";
                }
                else
                {
                    // The loop does not stop at a mismatch, so reason ends up naming the last
                    // failing disk. Any single failure still keeps the backup full.
                    foreach (DictionaryEntry entry in disks)
                    {
                        string chain = entry.Value.ToString();
                        // For a standalone disk the value is the key. Otherwise the top is the
                        // last non-empty piece, the attached disk, because chains are built
                        // base-first.
                        string top = chain == entry.Key.ToString() ? chain : chain.Split(ch_6).Last(c => c.Length > 0);
                        // Two key forms are used here. The chain is stored under the base path
                        // with backslashes turned to spaces: "D:\\vm\\a.vhdx" becomes "D: vm
                        // a.vhdx". The RCT id is stored under the top path with backslashes
                        // removed: "D:\\vm\\a_1.avhdx" becomes "D:vma_1.avhdx".
                        if (readini(inipath, vmid_section, entry.Key.ToString().Replace("\\", " "), "").ToLower() != chain.ToLower())
                        {
                            reason = "checkpoints changed for " + entry.Key;
                        }
                        else if (readini(inipath, vmid_section, top.Replace("\\", ""), "").Length == 0)
                        {
                            reason = "no change tracking id for " + top;
                        }
                    }
                }
                if (reason.Length == 0)
                {
                    fullOrInc = "INCBACKUP";
                    backupType = "Incremental";
                }
            }
            catch (Exception ex)
            {
                // An exception keeps the FULLBACKUP defaults, and its message is traced as the
                // reason.
                reason = ex.Message;
            }
            writetrace("getFull_IncStatus " + vmname + ": " + fullOrInc + " " + reason);
        }

        public void DeleteBackupsetfolder(string folder)
        {
            Util.DeleteBackupsetfolder(folder);
        }

        /// <summary>Adds the size of every disk of the chains to backup_size_disk.</summary>
        public void getbackupsetsize(Hashtable disks)
        {
            foreach (DictionaryEntry entry in disks)
            {
                // The sizes cover each base disk plus every piece of its chain. Distinct drops the
                // repeat when the value equals the key. The total is added onto whatever
                // backup_size_disk already holds. A disk that cannot be read is traced and left
                // out of the sum.
                foreach (string disk in new[] { entry.Key.ToString() }.Concat(entry.Value.ToString().Split(ch_6)).Where(d => d.Length > 0).Distinct())
                {
                    try
                    {
                        backup_size_disk += new FileInfo(disk).Length;
                    }
                    catch (Exception ex)
                    {
                        writetrace("Error in getbackupsetsize " + disk + " " + ex.Message);
                    }
                }
            }
        }

        public long FreeSpace(string uncpath)
        {
            return (long)Util.GetDriveFreeSpace(uncpath);
        }

        /// <summary>
        /// Records the exported configuration: [Config_dir] Path_dir lists the folders under configDir that hold files, and
        /// each folder's section lists its files in configfile.
        /// </summary>
        public void Write_Configfile(string configDir, string inipath)
        {
            List<string> dirs = new List<string>();
            try
            {
                // Only subfolders are enumerated, so files sitting directly in configDir are not
                // recorded. A folder with no files gets no section, but its subfolders are still
                // visited, because AllDirectories lists them too.
                foreach (string dir in Directory.GetDirectories(configDir, "*", SearchOption.AllDirectories))
                {
                    string files = string.Join(ch_6.ToString(), Directory.GetFiles(dir).Select(f => getlastindexvhd(f)));
                    if (files.Length > 0)
                    {
                        // The section name is the path relative to configDir, with backslashes.
                        // "E:\\cfg" and "E:\\cfg\\Virtual Machines" give "Virtual Machines".
                        string name = dir.Substring(configDir.Length).Trim('\\', '/').Replace('/', '\\');
                        dirs.Add(name);
                        writeini(inipath, name, "configfile", files);
                    }
                }
            }
            catch (Exception ex)
            {
                writetrace("Error in Write_Configfile " + ex.ToString());
            }
            // Path_dir is written even after an error, listing the folders recorded up to that
            // point.
            writeini(inipath, "Config_dir", "Path_dir", string.Join(ch_6.ToString(), dirs));
        }

        static long readlong(string file)
        {
            try
            {
                // A missing file, text that does not parse and a read error all give 0. A total of
                // 0 turns off percentage reporting in executeprocess.
                return File.Exists(file) ? Convert.ToInt64(File.ReadAllText(file).Trim()) : 0;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Runs hypervdisk.exe and waits, killing it on cancel. Meanwhile the percentage done (the VMs before, prevSize and the
        /// tool's progress against HypervTotalSize.txt) goes to HypervProgressPercentage.txt.
        /// </summary>
        public void executeprocess(string exe, string args, long prevSize)
        {
            writetrace("executeprocess " + exe + " " + args);
            string common = get_iblocalpath() + "\\IBCOMMON\\";
            // The total is read once, before the tool starts, so later changes to
            // HypervTotalSize.txt are not seen by this run.
            long total = readlong(common + "HypervTotalSize.txt");
            Process process = Process.Start(new ProcessStartInfo(exe, args) { UseShellExecute = false, CreateNoWindow = true });
            // The process is polled once a second until it exits. Cancel and progress are handled
            // only between polls.
            while (!process.WaitForExit(1000))
            {
                if (checkforcancel())
                {
                    writetrace("Checkforcancel returned true executeprocess");
                    // After a kill the loop keeps waiting for the exit. A failing Kill, for
                    // example because the process has already ended, is ignored.
                    try { process.Kill(); } catch (Exception) { }
                }
                else if (total > 0 && File.Exists(common + "HypervProgress.txt"))
                {
                    // The work done is the sum of three parts: the earlier VMs in
                    // HypervBackupSize.txt, prevSize, and the tool's progress. With 2 GB + 1 GB +
                    // 1 GB against a total of 8 GB, the file gets "50". Integer division
                    // truncates, so 4.9 of 8 GB writes "61".
                    long done = readlong(common + "HypervBackupSize.txt") + prevSize + readlong(common + "HypervProgress.txt");
                    File.WriteAllText(common + "HypervProgressPercentage.txt", ((done * 100) / total).ToString());
                }
            }
            // The exit code is only traced; callers learn nothing about failure from this method.
            writetrace("executeprocess exit code " + process.ExitCode);
        }

        public static void executeprocess_restore(string exe, string args)
        {
            writetrace("executeprocess_restore " + exe + " " + args);
            Process process = Process.Start(new ProcessStartInfo(exe, args) { UseShellExecute = false, CreateNoWindow = true });
            // Unlike executeprocess, this neither polls for cancel nor reports progress, and it
            // waits with no time limit.
            process.WaitForExit();
        }

        /// <summary>Runs a PowerShell script with parameters; null when it reported errors.</summary>
        static List<PSObject> runscript(string script, params string[] namesAndValues)
        {
            using (PowerShell powerShell = PowerShell.Create())
            {
                powerShell.AddScript(script);
                // Arguments come in name/value pairs, so an odd trailing item is ignored. "vmid",
                // id passes $vmid to the script's param block.
                for (int i = 0; i + 1 < namesAndValues.Length; i += 2)
                {
                    powerShell.AddParameter(namesAndValues[i], namesAndValues[i + 1]);
                }
                PSDataCollection<PSObject> output = new PSDataCollection<PSObject>();
                // The script runs asynchronously into output, and completion is polled every 100
                // ms.
                IAsyncResult result = powerShell.BeginInvoke<PSObject, PSObject>(null, output);
                while (!result.IsCompleted)
                {
                    Thread.Sleep(100);
                }
                foreach (ErrorRecord error in powerShell.Streams.Error)
                {
                    writetrace("PowerShell error: " + error.ToString());
                }
                // Any error record, including a non-terminating one, makes the whole result null
                // and discards partial output. Callers therefore read null as failure.
                return powerShell.Streams.Error.Count > 0 ? null : output.ToList();
            }
        }

        /// <summary>Get-VHD of a disk; null when the disk cannot be read.</summary>
        static PSObject getvhd(string path)
        {
            try
            {
                using (PowerShell powerShell = PowerShell.Create())
                {
                    powerShell.AddCommand("Get-VHD");
                    powerShell.AddParameter("Path", path);
                    Collection<PSObject> result = powerShell.Invoke();
                    // Only the first result is used. An empty result, or an exception such as a
                    // missing file or cmdlet, gives null.
                    return result.Count > 0 ? result[0] : null;
                }
            }
            catch (Exception ex)
            {
                writetrace("Get-VHD failed for " + path + " " + ex.Message);
                return null;
            }
        }

        /// <summary>The parent of a differencing disk, or "".</summary>
        public string GetVirtualHardDiskInfo_recursive(string path, string unused1, string unused2)
        {
            PSObject vhd = getvhd(path);
            // A base disk has no ParentPath, and Convert.ToString turns that null into "".
            return vhd == null ? "" : Convert.ToString(vhd.Properties["ParentPath"].Value);
        }

        public void GetVirtualHardDiskInfo_ForBackup(string vhd, ref string fullsize, ref string vhdtype)
        {
            PSObject info = getvhd(vhd);
            // For a disk that cannot be read, fullsize and vhdtype keep whatever the caller passed
            // in.
            if (info != null)
            {
                fullsize = Convert.ToString(info.Properties["Size"].Value);
                vhdtype = Convert.ToString(info.Properties["VhdType"].Value);
            }
        }

        public void GetVMMachinesvhdrecursive(string vmname, string vmid, ref Hashtable disks)
        {
            string parent = "";
            // The parent found during the walk is discarded; only the chains in disks are wanted
            // here.
            GetVMMachinesvhdrecursive_restore(vmname, vmid, ref disks, ref parent);
        }

        /// <summary>
        /// Adds one entry per base disk of the VM: the disk itself when it has no parent, else its differencing disks, base
        /// first, each followed by ch_6. parent gets a parent disk when there is one; a disk that cannot be read sets ndisknot_found.
        /// </summary>
        public static void GetVMMachinesvhdrecursive_restore(string vmname, string vmid, ref Hashtable disks, ref string parent)
        {
            Hashtable attached = new Hashtable();
            // The keys of attached are the disk paths attached to the VM.
            List_VM.GetVMMachines_Path(@"\root\virtualization\v2", vmid, ref attached);
            foreach (DictionaryEntry entry in attached)
            {
                string current = entry.Key.ToString();
                string chain = "";
                PSObject vhd;
                // The walk goes upward from each attached disk through ParentPath, prepending the
                // disk it leaves. Take c.avhdx with parent b.avhdx, whose parent is a.vhdx. The
                // first step gives chain "c.avhdx"+ch_6. The second gives
                // "b.avhdx"+ch_6+"c.avhdx"+ch_6 and stops at a.vhdx, which becomes the key. The
                // base itself is not part of its chain. parent is left holding the base of the
                // last chain that had one.
                while ((vhd = getvhd(current)) != null && Convert.ToString(vhd.Properties["ParentPath"].Value).Length > 0)
                {
                    chain = current + ch_6 + chain;
                    current = parent = Convert.ToString(vhd.Properties["ParentPath"].Value);
                }
                // A disk that cannot be read at any step of the walk drops that whole chain and
                // sets the static flag. Chains already added stay in disks.
                if (vhd == null)
                {
                    writetrace("Disk not found " + current + " of " + vmname);
                    ndisknot_found = true;
                    continue;
                }
                // Attached disks that share a base write to the same key, and the later chain
                // replaces the earlier.
                disks[current] = chain.Length == 0 ? current : chain;
            }
        }

        /// <summary>The disks attached to the VM; each one no chain of disks holds yet is added to disks as itself.</summary>
        public List<string> GetVMMachines_Path(string scope, string vmid, ref Hashtable disks)
        {
            Hashtable attached = new Hashtable();
            List_VM.GetVMMachines_Path(scope, vmid, ref attached);
            List<string> paths = attached.Keys.Cast<object>().Select(k => k.ToString()).ToList();
            foreach (string path in paths)
            {
                // A path counts as held when it matches, ignoring case, any key or any piece of
                // any chain. All attached paths are returned either way.
                bool held = disks.Cast<DictionaryEntry>().Any(e => string.Equals(e.Key.ToString(), path, StringComparison.OrdinalIgnoreCase)
                    || e.Value.ToString().Split(ch_6).Contains(path, StringComparer.OrdinalIgnoreCase));
                if (!held)
                {
                    disks[path] = path;
                }
            }
            return paths;
        }

        public void getvirtualmachinegeneration(string vmid, string vmname, string inipath)
        {
            try
            {
                ManagementObject settings = WmiUtilities.GetVirtualSystemSettingData(WmiUtilities.GetVirtualMachine(vmid, new ManagementScope(@"root\virtualization\v2")));
                string subtype = Convert.ToString(settings["VirtualSystemSubType"]);
                // Only the text after the last colon of VirtualSystemSubType is kept, such as the
                // trailing generation number. With no colon, the whole string is written. On an
                // exception this is traced and nothing is written.
                writeini(inipath, "VMDET", "Generation", subtype.Substring(subtype.LastIndexOf(':') + 1));
            }
            catch (Exception ex)
            {
                writetrace("Error in getvirtualmachinegeneration " + ex.ToString());
            }
        }

        /// <summary>Records each disk drive: [Attach_controller] ID lists "type,number,location" joined by '#', [Attach_disk] holds each one's disk.</summary>
        public void getvirtualharddiskdrive(string vmid, string vmname, string inipath)
        {
            // When the script reports an error, nothing is recorded and Attach_controller keeps
            // its old value.
            List<PSObject> drives = runscript("param($vmid) get-vm | Where-Object {$_.vmid -eq $vmid} | Get-VMHardDiskDrive", "vmid", vmid);
            if (drives == null)
            {
                return;
            }
            List<string> ids = new List<string>();
            foreach (PSObject drive in drives)
            {
                // The id reads like "SCSI,0,1". The same string is both the Attach_disk key and an
                // item of the '#'-joined list, which ties the two sections together.
                string id = drive.Properties["ControllerType"].Value + "," + drive.Properties["ControllerNumber"].Value + "," + drive.Properties["ControllerLocation"].Value;
                ids.Add(id);
                writeini(inipath, "Attach_disk", id, Convert.ToString(drive.Properties["Path"].Value));
            }
            writeini(inipath, "Attach_controller", "ID", string.Join("#", ids));
        }

        public string get_VmConfigurationVersion(string vmid, ref string error)
        {
            try
            {
                // On failure this returns "" and sets error. On success, error is left untouched.
                return Convert.ToString(WmiUtilities.GetVirtualSystemSettingData(WmiUtilities.GetVirtualMachine(vmid, new ManagementScope(@"root\virtualization\v2")))["Version"]);
            }
            catch (Exception ex)
            {
                error = ex.Message;
                return "";
            }
        }

        public ManagementObject GetServiceObject(ManagementScope scope, string serviceName)
        {
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, new ObjectQuery("SELECT * FROM " + serviceName)))
            {
                foreach (ManagementObject service in searcher.Get())
                {
                    // The first instance is returned, or null when the class has none. A null here
                    // makes the snapshot methods throw inside their own try blocks.
                    return service;
                }
            }
            return null;
        }

        /// <summary>Export setting data for the configuration only: no snapshots, runtime state or disks.</summary>
        public object GetConfigOnlyVirtualSystemExportSettingDataInstance(ManagementScope scope)
        {
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, new ObjectQuery("SELECT * FROM Msvm_VirtualSystemExportSettingData")))
            {
                foreach (ManagementObject settings in searcher.Get())
                {
                    // The changes are made only to the queried instance. They are returned as CIM
                    // DTD 2.0 text rather than saved.
                    settings["CopySnapshotConfiguration"] = 1;
                    settings["CopyVmRuntimeInformation"] = false;
                    settings["CopyVmStorage"] = false;
                    return settings.GetText(TextFormat.CimDtd20);
                }
            }
            return null;
        }

        /// <summary>Takes a recovery checkpoint of the VM named "BRIVEDOR_&lt;ticks&gt;" and returns its name.</summary>
        public void CreateSnapshot_list(string vmid, string inipath, ref string snapshotname)
        {
            try
            {
                ManagementScope scope = new ManagementScope(@"root\virtualization\v2");
                ManagementObject service = GetServiceObject(scope, "Msvm_VirtualSystemSnapshotService");
                ManagementBaseObject inParams = service.GetMethodParameters("CreateSnapshot");
                inParams["AffectedSystem"] = WmiUtilities.GetVirtualMachine(vmid, scope).Path.Path;
                inParams["SnapshotType"] = 32768;
                ManagementBaseObject outParams = service.InvokeMethod("CreateSnapshot", inParams, null);
                // The new checkpoint is renamed only when ValidateOutput accepts the output. The
                // tick count makes each call's name distinct. On failure or exception,
                // snapshotname keeps its incoming value.
                if (WmiUtilities.ValidateOutput(outParams, scope))
                {
                    ManagementObject snapshot = new ManagementObject((string)outParams["ResultingSnapshot"]);
                    snapshot["ElementName"] = "BRIVEDOR_" + DateTime.Now.Ticks;
                    // Put writes the new ElementName back before it is read into snapshotname.
                    snapshot.Put();
                    snapshotname = (string)snapshot["ElementName"];
                }
            }
            catch (Exception ex)
            {
                writetrace("Error in CreateSnapshot_list " + ex.ToString());
            }
        }

        /// <summary>Turns the named recovery checkpoint into a reference point and returns its RCT ids ("id:offset").</summary>
        public List<string> convert_referencepoint(string snapshotname, string vmid)
        {
            List<string> ids = new List<string>();
            try
            {
                ManagementScope scope = new ManagementScope(@"root\virtualization\v2");
                // The checkpoint is found by exact ElementName among the VM's related setting
                // data. If none matches, snapshot is null, the next use throws, and the catch
                // returns an empty list.
                ManagementObject snapshot = WmiUtilities.GetVirtualMachine(vmid, scope).GetRelated("Msvm_VirtualSystemSettingData").Cast<ManagementObject>()
                    .FirstOrDefault(s => Convert.ToString(s["ElementName"]) == snapshotname);
                ManagementObject service = GetServiceObject(scope, "Msvm_VirtualSystemSnapshotService");
                ManagementBaseObject inParams = service.GetMethodParameters("ConvertToReferencePoint");
                inParams["AffectedSnapshot"] = snapshot.Path.Path;
                ManagementBaseObject outParams = service.InvokeMethod("ConvertToReferencePoint", inParams, null);
                if (WmiUtilities.ValidateOutput(outParams, scope))
                {
                    // An empty list is the only sign of failure that callers get.
                    ids.AddRange((string[])new ManagementObject((string)outParams["ResultingReferencePoint"])["ResilientChangeTrackingIdentifiers"]);
                }
            }
            catch (Exception ex)
            {
                writetrace("Error in convert_referencepoint " + ex.ToString());
            }
            return ids;
        }

        public static bool Delete_RestoreRecoveryPoint(string snapshotname, string vmid)
        {
            // This returns true when the pipeline reports no error record through runscript.
            return runscript("param($vmid, $name) get-vm | Where-Object {$_.vmid -eq $vmid} | Get-VMSnapshot -Name $name | Remove-VMSnapshot", "vmid", vmid, "name", snapshotname) != null;
        }

        /// <summary>
        /// The ids of the VM's checkpoints (their configuration files carry them), the folder holding those files (file) and the
        /// checkpoints' root (folder); snapshottype is "Recovery" when one of them is a recovery checkpoint.
        /// </summary>
        public List<string> Exportsnapshot_config(string vmname, string vmid, string unused, ref string file, ref string folder, ref string snapshottype)
        {
            List<string> ids = new List<string>();
            // A null from runscript becomes an empty list, so a script error and a VM with no
            // checkpoints look alike, and the ref values stay untouched. Each checkpoint
            // overwrites folder and file, so both end up describing the last one listed.
            // snapshottype is only ever set to "Recovery", never reset here.
            foreach (PSObject snapshot in runscript("param($vmid) get-vm | Where-Object {$_.vmid -eq $vmid} | Get-VMSnapshot", "vmid", vmid) ?? new List<PSObject>())
            {
                ids.Add(Convert.ToString(snapshot.Properties["Id"].Value));
                folder = Convert.ToString(snapshot.Properties["Path"].Value);
                file = folder + "\\Snapshots\\";
                if (Convert.ToString(snapshot.Properties["SnapshotType"].Value).ToLower().Contains("recovery"))
                {
                    snapshottype = "Recovery";
                }
            }
            return ids;
        }
    }
}
