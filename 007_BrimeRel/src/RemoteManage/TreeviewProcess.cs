/*
 * Builds folder-tree listings of a machine's drives, user folders and folder contents, in two
 * forms: newline-separated <item> strings and JSON arrays of tree nodes. GetChildrens and
 * GetChildren each impersonate the user of the given profile and switch on the parent key. "root"
 * and "lroot" yield top-level entries, and any other value is treated as a folder path and listed
 * through the Win32 find API. The string form of "lroot" hands removable and network drives to
 * FillNetworkDriveList, which labels, keeps or disconnects them against the connected Wi-Fi
 * details. Folder listings stop at MAX_COUNT_TOSEND entries, and both public methods catch every
 * exception.
 */
using IDComponent.Impersonation;
using IDComponent.Utility;
using IDComponent.Wifi;
using Newtonsoft.Json.Linq;
using NetworkResourceEnumerator;
using RemoteManagement.RemoteManageUtil;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;

namespace BrimeRel.RemoteManage
{
    class TreeviewProcess
    {
        /// <summary>
        /// Caps how many entries one folder listing returns. Only entries that pass the name and
        /// attribute filters count toward it.
        /// </summary>
        private const int MAX_COUNT_TOSEND = 1000;
        /// <summary>
        /// Display names resolved by GetSpecialFoldersPath. OneDrive must stay first, because
        /// GetChildren records its path on the first pass so that later folders living under it can
        /// be skipped.
        /// </summary>
        private static List<string> defaultfolderslst = new List<string> { "OneDrive", "Desktop", "Documents", "Music", "Pictures", "Videos" };

        /// <summary>
        /// Returns &lt;item&gt; elements under impersonation of the updated profile name. "root"
        /// gives fixed drives that IsRemovableDrive rejects, "lroot" gives logical drives with
        /// removable and network ones routed through FillNetworkDriveList, and any other value is
        /// listed as a folder.
        /// </summary>
        public static string GetChildrens(string parent, string profileName)
        {
            Util objUtil = new Util("", "");
            string folders = string.Empty;
            try
            {
                using (ImpersonationUtil.ImpersonateAsUser(Util.GetUpdatedProfileName(profileName)))
                {
                    if (parent == "root")
                    {
                        // Drive names such as "C:\" are written unescaped, unlike folder entries,
                        // which go through SecurityElement.Escape.
                        List<string> drives_list = DriveInfo.GetDrives().Where(x => x.DriveType == DriveType.Fixed && !objUtil.IsRemovableDrive(x.Name)).Select(k => k.Name).ToList();
                        foreach (string drive in drives_list)
                        {
                            string str = string.Format("<item type=\"drive\" name=\"{0}\"/>", drive);
                            folders += str + Environment.NewLine;
                        }
                    }
                    else if (parent == "lroot")
                    {

                        List<string> network_drives_list = new List<string>();
                        string[] drives = Environment.GetLogicalDrives();
                        foreach (string drive in drives)
                        {
                            DriveInfo di = new DriveInfo(drive);
                            // Removable drives join network drives here, so both get the Wi-Fi
                            // check and the "w" or "n" item type instead of "drive".
                            if (objUtil.IsRemovableDrive(drive) || di.DriveType == DriveType.Network)
                            {
                                network_drives_list.Add(drive);
                            }
                            else
                            {
                                string str = string.Format("<item type=\"drive\" name=\"{0}\"/>", drive);
                                folders += str + Environment.NewLine;
                            }
                        }
                        // Network items are appended after all local drive items.
                        folders += FillNetworkDriveList(network_drives_list);
                    }
                    else
                    {
                        folders = GetLocalFolderContents(parent);
                    }
                }
            }
            catch (Exception ex)
            {

            }
            // An empty listing, including one left empty by a caught exception, becomes a single
            // item with empty type and name, so callers never receive an empty string.
            if (string.IsNullOrEmpty(folders)) { folders = "<item type=\"\" name=\"\"/>"; }
            return folders.ToString();
        }

        /// <summary>
        /// JSON form of GetChildrens. It returns null when an exception is caught before an array
        /// is assigned. Its "lroot" branch lists only non-removable, non-network drives and does
        /// not call FillJsonNetworkDriveList.
        /// </summary>
        public static JArray GetChildren(string parent, string profileName)
        {
            Util objUtil = new Util("", "");
            JArray folders = null;
            List<TreeViewStructureForSpecialFolders> tvsArry = new List<TreeViewStructureForSpecialFolders>();

            try
            {
                using (ImpersonationUtil.ImpersonateAsUser(Util.GetUpdatedProfileName(profileName)))
                {
                    if (parent == "root")
                    {
                        string defaultFldrPath;
                        string onedrvepath = "";
                        // Example: OneDrive at "D:\Sync\OneDrive\" and Documents at
                        // "D:\Sync\OneDrive\Documents\" gives a Documents path that starts with
                        // the OneDrive path, so Documents is skipped and appears only inside
                        // OneDrive. If OneDrive resolves to empty, onedrvepath stays empty and
                        // nothing is skipped.
                        foreach (string fldrdisplayname in defaultfolderslst)
                        {
                            defaultFldrPath = GetSpecialFoldersPath(fldrdisplayname);
                            if (!string.IsNullOrEmpty(defaultFldrPath) && fldrdisplayname.Equals("OneDrive")) { onedrvepath = defaultFldrPath; }
                            else if (!string.IsNullOrEmpty(onedrvepath) && defaultFldrPath.StartsWith(onedrvepath)) { continue; }
                            // Paths that are empty or made only of backslashes are dropped.
                            // displayname is the last path segment, e.g. "Documents" for
                            // "C:\Users\x\Documents\".
                            if (!string.IsNullOrEmpty(defaultFldrPath.Trim(new char[] { '\\' }))) { tvsArry.Add(new TreeViewStructureForSpecialFolders { children = true, path = defaultFldrPath, parent = parent, type = "folder", displayname = new DirectoryInfo(defaultFldrPath).Name, isDefault = true }); }

                        }
                        // Special folders come first in the array, then fixed drives typed
                        // "drive".
                        List<string> drives_list = DriveInfo.GetDrives().Where(x => x.DriveType == DriveType.Fixed && !objUtil.IsRemovableDrive(x.Name))
                                                                            .Select(k => k.Name).ToList();
                        foreach (string drive in drives_list)
                        {
                            tvsArry.Add(new TreeViewStructureForSpecialFolders { children = true, path = drive, parent = parent, type = "drive" });
                        }
                        folders = JArray.FromObject(tvsArry);
                    }
                    else if (parent == "lroot")
                    {
                        string defaultFldrPath;
                        // Unlike "root", no OneDrive de-duplication happens here, so a folder
                        // under OneDrive can appear both on its own and inside OneDrive.
                        foreach (string fldrdisplayname in defaultfolderslst)
                        {
                            defaultFldrPath = GetSpecialFoldersPath(fldrdisplayname);
                            if (!string.IsNullOrEmpty(defaultFldrPath.Trim(new char[] { '\\' }))) { tvsArry.Add(new TreeViewStructureForSpecialFolders { children = true, path = defaultFldrPath, parent = parent, type = "folder", displayname = new DirectoryInfo(defaultFldrPath).Name, isDefault = true }); }
                        }
                        List<string> network_drives_list = new List<string>();
                        string[] drives = Environment.GetLogicalDrives();
                        // Removable and network drives are left out of this JSON listing entirely.
                        foreach (string drive in drives)
                        {
                            DriveInfo di = new DriveInfo(drive);
                            if (!objUtil.IsRemovableDrive(drive) && di.DriveType != DriveType.Network)
                            {
                                tvsArry.Add(new TreeViewStructureForSpecialFolders { children = true, path = drive, parent = parent, type = "drive" });
                            }
                        }
                        folders = JArray.FromObject(tvsArry);
                    }
                    else
                    {
                        folders = GetJsonLocalFolderContents(parent);
                    }
                }
            }
            catch (Exception ex)
            {

            }
            return folders;
        }

        /// <summary>
        /// Turns removable and network drive roots into items. When a Wi-Fi connection with an SSID
        /// is present, a drive whose share path matches one of its SharedFolders is labelled with
        /// the SSID if the WifiDetails.txt marker exists, and is disconnected and dropped
        /// otherwise. A drive whose share host equals the gateway IP is also disconnected and
        /// dropped. Any exception discards everything built so far and returns an empty string.
        /// </summary>
        private static string FillNetworkDriveList(List<string> ntwklist)
        {
            string strRetData = string.Empty;
            WifiDetails connectedWifi = null;
            try
            {
                connectedWifi = WifiManager.Instance.GetConnectedWifiDetails();
                foreach (string str in ntwklist)
                {
                    string finalDrivePath = string.Empty, iconType = string.Empty;
                    // Drops the last two characters of the root, so "Z:\" becomes "Z".
                    string strDriveLetter = str.Substring(0, str.Length - 2);
                    DriveInfo objDI = new DriveInfo(strDriveLetter);
                    if (connectedWifi != null && !string.IsNullOrEmpty(connectedWifi.SSID))
                    {
                        string networkPath = NetResourceEnum.GetNetworkSharePathofDrive(str);
                        // Compares the share path with each shared folder case-insensitively after
                        // trimming backslashes at both ends. On a match the query yields the drive
                        // string, and otherwise it yields null, so the test means "this share is
                        // one of the shared folders". Example: "\\host\share" matches
                        // "host\share\".
                        if (!string.IsNullOrEmpty(connectedWifi.SharedFolders.Cast<string>().Where(strshare => networkPath.Trim(new[] { '\\' }).Equals(strshare.Trim(new[] { '\\' }), StringComparison.InvariantCultureIgnoreCase)).Select(strshare => str).FirstOrDefault()))
                        {
                            // The marker file in the local path's IBCOMMON folder decides whether
                            // a matching share is kept under the SSID label or torn down.
                            if (File.Exists(Util.GetLocalPath() + "\\IBCOMMON\\WifiDetails.txt"))
                            {
                                finalDrivePath = connectedWifi.SSID;
                            }
                            else
                            {
                                NetResourceEnum objEnum = new NetResourceEnum();
                                objEnum.DisconnectMappedDrive(strDriveLetter);
                                objEnum.CloseSharedPathConnection(networkPath);
                                continue;
                            }
                        }
                        else
                        {
                            // The first non-empty segment of "\\host\share" is "host". When it
                            // equals the gateway IP, the mapping is removed and no item is
                            // emitted.
                            string[] paths = networkPath.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
                            if (paths.Length > 0 && paths[0] == connectedWifi.GatewayIP)
                            {
                                NetResourceEnum objEnum = new NetResourceEnum();
                                objEnum.DisconnectMappedDrive(objDI.Name);
                                objEnum.CloseSharedPathConnection(networkPath);
                                continue;
                            }
                        }
                    }


                    if (!string.IsNullOrEmpty(finalDrivePath))
                    {
                        // Example: SSID "Office" and letter "Z" give "Office [Z]" with type "w".
                        // Unmatched drives keep their root string, e.g. "Z:\", with type "n".
                        finalDrivePath = string.Format("{0} [{1}]", finalDrivePath, strDriveLetter);
                        iconType = "w";
                    }
                    else
                    {
                        finalDrivePath = str;
                        iconType = "n";
                    }
                    // Items are concatenated with no line break between them, unlike the local
                    // drive items.
                    strRetData += string.Format("<item type=\"" + iconType + "\" name=\"{0}\"/>", finalDrivePath);
                }
                return strRetData;
            }
            catch (Exception ex)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// JSON counterpart of FillNetworkDriveList with the same keep, label and disconnect rules.
        /// Each kept drive becomes a node whose path is the raw root string and whose type is "w"
        /// or "n". It returns null if an exception is caught.
        /// </summary>
        private static JArray FillJsonNetworkDriveList(List<string> ntwklist, string parent)
        {
            List<TreeViewStructure> tvArray = new List<TreeViewStructure>();
            WifiDetails connectedWifi = null;
            try
            {
                connectedWifi = WifiManager.Instance.GetConnectedWifiDetails();
                foreach (string str in ntwklist)
                {
                    Dictionary<string, string> dictFnl = new Dictionary<string, string>();
                    string finalDrivePath = string.Empty, iconType = string.Empty;
                    string strDriveLetter = str.Substring(0, str.Length - 2);
                    DriveInfo objDI = new DriveInfo(strDriveLetter);
                    if (connectedWifi != null && !string.IsNullOrEmpty(connectedWifi.SSID))
                    {
                        string networkPath = NetResourceEnum.GetNetworkSharePathofDrive(str);
                        if (!string.IsNullOrEmpty(connectedWifi.SharedFolders.Cast<string>().Where(strshare => networkPath.Trim(new[] { '\\' }).Equals(strshare.Trim(new[] { '\\' }), StringComparison.InvariantCultureIgnoreCase)).Select(strshare => str).FirstOrDefault()))
                        {
                            if (File.Exists(Util.GetLocalPath() + "\\IBCOMMON\\WifiDetails.txt"))
                            {
                                finalDrivePath = connectedWifi.SSID;
                            }
                            else
                            {
                                NetResourceEnum objEnum = new NetResourceEnum();
                                objEnum.DisconnectMappedDrive(strDriveLetter);
                                objEnum.CloseSharedPathConnection(networkPath);
                                continue;
                            }
                        }
                        else
                        {
                            string[] paths = networkPath.Split(new[] { '\\' }, StringSplitOptions.RemoveEmptyEntries);
                            if (paths.Length > 0 && paths[0] == connectedWifi.GatewayIP)
                            {
                                NetResourceEnum objEnum = new NetResourceEnum();
                                objEnum.DisconnectMappedDrive(objDI.Name);
                                objEnum.CloseSharedPathConnection(networkPath);
                                continue;
                            }
                        }
                    }


                    if (!string.IsNullOrEmpty(finalDrivePath))
                    {
                        finalDrivePath = string.Format("{0} [{1}]", finalDrivePath, strDriveLetter);
                        iconType = "w";
                    }
                    else
                    {
                        finalDrivePath = str;
                        iconType = "n";
                    }
                    tvArray.Add(new TreeViewStructure
                    {
                        children = true,
                        path = str,
                        parent = parent,
                        type = iconType
                    });
                }
                return JArray.FromObject(tvArray);
            }
            catch (Exception ex)
            {
            }
            return null;
        }

        /// <summary>
        /// Lists a folder's entries as &lt;item&gt; lines, with type "d" for directories and "f"
        /// for everything else and names XML-escaped. It returns an empty string on any exception.
        /// </summary>
        private static string GetLocalFolderContents(string parentpath)
        {
            IntPtr hFile = new IntPtr(-1);
            string fileName = "";
            IDComponent.Utility.UtilDeclare.WIN32_FIND_DATA findData = new IDComponent.Utility.UtilDeclare.WIN32_FIND_DATA();
            bool bResult = false;
            string sResult = "";
            string strFile = "";
            string longPathPrefix = @"\\?\";
            StringBuilder objSb = new StringBuilder();
            int iFiles = 0;
            try
            {
                string lookoutFolder = parentpath;
                // A lone drive letter is widened to its root, so "C" becomes "C:\".
                if (lookoutFolder.Length == 1) { lookoutFolder += @":\"; }
                if (!lookoutFolder.EndsWith(@"\")) { lookoutFolder = lookoutFolder + @"\"; }
                // Example: "C:\Data" becomes "C:\Data\*.*" followed by a NUL character, a pattern
                // that matches every entry in the folder.
                strFile = lookoutFolder + "*.*" + "\0";

                // Patterns longer than 240 characters get the "\\?\" prefix, which lets the Win32
                // find API accept paths beyond the usual length limit.
                if (strFile.Length > 240) { hFile = UtilDeclare.FindFirstFile(longPathPrefix + strFile, out findData); }
                else { hFile = UtilDeclare.FindFirstFile(strFile, out findData); }

                if (hFile != UtilDeclare.INVALID_HANDLE_VALUE)
                {
                    do
                    {
                        fileName = findData.cFileName.Trim();
                        // The "." and ".." entries, for the folder itself and its parent, are
                        // skipped.
                        if (fileName != "." && fileName != "..")
                        {
                            findData.cFileName = findData.cFileName.Trim();
                            // The next entry must be fetched before continue, because continue
                            // jumps straight to the loop test. Without this fetch, findData keeps
                            // the blank name, bResult stays true and the same entry repeats
                            // forever.
                            if (string.IsNullOrEmpty(findData.cFileName)) { bResult = UtilDeclare.FindNextFile(hFile, ref findData); continue; }
                            sResult = findData.cFileName;
                            if (UtilDeclare.GetFileAttributes(lookoutFolder + sResult) != 22)
                            {
                                // Only the directory bit decides the type, so any entry without it
                                // becomes "f".
                                if ((findData.dwFileAttributes & FileAttributes.Directory) != 0)
                                {
                                    string str = string.Format("<item type=\"d\" name=\"{0}\"/>", SecurityElement.Escape(findData.cFileName));
                                    objSb.AppendLine(str);
                                    iFiles++;
                                }
                                else
                                {
                                    string strTmp = string.Format("<item type=\"f\" name=\"{0}\"/>", SecurityElement.Escape(findData.cFileName));
                                    objSb.AppendLine(strTmp);
                                    iFiles++;
                                }
                            }

                        }
                        bResult = UtilDeclare.FindNextFile(hFile, ref findData);
                    }
                    while (bResult && iFiles < MAX_COUNT_TOSEND);
                }
                // The find handle is closed here once enumeration finishes normally.
                if (hFile != UtilDeclare.INVALID_HANDLE_VALUE) { UtilDeclare.FindClose(hFile); }
                return objSb.ToString();
            }
            catch (Exception ex)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// JSON counterpart of the folder listing. Items carry only the entry name as path,
        /// and the parent is passed through unchanged.
        /// </summary>
        private static JArray GetJsonLocalFolderContents(string parentpath)
        {
            IntPtr hFile = new IntPtr(-1);
            string fileName = "";
            IDComponent.Utility.UtilDeclare.WIN32_FIND_DATA findData = new IDComponent.Utility.UtilDeclare.WIN32_FIND_DATA();
            bool bResult = false;
            string sResult = "";
            string strFile = "";
            string longPathPrefix = @"\\?\";
            List<TreeViewStructure> lstTvs = new List<TreeViewStructure>();
            int iFiles = 0;
            try
            {
                string lookoutFolder = parentpath;
                // Path shaping matches GetLocalFolderContents: a single letter becomes a drive
                // root and a trailing backslash is ensured before "*.*" is appended.
                if (lookoutFolder.Length == 1) { lookoutFolder += @":\"; }
                if (!lookoutFolder.EndsWith(@"\")) { lookoutFolder = lookoutFolder + @"\"; }
                strFile = lookoutFolder + "*.*" + "\0";

                if (strFile.Length > 240) { hFile = UtilDeclare.FindFirstFile(longPathPrefix + strFile, out findData); }
                else { hFile = UtilDeclare.FindFirstFile(strFile, out findData); }

                if (hFile != UtilDeclare.INVALID_HANDLE_VALUE)
                {
                    do
                    {
                        fileName = findData.cFileName.Trim();
                        if (fileName != "." && fileName != "..")
                        {
                            findData.cFileName = findData.cFileName.Trim();
                            // Advances before continue for the same reason as in the string
                            // version, since otherwise the blank entry would repeat forever.
                            if (string.IsNullOrEmpty(findData.cFileName)) { bResult = UtilDeclare.FindNextFile(hFile, ref findData); continue; }
                            sResult = findData.cFileName;
                            if (UtilDeclare.GetFileAttributes(lookoutFolder + sResult) != 22)
                            {
                                if ((findData.dwFileAttributes & FileAttributes.Directory) != 0)
                                {
                                    // The name goes into JSON as is; the serializer handles any
                                    // special characters.
                                    string str = findData.cFileName;
                                    // children is true for folders and false for files, and parent
                                    // carries the caller's path exactly as given.
                                    lstTvs.Add(new TreeViewStructure { children = true, path = str, parent = parentpath, type = "folder" });
                                    iFiles++;
                                }
                                else
                                {
                                    string str = findData.cFileName;
                                    lstTvs.Add(new TreeViewStructure { children = false, path = str, parent = parentpath, type = "file" });
                                    iFiles++;
                                }

                            }

                        }
                        bResult = UtilDeclare.FindNextFile(hFile, ref findData);
                    }
                    while (bResult && iFiles < MAX_COUNT_TOSEND);
                }
                if (hFile != UtilDeclare.INVALID_HANDLE_VALUE) { UtilDeclare.FindClose(hFile); }
                return JArray.FromObject(lstTvs);
            }
            catch (Exception ex)
            {
                // Any exception yields null rather than a partial list.
                return null;
            }
        }

        /// <summary>
        /// Maps a display name from defaultfolderslst to its path with a trailing backslash, while
        /// OneDrive comes from Util.GetOneDrivePath as returned. Unknown names and unavailable
        /// folders yield an empty string.
        /// </summary>
        private static string GetSpecialFoldersPath(string str)
        {
            string path = string.Empty;

            try
            {
                switch (str)
                {
                    case "Desktop":
                        // GetFolderPath returns an empty string for a folder that does not exist,
                        // which becomes "\" here and is rejected by the final check.
                        path = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + "\\";
                        break;
                    case "Documents":
                        path = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + "\\";
                        break;
                    case "Music":
                        path = Environment.GetFolderPath(Environment.SpecialFolder.MyMusic) + "\\";
                        break;
                    case "Pictures":
                        path = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures) + "\\";
                        break;
                    case "Videos":
                        path = Environment.GetFolderPath(Environment.SpecialFolder.MyVideos) + "\\";
                        break;
                    case "OneDrive":
                        path = Util.GetOneDrivePath();
                        break;
                }
            }
            catch (Exception e)
            {
                // Failures are only traced, and path keeps any value set before the exception.
                RemoteLog.Write_Trace("GetSpecialFoldersPath: " + e.Message);
            }

            // Example: "\" trims to empty and yields "", while "C:\Users\x\Music\" is returned
            // unchanged.
            if (!string.IsNullOrEmpty(path.Trim(new char[] { '\\' })))
                return path;
            else
                return string.Empty;
        }
    }
}
