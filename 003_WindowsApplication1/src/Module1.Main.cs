// The Exchange 2000-2007 helper's start (the mode comes from the command line) and the transfer-log, cancel and status
// members its backup calls.
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace WindowsApplication1
{
    static partial class Module1
    {
        /// <summary>
        /// "0": tree info into ExchTreeInfo.ini; "3": [IBEXCHINFO] EXCHANGE=1|0 into ExchTreeInfo.ini; " 2&lt;path&gt;": restore
        /// of the set named in IBCOMMON\ExRestStatus.ini, leaving Status=1 on success; any other command line: backup of
        /// the items saved in IBCOMMON\TmpExchangeBackupSet.txt into the folder it names. The data folder is the first
        /// line of IBLocalAppPath.txt beside the exe, else the exe's folder.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            string command = Microsoft.VisualBasic.Interaction.Command().Trim();
            sInstallPath = Application.StartupPath + "\\";

            if (File.Exists(sInstallPath + "IBLocalAppPath.txt"))
            {
                sInstallPath = File.ReadAllLines(sInstallPath + "IBLocalAppPath.txt")[0].TrimEnd('\\') + "\\";
            }
            sCommonPath = sInstallPath + "IBCOMMON\\";
            OPER_ABORT = false;

            if (command.StartsWith("0"))
            {
                FillExchangeTreeview();
                ExchBkpReleaseDLL();
            }
            else if (command == "3")
            {
                string section = "IBEXCHINFO", key = "EXCHANGE", value = IsExchange() != 0 ? "1" : "0", file = sInstallPath + "ExchTreeInfo.ini";
                WritePrivateProfileString(ref section, ref key, ref value, ref file);
            }
            else if (command.StartsWith("2"))
            {
                ExchRestore();
            }
            else if (command != "")
            {
                sExchBackupDest = command.Trim('"');
                sSessionFileName = Trf_ReadProfile(sCommonPath + "IBDetails.ini", "ElmeRa", "SessionFile");
                string items = File.Exists(sCommonPath + "TmpExchangeBackupSet.txt") ? File.ReadAllText(sCommonPath + "TmpExchangeBackupSet.txt") : "";

                foreach (string item in items.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries))
                {
                    exEnumbackupitems.Add(item, null, null, null);
                }
                EXchangetoLocaldisk(sExchBackupDest);
                ExchBkpReleaseDLL();
            }
        }

        /// <summary>
        /// Restores with the temp path and descriptor that 001 wrote to ExRestStatus.ini and records Status 1 (done) or 0.
        /// </summary>
        static void ExchRestore()
        {
            string statusFile = sCommonPath + "ExRestStatus.ini", section = "EXCHRESTORE", key = "Status", value = "0";

            try
            {
                string tempPath = Trf_ReadProfile(statusFile, section, "RestTempPath");
                string iniPath = Trf_ReadProfile(statusFile, section, "BackupINIFilePath");

                if (SetPrivilegeRst() && LoadExchangeDllRest())
                {
                    long version = IsExchangeInstalledRest();

                    if (version != 0 && ExchangeRestore(ref tempPath, ref iniPath, version))
                    {
                        value = "1";
                    }
                    FreeExchangeDllRest();
                    ReleasePrivilegeRst();
                }
            }
            catch (Exception ex)
            {
                WriteTrace("Error in ExchRestore, Reason : " + ex.Message);
            }
            WritePrivateProfileString(ref section, ref key, ref value, ref statusFile);
        }

        /// <summary>
        /// Appends a line to the session file named in IBCOMMON\IBDetails.ini ([ElmeRa] SessionFile), as the 2010 helper
        /// does; level 2 marks an error. Without a session file the line is dropped.
        /// </summary>
        public static void Opt_WriteInto_TransferLog(string msg, int level)
        {
            try
            {
                if (!string.IsNullOrEmpty(sSessionFileName))
                {
                    using (StreamWriter writer = new StreamWriter(sSessionFileName, true, Encoding.Unicode))
                    {
                        writer.WriteLine((level == 2 ? "Error : " : "Information : ") + DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss") + " : " + msg);
                    }
                }
            }
            catch (Exception ex)
            {
                WriteTrace("Error in Opt_WriteInto_TransferLog, Reason : " + ex.Message);
            }
        }

        /// <summary>
        /// True when the first line of IBCOMMON\ExchBackupStatus.txt is "2" (the cancel request); a missing file is no cancel.
        /// </summary>
        public static bool CheckForCancel()
        {
            string statusPath = sCommonPath + sStatusFileName;

            if (File.Exists(statusPath))
            {
                using (StreamReader reader = new StreamReader(statusPath))
                {
                    OPER_ABORT = reader.ReadLine() == "2";
                }
            }
            return OPER_ABORT;
        }

        /// <summary>
        /// Overwrites IBCOMMON\ExchBackupStatus.txt with the status ("2" stopped, "4" low disk space).
        /// </summary>
        public static void WriteExchangeBackupStatus(string status)
        {
            File.WriteAllText(sCommonPath + sStatusFileName, status);
        }
    }
}
