// Stand-in for OracleLib (the product's Oracle/RMAN wrapper) and the Oracle server: databases described in an INI file
// (STUB_ORACLE_HOST, else OracleHost.ini in the working folder); recovery copies a backup folder's files back over the data files.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace OracleLib
{
    public enum OracleVersion { Oracle9i = 0x0, Oracle10g = 0x1, Oracle11g = 0x2, Oracle0 = 0x3, NotAvailable = 0x4 }

    /// <summary>
    /// [Oracle] Version (10g/11g), OracleHome, Drives (folder standing for drive letters, relative to the file);
    /// [Database host] Name, DBID, LogMode, Users (user:password,...), DataFiles (comma list).
    /// A backup folder holds backup.ini ([Backup] DBID, Mode, Date MM/dd/yyyy, Time HH:mm:ss) and the data files.
    /// </summary>
    public class oraclass
    {
        [DllImport("kernel32")]
        static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        static string HostFile
        {
            get { return Path.GetFullPath(Environment.GetEnvironmentVariable("STUB_ORACLE_HOST") ?? "OracleHost.ini"); }
        }

        static string Read(string file, string section, string key)
        {
            StringBuilder sb = new StringBuilder(4096);
            GetPrivateProfileString(section, key, "", sb, sb.Capacity, file);
            return sb.ToString();
        }

        static string Fs(string path)
        {
            string p = path.Replace('\\', '/');
            if (p.Length >= 2 && p[1] == ':')
                p = Path.Combine(Path.GetDirectoryName(HostFile), Read(HostFile, "Oracle", "Drives"), p.Substring(0, 1).ToUpperInvariant()) + p.Substring(2);
            return p;
        }

        public OracleVersion GetOracleVersion()
        {
            switch (Read(HostFile, "Oracle", "Version"))
            {
                case "9i": return OracleVersion.Oracle9i;
                case "10g": return OracleVersion.Oracle10g;
                case "11g": return OracleVersion.Oracle11g;
                default: return OracleVersion.NotAvailable;
            }
        }

        public string GetOraclehomepath()
        {
            return Read(HostFile, "Oracle", "OracleHome");
        }

        /// <summary>Logs in to the database of the host string: its name, DBID, log mode; errmsg on a failed login.</summary>
        public void DatabaseStatus(string user, string password, string host, ref string dbname, ref string dbid, ref string osUser, ref string mode,
            ref string errmsg, ref string configmsg)
        {
            string section = "Database " + host;
            if (Read(HostFile, section, "Name") == string.Empty)
            {
                configmsg = "ORA-12154: TNS:could not resolve the connect identifier specified";
                return;
            }
            if (!Read(HostFile, section, "Users").Split(',').Contains(user + ":" + password, StringComparer.OrdinalIgnoreCase))
            {
                configmsg = "ORA-01017: invalid username/password; logon denied";
                return;
            }
            dbname = Read(HostFile, section, "Name");
            dbid = Read(HostFile, section, "DBID");
            mode = Read(HostFile, section, "LogMode");
            osUser = Environment.UserName;
        }

        /// <summary>The backup in dir: DBID, mode, date, time and size (bytes) of its files; errmsg carries the name of the
        /// host string's database on success (the restore screen takes it from there), the RMAN error otherwise.</summary>
        public void OracleRestoreDetails(string user, string password, string host, string dir, ref string errmsg, ref string dbid, ref string mode,
            ref string date, ref string time, ref string size, ref string configmsg)
        {
            string ini = Path.Combine(Fs(dir), "backup.ini");
            if (!File.Exists(ini))
            {
                errmsg = "RMAN-06026: some targets not found - aborting restore";
                return;
            }
            dbid = Read(ini, "Backup", "DBID");
            mode = Read(ini, "Backup", "Mode");
            date = Read(ini, "Backup", "Date");
            time = Read(ini, "Backup", "Time");
            size = Directory.GetFiles(Fs(dir)).Sum(f => new FileInfo(f).Length).ToString();
            errmsg = Read(HostFile, "Database " + host, "Name");
        }

        public void Database_Complete_Recovery(string localPath, string user, string password, string dbname, string backupPath, ref string errmsg)
        {
            Recover(localPath, dbname, backupPath, null, ref errmsg);
        }

        /// <summary>Recovery to a point in time: a time before the backup was taken fails as RMAN does (RMAN-20207).</summary>
        public void Database_InComplete_Recovery(string localPath, string user, string password, string dbname, string backupPath, string date, string time,
            bool retry, ref string errmsg)
        {
            Recover(localPath, dbname, backupPath, DateTime.Parse(date + " " + time, CultureInfo.InvariantCulture), ref errmsg);
        }

        void Recover(string localPath, string dbname, string backupPath, DateTime? until, ref string errmsg)
        {
            string bkp = Fs(backupPath);
            string ini = Path.Combine(bkp, "backup.ini");
            StringBuilder log = new StringBuilder("Recovery Manager: Release 11.2.0\r\n");
            string section = "Database " + dbname;
            DateTime taken;
            if (until.HasValue && DateTime.TryParse(Read(ini, "Backup", "Date") + " " + Read(ini, "Backup", "Time"), CultureInfo.InvariantCulture, DateTimeStyles.None, out taken) && until.Value < taken)
            {
                log.Append("RMAN-00569: =============== ERROR MESSAGE STACK FOLLOWS ===============\r\nRMAN-20207: UNTIL TIME or RECOVERY WINDOW is before RESETLOGS time\r\n");
                errmsg = "RMAN-20207";
            }
            else
            {
                foreach (string dataFile in Read(HostFile, section, "DataFiles").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    string src = Path.Combine(bkp, Path.GetFileName(dataFile.Replace('\\', '/')));
                    if (!File.Exists(src))
                    {
                        log.Append("RMAN-06023: no backup or copy of datafile " + dataFile + " found to restore\r\n");
                        errmsg = "RMAN-06023";
                        continue;
                    }
                    Directory.CreateDirectory(Path.GetDirectoryName(Fs(dataFile)));
                    File.Copy(src, Fs(dataFile), true);
                    log.Append("restoring datafile " + dataFile + "\r\n");
                }
                if (string.IsNullOrEmpty(errmsg))
                    log.Append("media recovery complete\r\nRecovery Manager complete.\r\n");
            }
            string logDir = Fs(localPath) + "IBCOMMON/IBOracle/LOGS";
            Directory.CreateDirectory(logDir);
            File.WriteAllText(Path.Combine(logDir, "restore_log.txt"), log.ToString());
        }
    }
}
