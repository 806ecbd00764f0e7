// Stand-in for hypervdisk.exe: "RawIO src dst blocksize changefile" copies a disk (whole, or the regions the change file lists),
// "GetVirtualDiskInformation vhd id size changefile" hands out an RCT id (hyperguid.txt) or lists the regions changed since one,
// "MyCopy src dst" copies a file. Each writes "success" or "failure" to hyperop.txt beside the exe; RawIO writes the bytes done
// so far to IBCOMMON\HypervProgress.txt of the data root named in IBLocalAppPath.txt beside the exe.
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace HyperVStandIn
{
    static class Program
    {
        // Started as "dir\\hypervdisk.exe", Mono takes the part before the last '/' for the folder: the separators are made one first.
        static readonly string Here = Path.GetDirectoryName(typeof(Program).Assembly.Location.Replace('\\', '/'));

        /// <summary>
        /// Windows splits `"dir"\name` into dir\name, Mono like a shell into dirname: a path that runs on from this exe's folder
        /// without a separator (the change file the library puts beside the tool) gets it back.
        /// </summary>
        static string Arg(string path)
        {
            path = path.Replace('\\', '/');
            return path.StartsWith(Here) && path.Length > Here.Length && path[Here.Length] != '/' ? Here + "/" + path.Substring(Here.Length) : path;
        }

        static void Progress(long bytes)
        {
            try
            {
                string root = File.ReadAllLines(Path.Combine(Here, "IBLocalAppPath.txt"), Encoding.Unicode)[0].Trim('\0', ' ').TrimEnd('\\', '/').Replace('\\', '/');
                File.WriteAllText(Path.Combine(root, "IBCOMMON", "HypervProgress.txt"), bytes.ToString());
            }
            catch (Exception) { }
        }

        static int Main(string[] args)
        {
            bool ok = false;
            File.Delete(Path.Combine(Here, "hyperop.txt"));
            try
            {
                string[] a = args.Skip(1).Select(Arg).ToArray();
                switch (args.Length > 0 ? args[0] : "")
                {
                    case "RawIO":
                        ok = RawIO(a[0], a[1], a.Length > 3 ? a[3] : "");
                        break;
                    case "GetVirtualDiskInformation":
                        string id = args.Length > 2 ? args[2] : "";
                        if (id == "")
                        {
                            File.WriteAllText(Path.Combine(Here, "hyperguid.txt"), HyperVHost.NewRctId(a[0]));
                            ok = true;
                        }
                        else
                        {
                            var changes = HyperVHost.Changes(a[0], id);
                            if (changes != null)
                                File.WriteAllLines(a[a.Length - 1], changes.Select(c => c[0] + " " + c[1]));
                            ok = changes != null;
                        }
                        break;
                    case "MyCopy":
                        Directory.CreateDirectory(Path.GetDirectoryName(a[1]));
                        File.Copy(a[0], a[1], true);
                        ok = true;
                        break;
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex.Message);
            }
            File.WriteAllText(Path.Combine(Here, "hyperop.txt"), ok ? "success" : "failure");
            return ok ? 0 : 1;
        }

        /// <summary>Without a change file the whole disk is copied; with one, only its "offset length" regions, into the existing copy.</summary>
        static bool RawIO(string source, string destination, string changefile)
        {
            long done = 0;
            byte[] buf = new byte[1 << 20];
            using (FileStream src = File.OpenRead(source))
            using (FileStream dst = new FileStream(destination, changefile == "" ? FileMode.Create : FileMode.Open, FileAccess.Write))
            {
                var regions = changefile == "" ? new[] { new long[] { 0, src.Length } }
                    : File.ReadAllLines(changefile).Where(l => l.Trim() != "").Select(l => l.Split(' ').Select(long.Parse).ToArray()).ToArray();
                foreach (long[] r in regions)
                {
                    src.Position = dst.Position = r[0];
                    for (long left = r[1]; left > 0;)
                    {
                        int n = src.Read(buf, 0, (int)Math.Min(buf.Length, left));
                        if (n <= 0)
                            break;
                        dst.Write(buf, 0, n);
                        left -= n;
                        Progress(done += n);
                    }
                }
                dst.SetLength(src.Length);
            }
            return true;
        }
    }
}
