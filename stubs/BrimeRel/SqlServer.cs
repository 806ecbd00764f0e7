// Stand-in for the SQL Server instance list (IDComponent.AdvanceBackup.SQL); only the service's unused database-list helper names it.
using System.Collections.Generic;

namespace IDComponent.AdvanceBackup.SQLUserDefinedTypes
{
    public class DatabaseDetail
    {
        public string Name { get; set; }
    }
}

namespace IDComponent.AdvanceBackup.SQL
{
    using IDComponent.AdvanceBackup.SQLUserDefinedTypes;

    public class SQLInstance
    {
        public string ServerName, Username, Password, TraceFile, ErrorLog, OutputLog, Error, AppPath;
        public string LocalAppPath = System.IO.Path.GetTempPath();

        /// <summary>No SQL Server runs here: the query fails with that reason.</summary>
        public void GetDatabaseFromDLL()
        {
            Error = "SQL Server " + ServerName + " not reachable";
        }

        public List<DatabaseDetail> GetDatabaseList()
        {
            return new List<DatabaseDetail>();
        }
    }
}

namespace IDComponent.AdvanceBackup { }
