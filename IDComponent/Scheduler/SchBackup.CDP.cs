// SchBackup member of continuous data protection (007 CDPUtil.StartCDPBackup): the CDP backup of the changes gathered.
using System;
using System.Diagnostics;
using System.Text;
using IDComponent.AppResource;
using IDComponent.TCP;
using IDComponent.Utility;

namespace IDComponent.Scheduler
{
    public partial class SchBackup
    {
        /// <summary>
        /// Starts the CDP backup of the logged-in account: the temporary CDP list (TempCDPListFileName, written by the
        /// watchers' dump loop) is added to the CDP list (CDPListFileName), the dump loop is told to start a new temporary
        /// list (resetfile "1"), and the main program (MAINUI) is asked over the local TCP server to back up the CDP list
        /// of the profile's default set. False when nothing is pending or the main program is not connected.
        /// </summary>
        public bool ExecuteCDPBackup(string sCaller, string sProfileName, string sOpName, int nRetryCnt, bool bIsCDP)
        {
            Util objUtil = new Util(m_AppPath, m_ExePath, sProfileName);
            try
            {
                string sCommon = m_AppPath + IBCOMMON + "\\";
                string sUserName = string.Empty, sItems = string.Empty;
                objUtil.ReadUserProfile(sCommon, ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI"), ResourceDictionary.Resources.GetResource("ELMERAIDRIVE"), "UserName", ref sUserName);
                string sUserPath = sCommon + sUserName.Trim() + "\\";
                string sCDPList = ResourceDictionary.Resources.GetResource("CDPListFileName");
                objUtil.Read_File(sUserPath, ResourceDictionary.Resources.GetResource("TempCDPListFileName"), ref sItems);
                if (string.IsNullOrEmpty(sItems.Trim()))
                {
                    return false;
                }
                objUtil.WriteFile_Append(sUserPath, sCDPList, sItems, Encoding.Unicode);
                objUtil.WriteUserProfile(sCommon, ResourceDictionary.Resources.GetResource("WatcherStatusIni"), ResourceDictionary.Resources.GetResource("WatcherIniSection"), "resetfile", "1");
                objUtil.Write_Trace("[CDP] " + sCaller + " starts the CDP " + sOpName + " of " + sUserPath + sCDPList);
                string sBackupSet = ResourceDictionary.Resources.GetResource("BackupsetName") + "_" + sProfileName;
                return TCPIP.Instance.ProcessApplicationCommands(sProfileName, new ApplicationCommand("MAINUI", ApplicationCommands.StartBackup, sUserPath + sCDPList, Process.GetCurrentProcess().Id, sBackupSet));
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in ExecuteCDPBackup: " + ex.Message);
                return false;
            }
        }
    }
}
