// Stand-in for the VSS snapshot creation behind Util.GetSnapshotPathsForFolderPaths: one "shadow copy" per volume, named like
// Windows shadow-copy devices and recorded in VSSSnapshots.txt; the virtual path is the folder inside that shadow copy.
using System.Collections.Generic;
using System.IO;
using IDComponent.Utility;

namespace BrimeRel
{
    public static class VssSnapshot
    {
        public static Dictionary<string, string> GetSnapshotPathsForFolderPaths(this Util objUtil, List<string> listPath, ref Dictionary<string, string> virtualPaths, bool bPersistent)
        {
            Dictionary<string, string> snapshots = new Dictionary<string, string>();
            Dictionary<string, string> byVolume = new Dictionary<string, string>();
            string record = (objUtil.APPDATA_PATH + objUtil.IBCOMMON + "\\VSSSnapshots.txt").Replace('\\', '/');
            int next = File.Exists(record) ? File.ReadAllLines(record).Length + 1 : 1;
            foreach (string path in listPath)
            {
                if (string.IsNullOrEmpty(path) || !(Directory.Exists(path.Replace('\\', '/')) || File.Exists(path.Replace('\\', '/'))))
                    continue;
                string volume = Path.GetPathRoot(Path.GetFullPath(path.Replace('\\', '/')));
                string device;
                if (!byVolume.TryGetValue(volume, out device))
                {
                    // No shadow copy is created; the device name is only written to the record,
                    // numbered on from its line count, so each run names new devices.
                    device = @"\\?\GLOBALROOT\Device\HarddiskVolumeShadowCopy" + next++;
                    byVolume[volume] = device;
                    File.AppendAllText(record, device + "|" + volume + System.Environment.NewLine);
                }
                snapshots[path] = device;
                virtualPaths[path] = device + "\\" + Path.GetFullPath(path.Replace('\\', '/')).Substring(volume.Length).Replace('/', '\\');
            }
            return snapshots;
        }
    }
}
