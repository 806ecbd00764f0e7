// Stand-in for the Hyper-V PowerShell module: Get-VM, Get-VMSnapshot, Checkpoint-VM, Remove-VMSnapshot, Get-VHD, Merge-VHD,
// Get-/Set-/Add-VMHardDiskDrive, Compare-VM, Import-VM, Disconnect-VMNetworkAdapter and Set-ExecutionPolicy, over the local
// Hyper-V host description (HyperVHost.cs). Pipeline input arrives as the parameter InputObject.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using HyperVStandIn;

namespace System.Management.Automation.Runspaces
{
    /// <summary>A network adapter of a VM being compared for import; Disconnect-VMNetworkAdapter clears its switch.</summary>
    public class VMNetworkAdapter
    {
        public string Name { get; set; }
        public string SwitchName { get; set; }
    }

    public class VMCompatibilityError
    {
        public string Message { get; set; }
        public long MessageId { get; set; }
        public object Source { get; set; }
    }

    /// <summary>What Compare-VM found for an import; Import-VM -CompatibilityReport carries it out.</summary>
    public class VMCompatibilityReport
    {
        internal IDictionary<string, object> Parameters;
        internal List<VMNetworkAdapter> Adapters;
        public object[] Incompatibilities { get; internal set; }
    }

    internal static class HyperVCmdlets
    {
        public static Dictionary<string, CmdletBody> All()
        {
            // Set-ExecutionPolicy here ignores its parameters and changes nothing, whereas
            // PowerShell sets the execution policy.
            return new Dictionary<string, CmdletBody>(StringComparer.OrdinalIgnoreCase)
            {
                { "Get-VM", p => VMs(p).Select(VMObject).ToList() },
                { "Get-VMSnapshot", p => VMs(p).SelectMany(v => HyperVHost.List(HyperVHost.Get("VM " + v, "Snapshots")))
                    .Where(s => !p.ContainsKey("Name") || HyperVHost.Get("Snapshot " + s, "Name") == Text(p, "Name")).Select(SnapshotObject).ToList() },
                { "Checkpoint-VM", p => VMs(p).Select(v => HyperVHost.AddSnapshot(v, p.ContainsKey("SnapshotName") ? Text(p, "SnapshotName") : HyperVHost.VM(v).Get("VM", "Name") + " - " + DateTime.Now, "Standard"))
                    .Where(s => p.ContainsKey("Passthru")).Select(SnapshotObject).ToList() },
                { "Remove-VMSnapshot", p => { foreach (PSObject s in Input(p)) HyperVHost.RemoveSnapshot(Prop(s, "Id").ToString().ToUpperInvariant()); return new PSObject[0]; } },
                { "Get-VHD", p => new[] { Vhd(Text(p, "Path")) } },
                { "Merge-VHD", p => { HyperVHost.Merge(Text(p, "Path"), Text(p, "DestinationPath")); return new PSObject[0]; } },
                { "Get-VMHardDiskDrive", p => VMs(p).SelectMany(v => HyperVHost.Drives(HyperVHost.VM(v)).Select(d => DriveObject(v, d.Key, d.Value)))
                    .Where(d => Matches(d, p, "ControllerType") && Matches(d, p, "ControllerNumber") && Matches(d, p, "ControllerLocation")).ToList() },
                { "Set-VMHardDiskDrive", p => { foreach (PSObject d in Input(p)) SetDrive(Prop(d, "VMId").ToString(), Controller(d), Text(p, "Path")); return new PSObject[0]; } },
                { "Add-VMHardDiskDrive", p => { foreach (string v in VMs(p)) SetDrive(v, Controller(p), Text(p, "Path")); return new PSObject[0]; } },
                { "Compare-VM", p => { VMCompatibilityReport r = Compare(p); return new[] { new PSObject(r).With("Incompatibilities", r.Incompatibilities) }; } },
                { "Import-VM", Import },
                { "Disconnect-VMNetworkAdapter", p => { foreach (object a in Input(p)) ((VMNetworkAdapter)(a is PSObject ? ((PSObject)a).BaseObject : a)).SwitchName = null; return new PSObject[0]; } },
                { "Set-ExecutionPolicy", p => new PSObject[0] },
            };
        }

        static PSObject With(this PSObject o, string name, object value) { o.Properties.Add(new PSPropertyInfo(name, value)); return o; }

        /// <summary>A parameter's value as text; as in PowerShell, a name may be given shortened ("vhddestination").</summary>
        static string Text(IDictionary<string, object> p, string name)
        {
            // A given abbreviation is accepted for every parameter name it begins, so a key "V"
            // would serve as both VMName and VhdDestinationPath, whereas PowerShell rejects an
            // ambiguous abbreviation.
            object v = p.Where(k => name.StartsWith(k.Key, StringComparison.OrdinalIgnoreCase)).Select(k => k.Value).FirstOrDefault();
            return v == null ? "" : v.ToString();
        }

        static IEnumerable<object> Input(IDictionary<string, object> p)
        {
            object v;
            return !p.TryGetValue("InputObject", out v) || v == null ? new object[0] : v is IEnumerable && !(v is string) ? ((IEnumerable)v).Cast<object>() : new[] { v };
        }

        static object Prop(object o, string name)
        {
            PSPropertyInfo p = o is PSObject ? ((PSObject)o).Properties[name] : null;
            return p == null ? null : p.Value;
        }

        static bool Matches(PSObject d, IDictionary<string, object> p, string name)
        {
            return !p.ContainsKey(name) || string.Equals(Prop(d, name).ToString(), Text(p, name), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>The VMs piped in, else those named by -Name/-VMName or -Id, else all.</summary>
        static List<string> VMs(IDictionary<string, object> p)
        {
            List<object> input = Input(p).ToList();
            if (input.Count > 0)
                return input.Select(o => Prop(o, "VMId").ToString().ToUpperInvariant()).ToList();
            string name = p.ContainsKey("VMName") ? Text(p, "VMName") : Text(p, "Name");
            List<string> vms = HyperVHost.VMs().Where(v => (name == "" || HyperVHost.VM(v).Get("VM", "Name") == name)
                && (!p.ContainsKey("Id") || string.Equals(v, Text(p, "Id"), StringComparison.OrdinalIgnoreCase))).ToList();
            if (vms.Count == 0 && (name != "" || p.ContainsKey("Id")))
                throw new RuntimeException("Hyper-V was unable to find a virtual machine with name \"" + name + Text(p, "Id") + "\".");
            return vms;
        }

        static PSObject VMObject(string vm)
        {
            Ini def = HyperVHost.VM(vm);
            string name = def.Get("VM", "Name");
            // State is a string that is only Running or Off here, whereas Hyper-V returns a
            // VMState enum that also has values such as Saved and Paused.
            return new PSObject(name).With("Name", name).With("VMName", name).With("VMId", new Guid(vm)).With("Id", new Guid(vm))
                .With("State", HyperVHost.Get("VM " + vm, "EnabledState") == "2" ? "Running" : "Off").With("Generation", def.Get("VM", "Generation"))
                .With("Version", def.Get("VM", "Version")).With("ConfigurationLocation", HyperVHost.Win(Path.GetDirectoryName(Path.GetDirectoryName(HyperVHost.VMConfig(vm)))));
        }

        static PSObject SnapshotObject(string s)
        {
            string vm = HyperVHost.Get("Snapshot " + s, "VMId"), name = HyperVHost.Get("Snapshot " + s, "Name");
            return new PSObject(name).With("Name", name).With("Id", new Guid(s)).With("VMId", new Guid(vm)).With("VMName", HyperVHost.VM(vm).Get("VM", "Name"))
                .With("SnapshotType", HyperVHost.Get("Snapshot " + s, "Type")).With("Path", HyperVHost.Win(Path.GetDirectoryName(Path.GetDirectoryName(HyperVHost.VMConfig(vm)))));
        }

        static PSObject DriveObject(string vm, string controller, string path)
        {
            string[] c = controller.Split(',');
            return new PSObject(path).With("VMId", new Guid(vm)).With("VMName", HyperVHost.VM(vm).Get("VM", "Name")).With("ControllerType", c[0])
                .With("ControllerNumber", c[1]).With("ControllerLocation", c[2]).With("Path", HyperVHost.Win(path));
        }

        static string Controller(object o)
        {
            Func<string, string> get = n => o is PSObject ? Prop(o, n).ToString() : Text((IDictionary<string, object>)o, n);
            return get("ControllerType").ToUpperInvariant() + "," + get("ControllerNumber") + "," + get("ControllerLocation");
        }

        /// <summary>
        /// Any drive already at this controller slot is dropped first, so Add-VMHardDiskDrive here
        /// replaces an occupied location, whereas Hyper-V fails because the location is in use.
        /// </summary>
        static void SetDrive(string vm, string controller, string path)
        {
            string config = HyperVHost.VMConfig(vm);
            Ini def = new Ini(config);
            var drives = HyperVHost.Drives(def).Where(d => d.Key != controller).ToList();
            drives.Add(new KeyValuePair<string, string>(controller, HyperVHost.Full(path)));
            def.Set("VM", "Drives", HyperVHost.JoinDrives(drives));
            def.Save();
        }

        static PSObject Vhd(string path)
        {
            path = HyperVHost.Full(path);
            if (!File.Exists(path))
                throw new RuntimeException("The system cannot find the file specified: '" + path + "'.");
            string parent = HyperVHost.Parent(path);
            long size = new FileInfo(path).Length;
            // Size here is the file length, the same as FileSize, and VhdType is only Differencing
            // or Dynamic; in Hyper-V, Size is the virtual disk's capacity and a disk can also be
            // Fixed.
            return new PSObject(path).With("Path", HyperVHost.Win(path)).With("VhdType", parent != "" ? "Differencing" : "Dynamic").With("Size", (ulong)size)
                .With("FileSize", (ulong)size).With("ParentPath", parent == "" ? "" : HyperVHost.Win(parent)).With("BlockSize", (uint)HyperVHost.Block);
        }

        /// <summary>A disk of the definition as found for the import: by file name under -VhdSourcePath with -Copy, else where it is.</summary>
        static string Source(IDictionary<string, object> p, string disk)
        {
            if (!p.ContainsKey("Copy") || Text(p, "VhdSourcePath") == "")
                return disk;
            string root = Text(p, "VhdSourcePath").Replace('\\', '/');
            return Directory.GetFiles(root, Path.GetFileName(disk), SearchOption.AllDirectories).FirstOrDefault() ?? Path.Combine(root, Path.GetFileName(disk));
        }

        /// <summary>
        /// Only missing switches and missing disks are reported here; Hyper-V's Compare-VM also
        /// checks other settings, such as processor and memory compatibility.
        /// </summary>
        static VMCompatibilityReport Compare(IDictionary<string, object> p)
        {
            string config = Text(p, "Path").Replace('\\', '/');
            if (!File.Exists(config))
                throw new RuntimeException("Unable to find the virtual machine configuration file '" + config + "'.");
            Ini def = new Ini(config);
            List<string> switches = HyperVHost.List(HyperVHost.Get("Host", "Switches"));
            var report = new VMCompatibilityReport { Parameters = new Dictionary<string, object>(p, StringComparer.OrdinalIgnoreCase) };
            report.Adapters = HyperVHost.List(def.Get("VM", "NetworkAdapters")).Select((s, i) => new VMNetworkAdapter { Name = "Network Adapter " + i, SwitchName = s }).ToList();
            var errors = report.Adapters.Where(a => !switches.Contains(a.SwitchName))
                .Select(a => new VMCompatibilityError { Message = "Could not find Ethernet switch '" + a.SwitchName + "'.", MessageId = 33012, Source = a }).ToList();
            errors.AddRange(HyperVHost.Drives(def).Where(d => !File.Exists(Source(p, d.Value)))
                .Select(d => new VMCompatibilityError { Message = "Could not find virtual hard disk '" + d.Value + "'.", MessageId = 40010, Source = d.Value }));
            report.Incompatibilities = errors.ToArray();
            return report;
        }

        /// <summary>Registers the VM of -Path in place, or with -Copy copies its configuration and disk chains first; -GenerateNewId gives it a new id.</summary>
        static IEnumerable<PSObject> Import(IDictionary<string, object> p)
        {
            object given = p.ContainsKey("CompatibilityReport") ? p["CompatibilityReport"] : null;
            VMCompatibilityReport report = given == null ? Compare(p) : (VMCompatibilityReport)(given is PSObject ? ((PSObject)given).BaseObject : given);
            p = report.Parameters;
            if (report.Adapters.Any(a => a.SwitchName != null && !HyperVHost.List(HyperVHost.Get("Host", "Switches")).Contains(a.SwitchName))
                || report.Incompatibilities.Cast<VMCompatibilityError>().Any(e => e.MessageId != 33012))
                throw new RuntimeException("Unable to import virtual machine due to configuration errors. Please use Compare-VM to repair the virtual machine.");
            string config = Text(p, "Path").Replace('\\', '/');
            Ini def = new Ini(config);
            string id = p.ContainsKey("GenerateNewId") ? Guid.NewGuid().ToString().ToUpperInvariant() : def.Get("VM", "Id");
            if (HyperVHost.VMs().Contains(id, StringComparer.OrdinalIgnoreCase))
                throw new RuntimeException("Failed to import the virtual machine: a virtual machine with the identifier " + id + " already exists.");
            var drives = HyperVHost.Drives(def);
            if (p.ContainsKey("Copy"))
            {
                string vmPath = Text(p, "VirtualMachinePath").Replace('\\', '/'), vhdPath = Text(p, "VhdDestinationPath").Replace('\\', '/');
                Directory.CreateDirectory(Path.Combine(vmPath, "Virtual Machines"));
                Directory.CreateDirectory(vhdPath);
                foreach (string f in Directory.GetFiles(Path.GetDirectoryName(config), Path.GetFileNameWithoutExtension(config) + ".*"))
                    File.Copy(f, Path.Combine(vmPath, "Virtual Machines", id + Path.GetExtension(f)), true);
                config = Path.Combine(vmPath, "Virtual Machines", id + ".vmcx");
                drives = drives.Select(d => new KeyValuePair<string, string>(d.Key, CopyChain(p, d.Value, vhdPath))).ToList();
                def = new Ini(config);
            }
            def.Set("VM", "Id", id);
            def.Set("VM", "Drives", HyperVHost.JoinDrives(drives));
            def.Set("VM", "NetworkAdapters", string.Join(",", report.Adapters.Where(a => a.SwitchName != null).Select(a => a.SwitchName)));
            def.Save(config);
            HyperVHost.Register(config, id);
            return new[] { VMObject(id) };
        }

        /// <summary>Copies a disk and its parents (found the same way) into the folder and returns the copy of the disk.</summary>
        static string CopyChain(IDictionary<string, object> p, string disk, string folder)
        {
            string copy = Path.Combine(folder, Path.GetFileName(disk));
            File.Copy(Source(p, disk), copy, true);
            string parent = HyperVHost.Parent(disk);
            if (parent != "")
                HyperVHost.Set("Disk " + copy, "Parent", CopyChain(p, parent, folder));
            return copy;
        }
    }
}
