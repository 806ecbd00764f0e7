// SchBackup members of remote management and the context menu (010): the default set's schedule between the INI and the schedule data file.
using System;
using System.Collections.Generic;
using IDComponent.AppResource;
using IDComponent.Utility;
using Scheduledval = IDComponent.Utility.GlobalType.Scheduledval;

namespace IDComponent.Scheduler
{
    public partial class SchBackup
    {
        /// <summary>
        /// The default backup set the schedule belongs to.
        /// </summary>
        public string BackupsetName;

        /// <summary>
        /// Set while the context menu's Backup Now set is scheduled; the schedule is then written for that set.
        /// </summary>
        public bool IsContextMenuBkpset;

        public SchBackup(string appPath, string exePath)
        {
            m_AppPath = appPath;
            m_ExePath = exePath;
            m_schlist = new List<Scheduledval>();
            IBCOMMON = ResourceDictionary.Resources.GetResource("IBCOMMON");
            BackupsetName = ResourceDictionary.Resources.GetResource("BackupsetName");
        }

        /// <summary>
        /// Writes the user's schedule record of the set from the schedule settings (Frequency, NTT,
        /// Cutoff in the ELMERAIDRIVE section of the IBWINIDRIVEINI file); its other fields are kept.
        /// False when no frequency is set.
        /// </summary>
        public bool WriteDefaultBkupSch(string username)
        {
            Util objUtil = new Util(m_AppPath, m_ExePath);
            string frequency = string.Empty, ntt = string.Empty, cutoff = string.Empty;
            ReadSchSetting(objUtil, "Frequency", ref frequency);
            ReadSchSetting(objUtil, "NTT", ref ntt);
            ReadSchSetting(objUtil, "Cutoff", ref cutoff);
            if (string.IsNullOrEmpty(frequency))
            {
                return false;
            }

            Scheduledval record = FindDefaultRecord(username);
            if (string.IsNullOrEmpty(record.recordno))
            {
                record.recordno = new SchUtil(m_AppPath).GetNewSchRecordNo(IBCOMMON).ToString();
                record.BackupsetName = ScheduledSetName();
                record.ProfileUser = Util.CurrentUser(m_AppPath);
            }
            record.ScheduledForDay = frequency;
            record.Nexttransfer = ntt;
            record.CuttOffTime = cutoff;
            WriteSchData(record, username, false, false);
            return true;
        }

        /// <summary>
        /// Puts the user's schedule record of the default set back into the schedule settings
        /// (Frequency, NTT, Cutoff), where the remote management reads it.
        /// </summary>
        public void LoadDefaultSchData(string username)
        {
            Scheduledval record = FindDefaultRecord(username);
            if (string.IsNullOrEmpty(record.recordno))
            {
                return;
            }
            WriteSchSetting("Frequency", record.ScheduledForDay);
            WriteSchSetting("NTT", record.Nexttransfer);
            WriteSchSetting("Cutoff", record.CuttOffTime);
        }

        /// <summary>
        /// Writes the web management's schedule fields to the WebMgmtSch section of the IBWINIDRIVEINI file.
        /// </summary>
        public void WriteWebMgmtSchINI(string sSchType, string sDays, string sHour, string sMinute, string sCutoff, string sMailTo, string sMailNoti)
        {
            Util objUtil = new Util(m_AppPath, m_ExePath);
            string path = new SchUtil(m_AppPath).SchDataFolder(IBCOMMON);
            string ini = ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");
            objUtil.WriteUserProfile(path, ini, "WebMgmtSch", "SchType", sSchType);
            objUtil.WriteUserProfile(path, ini, "WebMgmtSch", "Days", sDays);
            objUtil.WriteUserProfile(path, ini, "WebMgmtSch", "Hour", sHour);
            objUtil.WriteUserProfile(path, ini, "WebMgmtSch", "Minute", sMinute);
            objUtil.WriteUserProfile(path, ini, "WebMgmtSch", "Cutoff", sCutoff);
            objUtil.WriteUserProfile(path, ini, "WebMgmtSch", "MailTo", sMailTo);
            objUtil.WriteUserProfile(path, ini, "WebMgmtSch", "MailNoti", sMailNoti);
        }

        /// <summary>
        /// The Backup Now set (suffixed with the profile for app 1) while IsContextMenuBkpset, else BackupsetName.
        /// </summary>
        private string ScheduledSetName()
        {
            if (!IsContextMenuBkpset)
            {
                return BackupsetName;
            }
            string name = ResourceDictionary.Resources.GetResource("BackupNowSetName");
            return ResourceDictionary.Resources.GetResource("Id") == "1" ? name + "_" + Util.CurrentUser(m_AppPath) : name;
        }

        private Scheduledval FindDefaultRecord(string username)
        {
            Scheduledval key = new Scheduledval() { username = username, BackupsetName = ScheduledSetName() };
            SchDataCompare compare = new SchDataCompare();
            foreach (Scheduledval record in ReadRecords())
            {
                if (compare.Equals(record, key))
                {
                    return record;
                }
            }
            return new Scheduledval();
        }

        private void ReadSchSetting(Util objUtil, string sKey, ref string sValue)
        {
            objUtil.ReadUserProfile(new SchUtil(m_AppPath).SchDataFolder(IBCOMMON), ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI"), ResourceDictionary.Resources.GetResource("ELMERAIDRIVE"), sKey, ref sValue);
        }

        private void WriteSchSetting(string sKey, string sValue)
        {
            new Util(m_AppPath, m_ExePath).WriteUserProfile(new SchUtil(m_AppPath).SchDataFolder(IBCOMMON), ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI"), ResourceDictionary.Resources.GetResource("ELMERAIDRIVE"), sKey, sValue ?? string.Empty);
        }
    }
}
