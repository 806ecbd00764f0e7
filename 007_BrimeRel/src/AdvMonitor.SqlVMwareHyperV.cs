// More of AdvMonitor: the SQL, VMware and Hyper-V jobs, time estimates, disk and partition discovery, SystemBackUp.exe launch.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using IDComponent.AppResource;
using IDComponent.Utility;

namespace BrimeRel
{
    partial class AdvMonitor
    {
        string IBACKUPIDRIVE = ResourceDictionary.Resources.GetResource("IBACKUPIDRIVE");

        /// <summary>Runs the SQL Server backup exe with the request's command line; true when the user cancelled.</summary>
        public bool StartSQLBackup(string sCmdArgs, string termfile, string strAdmStatus, string sSessionFile)
        {
            return RunBackupExe(APPPATH + ResourceDictionary.Resources.GetResource("IB_ID_SQLBKPEXE"), sCmdArgs, termfile, strAdmStatus);
        }

        public bool StartVMwareBackup(string sCmdArgs, string termfile, string strAdmStatus, string sSessionFile)
        {
            return RunBackupExe(APPPATH + ResourceDictionary.Resources.GetResource("IB_ID_VMWAREBKPEXE"), sCmdArgs, termfile, strAdmStatus);
        }

        /// <summary>The Hyper-V request names its exe and command line itself.</summary>
        public bool StartHyperVBackup(string sExePath, string sCmdArgs, string termfile, string strAdmStatus, string sSessionFile)
        {
            return RunBackupExe(sExePath, sCmdArgs, termfile, strAdmStatus);
        }

        /// <summary>
        /// Starts the exe and waits for it, polling the term file every second and once at its end: "3" kills it (returns true, cancelled).
        /// A failed start or a non-zero exit code writes "ERROR" to the status file.
        /// </summary>
        bool RunBackupExe(string sExePath, string sCmdArgs, string termfile, string strAdmStatus)
        {
            try
            {
                Process p = Process.Start(new ProcessStartInfo(sExePath.Trim('"').Replace('\\', Path.DirectorySeparatorChar), sCmdArgs) { UseShellExecute = false, CreateNoWindow = true });
                bool exited;
                do
                {
                    exited = p.WaitForExit(1000);
                    string tfcontent = string.Empty;
                    objUtil.ReadUTF8file(strLocalPath, termfile, ref tfcontent, -1);
                    if (tfcontent.Trim() == "3")
                    {
                        // An exe that reads the term file itself (HyperVBackup -term) may have stopped already.
                        try { if (!exited) p.Kill(); } catch { }
                        return true;
                    }
                } while (!exited);
                if (p.ExitCode != 0)
                {
                    objUtil.Write_Trace("AdvMonitor.RunBackupExe: " + sExePath + " exit code " + p.ExitCode);
                    objUtil.WriteFile(strLocalPath + IBCOMMON + "\\", strAdmStatus, "ERROR", System.Text.Encoding.Unicode);
                }
                return false;
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("ERROR AdvMonitor.RunBackupExe " + sExePath + ": " + ex.Message);
                objUtil.WriteFile(strLocalPath + IBCOMMON + "\\", strAdmStatus, "ERROR", System.Text.Encoding.Unicode);
                return false;
            }
        }

        /// <summary>Seconds left: the elapsed time scaled by what is still to do over what is done.</summary>
        public decimal CalculateEstimatedTime(string sTotal, string sDone, TimeSpan tsElapsed)
        {
            decimal total = Convert.ToDecimal(sTotal), done = Convert.ToDecimal(sDone);
            if (done <= 0 || total <= done)
                return 0;
            return Math.Round((decimal)tsElapsed.TotalSeconds * (total - done) / done);
        }

        public decimal CalculateEstimatedTimeVMwareBkp(int nPercent, TimeSpan tsElapsed)
        {
            return CalculateEstimatedTime("100", Convert.ToString(nPercent), tsElapsed);
        }

        /// <summary>Disks (by index) that hold a dynamic (LDM) partition.</summary>
        public List<string> GetDynamicDisks(List<string> disks)
        {
            return WmiQuery.Partitions().Where(p => p.Dynamic && disks.Contains(p.DiskIndex)).Select(p => p.DiskIndex).Distinct().ToList();
        }

        /// <summary>Volumes of the basic disks as "#"-separated drive roots; adds one disk element per disk to the report.</summary>
        public string getAllPartitions_wmi(List<string> disks, ref List<XmlElement> diskXmlelement, XmlDocument report, ref string fallbackvolumes, ref bool isOsDriveLocked)
        {
            return VolumesOf(disks, ref diskXmlelement, report);
        }

        /// <summary>As getAllPartitions_wmi for dynamic disks; a volume spread over several disks sets isSpanVolume.</summary>
        public string get_AllVolumes_for_dynamicDisk(List<string> disks, ref List<XmlElement> diskXmlelement, XmlDocument report, ref bool isSpanVolume, ref string fallbackvolumes, ref bool isOsDriveLocked)
        {
            isSpanVolume = WmiQuery.Partitions().Where(p => disks.Contains(p.DiskIndex) && !string.IsNullOrEmpty(p.Volume))
                .GroupBy(p => p.Volume).Any(g => g.Select(p => p.DiskIndex).Distinct().Count() > 1);
            return VolumesOf(disks, ref diskXmlelement, report);
        }

        string VolumesOf(List<string> disks, ref List<XmlElement> diskXmlelement, XmlDocument report)
        {
            string allvolumes = string.Empty;
            foreach (var disk in WmiQuery.Partitions().Where(p => disks.Contains(p.DiskIndex)).GroupBy(p => p.DiskIndex))
            {
                XmlElement element = report.CreateElement("disk");
                element.SetAttribute("index", disk.Key);
                foreach (var part in disk.Where(p => !string.IsNullOrEmpty(p.Volume)))
                {
                    allvolumes = allvolumes + "#" + part.Volume;
                    XmlElement partElement = report.CreateElement("partition");
                    partElement.SetAttribute("name", part.Volume);
                    partElement.SetAttribute("size", part.Size.ToString());
                    element.AppendChild(partElement);
                }
                diskXmlelement.Add(element);
            }
            return allvolumes.TrimStart('#');
        }

        /// <summary>Used bytes per fixed drive root.</summary>
        public Dictionary<string, string> GetDrivesUsedSpace()
        {
            Dictionary<string, string> used = new Dictionary<string, string>();
            foreach (DriveInfo d in DriveInfo.GetDrives().Where(d => d.IsReady && d.DriveType == DriveType.Fixed))
                used[d.Name] = (d.TotalSize - d.TotalFreeSpace).ToString();
            return used;
        }

        /// <summary>Drive roots whose volume is encrypted (BitLocker on Windows).</summary>
        public List<string> getBitLockedDrives()
        {
            return WmiQuery.Partitions().Where(p => p.Encrypted && !string.IsNullOrEmpty(p.Volume)).Select(p => p.Volume).ToList();
        }

        /// <summary>Partition style of the disk ("MBR" or "GPT") and its partitions by number.</summary>
        public void ListPartition(int diskIndex, ref string partitionType, ref Hashtable partitionNameCollection)
        {
            int n = 1;
            foreach (var part in WmiQuery.Partitions().Where(p => p.DiskIndex == diskIndex.ToString()))
            {
                partitionType = part.Style;
                partitionNameCollection[n++] = part.Name;
            }
        }

        /// <summary>Runs SystemBackUp.exe for the entire-machine backup; "3" in the term file kills it and writes status "3".</summary>
        public void LaunchSystemBkpProcess(string sExePath, string sArgs, string termfile, string strAdmStatus)
        {
            objUtil.Write_SystemBkpRestrTrace("AdvMonitor.LaunchSystemBkpProcess: " + sExePath + " " + sArgs);
            if (RunBackupExe(sExePath, sArgs, termfile, strAdmStatus))
                objUtil.WriteFile(strLocalPath + IBCOMMON + "\\", strAdmStatus, "3", System.Text.Encoding.Unicode);
        }
    }
}
