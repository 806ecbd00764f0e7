// HyperVBackup.exe: runs one job of the Hyperv library, as the Hyper-V screen and the service's advanced-backup request ask:
//   [-term <file>] backup <backup root> <vm name> <vm id> [<vm name> <vm id> ...]   full or incremental backup of each VM
//                                                                                    into <backup root>\<encoded name>_<vm id>
//   [-term <file>] restore <vm backup folder> <target folder>                        import a copy with a new id into the target
//   [-term <file>] restoreinplace <vm backup folder>                                 put the files back and register the VM
// -term names the service's term file ("3" in it cancels). The exit code is 0 when the job succeeded.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Hyperv;

namespace HyperVBackup
{
    static class Program
    {
        static int Main(string[] args)
        {
            List<string> a = args.ToList();
            if (a.Count > 1 && a[0] == "-term")
            {
                vmbackup.termfile = a[1];
                a.RemoveRange(0, 2);
            }
            vmbackup vb = new vmbackup();
            string command = a.Count > 1 ? a[0] : "";
            bool ok = command == "backup" && a.Count >= 4 ? Backup(vb, a[1], a.Skip(2).ToList())
                : command == "restore" && a.Count >= 3 ? Restore(vb, a[1], a[2])
                : command == "restoreinplace" ? RestoreInPlace(vb, a[1])
                : Usage();
            vmbackup.writetrace("HyperVBackup " + string.Join(" ", args) + (ok ? " succeeded" : " failed"));
            return ok ? 0 : 1;
        }

        static bool Usage()
        {
            Console.Error.WriteLine("usage: HyperVBackup.exe [-term <file>] backup <root> <vm name> <vm id> ... | restore <vm folder> <target> | restoreinplace <vm folder>");
            return false;
        }

        static bool Backup(vmbackup vb, string root, List<string> vms)
        {
            List<string> machines = new List<string>();
            for (int i = 0; i + 1 < vms.Count; i += 2)
            {
                machines.Add(vms[i] + "\b\b" + vms[i + 1]);
            }
            string common = vb.get_iblocalpath() + "\\IBCOMMON\\";
            Directory.CreateDirectory(common);
            File.WriteAllText(common + "HypervBackupSize.txt", "0");
            long total = 0;
            vb.GetBackupTotalSize(machines, root, ref total);
            bool ok = true;
            foreach (string machine in machines)
            {
                string[] m = machine.Split('\b');
                string folder = root + "\\" + vb.ConvertMachineNameForHyperV(m[0]) + "_" + m[2];
                string error = "";
                vb.vm_backup(m[0], m[2], folder, ref error, machines);
                ok &= vmbackup.readini(folder + "\\Hypervbackup.ini", m[2], "status", "") == "success";
                Console.WriteLine(m[0] + ": " + vmbackup.readini(folder + "\\Hypervbackup.ini", m[2], "status", "failure") + " " + error);
            }
            return ok;
        }

        static bool Restore(vmbackup vb, string folder, string target)
        {
            string ini = folder + "\\Hypervbackup.ini";
            string vmname = vmbackup.readini(ini, "VMDET", "Name", ""), vmid = vmbackup.readini(ini, "VMDET", "VID", ""), error = "";
            if (!vb.check_for_virtualmachine(folder))
            {
                return false;
            }
            if (vmbackup.readini(ini, vmid, "Duplicate_parent", "").Length > 0)
            {
                return vb.generatenewidrestore_withduplicateparent(vmname, vmid, folder);
            }
            string config = folder + "\\configuration\\" + vmbackup.readini(ini, "Config", "ConfigurationFile", "");
            string disks = target + "\\Virtual Hard Disks";
            if (vb.power_vmrestore(folder, vmid, vmname, config, folder, disks, target, ref error))
            {
                return true;
            }
            string newid = "";
            return vb.Get_netorkadaptererror(folder, vmid, vmname, config, folder, disks, target, ref error)
                && vb.removenetworkadapterandexecute(folder, disks, config, target, ref newid, ref error);
        }

        /// <summary>Writes the disks back over the VM's own; a VM that is gone gets its configuration back and is registered again.</summary>
        static bool RestoreInPlace(vmbackup vb, string folder)
        {
            string ini = folder + "\\Hypervbackup.ini";
            string vmname = vmbackup.readini(ini, "VMDET", "Name", ""), vmid = vmbackup.readini(ini, "VMDET", "VID", ""), error = "";
            ushort state = 0;
            bool exists = vb.checkvmid(vmid, ref state);
            if (!vb.check_for_virtualmachine(folder) || (exists && !vmbackup.check_sameconfig(ini, vmname, vmid)))
            {
                return false;
            }
            bool ok = true;
            foreach (string disk in vmbackup.readini(ini, "Allvhds", "list", "").Split(vmbackup.ch_6).Where(d => d.Length > 0))
            {
                ok &= vmbackup.write_File(folder + "\\" + disk, vmbackup.readini(ini, disk, "path", ""), vmid);
            }
            if (exists)
            {
                return ok;
            }
            string configfile = vmbackup.readini(ini, "Config", "ConfigurationFile", "");
            string[] files = vmbackup.readini(ini, "Source Config", "VirtualMachineFiles", "").Split(vmbackup.ch_6).Where(f => f.Length > 0).ToArray();
            string dataroot = files[0].Substring(0, files[0].Length - configfile.Length - 1);
            foreach (string file in files)
            {
                Directory.CreateDirectory(vb.getdirindexvhd(file));
                ok &= vmbackup.write_File(folder + "\\configuration\\" + file.Substring(dataroot.Length + 1), file, vmid);
            }
            return ok && vb.power_vmrestore_sameconfig(dataroot + "\\" + configfile, ref error);
        }
    }
}
