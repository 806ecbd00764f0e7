// Stand-in for diskshadow.exe -s <script>: the backup (set metadata, writer, begin backup, add volume, create, exec,
// end backup) and restore (load metadata, begin restore, exec, end restore) commands 004 writes.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

/// <summary>
/// Runs a diskshadow script line by line: Command keeps the context, metadata path, verified
/// writers and added volumes as shared state, and Create copies each volume's drive folder into a
/// new folder under Shadows. Create then writes the metadata file. Exec hands wscript lines to
/// ScriptHost, and volatile shadow folders are deleted once the script ends, even on an error.
/// </summary>
class DiskShadow
{
    bool volatileContext;
    string metadata;
    readonly List<string> writers = new List<string>();
    readonly List<string[]> volumes = new List<string[]>();
    readonly List<string> shadows = new List<string>();

    static string Local(string path) { return path.Trim().Trim('"').Replace('\\', '/'); }

    public int Run(string[] args)
    {
        if (args.Length < 2 || args[0].ToLowerInvariant() != "-s")
            throw new ArgumentException("usage: diskshadow -s <script>");
        Console.WriteLine("Microsoft DiskShadow version 1.0");
        try
        {
            foreach (string raw in File.ReadAllLines(Local(args[1])))
            {
                string line = raw.Trim();
                if (line == "")
                    continue;
                Console.WriteLine("-> " + line);
                Command(line);
            }
        }
        finally
        {
            if (volatileContext)
                foreach (string s in shadows)
                    if (Directory.Exists(s)) Directory.Delete(s, true);
        }
        return 0;
    }

    void Command(string line)
    {
        string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        string verb = (w.Length > 1 ? w[0] + " " + w[1] : w[0]).ToLowerInvariant();
        string rest = w.Length > 2 ? line.Substring(line.IndexOf(w[2], line.IndexOf(w[1]) + w[1].Length)) : "";
        switch (verb)
        {
            case "set context": volatileContext = rest.Trim().ToLowerInvariant() == "volatile"; break;
            case "set verbose": break;
            case "set metadata": metadata = Local(rest); break;
            case "writer verify":
                if (!VssTools.Writers().Any(n => VssTools.WriterId(n).Equals(rest.Trim(), StringComparison.OrdinalIgnoreCase)))
                    throw new InvalidOperationException("Writer " + rest.Trim() + " was not found.");
                writers.Add(rest.Trim());
                break;
            // This stub ignores writer exclude, whereas diskshadow leaves the named writer out of
            // the backup.
            case "writer exclude": break;
            case "begin backup": break;
            case "add volume": volumes.Add(new[] { w[2].TrimEnd('\\').ToUpperInvariant(), w.Length > 4 ? w[4] : "" }); break;
            case "create": Create(); break;
            case "end backup": break;
            case "load metadata":
                if (!File.Exists(Local(rest)))
                    throw new FileNotFoundException("The metadata file " + rest.Trim() + " could not be found.");
                File.ReadAllText(Local(rest));
                break;
            case "begin restore":
                Console.WriteLine("The restore operation has started. Please issue END RESTORE when it is complete.");
                break;
            case "end restore": Console.WriteLine("The restore operation has ended."); break;
            default:
                if (w[0].ToLowerInvariant() == "exec") { Exec(Local(line.Substring(4))); break; }
                throw new InvalidOperationException("The command " + line + " is not recognized.");
        }
    }

    /// <summary>Copies each added volume's folder into a new shadow folder and lists the shadow copies.</summary>
    void Create()
    {
        string drives = VssTools.Host("Exchange", "Drives");
        string root = Path.Combine(Path.GetDirectoryName(VssTools.HostFile), drives);
        string set = "{" + Guid.NewGuid() + "}";
        foreach (string[] v in volumes)
        {
            string source = Path.Combine(root, v[0].Substring(0, 1));
            if (!Directory.Exists(source))
                throw new DirectoryNotFoundException("The volume " + v[0] + " was not found.");
            string device = Path.Combine(Path.GetDirectoryName(VssTools.HostFile), "Shadows", "HarddiskVolumeShadowCopy" + Guid.NewGuid().ToString("N").Substring(0, 8));
            CopyTree(source, device);
            shadows.Add(device);
            Console.WriteLine("* Shadow copy ID = {" + Guid.NewGuid() + "}\t\t%" + v[1] + "%");
            Console.WriteLine("\t\t- Shadow copy set: " + set);
            Console.WriteLine("\t\t- Original volume name: " + v[0] + "\\");
            Console.WriteLine("\t\t- Shadow copy device name: " + device);
        }
        Console.WriteLine("Number of shadow copies listed: " + volumes.Count);
        if (metadata != null)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(metadata)));
            File.WriteAllLines(metadata, new[] { "ShadowCopySet=" + set }.Concat(writers.Select(x => "Writer=" + x)).Concat(volumes.Select(x => "Volume=" + x[0])));
        }
    }

    static void CopyTree(string from, string to)
    {
        Directory.CreateDirectory(to);
        foreach (string f in Directory.GetFiles(from))
            File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
        foreach (string d in Directory.GetDirectories(from))
            CopyTree(d, Path.Combine(to, Path.GetFileName(d)));
    }

    /// <summary>Runs a command file as cmd would; its "START /Wait wscript script" lines run the script host and wait.</summary>
    static void Exec(string cmdFile)
    {
        foreach (string line in File.ReadAllLines(cmdFile))
        {
            // Only wscript lines, optionally after START /Wait, are run, each to its end; any
            // other nonblank line throws, where cmd would run it.
            Match m = Regex.Match(line, @"^\s*(start\s+/wait\s+)?wscript\s+(.+)$", RegexOptions.IgnoreCase);
            if (m.Success)
                new ScriptHost().Run(m.Groups[2].Value.Replace("\"", "").Trim().Replace('\\', '/'));
            else if (line.Trim() != "")
                throw new InvalidOperationException("'" + line.Trim() + "' is not recognized as a command.");
        }
    }
}
