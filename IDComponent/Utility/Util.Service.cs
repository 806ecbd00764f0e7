// Util members used by the service (007): session logs, status files, shares, disk-image INI values and small file helpers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using IDComponent.AppResource;
using Microsoft.Win32;

namespace IDComponent.Utility
{
    public partial class Util
    {
        /// <summary>Which trace a system-backup line belongs to.</summary>
        public enum Operation { Backup, Restore, error }

        /// <summary>UNC shares connected by this process (each once).</summary>
        public static List<string> nUncPaths = new List<string>();

        public string IBCOMMON
        {
            get { return ResourceDictionary.Resources.GetResource("IBCOMMON"); }
        }

        #region Traces and session logs

        /// <summary>
        /// Failures are dropped and leave no trace, so the line is simply lost. With an empty
        /// APPDATA_PATH, CommonPath is the IBCOMMON folder under the current directory.
        /// </summary>
        private void AppendTrace(string fileName, string sMessage)
        {
            try
            {
                string path = FsPath(CommonPath + fileName);
                // m_FileLock is static: all Util instances in this process take turns here, but
                // another process writing the same file is not held back.
                lock (m_FileLock)
                {
                    CreateDirStructure(Path.GetDirectoryName(path));
                    // Local time, invariant culture, UTF-16. A new file gets the UTF-16 byte order
                    // mark; later lines are added without one.
                    File.AppendAllText(path, DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss", CultureInfo.InvariantCulture) + " " + sMessage + Environment.NewLine, Encoding.Unicode);
                }
            }
            catch { }
        }

        public void Write_SystemBkpRestrTrace(string sMessage)
        {
            // A line with no operation goes to the backup trace.
            Write_SystemBkpRestrTrace(sMessage, Operation.Backup);
        }

        public void Write_SystemBkpRestrTrace(string sMessage, Operation op)
        {
            // Operation.error also goes to SystemBackupTrace.txt, marked "[error]".
            AppendTrace(op == Operation.Restore ? "SystemRestoreTrace.txt" : "SystemBackupTrace.txt", "[" + op + "] " + sMessage);
        }

        public void Write_UITrace(string sMessage)
        {
            AppendTrace("UITrace.txt", sMessage);
        }

        /// <summary>Adds a line to a session log: the level number, a tab, the time and the message (UTF-8).</summary>
        public void Write_Log(string sLogFile, string sMessage, int nLevel)
        {
            try
            {
                string path = FsPath(sLogFile);
                lock (m_FileLock)
                {
                    CreateDirStructure(Path.GetDirectoryName(path));
                    // Fields are separated by tabs because the time itself holds spaces, slashes
                    // and colons.
                    File.AppendAllText(path, nLevel + "\t" + DateTime.Now.ToString(LOG_DATETIME_FORMAT, CultureInfo.InvariantCulture) + "\t" + sMessage + Environment.NewLine, Encoding.UTF8);
                }
            }
            catch (Exception ex)
            {
                // Write_Trace swallows its own errors, so a failing log does not lead to a chain
                // of failures.
                Write_Trace("Write_Log: " + ex.Message);
            }
        }

        public void Write_Log(string sLogFile, string sMessage, ID_TRC_LEVEL level)
        {
            // The log keeps the level's number, not its name.
            Write_Log(sLogFile, sMessage, (int)level);
        }

        public string FormatExceptionData(Exception ex)
        {
            // An exception that was never thrown has no stack trace, so nothing follows "Stack:".
            return ex == null ? string.Empty : " Message: " + ex.Message + " Type: " + ex.GetType().Name + " Stack: " + ex.StackTrace;
        }

        /// <summary>Gives a session-log name made of the current time.</summary>
        public static void CreateTimeStampFile(ref string sFileName)
        {
            // Hyphens replace the colons that Windows does not allow in file names. The name
            // changes once a second, so two sessions started in the same second get the same name.
            sFileName = DateTime.Now.ToString("MM-dd-yyyy HH-mm-ss", CultureInfo.InvariantCulture);
        }

        #endregion

        #region Files

        public bool WriteFile(string sPath, string sFileName, string sData, Encoding enc)
        {
            return WriteFileData(sPath, sFileName, sData, enc, false);
        }

        public bool WriteFile_Append(string sPath, string sFileName, string sData, Encoding enc)
        {
            return WriteFileData(sPath, sFileName, sData, enc, true);
        }

        private bool WriteFileData(string sPath, string sFileName, string sData, Encoding enc, bool bAppend)
        {
            try
            {
                // A missing folder is created. On failure the method traces and returns false
                // instead of throwing.
                string path = FsPath(JoinPath(sPath, sFileName));
                lock (m_FileLock)
                {
                    CreateDirStructure(Path.GetDirectoryName(path));
                    if (bAppend)
                        File.AppendAllText(path, sData, enc);
                    else
                        File.WriteAllText(path, sData, enc);
                }
                return true;
            }
            catch (Exception ex)
            {
                Write_Trace("WriteFile " + sPath + sFileName + ": " + ex.Message);
                return false;
            }
        }

        public bool Read_File(string sPath, string sFileName, Encoding enc, ref string sFileData)
        {
            // One retry: a busy file is tried twice, 100 ms apart.
            return FileReadLineAll(sPath, sFileName, false, enc, 1, ref sFileData);
        }

        public bool File_ReadLineAll(string sPath, string sFileName, bool bReadLine, Encoding enc, int nRetry, ref string sFileData)
        {
            return FileReadLineAll(sPath, sFileName, bReadLine, enc, nRetry, ref sFileData);
        }

        /// <summary>Reads a status or term file (UTF-8, BOM allowed) into sData, trimmed.</summary>
        public bool ReadUTF8file(string sPath, string sFileName, ref string sData, int nLine)
        {
            try
            {
                string path = FsPath(JoinPath(sPath, sFileName));
                // A missing file returns false and leaves sData as it was.
                if (!File.Exists(path))
                    return false;
                string[] lines = File.ReadAllLines(path, Encoding.UTF8);
                // A line number out of range, -1 included, gives the whole file. Its lines are
                // joined with Environment.NewLine, so a file with "\n" line ends read on Windows
                // comes back with "\r\n".
                sData = (nLine >= 0 && nLine < lines.Length) ? lines[nLine].Trim() : string.Join(Environment.NewLine, lines).Trim();
                return true;
            }
            catch (Exception ex)
            {
                Write_Trace("ReadUTF8file: " + ex.Message);
                return false;
            }
        }

        public bool ReadUTF8file(string sPath, string sFileName, ref string sData)
        {
            return ReadUTF8file(sPath, sFileName, ref sData, -1);
        }

        public static bool IsExeRunning(string sExeName)
        {
            return IsExeRunning(sExeName, false);
        }

        public static bool FileExists_Long(string sPath)
        {
            return File.Exists(FsPath(sPath));
        }

        public static bool DirectoryExists_Long(string sPath)
        {
            return Directory.Exists(FsPath(sPath));
        }

        public static bool DeleteFileEx(string sPath)
        {
            try
            {
                // A file that is already gone counts as deleted. Other failures return false with
                // no trace.
                string path = FsPath(sPath);
                if (File.Exists(path))
                    File.Delete(path);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static bool DeleteBackupFile(string sPath)
        {
            return DeleteFileEx(sPath);
        }

        public static bool Delete(bool bDirectory, string sPath)
        {
            return bDirectory ? ForceDeleteDirectory(sPath) : DeleteFileEx(sPath);
        }

        public static bool ForceDeleteDirectory(string sPath)
        {
            try
            {
                // On Linux a trailing "/" is removed. A path of only "/" becomes empty, does not
                // exist, and the call returns true without deleting anything.
                string path = FsPath(sPath).TrimEnd('/');
                if (Directory.Exists(path))
                {
                    // Read-only files would make the recursive delete fail, so every file is set
                    // to Normal first.
                    foreach (string f in Directory.GetFiles(path, "*", SearchOption.AllDirectories))
                        File.SetAttributes(f, FileAttributes.Normal);
                    Directory.Delete(path, true);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static bool DeleteBackupsetfolder(string sPath)
        {
            return ForceDeleteDirectory(sPath);
        }

        public static string StripNull(string sData, bool bTrim)
        {
            // Null becomes empty, and every NUL is removed, not only trailing ones.
            sData = (sData ?? string.Empty).Replace("\0", string.Empty);
            return bTrim ? sData.Trim() : sData;
        }

        /// <summary>Free bytes on the drive holding sPath.</summary>
        public static ulong GetDriveFreeSpace(string sPath)
        {
            try
            {
                string path = Path.GetFullPath(FsPath(sPath));
                DriveInfo best = null;
                // The longest matching root wins: for "/mnt/data/x" the drive mounted at
                // "/mnt/data/" is chosen over "/".
                foreach (DriveInfo d in DriveInfo.GetDrives())
                    if (d.IsReady && path.StartsWith(d.RootDirectory.FullName) && (best == null || d.RootDirectory.FullName.Length > best.RootDirectory.FullName.Length))
                        best = d;
                // 0 also stands for an error or for no matching drive, and callers cannot tell
                // either from a full disk.
                return best == null ? 0 : (ulong)best.AvailableFreeSpace;
            }
            catch
            {
                return 0;
            }
        }

        public string GetDriveFormat(string sDrive)
        {
            try
            {
                // A single letter such as "D" is read as the drive root "D:\".
                string root = Path.GetPathRoot(Path.GetFullPath(FsPath(sDrive.Length == 1 ? sDrive + ":\\" : sDrive)));
                DriveInfo drive = new DriveInfo(root);
                // A local fixed drive stands for the Windows host's local volume, which is NTFS.
                return drive.DriveType == DriveType.Fixed ? "NTFS" : drive.DriveFormat;
            }
            catch (Exception ex)
            {
                Write_Trace("GetDriveFormat: " + ex.Message);
                return string.Empty;
            }
        }

        /// <summary>True when a file can be created and removed in the image destination folder.</summary>
        public bool CheckImgbkfWritePermission(string sFolder)
        {
            try
            {
                // The GUID name keeps parallel checks from colliding and never overwrites an
                // existing file. The folder is created when missing, so a check can leave a new
                // empty folder behind.
                string probe = FsPath(WithSlash(sFolder)) + "imgbkf_" + Guid.NewGuid().ToString("N") + ".tmp";
                CreateDirStructure(Path.GetDirectoryName(probe));
                File.WriteAllText(probe, "1");
                File.Delete(probe);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static string GetHostName()
        {
            return Dns.GetHostName();
        }

        public static string GetCurrentProfilename()
        {
            return Environment.UserName;
        }

        public static string ReadFromRegistry(string sHive, string sKey, string sValueName)
        {
            try
            {
                // Registry.GetValue needs the full hive name in front, such as HKEY_LOCAL_MACHINE.
                // A missing key, a missing value and an unknown hive all give an empty string.
                object value = Registry.GetValue(sHive + "\\" + sKey, sValueName, null);
                return value == null ? string.Empty : value.ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        public static string GetJsonAttribValue(string sAttribute, string sJson)
        {
            try
            {
                // Only top-level attributes are found. A string value comes back without quotes,
                // and an object or array comes back as JSON text. Text that is not a JSON object
                // gives an empty string.
                Newtonsoft.Json.Linq.JToken token = Newtonsoft.Json.Linq.JObject.Parse(sJson)[sAttribute];
                return token == null ? string.Empty : token.ToString();
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// The version of the running program; the product library's when no program assembly started the domain, or
        /// when the entry assembly is Mono's service host (mono-service) rather than the service.
        /// </summary>
        public static string GetAppVersion()
        {
            System.Reflection.Assembly entry = System.Reflection.Assembly.GetEntryAssembly();
            if (entry == null || entry.GetName().Name.StartsWith("mono-service"))
            {
                entry = typeof(Util).Assembly;
            }
            return entry.GetName().Version.ToString();
        }

        /// <summary>Size with two decimals in the largest unit below 1024 (e.g. "1.50 GB").</summary>
        public static string FormatSizeDiskImg2Digit(ulong nSize)
        {
            double size = nSize;
            int unit = 0;
            // Scaling stops at TB, so larger sizes stay in TB. Example: 1610612736 bytes gives
            // "1.50 GB"; 512 gives "512.00 bytes".
            while (size >= 1024 && unit < SIZE_UNITS.Length - 1)
            {
                size /= 1024;
                unit++;
            }
            return size.ToString("0.00", CultureInfo.InvariantCulture) + " " + SIZE_UNITS[unit];
        }

        public static string FormatSizeDiskImg2Digit(long nSize)
        {
            // Negative sizes are shown as "0.00 bytes".
            return FormatSizeDiskImg2Digit((ulong)Math.Max(0, nSize));
        }

        #endregion

        #region Disk image INI (Backup.ini in the image folder)

        public bool WriteDiskBackupIniFile(string sPath, string sIniFile, string sSection, string sKey, string sValue)
        {
            return WriteUserProfile(sPath, sIniFile, sSection, sKey, sValue);
        }

        public bool WriteDiskBackupCount(string sPath, string sIniFile, int nCount)
        {
            return WriteUserProfile(sPath, sIniFile, "DiskBackup", "BackupCount", nCount.ToString());
        }

        /// <summary>Incremental when the folder holds an earlier complete image of the same disk size and the image file exists.</summary>
        public bool CheckForIncremental(long uDiskSize, string sDestPath, string sIniFilePath, string sImageFile)
        {
            string status = string.Empty, size = string.Empty;
            // A failed read leaves its value empty, which makes the result false. sIniFilePath is
            // joined with an empty file name, so it must be the full path of the INI file.
            ReadUserProfile(sIniFilePath, string.Empty, "DiskBackup", "BackupStatus", ref status);
            ReadUserProfile(sIniFilePath, string.Empty, "DiskBackup", "TotalDiskSize", ref size);
            // The stored size must match the disk size as exact text.
            return status == "1" && size == uDiskSize.ToString() && File.Exists(FsPath(sImageFile));
        }

        /// <summary>Adds attribute name=value to the root element of the state XML file.</summary>
        public bool AddAttributeToStateXml(string sValue, string sName, string sXmlFile)
        {
            try
            {
                System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
                doc.Load(FsPath(sXmlFile));
                // An attribute of the same name is replaced. A missing or unreadable file returns
                // false.
                doc.DocumentElement.SetAttribute(sName, sValue);
                doc.Save(FsPath(sXmlFile));
                return true;
            }
            catch (Exception ex)
            {
                Write_Trace("AddAttributeToStateXml: " + ex.Message);
                return false;
            }
        }

        /// <summary>The mail client library (cloud mailbox backup) ships beside the programs.</summary>
        public bool CheckIdentityClientDLLExist()
        {
            // Only the presence of the file is checked.
            return File.Exists(FsPath(WithSlash(EXEPATH)) + "Microsoft.Identity.Client.dll");
        }

        #endregion

        #region Network shares

        /// <summary>The saved login of the mapped drive or UNC path (IDMappedDrives.txt); empty fields when none.</summary>
        public MapDriveUNCInfo ReadMapInformation(string sDrive, string sPath, bool bDrive, bool bRetry)
        {
            MapDriveUNCInfo info = new MapDriveUNCInfo();
            // The first matching entry in file order wins. A drive matches on its first letter
            // plus ":", ignoring case; a path matches when it starts with the share or the drive
            // letter.
            foreach (MapDetails map in GetMapDriveDetails())
            {
                if ((!string.IsNullOrEmpty(sDrive) && string.Equals(map.DriveLetter, sDrive.Substring(0, 1) + ":", StringComparison.OrdinalIgnoreCase))
                    || (!string.IsNullOrEmpty(sPath) && (sPath.StartsWith(map.RemotePath, StringComparison.OrdinalIgnoreCase) || sPath.StartsWith(map.DriveLetter, StringComparison.OrdinalIgnoreCase))))
                {
                    info.DriveLetter = map.DriveLetter;
                    info.UNCPath = map.RemotePath;
                    info.UserName = map.UserName;
                    info.Password = map.Password;
                    break;
                }
            }
            return info;
        }

        public List<MapDetails> GetMapDriveDetails()
        {
            List<MapDetails> maps = new List<MapDetails>();
            try
            {
                string path = FsPath(CommonPath + "IDMappedDrives.txt");
                if (!File.Exists(path))
                    return maps;
                // The pattern needs drive and then unc first, and password straight after username
                // with one space between them; an item written any other way is skipped. The file
                // is read as UTF-16.
                foreach (Match m in Regex.Matches(File.ReadAllText(path, Encoding.Unicode), "<item drive=\"([^\"]*)\" unc=\"([^\"]*)\"[^>]*username=\"([^\"]*)\" password=\"([^\"]*)\""))
                    maps.Add(new MapDetails { DriveLetter = m.Groups[1].Value, RemotePath = m.Groups[2].Value, UserName = m.Groups[3].Value, Password = DecryptPwd(m.Groups[4].Value) });
            }
            catch (Exception ex)
            {
                Write_Trace("GetMapDriveDetails: " + ex.Message);
            }
            return maps;
        }

        /// <summary>Swaps the host of a UNC path between its name and its IPv4 address.</summary>
        public string ToggleIPAddressHostName(string sPath)
        {
            try
            {
                // The host is the first segment: "\\host\share\dir" gives "host", and the rest,
                // "\share\dir", is kept as it is.
                string host = sPath.TrimStart('\\').Split('\\')[0];
                IPAddress ip;
                // A host with no IPv4 address, or a failed lookup, throws, and the path comes back
                // unchanged. Both lookups can block while DNS answers.
                string other = IPAddress.TryParse(host, out ip) ? Dns.GetHostEntry(ip).HostName
                    : Dns.GetHostAddresses(host).First(a => a.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork).ToString();
                return "\\\\" + other + sPath.TrimStart('\\').Substring(host.Length);
            }
            catch
            {
                return sPath;
            }
        }

        public bool CheckNetUseCommand(string sPath, string sUser, string sPassword, ref List<string> errors, ref string sConnectedPath, string sDrive, bool bPersist)
        {
            return CheckNetUseCommand_upload(sPath, sUser, sPassword, ref errors, ref sConnectedPath, sDrive);
        }

        /// <summary>Connects the share; here a share is reachable when its folder exists. Error "53" (network path not found) otherwise.</summary>
        public bool CheckNetUseCommand_upload(string sPath, string sUser, string sPassword, ref List<string> errors, ref string sConnectedPath, string sDrive)
        {
            // Callers may pass a null list.
            if (errors == null)
                errors = new List<string>();
            if (Directory.Exists(FsPath(sPath)))
            {
                sConnectedPath = sPath;
                lock (nUncPaths)
                    if (!nUncPaths.Contains(sPath))
                        nUncPaths.Add(sPath);
                return true;
            }
            errors.Add("53");
            return false;
        }

        /// <summary>The first error by priority: access denied (5), bad login (1326), then the others in order.</summary>
        public string GetErrorByPriority(List<string> errors)
        {
            if (errors == null || errors.Count == 0)
                return string.Empty;
            // Access denied outranks a bad login whatever order they were recorded in. Without
            // either, the first recorded code is returned.
            foreach (string code in new[] { "5", "1326" })
                if (errors.Contains(code))
                    return code;
            return errors[0];
        }

        #endregion
    }
}
