/*
 * Builds the list of volumes for a whole-machine backup and, alongside it, the Disk and Partition
 * XML elements that describe each disk; it also makes sure the VSS and swprv services are running
 * and clears leftover backup files. getAllVolumes gets the OS version, splits the disks into
 * dynamic and basic sets, and collects volumes from the dynamic-disk helper, the WMI partition
 * helper, or get_AllVolumes_basicDisk_fallback. The helpers share state through ref parameters:
 * the XML element list, the fallbackvolumes string and an OS-drive-locked flag. An abort is
 * signalled by an empty return with spandisk set to "1" for a spanned volume or "2" for a
 * BitLocked OS drive. initializevss uses check_vssservice and StartService together and reports
 * success only when both services end up Running.
 */
using System;
using System.ServiceProcess;
using System.Reflection;
using System.IO;
using System.Text;
using System.Security;
using System.Management;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using IDComponent.Utility;
using IDComponent.BackupRestore;

namespace BrimeRel

{
    partial class AdvMonitor
    {
        /// <summary>
        /// Returns the volume string, or empty when the OS is older than 6.1 or the backup must be
        /// skipped. spandisk is written only on an abort, and version_os always receives the
        /// version that was used. If an unexpected exception occurs, whatever was gathered before
        /// it is returned.
        /// </summary>
        public string getAllVolumes(ref List<XmlElement> diskXmlelement, XmlDocument report, ref string fallbackvolumes,ref string spandisk,ref double version_os)
        {
            string allvolumesofsteam = string.Empty;
            string volumename = string.Empty;
            try
            {

                // Passed by ref to every volume helper. Any of them can set it, and it is checked
                // after each pass so that a locked OS drive stops the backup.
                bool isOsDriveLocked = false;
                
                objUtil.Write_Trace("entered getAllVolumes new");
                double osversion;

                // A result of 0.0 is treated as "unknown" and triggers the registry fallback
                // below.
                osversion = GetOsVersion(diskXmlelement, report);

                objUtil.Write_Trace("os version is "+ osversion.ToString());
                try
                {
                    // The registry fallback combines the major and minor numbers into one double.
                    // For example, major 10 with minor 0 gives 10.0, and major 6 with minor 1
                    // gives 6 + 1/10 = 6.1.
                    if (osversion == 0.0)
                    {
                        

                        objUtil.Write_Trace("AvdMonitor.getAllVolumes: version = 0.0");
                        object majorVersionRegistryValue = null;
                        object minorVersionRegistryValue = null;
                        object regval = null;
                        string minorVersion = string.Empty;

                        regval = Util.ReadFromRegistry("HKEY_LOCAL_MACHINE", @"SOFTWARE\Microsoft\Windows NT\CurrentVersion", "CurrentMajorVersionNumber");
                        if (regval != null)
                        {
                            majorVersionRegistryValue = regval;
                            osversion = Convert.ToDouble(majorVersionRegistryValue.ToString());
                        }

                        regval = Util.ReadFromRegistry("HKEY_LOCAL_MACHINE", @"SOFTWARE\Microsoft\Windows NT\CurrentVersion", "CurrentMinorVersionNumber");
                        if (regval != null)
                        {
                            minorVersionRegistryValue = regval;
                            minorVersion = minorVersionRegistryValue.ToString();
                            // The minor part is scaled by dividing by 10, so it lands in the first
                            // decimal place.
                            osversion = osversion + Convert.ToDouble(minorVersion) / 10;
                        }
                        objUtil.Write_Trace("AvdMonitor.getAllVolumes: After reading registry. version = " + Convert.ToString(osversion));
                    }
                }
                catch (Exception exce)
                {
                    // The error is only logged. osversion keeps whatever value it reached, and if
                    // that is still 0.0 the unsupported-OS branch below handles it.
                    objUtil.Write_Trace("Error in AvdMonitor.getAllVolumes: version = 0.0" + exce.ToString());
                }

                // Set before the support check, so the caller sees the version even when the
                // backup is refused.
                version_os = osversion;
                // 6.1 is the lowest accepted value, so version 6.0 and anything below it takes the
                // unsupported branch.
                if (osversion >= 6.1)
                {
                    // winsows xp os version is 5.1, vista is 6.0 
                    
                        List<string> basicDisks = GetDiskInformation(); // all disk
                        // The dynamic disks are removed from basicDisks further down, so the
                        // basic-disk pass does not report them a second time.
                        List<string> dynamicDisks = GetDynamicDisks(basicDisks);
                        // The else-if below is always true when reached, because Count cannot be
                        // negative.
                        if (dynamicDisks.Count == 0)
                        { //only basic disks

                            allvolumesofsteam = getAllPartitions_wmi(basicDisks, ref diskXmlelement, report, ref fallbackvolumes,  ref isOsDriveLocked);

                            // The fallback walk runs only when the WMI partition helper produced
                            // nothing.
                            if (string.IsNullOrEmpty(allvolumesofsteam))
                            {
                                //fallback to the method which existed prior to 7.0.0.35 to preserve previous usecases.
                                allvolumesofsteam += get_AllVolumes_basicDisk_fallback(basicDisks, ref diskXmlelement, report, ref fallbackvolumes,  ref isOsDriveLocked);

                                // The fallback entries already end in "\", so a trailing separator
                                // is added here. For example, "#C:\#D:\" becomes "#C:\#D:\\".
                                if (allvolumesofsteam.Length > 0)
                                    allvolumesofsteam += @"\";
                                // fallbackvolumes gets the same trailing backslash whenever it is
                                // non-empty, even if earlier content put it there.
                                if (fallbackvolumes.Length > 0)
                                    fallbackvolumes = fallbackvolumes + @"\";
                            }


                            // The fallback returns an empty string when it meets a locked OS
                            // drive. This check turns that into the "2" abort code.
                            if (isOsDriveLocked)
                            {
                                spandisk = "2";                                return string.Empty; // sending no value as the Os drive is locked we skip the backup
                            }

                        }
                        else if (dynamicDisks.Count > 0)
                        {
                            objUtil.Write_Trace("entered dynamicDisk count :{0} " + dynamicDisks.Count.ToString());

                            // This must happen before the basic-disk pass further down, otherwise
                            // dynamic disks would be treated as basic ones as well.
                            foreach (string dynamicdisk in dynamicDisks)
                                basicDisks.Remove(dynamicdisk);
                            bool isSpanVolume = false;

                            allvolumesofsteam = get_AllVolumes_for_dynamicDisk(dynamicDisks, ref diskXmlelement, report, ref isSpanVolume, ref fallbackvolumes, ref isOsDriveLocked);

                            // The lock check comes before the span check, so a locked OS drive
                            // reports "2" even if a spanned volume was also found.
                            if (isOsDriveLocked)
                            {
                                spandisk = "2";                                return string.Empty; // sending no value as the Os drive is locked we skip the backup
                            }

                            //need to check and abort for Span Volumes
                            if (isSpanVolume == true)
                            {
                                objUtil.Write_Trace("skipping the backUp  for spanned dynamic disk" + dynamicDisks.Count.ToString());
                                spandisk = "1";
                                return string.Empty;  // sending no value as the span volume 
                            }
                            objUtil.Write_Trace("dynamic volumes are " + allvolumesofsteam);
                            // Mixed machine: the basic disks that remain are scanned with the same
                            // WMI-then-fallback order as the basic-only path.
                            if (basicDisks.Count > 0)
                            {
                                //call the wmi function and get the partition ids.
                                string basicDiskVolumes = getAllPartitions_wmi(basicDisks, ref diskXmlelement, report, ref fallbackvolumes,  ref isOsDriveLocked);

                                if (string.IsNullOrEmpty(basicDiskVolumes))
                                {
                                    //fallback to the method which existed prior to 7.0.0.35 to preserve previous usecases.
                                    basicDiskVolumes += get_AllVolumes_basicDisk_fallback(basicDisks, ref diskXmlelement, report, ref fallbackvolumes,  ref isOsDriveLocked);

                                    if (basicDiskVolumes.Length > 0)
                                        basicDiskVolumes += @"\";
                                    if (fallbackvolumes.Length > 0)
                                        fallbackvolumes = fallbackvolumes + @"\";
                                }

                                // Appended directly after the dynamic volumes, with no separator
                                // added between the two strings.
                                allvolumesofsteam += basicDiskVolumes;

                                // The basic pass can also find a locked OS drive, so the lock flag
                                // is checked again here.
                                if (isOsDriveLocked)
                                {
                                    spandisk= "2";
                                    return string.Empty; // sending no value as the Os drive is locked we skip the backup
                                }

                                objUtil.Write_Trace("dynamic volumes + basic volumes are " + allvolumesofsteam);
                            }
                            else
                            {
                                // Dynamic-only machine: the trailing backslash is added here,
                                // because the basic branch that would add it did not run.
                                if (allvolumesofsteam.Length > 0)
                                    allvolumesofsteam = allvolumesofsteam + @"\";
                                if (fallbackvolumes.Length > 0)
                                    fallbackvolumes = fallbackvolumes + @"\";
                            }
                        }
                    
                }
                else
                {
                    // No volumes are collected, so an empty string is returned and spandisk is
                    // left unchanged.
                    objUtil.Write_Trace("brivedor Entire Machine Backup is not supported for operating system version => " + osversion.ToString());
                }


                objUtil.Write_Trace(" getAllVolumes successfully completed");

            }
            catch (Exception ex)
            {
                // The exception is swallowed, and the volumes gathered before the failure are
                // still returned.
                objUtil.Write_Trace("error in getAllVolumes " + ex.ToString());
            }
            


            return allvolumesofsteam;
        }

        /// <summary>
        /// Walks the Win32_DiskDrive instances whose Index appears in internaldisk, then each
        /// disk's partitions, then each partition's logical disks. It builds one Disk element per
        /// disk and adds it to diskXmlelement. It returns entries shaped like "#C:\#D:\" and
        /// appends the same entries to fallbackvolumes.
        /// </summary>
        public string get_AllVolumes_basicDisk_fallback(List<string> internaldisk, ref List<XmlElement> diskXmlelement, XmlDocument report, ref string fallbackvolumes, ref bool isOsDriveLocked)
        {
            //variables for the new fallback mechanism
            string allvolumes = string.Empty;          

            //prepare the metadata info about the disks in the machine.
            try
            {
               
                // Used space is looked up later by the lower-cased first letter of the volume
                // name.
                Dictionary<string, string> diskUsedSpacePair = GetDrivesUsedSpace();
                // Entries are compared in the form "D:\", meaning the WMI logical-disk name with a
                // backslash added.
                var bitLockedDrives = getBitLockedDrives();

                //variables for the new fallback mechanism
                List<String> diskxmlToBeGenerated = new List<string>();
                objUtil.Write_Trace("entered get_AllVolumes_basicDisk_fallback");
                // Usually has the form "C:", with no backslash, which matches the logical-disk
                // Name it is compared to.
                string osDriveLetter = Environment.GetEnvironmentVariable("SystemDrive");


                ManagementObjectSearcher searcher = new ManagementObjectSearcher("select * from Win32_DiskDrive");

                foreach (ManagementObject wmi_HD in searcher.Get())
                {
                    objUtil.Write_Trace("first loop");
                    string partitionType = "RAW";
                    // Compared as a string with the internaldisk entries, for example disk index 0
                    // against "0".
                    UInt32 deviceid = (UInt32)wmi_HD.Properties["Index"].Value;
                    if (internaldisk.Contains(deviceid.ToString()))
                    {
                        XmlElement disk = null;
                        Hashtable partitionNameCollection = new Hashtable();
                        // Fills partitionType (it stays "RAW" if ListPartition does not change it)
                        // and a map of partition names. That map is read below using keys that are
                        // one-based partition numbers.
                        ListPartition(Convert.ToInt32(deviceid), ref partitionType, ref partitionNameCollection);

                        ManagementObjectSearcher partition = new ManagementObjectSearcher("associators of {" + wmi_HD.Path.RelativePath + "} where AssocClass = Win32_DiskDriveToDiskPartition");

                        foreach (ManagementObject wmi_Partition in partition.Get())
                        {
                            objUtil.Write_Trace("second loop");
                            UInt32 diskdeviceid = (UInt32)wmi_Partition.Properties["DiskIndex"].Value;
                            UInt32 wmi_partitionid = (UInt32)wmi_Partition.Properties["Index"].Value;
                            // The WMI Index starts at zero. Adding one matches the keys in
                            // partitionNameCollection, so Index 0 is looked up as "1".
                            wmi_partitionid = wmi_partitionid + 1;
                            bool isbootable = (bool)wmi_Partition.Properties["Bootable"].Value;
                            bool isBootPartition = (bool)wmi_Partition.Properties["BootPartition"].Value;
                            string boot = "";
                            string partitionName = "System";
                            string defaultboot = "false";
                            string windowPartitionType = (string)wmi_Partition.Properties["Type"].Value;
                            // IsSystem is "true" only when WMI reports the partition as both
                            // Bootable and BootPartition.
                            if (isbootable == true && isBootPartition != false)
                            {
                                boot = "true";
                            }
                            else
                            {
                                boot = "false";
                            }

                            // Name choice: a bootable MBR system partition becomes "System_MBR",
                            // any other MBR partition uses the WMI Type text, and every other
                            // table type takes the name ListPartition collected.
                            if (isbootable == true && isBootPartition != false && partitionType == "MBR")
                            {
                                partitionName = "System_MBR";
                            }
                            else if (partitionType == "MBR")
                            {
                                partitionName = windowPartitionType;
                            }
                            else
                            {
                                partitionName = (string)partitionNameCollection[wmi_partitionid.ToString()];
                            }

                            UInt64 partitionsize = (UInt64)wmi_Partition.Properties["Size"].Value;

                            // The Disk element is created on the first partition of each disk. Its
                            // PartitionType copies the type ListPartition detected.
                            if (!diskxmlToBeGenerated.Contains(diskdeviceid.ToString()))
                            {
                                //This is the first partition we are looping, so we create a new element for <Disk>
                                disk = report.CreateElement("Disk");
                                disk.SetAttribute("DiskType", "Basic");
                                disk.SetAttribute("Index", diskdeviceid.ToString());
                                disk.SetAttribute("PartitionType", partitionType);
                                AdvMonitor.DiskInfo di;
                                // When the disk is not in InternalDiskInfo, Size,
                                // physicalSectorSize and the initial BootFromdisk are not set
                                // here.
                                InternalDiskInfo.TryGetValue(diskdeviceid.ToString(), out di);
                                if (di != null)
                                {
                                    disk.SetAttribute("BootFromdisk", "false");
                                    disk.SetAttribute("Size", di.size);
                                    disk.SetAttribute("physicalSectorSize", di.physicalSectorSize);
                                }
                                diskxmlToBeGenerated.Add(diskdeviceid.ToString());
                            }

                          
                            XmlElement xe;
                            xe = report.CreateElement("Partition");
                            // Numbering is based on the children already appended, so only
                            // elements actually added to the disk count. The first one is 1.
                            int x = disk.ChildNodes.Count + 1;
                            xe.SetAttribute("PartitionNumber", x.ToString());
                            xe.SetAttribute("Size", partitionsize.ToString());
                            xe.SetAttribute("IsSystem", boot);
                            xe.SetAttribute("IsBoot", defaultboot);
                            xe.SetAttribute("PartitionType", partitionType);
                            xe.SetAttribute("PartitionName", partitionName);

                            ManagementObjectSearcher volume = new ManagementObjectSearcher("associators of {" + wmi_Partition.Path.RelativePath + "} where AssocClass = Win32_LogicalDiskToPartition");
                            //There can be multiple logical disks in a partition so we loop thru the instances.
                            int volumeCount = volume.Get().Count;
                            foreach (ManagementObject v in volume.Get())
                            {
                                objUtil.Write_Trace("third loop");
                                string devid = Convert.ToString(v.Properties["Name"].Value);

                                if (!bitLockedDrives.Contains(devid + @"\"))
                                {

                                    partitionName = devid;
                                    defaultboot = "false";
                                    // The OS volume marks both its partition and its disk as the
                                    // boot location, replacing the "false" set when the disk was
                                    // created.
                                    if (devid == osDriveLetter)
                                    {
                                        defaultboot = "true";
                                        disk.SetAttribute("BootFromdisk", "true");
                                    }



                                    string fileSystem = Convert.ToString(v.Properties["FileSystem"].Value);
                                    ulong volumesize = Convert.ToUInt64(v.Properties["Size"].Value);

                                    XmlElement xe2 = report.CreateElement("Partition");
                                    int x2 = disk.ChildNodes.Count + 1;
                                    xe2.SetAttribute("PartitionNumber", x2.ToString());
                                    xe2.SetAttribute("Size", volumesize.ToString());
                                    xe2.SetAttribute("IsSystem", boot);
                                    // Only the first logical disk of a system partition keeps
                                    // IsSystem "true". Later ones on the same partition get
                                    // "false".
                                    if (boot.ToLower() == "true")
                                        boot = "false";

                                    // Turns "C:" into "C:\", the form used for both the XML name
                                    // and the returned list.
                                    partitionName = partitionName + @"\";

                                    xe2.SetAttribute("IsBoot", defaultboot);
                                    xe2.SetAttribute("PartitionType", partitionType);
                                    xe2.SetAttribute("PartitionName", partitionName);
                                    xe2.SetAttribute("FileSystem", fileSystem);
                                    string spaceused;
                                    // Uses the lower-cased first character as the key, so "C:\"
                                    // looks up "c". UsedSpace is left out when there is no entry.
                                    diskUsedSpacePair.TryGetValue(partitionName.ToLower().Substring(0, 1), out spaceused);
                                    if (spaceused != null)
                                    {
                                        xe2.SetAttribute("UsedSpace", spaceused);
                                    }

                                    // Each volume is prefixed with "#", so two volumes produce
                                    // "#C:\#D:\".
                                    allvolumes = allvolumes + "#" + partitionName;
                                    fallbackvolumes = fallbackvolumes + "#" + partitionName;
                                    disk.AppendChild(xe2);
                                }
                                else //bit lock drive
                                {


                                    objUtil.Write_Trace(devid + "is a bit locked drive , skipping the backup for this drive");

                                    // Appends the volume to BitlockedVolumes.txt next to the entry
                                    // assembly. Each line is written in UTF-16 as "D:\", and other
                                    // readers are allowed while it is open.
                                    using (var fs = System.IO.File.Open(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + @"\BitlockedVolumes.txt", System.IO.FileMode.Append, FileAccess.Write, FileShare.Read))
                                    {
                                        using (var file = new System.IO.StreamWriter(fs, Encoding.Unicode))
                                        {
                                            file.WriteLine(devid + @"\");
                                        }
                                    }

                                    // A locked OS drive ends the whole walk right away. The
                                    // volumes gathered so far are dropped from the return value
                                    // and this disk's element is not added, but fallbackvolumes
                                    // keeps the entries already appended.
                                    if (devid == osDriveLetter)
                                    {
                                        objUtil.Write_Trace("Os drive is a bit locked, skipping the backup ");
                                        isOsDriveLocked = true;
                                        return string.Empty;
                                    }
                                }

                            }
                            // Appended only when WMI reported no logical disks. If every logical
                            // disk on the partition is BitLocked, neither this element nor any
                            // volume element is added.
                            if (volumeCount == 0)
                            {
                                //This can happen when the partition type is not NTFS or EXT or one of the supported
                                //types

                                disk.AppendChild(xe);
                            }





                        }
                        // Added only after all of the disk's partitions have been processed.
                        diskXmlelement.Add(disk);
                    }
                }
                objUtil.Write_Trace("get_AllVolumes_for_BasicDisk fallback completed successfully::" + allvolumes);
            }
            catch (Exception exc)
            {
                // The exception is logged and the volumes collected up to that point are returned.
                objUtil.Write_Trace("error in get_AllVolumes_for_BasicDisk " + exc.ToString());
            }
            return allvolumes;
        }

        /// <summary>
        /// Maps the service status to a fixed word. The pause and continue transitions fall into
        /// "Status Changing", and an empty string is returned when the status cannot be read, for
        /// example when no such service exists. Callers act only on "Stopped" and "Running".
        /// </summary>
        public string check_vssservice(string SERVICENAME)
        {
            try
            {
                objUtil.Write_Trace("entered AdvMonitor.check_vssservice(), service name is  " + SERVICENAME);
                ServiceController sc = new ServiceController(SERVICENAME);

                switch (sc.Status)
                {
                    case ServiceControllerStatus.Running:
                        return "Running";
                    case ServiceControllerStatus.Stopped:
                        return "Stopped";
                    case ServiceControllerStatus.Paused:
                        return "Paused";
                    case ServiceControllerStatus.StopPending:
                        return "Stopping";
                    case ServiceControllerStatus.StartPending:
                        return "Starting";
                    default:
                        return "Status Changing";
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("error in AdvMonitor.check_vssservice() " + ex.ToString());
            }
            return "";
        }

        /// <summary>
        /// Starts the service and waits up to the timeout for it to reach Running. A start failure
        /// or a timeout is only logged, so callers must query the status again to learn the result.
        /// </summary>
        public void StartService(string serviceName, int timeoutMilliseconds)
        {
            ServiceController service = new ServiceController(serviceName);
            try
            {
                objUtil.Write_Trace("entered AdvMonitor.StartService(), service name is  " + serviceName);
                TimeSpan timeout = TimeSpan.FromMilliseconds(timeoutMilliseconds);
                service.Start();
                service.WaitForStatus(ServiceControllerStatus.Running, timeout);
                objUtil.Write_Trace(" AdvMonitor.StartService() completed");
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("error in AdvMonitor.StartService() " + ex.ToString());
            }
        }



        /// <summary>
        /// Returns true only when both VSS and swprv end up Running. A starting, paused or
        /// unreadable VSS status returns false and no start is attempted.
        /// </summary>
        public bool initializevss()
        {
            bool operationstatus = false;
            try
            {
                objUtil.Write_Trace("Entered AdvMonitor.initializevss()");
                string status;
                status = check_vssservice("VSS");
                objUtil.Write_Trace("status of vss service is " + status);

                if (status == "Stopped")
                {
                    objUtil.Write_Trace("restarting vss service ");
                    // 10000 ms gives the service ten seconds to reach Running before the wait
                    // gives up.
                    StartService("VSS", 10000);

                    status = check_vssservice("VSS");
                    objUtil.Write_Trace("status of vss service after restart is " + status);
                    if (status == "Running")
                    {
                        status = check_vssservice("swprv");
                        objUtil.Write_Trace("status of swprv service is " + status);
                        if (status == "Stopped")
                        {
                            objUtil.Write_Trace("restarting swprv service ");
                            StartService("swprv", 10000);
                            // VSS is confirmed still Running before swprv is checked again. If
                            // swprv is still stopped, it gets one more start attempt below.
                            status = check_vssservice("VSS");
                            if (status == "Running")
                            {
                                status = check_vssservice("swprv");
                                objUtil.Write_Trace("status of swprv service after restart is " + status);
                                if (status == "Stopped")
                                {
                                    StartService("swprv", 10000);
                                     status = check_vssservice("swprv");
                                    objUtil.Write_Trace("status of swprv service after restart is " + status);
                                    if (status == "Running")
                                    {
                                        operationstatus = true;
                                    }
                                }
                                else if (status == "Running")
                                    operationstatus = true;
                            }

                        }
                        else if (status == "Running")
                            operationstatus = true;
                    }
                }
                else if (status == "Running")
                {
                    // VSS was already running, so only swprv is checked, and it gets a single
                    // start attempt.
                    status = check_vssservice("swprv");
                    objUtil.Write_Trace("status of swprv service is " + status);
                    if (status == "Stopped")
                    {
                        StartService("swprv", 10000);
                        status = check_vssservice("swprv");
                        objUtil.Write_Trace("status of swprv service after restart is " + status);
                        if (status == "Running")
                        {
                            operationstatus = true;
                        }
                    }
                    else if (status == "Running")
                        operationstatus = true;
                }
                
                objUtil.Write_Trace("AdvMonitor.initializevss() completed");
            }
            catch (Exception exc)
            {
                objUtil.Write_Trace("error in AdvMonitor.initializevss() " + exc.ToString());
            }
            return operationstatus;

        }

        /// <summary>
        /// Works in this order: the upload folder, then the zip file, then the db file. Each file
        /// is deleted with File.Delete and then Util.DeleteFileEx, and a file still present
        /// afterwards is logged, never thrown.
        /// </summary>
        public void DeleteDBFile(string zipPath, string dbPath , string sIDACLUploadFolder)
        {

            if (Directory.Exists(sIDACLUploadFolder))
            {
                try
                {
                    objUtil.Write_SystemBkpRestrTrace("AdvMonitor:Full backup:Deleting IDACL folder:" + sIDACLUploadFolder, Util.Operation.Backup);
                    // Errors from deleting, recreating or compressing the folder are swallowed
                    // without being logged.
                    Util.ForceDeleteDirectory(sIDACLUploadFolder);
                    // The folder is recreated empty and passed to Compress_Directory only when the
                    // delete actually removed it. Otherwise it is left as it was.
                    if (!Directory.Exists(sIDACLUploadFolder))
                    {
                        Directory.CreateDirectory(sIDACLUploadFolder);
                        EntireMachineBackupProcessManager emb = new EntireMachineBackupProcessManager();
                        emb.Compress_Directory(sIDACLUploadFolder);
                    }
                }
                catch
                { }

            }

            

            if (File.Exists(zipPath))
            {
                objUtil.Write_SystemBkpRestrTrace("AdvMonitor:Full backup:Deleting db:" + zipPath, Util.Operation.Backup);
                try
                {
                    System.IO.File.Delete(zipPath);
                }
                catch (Exception ex)
                { 
                    objUtil.Write_SystemBkpRestrTrace("DeleteDBFile:Exception " + ex.Message, Util.Operation.Backup);
                }
                // Runs even after a successful File.Delete, so a failure in the first attempt
                // still gets a second try.
                Util.DeleteFileEx(zipPath);
                if (File.Exists(zipPath))
                {
                    objUtil.Write_SystemBkpRestrTrace("AdvMonitor:db still exists after DeleteFileEx" + zipPath, Util.Operation.Backup);
                }
            }

            if (File.Exists(dbPath))
            {
                objUtil.Write_SystemBkpRestrTrace("AdvMonitor:Full backup:Deleting db:" + dbPath, Util.Operation.Backup);
                try
                {
                    System.IO.File.Delete(dbPath);
                }
                catch (Exception ex)
                {
                    objUtil.Write_SystemBkpRestrTrace("DeleteDBFile:Exception " + ex.Message, Util.Operation.Backup);
                }
                // Same two-step delete as for the zip file, applied to the db file.
                Util.DeleteFileEx(dbPath);
                if (File.Exists(dbPath))
                {
                    objUtil.Write_SystemBkpRestrTrace("AdvMonitor:db still exists after DeleteFileEx" + dbPath, Util.Operation.Backup);
                }
            }
        }
    }



}
