/*
 * Collects virtual hard disk file paths for one virtual machine on the local host through WMI and
 * adds them to a caller-supplied Hashtable, with each path as both key and value. Both collectors
 * first query Msvm_ComputerSystem for the host whose Name equals the local machine name. They then
 * follow Msvm_HostedDependency associations from that host and keep only the associated system
 * whose Name equals the given ID. GetVMMachines_Path reads HostResource from that system's storage
 * allocations. GetVMMachines_path1 uses the GetSettings and GetDevices extensions to reach
 * allocation entries named "Hard Disk Image" and reads their Connection value. A path is kept only
 * if, lower-cased, it ends in vhd or vhdx.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Management;

namespace ClassLibrary1
{
    public static class List_VM
    {
        /// <summary>
        /// Returns the first Msvm_VirtualSystemSettingData object associated with a computer
        /// system. The class check uses the __CLASS system property, upper-cased, so any casing
        /// matches. Any other class, or a system with no associated settings, returns null.
        /// </summary>
        public static ManagementObject GetSettings(this ManagementObject VM)
        {
            if (VM["__CLASS"].ToString().ToUpperInvariant() == "MSVM_COMPUTERSYSTEM")
            {
                foreach (ManagementBaseObject managementBaseObject in VM.GetRelated("MSVM_VirtualSystemSettingData"))
                {
                    return (ManagementObject)managementBaseObject;
                }
            }
            return null;
        }
        /// <summary>
        /// Returns the resource allocation entries for either a computer system or a settings
        /// object; any other class returns null. A computer system is first resolved to its
        /// settings through GetSettings, and the entries are then related to those settings.
        /// </summary>
        public static IEnumerable<ManagementObject> GetDevices(this ManagementObject VM)
        {
            string text = VM["__CLASS"].ToString().ToUpperInvariant();
            switch (text)
            {
                case "MSVM_COMPUTERSYSTEM":
                    return VM.GetSettings().GetRelated("MSVM_ResourceAllocationSettingData").Cast<ManagementObject>();
                case "MSVM_VIRTUALSYSTEMSETTINGDATA":
                    return VM.GetRelated("MSVM_ResourceAllocationSettingData").Cast<ManagementObject>();
                default:
                    return null;
            }
        }
        /// <summary>
        /// Any exception from connecting, querying or reading properties ends the search silently,
        /// so diskaray keeps whatever paths were added before the failure.
        /// </summary>
        public static void GetVMMachines_Path(string strVirtualString, string ID, ref Hashtable diskaray)
        {
            try
            {
                
                // The trimmed string is used as the WMI scope for both searchers, so the host
                // query and the association query run against the same namespace.
                string queryString = strVirtualString.Trim();
                string qryMsVm = "SELECT * FROM Msvm_ComputerSystem WHERE Name = '" + Environment.MachineName + "'";
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(queryString, qryMsVm);
                foreach (ManagementObject WmiObject in searcher.Get())
                {
                    // The association query uses the host's full WMI path, so only objects linked
                    // to this host through Msvm_HostedDependency are returned.
                    qryMsVm = "ASSOCIATORS OF {" + WmiObject.Path.ToString() + "} WHERE AssocClass = Msvm_HostedDependency";
                    ManagementObjectSearcher searcherVMs = new ManagementObjectSearcher(queryString, qryMsVm);
                    foreach (ManagementObject VSSD in searcherVMs.Get())
                    {
                        PropertyDataCollection PDC = VSSD.SystemProperties;
                        String name = VSSD["ElementName"].ToString(); // the name of the VM
                        String state = VSSD["EnabledState"].ToString(); // the state of VM
                        if (VSSD["Name"].ToString() == ID) // Take Only selected VM from list
                        {
                            ManagementObjectCollection vmSettings = VSSD.GetRelated("Msvm_VirtualSystemSettingData");
                            int iCount = vmSettings.Count;
                            foreach (ManagementObject vmSetting in vmSettings) // loop through the VM settings
                            {
                                // Only storage allocation objects reached through
                                // Msvm_VirtualSystemSettingDataComponent are walked, with no extra
                                // class or role filter.
                                foreach (ManagementObject vhdSetting in ((ManagementObject)vmSetting).GetRelated("Msvm_StorageAllocationSettingData", "Msvm_VirtualSystemSettingDataComponent", null, null, null, null, false, null)) // get all storage allocated to the VM
                                {
                                    if ((ushort)vhdSetting["ResourceType"] == (ushort)31) // find where the type is 31 (Virtual Hard Disks)
                                    {
                                        string[] _disk = vhdSetting["HostResource"] as string[];
                                        // A null HostResource becomes "", whose length 0 fails the
                                        // test, so that disk is skipped. The test looks only at
                                        // the first entry, but every entry is then filtered in the
                                        // loop below.
                                        if ((_disk == null ? "" : _disk[0]).ToString().Length > 3)
                                        {
                                            foreach (string _data in _disk)
                                            {                                                
                                                // The comparison is made on a lower-cased copy while
                                                // the original string is stored. For example,
                                                // "D:\VMs\Web.VHDX" lower-cases to end in "vhdx" and
                                                // is added as "D:\VMs\Web.VHDX".
                                                if (_data.ToLower().EndsWith("vhd") || _data.ToLower().EndsWith("vhdx"))
                                                    try
                                                    {
                                                        // Hashtable.Add throws on an existing key, and the
                                                        // empty catch swallows it, so a path met a second
                                                        // time is skipped and the loop goes on with the next
                                                        // entry.
                                                        diskaray.Add(_data, _data);

                                                    }
                                                    catch (Exception ex)
                                                    {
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
            catch (Exception ex)
            {
            }
        }
        /// <summary>
        /// Takes the same path from the host to the VM matching ID, but finds disks through
        /// GetDevices entries whose ElementName is exactly "Hard Disk Image". Each exception is
        /// caught either by an inner try or by the outer one, and any caught exception leaves
        /// vmObjects with the paths added so far.
        /// </summary>
        public static void GetVMMachines_path1(string strVirtualString, string ID, ref Hashtable vmObjects)
        {
            try
            {
                string queryString = strVirtualString.Trim();
                string qryMsVm = "SELECT * FROM Msvm_ComputerSystem WHERE Name = '" + Environment.MachineName + "'";
                ManagementObjectSearcher searcher = new ManagementObjectSearcher(queryString, qryMsVm);
                foreach (ManagementObject WmiObject in searcher.Get())
                {
                    qryMsVm = "ASSOCIATORS OF {" + WmiObject.Path.ToString() + "} WHERE AssocClass = Msvm_HostedDependency";
                    ManagementObjectSearcher searcherVMs = new ManagementObjectSearcher(queryString, qryMsVm);
                    foreach (ManagementObject VSSD in searcherVMs.Get())
                    {
                        PropertyDataCollection PDC = VSSD.SystemProperties;
                        string name = VSSD["ElementName"].ToString(); // the name of the VM
                        string state = VSSD["EnabledState"].ToString(); // the state of VM

                        if (VSSD["Name"].ToString() == ID)
                        {
                            string _DrivePathExtension = string.Empty;
                            // Chooses the lookup by the class of the associated object. Computer
                            // system and settings objects share one branch, because GetDevices
                            // handles both classes.
                            switch (VSSD["__CLASS"].ToString().ToUpperInvariant())
                            {
                                case "MSVM_COMPUTERSYSTEM":
                                case "MSVM_VIRTUALSYSTEMSETTINGDATA":
                                    // A null result, which means an unhandled class, skips the
                                    // collection loop rather than failing inside it.
                                    var _devices = VSSD.GetDevices();
                                    if (_devices != null)
                                    {
                                        try
                                        {
                                            ManagementObject[] vhdSettings = _devices
                                                .Where(device => device["ElementName"].ToString().Equals("Hard Disk Image")).ToArray();
                                            for (var _VHDSETTINGS = 0; _VHDSETTINGS < vhdSettings.Count(); _VHDSETTINGS++)
                                            {
                                                // Only the first Connection entry of each disk entry
                                                // is read, and the cast assumes Connection holds a
                                                // string array. A null value or an empty array
                                                // throws here and is caught by the try around the
                                                // loop, which stops the loop for any remaining
                                                // disks.
                                                _DrivePathExtension = ((string[])vhdSettings[_VHDSETTINGS]["Connection"]).First().ToString();
                                                if (_DrivePathExtension.ToLower().EndsWith("vhd") || _DrivePathExtension.ToLower().EndsWith("vhdx"))
                                                    try
                                                    {
                                                        // As in GetVMMachines_Path, a duplicate path makes
                                                        // Add throw, and the catch then skips it, so each
                                                        // path appears once per table.
                                                        vmObjects.Add(_DrivePathExtension, _DrivePathExtension);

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
                                    _DrivePathExtension = VSSD.GetDevices()
                                        .Where(Dev => Dev["ElementName"].ToString().Equals("Hard Disk Image"))
                                        .Select(HD => ((string[])HD["Connection"]).First())
                                        .ToString();
                                    break;
                                case "MSVM_RESOURCEALLOCATIONSETTINGDATA":
                                    {
                                        var _SafeName = VSSD.GetDevices();
                                        // The ElementName test is case-insensitive here, while the
                                        // filter below on the device list still requires the exact
                                        // casing "Hard Disk Image".
                                        if (VSSD["ElementName"].ToString().Equals("Hard Disk Image", StringComparison.InvariantCultureIgnoreCase))
                                        {
                                            try
                                            {
                                                ManagementObject[] vhdSettings =
                                                    _SafeName
                                                        .Where(device => device["ElementName"].ToString().Equals("Hard Disk Image")).ToArray();
                                                for (var _VHDSETTINGS = 0; _VHDSETTINGS < vhdSettings.Count(); _VHDSETTINGS++)
                                                {
                                                    _DrivePathExtension = ((string[])vhdSettings[_VHDSETTINGS]["Connection"]).First().ToString();
                                                    if (_DrivePathExtension.ToLower().EndsWith("vhd") || _DrivePathExtension.ToLower().EndsWith("vhdx"))
                                                        try
                                                        {
                                                            vmObjects.Add(_DrivePathExtension, _DrivePathExtension);

                                                        }
                                                        catch (Exception ex)
                                                        {
                                                        }
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                            }
                                            break;
                                        }

                                        break;
                                    }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }
    }
}
