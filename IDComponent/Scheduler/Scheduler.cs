// Reads schedule records: attribute values of a record line, and the next schedule of a user.
using System;
using System.Collections.Generic;
using System.Globalization;
using IDComponent.Utility;

namespace IDComponent.Scheduler
{
    public partial class Scheduler
    {
        private string m_AppPath;

        public Scheduler(string appPath)
        {
            m_AppPath = appPath;
        }

        /// <summary>
        /// The text between the prefix (e.g. "uname=\"") and the next double quote; "" when the
        /// prefix is not in the record.
        /// </summary>
        public string GetAttributeValue(string prefix, string record)
        {
            if (string.IsNullOrEmpty(record) || string.IsNullOrEmpty(prefix))
                return "";
            int start = record.IndexOf(prefix, StringComparison.Ordinal);
            if (start < 0)
                return "";
            start += prefix.Length;
            int end = record.IndexOf('"', start);
            return end < 0 ? record.Substring(start) : record.Substring(start, end - start);
        }

        /// <summary>
        /// The user's next scheduled run: an immediate record wins, else the earliest next
        /// transfer time. Gives its next transfer text, the schedule data file, the backup set
        /// and the destination; all stay unchanged when the user has no schedule.
        /// </summary>
        public void GetImmediateSchedulerData(string username, Util objUtil, string IBCOMMON, ref string sNextTransfer, ref string sSchFile, ref string sBackupsetName, ref string sDestination, ref bool bIsImmediate)
        {
            try
            {
                SchUtil schUtil = new SchUtil(m_AppPath);
                string found = null;
                DateTime foundTime = DateTime.MaxValue;
                foreach (string record in schUtil.GetSchListItems(IBCOMMON))
                {
                    if (!string.Equals(GetAttributeValue("uname=\"", record), username, StringComparison.OrdinalIgnoreCase))
                        continue;
                    if (GetAttributeValue("freq=\"", record) == "Immediate")
                    {
                        found = record;
                        bIsImmediate = true;
                        break;
                    }
                    DateTime next;
                    if (DateTime.TryParseExact(GetAttributeValue("nxttrftime=\"", record), SchUtil.DATE_FORMAT, CultureInfo.InvariantCulture, DateTimeStyles.None, out next)
                        && next < foundTime)
                    {
                        found = record;
                        foundTime = next;
                    }
                }
                if (found != null)
                {
                    sNextTransfer = GetAttributeValue("nxttrftime=\"", found);
                    sSchFile = schUtil.SchDataFolder(IBCOMMON) + IDComponent.AppResource.ResourceDictionary.Resources.GetResource("schDataFile");
                    sBackupsetName = GetAttributeValue("bksetname=\"", found);
                    sDestination = GetAttributeValue("dstpath=\"", found);
                }
            }
            catch (Exception ex)
            {
                new Util(m_AppPath, "").Write_Trace("GetImmediateSchedulerData: " + ex.Message);
            }
        }
    }
}
