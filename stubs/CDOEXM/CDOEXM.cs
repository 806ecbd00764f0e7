// Stand-in for CDOEXM (Exchange 2000/2003 COM objects): server, storage groups and stores read from the Exchange host
// description (the INI file named by STUB_EXCHANGE_HOST, the one the other Exchange stand-ins read), plus ADODB's open enums.
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;

namespace ADODB
{
    /// <summary>
    /// Only these members are declared here; ADODB's own ConnectModeEnum, RecordCreateOptionsEnum
    /// and RecordOpenOptionsEnum hold more, and the ones here keep ADODB's values.
    /// </summary>
    public enum ConnectModeEnum { adModeUnknown = 0, adModeRead = 1 }
    public enum RecordCreateOptionsEnum { adCreateNonCollection = 0 }
    public enum RecordOpenOptionsEnum { adOpenRecordUnspecified = -1, adOpenSource = 8388608 }
}

namespace CDOEXM
{
    using ADODB;

    /// <summary>Opens an object of the description by its name: a server, storage group or database.</summary>
    public class DataSource
    {
        readonly Action<string> open;
        internal DataSource(Action<string> open) { this.open = open; }

        /// <summary>
        /// Only sourceURL is read: the connection, mode, options, user name and password are
        /// ignored, so any credentials open an object the description names, unlike CDOEXM, which
        /// binds with them.
        /// </summary>
        public void Open(string sourceURL, object activeConnection, ConnectModeEnum mode, RecordCreateOptionsEnum createOptions,
            RecordOpenOptionsEnum options, string userName, string password)
        {
            if (Host.Read(sourceURL) == null)
                throw new COMException("The object " + sourceURL + " was not found.");
            open(sourceURL);
        }
    }

    static class Host
    {
        [DllImport("kernel32")]
        static extern int GetPrivateProfileString(string section, string key, string def, StringBuilder retVal, int size, string filePath);

        static string File
        {
            get { return Path.GetFullPath(Environment.GetEnvironmentVariable("STUB_EXCHANGE_HOST") ?? "ExchangeHost.ini"); }
        }

        public static string Get(string section, string key)
        {
            StringBuilder sb = new StringBuilder(4096);
            GetPrivateProfileString(section, key, "", sb, sb.Capacity, File);
            return sb.ToString();
        }

        public static string[] List(string section, string key)
        {
            return Get(section, key).Split(',').Select(s => s.Trim()).Where(s => s != "").ToArray();
        }

        /// <summary>The section that describes the named object (the server is this machine's name or a listed one); null if none.</summary>
        public static string Read(string name)
        {
            if (string.Equals(name, Environment.MachineName, StringComparison.OrdinalIgnoreCase) && List("Exchange", "Servers").Length > 0)
                return "Server " + List("Exchange", "Servers")[0];
            foreach (string kind in new[] { "Server ", "StorageGroup ", "Database " })
                if (System.IO.File.Exists(File) && System.IO.File.ReadAllText(File).Contains("[" + kind + name + "]"))
                    return kind + name;
            return null;
        }
    }

    /// <summary>
    /// Only DataSource and StorageGroups are declared, where CDOEXM's IExchangeServer has further
    /// members such as ExchangeVersion.
    /// </summary>
    public interface IExchangeServer
    {
        DataSource DataSource { get; }
        object StorageGroups { get; }
    }

    public class ExchangeServerClass : IExchangeServer
    {
        string section;
        public ExchangeServerClass() { DataSource = new DataSource(n => section = Host.Read(n)); }
        public DataSource DataSource { get; private set; }
        public object StorageGroups { get { return Host.List(section, "StorageGroups"); } }
    }

    public interface IStorageGroup
    {
        DataSource DataSource { get; }
        string Name { get; }
        string SystemFilePath { get; }
        object MailboxStoreDBs { get; }
        object PublicStoreDBs { get; }
    }

    /// <summary>A storage group: its stores are the databases it lists; the system path is the first database's log folder.</summary>
    public class StorageGroupClass : IStorageGroup
    {
        string name = string.Empty;
        public StorageGroupClass() { DataSource = new DataSource(n => name = n); }
        public DataSource DataSource { get; private set; }
        public string Name { get { return name; } }
        public string SystemFilePath
        {
            get { string[] dbs = Host.List("StorageGroup " + name, "Databases"); return dbs.Length > 0 ? Host.Get("Database " + dbs[0], "LogFolderPath") : string.Empty; }
        }
        string[] Stores(bool bPublic)
        {
            string server = Host.Read(Environment.MachineName) ?? string.Empty;
            string[] publicDbs = Host.List(server, "PublicFolderDatabases");
            return Host.List("StorageGroup " + name, "Databases").Where(d => publicDbs.Contains(d) == bPublic).ToArray();
        }
        public object MailboxStoreDBs { get { return Stores(false); } }
        public object PublicStoreDBs { get { return Stores(true); } }
    }

    public enum CDOEXMStoreDBStatus { cdoexmOnline = 0, cdoexmOffline = 1, cdoexmMounting = 2, cdoexmDismounting = 3 }

    /// <summary>A store: Status cdoexmOnline when mounted, cdoexmOffline when dismounted; no quotas (-1).</summary>
    public class StoreDB
    {
        string name = string.Empty;
        public StoreDB() { DataSource = new DataSource(n => name = n); }
        public DataSource DataSource { get; private set; }
        public string Name { get { return name; } }
        public object Status { get { return string.Equals(Host.Get("Database " + name, "Mounted"), "True", StringComparison.OrdinalIgnoreCase) ? CDOEXMStoreDBStatus.cdoexmOnline : CDOEXMStoreDBStatus.cdoexmOffline; } }
        public int StoreQuota { get { return -1; } }
        public int OverQuotaLimit { get { return -1; } }
        public int HardLimit { get { return -1; } }
    }

    public interface MailboxStoreDB
    {
        DataSource DataSource { get; }
        string Name { get; }
        object Status { get; }
        int StoreQuota { get; }
        int OverQuotaLimit { get; }
        int HardLimit { get; }
    }

    public interface PublicStoreDB
    {
        DataSource DataSource { get; }
        string Name { get; }
        object Status { get; }
    }

    public class MailboxStoreDBClass : StoreDB, MailboxStoreDB { }
    public class PublicStoreDBClass : StoreDB, PublicStoreDB { }
}
