/*
 * Keeps the tray's view of scheduled backup jobs in step with files on disk and with messages
 * arriving over TCP. The constructor resolves resource names and paths, then subscribes to pause,
 * stop, server-stopped and progress events. Those handlers write flags into the inherited
 * IniParams cache and set enable and visible switches on the TrayViewModelService singleton. Query
 * methods such as CheckforSchduleBackupStatus, SetSchedulerTime and ShowHideSchedulerMenuItems
 * read that cache, the schedule data file and profile INI values to decide what the tray shows.
 * GetImmediateSchedulerData must run before SetSchedulerTime, because it fills the fields that
 * SetSchedulerTime formats.
 */
using IDComponent;
using IDComponent.TCP;
using IDComponent.Utility;
using LorsaRel.View_Models;
using LorsaRel.ViewModels.TCP;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using ProgressType = IDComponent.TCP.ProgressType;

namespace LorsaRel.ViewModels.Utility
{
    /// <summary>
    /// objUtil, IniParams and AddToIniParams are not declared in this class, so they come from
    /// TrayHelper. Several methods here replace or read the shared objUtil, so the Util instance a
    /// call uses depends on which method ran last.
    /// </summary>
    public class SchedulerTrayHelper : TrayHelper
    {
        #region Variables

        /// <summary>
        /// defined to set the status
        /// </summary>
        private string sDTPrvStatus = "";
        /// <summary>
        /// date time instance
        /// </summary>
        private DateTime dtPrvStatus;
        /// <summary>
        /// Scheduled date and Time
        /// </summary>
        private string sSchedulerDateTime = "";
        /// <summary>
        /// These fields and sSchedulerDateTime are filled by ref in GetImmediateSchedulerData and
        /// then read by SetSchedulerTime. GetNextImmediateSchedulerData declares locals with the
        /// same names, which hide these fields, so that method leaves them untouched.
        /// </summary>
        private string sSmallDate = "";
        private string sBackupsetname = "";
        private string sDesktopName = "";
        /// <summary>
        /// Set in LoadIniDetails from the DisableAllSchdulers profile value ("1" gives true) and
        /// copied into GetbNoSchEvent.
        /// </summary>
        private bool bNoSchEvent;
        /// <summary>
        /// Set in LoadIniDetails; when the schedule file has several lines, the last non-empty line
        /// decides the value before it is copied into GetbEmptySch.
        /// </summary>
        private bool bEmptySch;
        /// <summary>
        /// Read in ShowHideSchedulerMenuItems, where true turns off both web-access menu items
        /// whatever RemoteManage holds.
        /// </summary>
        private bool bIsRSyncUser;
        /// <summary>
        /// BriveDorUI exe name
        /// </summary>
        private string BRIVEDOR_GUI_EXE_NAME = String.Empty;
        /// <summary>
        /// Resource-supplied file names. StopScheduledJobs writes the text "3" into both of them,
        /// and the server-stopped handler writes "3" into SCH_TERM_FILE.
        /// </summary>
        string SCH_TERM_FILE = "";
        string SCH_RESTORE_TERM_FILE = "";

        /// <summary>
        /// Added to handle progress dailog for advance backup
        /// </summary>
        private bool isAdanceBackup = true;

        /// <summary>
        /// Added to handle Two Factor Progress dialog for migrated users having c: drive
        /// </summary>
        private bool IsLocalScheduleBackup;

        /// <summary>
        /// Holds the numeric first field of the latest progress response. PauseResumeScheduledJobs
        /// uses it to pick which PauseType to send, so it reflects whichever progress message
        /// arrived last.
        /// </summary>
        int optype; // Added for getting optype
        #endregion

        #region Initialize Parameters
        /// <summary>
        /// IBCOMMON
        /// </summary>
        public string IBCOMMON
        {
            // Folder name joined under AppPath or TrayHelper.LOCALPATH, with a trailing backslash,
            // to reach the INI and schedule files. The constructor sets it once from resources.
            get;
            private set;
        }

        /// <summary>
        /// IBWINIDRIVEINI
        /// </summary>
        public string IBWINIDRIVEINI
        {
            // INI file name that is passed together with IBACKUPIDRIVE to the ReadUserProfile and
            // WriteUserProfile calls for machine-level keys such as DisableAllSchdulers,
            // PAUSEBACKUP_SCH, UserName and LastSchBkpset.
            get;
            private set;
        }

        /// <summary>
        /// IBACKUPIDRIVE
        /// </summary>
        public string IBACKUPIDRIVE
        {
            // Third argument of every profile read and write here, paired with either
            // IBWINIDRIVEINI or IBWINSERVERINI.
            get;
            private set;
        }

        /// <summary>
        /// SCHDATAFILE
        /// </summary>
        public string SCHDATAFILE
        {
            // Schedule data file under the IBCOMMON folder. CheckforSchduleBackupStatus and
            // LoadIniDetails read its "status" tag as XML, while LoadIniDetails and
            // ShowHideSchedulerMenuItems also read it as raw text.
            get;
            private set;
        }

        /// <summary>
        /// IBWINSERVERINI
        /// </summary>
        public string IBWINSERVERINI
        {
            // Per-user INI stored under a folder named after the user. It holds RemoteManage and
            // PAUSEBACKUP.
            get;
            private set;
        }

        /// <summary>
        /// AppPath
        /// </summary>
        public string AppPath
        {
            // Application data root from Util.GetAppDataPath. Most paths in this class are built
            // from it; a few use TrayHelper.LOCALPATH instead.
            get;
            private set;
        }

        /// <summary>
        /// ExePath
        /// </summary>
        public string ExePath
        {
            // Base directory of the running process, passed to the Util constructors that do not
            // use TrayHelper.FILEPATHNAME.
            get;
            private set;
        }

        /// <summary>
        /// List of backupset for the user
        /// </summary>
        private List<string> UserList = new List<string>();

        /// <summary>
        /// Public copy of bNoSchEvent, written at the end of the DisableAllSchdulers handling in
        /// LoadIniDetails.
        /// </summary>
        public bool GetbNoSchEvent
        {
            get;
            set;
        }

        /// <summary>
        /// Public copy of the empty-schedule state. LoadIniDetails sets it from the schedule file,
        /// and CheckForEmptySchedule sets it from server messages.
        /// </summary>
        public bool GetbEmptySch
        {
            get;
            set;
        }
        #endregion

        /// <summary>
        /// constructor
        /// </summary>
        public SchedulerTrayHelper()
        {
            #region Initalize Values
            // All resource keys are resolved once here; later methods build file paths from these
            // values without looking them up again.
            IBCOMMON = AppResource.ResourceDictionary.Resources.GetResource("IBCOMMON");
            SCHDATAFILE = AppResource.ResourceDictionary.Resources.GetResource("schDataFile");
            IBWINIDRIVEINI = AppResource.ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");
            IBACKUPIDRIVE = AppResource.ResourceDictionary.Resources.GetResource("IBACKUPIDRIVE");
            IBWINSERVERINI = AppResource.ResourceDictionary.Resources.GetResource("IBWINSERVERINI");

            // AppPath and ExePath must be set before the Util below is built, because they are its
            // constructor arguments.
            AppPath = Util.GetAppDataPath();
            ExePath = AppDomain.CurrentDomain.BaseDirectory;
            // This instance is replaced by the first call to CheckforSchduleBackupStatus with one
            // built on TrayHelper.FILEPATHNAME.
            objUtil = new Util(AppPath, ExePath);
            //if Exe name is overriden in briveDorAppResource.xml then change the Exe name accordingly
            if (AppResource.ResourceDictionary.Resources.GetResource("GUI_EXE_NAME").Length > 0)
            {
                // The exe name stays empty unless the resource supplies one. It is later passed to
                // Util.IsExeRunning to tell whether the main GUI is open.
                BRIVEDOR_GUI_EXE_NAME = AppResource.ResourceDictionary.Resources.GetResource("GUI_EXE_NAME");
            }
            // Names of the files that StopScheduledJobs and the server-stopped handler write "3"
            // into.
            SCH_TERM_FILE = AppResource.ResourceDictionary.Resources.GetResource("scheduletermfile");
            SCH_RESTORE_TERM_FILE = AppResource.ResourceDictionary.Resources.GetResource("schedulerestoretermfile");

            // Subscribes to the server-stopped event before the other three handlers below are
            // attached.
            TcpOperations();
            #endregion

            // Pause and stop commands both go to PauseCommandExecute, and progress messages go to
            // BackupProgressResponseReceived. All three handlers catch and trace their own
            // exceptions, so a failure does not reach the event source.
            TCPTrayClientOperations.Instance.PauseCommandReceived += new EventHandler<bool>(PauseCommandReceived);
            TCPTrayClientOperations.Instance.StopCommandReceived += new Action(StopCommandReceived);
            TCPTrayClientOperations.Instance.BackupProgressResponseReceived += new EventHandler<ProgressResponse>(BackupProgressResponseReceived);
            
        }

        /// <summary>
        /// Method which pauses
        /// </summary>
        private void StopCommandReceived()
        {
            try
            {
                // A stop is treated like a resume: PauseCommandExecute(false) records PauseStatus
                // "0", enables Pause and disables Resume.
                PauseCommandExecute(false);
            }
            catch (Exception ex)
            {
                objUtil.Write_TrayTrace("Error in SchedulerTrayHelper.StopCommandReceived" + ex.Message);
            }
        }

        /// <summary>
        /// method which execuetes parent event 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PauseCommandReceived(object sender, bool e)
        {
            try
            {
                // The bool argument carries the pause state: true pauses and false resumes.
                PauseCommandExecute(e);
            }
            catch (Exception ex)
            {
                objUtil.Write_TrayTrace("Error in SchedulerTrayHelper.PauseCommandReceived" + ex.Message);
            }
        }

        /// <summary>
        /// method which executes the parents event
        /// </summary>
        /// <param name="e"></param>
        private void PauseCommandExecute(bool e)
        {
            try
            {
                // Only the in-memory IniParams cache and the view-model switches change here; the
                // PAUSEBACKUP_SCH profile value is written by PauseResumeScheduledJobs, not by
                // this method. Pause and Resume are kept mutually exclusive: exactly one of the
                // two is enabled after either branch.
                if (e == false)
                {
                    AddToIniParams("PauseStatus", "0");
                    TrayViewModelService.Instance.UpdateSchPauseEnable = true; ;
                    TrayViewModelService.Instance.UpdateSchResumeEnable = false;
                }
                else
                {
                    AddToIniParams("PauseStatus", "1");
                    TrayViewModelService.Instance.UpdateSchPauseEnable = false;
                    TrayViewModelService.Instance.UpdateSchResumeEnable = true;
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_TrayTrace("Error in SchedulerTrayHelper.PauseCommandExecute" + ex.Message);
            }
        }

        /// <summary>
        /// Method which enable/disable the schedule
        /// </summary>
        internal void EnableDisableScheduledJob(object obj)
        {
            String sServerRoot = "";
            try
            {
                // Acts as a toggle. The current DisableAllSchdulers value is read from the
                // LOCALPATH-based profile; "1" switches it to "0", and any other value, including
                // an empty one, switches it to "1".
                objUtil.ReadUserProfile(TrayHelper.LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "DisableAllSchdulers", ref sServerRoot);
                if (sServerRoot.Trim() == "1")
                {
                    objUtil.WriteUserProfile(TrayHelper.LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "DisableAllSchdulers", "0");
                    AddToIniParams("DisableAllSchdulers", "0");
                    // The order in each branch is: persist to the profile, update the cache, tell
                    // the server (not profile-specific), and then update the menu. If an earlier
                    // step throws, the later steps are skipped and the error is traced.
                    TCPClientWrapper.Instance.SendMessage(new TCPCommand(Commands.DISABLESCHEDULERS, "0") { IsProfileSpecific = false });

                    TrayViewModelService.Instance.UpdateDisableAllSchIsVisible = false;
                    TrayViewModelService.Instance.UpdateManageAllSchJobs = true;
                }
                else
                {
                    // Disabling writes "1" and shows the disabled state. Both branches leave
                    // UpdateManageAllSchJobs enabled.
                    objUtil.WriteUserProfile(TrayHelper.LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "DisableAllSchdulers", "1");
                    AddToIniParams("DisableAllSchdulers", "1");
                    TCPClientWrapper.Instance.SendMessage(new TCPCommand(Commands.DISABLESCHEDULERS, "1") { IsProfileSpecific = false });

                    TrayViewModelService.Instance.UpdateDisableAllSchIsVisible = true;
                    TrayViewModelService.Instance.UpdateManageAllSchJobs = true;
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_TrayTrace("Error in SchdulerTrayHelper.EnableDisableScheduledJob, reason: " + ex.Message);
            }
        }


        /// <summary>
        /// Method to check schedule job is running or not
        /// </summary>
        public bool CheckforSchduleBackupStatus()
        {
            bool bReturn = false;
            String sSchStatus = "";
            try
            {
                // Replaces the shared objUtil with a Util built on TrayHelper.FILEPATHNAME. Any
                // method that runs afterwards and uses objUtil gets this instance.
                objUtil = new Util(AppPath, TrayHelper.FILEPATHNAME);
                // The cached SCHJOBSTARTED value, which LoadIniDetails and the progress handler
                // keep current, takes priority. The XML "status" tag in the schedule file is read
                // only when the cache has no entry.
                if (IniParams.ContainsKey("SCHJOBSTARTED"))
                {
                    sSchStatus = IniParams["SCHJOBSTARTED"];
                }
                else
                {
                    sSchStatus = objUtil.CustomXMLReadTagValue(AppPath + "\\" + IBCOMMON + "\\", SCHDATAFILE, "status");
                }
                // Status "1" means running. It also moves the dtPrvStatus baseline forward, so a
                // later "2" measures from the last time the job was seen running.
                if (Util.StripNull(sSchStatus, false).Trim() == "1")
                {
                    dtPrvStatus = DateTime.Now;
                    bReturn = true;
                }
                else
                {
                    // Status "2" counts as not running but starts a timer. Once the Minutes
                    // component of the elapsed span reaches 2, the schedule file data is reset to
                    // "0" and the baseline restarts. Example: a baseline set at 10:00 and a call
                    // at 10:02:30 give Minutes = 2, so the reset happens.
                    if (Util.StripNull(sSchStatus, false).Trim() == "2")
                    {
                        // The first "2" seen sets the baseline. Because sDTPrvStatus is not
                        // cleared, later "2" periods measure from the most recent "1" or reset
                        // instead.
                        if (sDTPrvStatus == "")
                        {
                            dtPrvStatus = DateTime.Now;

                            sDTPrvStatus = DateTime.Now.ToString();
                        }
                        TimeSpan objTimeSpan = DateTime.Now.Subtract(dtPrvStatus);
                        if (objTimeSpan.Minutes >= 2)
                        {
                            objUtil.ChangeSchFileData("0", String.Empty);
                            dtPrvStatus = DateTime.Now;
                        }
                    }
                    bReturn = false;
                }
                return bReturn;
            }
            catch (Exception ex)
            {
                objUtil.Write_TrayTrace("Error in SchedulerTrayHelper.CheckforSchduleBackupStatus: " + ex.Message);
                // On any exception the method returns the value bReturn held at that moment, which
                // is false unless the running branch had already set it.
                return bReturn;
            }
        }

        /// <summary>
        /// Method to retuen schedule job status
        /// </summary>
        public String GetSchedulejobStatus()
        {
            try
            {
                String sServerRoot = string.Empty;

                // A profile value of "0" returns an empty text at once, whatever the cache holds.
                // Otherwise the disabled message is shown only when the cached DisableAllSchdulers
                // is "1".
                objUtil.ReadUserProfile(TrayHelper.LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "DisableAllSchdulers", ref sServerRoot);
                if (sServerRoot.Trim() == "0")
                {
                    return "";
                }

                if (IniParams.ContainsKey("DisableAllSchdulers") && IniParams["DisableAllSchdulers"] == "1")
                {
                    return LocalizationUtility.GetLocalizedMessage("MSG_DISABLEDALLSCHJOBS");
                }

                return "";
            }
            catch (Exception ex)
            {
                objUtil.Write_TrayTrace("Error in SchedulerTrayHelper.GetSchedulejobStatus, Reason: " + ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// Gives the next immediate Scheduler data
        /// </summary>
        public string GetNextImmediateSchedulerData(string sUsername)
        {
            // These locals hide the fields of the same names, so this method only builds a message
            // and leaves the state that SetSchedulerTime reads untouched.
            string sSchedulerDateTime = string.Empty;
            string sSmallDate = string.Empty;
            string sBackupsetname = string.Empty;
            string sDesktopName = string.Empty;
            bool isFastestSchdCorrupted = false;
            // This local Util, built on ExePath, hides the objUtil field and is also the instance
            // the catch block uses for tracing.
            IDComponent.Scheduler.Scheduler objScheduler = new IDComponent.Scheduler.Scheduler(AppPath);
            Util objUtil = new Util(AppPath, ExePath);
            try
            {
                objScheduler.GetImmediateSchedulerData(sUsername, objUtil, IBCOMMON, ref sSchedulerDateTime, ref sSmallDate, ref sBackupsetname, ref sDesktopName, ref isFastestSchdCorrupted);
                // A found schedule time is refined with GetNextScheduleTime. If that throws, the
                // raw value is parsed as month-day-year followed by a 24-hour time and re-rendered
                // with the current culture's default format.
                if (!string.IsNullOrEmpty(sSchedulerDateTime))
                {
                    try
                    {
                        sSchedulerDateTime = objUtil.GetNextScheduleTime(sUsername, objUtil, null);
                    }
                    catch
                    {
                        // A parse failure here is not caught by this inner handler. It reaches the
                        // outer catch, which traces the raw value and returns an empty string.
                        sSchedulerDateTime = DateTime.ParseExact(sSchedulerDateTime, "MM-dd-yyyy H:mm:ss", CultureInfo.InvariantCulture).ToString();
                    }
                }
                if (!string.IsNullOrEmpty(sSchedulerDateTime))
                {
                    // When the fastest schedule is flagged as corrupted, the start-immediately
                    // message replaces the date.
                    if (isFastestSchdCorrupted)
                    {
                        return LocalizationUtility.GetLocalizedMessage("MSG_NXT_SCHD_JOB_START_IMDTLY");
                    }
                    else
                    {
                        return LocalizationUtility.GetLocalizedMessage("MSG_NXT_SCHD_JOB_START_ON") + " " + sSchedulerDateTime;
                    }
                }
                else
                {
                    // An empty time, whether nothing was found or GetNextScheduleTime returned
                    // empty, gives the no-scheduled-jobs message.
                    return LocalizationUtility.GetLocalizedMessage("MSG_YOUR_NXT_SCH_EVENT_NO_SCHJOBS");
                }
            }
            catch (Exception ex)
            {
                objUtil.WriteTrayTrace("Error in SchedulerTrayHelper.GetNextImmediateSchedulerData: (" + sSchedulerDateTime + ")" + ex.Message);
                return "";
            }
        }

        /// <summary>
        /// Method which returns the last backup time
        /// </summary>
        public String GetLastBackup(string strUserName)
        {
            String sReturn = "";
            String sTime = "";
            String[] split = null;
            String sBackedUpData = "";
            DateTime dtBackupTime;
            String sBackedUpDataStatus = "";


            try
            {
                sBackedUpData = String.Empty;
                sBackedUpDataStatus = String.Empty;
                // Reads the "LastBackupMonitor-" key for the given user from the AppPath-based
                // profile. A blank value returns an empty string.
                objUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "LastBackupMonitor-" + strUserName, ref sTime);
                if (sTime.Trim() != "")
                {
                    // The stored value is slash-separated. The DateTime constructor below reads
                    // index 2 as the year, 0 as the month, 1 as the day, and 3, 4 and 5 as hour,
                    // minute and second.
                    split = sTime.Split('/');

                    // Six fields are indexed below. Input that splits into fewer makes the
                    // indexing throw, and the catch block returns an empty string.
                    if (split.Length >= 5)
                    {
                        dtBackupTime = new DateTime(Int32.Parse(Util.ConvertToType("Int32", split[2])),
                                                    Int32.Parse(Util.ConvertToType("Int32", split[0])),
                                                    Int32.Parse(Util.ConvertToType("Int32", split[1])),
                                                    Int32.Parse(Util.ConvertToType("Int32", split[3])),
                                                    Int32.Parse(Util.ConvertToType("Int32", split[4])),
                                                    Int32.Parse(Util.ConvertToType("Int32", split[5])));

                        // The elapsed time is measured from local now, so a stored time in the
                        // future gives a negative span and no unit branch matches.
                        TimeSpan tTimediff = DateTime.Now.Subtract(dtBackupTime);


                        Int32 dMinutes = tTimediff.Minutes;

                        String stime = String.Empty;

                        // Shows at most the two largest non-zero units: days with hours, hours
                        // with minutes, minutes with seconds, or seconds alone. Example: 1 day 3 h
                        // 20 min becomes the day text for 1 followed by the hour text for 3, and
                        // the minutes are dropped.
                        if (tTimediff.Days > 0)
                        {
                            stime = String.Format(LocalizationUtility.GetLocalizedMessage("MSG_DAYS"), tTimediff.Days.ToString());
                            if (tTimediff.Hours > 0)
                            {
                                stime = stime + " " + String.Format(LocalizationUtility.GetLocalizedMessage("MSG_HR"), tTimediff.Hours.ToString());
                            }
                        }
                        else if (tTimediff.Hours > 0)
                        {
                            stime = String.Format(LocalizationUtility.GetLocalizedMessage("MSG_HR"), tTimediff.Hours.ToString());
                            if (tTimediff.Minutes > 0)
                            {
                                stime = stime + " " + String.Format(LocalizationUtility.GetLocalizedMessage("MSG_MN"), tTimediff.Minutes.ToString());
                            }
                        }
                        else if (tTimediff.Minutes > 0)
                        {
                            stime = String.Format(LocalizationUtility.GetLocalizedMessage("MSG_MN"), tTimediff.Minutes.ToString());
                            if (tTimediff.Seconds > 0)
                            {
                                stime = stime + " " + String.Format(LocalizationUtility.GetLocalizedMessage("MSG_S"), tTimediff.Seconds.ToString());
                            }
                        }
                        else if (tTimediff.Seconds > 0)
                        {
                            stime = String.Format(LocalizationUtility.GetLocalizedMessage("MSG_S"), tTimediff.Seconds.ToString());
                        }

                        // The relative time text goes into the files-backed-up message when
                        // sBackedUpDataStatus is "1", and into the no-backup-attempt message
                        // otherwise.
                        if (sBackedUpDataStatus.Equals("1"))
                        {
                            sReturn = String.Format(LocalizationUtility.GetLocalizedMessage("MSG_FILES_BKPD_AGO"), stime);
                        }
                        else
                        {
                            sReturn = String.Format(LocalizationUtility.GetLocalizedMessage("MSG_THERE_NOBKP_ATMPT"), stime);
                        }
                    }
                }
                // Returns an empty string when no last-backup value is stored.
                return sReturn;
            }
            catch (Exception ex)
            {
                objUtil.Write_TrayTrace("Error in SchedulerTrayHelper.GetLastBackup: " + ex.Message);
                return "";
            }

        }

        /// <summary>
        /// Acts only when the cache already holds ScheduleEmpty and the incoming value differs, so
        /// repeated identical messages do nothing. Example: cache "0", message "1" stores "1", sets
        /// GetbEmptySch and raises the notification; a second "1" is ignored. Before LoadIniDetails
        /// has seeded the key, messages are ignored.
        /// </summary>
        internal void CheckForEmptySchedule(TCPCommand tCPCommand)
        {
            if (IniParams.ContainsKey("ScheduleEmpty") && IniParams["ScheduleEmpty"] != tCPCommand.Contents)
            {
                AddToIniParams("ScheduleEmpty", tCPCommand.Contents);
                if (tCPCommand.Contents == "1")
                {
                    #region Verbose display

                    GetbEmptySch = true;

                    TrayViewModelService.Instance.RaiseBackupNotificationEvent();

                    #endregion
                }
                else
                {
                    GetbEmptySch = false;
                }
            }


        }


        internal void LoadIniDetails(String sUserName)
        {
            try
            {
                String sScheduleStatus = "";
                String sDisableAllSchedular = "";
                String sPauseAllSchedular = "";
                String sSchData = "";
                // Each value is cached only when it is non-empty, so an unreadable tag or key
                // leaves the earlier cached value in place.
                sScheduleStatus = objUtil.CustomXMLReadTagValue(AppPath + "\\" + IBCOMMON + "\\", SCHDATAFILE, "status");
                if (!String.IsNullOrEmpty(sScheduleStatus))
                {
                    AddToIniParams("SCHJOBSTARTED", sScheduleStatus);
                }
                // DisableAllSchdulers also drives bNoSchEvent and GetbNoSchEvent: "1" means no
                // scheduled events, and any other non-empty value means events are allowed.
                objUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "DisableAllSchdulers", ref sDisableAllSchedular);
                if (!String.IsNullOrEmpty(sDisableAllSchedular))
                {
                    AddToIniParams("DisableAllSchdulers", sDisableAllSchedular);
                    if (sDisableAllSchedular == "1")
                    {
                        bNoSchEvent = true;
                    }
                    else
                    {
                        bNoSchEvent = false;
                    }
                    GetbNoSchEvent = bNoSchEvent;
                }
                // The profile key PAUSEBACKUP_SCH is cached under PauseStatus, the same cache key
                // that PauseCommandExecute and PauseResumeScheduledJobs write.
                objUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "PAUSEBACKUP_SCH", ref sPauseAllSchedular);
                if (!string.IsNullOrEmpty(sPauseAllSchedular))
                {
                    AddToIniParams("PauseStatus", sPauseAllSchedular);
                }
                // Asks the server for this user's pause status and empty-schedule status. Nothing
                // is sent when the user name is empty.
                if (!string.IsNullOrEmpty(sUserName))
                {
                    TCPTrayClientOperations.Instance.SendMessage(new TCPCommand(Commands.GET_PAUSESTATUS, sUserName));
                    TCPTrayClientOperations.Instance.SendMessage(new TCPCommand(Commands.SCHEDULE_EMPTY_STATUS, sUserName));
                }



                // A missing file, or one whose content is all whitespace, marks the schedule as
                // empty.
                if (File.Exists(AppPath + IBCOMMON + "\\" + SCHDATAFILE))
                {
                    objUtil.Read_File(AppPath + IBCOMMON + "\\", SCHDATAFILE, ref sSchData);
                    if (sSchData.Trim() != "")
                    {
                        // Each non-empty line overwrites ScheduleEmpty, so the last non-empty line
                        // decides the result. Example: a complete line followed by an incomplete
                        // one leaves "1".
                        string[] allList = sSchData.Split('\n');


                        if (allList.Length != 0)
                        {

                            for (int item = 0; item < allList.Length; item++)
                            {
                                if (allList[item] != "")
                                {
                                    // Getting Struct defined for schedule data
                                    GlobalType.Scheduledval objScheduledval = new GlobalType.Scheduledval();
                                    // Parses one schedule line into the Scheduledval struct; its
                                    // backup set name, user name and scheduled day are checked
                                    // below.
                                    objUtil.LoadToSchedulerStruct(allList[item], out objScheduledval);

                                    // A line counts as a real schedule only when the backup set
                                    // name, the user name and the scheduled day are all present.
                                    if (!string.IsNullOrEmpty(objScheduledval.BackupsetName) &&
                                        !string.IsNullOrEmpty(objScheduledval.username) &&
                                        !string.IsNullOrEmpty(objScheduledval.ScheduledForDay))
                                    {

                                        AddToIniParams("ScheduleEmpty", "0");
                                        bEmptySch = false;
                                    }
                                    else
                                    {
                                        AddToIniParams("ScheduleEmpty", "1");
                                        bEmptySch = true;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        AddToIniParams("ScheduleEmpty", "1");
                        bEmptySch = true;
                    }
                }
                else
                {
                    AddToIniParams("ScheduleEmpty", "1");
                    bEmptySch = true;
                }
                // Copied into the public flag once, after every path above has set bEmptySch.
                GetbEmptySch = bEmptySch;

            }
            catch (Exception ex)
            {
                objUtil.Write_TrayTrace("Error in SchedulerTrayHelper.LoadIniDetails: " + ex.Message);
            }
        }

        /// <summary>
        /// Gives the next immediate Scheduler data
        /// </summary>
        public void GetImmediateSchedulerData(String sUsername)
        {
            // Fills the fields sSchedulerDateTime, sSmallDate, sBackupsetname and sDesktopName by
            // ref for SetSchedulerTime to use. strDateTime stays empty, so a trace from this
            // method shows empty parentheses.
            string strDateTime = string.Empty;
            bool isFastestSchdCorrupted = false;
            IDComponent.Scheduler.Scheduler objScheduler = new IDComponent.Scheduler.Scheduler(AppPath);
            // This local Util, built on TrayHelper.FILEPATHNAME, hides the objUtil field for the
            // rest of this method.
            Util objUtil = new Util(AppPath, TrayHelper.FILEPATHNAME);

            try
            {
                // If this call throws, the fields keep whatever values they held before, so
                // SetSchedulerTime may format an older schedule.
                objScheduler.GetImmediateSchedulerData(sUsername, objUtil, IBCOMMON, ref sSchedulerDateTime, ref sSmallDate, ref sBackupsetname, ref sDesktopName, ref isFastestSchdCorrupted);
            }
            catch (Exception ex)
            {
                objUtil.Write_TrayTrace("Error in SchedulerTrayHelper.GetNextImmediateSchedulerData: (" + strDateTime + ")" + ex.Message);
            }
        }

        /// <summary>
        /// method to get scheduler time
        /// </summary>
        /// <param name="UserProfile"></param>
        /// <param name="strNextTransferTime"></param>
        public void SetSchedulerTime(string UserProfile, DesktopNotifyViewModel vm, out string strNextTransferTime)
        {
            // Relies on the fields filled by GetImmediateSchedulerData and sets both the sync
            // caption on the view model and the out message. On an exception the out value is
            // empty.
            string sDisplayDateTime = string.Empty;
            string strMsg = "";
            string bktext = string.Empty;
            try
            {
                IDComponent.Scheduler.Scheduler objScheduler = new IDComponent.Scheduler.Scheduler(AppPath);

                // The name "Restore ItemSet" is compared case-insensitively. A match selects
                // restore wording and the local-files caption; any other name selects backup
                // wording.
                if (sBackupsetname.ToLowerInvariant() == "Restore ItemSet".ToLowerInvariant())
                {
                    bktext = LocalizationUtility.GetLocalizedMessage("MSG_OPTIT_REST");
                    SetSyncCaption(LocalizationUtility.GetLocalizedMessage("MSG_FILES_PRESENT_LOC"), vm);
                }
                else
                {
                    bktext = LocalizationUtility.GetLocalizedMessage("MSG_OPTIT_BKP");
                    SetSyncCaption(LocalizationUtility.GetLocalizedMessage("MSG_FILES_PRESENT_ACC"), vm);
                    // For backups, the last scheduled backup set is looked up. A mapped-drive set,
                    // or a name ending in "[local]" in any case, replaces the account caption with
                    // the device caption.
                    string strLastBackupset = string.Empty;
                    objUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "LastSchBkpset", ref strLastBackupset);
                    if (!string.IsNullOrEmpty(strLastBackupset))
                    {
                        BackupSetType? type = objUtil.GetBackupsetType(strLastBackupset, UserProfile);
                        // GetBackupsetType may return null. The name-suffix test still applies in
                        // that case.
                        if ((type != null && type.Value == BackupSetType.MAPPED_DRIVE) || strLastBackupset.ToLowerInvariant().EndsWith("[local]"))
                        {
                            SetSyncCaption(LocalizationUtility.GetLocalizedMessage("MSG_FILES_PRESENT_DEVC"), vm);
                        }
                    }
                }

                // A date is formatted only when a schedule time exists, sSmallDate is not one of
                // the two twelve-zero-style sentinel strings, and a profile was given. A
                // sSmallDate shorter than 12 characters leaves the message empty.
                if (sSchedulerDateTime != "" && sSmallDate != "000000010000" && sSmallDate != "000000000000" && UserProfile != "")
                {
                    if (sSmallDate.Length >= 12)
                    {
                        try
                        {
                            //MM-dd-yyyy H:mm:ss
                            string clientTimeFormat = System.Globalization.CultureInfo.CurrentUICulture.DateTimeFormat.ShortTimePattern;
                            // A short time pattern starting with lowercase "h" (for example "h:mm
                            // tt") counts as 12-hour. Others, such as "HH:mm", count as 24-hour.
                            bool h11Format = true;
                            if (clientTimeFormat.StartsWith("h"))
                            {
                                h11Format = true;
                            }
                            else
                            {
                                h11Format = false;
                            }

                            // Splits at the first space into a date part and a time part. If there
                            // is no space, arrSplit[1] throws, and the outer catch uses the raw
                            // schedule text.
                            string[] arrSplit = sSchedulerDateTime.Split(new char[] { ' ' }, 2);
                            string timeMonthDateFormat = arrSplit[0];
                            string timeinMillisec = arrSplit[1];

                            if (h11Format)
                            {
                                string currentTimesuffix = "AM";
                                // In 12-hour mode, a time without AM or PM is converted from
                                // 24-hour. Example: "17:37:19" gives hour 17, then 5 with PM, and
                                // becomes "05:37 PM"; the seconds are dropped.
                                if ((!timeinMillisec.Contains("AM")) && (!timeinMillisec.Contains("PM")))
                                {
                                    string[] timeValueOnly = timeinMillisec.Split(new char[] { ':' });

                                    int currentTimehour = Convert.ToInt32(timeValueOnly[0]);
                                    // Hour 24 is mapped to 0 with PM. Hours up to 12 keep the
                                    // default AM suffix.
                                    if (currentTimehour > 12 && currentTimehour != 24)
                                    {
                                        currentTimehour = currentTimehour - 12;
                                        currentTimesuffix = "PM";
                                    }
                                    else if (currentTimehour == 24)
                                    {
                                        currentTimehour = 0;
                                        currentTimesuffix = "PM";
                                    }

                                    if (currentTimehour.ToString().Length == 1)
                                    {
                                        timeinMillisec = "0" + currentTimehour.ToString() + ":" + timeValueOnly[1] + " " + currentTimesuffix;
                                    }
                                    else
                                    {
                                        timeinMillisec = currentTimehour.ToString() + ":" + timeValueOnly[1] + " " + currentTimesuffix;
                                    }
                                }
                            }
                            else
                            {
                                // In 24-hour mode, a time carrying AM or PM has its hour adjusted.
                                // PM adds 12 except at hour 12, AM at hour 12 becomes 0, and the
                                // hour is zero-padded to two digits. The text after the first
                                // colon is kept as it is.
                                if ((timeinMillisec.Contains("AM")) || (timeinMillisec.Contains("PM")))
                                {
                                    string[] timeValueOnly = timeinMillisec.Split(new char[] { ':' });

                                    int currentTimehour = Convert.ToInt32(timeValueOnly[0]);

                                    if (timeinMillisec.Contains("PM") && currentTimehour != 12)
                                    {
                                        currentTimehour = currentTimehour + 12;
                                    }
                                    else if (timeinMillisec.Contains("AM") && currentTimehour == 12)
                                    {
                                        currentTimehour = 0;
                                    }
                                    if (currentTimehour.ToString().Length == 1)
                                    {
                                        timeinMillisec = "0" + currentTimehour.ToString() + ":" + timeValueOnly[1];
                                    }
                                    else
                                    {
                                        timeinMillisec = currentTimehour.ToString() + ":" + timeValueOnly[1];
                                    }
                                }
                            }
                            try
                            {
                                // The hand-built 12- or 24-hour text is used only if this exact
                                // parse fails. On success the culture's "g" short date and time
                                // format decides the display.
                                sDisplayDateTime = DateTime.ParseExact(sSchedulerDateTime, "MM-dd-yyyy H:mm:ss", CultureInfo.CurrentCulture).ToString("g");
                            }
                            catch
                            {
                                sDisplayDateTime = timeMonthDateFormat + " " + timeinMillisec;
                            }
                            // The message is composed from the backup or restore wording, the
                            // start-on text and the display time.
                            strMsg = String.Format(LocalizationUtility.GetLocalizedMessage("MSG_YOUR_NXT_SCHED"), bktext, LocalizationUtility.GetLocalizedMessage("MSG_START_ON"), sDisplayDateTime);
                        }
                        catch (System.Exception)
                        {
                            // Any failure while formatting falls back to the raw
                            // sSchedulerDateTime string.
                            strMsg = String.Format(LocalizationUtility.GetLocalizedMessage("MSG_YOUR_NXT_SCHED"), bktext, LocalizationUtility.GetLocalizedMessage("MSG_START_ON"), sSchedulerDateTime);
                        }
                    }
                }
                else if (sSmallDate == "000000010000")
                {
                    strMsg = LocalizationUtility.GetLocalizedMessage("MSG_NEXT") + bktext + LocalizationUtility.GetLocalizedMessage("MSG_OP_START_IMDTLY");
                }
                else
                {
                    strMsg = LocalizationUtility.GetLocalizedMessage("MSG_YOUR_NXT_SCH_EVENT_NO_SCHJOBS");
                }


                // A running job overrides whatever message was built above. The call also replaces
                // the shared objUtil with a FILEPATHNAME-based instance.
                if (CheckforSchduleBackupStatus())
                {
                    try
                    {
                        strMsg = LocalizationUtility.GetLocalizedMessage("MSG_SCHJOB_PRGS");

                        string resumeStatus = string.Empty;
                        // PAUSEBACKUP_SCH "1" in the LOCALPATH-based profile turns the in-progress
                        // text into the paused text. Errors here are swallowed and keep the
                        // in-progress text.
                        objUtil.ReadUserProfile(TrayHelper.LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "PAUSEBACKUP_SCH", ref resumeStatus);

                        if (resumeStatus == "1")
                        {
                            strMsg = LocalizationUtility.GetLocalizedMessage("MSG_BKP_PAUSE");
                        }
                    }

                    catch (Exception)
                    {

                    }
                }
                // The out parameter is assigned on both the success path and the error path, as C#
                // requires.
                strNextTransferTime = strMsg;
            }
            catch (Exception ex)
            {
                // On error, callers receive an empty string rather than a partial message.
                strNextTransferTime = string.Empty;
                objUtil.Write_TrayTrace("Error in SchedulerTrayHelper.SetSchedulerTime: " + ex.Message);
            }
        }

        #region Methods

        /// <summary>
        /// Set the sync caption
        /// </summary>
        /// <param name="sSyncCaption"></param>
        /// <param name="viewModel"></param>
        internal void SetSyncCaption(string sSyncCaption, DesktopNotifyViewModel viewModel)
        {
            try
            {
                // A null viewModel throws a NullReferenceException here, which is caught and
                // traced.
                viewModel.FilesAlreadyPresentInAccount = sSyncCaption;
            }
            catch (Exception ex)
            {
                objUtil.Write_TrayTrace("Error in SetSyncCaption: " + ex.Message);
            }
        }


        #endregion

        /// <summary>
        /// Method to write the backup termination file for schedule secvice to stop and write the schedule status an message in file
        /// </summary>
        private void TcpOperations()
        {
            // Attaches the handler that writes termination and abort files when the server reports
            // that scheduled jobs were stopped.
            TCPTrayClientOperations.Instance.ServerStoppedScheduleJobsEvent += Instance_ServerStoppedScheduleJobsEvent;
        }

        /// <summary>
        /// Writes the schedule termination file under LOCALPATH first. When a UserName is stored,
        /// it also writes the per-user backup, local backup and restore termination files, each
        /// containing "3". It then records abort reason "31" for four operation kinds.
        /// </summary>
        private void Instance_ServerStoppedScheduleJobsEvent()
        {
            try
            {
                objUtil.WriteintoUTF8file(TrayHelper.LOCALPATH, SCH_TERM_FILE, "3", true);
                string strUserName = string.Empty;
                objUtil.ReadUserProfile(TrayHelper.LOCALPATH + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "UserName", ref strUserName);
                // With no stored user name the per-user files are skipped, but the abort reasons
                // are still written.
                if (!string.IsNullOrEmpty(strUserName))
                {
                    objUtil.WriteintoUTF8file(TrayHelper.LOCALPATH, "backup_term_" + strUserName + ".txt", "3", true);
                    objUtil.WriteintoUTF8file(TrayHelper.LOCALPATH, "Localbackup_term_" + strUserName + ".txt", "3", true);
                    objUtil.WriteintoUTF8file(TrayHelper.LOCALPATH, "restore_term_" + strUserName + ".txt", "3", true);
                }
                objUtil.WriteAbortReason("backup", "31");
                objUtil.WriteAbortReason("schbackup", "31");
                objUtil.WriteAbortReason("restore", "31");
                objUtil.WriteAbortReason("schrestore", "31");
            }
            catch (Exception ex)
            {
                objUtil.Write_TrayTrace("Error in SchedulerTrayHelper.Instance_ServerStoppedScheduleJobsEvent: " + ex.Message);
            }
        }
        /// <summary>
        /// Static, so all instances share it. It holds the payload part of the latest progress
        /// response.
        /// </summary>
        public static string strData = "";
        /// <summary>
        /// Handles one progress message. Interactive backups and restores only set a flag;
        /// scheduled progress updates the advanced-backup state, the seen-user list, the
        /// SCHJOBSTARTED cache entry, and the tooltip or percentage.
        /// </summary>
        private void BackupProgressResponseReceived(object sender, ProgressResponse response)
        {
            try
            {
                string strUserName = string.Empty;
                objUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "UserName", ref strUserName);
                // Contents has the form "<optype>::<payload>". Example: "2::<xml>" gives optype 2
                // and an XML payload. Text after a second "::" is ignored, and a missing separator
                // throws, which the outer catch traces.
                string[] dataSplitter = response.Contents.Split(new string[] { "::" }, StringSplitOptions.None);
                // short.Parse throws on a non-numeric first field. optype is updated before the
                // interactive check, so PauseResumeScheduledJobs also sees optype values from
                // interactive jobs.
                optype = short.Parse(dataSplitter[0]);
                strData = dataSplitter[1];
                Parser parser = new Parser();
                AttributeDetails attribDetails = new AttributeDetails();
                string opsType = string.Empty;//For getting normal/CDP backup optype
                // An interactive backup or restore only marks InteractiveRunning.
                // ShowHideSchedulerMenuItems uses that flag to enable Show Progress when no
                // scheduled job runs.
                if (response.OpType == OpType.BACKUP || response.OpType == OpType.RESTORE)
                {
                    AddToIniParams("InteractiveRunning", "1");
                    return;
                }
                // The inner try lets a parse failure be traced separately from failures in the
                // splitting and reading above.
                try//To prevent exit of progress data parsing
                {
                    parser.XMLParser(strData, ref attribDetails, optype);
                    // The same first field is parsed as a ProgressType name or number.
                    ProgressType type = (ProgressType)Enum.Parse(typeof(ProgressType), dataSplitter[0]);
                    if (type == ProgressType.SCANNING_PROGRESS || type == ProgressType.NEW_PROGRESS_VIEW || type == ProgressType.BACKUP_VAULT)
                    {
                        string backupSetName = attribDetails.fBackUpsetName;
                        // Backup set names containing these markers count as non-advanced, which
                        // allows scheduled Pause. Any other set is advanced, and Pause is
                        // disabled.
                        if (backupSetName.Contains("Default BackupSet_") || backupSetName.Contains("LocalBackupSet_")
                            || backupSetName.Contains("IDMachineBkset") || backupSetName.Contains("MappedDriveBackupSet_Online_")
                            || (backupSetName.Contains("ExpressBackupSet_") && !string.IsNullOrEmpty(backupSetName)))
                        {
                            isAdanceBackup = false;
                            TrayViewModelService.Instance.UpdateSchPauseEnable = true;
                        }
                        else
                        {
                            isAdanceBackup = true;
                            TrayViewModelService.Instance.UpdateSchPauseEnable = false;
                        }
                    }
                    #region Code For User Profile Progress
                    //Code for multiple profile



                    if (!UserList.Contains(attribDetails.fUserName) && !string.IsNullOrEmpty(attribDetails.fUserName))
                    {
                        // A user is added to UserList once. With a ClientID, only the current
                        // profile's user is added, and only while the GUI exe is not running;
                        // without a ClientID, any non-empty user is added.
                        if (!string.IsNullOrEmpty(response.ClientID) && attribDetails.fUserName == strUserName)
                        {
                            if (!Util.IsExeRunning(BRIVEDOR_GUI_EXE_NAME, false))
                                UserList.Add(attribDetails.fUserName);
                        }
                        else if (string.IsNullOrEmpty(response.ClientID))
                        {
                            UserList.Add(attribDetails.fUserName);
                        }
                    }

                    #endregion

                    if (optype == 1 || optype == 2 || optype == 5 || optype == 16 || optype == 18)
                    {
                        // IsLocalScheduleBackup is cleared for each handled optype and set only
                        // for optype 5. PauseResumeScheduledJobs checks it only when optype is 15.
                        IsLocalScheduleBackup = false;
                        opsType = (optype.ToString() == "5") ? "25" : ((optype == 16) ? "31" : ((optype == 18) ? "39" : "31")); // For normal PC/CDP backup/SQL/Exchange optype: "2|01-29-2019 17:37:19|2455|8622|2|29052|343693520576|C:|"##"" and and for cdp25   

                        // This condition is added for Vault Migrated users
                        if (optype == 5)
                            IsLocalScheduleBackup = true;

                        if (attribDetails.fDesc.Contains("Disk image"))
                        {
                        }
                        else if (attribDetails.fDesc.Contains("MSG_ADV_SQL_BKPPROG"))
                        {
                        }

                        // A "stop" payload in any case clears the tooltip and sets SCHJOBSTARTED
                        // to "0", so CheckforSchduleBackupStatus then reports no running job.
                        if (strData.ToLowerInvariant().Equals("stop"))
                        {
                            TrayViewModelService.Instance.UpdateTrayToolTip = string.Empty;
                            IniParams["SCHJOBSTARTED"] = "0";
                            attribDetails.fBkupstart = string.Empty;
                        }
                        else
                        {
                            // Any other payload marks the scheduled job as running before the
                            // display update below.
                            IniParams["SCHJOBSTARTED"] = "1";
                            // fBkupstart "0" with a file name pushes the total percentage. "1"
                            // shows the file name as the tooltip, and anything else clears the
                            // tooltip.
                            if (attribDetails.fBkupstart == "0" && attribDetails.fName != null && attribDetails.fName != "")
                            {
                                TrayViewModelService.Instance.ScheduleBackupPercentage = attribDetails.fTotpercentage;
                            }
                            else if (attribDetails.fBkupstart == "1")
                            {
                                TrayViewModelService.Instance.UpdateTrayToolTip = attribDetails.fName;
                            }
                            else
                            {
                                TrayViewModelService.Instance.UpdateTrayToolTip = string.Empty;
                            }
                        }

                    }
                    // Pauses the event thread for about a millisecond after each handled message.
                    Thread.Sleep(1);
                }
                catch (Exception ex)
                {
                    objUtil.Write_TrayTrace("Error in Inner try block SchedulerTrayHelper.BackupProgressResponseReceived: " + ex.Message);
                }
            }
            catch (Exception ex)
            {
                objUtil.Write_TrayTrace("Error in Outer try block SchedulerTrayHelper.BackupProgressResponseReceived: " + ex.Message);
            }
        }

        /// <summary>
        /// Stop schedule job
        /// </summary>
        internal void StopScheduledJobs()
        {
            try
            {
                // Resets the schedule file status to "0" before writing "3" into both termination
                // files under AppPath.
                objUtil.ChangeSchFileData("0", "");
                objUtil.WriteintoUTF8file(AppPath, SCH_TERM_FILE, "3", true);
                objUtil.WriteintoUTF8file(AppPath, SCH_RESTORE_TERM_FILE, "3", true);
            }
            catch (Exception ex)
            {
                objUtil.Write_TrayTrace("Error in SchedulerTrayHelper.StopScheduledJobs: " + ex.Message);
            }
        }

        /// <summary>
        /// To show/Hide the menu items
        /// 
        /// </summary>
        public string ShowHideSchedulerMenuItems(string strsch)
        {
            // Refreshes the exe name from resources on each call, as the constructor does.
            if (AppResource.ResourceDictionary.Resources.GetResource("GUI_EXE_NAME").Length > 0)
            {
                BRIVEDOR_GUI_EXE_NAME = AppResource.ResourceDictionary.Resources.GetResource("GUI_EXE_NAME");
            }
            // Running branch. It also replaces objUtil with the FILEPATHNAME-based instance used
            // by the profile reads below.
            if (CheckforSchduleBackupStatus())
            {
                TrayViewModelService.Instance.UpdateScheduledStatus = true;
                // For a non-advanced job, Pause is enabled unless Resume is currently enabled,
                // which keeps the two exclusive. For an advanced job, Resume is turned off.
                if (!isAdanceBackup)
                {
                    if (TrayViewModelService.Instance.UpdateSchResumeEnable)
                    {
                        TrayViewModelService.Instance.UpdateSchPauseEnable = false;
                    }
                    else
                    {
                        TrayViewModelService.Instance.UpdateSchPauseEnable = true;
                    }
                }
                else
                {
                    if (TrayViewModelService.Instance.UpdateSchResumeEnable)
                    {
                        TrayViewModelService.Instance.UpdateSchResumeEnable = false;
                    }
                }

                // Show Progress is offered only when the GUI exe is not already running for the
                // current profile.
                if (Util.IsExeRunning(BRIVEDOR_GUI_EXE_NAME, Util.GetCurrentProfilename()))
                {
                    TrayViewModelService.Instance.UpdateShowProgressEnable = false;
                }
                else
                {
                    TrayViewModelService.Instance.UpdateShowProgressEnable = true;
                }

                // PAUSEBACKUP_SCH is read into strsch, which this method returns. A value of "1"
                // hides the Pause item and keeps Pause and Resume exclusive.
                objUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "PAUSEBACKUP_SCH", ref strsch);
                if (strsch == "1")
                {
                    TrayViewModelService.Instance.UpdateScheduledPauseVisible = false;

                    if (TrayViewModelService.Instance.UpdateSchResumeEnable)
                    {
                        TrayViewModelService.Instance.UpdateSchPauseEnable = false;
                    }
                    else
                    {
                        TrayViewModelService.Instance.UpdateSchPauseEnable = true;
                    }
                }
                else
                {
                    TrayViewModelService.Instance.UpdateScheduledPauseVisible = true;
                }
            }

            else
            {
                // Not-running branch. Pause is disabled and the scheduled-status flag is cleared;
                // Show Progress depends on an interactive job having been flagged while the GUI is
                // not open.
                objUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "PAUSEBACKUP_SCH", ref strsch);
                if (strsch == "1")
                {
                    TrayViewModelService.Instance.UpdateScheduledPauseVisible = false;
                }
                TrayViewModelService.Instance.UpdateScheduledPauseVisible = true;
                TrayViewModelService.Instance.UpdateSchPauseEnable = false;
                TrayViewModelService.Instance.UpdateScheduledStatus = false;
                if (IniParams.ContainsKey("InteractiveRunning") && IniParams["InteractiveRunning"] == "1" && !Util.IsExeRunning(BRIVEDOR_GUI_EXE_NAME, Util.GetCurrentProfilename()))
                {
                    TrayViewModelService.Instance.UpdateShowProgressEnable = true;
                }
                else
                {
                    TrayViewModelService.Instance.UpdateShowProgressEnable = false;
                }
            }
            string sServerRoot = "";
            objUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "DisableAllSchdulers", ref sServerRoot);

            // DisableAllSchdulers "1" hides both the disable-all item and the manage-all item. Any
            // other value shows them, although the schedule-file check below can still turn the
            // manage item off.
            if (sServerRoot.Trim() == "1")
            {
                TrayViewModelService.Instance.UpdateDisableAllSchIsVisible = false;
                TrayViewModelService.Instance.UpdateManageAllSchJobs = false;
            }
            else
            {
                TrayViewModelService.Instance.UpdateDisableAllSchIsVisible = true;
                TrayViewModelService.Instance.UpdateManageAllSchJobs = true;
            }

            objUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "CDPCHECKED", ref sServerRoot);


            string strPass = "";
            string sUserName = "";
            // Both a stored user name and a non-empty decrypted password from the per-user text
            // file are required before the Status and related items are enabled.
            objUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "UserName", ref sUserName);

            if (sUserName != "")
            {
                objUtil.Read_File(AppPath + IBCOMMON + "\\" + sUserName.Trim() + "\\", sUserName.Trim() + ".txt", ref strPass);
                strPass = Util.DecryptPwd(strPass);
            }

            if (sUserName == "" || strPass == "")
            {


                TrayViewModelService.Instance.UpdateStatusEnabled = false;
                TrayViewModelService.Instance.UpdateIsDisableAllSchEnabled = false;

            }
            else
            {
                // Web-access items are re-evaluated only when one of them is currently enabled.
                if (TrayViewModelService.Instance.UpdateEnableWebAccess || TrayViewModelService.Instance.UpdateDisableWebAccess)
                {
                    String sWebAccess = "";
                    objUtil.ReadUserProfile(AppPath + IBCOMMON + "\\" + sUserName.Trim() + "\\", IBWINSERVERINI, IBACKUPIDRIVE, "RemoteManage", ref sWebAccess);
                    // An empty or "1" RemoteManage value offers Disable; other values offer
                    // Enable. bIsRSyncUser being true disables both.
                    if (String.IsNullOrEmpty(sWebAccess) || sWebAccess.Trim() == "1")
                    {
                        if (!bIsRSyncUser)
                        {
                            TrayViewModelService.Instance.UpdateEnableWebAccess = false;
                            TrayViewModelService.Instance.UpdateDisableWebAccess = true;
                        }
                        else
                        {
                            TrayViewModelService.Instance.UpdateEnableWebAccess = false;
                            TrayViewModelService.Instance.UpdateDisableWebAccess = false;
                        }
                    }
                    else
                    {
                        if (!bIsRSyncUser)
                        {
                            TrayViewModelService.Instance.UpdateEnableWebAccess = true;
                            TrayViewModelService.Instance.UpdateDisableWebAccess = false;
                        }
                        else
                        {
                            TrayViewModelService.Instance.UpdateEnableWebAccess = false;
                            TrayViewModelService.Instance.UpdateDisableWebAccess = false;
                        }
                    }
                }
                TrayViewModelService.Instance.UpdateStatusEnabled = true;
            }
            string sSchData = "";
            // A readable schedule file longer than 10 characters enables the scheduler item. A
            // "bksetname=" entry in any case decides the manage-all item and overrides the value
            // set above; a shorter or unreadable file disables the scheduler item.
            if (objUtil.Read_File(AppPath + IBCOMMON + "\\", SCHDATAFILE, ref sSchData))
            {
                TrayViewModelService.Instance.UdateSchedulerEnabled = true;
                if (sSchData.Length > 10)
                {
                    if (sSchData.ToLowerInvariant().Contains("bksetname="))
                    {
                        TrayViewModelService.Instance.UpdateManageAllSchJobs = true;
                    }
                    else
                    {
                        TrayViewModelService.Instance.UpdateManageAllSchJobs = false;
                    }
                }
                else
                {
                    TrayViewModelService.Instance.UdateSchedulerEnabled = false;
                }
            }
            else
            {
                TrayViewModelService.Instance.UdateSchedulerEnabled = false;
            }


            return strsch;
        }

        /// <summary>
        /// pause or resume schedule job
        /// </summary>
        internal void PauseResumeScheduledJobs()
        {
            try
            {
                String sUserName = String.Empty;

                objUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "UserName", ref sUserName);

                // Pause happens only when the Pause item is both visible and enabled; every other
                // state resumes. The current view-model state therefore decides the direction.
                if (TrayViewModelService.Instance.UpdateScheduledPauseVisible && TrayViewModelService.Instance.UpdateSchPauseEnable)
                {
                    //*Schedule Job Pause*/
                    TrayViewModelService.Instance.UpdateSchResumeEnable = true;
                    TrayViewModelService.Instance.UpdateSchPauseEnable = false;
                    TrayViewModelService.Instance.UpdateScheduledPauseVisible = false;
                    // Pausing persists PAUSEBACKUP_SCH "1", updates the cache, and broadcasts
                    // PAUSESTATUS before sending the typed PauseCommand.
                    objUtil.WriteUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "PAUSEBACKUP_SCH", "1");
                    AddToIniParams("PauseStatus", "1");
                    TCPClientWrapper.Instance.SendMessage(new TCPCommand(Commands.PAUSESTATUS, "1") { IsProfileSpecific = false });
                    // The PauseType is chosen by optype: 5 uses PC_CDP_SCH_BKP; 15 uses
                    // PC_CDP_SCH_BKP when IsLocalScheduleBackup is set and ADVANCE_SCHEDULE_BACKUP
                    // otherwise; every other value uses ADVANCE_SCHEDULE_BACKUP.
                    if (optype == 5) //For CDP optype
                        TCPClientWrapper.Instance.SendMessage(new PauseCommand(PauseType.PC_CDP_SCH_BKP, sUserName, "1"));
                    else if (optype == 15)  //For SQL and Exchange optype
                    {
                        if (IsLocalScheduleBackup)
                            TCPClientWrapper.Instance.SendMessage(new PauseCommand(PauseType.PC_CDP_SCH_BKP, sUserName, "1"));
                        else
                            TCPClientWrapper.Instance.SendMessage(new PauseCommand(PauseType.ADVANCE_SCHEDULE_BACKUP, sUserName, "1"));
                    }
                    else
                        TCPClientWrapper.Instance.SendMessage(new PauseCommand(PauseType.ADVANCE_SCHEDULE_BACKUP, sUserName, "1"));

                }
                else
                {
                    //*Schedule Job Resume*/
                    TrayViewModelService.Instance.UpdateSchPauseEnable = true;
                    // Resuming re-enables Pause and shows it again. The PauseType is chosen by the
                    // same optype rules as pausing.
                    TrayViewModelService.Instance.UpdateSchResumeEnable = false;
                    TrayViewModelService.Instance.UpdateScheduledPauseVisible = true;
                    objUtil.WriteUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, IBACKUPIDRIVE, "PAUSEBACKUP_SCH", "0");
                    // Resume also clears PAUSEBACKUP in the per-user server INI, which pausing
                    // does not write.
                    objUtil.WriteUserProfile(AppPath + IBCOMMON + "\\" + sUserName + "\\", IBWINSERVERINI, IBACKUPIDRIVE, "PAUSEBACKUP", "0");
                    AddToIniParams("PauseStatus", "0");
                    if (optype == 5) //For CDP optype
                        TCPClientWrapper.Instance.SendMessage(new PauseCommand(PauseType.PC_CDP_SCH_BKP, sUserName, "0"));
                    else if (optype == 15) //For SQL and Exchange optype
                    {
                        if (IsLocalScheduleBackup)
                            TCPClientWrapper.Instance.SendMessage(new PauseCommand(PauseType.PC_CDP_SCH_BKP, sUserName, "0"));
                        else
                            TCPClientWrapper.Instance.SendMessage(new PauseCommand(PauseType.ADVANCE_SCHEDULE_BACKUP, sUserName, "0"));
                    }
                    else
                        TCPClientWrapper.Instance.SendMessage(new PauseCommand(PauseType.ADVANCE_SCHEDULE_BACKUP, sUserName, "0"));
                }

            }
            catch (Exception ex)
            {
                objUtil.Write_TrayTrace("Error in SchedulerTrayHelper.PauseResumeScheduledJobs: " + ex.Message);
            }
        }

    }
}
