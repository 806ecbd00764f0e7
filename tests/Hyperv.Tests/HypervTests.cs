// Tests of 005 Hyperv: each job on a copy of the stand-in Hyper-V host (stubs/HyperV/host), backups and restores started from
// HyperVBackup.exe; then the rules they rest on. Needs LD_PRELOAD of stubs/win32/libwin32stub.so (Windows path separators).
using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using Hyperv;
using Xunit;

namespace Tests
{
    public class HypervTests
    {
        /// <summary>
        /// The VM's ID in the stub host. It is also part of the backup folder name and the INI
        /// section name.
        /// </summary>
        const string Id = "5C1F3A8E-2B7D-4E61-9A0C-7D2E8F4B1A63";
        /// <summary>
        /// The differencing disk of data.vhdx, as the merge test below shows.
        /// </summary>
        const string Child = "data_9E4B2C71-6A3D-4F85-B1E0-3C7A9D5E2F18.avhdx";
        /// <summary>
        /// HyperVBackup.exe sits in this folder. IBLocalAppPath.txt and changefile.txt are read
        /// from it or written to it.
        /// </summary>
        static readonly string Bin = Path.GetDirectoryName(typeof(vmbackup).Assembly.Location);
        readonly string root, host, backup, disks;
        readonly vmbackup vb = new vmbackup();

        /// <summary>A fresh host copy, data root and backup root for each test.</summary>
        public HypervTests()
        {
            // xUnit builds a new instance for each test, so each test gets its own host copy and
            // backup root.
            root = TestPaths.NewFolder("hyperv");
            host = Path.Combine(root, "host");
            backup = Path.Combine(root, "backup");
            disks = Path.Combine(host, "VMs", "web01", "Virtual Hard Disks");
            Copy(Path.GetFullPath(Path.Combine(Bin, "..", "..", "stubs", "HyperV", "host")), host);
            Directory.CreateDirectory(Path.Combine(root, "IBCOMMON"));
            // IBLocalAppPath.txt is written as UTF-16 with a trailing slash. It points the code at
            // root, which is why HypervTotalSize.txt is expected under root/IBCOMMON.
            File.WriteAllText(Path.Combine(Bin, "IBLocalAppPath.txt"), root + "/", Encoding.Unicode);
            // This environment variable is process-wide. It reaches the in-process vmbackup calls
            // and, by inheritance, every HyperVBackup.exe this test starts.
            Environment.SetEnvironmentVariable("STUB_HYPERV_HOST", Path.Combine(host, "HyperVHost.ini"));
            // iblocalpath is static and would otherwise carry over between tests.
            vmbackup.iblocalpath = "";
        }

        static void Copy(string from, string to)
        {
            // Subfolders are created before files so that each File.Copy target folder exists.
            // Paths are rebased by cutting off the source prefix, so from/VMs/web01 becomes
            // to/VMs/web01.
            foreach (string dir in Directory.GetDirectories(from, "*", SearchOption.AllDirectories))
                Directory.CreateDirectory(to + dir.Substring(from.Length));
            // Also creates the target itself when the source has no subfolders.
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
                File.Copy(file, to + file.Substring(from.Length));
        }

        static int Run(params string[] args)
        {
            // Each argument is wrapped in double quotes so that paths with spaces, such as
            // "Virtual Hard Disks", stay one argument.
            Process p = Process.Start(new ProcessStartInfo("mono", "\"" + Path.Combine(Bin, "HyperVBackup.exe") + "\" " + string.Join(" ", args.Select(a => "\"" + a + "\""))) { UseShellExecute = false });
            try
            {
                // A run longer than five minutes fails the test, and a child that is still alive
                // is killed in the finally block.
                Assert.True(p.WaitForExit(300000), "HyperVBackup.exe did not end");
                return p.ExitCode;
            }
            finally { if (!p.HasExited) p.Kill(); }
        }

        string VmFolder { get { return Path.Combine(backup, "web01_" + Id); } }
        string Ini { get { return VmFolder + "/Hypervbackup.ini"; } }

        /// <summary>
        /// Overwrites text.Length bytes in place without changing the file length. For example,
        /// offset 5 * 4096 writes "changed" at byte 20480. ASCII keeps the byte count equal to the
        /// character count.
        /// </summary>
        static void Write(string file, long offset, string text)
        {
            using (FileStream f = new FileStream(file, FileMode.Open)) { f.Position = offset; f.Write(Encoding.ASCII.GetBytes(text), 0, text.Length); }
        }

        static bool Same(string a, string b) { return File.ReadAllBytes(a).SequenceEqual(File.ReadAllBytes(b)); }

        [Fact]
        public void FullThenIncrementalBackup_WritesTheDisksAndTheIni()
        {
            Assert.Equal(0, Run("backup", backup, "web01", Id));
            // Backupcount in the VM's section counts completed backups: 1 after the first and 2
            // after the second.
            Assert.Equal("1", vmbackup.readini(Ini, Id, "Backupcount", ""));
            Assert.True(File.Exists(VmFolder + "/configuration/Virtual Machines/" + Id + ".vmcx"));
            Write(Path.Combine(disks, "web01.vhdx"), 5 * 4096, "changed");
            Write(Path.Combine(disks, Child), 2 * 4096, "changed");

            Assert.Equal(0, Run("backup", backup, "web01", Id));

            Assert.Equal("2", vmbackup.readini(Ini, Id, "Backupcount", ""));
            // After the incremental backup, each backed-up disk, including the changed base and
            // the changed child, must equal the host's disk byte for byte.
            foreach (string disk in new[] { "web01.vhdx", "data.vhdx", Child })
                Assert.True(Same(Path.Combine(disks, disk), Path.Combine(VmFolder, disk)), disk);
            // changefile.txt must hold exactly one line after the two backups.
            Assert.Single(File.ReadAllLines(Path.Combine(Bin, "changefile.txt")));
        }

        /// <summary>A VM the host does not have: the backup fails and its folder holds nothing of web01.</summary>
        [Fact]
        public void Backup_OfAnUnknownVm_HoldsNothingOfAnotherVm()
        {
            string folder = Path.Combine(backup, "ghost99_11111111-2222-3333-4444-555555555555");

            Assert.Equal(1, Run("backup", backup, "ghost99", "11111111-2222-3333-4444-555555555555"));

            // A VM missing from the host still gets a name_ID folder, but only with its INI.
            Assert.Equal(new[] { "Hypervbackup.ini" }, Directory.GetFiles(folder, "*", SearchOption.AllDirectories).Select(Path.GetFileName));
            Assert.DoesNotContain("web01", File.ReadAllText(folder + "/Hypervbackup.ini"));
        }

        [Fact]
        public void BackupTotalSize_IsTheDisksForAFullBackup()
        {
            long total = 0;
            // Each entry is the VM name, two backspace characters, then the ID.
            vb.GetBackupTotalSize(new[] { "web01\b\b" + Id }.ToList(), backup, ref total);
            // The expected total is 32768 + 16384 + 16384 = 65536 bytes.
            Assert.Equal(32768 + 16384 + 16384, total);
            Assert.Equal(total.ToString(), File.ReadAllText(root + "/IBCOMMON/HypervTotalSize.txt"));
        }

        [Fact]
        public void RestoreAsCopy_ImportsTheVmWithANewId()
        {
            Run("backup", backup, "web01", Id);
            Assert.Equal(0, Run("restore", VmFolder, root + "/restore"));
            string vmcx = Directory.GetFiles(root + "/restore/Virtual Machines", "*.vmcx").Single();
            // A restore as a copy gives the configuration file a new ID, and the host description
            // registers that ID.
            Assert.NotEqual(Id, Path.GetFileNameWithoutExtension(vmcx));
            Assert.Contains(Path.GetFileNameWithoutExtension(vmcx), File.ReadAllText(Path.Combine(host, "HyperVHost.ini")));
            Assert.True(Same(Path.Combine(disks, Child), root + "/restore/Virtual Hard Disks/" + Child));
        }

        [Fact]
        public void RestoreAsCopy_WithoutTheSwitch_ImportsWithTheAdapterDisconnected()
        {
            Run("backup", backup, "web01", Id);
            // Removing the External switch and the VM's registration leaves the copied
            // configuration with an adapter bound to a switch the host no longer has.
            File.WriteAllText(Path.Combine(host, "HyperVHost.ini"), File.ReadAllText(Path.Combine(host, "HyperVHost.ini")).Replace("Switches=External", "Switches=").Replace("VMs=" + Id, "VMs="));
            string error = "", newid = "", config = VmFolder + "/configuration/Virtual Machines/" + Id + ".vmcx";
            // The plain import fails. Removing the network adapter and importing again succeeds
            // and fills newid.
            Assert.False(vb.power_vmrestore_newid(VmFolder, Id, "web01", config, VmFolder, root + "/r/disks", root + "/r", ref newid, ref error));
            Assert.True(vb.removenetworkadapterandexecute(VmFolder, root + "/r/disks", config, root + "/r", ref newid, ref error));
            // The imported configuration file is named by the upper-cased new ID and has an empty
            // adapter list.
            Assert.Contains("NetworkAdapters=\n", File.ReadAllText(root + "/r/Virtual Machines/" + newid.ToUpper() + ".vmcx"));
        }

        [Fact]
        public void RestoreInPlace_PutsTheFilesBackAndRegistersTheVm()
        {
            Run("backup", backup, "web01", Id);
            // Damages the first bytes of the base disk so the in-place restore must write it back.
            Write(Path.Combine(disks, "web01.vhdx"), 0, "damaged");
            Assert.Equal(0, Run("restoreinplace", VmFolder));
            Assert.True(Same(Path.Combine(disks, "web01.vhdx"), VmFolder + "/web01.vhdx"));

            // With the VM unregistered and its configuration folder deleted, the second in-place
            // restore must register it again and recreate its .vmgs file.
            File.WriteAllText(Path.Combine(host, "HyperVHost.ini"), File.ReadAllText(Path.Combine(host, "HyperVHost.ini")).Replace("VMs=" + Id, "VMs="));
            Directory.Delete(Path.Combine(host, "VMs", "web01", "Virtual Machines"), true);
            Assert.Equal(0, Run("restoreinplace", VmFolder));
            Assert.Contains("VMs=" + Id, File.ReadAllText(Path.Combine(host, "HyperVHost.ini")));
            Assert.True(File.Exists(Path.Combine(host, "VMs", "web01", "Virtual Machines", Id + ".vmgs")));
        }

        [Fact]
        public void MergeVhds_MergesTheChainIntoItsBase()
        {
            Directory.CreateDirectory(root + "/m");
            foreach (string disk in new[] { "data.vhdx", Child })
                File.Copy(Path.Combine(disks, disk), root + "/m/" + disk);
            Hashtable map = new Hashtable();
            string parent = "";
            // Merge_vhds is given the child path and returns the base it merged into through
            // parent. That path may use backslashes, hence the normalising Replace.
            Assert.True(vb.Merge_vhds(root + "/m", "", root + "/m/" + Child, ref map, ref parent));
            Assert.Equal(root + "/m/data.vhdx", parent.Replace('\\', '/'));
            // After the merge, the child file is gone and the base holds the child's changed block
            // text.
            Assert.False(File.Exists(root + "/m/" + Child));
            Assert.Contains("data disk block 1 changed", File.ReadAllText(root + "/m/data.vhdx"));
        }

        [Fact]
        public void AttachDisk_AddsADriveThenSetsItsDisk()
        {
            // The _newvm call adds a drive at controller location "SCSI,0,1". The plain call then
            // sets that drive's disk, which the configuration stores as "location|path".
            Assert.True(vb.attach_IDE_CONTROLLER_newvm(Id, "SCSI,0,1", Path.Combine(disks, "data.vhdx")));
            Assert.True(vb.attach_IDE_CONTROLLER(Id, "SCSI,0,1", Path.Combine(disks, "web01.vhdx")));
            string vmcx = File.ReadAllText(Path.Combine(host, "VMs", "web01", "Virtual Machines", Id + ".vmcx"));
            Assert.Contains("SCSI,0,1|" + Path.Combine(disks, "web01.vhdx"), vmcx);
        }

        [Fact]
        public void SameConfig_HoldsUntilTheDisksChange()
        {
            Run("backup", backup, "web01", Id);
            // Right after a backup, the stored configuration matches the host. Attaching one more
            // disk is enough to break the match.
            Assert.True(vmbackup.check_sameconfig(Ini, "web01", Id));
            File.WriteAllBytes(Path.Combine(disks, "extra.vhdx"), new byte[4096]);
            vb.attach_IDE_CONTROLLER_newvm(Id, "SCSI,0,1", Path.Combine(disks, "extra.vhdx"));
            Assert.False(vmbackup.check_sameconfig(Ini, "web01", Id));
        }

        [Fact]
        public void Completeness_FailsWhenAConfigurationFileIsMissing()
        {
            Run("backup", backup, "web01", Id);
            Assert.True(vb.check_for_virtualmachine(VmFolder));
            // Removing one configuration file from the backup copy makes the completeness check
            // fail.
            File.Delete(VmFolder + "/configuration/Virtual Machines/" + Id + ".vmgs");
            Assert.False(vb.check_for_virtualmachine(VmFolder));
        }

        [Fact]
        public void NameEncoding_RoundTripsTheCharactersWindowsForbids()
        {
            // Each character Windows forbids in file names becomes '%' plus a fixed code, and
            // decoding reverses it.
            Assert.Equal("a%58b%42c%63", vb.HyperVMachineNameEncode("a:b*c?"));
            Assert.Equal("a:b*c?", vb.HyperVMachineNameDecode("a%58b%42c%63"));
            Assert.True(vb.IsEncodedForHyperV("a%58b"));
            Assert.False(vb.isVMNameValidFilePath("a:b"));
            // Leading and trailing spaces, the trailing dot and the ':' are dropped.
            Assert.Equal("web01", vb.modifyVMNameToValidFilePath(" web:01. "));
        }

        [Fact]
        public void FullOrIncremental_IncrementalOnlyOverAnIntactSetWithTheSameChains()
        {
            string type = "", kind = "", last = "";
            // decide rebuilds the disk chains from the host on each call, so it sees disks
            // attached since the last call.
            Func<string> decide = () =>
            {
                Hashtable chains = new Hashtable();
                vb.GetVMMachinesvhdrecursive("web01", Id, ref chains);
                vb.getFull_IncStatus("web01", Id, Ini, Id, ref type, ref kind, chains, VmFolder, ref last);
                return type;
            };
            Assert.Equal("FULLBACKUP", decide());
            Run("backup", backup, "web01", Id);
            // The sequence runs as follows. With no backup, the result is full. After a backup, it
            // is incremental. Deleting a backed-up disk copy forces a full backup. After another
            // backup, adding a child disk under Child and attaching it forces a full backup again.
            Assert.Equal("INCBACKUP", decide());
            File.Delete(VmFolder + "/data.vhdx");
            Assert.Equal("FULLBACKUP", decide());
            Run("backup", backup, "web01", Id);
            File.WriteAllBytes(Path.Combine(disks, "new.avhdx"), new byte[16384]);
            File.AppendAllText(Path.Combine(host, "HyperVHost.ini"), "[Disk " + Path.Combine(disks, "new.avhdx") + "]\nParent=" + Path.Combine(disks, Child) + "\n");
            vb.attach_IDE_CONTROLLER(Id, "SCSI,0,0", Path.Combine(disks, "new.avhdx"));
            Assert.Equal("FULLBACKUP", decide());
        }

        [Fact]
        public void Ini_RoundTripsSeparatorsAndPathKeys()
        {
            string ini = root + "/t.ini", value = "\u0006a\u0006b" + "\b" + "c";
            vmbackup.writeini(ini, Id, "/tmp x y.vhdx", value);
            vmbackup.writeini(ini, Id, "/tmpxy.vhdx", "rct1:2");
            Assert.Equal(value, vmbackup.readini(ini, Id, "/tmp x y.vhdx", ""));
            Assert.Equal("rct1:2", vmbackup.readini(ini, Id, "/tmpxy.vhdx", ""));
            // A missing key returns the given default.
            Assert.Equal("none", vmbackup.readini(ini, Id, "missing", "none"));
        }

        [Fact]
        public void NameDecode_CodeFollowedByADigit()
        {
            // A forbidden character followed by digits must decode back correctly, so digits after
            // a code are not read as part of it.
            Assert.Equal("a:1|2", vb.HyperVMachineNameDecode(vb.HyperVMachineNameEncode("a:1|2")));
        }

        [Fact]
        public void NetworkErrorOnlyWhenTheSwitchIsMissing()
        {
            Run("backup", backup, "web01", Id);
            string error = "", config = VmFolder + "/configuration/Virtual Machines/" + Id + ".vmcx";
            // The adapter error is reported only once the External switch is gone from the host.
            Assert.False(vb.Get_netorkadaptererror(VmFolder, Id, "web01", config, VmFolder, root + "/r/disks", root + "/r", ref error));
            File.WriteAllText(Path.Combine(host, "HyperVHost.ini"), File.ReadAllText(Path.Combine(host, "HyperVHost.ini")).Replace("Switches=External", "Switches="));
            Assert.True(vb.Get_netorkadaptererror(VmFolder, Id, "web01", config, VmFolder, root + "/r/disks", root + "/r", ref error));
        }

        [Fact]
        public void VmListKeepsOneEntryPerVm()
        {
            string ini = root + "/list.ini";
            // write_vmlist must not append a second entry when the same name and ID are already in
            // the list.
            vmbackup.writeini(ini, "Backup", "VM", "web01\u0006" + Id);
            vb.write_vmlist("web01", Id, ini);
            Assert.Equal("web01\u0006" + Id, vmbackup.readini(ini, "Backup", "VM", ""));
        }
    }
}
