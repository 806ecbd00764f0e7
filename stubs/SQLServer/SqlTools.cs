// Stand-in for the product's SQL Server tools (database list, dump reading, restore) and for SQL Server itself: the server is
// described by an INI file (STUB_SQLSERVER_HOST, else SqlServerHost.ini in the working folder), see README.
//   0 "<out folder>" <out>                                                       instance names, one a line
//   1 "server" "user" "pwd" "<out folder>" <out> <err> <trace>                   databases: "name<TAB>size KB"
//   3 "server" "user" "pwd" "<dmp file>" "<out folder>" <out> <err>              dump: database, data file, log file, restore data/log file
//   2|5 "server" "db" "user" "pwd" "<dmp folder>" "<out folder>" <out> <err> <status> <trace> "new name" "data folder" "log folder"
//   4 "server" "user" "pwd" "<dmp folder>" "<out folder>" <err> "db" ["db" ...]   backup: one dump "<dmp folder>\[db].dmp" a database
// A dump file is text: "SQLDUMP", "Database=", "DataFile=", "LogFile=", a blank line, then the data file's content.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace SqlTools
{
    static class Program
    {
        [DllImport("kernel32")]
        static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);
        [DllImport("kernel32")]
        static extern long WritePrivateProfileString(string section, string key, string val, string filePath);

        static string HostFile { get { return Path.GetFullPath(Environment.GetEnvironmentVariable("STUB_SQLSERVER_HOST") ?? "SqlServerHost.ini"); } }

        static string Read(string section, string key)
        {
            StringBuilder sb = new StringBuilder(4096);
            GetPrivateProfileString(section, key, "", sb, sb.Capacity, HostFile);
            return sb.ToString();
        }

        static List<string> List(string section, string key)
        {
            return Read(section, key).Split(',').Select(s => s.Trim()).Where(s => s != "").ToList();
        }

        /// <summary>A Windows path of the server (C:\x) as a local path (Drives/C/x, relative to the description).</summary>
        static string Fs(string path)
        {
            string p = path.Replace('\\', '/');
            if (p.Length >= 2 && p[1] == ':')
                p = Path.Combine(Path.GetDirectoryName(HostFile), Read("SQLServer", "Drives"), p.Substring(0, 1).ToUpperInvariant()) + p.Substring(2);
            return p;
        }

        static void Write(string folder, string file, string text)
        {
            Directory.CreateDirectory(Fs(folder));
            File.WriteAllText(Path.Combine(Fs(folder), file), text, Encoding.Unicode);
        }

        /// <summary>Windows authentication (no user) is always let in; a SQL login must be one of the server's Logins.</summary>
        static string Login(string server, string user, string password)
        {
            if (!List("SQLServer", "Instances").Contains(server, StringComparer.OrdinalIgnoreCase))
                return "A network-related or instance-specific error occurred while establishing a connection to SQL Server " + server + ".";
            if (user != "" && !List("Instance " + server, "Logins").Contains(user + ":" + password))
                return "Login failed for user '" + user + "'.";
            return null;
        }

        static int Main(string[] a)
        {
            try
            {
                switch (a.Length > 0 ? a[0] : "")
                {
                    case "0":
                        Write(a[1], a[2], string.Join("\r\n", List("SQLServer", "Instances")));
                        return 0;
                    case "1":
                        {
                            string error = Login(a[1], a[2], a[3]);
                            if (error != null) { Write(a[4], a[6], error); return 1; }
                            Write(a[4], a[5], string.Join("\r\n", List("Instance " + a[1], "Databases").Select(db =>
                            {
                                string data = Fs(Read("Database " + a[1] + "/" + db, "DataFile")), log = Fs(Read("Database " + a[1] + "/" + db, "LogFile"));
                                long size = (File.Exists(data) ? new FileInfo(data).Length : 0) + (File.Exists(log) ? new FileInfo(log).Length : 0);
                                return db + "\t" + (size / 1024);
                            })));
                            return 0;
                        }
                    case "3":
                        {
                            string error = Login(a[1], a[2], a[3]);
                            Dictionary<string, string> dump = ReadDump(a[4]);
                            if (error == null && dump == null) error = "The media family on device '" + a[4] + "' is incorrectly formed.";
                            if (error != null) { Write(a[5], a[7], error); return 1; }
                            string db = dump["Database"], section = "Database " + a[1] + "/" + db;
                            string folder = Read("Instance " + a[1], "DataFolder");
                            string rstData = Read(section, "DataFile"), rstLog = Read(section, "LogFile");
                            if (rstData == "") rstData = folder + "\\" + db + ".mdf";
                            if (rstLog == "") rstLog = folder + "\\" + db + "_log.ldf";
                            Write(a[5], a[6], string.Join("\r\n", db, dump["DataFile"], dump["LogFile"], rstData, rstLog));
                            return 0;
                        }
                    case "2":
                    case "5":
                        return Restore(a);
                    case "4":
                        return Backup(a);
                }
                Console.Error.WriteLine("usage: see the head of SqlTools.cs");
                return 2;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex.Message);
                return 1;
            }
        }

        static Dictionary<string, string> ReadDump(string path)
        {
            string[] lines = File.Exists(Fs(path)) ? File.ReadAllText(Fs(path)).Split(new[] { "\r\n", "\n" }, StringSplitOptions.None) : new string[0];
            if (lines.Length == 0 || lines[0] != "SQLDUMP")
                return null;
            Dictionary<string, string> d = new Dictionary<string, string>();
            int i = 1;
            for (; i < lines.Length && lines[i] != ""; i++)
                d[lines[i].Substring(0, lines[i].IndexOf('='))] = lines[i].Substring(lines[i].IndexOf('=') + 1);
            d["Content"] = string.Join("\n", lines.Skip(i + 1));
            return d;
        }

        /// <summary>Writes a dump of each named database (its description and data file) into the dump folder, as the restore reads it.</summary>
        static int Backup(string[] a)
        {
            string server = a[1];
            string error = Login(server, a[2], a[3]);
            foreach (string db in a.Skip(7))
            {
                if (error != null) break;
                string section = "Database " + server + "/" + db, data = Read(section, "DataFile");
                if (data == "" || !File.Exists(Fs(data)))
                    error = "Database '" + db + "' does not exist on " + server + ".";
                else
                {
                    Directory.CreateDirectory(Fs(a[4]));
                    File.WriteAllText(Path.Combine(Fs(a[4]), "[" + db + "].dmp"), "SQLDUMP\nDatabase=" + db + "\nDataFile=" + data
                        + "\nLogFile=" + Read(section, "LogFile") + "\n\n" + File.ReadAllText(Fs(data)));
                }
            }
            if (error != null) { Write(a[5], a[6], error); return 1; }
            return 0;
        }

        /// <summary>Writes the dump's data over the database's files (mode 5: under a new name, into the given folders) and registers it.</summary>
        static int Restore(string[] a)
        {
            string server = a[1], name = a[2].Trim('[', ']'), folder = a[6];
            string error = Login(server, a[3], a[4]);
            Dictionary<string, string> dump = ReadDump(a[5] + "\\" + a[2] + ".dmp");
            if (error == null && dump == null) error = "Cannot open backup device '" + a[5] + "\\" + a[2] + ".dmp'.";
            if (error != null) { Write(folder, "SQLRestoreError.txt", error); Write(folder, a[8], error); return 1; }
            string target = a[0] == "5" && a.Length > 13 ? a[11].Trim('[', ']') : name;
            string section = "Database " + server + "/" + target;
            string data = a[0] == "5" && a.Length > 13 ? a[12] + "\\" + target + ".mdf" : dump["DataFile"];
            string log = a[0] == "5" && a.Length > 13 ? a[13] + "\\" + target + "_log.ldf" : dump["LogFile"];
            Directory.CreateDirectory(Path.GetDirectoryName(Fs(data)));
            Directory.CreateDirectory(Path.GetDirectoryName(Fs(log)));
            File.WriteAllText(Fs(data), dump["Content"]);
            File.WriteAllText(Fs(log), string.Empty);
            WritePrivateProfileString(section, "DataFile", data, HostFile);
            WritePrivateProfileString(section, "LogFile", log, HostFile);
            List<string> dbs = List("Instance " + server, "Databases");
            if (!dbs.Contains(target))
                WritePrivateProfileString("Instance " + server, "Databases", string.Join(",", dbs.Concat(new[] { target })), HostFile);
            Write(folder, a[9], "1");
            return 0;
        }
    }
}
