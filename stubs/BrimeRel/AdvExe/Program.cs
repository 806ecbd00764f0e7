// Stand-in for the advanced-backup executables the service starts (system state, disk image, SQL, VMware, SystemBackUp.exe,
// NtfsReaderSync.exe): copies its sources into the destination, writing IBCOMMON\SystemProgress ("name|bytes|files") per file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;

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
                string input = Path.Combine(local, "SysStateInput.dat");
                string dest = null, image = null;
                List<string> sources = new List<string> { "/etc/hostname", "/etc/hosts", "/etc/os-release" };
                if (File.Exists(input))
                {
                    string[] f = File.ReadAllText(input, Encoding.Unicode).Split('\b');
                    if (f.Length > 5)
                        dest = Fs(f[5]);
                }
                foreach (string a in args)
                {
                    if (a.StartsWith("of="))
                        image = Fs(a.Substring(3));
                    else if (a.StartsWith("if="))
                        sources = new List<string> { Fs(a.Substring(3)) };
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
