// The WMI helpers of the Hyper-V library: a virtual machine by id or name, its settings, and the outcome of a WMI method.
using System;
using System.Management;
using System.Threading;

namespace Hyperv
{
    public static class WmiUtilities
    {
        /// <summary>The virtual machine whose id (Name) or display name (ElementName) is given; null when there is none.</summary>
        public static ManagementObject GetVirtualMachine(string name, ManagementScope scope)
        {
            string value = name.Replace("'", "\\'");
            ObjectQuery query = new ObjectQuery("SELECT * FROM Msvm_ComputerSystem WHERE Name = '" + value + "' OR ElementName = '" + value + "'");
            using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, query))
            {
                foreach (ManagementObject vm in searcher.Get())
                {
                    if (Convert.ToString(vm["Caption"]) == "Virtual Machine")
                    {
                        return vm;
                    }
                }
            }
            return null;
        }

        /// <summary>The running configuration of the virtual machine (not one of its checkpoints).</summary>
        public static ManagementObject GetVirtualSystemSettingData(ManagementObject vm)
        {
            foreach (ManagementObject settings in vm.GetRelated("Msvm_VirtualSystemSettingData"))
            {
                if (Convert.ToString(settings["VirtualSystemType"]) == "Microsoft:Hyper-V:System:Realized")
                {
                    return settings;
                }
            }
            return null;
        }

        /// <summary>
        /// True when a WMI method succeeded: it returned 0, or 4096 (job started) and its job completed (state 7).
        /// </summary>
        public static bool ValidateOutput(ManagementBaseObject outParams, ManagementScope scope)
        {
            uint result = Convert.ToUInt32(outParams["ReturnValue"]);
            if (result == 0)
            {
                return true;
            }
            if (result != 4096)
            {
                vmbackup.writetrace("WMI method failed with " + result);
                return false;
            }
            ManagementObject job = new ManagementObject((string)outParams["Job"]);
            while (Convert.ToUInt16(job["JobState"]) == 3 || Convert.ToUInt16(job["JobState"]) == 4)
            {
                Thread.Sleep(500);
                job.Get();
            }
            if (Convert.ToUInt16(job["JobState"]) != 7)
            {
                vmbackup.writetrace("WMI job failed: " + job["ErrorDescription"]);
                return false;
            }
            return true;
        }
    }
}
