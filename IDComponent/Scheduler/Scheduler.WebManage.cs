// Scheduler members the service's remote management (007 RemoteManage) uses to apply schedules written from the console.
using System;
using System.Globalization;
using Scheduledval = IDComponent.Utility.GlobalType.Scheduledval;

namespace IDComponent.Scheduler
{
    public partial class SchBackup
    {
        /// <summary>Loads every record of the schedule data file into m_schlist; isNewRecord is 1 when there is none.</summary>
        public void LoadSchData(ref Scheduledval schdata, bool bAllUsers, bool bFlag1, bool bFlag2, ref int isNewRecord)
        {
            m_schlist.Clear();
            m_schlist.AddRange(ReadRecords());
            isNewRecord = m_schlist.Count == 0 ? 1 : 0;
        }

        /// <summary>WriteSchData of the console: the last flag is not read either.</summary>
        public void WriteSchData(Scheduledval schdata, string username, bool bNoSchedule, bool bFlag, bool bFlag2)
        {
            WriteSchData(schdata, username, bNoSchedule, bFlag);
        }
    }

    public partial class Scheduler
    {
        /// <summary>
        /// The next run of a schedule from the day dtDate at the time of dtTime, in the current culture's short date
        /// and long time: "Immediate" is now, "Hourly" the next full hour step after now, "Monthly" that day of a month,
        /// day codes ("1234567", 1 = Sunday) the first such day not before now.
        /// </summary>
        public string DaysAdd(string sFrequency, DateTime dtDate, DateTime dtTime, bool bFromDate)
        {
            DateTime now = DateTime.Now;
            DateTime next = dtDate.Date + dtTime.TimeOfDay;
            string freq = (sFrequency ?? string.Empty).ToLowerInvariant();
            if (freq == "immediate")
            {
                next = now;
            }
            else if (freq == "hourly")
            {
                while (next <= now)
                    next = next.AddHours(1);
            }
            else if (freq == "monthly")
            {
                while (next <= now)
                    next = next.AddMonths(1);
            }
            else
            {
                for (int i = 0; i <= 7; i++)
                {
                    DateTime day = dtDate.Date.AddDays(i) + dtTime.TimeOfDay;
                    if (day >= now && freq.Contains(((int)day.DayOfWeek + 1).ToString()))
                    {
                        next = day;
                        break;
                    }
                }
            }
            DateTimeFormatInfo format = CultureInfo.CurrentCulture.DateTimeFormat;
            return next.ToString(format.ShortDatePattern + " " + format.LongTimePattern, CultureInfo.CurrentCulture);
        }
    }
}
