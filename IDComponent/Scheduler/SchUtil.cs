// Schedule helpers: next run dates, the record lines of the schedule data file, record numbers, mail ids.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using IDComponent.AppResource;
using IDComponent.Utility;

namespace IDComponent.Scheduler
{
    public partial class SchUtil
    {
        /// <summary>
        /// Form of every date in the schedule data file.
        /// </summary>
        public const string DATE_FORMAT = "MM-dd-yyyy H:mm:ss";

        private string m_AppPath;

        public SchUtil(string appPath)
        {
            m_AppPath = appPath;
        }

        /// <summary>
        /// Folder of the schedule data file, ending with "\".
        /// </summary>
        public string SchDataFolder(string IBCOMMON)
        {
            return (m_AppPath ?? "").TrimEnd('\\') + "\\" + IBCOMMON + "\\";
        }

        /// <summary>
        /// Next run from the day caption: "Immediate" is now, "Hourly" an hour from now, "Monthly"
        /// the day of dtDate at the time of dtTime (a month later while past), and day codes such as
        /// "1,2,4" (1 = Sunday) the first such day after now at that time. "" when no day is given.
        /// </summary>
        public string pSch_Build_Date(string sDays, DateTime dtDate, DateTime dtTime)
        {
            DateTime now = DateTime.Now;
            TimeSpan time = new TimeSpan(dtTime.Hour, dtTime.Minute, 0);
            DateTime next;
            if (string.IsNullOrEmpty(sDays))
                return "";
            if (sDays == "Immediate")
            {
                next = now;
            }
            else if (sDays == "Hourly")
            {
                next = now.AddHours(1);
            }
            else if (sDays == "Monthly")
            {
                next = dtDate.Date + time;
                while (next <= now)
                    next = next.AddMonths(1);
            }
            else
            {
                next = DateTime.MinValue;
                for (int i = 0; i <= 7; i++)
                {
                    DateTime day = now.Date.AddDays(i) + time;
                    if (day > now && sDays.Contains(((int)day.DayOfWeek + 1).ToString()))
                    {
                        next = day;
                        break;
                    }
                }
                if (next == DateTime.MinValue)
                    return "";
            }
            return next.ToString(DATE_FORMAT, CultureInfo.InvariantCulture);
        }

        public DateTime RecommendedTimeDefault()
        {
            return DateTime.Now.AddHours(2);
        }

        /// <summary>
        /// The record lines (those holding "bksetname=") of the schedule data file, in file order.
        /// </summary>
        public List<string> GetSchListItems(string IBCOMMON)
        {
            List<string> records = new List<string>();
            string data = string.Empty;
            if (new Util(m_AppPath, "").Read_File(SchDataFolder(IBCOMMON), ResourceDictionary.Resources.GetResource("schDataFile"), ref data) && data != null)
            {
                foreach (string line in data.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    if (line.Contains("bksetname="))
                        records.Add(line.Trim());
                }
            }
            return records;
        }

        public int GetNewSchRecordNo(string IBCOMMON)
        {
            Scheduler objSch = new Scheduler(m_AppPath);
            int max = 0;
            foreach (string record in GetSchListItems(IBCOMMON))
            {
                int recno;
                if (int.TryParse(objSch.GetAttributeValue("recno=\"", record), out recno) && recno > max)
                    max = recno;
            }
            return max + 1;
        }

        /// <summary>
        /// True when every address of the comma or semicolon separated list is a mail id.
        /// </summary>
        public bool ValidateMailid(string sMailIds)
        {
            if (string.IsNullOrEmpty(sMailIds) || sMailIds.Trim() == "")
                return false;
            foreach (string mailId in sMailIds.Split(new char[] { ',', ';' }))
            {
                if (!Regex.IsMatch(mailId.Trim(), @"^[^@\s,;""]+@[^@\s,;""]+\.[^@\s,;""]+$"))
                    return false;
            }
            return true;
        }
    }
}
