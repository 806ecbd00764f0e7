// Stand-in for idevsutil_dedup.exe, the sync engine's command-line tool: --version-info, --make-current, --get-quota and
// restore (--files-from), working on a local folder that plays the account store: $IDEVSUTIL_STORE, else evs-store beside
// this exe. A remote path user@server::module/path is the file <store>/<user>/<module>/<path>; past version N of a file is
// kept beside it as <name>_IBVER00N.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace IdevsutilStandIn
{
    static class Program
    {
        const string VersionTag = "_IBVER00";
        static string store;

        static int Main(string[] args)
        {
            store = Environment.GetEnvironmentVariable("IDEVSUTIL_STORE");
            if (string.IsNullOrEmpty(store))
                store = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "evs-store");
            Dictionary<string, string> opts = new Dictionary<string, string>();
            List<string> targets = new List<string>();
            foreach (string a in args)
            {
                if (a.StartsWith("--"))
                {
                    int eq = a.IndexOf('=');
                    opts[eq < 0 ? a.Substring(2) : a.Substring(2, eq - 2)] = eq < 0 ? "" : a.Substring(eq + 1);
                }
                else if (a.Trim().Length > 0)
                    targets.Add(a.Trim());
            }
            if (targets.Count == 0)
            {
                Console.Error.WriteLine("no remote path given");
                return 1;
            }
            Console.WriteLine("connection established");
            if (opts.ContainsKey("version-info"))
                return VersionInfo(RemoteFile(targets[0]));
            if (opts.ContainsKey("make-current"))
                return MakeCurrent(RemoteFile(targets[0]), opts["make-current"]);
            if (opts.ContainsKey("get-quota"))
                return Quota(UserFolder(targets[0]));
            if (opts.ContainsKey("files-from") && targets.Count > 1)
                return Restore(RemoteFile(targets[0]), LocalPath(targets[1]), opts["files-from"], opts.ContainsKey("no-relative"));
            Console.Error.WriteLine("unsupported command");
            return 1;
        }

        /// <summary>user@server::module/a/b.txt gives &lt;store&gt;/user/module/a/b.txt.</summary>
        static string RemoteFile(string target)
        {
            int at = target.IndexOf('@'), sep = target.IndexOf("::");
            string module = target.Substring(sep + 2).Replace('\\', '/');
            return Path.Combine(store, target.Substring(0, at), Regex.Replace(module, "/+", "/").TrimEnd('/'));
        }

        static string UserFolder(string target)
        {
            return Path.Combine(store, target.Substring(0, target.IndexOf('@')));
        }

        /// <summary>The destination comes as "/C/dir/" (colon removed); on this machine it is the path itself.</summary>
        static string LocalPath(string dest)
        {
            return "/" + Regex.Replace(dest.Replace('\\', '/'), "/+", "/").Trim('/');
        }

        static SortedDictionary<int, string> Versions(string file)
        {
            SortedDictionary<int, string> list = new SortedDictionary<int, string>();
            string dir = Path.GetDirectoryName(file), name = Path.GetFileName(file) + VersionTag;
            if (Directory.Exists(dir))
                foreach (string f in Directory.GetFiles(dir, name + "*"))
                {
                    int n;
                    if (int.TryParse(Path.GetFileName(f).Substring(name.Length), out n))
                        list[n] = f;
                }
            return list;
        }

        static int VersionInfo(string file)
        {
            if (!File.Exists(file))
            {
                Console.WriteLine("Path not Found!");
                return 1;
            }
            SortedDictionary<int, string> versions = Versions(file);
            if (versions.Count == 0)
            {
                Console.WriteLine("No version Found");
                return 0;
            }
            foreach (KeyValuePair<int, string> v in versions)
            {
                FileInfo fi = new FileInfo(v.Value);
                Console.WriteLine("<item ver=\"{0}\" size=\"{1}\" mod_time=\"{2:yyyy/MM/dd HH:mm:ss}\"/>", v.Key, fi.Length, fi.LastWriteTime);
            }
            return 0;
        }

        /// <summary>The current content becomes the newest past version, then version N becomes current.</summary>
        static int MakeCurrent(string file, string version)
        {
            string source;
            int n;
            SortedDictionary<int, string> versions = Versions(file);
            if (!File.Exists(file) || !int.TryParse(version, out n) || !versions.TryGetValue(n, out source))
            {
                Console.WriteLine("<item status=\"ERROR\" desc=\"No version Found\"/>");
                return 1;
            }
            File.Copy(file, file + VersionTag + (versions.Keys.Max() + 1), true);
            File.Copy(source, file, true);
            Console.WriteLine("<item status=\"SUCCESS\" ver=\"{0}\"/>", n);
            return 0;
        }

        static int Quota(string userFolder)
        {
            long used = Directory.Exists(userFolder) ? Directory.GetFiles(userFolder, "*", SearchOption.AllDirectories).Sum(f => new FileInfo(f).Length) : 0;
            long free = new DriveInfo(Path.GetPathRoot(Path.GetFullPath(store))).AvailableFreeSpace;
            Console.WriteLine("<tree message=\"SUCCESS\" totalquota=\"{0}\" usedquota=\"{1}\"/>", used + free, used);
            return 0;
        }

        /// <summary>Copies every listed remote file (a version name restores under the file's own name) and reports progress.</summary>
        static int Restore(string remoteRoot, string dest, string listFile, bool noRelative)
        {
            Directory.CreateDirectory(dest);
            foreach (string line in File.ReadAllLines(listFile.Replace('\\', '/')))
            {
                string rel = line.Trim().TrimStart('\uFEFF').Replace('\\', '/').Trim('/');
                if (rel.Length == 0) continue;
                string source = Path.Combine(remoteRoot, rel);
                string name = Regex.Replace(noRelative ? Path.GetFileName(rel) : rel, Regex.Escape(VersionTag) + "\\d+$", "");
                string target = Path.Combine(dest, name);
                if (!File.Exists(source))
                {
                    Console.WriteLine("<item status=\"ERROR\" fname=\"{0}\" desc=\"Path not Found!\"/>", rel);
                    continue;
                }
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                using (FileStream input = File.OpenRead(source), output = File.Create(target))
                {
                    byte[] buffer = new byte[65536];
                    long done = 0, total = Math.Max(input.Length, 1);
                    int read, last = -1;
                    while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                    {
                        output.Write(buffer, 0, read);
                        done += read;
                        int per = (int)(done * 100 / total);
                        if (per != last)
                            Console.WriteLine("<item fname=\"{0}\" per=\"{1}%\"/>", name, last = per);
                    }
                    if (last != 100)
                        Console.WriteLine("<item fname=\"{0}\" per=\"100%\"/>", name);
                }
            }
            return 0;
        }
    }
}
