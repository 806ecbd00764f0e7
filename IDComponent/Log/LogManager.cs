// Reads the run records of a LOGXML folder (written by Util.WriteToXMLFile) and the sections of the run log files.
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using IDComponent.Utility;

namespace IDComponent.Log
{
    public class LogManager
    {
        private static readonly LogManager m_Instance = new LogManager();
        private static readonly object m_Lock = new object();

        public const string SUMMARY_SECTION = "[SUMMARY:]";
        public const string DETAILS_SECTION = "[DETAILS:]";

        public static LogManager Instance
        {
            get { return m_Instance; }
        }

        private static string FsPath(string path)
        {
            return (Path.DirectorySeparatorChar == '\\') ? path : path.Replace('\\', '/');
        }

        /// <summary>
        /// The runs since dtFrom, in the log viewer's column order: Operation, DateTime, Duration, Status, Files,
        /// then OperationIndex (image index) and LogFilePath.
        /// </summary>
        public DataTable GetLogDetails(string sLogFolder, DateTime dtFrom)
        {
            return GetLogDetails(sLogFolder, dtFrom, true);
        }

        /// <summary>
        /// bListView: the log viewer's columns (see above); otherwise every field of a record: Operation, BackupsetName,
        /// DateTime, Duration, Status, Files, BkpFiles, Type, Size, Alert, MPC, LPath, LogFilePath, Username.
        /// </summary>
        public DataTable GetLogDetails(string sLogFolder, DateTime dtFrom, bool bListView)
        {
            DataTable table = new DataTable("Logs");
            string[] columns = bListView
                ? new[] { "Operation", "DateTime", "Duration", "Status", "Files", "OperationIndex", "LogFilePath" }
                : new[] { "Operation", "BackupsetName", "DateTime", "Duration", "Status", "Files", "BkpFiles", "Type", "Size", "Alert", "MPC", "LPath", "LogFilePath", "Username" };
            foreach (string column in columns)
            {
                table.Columns.Add(column, column == "DateTime" ? typeof(DateTime) : typeof(string));
            }

            string folder = FsPath(sLogFolder);
            if (!Directory.Exists(folder))
            {
                return table;
            }
            foreach (string file in Directory.GetFiles(folder, "*.xml"))
            {
                XmlDocument doc = new XmlDocument();
                try
                {
                    doc.Load(file);
                }
                catch
                {
                    continue;
                }
                foreach (XmlElement record in doc.GetElementsByTagName("record"))
                {
                    DateTime start;
                    if (!TryParseTime(Field(record, "DateTime"), out start) || start < dtFrom)
                    {
                        continue;
                    }
                    DateTime end;
                    string duration = TryParseTime(Field(record, "EndTime"), out end) && end >= start ? (end - start).ToString(@"hh\:mm\:ss") : string.Empty;
                    DataRow row = table.NewRow();
                    row["Operation"] = Field(record, "optype");
                    row["DateTime"] = start;
                    row["Duration"] = duration;
                    row["Status"] = Field(record, "status");
                    row["Files"] = Field(record, "files");
                    row["LogFilePath"] = Field(record, "logfile");
                    if (bListView)
                    {
                        int index;
                        row["OperationIndex"] = (int.TryParse(Field(record, "imgindex"), out index) && index >= 0) ? index.ToString() : "0";
                    }
                    else
                    {
                        row["BackupsetName"] = Field(record, "bkpset");
                        row["BkpFiles"] = Field(record, "bkpfiles");
                        row["Type"] = Field(record, "type");
                        row["Size"] = Field(record, "size");
                        row["Alert"] = Field(record, "alert");
                        row["MPC"] = Field(record, "mpc");
                        row["LPath"] = Field(record, "lpath");
                        row["Username"] = Field(record, "uname");
                    }
                    table.Rows.Add(row);
                }
            }
            return table;
        }

        private static string Field(XmlElement record, string name)
        {
            XmlNode node = record[name];
            return (node == null) ? string.Empty : node.InnerText;
        }

        private static bool TryParseTime(string text, out DateTime time)
        {
            return DateTime.TryParseExact(text, Util.LOG_DATETIME_FORMAT, CultureInfo.InvariantCulture, DateTimeStyles.None, out time)
                || DateTime.TryParse(text, CultureInfo.InvariantCulture, DateTimeStyles.None, out time);
        }

        /// <summary>
        /// The text after the last [SUMMARY:] marker of the log file ("" when it has none).
        /// </summary>
        public string GetLogSummarySection(string sLogFilePath)
        {
            string text = ReadLog(sLogFilePath);
            int index = text.LastIndexOf(SUMMARY_SECTION);
            return (index < 0) ? string.Empty : text.Substring(index + SUMMARY_SECTION.Length);
        }

        /// <summary>The summary of a continuous (CDP) log: the text after its last [SUMMARY:] marker.</summary>
        public string GetCDPSummarySection(string sLogFilePath)
        {
            return GetLogSummarySection(sLogFilePath);
        }

        /// <summary>The log text before its [DETAILS:] (else [SUMMARY:]) marker, at most nMaxSize characters.</summary>
        public string GetAllHeaderSections(string sLogFilePath, int nMaxSize)
        {
            string text = ReadLog(sLogFilePath);
            int end = text.IndexOf(DETAILS_SECTION);
            if (end < 0)
            {
                end = text.IndexOf(SUMMARY_SECTION);
            }
            if (end >= 0)
            {
                text = text.Substring(0, end);
            }
            return text.Length > nMaxSize ? text.Substring(0, Math.Max(0, nMaxSize)) : text;
        }

        /// <summary>
        /// The text from the [DETAILS:] marker up to the first [SUMMARY:] marker after it ("" when it has none).
        /// </summary>
        public string GetLogDetailsSection(string sLogFilePath)
        {
            string text = ReadLog(sLogFilePath);
            int index = text.IndexOf(DETAILS_SECTION);
            if (index < 0)
            {
                return string.Empty;
            }
            index += DETAILS_SECTION.Length;
            int end = text.IndexOf(SUMMARY_SECTION, index);
            return (end < 0) ? text.Substring(index) : text.Substring(index, end - index);
        }

        private static string ReadLog(string sLogFilePath)
        {
            string path = FsPath(sLogFilePath);
            if (!File.Exists(path))
            {
                return string.Empty;
            }
            using (StreamReader reader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite), Encoding.Unicode, true))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// Removes the run of the list item (its Tag is the log file path) from the LOGXML folder; a record file left
        /// without records is deleted.
        /// </summary>
        public void DeleteFromXMLFile(string sLogFolder, ListViewItem item)
        {
            string logFile = (item.Tag == null) ? string.Empty : item.Tag.ToString();
            lock (m_Lock)
            {
                foreach (string file in Directory.GetFiles(FsPath(sLogFolder), "*.xml"))
                {
                    XmlDocument doc = new XmlDocument();
                    try
                    {
                        doc.Load(file);
                    }
                    catch
                    {
                        continue;
                    }
                    bool bChanged = false;
                    foreach (XmlElement record in doc.GetElementsByTagName("record").Cast<XmlElement>().ToList())
                    {
                        if (Field(record, "logfile") == logFile)
                        {
                            record.ParentNode.RemoveChild(record);
                            bChanged = true;
                        }
                    }
                    if (!bChanged)
                    {
                        continue;
                    }
                    if (doc.GetElementsByTagName("record").Count == 0)
                    {
                        File.Delete(file);
                    }
                    else
                    {
                        doc.Save(file);
                    }
                }
            }
        }

        /// <summary>
        /// Copies a log file, replacing a file of the same name at the destination.
        /// </summary>
        public void CopyLogFile(string sSourcePath, string sDestinationPath)
        {
            File.Copy(FsPath(sSourcePath), FsPath(sDestinationPath), true);
        }
    }
}
