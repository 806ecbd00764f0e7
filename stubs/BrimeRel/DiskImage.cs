// Stand-in for the disk-image library (BriveDor.DiskImageBackup, also imported as IDrive.DiskImageBackup): volumes and disks
// come from the WMI stand-in; an image is made by the disk-image exe stand-in from the command this class prepares.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace BriveDor.DiskImageBackup
{
    /// <summary>Progress figures shared with the service's progress messages.</summary>
    public static class DiskImageBackup
    {
        public static long nCountValCompleted;
        public static TimeSpan timeTaken;
        public static TimeSpan tmEstimatedTimeLeft;
        public static TimeSpan TotalTimeElaplsed;
    }

    public class DiskBackup
    {
        public enum PartitionType { NONE, MBR, GPT }

        public class VolumeInfo
        {
            public ulong Capacity { get; set; }
        }

        public class BootablePartition
        {
            public ulong NumberOfBlocks { get; set; }
            public ulong BlockSize { get; set; }
        }

        public static string DiskImageDestinationPath = string.Empty;

        public VolumeInfo GetVolumeInfo(string sDrive)
        {
            var part = BrimeRel.WmiQuery.Partitions().FirstOrDefault(p => string.Equals(p.Volume, sDrive, StringComparison.OrdinalIgnoreCase));
            return new VolumeInfo { Capacity = part == null ? 0 : part.Size };
        }

        public PartitionType GetDiskPartitionType(string sVolume)
        {
            var part = BrimeRel.WmiQuery.Partitions().FirstOrDefault(p => p.Volume == sVolume);
            return part == null ? PartitionType.NONE : (PartitionType)Enum.Parse(typeof(PartitionType), part.Style);
        }

        public string GetOSDrive()
        {
            return Path.GetPathRoot(Environment.SystemDirectory.Length > 0 ? Environment.SystemDirectory : "/");
        }

        public bool IsSingleSystemOSPartition()
        {
            return !isBootablePartitionPresent(GetDiskIndex(GetOSDrive()));
        }

        public string GetDiskIndex(string sVolume)
        {
            var part = BrimeRel.WmiQuery.Partitions().FirstOrDefault(p => p.Volume == sVolume);
            return part == null ? "0" : part.DiskIndex;
        }

        public List<BootablePartition> GetBootablePartitionInfo(string diskIndex)
        {
            return BrimeRel.WmiQuery.Partitions().Where(p => p.DiskIndex == diskIndex && p.Bootable)
                .Select(p => new BootablePartition { NumberOfBlocks = p.Size / 512, BlockSize = 512 }).ToList();
        }

        public bool isBootablePartitionPresent(string diskIndex)
        {
            return GetBootablePartitionInfo(diskIndex).Count > 0;
        }

        /// <summary>
        /// The disk-image exe's arguments: "if=source of=image bs=blocksize count=size [incr]"; the source is the disk id (the
        /// device) when that names a local file or folder standing for the device, else the drive.
        /// </summary>
        public string PrepareDriveBackupCommand(string sSource, string sImageFile, string sDiskId, string sDiskSize, bool bSystemImage, out ulong size, bool bIncremental)
        {
            ulong.TryParse(sDiskSize, out size);
            return "if=" + (File.Exists(sDiskId) || Directory.Exists(sDiskId) ? sDiskId : sSource) + " of=" + sImageFile + " bs=1048576 count=" + size + (bIncremental ? " incr" : string.Empty);
        }
    }
    public class DiskDetails
    {
        public string Index { get; set; }
        public string MediaType { get; set; }
    }

    /// <summary>Disks and their volumes as the restore views show them (disk 0 holds the fixed drive roots of this machine).</summary>
    public class RestoreUtil
    {
        public RestoreUtil(string sUser, string sProfile) { }

        public List<DiskDetails> GetDiskInformation()
        {
            return new List<DiskDetails> { new DiskDetails { Index = "0", MediaType = "Fixed hard disk media" } };
        }

        public List<string> GetVolumesOfDisk(string sDiskIndex)
        {
            return sDiskIndex == "0" ? DriveInfo.GetDrives().Where(d => d.IsReady && d.DriveType == DriveType.Fixed).Select(d => d.Name).ToList() : new List<string>();
        }

        public List<string> GetVolumesOfDiskHDD(string sDiskIndex)
        {
            return GetVolumesOfDisk(sDiskIndex);
        }
    }
}
