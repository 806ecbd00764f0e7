/*
 * Backs up and restores Hyper-V virtual machines. For backup, it checks whether the VM's
 * checkpoints allow a backup, copies the configuration, state and snapshot files into a backup
 * folder, and records their source paths, the VM settings and the VM list in an ini file through
 * readini and writeini. For restore, it copies disk files through an external helper and then
 * grants file permissions, or imports a VM with Import-VM in a PowerShell runspace. When
 * Compare-VM reports a given incompatibility, the restore can first disconnect a network adapter
 * and then import from the compatibility report. The copy methods add file sizes to the shared
 * backup_size field, and multi-value ini entries are joined with the ch_6 separator.
 */
namespace Hyperv
{
    using System;
    using System.IO;
    using System.Security.AccessControl;
    using System.Security.Principal;
    using System.Reflection;
    using System.Management;
    using System.Collections;
    using System.Collections.ObjectModel;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text.RegularExpressions;
    using System.Management.Automation.Runspaces;
    using System.Management.Automation;
    using System.Threading;
    using SysPath = System.IO.Path;

    public partial class vmbackup
    {
        /// <summary>
        /// Returns true when the VM has a checkpoint that blocks backup: a user or third-party
        /// snapshot, a recovery checkpoint not named with the BRIVEDOR_ prefix, or a BRIVEDOR_
        /// checkpoint that could not be deleted. Any exception is logged and the current result is
        /// returned.
        /// </summary>
        private static bool IsRecoveryCheckPointExist(string vmname, string vmid, bool deleteSnap = false)
        {
            bool snapexist = false;
            try
            {
                writetrace("Entered IsRecoveryCheckPointExist function");
                using (PowerShell powerShellInstance = PowerShell.Create())
                {
                    powerShellInstance.AddCommand("Get-VMSnapshot");
                    powerShellInstance.AddParameter("VMName", vmname);

                    Collection<PSObject> PSOutput = powerShellInstance.Invoke();

                    if (PSOutput.Count == 0)
                    {
                        writetrace("No snapshots found for the VM: " + vmname);
                        return snapexist;
                    }
                    else
                    {
                        writetrace(String.Format("PS::{0} snapshot(s) found for VM: {1}", PSOutput.Count, vmname));
                    }

                    // Walks the snapshots from the last one returned to the first. The first
                    // blocking checkpoint met in that order decides the result and ends the scan.
                    foreach (PSObject psObject in PSOutput.Reverse())
                    {

                        String rucvmid = Convert.ToString(psObject.Properties["VMId"].Value);
                        String snapshotname = Convert.ToString(psObject.Properties["Name"].Value);
                        String snapshottype = Convert.ToString(psObject.Properties["SnapshotType"].Value);
                        String snapshotid = Convert.ToString(psObject.Properties["Id"].Value);

                        // Only snapshots of this VM are examined, with the ids compared
                        // case-insensitively. Entries with an empty name are ignored.
                        if (vmid.ToLower().ToString() == rucvmid.ToLower().ToString() && snapshotname != "")
                        {
                            // Any snapshot whose type text does not contain "recovery" in any
                            // casing counts as a user or third-party snapshot and blocks the
                            // backup at once.
                            if (!snapshottype.ToLower().ToString().Contains("recovery"))
                            {
                                writetrace("User/ThirdParty Snapshot Encountered:: " + snapshotname);
                                snapexist = true;
                                return snapexist;
                            }
                            writetrace(" Recovery checkPoint name" + snapshotname);
                            String snapshotfolder = Convert.ToString(psObject.Properties["Path"].Value);
                            writetrace(" Recovery checkPoint Path " + snapshotfolder + "\\" + snapshotid);
                            // BRIVEDOR_ checkpoints are skipped when deleteSnap is false. When it
                            // is true they are deleted, and the first failed delete returns true
                            // right away.
                            if (snapshotname.StartsWith("BRIVEDOR_"))
                            {
                                if (!deleteSnap) continue;
                                writetrace("Deleting snapshot: "+snapshotname);
                                // The bool returned here is taken as deletion success. For
                                // example, two BRIVEDOR_ checkpoints that both delete leave
                                // snapexist false, and the method then returns false after the
                                // loop.
                                bool isdeleted = Delete_RestoreRecoveryPoint(snapshotname, vmid);
                                snapexist = !isdeleted;
                                if (!isdeleted)
                                    return snapexist;
                            }
                            else
                            {
                                writetrace("Third-party snapshot detected: " + snapshotname);
                                snapexist = true;
                                return snapexist;
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                writetrace("error in IsRecoveryCheckPointExist " + ex.ToString());
            }
            writetrace(String.Format("Returning IsRecoveryCheckPointExist with {0}", snapexist));
            return snapexist;
        }

        /// <summary>
        /// Copies each file in enmueratefolder whose path contains any entry of config into
        /// backupfolder\Snapshots and records the source paths under Source Config/SnapshotFiles.
        /// It returns false if a copy fails, cancellation is seen or anything else throws.
        /// </summary>
        private static bool Copyall_config(List<String> config, string enmueratefolder, string backupfolder, string inipath)
        {
            bool copysuccess = true;
            try
            {
                writetrace("Enetered Copyall_config");
                // The Snapshots subfolder must exist before File.Copy, because File.Copy does not
                // create missing directories.
                System.IO.Directory.CreateDirectory(backupfolder + "\\" + "Snapshots");
                string[] files = Directory.GetFiles(enmueratefolder);
                string configfiles = string.Empty;

                // Every config entry is matched against every file. A file that matches two
                // entries is therefore copied, sized and listed once per entry.
                for (Int32 x = 0; x < config.Count; x++)
                {
                    for (var Int32i = 0; Int32i < files.Length; Int32i++)
                    {

                        // The match is a case-insensitive substring test on the full path, so an
                        // entry can match folder text as well as the file name.
                        if ((files[Int32i].ToLower().Contains(config[x].ToLower().ToString()) == true))
                        {

                            // The file name is the text after the last backslash. Paths with no
                            // backslash, or with one only at position 0, are skipped.
                            int index = files[Int32i].LastIndexOf("\\");
                            if (index > 0)
                            {
                                bool breakloop = checkforcancel();
                                if(breakloop)
                                {
                                    writetrace("Checkforcancel returned true Copyall_config");
                                }
                                // The break leaves only the inner file loop. The outer loop goes
                                // on, so each later match checks cancellation again, and
                                // copysuccess stays false.
                                if (breakloop == true)
                                {
                                    copysuccess = false;
                                    break;
                                }
                                try
                                {
                                    System.IO.FileInfo f1 = new System.IO.FileInfo(files[Int32i]);
                                    // The size is added to the shared backup_size before the copy
                                    // runs, so a file whose copy then fails is still counted.
                                    backup_size += f1.Length;
                                    writetrace("Copying file  Copyall_config::" + files[Int32i] + " to" + backupfolder + "\\Snapshots\\" + (files[Int32i].Substring(index + 1)));
                                    File.Copy(files[Int32i], backupfolder + "\\" + "Snapshots\\" + (files[Int32i].Substring(index + 1)), true);

                                }
                                catch (Exception ex)
                                {
                                    writetrace("failes to copy file  Copyall_config::" + files[Int32i] + " to" + backupfolder + "\\Snapshots\\" + (files[Int32i].Substring(index + 1)));
                                    copysuccess = false;
                                }
                                // The path is listed whether or not its copy succeeded, with a
                                // leading separator. For example, matches A and B give ch_6 + A +
                                // ch_6 + B.
                                configfiles = configfiles + ch_6 + files[Int32i];
                            }
                        }
                    }
                }
                // This write also runs after a cancellation, with whatever paths were gathered up
                // to that point.
                writeini(inipath, "Source Config", "SnapshotFiles", configfiles);
            }
            catch (Exception ex)
            {
                writetrace("Error in Copyall_config" + ex.ToString());
                copysuccess = false;
            }
            return copysuccess;
        }

        /// <summary>
        /// Looks up the VM through WMI in the virtualization v2 namespace. It fills both ref values
        /// from the first related settings object whose ConfigurationFile contains "Virtual
        /// Machines", and leaves them unchanged when none does or when the lookup throws.
        /// </summary>
        public static  void getvmsetting_configpath(string vmname, ref string config_path, ref string Configuration_DataRoot)
        {
            try
            {
                writetrace("Entered getvmsetting_configpath");
                var scope = new ManagementScope(@"root\virtualization\v2");
                // exportsnapshot passes the VM id here, so WmiUtilities.GetVirtualMachine receives
                // whatever identifier the caller supplies.
                ManagementObject vm = WmiUtilities.GetVirtualMachine(vmname, scope);
                            foreach (var memory in vm.GetRelated("Msvm_VirtualSystemsettingData"))
                            {
                                string ConfigurationFile = (string)memory["ConfigurationFile"];
                                string ConfigurationDataRoot = (string)memory["ConfigurationDataRoot"];
                                // A settings object whose ConfigurationFile is null makes Contains
                                // throw. The catch below then logs it and leaves the ref values as
                                // they were.
                                if (ConfigurationFile.Contains("Virtual Machines"))
                                {
                                    config_path = ConfigurationFile;
                                    Configuration_DataRoot = ConfigurationDataRoot;
                                    writetrace("Entered getvmsetting_configpath Configuration_DataRoot::" + Configuration_DataRoot);
                                    break;
                                }
                                PropertyDataCollection propColl = memory.Properties;
                                List<string> entrylist = new List<string>();
                                List<string> valuelist = new List<string>();
                                Hashtable hastable = new Hashtable();
                                foreach (PropertyData prop in propColl)
                                {
                                    if (prop.Value != null)
                                    {
                                        hastable.Add(prop.Name, prop.Value);
                                    }
                                }
                            }
           }
            catch (Exception ex)
            {
                writetrace("Error getvmsetting_configpath" + ex.ToString());
            }
        }

		/// <summary>
		/// Copies the snapshot files first, then the VM configuration file, the VMRS file and an
		/// optional vmgs file. It records the copied paths in the ini and adds each size to
		/// backup_size. A missing config file or a failed VMRS copy sets the result to false but
		/// lets the remaining steps run, and a cancellation returns false before the configuration
		/// step.
		/// </summary>
		public bool exportsnapshot(string vm_name, string vmid, string backupfolder, string inipath, ref string snapshottype)
		{
            bool Status = true;
            try
            {
                writetrace("Entered exportsnapshot function");

                Directory.CreateDirectory(backupfolder + "\\" + "Virtual Machines");
                Directory.CreateDirectory(backupfolder + "\\" + "Snapshots");

                string foldername = "";
                string filename = "";


                // Exportsnapshot_config returns the names to match. Its filename output is the
                // folder whose files Copyall_config enumerates, and snapshottype is passed back to
                // this method's caller.
                List<string> configs = Exportsnapshot_config(vm_name, vmid, "", ref filename, ref foldername, ref snapshottype);
                if (configs.Count > 0)
                {
                    // When no names come back, no snapshot copy is attempted and Status stays
                    // true.
                    Status = Copyall_config(configs, filename, backupfolder, inipath);
                }
                // Cancellation is checked once here, after the snapshot copy, so a cancel during
                // the later file copies is not seen by this method.
                if (checkforcancel())
                {
                    writetrace("Checkforcancel returned true exportsnapshot");
                    return false;
                }

                string vmxfilename = "";
                string VmFolderPath = "";

                // ConfigurationFile is treated as relative to the data root. Each copy target
                // below is backupfolder + "\\" + that relative name, so a "Virtual Machines"
                // prefix lands in the folder created at the start.
                getvmsetting_configpath(vmid, ref vmxfilename, ref VmFolderPath);
                writeini(inipath, "Config", "ConfigurationFile", vmxfilename);

                // The state file names come from the config file name with its extension removed.
                // For example, "X.vmcx" gives "X.VMRS" and "X.vmgs". If the name has no dot, index
                // is -1, Substring throws, and the outer catch returns false.
                int index = vmxfilename.LastIndexOf(".");
                string filename_Lastindex = vmxfilename.Substring(0, index);
                string vscFile = filename_Lastindex + ".VMRS";
                string vmgsfile = filename_Lastindex + ".vmgs";

                string virtualmachinefiles = "";

                // The configuration file is required. When it is absent, Status becomes false, but
                // its path is still written to the ini list below.
                if (System.IO.File.Exists(VmFolderPath + "\\" + vmxfilename) == true)
                {
                    System.IO.FileInfo f1 = new System.IO.FileInfo(VmFolderPath + "\\" + vmxfilename);
                    backup_size += f1.Length;

                    writetrace("File copying " + VmFolderPath + "\\" + vmxfilename);
                    File.Copy(VmFolderPath + "\\" + vmxfilename, backupfolder + "\\" + vmxfilename, true);
                }
                else
                {
                    Status = false;
                }

                // The list starts with separators on both sides of the config path. The VMRS path
                // follows directly after the trailing separator.
                virtualmachinefiles = ch_6 + VmFolderPath + "\\" + vmxfilename + ch_6;
                try
                {
                    writetrace("File copying " + VmFolderPath + "\\" + vscFile);

                    System.IO.FileInfo f1 = new System.IO.FileInfo(VmFolderPath + "\\" + vscFile);
                    backup_size += f1.Length;
                    File.Copy(VmFolderPath + "\\" + vscFile, backupfolder + "\\" + vscFile, true);
                }
                catch (Exception ex)
                {
                    writetrace("File copying " + VmFolderPath + "\\" + vscFile + "error" + ex.ToString());
                    Status = false;
                }
                 // The VMRS path is appended even when its copy failed.
                 virtualmachinefiles = virtualmachinefiles + VmFolderPath + "\\" + vscFile;
                writetrace("File copying vmgs" + VmFolderPath + "\\" + vmgsfile);
                // The vmgs file is optional, so its absence leaves Status unchanged. Its path is
                // listed only after a successful copy, while its size counts as soon as the file
                // exists.
                if (System.IO.File.Exists(VmFolderPath + "\\" + vmgsfile))
                {
                    System.IO.FileInfo f1 = new System.IO.FileInfo(VmFolderPath + "\\" + vmgsfile);
                    backup_size += f1.Length;
                    try
                    {
                        File.Copy(VmFolderPath + "\\" + vmgsfile, backupfolder + "\\" + vmgsfile, true);

                        virtualmachinefiles = virtualmachinefiles + ch_6 + VmFolderPath + "\\" + vmgsfile;
                    }
                    catch (Exception ex)
                    {
                        Status = false;
                    }
                }
                // For example, config C, state S and guest-state G give ch_6 + C + ch_6 + S + ch_6
                // + G.
                writeini(inipath, "Source Config", "VirtualMachineFiles", virtualmachinefiles);

            }
            catch (Exception ex)
            {
                writetrace("Error in exportsnapshot" + ex.ToString());
                Status = false;
            }
            return Status;
        }

        /// <summary>
        /// Writes every non-null property of the VM's settings data as a key in the Config section,
        /// with the value's ToString text. Failures for one property or for the whole lookup are
        /// swallowed, so the caller cannot tell whether anything was written.
        /// </summary>
        public void Write_vmsettings(string vmname, string vmid, string inipath)
		{
            try
            {
                try
                {

                    var scope = new ManagementScope(@"root\virtualization\v2");
                    ManagementObject vm = WmiUtilities.GetVirtualMachine(vmid, scope);
                    ManagementObject vmsettings = WmiUtilities.GetVirtualSystemSettingData(vm);
                    PropertyDataCollection propColl = vmsettings.Properties;

                    List<string> entrylist = new List<string>();
                    List<string> valuelist = new List<string>();
                    Hashtable hastable = new Hashtable();
                    foreach (PropertyData prop in propColl)
                    {
                        string name = prop.Name;
                        entrylist.Add(name);
                        try
                        {
                            // A property with a null value gets no ini key. The ToString call that
                            // follows throws for it, and the empty catch below absorbs that.
                            if (prop.Value != null)
                            {
                                hastable.Add(prop.Name, prop.Value.ToString());
                                writeini(inipath, "Config", prop.Name, prop.Value.ToString());
                            }
                            valuelist.Add(prop.Value.ToString());
                        }
                        catch (Exception ex)
                        {
                        }
                    }
                }
                catch (Exception ex)
                {
                }

            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Adds "vmname + ch_6 + vmid" to the backspace-separated Backup/VM list when that exact
        /// entry is not already present.
        /// </summary>
        public void write_vmlist(string vmname, string vmid, string inipath)
		{
            try
            {
                string keyvalue = readini(inipath, "Backup", "VM", "");
                // When the key is empty or missing, nothing is written, so this method only
                // extends a list that already has at least one entry.
                if (keyvalue.Length > 0)
                {
                    bool avail = false;
                    // The list is split on the backspace separator used between entries, so each
                    // element is a whole "name ch_6 id" entry.
                    string[] keys = keyvalue.Split('\b');
                    if (keys.Length >= 0)
                    {
                        for (int x = 0; x < keys.Length; x++)
                        {

                            // The comparison is exact and case-sensitive on both the name and the
                            // id.
                            if (keys[x] == vmname + ch_6 + vmid)
                            {
                                avail = true;
                            }
                        }
                        if (avail == false)
                        {
                            // For example, an existing "A" + ch_6 + "1" plus VM B with id 2
                            // becomes "A" + ch_6 + "1" + '\b' + "B" + ch_6 + "2".
                            keyvalue = keyvalue + ('\b') + vmname + ch_6 + vmid;
                            writeini(inipath, "Backup", "VM", keyvalue);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                writetrace("Error in write_vmlist" + ex.ToString());
            }
           
        }

        /// <summary>
        /// Returns true when WMI finds the VM, and passes its EnabledState back through the ref
        /// parameter.
        /// </summary>
        public bool checkvmid(string vmid, ref ushort enabledState)
        {
            bool status = false;
            try
            {
                ManagementScope scope = new ManagementScope("root\\virtualization\\v2");
                ManagementObject vm = null;
                vm = WmiUtilities.GetVirtualMachine(vmid, scope);

                if (vm != null)
                {
                    // Status is set before the unboxing cast. If reading EnabledState throws, the
                    // method still returns true and enabledState keeps the caller's value.
                    status = true;
                    enabledState = (UInt16)vm["EnabledState"];
                }
                else
                {
                    status = false;
                }
            }
            catch (Exception ex)
            {
                writetrace("Error in checkvmid" + ex.ToString());
            }
            return status;
        }

        /// <summary>
        /// Restores one file to destination. Configuration, guest-state and runtime-state files are
        /// copied directly, and other files go through the hypervdisk.exe helper. The destination
        /// is then granted full control for vmId, with a fixed SID used as a fallback. Only the
        /// helper's result decides the return value.
        /// </summary>
        public static bool write_File(string source, string destination, string vmId)
        {
            bool Status = true;
            // The extension test lowercases the path and does not require a dot before the
            // extension.
            if (source.ToLower().EndsWith("vmcx") || source.ToLower().EndsWith("vmgs") || source.ToLower().EndsWith("vmrs"))
            {
                Status = write_File_config(source, destination, vmId);
                return Status;
            }
            writetrace(" Write" + source);

            try
            {
                bool waitforxml = false;
                string result = "";

                waitforxml = true;

                string storepath = SysPath.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                // The result file sits next to the executing assembly. It is deleted before the
                // run so that text left by an earlier run cannot be read as this run's result.
                if (System.IO.File.Exists(storepath + "\\" + "hyperop.txt") == true)
                {
                    writetrace("Deleted file before copy" + storepath + "\\" + "hyperop.txt");
                    File.Delete(storepath + "\\" + "hyperop.txt");
                }
                // Both paths are wrapped in double quotes, so paths containing spaces reach the
                // helper as single arguments.
                string arg = "MyCopy " + "\"" + source + "\"" + " " + "\"" + destination + "\"";
                executeprocess_restore(storepath + "\\" + "hypervdisk.exe", arg);
                writetrace("Writefile " + arg);

                writetrace("Writefile " + arg);

                // The result file is read right after executeprocess_restore returns. If no file
                // exists, result stays empty and the method returns false.
                if (System.IO.File.Exists(storepath + "\\"+"hyperop.txt") == true)
                {
                    result = File.ReadAllText(storepath + "\\" + "hyperop.txt");
                }
                // The return value is false when "success" does not appear in the result text.
                if(result.ToString().ToLower().Contains("success"))
                {
                    writetrace("restore is Successfully completed for disk " + source);
                }
                else
                {
                    Status = false;
                }
                bool executestep2 = false;
                try
                {
                    if (waitforxml == true)
                    {
                        writetrace("enetered setacces permission ");
                        // A string identity in FileSystemAccessRule is treated as an account name.
                        // If vmId cannot be resolved to one, this block throws and the SID-based
                        // attempt below runs.
                        FileSecurity fSecurity = System.IO.File.GetAccessControl(destination);
                        fSecurity.AddAccessRule(new FileSystemAccessRule(vmId, FileSystemRights.FullControl, AccessControlType.Allow));
                        System.IO.File.SetAccessControl(destination, fSecurity);
                    }

                }
                catch (Exception ex4)
                {
                    executestep2 = true;
                    writetrace("Error in setacces" + ex4.ToString());
                }
                if (executestep2 == true)
                {
                    try
                    {
                        if (waitforxml == true)
                        {
                            writetrace("enetered setacces permission1 ");
                            FileSecurity fSecurity = System.IO.File.GetAccessControl(destination);
                            // The fallback grants full control to a fixed well-known SID. A
                            // failure here is only logged.
                            fSecurity.AddAccessRule(new FileSystemAccessRule(new SecurityIdentifier("S-1-5-83-0"), FileSystemRights.FullControl, AccessControlType.Allow));
                            System.IO.File.SetAccessControl(destination, fSecurity);
                        }

                    }
                    catch (Exception ex4)
                    {
                        writetrace("Error in setacces" + ex4.ToString());
                    }
                }

                // Permission failures never change Status, so only the helper's result decides the
                // return value. An exception outside the permission blocks returns false.
                return Status;
            }
            catch (Exception ex)
            {
                writetrace("Eroror write_File" + ex.ToString());
            }
            return false;
        }

        /// <summary>
        /// Copies the file, overwriting any existing one. It grants vmId full control only when the
        /// destination did not exist before the copy, and returns false only if the copy or
        /// something outside the permission step throws.
        /// </summary>
        public static bool write_File_config(string source, string destination, string vmId)
        {
            bool Status = true;

            try
            {
                bool waitforxml = false;

                // Existence is checked before the copy, because after the copy the file always
                // exists and the test would no longer show whether it is new.
                if (!System.IO.File.Exists(destination))
                {
                    waitforxml = true;
                }
                string storepath = SysPath.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                writetrace("Copying config file " + source + " :: to :: " + destination);
               
                System.IO.File.Copy(source, destination, true);

              
                try
                {
                    if (waitforxml == true)
                    {
                        FileSecurity fSecurity = System.IO.File.GetAccessControl(destination);
                        fSecurity.AddAccessRule(new FileSystemAccessRule(vmId, FileSystemRights.FullControl, AccessControlType.Allow));
                        System.IO.File.SetAccessControl(destination, fSecurity);
                    }

                }
                catch (Exception ex4)
                {
                    writetrace("Error in write_File_config" + ex4.ToString());
                }
               

                // A permission failure is logged, but the method still returns true.
                return Status;
            }
            catch (Exception ex)
            {
                writetrace("Eroror in write_File_config" + ex.ToString());
            }
            return false;
        }

        public long total_filesize_config(string backupfolder)
        {
            long file_size = 0;
            writetrace("Enetered total_filesize_config");
            try
            {
                string configdir = backupfolder + "\\configuration\\";
                string backfile_name = backupfolder + "\\" + "Hypervbackup.ini";
                // Path_dir holds the section names joined by ch_6. Each section's configfile key
                // holds that section's file names joined by ch_6.
                string keyvalue = readini(backfile_name, "Config_dir", "Path_dir", "");
                if (keyvalue.Length > 0 || keyvalue != null)
                {
                    string[] keys = keyvalue.Split(ch_6);
                    if (keys.Length >= 0)
                    {
                        for (int x = 0; x < keys.Length; x++)
                        {
                            string configfiles = readini(backfile_name, keys[x], "configfile", "");
                            if (configfiles.Length > 0 || configfiles == null)
                            {
                                string[] configs = configfiles.Split(ch_6);
                                for (int x1 = 0; x1 < configs.Length; x1++)
                                {
                                    if (configs[x1].Length > 0)
                                    {
                                        // For example, section "A" listing "x.vmcx" reads
                                        // backupfolder\configuration\A\x.vmcx, and adds its length
                                        // to the total.
                                        System.IO.FileInfo f1 = new System.IO.FileInfo(configdir + keys[x] + "\\" + configs[x1]);
                                        file_size = file_size + f1.Length;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                writetrace("Error total_filesize_config" + ex.ToString());
            }
            return file_size;
        }

        /// <summary>
        /// Sums the sizes of the files in the ch_6-separated Allvhds/list entry, each relative to
        /// backupfolder. Empty entries are skipped, and a missing file ends the sum early through
        /// the catch.
        /// </summary>
        public long total_filesize_vhd(string backupfolder)
        {
            long file_size = 0;
            try
            {
                writetrace("Enetred total_filesize_vhd");
                string backfile_name = backupfolder + "\\" + "Hypervbackup.ini";
                string keyvalue = readini(backfile_name, "Allvhds", "list", "");
                if (keyvalue.Length > 0 || keyvalue != null)
                {
                    string[] keys = keyvalue.Split(ch_6);
                    if (keys.Length >= 0)
                    {

                        for (int x = 0; x < keys.Length; x++)
                        {
                            if (keys[x].Length > 0)
                            {
                                // For example, the entries "d1.vhdx" and "d2.vhdx" with sizes 10
                                // and 20 give 30.
                                System.IO.FileInfo f1 = new System.IO.FileInfo(backupfolder + "\\" + keys[x]);
                                file_size = file_size + f1.Length;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                writetrace("Error total_filesize_vhd" + ex.ToString());
            }
            return file_size;
        }

		/// <summary>
		/// Imports a VM as a copy with a new id. While Import-VM runs, it writes an estimated
		/// progress value to a file. It returns true when the pipeline produces at least one
		/// object, and appends any error records to erroroutput without separators.
		/// </summary>
		public bool power_vmrestore(string backupfolder, string vmid, string vmanme, string path, string vhdsource, string vhddestination, string VirtualMachinePath, ref string erroroutput)
		{
            
            try
            {
                using (Runspace runspace = RunspaceFactory.CreateRunspace())
                {
                    runspace.Open();

                    try
                    {
                        RunspaceInvoke scriptInvoker = new RunspaceInvoke(runspace);
                        // A failure to change the execution policy is only logged, and the import
                        // still runs in this runspace.
                        scriptInvoker.Invoke(@"Set-ExecutionPolicy RemoteSigned");
                    }
                    catch (Exception ex)
                    {
                        writetrace("Exception in runspace scriptInvoker " + ex.ToString());
                    }
                    using (PowerShell PowerShellInstance1 = PowerShell.Create())
                    {
                        PowerShellInstance1.Runspace = runspace;
                        // -Copy together with -GenerateNewId copies the files to the given
                        // destinations and gives the imported VM a new id, so it can coexist with
                        // the source VM.
                        PowerShellInstance1.AddCommand("Import-VM");
                        PowerShellInstance1.AddParameter("Path", path);
                        PowerShellInstance1.AddParameter("Copy");
                        PowerShellInstance1.AddParameter("GenerateNewId");
                        PowerShellInstance1.AddParameter("VhdSourcePath", vhdsource);
                        PowerShellInstance1.AddParameter("vhddestination", vhddestination);
                        PowerShellInstance1.AddParameter("VirtualMachinePath", VirtualMachinePath);

                        PSDataCollection<PSObject> outputCollection = new PSDataCollection<PSObject>();
                        PowerShellInstance1.Streams.Error.Clear();
                        PowerShellInstance1.Streams.Warning.Clear();
                        // BeginInvoke starts the import without blocking, which lets the loop
                        // below update the progress file while it runs.
                        IAsyncResult cancleresult = PowerShellInstance1.BeginInvoke<PSObject, PSObject>(null, outputCollection);
                        string RegKey_Location = get_iblocalpath();
                        long progressinc = 0;
                        long vhdsize = 0;
                        // The size estimate counts only top-level files that end in .vhdx or
                        // .avhdx, with case-sensitive matching. A missing vhdsource throws here,
                        // and the outer catch returns false.
                        DirectoryInfo Folder = new DirectoryInfo(vhdsource);
                        foreach (var file in Folder.GetFiles())
                        {
                            if (file.Name.EndsWith(".vhdx") || file.Name.EndsWith(".avhdx"))
                            {
                                vhdsize += file.Length; //get backupfile total size
                            }
                        }

                        writetrace("Waiting for pipeline to finish...");
                        while (!cancleresult.IsCompleted)
                        {
                            writetrace("Waiting for pipeline to finish...");

                            try
                            {
                                // Progress is simulated: each 2-second tick adds 62914560 until
                                // the value reaches 78% of the disk size. For example,
                                // 1,000,000,000 bytes stops at the first value of at least
                                // 780,000,000, after 13 ticks at 817,889,280.
                                if (progressinc < vhdsize * 0.78)
                                {
                                    progressinc += 62914560;
                                    // The file is overwritten on each tick and holds only the
                                    // latest value. Write errors are ignored so that progress
                                    // reporting cannot stop the wait.
                                    StreamWriter sw_0 = new System.IO.StreamWriter(RegKey_Location + "\\" + "IBCOMMON\\HypervProgress.txt", false);
                                    if (sw_0 != null)
                                    {
                                        sw_0.WriteLine(progressinc);
                                        sw_0.Close();
                                    }
                                }
                            }

                            catch (Exception ex)
                            {

                            }
                            
                            Thread.Sleep(2000);

                        }
                        writetrace("completed  pipeline finish...");
                        // Error records are gathered only after the pipeline has completed, so the
                        // list is final at this point.
                        if (PowerShellInstance1.Streams.Error.Count > 0)
                        {
                            foreach (ErrorRecord errlog in PowerShellInstance1.Streams.Error)
                            {
                                writetrace("Error in power_restore" + errlog.ToString());

                                erroroutput = erroroutput + errlog.ToString();
                            }
                        }
                        bool status = false;
                        // Success means Import-VM returned an object. Its Name is only logged, and
                        // a missing Name property throws into the outer catch, which returns
                        // false.
                        foreach (PSObject outputItem in outputCollection)
                        {
                            String pname = (string)outputItem.Properties["Name"].Value;
                            writetrace("Success + " + pname);
                            status = true;
                            break;
                        }
                        return status;
                    }
                }
                
            }
            catch (Exception ex)
            {
                writetrace("Error in power_vmrestore " + ex.ToString());
            }
            return false;
        }

        /// <summary>
        /// Runs Import-VM with only the configuration path, which registers the VM in place with
        /// its existing id. It returns true when Import-VM outputs any object.
        /// </summary>
        public bool power_vmrestore_sameconfig(string path, ref string erroroutput)
        {

            try
            {
               
                writetrace("Enetered power_vmrestore_sameconfig"+path);
                using (Runspace runspace = RunspaceFactory.CreateRunspace())
                {
                    runspace.Open();

                    try
                    {
                        RunspaceInvoke scriptInvoker = new RunspaceInvoke(runspace);
                        scriptInvoker.Invoke(@"Set-ExecutionPolicy RemoteSigned");
                    }
                    catch (Exception ex)
                    {
                        writetrace("Exception in runspace scriptInvoker " + ex.ToString());
                    }
                    using (PowerShell PowerShellInstance1 = PowerShell.Create())
                    {
                        PowerShellInstance1.Runspace = runspace;
                        PowerShellInstance1.AddCommand("Import-VM");
                        PowerShellInstance1.AddParameter("Path", path);
                        



                        PSDataCollection<PSObject> outputCollection = new PSDataCollection<PSObject>();
                        PowerShellInstance1.Streams.Error.Clear();
                        PowerShellInstance1.Streams.Warning.Clear();
                        IAsyncResult cancleresult = PowerShellInstance1.BeginInvoke<PSObject, PSObject>(null, outputCollection);

                        writetrace("Waiting for pipeline to finish...");
                        // This method polls every second with no progress reporting and no time
                        // limit.
                        while (!cancleresult.IsCompleted)
                        {
                            Thread.Sleep(1000);
                        }
                        writetrace("completed  pipeline finish...");
                        if (PowerShellInstance1.Streams.Error.Count > 0)
                        {
                            foreach (ErrorRecord errlog in PowerShellInstance1.Streams.Error)
                            {
                                writetrace("Error in power_restore_sameconf" + errlog.ToString());
                                erroroutput = erroroutput + errlog.ToString();
                            }
                        }
                        bool status = false;
                        if (outputCollection != null)
                        {
                            if (outputCollection.Count >=0)
                            {
                                writetrace("OutputCollection size" + outputCollection.Count);
                            }
                            
                        }
                        // Only the first output object is looked at, and only its Name is logged.
                        foreach (PSObject outputItem in outputCollection)
                        {
                            String pname = (string)outputItem.Properties["Name"].Value;
                            writetrace("Success + " + pname);
                            status = true;
                            break;
                        }
                        return status;
                    }
                }

            }
            catch (Exception ex)
            {
                writetrace("Error in power_vmrestore_sameconfig " + ex.ToString());
            }
            return false;
        }

        /// <summary>
        /// Same import as power_vmrestore, with a copy and a new id but no progress file. It passes
        /// back the new VM id from the first output object through newid.
        /// </summary>
        public bool power_vmrestore_newid(string backupfolder, string vmid, string vmanme, string path, string vhdsource, string vhddestination, string VirtualMachinePath,ref string newid, ref string erroroutput)
        {

            try
            {
               
                writetrace("Entered power_vmrestore_newid");
                using (Runspace runspace = RunspaceFactory.CreateRunspace())
                {
                    runspace.Open();

                    try
                    {
                        RunspaceInvoke scriptInvoker = new RunspaceInvoke(runspace);
                        scriptInvoker.Invoke(@"Set-ExecutionPolicy RemoteSigned");
                    }
                    catch (Exception ex)
                    {
                        writetrace("Exception in runspace scriptInvoker " + ex.ToString());
                    }
                    using (PowerShell PowerShellInstance1 = PowerShell.Create())
                    {
                        PowerShellInstance1.Runspace = runspace;
                        PowerShellInstance1.AddCommand("Import-VM");
                        PowerShellInstance1.AddParameter("Path", path);
                        PowerShellInstance1.AddParameter("Copy");
                        PowerShellInstance1.AddParameter("GenerateNewId");
                        PowerShellInstance1.AddParameter("VhdSourcePath", vhdsource);
                        PowerShellInstance1.AddParameter("vhddestination", vhddestination);
                        PowerShellInstance1.AddParameter("VirtualMachinePath", VirtualMachinePath);



                        PSDataCollection<PSObject> outputCollection = new PSDataCollection<PSObject>();
                        PowerShellInstance1.Streams.Error.Clear();
                        PowerShellInstance1.Streams.Warning.Clear();
                        // The loop polls every second until the import pipeline finishes, with no
                        // time limit.
                        IAsyncResult cancleresult = PowerShellInstance1.BeginInvoke<PSObject, PSObject>(null, outputCollection);

                        writetrace("Waiting for pipeline to finish...");
                        while (!cancleresult.IsCompleted)
                        {
                            Thread.Sleep(1000);
                        }
                        writetrace("Completed for pipeline finish");
                        if (PowerShellInstance1.Streams.Error.Count > 0)
                        {
                            foreach (ErrorRecord errlog in PowerShellInstance1.Streams.Error)
                            {
                                writetrace("Error in power_restore_newid" + errlog.ToString());
                                erroroutput = erroroutput + errlog.ToString();
                            }
                        }

                        writetrace("erroroutput power_vmrestore_newid ::"+erroroutput);
                        bool status = false;
                        foreach (PSObject outputItem in outputCollection)
                        {
                            String pname = (string)outputItem.Properties["VMName"].Value;
                            // VMId is unboxed as a Guid, so a different runtime type throws into
                            // the outer catch, which returns false. ToString gives the hyphenated
                            // lowercase form, for example "0f8fad5b-d9cb-469f-a165-70867728950e".
                            Guid pid = (Guid)outputItem.Properties["VMId"].Value;
                            newid = pid.ToString();
                            writetrace("Success + " + pname);
                            status = true;
                            break;
                        }
                        return status;
                    }
                }

            }
            catch (Exception ex)
            {
                writetrace("Error in power_vmrestore " + ex.ToString());
            }
            return false;
        }
        /// <summary>
        /// Runs Compare-VM and logs when an incompatibility property has the value 33012. The
        /// result is true only when that value is found.
        /// </summary>
        public bool Get_netorkadaptererror(string backupfolder, string vmid, string vmanme, string path, string vhdsource, string vhddestination, string VirtualMachinePath,ref string error)
        {
           bool  Networkerror = false;

            try
            {
                writetrace("Entered Get_netorkadaptererror ");
                using (Runspace runspace = RunspaceFactory.CreateRunspace())
                {
                    runspace.Open();

                    try
                    {
                        RunspaceInvoke scriptInvoker = new RunspaceInvoke(runspace);
                        scriptInvoker.Invoke(@"Set-ExecutionPolicy RemoteSigned");
                    }
                    catch (Exception ex)
                    {
                        writetrace("Exception in runspace scriptInvoker " + ex.ToString());
                    }
                    using (PowerShell PowerShellInstance1 = PowerShell.Create())
                    {
                        PowerShellInstance1.Runspace = runspace;
                        // Compare-VM gets the same paths as the import but no -GenerateNewId. It
                        // only reports incompatibilities and does not import the VM.
                        PowerShellInstance1.AddCommand("compare-VM");
                        PowerShellInstance1.AddParameter("Path", path);
                        PowerShellInstance1.AddParameter("Copy");
                        PowerShellInstance1.AddParameter("VhdSourcePath", vhdsource);
                        PowerShellInstance1.AddParameter("vhddestination", vhddestination);
                        PowerShellInstance1.AddParameter("VirtualMachinePath", VirtualMachinePath);



                        PSDataCollection<PSObject> outputCollection = new PSDataCollection<PSObject>();
                        PowerShellInstance1.Streams.Error.Clear();
                        PowerShellInstance1.Streams.Warning.Clear();
                        IAsyncResult cancleresult = PowerShellInstance1.BeginInvoke<PSObject, PSObject>(null, outputCollection);

                        while (!cancleresult.IsCompleted)
                        {
                            Thread.Sleep(1000);
                        }
                        // Error records from Compare-VM go only to the console. They are not
                        // traced and they do not reach the caller.
                        if (PowerShellInstance1.Streams.Error.Count > 0)
                        {
                            foreach (ErrorRecord errlog in PowerShellInstance1.Streams.Error)
                            {
                                System.Console.WriteLine(errlog.ToString() + " -> error");
                             
                            }
                        }

                        string errordetails = "";
                        foreach (PSObject outputItem in outputCollection)
                        {

                            // Each output report has an Incompatibilities array. A null value
                            // throws in the loop below and ends the scan through the catch.
                            var errors = (object[])outputItem.Properties["Incompatibilities"].Value;

                            foreach (var temperror in errors)
                            {
                                // Reflection reads every public property of each incompatibility
                                // object, and any property whose value text equals "33012" sets
                                // the flag. A null property value throws at ToString.
                                PropertyInfo[] properties = temperror.GetType().GetProperties();
                                foreach(var property in properties)
                                {
                                    string name = (string)property.Name;
                                    object value = property.GetValue(temperror, null);
                                    if(value.ToString()=="33012")
                                    {
                                        writetrace("found network adapter error");
                                        Networkerror = true;
                                    }
                                    // The error parameter is overwritten for each property, so it
                                    // ends up holding only the last "Name::Value" pair read.
                                    error = name + "::" + value.ToString() + "\\n";
                                    errordetails = errordetails + error;
                                }
                            }
                        }

                    }
                }

            }
            catch(Exception ex)
            {
                writetrace("Entered Get_netorkadaptererror function error" + ex.ToString());
            }
         return Networkerror;
        }

        /// <summary>
        /// Makes a value safe inside a PowerShell single-quoted string by doubling each single
        /// quote, and turns null into an empty string. For example, C:\VM's\x becomes C:\VM''s\x.
        /// </summary>
        private static string escapepsquote(string value)
        {
            if (value == null)
            {
                return "";
            }
            return value.Replace("'", "''");
        }

        /// <summary>
        /// Runs one script that builds a Compare-VM report, disconnects the network adapter taken
        /// from the first incompatibility, and imports the VM from the adjusted report. It returns
        /// true with the new VM id from the first output object.
        /// </summary>
        public bool removenetworkadapterandexecute(string vhdsource, string vhddestination, string vmcxpath, string vmmachinepath,ref string newid, ref string erroroutput)
        {

            try
            {

                writetrace("Entered removenetworkadapterandexecute ");
                using (Runspace runspace = RunspaceFactory.CreateRunspace())
                {
                    runspace.Open();

                    try
                    {
                        RunspaceInvoke scriptInvoker = new RunspaceInvoke(runspace);
                        scriptInvoker.Invoke(@"Set-ExecutionPolicy RemoteSigned");
                    }
                    catch (Exception ex)
                    {
                        writetrace("Exception in runspace scriptInvoker " + ex.ToString());
                    }
                    string script = "";
                    using (PowerShell PowerShellInstance1 = PowerShell.Create())
                    {
                        PowerShellInstance1.Runspace = runspace;

                        // Every path is put in single quotes after escaping, so spaces and
                        // apostrophes in paths do not break the script text.
                        script = "$result=compare-vm " + "'" + escapepsquote(vmcxpath) + "' -copy -VhdSourcePath " + "'" + escapepsquote(vhdsource) + "' -vhddestination " + "'" + escapepsquote(vhddestination) + "' -VirtualMachinePath " + "'" + escapepsquote(vmmachinepath) + "';";
                        // Only the first incompatibility's Source is piped to
                        // Disconnect-VMNetworkAdapter, so any further incompatibilities reach the
                        // import unchanged.
                        script = script + @" $result.Incompatibilities[0].Source | Disconnect-VMNetworkAdapter ;";
                        // Import-VM -CompatibilityReport imports with the report as modified by
                        // the previous statement, so the disconnected adapter is applied during
                        // the import.
                        script= script + "import-vm -CompatibilityReport $result";
                       
                        PowerShellInstance1.AddScript(script);
                        writetrace("Entered removenetworkadapterandexecute " + script);

                        PSDataCollection<PSObject> outputCollection = new PSDataCollection<PSObject>();
                        PowerShellInstance1.Streams.Error.Clear();
                        PowerShellInstance1.Streams.Warning.Clear();
                        IAsyncResult cancleresult = PowerShellInstance1.BeginInvoke<PSObject, PSObject>(null, outputCollection);

                        while (!cancleresult.IsCompleted)
                        {
                            writetrace("waiting to finish");
                            Thread.Sleep(1000);
                        }
                        // Error records are printed to the console and also appended to
                        // erroroutput, each with a leading "::".
                        if (PowerShellInstance1.Streams.Error.Count > 0)
                        {
                            foreach (ErrorRecord errlog in PowerShellInstance1.Streams.Error)
                            {
                                System.Console.WriteLine(errlog.ToString() + " -> error");
                                erroroutput = erroroutput + "::" + errlog.ToString();
                            }
                        }
                        writetrace("Completed output " + erroroutput);

                        // The method returns on the first output object. With no output, control
                        // falls through to the return false at the end.
                        foreach (PSObject outputItem in outputCollection)
                        {

                            String vmname = (string)outputItem.Properties["VMName"].Value;
                            Guid vmId = (Guid)outputItem.Properties["VMId"].Value;
                            newid = vmId.ToString();
                            return true;
                           
                        }

                    }
                }

            }
            catch (Exception ex)
            {
                writetrace("Error in removenetworkadapter" + ex.ToString());
            }
            return false;
        }
        /// <summary>
        /// Sets driveletter to the root name, for example "C:\", of the first ready fixed drive
        /// with at least regquiredspace bytes free. The drives are checked in the order GetDrives
        /// returns them, and driveletter is left unchanged when none qualifies.
        /// </summary>
        public void getdrivefreespace(long regquiredspace, ref string driveletter)
        {
            try
            {
                writetrace("Entered in getdrivefreespace");
                foreach (DriveInfo drive in DriveInfo.GetDrives())
                {
                    try
                    {
                        // A drive that throws while being inspected is logged and skipped, and the
                        // search continues with the next drive.
                        if (drive.IsReady && drive.DriveType == DriveType.Fixed && drive.AvailableFreeSpace >= regquiredspace)
                        {
                            driveletter = drive.Name;
                            break;
                        }
                    }
                    catch (Exception ex)
                    {
                        writetrace("Error in getdrivefreespace1" + ex.ToString());
                    }
            
                }
            }
            catch (Exception ex)
            {
                writetrace("Error in getdrivefreespace" + ex.ToString());
            }
        }

        /// <summary>
        /// Adds vhd to the ch_6-separated Backupvhd list in the VM's own ini section. The add is
        /// skipped when the same path is already listed, compared without regard to case.
        /// </summary>
        public void writebackupvhd(string vhd, string vmid, string inipath)
        {
            try
            {
                string entrykeys = readini(inipath, vmid, "Backupvhd", "");
                if (entrykeys.Length > 0)
                {
                    // ch_6.ToString() is given to Regex.Split as a regular expression pattern, not
                    // as a plain character.
                    string[] entries = System.Text.RegularExpressions.Regex.Split(entrykeys, ch_6.ToString());
                    if (entries.Length > 0)
                    {
                        bool entryLoc = false;
                        for (int x = 0; x < entries.Length; x++)
                        {
                            // Empty entries, such as the one before a leading separator, are
                            // ignored in the duplicate check.
                            if (entries[x] != "")
                            {
                                if (entries[x].ToLower().ToString() == vhd.ToLower().ToString())
                                {
                                    entryLoc = true;
                                }
                            }
                        }
                        if (entryLoc == false)
                        {
                            // For example, the list "a.vhdx" plus "B.vhdx" becomes "a.vhdx" + ch_6
                            // + "B.vhdx". Adding "A.VHDX" to that list changes nothing.
                            writeini(inipath, vmid, "Backupvhd", entrykeys + ch_6 + vhd);
                        }
                    }
                }
                else
                {
                    // The first entry is written without a leading separator.
                    writeini(inipath, vmid, "Backupvhd", vhd);
                }
            }
            catch (Exception ex)
            {
                writetrace("error in writebackupvhd " + ex.ToString());
            }
        }
    }
}
