// Stand-in for the WMI disk and partition queries (Win32_DiskDrive, Win32_DiskPartition, BitLocker): read from Linux /proc and /sys.
using System.Collections.Generic;
using System.IO;
using System.Linq;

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
                string disk = disks.FirstOrDefault(d => f[3] != d && f[3].StartsWith(d));
                if (disk == null)
                    continue;
                string volume;
                mounts.TryGetValue(f[3], out volume);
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
}
