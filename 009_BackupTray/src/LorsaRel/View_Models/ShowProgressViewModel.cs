/*
 * Drives a tray window that shows the live state of a scheduled backup or restore running in
 * another process. The constructor subscribes to events from the TCPTrayClientOperations and
 * TCPClientWrapper singletons. Each progress message is split into an operation number and a
 * payload, parsed into AttributeDetails, and routed to UpdateProgressBar, Dummy50Progress, a
 * status label or a bandwidth update, which set bindable properties. Two one-second timers run
 * beside this: one redraws ElapsedTime from StartMillisecond plus a stopwatch, and one steps a
 * looping placeholder progress while no real percentage is known. Pause, stop and bandwidth
 * actions write keyed values into profile files through ObjUtil, and pause also sends a
 * PauseCommand over TCP.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Timers;
using IDUserControlLib.ViewModels.BaseViewModels;
using IDUserControlLib.ViewModels.Commands;
using IDUserControlLib.ViewModels.MessageBoxServices;
using System.Threading;
using System.Windows;
using IDComponent;
using LorsaRel.ViewModels.Utility;
using LorsaRel.ViewModels.TCP;
using IDComponent.Utility;
using IDComponent.TCP;
using Timer = System.Timers.Timer;

namespace LorsaRel.View_Models
{
    /// <summary>
    /// Bindable state for the progress window. CloseAppEvent is the single signal back to the view
    /// that the window should go away; it is raised on completion, on a "stop" payload, on server
    /// or service shutdown, on cancel, and after a confirmed stop.
    /// </summary>
    public class ShowProgressViewModel : BaseViewModel
    {
        /// <summary>
        /// Redraws ElapsedTime once a second. UpdateProgressBar and Dummy50Progress start it only
        /// when it is not already enabled and bPauseBkp is false, so the elapsed baseline is
        /// captured once per run rather than on every message.
        /// </summary>
        private Timer backupElapsed_Timer;
        /// <summary>
        /// Counts the time since the elapsed display was last restarted. Pausing stops it and
        /// resuming starts it again, so paused time is left out of ElapsedTime; ResetTimer zeroes
        /// it.
        /// </summary>
        public Stopwatch backupElapsed_Stopwatch;
        /// <summary>
        /// Elapsed time already reported for this run, in milliseconds, which is added to the
        /// stopwatch reading. For "01:02:03" it is 1*3600000 + 2*60000 + 3*1000 = 3723000, so the
        /// display starts at 01:02:03.
        /// </summary>
        private long StartMillisecond;
        /// <summary>
        /// Operation number from the prefix of the last progress message.
        /// StopProgressCommandExecute treats 2 as a restore, and SendTcpMessage picks the
        /// local-backup pause type for 5.
        /// </summary>
        private int optype;
        /// <summary>
        /// Set by the close-app and server-stopped handlers. Once it is true, every later progress
        /// message only raises CloseAppEvent and turns off the placeholder timer.
        /// </summary>
        private bool ServiceStopped;

        #region Private Variables
        /// <summary>
        /// User names taken from parsed progress messages, each added at most once; while it holds
        /// exactly one entry, displayusername is set to that entry.
        /// </summary>
        List<string> UserList = new List<string>();
        /// <summary>
        /// User name read from the profile in the constructor. The progress handler compares
        /// incoming names with it, and UpdateProgressBar falls back to it when a message carries no
        /// user name.
        /// </summary>
        string sUserName = String.Empty;
        string displayusername = "";
        /// <summary>
        /// File names from the resource dictionary. On a confirmed stop, "3" is written to the
        /// first for a backup and to SCH_RESTORE_TERM_FILE for a restore.
        /// </summary>
        string SCH_TERM_FILE = String.Empty;
        string SCH_RESTORE_TERM_FILE = String.Empty;
        /// <summary>
        /// Process name checked with Util.IsExeRunning. While that process runs, messages that have
        /// a ClientID do not add their user to UserList.
        /// </summary>
        string BRIVEDOR_GUI_EXE_NAME = "";
        private string userName = String.Empty;
        private string formattedUsername = String.Empty;
        private string backupRestoreBkp = String.Empty;
        private string progressPercentage = String.Empty;
        private string bandwidthPercentValue = String.Empty;
        private string elapsedTime = String.Empty;
        private string estimatedTimeLeft = String.Empty;
        private string completedFiles = String.Empty;
        private string remainingFiles = String.Empty;
        private string backupsetName = String.Empty;
        private string fullbackupsetName = String.Empty;
        private string _fileInProgress = String.Empty;
        private string btnName = String.Empty;
        private string filePath;
        private string autoPauseTooltip;
        private string helpTooltip;
        private string progressQuota;
        private string setPauseRestoreBtnTooltip = String.Empty;
        private string stopBtnTooltip = String.Empty;
        private bool ishowTooltip;
        private double progressValue;
        private int sliderBandwidthValue;
        private bool isBackupPaused;
        private bool bandWidthUsageVisibility;
        private bool timeElapsedVisibility;
        private bool remainingFileVisibility;
        private bool estimatedTimeVisibility;
        private bool completedFileVisibility;
        private bool pauseResumeBtnVisibility;
        private bool isProgressPercentageVisible;
        private bool filePathVisibility;
        private bool progressQuotaVisibility;
        private bool autoPauseBtnVisibility;
        #endregion

        #region Delegates
        /// <summary>
        /// Parameterless close request. Every raise site checks for null first, so having no
        /// subscriber is allowed.
        /// </summary>
        public delegate void CloseApp();
        public event CloseApp CloseAppEvent;
        #endregion

        #region Public Command
        public RelayCommand StopProgressCommand { get; set; }
        public RelayCommand CancelCommand { get; set; }
        #endregion

        #region Declarations
        /// <summary>
        /// While true, the progress handler skips all parsing and UI updates after the payload
        /// split.
        /// </summary>
        bool bCallfromThread = false;
        /// <summary>
        /// Reset to false for each handled operation message and set true only for optype 5.
        /// </summary>
        bool IsLocalScheduleBackup;
        private System.Threading.SynchronizationContext uiContext = null;
        private Timer timer_BkpProgress;
        /// <summary>
        /// Pause toggle that PauseCommandExecute flips and SetRestPauseStatus overwrites. It also
        /// blocks the elapsed timer from being started while paused.
        /// </summary>
        public bool bPauseBkp = false;
        /// <summary>
        /// Static, so the payload of the most recent progress message is shared by every instance
        /// of this view model.
        /// </summary>
        public static string strData = "";
        #endregion

        /// <summary>
        /// Order here: commands, then both timers, then the event subscriptions, then the profile
        /// reads. The first progress event can therefore already find timers and commands in place.
        /// </summary>
        public ShowProgressViewModel()
        {
            // The GUI process name is taken only when the resource is non-empty; otherwise the
            // field keeps its initial value.
            if (AppResource.ResourceDictionary.Resources.GetResource("GUI_EXE_NAME").Length > 0)
                BRIVEDOR_GUI_EXE_NAME = AppResource.ResourceDictionary.Resources.GetResource("GUI_EXE_NAME");
            // Every can-execute delegate returns true, so no button is disabled through command
            // state; each Execute method handles its own failures.
            StopProgressCommand = new RelayCommand((o) => { StopProgressCommandExecute(o); }, (o) => { return true; });
            PauseCommand = new RelayCommand((o) => { PauseCommandExecute(o); }, (o) => { return true; });
            CancelCommand = new RelayCommand((o) => { CancelCommandExecute(o); }, (o) => { return true; });
            AutoPauseCommand = new RelayCommand((o) => { AutoPauseCommandExecute(o); }, (o) => { return true; });
            HelpCommand = new RelayCommand((o) => { HelpCommandExecute(o); }, (o) => { return true; });
            SliderValueChangedCommand = new RelayCommand((o) => { SliderValueChangedCommandExecute(o); }, (o) => { return true; });
            DragDeltaCommand = new RelayCommand((o) => { DragDeltaCommandExecute(o); }, (o) => { return true; });
            SliderScrollCommand = new RelayCommand((o) => { SliderScrollCommandExecute(o); }, (o) => { return true; });
            // Both timers use a 1000 ms interval and start disabled. With no SynchronizingObject,
            // System.Timers.Timer raises Elapsed on thread-pool threads, so their handlers set
            // bound properties off the UI thread.
            backupElapsed_Timer = new Timer();
            backupElapsed_Timer.Interval = 1000;
            timer_BkpProgress = new Timer();
            timer_BkpProgress.Interval = 1000;
            timer_BkpProgress.Elapsed += Timer_BkpProgress_Elapsed;
            backupElapsed_Timer.Elapsed += new ElapsedEventHandler(BackupTimer_Elapsed);
            backupElapsed_Stopwatch = new Stopwatch();
            backupElapsed_Stopwatch.Reset();
            StartMillisecond = 0;
            // From here on, incoming progress, pause, stop, completion and close messages reach
            // this instance through the singleton events.
            TCPTrayClientOperations.Instance.BackupProgressResponseReceived += Instance_BackupProgressResponseReceived;
            TCPTrayClientOperations.Instance.CloseAppEvent += Instance_CloseAppEvent;
            TCPTrayClientOperations.Instance.CloseTrayProgressReceivedEvent += Instance_CloseTrayProgressReceivedEvent;
            // Loss of the server connection is handled like a close-app request: ServiceStopped is
            // set and the window is told to close.
            TCPClientWrapper.Instance.ServerStopped += Instance_ServerStopped;
            TCPTrayClientOperations.Instance.PauseCommandReceived += Instance_PauseCommandReceived;
            TCPTrayClientOperations.Instance.StopCommandReceived += Instance_StopCommandReceived;
            TCPTrayClientOperations.Instance.BackupCompletedMessageReceived += Instance_BackupCompletedMessageReceived;

            sUserName = string.Empty;
            SCH_TERM_FILE = AppResource.ResourceDictionary.Resources.GetResource("scheduletermfile");
            SCH_RESTORE_TERM_FILE = AppResource.ResourceDictionary.Resources.GetResource("schedulerestoretermfile");
            // Reads the "UserName" key from the profile under the app-data path. The UserName
            // setter trims the value and GetFormattedUserName shortens it for display.
            ObjUtil.ReadUserProfile(Util.GetAppDataPath() + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "UserName", ref sUserName);
            UserName = sUserName;
            // Starts with the "pause" tooltip because the window opens on a running, unpaused
            // operation; SetRestPauseStatus swaps it later.
            SetPauseRestoreBtnTooltip = AppResource.ToolTips.GetLocalizationString("TT_PAUSESCHBACKUP");
            FormattedUsername = GetFormattedUserName(UserName);
        }

        #region Public Properties

        public RelayCommand PauseCommand
        {
            get;
            private set;
        }

        public RelayCommand HelpCommand
        {
            get;
            private set;
        }

        public RelayCommand AutoPauseCommand
        {
            get;
            private set;
        }

        public RelayCommand SliderValueChangedCommand
        {
            get;
            private set;
        }

        public RelayCommand DragDeltaCommand
        {
            get;
            private set;
        }

        public RelayCommand SliderScrollCommand
        {
            get;
            private set;
        }

        /// <summary>
        /// Bound file label that also serves as a status line through SetLablebox. Like the other
        /// properties here, it raises PropertyChanged only when the value actually changes.
        /// </summary>
        public string FilePath
        {
            get { return filePath; }
            set
            {
                if (filePath != value)
                {
                    filePath = value;
                    RaisePropertyChanged("FilePath");
                }
            }
        }

        public string AutoPauseTooltip
        {
            get { return autoPauseTooltip; }
            set
            {
                if (autoPauseTooltip != value)
                {
                    autoPauseTooltip = value;
                    RaisePropertyChanged("AutoPauseTooltip");
                }
            }
        }

        public string HelpTooltip
        {
            get { return helpTooltip; }
            set
            {
                if (helpTooltip != value)
                {
                    helpTooltip = value;
                    RaisePropertyChanged("HelpTooltip");
                }
            }
        }

        public string ProgressQuota
        {
            get { return progressQuota; }
            set
            {
                if (progressQuota != value)
                {
                    progressQuota = value;
                    RaisePropertyChanged("ProgressQuota");
                }
            }
        }

        public string UserName
        {
            get { return userName; }
            set
            {
                if (userName != value)
                {
                    // The comparison is made before trimming. Setting " bob" while "bob" is stored
                    // counts as a change, stores "bob" again and raises the event.
                    userName = value != null ? value.Trim() : value;
                    RaisePropertyChanged("UserName");
                }
            }
        }

        public bool IshowTooltip
        {
            get { return ishowTooltip; }
            set
            {
                if (ishowTooltip != value)
                {
                    ishowTooltip = value;
                    RaisePropertyChanged("IshowTooltip");
                }
            }
        }

        /// <summary>
        /// Shortens names longer than 20 characters to the first 7 characters, "..." and the last
        /// 7, and sets IshowTooltip so the full name can be shown. A 24-character
        /// "abcdefghijklmnopqrstuvwx" becomes "abcdefg...rstuvwx". Null, empty and short names come
        /// back unchanged with the tooltip off.
        /// </summary>
        private string GetFormattedUserName(string uname)
        {
            try
            {
                string fU = uname;
                if (!String.IsNullOrEmpty(uname) && uname.Length > 20)
                {
                    var start = uname.Substring(0, 7);
                    var end = uname.Substring(uname.Length - 7);
                    fU = start + "..." + end;
                    IshowTooltip = true;
                }
                else
                {
                    fU = uname;
                    IshowTooltip = false;
                }

                return fU;
            }
            catch (Exception)
            {
                ObjUtil.Write_TrayTrace("Exception occured while parsing username in GetTrayUserName");
                return String.Empty;
            }
        }

        /// <summary>
        /// Unlike the other setters this one has no equality check, so every assignment raises
        /// PropertyChanged, even with the same text.
        /// </summary>
        public string FormattedUsername
        {
            get { return formattedUsername; }
            set
            {
                formattedUsername = value != null ? value.Trim() : value;
                RaisePropertyChanged("FormattedUsername");
            }
        }

        public string BackupRestoreBkp
        {
            get { return backupRestoreBkp; }
            set
            {
                if (backupRestoreBkp != value)
                {
                    backupRestoreBkp = value;
                    RaisePropertyChanged("BackupRestoreBkp");
                }
            }
        }

        public string ProgressPercentage
        {
            get { return progressPercentage; }
            set
            {
                if (progressPercentage != value)
                {
                    progressPercentage = value;
                    RaisePropertyChanged("ProgressPercentage");
                }
            }
        }

        public double ProgressValue
        {
            get { return progressValue; }
            set
            {
                if (progressValue != value)
                {
                    progressValue = value;
                    RaisePropertyChanged("ProgressValue");
                }
            }
        }

        /// <summary>
        /// Also writes the bare number, without "%", into BandwidthPercentValue. Callers that want
        /// "60%" must assign BandwidthPercentValue after setting the slider.
        /// </summary>
        public int SliderBandwidthValue
        {
            get { return sliderBandwidthValue; }
            set
            {
                if (sliderBandwidthValue != value)
                {
                    sliderBandwidthValue = value;
                    BandwidthPercentValue = value.ToString();
                    RaisePropertyChanged("SliderBandwidthValue");
                }
            }
        }

        public string BandwidthPercentValue
        {
            get { return bandwidthPercentValue; }
            set
            {
                if (bandwidthPercentValue != value)
                {
                    bandwidthPercentValue = value;
                    RaisePropertyChanged("BandwidthPercentValue");
                }
            }
        }

        public string ElapsedTime
        {
            get { return elapsedTime; }
            set
            {
                if (elapsedTime != value)
                {
                    elapsedTime = value;
                    RaisePropertyChanged("ElapsedTime");
                }
            }
        }

        public string EstimatedTimeLeft
        {
            get { return estimatedTimeLeft; }
            set
            {
                if (estimatedTimeLeft != value)
                {
                    estimatedTimeLeft = value;
                    RaisePropertyChanged("EstimatedTimeLeft");
                }
            }
        }

        public string CompletedFiles
        {
            get { return completedFiles; }
            set
            {
                if (completedFiles != value)
                {
                    completedFiles = value;
                    RaisePropertyChanged("CompletedFiles");
                }
            }
        }

        public string RemainingFiles
        {
            get { return remainingFiles; }
            set
            {
                if (remainingFiles != value)
                {
                    remainingFiles = value;
                    RaisePropertyChanged("RemainingFiles");
                }
            }
        }

        public string BackupsetName
        {
            get { return backupsetName; }
            set
            {
                if (backupsetName != value)
                {
                    backupsetName = value;
                    RaisePropertyChanged("BackupsetName");
                }
            }
        }

        public string FullBackupsetName
        {
            get { return fullbackupsetName; }
            set
            {
                if (fullbackupsetName != value)
                {
                    fullbackupsetName = value;
                    RaisePropertyChanged("FullBackupsetName");
                }
            }
        }

        public string FileInProgress
        {
            get { return _fileInProgress; }
            set
            {
                if (_fileInProgress != value)
                {
                    _fileInProgress = value;
                    RaisePropertyChanged("FileInProgress");
                }
            }
        }

        public string BtnName
        {
            get { return btnName; }
            set
            {
                if (btnName != value)
                {
                    btnName = value;
                    RaisePropertyChanged("BtnName");
                }
            }
        }

        public string SetPauseRestoreBtnTooltip
        {
            get { return setPauseRestoreBtnTooltip; }
            set
            {
                if (setPauseRestoreBtnTooltip != value)
                {
                    setPauseRestoreBtnTooltip = value;
                    RaisePropertyChanged("SetPauseRestoreBtnTooltip");
                }
            }
        }

        public string StopBtnTooltip
        {
            get { return stopBtnTooltip; }
            set
            {
                if (stopBtnTooltip != value)
                {
                    stopBtnTooltip = value;
                    RaisePropertyChanged("StopBtnTooltip");
                }
            }
        }

        public bool IsBackupPaused
        {
            get { return isBackupPaused; }
            set
            {
                if (isBackupPaused != value)
                {
                    isBackupPaused = value;
                    RaisePropertyChanged("IsBackupPaused");
                }
            }
        }

        public bool BandWidthUsageVisibility
        {
            get { return bandWidthUsageVisibility; }
            set
            {
                if (bandWidthUsageVisibility != value)
                {
                    bandWidthUsageVisibility = value;
                    RaisePropertyChanged("BandWidthUsageVisibility");
                }
            }
        }

        public bool TimeElapsedVisibility
        {
            get { return timeElapsedVisibility; }
            set
            {
                if (timeElapsedVisibility != value)
                {
                    timeElapsedVisibility = value;
                    RaisePropertyChanged("TimeElapsedVisibility");
                }
            }
        }

        public bool RemainingFileVisibility
        {
            get { return remainingFileVisibility; }
            set
            {
                if (remainingFileVisibility != value)
                {
                    remainingFileVisibility = value;
                    RaisePropertyChanged("RemainingFileVisibility");
                }
            }
        }

        public bool EstimatedTimeVisibility
        {
            get { return estimatedTimeVisibility; }
            set
            {
                if (estimatedTimeVisibility != value)
                {
                    estimatedTimeVisibility = value;
                    RaisePropertyChanged("EstimatedTimeVisibility");
                }
            }
        }

        public bool CompletedFileVisibility
        {
            get { return completedFileVisibility; }
            set
            {
                if (completedFileVisibility != value)
                {
                    completedFileVisibility = value;
                    RaisePropertyChanged("CompletedFileVisibility");
                }
            }
        }

        public bool PauseResumeBtnVisibility
        {
            get { return pauseResumeBtnVisibility; }
            set
            {
                if (pauseResumeBtnVisibility != value)
                {
                    pauseResumeBtnVisibility = value;
                    RaisePropertyChanged("PauseResumeBtnVisibility");
                }
            }
        }

        void CheckFilepath()
        {
            try
            {
                if (string.IsNullOrEmpty(this.FilePath) && FilePath.Equals("Preparing file list..."))
                {
                    this.PauseResumeBtnVisibility = false;
                }
            }
            catch (Exception ex)
            {
                ObjUtil.Write_Trace("Error in CheckFilepath: " + ex.Message);
            }
        }

        public bool IsProgressPercentageVisible
        {
            get { return isProgressPercentageVisible; }
            set
            {
                if (isProgressPercentageVisible != value)
                {
                    isProgressPercentageVisible = value;
                    RaisePropertyChanged("IsProgressPercentageVisible");
                }
            }
        }

        public bool FilePathVisibility
        {
            get { return filePathVisibility; }
            set
            {
                if (filePathVisibility != value)
                {
                    filePathVisibility = value;
                    RaisePropertyChanged("FilePathVisibility");
                }
            }
        }

        public bool ProgressQuotaVisibility
        {
            get { return progressQuotaVisibility; }
            set
            {
                if (progressQuotaVisibility != value)
                {
                    progressQuotaVisibility = value;
                    RaisePropertyChanged("ProgressQuotaVisibility");
                }
            }
        }

        public bool AutoPauseBtnVisibility
        {
            get { return autoPauseBtnVisibility; }
            set
            {
                if (autoPauseBtnVisibility != value)
                {
                    autoPauseBtnVisibility = value;
                    RaisePropertyChanged("AutoPauseBtnVisibility");
                }
            }
        }
        #endregion

        #region Instance Events
        /// <summary>
        /// Completion of the run: clears every counter and label, stops both timers, clears the
        /// paused state and records PauseStatus "0" in the scheduler helper before asking the
        /// window to close. The next run therefore starts unpaused.
        /// </summary>
        private void Instance_BackupCompletedMessageReceived(object sender, BackupRestoreResult e)
        {
            try
            {
                ProgressPercentage = String.Empty;
                ProgressValue = Double.NaN; //NaN => Not a number
                ProgressQuota = String.Empty;
                FilePath = String.Empty;
                BandwidthPercentValue = String.Empty;
                CompletedFiles = String.Empty;
                RemainingFiles = String.Empty;
                // StopBackupTimer halts only the redraw; the stopwatch keeps its reading here,
                // whereas ResetTimer would zero it.
                StopBackupTimer();
                StopTimer();

                IsBackupPaused = false;
                BackupRestoreBkp = string.Empty;
                TrayViewModelService.Instance.SchedulerHelper.AddToIniParams("PauseStatus", "0");

                if (CloseAppEvent != null)
                    CloseAppEvent();
            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in Instance_BackupCompletedMessageReceived: " + ex.Message);
            }
        }

        /// <summary>
        /// Stops only the elapsed redraw timer. The stopwatch and StartMillisecond are left as they
        /// are.
        /// </summary>
        public void StopBackupTimer()
        {
            try
            {
                backupElapsed_Timer.Stop();
            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in ShowProgressViewModel.StopBackupTimer : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Stops only the placeholder progress timer; EnableDisableTimer(false) has the same
        /// effect.
        /// </summary>
        public void StopTimer()
        {
            try
            {
                timer_BkpProgress.Stop();
            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in ShowProgressViewModel.StopTimer : " + ex.Message.ToString());
            }
        }

        private void Instance_CloseTrayProgressReceivedEvent()
        {
            try
            {
                if (CloseAppEvent != null)
                    CloseAppEvent();
            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in Instance_CloseTrayProgressReceivedEvent: " + ex.Message);
            }
        }

        /// <summary>
        /// Saves the slider value and updates its "%" text. With AUTOPAUSECHECK "1" (after
        /// trimming), the value goes to AUTOPAUSE/BANDWIDTHPAUSE; otherwise it goes to BANDWIDTH in
        /// the main section. Slider 40 with auto pause on writes "40" to BANDWIDTHPAUSE and shows
        /// "40%". DragDeltaCommandExecute and PerformOP use the same logic.
        /// </summary>
        private void SliderScrollCommandExecute(object o)
        {
            string IsAutoPauseOn = "";
            try
            {
                BandwidthPercentValue = SliderBandwidthValue.ToString() + "%";
                //Check autopause enabled or not
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "AUTOPAUSECHECK", ref IsAutoPauseOn);
                //Autopause is enabled
                if (IsAutoPauseOn.Trim() == "1")
                {
                    //Throttle bandwidth during user's active period in auto pause
                    ObjUtil.WriteUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, "AUTOPAUSE", "BANDWIDTHPAUSE", SliderBandwidthValue.ToString());
                }
                else
                {
                    ObjUtil.WriteUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "BANDWIDTH", SliderBandwidthValue.ToString());
                }
            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in SliderScrollCommandExecute: " + ex.Message);
            }
        }

        /// <summary>
        /// Loads the bandwidth slider from the profile rather than from a message. If Int16.Parse
        /// fails, the exception is caught and logged and the slider keeps its old value.
        /// </summary>
        internal void SetWindowVisibility()
        {
            string ResValue = "";
            try
            {
                string IsAutoPauseOn = string.Empty;
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "AUTOPAUSECHECK", ref IsAutoPauseOn);

                // With auto pause on, the slider is loaded from the saved auto pause bandwidth and
                // the auto pause state is refreshed.
                if (IsAutoPauseOn == "1")
                {
                    ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, "AUTOPAUSE", "BANDWIDTHPAUSE", ref ResValue);
                    if (ResValue != "")
                        SliderBandwidthValue = Int16.Parse(Util.ConvertToType("int16", ResValue));
                    // Recomputes AutoPauseBtnVisibility and writes the loaded value back through
                    // PerformOP, so the stored value and the display agree.
                    SliderValueChangedCommandExecute(null);
                }
                else
                {
                    ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "BANDWIDTH", ref ResValue);
                    if (ResValue != "")
                    {
                        BandwidthPercentValue = ResValue + "%";
                        SliderBandwidthValue = Int16.Parse(Util.ConvertToType("int16", ResValue));
                    }
                    else
                    {
                        // With no stored bandwidth, the slider defaults to the full 100.
                        BandwidthPercentValue = "100%";
                        SliderBandwidthValue = 100;
                    }
                }
            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in ShowProgressViewModel.SetWindowVisibility" + ex.Message);
            }
        }
        /// <summary>
        /// Same save path as SliderScrollCommandExecute, run while the slider thumb is dragged, so
        /// the stored value follows the thumb.
        /// </summary>
        private void DragDeltaCommandExecute(object o)
        {
            string IsAutoPauseOn = "";
            try
            {
                BandwidthPercentValue = SliderBandwidthValue.ToString() + "%";
                //Check autopause enabled or not
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "AUTOPAUSECHECK", ref IsAutoPauseOn);
                //Autopause is enabled
                if (IsAutoPauseOn.Trim() == "1")
                {
                    //Throttle bandwidth during user's active period in auto pause
                    ObjUtil.WriteUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, "AUTOPAUSE", "BANDWIDTHPAUSE", SliderBandwidthValue.ToString());
                }
                else
                {
                    ObjUtil.WriteUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "BANDWIDTH", SliderBandwidthValue.ToString());
                }
            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in ShowProgressViewModel.DragDeltaCommandExecute" + ex.Message);
            }
        }

        /// <summary>
        /// Decides whether the auto-pause button shows, then saves the slider through PerformOP. If
        /// either auto-pause value is empty or not numeric, int.Parse throws, the catch logs it,
        /// and PerformOP does not run.
        /// </summary>
        private void SliderValueChangedCommandExecute(object o)
        {
            string CheckIsAutoPauseOn = "";
            string IsBandWidthPause = "";
            string IsPCNotinUse = "";
         
            try
            {
                ObjUtil.Write_TrayTrace("SliderValueChangedCommandExecute call");
                //Check autopause enabled or not
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "AUTOPAUSECHECK", ref CheckIsAutoPauseOn);
                //Autopsuse is enabled
                if (CheckIsAutoPauseOn == "1")
                {
                    //Set the auto pause throttle slider to current level
                    ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, "AUTOPAUSE", "PCNOTINUSE", ref IsPCNotinUse);
                    ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, "AUTOPAUSE", "BANDWIDTHPAUSE", ref IsBandWidthPause);
                    var banpw = int.Parse(IsBandWidthPause);
                    var pcnotinuse = int.Parse(IsPCNotinUse);
                    // Hidden only when both auto-pause values are above 90: 95 and 100 hide it,
                    // while 95 and 80 show it.
                    if (banpw > 90 && pcnotinuse > 90)
                    {
                        AutoPauseBtnVisibility = false;
                    }
                    else
                    {
                        AutoPauseBtnVisibility = true;
                    }
                }
                else
                {
                    AutoPauseBtnVisibility = false;
                }

                PerformOP();
            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in ShowProgressViewModel.SliderValueChangedCommandExecute" + ex.Message);
            }
        }

        /// <summary>
        /// Has no try/catch of its own. Its caller in this class, SliderValueChangedCommandExecute,
        /// catches any exception from the profile read or write.
        /// </summary>
        private void PerformOP()
        {
            string IsAutoPauseOn = "";
            
            BandwidthPercentValue = SliderBandwidthValue.ToString() + "%";
            //Check autopause enabled or not
            ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "AUTOPAUSECHECK", ref IsAutoPauseOn);
            if (IsAutoPauseOn.Trim() == "1")
            {             
                ObjUtil.WriteUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, "AUTOPAUSE", "BANDWIDTHPAUSE", SliderBandwidthValue.ToString());                
            }
            else
            {
                ObjUtil.WriteUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "BANDWIDTH", SliderBandwidthValue.ToString());
            }
        }

        /// <summary>
        /// Loads the localized help text into HelpTooltip.
        /// </summary>
        private void HelpCommandExecute(object o)
        {
            try
            {
                HelpTooltip = AppResource.ToolTips.GetLocalizationString("TT_REGULATEBANDWIDTH");
                Thread.Sleep(10);
            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in ShowProgressViewModel.HelpCommandExecute" + ex.Message);
            }
        }

        private void AutoPauseCommandExecute(object o)
        {
            try
            {
                AutoPauseTooltip = AppResource.ToolTips.GetLocalizationString("TT_AUTOPAUSE");
                Thread.Sleep(10);
            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in ShowProgressViewModel.AutoPauseCommandExecute" + ex.Message);
            }
        }

        /// <summary>
        /// Only closes the window. It writes no profile keys and sends no message, so the running
        /// operation is not stopped or paused.
        /// </summary>
        private void CancelCommandExecute(object o)
        {
            try
            {
                if (CloseAppEvent != null)
                    CloseAppEvent();
                
            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in ShowProgressViewModel.CancelCommandExecute" + ex.Message);
            }

        }

        /// <summary>
        /// A stop command from the server is handled as a resume. The stopwatch restarts and the
        /// pause tooltip comes back.
        /// </summary>
        private void Instance_StopCommandReceived()
        {
            try
            {
                SetRestPauseStatus(false);
            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in ShowProgressViewModel.Instance_StopCommandReceived" + ex.Message);
            }

        }

        /// <summary>
        /// The event flag maps directly to the paused state: true pauses the display and false
        /// resumes it. Nothing is written or sent back.
        /// </summary>
        private void Instance_PauseCommandReceived(object sender, bool e)
        {
            try
            {
                if (!e)
                {
                    SetRestPauseStatus(false);
                }
                else
                {
                    SetRestPauseStatus(true);
                }
            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in ShowProgressViewModel.Instance_PauseCommandReceived" + ex.Message);
            }

        }

        /// <summary>
        /// Order: ServiceStopped is set before anything else, so progress messages that arrive
        /// during shutdown only close the window.
        /// </summary>
        private void Instance_CloseAppEvent()
        {
            try
            {
                ServiceStopped = true;
                ResetTimer();
                if (CloseAppEvent != null)
                    CloseAppEvent();
                EnableDisableTimer(false);
                
            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in ShowProgressViewModel.Instance_CloseAppEvent" + ex.Message);
            }

        }

        /// <summary>
        /// Same steps as Instance_CloseAppEvent, except that the window is told to close before the
        /// timers are reset.
        /// </summary>
        private void Instance_ServerStopped(object sender, EventArgs e)
        {
            try
            {
                ServiceStopped = true;
                if (CloseAppEvent != null)
                    CloseAppEvent();
                ResetTimer();
                EnableDisableTimer(false);
            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in ShowProgressViewModel.Instance_ServerStopped" + ex.Message);
            }

        }

        /// <summary>
        /// Placeholder progress that climbs by 1 per tick and wraps. At 100 both the value and the
        /// counter go back to 0, then the increment makes it 1, so one cycle lasts about 100
        /// seconds.
        /// </summary>
        private void Timer_BkpProgress_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                if (ProgressValue >= 100)
                {
                    ProgressValue = 0;
                    BACKUP_DUMMY_PROGRESS = 0;                    
                }
                BACKUP_DUMMY_PROGRESS += 1;              
                ProgressValue = (int)BACKUP_DUMMY_PROGRESS;

            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in ShowProgressViewModel.Timer_BkpProgress_Elapsed: " + ex.Message);
            }
        }

        /// <summary>
        /// Static counter behind the placeholder progress, shared by every instance.
        /// UpdateProgressBar zeroes it when real progress takes over.
        /// </summary>
        static double BACKUP_DUMMY_PROGRESS = 0;
        /// <summary>
        /// Chooses the restore or backup word by checking whether the lower-cased title contains
        /// the localized restore word, then puts that word into the TT_STOPSCHBACKUP template
        /// through Util.GetMsg.
        /// </summary>
        internal void SetStopButtonToolTip()
        {
            try
            {
                string operationName = string.Empty;
                // The title is lower-cased but the localized word is not, so a match needs the
                // localized word to be in lower case.
                if (BackupRestoreBkp.ToLowerInvariant().Contains(LocalizationUtility.GetLocalizationString("MSG_OPTIT_REST")))
                {
                    operationName = LocalizationUtility.GetLocalizationString("MSG_OPTIT_REST");
                }
                else
                {
                    operationName = LocalizationUtility.GetLocalizationString("MSG_OPTIT_BKP");
                }
                StopBtnTooltip = Util.GetMsg(AppResource.ToolTips.GetLocalizationString("TT_STOPSCHBACKUP"), operationName);
            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in ShowProgressViewModel.SetStopButtonToolTip: " + ex.Message);
            }
        }

        /// <summary>
        /// Central handler for progress messages. It checks the shutdown state, splits and parses
        /// the message, and then picks exactly one display path. An exception in the split or
        /// number parsing is logged by the outer catch; an exception in the later display logic is
        /// logged by the inner catch.
        /// </summary>
        private void Instance_BackupProgressResponseReceived(object sender, ProgressResponse e)
        {
            try
            {
                ProgressResponse backupRes = e as ProgressResponse;
                // After a server or service stop, each late message only closes the window again
                // and turns off the placeholder timer.
                if (ServiceStopped)
                {
                    if (CloseAppEvent != null)
                        CloseAppEvent();
                    EnableDisableTimer(false);
                    return;
                }

                SchedulerTrayHelper schHelper = TrayViewModelService.Instance.SchedulerHelper;
                // Contents is expected to look like "<number>::<payload>". For "1::<xml>", optype
                // becomes 1 and strData the XML. Without a "::" separator, index 1 is out of range
                // and the outer catch logs it; any parts after the second are ignored.
                string[] strDataArray = ((TCPMessage)backupRes).Contents.Split(new string[] { "::" }, StringSplitOptions.None);
                optype = Int16.Parse(strDataArray[0]);
                strData = strDataArray[1];
                Parser fparser = new Parser();
                AttributeDetails fAttributes = new AttributeDetails();
                string opname = string.Empty;

                // Messages typed as interactive Backup or Restore only set InteractiveRunning to
                // "1" and change nothing on screen. optype and strData have already been
                // overwritten by then.
                if (backupRes.OpType == OpType.Backup || backupRes.OpType == OpType.Restore)
                {
                    schHelper.AddToIniParams("InteractiveRunning", "1");
                    return;
                }

                try
                {
                    //This is to avoid disconnected "stop" messages reaching UI updates
                    if (!bCallfromThread)
                    {
                        // The payload is parsed before the "stop" test, so a bare "stop" payload
                        // also goes through XMLParser first.
                        fparser.XMLParser(strData, ref fAttributes, optype);
                        // A new, non-empty user name is added only in two cases: when the message
                        // has a ClientID, the name matches this profile's user and the GUI process
                        // is not running; or when the message has no ClientID at all.
                        if (!UserList.Contains(fAttributes.fUserName) && !string.IsNullOrEmpty(fAttributes.fUserName))
                        {
                            if (!string.IsNullOrEmpty(backupRes.ClientID) && fAttributes.fUserName == sUserName && !Util.IsExeRunning(BRIVEDOR_GUI_EXE_NAME, false))
                            {
                                UserList.Add(fAttributes.fUserName);
                            }
                            else if (string.IsNullOrEmpty(backupRes.ClientID))
                            {
                                UserList.Add(fAttributes.fUserName);
                            }
                        }
                        if (UserList.Count == 1)
                        {
                            displayusername = UserList[0];
                        }

                        // Only these operation numbers update the progress display, and 15 updates
                        // only the bandwidth. 16 and 18 leave opname empty unless the description
                        // check below sets it.
                        if (optype == 1 || optype == 2 || optype == 5 || optype == 23 || optype == 16 || optype == 18)
                        {
                            IsLocalScheduleBackup = false;
                            if (optype == 1)
                            {
                                opname = "Backup";
                            }
                            if (optype == 2)
                            {
                                opname = "Restore";
                            }
                            if (optype == 5)
                            {
                                opname = "Local Backup";
                                IsLocalScheduleBackup = true;
                            }
                            if (optype == 23)
                                opname = "Express backup";
                            // A description containing "Disk image" or MSG_ADV_SQL_BKPPROG labels
                            // the operation "Local Backup" whatever its number.
                            if (fAttributes.fDesc.Contains("Disk image") || fAttributes.fDesc.Contains("MSG_ADV_SQL_BKPPROG"))
                                opname = "Local Backup";

                            // Control visibility and the title are set before the "stop" check, so
                            // they change even for a message that then closes the window.
                            SetConstrolsVisibility(opname, fAttributes, optype);
                            SetTitleForBackups(fAttributes, optype);

                            // A "stop" payload, in any letter case, ends the run: SCHJOBSTARTED
                            // goes to "0", the window closes, timers reset, progress goes to 0 and
                            // the pause state is cleared.
                            if (strData.ToLowerInvariant().Equals("stop"))
                            {
                                schHelper.IniParams["SCHJOBSTARTED"] = "0";
                                if (CloseAppEvent != null)
                                    CloseAppEvent();
                                ResetTimer();
                                SetProgressBarValue(0);
                                SetRestPauseStatus(false);
                                fAttributes.fBkupstart = string.Empty;
                                return;
                            }
                            //Added since username may not be changed, in case of continous first run backup
                            //Since first run backup will be visible while UND is in progress.
                            if (!string.IsNullOrEmpty(fAttributes.fUserName))
                            {
                                // A name in the message replaces the shown user; with no name, the
                                // current UserName stays but is formatted again.
                                UserName = fAttributes.fUserName;
                            }
                            FormattedUsername = GetFormattedUserName(UserName);
                            // Marks a scheduled job as running for whatever reads the scheduler
                            // helper's parameters.
                            schHelper.IniParams["SCHJOBSTARTED"] = "1";

                            // fBkupstart "0" with a file name means file-level transfer progress.
                            // The detail rows are shown and UpdateProgressBar fills them in.
                            if (fAttributes.fBkupstart == "0" && !(string.IsNullOrEmpty(fAttributes.fName)))
                            {
                                SetResetBkpProgressctl(true);
                                UpdateProgressBar(fAttributes, optype);
                            }
                            else if (!(string.IsNullOrEmpty(fAttributes.fDesc)))
                            {
                                // The description markers for image, database and server-type
                                // runs. They get full progress, but without the pause button or
                                // the size quota line.
                                if (fAttributes.fDesc.Contains("Disk image") || fAttributes.fDesc.Contains("SQLProgress") || fAttributes.fDesc.Contains("Office365 backup") || fAttributes.fDesc.Contains("System image") || fAttributes.fDesc.Contains("VMware") || fAttributes.fDesc.Contains("HyperVProgress") || fAttributes.fDesc.Contains("ExchangeBkpProgress") || fAttributes.fDesc.Contains("SystemStateBkpProgress") || fAttributes.fDesc.Contains("BrickLevelBkpProgress"))
                                {
                                    SetResetBkpProgressctl(true);
                                    PauseResumeBtnVisibility = false;
                                    ProgressQuotaVisibility = false;
                                    UpdateProgressBar(fAttributes, optype);
                                }
                                else if ((!fAttributes.fBackUpsetName.Contains("IDDiskImageBkset")) || fAttributes.fBackUpsetName.Contains("IDSystemImageBkset") || fAttributes.fBackUpsetName.Contains("IDSQLServerBkset"))
                                {
                                    // For set names outside the disk-image case, a description
                                    // containing "Disk Image" or MSG_ADV_SQL_BKPPROG turns the
                                    // placeholder off before hiding the detail rows. Any other
                                    // description is shown as a status line.
                                    if (fAttributes.fDesc.Contains("Disk Image") || fAttributes.fDesc.Contains("MSG_ADV_SQL_BKPPROG"))
                                    {
                                        EnableDisableTimer(false);
                                        SetResetBkpProgressctl(false);
                                    }
                                    else
                                    {
                                        // Descriptions may be localization keys: the localized
                                        // text is used when there is one, and the raw description
                                        // otherwise.
                                        string tempBackupLabel = LocalizationUtility.GetLocalizationString(fAttributes.fDesc);
                                        if (string.IsNullOrEmpty(tempBackupLabel))
                                            tempBackupLabel = fAttributes.fDesc;
                                        SetLablebox(tempBackupLabel);
                                        SetResetBkpProgressctl(false);
                                    }
                                }
                                else
                                {
                                    // Disk-image set with a description matching none of the
                                    // markers: the local phase is treated as done and the display
                                    // is held at 50% by Dummy50Progress.
                                    if (optype == 5)
                                    {
                                        SetLablebox("Local backup completed. Encryption is in progress...");
                                    }
                                    else if (optype == 1)
                                    {
                                        SetLablebox("Local backup completed. Cloud backup in progress...");
                                    }
                                    Dummy50Progress(fAttributes);
                                }
                            }
                            else if (fAttributes.fBkupstart == "1")
                            {
                                // fBkupstart "1" shows the name as the final status line and
                                // closes the window.
                                SetLablebox(fAttributes.fName);
                                SetResetBkpProgressctl(false);
                                if (CloseAppEvent != null)
                                    CloseAppEvent();
                            }
                            else
                            {
                                // Hiding the detail rows also turns the placeholder progress on,
                                // through SetResetBkpProgressctl.
                                SetResetBkpProgressctl(false);
                            }
                        }
                        else if (optype == 15 && strData != "")
                        {
                            // Operation 15 carries a bandwidth value that moves the slider;
                            // SetBWValue ignores values of 0 or less.
                            SetBWValue(strData);
                        }
                    }
                    // Yields the handler thread for 1 ms after each message that is not dropped
                    // early.
                    Thread.Sleep(1);
                }
                catch (Exception excep)
                {
                    ObjUtil.Write_TrayTrace("Error in inner catch ShowProgressViewModel.Instance_BackupProgressResponseReceived: " + excep.Message);
                }

            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in outer ShowProgressViewModel.Instance_BackupProgressResponseReceived: " + ex.Message);
            }
        }

        /// <summary>
        /// Sets the generic title only for descriptions that are not image-type. Those descriptions
        /// get their title inside UpdateProgressBar instead.
        /// </summary>
        private void SetTitleForBackups(AttributeDetails attribs, int opType)
        {
            try
            {
                //Set label only when backup is not in progress. Since name is taken from log file.
                if (!attribs.fDesc.Contains("Disk image") && !attribs.fDesc.Contains("System image") && !attribs.fDesc.Contains("VMware") && !attribs.fDesc.Contains("HyperVProgress") && !attribs.fDesc.Contains("Office365 backup") && !attribs.fDesc.Contains("ExchangeBkpProgress") && !attribs.fDesc.Contains("SystemStateBkpProgress") && !attribs.fDesc.Contains("BrickLevelBkpProgress") && !attribs.fDesc.Contains("SQLProgress"))
                {
                    BackupRestoreBkp = SetBackupProgressTitle();
                }
            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in ShowProgressViewModel.SetTitleForNormalBackups: " + ex.Message);
            }
        }

        /// <summary>
        /// Moves the slider to a value received from the service. The slider is set first because
        /// its setter writes the bare number, and the second line adds "%": "60" ends as 60 and
        /// "60%".
        /// </summary>
        public void SetBWValue(string nValue)
        {
            try
            {
                int iSlidrVal = Convert.ToInt32(Util.ConvertToType("int32", nValue));
                // Zero, negative and unconvertible values (which the catch logs) leave the slider
                // unchanged.
                if (iSlidrVal <= 0)
                {
                    return;
                }
                SliderBandwidthValue = iSlidrVal;
                BandwidthPercentValue = iSlidrVal.ToString() + "%";
            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in ShowProgressViewModel.SetBWValue: " + ex.Message);
            }
        }

        /// <summary>
        /// Holds the display at a fixed 50% for the phase after the local part of a run. On the
        /// first call with an elapsed time, the elapsed clock starts from the reported time plus
        /// any offline time stored for the user.
        /// </summary>
        public void Dummy50Progress(AttributeDetails outAttrib)
        {
            uiContext = System.Threading.SynchronizationContext.Current;
            try
            {
                ObjUtil.Write_TrayTrace("Dummy50Progress call:");
                // The elapsed clock starts only when an elapsed time is present, the timer is not
                // already running and the run is not paused.
                if (!string.IsNullOrEmpty(outAttrib.fTotelapse) && (backupElapsed_Timer.Enabled == false && bPauseBkp == false))
                {
                    //Start the backup timer here
                    long timeInMillisec = 0;
                    long additionalTimeInmillisec = 0;
                    if (!string.IsNullOrEmpty(outAttrib.fTotelapse))
                    {
                        // Expects "H:M:S". With fewer than three parts, the index throws and the
                        // catch skips every display update below.
                        var splittedLastTime = outAttrib.fTotelapse.Split(':');
                        timeInMillisec = (long.Parse(splittedLastTime[0]) * 3600000) + (long.Parse(splittedLastTime[1]) * 60000) + (long.Parse(splittedLastTime[2]) * 1000);
                    }

                    string localelapsedtime = "";
                    // Elapsed time stored per user under DISKIMAGETIMEELAPSED is added to the
                    // reported time. "00:10:00" plus "00:05:30" gives 600000 + 330000 = 930000 ms,
                    // so the display starts at 00:15:30.
                    ObjUtil.ReadUserServerProfile(outAttrib.fUserName, "DISKIMAGETIMEELAPSED", ref localelapsedtime);
                    if (!string.IsNullOrEmpty(localelapsedtime))
                    {
                        var offlineElapsedTime = localelapsedtime.Split(':');
                        additionalTimeInmillisec = (long.Parse(offlineElapsedTime[0]) * 3600000) + (long.Parse(offlineElapsedTime[1]) * 60000) + (long.Parse(offlineElapsedTime[2]) * 1000);
                    }

                    StartMillisecond = timeInMillisec + additionalTimeInmillisec;
                    backupElapsed_Timer.Start();
                    backupElapsed_Stopwatch.Reset();
                    backupElapsed_Stopwatch.Start();
                }
                // The fixed display: 50% and the elapsed time are shown, while the estimate and
                // the file counts are hidden.
                ProgressValue = 50;
                BackupRestoreBkp = SetBackupProgressTitle();
                IsProgressPercentageVisible = true;
                ProgressPercentage = "50%";
                EstimatedTimeVisibility = false;
                PauseResumeBtnVisibility = true;
                CompletedFileVisibility = false;
                RemainingFileVisibility = false;
                TimeElapsedVisibility = true;
                BandWidthUsageVisibility = true;

                // Turns the placeholder off so it does not overwrite the fixed 50%.
                timer_BkpProgress.Enabled = false;
            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in ShowProgressViewModel.Dummy50Progress: " + ex.Message);
            }
        }

        public void EnableDisableTimer(bool bEnable)
        {
            try
            {
                timer_BkpProgress.Enabled = bEnable;
            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in ShowProgressViewModel.EnableDisableTimer: " + ex.Message);
                // After a failure the placeholder timer is forced off rather than left in an
                // unknown state.
                timer_BkpProgress.Enabled = false;
            }
        }

        /// <summary>
        /// Status text goes through FilePath, so a status message replaces the current file label.
        /// </summary>
        public void SetLablebox(string strLableText)
        {
            try
            {
                FilePath = strLableText;
            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in ShowProgressViewModel.SetLablebox: " + ex.Message);
                BackupRestoreBkp = String.Empty;
            }
        }

        /// <summary>
        /// Applies one progress message. It loads the bandwidth slider, starts the elapsed clock
        /// once, stops the placeholder, works out the percentage, counts, quota and file label
        /// (image-type runs are split into two halves), then refreshes the user name. Any parse
        /// failure is logged and the remaining updates are skipped.
        /// </summary>
        public void UpdateProgressBar(AttributeDetails outAttrib, int optType)
        {
            uiContext = System.Threading.SynchronizationContext.Current;
            try
            {
                // Reloads the bandwidth slider from the profile on every progress update.
                SetWindowVisibility();
                // && binds tighter than ||, so the non-empty percentage test applies only to the
                // grouped description markers. A match on a backup-set name alone is enough to
                // take this branch.
                if (outAttrib.fBackUpsetName.Contains("IDSQLServerBkset") || outAttrib.fBackUpsetName.Contains("IDSystemstateBkset") || outAttrib.fBackUpsetName.StartsWith(Constants.ORACLE_BKPSET_NAME) || outAttrib.fBackUpsetName.Contains("IDHyperVBkset") || outAttrib.fBackUpsetName.Contains(AppResource.ResourceDictionary.Resources.GetResource("BackupNowSetName")) || outAttrib.fBackUpsetName.Contains(Constants.EXCH_BRICK_BKPSET) || outAttrib.fBackUpsetName.StartsWith(Constants.EXCH_BKPSET) || outAttrib.fBackUpsetName.StartsWith(Constants.SHP_BKPSET) || outAttrib.fBackUpsetName.Contains(Constants.OFFICE365_BKPSET) || outAttrib.fBackUpsetName.Contains(Constants.VMWARE_BKPSET) || outAttrib.fBackUpsetName.Contains(Constants.SYSTEM_BKPSET) || outAttrib.fBackUpsetName.Contains("IDDiskImageBkset") || outAttrib.fBackUpsetName.Contains("IDSystemImageBkset") || (outAttrib.fDesc.Contains("Disk image") || outAttrib.fDesc.Contains("System image") || outAttrib.fDesc.Contains("VMware") || outAttrib.fDesc.Contains("HyperVProgress") || outAttrib.fDesc.Contains("Office365 backup") || outAttrib.fDesc.Contains("ExchangeBkpProgress") || outAttrib.fDesc.Contains("SystemStateBkpProgress") || outAttrib.fDesc.Contains("BrickLevelBkpProgress") || outAttrib.fDesc.Contains("SQLProgress")) && !string.IsNullOrEmpty(outAttrib.fTotpercentage))
                {
                    if (backupElapsed_Timer.Enabled == false && bPauseBkp == false)
                    {
                        // This branch uses only the reported time, without the stored offline
                        // offset. With no elapsed time reported, StartMillisecond keeps its
                        // previous value.
                        if (!string.IsNullOrEmpty(outAttrib.fTotelapse))
                        {
                            var splittedLastTime = outAttrib.fTotelapse.Split(':');
                            long timeInMillisec = 0;
                            timeInMillisec = (long.Parse(splittedLastTime[0]) * 3600000) + (long.Parse(splittedLastTime[1]) * 60000) + (long.Parse(splittedLastTime[2]) * 1000);
                            StartMillisecond = timeInMillisec;
                        }
                        backupElapsed_Timer.Start();
                        backupElapsed_Stopwatch.Reset();
                        backupElapsed_Stopwatch.Start();
                    }
                }
                else if ((!string.IsNullOrEmpty(outAttrib.fTotelapse)) || (outAttrib.fDesc == "MSG_PREP_FILE_LIST"))
                {
                    // Same start rule as above, but it also fires for the "preparing file list"
                    // step and adds the per-user offline time.
                    if (backupElapsed_Timer.Enabled == false && bPauseBkp == false)
                    {
                        long timeInMillisec = 0;
                        long additionalTimeInmillisec = 0;
                        if (!string.IsNullOrEmpty(outAttrib.fTotelapse))
                        {
                            var splittedLastTime = outAttrib.fTotelapse.Split(':');
                            timeInMillisec = (long.Parse(splittedLastTime[0]) * 3600000) + (long.Parse(splittedLastTime[1]) * 60000) + (long.Parse(splittedLastTime[2]) * 1000);
                        }

                        string localelapsedtime = "";
                        ObjUtil.ReadUserServerProfile(outAttrib.fUserName, "DISKIMAGETIMEELAPSED", ref localelapsedtime);
                        if (!string.IsNullOrEmpty(localelapsedtime))
                        {
                            var offlineElapsedTime = localelapsedtime.Split(':');
                            additionalTimeInmillisec = (long.Parse(offlineElapsedTime[0]) * 3600000) + (long.Parse(offlineElapsedTime[1]) * 60000) + (long.Parse(offlineElapsedTime[2]) * 1000);
                        }

                        StartMillisecond = timeInMillisec + additionalTimeInmillisec;
                        backupElapsed_Timer.Start();
                        backupElapsed_Stopwatch.Reset();
                        backupElapsed_Stopwatch.Start();
                    }
                }
                // Real progress replaces the placeholder: its timer stops and both the bar and the
                // static counter go back to 0.
                if (timer_BkpProgress.Enabled)
                {
                    ProgressValue = 0;
                    timer_BkpProgress.Enabled = false;
                    BACKUP_DUMMY_PROGRESS = 0;
                }
                bool IsDeviceToLocalBackup = false;
                string lprogress = "";
                if (outAttrib.fTotpercentage != "")
                {

                    // For image descriptions, the clock may start here if neither earlier branch
                    // started it, and the percentage is halved when the run has a local phase.
                    if (outAttrib.fDesc.Contains("Disk image"))
                    {
                        if (backupElapsed_Timer.Enabled == false && bPauseBkp == false)
                        {
                            long timeInMillisec = 0;
                            long additionalTimeInmillisec = 0;
                            if (!string.IsNullOrEmpty(outAttrib.fTotelapse))
                            {
                                var splittedLastTime = outAttrib.fTotelapse.Split(':');
                                timeInMillisec = (long.Parse(splittedLastTime[0]) * 3600000) + (long.Parse(splittedLastTime[1]) * 60000) + (long.Parse(splittedLastTime[2]) * 1000);
                            }

                            string localelapsedtime = "";
                            ObjUtil.ReadUserServerProfile(outAttrib.fUserName, "DISKIMAGETIMEELAPSED", ref localelapsedtime);
                            if (!string.IsNullOrEmpty(localelapsedtime))
                            {
                                var offlineElapsedTime = localelapsedtime.Split(':');
                                additionalTimeInmillisec = (long.Parse(offlineElapsedTime[0]) * 3600000) + (long.Parse(offlineElapsedTime[1]) * 60000) + (long.Parse(offlineElapsedTime[2]) * 1000);
                            }

                            StartMillisecond = timeInMillisec + additionalTimeInmillisec;
                            ObjUtil.Write_TrayTrace("outAttrib.fTotelapse = " + outAttrib.fTotelapse);
                            ObjUtil.Write_TrayTrace("localelapsedtime = " + localelapsedtime);
                            backupElapsed_Timer.Start();
                            backupElapsed_Stopwatch.Reset();
                            backupElapsed_Stopwatch.Start();
                        }

                        string localbackuppath = string.Empty;
                        ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "DiskImageCurrBackupSetName", ref localbackuppath);
                        // A set name ending in "[local]" halves the percentage only when its local
                        // encryption key is "1". A set name without that tag is always halved. For
                        // 80%, halving gives "40".
                        if (localbackuppath.Trim().ToLowerInvariant().EndsWith("[local]"))
                        {
                            string localbkp = string.Empty, tempstring;
                            // The system-image local set reads DiskImageHDDLocalEnc; every other
                            // local set reads DiskImageLocalEnc.
                            tempstring = localbackuppath.Trim().ToLower() == "IDSystemImageBkset[Local]".ToLower() ? "DiskImageHDDLocalEnc" : "DiskImageLocalEnc";
                            ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, tempstring, ref localbkp);
                            if (localbkp.Trim() == "1")
                            {
                                IsDeviceToLocalBackup = true;
                            }
                            else
                            {
                                IsDeviceToLocalBackup = false;
                            }
                        }
                        else
                        {
                            IsDeviceToLocalBackup = true;
                        }
                        if (IsDeviceToLocalBackup)
                        {
                            lprogress = (int.Parse(outAttrib.fTotpercentage) / 2).ToString();
                        }
                        else
                        {
                            lprogress = outAttrib.fTotpercentage;
                        }
                    }
                    else if (outAttrib.fDesc.Contains("SQLProgress") && outAttrib.fDesc.Contains("SQLProgress"))
                    {
                        // Same halving rule for database runs, using SQLCurrBackupSetName and
                        // SQLServerLocalEnc. 70% with the key at "1" shows 35.
                        string localbackupSQLpath = string.Empty;
                        ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "SQLCurrBackupSetName", ref localbackupSQLpath);
                        if (localbackupSQLpath.Trim().ToLowerInvariant().EndsWith("[local]"))
                        {
                            string localbkpSQL = string.Empty, tempstring = string.Empty;
                            tempstring = "SQLServerLocalEnc";
                            ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, tempstring, ref localbkpSQL);
                            if (localbkpSQL.Trim() == "1")
                            {
                                IsDeviceToLocalBackup = true;
                            }
                            else
                            {
                                IsDeviceToLocalBackup = false;
                            }
                        }
                        else
                        {
                            IsDeviceToLocalBackup = true;
                        }
                        if (IsDeviceToLocalBackup)
                        {
                            lprogress = (int.Parse(outAttrib.fTotpercentage) / 2).ToString();
                        }
                        else
                        {
                            lprogress = outAttrib.fTotpercentage;
                        }
                        // The halved or raw percentage is applied to the bar here.
                        ProgressValue = (int)System.Convert.ToDouble(lprogress);
                    }
                }
                // Label is the file name, four spaces and the formatted size in brackets. A
                // non-numeric size makes long.Parse throw, which ends the update.
                string temp_FilePath = outAttrib.fName + "    [" + Util.FormatSize(long.Parse(Util.ConvertToType("int64", outAttrib.fSize))) + "]";
                if (outAttrib.fTotpercentage != "")
                {
                    IsProgressPercentageVisible = true;
                }
                else
                {
                    IsProgressPercentageVisible = false;
                }

                // Hours come from TotalHours, so they can go past 23: 90061000 ms is 25 h 1 min 1
                // s and shows "25:01:01". D2 pads shorter values, so 5 hours shows as "05".
                TimeSpan varTime = TimeSpan.FromMilliseconds(StartMillisecond + backupElapsed_Stopwatch.ElapsedMilliseconds);
                string fractionalSecs = string.Format("{0:D2}:{1:D2}:{2:D2}", Convert.ToInt32(Math.Floor(varTime.TotalHours)), varTime.Minutes, varTime.Seconds);
                EstimatedTimeLeft = outAttrib.fTotleft;
                ElapsedTime = fractionalSecs;                
                // Image and server descriptions show counts from the DiskImage fields and, except
                // for system state, a halved percentage.
                if (outAttrib.fDesc.Contains("Disk image") || outAttrib.fDesc.Contains("System image") || outAttrib.fDesc.Contains("VMware") || outAttrib.fDesc.Contains("HyperVProgress") || outAttrib.fDesc.Contains("Office365 backup") || outAttrib.fDesc.Contains("ExchangeBkpProgress") || outAttrib.fDesc.Contains("SystemStateBkpProgress") || outAttrib.fDesc.Contains("BrickLevelBkpProgress") || outAttrib.fDesc.Contains("SQLProgress"))
                {
                    ObjUtil.Write_TrayTrace("initial 50% progress");
                    // The conditional binds looser than +. Text with a colon keeps only the part
                    // after the first colon and gets no size, while text without one gets the size
                    // appended. "Files:12" gives "12", and "12" with size "3 MB" gives "12 (3
                    // MB)".
                    CompletedFiles = outAttrib.DiskImageCompFiles.Split(':').Length > 1 ? outAttrib.DiskImageCompFiles.Split(':')[1] : outAttrib.DiskImageCompFiles + (string.IsNullOrEmpty(outAttrib.FileCompletedSize) ? "" : " (" + outAttrib.FileCompletedSize + ")");
                    ObjUtil.Write_TrayTrace("outAttrib.DiskImageCompFiles  = " + outAttrib.DiskImageCompFiles);
                    ObjUtil.Write_TrayTrace("FileCompletedSize = " + outAttrib.FileCompletedSize);
                    ObjUtil.Write_TrayTrace("CompletedFiles = " + CompletedFiles);

                    // System state shows no percentage or remaining count; the estimate reads
                    // "Calculating..." and the bar is at 0.
                    if (outAttrib.fDesc.Contains("SystemStateBkpProgress"))
                    {
                        BackupRestoreBkp = SetBackupProgressTitle();
                        RemainingFiles = "";
                        EstimatedTimeLeft = "Calculating...";
                        ProgressValue = 0;
                        ProgressPercentage = "";
                    }
                    else
                    {
                        RemainingFiles = outAttrib.DiskImageRemFiles.Split(':').Length > 1 ? outAttrib.DiskImageRemFiles.Split(':')[1] : outAttrib.DiskImageRemFiles + (string.IsNullOrEmpty(outAttrib.FileRemainingSize) ? "" : " (" + outAttrib.FileRemainingSize + ")");

                        if (outAttrib.fDesc.Contains("Disk image"))
                        {
                            BackupRestoreBkp = SetBackupProgressTitle();
                        }
                        else if (outAttrib.fDesc.Contains("System image"))
                        {
                            BackupRestoreBkp = SetBackupProgressTitle();
                        }
                        else if (outAttrib.fDesc.Contains("VMware"))
                        {
                            BackupRestoreBkp = SetBackupProgressTitle();
                        }
                        else if (outAttrib.fDesc.Contains("HyperVProgress"))
                        {
                            BackupRestoreBkp = SetBackupProgressTitle();
                        }
                        else if (outAttrib.fDesc.Contains("Office365 backup"))
                        {
                            BackupRestoreBkp = SetBackupProgressTitle();
                        }
                        else if (outAttrib.fDesc.Contains("ExchangeBkpProgress"))
                        {
                            BackupRestoreBkp = SetBackupProgressTitle();
                        }
                        else if (outAttrib.fDesc.Contains("BrickLevelBkpProgress"))
                        {
                            BackupRestoreBkp = SetBackupProgressTitle();
                        }
                        else if (outAttrib.fDesc.Contains("SQLProgress"))
                        {
                            BackupRestoreBkp = SetBackupProgressTitle();
                        }
                        else
                        {
                            BackupRestoreBkp = SetBackupProgressTitle();
                        }
                        // The first half of a two-phase run: 60% reported shows as 30%.
                        UpdateProgressforServerBackup(outAttrib, true);
                    }                    
                }
                else
                {
                    // Server-type sets without an image description are in the second half, which
                    // maps the reported percentage onto 50–100.
                    if (outAttrib.fBackUpsetName.Contains("IDDiskImageBkset") || outAttrib.fBackUpsetName.Contains("IDSystemImageBkset") || outAttrib.fBackUpsetName.Contains("IDSQLServerBkset") || outAttrib.fBackUpsetName.Contains(Constants.EXCH_BRICK_BKPSET) || outAttrib.fBackUpsetName.StartsWith(Constants.EXCH_BKPSET) || outAttrib.fBackUpsetName.StartsWith("IDSystemstateBkset") || outAttrib.fBackUpsetName.Contains(Constants.OFFICE365_BKPSET) || outAttrib.fBackUpsetName.Contains(Constants.VMWARE_BKPSET) || outAttrib.fBackUpsetName.Contains("IDHyperVBkset"))
                    {
                        ObjUtil.Write_TrayTrace("cloud backup started");
                        // The text uses integer division but the bar uses double division. For
                        // 41%, the text shows "70%" (50 + 20) while the bar is at 70.5. An empty
                        // percentage shows 50%.
                        ProgressPercentage = string.IsNullOrEmpty(outAttrib.fTotpercentage) ? "50%" : (50 + (int.Parse(outAttrib.fTotpercentage) / 2)).ToString() + "%";
                        ProgressValue = string.IsNullOrEmpty(outAttrib.fTotpercentage) ? 50 : 50 + (double.Parse(outAttrib.fTotpercentage) / 2);
                    }
                    else
                    {
                        // Plain file backup: the percentage is shown as reported, along with file
                        // counts and sizes.
                        ProgressPercentage = string.IsNullOrEmpty(outAttrib.fTotpercentage) ? "" : outAttrib.fTotpercentage + "%";
                        ProgressValue = string.IsNullOrEmpty(outAttrib.fTotpercentage) ? 0 : double.Parse(outAttrib.fTotpercentage);
                        CompletedFiles = outAttrib.FileBackedupFilesCount.ToString() + (string.IsNullOrEmpty(outAttrib.FileCompletedSize) ? "" : " (" + outAttrib.FileCompletedSize + ")");
                        RemainingFiles = outAttrib.FileRemainingFilesCount.ToString() + (string.IsNullOrEmpty(outAttrib.FileRemainingSize) ? "" : " (" + outAttrib.FileRemainingSize + ")");
                    }
                }

                // Cumulative size is capped at the total, so the quota line never shows more done
                // than the total; 120 against 100 shows 100.
                long tempCumSize = long.Parse(Util.ConvertToType("int64", outAttrib.fCumSize));
                long trfrate = long.Parse(Util.ConvertToType("int64", outAttrib.fTottrfrate));
                if (tempCumSize > trfrate)
                {
                    tempCumSize = trfrate;
                }
                // The transfer rate is added in parentheses only when the message carries one.
                if ((!string.IsNullOrEmpty(outAttrib.fTrfrate)))
                {
                    ProgressQuota = Util.FormatSize(tempCumSize) + LocalizationUtility.GetLocalizationString("MSG_OUTOF") + Util.FormatSize(trfrate) + "       (" + outAttrib.fTrfrate + ")";

                }
                else
                {
                    ProgressQuota = Util.FormatSize(tempCumSize) + LocalizationUtility.GetLocalizationString("MSG_OUTOF") + Util.FormatSize(trfrate);
                }

                // Backups get a full or incremental prefix based on fType, while restores show the
                // bare label. The third test reads the field optype, which the progress handler
                // has set from the same message.
                if (optType.Equals(1) || optType.Equals(5) || optype.Equals(23))
                {
                    FilePath = FormatFileName(temp_FilePath, outAttrib.fType);
                }
                else if (optType.Equals(2))
                {
                    FilePath = temp_FilePath;
                }

                // Image and server descriptions clear the file label, because they report no
                // single current file.
                if (outAttrib.fDesc.Contains("Disk image") || outAttrib.fDesc.Contains("System image") || outAttrib.fDesc.Contains("VMware") || outAttrib.fDesc.Contains("HyperVProgress") || outAttrib.fDesc.Contains("Office365 backup") || outAttrib.fDesc.Contains("ExchangeBkpProgress") || outAttrib.fDesc.Contains("SystemStateBkpProgress") || outAttrib.fDesc.Contains("BrickLevelBkpProgress") || outAttrib.fDesc.Contains("SQLProgress"))
                {
                    FilePath = string.Empty;
                }

                #region Update UserName, Formatted Username
                // Name priority: the name in the message, then the cached profile name (read from
                // the profile first if it is empty).
                if (!string.IsNullOrEmpty(outAttrib.fUserName))
                {
                    UserName = outAttrib.fUserName;
                    FormattedUsername = GetFormattedUserName(UserName);
                }
                else if (string.IsNullOrEmpty(sUserName))
                {
                    ObjUtil.ReadUserProfile(Util.GetAppDataPath() + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "UserName", ref sUserName);
                    UserName = sUserName;
                    FormattedUsername = GetFormattedUserName(UserName);
                }
                else
                {
                    UserName = sUserName;
                    FormattedUsername = GetFormattedUserName(UserName);
                }
                FormattedUsername = GetFormattedUserName(UserName);
                #endregion
            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in ShowProgressViewModel.UpdateProgressBar: " + ex.Message);
            }
        }

        /// <summary>
        /// True for the image and server description markers. The same marker list appears in
        /// several methods here, and the lists must stay in agreement.
        /// </summary>
        private bool ChekBackupType(AttributeDetails outAttrib)
        {
            try
            {
                if (outAttrib.fDesc.Contains("Disk image") || outAttrib.fDesc.Contains("System image") || outAttrib.fDesc.Contains("VMware") || outAttrib.fDesc.Contains("HyperVProgress") || outAttrib.fDesc.Contains("Office365 backup") || outAttrib.fDesc.Contains("ExchangeBkpProgress") || outAttrib.fDesc.Contains("SystemStateBkpProgress") || outAttrib.fDesc.Contains("BrickLevelBkpProgress") || outAttrib.fDesc.Contains("SQLProgress"))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in ShowProgressViewModel.ChekBackupType : " + ex.Message.ToString());
                return false;
            }
        }

        /// <summary>
        /// Returns fixed English titles. SetRestPauseStatus and PauseCommandExecute swap "in
        /// progress" and "paused" inside the title, so both titles must contain those words.
        /// </summary>
        private string SetBackupProgressTitle()
        {
            try
            {
                string progressTitle = string.Empty;

                if (IsBackupPaused)
                {
                    progressTitle = "Scheduled backup is paused";
                }
                else
                {
                    progressTitle = "Scheduled backup is in progress";
                }
                return progressTitle;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Builds a title from a backup-set name. Four fixed set-name patterns return their prefix
        /// straight away. Otherwise a "[local]" or "[express]" tag (any case) picks the prefix,
        /// with "Online" as the default, and the first type name found wins.
        /// "IDSQLServerBkset[Local]" gives "Local MS SQL backup is in progress...". No match
        /// returns the status words with no prefix.
        /// </summary>
        private string FormatBackupProgressTitle(string backupsetName)
        {
            string comm_text = string.Empty;
            if (IsBackupPaused)
            {
                comm_text = "backup is paused...";
            }
            else
            {
                comm_text = "backup is in progress...";
            }

            #region Variables for customer backupsets
            string bkpsetPrefix = String.Empty;
            string driveImageBkpset = "drive image";
            string systemImageBkpset = "system image";
            string machineBkpset = "entire machine";
            string sqlBkpset = "MS SQL";
            string exchBrickLevelBkpset = "Exchange brick-level";
            string oracleBkpset = "Oracle Server";
            string hypervBkpset = "Hyper-V";
            string office365Bkpset = "Microsoft 365";
            string exchBkpset = "Exchange Server";
            string sharepointBkpset = "Sharepoint Server";
            string systemstateBkpset = "System State";
            string vmwareBkpset = "VMware";            
            #endregion

            try
            {
                //if our customer backup set contains with the key words, use backup names as backup set names
                if (backupsetName.Contains("LocalBackupSet_"))
                {
                    // These checks run before the tag checks, so such names never get a type word.
                    bkpsetPrefix = "Local ";
                    return bkpsetPrefix + comm_text;
                }
                if (backupsetName.Contains("ExpressBackupSet_"))
                {
                    bkpsetPrefix = "Express ";
                    return bkpsetPrefix + comm_text;
                }
                if (backupsetName.Contains("MappedDriveBackupSet"))
                {
                    bkpsetPrefix = "Mapped drive ";
                    return bkpsetPrefix + comm_text;
                }
                if (backupsetName.Contains("Default BackupSet_") || backupsetName.Contains(AppResource.ResourceDictionary.Resources.GetResource("BackupNowSetName")))
                {
                    bkpsetPrefix = "Online ";
                    return bkpsetPrefix + comm_text;
                }

                #region Formats common to Windows and Mac
                // The tag only sets the prefix; the type name checks below decide what is
                // returned.
                if (backupsetName.ToLowerInvariant().Contains("[local]"))
                {
                    bkpsetPrefix = "Local ";
                }
                else if (backupsetName.ToLowerInvariant().Contains("[express]"))
                {
                    bkpsetPrefix = "Express ";
                }
                else
                {
                    bkpsetPrefix = "Online ";
                }
                #endregion

                // Checked in order with Contains: a name matching several markers takes the first
                // one listed.
                if (backupsetName.Contains("IDDiskImageBkset"))
                {
                    return bkpsetPrefix + driveImageBkpset + " " + comm_text;
                }
                if (backupsetName.Contains("IDSystemImageBkset"))
                {
                    return bkpsetPrefix + systemImageBkpset + " " + comm_text;
                }
                if (backupsetName.Contains("IDMachineBkset"))
                {
                    return bkpsetPrefix + machineBkpset + " " + comm_text;
                }
                if (backupsetName.Contains("IDSQLServerBkset"))
                {
                    return bkpsetPrefix + sqlBkpset + " " + comm_text;
                }
                if (backupsetName.Contains(Constants.EXCH_BRICK_BKPSET))
                {
                    return bkpsetPrefix + exchBrickLevelBkpset + " " + comm_text;
                }
                if (backupsetName.Contains(Constants.ORACLE_BKPSET_NAME))
                {
                    return bkpsetPrefix + oracleBkpset + " " + comm_text;
                }
                if (backupsetName.Contains(Constants.HYPERV_BKPSET))
                {
                    return bkpsetPrefix + hypervBkpset + " " + comm_text;
                }
                if (backupsetName.Contains(Constants.OFFICE365_BKPSET))
                {
                    return bkpsetPrefix + office365Bkpset + " " + comm_text;
                }
                if (backupsetName.Contains(Constants.EXCH_BKPSET))
                {
                    return bkpsetPrefix + exchBkpset + " " + comm_text;
                }
                if (backupsetName.Contains(Constants.SHP_BKPSET))
                {
                    return bkpsetPrefix + sharepointBkpset + " " + comm_text;
                }
                if (backupsetName.Contains("IDSystemstateBkset"))
                {
                    return bkpsetPrefix + systemstateBkpset + " " + comm_text;
                }
                if (backupsetName.Contains(Constants.VMWARE_BKPSET))
                {
                    return bkpsetPrefix + vmwareBkpset + " " + comm_text;
                }
                return comm_text;
            }
            catch (Exception)
            {
                return comm_text;
            }
        }

        /// <summary>
        /// Writes the percentage to the bar, halved by integer division when showfor50Percent is
        /// set: 75 gives 37 and "37%". An empty or non-numeric percentage throws inside the try and
        /// is only logged.
        /// </summary>
        private void UpdateProgressforServerBackup(AttributeDetails fAttributes, bool showfor50Percent = false)
        {
            try
            {
                ObjUtil.Write_TrayTrace("UpdateProgressforServerBackup call");
                if (showfor50Percent)
                {
                    ProgressPercentage = ((int.Parse(fAttributes.fTotpercentage)) / 2).ToString() + "%";
                    ProgressValue = (int.Parse(fAttributes.fTotpercentage)) / 2;
                }
                else
                {
                    ProgressPercentage = fAttributes.fTotpercentage + "%";
                    ProgressValue = double.Parse(fAttributes.fTotpercentage);
                }
            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in ShowProgressViewModel.UpdateProgressforServerBackup : " + ex.Message.ToString());
            }
        }

        /// <summary>
        /// Finds the first occurrence of an attribute prefix such as fname=" and returns the text
        /// up to the next double quote. For fname=" the value is also XML-unescaped. A missing
        /// prefix, a missing closing quote or an empty value yields "".
        /// </summary>
        private static string GetAttributeValue(string strAttribName, string sTemp_str)
        {
            int iStartPos = 0;
            int iEndPos = 0;
            string sAttribValue = "";

            try
            {
                iStartPos = sTemp_str.IndexOf(strAttribName);
                if (iStartPos >= 0)
                {
                    iStartPos = iStartPos + strAttribName.Length;
                    // The search starts after the prefix, so the quote at the end of the prefix is
                    // not taken as the closing quote.
                    iEndPos = sTemp_str.IndexOf("\"", iStartPos);
                    if (iEndPos > 0)
                    {
                        if ((iEndPos - iStartPos) > 0)
                        {
                            // Only file names are XML-unescaped, and the "&amp;" entity is
                            // replaced first.
                            if (strAttribName == "fname=\"")
                            {
                                return xmlCharConversion(sTemp_str.Substring(iStartPos, iEndPos - iStartPos).Replace("\"/>", ""), true);
                            }
                            return sTemp_str.Substring(iStartPos, iEndPos - iStartPos);
                        }

                    }
                    else
                    {
                        return "";
                    }
                }
                else
                {
                    return "";
                }


            }
            catch (Exception)
            {
                return "";
            }
            return sAttribValue;
        }

        /// <summary>
        /// With bToXML true it turns the five XML entities back into characters; with false it
        /// escapes those characters. Escaping "a&lt;b" gives "a&amp;lt;b".
        /// </summary>
        private static string xmlCharConversion(string sData, bool bToXML)
        {
            try
            {
                if (bToXML)
                {
                    sData = sData.Replace("&amp;", "&");
                    sData = sData.Replace("&apos;", "'");
                    sData = sData.Replace("&quot;", "\"");
                    sData = sData.Replace("&gt;", ">");
                    sData = sData.Replace("&lt;", "<");
                }
                else if (!bToXML)
                {
                    // "&" is escaped first so that the ampersands added by the later replacements
                    // are not escaped a second time.
                    sData = sData.Replace("&", "&amp;");
                    sData = sData.Replace("'", "&apos;");
                    sData = sData.Replace("\"", "&quot;");
                    sData = sData.Replace(">", "&gt;");
                    sData = sData.Replace("<", "&lt;");
                }
                return sData;
            }
            catch
            {
                return sData;
            }
        }

        /// <summary>
        /// Fill type "1" gets the localized full-backup prefix and "2" the incremental one; any
        /// other type is returned unchanged.
        /// </summary>
        private string FormatFileName(string filename, string type)
        {
            try
            {
                switch (type)
                {
                    case "1":
                        return LocalizationUtility.GetLocalizationString("MSG_FULLBKP") + filename;
                    case "2":
                        return LocalizationUtility.GetLocalizationString("MSG_INCRMTLBKP") + filename;
                    default:
                        return filename;
                }
            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in ShowProgressViewModel.FormatFileName: " + ex.Message);
                return "";
            }
        }
        #endregion

        #region Utility Functions
        /// <summary>
        /// Shows or hides all detail rows together. Hiding them also starts the placeholder
        /// progress, so something still moves on screen. Returns false only when an exception was
        /// logged.
        /// </summary>
        public bool SetResetBkpProgressctl(bool bVisible)
        {
            try
            {
                IsProgressPercentageVisible = bVisible;
                RemainingFileVisibility = bVisible;
                CompletedFileVisibility = bVisible;
                TimeElapsedVisibility = bVisible;
                EstimatedTimeVisibility = bVisible;

                // The pause button stays hidden while the title names a restore, whatever bVisible
                // is.
                if (BackupRestoreBkp.ToLowerInvariant().Contains(LocalizationUtility.GetLocalizationString("MSG_OPTIT_REST")))
                {
                    PauseResumeBtnVisibility = false;
                }
                else
                {
                    PauseResumeBtnVisibility = bVisible;
                }

                ProgressQuotaVisibility = bVisible;
                if (!bVisible)
                {
                    EnableDisableTimer(true);
                }
                return true;
            }
            catch (Exception ex)
            {
                this.ObjUtil.Write_TrayTrace("Error in showprogressviewmodel.SetResetBkpProgressctl: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Applies a pause state decided elsewhere: the tooltip, title, flag and stopwatch change,
        /// but no profile keys are written and nothing is sent. A non-bool argument throws on the
        /// cast, the catch logs it, and nothing changes.
        /// </summary>
        public void SetRestPauseStatus(object bPause)
        {
            try
            {
                bPauseBkp = (bool)bPause;
                string tooltipText = AppResource.ToolTips.GetLocalizationString("TT_RESUMESCHBACKUP");
                if (!(bool)bPause)
                    tooltipText = AppResource.ToolTips.GetLocalizationString("TT_PAUSESCHBACKUP");

                SetPauseRestoreBtnTooltip = tooltipText;

                // The title text is swapped: "Scheduled backup is in progress" becomes "Scheduled
                // backup is paused", and the reverse on resume.
                if ((bool)bPause)
                {
                    BackupRestoreBkp = BackupRestoreBkp.Replace("in progress", "paused");
                    IsBackupPaused = true;
                    this.backupElapsed_Stopwatch.Stop();
                }
                else
                {
                    BackupRestoreBkp = BackupRestoreBkp.Replace("paused", "in progress");
                    IsBackupPaused = false;
                    this.backupElapsed_Stopwatch.Start();
                }
            }
            catch (Exception ex)
            {
                this.ObjUtil.Write_TrayTrace("Error in ShowProgressViewModel.SetRestPauseStatus: " + ex.Message);
            }
        }

        /// <summary>
        /// Stops the redraw and zeroes the stopwatch. StartMillisecond is kept, so the clock shows
        /// the old baseline until a new start sets it.
        /// </summary>
        public void ResetTimer()
        {
            try
            {
                this.backupElapsed_Timer.Stop();
                this.backupElapsed_Stopwatch.Stop();
                this.backupElapsed_Stopwatch.Reset();
            }
            catch (Exception ex)
            {
                this.ObjUtil.Write_TrayTrace("Error in ShowProgressViewModel.ResetTimer: " + ex.Message);
            }
        }

        public void SetProgressBarValue(int nValue)
        {
            try
            {
                ProgressValue = nValue;
            }
            catch (Exception ex)
            {
                this.ObjUtil.Write_TrayTrace("Error in ShowProgressViewModel.SetProgressBarValue: " + ex.Message);
            }
        }

        /// <summary>
        /// Image and server runs always show bandwidth. Otherwise optype 5 and 23 hide bandwidth
        /// and show pause, 2 hides both, and any other type shows bandwidth. A missing file name or
        /// the "Preparing file list..." status then hides both.
        /// </summary>
        public void SetConstrolsVisibility(string sSchOpName, AttributeDetails attribs, int optype = 0)
        {
            try
            {
                if (ChekBackupType(attribs))
                {
                    BandWidthUsageVisibility = true;
                }
                else
                {
                    if (optype == 5)
                    {
                        BandWidthUsageVisibility = false;
                        PauseResumeBtnVisibility = true;
                    }
                    else if (optype == 23)
                    {
                        BandWidthUsageVisibility = false;
                        PauseResumeBtnVisibility = true;
                    }
                    else if (optype == 2)
                    {
                        BandWidthUsageVisibility = false;
                        PauseResumeBtnVisibility = false;
                    }
                    else
                    {
                        BandWidthUsageVisibility = true;
                    }
                }

                if (string.IsNullOrEmpty(attribs.fName) || FilePath.Equals("Preparing file list..."))
                {
                    BandWidthUsageVisibility = false;
                    PauseResumeBtnVisibility = false;
                }
            }
            catch (Exception ex)
            {
                this.ObjUtil.Write_TrayTrace("Error in ShowProgressViewModel.SetConstrolsVisibility: " + ex.Message);
            }
        }

        /// <summary>
        /// Runs on a pool thread once a second with the same formula as UpdateProgressBar, so the
        /// clock moves between messages.
        /// </summary>
        void BackupTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                TimeSpan varTime = TimeSpan.FromMilliseconds(StartMillisecond + backupElapsed_Stopwatch.ElapsedMilliseconds);
                string fractionalSecs = string.Format("{0:D2}:{1:D2}:{2:D2}", Convert.ToInt32(Math.Floor(varTime.TotalHours)), varTime.Minutes, varTime.Seconds);
                ElapsedTime = fractionalSecs;
            }
            catch (Exception ex)
            {
                this.ObjUtil.Write_TrayTrace("Error in ShowProgressViewModel.BackupTimer_Elapsed" + ex.Message);
            }
        }

        /// <summary>
        /// Asks the user to confirm, then tells the scheduler to stop by writing "3" to the backup
        /// or restore termination file. For a backup it also clears both pause keys so the next run
        /// does not start paused.
        /// </summary>
        public void StopProgressCommandExecute(object o)
        {
            try
            {
                string operationName = string.Empty;
                // The run is treated as a restore when the last operation number is 2 or the title
                // contains the localized restore word.
                if (optype == 2 || BackupRestoreBkp.ToLowerInvariant().Contains(LocalizationUtility.GetLocalizationString("MSG_OPTIT_REST")))
                {
                    operationName = LocalizationUtility.GetLocalizationString("MSG_OPTIT_REST");
                }
                else
                {
                    operationName = LocalizationUtility.GetLocalizationString("MSG_OPTIT_BKP");
                }
                if (BriveDorMessageBoxForm.ShowYesNoDialog(Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_STOPSCHEDULEDBKP"), operationName), PopupType.STOPBKP, WindowType.STOP))
                {
                    if (operationName == LocalizationUtility.GetLocalizationString("MSG_OPTIT_BKP"))
                    {
                        ObjUtil.WriteintoUTF8file(this.AppPath, SCH_TERM_FILE, "3", true);//Scheduler stops the currect backup and proceed to do next backup
                        ObjUtil.WriteUserProfile(AppPath + IBCOMMON + "\\" + UserName + "\\", IBWINSERVERINI, ELMERAIDRIVE, "PAUSEBACKUP", "0");
                        ObjUtil.WriteUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "PAUSEBACKUP_SCH", "0");
                    }
                    else
                    {
                        ObjUtil.WriteintoUTF8file(this.AppPath, SCH_RESTORE_TERM_FILE, "3", true);
                    }
                    // The one-second sleep blocks the calling thread between resetting the timers
                    // and asking the window to close.
                    ResetTimer();
                    System.Threading.Thread.Sleep(1000);
                    if (CloseAppEvent != null)
                        CloseAppEvent();
                }
            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in ShowProgressViewModel.StopProgressCommandExecute " + ex.Message);
            }
        }

        /// <summary>
        /// User toggle, keyed on bPauseBkp. Both directions swap the title words, move the
        /// stopwatch, write PAUSEBACKUP_SCH and the user's PAUSEBACKUP key, set IsBackupPaused, and
        /// send "1" (pause) or "0" (resume) over TCP.
        /// </summary>
        public void PauseCommandExecute(object o)
        {
            try
            {
                if (bPauseBkp)
                {
                    BackupRestoreBkp = BackupRestoreBkp.Replace("paused", "in progress");
                    bPauseBkp = false;
                    this.backupElapsed_Stopwatch.Start();
                    // The same state is written to two places: the shared profile key and the
                    // user's own server profile folder.
                    ObjUtil.WriteUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "PAUSEBACKUP_SCH", "0");//Scheduler References .Use read of briveDorWindows.ini only
                    ObjUtil.WriteUserProfile(AppPath + IBCOMMON + "\\" + UserName + "\\", IBWINSERVERINI, ELMERAIDRIVE, "PAUSEBACKUP", "0");
                    IsBackupPaused = false;
                    SendTcpMessage("0");
                }
                else
                {
                    BackupRestoreBkp = BackupRestoreBkp.Replace("in progress", "paused");
                    bPauseBkp = true;
                    backupElapsed_Stopwatch.Stop();
                    ObjUtil.WriteUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "PAUSEBACKUP_SCH", "1");//Scheduler References
                    ObjUtil.WriteUserProfile(AppPath + IBCOMMON + "\\" + UserName + "\\", IBWINSERVERINI, ELMERAIDRIVE, "PAUSEBACKUP", "1");
                    IsBackupPaused = true;
                    SendTcpMessage("1");
                }

            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in ShowProgressViewModel.PauseCommandExecute : " + ex.Message.ToString());
            }

        }

        /// <summary>
        /// Sends the pause state to the service. Local backups (optype 5) use the local-backup
        /// pause type and everything else uses the backup type. The status is then recorded as
        /// PauseStatus, which completion resets to "0".
        /// </summary>
        private void SendTcpMessage(string status)
        {
            try
            {
                SchedulerTrayHelper schHelper = TrayViewModelService.Instance.SchedulerHelper;
                if (optype == 5)
                {
                    TCPClientWrapper.Instance.SendMessage(new PauseCommand(PauseType.LocalBackup, UserName, status));
                }
                else
                {
                    TCPClientWrapper.Instance.SendMessage(new PauseCommand(PauseType.Backup, UserName, status));
                }

                schHelper.AddToIniParams("PauseStatus", status);
            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in ShowProgressViewModel.SendTcpMessage : " + ex.Message.ToString());
            }
        }
        #endregion
    }
}
