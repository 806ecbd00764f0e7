// Util members the remote-management program (010) reads its temp backup-set files and server profile with.
using System;
using System.Collections.Generic;
using System.IO;
using IDComponent.TCP;
using IDComponent.Utility.UNC;

namespace IDComponent.Utility
{
    public partial class Util
    {
        /// <summary>
        /// Adds every line of sFilePath to lstItems, in order and as written (a temp set file holds
        /// the set name on line 0 and one path a line after it). False when the file can't be read.
        /// </summary>
        public bool ReadBackupSetData(string strUserName, string strBackupSetName, ref List<string> lstItems, string sFilePath, bool bFullPath)
        {
            try
            {
                if (!File.Exists(FsPath(sFilePath)))
                {
                    return false;
                }
                using (StreamReader sr = new StreamReader(FsPath(sFilePath), true))
                {
                    string line;
                    while ((line = sr.ReadLine()) != null)
                    {
                        lstItems.Add(line);
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                Write_Trace("Error in ReadBackupSetData: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Reads a key of the user's server profile, the INI strIniFile under strPath\strUserName;
        /// true when the key holds a value.
        /// </summary>
        public bool ReadServerProfile(string strPath, string strIniFile, string strSection, string strKey, string strUserName, string strPassword, ref string strValue)
        {
            string strRead = string.Empty;
            ReadUserProfile(strPath + strUserName + "\\", strIniFile, strSection, strKey, ref strRead);
            strValue = strRead;
            return !string.IsNullOrEmpty(strRead);
        }

        /// <summary>
        /// Replaces the content of the set with the items, one a line.
        /// </summary>
        public bool WriteBackupSetContent(string sBackupSetName, string sUserName, List<string> lstItems)
        {
            return WriteBackupSetContent(sBackupSetName, sUserName, lstItems, 0, false, false);
        }

        /// <summary>
        /// Writes the items, one a line, as the content of the set; a mapped-drive set is also listed
        /// in the backup-set XML file as such. nRetry and bFlag are not read by this write.
        /// </summary>
        public bool WriteBackupSetContent(string sBackupSetName, string sUserName, List<string> lstItems, int nRetry, bool bFlag, bool bIsMappedDrive)
        {
            if (bIsMappedDrive)
            {
                WriteBackupSetXML(sBackupSetName, sUserName, BackupSetType.MAPPED_DRIVE);
            }
            return WriteBackupSetContent(sBackupSetName, sUserName, string.Join("\r\n", lstItems.ToArray()));
        }

        /// <summary>
        /// "\\server\share" of a mapped drive path; any other path as it is.
        /// </summary>
        public string GetUNCPath(string sPath)
        {
            return new UncUtil(APPDATA_PATH, EXEPATH).GetUNCPath(sPath);
        }

        public void Write_Trace(string sMessage, LogType logType)
        {
            Write_Trace(sMessage);
        }
    }
}
