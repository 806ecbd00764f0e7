// Stand-in for a Hyper-V host, shared by the PowerShell, WMI and hypervdisk.exe stand-ins: a small local description of the
// virtual machines, their checkpoints and disk files, and resilient change tracking (RCT) over plain disk image files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace HyperVStandIn
{
    /// <summary>
    /// The description is the INI file named by STUB_HYPERV_HOST (else HyperVHost.ini in the working folder):
    /// [Host] VMs (comma list of ids), Switches (virtual switch names); [VM id] Config (the .vmcx file), EnabledState (2 running, 3 off),
    /// Snapshots; [Snapshot id] VMId, Name, Type (Standard or Recovery); [ReferencePoint id] VMId, RCT; [Disk path] Parent.
    /// A .vmcx file holds [VM] Id, Name, Generation, Version, Drives ("IDE,0,0|path;SCSI,0,1|path"), NetworkAdapters (switch names).
    /// Relative paths are taken from the description's folder. A disk is a plain image file; in a differencing disk an all-zero
    /// 4 KiB block means "read the parent". RCT state of a disk sits beside it in "disk.rct".
    /// </summary>
    internal static class HyperVHost
    {
        public const int Block = 4096;

        public static string File
        {
            get { return Path.GetFullPath(Environment.GetEnvironmentVariable("STUB_HYPERV_HOST") ?? "HyperVHost.ini"); }
        }

        public static string Full(string path)
        {
            path = (path ?? "").Replace('\\', '/');
            return path == "" || Path.IsPathRooted(path) ? path : Path.GetFullPath(Path.Combine(Path.GetDirectoryName(File), path));
        }

        /// <summary>
        /// A local path as the host hands it out: Windows separators after its first folder ("/tmp\\hv\\vm.vhdx"), so the product's
        /// INI keys made from it (with '\\' as ' ' or removed) stay apart; the path shim (stubs/win32/hyperv.c) opens it.
        /// </summary>
        public static string Win(string path)
        {
            string full = Full(path);
            int i = full.IndexOf('/', 1);
            return i < 0 ? full : full.Substring(0, i) + full.Substring(i).Replace('/', '\\');
        }

        public static List<string> List(string value)
        {
            return (value ?? "").Split(',').Select(s => s.Trim()).Where(s => s != "").ToList();
        }

        public static string Get(string section, string key) { return new Ini(File).Get(section, key); }

        public static void Set(string section, string key, string value) { Ini ini = new Ini(File); ini.Set(section, key, value); ini.Save(); }

        public static List<string> VMs() { return List(Get("Host", "VMs")); }

        public static string VMConfig(string id) { return Full(Get("VM " + id, "Config")); }

        /// <summary>The definition of a registered VM, read from its .vmcx file.</summary>
        public static Ini VM(string id) { return new Ini(VMConfig(id)); }

        public static string FindVM(string nameOrId)
        {
            return VMs().FirstOrDefault(v => string.Equals(v, nameOrId, StringComparison.OrdinalIgnoreCase))
                ?? VMs().FirstOrDefault(v => VM(v).Get("VM", "Name") == nameOrId);
        }

        /// <summary>Controller ("IDE,0,0") to disk path, in the order of the definition.</summary>
        public static List<KeyValuePair<string, string>> Drives(Ini vm)
        {
            return vm.Get("VM", "Drives").Split(';').Where(d => d.Contains("|"))
                .Select(d => new KeyValuePair<string, string>(d.Substring(0, d.IndexOf('|')), Full(d.Substring(d.IndexOf('|') + 1)))).ToList();
        }

        public static string JoinDrives(IEnumerable<KeyValuePair<string, string>> drives)
        {
            return string.Join(";", drives.Select(d => d.Key + "|" + d.Value));
        }

        /// <summary>
        /// The parent of a differencing disk: its own entry, else (a copy, as a VHDX's relative parent locator finds it) the
        /// parent's file name of a disk with the same name, when that file sits beside the copy.
        /// </summary>
        public static string Parent(string disk)
        {
            Ini host = new Ini(File);
            string own = DiskSection(host, disk);
            if (own != null)
                return Full(host.Get(own, "Parent"));
            string name = Path.GetFileName(Full(disk));
            return host.Sections.Where(s => s.StartsWith("Disk ") && Path.GetFileName(Full(s.Substring(5))) == name)
                .Select(s => Path.Combine(Path.GetDirectoryName(Full(disk)), Path.GetFileName(Full(host.Get(s, "Parent")))))
                .FirstOrDefault(System.IO.File.Exists) ?? "";
        }

        static string DiskSection(Ini host, string disk)
        {
            return host.Sections.FirstOrDefault(s => s.StartsWith("Disk ") && Full(s.Substring(5)) == Full(disk));
        }

        public static string Register(string configFile, string id)
        {
            Ini host = new Ini(File);
            List<string> vms = List(host.Get("Host", "VMs"));
            vms.Add(id);
            host.Set("Host", "VMs", string.Join(",", vms));
            host.Set("VM " + id, "Config", configFile);
            host.Set("VM " + id, "EnabledState", "3");
            host.Save();
            return id;
        }

        public static string AddSnapshot(string vmId, string name, string type)
        {
            string id = Guid.NewGuid().ToString().ToUpperInvariant();
            Ini host = new Ini(File);
            host.Set("Snapshot " + id, "VMId", vmId);
            host.Set("Snapshot " + id, "Name", name);
            host.Set("Snapshot " + id, "Type", type);
            host.Set("VM " + vmId, "Snapshots", string.Join(",", List(host.Get("VM " + vmId, "Snapshots")).Concat(new[] { id })));
            host.Save();
            return id;
        }

        public static void RemoveSnapshot(string id)
        {
            Ini host = new Ini(File);
            string vm = host.Get("Snapshot " + id, "VMId");
            host.Set("VM " + vm, "Snapshots", string.Join(",", List(host.Get("VM " + vm, "Snapshots")).Where(s => s != id)));
            host.Remove("Snapshot " + id);
            host.Save();
        }

        /// <summary>Turns a recovery checkpoint into a reference point holding the current RCT id of each disk of the VM.</summary>
        public static string ConvertToReferencePoint(string snapshotId)
        {
            string vm = Get("Snapshot " + snapshotId, "VMId");
            if (vm == "")
                return null;
            string id = Guid.NewGuid().ToString().ToUpperInvariant();
            string rct = string.Join(",", Drives(VM(vm)).Select(d => RctId(d.Value)).Where(r => r != null));
            RemoveSnapshot(snapshotId);
            Ini host = new Ini(File);
            host.Set("ReferencePoint " + id, "VMId", vm);
            host.Set("ReferencePoint " + id, "RCT", rct);
            host.Set("VM " + vm, "ReferencePoints", string.Join(",", List(host.Get("VM " + vm, "ReferencePoints")).Concat(new[] { id })));
            host.Save();
            return id;
        }

        /// <summary>Merges a differencing disk into its parent (or an ancestor): its non-zero blocks are written over the parent's.</summary>
        public static void Merge(string child, string destination)
        {
            child = Full(child);
            destination = Full(destination);
            string current = child;
            while (current != "" && !string.Equals(current, destination, StringComparison.OrdinalIgnoreCase))
            {
                string parent = Parent(current);
                if (parent == "")
                    throw new IOException("'" + destination + "' is not a parent of '" + child + "'.");
                using (FileStream src = System.IO.File.OpenRead(current))
                using (FileStream dst = new FileStream(parent, FileMode.Open, FileAccess.Write))
                {
                    byte[] buf = new byte[Block];
                    int n;
                    for (long offset = 0; (n = src.Read(buf, 0, Block)) > 0; offset += n)
                        if (buf.Take(n).Any(b => b != 0))
                        {
                            dst.Position = offset;
                            dst.Write(buf, 0, n);
                        }
                }
                Ini host = new Ini(File);
                host.Remove(DiskSection(host, current) ?? "");
                host.Save();
                System.IO.File.Delete(current);
                current = parent;
            }
        }

        // ---- resilient change tracking: "disk.rct" holds the disk's tracking guid, then one line "generation hash,hash,..." per id handed out.

        static List<string> RctLines(string disk)
        {
            string file = Full(disk) + ".rct";
            if (!System.IO.File.Exists(file))
                System.IO.File.WriteAllText(file, Guid.NewGuid().ToString("N") + "\n");
            return System.IO.File.ReadAllLines(file).Where(l => l != "").ToList();
        }

        static List<string> Hashes(string disk)
        {
            List<string> hashes = new List<string>();
            using (MD5 md5 = MD5.Create())
            using (FileStream f = System.IO.File.OpenRead(Full(disk)))
            {
                byte[] buf = new byte[Block];
                int n;
                while ((n = f.Read(buf, 0, Block)) > 0)
                    hashes.Add(Convert.ToBase64String(md5.ComputeHash(buf, 0, n)));
            }
            return hashes;
        }

        /// <summary>The latest RCT id handed out for the disk ("rct&lt;guid&gt;:&lt;generation&gt;"), or null when none was.</summary>
        public static string RctId(string disk)
        {
            if (!System.IO.File.Exists(Full(disk)))
                return null;
            List<string> lines = RctLines(disk);
            return lines.Count < 2 ? null : "rct" + lines[0] + ":" + lines[lines.Count - 1].Split(' ')[0];
        }

        /// <summary>Records the disk's blocks as a new generation and returns its RCT id.</summary>
        public static string NewRctId(string disk)
        {
            List<string> lines = RctLines(disk);
            int generation = lines.Count < 2 ? 1 : int.Parse(lines[lines.Count - 1].Split(' ')[0]) + 1;
            lines.Add(generation + " " + string.Join(",", Hashes(disk)));
            System.IO.File.WriteAllLines(Full(disk) + ".rct", lines.Take(1).Concat(lines.Skip(1).Skip(Math.Max(0, lines.Count - 6))));
            return "rct" + lines[0] + ":" + generation;
        }

        /// <summary>The regions (offset, length) changed since the RCT id, or null when the id is not one of this disk.</summary>
        public static List<long[]> Changes(string disk, string rctId)
        {
            List<string> lines = RctLines(disk);
            string prefix = "rct" + lines[0] + ":";
            if (rctId == null || !rctId.StartsWith(prefix))
                return null;
            string line = lines.Skip(1).FirstOrDefault(l => l.Split(' ')[0] == rctId.Substring(prefix.Length));
            if (line == null)
                return null;
            string[] old = line.Contains(" ") ? line.Substring(line.IndexOf(' ') + 1).Split(',') : new string[0];
            List<string> now = Hashes(disk);
            long length = new FileInfo(Full(disk)).Length;
            return now.Select((h, i) => i).Where(i => i >= old.Length || old[i] != now[i])
                .Select(i => new long[] { (long)i * Block, Math.Min(Block, length - (long)i * Block) }).ToList();
        }
    }

    /// <summary>A small INI file: sections and keys match without case; Save writes it back.</summary>
    internal class Ini
    {
        readonly string path;
        readonly List<KeyValuePair<string, List<KeyValuePair<string, string>>>> sections = new List<KeyValuePair<string, List<KeyValuePair<string, string>>>>();

        public Ini(string path)
        {
            this.path = path;
            List<KeyValuePair<string, string>> current = null;
            if (System.IO.File.Exists(path))
                foreach (string raw in System.IO.File.ReadAllLines(path))
                {
                    string line = raw.Trim();
                    if (line.StartsWith("[") && line.EndsWith("]"))
                        sections.Add(new KeyValuePair<string, List<KeyValuePair<string, string>>>(line.Substring(1, line.Length - 2), current = new List<KeyValuePair<string, string>>()));
                    else if (current != null && line.Contains("=") && !line.StartsWith(";"))
                        current.Add(new KeyValuePair<string, string>(line.Substring(0, line.IndexOf('=')).Trim(), line.Substring(line.IndexOf('=') + 1).Trim()));
                }
        }

        List<KeyValuePair<string, string>> Section(string name)
        {
            return sections.Where(s => string.Equals(s.Key, name, StringComparison.OrdinalIgnoreCase)).Select(s => s.Value).FirstOrDefault();
        }

        public IEnumerable<string> Sections { get { return sections.Select(s => s.Key); } }

        public string Get(string section, string key)
        {
            List<KeyValuePair<string, string>> s = Section(section);
            return s == null ? "" : s.Where(k => string.Equals(k.Key, key, StringComparison.OrdinalIgnoreCase)).Select(k => k.Value).FirstOrDefault() ?? "";
        }

        public void Set(string section, string key, string value)
        {
            List<KeyValuePair<string, string>> s = Section(section);
            if (s == null)
                sections.Add(new KeyValuePair<string, List<KeyValuePair<string, string>>>(section, s = new List<KeyValuePair<string, string>>()));
            int i = s.FindIndex(k => string.Equals(k.Key, key, StringComparison.OrdinalIgnoreCase));
            if (i >= 0)
                s[i] = new KeyValuePair<string, string>(key, value);
            else
                s.Add(new KeyValuePair<string, string>(key, value));
        }

        public void Remove(string section) { sections.RemoveAll(s => string.Equals(s.Key, section, StringComparison.OrdinalIgnoreCase)); }

        public void Save(string to = null)
        {
            StringBuilder sb = new StringBuilder();
            foreach (var s in sections)
            {
                sb.Append("[" + s.Key + "]\n");
                foreach (var k in s.Value)
                    sb.Append(k.Key + "=" + k.Value + "\n");
            }
            System.IO.File.WriteAllText(to ?? path, sb.ToString());
        }
    }
}
