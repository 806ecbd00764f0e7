// Data the SQL Server screens and the service exchange over the local TCP connection: databases and parsed dump files.
using System;

namespace IDComponent.AdvanceBackup.SQLUserDefinedTypes
{
    /// <summary>A database of the server; Size in KB.</summary>
    [Serializable]
    public class DatabaseDetail
    {
        public string Name { get; set; }
        public string Size { get; set; }
    }

    /// <summary>
    /// A dump file: its path, the data and log files it was taken from, and where it restores to (database name in
    /// brackets, e.g. "[Sales]"; data and log file paths on this server).
    /// </summary>
    [Serializable]
    public class DMPDetails
    {
        public string sDMPName;
        public string sDMPDataPath;
        public string sDMPLogPath;
        public string sRstDataBaseName;
        public string sRstDataName;
        public string sRstDataPath;
        public string sRstLogPath;
    }
}
