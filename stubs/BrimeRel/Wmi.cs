// Stand-in for the WMI queries of the service (Win32_OperatingSystem, Win32_DiskDrive, Win32_DiskPartition, Win32_LogicalDisk,
// MSFT_Disk, BitLocker's Win32_EncryptableVolume): disks and partitions read from Linux /proc and /sys, the host answering as
// Windows 10. ManagementObjectSearcher/ManagementObject here, in the service's namespace, are taken by its files before System.Management's.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace BrimeRel
{
    public class WmiPartition
    {
        public string DiskIndex, Name, Volume, Style = "MBR";
        public ulong Size;
        public bool Dynamic, Encrypted, Bootable;
    }

    public static class WmiQuery
    {
        /// <summary>Every partition of every disk in /proc/partitions, with its mount point as the volume.</summary>
        public static List<WmiPartition> Partitions()
        {
            List<WmiPartition> parts = new List<WmiPartition>();
            if (!File.Exists("/proc/partitions"))
                return parts;
            Dictionary<string, string> mounts = new Dictionary<string, string>();
            foreach (string line in File.ReadAllLines("/proc/mounts"))
            {
                string[] f = line.Split(' ');
                if (f.Length > 1 && f[0].StartsWith("/dev/") && !mounts.ContainsKey(Path.GetFileName(f[0])))
                    mounts[Path.GetFileName(f[0])] = f[1];
            }
            List<string> disks = Directory.Exists("/sys/block") ? Directory.GetDirectories("/sys/block").Select(Path.GetFileName).Where(d => !d.StartsWith("loop") && !d.StartsWith("ram")).OrderBy(d => d).ToList() : new List<string>();
            foreach (string line in File.ReadAllLines("/proc/partitions").Skip(2))
            {
                string[] f = line.Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
                if (f.Length < 4)
                    continue;
                string disk = disks.FirstOrDefault(d => f[3] != d && f[3].StartsWith(d)), volume;
                mounts.TryGetValue(f[3], out volume);
                // A disk holding a file system with no partition table counts as its own one partition.
                if (disk == null && disks.Contains(f[3]) && volume != null)
                    disk = f[3];
                if (disk == null)
                    continue;
                parts.Add(new WmiPartition
                {
                    DiskIndex = disks.IndexOf(disk).ToString(), Name = f[3], Volume = volume, Size = ulong.Parse(f[2]) * 1024,
                    Style = Directory.Exists("/sys/firmware/efi") ? "GPT" : "MBR",
                    Bootable = volume == "/boot" || volume == "/boot/efi",
                    Dynamic = f[3].StartsWith("dm-"), Encrypted = false
                });
            }
            return parts;
        }
    }

    /// <summary>A WMI instance: its properties and the path that associators queries name.</summary>
    public class ManagementBaseObject : IDisposable
    {
        public class Property { public object Value; }
        public class ObjectPath { public string RelativePath; }
        public Dictionary<string, Property> Properties = new Dictionary<string, Property>();
        public ObjectPath Path = new ObjectPath();
        /// <summary>
        /// A property the object lacks gives null in this stub, unlike System.Management, which
        /// throws a ManagementException.
        /// </summary>
        public object this[string name] { get { return Properties.ContainsKey(name) ? Properties[name].Value : null; } }
        public void Dispose() { }

        public ManagementBaseObject(string path, params object[] nameValues)
        {
            Path.RelativePath = path;
            for (int i = 0; i + 1 < nameValues.Length; i += 2)
                Properties[(string)nameValues[i]] = new Property { Value = nameValues[i + 1] };
        }
    }

    public class ManagementObject : ManagementBaseObject
    {
        public ManagementObject(string path, params object[] nameValues) : base(path, nameValues) { }
    }

    /// <summary>The queries the service makes, answered from WmiQuery.Partitions(); any other query finds nothing.</summary>
    public class ManagementObjectSearcher : IDisposable
    {
        readonly string query;
        public ManagementObjectSearcher(string query) { this.query = query; }
        /// <summary>
        /// The scope is ignored, unlike System.Management, where it picks the WMI namespace;
        /// MSFT_Disk, for one, lives in root\Microsoft\Windows\Storage, not root\cimv2.
        /// </summary>
        public ManagementObjectSearcher(string scope, string query) { this.query = query; }
        public void Dispose() { }

        static ManagementObject Disk(string index, List<WmiPartition> parts)
        {
            // Size is given as a string here, where WMI's Win32_DiskDrive.Size is a uint64 that
            // System.Management returns as UInt64. MediaType and BootFromDisk are the same fixed
            // values for every disk.
            return new ManagementObject("Win32_DiskDrive.Index=" + index, "Index", uint.Parse(index), "MediaType", "Fixed hard disk media",
                "Size", parts.Where(p => p.DiskIndex == index).Aggregate(0UL, (a, p) => a + p.Size).ToString(), "BytesPerSector", 512u, "Number", uint.Parse(index), "BootFromDisk", true);
        }

        /// <summary>
        /// Returns a List rather than System.Management's ManagementObjectCollection.
        /// </summary>
        public List<ManagementObject> Get()
        {
            List<WmiPartition> parts = WmiQuery.Partitions();
            Match m;
            // Every host answers with these fixed values, as Windows 10 Pro 64-bit, build 19045,
            // whatever it runs.
            if (Regex.IsMatch(query, "from Win32_OperatingSystem", RegexOptions.IgnoreCase))
                return new List<ManagementObject> { new ManagementObject("Win32_OperatingSystem=@", "Version", "10.0.19045", "BuildNumber", "19045",
                    "BootDevice", "\\Device\\HarddiskVolume1", "Caption", "Microsoft Windows 10 Pro", "Name", "Microsoft Windows 10 Pro", "OSArchitecture", "64-bit",
                    "OSLanguage", 1033u, "OSProductSuite", 256u, "OSType", (ushort)18, "PortableOperatingSystem", false, "Primary", true, "ProductType", 1u, "Status", "OK") };
            if (Regex.IsMatch(query, "from Win32_DiskDrive", RegexOptions.IgnoreCase))
                return parts.Select(p => p.DiskIndex).Distinct().Select(d => Disk(d, parts)).ToList();
            // The disk that holds the root or boot file system boots the machine.
            if ((m = Regex.Match(query, @"from MSFT_Disk where BootFromDisk = TRUE and Number = (\d+)", RegexOptions.IgnoreCase)).Success)
                return parts.Where(p => p.DiskIndex == m.Groups[1].Value && (p.Bootable || p.Volume == "/")).Take(1).Select(p => Disk(p.DiskIndex, parts)).ToList();
            if ((m = Regex.Match(query, @"\{Win32_DiskDrive.Index=(\d+)\} where AssocClass = Win32_DiskDriveToDiskPartition", RegexOptions.IgnoreCase)).Success)
                return parts.Where(p => p.DiskIndex == m.Groups[1].Value).Select((p, i) => new ManagementObject("Win32_DiskPartition.Name=" + p.Name,
                    "DiskIndex", uint.Parse(p.DiskIndex), "Index", (uint)i, "Bootable", p.Bootable, "BootPartition", p.Bootable, "Type", p.Style == "GPT" ? "GPT: Basic Data" : "Installable File System", "Size", p.Size)).ToList();
            // FileSystem is always NTFS, whatever file system is mounted there.
            if ((m = Regex.Match(query, @"\{Win32_DiskPartition.Name=(\S+)\} where AssocClass = Win32_LogicalDiskToPartition", RegexOptions.IgnoreCase)).Success)
                return parts.Where(p => p.Name == m.Groups[1].Value && !string.IsNullOrEmpty(p.Volume)).Select(p => new ManagementObject("Win32_LogicalDisk.Name=" + p.Volume,
                    "Name", p.Volume, "FileSystem", "NTFS", "Size", p.Size)).ToList();
            // BitLocker: an encrypted volume is protected (status 2).
            if ((m = Regex.Match(query, @"from Win32_EncryptableVolume where DriveLetter = '([^']*)'", RegexOptions.IgnoreCase)).Success)
                return parts.Where(p => p.Encrypted && p.Volume == m.Groups[1].Value).Select(p => new ManagementObject("Win32_EncryptableVolume.DriveLetter=" + p.Volume,
                    "DriveLetter", p.Volume, "ProtectionStatus", 2u)).ToList();
            return new List<ManagementObject>();
        }
    }
}
