// The product's shared helpers: data root, INI profiles, files, traces, run logs (LOGXML) and the backup-set XML file.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml;
using Microsoft.Win32;
using IDComponent.AppResource;

namespace IDComponent.Utility
{
    public partial class Util
    {
        /// <summary>
        /// Data root for this instance. CommonPath, Write_Trace, the INI and backup-set helpers and
        /// WriteToXMLFile all build their paths from it, and Write_Trace falls back to GetLocalPath
        /// when it is empty.
        /// </summary>
        public string APPDATA_PATH = string.Empty;
        public string EXEPATH = string.Empty;

        /// <summary>
        /// Static, so every Util instance shares it: the read-modify-write helpers below (INI,
        /// schedule file, backup-set XML, LOGXML) and the trace writer take it so that two threads
        /// of this process cannot interleave on a file. It is an in-process lock and does not
        /// coordinate with other processes.
        /// </summary>
        private static readonly object m_FileLock = new object();
        /// <summary>
        /// A unit's index is its power of 1024, so FormatSize and GetSizeinBytes convert with the
        /// same table: index 2 ("MB") means 1024² bytes.
        /// </summary>
        private static readonly string[] SIZE_UNITS = { "bytes", "KB", "MB", "GB", "TB" };
        // Start times of run logs are stored in this form in the LOGXML records.
        public const string LOG_DATETIME_FORMAT = "MM/dd/yyyy HH:mm:ss";

        public Util(string appPath, string exePath)
        {
            // Null arguments become empty strings, so later WithSlash/JoinPath calls and
            // IsNullOrEmpty checks see "" rather than null.
            APPDATA_PATH = appPath ?? string.Empty;
            EXEPATH = exePath ?? string.Empty;
        }

        public static string ProductName
        {
            // Looked up on each read from the resource dictionary under "SAppName"; nothing is
            // cached.
            get { return ResourceDictionary.Resources.GetResource("SAppName"); }
        }

        #region Paths

        /// <summary>
        /// The product builds paths with "\"; on Linux they are turned into "/" before the file system sees them.
        /// </summary>
        private static string FsPath(string path)
        {
            // On Windows the separator already is "\", so the path is returned unchanged; null
            // also passes through untouched.
            if (path == null || Path.DirectorySeparatorChar == '\\')
            {
                return path;
            }
            return path.Replace('\\', '/');
        }

        /// <summary>A folder and a file name in it: a "\" goes between them when neither brings one.</summary>
        private static string JoinPath(string sFolder, string sFile)
        {
            sFolder = sFolder ?? string.Empty;
            sFile = sFile ?? string.Empty;
            // A separator is already present when the folder is empty or ends in one, or when the
            // file name starts with one; then the two are simply concatenated. Example:
            // ("C:\Data", "a.ini") gives "C:\Data\a.ini", while ("C:\Data\", "a.ini") and ("",
            // "C:\x\a.ini") are joined as they are. WriteToXMLFile relies on the empty-folder case
            // to pass a full path as the file name.
            bool bSeparated = sFolder == string.Empty || sFolder.EndsWith("\\") || sFolder.EndsWith("/") || sFile.StartsWith("\\") || sFile.StartsWith("/");
            return bSeparated ? sFolder + sFile : sFolder + "\\" + sFile;
        }

        private static string WithSlash(string path)
        {
            path = path ?? string.Empty;
            // Only "\" counts as an ending here, unlike JoinPath. "C:\Data" becomes "C:\Data\",
            // while "" stays "" so an unset root does not turn into "\".
            return (path == string.Empty || path.EndsWith("\\")) ? path : path + "\\";
        }

        private string CommonPath
        {
            // Example: APPDATA_PATH "D:\Data" gives "D:\Data\<IBCOMMON value>\", the common folder
            // under which the per-user folders, the schedule file and the shared INI file sit.
            get { return WithSlash(APPDATA_PATH) + ResourceDictionary.Resources.GetResource("IBCOMMON") + "\\"; }
        }

        /// <summary>
        /// The data root: the path written in the IBLocalAppPath.txt file beside the programs, ending with "\".
        /// An empty string when the file is missing or empty.
        /// </summary>
        public static string GetLocalPath()
        {
            string sLocalPath = string.Empty;
            try
            {
                // The text file is looked for in the folder of the assembly that contains Util,
                // not in the current directory.
                string exeDir = WithSlash(Path.GetDirectoryName(typeof(Util).Assembly.Location));
                // Read as UTF-16 with BOM detection, first line only, with one retry if the file
                // is busy; a missing file leaves sLocalPath empty.
                if (FileReadLineAll(exeDir, ResourceDictionary.Resources.GetResource("IBLocalAppPathFName"), true, Encoding.Unicode, 1, ref sLocalPath))
                {
                    // Trailing NUL characters are stripped along with white space, then a "\" is
                    // appended, so a file holding "D:\Data" yields "D:\Data\". An empty line stays
                    // "" because WithSlash keeps an empty string empty.
                    sLocalPath = (sLocalPath ?? string.Empty).Trim().Trim('\0');
                    sLocalPath = WithSlash(sLocalPath);
                }
            }
            catch
            {
                // Any failure yields the empty root, which callers such as Write_Trace and
                // CreateXMLTimeStampFile use as their base path.
                sLocalPath = string.Empty;
            }
            return sLocalPath;
        }

        /// <summary>
        /// The name of the profile (Windows user) the program runs for, without special characters.
        /// </summary>
        public static string CurrentUser(string appPath)
        {
            // The result becomes part of folder names (LogXMLFolder, WriteToXMLFile) and of the
            // ProfileNames list, which is why only letters, digits and "_" are kept.
            return StripSpecialChars(Environment.UserName);
        }

        public static bool CreateDirStructure(string sDirPath)
        {
            try
            {
                // CreateDirectory creates every missing level and succeeds when the folder already
                // exists. Any exception, including one for a null or invalid path, is turned into
                // false; most callers ignore the result and let the following write report the
                // failure.
                Directory.CreateDirectory(FsPath(sDirPath));
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static string ConvertToWinPath(string sPath)
        {
            // The reverse of FsPath: every "/" becomes "\", and null gives "".
            return (sPath ?? string.Empty).Replace('/', '\\');
        }

        public bool ChkforWriteAccess_Folder(string sFolderPath)
        {
            try
            {
                // Write access is proved by actually creating a file, under a random 32-hex-digit
                // name so no existing file is touched. A missing folder or denied access throws
                // and gives false.
                string probe = Path.Combine(FsPath(sFolderPath), Guid.NewGuid().ToString("N") + ".tmp");
                File.WriteAllText(probe, string.Empty);
                // The probe is removed at once; if the delete throws, the result is false even
                // though the write succeeded.
                File.Delete(probe);
                return true;
            }
            catch
            {
                return false;
            }
        }

        #endregion

        #region Strings and sizes

        public static string GetMsg(string sFormat, params string[] args)
        {
            if (sFormat == null)
            {
                return string.Empty;
            }
            try
            {
                // The string[] is passed as object[] (array covariance), so each string fills one
                // placeholder: GetMsg("{0} of {1}", "3", "5") gives "3 of 5".
                return string.Format(sFormat, args);
            }
            catch (FormatException)
            {
                // A malformed format, or a placeholder without an argument such as "{1}" with only
                // one argument, returns the format text unchanged instead of throwing.
                return sFormat;
            }
        }

        /// <summary>
        /// Keeps letters, digits and "_" so the name can be part of a file or folder name.
        /// </summary>
        public static string StripSpecialChars(string sText)
        {
            // Example: "a.b-c_1" gives "abc_1". char.IsLetterOrDigit also accepts non-ASCII
            // letters and digits.
            return new string((sText ?? string.Empty).Where(c => char.IsLetterOrDigit(c) || c == '_').ToArray());
        }

        /// <summary>
        /// "512 bytes", "1.5 KB", "2.25 MB", ... (two decimals at most).
        /// </summary>
        public static string FormatSize(long lSize)
        {
            double value = lSize;
            int unit = 0;
            // Divides by 1024 until the value is under 1024 or the largest unit is reached;
            // Math.Abs lets negative sizes scale too. Example: 1610612736 goes to 1572864 KB, then
            // 1536 MB, then 1.5 GB. 1023 stays "1023 bytes", and sizes beyond TB stay in TB.
            while (Math.Abs(value) >= 1024 && unit < SIZE_UNITS.Length - 1)
            {
                value /= 1024;
                unit++;
            }
            // Rounding to two places before "0.##" drops trailing zeros, so 1.5 prints as "1.5"
            // and 2.0 as "2". The invariant culture gives "." as the decimal point, which
            // GetSizeinBytes expects.
            return Math.Round(value, 2).ToString("0.##", CultureInfo.InvariantCulture) + " " + SIZE_UNITS[unit];
        }

        /// <summary>
        /// The inverse of FormatSize: "1.5 KB" gives 1536. A text that is not a size gives 0.
        /// </summary>
        public static long GetSizeinBytes(string sSize)
        {
            try
            {
                string text = (sSize ?? string.Empty).Trim();
                int split = 0;
                // The number is the leading run of digits, ".", "," and "-"; the rest is the unit.
                // In "1.5 KB" the split falls at index 3.
                while (split < text.Length && (char.IsDigit(text[split]) || text[split] == '.' || text[split] == ',' || text[split] == '-'))
                {
                    split++;
                }
                double value;
                // Commas are dropped as group separators, so "1,024 bytes" parses as 1024. A text
                // with no leading number, such as "KB", returns 0.
                if (!double.TryParse(text.Substring(0, split).Replace(",", ""), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                {
                    return 0;
                }
                string unitText = text.Substring(split).Trim().ToUpperInvariant();
                int unit = 0;
                // The unit match ignores case and accepts the full name or its first letter, so
                // "KB", "kb" and "K" all give index 1. "bytes", "B" or any unknown unit leaves
                // index 0, and the number is taken as bytes.
                for (int i = 1; i < SIZE_UNITS.Length; i++)
                {
                    if (unitText == SIZE_UNITS[i].ToUpperInvariant() || unitText == SIZE_UNITS[i].Substring(0, 1).ToUpperInvariant())
                    {
                        unit = i;
                    }
                }
                // Example: "1.5 KB" gives 1.5 × 1024 = 1536, and "2 MB" gives 2 × 1024² = 2097152.
                // Because FormatSize rounds to two decimals, a round trip can differ from the
                // original byte count.
                return (long)Math.Round(value * Math.Pow(1024, unit));
            }
            catch
            {
                return 0;
            }
        }

        public static string GetSysFont()
        {
            try
            {
                // The message-box font name; if reading the system fonts throws, "Arial" is used
                // instead.
                return SystemFonts.MessageBoxFont.Name;
            }
            catch
            {
                return "Arial";
            }
        }

        #endregion

        #region System

        /// <summary>
        /// Whether a process of the exe runs; with bKill every such process is ended.
        /// </summary>
        public static bool IsExeRunning(string sExeName, bool bKill)
        {
            bool bRunning = false;
            try
            {
                // Accepts a bare name, "name.exe" or a full path. Only the file name without its
                // extension is used, which is the form GetProcessesByName expects.
                string name = Path.GetFileNameWithoutExtension(FsPath(sExeName));
                List<Process> processes = Process.GetProcessesByName(name).ToList();
                // On a file system with "/" as separator, processes are also found by their
                // command line, not only by their process name.
                if (Path.DirectorySeparatorChar != '\\')
                {
                    // Under Mono a program runs as "mono ... name.exe": its command line names the exe.
                    processes.AddRange(Process.GetProcesses().Where(p => p.Id != Process.GetCurrentProcess().Id && ExeInCommandLine(p.Id, name + ".exe")));
                }
                // A process found by both lookups may appear twice; that only repeats a Kill and
                // does not change the result.
                foreach (Process process in processes)
                {
                    bRunning = true;
                    // The result is true once any process is found, even if killing it fails; Kill
                    // errors such as an already exited process are ignored.
                    if (bKill)
                    {
                        try { process.Kill(); } catch { }
                    }
                }
            }
            catch { }
            return bRunning;
        }

        private static bool ExeInCommandLine(int pid, string exeFileName)
        {
            try
            {
                // /proc/<pid>/cmdline holds the arguments separated by NUL. Each argument's
                // file-name part is compared without regard to case, so "/opt/app/Name.exe"
                // matches "name.exe". A process that has exited or cannot be read gives false.
                return File.ReadAllText("/proc/" + pid + "/cmdline").Split('\0').Any(arg => string.Equals(Path.GetFileName(FsPath(arg)), exeFileName, StringComparison.OrdinalIgnoreCase));
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Letters of the mapped network drives (HKCU\Network).
        /// </summary>
        public static List<string> GetNetworkDrivesFromRegistry()
        {
            List<string> drives = new List<string>();
            try
            {
                // Each subkey of HKCU\Network is named after a mapped drive letter. A missing key
                // or any error gives an empty list.
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey("Network"))
                {
                    if (key != null)
                    {
                        drives.AddRange(key.GetSubKeyNames());
                    }
                }
            }
            catch { }
            return drives;
        }

        /// <summary>
        /// The folders of the default backup set that exist on this computer.
        /// </summary>
        public static List<string> GetDefaultBackupset()
        {
            List<string> paths = new List<string>();
            Environment.SpecialFolder[] folders = { Environment.SpecialFolder.Desktop, Environment.SpecialFolder.MyDocuments, Environment.SpecialFolder.MyPictures,
                                                    Environment.SpecialFolder.MyMusic, Environment.SpecialFolder.MyVideos, Environment.SpecialFolder.Favorites };
            foreach (Environment.SpecialFolder folder in folders)
            {
                string path = Environment.GetFolderPath(folder);
                // Empty paths (special folders the platform does not define) and folders that are
                // not on disk are skipped. A folder that two special folders resolve to is listed
                // only once, in the order of the array above.
                if (!string.IsNullOrEmpty(path) && Directory.Exists(path) && !paths.Contains(path))
                {
                    paths.Add(path);
                }
            }
            return paths;
        }

        #endregion

        #region Files

        /// <summary>
        /// Reads one line (bReadLine) or the whole file; the file is tried iRetry more times if it is busy.
        /// False when the file is missing or cannot be read.
        /// </summary>
        public static bool FileReadLineAll(string sFolderPath, string sFilePath, bool bReadLine, Encoding EncMode, int iRetry, ref string sFileData)
        {
            // Folder and name are joined with JoinPath, so a full path may be passed as sFilePath
            // together with an empty folder.
            string path = FsPath(JoinPath(sFolderPath, sFilePath));
            // iRetry 1 means two attempts; a negative count behaves as 0, giving a single attempt.
            for (int attempt = 0; attempt <= Math.Max(0, iRetry); attempt++)
            {
                try
                {
                    // A missing file ends the call at once with false; it is not retried.
                    if (string.IsNullOrEmpty(path) || !File.Exists(path))
                    {
                        return false;
                    }
                    // FileShare.ReadWrite lets the file be read while a writer, such as
                    // File_WriteAppend or another process, has it open.
                    using (FileStream stream = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    using (StreamReader reader = new StreamReader(stream, EncMode ?? Encoding.UTF8, true))
                    {
                        // An empty file returns true but leaves sFileData as the caller set it, so
                        // callers pre-set it to "".
                        if (!reader.EndOfStream)
                        {
                            // ReadLine yields the first line without its line end. The encoding
                            // argument is only a fallback, because a BOM in the file overrides it.
                            sFileData = bReadLine ? reader.ReadLine() : reader.ReadToEnd();
                        }
                    }
                    return true;
                }
                catch (IOException)
                {
                    // An IOException, such as a sharing violation, waits 100 ms and tries again;
                    // after the last attempt the loop ends and false is returned. Other
                    // exceptions, such as access denied, end the call at once with false.
                    Thread.Sleep(100);
                }
                catch
                {
                    return false;
                }
            }
            return false;
        }

        public bool Read_File(string sPath, string sFileName, ref string sFileData)
        {
            // The whole file as UTF-8, with BOM detection and one retry.
            return FileReadLineAll(sPath, sFileName, false, Encoding.UTF8, 1, ref sFileData);
        }

        public bool Read_File_Line(string sPath, string sFileName, ref string sFileData)
        {
            // Like Read_File, but only the first line.
            return FileReadLineAll(sPath, sFileName, true, Encoding.UTF8, 1, ref sFileData);
        }

        /// <summary>
        /// Writes (bAppend: adds) the data, with a line end after it when bNewLine; iRetry more tries if the file is busy.
        /// </summary>
        public bool File_WriteAppend(string sPath, string sFileName, string sData, bool bAppend, bool bNewLine, int iRetry, Encoding EncMode)
        {
            string path = FsPath(JoinPath(sPath, sFileName));
            for (int attempt = 0; attempt <= Math.Max(0, iRetry); attempt++)
            {
                try
                {
                    // The folder is created first so that writing into a new user's folder does
                    // not fail on a missing directory.
                    CreateDirStructure(Path.GetDirectoryName(path));
                    // Serialises writers of this process. The lock is released before the catch
                    // blocks run, so Write_Trace can take it again there.
                    lock (m_FileLock)
                    {
                        // Without bAppend the file is replaced; when no encoding is given, UTF-16
                        // (Encoding.Unicode) is used.
                        using (StreamWriter writer = new StreamWriter(path, bAppend, EncMode ?? Encoding.Unicode))
                        {
                            writer.Write(sData);
                            if (bNewLine)
                            {
                                writer.Write(Environment.NewLine);
                            }
                        }
                    }
                    return true;
                }
                catch (IOException ex)
                {
                    // Busy-file errors are traced and retried after 100 ms, as in FileReadLineAll;
                    // other errors are traced and end the call at once with false.
                    Write_Trace("File_WriteAppend: " + ex.Message);
                    Thread.Sleep(100);
                }
                catch (Exception ex)
                {
                    Write_Trace("File_WriteAppend: " + ex.Message);
                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Writes the data as UTF-8; bOverwrite replaces the file, otherwise the data is added at its end.
        /// </summary>
        public bool WriteintoUTF8file(string sPath, string sFileName, string sData, bool bOverwrite)
        {
            // No BOM is written (UTF8Encoding(false)). bOverwrite is inverted into the append
            // flag, no line end is added, and one retry is allowed.
            return File_WriteAppend(WithSlash(sPath), sFileName, sData, !bOverwrite, false, 1, new UTF8Encoding(false));
        }

        /// <summary>
        /// The text between &lt;tag&gt; and &lt;/tag&gt; in the file, or an empty string.
        /// </summary>
        public string CustomXMLReadTagValue(string sPath, string sFileName, string sTag)
        {
            string data = string.Empty;
            if (!Read_File(sPath, sFileName, ref data) || data == null)
            {
                return string.Empty;
            }
            // Only the first "<tag>" counts, and it must carry no attributes.
            int start = data.IndexOf("<" + sTag + ">");
            if (start < 0)
            {
                return string.Empty;
            }
            // Skips past "<" + tag + ">": for the tag "cur_rec" that is 7 + 2 = 9 characters.
            start += sTag.Length + 2;
            // The closing tag is searched only after the opening one; if it is missing, the result
            // is empty.
            int end = data.IndexOf("</" + sTag + ">", start);
            return (end < 0) ? string.Empty : data.Substring(start, end - start);
        }

        /// <summary>
        /// Sets the status line (a first line of one character) and the &lt;cur_rec&gt; value of the schedule data file;
        /// the parts the file does not hold are left out.
        /// </summary>
        public bool ChangeSchFileData(string sStatus, string sCurrentRecord)
        {
            string schFile = ResourceDictionary.Resources.GetResource("schDataFile");
            string data = string.Empty;
            try
            {
                // The whole read-modify-write runs under the shared lock, so two updates from this
                // process cannot lose each other's change.
                lock (m_FileLock)
                {
                    // A missing or empty file returns false, and nothing is written.
                    if (!Read_File(CommonPath, schFile, ref data) || string.IsNullOrEmpty(data))
                    {
                        return false;
                    }
                    int lineEnd = data.IndexOf('\n');
                    // The first line is measured without a trailing "\r", so a one-character
                    // status followed by CRLF counts as length 1.
                    string firstLine = (lineEnd < 0 ? data : data.Substring(0, lineEnd)).TrimEnd('\r');
                    if (firstLine.Length == 1)
                    {
                        // Only the status character is replaced; the rest, line break included, is
                        // kept. Example: "0\r\n<...>" with sStatus "1" becomes "1\r\n<...>". A
                        // first line of any other length is left alone.
                        data = sStatus + data.Substring(firstLine.Length);
                    }
                    int start = data.IndexOf("<cur_rec>");
                    int end = data.IndexOf("</cur_rec>");
                    // Everything between the first <cur_rec> and the first </cur_rec> is replaced.
                    // When either tag is missing, or they are out of order, that part is skipped.
                    if (start >= 0 && end > start)
                    {
                        data = data.Substring(0, start + "<cur_rec>".Length) + sCurrentRecord + data.Substring(end);
                    }
                    // The file is rewritten as UTF-8 without BOM even when neither part was found,
                    // and true is returned in that case too.
                    File.WriteAllText(FsPath(CommonPath + schFile), data, new UTF8Encoding(false));
                }
                return true;
            }
            catch (Exception ex)
            {
                Write_Trace("ChangeSchFileData: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Reads at most lSize bytes from the start of the file (iEncoding 2: UTF-16, else UTF-8); when the file is longer
        /// the text is cut after the last cSplit.
        /// </summary>
        public string ReadLogFile(string sFilePath, char cSplit, long lSize, int iEncoding)
        {
            try
            {
                using (FileStream stream = File.Open(FsPath(sFilePath), FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    // Decides below whether the text is cut back to the last cSplit.
                    bool bPartial = stream.Length > lSize;
                    // At most lSize bytes are read. The loop repeats because Read may return fewer
                    // bytes than asked for.
                    byte[] buffer = new byte[Math.Min(stream.Length, lSize)];
                    int read = 0, count;
                    while (read < buffer.Length && (count = stream.Read(buffer, read, buffer.Length - read)) > 0)
                    {
                        read += count;
                    }
                    Encoding encoding = (iEncoding == 2) ? Encoding.Unicode : Encoding.UTF8;
                    // The reader detects a BOM, which then overrides the encoding chosen by
                    // iEncoding.
                    string text = new StreamReader(new MemoryStream(buffer, 0, read), encoding, true).ReadToEnd();
                    // Cutting after the last cSplit drops a line, or a character split by the byte
                    // limit, at the end of what was read. Example: if the limit reads "a\nbb\ncc"
                    // of a longer file, '\n' leaves "a\nbb\n". A split found only at index 0, or
                    // not at all, leaves the text as read.
                    if (bPartial && text.LastIndexOf(cSplit) > 0)
                    {
                        text = text.Substring(0, text.LastIndexOf(cSplit) + 1);
                    }
                    return text;
                }
            }
            catch (Exception ex)
            {
                // Any failure, a missing file included, is traced and gives "".
                Write_Trace("ReadLogFile: " + ex.Message);
                return string.Empty;
            }
        }

        /// <summary>
        /// Adds a time-stamped line to the trace file IBCOMMON\&lt;TraceFileName&gt; of the data root (UTF-16).
        /// </summary>
        public void Write_Trace(string sMessage)
        {
            // Every exception is swallowed, because Write_Trace is itself called from the catch
            // blocks of the other helpers.
            try
            {
                // Falls back to GetLocalPath for instances built without a data root; with
                // neither, the message is dropped.
                string root = string.IsNullOrEmpty(APPDATA_PATH) ? GetLocalPath() : APPDATA_PATH;
                if (string.IsNullOrEmpty(root))
                {
                    return;
                }
                string path = FsPath(WithSlash(root) + ResourceDictionary.Resources.GetResource("IBCOMMON") + "\\" + ResourceDictionary.Resources.GetResource("TraceFileName"));
                lock (m_FileLock)
                {
                    CreateDirStructure(Path.GetDirectoryName(path));
                    // Each line is "MM-dd-yyyy HH:mm:ss message" in local time, appended as UTF-16
                    // under the shared lock.
                    File.AppendAllText(path, DateTime.Now.ToString("MM-dd-yyyy HH:mm:ss", CultureInfo.InvariantCulture) + " " + sMessage + Environment.NewLine, Encoding.Unicode);
                }
            }
            catch { }
        }

        #endregion

        #region INI profiles

        /// <summary>
        /// Reads key from [section] of the INI file sPath + sIniFile into sValue ("" when the key is missing).
        /// False when the file does not exist.
        /// </summary>
        public bool ReadUserProfile(string sPath, string sIniFile, string sSection, string sKey, ref string sValue)
        {
            try
            {
                string path = FsPath(JoinPath(sPath, sIniFile));
                if (!File.Exists(path))
                {
                    return false;
                }
                List<string> lines = ReadIniLines(path);
                int index = FindIniKey(lines, sSection, sKey);
                // The value is everything after the first "=", trimmed: "Path = C:\x=y" gives
                // "C:\x=y". A missing section or key gives "" and still returns true, so it cannot
                // be told apart from an empty value.
                sValue = (index < 0) ? string.Empty : lines[index].Substring(lines[index].IndexOf('=') + 1).Trim();
                return true;
            }
            catch (Exception ex)
            {
                Write_Trace("ReadUserProfile: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Sets key=value in [section] of the INI file sPath + sIniFile, creating the folder, file and section as needed.
        /// </summary>
        public bool WriteUserProfile(string sPath, string sIniFile, string sSection, string sKey, string sValue)
        {
            try
            {
                string path = FsPath(JoinPath(sPath, sIniFile));
                // Read, change and write happen under the shared lock, so two writers in this
                // process do not drop each other's keys.
                lock (m_FileLock)
                {
                    CreateDirStructure(Path.GetDirectoryName(path));
                    // A missing file starts as an empty line list and is created by the write
                    // below.
                    List<string> lines = File.Exists(path) ? ReadIniLines(path) : new List<string>();
                    int index = FindIniKey(lines, sSection, sKey);
                    string entry = sKey + "=" + sValue;
                    if (index >= 0)
                    {
                        // An existing key is replaced in place with sKey's casing, since the key
                        // match ignores case.
                        lines[index] = entry;
                    }
                    else
                    {
                        int section = lines.FindIndex(l => IsIniSection(l, sSection));
                        if (section < 0)
                        {
                            // A section that does not exist yet is added at the end of the file,
                            // together with its first key.
                            lines.Add("[" + sSection + "]");
                            lines.Add(entry);
                        }
                        else
                        {
                            int next = section + 1;
                            // Walks forward to the next section header, or to the end of the file.
                            while (next < lines.Count && !lines[next].Trim().StartsWith("["))
                            {
                                next++;
                            }
                            // Then steps back over blank lines, so the key goes after the
                            // section's last entry rather than after the blank separator. Example:
                            // "[A]", "x=1", "", "[B]" stops at index 3, steps back to 2, and "y=2"
                            // is inserted at index 2.
                            while (next > section + 1 && lines[next - 1].Trim() == string.Empty)
                            {
                                next--;
                            }
                            lines.Insert(next, entry);
                        }
                    }
                    // The file is written as UTF-8 without BOM. Every line gets
                    // Environment.NewLine, whatever line ends it had before.
                    File.WriteAllLines(path, lines.ToArray());
                }
                return true;
            }
            catch (Exception ex)
            {
                Write_Trace("WriteUserProfile: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// The user's server profile: [ELMERAIDRIVE] of IBCOMMON\&lt;user&gt;\&lt;IBWINSERVERINI&gt;.
        /// </summary>
        public bool WriteUserServerProfile(string sKey, string sValue, string sUserName)
        {
            // The user's own INI file sits in the user's folder under the common folder; its file
            // and section names come from resources.
            return WriteUserProfile(CommonPath + sUserName + "\\", ResourceDictionary.Resources.GetResource("IBWINSERVERINI"), ResourceDictionary.Resources.GetResource("ELMERAIDRIVE"), sKey, sValue);
        }

        public bool ReadUserServerProfile(string sUserName, string sKey, ref string sValue)
        {
            return ReadUserProfile(CommonPath + sUserName + "\\", ResourceDictionary.Resources.GetResource("IBWINSERVERINI"), ResourceDictionary.Resources.GetResource("ELMERAIDRIVE"), sKey, ref sValue);
        }

        private static List<string> ReadIniLines(string path)
        {
            using (StreamReader reader = new StreamReader(path, Encoding.UTF8, true))
            {
                // CRLF and LF files are both split into lines. A stray "\r" and trailing NULs are
                // trimmed from each line, and the file is read as UTF-8 unless a BOM says
                // otherwise.
                List<string> lines = reader.ReadToEnd().Replace("\r\n", "\n").Split('\n').Select(l => l.TrimEnd('\r', '\0')).ToList();
                // A final line end leaves one empty last element. It is dropped so that rewriting
                // the file does not add a blank line each time.
                if (lines.Count > 0 && lines[lines.Count - 1] == string.Empty)
                {
                    lines.RemoveAt(lines.Count - 1);
                }
                return lines;
            }
        }

        private static bool IsIniSection(string line, string sSection)
        {
            string text = line.Trim();
            // Header and name are compared without regard to case, ignoring spaces inside the
            // brackets: "[ Main ]" matches "main".
            return text.StartsWith("[") && text.EndsWith("]") && string.Equals(text.Substring(1, text.Length - 2).Trim(), sSection, StringComparison.OrdinalIgnoreCase);
        }

        private static int FindIniKey(List<string> lines, string sSection, string sKey)
        {
            // Keys before the first header belong to no section and are never matched.
            bool inSection = false;
            for (int i = 0; i < lines.Count; i++)
            {
                string text = lines[i].Trim();
                if (text.StartsWith("["))
                {
                    // Each header switches the flag, so a section that appears twice is searched
                    // in both places, and the first match wins.
                    inSection = IsIniSection(text, sSection);
                }
                else if (inSection && text.IndexOf('=') > 0 && string.Equals(text.Substring(0, text.IndexOf('=')).Trim(), sKey, StringComparison.OrdinalIgnoreCase))
                {
                    // Reached only for a line with a non-empty name before "=" ("=x" is skipped)
                    // whose trimmed name matches sKey without regard to case.
                    return i;
                }
            }
            return -1;
        }

        #endregion

        #region Account

        /// <summary>
        /// An account that may back up mobile devices only (ACCTYPE=MOBILE in the user's server profile).
        /// </summary>
        public bool CheckforMobileOnlyAcc(string sUserName)
        {
            string accType = string.Empty;
            // The result is ignored: a missing profile or key leaves accType "", which gives
            // false.
            ReadUserServerProfile(sUserName, "ACCTYPE", ref accType);
            return accType.Trim().Equals("MOBILE", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The computer name the user's backups are filed under (COMPNAME in the server profile, else this machine's name).
        /// </summary>
        public string GetCompName(string sUserName)
        {
            string compName = string.Empty;
            ReadUserServerProfile(sUserName, "COMPNAME", ref compName);
            // An empty or missing COMPNAME falls back to this machine's name.
            return string.IsNullOrEmpty(compName) ? Environment.MachineName : compName;
        }

        /// <summary>
        /// Adds the current profile to the ProfileNames list ([ELMERAIDRIVE] of IBCOMMON\&lt;IBWINIDRIVEINI&gt;).
        /// </summary>
        public void WriteProfileNames()
        {
            string ini = ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");
            string section = ResourceDictionary.Resources.GetResource("ELMERAIDRIVE");
            string names = string.Empty;
            ReadUserProfile(CommonPath, ini, section, "ProfileNames", ref names);
            // The value is a comma list. Empty entries are dropped, so "A,,B" reads as A and B.
            List<string> list = names.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList();
            string current = CurrentUser(APPDATA_PATH);
            // The check ignores case, so the profile is listed only once, and the file is written
            // only when a name is added: "A,B" plus C gives "A,B,C".
            if (!list.Contains(current, StringComparer.OrdinalIgnoreCase))
            {
                list.Add(current);
                WriteUserProfile(CommonPath, ini, section, "ProfileNames", string.Join(",", list.ToArray()));
            }
        }

        #endregion

        #region Backup sets

        // The backup-set XML file IBCOMMON\<user>\<BackupsetXMLFileName>:
        // <BackupSets><BackupSet Name="..." Type="10" Profile="..." /></BackupSets>, Type being the BackupSetType number.
        private string BackupSetXMLPath(string sUserName)
        {
            return FsPath(CommonPath + sUserName + "\\" + ResourceDictionary.Resources.GetResource("BackupsetXMLFileName"));
        }

        private XmlDocument LoadBackupSetXML(string sUserName)
        {
            XmlDocument doc = new XmlDocument();
            string path = BackupSetXMLPath(sUserName);
            if (File.Exists(path))
            {
                // A file that is not well-formed XML throws here; the callers trace it and report
                // failure.
                doc.Load(path);
            }
            else
            {
                // A missing file gives an empty in-memory root; nothing reaches disk until a
                // change is saved.
                doc.AppendChild(doc.CreateElement("BackupSets"));
            }
            return doc;
        }

        private IEnumerable<XmlElement> BackupSetEntries(XmlDocument doc)
        {
            // GetElementsByTagName returns a live list. ToList copies it, so RemoveBackupSet can
            // remove entries while looping. Matching elements at any depth are included.
            return doc.DocumentElement.GetElementsByTagName("BackupSet").Cast<XmlElement>().ToList();
        }

        public bool WriteBackupSetXML(string sBackupSetName, string sUserName, BackupSetType type)
        {
            // This overload stores an empty Profile, which also clears the profile of an existing
            // set of that name.
            return WriteBackupSetXML(sBackupSetName, sUserName, string.Empty, type);
        }

        /// <summary>
        /// Adds the set, or changes the type and profile of the set of that name.
        /// </summary>
        public bool WriteBackupSetXML(string sBackupSetName, string sUserName, string sProfileName, BackupSetType type)
        {
            try
            {
                lock (m_FileLock)
                {
                    XmlDocument doc = LoadBackupSetXML(sUserName);
                    // Names match without regard to case. An existing entry keeps its stored Name
                    // casing and is updated in place, so this method never adds a second entry
                    // with the same name.
                    XmlElement entry = BackupSetEntries(doc).FirstOrDefault(e => string.Equals(e.GetAttribute("Name"), sBackupSetName, StringComparison.OrdinalIgnoreCase));
                    if (entry == null)
                    {
                        entry = doc.CreateElement("BackupSet");
                        entry.SetAttribute("Name", sBackupSetName);
                        doc.DocumentElement.AppendChild(entry);
                    }
                    // Type is stored as the enum's integer value, which
                    // ReadXMLBackupsetWithProfile and RemoveBackupSet compare as text.
                    entry.SetAttribute("Type", ((int)type).ToString());
                    entry.SetAttribute("Profile", sProfileName ?? string.Empty);
                    CreateDirStructure(Path.GetDirectoryName(BackupSetXMLPath(sUserName)));
                    doc.Save(BackupSetXMLPath(sUserName));
                }
                return true;
            }
            catch (Exception ex)
            {
                Write_Trace("WriteBackupSetXML: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Adds to lstBackupSets the names of the user's sets of the type iType (-1: every type).
        /// </summary>
        public bool ReadXMLBackupset(string sUserName, ref List<string> lstBackupSets, int iType)
        {
            // A null profile means any profile. Results are added to lstBackupSets, which is not
            // cleared first.
            return ReadXMLBackupsetWithProfile(sUserName, ref lstBackupSets, iType, null);
        }

        /// <summary>
        /// As ReadXMLBackupset, for the sets of one profile.
        /// </summary>
        public bool ReadXMLBackupsetWithProfile(string sUserName, ref List<string> lstBackupSets, int iType, string sProfileName)
        {
            try
            {
                foreach (XmlElement entry in BackupSetEntries(LoadBackupSetXML(sUserName)))
                {
                    // Type is compared as decimal text, so "10" matches iType 10. GetAttribute
                    // gives "" for a missing attribute, so an empty sProfileName matches sets
                    // saved without a profile.
                    if ((iType == -1 || entry.GetAttribute("Type") == iType.ToString())
                        && (sProfileName == null || string.Equals(entry.GetAttribute("Profile"), sProfileName, StringComparison.OrdinalIgnoreCase)))
                    {
                        lstBackupSets.Add(entry.GetAttribute("Name"));
                    }
                }
                // A missing file counts as having no sets and still returns true.
                return true;
            }
            catch (Exception ex)
            {
                Write_Trace("ReadXMLBackupset: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// The type of the user's set of that name; null when there is no such set.
        /// </summary>
        public BackupSetType? GetBackupsetType(string sBackupSetName, string sUserName)
        {
            try
            {
                XmlElement entry = BackupSetEntries(LoadBackupSetXML(sUserName)).FirstOrDefault(e => string.Equals(e.GetAttribute("Name"), sBackupSetName, StringComparison.OrdinalIgnoreCase));
                int type;
                // Null also results when the Type attribute is not an integer; load errors are
                // traced and give null too.
                if (entry != null && int.TryParse(entry.GetAttribute("Type"), out type))
                {
                    return (BackupSetType)type;
                }
            }
            catch (Exception ex)
            {
                Write_Trace("GetBackupsetType: " + ex.Message);
            }
            return null;
        }

        public bool RemoveBackupSet(string sBackupSetName, BackupSetType type, string sUserName)
        {
            return RemoveBackupSet(sBackupSetName, type, sUserName, null);
        }

        /// <summary>
        /// Removes the user's set of that name and type (of that profile, when one is given).
        /// </summary>
        public bool RemoveBackupSet(string sBackupSetName, BackupSetType type, string sUserName, string sProfileName)
        {
            try
            {
                lock (m_FileLock)
                {
                    XmlDocument doc = LoadBackupSetXML(sUserName);
                    bool bRemoved = false;
                    foreach (XmlElement entry in BackupSetEntries(doc))
                    {
                        // Every matching entry is removed, duplicates included. Name and Profile
                        // match without regard to case, Type exactly.
                        if (string.Equals(entry.GetAttribute("Name"), sBackupSetName, StringComparison.OrdinalIgnoreCase) && entry.GetAttribute("Type") == ((int)type).ToString()
                            && (sProfileName == null || string.Equals(entry.GetAttribute("Profile"), sProfileName, StringComparison.OrdinalIgnoreCase)))
                        {
                            doc.DocumentElement.RemoveChild(entry);
                            bRemoved = true;
                        }
                    }
                    // The file is saved only when something changed. False means nothing matched
                    // or an error occurred.
                    if (bRemoved)
                    {
                        doc.Save(BackupSetXMLPath(sUserName));
                    }
                    return bRemoved;
                }
            }
            catch (Exception ex)
            {
                Write_Trace("RemoveBackupSet: " + ex.Message);
                return false;
            }
        }

        #endregion

        #region Run logs (LOGXML)

        // Each run is one record in IBCOMMON\<user>\Session\LOGXML\<time stamp>.xml:
        // <records><record><DateTime/><EndTime/><uname/><optype/>...<logfile/></record></records>
        // (the element names of the sync log writer); LogManager lists them.
        private static string LogXMLFolder(string sAppPath)
        {
            // Example: sAppPath "D:\Data" gives "D:\Data\<IBCOMMON value>\<user>\Session\LOGXML\".
            return WithSlash(sAppPath) + ResourceDictionary.Resources.GetResource("IBCOMMON") + "\\" + CurrentUser(sAppPath) + "\\Session\\LOGXML\\";
        }

        /// <summary>
        /// Creates the current user's LOGXML file for the run of this time stamp (MM-dd-yyyy  HH-mm-ss) if it is
        /// missing; strStatus gets "1" when the file is there, "0" otherwise.
        /// </summary>
        public static void CreateXMLTimeStampFile(string strTimeStamp, ref string strStatus)
        {
            // Starts at "0", so any exception leaves the failure status.
            strStatus = "0";
            try
            {
                // Being static, this takes the root from GetLocalPath rather than from an
                // instance's APPDATA_PATH, which WriteToXMLFile uses for the same folder.
                string path = FsPath(LogXMLFolder(GetLocalPath()) + strTimeStamp + ".xml");
                lock (m_FileLock)
                {
                    CreateDirStructure(Path.GetDirectoryName(path));
                    // An existing file is left as it is, so records already written for the time
                    // stamp are kept, and the status is "1" in that case too.
                    if (!File.Exists(path))
                    {
                        XmlDocument doc = new XmlDocument();
                        doc.AppendChild(doc.CreateXmlDeclaration("1.0", "utf-8", null));
                        doc.AppendChild(doc.CreateElement("records"));
                        // An empty <records> root with a UTF-8 declaration, the form
                        // WriteToXMLFile loads and appends to.
                        doc.Save(path);
                    }
                }
                strStatus = "1";
            }
            catch { }
        }

        /// <summary>
        /// Records one run in the current user's LOGXML folder. The summary is added as the [SUMMARY:] section of the
        /// run's log file, Session\&lt;Backup|Restore|operation&gt;\&lt;time stamp&gt;.txt. iImgIndex -2 marks an entry
        /// converted from an old text log, which is kept in IBCOMMON\Session\OldLogFiles.
        /// </summary>
        public bool WriteToXMLFile(DateTime dtStartTime, DateTime dtEndTime, string str_Summary, string strTimeStamp, int iImgIndex,
            long llUploadSelSize, long llUploadSelItems, long llUploadAvailSize, long llUploadAvailItems, string strActionMsg,
            string DataRecvdType, bool archivecleanupCompleted)
        {
            try
            {
                string common = CommonPath;
                string logFile;
                if (iImgIndex == -2)
                {
                    // Old entries keep their text log in the common Session\OldLogFiles folder
                    // under "<operation> <time stamp>.txt", with "schbackup" written as
                    // "Schedule".
                    string oldName = strActionMsg.Equals("schbackup", StringComparison.OrdinalIgnoreCase) ? "Schedule" : strActionMsg;
                    // The double space in the time stamp becomes a single space in these file
                    // names.
                    logFile = common + "Session\\OldLogFiles\\" + oldName + " " + strTimeStamp.Replace("  ", " ") + ".txt";
                }
                else
                {
                    // Any message containing "restore" goes to the Restore folder, and that check
                    // comes first. Otherwise a message containing "backup", such as "schbackup",
                    // goes to Backup, and any other message names its own folder.
                    string opFolder = strActionMsg.ToLowerInvariant().Contains("restore") ? "Restore" : strActionMsg.ToLowerInvariant().Contains("backup") ? "Backup" : strActionMsg;
                    logFile = common + CurrentUser(APPDATA_PATH) + "\\Session\\" + opFolder + "\\" + strTimeStamp + ".txt";
                    if (!string.IsNullOrEmpty(str_Summary))
                    {
                        // The summary is appended in UTF-16 under a "[SUMMARY:]" header; the empty
                        // folder lets JoinPath pass the full path through. Nothing is appended for
                        // old entries or an empty summary.
                        File_WriteAppend(string.Empty, logFile, "[SUMMARY:]" + Environment.NewLine + str_Summary + Environment.NewLine, true, false, 1, Encoding.Unicode);
                    }
                }

                string status = string.Empty;
                // The status comes from the last summary line that starts with "Status" and
                // contains ":". "Status : Completed\r" gives "Completed", with the Trim removing
                // the "\r"; without such a line the status stays "".
                foreach (string line in (str_Summary ?? string.Empty).Split('\n'))
                {
                    if (line.Trim().StartsWith("Status", StringComparison.OrdinalIgnoreCase) && line.Contains(":"))
                    {
                        status = line.Substring(line.IndexOf(':') + 1).Trim();
                    }
                }

                string path = FsPath(LogXMLFolder(APPDATA_PATH) + strTimeStamp + ".xml");
                lock (m_FileLock)
                {
                    CreateDirStructure(Path.GetDirectoryName(path));
                    XmlDocument doc = new XmlDocument();
                    // An existing file is loaded, so each call adds one more record to that run's
                    // file; a missing file gets the same empty structure that
                    // CreateXMLTimeStampFile writes.
                    if (File.Exists(path))
                    {
                        doc.Load(path);
                    }
                    else
                    {
                        doc.AppendChild(doc.CreateXmlDeclaration("1.0", "utf-8", null));
                        doc.AppendChild(doc.CreateElement("records"));
                    }
                    XmlElement record = doc.CreateElement("record");
                    // Element names and order of one record. Dates use LOG_DATETIME_FORMAT with
                    // the invariant culture, so they read back the same under any locale.
                    string[,] fields = {
                        { "DateTime", dtStartTime.ToString(LOG_DATETIME_FORMAT, CultureInfo.InvariantCulture) },
                        { "EndTime", dtEndTime.ToString(LOG_DATETIME_FORMAT, CultureInfo.InvariantCulture) },
                        { "uname", CurrentUser(APPDATA_PATH) },
                        { "optype", strActionMsg },
                        { "status", status },
                        { "files", llUploadSelItems.ToString() },
                        { "size", llUploadSelSize.ToString() },
                        { "availfiles", llUploadAvailItems.ToString() },
                        { "availsize", llUploadAvailSize.ToString() },
                        { "imgindex", iImgIndex.ToString() },
                        { "timestamp", strTimeStamp },
                        { "archivecleanup", archivecleanupCompleted ? "1" : "0" },
                        { "logfile", logFile } };
                    for (int i = 0; i < fields.GetLength(0); i++)
                    {
                        XmlElement field = doc.CreateElement(fields[i, 0]);
                        // Null values become empty elements.
                        field.InnerText = fields[i, 1] ?? string.Empty;
                        record.AppendChild(field);
                    }
                    doc.DocumentElement.AppendChild(record);
                    doc.Save(path);
                }
                return true;
            }
            catch (Exception ex)
            {
                // Any error, such as an unreadable XML file, is traced and ends with false; by
                // then the summary may already have been appended to the run's log file.
                Write_Trace("WriteToXMLFile: " + ex.Message);
                return false;
            }
        }

        #endregion
    }
}
