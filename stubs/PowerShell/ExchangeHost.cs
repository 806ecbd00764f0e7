// Stand-in for the Exchange Management Shell snap-in: Get-MailboxServer, Get-MailboxDatabase, Get-PublicFolderDatabase,
// Get-Mailbox, Get-MailboxFolderStatistics and Mount-Database over a small local description of the Exchange host (an INI file, see README).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace System.Management.Automation.Runspaces
{
    /// <summary>
    /// The description is the INI file named by STUB_EXCHANGE_HOST (else ExchangeHost.ini in the working folder):
    /// [Exchange] Drives (the folder standing for drive letters, E:\x is Drives/E/x; relative to the description's folder), Servers (comma list);
    /// [Server name] Databases, PublicFolderDatabases, RedundantMachines; [Database name] Guid, EdbFilePath, LogFolderPath,
    /// LogFilePrefix, Mounted, AllowFileRestore, Recovery, Mailboxes. The native stand-ins read the same file.
    /// [Exchange] Mailboxes names the folder of the mailbox stores: Mailboxes/name/folder/items.
    /// </summary>
    public static class ExchangeHost
    {
        [DllImport("kernel32")]
        static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);
        [DllImport("kernel32")]
        static extern long WritePrivateProfileString(string section, string key, string val, string filePath);

        public static string File
        {
            get { return Path.GetFullPath(Environment.GetEnvironmentVariable("STUB_EXCHANGE_HOST") ?? "ExchangeHost.ini"); }
        }

        public static string Read(string section, string key)
        {
            var sb = new StringBuilder(4096);
            GetPrivateProfileString(section, key, "", sb, sb.Capacity, File);
            return sb.ToString();
        }

        static IEnumerable<string> List(string section, string key)
        {
            return Read(section, key).Split(',').Select(s => s.Trim()).Where(s => s != "");
        }

        /// <summary>A Windows path of the host ("E:\ExchDB\a.edb") as a local path (Drives/E/ExchDB/a.edb).</summary>
        public static string MapPath(string windowsPath)
        {
            string p = windowsPath.Replace('\\', '/');
            if (p.Length >= 2 && p[1] == ':')
                p = Path.Combine(Path.GetDirectoryName(File), Read("Exchange", "Drives"), p.Substring(0, 1).ToUpperInvariant()) + p.Substring(2);
            return p;
        }

        internal static void Register()
        {
            var cmdlets = new Dictionary<string, CmdletBody>(StringComparer.OrdinalIgnoreCase)
            {
                { "Get-MailboxServer", p => List("Exchange", "Servers").Select(s => Object(s, "Name", s, "RedundantMachines", Read("Server " + s, "RedundantMachines"))).ToList() },
                { "Get-MailboxDatabase", p => Databases("Databases", p) },
                { "Get-PublicFolderDatabase", p => Databases("PublicFolderDatabases", p) },
                { "Get-Mailbox", p => List("Database " + Identity(p, "Database"), "Mailboxes").Select(m => Object(m, "Name", m)).ToList() },
                { "Get-MailboxFolderStatistics", p => MailboxFolders(Identity(p, "Identity")) },
                { "Mount-Database", Mount },
            };
            RunspaceConfiguration.RegisterSnapIn("Microsoft.Exchange.Management.PowerShell.E2010", cmdlets);
        }

        /// <summary>The folders of a mailbox's store with their item counts (FolderPath "/Inbox").</summary>
        static IEnumerable<PSObject> MailboxFolders(string mailbox)
        {
            string store = Path.Combine(Path.GetDirectoryName(File), Read("Exchange", "Mailboxes"), mailbox);
            if (Read("Exchange", "Mailboxes") == "" || !Directory.Exists(store))
                throw new RuntimeException("The operation couldn't be performed because object '" + mailbox + "' couldn't be found.");
            return Directory.GetDirectories(store).OrderBy(d => d).Select(d => Object(Path.GetFileName(d), "Name", Path.GetFileName(d),
                "FolderPath", "/" + Path.GetFileName(d), "ItemsInFolder", Directory.GetFiles(d).Length.ToString())).ToList();
        }

        static string Identity(IDictionary<string, object> p, string name)
        {
            object v;
            return p.TryGetValue(name, out v) && v != null ? v.ToString() : "";
        }

        static PSObject Object(string name, params string[] properties)
        {
            var o = new PSObject(name);
            for (int i = 0; i + 1 < properties.Length; i += 2)
                o.Properties.Add(new PSPropertyInfo(properties[i], properties[i + 1]));
            return o;
        }

        /// <summary>Every database of every server; Mounted is filled only with -Status, as the real cmdlets do.</summary>
        static IEnumerable<PSObject> Databases(string kind, IDictionary<string, object> p)
        {
            bool status = p.ContainsKey("Status");
            var result = new List<PSObject>();
            foreach (string server in List("Exchange", "Servers"))
                foreach (string db in List("Server " + server, kind))
                {
                    string s = "Database " + db;
                    result.Add(Object(db, "Name", db, "Server", server, "Guid", Read(s, "Guid"), "EdbFilePath", Read(s, "EdbFilePath"),
                        "LogFolderPath", Read(s, "LogFolderPath"), "LogFilePrefix", Read(s, "LogFilePrefix"),
                        "Recovery", Read(s, "Recovery") == "" ? "False" : Read(s, "Recovery"), "AllowFileRestore", Read(s, "AllowFileRestore"),
                        "Mounted", status ? Read(s, "Mounted") : null));
                }
            return result;
        }

        /// <summary>Mounts a database of the description; its database file must be in place.</summary>
        static IEnumerable<PSObject> Mount(IDictionary<string, object> p)
        {
            string db = Identity(p, "Identity");
            string edb = Read("Database " + db, "EdbFilePath");
            if (edb == "")
                throw new RuntimeException("The operation couldn't be performed because object '" + db + "' couldn't be found.");
            if (!System.IO.File.Exists(MapPath(edb)))
                throw new RuntimeException("Couldn't mount the database '" + db + "': the database file " + edb + " is missing.");
            WritePrivateProfileString("Database " + db, "Mounted", "True", File);
            return new PSObject[0];
        }
    }
}
