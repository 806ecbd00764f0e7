// Writes the schedule data file: one record line per schedule; other lines (status, cur_rec) are kept as they are.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using IDComponent.Utility;
using Scheduledval = IDComponent.Utility.GlobalType.Scheduledval;

namespace IDComponent.Scheduler
{
    public partial class SchBackup
    {
        /// <summary>
        /// Handlers receive the shared m_schlist itself, which the next write clears and refills.
        /// </summary>
        public delegate void SchListUpdateNotify(List<Scheduledval> schlist);

        /// <summary>
        /// Raised with the records of the file after every write.
        /// </summary>
        public event SchListUpdateNotify ScheduleListUpdated;

        /// <summary>
        /// Holds the caller's list when one is given. Each write clears and refills this same
        /// object, so the caller's reference shows the current file records.
        /// </summary>
        public List<Scheduledval> m_schlist;
        private string m_AppPath;
        private string m_ExePath;
        /// <summary>
        /// Resource value naming the subfolder under the app path that holds the schedule data
        /// file, as used by SchDataFolder.
        /// </summary>
        private string IBCOMMON;

        public SchBackup(string appPath, string exePath, ref List<Scheduledval> schlist)
        {
            m_AppPath = appPath;
            m_ExePath = exePath;
            // A null list is replaced by a private empty one, so the later Clear and AddRange
            // calls always have a list.
            m_schlist = schlist ?? new List<Scheduledval>();
            IBCOMMON = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBCOMMON");
        }

        /// <summary>
        /// Stores the record under its record number for the user (adding it when the file does
        /// not hold that number); with bNoSchedule the record is removed instead. The last flag is
        /// not read by this write.
        /// </summary>
        public void WriteSchData(Scheduledval schdata, string username, bool bNoSchedule, bool bFlag)
        {
            // An empty username keeps the name already in schdata. It is set before FindRecord, so
            // the user and backup set match uses the new user.
            if (!string.IsNullOrEmpty(username))
                schdata.username = username;
            // The file is read again on every write, so the records come from the file rather than
            // from m_schlist.
            List<Scheduledval> records = ReadRecords();
            // Example: recordno "3" finds the line with recno="3". An empty recordno falls back to
            // matching on user and backup set.
            int index = FindRecord(records, schdata);
            // When a removal finds no match, the records are unchanged, but the file is still
            // rewritten and the event still raised.
            if (bNoSchedule)
            {
                if (index >= 0)
                    records.RemoveAt(index);
            }
            else if (index >= 0)
            {
                records[index] = schdata;
            }
            else
            {
                // New records go after the existing ones, so file order is kept. The record number
                // is written exactly as given.
                records.Add(schdata);
            }
            WriteRecords(records);
        }

        public void DeleteRecord(Scheduledval schdata)
        {
            List<Scheduledval> records = ReadRecords();
            int index = FindRecord(records, schdata);
            if (index >= 0)
                records.RemoveAt(index);
            // The file is rewritten even when no record matched.
            WriteRecords(records);
        }

        public void DeleteRecordbyNo(string recordno)
        {
            List<Scheduledval> records = ReadRecords();
            // Removes every record with that number, while DeleteRecord removes only the first
            // match. Values read from the file are never null, so a null recordno removes nothing.
            records.RemoveAll(record => record.recordno == recordno);
            WriteRecords(records);
        }

        /// <summary>
        /// The same record number, or with no number the same user and backup set.
        /// </summary>
        private static int FindRecord(List<Scheduledval> records, Scheduledval schdata)
        {
            // A record missing recno reads back as "", so it can only be found by the second rule.
            if (!string.IsNullOrEmpty(schdata.recordno))
                return records.FindIndex(record => record.recordno == schdata.recordno);
            SchDataCompare compare = new SchDataCompare();
            // Case is ignored, so user "Ann" with set "Daily" matches "ann" with "daily".
            return records.FindIndex(record => compare.Equals(record, schdata));
        }

        private List<Scheduledval> ReadRecords()
        {
            Scheduler objSch = new Scheduler(m_AppPath);
            List<Scheduledval> records = new List<Scheduledval>();
            // Only lines holding bksetname= are records. The status and cur_rec lines are skipped
            // here and kept by WriteRecords.
            foreach (string line in new SchUtil(m_AppPath).GetSchListItems(IBCOMMON))
            {
                Scheduledval record = new Scheduledval();
                // A missing attribute gives "". A value ends at the next double quote.
                record.recordno = objSch.GetAttributeValue("recno=\"", line);
                record.BackupsetName = objSch.GetAttributeValue("bksetname=\"", line);
                record.Nexttransfer = objSch.GetAttributeValue("nxttrftime=\"", line);
                record.Actualtransfer = objSch.GetAttributeValue("schtime=\"", line);
                record.destination = objSch.GetAttributeValue("dstpath=\"", line);
                record.Mailto = objSch.GetAttributeValue("email=\"", line);
                record.EncOption = objSch.GetAttributeValue("encopt=\"", line);
                record.Mirroring = objSch.GetAttributeValue("mirropt=\"", line);
                record.mailnoti = objSch.GetAttributeValue("mailnoti=\"", line);
                record.username = objSch.GetAttributeValue("uname=\"", line);
                record.ScheduledForDay = objSch.GetAttributeValue("freq=\"", line);
                record.CuttOffTime = objSch.GetAttributeValue("cutoff=\"", line);
                record.ProfileUser = objSch.GetAttributeValue("ProfileUser=\"", line);
                record.Drive = objSch.GetAttributeValue("Drive=\"", line);
                records.Add(record);
            }
            return records;
        }

        private void WriteRecords(List<Scheduledval> records)
        {
            Util objUtil = new Util(m_AppPath, m_ExePath);
            string folder = new SchUtil(m_AppPath).SchDataFolder(IBCOMMON);
            string schFile = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("schDataFile");
            string old = string.Empty;
            StringBuilder data = new StringBuilder();
            // Every non-record line is kept in its original order. All record lines are dropped
            // and rebuilt from the list, so removed records disappear.
            if (objUtil.Read_File(folder, schFile, ref old) && !string.IsNullOrEmpty(old))
            {
                foreach (string line in old.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    if (!line.Contains("bksetname="))
                        data.AppendLine(line);
                }
            }
            else
            {
                // A new file starts with the idle status line and an empty running-record tag.
                data.AppendLine("0");
                data.AppendLine("<cur_rec></cur_rec>");
            }
            // Records follow the kept lines, so the status and cur_rec lines stay first.
            foreach (Scheduledval record in records)
                data.AppendLine(FormatRecord(record));
            // The file is written as UTF-16. If the write fails, the exception is thrown before
            // m_schlist or the event is touched, so the list keeps its last state.
            if (!objUtil.File_WriteAppend(folder, schFile, data.ToString(), false, false, 1, Encoding.Unicode))
                throw new IOException("The schedule data file could not be written.");

            // Clear followed by AddRange keeps the same list object that callers and handlers
            // hold.
            m_schlist.Clear();
            m_schlist.AddRange(records);
            if (ScheduleListUpdated != null)
                ScheduleListUpdated(m_schlist);
        }

        private static string FormatRecord(Scheduledval record)
        {
            // The attributes are written in a fixed order. Reading searches by prefix, so order
            // does not affect parsing.
            return "<sch recno=\"" + Value(record.recordno) + "\" bksetname=\"" + Value(record.BackupsetName)
                + "\" nxttrftime=\"" + DateValue(record.Nexttransfer) + "\" schtime=\"" + DateValue(record.Actualtransfer)
                + "\" dstpath=\"" + Value(record.destination) + "\" email=\"" + Value(record.Mailto)
                + "\" encopt=\"" + Value(record.EncOption) + "\" mirropt=\"" + Value(record.Mirroring)
                + "\" mailnoti=\"" + Value(record.mailnoti) + "\" uname=\"" + Value(record.username)
                + "\" freq=\"" + Value(record.ScheduledForDay) + "\" cutoff=\"" + Value(record.CuttOffTime)
                + "\" ProfileUser=\"" + Value(record.ProfileUser) + "\" Drive=\"" + Value(record.Drive) + "\" />";
        }

        // A value ends at the next double quote when read back, so quotes and line breaks are dropped.
        private static string Value(string value)
        {
            // Example: a"b with a line break before c becomes abc. A null value becomes "".
            return (value ?? "").Replace("\"", "").Replace("\r", "").Replace("\n", "");
        }

        /// <summary>
        /// Dates are stored as "MM-dd-yyyy H:mm:ss"; a date in the local form is turned into it.
        /// </summary>
        private static string DateValue(string value)
        {
            DateTime date;
            // A value already in DATE_FORMAT is kept. One the current culture can parse is
            // rewritten in DATE_FORMAT. Empty or unparseable text passes through Value unchanged.
            if (!string.IsNullOrEmpty(value)
                && !DateTime.TryParseExact(value, SchUtil.DATE_FORMAT, CultureInfo.InvariantCulture, DateTimeStyles.None, out date)
                && DateTime.TryParse(value, out date))
            {
                return date.ToString(SchUtil.DATE_FORMAT, CultureInfo.InvariantCulture);
            }
            return Value(value);
        }
    }
}
