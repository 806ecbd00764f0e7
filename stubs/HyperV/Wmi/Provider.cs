// Stand-in for the Hyper-V WMI provider (root\virtualization\v2): Msvm_ComputerSystem, setting data, storage allocation,
// reference points, and the management (export) and snapshot services, built from the local host description.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using HyperVStandIn;

namespace System.Management
{
    internal static class Provider
    {
        public static readonly string Namespace = @"\\" + Environment.MachineName + @"\root\virtualization\v2";
        static readonly Dictionary<string, ManagementObject> jobs = new Dictionary<string, ManagementObject>();

        static ManagementObject Make(string cls, string keyName, string key, params object[] props)
        {
            ManagementObject o = new ManagementObject(cls, keyName, key);
            for (int i = 0; i + 1 < props.Length; i += 2)
                o[(string)props[i]] = props[i + 1];
            return o;
        }

        static string DataRoot(string vm) { return Path.GetDirectoryName(Path.GetDirectoryName(HyperVHost.VMConfig(vm))); }

        static ManagementObject ComputerSystem(string vm)
        {
            string name = HyperVHost.VM(vm).Get("VM", "Name");
            return Make("Msvm_ComputerSystem", "Name", vm, "Name", vm, "ElementName", name, "Caption", "Virtual Machine",
                "EnabledState", ushort.Parse(HyperVHost.Get("VM " + vm, "EnabledState") == "" ? "3" : HyperVHost.Get("VM " + vm, "EnabledState")));
        }

        static ManagementObject Settings(string vm, string snapshot)
        {
            Ini def = HyperVHost.VM(vm);
            string type = snapshot == null ? "Microsoft:Hyper-V:System:Realized"
                : HyperVHost.Get("Snapshot " + snapshot, "Type") == "Recovery" ? "Microsoft:Hyper-V:Snapshot:Recovery" : "Microsoft:Hyper-V:Snapshot:Realized";
            return Make("Msvm_VirtualSystemSettingData", "InstanceID", "Microsoft:" + (snapshot ?? vm),
                "InstanceID", "Microsoft:" + (snapshot ?? vm), "VirtualSystemIdentifier", vm, "VirtualSystemType", type,
                "ElementName", snapshot == null ? def.Get("VM", "Name") : HyperVHost.Get("Snapshot " + snapshot, "Name"),
                "ConfigurationDataRoot", HyperVHost.Win(DataRoot(vm)), "SnapshotDataRoot", HyperVHost.Win(DataRoot(vm)),
                "ConfigurationFile", snapshot == null ? @"Virtual Machines\" + Path.GetFileName(HyperVHost.VMConfig(vm)) : @"Snapshots\" + snapshot + ".vmcx",
                "VirtualSystemSubType", "Microsoft:Hyper-V:SubType:" + def.Get("VM", "Generation"), "Version", def.Get("VM", "Version"));
        }

        static IEnumerable<ManagementObject> Disks(string vm)
        {
            return HyperVHost.Drives(HyperVHost.VM(vm)).Select(d => Make("Msvm_StorageAllocationSettingData", "InstanceID", "Microsoft:" + vm + @"\" + d.Key,
                "InstanceID", "Microsoft:" + vm + @"\" + d.Key, "ResourceType", (ushort)31, "ElementName", "Hard Disk Image",
                "Parent", d.Key, "HostResource", new[] { HyperVHost.Win(d.Value) }));
        }

        static ManagementObject ReferencePoint(string id)
        {
            return Make("Msvm_VirtualSystemReferencePoint", "InstanceID", "Microsoft:" + id, "InstanceID", "Microsoft:" + id,
                "VirtualSystemIdentifier", HyperVHost.Get("ReferencePoint " + id, "VMId"),
                "ResilientChangeTrackingIdentifiers", HyperVHost.List(HyperVHost.Get("ReferencePoint " + id, "RCT")).ToArray());
        }

        static IEnumerable<string> Snapshots(string vm) { return HyperVHost.List(HyperVHost.Get("VM " + vm, "Snapshots")); }

        public static IEnumerable<ManagementObject> Instances(string cls)
        {
            List<string> vms = HyperVHost.VMs();
            switch (cls.ToLowerInvariant())
            {
                case "msvm_computersystem":
                    return new[] { Make("Msvm_ComputerSystem", "Name", Environment.MachineName, "Name", Environment.MachineName,
                        "ElementName", Environment.MachineName, "Caption", "Hosting Computer System", "EnabledState", (ushort)2) }
                        .Concat(vms.Select(ComputerSystem)).ToList();
                case "msvm_virtualsystemsettingdata":
                    return vms.SelectMany(v => new[] { Settings(v, null) }.Concat(Snapshots(v).Select(s => Settings(v, s)))).ToList();
                case "msvm_storageallocationsettingdata":
                    return vms.SelectMany(Disks).ToList();
                case "msvm_virtualsystemreferencepoint":
                    return vms.SelectMany(v => HyperVHost.List(HyperVHost.Get("VM " + v, "ReferencePoints"))).Select(ReferencePoint).ToList();
                case "msvm_virtualsystemmanagementservice":
                case "msvm_virtualsystemsnapshotservice":
                    return new[] { Make(cls, "Name", cls, "Name", cls) };
                case "msvm_virtualsystemexportsettingdata":
                    return new[] { Make("Msvm_VirtualSystemExportSettingData", "InstanceID", "Microsoft:Export", "InstanceID", "Microsoft:Export",
                        "CopySnapshotConfiguration", (byte)0, "CopyVmRuntimeInformation", true, "CopyVmStorage", false, "CreateVmExportSubdirectory", true) };
                case "msvm_concretejob":
                    return jobs.Values.ToList();
                default:
                    return new ManagementObject[0];
            }
        }

        public static ManagementObject Resolve(string path)
        {
            // Only the class name and key value are matched; the host and namespace in the path
            // are ignored.
            Match m = Regex.Match(path ?? "", @"(\w+)\.\w+=""(.*)""$");
            return m.Success ? Instances(m.Groups[1].Value).FirstOrDefault(o => o.Key.Replace(@"\\", @"\") == m.Groups[2].Value.Replace(@"\\", @"\")) : null;
        }

        static string VmOf(ManagementObject o) { return Convert.ToString(o.ClassName == "Msvm_ComputerSystem" ? o["Name"] : o["VirtualSystemIdentifier"]); }

        public static IEnumerable<ManagementObject> Related(ManagementObject o, string relatedClass, string association)
        {
            string rel = (relatedClass ?? "").ToLowerInvariant(), assoc = (association ?? "").ToLowerInvariant();
            if (o.ClassName == "Msvm_ComputerSystem" && o.Key == Environment.MachineName)
                return assoc == "msvm_hosteddependency" || rel == "msvm_computersystem" ? Instances("Msvm_ComputerSystem").Skip(1) : new ManagementObject[0];
            string vm = VmOf(o);
            if (rel == "msvm_virtualsystemsettingdata")
                return new[] { Settings(vm, null) }.Concat(Snapshots(vm).Select(s => Settings(vm, s))).ToList();
            if (rel == "msvm_storageallocationsettingdata" && o.ClassName == "Msvm_VirtualSystemSettingData" && o.Key == "Microsoft:" + vm)
                return Disks(vm);
            if (rel == "msvm_virtualsystemreferencepoint")
                return Instances(relatedClass).Where(r => VmOf(r) == vm);
            if (rel == "msvm_virtualsystemexportsettingdata")
                return Instances(relatedClass);
            return new ManagementObject[0];
        }

        public static IEnumerable<ManagementObject> Relationships(ManagementObject o, string association)
        {
            if (!string.Equals(association, "Msvm_ReferencePointOfVirtualSystem", StringComparison.OrdinalIgnoreCase))
                return new ManagementObject[0];
            return Related(o, "Msvm_VirtualSystemReferencePoint", null).Select(r => Make(association, "Dependent", r.Path.Path,
                "Antecedent", o.Path.Path, "Dependent", r.Path.Path)).ToList();
        }

        static ManagementBaseObject Result(uint code, params object[] props)
        {
            ManagementBaseObject r = new ManagementBaseObject("__PARAMETERS");
            r["ReturnValue"] = code;
            for (int i = 0; i + 1 < props.Length; i += 2)
                r[(string)props[i]] = props[i + 1];
            return r;
        }

        /// <summary>Export, CreateSnapshot (32768 makes a recovery checkpoint), DestroySnapshot and ConvertToReferencePoint.</summary>
        public static ManagementBaseObject Invoke(ManagementObject target, string method, ManagementBaseObject p)
        {
            switch (method)
            {
                case "ExportSystemDefinition":
                    {
                        ManagementObject system = Resolve(Convert.ToString(p["ComputerSystem"]));
                        if (system == null)
                            return Result(32768);
                        string vm = system.Key, config = HyperVHost.VMConfig(vm);
                        // Only the configuration files are copied. No disks or checkpoints are
                        // written, and the passed export setting data is not read.
                        string to = Path.Combine(Convert.ToString(p["ExportDirectory"]).Replace('\\', '/'), Convert.ToString(system["ElementName"]), "Virtual Machines");
                        Directory.CreateDirectory(to);
                        foreach (string f in Directory.GetFiles(Path.GetDirectoryName(config), Path.GetFileNameWithoutExtension(config) + ".*"))
                            File.Copy(f, Path.Combine(to, Path.GetFileName(f)), true);
                        // The copy is finished before the method returns, and this job is only a
                        // record made afterwards.
                        ManagementObject job = Make("Msvm_ConcreteJob", "InstanceID", Guid.NewGuid().ToString(), "JobState", (ushort)7, "ErrorCode", (ushort)0, "ErrorDescription", "");
                        jobs[job.Key] = job;
                        return Result(4096, "Job", job.Path.Path);
                    }
                case "CreateSnapshot":
                    {
                        ManagementObject system = Resolve(Convert.ToString(p["AffectedSystem"]));
                        if (system == null)
                            return Result(32768);
                        string type = Convert.ToString(p["SnapshotType"]) == "32768" ? "Recovery" : "Standard";
                        string id = HyperVHost.AddSnapshot(system.Key, system["ElementName"] + " - " + DateTime.Now.ToString("(MM/dd/yyyy - HH:mm:ss)"), type);
                        // Returns the checkpoint directly with no job, where Hyper-V typically
                        // starts a job.
                        return Result(0, "ResultingSnapshot", Settings(system.Key, id).Path.Path);
                    }
                case "DestroySnapshot":
                case "ConvertToReferencePoint":
                    {
                        ManagementObject snapshot = Resolve(Convert.ToString(p["AffectedSnapshot"]));
                        if (snapshot == null || snapshot.Key == "Microsoft:" + VmOf(snapshot))
                            return Result(32768);
                        string id = snapshot.Key.Substring("Microsoft:".Length);
                        if (method == "DestroySnapshot")
                        {
                            // The checkpoint is removed at once, with no job to follow.
                            HyperVHost.RemoveSnapshot(id);
                            return Result(0);
                        }
                        return Result(0, "ResultingReferencePoint", ReferencePoint(HyperVHost.ConvertToReferencePoint(id)).Path.Path);
                    }
                default:
                    return Result(32770);
            }
        }

        /// <summary>Only a checkpoint's name can be changed.</summary>
        public static void Put(ManagementObject o)
        {
            if (o.ClassName != "Msvm_VirtualSystemSettingData" || o.Key == "Microsoft:" + VmOf(o))
                throw new ManagementException("Not supported");
            HyperVHost.Set("Snapshot " + o.Key.Substring("Microsoft:".Length), "Name", Convert.ToString(o["ElementName"]));
        }
    }
}
