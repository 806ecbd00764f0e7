// Stand-in for the advanced-backup executables the service starts (system state, disk image, SQL, VMware, SystemBackUp.exe,
// NtfsReaderSync.exe): copies its sources into the destination, writing IBCOMMON\SystemProgress ("name|bytes|files") per file;
// an image (of=) gets BackupStatus=success in the Backup.ini beside it; an if= source that does not exist fails the run (exit 1);
// SystemBackUp.exe's /statefile= run makes the snapshots.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace AdvBackupStandIn
{
    class Program
    {
        static string Fs(string path)
        {
            return path.Replace('\\', '/');
        }

        /// <summary>
        /// Destination: field 6 of SysStateInput.dat in the data root when present, else "of=" (an image file) or the first
        /// argument when it is a path, else IBCOMMON\SystemState. Sources: "if=" or the second argument, else the machine's identity files.
        /// </summary>
        static int Main(string[] args)
        {
            try
            {
                string exeDir = AppDomain.CurrentDomain.BaseDirectory;
                string local = Fs(File.ReadAllText(Path.Combine(exeDir, "IBLocalAppPath.txt"), Encoding.Unicode).Trim());
                string common = Path.Combine(local, "IBCOMMON");
                // The service writes SysStateInput.dat in the data root, the restore screen beside the exe.
                string input = File.Exists(Path.Combine(exeDir, "SysStateInput.dat")) ? Path.Combine(exeDir, "SysStateInput.dat") : Path.Combine(local, "SysStateInput.dat");
                string dest = null, image = null;
                List<string> sources = new List<string> { "/etc/hostname", "/etc/hosts", "/etc/os-release" };
                string[] f = File.Exists(input) ? File.ReadAllText(input, Encoding.Unicode).Split('\b') : new string[0];
                if (f.Length > 5)
                    dest = Fs(f[5]);
                // -r: a restore of the backup folder (field 6); the files are staged in IBCOMMON\SystemStateRestore for the restart
                // that applies them. Status (field 4 in field 1's folder): 6 done, 3 failed (reason in the error file, field 3).
                if (f.Length > 5 && f[4] == "-r")
                {
                    string status = Path.Combine(Fs(f[0]), f[3]);
                    string[] backedUp = Directory.Exists(dest) ? Directory.GetFiles(dest) : new string[0];
                    if (backedUp.Length == 0)
                    {
                        File.WriteAllText(Path.Combine(Fs(f[0]), f[2]), "No system state backup in " + dest);
                        File.WriteAllText(status, "3");
                        return 1;
                    }
                    string staged = Path.Combine(common, "SystemStateRestore");
                    Directory.CreateDirectory(staged);
                    foreach (string file in backedUp)
                        File.Copy(file, Path.Combine(staged, Path.GetFileName(file)), true);
                    File.WriteAllText(status, "6");
                    return 0;
                }
                // SystemBackUp.exe: /statefile="<state.xml>" [switches] <volumes, '#'-separated>: one shadow copy a volume, named like
                // Windows shadow-copy devices, listed in the state file and in globalpath.txt beside the exe ("<shadow copy>#<drive>").
                string state = args.FirstOrDefault(a => a.StartsWith("/statefile="));
                if (state != null)
                {
                    XElement copyState = new XElement("BriveDorCopyState");
                    List<string> shadows = new List<string>();
                    foreach (string volume in args[args.Length - 1].Split(new[] { '#' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        string shadow = @"\\?\GLOBALROOT\Device\HarddiskVolumeShadowCopy" + (shadows.Count + 1);
                        copyState.Add(new XElement("Volume", new XAttribute("Name", volume), new XAttribute("SnapshotPath", shadow)));
                        shadows.Add(shadow + "#" + volume.TrimEnd('\\', ':'));
                    }
                    new XDocument(copyState).Save(Fs(state.Substring("/statefile=".Length).Trim('"')));
                    File.WriteAllLines(Path.Combine(exeDir, "globalpath.txt"), shadows);
                    Console.WriteLine("snapshots of " + shadows.Count + " volumes");
                    return 0;
                }
                foreach (string a in args)
                {
                    if (a.StartsWith("of="))
                        image = Fs(a.Substring(3));
                    else if (a.StartsWith("if="))
                    {
                        sources = new List<string> { Fs(a.Substring(3)) };
                        // As an imaging tool, a source that does not exist fails the run: no image, no success.
                        if (!File.Exists(sources[0]) && !Directory.Exists(sources[0]))
                            throw new FileNotFoundException("no such source: " + sources[0]);
                    }
                }
                if (dest == null && image == null && args.Length > 0 && (args[0].Contains("/") || args[0].Contains("\\")))
                {
                    dest = Fs(args[0]);
                    if (args.Length > 1)
                        sources = new List<string> { Fs(args[1]) };
                }
                if (dest == null && image == null)
                    dest = Path.Combine(common, "SystemState");
                if (image != null)
                    dest = Path.GetDirectoryName(image);
                Directory.CreateDirectory(dest);
                long bytes = 0;
                int count = 0;
                List<string> files = new List<string>();
                foreach (string s in sources)
                    if (Directory.Exists(s))
                        files.AddRange(Directory.GetFiles(s, "*", SearchOption.AllDirectories));
                    else if (File.Exists(s))
                        files.Add(s);
                using (BinaryWriter imageWriter = image == null ? null : new BinaryWriter(File.Create(image)))
                    foreach (string file in files)
                    {
                        byte[] data = File.ReadAllBytes(file);
                        if (imageWriter != null)
                        {
                            imageWriter.Write(file);
                            imageWriter.Write(data.Length);
                            imageWriter.Write(data);
                        }
                        else
                            File.WriteAllBytes(Path.Combine(dest, Path.GetFileName(file)), data);
                        bytes += data.Length;
                        count++;
                        File.WriteAllText(Path.Combine(common, "SystemProgress"), Path.GetFileName(file) + "|" + bytes + "|" + count);
                        Thread.Sleep(1000);
                    }
                if (image != null)
                {
                    // The disk-image exe records its result in Backup.ini beside the image, where the service reads it.
                    string ini = Path.Combine(dest, "Backup.ini");
                    List<string> lines = File.Exists(ini) ? File.ReadAllLines(ini).Where(l => !l.StartsWith("BackupStatus=")).ToList() : new List<string>();
                    if (!lines.Contains("[DiskBackup]"))
                        lines.Insert(0, "[DiskBackup]");
                    lines.Insert(lines.IndexOf("[DiskBackup]") + 1, "BackupStatus=success");
                    File.WriteAllLines(ini, lines);
                }
                Console.WriteLine("backed up " + count + " files to " + (image ?? dest));
                return 0;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex.Message);
                return 1;
            }
        }
    }
}
