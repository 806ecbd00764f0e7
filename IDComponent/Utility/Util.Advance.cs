// More of Util: the members the advanced-backup screens (001) and their service side call (backup-set files, passwords, files).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using IDComponent.AppResource;

namespace IDComponent.Utility
{
    public partial class Util
    {
        // Key of the stored-password encoding (the same one the sync part decodes with).
        private const string PWD_KEY = "<PASSWORD_KEY>";

        public Util() : this(GetLocalPath(), AppDomain.CurrentDomain.BaseDirectory)
        {
        }

        /// <summary>A password as it is stored in the product's files; DecryptPwd gives it back.</summary>
        public static string EncryptPwd(string sText)
        {
            StringBuilder sb = new StringBuilder();
            for (int m = 0; m < (sText ?? string.Empty).Length; m++)
            {
                sb.Append(Convert.ToChar((sText[m] + PWD_KEY[(m + 1) % PWD_KEY.Length]) & 0xFF));
            }
            return sb.ToString();
        }

        public static string DecryptPwd(string sText)
        {
            StringBuilder sb = new StringBuilder();
            sText = (sText ?? string.Empty).Trim('\n', '\r');
            for (int m = 0; m < sText.Length; m++)
            {
                sb.Append(Convert.ToChar((sText[m] - PWD_KEY[(m + 1) % PWD_KEY.Length]) & 0xFF));
            }
            return sb.ToString();
        }

        /// <summary>The service is stopped when no process of the service exe runs.</summary>
        public static bool IsServiceStopped()
        {
            return !IsExeRunning(ResourceDictionary.Resources.GetResource("SERVICEEXE"), false);
        }

        /// <summary>The path as the helper exes get it (Linux has no 8.3 names: the path itself).</summary>
        public static string GetShortPath(string sPath)
        {
            return sPath;
        }

        public bool Read_File_ASCII(string sPath, string sFileName, ref string sFileData)
        {
            return FileReadLineAll(sPath, sFileName, false, Encoding.ASCII, 1, ref sFileData);
        }

        public bool Read_File_Line_ASCII(string sPath, string sFileName, ref string sFileData)
        {
            return FileReadLineAll(sPath, sFileName, true, Encoding.ASCII, 1, ref sFileData);
        }

        /// <summary>
        /// File name (without extension) of a set's files in IBCOMMON\&lt;user&gt;\: the set name with the characters
        /// a file name cannot hold replaced by "_".
        /// </summary>
        public string GetBackupsetFilename(string sBackupSetName, string sUserName, bool bCreate)
        {
            string sName = sBackupSetName ?? string.Empty;
            foreach (char c in "\\/:*?\"<>|")
            {
                sName = sName.Replace(c, '_');
            }
            return sName;
        }

        /// <summary>Writes the set's item list, IBCOMMON\&lt;user&gt;\&lt;GetBackupsetFilename&gt;.txt (Unicode).</summary>
        public bool WriteBackupSetContent(string sBackupSetName, string sUserName, string sContent)
        {
            return WriteFile(CommonPath + sUserName + "\\", GetBackupsetFilename(sBackupSetName, sUserName, false) + ".txt", sContent ?? string.Empty, Encoding.Unicode);
        }

        /// <summary>
        /// The settings of a SQL or Oracle set (its _bkpdata.txt: Server=, Username=, Password=, LocalPath=, then the
        /// database names): keys "Server", "Username", "Password", "LocalPath" and "Databases" (string[]). Empty when
        /// the file is missing.
        /// </summary>
        public Hashtable GetSQLBackupsetContent(string sUserName, string sBackupSetName)
        {
            Hashtable htContent = new Hashtable();
            string sData = string.Empty;
            if (FileReadLineAll(CommonPath + sUserName + "\\", GetBackupsetFilename(sBackupSetName, sUserName, false) + "_bkpdata.txt", false, Encoding.Unicode, 1, ref sData))
            {
                List<string> lstDatabases = new List<string>();
                foreach (string sLine in sData.Split(new string[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries))
                {
                    int iPos = sLine.IndexOf('=');
                    string sKey = iPos > 0 ? sLine.Substring(0, iPos) : string.Empty;
                    if (sKey == "Server" || sKey == "Username" || sKey == "Password" || sKey == "LocalPath")
                    {
                        htContent[sKey] = sLine.Substring(iPos + 1);
                    }
                    else
                    {
                        lstDatabases.Add(sLine);
                    }
                }
                htContent["Databases"] = lstDatabases.ToArray();
            }
            return htContent;
        }
    }
}
