// Mapped network drive checks for the context menu: saves drive logins to IDMappedDrives.txt and checks UNC shares.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace IDComponent.Utility
{
    public static class CheckMapDrive
    {
        private const string MAPPED_DRIVES_FILE = "IDMappedDrives.txt";

        /// <summary>
        /// A drive that is open needs no login, so it is saved with authentication off and no user.
        /// </summary>
        public static void SaveOpenNetworkMapDriveDetails(string driveLetter, string uncPath, Util objUtil)
        {
            SaveMapDriveDetails(driveLetter, uncPath, string.Empty, string.Empty, objUtil);
        }

        /// <summary>
        /// Writes one "item" row per drive to IDMappedDrives.txt (UTF-16), replacing the drive's
        /// earlier row; the password is stored encrypted. A user name turns authentication on.
        /// </summary>
        public static void SaveMapDriveDetails(string driveLetter, string uncPath, string userName, string password, Util objUtil)
        {
            try
            {
                string sDrive = driveLetter.Substring(0, 1).ToUpperInvariant() + ":";
                string sFolder = objUtil.APPDATA_PATH + IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBCOMMON") + "\\";
                string sFile = (sFolder + MAPPED_DRIVES_FILE).Replace('\\', Path.DirectorySeparatorChar);
                List<string> rows = new List<string>();
                if (File.Exists(sFile))
                {
                    rows = File.ReadAllText(sFile, Encoding.Unicode).Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries)
                        .Where(row => !row.Contains("drive=\"" + sDrive + "\"")).ToList();
                }
                rows.Add("<item drive=\"" + sDrive + "\" unc=\"" + uncPath + "\" authunticate=\"" + (string.IsNullOrEmpty(userName) ? "0" : "1") + "\" machine=\"\" username=\"" + userName + "\" password=\"" + Util.EncryptPwd(password) + "\"/>");
                Directory.CreateDirectory(Path.GetDirectoryName(sFile));
                File.WriteAllText(sFile, string.Join("\n", rows), Encoding.Unicode);
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in CheckMapDrive.SaveMapDriveDetails: " + ex.Message);
            }
        }

        /// <summary>
        /// True when the share "\\server\share" can be reached.
        /// </summary>
        public static bool CheckForUNCPath(string uncPath, Util objUtil)
        {
            try
            {
                if (Directory.Exists(uncPath))
                {
                    return true;
                }
                objUtil.Write_Trace("CheckForUNCPath: cannot reach " + uncPath);
            }
            catch (Exception ex)
            {
                objUtil.Write_Trace("Error in CheckMapDrive.CheckForUNCPath: " + ex.Message);
            }
            return false;
        }
    }
}
