/*
 * Checks backed-up Hyper-V virtual machine data in three separate steps. One step scans a
 * child-to-parent disk map for repeated disk names. Another exports a VM's definition through the
 * Hyper-V WMI v2 management service. The last confirms that every configuration file listed in a
 * backup's Hypervbackup.ini is present on disk. The three methods do not call each other, but all
 * of them use ch_6 as the delimiter character and report errors through writetrace rather than
 * throwing.
 */
using System;
using System.IO;
using System.Security.Principal;
using System.Management;
using System.Collections;
using System.Management.Automation;
using System.Windows.Forms;


namespace Hyperv
{
    public partial class vmbackup
    {
        /// <summary>
        /// Returns true at the first entry whose name key from getlastindexvhd repeats an earlier
        /// key case-insensitively, but only if that entry's child and parent also differ after
        /// trimming. Hashtable enumeration order is unspecified, so which pair is examined as the
        /// repeat is not fixed.
        /// </summary>
        public bool checkforduplicateparent_child(Hashtable paresnt_disk)
        {
          bool isduplicate = false;
          try
            {
                // Holds each lowercased name key seen so far; only its keys matter, and it is used
                // solely for duplicate detection.
                Hashtable temp_table = new Hashtable();
                foreach (DictionaryEntry child_paraent in paresnt_disk)
                {
                    string child = child_paraent.Key.ToString();
                    string trimmed_child = "";
                    string trimmed_parent = ""; 
                    string parent = child_paraent.Value.ToString();
                    // ch_6 is trimmed from both ends only when the string ends with it; a string
                    // that only starts with ch_6 is compared unchanged.
                    if (child.EndsWith(ch_6.ToString()))
                    {
                        trimmed_child = child.TrimEnd(ch_6);
                        trimmed_child = trimmed_child.TrimStart(ch_6);

                    }
                    else
                    {
                        trimmed_child = child;
                    }
                    if (parent.EndsWith(ch_6.ToString()))
                    {
                        trimmed_parent = parent.TrimEnd(ch_6);
                        trimmed_parent = trimmed_parent.TrimStart(ch_6);

                    }
                    else
                    {
                        trimmed_parent = parent;
                    }
                    // The key is derived from the untrimmed child, while the equality check below
                    // uses the trimmed forms.
                    string lastindex = getlastindexvhd(child);

                    try
                    {
                        // Hashtable.Add throws ArgumentException when the key already exists, and
                        // that exception is the duplicate signal here.
                        temp_table.Add(lastindex.ToLower(), lastindex.ToLower());
                    }
                    catch (Exception) { isduplicate = true; }

                    // A repeated key is tolerated when child and parent match case-insensitively,
                    // and the flag is reset so the scan continues; if they differ, the loop stops
                    // with true.
                    if (isduplicate) 
                    
                    {
                        if (trimmed_child.ToLower() != trimmed_parent.ToLower())
                        {
                            isduplicate = true;
                            break;
                        }
                        else
                        {
                            isduplicate = false;
                        }
                    }

                }
            }catch(Exception e){
       writetrace("Error checkforduplicateparent_child" + e.ToString());         
            }
          // If an exception escapes the loop, for example from a null key, it is traced and the
          // flag is returned as it stood when the exception was thrown.
          return isduplicate;

        }

        /// <summary>
        /// Looks up the VM by vmid in the v2 namespace and calls ExportSystemDefinition into
        /// backupfolder. Failures are only traced and never reported to the caller.
        /// </summary>
        public void exportsnapshot_new(string vm_name, string vmid, string backupfolder,string inipath)
        {
            try
            {

                ManagementScope scopeForNamespace = new ManagementScope(@"root\virtualization\v2", null);
                ManagementObject objService = GetServiceObject(scopeForNamespace, "Msvm_VirtualSystemManagementService");

                ManagementObject objElement = WmiUtilities.GetVirtualMachine(vmid, scopeForNamespace);

                // Each reference-point relationship is read into a local table that is discarded
                // at the end of every pass.
                foreach (ManagementObject ddd in objElement.GetRelationships("Msvm_ReferencePointOfVirtualSystem"))
                {
                    Hashtable properties_collection = new Hashtable();
                    foreach (PropertyData p in ddd.Properties)
                    {
                        try
                        {
                            if (p.Value != null)
                            {
                                properties_collection.Add(p.Name, p.Value.ToString());
                            }
                        }
                        catch (Exception) { }
                    }
                    ddd.GetRelationships("Msvm_VirtualSystemReferencePoint");
                    String objStr = (string)ddd["Dependent"];
                }


                foreach (ManagementObject ss in objElement.GetRelated("Msvm_VirtualSystemExportSefttingData", "Msvm_SystemExportSettingData",
                    null, null, null, null, false, null))
                {
                    ManagementObject objvmsnap = (ManagementObject)ss;
                }


                // The method parameters must be fetched from the service before the three inputs
                // can be filled in and passed to InvokeMethod.
                ManagementBaseObject inParams = objService.GetMethodParameters("ExportSystemDefinition");

                inParams["ComputerSystem"] = objElement.Path.Path;
                inParams["ExportDirectory"] = backupfolder;
                // The export setting data comes from
                // GetConfigOnlyVirtualSystemExportSettingDataInstance for the same scope.
                inParams["ExportSettingData"] = GetConfigOnlyVirtualSystemExportSettingDataInstance(scopeForNamespace);

                bool success = false;
                ManagementBaseObject outParams = objService.InvokeMethod("ExportSystemDefinition", inParams, null);
                // Only a return of 0x1000 is checked through ValidateOutput; any other code leaves
                // success false, which is traced below.
                if ((uint)outParams["ReturnValue"] == 0x1000)
                {
                    if (WmiUtilities.ValidateOutput(outParams, scopeForNamespace))
                    {
                        success = true;
                    }
                    else
                    {
                        Console.WriteLine("Failed to export VM");
                    }
                }
                if (!success)
                {
                    writetrace("exportsnapshot_new failed for " + vm_name + ", return value " + outParams["ReturnValue"]);
                }
                // Disposal is skipped if anything above throws, since the catch below only traces the
                // exception.
                inParams.Dispose();
                outParams.Dispose();
                objElement.Dispose();
                objService.Dispose();

            }
            catch (Exception e)
            {
                writetrace("Error exportsnapshot_new" + e.ToString());
            }



        }

        /// <summary>
        /// Returns false at the first listed file that is missing and true otherwise, including
        /// when reading or splitting throws, because the catch only traces.
        /// </summary>
        public bool check_for_virtualmachine(string backupfolder)
        {
            bool IsExist = true;
            writetrace("check_for_virtualmachine");
            try
            {
                string configpath = backupfolder + "\\configuration\\";
                string bakup_inifile = backupfolder + "\\Hypervbackup.ini";
                string folder_dir = readini(bakup_inifile, "Config_dir", "Path_dir", "");
                if ((folder_dir.Length > 0) || (folder_dir != null))
                {
                    // Path_dir holds folder names joined by ch_6, and each name is also the ini
                    // section that holds that folder's configfile list.
                    string[] folders = folder_dir.Split(ch_6);
                    if (folders.Length > 0)
                    {
                        for (int i = 0; i < folders.Length; i++)
                        {
                            string config_file = readini(bakup_inifile, folders[i], "configfile", ""); ;

                            if ((config_file.Length > 0) || (config_file != null))
                            {
                                string[] file_Array = config_file.Split(ch_6);

                                for (int vhd_file = 0; vhd_file < file_Array.Length; vhd_file++)
                                {
                                    // Empty pieces, such as those produced by a trailing ch_6, are
                                    // skipped rather than treated as missing files.
                                    if (file_Array[vhd_file].Length > 0)
                                    {
                                        // For example, folder entry A and file entry B give
                                        // backupfolder + "\configuration\A\B".
                                        string vhd_path = configpath + folders[i] + "\\" + file_Array[vhd_file];

                                        if (!File.Exists(vhd_path))
                                        {
                                            writetrace(" check_for_virtualmachine file does not exists" + vhd_path);
                                            IsExist = false;
                                            return IsExist;
                                        }
                                    }

                                }

                            }
                        }

                    }
                }
            }
            catch (Exception e)
            {
                writetrace("check_for_virtualmachine" + e.ToString());
            }

            return IsExist;
        }

    }
}
