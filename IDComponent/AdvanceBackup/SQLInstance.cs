// Service side of the SQL Server screens: answers their TCP requests (instances, login, dump parsing, restore) through the SQL tools.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Threading;
using IDComponent.AdvanceBackup.SQLUserDefinedTypes;
using IDComponent.AppResource;
using IDComponent.TCP;
using IDComponent.Utility;

namespace IDComponent.AdvanceBackup.SQL
{
    /// <summary>
    /// One SQL Server login. The work is done by the product's SQL exes beside the service: IB_ID_SQLDBLISTEXE lists
    /// instances ("0"), databases ("1") and reads dump files ("3"); IB_ID_SQLBACKUPEXE restores ("2"/"5" as the
    /// restore screen builds them). Results come back in the output file, failures in the error file (AppPath).
    /// </summary>
    public class SQLInstance
    {
        public string ServerName = string.Empty;
        public string Username = string.Empty;
        public string Password = string.Empty;
        public string TraceFile = "SQLTraceFile.txt";
        public string ErrorLog = "SQLError.txt";
        public string OutputLog = "SQLDBList.txt";
        public string Error = string.Empty;
        public string AppPath;

        public SQLInstance()
        {
            AppPath = LocalAppPath + "\\";
        }

        /// <summary>The IBCOMMON folder of the data root.</summary>
        public string LocalAppPath
        {
            get { return Util.GetLocalPath() + ResourceDictionary.Resources.GetResource("IBCOMMON"); }
        }

        static string Quote(string s)
        {
            return "\"" + (s ?? string.Empty).Replace("\"", "\\\"") + "\"";
        }

        /// <summary>Runs an exe beside the service and waits for it; Error gets the reason when it cannot start or fails.</summary>
        bool RunExe(string sResourceKey, string sArgs)
        {
            Util objUtil = new Util(Util.GetLocalPath(), AppDomain.CurrentDomain.BaseDirectory);
            try
            {
                string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ResourceDictionary.Resources.GetResource(sResourceKey));
                using (Process p = Process.Start(new ProcessStartInfo(exe, sArgs) { UseShellExecute = false, CreateNoWindow = true }))
                {
                    p.WaitForExit();
                    if (p.ExitCode != 0 && string.IsNullOrEmpty(Error))
                        Error = ReadAppFile(ErrorLog);
                    return p.ExitCode == 0;
                }
            }
            catch (Exception ex)
            {
                Error = ex.Message;
                objUtil.Write_Trace("SQLInstance.RunExe " + sResourceKey + ": " + ex.Message);
                return false;
            }
        }

        string ReadAppFile(string sFile)
        {
            string sData = string.Empty;
            Util.FileReadLineAll(AppPath, sFile, false, Encoding.Unicode, 1, ref sData);
            return sData.Trim();
        }

        List<string> ReadOutput()
        {
            return new List<string>(ReadAppFile(OutputLog).Split(new string[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries));
        }

        /// <summary>Asks the server for its databases; the list is read by GetDatabaseList.</summary>
        public void GetDatabaseFromDLL()
        {
            RunExe("IB_ID_SQLDBLISTEXE", "1 " + Quote(ServerName) + " " + Quote(Username) + " " + Quote(Password) + " " + Quote(LocalAppPath) + " " + OutputLog + " " + ErrorLog + " " + TraceFile);
        }

        /// <summary>The databases of the output file, one "name&lt;TAB&gt;size in KB" a line.</summary>
        public List<DatabaseDetail> GetDatabaseList()
        {
            List<DatabaseDetail> lstDatabases = new List<DatabaseDetail>();
            foreach (string sLine in ReadOutput())
            {
                string[] fields = sLine.Split('\t');
                lstDatabases.Add(new DatabaseDetail { Name = fields[0], Size = fields.Length > 1 ? fields[1] : "0" });
            }
            return lstDatabases;
        }

        /// <summary>The SQL Server instances of this machine.</summary>
        public string[] GetInstances()
        {
            Util.Delete(false, AppPath + OutputLog);
            return RunExe("IB_ID_SQLDBLISTEXE", "0 " + Quote(LocalAppPath) + " " + OutputLog) ? ReadOutput().ToArray() : new string[0];
        }

        /// <summary>Reads a dump file: the database it holds, the files it came from, and where they restore to.</summary>
        public DMPDetails ParseDMP(string sDMPFile)
        {
            Util.Delete(false, AppPath + OutputLog);
            if (!RunExe("IB_ID_SQLDBLISTEXE", "3 " + Quote(ServerName) + " " + Quote(Username) + " " + Quote(Password) + " " + Quote(sDMPFile) + " " + Quote(LocalAppPath) + " " + OutputLog + " " + ErrorLog))
                return null;
            List<string> lines = ReadOutput();
            if (lines.Count < 5)
                return null;
            return new DMPDetails
            {
                sDMPName = sDMPFile,
                sRstDataBaseName = "[" + lines[0] + "]",
                sDMPDataPath = lines[1],
                sDMPLogPath = lines[2],
                sRstDataName = lines[0],
                sRstDataPath = lines[3],
                sRstLogPath = lines[4]
            };
        }

        /// <summary>The answer to one request of the SQL screens.</summary>
        public static AdvanceBackupResponse HandleCommand(AdvanceBackupCommand command)
        {
            SQLInstance instance = new SQLInstance();
            SQLLoginCommand login = command as SQLLoginCommand;
            if (login != null)
            {
                instance.ServerName = login.ServerName;
                instance.Username = login.UserName;
                instance.Password = login.Password;
            }
            Util.Delete(false, instance.AppPath + instance.ErrorLog);
            switch (command.CommandType)
            {
                case AdvanceCommands.SQLList:
                    string[] instances = instance.GetInstances();
                    return new AdvanceBackupResponse(command.CommandType, instances.Length > 0, instances, instance.Error);
                case AdvanceCommands.SQLLogin:
                    Util.Delete(false, instance.AppPath + instance.OutputLog);
                    instance.GetDatabaseFromDLL();
                    bool bLoggedIn = string.IsNullOrEmpty(instance.Error);
                    return new AdvanceBackupResponse(command.CommandType, bLoggedIn, bLoggedIn ? instance.GetDatabaseList() : null, instance.Error);
                case AdvanceCommands.SQLParseDMP:
                    DMPDetails details = instance.ParseDMP(((SQLParseDMP)command).DMPFile);
                    return new AdvanceBackupResponse(command.CommandType, details != null, details, instance.Error);
                case AdvanceCommands.SQLRestore:
                    SQLRestore restore = (SQLRestore)command;
                    bool bRestored = instance.RunExe("IB_ID_SQLBACKUPEXE", restore.Contents);
                    return new AdvanceBackupResponse(command.CommandType, bRestored, restore.DMPName, instance.Error);
            }
            return new AdvanceBackupResponse(command.CommandType, false, null, "Unknown command");
        }

        /// <summary>Lets the service's TCP server answer the SQL screens' requests (each on its own thread).</summary>
        public static void Listen(TCPIP server)
        {
            server.MessageReceived += (sender, message) =>
            {
                AdvanceBackupCommand command = message as AdvanceBackupCommand;
                if (command != null)
                    new Thread(() => server.SendMessage(HandleCommand(command))) { IsBackground = true }.Start();
            };
        }
    }
}
