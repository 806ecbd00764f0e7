// Stand-in for the product's mailbox (brick-level) exe: "IDExchBrick.exe 1<user>3" restores the .pst named by EXCHRESTORE in
// IBCOMMON\<user>\IBIDEXCHBRICK.INI beside it into the mailbox of the user's ExchBrickRstSet.txt (data root), in the Exchange host
// description's mailbox store (STUB_EXCHANGE_HOST, [Exchange] Mailboxes). A .pst here is a zip of folder/message entries. The set's
// last three fields choose: copy (every message, renamed when the name is taken), merge (only messages not there) or replace (the
// pst's folders emptied first). The result goes to the INI's SessionLog file; exit code 0 on success.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace IDExchBrick
{
    static class Program
    {
        [DllImport("kernel32")]
        static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        static string Read(string file, string section, string key)
        {
            StringBuilder sb = new StringBuilder(4096);
            GetPrivateProfileString(section, key, "", sb, sb.Capacity, file);
            return sb.ToString();
        }

        static string Fs(string path)
        {
            return path.Replace('\\', '/');
        }

        static int Main(string[] args)
        {
            string mode = args.Length > 0 ? args[0].Trim() : string.Empty;
            if (mode.Length < 3 || mode[0] != '1')
            {
                Console.Error.WriteLine("usage: IDExchBrick.exe 1<user>3 (restore)");
                return 1;
            }
            string user = mode.Substring(1, mode.Length - 2), exeDir = AppDomain.CurrentDomain.BaseDirectory;
            string ini = Path.Combine(exeDir, "IBCOMMON", user, "IBIDEXCHBRICK.INI"), log = Fs(Read(ini, "ELMERAIDRIVE", "SessionLog"));
            try
            {
                string root = Fs(File.ReadAllText(Path.Combine(exeDir, "IBLocalAppPath.txt"), Encoding.Unicode).Trim().Trim('\0'));
                string[] set = File.ReadAllText(Path.Combine(root, "IBCOMMON", user, "ExchBrickRstSet.txt"), Encoding.Default).Split(new[] { "\b\b" }, StringSplitOptions.None);
                string pst = Fs(Read(ini, "ELMERAIDRIVE", "EXCHRESTORE"));
                string mailbox = set[11].TrimEnd(';');
                mailbox = mailbox.Substring(mailbox.LastIndexOf('\\') + 1);
                string host = Path.GetFullPath(Environment.GetEnvironmentVariable("STUB_EXCHANGE_HOST") ?? "ExchangeHost.ini");
                string store = Path.Combine(Path.GetDirectoryName(host), Read(host, "Exchange", "Mailboxes"), mailbox);
                if (!Directory.Exists(store))
                    throw new IOException("The mailbox " + mailbox + " is not on this server.");
                bool merge = set[15] == "1", replace = set[16] == "1";
                int restored = 0;
                using (ZipArchive archive = ZipFile.OpenRead(pst))
                {
                    if (replace)
                        foreach (string folder in archive.Entries.Select(e => e.FullName.Split('/')[0]).Distinct())
                            if (Directory.Exists(Path.Combine(store, folder)))
                                Directory.Delete(Path.Combine(store, folder), true);
                    foreach (ZipArchiveEntry entry in archive.Entries.Where(e => e.Name != string.Empty))
                    {
                        string target = Path.Combine(store, entry.FullName);
                        if (File.Exists(target) && merge)
                            continue;
                        for (int n = 2; File.Exists(target); n++)
                            target = Path.Combine(Path.GetDirectoryName(target), Path.GetFileNameWithoutExtension(entry.Name) + " (" + n + ")" + Path.GetExtension(entry.Name));
                        Directory.CreateDirectory(Path.GetDirectoryName(target));
                        entry.ExtractToFile(target);
                        restored++;
                    }
                }
                Log(log, "Restored " + restored + " messages of " + mailbox + " from " + pst);
                return 0;
            }
            catch (Exception ex)
            {
                Log(log, "Mailbox restore failed: " + ex.Message);
                return 1;
            }
        }

        static void Log(string log, string text)
        {
            Console.WriteLine(text);
            if (log != string.Empty)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(log));
                File.AppendAllText(log, DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss") + " " + text + Environment.NewLine);
            }
        }
    }
}
