/*
 * Estimates how much backup space a list of Hyper-V machines needs, adds it to a running total,
 * and saves that total to a text file. For each machine entry it reads a name and an id, builds
 * the machine's backup folder, and gathers the machine's disks into a table. It then asks
 * getFull_IncStatus whether the next run is full or incremental. A full run adds the whole disk
 * set size, while an incremental run adds only the set size minus what the folder already holds.
 * The static backup_size_disk field is cleared before each getbackupsetsize call and read after
 * it.
 */
using System;
using System.Collections;
using System.Management;    //Requires a reference to the .Net management assembly.
using System.Management.Automation; //Requires a reference to the .Net Automation assembly.
using System.Management.Automation.Runspaces;
using ClassLibrary1;
using System.IO;
using System.Xml.Serialization;
using System.Collections.Generic;
namespace Hyperv
{
    public partial class vmbackup
    {
        /// <summary>
        /// The method adds onto the caller's totalMachinesSize rather than starting from zero, so
        /// pass zero to get a fresh estimate. A null or empty list adds nothing, but the total file
        /// is still written.
        /// </summary>
        public void GetBackupTotalSize(List<string> hypervMachines, String backupfolder, ref long totalMachinesSize)
        {
            try
            {
                if (hypervMachines != null && hypervMachines.Count > 0)
                {
                    foreach (string machine in hypervMachines)
                    {
                        String hypervmachinename = string.Empty; String vmid = string.Empty;
                        // Entries are fields separated by the \x08 character, with the name in
                        // field 0 and the id in field 2. With fewer than three fields both values
                        // stay empty, and the folder path is still built from them.
                        string[] machine_name_vmid_list = machine.Split('\x08');
                        if (machine_name_vmid_list.Length >= 3)
                        {
                            hypervmachinename = machine_name_vmid_list[0];
                            vmid = machine_name_vmid_list[2];
                        }
                        writetrace("Entered GetBackupTotalSize for vmname " + hypervmachinename);
                        writetrace("Entered GetBackupTotalSize for vmid " + vmid);

                        string machinefolderpath = string.Format(@"{0}\{1}_{2}\", backupfolder, ConvertMachineNameForHyperV(hypervmachinename), vmid);
                        writetrace("Machinepath after validation is " + machinefolderpath);

                        string hyperviniPath = machinefolderpath;
                        if (hyperviniPath.EndsWith("\\"))
                        {
                            hyperviniPath = hyperviniPath.TrimEnd('\\');
                        }
                        int last_index = hyperviniPath.LastIndexOf('\\');
                        if (last_index > 0)
                        {
                            hyperviniPath = hyperviniPath.Substring(0, last_index - 1);
                            hyperviniPath = hyperviniPath + "\\IDHypervsummary.ini";
                        }

                        List<string> vmdisks = new List<string>();
                        String jobStartTime = "";
                        String nexttype = "";
                        String lastbackuptype = "";
                        String newmachinefolderpath = machinefolderpath;
                        System.Collections.Hashtable discollection = new System.Collections.Hashtable();
                        System.Collections.Hashtable vmnames = new System.Collections.Hashtable();
                        System.Collections.Hashtable vmnamesid = new System.Collections.Hashtable();
                        String inifilepath1 = newmachinefolderpath + "\\Hypervbackup.ini";
                        // The flag is static, so it is reset for each machine to keep the previous
                        // machine's value out of the disk lookups below.
                        ndisknot_found = false;
                        // This lookup and the one below both add into the same table by reference,
                        // so disks found by either end up in one collection.
                        GetVMMachinesvhdrecursive(hypervmachinename, vmid, ref discollection);
                        writetrace(string.Format("discollection count1 : {0}", discollection.Count));
                        GetVMMachines_Path(@"\root\virtualization\v2", vmid, ref discollection);
                        if (!Directory.Exists(newmachinefolderpath))
                        {
                            Directory.CreateDirectory(newmachinefolderpath);
                        }
                        // Machine set up for backup.
                        System.Collections.Hashtable tempdictionarylist = new System.Collections.Hashtable();
                        // getFull_IncStatus receives this copy, so adding or removing entries in
                        // it leaves discollection unchanged.
                        tempdictionarylist = (System.Collections.Hashtable)discollection.Clone();
                        writetrace(string.Format("discollection count2 : {0}", tempdictionarylist.Count));
                        getFull_IncStatus(hypervmachinename, vmid, inifilepath1, vmid, ref jobStartTime, ref nexttype, tempdictionarylist, newmachinefolderpath, ref lastbackuptype);
                        // getFull_IncStatus reports the backup kind through jobStartTime. Any
                        // value other than the two markers adds nothing for this machine.
                        if (jobStartTime == "FULLBACKUP")
                        {
                            // The field is cleared first so that the value read after
                            // getbackupsetsize comes from this machine's disks and not from an
                            // earlier machine's.
                            backup_size_disk = 0;
                            getbackupsetsize(tempdictionarylist);
                            totalMachinesSize += backup_size_disk;
                        }
                        else
                        {
                            long totalbackupfoldersz = 0;
                            if (jobStartTime == "INCBACKUP")
                            {
                                backup_size_disk = 0;
                                getbackupsetsize(tempdictionarylist);

                                try
                                {
                                    writetrace(@"calculating backupfolder directory size");
                                    DirectoryInfo dInfo = new DirectoryInfo(machinefolderpath);
                                    totalbackupfoldersz = total_filesize_vhd(machinefolderpath);
                                }
                                catch (Exception exe)
                                {
                                    writetrace(@"Error in directory dInfo" + exe.ToString());
                                    // Returning here skips the remaining machines and also the
                                    // total-size file write below.
                                    return;
                                }

                                writetrace(@"Total backupset folder size " + Convert.ToString(totalbackupfoldersz));

                                long requiredspaceinbackup = 0;
                                try
                                {
                                    // Example: a 50 GB disk set with 30 GB already in the folder
                                    // adds 20 GB. If the folder holds more than the set, the
                                    // result is negative and lowers the total.
                                    requiredspaceinbackup = backup_size_disk - totalbackupfoldersz;
                                    totalMachinesSize += requiredspaceinbackup;
                                    writetrace(@"requiredspace in INCbackup" + Convert.ToString(requiredspaceinbackup));
                                }
                                catch (Exception exe)
                                {
                                    writetrace(@"error in requiredspace" + exe.ToString());
                                }
                            }
                        }
                        writetrace("calculate size : " + totalMachinesSize.ToString());
                    }
                }
                // The file holds the total as decimal text and is overwritten on each call.
                string dwritepath = get_iblocalpath() + @"\IBCOMMON\HypervTotalSize.txt";
                File.WriteAllText(dwritepath, totalMachinesSize.ToString());
            }
            catch (Exception ex)
            {
                // Errors are only logged. The caller keeps whatever was already added to the
                // total, and the file may not have been written.
                writetrace("Error in TotalSize function" + ex.ToString());
            }
        }
        /// <summary>
        /// These static fields are shared by all vmbackup instances and by every call.
        /// </summary>
        public static char ch_6 = '\x06';
        public static string iblocalpath = "";
        public static long backup_size = 0;
        public static long backup_size_disk = 0;
        public static bool ndisknot_found = false;
    }
}
