/*
 * Drives the desktop notification pop-up of the tray app. It reads profile values through
 * ObjUtil.ReadUserProfile from two files: a common file, IBWINIDRIVEINI, in AppPath plus IBCOMMON,
 * and a per-user file, IBWINSERVERINI, in a subfolder named after the user. It turns error codes,
 * counters and plan settings into localized text and bindable visibility flags.
 * ShowBackupNotificationScreen1 maps the stored ErrMsg code to a message and then calls
 * SetVisibilityForGrids, which picks a layout from a type string and applies the plan rules last.
 * SetErrorMessage instead builds missed-backup and schedule messages through
 * GetTimeDiffNotification. Many methods update the view model passed in, or
 * TrayViewModelService.Instance.desktopViewModel, rather than this instance, so the receiver and
 * the updated object can differ.
 */
using System;
using System.Linq;
using System.IO;
using IDUserControlLib.ViewModels.BaseViewModels;
using IDUserControlLib.ViewModels.Commands;
using LorsaRel.Views;
using System.Windows;
using System.Diagnostics;
using IDComponent.Utility;
using IDComponent.TCP;
using LorsaRel.ViewModels.TCP;
using System.Threading;
using LorsaRel.View_Models;
using LorsaRel.ViewModels.Utility;
using LorsaRel.Views.Windows;
using System.Globalization;

namespace LorsaRel.ViewModels
{
    /// <summary>
    /// One instance serves as the DataContext of a DesktopNotification window. Public methods
    /// usually take that window or its view model as an argument and write results there. Private
    /// fields such as bNoSchBackup, bNoSchJob and nDiffDays belong to the instance the method runs
    /// on, so their values carry from one call to the next on that instance.
    /// </summary>
    public class DesktopNotifyViewModel : BaseViewModel
    {
        #region DLL Imports

        /// <summary>
        /// Imported with an int return. OpenSendErrorReportCommand passes a null class name and a
        /// window title, and treats 0 as "no window with that title".
        /// </summary>
        [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "FindWindow")]
        public static extern int FindWindow(string lpClassName, string lpWindowName);

        /// <summary>
        /// Takes the int handle returned by FindWindow. It brings an already open report window to
        /// the front so that a second one isn't opened.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("user32.dll", SetLastError = true)]
        static extern bool SetForegroundWindow(int hWnd);
        #endregion
        #region Public Variable declaration

        /// <summary>
        /// Filled from application resources in the constructor. Together with AppPath, this names
        /// the common folder, and the companion values name the file and section passed to almost
        /// every ReadUserProfile call below, so they must be set before any profile read.
        /// </summary>
        public string IBCOMMON { get; private set; }
        public string IBWINIDRIVEINI { get; private set; }
        public string ELMERAIDRIVE { get; private set; }
        /// <summary>
        /// Name of the schedule data file that CheckforEmptySchJob looks for in AppPath plus
        /// IBCOMMON.
        /// </summary>
        public string SCHDATAFILE { get; private set; }
        /// <summary>
        /// Static, so all instances share one value, and every constructor run assigns it again. It
        /// names the per-user file read from AppPath + IBCOMMON + "\" + user name + "\".
        /// </summary>
        public static string IBWINSERVERINI { get; private set; }

        #endregion
        #region Private Variable declaration

        private string sSchedulerDateTime = "";
        private string sSmallDate = "";
        private string sBackupsetname = "";
        private string sDesktopName = "";
        private string userQuota = string.Empty;
        private string strTempUsrName = "";
        private string loggedInUser;
        private bool bShowDesktopNotification = true;
        private RelayCommand updateQuota;
        private RelayCommand reactivateAccountCommand;
        private RelayCommand closePopUp;
        private RelayCommand upgardeSpace;
        private RelayCommand moreCmnd;
        private string userProfile;
        private bool cancelledAccount;
        /// <summary>
        /// Monitor token for UpgradeAccount. TryEnter on it lets only one upgrade request run at a
        /// time, and clicks made while it is held are dropped rather than queued.
        /// </summary>
        private object lockUpgradeButton = new object();
        private string quotaDetails;
        private string moreStorage;
        private string filesConsideredForBackup;
        private string statusTitle;
        private string filesAlreadyPresentInAccount;
        private string filesFailedToBackup;
        private string filesBackedUpNow;
        private string scheduledTime;
        private string errorMessage;
        private string quotaUsed;
        private string totalQuota;
        private bool quotaExceeded;
        private string syncUpdateStatus;
        private string totalFiles;
        private string alreadyPresentFiles;
        private string backedFiles;
        private string filesFailed;
        private bool errFilesVisibility;
        private bool alreadyPresentFilesVisibility;
        private bool filesConsideredForBackupVisibility;
        private bool filesBackedUpNowVisibility;
        private bool statsVisible;
        private bool isDontShowNotificationSelected;
        /// <summary>
        /// Backing field for Is7daysalert. SetVisibilityForGrids has a parameter with the same name
        /// that hides this field inside that method.
        /// </summary>
        private bool is7daysalert = false;
        /// <summary>
        /// Assigned at the start of every SetVisibilityForGrids call as the negation of that call's
        /// is7daysalert argument. In the errornotification layout it decides whether the "don't
        /// show" option stays visible.
        /// </summary>
        private bool ShowCheckBox = false;
        /// <summary>
        /// Recomputed in each SetVisibilityForGrids call from the view model's LoggedInUser. It
        /// selects the minimal mobile-only layout and, in the desktopnotification layout, skips the
        /// usage-space read.
        /// </summary>
        private bool bIsMobileOnlyAcc = false;
        private bool isSubAcc = false;
        private bool dontShowNotificationVisibility = false;
        private bool setQuotaDisplay = false;
        private string quotaPercent;
        private bool syncStatusVisibility;
        private bool upgradeNowVisibility;
        /// <summary>
        /// Prefix of the missed-backup message. GetTimeDiffNotification empties it on every run
        /// that reaches the Notifymsg mapping, then picks the variant with or without a scheduled
        /// job.
        /// </summary>
        private string TEMP_MSG_SCHBKP_NOT_TAKEN_FOR_PAST = string.Empty;
        /// <summary>
        /// Set to true by GetTimeDiffNotification when the next-transfer text contains "no
        /// scheduled jobs". Nothing in this class sets it back to false, so once set it keeps
        /// choosing the no-job prefix for later calls on the same instance.
        /// </summary>
        private bool bNoSchJob = false;
        /// <summary>
        /// Set to true by GetTimeDiffNotification when the time since the last pop-up passes the
        /// 2-day or 7-day threshold. Nothing here resets it, so later calls on the same instance
        /// take the missed-backup path even without Notify_Err.
        /// </summary>
        private bool bNoSchBackup = false;
        /// <summary>
        /// Whole days since the last successful backup, or since DateFailed when no last-success
        /// stamp exists. It is computed in GetTimeDiffNotification and inserted into the N-day
        /// messages.
        /// </summary>
        private double nDiffDays = 0;
        private bool linkvis = true;
        private string strNextTrfValue = "";

        #endregion
        #region Events

        /// <summary>
        /// Signature of the close request. ClosePopUpCommand raises CloseAppEvent, and whatever
        /// owns the pop-up subscribes to close it.
        /// </summary>
        public delegate void CloseApp();
        public event CloseApp CloseAppEvent;

        #endregion
        #region Public Members

        /// <summary>
        /// Raises PropertyChanged only when the value changes. SetUserName fills it from the
        /// profile UserName, and SetVisibilityForGrids reads it for the mobile-only check before
        /// overwriting it.
        /// </summary>
        public string LoggedInUser
        {
            get
            {
                return loggedInUser;
            }
            set
            {
                if (loggedInUser != value)
                {
                    loggedInUser = value;
                    RaisePropertyChanged("LoggedInUser");
                }
            }
        }

        public string UserQuota
        {
            get
            {
                return userQuota;
            }
            set
            {
                if (userQuota != value)
                {
                    userQuota = value;
                    RaisePropertyChanged("UserQuota");
                }
            }
        }
        /// <summary>
        /// Each command property builds its RelayCommand on first read and keeps it. The setter
        /// replaces the command without raising PropertyChanged, so a binding that has already read
        /// the old command keeps using it.
        /// </summary>
        public RelayCommand UpdateQuota
        {
            get
            {
                if (updateQuota == null)
                {
                    updateQuota = new RelayCommand(UpdateQuotaCommand);
                }
                return updateQuota;
            }
            set
            {
                updateQuota = value;
            }
        }

        public RelayCommand ReactivateAccountCommand
        {
            get
            {
                if (reactivateAccountCommand == null)
                {
                    reactivateAccountCommand = new RelayCommand(ReactivateAccountCommandExecute);
                }
                return reactivateAccountCommand;
            }
            set
            {
                reactivateAccountCommand = value;
            }
        }

        public RelayCommand ClosePopUp
        {
            get
            {
                if (closePopUp == null)
                {
                    closePopUp = new RelayCommand(ClosePopUpCommand);
                }
                return closePopUp;
            }
            set
            {
                closePopUp = value;
            }
        }

        public RelayCommand UpgardeSpace
        {
            get
            {
                if (upgardeSpace == null)
                {
                    upgardeSpace = new RelayCommand(UpgardeSpaceCommand);
                }
                return upgardeSpace;
            }
            set
            {
                upgardeSpace = value;
            }
        }

        public RelayCommand MoreCmnd
        {
            get
            {
                if (moreCmnd == null)
                {
                    moreCmnd = new RelayCommand(MorecmndExecute);
                }
                return moreCmnd;
            }
            set
            {
                moreCmnd = value;
            }
        }

        /// <summary>
        /// Raises PropertyChanged on every set, even when the value is unchanged. Several methods
        /// use it as the user folder name in per-user paths, and UpgradeAccount uses it as the
        /// upgrade target.
        /// </summary>
        public string UserProfile
        {
            get
            {
                return userProfile;
            }
            set
            {
                userProfile = value;
                RaisePropertyChanged("UserProfile");
            }
        }

        /// <summary>
        /// Set to true by the status layout when an account is cancelled or expired, and on
        /// desktopViewModel by CheckAndSetErrorMessage when a message mentions a cancelled account.
        /// ShowBackupNotificationScreen1 clears it when IsLoginChanged is set.
        /// </summary>
        public bool CancelledAccount
        {
            get
            {
                return cancelledAccount;
            }
            set
            {
                if (cancelledAccount != value)
                {
                    cancelledAccount = value;
                    RaisePropertyChanged("CancelledAccount");
                }
            }
        }

        /// <summary>
        /// The label properties from here on get English defaults in InitializeResources.
        /// SetVisibilityForGrids then replaces them with localized text through
        /// ChangeDisplayTextToRestore, except on the mobile-only path.
        /// </summary>
        public string QuotaDetails
        {
            get { return quotaDetails; }
            set
            {
                quotaDetails = value;
                RaisePropertyChanged("QuotaDetails");
            }
        }

        public string MoreStorage
        {
            get { return moreStorage; }
            set
            {
                moreStorage = value;
                RaisePropertyChanged("MoreStorage");
            }
        }

        public string FilesConsideredForBackup
        {
            get { return filesConsideredForBackup; }
            set
            {
                filesConsideredForBackup = value;
                RaisePropertyChanged("FilesConsideredForBackup");
            }
        }

        public string StatusTitle
        {
            get { return statusTitle; }
            set
            {
                statusTitle = value;
                RaisePropertyChanged("StatusTitle");
            }
        }

        public string FilesAlreadyPresentInAccount
        {
            get { return filesAlreadyPresentInAccount; }
            set
            {
                filesAlreadyPresentInAccount = value;
                RaisePropertyChanged("FilesAlreadyPresentInAccount");
            }
        }

        public string FilesFailedToBackup
        {
            get { return filesFailedToBackup; }
            set
            {
                filesFailedToBackup = value;
                RaisePropertyChanged("FilesFailedToBackup");
            }
        }

        public string FilesBackedUpNow
        {
            get { return filesBackedUpNow; }
            set
            {
                filesBackedUpNow = value;
                RaisePropertyChanged("FilesBackedUpNow");
            }
        }

        /// <summary>
        /// In the errornotification layout this slot carries the error text itself, copied from
        /// ErrorMessage. Otherwise it holds the next-transfer text, optionally prefixed by a
        /// cut-off notice.
        /// </summary>
        public string ScheduledTime
        {
            get
            {
                return scheduledTime;
            }
            set
            {
                scheduledTime = value;
                RaisePropertyChanged("ScheduledTime");
            }
        }

        /// <summary>
        /// Raises PropertyChanged only when the text changes. Callers set it before
        /// SetVisibilityForGrids because the errornotification layout copies it into ScheduledTime.
        /// </summary>
        public string ErrorMessage
        {
            get
            {
                return errorMessage;
            }
            set
            {
                if (errorMessage != value)
                {
                    errorMessage = value;
                    RaisePropertyChanged("ErrorMessage");
                }
            }
        }

        public string QuotaUsed
        {
            get
            {
                return quotaUsed;
            }
            set
            {
                quotaUsed = value;
                RaisePropertyChanged("QuotaUsed");
            }
        }

        public string TotalQuota
        {
            get
            {
                return totalQuota;
            }
            set
            {
                totalQuota = value;
                RaisePropertyChanged("TotalQuota");
            }
        }

        public bool QuotaExceeded
        {
            get
            {
                return quotaExceeded;
            }
            set
            {
                quotaExceeded = value;
                RaisePropertyChanged("QuotaExceeded");
            }
        }

        public string SyncUpdateStatus
        {
            get
            {
                return syncUpdateStatus;
            }
            set
            {
                syncUpdateStatus = value;
                RaisePropertyChanged("SyncUpdateStatus");
            }
        }

        /// <summary>
        /// The four counter strings are written by ShowBackupNotificationScreen1 and again by the
        /// desktopnotification layout. There, TotalFiles becomes empty when the considered count is
        /// 0, while the other three show "0".
        /// </summary>
        public string TotalFiles
        {
            get
            {
                return totalFiles;
            }
            set
            {
                totalFiles = value;
                RaisePropertyChanged("TotalFiles");
            }
        }

        public string AlreadyPresentFiles
        {
            get
            {
                return alreadyPresentFiles;
            }
            set
            {
                alreadyPresentFiles = value;
                RaisePropertyChanged("AlreadyPresentFiles");
            }
        }

        public string BackedFiles
        {
            get
            {
                return backedFiles;
            }
            set
            {
                backedFiles = value;
                RaisePropertyChanged("BackedFiles");
            }
        }

        public string FilesFailed
        {
            get
            {
                return filesFailed;
            }
            set
            {
                filesFailed = value;
                RaisePropertyChanged("FilesFailed");
            }
        }

        /// <summary>
        /// The four row-visibility flags below change only in the desktopnotification branch of
        /// SetVisibilityForGrids. Other layouts hide the whole stats block through StatsVisible and
        /// leave these flags as they were.
        /// </summary>
        public bool ErrFilesVisibility
        {
            get
            {
                return errFilesVisibility;
            }
            set
            {
                errFilesVisibility = value;
                RaisePropertyChanged("ErrFilesVisibility");
            }
        }

        public bool AlreadyPresentFilesVisibility
        {
            get
            {
                return alreadyPresentFilesVisibility;
            }
            set
            {
                alreadyPresentFilesVisibility = value;
                RaisePropertyChanged("AlreadyPresentFilesVisibility");
            }
        }

        public bool FilesConsideredForBackupVisibility
        {
            get
            {
                return filesConsideredForBackupVisibility;
            }
            set
            {
                filesConsideredForBackupVisibility = value;
                RaisePropertyChanged("FilesConsideredForBackupVisibility");
            }
        }

        public bool FilesBackedUpNowVisibility
        {
            get
            {
                return filesBackedUpNowVisibility;
            }
            set
            {
                filesBackedUpNowVisibility = value;
                RaisePropertyChanged("FilesBackedUpNowVisibility");
            }
        }

        /// <summary>
        /// Written by every layout, by the BackupStatusVisible event from TrayViewModelService, and
        /// set to false by SetErrorMessage after the message is built.
        /// </summary>
        public bool StatsVisible
        {
            get
            {
                return statsVisible;
            }
            set
            {
                statsVisible = value;
                RaisePropertyChanged("StatsVisible");
            }
        }

        /// <summary>
        /// Guarded by a change check. A changed value is written to the profile through
        /// UpdateDesktopNotifyInFile before the change is announced, so assigning the current value
        /// again writes nothing.
        /// </summary>
        public bool IsDontShowNotificationSelected
        {
            get
            {
                return isDontShowNotificationSelected;
            }
            set
            {
                if (isDontShowNotificationSelected != value)
                {
                    isDontShowNotificationSelected = value;
                    UpdateDesktopNotifyInFile();
                    RaisePropertyChanged("IsDontShowNotificationSelected");
                }
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Stores the inverse of the checkbox: "0" when "don't show" is selected and "1" otherwise,
        /// under the desktopnotify key. A failed write is only traced, so the property keeps its
        /// new value even when the file didn't change.
        /// </summary>
        private void UpdateDesktopNotifyInFile()
        {
            try
            {
                ObjUtil.WriteUserProfile(AppPath + "\\" + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "desktopnotify", IsDontShowNotificationSelected ? "0" : "1");
            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in UpdateDesktopNotifyInFile " + ex.Message);
            }
        }

        #endregion

        #region Constructor


        /// <summary>
        /// Reads the resource keys first, because every INI path built later (IBCOMMON,
        /// IBWINIDRIVEINI, ELMERAIDRIVE, IBWINSERVERINI) depends on them. Event subscriptions are
        /// made on singletons and never removed, so each instance stays referenced by those
        /// services.
        /// </summary>
        public DesktopNotifyViewModel()
        {
            // Order matters below: the resource keys must be read before any profile path is
            // built, and SetUserName must run before the quota lookup that reads UserProfile.
            ObjUtil.Write_TrayTrace("DesktopNotificationViewmodel");
            IBCOMMON = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBCOMMON");
            SCHDATAFILE = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("schDataFile");
            IBWINIDRIVEINI = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");
            ELMERAIDRIVE = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("ELMERAIDRIVE");
            IBWINSERVERINI = IDComponent.AppResource.ResourceDictionary.Resources.GetResource("IBWINSERVERINI");
            // Attaches BackupProgressResponseReceived to the TCP client operations singleton.
            this.TcpOperations();
            // Loads UserName from the common profile into LoggedInUser, UserProfile and the
            // first-letter badge.
            this.SetUserName();
            // Reads the ErrMsg code and writes it to the trace. The code is consumed later by
            // ShowBackupNotificationScreen1, not here.
            this.GetErrorInfo();
            // Asks the quota helper to fill quota values for the user loaded just above. An empty
            // UserProfile is passed through as it is.
            TrayViewModelService.Instance.QuotaHelper.GetQuotaValue(UserProfile, this);
            TrayViewModelService.Instance.UpdateSyncUpdateStatusEvent += new TrayViewModelService.UpdateSyncUpdateStatusHandler(Instance_UpdateSyncUpdateStatusEvent);
            // Writes the sub-account flags to the service's desktopViewModel, not to this
            // instance.
            IsSubAccount();
            TrayViewModelService.Instance.BackupStatusVisible += new TrayViewModelService.UpdateBackUpStatusVisibleInStatusHandler(Instance_BackupStatusVisible);
            TCPClientWrapper.Instance.MessageReceived += new MessageReceivedEventHandler(Instance_MessageReceived);
            TrayViewModelService.Instance.ShowUpgradeWindowEvent += new TrayViewModelService.ShowUpgradeWindowHandler(Instance_ShowUpgradeWindowEvent);
            TrayViewModelService.Instance.SetGridVisibilityEvent += new TrayViewModelService.SetGridVisibilityHandler(Instance_SetGridVisibilityEvent);
            TrayViewModelService.Instance.UpdateScheduledTimeEvent += new TrayViewModelService.UpdateScheduledTimeHandler(Instance_UpdateScheduledTimeEvent);
            // Applies the English default labels to the service's desktopViewModel. When that
            // property is null, InitializeResources does nothing.
            InitializeResources(TrayViewModelService.Instance.desktopViewModel);
        }

        public void Instance_ShowBackupNotificationEvent()
        {
        }

        /// <summary>
        /// Copies scheduled-time text pushed by TrayViewModelService into this instance's
        /// ScheduledTime.
        /// </summary>
        private void Instance_UpdateScheduledTimeEvent(string message)
        {
            ScheduledTime = message;
        }

        /// <summary>
        /// The cast requires the window's DataContext to be a DesktopNotifyViewModel, otherwise it
        /// throws. The handler has no catch, so that exception reaches the code that raised the
        /// event.
        /// </summary>
        private void Instance_SetGridVisibilityEvent(LorsaRel.Views.Windows.DesktopNotification obj)
        {
            string strProfileName = string.Empty;
            DesktopNotifyViewModel viewModel = ((DesktopNotifyViewModel)obj.DataContext);
            ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "UserName", ref strProfileName);
        }

        /// <summary>
        /// Resets the five labels to English defaults on the given view model and does nothing for
        /// null. QuotaDetails changes only when TotalQuota has text: a TotalQuota of "5 GB" gives
        /// "Your PC data is only\nprotected up to 5 GB", and an empty TotalQuota leaves the
        /// previous QuotaDetails in place.
        /// </summary>
        private void InitializeResources(DesktopNotifyViewModel vm)
        {
            try
            {
                if (vm != null)
                {
                    vm.FilesConsideredForBackup = "Files considered for backup:";
                    vm.FilesAlreadyPresentInAccount = "Files already present in your account:";
                    vm.FilesFailedToBackup = "Files failed to backup:";
                    vm.FilesBackedUpNow = "Files backed up now:";
                    vm.StatusTitle = "Backup Status";

                    if (!string.IsNullOrEmpty(vm.TotalQuota))
                    {
                        vm.QuotaDetails = "Your PC data is only\nprotected up to " + vm.TotalQuota.ToString(); ;
                    }

                    vm.MoreStorage = "For more storage space";
                }
            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in DesktopNotifyViewModel.InitializeResources: " + ex.Message);
            }
        }

        private void Instance_ShowUpgradeWindowEvent()
        {
        }

        /// <summary>
        /// Appends the trimmed-free profile UserName directly to the ReActivateLink resource and
        /// hands the result to Process.Start, which opens it with the shell's default handler. With
        /// an empty user name the bare link is opened, and a start failure is only traced.
        /// </summary>
        private void ReactivateAccountCommandExecute(object obj)
        {
            try
            {
                string strUserName = string.Empty;
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "UserName", ref strUserName);
                Process.Start(IDComponent.AppResource.ResourceDictionary.Resources.GetResource("ReActivateLink") + strUserName);
            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in DesktopNotifyViewModel.ReactivateAccountCommandExecute: " + ex.Message);
            }
        }

        /// <summary>
        /// Only TCPCommand messages are forwarded. Any other TCPMessage type raised by the client
        /// wrapper is ignored by this view model.
        /// </summary>
        private void Instance_MessageReceived(object sender, TCPMessage message)
        {
            if (message is TCPCommand)
            {
                RemoteLoadMethod(message as TCPCommand);
            }
        }

        private void RemoteLoadMethod(TCPCommand tCPCommand)
        {
            switch (tCPCommand.Command)
            {
            }
        }
        /// <summary>
        /// Unlike the other flags, this property raises no PropertyChanged. GetTimeDiffNotification
        /// sets it to true whenever it builds an "N days" style message.
        /// </summary>
        public bool Is7daysalert
        {
            get
            {
                return is7daysalert;
            }
            set
            {
                if (is7daysalert != value)
                {
                    is7daysalert = value;
                }
            }
        }

        /// <summary>
        /// Decides from byte counts in the per-user file whether the upgrade case applies, and may
        /// also hide UpgradeNowVisibility. True means the upgrade case applies or couldn't be ruled
        /// out, and the catch also returns true. Unlike the overload below, this one compares
        /// USPACEBYTES with TQUOTA instead of reading QUOTALIMIT.
        /// </summary>
        public bool IsShowUpgrade()
        {
            string strUserName = "";
            string strUserPlan = "";
            string nUsageSpace = "";
            string nTotQuota = "";
            string strSUBACC = string.Empty;
            string strACCTYPE = string.Empty;
            double nUs = 0.0;
            double nTQ = 0.0;
            try
            {
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "UserName", ref strUserName);

                // Without a profile user no per-user file can be located, so the method returns
                // true and leaves visibility untouched.
                if (string.IsNullOrEmpty(strUserName))
                {
                    return true;
                }
                strUserName = strUserName.Trim();
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI, ELMERAIDRIVE, "SUBACC", ref strSUBACC);
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI, ELMERAIDRIVE, "ACCTYPE", ref strACCTYPE);
                // A sub-account ("true") or an ACCTYPE of "ibwin" ends the check with false. The
                // button is hidden on the service's desktopViewModel, not on this instance.
                if (strSUBACC.Trim().ToLowerInvariant() == "true" || strACCTYPE.Trim().ToLowerInvariant() == "ibwin")
                {
                    TrayViewModelService.Instance.desktopViewModel.UpgradeNowVisibility = false;
                    return false;
                }
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI, ELMERAIDRIVE, "PLAN", ref strUserPlan);

                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI, ELMERAIDRIVE, "USPACEBYTES", ref nUsageSpace);
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI, ELMERAIDRIVE, "TQUOTA", ref nTotQuota);
                string strDataCenter = string.Empty;
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI, ELMERAIDRIVE, "DATACENTER", ref strDataCenter);
                // Empty counters become "0" so that Convert.ToInt64 gets a number. A non-numeric
                // value throws, and the catch returns true.
                if (nUsageSpace == "")
                {
                    nUsageSpace = "0";
                }

                if (nTotQuota == "")
                {
                    nTotQuota = "0";
                }
                nUs = Convert.ToInt64(nUsageSpace);
                nTQ = Convert.ToInt64(nTotQuota);

                // BUSINESS plans and a PRIVATECLOUD data centre return false and leave visibility
                // as it was. DATACENTER is upper-cased but not trimmed before the comparison.
                if (strUserPlan.Trim().ToLowerInvariant() == "BUSINESS".ToLowerInvariant() || strDataCenter.ToUpper() == "PRIVATECLOUD")
                {
                    return false;
                }

                // Personal or Paid with quota above usage returns false and hides the button.
                // Example: TQUOTA 100 and USPACEBYTES 40 gives 100 > 40, so the result is false.
                if (strUserPlan.Trim().ToLowerInvariant() == "Personal".ToLowerInvariant() || strUserPlan.Trim().ToLowerInvariant() == "Paid".ToLowerInvariant())
                {
                    if (nTQ > nUs)
                    {
                        UpgradeNowVisibility = false;
                        return false;
                    }
                }

                // Paid with usage at or above quota returns true but hides this instance's button.
                // Example: TQUOTA 100 and USPACEBYTES 100 fails the check above (100 > 100 is
                // false) and lands here.
                if (strUserPlan.Trim().ToLowerInvariant() == "Paid".ToLowerInvariant() && nTQ <= nUs)
                {
                    UpgradeNowVisibility = false;
                    return true;
                }
                else if (strUserPlan.Trim().ToLowerInvariant() == "Unpaid".ToLowerInvariant())
                {
                    UpgradeNowVisibility = false;
                    return true;
                }
                else
                {
                    // Any other plan, including Personal at or over quota, returns true and leaves
                    // UpgradeNowVisibility untouched.
                    return true;
                }
            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in DesktopNotifyViewModel.IsShowUpgrade(): " + ex.Message);
                return true;
            }
        }

        /// <summary>
        /// Variant for a given user that uses the QUOTALIMIT flag instead of byte counts and never
        /// changes UpgradeNowVisibility. ShowBackupNotificationScreen1 calls it with
        /// bUpdateMainScreen false, and its result becomes the bShowUpgrade argument of
        /// SetVisibilityForGrids.
        /// </summary>
        public bool IsShowUpgrade(string strUserName, bool bUpdateMainScreen)
        {
            string strUserPlan = "";
            string strSUBACC = string.Empty;
            bool strQuotaLimit = false;
            bool retVal = true;
            try
            {
                // Only the exact empty string returns true here. A null name reaches Trim, throws,
                // and the catch also returns true.
                if (strUserName == "")
                {
                    return true;
                }
                strUserName = strUserName.Trim();
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI, ELMERAIDRIVE, "SUBACC", ref strSUBACC);
                if (strSUBACC.Trim().ToLowerInvariant() == "true".ToLowerInvariant())
                    return false;
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI, ELMERAIDRIVE, "PLAN", ref strUserPlan);
                strQuotaLimit = CheckforQuotaExceed(strUserName);

                // The chain gives: BUSINESS false; Personal or Paid without an exceeded quota
                // false; Paid with an exceeded quota true; Unpaid true. Any other combination
                // keeps the initial true, for example Personal with an exceeded quota or a PARTNER
                // plan.
                if ((strUserPlan.Trim().ToLowerInvariant() == "BUSINESS".ToLowerInvariant()))
                {
                    retVal = false;
                }
                else if ((strUserPlan.Trim().ToLowerInvariant() == "Personal".ToLowerInvariant() || strUserPlan.Trim().ToLowerInvariant() == "Paid".ToLowerInvariant()) && (strQuotaLimit == false))
                {
                    retVal = false;
                }
                else if (strUserPlan.Trim().ToLowerInvariant() == "Paid".ToLowerInvariant() && strQuotaLimit != false)
                {
                    retVal = true;
                }
                else if ((strUserPlan.Trim().ToLowerInvariant() == "Unpaid".ToLowerInvariant()))
                {
                    retVal = true;
                }

                // The service flag is raised whatever the plan decision was, but only when the
                // caller asks for it.
                if (bUpdateMainScreen)
                {
                    TrayViewModelService.Instance.UpdateUpgardeStorageVisibility = true;
                }


                return retVal;
            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in DesktopNotifyViewModel.IsShowUpgrade: " + ex.Message);
                return true;
            }

        }

        /// <summary>
        /// True only when QUOTALIMIT, trimmed, is exactly "1". An empty value, any other value or
        /// an exception gives false.
        /// </summary>
        public bool CheckforQuotaExceed(string strUserName)
        {
            string strQuotaLimit = string.Empty;
            try
            {
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI, ELMERAIDRIVE, "QUOTALIMIT", ref strQuotaLimit);
                if (strQuotaLimit.Trim() == "1")
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in DesktopNotifyViewModel.CheckforQuotaExceed: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Convert and get date time in the direred format
        /// </summary>
        /// <param name="dateTime">what to be converted</param>
        /// <param name="format">what format to be given(Refer http://msdn.microsoft.com/en-us/library/zdtaw1bw.aspx) </param>
        public string ConvertAndGetDateTime(string dateTime, string format = "g")
        {
            string formattedDateTime = string.Empty;
            try
            {
                // Parses and formats with the current culture. On any failure the method traces
                // and returns the empty string, so callers that index the result must cope with
                // "".
                formattedDateTime = DateTime.Parse(dateTime).ToString(format, CultureInfo.CurrentCulture);
            }
            catch (Exception ex)
            {
                ObjUtil.Write_UITrace("error in ConvertAndGetDateTime " + ex.Message);
            }
            return formattedDateTime;
        }
        /// <summary>
        /// Configures the pop-up window's view model for one of three layouts named by type:
        /// errornotification, desktopnotification or status. It first refreshes the notify setting,
        /// quota, identity fields, sync status and labels, and then returns early for mobile-only
        /// accounts with a non-local set. Otherwise it applies the chosen layout and finally the
        /// PARTNER rule. Any exception is traced, which leaves the view model partly updated.
        /// </summary>
        public void SetVisibilityForGrids(LorsaRel.Views.Windows.DesktopNotification notificationObj, string type, long nTotCnt, long nTotSyncCnt, long nTotErrCnt, long nTotBkdCnt, string strNextTransferTime, bool bShowUpgrade, bool bShowUpgrade1, bool is7daysalert = false)
        {
            try
            {
                DesktopNotifyViewModel vm = ((DesktopNotifyViewModel)notificationObj.DataContext);
                string strErrMsg = string.Empty;
                string strFinalErrMsg = string.Empty;
                bool bLocalBackupSet = false;
                string strTmpUserName = string.Empty;
                string strLastSchBkpsetName = string.Empty;
                string strDontShowNotification = string.Empty;
                // Uses the parameter, which hides the field of the same name. The field itself
                // isn't changed by this method.
                ShowCheckBox = !is7daysalert;

                // Brings the checkbox back in line with the file when the file says "1" (show) but
                // the view model says "don't show". The setter then writes "1" again. The opposite
                // mismatch, "0" in the file with the box unticked, is left as it is.
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "desktopnotify", ref strDontShowNotification);
                if (strDontShowNotification == "1" && vm.IsDontShowNotificationSelected)
                {
                    vm.IsDontShowNotificationSelected = false;
                }
                // Refreshes quota values for the profile user on the target view model before any
                // layout decision is made.
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "UserName", ref strTmpUserName);
                TrayViewModelService.Instance.QuotaHelper.GetQuotaValue(strTmpUserName, vm);

                // Resets the labels to English defaults. ChangeDisplayTextToRestore below then
                // replaces them with localized backup or restore wording.
                InitializeResources(vm);
                // Reads vm.LoggedInUser before it is updated further down, so the value set by
                // SetUserName or by an earlier call decides this. A null value throws here and the
                // catch skips the whole layout.
                bIsMobileOnlyAcc = ObjUtil.CheckforMobileOnlyAcc(vm.LoggedInUser.Trim());
                string strSubAcc = string.Empty;
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\" + strTmpUserName + "\\", IBWINSERVERINI, ELMERAIDRIVE, "SUBACC", ref strSubAcc);

                // This comparison is case-sensitive and done before trimming. For "status" the set
                // name stays empty, so local detection rests on GetBackupsetType with an empty
                // name.
                if (type != "status")
                {
                    ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "LastSchBkpset", ref strLastSchBkpsetName);
                }
                // Passes this instance's LoggedInUser, which can differ from the target view
                // model's.
                BackupSetType? backupSetType = ObjUtil.GetBackupsetType(strLastSchBkpsetName, LoggedInUser.Trim());
                // A set counts as local when its type is Local or its name ends in "[local]" in
                // any letter case, for example "MyDocs[Local]".
                if ((backupSetType != null && backupSetType == BackupSetType.Local) || strLastSchBkpsetName.ToLowerInvariant().EndsWith("[local]"))
                {
                    bLocalBackupSet = true;
                }
                // The view model's identity is now taken from the profile UserName read above.
                vm.LoggedInUser = strTmpUserName;
                vm.UserProfile = strTmpUserName;
                // Runs before the layout, so the desktopnotification branch can still hide sync
                // status when ShowSyncNotify is "0".
                UpdateSyncStatus(vm);
                // Badge letter, for example "abc" gives "A". An empty name leaves the previous
                // letter in place.
                if (!string.IsNullOrEmpty(strTmpUserName))
                    vm.LoggedInUser1stLetter = strTmpUserName.Substring(0, 1).ToUpper();

                // Mobile-only accounts with a non-local set get a minimal pop-up and skip the
                // per-type switch. UpdateVisibilityForRalvabexAccount is skipped too, so the
                // PARTNER rule does not apply on this path.
                if (bIsMobileOnlyAcc && !bLocalBackupSet)
                {
                    //Mobile only account.
                    vm.StatsVisible = false;
                    vm.DontShowNotificationVisibility = false;
                    vm.ErrorMessage = string.Empty;
                    vm.ScheduledTime = string.Empty;
                    vm.SyncStatusVisibility = false;
                    vm.UpgradeNowVisibility = true;
                    return;
                }
                else
                {
                    // Defaults shared by all three layouts. A type string that matches no case
                    // keeps these values with the localized labels and skips straight to the
                    // PARTNER rule.
                    vm.StatsVisible = true;
                    vm.DontShowNotificationVisibility = true;
                    vm.UpgradeNowVisibility = true;
                    ChangeDisplayTextToRestore(vm);

                    // Normalised only here, so " Status " becomes "status" and matches below,
                    // although the earlier set-name check already treated it as a non-status type.
                    type = type.Trim().ToLowerInvariant();
                    switch (type)
                    {
                        // Error layout: the stats block is hidden and the message already in
                        // ErrorMessage is shown through ScheduledTime. This branch doesn't read
                        // bShowUpgrade1, so callers' true or false for the last argument makes no
                        // difference here.
                        case "errornotification":
                            {
                                vm.StatsVisible = false;
                                if (ShowCheckBox)
                                {
                                    vm.DontShowNotificationVisibility = true;
                                }
                                else
                                {
                                    vm.DontShowNotificationVisibility = false;
                                }
                                // Requires ErrorMessage to be set before the call. Every caller in
                                // this class sets it first.
                                vm.ScheduledTime = vm.ErrorMessage;
                                if (bShowUpgrade)
                                {
                                    vm.UpgradeNowVisibility = true;
                                }
                                else
                                {
                                    vm.UpgradeNowVisibility = false;
                                }
                            }
                            break;
                        case "desktopnotification":
                            {
                                // Reaching this branch as mobile-only means the set is local,
                                // because the non-local mobile-only case returned above. The
                                // upgrade button is then forced on through bShowUpgrade.
                                if (bIsMobileOnlyAcc)
                                {
                                    vm.SetQuotaDisplay = false;
                                    bShowUpgrade = true;
                                }
                                else
                                {
                                    // Reads usage bytes from this instance's UserProfile folder,
                                    // not the view model's. A value above 0 turns the quota
                                    // display on, and nothing here sets it back to false.
                                    string nUsageSpace = string.Empty;
                                    ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\" + UserProfile.Trim() + "\\", IBWINSERVERINI, ELMERAIDRIVE, "USPACEBYTES", ref nUsageSpace);
                                    if (!string.IsNullOrEmpty(nUsageSpace))
                                    {

                                        // A non-numeric usage value throws and the outer catch
                                        // abandons the rest of the layout.
                                        if (Convert.ToDouble(Convert.ToInt64(nUsageSpace)) > 0)
                                        {
                                            vm.SetQuotaDisplay = true;
                                        }
                                    }
                                }
                                string sNotify = string.Empty;
                                // A ShowSyncNotify value of "0" in the Sync section hides the sync
                                // row that UpdateSyncStatus may have shown. Any other value, or no
                                // value, keeps the current state.
                                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\" + UserProfile.Trim() + "\\\\", IBWINSERVERINI, "Sync", "ShowSyncNotify", ref sNotify);
                                if (!string.IsNullOrEmpty(sNotify))
                                {
                                    if (sNotify == "0")
                                        if (vm.SyncStatusVisibility)
                                            vm.SyncStatusVisibility = false;
                                }
                                vm.ScheduledTime = string.Empty;

                                vm.StatsVisible = true;

                                vm.DontShowNotificationVisibility = true;

                                vm.ErrorMessage = string.Empty;

                                // A considered count of 0 hides its row and blanks the number. The
                                // other three counts are always written, with "0" when there were
                                // none.
                                if (nTotCnt > 0)
                                {
                                    vm.TotalFiles = Convert.ToString(nTotCnt);
                                    vm.FilesConsideredForBackupVisibility = true;
                                }
                                else
                                {
                                    vm.TotalFiles = string.Empty;
                                    vm.FilesConsideredForBackupVisibility = false;
                                }

                                vm.AlreadyPresentFiles = Convert.ToString(nTotSyncCnt);

                                vm.FilesFailed = Convert.ToString(nTotErrCnt);

                                vm.BackedFiles = Convert.ToString(nTotBkdCnt);

                                string strCutoff = string.Empty;
                                // A value of "1" under ABORT_REASON_sch means the last scheduled
                                // run hit its cut-off. The cut-off time is then read from the
                                // per-user file and placed before the next-transfer text.
                                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "ABORT_REASON_sch", ref strCutoff);
                                if (!string.IsNullOrEmpty(strCutoff) && strCutoff == "1")
                                {
                                    string strAbortReason = string.Empty;
                                    ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\" + strTmpUserName + "\\", IBWINSERVERINI, ELMERAIDRIVE, "CUTOFFTIME_ABORT", ref strAbortReason);
                                    try
                                    {
                                        // With the "g" pattern a 12-hour culture produces date,
                                        // time and AM/PM designator, which are three parts, so
                                        // time plus designator are kept. A 24-hour culture gives
                                        // two parts and keeps the time only. If the conversion
                                        // returned "", index 1 throws, and the inner catch leaves
                                        // the raw stored value in place.
                                        string[] dateTimeStr = ConvertAndGetDateTime(strAbortReason.ToString(), "g").Split(' ');
                                        if (dateTimeStr.Length > 2)
                                            strAbortReason = dateTimeStr[1] + "  " + dateTimeStr[2];
                                        else
                                            strAbortReason = dateTimeStr[1];
                                    }
                                    catch (Exception)
                                    {
                                        ObjUtil.WriteTrayTrace("Error while converting the time");
                                    }
                                    strFinalErrMsg = LocalizationUtility.GetLocalizedMessage("MSG_CUTOFFTIME_LOG") + strAbortReason + Environment.NewLine; //"The backup operation cut-off time ("
                                }
                                // Example: a cut-off line followed by "Next backup at ..." shows
                                // both on separate lines. Without a cut-off, only
                                // strNextTransferTime is shown.
                                vm.ScheduledTime = strFinalErrMsg + strNextTransferTime;

                                // True only for advanced image, SQL or VMware sets whose local
                                // encryption setting is "0". Such sets hide the "already present"
                                // row.
                                bool bLocalAdvBackup = CheckIsAdvanceLocalBackup();

                                // Row rules: the failed row appears only when the error count is
                                // above 0. The backed-up row is always shown, and the
                                // already-present row is hidden only for the advanced local sets
                                // above.
                                if (nTotErrCnt > 0)
                                {
                                    vm.StatsVisible = true;

                                    vm.ErrFilesVisibility = true;

                                    if (bLocalAdvBackup)
                                    {
                                        vm.AlreadyPresentFilesVisibility = false;

                                        vm.FilesBackedUpNowVisibility = true;
                                    }
                                    else
                                    {
                                        vm.AlreadyPresentFilesVisibility = true;

                                        vm.FilesBackedUpNowVisibility = true;
                                    }
                                }
                                else
                                {
                                    vm.ErrFilesVisibility = false;

                                    if (bLocalAdvBackup)
                                    {
                                        vm.AlreadyPresentFilesVisibility = false;

                                        vm.FilesBackedUpNowVisibility = true;
                                    }
                                    else
                                    {
                                        vm.AlreadyPresentFilesVisibility = true;

                                        vm.FilesBackedUpNowVisibility = true;
                                    }
                                }

                                // When bShowUpgrade1 is also set, the upgrade view takes over: all
                                // four count rows are hidden and the quota texts switch to the
                                // used-space and upgrade messages.
                                if (bShowUpgrade)
                                {
                                    vm.UpgradeNowVisibility = true;
                                    if (bShowUpgrade1)
                                    {
                                        vm.FilesConsideredForBackupVisibility = false;
                                        vm.AlreadyPresentFilesVisibility = false;
                                        vm.ErrFilesVisibility = false;
                                        vm.FilesBackedUpNowVisibility = false;

                                        vm.QuotaDetails = LocalizationUtility.GetLocalizedMessage("MSG_USED_ALLOWED_SPACE");
                                        vm.MoreStorage = LocalizationUtility.GetLocalizedMessage("MSG_FUTHER_BACKUP_UPGRADE");
                                    }
                                }
                                else
                                {
                                    vm.UpgradeNowVisibility = false;
                                }
                            }
                            break;

                        // Status layout: no stats and no checkbox, quota percentage reset to "0%",
                        // and the next-transfer text shown as given, unless the account checks
                        // below replace it.
                        case "status":
                            {
                                vm.StatsVisible = false;

                                vm.DontShowNotificationVisibility = false;

                                vm.ScheduledTime = strNextTransferTime;

                                vm.ErrorMessage = string.Empty;

                                vm.QuotaPercent = "0%";


                                string strExpireStatus = string.Empty;
                                vm.CancelledAccount = false;
                                // Cancelled is reset first. A C or E status then marks the account
                                // as cancelled, shows the cancel message and hides upgrade. If the
                                // check returns true with any other status, the defaults set above
                                // stay, including a visible upgrade button.
                                if (ObjUtil.CheckForCancelAccount(strTmpUserName, "", ref strExpireStatus))
                                {
                                    if (!string.IsNullOrEmpty(strExpireStatus) && (strExpireStatus == "C" || strExpireStatus == "E"))
                                    {
                                        bShowUpgrade = false;
                                        vm.ScheduledTime = LocalizationUtility.GetLocalizedMessage("MSG_ACCOUNT_CANC");
                                        vm.CancelledAccount = true;
                                        vm.UpgradeNowVisibility = false;
                                    }
                                }
                                else
                                {
                                    // Either English marker is replaced by the localized "no
                                    // scheduled jobs" text. Other next-transfer text is shown
                                    // unchanged.
                                    if (strNextTransferTime.Contains("No scheduled backup job") || strNextTransferTime.Contains("no scheduled jobs"))
                                    {
                                        vm.ScheduledTime = LocalizationUtility.GetLocalizedMessage("MSG_NOT_SCH_ANY_JOBS");
                                    }
                                    if (bShowUpgrade)
                                    {
                                        vm.UpgradeNowVisibility = true;
                                    }
                                    else
                                    {
                                        vm.UpgradeNowVisibility = false;
                                    }
                                }
                            }

                            break;
                    }
                }
                // Runs last for every path that doesn't return early, so a PARTNER plan hides the
                // upgrade button whatever the layout chose.
                UpdateVisibilityForRalvabexAccount(vm);
            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in DesktopNotifyViewModel.SetVisibiltyForGrids: " + ex.Message);
            }
        }

        /// <summary>
        /// Reads the plan of the profile UserName rather than the view model's user. Only a PARTNER
        /// plan (any case, trimmed) changes anything, and it only ever hides the button.
        /// </summary>
        private void UpdateVisibilityForRalvabexAccount(DesktopNotifyViewModel viewModel)
        {
            try
            {
                string strPlan = string.Empty;
                string strUserName = string.Empty;
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "UserName", ref strUserName);
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI, ELMERAIDRIVE, "PLAN", ref strPlan);
                if (strPlan.Trim().ToLowerInvariant() == "PARTNER".ToLowerInvariant())
                {
                    viewModel.UpgradeNowVisibility = false;
                }
            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in DesktopNotifyViewModel.UpdateVisibilityForRalvabexAccount: " + ex.Message);
            }
        }

        /// <summary>
        /// Checks the last scheduled set against four advanced set families, using exact names for
        /// the two image sets and substring matches for SQL and VMware. Each family has its own
        /// local-encryption key, and only a value of "0" makes the result true. Any other set name,
        /// missing value or exception gives false.
        /// </summary>
        private bool CheckIsAdvanceLocalBackup()
        {
            bool bLocalBackup = false;
            try
            {
                string strBackup = string.Empty;
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "LastSchBkpset", ref strBackup);
                if (strBackup.Trim() == "IDDiskImageBkset[Local]")
                {
                    strBackup = string.Empty;
                    ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "DiskImageLocalEnc", ref strBackup);
                    if (strBackup.Trim() == "0")
                    {
                        bLocalBackup = true;
                    }
                }
                else if (strBackup.Trim() == "IDSystemImageBkset[Local]")
                {
                    strBackup = string.Empty;
                    ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "DiskImageHDDLocalEnc", ref strBackup);
                    if (strBackup.Trim() == "0")
                    {
                        bLocalBackup = true;
                    }
                }
                else if (strBackup.Trim().Contains("IDSQLServerBkset"))
                {
                    strBackup = string.Empty;
                    ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "SQLServerLocalEnc", ref strBackup);
                    if (strBackup.Trim() == "0")
                    {
                        bLocalBackup = true;
                    }
                }
                else if (strBackup.Trim().Contains("IDVMwareBkset"))
                {
                    strBackup = string.Empty;
                    ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "VMwareLocalEnc", ref strBackup);
                    if (strBackup.Trim() == "0")
                    {
                        bLocalBackup = true;
                    }
                }
            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in DesktopNotifyViewModel.CheckIsAdvanceLocalBackup: " + ex.Message);
            }
            return bLocalBackup;
        }

        /// <summary>
        /// Chooses restore or backup wording from SCH_JOBTYPE and, for backups, refines the
        /// "already present" label and the title when the last set is local or Express. Restore
        /// needs the exact string "2". Any other value, including empty, gives backup wording.
        /// </summary>
        public void ChangeDisplayTextToRestore(DesktopNotifyViewModel vm)
        {
            try
            {
                #region Changes done to customize the popup errors for restore case

                String strJobType = string.Empty;
                // Uses its own Util instance built from AppPath and ExePath instead of the shared
                // ObjUtil, for the same profile reads.
                Util objUtil = new Util(AppPath, ExePath);
                objUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "SCH_JOBTYPE", ref strJobType);
                if (strJobType.Equals("2"))
                {
                    vm.FilesConsideredForBackup = LocalizationUtility.GetLocalizedMessage("MSG_FILES_CONS_RESTORE"); //"Files considered for restore:";
                    vm.FilesFailedToBackup = LocalizationUtility.GetLocalizedMessage("MSG_FILES_FAIL_RESTORE"); //"Files failed to restore:";
                    vm.FilesBackedUpNow = LocalizationUtility.GetLocalizedMessage("MSG_FILES_NOW_RESTORE"); //"Files restored now:";
                    vm.FilesAlreadyPresentInAccount = LocalizationUtility.GetLocalizedMessage("MSG_FILES_PRESENT_LOC"); //"Files already present in your system:";
                    vm.StatusTitle = LocalizationUtility.GetLocalizedMessage("MSG_RESTORE_STATUS"); //"Restore Status";
                }
                else
                {
                    vm.FilesConsideredForBackup = LocalizationUtility.GetLocalizedMessage("MSG_FILES_CONS_BACKUP"); //"Files considered for backup:";
                    vm.FilesFailedToBackup = LocalizationUtility.GetLocalizedMessage("MSG_FILES_FAIL_BACKUP"); //"Files failed to backup:";
                    vm.FilesBackedUpNow = LocalizationUtility.GetLocalizedMessage("MSG_FILES_NOW_BACKUP"); //"Files backed up now:";
                    vm.FilesAlreadyPresentInAccount = LocalizationUtility.GetLocalizedMessage("MSG_FILES_PRESENT_ACC"); //"Files already present in your account:";
                    vm.StatusTitle = LocalizationUtility.GetLocalizedMessage("MSG_BACKUP_STATUS"); //"Backup Status";
                    String strBackupType = string.Empty;
                    objUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "LastSchBkpset", ref strBackupType);
                    // The refinement needs both LastSchBkpset and CURRBACC to be non-empty.
                    // Otherwise the plain backup labels set above stay.
                    if (!String.IsNullOrEmpty(strBackupType))
                    {
                        string strUsername = string.Empty;
                        objUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "CURRBACC", ref strUsername);
                        if (!String.IsNullOrEmpty(strUsername))
                        {
                            // Checked first: a non-Express set of Local type, or any name ending
                            // in "[local]". A name such as "X Express[Local]" therefore gets the
                            // local title, not the Express one.
                            if ((strBackupType.Contains("Express") == false && objUtil.GetBackupsetType(strBackupType, strUsername) == BackupSetType.Local) || strBackupType.ToLowerInvariant().EndsWith("[local]"))
                            {
                                vm.FilesAlreadyPresentInAccount = LocalizationUtility.GetLocalizedMessage("MSG_FILES_PRESENT_DEVC");  //"Files already present in your device:";
                                vm.StatusTitle = LocalizationUtility.GetLocalizedMessage("MSG_LOCAL_BKP_STATUS"); //"Local Backup Status";
                                return;
                            }
                            else if (objUtil.GetBackupsetType(strBackupType, strUsername) == BackupSetType.Local && strBackupType.Contains("Express") == true)
                            {
                                vm.FilesAlreadyPresentInAccount = LocalizationUtility.GetLocalizedMessage("MSG_FILES_PRESENT_DEVC");  //"Files already present in your device:";
                                vm.StatusTitle = LocalizationUtility.GetLocalizedMessage("MSG_EXPRESS_BKP_STATUS"); //"Express Backup Status";
                                return;
                            }
                        }
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in DesktopNotifyViewModel.ChangeDisplayTextToRestore: " + ex.Message);
            }
        }

        /// <summary>
        /// Returns true for BUSINESS, for Personal or Paid without an exceeded quota, for Paid with
        /// an exceeded quota, and for Unpaid. So Paid is always true, Personal only while under
        /// quota, and any other plan or an exception is false.
        /// </summary>
        public bool GetQuotaExceedMessageStatus(string strUsrName, bool bQuotaExceeded)
        {
            String strUserPlan = string.Empty;
            bool bretVal = false;
            try
            {
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\" + strUsrName.Trim() + "\\", IBWINSERVERINI, ELMERAIDRIVE, "PLAN", ref strUserPlan);

                if (strUserPlan.Trim().ToLowerInvariant() == "BUSINESS".ToLowerInvariant())
                {
                    bretVal = true;
                }
                else if ((strUserPlan.Trim().ToLowerInvariant() == "Personal".ToLowerInvariant() || strUserPlan.Trim().ToLowerInvariant() == "Paid".ToLowerInvariant()) && (bQuotaExceeded == false))
                {
                    bretVal = true;
                }
                else if (strUserPlan.Trim().ToLowerInvariant() == "Paid".ToLowerInvariant() && bQuotaExceeded != false)
                {
                    bretVal = true;
                }

                // A separate check rather than part of the chain above. Since Unpaid matches none
                // of the earlier tests, the result is the same either way.
                if (strUserPlan.Trim().ToLowerInvariant() == "Unpaid".ToLowerInvariant())
                {
                    bretVal = true;
                }

                return bretVal;
            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in DesktopNotifyViewModel.GetQuotaExceedMessageStatus: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Event from TrayViewModelService that shows or hides the stats block on this instance.
        /// </summary>
        private void Instance_BackupStatusVisible(bool value)
        {
            StatsVisible = value;
        }

        /// <summary>
        /// When the profile user's SUBACC is "true", it marks the service's desktopViewModel as a
        /// sub-account and shows its "don't show" option. It never clears either flag, so a
        /// non-sub-account leaves them as they were. The key is spelled "Username" here, unlike the
        /// "UserName" used elsewhere.
        /// </summary>
        private void IsSubAccount()
        {
            try
            {
                string strSubAcc = string.Empty;
                string strUserName = string.Empty;
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "Username", ref strUserName);
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI, ELMERAIDRIVE, "SUBACC", ref strSubAcc);
                if (strSubAcc.Trim().ToLowerInvariant() == "true")
                {
                    TrayViewModelService.Instance.desktopViewModel.IsSubAcc = true;
                    TrayViewModelService.Instance.desktopViewModel.DontShowNotificationVisibility = true;
                }
            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in DesktopNotifyViewModel.IsSubAccount: " + ex.Message);
            }
        }
        /// <summary>
        /// To handle MyAccount spl ibwin
        /// </summary>
        public bool IsSubAcc
        {
            get
            {
                return isSubAcc;
            }
            set
            {
                isSubAcc = value;
                RaisePropertyChanged("IsSubAcc");
            }
        }

        public bool DontShowNotificationVisibility
        {
            get
            {
                return dontShowNotificationVisibility;
            }
            set
            {
                dontShowNotificationVisibility = value;
                RaisePropertyChanged("DontShowNotificationVisibility");
            }
        }

        public bool SetQuotaDisplay
        {
            get
            {
                return setQuotaDisplay;
            }
            set
            {
                setQuotaDisplay = value;
                RaisePropertyChanged("SetQuotaDisplay");
            }
        }
        /// <summary>
        /// Copies sync status text pushed by TrayViewModelService onto this instance. A failure is
        /// only traced.
        /// </summary>
        private void Instance_UpdateSyncUpdateStatusEvent(string message)
        {
            try
            {
                {
                    SyncUpdateStatus = message;
                }
            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in DesktopNotifyViewModel.Instance_UpdateSyncUpdateStatusEvent: " + ex.Message);
            }
        }

        public string QuotaPercent
        {
            get
            {
                return quotaPercent;
            }
            set
            {
                if (quotaPercent != value)
                {
                    quotaPercent = value;
                    RaisePropertyChanged("QuotaPercent");
                }
            }
        }
        public bool SyncStatusVisibility
        {
            get
            {
                return syncStatusVisibility;
            }
            set
            {
                syncStatusVisibility = value;
                RaisePropertyChanged("SyncStatusVisibility");
            }
        }

        /// <summary>
        /// Raises PropertyChanged only on an actual change, so the many repeated assignments in the
        /// layout code cost nothing when the value stays the same.
        /// </summary>
        public bool UpgradeNowVisibility
        {
            get
            {
                return upgradeNowVisibility;
            }
            set
            {
                if (upgradeNowVisibility != value)
                {
                    upgradeNowVisibility = value;
                    RaisePropertyChanged("UpgradeNowVisibility");
                }
            }
        }


        /// <summary>
        /// StackTrace(true) captures file and line details when symbols are available.
        /// </summary>
        private static string GetCallStack()
        {
            StackTrace st = new StackTrace(true);
            return st.ToString();
        }

        /// <summary>
        /// Shows the sync row only when SyncEnabled in the Sync section has text other than "0" and
        /// the service holds a status text. That text is then copied to the service's
        /// desktopViewModel. An empty or "0" flag hides the row on vm, but only while
        /// desktopViewModel isn't null. Enabled sync without a status text leaves visibility
        /// unchanged.
        /// </summary>
        public void UpdateSyncStatus(DesktopNotifyViewModel vm)
        {
            try
            {
                string sEnableSyncFlag = string.Empty;
                string strUserName = string.Empty;
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "UserName", ref strUserName);
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI, "Sync", "SyncEnabled", ref sEnableSyncFlag);
                if (!string.IsNullOrEmpty(sEnableSyncFlag) && !string.Equals(sEnableSyncFlag, "0"))
                {
                    if (!string.IsNullOrEmpty(TrayViewModelService.Instance.SyncUpdateStatusInDesktopNotify))
                    {
                        vm.SyncStatusVisibility = true;
                        TrayViewModelService.Instance.desktopViewModel.SyncUpdateStatus = TrayViewModelService.Instance.SyncUpdateStatusInDesktopNotify;
                        
                    }
                }
                else
                {
                    if (TrayViewModelService.Instance.desktopViewModel != null)
                        vm.SyncStatusVisibility = false;
                }
            }
            catch (Exception)
            {
                ObjUtil.Write_TrayTrace("Error in DesktopNotifyViewModel.UpdateSyncStatus ");
            }
        }

        /// <summary>
        /// Opens the file named by SessionFile in Notepad. A blank value does nothing, and a start
        /// failure is only traced.
        /// </summary>
        private void MorecmndExecute(object obj)
        {
            string Sessionfile = "";
            try
            {
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "SessionFile", ref Sessionfile);
                if (Sessionfile.Trim() != "")
                {
                    System.Diagnostics.Process.Start("notepad.exe", Sessionfile.Trim());
                }
            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in DesktopNotifyViewModel.MorecmndExecute: " + ex.Message);
            }
        }

        /// <summary>
        /// Starts a new thread on every click so the UI thread never waits. UpgradeAccount's
        /// TryEnter turns overlapping clicks into no-ops.
        /// </summary>
        private void UpgardeSpaceCommand(object obj)
        {
            Thread threadUpgradeButton = new Thread(new ThreadStart(UpgradeAccount));
            threadUpgradeButton.Start();
        }

        /// <summary>
        /// Runs on the worker thread. If another request holds the lock it returns at once without
        /// waiting. The target user is the service desktopViewModel's UserProfile when this
        /// instance has one, and otherwise the profile UserName.
        /// </summary>
        private void UpgradeAccount()
        {
            if (Monitor.TryEnter(lockUpgradeButton) == true)
            {
                string strProfileName = "";
                try
                {
                    if (!string.IsNullOrEmpty(UserProfile))
                        strProfileName = TrayViewModelService.Instance.desktopViewModel.UserProfile;
                    else
                        ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "UserName", ref strProfileName);
                    TrayViewModelService.Instance.RaiseCallBriveDorWebLinks("upgrade", strProfileName);
                }
                catch (Exception ex)
                {
                    ObjUtil.Write_TrayTrace("Error in DesktopNotifyViewModel.UpgradeAccount: " + ex.Message);
                }
                // Keeps the lock for one second after the request is raised, so repeated clicks
                // within that second are dropped.
                Thread.Sleep(1000);
                Monitor.Exit(lockUpgradeButton);
            }
        }

        private async void UpdateQuotaCommand(object obj)
        {
        }

        /// <summary>
        /// Raises the event directly, so a handler must be attached before this command runs.
        /// </summary>
        private void ClosePopUpCommand(object obj)
        {
            CloseAppEvent();
        }

        /// <summary>
        /// Builds the scheduled-job error text for the given view model. It reads the current job
        /// name file, which falls back to "Backup", and the last scheduled set, then works out
        /// whether that set is local. The text itself comes from GetTimeDiffNotification, with
        /// strErrString used as a user name. Afterwards the stats block is hidden and the
        /// sub-account flags are refreshed.
        /// </summary>
        public void SetErrorMessage(DesktopNotifyViewModel viewModel, string strErrString)
        {
            try
            {
                ObjUtil.Write_TrayTrace("SetErrorMessage()");
                bool bLocalBackup = false;
                string strdatetimeAndutc = string.Empty;
                string backeduptype = string.Empty;
                string strBkSet = string.Empty;
                // The file is "ibwincurjobname_" plus the current profile name, stripped of
                // special characters, plus ".txt", in AppPath\IBCOMMON\. Unlike most paths here, a
                // backslash is placed between AppPath and IBCOMMON.
                ObjUtil.Read_File_ASCII(AppPath + "\\" + IBCOMMON + "\\",
                    "ibwincurjobname_" + Util.StripSpecialChars(Util.GetCurrentProfilename()) + ".txt",
                    ref strdatetimeAndutc);

                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "LastSchBkpset", ref strBkSet);
                if (string.IsNullOrEmpty(strdatetimeAndutc))
                {
                    strdatetimeAndutc = "Backup";
                }

                // A null UserProfile throws at Trim, and the catch then skips the message step and
                // the flags.
                BackupSetType? backupSetType = ObjUtil.GetBackupsetType(strBkSet, UserProfile.Trim());

                if ((backupSetType != null && backupSetType == BackupSetType.Local) || strBkSet.ToLowerInvariant().EndsWith("[local]"))
                {
                    bLocalBackup = true;
                }
                SetErrorMessageIfOperationFailed(viewModel, strErrString, bLocalBackup, strdatetimeAndutc);
                viewModel.StatsVisible = false;
                IsSubAccount();
            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in DesktopNotifyViewModel.SetErrorMessage: " + ex.Message);
            }
        }

        /// <summary>
        /// Clears any earlier error text, then lets GetTimeDiffNotification decide whether a new
        /// one applies. strErrString is passed on as the user whose per-user file is read, and an
        /// empty value means the profile UserName.
        /// </summary>
        private void SetErrorMessageIfOperationFailed(DesktopNotifyViewModel viewModel, string strErrString, bool bIsLocalBackup, string OpType)
        {
            try
            {
                ObjUtil.Write_TrayTrace("SetErrorMessageIfOperationFailed()");
                string strSBKSets = string.Empty;
                string strProfileUserName = string.Empty;
                string strExpireStatus = string.Empty;
                if (!string.IsNullOrEmpty(viewModel.ErrorMessage))
                {
                    viewModel.ErrorMessage = string.Empty;
                }
                GetTimeDiffNotification(strErrString, viewModel);
            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in DesktopNotifyViewModel.SetErrorMessageIfOperationFailed: " + ex.Message);
            }
        }
        /// <summary>
        /// Read by ShowBackupNotificationScreen1, which clears a stale cancelled-account flag while
        /// this is true.
        /// </summary>
        public bool IsLoginChanged { get; set; }

        /// <summary>
        /// Builds the "drive not connected" message for a scheduled set. It matches the set name
        /// case-insensitively against a fixed series of set families in order and reads the drive
        /// letter from that family's key. The message then takes the form letter + ":\", for
        /// example "E" gives "E:\". Most families first try a per-user or family key and fall back
        /// to a shared drive key when it is empty.
        /// </summary>
        private void CheckDriveConnectionStatusForSchBackup(DesktopNotifyViewModel viewModel, string SelectedBackupSet, string strUserName)
        {
            string strPortablepath = "PortableDrive";
            try
            {
                // Case-sensitive and untrimmed, and it only changes the key used by the final else
                // branch.
                if (SelectedBackupSet.StartsWith("LocalBackupSet_"))
                {
                    strPortablepath = "LocalPortableDrive";
                }
                if (SelectedBackupSet.Trim().ToLower() == (Constants.SYSTEM_BKPSET + "[Local]").Trim().ToLower())
                {
                    string backuppath = string.Empty;
                    ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI, ELMERAIDRIVE, "EMBLOCALBACKUPPATH", ref backuppath);
                    // The message is written once with whatever was read, even an empty drive, and
                    // rewritten below if the fallback key is needed.
                    viewModel.ErrorMessage = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_DRIVE_NOT_CONNECTED"), LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_TO_CONTINUE_SCH"), backuppath + ":\\");

                    if (string.IsNullOrEmpty(backuppath))
                    {
                        backuppath = string.Empty;
                        ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "LocalPortableDrive", ref backuppath);
                        viewModel.ErrorMessage = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_DRIVE_NOT_CONNECTED"), LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_TO_CONTINUE_SCH"), backuppath + ":\\");
                    }
                }
                else if (SelectedBackupSet.Trim().ToLower() == (Constants.SYSTEM_BKPSET + "[Express]").Trim().ToLower())
                {
                    string backuppath = string.Empty;
                    ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI, ELMERAIDRIVE, "EMBEXPRESSBACKUPPATH", ref backuppath);
                    viewModel.ErrorMessage = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_DRIVE_NOT_CONNECTED"), LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_TO_CONTINUE_SCH"), backuppath + ":\\");
                    if (string.IsNullOrEmpty(backuppath))
                    {
                        backuppath = string.Empty;
                        ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "PortableDrive", ref backuppath);
                        viewModel.ErrorMessage = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_DRIVE_NOT_CONNECTED"), LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_TO_CONTINUE_SCH"), backuppath + ":\\");
                    }
                }
                else if (SelectedBackupSet.Trim().ToLower() == "IDDiskImageBkset[Local]".Trim().ToLower()
                    || (SelectedBackupSet.Trim().ToLower() == "IDSystemImageBkset[Local]".Trim().ToLower()))
                {
                    string backuppath = string.Empty;
                    ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "DISKIMGLOCALBACKUPPATH", ref backuppath);
                    viewModel.ErrorMessage = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_DRIVE_NOT_CONNECTED"), LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_TO_CONTINUE_SCH"), backuppath + ":\\");

                    if (string.IsNullOrEmpty(backuppath))
                    {
                        backuppath = string.Empty;
                        ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "LocalPortableDrive", ref backuppath);
                        viewModel.ErrorMessage = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_DRIVE_NOT_CONNECTED"), LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_TO_CONTINUE_SCH"), backuppath + ":\\");
                    }
                }
                else if (SelectedBackupSet.Trim().ToLower() == "IDDiskImageBkset[Express]".Trim().ToLower() || SelectedBackupSet.Trim().ToLower() == "IDSystemImageBkset[Express]".Trim().ToLower())
                {
                    string backuppath = string.Empty;
                    ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "DISKIMGEXPRESSBACKUPPATH", ref backuppath);
                    viewModel.ErrorMessage = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_DRIVE_NOT_CONNECTED"), LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_TO_CONTINUE_SCH"), backuppath + ":\\");

                    if (string.IsNullOrEmpty(backuppath))
                    {
                        backuppath = string.Empty;
                        ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "PortableDrive", ref backuppath);
                        viewModel.ErrorMessage = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_DRIVE_NOT_CONNECTED"), LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_TO_CONTINUE_SCH"), backuppath + ":\\");
                    }
                }
                else if (SelectedBackupSet.ToLower().Contains("IDORACLEBkset".ToLower()) && SelectedBackupSet.Trim().ToLower().Contains("[Express]".ToLower()))
                {
                    string backuppath = string.Empty;
                    ObjUtil.ReadUserProfile(IDComponent.Utility.Util.GetLocalPath(), string.Format("\\{0}\\{1}", IBCOMMON, IBWINIDRIVEINI), ELMERAIDRIVE, "ORACLE_EXPRESSDRIVE", ref backuppath);
                    viewModel.ErrorMessage = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_DRIVE_NOT_CONNECTED"), LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_TO_CONTINUE_SCH"), backuppath + ":\\");
                    if (string.IsNullOrEmpty(backuppath))
                    {
                        backuppath = string.Empty;
                        ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "PortableDrive", ref backuppath);
                        viewModel.ErrorMessage = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_DRIVE_NOT_CONNECTED"), LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_TO_CONTINUE_SCH"), backuppath + ":\\");
                    }
                }
                else if (SelectedBackupSet.Trim().ToLower().Contains("IDORACLEBkset".ToLower()) && SelectedBackupSet.Trim().ToLower().Contains("[Local]".ToLower()))
                {
                    string backuppath = string.Empty;
                    ObjUtil.ReadUserProfile(IDComponent.Utility.Util.GetLocalPath(), string.Format("\\{0}\\{1}", IBCOMMON, IBWINIDRIVEINI), ELMERAIDRIVE, "ORACLE_LOCALDRIVE", ref backuppath);
                    viewModel.ErrorMessage = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_DRIVE_NOT_CONNECTED"), LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_TO_CONTINUE_SCH"), backuppath + ":\\");
                    if (string.IsNullOrEmpty(backuppath))
                    {
                        backuppath = string.Empty;
                        ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "LocalPortableDrive", ref backuppath);
                        viewModel.ErrorMessage = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_DRIVE_NOT_CONNECTED"), LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_TO_CONTINUE_SCH"), backuppath + ":\\");
                    }
                }
                else if (SelectedBackupSet.Trim().ToLower() == (Constants.SHP_BKPSET + "[Local]").Trim().ToLower())
                {
                    string backuppath = string.Empty;
                    ObjUtil.ReadUserProfile(IDComponent.Utility.Util.GetLocalPath(), string.Format("\\{0}\\{1}", IBCOMMON, IBWINIDRIVEINI), ELMERAIDRIVE, "SHAREPOINT_LOCALDRIVE", ref backuppath);
                    viewModel.ErrorMessage = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_DRIVE_NOT_CONNECTED"), LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_TO_CONTINUE_SCH"), backuppath + ":\\");
                    if (string.IsNullOrEmpty(backuppath))
                    {
                        backuppath = string.Empty;
                        ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "LocalPortableDrive", ref backuppath);
                        viewModel.ErrorMessage = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_DRIVE_NOT_CONNECTED"), LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_TO_CONTINUE_SCH"), backuppath + ":\\");
                    }
                }
                else if (SelectedBackupSet.Trim().ToLower() == (Constants.SHP_BKPSET + "[Express]").Trim().ToLower())
                {
                    string backuppath = string.Empty;
                    ObjUtil.ReadUserProfile(IDComponent.Utility.Util.GetLocalPath(), string.Format("\\{0}\\{1}", IBCOMMON, IBWINIDRIVEINI), ELMERAIDRIVE, "SHAREPOINT_EXPRESSDRIVE", ref backuppath);
                    viewModel.ErrorMessage = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_DRIVE_NOT_CONNECTED"), LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_TO_CONTINUE_SCH"), backuppath + ":\\");
                    if (string.IsNullOrEmpty(backuppath))
                    {
                        backuppath = string.Empty;
                        ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "PortableDrive", ref backuppath);
                        viewModel.ErrorMessage = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_DRIVE_NOT_CONNECTED"), LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_TO_CONTINUE_SCH"), backuppath + ":\\");
                    }
                }
                else if (SelectedBackupSet.Trim().ToLower().Contains((IDComponent.Utility.Constants.EXCH_BKPSET ?? "").Trim().ToLower()))
                {
                    string backuppath = string.Empty;
                    // Exchange sets choose the Express or Local key from the "[express]" suffix
                    // and have no fallback key.
                    if (SelectedBackupSet.Trim().ToLower().EndsWith("[express]"))
                    {
                        ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "APIEXCHANGE_EXPRESSDRIVE", ref backuppath);
                        viewModel.ErrorMessage = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_DRIVE_NOT_CONNECTED"), LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_TO_CONTINUE_SCH"), backuppath + ":\\");
                    }
                    else
                    {
                        ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "APIEXCHANGE_LOCALDRIVE", ref backuppath);
                        viewModel.ErrorMessage = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_DRIVE_NOT_CONNECTED"), LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_TO_CONTINUE_SCH"), backuppath + ":\\");
                    }
                }
                else if (SelectedBackupSet.Trim().ToLower().Contains((IDComponent.Utility.Constants.EXCH_BRICK_BKPSET ?? "").Trim().ToLower()))
                {
                    string backuppath = string.Empty;
                    if (SelectedBackupSet.Trim().ToLower().EndsWith("[express]"))
                    {
                        ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "EXCHBRICK_EXPRESSDRIVE", ref backuppath);
                        viewModel.ErrorMessage = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_DRIVE_NOT_CONNECTED"), LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_TO_CONTINUE_SCH"), backuppath + ":\\");
                    }
                    else
                    {
                        ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "EXCHBRICK_LOCALDRIVE", ref backuppath);
                        viewModel.ErrorMessage = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_DRIVE_NOT_CONNECTED"), LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_TO_CONTINUE_SCH"), backuppath + ":\\");
                    }
                }
                else if (SelectedBackupSet.Trim().ToLower() == "IDHyperVBkset[Local]".Trim().ToLower())
                {
                    string backuppath = string.Empty;
                    ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI, ELMERAIDRIVE, "HYPERV_LOCALDRIVE", ref backuppath);
                    viewModel.ErrorMessage = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_DRIVE_NOT_CONNECTED"), LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_TO_CONTINUE_SCH"), backuppath + ":\\");
                    if (string.IsNullOrEmpty(backuppath))
                    {
                        backuppath = string.Empty;
                        ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "HYPERV_LOCALDRIVE", ref backuppath);
                        viewModel.ErrorMessage = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_DRIVE_NOT_CONNECTED"), LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_TO_CONTINUE_SCH"), backuppath + ":\\");
                    }
                }
                else if (SelectedBackupSet.Trim().ToLower() == "IDHyperVBkset[Express]".Trim().ToLower())
                {
                    string backuppath = string.Empty;
                    ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI, ELMERAIDRIVE, "HYPERV_EXPRESSDRIVE", ref backuppath);
                    viewModel.ErrorMessage = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_DRIVE_NOT_CONNECTED"), LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_TO_CONTINUE_SCH"), backuppath + ":\\");
                    if (string.IsNullOrEmpty(backuppath))
                    {
                        backuppath = string.Empty;
                        ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "HYPERV_EXPRESSDRIVE", ref backuppath);
                        viewModel.ErrorMessage = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_DRIVE_NOT_CONNECTED"), LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_TO_CONTINUE_SCH"), backuppath + ":\\");
                    }
                }
                else if (SelectedBackupSet.Trim().ToLower().Contains("IDVMwareBkset".Trim().ToLower()) && SelectedBackupSet.Trim().ToLower().Contains("[Express]".Trim().ToLower()))
                {
                    string backuppath = string.Empty;
                    ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI, ELMERAIDRIVE, "VMWARE_EXPRESSDRIVE", ref backuppath);
                    viewModel.ErrorMessage = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_DRIVE_NOT_CONNECTED"), LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_TO_CONTINUE_SCH"), backuppath + ":\\");
                    if (string.IsNullOrEmpty(backuppath))
                    {
                        backuppath = string.Empty;
                        ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "VMWARE_EXPRESSDRIVE", ref backuppath);
                        viewModel.ErrorMessage = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_DRIVE_NOT_CONNECTED"), LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_TO_CONTINUE_SCH"), backuppath + ":\\");
                    }
                }
                else if (SelectedBackupSet.Trim().ToLower().Contains("IDVMwareBkset".Trim().ToLower()) && SelectedBackupSet.Trim().ToLower().Contains("[Local]".Trim().ToLower()))
                {
                    string backuppath = string.Empty;
                    ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI, ELMERAIDRIVE, "VMWARE_LOCALDRIVE", ref backuppath);
                    viewModel.ErrorMessage = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_DRIVE_NOT_CONNECTED"), LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_TO_CONTINUE_SCH"), backuppath + ":\\");
                    if (string.IsNullOrEmpty(backuppath))
                    {
                        backuppath = string.Empty;
                        ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "VMWARE_LOCALDRIVE", ref backuppath);
                        viewModel.ErrorMessage = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_DRIVE_NOT_CONNECTED"), LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_TO_CONTINUE_SCH"), backuppath + ":\\");
                    }
                }
                else if (SelectedBackupSet.Trim().ToLower().Contains("IDSQLServerBkset".Trim().ToLower()) && SelectedBackupSet.Trim().ToLower().Contains("[Express]".Trim().ToLower()))
                {
                    string backuppath = string.Empty;
                    ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI, ELMERAIDRIVE, "SQL_EXPRESSDRIVE", ref backuppath);
                    viewModel.ErrorMessage = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_DRIVE_NOT_CONNECTED"), LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_TO_CONTINUE_SCH"), backuppath + ":\\");
                    if (string.IsNullOrEmpty(backuppath))
                    {
                        backuppath = string.Empty;
                        ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "SQL_EXPRESSDRIVE", ref backuppath);
                        viewModel.ErrorMessage = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_DRIVE_NOT_CONNECTED"), LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_TO_CONTINUE_SCH"), backuppath + ":\\");
                    }
                }
                else if (SelectedBackupSet.Trim().ToLower().Contains("IDSQLServerBkset".Trim().ToLower()) && SelectedBackupSet.Trim().ToLower().Contains("[Local]".Trim().ToLower()))
                {
                    string backuppath = string.Empty;
                    ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI, ELMERAIDRIVE, "SQL_LOCALDRIVE", ref backuppath);
                    viewModel.ErrorMessage = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_DRIVE_NOT_CONNECTED"), LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_TO_CONTINUE_SCH"), backuppath + ":\\");
                    if (string.IsNullOrEmpty(backuppath))
                    {
                        backuppath = string.Empty;
                        ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "SQL_LOCALDRIVE", ref backuppath);
                        viewModel.ErrorMessage = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_DRIVE_NOT_CONNECTED"), LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_TO_CONTINUE_SCH"), backuppath + ":\\");
                    }
                }
                else if (SelectedBackupSet.Trim().ToLower().Contains("IDSystemStateBkset".Trim().ToLower()) && SelectedBackupSet.Trim().ToLower().Contains("[Express]".Trim().ToLower()))
                {
                    string backuppath = string.Empty;
                    ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI, ELMERAIDRIVE, "SYSTEMSTATE_EXPRESSDRIVE", ref backuppath);
                    viewModel.ErrorMessage = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_DRIVE_NOT_CONNECTED"), LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_TO_CONTINUE_SCH"), backuppath + ":\\");
                    if (string.IsNullOrEmpty(backuppath))
                    {
                        backuppath = string.Empty;
                        ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "SYSTEMSTATE_EXPRESSDRIVE", ref backuppath);
                        viewModel.ErrorMessage = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_DRIVE_NOT_CONNECTED"), LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_TO_CONTINUE_SCH"), backuppath + ":\\");
                    }
                }
                else if (SelectedBackupSet.Trim().ToLower().Contains("IDSystemStateBkset".Trim().ToLower()) && SelectedBackupSet.Trim().ToLower().Contains("[Local]".Trim().ToLower()))
                {
                    string backuppath = string.Empty;
                    ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI, ELMERAIDRIVE, "SYSTEMSTATE_LOCALDRIVE", ref backuppath);
                    viewModel.ErrorMessage = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_DRIVE_NOT_CONNECTED"), LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_TO_CONTINUE_SCH"), backuppath + ":\\");
                    if (string.IsNullOrEmpty(backuppath))
                    {
                        backuppath = string.Empty;
                        ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "SYSTEMSTATE_LOCALDRIVE", ref backuppath);
                        viewModel.ErrorMessage = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_DRIVE_NOT_CONNECTED"), LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_TO_CONTINUE_SCH"), backuppath + ":\\");
                    }
                }
                else
                {
                    // Default for any other set: PortableDrive, or LocalPortableDrive for names
                    // starting with "LocalBackupSet_".
                    string backuppath = string.Empty;
                    ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, strPortablepath, ref backuppath);
                    viewModel.ErrorMessage = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_DRIVE_NOT_CONNECTED"), LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_TO_CONTINUE_SCH"), backuppath + ":\\");
                }
            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace(" CheckDriveConnectionStatusForSchBackup  " + ex.Message);
            }
        }

        /// <summary>
        /// Returns a rewritten message only when it contains "send the error report". Otherwise it
        /// returns "", and callers keep their own text. As a side effect, a message containing both
        /// "account" and "cancelled" (case-sensitive) marks the service's desktopViewModel as
        /// cancelled. Any exception yields "".
        /// </summary>
        public string CheckAndSetErrorMessage(string errorMessage)
        {
            string finalErrorMessage = string.Empty;
            try
            {

                ObjUtil.Write_TrayTrace("CheckAndSetErrorMessage()");
                string pattern = "send the error report";
                if (!string.IsNullOrEmpty(errorMessage))
                {
                    if (errorMessage.Contains(pattern))
                    {
                        ReplaceTextWithHyperLink(errorMessage, pattern, ref finalErrorMessage);

                    }
                    if (errorMessage.Contains("account") && errorMessage.Contains("cancelled"))
                        TrayViewModelService.Instance.desktopViewModel.CancelledAccount = true;
                }

                return finalErrorMessage;

            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in CheckAndSetErrorMessage " + ex.Message);
                return "";
            }
        }

        /// <summary>
        /// Raises PropertyChanged on every set, even when the value didn't change.
        /// </summary>
        public bool LinkVisibility
        {
            get
            {
                return linkvis;
            }
            set
            {
                if (linkvis != value)
                {
                    linkvis = value;
                }
                RaisePropertyChanged("LinkVisibility");
            }
        }

        /// <summary>
        /// Turns LinkVisibility on and replaces each occurrence of the phrase with a single space.
        /// Example: "Please send the error report now" becomes "Please   now".
        /// </summary>
        private void ReplaceTextWithHyperLink(string errorMessage, string hyperlinkText, ref string finalErrorMessage)
        {
            try
            {


                try
                {
                    ObjUtil.Write_TrayTrace("ReplaceTextWithHyperLink()");

                    LinkVisibility = true;
                    finalErrorMessage = errorMessage.Replace(hyperlinkText, " ");



                }
                catch (Exception ex)
                {
                    ObjUtil.Write_TrayTrace("Error in ReplaceTextWithHyperLink " + ex.Message);
                }
            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in ReplaceTextWithHyperLink " + ex.Message);
            }
        }

        private RelayCommand openSendErrorReport;
        public RelayCommand OpenSendErrorReport
        {
            get
            {
                if (openSendErrorReport == null)
                {
                    openSendErrorReport = new RelayCommand(OpenSendErrorReportCommand);
                }
                return openSendErrorReport;
            }
            set
            {
                openSendErrorReport = value;
            }
        }

        /// <summary>
        /// Runs on the UI dispatcher because it creates a WPF window. A window titled
        /// "SendErrorReport" is reused and brought to the front; only when none exists is a new one
        /// created and centred.
        /// </summary>
        private void OpenSendErrorReportCommand(object obj)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                int handle = FindWindow(null, "SendErrorReport");

                if (handle == 0)
                {
                    SendErrorReport senderrorreport = new SendErrorReport();
                    senderrorreport.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
                    senderrorreport.Show();
                }
                else
                {
                    SetForegroundWindow(handle);
                }
            });
        }

        #region to display backup not taken time diff in notification
        /// <summary>
        /// Builds the missed-backup or scheduled-failure message and stores it in
        /// viewModel.ErrorMessage. Nothing is written unless Notify_Err is "1" or the time since
        /// the last pop-up passes the threshold. Even then the gap since the last pop-up must reach
        /// NoofDays×24 hours and at least one whole day must have passed. It also stamps Popup_Time
        /// so the alert isn't repeated before the next interval. Timestamps are 14-digit
        /// year-month-day-hour-minute-second strings, and 8-digit ones are treated as midnight.
        /// </summary>
        private void GetTimeDiffNotification(string strErrUserName, DesktopNotifyViewModel viewModel)
        {
            try
            {

                long nTotCnt = 0;
                long nTotSyncCnt = 0;
                long nTotErrCnt = 0;
                long nTotBkdCnt = 0;
                string strNextTransferTime = string.Empty;
                bool bShowUpgrade = true;
                int noOfDays = 0;
                string strLastSuccessBackup = string.Empty;
                string PopupTime = string.Empty;
                string sTmpPopDate = string.Empty;
                DateTime dtLastSuccessBackup; DateTime dPopDate; DateTime dDateFailed;
                TimeSpan ots; TimeSpan obts; TimeSpan tsTot;
                string strErrMsg = string.Empty;
                string strFinalErrMsg = string.Empty;
                string strUserName = string.Empty;
                string strBackupsetname = "";
                this.ObjUtil.Write_TrayTrace("strErrUserName1 = " + strErrUserName);
                // strErrUserName, falling back to this profile user, selects the per-user file for
                // most reads. The Popup_Time write, the cancel check and Notifymsg use the profile
                // user strUserName.
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "UserName", ref strUserName);
                if (string.IsNullOrEmpty(strErrUserName))
                {
                    strErrUserName = strUserName;
                }
                this.ObjUtil.Write_TrayTrace("strErrUserName2 = " + strErrUserName);
                // Clamped to 1–30 days, 2 when unset, 7 when the read fails.
                noOfDays = ReadNoofDaysforNotification(strErrUserName);
                // Selects the threshold: 2 days when the schedule is empty, 7 days otherwise.
                bool bEmptySch = CheckforEmptySchJob(strErrUserName);

                string strNotify_Err = string.Empty;
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\" + strErrUserName + "\\", IBWINSERVERINI, ELMERAIDRIVE, "Notify_Err", ref strNotify_Err);
                this.ObjUtil.Write_TrayTrace("Notify_Err = " + strNotify_Err);
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\" + strErrUserName + "\\", IBWINSERVERINI, ELMERAIDRIVE, "Popup_Time", ref PopupTime);
                // Loads the last-success stamp that serves as the fallback for both Popup_Time and
                // DateFailed.
                if (string.IsNullOrEmpty(strLastSuccessBackup))
                {
                    ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\" + strErrUserName + "\\", IBWINSERVERINI, ELMERAIDRIVE, "LastSuccBkp_Noti", ref strLastSuccessBackup);
                }

                // An 8-character stamp is date-only. Appending six zeros makes it midnight, so the
                // fixed-position parse below works.
                if (strLastSuccessBackup.Length == 8)
                {
                    strLastSuccessBackup += "000000";
                }

                // Without a recorded pop-up, the last successful backup marks the start of the
                // interval.
                if (string.IsNullOrEmpty(PopupTime))
                {
                    PopupTime = strLastSuccessBackup;
                }
                else
                {
                    if (PopupTime.Length == 8)
                    {
                        PopupTime += "000000";
                    }
                }
                string strYear1; string strMonth1; string strDay1; string strHour1; string strMinute1;
                string strSecond1;
                // Fixed positions: 0–3 year, 4–5 month, 6–7 day, 8–9 hour, 10–11 minute, 12–13
                // second. A stamp shorter than 14 characters throws in Substring, and the outer
                // catch ends the method without a message.
                if (!string.IsNullOrEmpty(PopupTime))
                {
                    strYear1 = (PopupTime.Substring(0, 4));
                    strMonth1 = (PopupTime.Substring(4, 2));
                    strDay1 = (PopupTime.Substring(6, 2));
                    strHour1 = (PopupTime.Substring(8, 2));
                    strMinute1 = (PopupTime.Substring(10, 2));
                    strSecond1 = (PopupTime.Substring(12, 2));
                    dPopDate = new DateTime(int.Parse(Util.ConvertToType("Int32", strYear1)), int.Parse(Util.ConvertToType("Int32", strMonth1)), int.Parse(Util.ConvertToType("Int32", strDay1)), int.Parse(Util.ConvertToType("Int32", strHour1)), int.Parse(Util.ConvertToType("Int32", strMinute1)), int.Parse(Util.ConvertToType("Int32", strSecond1)));
                    tsTot = DateTime.Now.Subtract(dPopDate);

                    // Example: with an empty schedule and the last pop-up 2.5 days ago, 2.5 ≥ 2
                    // sets bNoSchBackup. With a schedule, the same gap stays below 7 and nothing
                    // is set.
                    if (bEmptySch == true)
                    {
                        if (tsTot.TotalDays >= 2)
                        {
                            bNoSchBackup = true;

                        }

                    }
                    else
                    {
                        if (tsTot.TotalDays >= 7)
                        {
                            bNoSchBackup = true;
                        }
                    }
                }
                ObjUtil.Write_TrayTrace("sTmpPopDate block ended");

                // Entry condition: the stored error flag is "1" or a missed backup was detected
                // above. Otherwise the method ends without changing ErrorMessage.
                if (Util.StripNull(strNotify_Err, false).Trim() == "1" || bNoSchBackup)
                {
                    string strNewSchAlert = string.Empty;
                    ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\" + strErrUserName + "\\", IBWINSERVERINI, ELMERAIDRIVE, "SchAlert", ref strNewSchAlert);
                    // A SchAlert value of "0" turns these alerts off: Notify_Err and Notifymsg are
                    // reset for this user, the text is cleared and the method stops.
                    if (strNewSchAlert == "0")
                    {
                        ObjUtil.WriteUserServerProfile("Notify_Err", "0", strErrUserName);
                        ObjUtil.WriteUserServerProfile("Notifymsg", "", strErrUserName);
                        viewModel.ErrorMessage = string.Empty;
                        return;
                    }

                    string strDateFailed = string.Empty;
                    ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\" + strErrUserName + "\\", IBWINSERVERINI, ELMERAIDRIVE, "DateFailed", ref strDateFailed);
                    // Popup_Time is read again raw, so the last-success substitution above no
                    // longer applies. An empty value now falls back to DateFailed instead.
                    ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\" + strErrUserName + "\\", IBWINSERVERINI, ELMERAIDRIVE, "Popup_Time", ref PopupTime);
                    // A missed backup with no recorded failure date uses the last successful
                    // backup date.
                    if (string.IsNullOrEmpty(strDateFailed) && bNoSchBackup)
                    {
                        strDateFailed = strLastSuccessBackup;
                    }
                    if (string.IsNullOrEmpty(PopupTime))
                    {
                        PopupTime = strDateFailed;
                    }
                    if (strDateFailed.Length == 8)
                    {
                        strDateFailed += "000000";
                    }
                    if (PopupTime.Length == 8)
                    {
                        PopupTime += "000000";
                    }
                    // Only a full 14-character DateFailed continues. Otherwise the method skips to
                    // the final block with no new text.
                    if (!string.IsNullOrEmpty(strDateFailed) && strDateFailed.Length == 14)
                    {
                        strYear1 = (PopupTime.Substring(0, 4));
                        strMonth1 = (PopupTime.Substring(4, 2));
                        strDay1 = (PopupTime.Substring(6, 2));
                        strHour1 = (PopupTime.Substring(8, 2));
                        strMinute1 = (PopupTime.Substring(10, 2));
                        strSecond1 = (PopupTime.Substring(12, 2));
                        dDateFailed = new DateTime(int.Parse(Util.ConvertToType("Int32", strDateFailed.Substring(0, 4))), int.Parse(Util.ConvertToType("Int32", strDateFailed.Substring(4, 2))), int.Parse(Util.ConvertToType("Int32", strDateFailed.Substring(6, 2))), int.Parse(Util.ConvertToType("Int32", strDateFailed.Substring(8, 2))), int.Parse(Util.ConvertToType("Int32", strDateFailed.Substring(10, 2))), int.Parse(Util.ConvertToType("Int32", strDateFailed.Substring(12, 2))));
                        dPopDate = new DateTime(int.Parse(Util.ConvertToType("Int32", strYear1)), int.Parse(Util.ConvertToType("Int32", strMonth1)), int.Parse(Util.ConvertToType("Int32", strDay1)), int.Parse(Util.ConvertToType("Int32", strHour1)), int.Parse(Util.ConvertToType("Int32", strMinute1)), int.Parse(Util.ConvertToType("Int32", strSecond1)));
                        ots = DateTime.Now.Subtract(dPopDate);
                        obts = dPopDate.Subtract(dDateFailed);
                        // Example: NoofDays 3 gives 72 hours, so a pop-up shown 80 hours ago
                        // passes the test below, while one shown 50 hours ago doesn't.
                        int hrs = (int.Parse(Util.ConvertToType("Int32", noOfDays.ToString())) * 24);

                        if (ots.TotalHours >= hrs || bNoSchBackup)
                        {
                            // When a last-success stamp exists, the day count is measured from it
                            // to now instead of from the failure date to the last pop-up.
                            if (!string.IsNullOrEmpty(strLastSuccessBackup))
                            {
                                if (strLastSuccessBackup.Length == 8)
                                {
                                    strLastSuccessBackup += "000000";
                                }
                                dtLastSuccessBackup = new DateTime(int.Parse(Util.ConvertToType("Int32", strLastSuccessBackup.Substring(0, 4))), int.Parse(Util.ConvertToType("Int32", strLastSuccessBackup.Substring(4, 2))), int.Parse(Util.ConvertToType("Int32", strLastSuccessBackup.Substring(6, 2))), int.Parse(Util.ConvertToType("Int32", strLastSuccessBackup.Substring(8, 2))), int.Parse(Util.ConvertToType("Int32", strLastSuccessBackup.Substring(10, 2))), int.Parse(Util.ConvertToType("Int32", strLastSuccessBackup.Substring(12, 2))));
                                obts = DateTime.Now.Subtract(dtLastSuccessBackup);
                            }
                            // Keeps whole days only: 9.8 days gives 9. Less than a full day gives
                            // 0, so no text is built and Popup_Time isn't updated.
                            nDiffDays = Math.Round(Math.Truncate(obts.TotalDays), 0);
                            if (nDiffDays > 0)
                            {
                                DateTime dtime = DateTime.Now;
                                // Writes the current time back in the same 14-digit layout the
                                // parser above expects.
                                sTmpPopDate = String.Format("{0:D4}{1:D2}{2:D2}{3:D2}{4:D2}{5:D2}", dtime.Year, dtime.Month, dtime.Day, dtime.Hour, dtime.Minute, dtime.Second);
                                ObjUtil.WriteUserServerProfile("Popup_Time", sTmpPopDate, strUserName);
                                string strExpireStatus = string.Empty;
                                // Cancelled (C) and expired (E) accounts get their own message and
                                // skip the Notifymsg mapping.
                                ObjUtil.CheckForCancelAccount(strUserName, "", ref strExpireStatus);
                                if (strExpireStatus == "C")
                                {
                                    strErrMsg = LocalizationUtility.GetLocalizedMessage("MSG_ACCOUNT_CANC");
                                }
                                else if (strExpireStatus == "E")
                                {
                                    strErrMsg = LocalizationUtility.GetLocalizedMessage("MSG_ACCOUNT_EXP");
                                }
                                else
                                {
                                    // Called only for its next-transfer text, which decides
                                    // between the two prefixes. The counters and the show flag are
                                    // not used further here.
                                    SetNotificationVariableCounts(false, out nTotCnt, out nTotSyncCnt, out nTotErrCnt, out nTotBkdCnt, out strNextTransferTime, out bShowUpgrade);

                                    if (strNextTransferTime.ToLowerInvariant().Contains("no scheduled jobs"))
                                    {
                                        bNoSchJob = true;
                                    }

                                    ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI, ELMERAIDRIVE, "Notifymsg", ref strFinalErrMsg);
                                    this.ObjUtil.Write_TrayTrace("sNotifymsg = " + strFinalErrMsg);
                                    TEMP_MSG_SCHBKP_NOT_TAKEN_FOR_PAST = string.Empty;
                                    // Chooses between the plain "not taken for the past" prefix
                                    // and the no-scheduled-job variant, based on bNoSchJob.
                                    if (!bNoSchJob)
                                        TEMP_MSG_SCHBKP_NOT_TAKEN_FOR_PAST = LocalizationUtility.GetLocalizedMessage("MSG_SCHBKP_NOT_TAKEN_FOR_PAST");
                                    else
                                        TEMP_MSG_SCHBKP_NOT_TAKEN_FOR_PAST = LocalizationUtility.GetLocalizedMessage("MSG_SCHBKP_NOT_TAKEN_FOR_PAST_NO_SCH_JOB");

                                    // Maps the stored Notifymsg code to text. Every "N days" style
                                    // message also sets Is7daysalert. Example for MISSEDBACKUP
                                    // with nDiffDays 9: prefix + "9" + " " + the days suffix.
                                    if (strFinalErrMsg != "")
                                    {
                                        if (strFinalErrMsg.ToUpper() == "MISSEDBACKUP")
                                        {
                                            Is7daysalert = true;
                                            strErrMsg = TEMP_MSG_SCHBKP_NOT_TAKEN_FOR_PAST + nDiffDays.ToString() + " " + LocalizationUtility.GetLocalizedMessage("MSG_SCHBKP_NOT_TAKEN_FOR_PAST_DAYS");
                                        }
                                        else if (strFinalErrMsg.ToUpper() == "NOSCHEDULEJOB")
                                        {
                                            strErrMsg = LocalizationUtility.GetLocalizedMessage("MSG_YOU_HAV_NOT_SCHD_ANY_JOBS");
                                        }
                                        else if (strFinalErrMsg.ToUpper().IndexOf("NOBACUPSETDATA_") > -1)
                                        {
                                            Is7daysalert = true;
                                            strBackupsetname = strFinalErrMsg.Substring("NOBACUPSETDATA_".Length);
                                            strErrMsg = TEMP_MSG_SCHBKP_NOT_TAKEN_FOR_PAST + nDiffDays.ToString() + " " + LocalizationUtility.GetLocalizedMessage("MSG_SCHBKP_NOT_TAKEN_FOR_PAST_DAYS_NO_ITEMS");
                                        }
                                        else if (strFinalErrMsg.ToUpper() == "LOGINFAILED_CANCEL")
                                        {
                                            strErrMsg = LocalizationUtility.GetLocalizedMessage("MSG_SCHBKP_ERR_ACC_CANC");
                                        }
                                        else if (strFinalErrMsg.ToUpper() == "LOGINFAILED_MAINTENANCE")
                                        {
                                            strErrMsg = LocalizationUtility.GetLocalizedMessage("MSG_SCHBKP_ERR_ACC_MNTC");
                                        }
                                        else if (strFinalErrMsg.ToUpper() == "LOGINFAILED_BLOCKED")
                                        {
                                            Is7daysalert = true;
                                            strErrMsg = TEMP_MSG_SCHBKP_NOT_TAKEN_FOR_PAST + nDiffDays.ToString() + " " + LocalizationUtility.GetLocalizedMessage("MSG_SCHBKP_NOT_TAKEN_FOR_PAST_ACC_BLOCKED");
                                        }
                                        else if (strFinalErrMsg.ToUpper() == "LOGINFAILED_PWD_RESET")
                                        {
                                            Is7daysalert = true;
                                            // Unlike the other N-day messages, the day count is
                                            // placed through the MSG_DAYS format string, and the
                                            // reset note follows after a blank line.
                                            strErrMsg = TEMP_MSG_SCHBKP_NOT_TAKEN_FOR_PAST + string.Format(LocalizationUtility.GetLocalizedMessage("MSG_DAYS"), nDiffDays.ToString()) + ". " + LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_CON") + LocalizationUtility.GetLocalizedMessage("MSG_EVS_LOGIN_ERR_USER_PWD_RESET")
                                                            + Environment.NewLine + Environment.NewLine + LocalizationUtility.GetLocalizedMessage("MSG_EVS_LOGIN_ERR_USER_PWD_RESET_NOTE");
                                        }
                                        else if (strFinalErrMsg.ToUpper() == "LOGINFAILED_EXPIRE")
                                        {
                                            strErrMsg = LocalizationUtility.GetLocalizedMessage("MSG_SCHBKP_ERR_ACC_EXP");
                                        }
                                        else if (strFinalErrMsg.ToUpper() == "LOCALPERMISSIONDENIED")
                                        {
                                            // The path shown is PortableDrive + ":\" + the
                                            // StrPortablePath resource + "\'.", completing the
                                            // localized permission message.
                                            string strPortablepath = string.Empty;
                                            ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "PortableDrive", ref strPortablepath);
                                            strErrMsg = LocalizationUtility.GetLocalizedMessage("MSG_SCHBKP_ERR_PERM") + strPortablepath + ":\\" + IDComponent.AppResource.ResourceDictionary.Resources.GetResource("StrPortablePath") + "\\'.";
                                        }
                                        else if (strFinalErrMsg.ToUpper() == "DRIVENOTCONNECTED")
                                        {
                                            String strMsg = string.Empty;
                                            // The drive key depends on strBackupsetname, which in
                                            // this method only the NOBACUPSETDATA_ branch assigns.
                                            if (strBackupsetname == "IDMachineBkset[Local]")
                                            {
                                                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI, ELMERAIDRIVE, "EMBLOCALBACKUPPATH", ref strMsg);
                                                strErrMsg = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_DRIVE_NOT_CONNECTED"), LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_TO_CONTINUE_SCH"), strMsg + ":\\");
                                            }
                                            else if (strBackupsetname == "IDDiskImageBkset[Local]" || strBackupsetname == "IDSystemImageBkset[Local]")
                                            {
                                                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "DISKIMGLOCALBACKUPPATH", ref strMsg);
                                                // DriveInfo throws ArgumentException for a value
                                                // that isn't a valid drive name, such as "". The
                                                // outer catch then ends the method without a
                                                // message.
                                                DriveInfo DriveName = new DriveInfo(strMsg);
                                                strErrMsg = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_DRIVE_NOT_CONNECTED"), LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_TO_CONTINUE_SCH"), strMsg + ":\\");//"Unable to continue the backup operation. The drive '" + strMsg + ":\\' is not connected to your computer."
                                            }
                                            else
                                            {
                                                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "PortableDrive", ref strMsg);
                                                strErrMsg = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_DRIVE_NOT_CONNECTED"), LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_TO_CONTINUE_SCH"), strMsg + ":\\");//"Unable to continue the backup operation. The drive '" + strMsg + ":\\' is not connected to your computer."
                                            }
                                        }

                                        else if (strFinalErrMsg.ToUpper() == "DEVICENOTCONNECTED")
                                        {
                                            string strPortableVal = string.Empty;
                                            ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "PortableNameAndType", ref strPortableVal);
                                            // The stored value is split on the backspace
                                            // character. The first part is used as the device name
                                            // only when at least two parts exist; otherwise the
                                            // name stays empty.
                                            string[] portableKeyVals = strPortableVal.Split(new[] { '\b' }, StringSplitOptions.RemoveEmptyEntries);
                                            string strPortableName = string.Empty;
                                            if (portableKeyVals.Length > 1)
                                            {
                                                strPortableName = portableKeyVals[0];
                                            }
                                            strErrMsg = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_DEVICE_NOT_CONNECTED"), LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_TO_CONTINUE_SCH"), strPortableName);
                                        }

                                        else if (strFinalErrMsg.ToUpper() == "MOBILEONLY")
                                        {
                                            strErrMsg = LocalizationUtility.GetLocalizedMessage("MSG_SCHBKP_ERR") + LocalizationUtility.GetLocalizedMessage("MSG_ACCT_MOBILE_ONLY") + ".";
                                        }
                                        else if (strFinalErrMsg.ToUpper() == "SERVICENOTRUNNING")
                                        {
                                            Is7daysalert = true;
                                            // Uses the MSG_DAYS format for the day count, then a
                                            // blank line and the description of the stopped
                                            // service, with the product name inserted.
                                            strErrMsg = TEMP_MSG_SCHBKP_NOT_TAKEN_FOR_PAST +
                                                string.Format(LocalizationUtility.GetLocalizedMessage("MSG_DAYS"), nDiffDays.ToString()) + "\n\n" +
                                                LocalizationUtility.GetLocalizedMessage("MSG_DESCRIPTION") +
                                                string.Format(LocalizationUtility.GetLocalizedMessage("MSG_SERVICE_STOPPED"), Util.ProductName) +
                                                ".";
                                        }
                                        else if (strFinalErrMsg.ToUpper() == "LOGINFAILED")
                                        {
                                            // The LOGINFAILED and the two EVS_ERR_DEVICEID
                                            // branches build their text first and then copy it
                                            // into strErrMsg.
                                            string datatype = string.Empty;
                                            ObjUtil.Read_File_ASCII(AppPath + "\\" + IBCOMMON + "\\",
                                                "ibwincurjobname_" + Util.StripSpecialChars(Util.GetCurrentProfilename()) + ".txt", ref datatype);
                                            string strLoginError = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_SCHBKP_ERR"), datatype.ToLowerInvariant()) + LocalizationUtility.GetLocalizedMessage("MSG_SCH_LOGIN_FAILED_GENERIC_MSG") + ".";
                                            strErrMsg = strLoginError;

                                        }
                                        else if (strFinalErrMsg.ToUpper() == "EVS_ERR_DEVICEID_NOT_FOUND")
                                        {
                                            string datatype = string.Empty;
                                            ObjUtil.Read_File_ASCII(AppPath + "\\" + IBCOMMON + "\\",
                                                "ibwincurjobname_" + Util.StripSpecialChars(Util.GetCurrentProfilename()) + ".txt", ref datatype);
                                            string strDeviceError = LocalizationUtility.GetLocalizedMessage("MSG_SCHBKP_ERR") + "failed to get the device information";
                                            strErrMsg = strDeviceError;

                                        }
                                        else if (strFinalErrMsg.ToUpper() == "EVS_ERR_DEVICEID_DELETED")
                                        {
                                            string datatype = string.Empty;
                                            ObjUtil.Read_File_ASCII(AppPath + "\\" + IBCOMMON + "\\", "ibwincurjobname_" + Util.StripSpecialChars(Util.GetCurrentProfilename()) + ".txt", ref datatype);
                                            string strDeviceError = LocalizationUtility.GetLocalizedMessage("MSG_SCHBKP_ERR") + "Device deleted or removed from account.";
                                            strErrMsg = strDeviceError;

                                        }
                                        else if (strFinalErrMsg.ToUpper() == "SHUTDOWN_INTERRUPTED_BKP")
                                        {
                                            strErrMsg = LocalizationUtility.GetLocalizedMessage("MSG_SCHBKP_ERR") + "machine has shut down unexpectedly.";

                                        }
                                        else if (strFinalErrMsg.ToUpper() == "LOGOFF_INTERRUPTED_BKP")
                                        {
                                            strErrMsg = LocalizationUtility.GetLocalizedMessage("MSG_SCHBKP_ERR") + "machine has logged off unexpectedly.";
                                        }
                                    }
                                    else
                                    {
                                        // A recorded alert without a Notifymsg code falls back to
                                        // the generic N-day message.
                                        Is7daysalert = true;
                                        strErrMsg = TEMP_MSG_SCHBKP_NOT_TAKEN_FOR_PAST + nDiffDays.ToString() + " " + LocalizationUtility.GetLocalizedMessage("MSG_SCHBKP_NOT_TAKEN_FOR_PAST_DAYS_FOR_ASSIST");
                                    }
                                }
                            }
                            else
                            {
                                // Not enough time has passed since the last pop-up, so the method
                                // ends with ErrorMessage still cleared.
                                return;
                            }
                        }
                    }
                    Is7daysalert = is7daysalert;
                    // Only a non-empty text replaces the current message. CheckAndSetErrorMessage
                    // may then rewrite it or flag a cancelled account.
                    if (!string.IsNullOrEmpty(strErrMsg))
                    {
                        viewModel.ErrorMessage = strErrMsg;

                    }
                    string setErrorMessage = CheckAndSetErrorMessage(viewModel.ErrorMessage);
                    if (!string.IsNullOrEmpty(setErrorMessage))
                    {
                        viewModel.ErrorMessage = setErrorMessage;
                    }
                }
            }
            catch (Exception ex)
            {
                this.ObjUtil.Write_TrayTrace("Error in GetTimeDiffNotification : " + ex.Message);
            }
            #endregion
        }

        /// <summary>
        /// Returns the alert interval in days. An empty value gives 2, values above 30 become 30
        /// and values below 1 become 2, so "45" gives 30 and "0" gives 2. If parsing throws, 7 is
        /// returned instead.
        /// </summary>
        private int ReadNoofDaysforNotification(string strUserName)
        {
            string sTmp = "0";
            try
            {
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\" + strUserName + "\\", IBWINSERVERINI, ELMERAIDRIVE, "NoofDays", ref sTmp);
                if (sTmp.Trim() == "")
                {
                    sTmp = "2";
                }
                if (int.Parse(Util.ConvertToType("Int32", sTmp)) > 30)
                {
                    sTmp = "30";
                }
                else if (int.Parse(Util.ConvertToType("Int32", sTmp)) < 1)
                {
                    sTmp = "2";
                }
                return int.Parse(Util.ConvertToType("Int32", sTmp));
            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in DesktopNotifyViewModel.ReadNoofDaysforNotification: " + ex.Message);
                return 7;
            }
        }
        /// <summary>
        /// Reports whether the schedule file lacks a usable job for the user. A missing file also
        /// records ScheduleEmpty "1" in the scheduler helper and sets its empty flag. An empty file
        /// returns true. Each non-empty line overwrites the result, so the last parsed line
        /// decides: it must have a set name, a matching user and a day.
        /// </summary>
        private bool CheckforEmptySchJob(string sUserName)
        {
            bool bEmptySch = false;
            string sSchData = string.Empty;
            try
            {
                if (System.IO.File.Exists(AppPath + IBCOMMON + "\\" + SCHDATAFILE))
                {
                    ObjUtil.Read_File(AppPath + IBCOMMON + "\\", SCHDATAFILE, ref sSchData);
                    if (!string.IsNullOrEmpty(sSchData))
                    {
                        string[] sSchArray;
                        sSchArray = sSchData.Split('\n');
                        if (sSchArray.Length != 0)
                        {
                            for (int ix = 0; ix < sSchArray.Length; ix++)
                            {
                                if (sSchArray[ix] != "")
                                {
                                    GlobalType.Scheduledval sftmp;
                                    sftmp = new GlobalType.Scheduledval();
                                    ObjUtil.LoadToSchedulerStruct(sSchArray[ix], out sftmp);

                                    if (!string.IsNullOrEmpty(sftmp.BackupsetName) && !string.IsNullOrEmpty(sftmp.username) && sftmp.username == sUserName && !string.IsNullOrEmpty(sftmp.ScheduledForDay))
                                    {
                                        bEmptySch = false;
                                    }
                                    else
                                    {
                                        bEmptySch = true;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        bEmptySch = true;
                    }
                }
                else
                {
                    TrayViewModelService.Instance.SchedulerHelper.AddToIniParams("ScheduleEmpty", "1");
                    TrayViewModelService.Instance.SchedulerHelper.GetbEmptySch = true;
                    bEmptySch = true;
                }
                return bEmptySch;
            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in DesktopNotifyViewModel.CheckforEmptySchJob: " + ex.Message);
                // A read or parse failure counts as "not empty", which selects the 7-day threshold
                // in GetTimeDiffNotification.
                return false;
            }
        }

        /// <summary>
        /// Reads the stored ErrMsg code and writes it to the trace.
        /// </summary>
        private string GetErrorInfo()
        {
            string strErrString = "";
            ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "ErrMsg", ref strErrString);
            ObjUtil.Write_TrayTrace(" GetErrorInfo() - strErrString - value is :  " + strErrString);
            return strErrString;
        }

        /// <summary>
        /// Loads the four counters of the last job and the next-transfer text. The counters come
        /// from CONSIDERCNT, SYNCCNT, ERRORCNT and BACKEDUPCNT, and an empty value counts as 0.
        /// bShownotification becomes false when nothing was considered and no ErrMsg is stored. On
        /// any exception all outputs reset to 0, "" and false.
        /// </summary>
        public void SetNotificationVariableCounts(bool bUseCurrentLoginUser, out long nTotCnt, out long nTotSyncCnt, out long nTotErrCnt, out long nTotBkdCnt, out string strNextTransferTime, out bool bShownotification)
        {
            string sTmp = "";
            string strUserName = string.Empty;
            try
            {
                // init values
                nTotCnt = 0;
                nTotSyncCnt = 0;
                nTotErrCnt = 0;
                nTotBkdCnt = 0;
                strNextTransferTime = "";
                bShownotification = true;
                // get values
                sTmp = "";
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "CONSIDERCNT", ref sTmp);
                if (sTmp != "")
                {
                    nTotCnt = long.Parse(Util.ConvertToType("Int64", sTmp));
                }
                else
                {
                    nTotCnt = 0;
                }

                sTmp = "";
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "SYNCCNT", ref sTmp);
                if (sTmp != "")
                {
                    nTotSyncCnt = long.Parse(Util.ConvertToType("Int64", sTmp));
                }
                else
                {
                    nTotSyncCnt = 0;
                }

                sTmp = "";
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "ERRORCNT", ref sTmp);
                if (sTmp == "")
                {
                    nTotErrCnt = 0;
                }
                if (sTmp != "")
                {
                    nTotErrCnt = long.Parse(Util.ConvertToType("Int64", sTmp));
                }

                sTmp = "";
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "BACKEDUPCNT", ref sTmp);
                if (sTmp != "")
                {
                    nTotBkdCnt = long.Parse(Util.ConvertToType("Int64", sTmp));
                }
                else
                {
                    nTotBkdCnt = 0;
                }


                if (nTotCnt == 0)
                {
                    string strErrString = string.Empty;
                    ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "ErrMsg", ref strErrString);
                    if (string.IsNullOrEmpty(strErrString))
                    {
                        bShownotification = false;
                    }
                }
                // Unless the caller asks for the login user, the account recorded in CURRBACC is
                // preferred.
                if (!bUseCurrentLoginUser)
                {
                    ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "CURRBACC", ref strUserName);
                }

                // An empty or "0" CURRBACC falls back to the profile UserName.
                if (string.IsNullOrEmpty(strUserName) || strUserName.Trim() == "0")
                {
                    ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "UserName", ref strUserName);
                }
                string strPasswd = "";
                ObjUtil.Read_File(AppPath + IBCOMMON + "\\" + strUserName.Trim() + "\\", strUserName.Trim() + ".txt", ref strPasswd);
                strPasswd = Util.DecryptPwd(strPasswd);

                // Refreshes scheduler data for the chosen user before asking for the next-transfer
                // text. SetSchedulerTime also receives the service's desktopViewModel.
                TrayViewModelService.Instance.SchedulerHelper.GetImmediateSchedulerData(strUserName);
                string strTmpValue = string.Empty;
                TrayViewModelService.Instance.SchedulerHelper.SetSchedulerTime(strUserName, TrayViewModelService.Instance.desktopViewModel, out strTmpValue);
                strNextTransferTime = strTmpValue;
                return;
            }
            catch (Exception ex)
            {
                // Every out parameter is assigned again because the compiler can't assume the try
                // block's assignments ran before the exception.
                nTotCnt = 0;
                nTotSyncCnt = 0;
                nTotErrCnt = 0;
                nTotBkdCnt = 0;
                strNextTransferTime = "";
                bShownotification = false;
                ObjUtil.Write_TrayTrace("Error in DesktopNotifyViewModel.SetNotificationVariableCounts: " + ex.Message);
            }
        }

        /// <summary>
        /// Copies the profile UserName into LoggedInUser and UserProfile and derives the badge
        /// letter. An empty name keeps the previous letter, and any failure is only traced.
        /// </summary>
        private void SetUserName()
        {
            try
            {
                string strUserName = string.Empty;
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "UserName", ref strUserName);
                LoggedInUser = strUserName;
                UserProfile = strUserName;
                if (!string.IsNullOrEmpty(UserProfile))
                    LoggedInUser1stLetter = UserProfile.Substring(0, 1).ToUpper();
            }
            catch (Exception ex)
            {
                ObjUtil.Write_TrayTrace("Error in DesktopNotifyViewModel.SetUserName: " + ex.Message);
            }
        }

        /// <summary>
        /// Backing field for the single upper-case letter shown as the user badge.
        /// </summary>
        private string loggedInUser1stLetter;
        public string LoggedInUser1stLetter
        {
            get
            {
                return loggedInUser1stLetter;
            }
            set
            {
                loggedInUser1stLetter = value;
                RaisePropertyChanged("LoggedInUser1stLetter");
            }
        }

        #endregion
        #region TCP Event Handling

        /// <summary>
        /// Attaches the progress handler to the TCP client operations singleton. It is never
        /// detached, so the singleton keeps this instance referenced.
        /// </summary>
        private void TcpOperations()
        {
            TCPTrayClientOperations.Instance.BackupProgressResponseReceived += new EventHandler<ProgressResponse>(BackupProgressResponseReceived);
        }

        #endregion

        //Desktop Notification        

        public void ShowBackupNotificationScreen1(ref LorsaRel.Views.Windows.DesktopNotification frmNotify, string strUserName, long nTotCnt, long nTotSyncCnt, long nTotErrCnt, long nTotBkdCnt, string strNextTransferTime, string OpType, bool bQuotaExceededMessage)
        {
            // Entry point after a job finishes. The counts are copied to the window's view model,
            // then the stored ErrMsg code is mapped to a message and a layout. Two blocks do the
            // mapping: one for a run where all four counts are zero and one for a run with counts,
            // and each knows a slightly different set of codes. The code is cleared from the
            // profile afterwards, so each error is shown once.
            try
            {
                // The window's DataContext must be a DesktopNotifyViewModel. Otherwise the cast
                // throws and the catch traces it.
                DesktopNotifyViewModel vm = ((DesktopNotifyViewModel)frmNotify.DataContext);
                // The counts are written before any early return, so even a call without a user
                // name updates them.
                vm.TotalFiles = Convert.ToString(nTotCnt);
                vm.BackedFiles = Convert.ToString(nTotBkdCnt);
                vm.AlreadyPresentFiles = Convert.ToString(nTotSyncCnt);
                vm.FilesFailed = Convert.ToString(nTotErrCnt);
                ObjUtil.Write_TrayTrace("ShowBackupNotificationScreen1 called");
                if (!string.IsNullOrEmpty(vm.ErrorMessage))
                {
                    vm.ErrorMessage = string.Empty;
                }
                // After a login change, a cancelled flag left from the previous account is
                // dropped.
                if (IsLoginChanged && vm.CancelledAccount)
                {
                    vm.CancelledAccount = false;
                }
                // Without a real user ("" or "0") nothing else is configured and ErrMsg is left in
                // the profile for a later call.
                if (string.IsNullOrEmpty(strUserName) || strUserName == "0")
                {
                    return;
                }
                string retSelBkType = string.Empty;
                bool bLocalBackupSet = false;
                ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "LastSchBkpset", ref retSelBkType);

                BackupSetType? backupSetType = ObjUtil.GetBackupsetType(retSelBkType, strUserName.Trim());
                // Same local rule as in SetVisibilityForGrids: Local set type, or a name ending in
                // "[local]" in any case.
                if ((backupSetType != null && backupSetType == BackupSetType.Local) || retSelBkType.ToLowerInvariant().EndsWith("[local]"))
                {
                    bLocalBackupSet = true;
                }

                // All four counts zero means the job processed nothing, so the stored code
                // explains why.
                if (nTotCnt == 0 && nTotSyncCnt == 0 && nTotErrCnt == 0 && nTotBkdCnt == 0)
                {
                    string strErrString = "";
                    ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "ErrMsg", ref strErrString);
                    ObjUtil.Write_TrayTrace("ShowBackupNotificationScreen1 Received strErrString :" + strErrString);
                    if (strErrString != "")
                    {
                        if (strErrString.ToUpper() == "ADVERROR")
                        {
                            vm.ErrorMessage = "Failed to continue the backup operation. Reason: There are no files to backup.";
                            // Each branch follows the same steps. It sets vm.ErrorMessage, takes
                            // the upgrade flag from IsShowUpgrade(strUserName, false), keeps
                            // CheckAndSetErrorMessage's rewrite only when it is non-empty, and
                            // calls SetVisibilityForGrids with "errornotification".
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            String strReturnString = CheckAndSetErrorMessage(vm.ErrorMessage);
                            if (!string.IsNullOrEmpty(strReturnString))
                            {
                                vm.ErrorMessage = strReturnString;
                            }
                            // The last argument has no effect in the errornotification layout, so
                            // true or false here changes nothing.
                            SetVisibilityForGrids(frmNotify, "errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }
                        else if (strErrString.ToUpper() == "NOBACUPSETDATA")
                        {
                            // The second message key depends only on whether the last set is
                            // local.
                            if (bLocalBackupSet)
                            {
                                vm.ErrorMessage = Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_BKP_ERR_NO_FILES"), LocalizationUtility.GetLocalizedMessage("MSG_LOG_OPTYPE_16"));//scheduled
                            }
                            else
                            {
                                vm.ErrorMessage = Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_BKP_ERR_NO_FILES"), LocalizationUtility.GetLocalizedMessage("MSG_LOG_OPTYPE_1"));//manual
                            }
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            String strReturnString = CheckAndSetErrorMessage(vm.ErrorMessage);
                            if (!string.IsNullOrEmpty(strReturnString))
                            {
                                vm.ErrorMessage = strReturnString;
                            }
                            SetVisibilityForGrids(frmNotify, "errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }
                        else if (strErrString.ToUpper() == "NORESTORESETDATA")
                        {
                            vm.ErrorMessage = LocalizationUtility.GetLocalizedMessage("MSG_RST_ERR_NO_FILES");
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            String strReturnString = CheckAndSetErrorMessage(vm.ErrorMessage);
                            if (!string.IsNullOrEmpty(strReturnString))
                            {
                                vm.ErrorMessage = strReturnString;
                            }
                            SetVisibilityForGrids(frmNotify, "errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }
                        else if (strErrString.ToUpper() == "PVTKEYMISMATCH" || strErrString.ToUpper() == "PVTKEYMISMATCH_RST")
                        {

                            if (strErrString.ToUpper() == "PVTKEYMISMATCH")
                            {
                                if (bLocalBackupSet)
                                {
                                    vm.ErrorMessage = Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_PERFORM_BKPOP_REASON_PVTENC_FAIL"), LocalizationUtility.GetLocalizedMessage("MSG_LOG_OPTYPE_16"));
                                }
                                else
                                {
                                    vm.ErrorMessage = Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_PERFORM_BKPOP_REASON_PVTENC_FAIL"), LocalizationUtility.GetLocalizedMessage("MSG_LOG_OPTYPE_1"));
                                }
                            }
                            else if (strErrString.ToUpper() == "PVTKEYMISMATCH_RST")
                            {
                                vm.ErrorMessage = LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_PERFORM_RESTOP_REASON_PVTENC_FAIL");
                            }
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            String strReturnString = CheckAndSetErrorMessage(vm.ErrorMessage);
                            if (!string.IsNullOrEmpty(strReturnString))
                            {
                                vm.ErrorMessage = strReturnString;
                            }
                            SetVisibilityForGrids(frmNotify, "errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }
                        else if (strErrString.ToUpper() == "OPRCANCEL" || strErrString.ToUpper() == "OPRCANCEL_RST")
                        {
                            if (strErrString.ToUpper() == "OPRCANCEL")
                            {
                                // Three-way choice for a cancelled backup: local non-Express, any
                                // name containing "express", or everything else. The
                                // counts-present block below tests StartsWith instead of Contains.
                                if (bLocalBackupSet && !retSelBkType.ToLowerInvariant().Contains("express"))
                                {
                                    vm.ErrorMessage = Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_PERFORM_BKPOP_REASON_OP_CANCEL"), LocalizationUtility.GetLocalizedMessage("MSG_LOG_OPTYPE_16"));
                                }
                                else if (retSelBkType.ToLowerInvariant().Contains("express"))
                                {
                                    vm.ErrorMessage = Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_PERFORM_BKPOP_REASON_OP_CANCEL"), LocalizationUtility.GetLocalizedMessage("MSG_LOG_OPTYPE_31"));
                                }
                                else
                                {
                                    vm.ErrorMessage = Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_PERFORM_BKPOP_REASON_OP_CANCEL"), LocalizationUtility.GetLocalizedMessage("MSG_LOG_OPTYPE_1"));
                                }
                            }
                            else if (strErrString.ToUpper() == "OPRCANCEL_RST")
                            {
                                vm.ErrorMessage = LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_PERFORM_RESTOP_REASON_OP_CANCEL");
                            }
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            String strReturnString = CheckAndSetErrorMessage(vm.ErrorMessage);
                            if (!string.IsNullOrEmpty(strReturnString))
                            {
                                vm.ErrorMessage = strReturnString;
                            }
                            SetVisibilityForGrids(frmNotify, "errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }
                        else if (strErrString.ToUpper() == "UNAMEPSWMISMATCH" || strErrString.ToUpper() == "UNAMEPSWMISMATCH_RST")
                        {
                            if (strErrString.ToUpper() == "UNAMEPSWMISMATCH")
                            {
                                if (bLocalBackupSet)
                                {
                                    vm.ErrorMessage = Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_PERFORM_BKPOP_REASON_UIDPWD_MISMATCH"), LocalizationUtility.GetLocalizedMessage("MSG_LOG_OPTYPE_16"));
                                }
                                else
                                {
                                    vm.ErrorMessage = Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_PERFORM_BKPOP_REASON_UIDPWD_MISMATCH"), LocalizationUtility.GetLocalizedMessage("MSG_LOG_OPTYPE_1"));
                                }
                            }
                            else if (strErrString.ToUpper() == "UNAMEPSWMISMATCH_RST")
                            {
                                vm.ErrorMessage = LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_PERFORM_RESTOP_REASON_UIDPWD_MISMATCH");
                            }

                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            String strReturnString = CheckAndSetErrorMessage(vm.ErrorMessage);
                            if (!string.IsNullOrEmpty(strReturnString))
                            {
                                vm.ErrorMessage = strReturnString;
                            }
                            SetVisibilityForGrids(frmNotify, "errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }
                        else if (strErrString.ToUpper() == "LOGINFAILED_CANCEL")
                        {
                            // Cancelled and expired accounts always hide the upgrade button
                            // instead of asking IsShowUpgrade. The lower-cased OpType fills the
                            // {0} slot of the localized text.
                            vm.ErrorMessage = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_SCHBKPRST_ERR_ACC_CANC"), OpType.ToLowerInvariant());//Failed to {0 backup. Reason : Account is cancelled.
                            bQuotaExceededMessage = false;
                            String strReturnString = CheckAndSetErrorMessage(vm.ErrorMessage);
                            if (!string.IsNullOrEmpty(strReturnString))
                            {
                                vm.ErrorMessage = strReturnString;
                            }
                            SetVisibilityForGrids(frmNotify, "errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }
                        else if (strErrString.ToUpper() == "LOGINFAILED_MAINTENANCE")
                        {
                            vm.ErrorMessage = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_SCHBKPRST_ERR_ACC_MNTC"), OpType.ToLowerInvariant());//Failed to {0 backup. Reason : Account is under maintenance.
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            String strReturnString = CheckAndSetErrorMessage(vm.ErrorMessage);
                            if (!string.IsNullOrEmpty(strReturnString))
                            {
                                vm.ErrorMessage = strReturnString;
                            }
                            SetVisibilityForGrids(frmNotify, "errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }
                        else if (strErrString.ToUpper() == "LOGINFAILED_BLOCKED")
                        {
                            vm.ErrorMessage = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_SCHBKPRST_ERR_ACC_BLOCKED"), OpType.ToLowerInvariant());//"Failed to {0 backup. Reason : Account is blocked."
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            String strReturnString = CheckAndSetErrorMessage(vm.ErrorMessage);
                            if (!string.IsNullOrEmpty(strReturnString))
                            {
                                vm.ErrorMessage = strReturnString;
                            }
                            SetVisibilityForGrids(frmNotify, "errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }
                        else if (strErrString.ToUpper() == "LOGINFAILED_PWD_RESET")
                        {
                            // string.Format runs over the joined localized texts, so any {0}
                            // placeholder in them receives the lower-cased OpType.
                            vm.ErrorMessage = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_CON") + LocalizationUtility.GetLocalizedMessage("MSG_EVS_LOGIN_ERR_USER_PWD_RESET")
                                + Environment.NewLine + Environment.NewLine + LocalizationUtility.GetLocalizedMessage("MSG_EVS_LOGIN_ERR_USER_PWD_RESET_NOTE"), OpType.ToLowerInvariant());

                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            String strReturnString = CheckAndSetErrorMessage(vm.ErrorMessage);
                            if (!string.IsNullOrEmpty(strReturnString))
                            {
                                vm.ErrorMessage = strReturnString;
                            }
                            SetVisibilityForGrids(frmNotify, "errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }
                        else if (strErrString.ToUpper() == "LOGINFAILED_EXPIRE")
                        {
                            vm.ErrorMessage = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_SCHBKPRST_ERR_ACC_EXP"), OpType.ToLowerInvariant());//"Failed to {0 backup. Reason : Account is expired."
                            bQuotaExceededMessage = false;
                            String strReturnString = CheckAndSetErrorMessage(vm.ErrorMessage);
                            if (!string.IsNullOrEmpty(strReturnString))
                            {
                                vm.ErrorMessage = strReturnString;
                            }
                            SetVisibilityForGrids(frmNotify, "errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }
                        else if (strErrString.ToUpper() == "LOGINFAILED")
                        {
                            string strLoginError = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_SCHBKP_ERR"), OpType.ToLowerInvariant()) + LocalizationUtility.GetLocalizedMessage("MSG_SCH_LOGIN_FAILED_GENERIC_MSG") + ".";
                            vm.ErrorMessage = strLoginError;
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            String strReturnString = CheckAndSetErrorMessage(vm.ErrorMessage);
                            if (!string.IsNullOrEmpty(strReturnString))
                            {
                                vm.ErrorMessage = strReturnString;
                            }
                            SetVisibilityForGrids(frmNotify, "errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);

                        }
                        else if (strErrString.ToUpper() == "SCH_DISABLED")
                        {
                            // Util.GetMsg receives the lower-cased OpType as its only argument.
                            vm.ErrorMessage = Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_DISABLE_SCH_JOB"), new[] { OpType.ToLowerInvariant() }); // "Scheduled {0} is disabled. Please change the scheduler settings to run this job."
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            String strReturnString = CheckAndSetErrorMessage(vm.ErrorMessage);
                            if (!string.IsNullOrEmpty(strReturnString))
                            {
                                vm.ErrorMessage = strReturnString;
                            }
                            SetVisibilityForGrids(frmNotify, "errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }
                        else if (strErrString.ToUpper() == "LOCALPERMISSIONDENIED")
                        {
                            string strPortablepath = string.Empty;
                            ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "PortableDrive", ref strPortablepath);
                            vm.ErrorMessage = LocalizationUtility.GetLocalizedMessage("MSG_SCHBKP_ERR_PERM") + strPortablepath + ":\\" + IDComponent.AppResource.ResourceDictionary.Resources.GetResource("StrPortablePath") + "\\'.";
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            String strReturnString = CheckAndSetErrorMessage(vm.ErrorMessage);
                            if (!string.IsNullOrEmpty(strReturnString))
                            {
                                vm.ErrorMessage = strReturnString;
                            }
                            SetVisibilityForGrids(frmNotify, "errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }
                        else if (strErrString.ToUpper() == "DRIVENOTCONNECTED")
                        {
                            // The drive message is built per set type from LastSchBkpset. The
                            // generic quota and hyperlink steps follow as in the other branches.
                            CheckDriveConnectionStatusForSchBackup(vm, retSelBkType, strUserName);
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            String strReturnString = CheckAndSetErrorMessage(vm.ErrorMessage);
                            if (!string.IsNullOrEmpty(strReturnString))
                            {
                                vm.ErrorMessage = strReturnString;
                            }
                            SetVisibilityForGrids(frmNotify, "errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }
                        else if (strErrString.ToUpper() == "DEVICENOTCONNECTED")
                        {
                            string strPortableVal = string.Empty;
                            // Same device-name parsing as in GetTimeDiffNotification: the first
                            // backspace-separated part is used only when two or more parts exist.
                            ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "PortableNameAndType", ref strPortableVal);
                            string[] portableKeyVals = strPortableVal.Split(new[] { '\b' }, StringSplitOptions.RemoveEmptyEntries);
                            string strPortableName = string.Empty;
                            if (portableKeyVals.Length > 1)
                            {
                                strPortableName = portableKeyVals[0];
                            }

                            vm.ErrorMessage = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_DEVICE_NOT_CONNECTED"), LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_TO_CONTINUE_SCH"), strPortableName);
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            String strReturnString = CheckAndSetErrorMessage(vm.ErrorMessage);
                            if (!string.IsNullOrEmpty(strReturnString))
                            {
                                vm.ErrorMessage = strReturnString;
                            }
                            SetVisibilityForGrids(frmNotify, "errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }
                        else if (strErrString.ToUpper() == "MOBILEONLY")
                        {
                            vm.ErrorMessage = LocalizationUtility.GetLocalizedMessage("MSG_SCHBKP_ERR") + LocalizationUtility.GetLocalizedMessage("MSG_ACCT_MOBILE_ONLY");
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            String strReturnString = CheckAndSetErrorMessage(vm.ErrorMessage);
                            if (!string.IsNullOrEmpty(strReturnString))
                            {
                                vm.ErrorMessage = strReturnString;
                            }
                            SetVisibilityForGrids(frmNotify, "errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, true);
                        }
                        else if (strErrString.ToUpper() == "MISSEDBACKUP")
                        {
                        }
                        else if (strErrString.ToUpper() == "SERVICENOTRUNNING")
                        {
                            // SERVICENOTRUNNING appends English restart steps that name the
                            // service by its ServiceDisplayName resource.
                            vm.ErrorMessage = LocalizationUtility.GetLocalizedMessage("MSG_SCHBKP_ERR") +
                                string.Format(LocalizationUtility.GetLocalizedMessage("MSG_SERVICE_STOPPED"), Util.ProductName) +
                                "\n\nTo restart, follow the steps:\n\n" +
                                string.Format("1. Open the Service Control Manager (SCM). \n2. Locate '{0}' in SCM. \n3. Right-click and choose 'Start'.", IDComponent.AppResource.ResourceDictionary.Resources.GetResource("ServiceDisplayName"));

                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            String strReturnString = CheckAndSetErrorMessage(vm.ErrorMessage);
                            if (!string.IsNullOrEmpty(strReturnString))
                            {
                                vm.ErrorMessage = strReturnString;
                            }
                            SetVisibilityForGrids(frmNotify, "errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, true);
                        }
                        else if (strErrString.ToUpper() == "EVS_ERR_DEVICEID_INVALID")
                        {
                            vm.ErrorMessage = LocalizationUtility.GetLocalizedMessage("MSG_SCHBKP_ERR") + "failed to get the device information";
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            String strReturnString = CheckAndSetErrorMessage(vm.ErrorMessage);
                            if (!string.IsNullOrEmpty(strReturnString))
                            {
                                vm.ErrorMessage = strReturnString;
                            }
                            SetVisibilityForGrids(frmNotify, "errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, true);
                        }
                        else if (strErrString.ToUpper() == "EVS_ERR_DEVICEID_DELETED")
                        {
                            vm.ErrorMessage = LocalizationUtility.GetLocalizedMessage("MSG_SCHBKP_ERR") + "Device deleted or removed from account.";
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            String strReturnString = CheckAndSetErrorMessage(vm.ErrorMessage);
                            if (!string.IsNullOrEmpty(strReturnString))
                            {
                                vm.ErrorMessage = strReturnString;
                            }
                            SetVisibilityForGrids(frmNotify, "errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, true);
                        }
                        else if (strErrString.ToUpper() == "DRIVE_NOT_CONNECTED")
                        {
                            // DRIVE_NOT_CONNECTED, with underscores, is a separate code from
                            // DRIVENOTCONNECTED and shows a fixed English note.
                            vm.ErrorMessage = "Note: Files / folders may not be considered for backup if the selected drives are disconnected";
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            String strReturnString = CheckAndSetErrorMessage(vm.ErrorMessage);
                            if (!string.IsNullOrEmpty(strReturnString))
                            {
                                vm.ErrorMessage = strReturnString;
                            }
                            SetVisibilityForGrids(frmNotify, "errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, true);
                        }
                        else if (strErrString.ToUpper() == "EVS_LOGIN_ERR_UNAUTH_USER")
                        {
                            vm.ErrorMessage = IDComponent.Localization.LocalizationResourceManager.GetLocalizedMessage("MSG_UNABLE_TO_CONTINUE_SCH") + "Unexpected error.";
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            String strReturnString = CheckAndSetErrorMessage(vm.ErrorMessage);
                            if (!string.IsNullOrEmpty(strReturnString))
                            {
                                vm.ErrorMessage = strReturnString;
                            }
                            SetVisibilityForGrids(frmNotify, "errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, true);
                        }
                        else if (strErrString.ToUpper() == "EVS_ERR_DEVICEID_NOT_FOUND")
                        {
                            vm.ErrorMessage = IDComponent.Localization.LocalizationResourceManager.GetLocalizedMessage("MSG_UNABLE_TO_CONTINUE_SCH") + "This computer has been replaced by another computer.";
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            String strReturnString = CheckAndSetErrorMessage(vm.ErrorMessage);
                            if (!string.IsNullOrEmpty(strReturnString))
                            {
                                vm.ErrorMessage = strReturnString;
                            }
                            SetVisibilityForGrids(frmNotify, "errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, true);
                        }
                        else if (strErrString.ToUpper() == "POWERINSUFFICIENT")
                        {
                            vm.ErrorMessage = IDComponent.Localization.LocalizationResourceManager.GetLocalizedMessage("MSG_UNABLE_TO_CONTINUE_SCH") + "Backup failed due to insufficient power.";
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            String strReturnString = CheckAndSetErrorMessage(vm.ErrorMessage);
                            if (!string.IsNullOrEmpty(strReturnString))
                            {
                                vm.ErrorMessage = strReturnString;
                            }
                            SetVisibilityForGrids(frmNotify, "errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, true);
                        }
                        else if (strErrString.ToUpper() == "SHUTDOWN_INTERRUPTED_BKP")
                        {
                            vm.ErrorMessage = IDComponent.Localization.LocalizationResourceManager.GetLocalizedMessage("MSG_UNABLE_TO_CONTINUE_SCH") + "machine has shut down unexpectedly.";
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            String strReturnString = CheckAndSetErrorMessage(vm.ErrorMessage);
                            if (!string.IsNullOrEmpty(strReturnString))
                            {
                                vm.ErrorMessage = strReturnString;
                            }
                            SetVisibilityForGrids(frmNotify, "errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, true);
                        }
                        else if (strErrString.ToUpper() == "LOGOFF_INTERRUPTED_BKP")
                        {
                            vm.ErrorMessage = IDComponent.Localization.LocalizationResourceManager.GetLocalizedMessage("MSG_UNABLE_TO_CONTINUE_SCH") + "machine has logged off unexpectedly.";
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            String strReturnString = CheckAndSetErrorMessage(vm.ErrorMessage);
                            if (!string.IsNullOrEmpty(strReturnString))
                            {
                                vm.ErrorMessage = strReturnString;
                            }
                            SetVisibilityForGrids(frmNotify, "errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, true);
                        }
                        else if (strErrString.ToUpper() == "IDMACHINEBKSETERR")
                        {
                            // ErrorMessage was cleared at the top and isn't set here, so this
                            // shows the error layout with empty text.
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            String strReturnString = CheckAndSetErrorMessage(vm.ErrorMessage);
                            if (!string.IsNullOrEmpty(strReturnString))
                            {
                                vm.ErrorMessage = strReturnString;
                            }
                            SetVisibilityForGrids(frmNotify, "errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, true);
                        }
                        else
                        {

                            // An unknown code is handled like no code: an exceeded quota on a
                            // non-local set shows the quota-abort error, and anything else shows
                            // the normal stats layout.
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            if (CheckforQuotaExceed(strUserName) && !bLocalBackupSet)
                            {
                                vm.ErrorMessage = LocalizationUtility.GetLocalizedMessage("MSG_BKPOP_ABORTED_DUE_TO_EXCEEDED_QUOTA");
                                String strReturnString = CheckAndSetErrorMessage(vm.ErrorMessage);
                                if (!string.IsNullOrEmpty(strReturnString))
                                {
                                    vm.ErrorMessage = strReturnString;
                                }
                                SetVisibilityForGrids(frmNotify, "errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, true);
                            }
                            else
                            {
                                String strReturnString = CheckAndSetErrorMessage(vm.ErrorMessage);
                                if (!string.IsNullOrEmpty(strReturnString))
                                {
                                    vm.ErrorMessage = strReturnString;
                                }
                                SetVisibilityForGrids(frmNotify, "desktopnotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                            }
                        }
                        // Clears the code once it has been handled. This also covers MISSEDBACKUP,
                        // whose branch does nothing, so that code is dropped without a layout.
                        ObjUtil.WriteUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "ErrMsg", "");
                    }
                    else
                    {
                        if (!IsShowUpgrade(strUserName, false))
                        {
                            bQuotaExceededMessage = false;
                        }
                        else
                        {
                            bQuotaExceededMessage = true;
                        }
                        // No stored code: a QUOTALIMIT of "1" on a non-local set still gives the
                        // quota-abort error. Otherwise the normal stats layout is shown.
                        if (CheckforQuotaExceed(strUserName) && !bLocalBackupSet)
                        {
                            vm.ErrorMessage = LocalizationUtility.GetLocalizedMessage("MSG_BKPOP_ABORTED_DUE_TO_EXCEEDED_QUOTA");
                            String strReturnString = CheckAndSetErrorMessage(vm.ErrorMessage);
                            if (!string.IsNullOrEmpty(strReturnString))
                            {
                                vm.ErrorMessage = strReturnString;
                            }
                            SetVisibilityForGrids(frmNotify, "errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, true);
                        }
                        else
                        {
                            String strReturnString = CheckAndSetErrorMessage(vm.ErrorMessage);
                            if (!string.IsNullOrEmpty(strReturnString))
                            {
                                vm.ErrorMessage = strReturnString;
                            }
                            SetVisibilityForGrids(frmNotify, "desktopnotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }
                    }
                }
                else
                {
                    // Counts present: the job did run, so only codes about partial or aborted runs
                    // are mapped here. Codes handled only above, such as ADVERROR or
                    // NOBACUPSETDATA, fall to the final else.
                    string strErrString = "";
                    ObjUtil.ReadUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "ErrMsg", ref strErrString);
                    if (strErrString != "")
                    {
                        // UNEXPECTEDERR is known only in this block and always uses the first
                        // operation-type key.
                        if ((strErrString.ToUpper() == "UNEXPECTEDERR"))
                        {
                            vm.ErrorMessage = Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_LOG_BKP_UNEXP_ERR"), LocalizationUtility.GetLocalizedMessage("MSG_LOG_OPTYPE_1"));
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            String strReturnString = CheckAndSetErrorMessage(vm.ErrorMessage);
                            if (!string.IsNullOrEmpty(strReturnString))
                            {
                                vm.ErrorMessage = strReturnString;
                            }
                            SetVisibilityForGrids(frmNotify, "errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }
                        else if (strErrString.ToUpper() == "PVTKEYMISMATCH" || strErrString.ToUpper() == "PVTKEYMISMATCH_RST")
                        {

                            if (strErrString.ToUpper() == "PVTKEYMISMATCH")
                            {
                                if (bLocalBackupSet)
                                {
                                    vm.ErrorMessage = Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_PERFORM_BKPOP_REASON_PVTENC_FAIL"), LocalizationUtility.GetLocalizedMessage("MSG_LOG_OPTYPE_16"));
                                }
                                else
                                {
                                    vm.ErrorMessage = Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_PERFORM_BKPOP_REASON_PVTENC_FAIL"), LocalizationUtility.GetLocalizedMessage("MSG_LOG_OPTYPE_1"));
                                }
                            }
                            else if (strErrString.ToUpper() == "PVTKEYMISMATCH_RST")
                            {
                                vm.ErrorMessage = LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_PERFORM_RESTOP_REASON_PVTENC_FAIL");
                            }
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            String strReturnString = CheckAndSetErrorMessage(vm.ErrorMessage);
                            if (!string.IsNullOrEmpty(strReturnString))
                            {
                                vm.ErrorMessage = strReturnString;
                            }
                            SetVisibilityForGrids(frmNotify, "errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }
                        else if (strErrString == "OPRCANCEL" || strErrString == "OPRCANCEL_RST")
                        {
                            // These OPRCANCEL and UNAMEPSWMISMATCH checks compare exactly, unlike
                            // the ToUpper checks around them. A lower-case code therefore falls
                            // through to the final else.
                            if (strErrString == "OPRCANCEL")
                            {
                                // StartsWith("express") here, where the zero-count block uses
                                // Contains, so a name with "express" in the middle counts as
                                // Express only above.
                                if (bLocalBackupSet && !retSelBkType.ToLowerInvariant().StartsWith("express"))
                                {
                                    vm.ErrorMessage = Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_PERFORM_BKPOP_REASON_OP_CANCEL"), LocalizationUtility.GetLocalizedMessage("MSG_LOG_OPTYPE_16"));
                                }
                                else if (retSelBkType.ToLowerInvariant().StartsWith("express"))
                                {
                                    vm.ErrorMessage = Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_PERFORM_BKPOP_REASON_OP_CANCEL"), LocalizationUtility.GetLocalizedMessage("MSG_LOG_OPTYPE_31"));
                                }
                                else
                                {
                                    vm.ErrorMessage = Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_PERFORM_BKPOP_REASON_OP_CANCEL"), LocalizationUtility.GetLocalizedMessage("MSG_LOG_OPTYPE_1"));
                                }
                            }
                            else if (strErrString == "OPRCANCEL_RST")
                            {
                                vm.ErrorMessage = LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_PERFORM_RESTOP_REASON_OP_CANCEL");
                            }
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            String strReturnString = CheckAndSetErrorMessage(vm.ErrorMessage);
                            if (!string.IsNullOrEmpty(strReturnString))
                            {
                                vm.ErrorMessage = strReturnString;
                            }
                            SetVisibilityForGrids(frmNotify, "errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }
                        else if (strErrString.ToUpper() == "OPRCANCEL_VERIFYBACKUPSETNOW")
                        {
                            // The OPRCANCEL_ variants each have their own reason text, filled with
                            // the first operation-type key.
                            vm.ErrorMessage = Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_PERFORM_BKPOP_REASON_BACKUPSETVERIFYNOWCLICKED"), LocalizationUtility.GetLocalizedMessage("MSG_LOG_OPTYPE_1"));
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            String strReturnString = CheckAndSetErrorMessage(vm.ErrorMessage);
                            if (!string.IsNullOrEmpty(strReturnString))
                            {
                                vm.ErrorMessage = strReturnString;
                            }
                            SetVisibilityForGrids(frmNotify, "errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }
                        else if (strErrString.ToUpper() == "OPRCANCEL_EXCLUDELISTCHANGED")
                        {
                            vm.ErrorMessage = Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_PERFORM_BKPOP_REASON_EXCLUDELISTCHANGED"), LocalizationUtility.GetLocalizedMessage("MSG_LOG_OPTYPE_1"));
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            String strReturnString = CheckAndSetErrorMessage(vm.ErrorMessage);
                            if (!string.IsNullOrEmpty(strReturnString))
                            {
                                vm.ErrorMessage = strReturnString;
                            }
                            SetVisibilityForGrids(frmNotify, "errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }
                        else if (strErrString.ToUpper() == "OPRCANCEL_FORCERESTART")
                        {
                            vm.ErrorMessage = Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_PERFORM_BKPOP_REASON_OP_FORCERESTART"), LocalizationUtility.GetLocalizedMessage("MSG_LOG_OPTYPE_1"));
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            String strReturnString = CheckAndSetErrorMessage(vm.ErrorMessage);
                            if (!string.IsNullOrEmpty(strReturnString))
                            {
                                vm.ErrorMessage = strReturnString;
                            }
                            SetVisibilityForGrids(frmNotify, "errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }
                        else if (strErrString.ToUpper() == "OPRCANCEL_DEVICEID_NOT_FOUND")
                        {
                            vm.ErrorMessage = Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_PERFORM_BKPOP_REASON_OP_DEVICEID_NOT_FOUND"), LocalizationUtility.GetLocalizedMessage("MSG_LOG_OPTYPE_1"));
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            String strReturnString = CheckAndSetErrorMessage(vm.ErrorMessage);
                            if (!string.IsNullOrEmpty(strReturnString))
                            {
                                vm.ErrorMessage = strReturnString;
                            }
                            SetVisibilityForGrids(frmNotify, "errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }

                        else if (strErrString == "UNAMEPSWMISMATCH" || strErrString == "UNAMEPSWMISMATCH_RST")
                        {
                            if (strErrString == "UNAMEPSWMISMATCH")
                            {
                                if (bLocalBackupSet)
                                {
                                    vm.ErrorMessage = Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_PERFORM_BKPOP_REASON_UIDPWD_MISMATCH"), LocalizationUtility.GetLocalizedMessage("MSG_LOG_OPTYPE_16"));
                                }
                                else
                                {
                                    vm.ErrorMessage = Util.GetMsg(LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_PERFORM_BKPOP_REASON_UIDPWD_MISMATCH"), LocalizationUtility.GetLocalizedMessage("MSG_LOG_OPTYPE_1"));
                                }
                            }
                            else if (strErrString == "UNAMEPSWMISMATCH_RST")
                            {
                                vm.ErrorMessage = LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_PERFORM_RESTOP_REASON_UIDPWD_MISMATCH");
                            }

                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            String strReturnString = CheckAndSetErrorMessage(vm.ErrorMessage);
                            if (!string.IsNullOrEmpty(strReturnString))
                            {
                                vm.ErrorMessage = strReturnString;
                            }
                            SetVisibilityForGrids(frmNotify, "errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }
                        else if (strErrString.ToUpper() == "LOGINFAILED_CANCEL")
                        {
                            vm.ErrorMessage = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_SCHBKPRST_ERR_ACC_CANC"), OpType.ToLowerInvariant());//"Failed to {0 backup. Reason : Account is cancelled."
                            bQuotaExceededMessage = false;
                            String strReturnString = CheckAndSetErrorMessage(vm.ErrorMessage);
                            if (!string.IsNullOrEmpty(strReturnString))
                            {
                                vm.ErrorMessage = strReturnString;
                            }
                            SetVisibilityForGrids(frmNotify, "errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }
                        else if (strErrString.ToUpper() == "LOGINFAILED_MAINTENANCE")
                        {
                            vm.ErrorMessage = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_SCHBKPRST_ERR_ACC_MNTC"), OpType.ToLowerInvariant());//"Failed to {0 backup. Reason : Account is under maintenance."
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            String strReturnString = CheckAndSetErrorMessage(vm.ErrorMessage);
                            if (!string.IsNullOrEmpty(strReturnString))
                            {
                                vm.ErrorMessage = strReturnString;
                            }
                            SetVisibilityForGrids(frmNotify, "errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }
                        else if (strErrString.ToUpper() == "LOGINFAILED_EXPIRE")
                        {
                            vm.ErrorMessage = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_SCHBKPRST_ERR_ACC_EXP"), OpType.ToLowerInvariant());//"Failed to {0 backup. Reason : Account is expired."
                            bQuotaExceededMessage = false;
                            String strReturnString = CheckAndSetErrorMessage(vm.ErrorMessage);
                            if (!string.IsNullOrEmpty(strReturnString))
                            {
                                vm.ErrorMessage = strReturnString;
                            }
                            SetVisibilityForGrids(frmNotify, "errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }
                        else if (strErrString.ToUpper() == "LOGINFAILED_BLOCKED")
                        {
                            vm.ErrorMessage = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_SCHBKPRST_ERR_ACC_BLOCKED"), OpType.ToLowerInvariant());//"Failed to {0 backup. Reason : Account is blocked."
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            String strReturnString = CheckAndSetErrorMessage(vm.ErrorMessage);
                            if (!string.IsNullOrEmpty(strReturnString))
                            {
                                vm.ErrorMessage = strReturnString;
                            }
                            SetVisibilityForGrids(frmNotify, "errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }
                        else if (strErrString.ToUpper() == "LOGINFAILED_PWD_RESET")
                        {
                            vm.ErrorMessage = string.Format(LocalizationUtility.GetLocalizedMessage("MSG_UNABLE_CON") + LocalizationUtility.GetLocalizedMessage("MSG_EVS_LOGIN_ERR_USER_PWD_RESET")
                                + Environment.NewLine + Environment.NewLine + LocalizationUtility.GetLocalizedMessage("MSG_EVS_LOGIN_ERR_USER_PWD_RESET_NOTE"), OpType.ToLowerInvariant());
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            String strReturnString = CheckAndSetErrorMessage(vm.ErrorMessage);
                            if (!string.IsNullOrEmpty(strReturnString))
                            {
                                vm.ErrorMessage = strReturnString;
                            }
                            SetVisibilityForGrids(frmNotify, "errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }
                        else if (strErrString.ToUpper() == "SERVICENOTRUNNING")
                        {
                            vm.ErrorMessage = LocalizationUtility.GetLocalizedMessage("MSG_SCHBKP_ERR") +
                                                  string.Format(LocalizationUtility.GetLocalizedMessage("MSG_SERVICE_STOPPED"), Util.ProductName) +
                                                  "\n\nTo restart, follow the steps:\n\n" +
                                                  string.Format("1. Open the Service Control Manager (SCM). \n2. Locate '{0}' in SCM. \n3. Right-click and choose 'Start'.", IDComponent.AppResource.ResourceDictionary.Resources.GetResource("ServiceDisplayName"));
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            String strReturnString = CheckAndSetErrorMessage(vm.ErrorMessage);
                            if (!string.IsNullOrEmpty(strReturnString))
                            {
                                vm.ErrorMessage = strReturnString;
                            }
                            SetVisibilityForGrids(frmNotify, "errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }

                        else if (strErrString.ToUpper() == "DRIVE_NOT_CONNECTED")
                        {
                            // The same fixed note as in the zero-count block, passed with true as
                            // the last argument, which this layout doesn't read.
                            vm.ErrorMessage = "Note: Files / folders may not be considered for backup if the selected drives are disconnected";
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            String strReturnString = CheckAndSetErrorMessage(vm.ErrorMessage);
                            if (!string.IsNullOrEmpty(strReturnString))
                            {
                                vm.ErrorMessage = strReturnString;
                            }
                            SetVisibilityForGrids(frmNotify, "errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, true);
                        }
                        else if (strErrString.ToUpper() == "EVS_LOGIN_ERR_UNAUTH_USER")
                        {
                            vm.ErrorMessage = IDComponent.Localization.LocalizationResourceManager.GetLocalizedMessage("MSG_UNABLE_TO_CONTINUE_SCH") + "Unexpected error.";
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            String strReturnString = CheckAndSetErrorMessage(vm.ErrorMessage);
                            if (!string.IsNullOrEmpty(strReturnString))
                            {
                                vm.ErrorMessage = strReturnString;
                            }
                            SetVisibilityForGrids(frmNotify, "errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, true);
                        }
                        else if (strErrString.ToUpper() == "EVS_ERR_DEVICEID_NOT_FOUND")
                        {
                            vm.ErrorMessage = IDComponent.Localization.LocalizationResourceManager.GetLocalizedMessage("MSG_UNABLE_TO_CONTINUE_SCH") + "This computer has been replaced by another computer.";
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            String strReturnString = CheckAndSetErrorMessage(vm.ErrorMessage);
                            if (!string.IsNullOrEmpty(strReturnString))
                            {
                                vm.ErrorMessage = strReturnString;
                            }
                            SetVisibilityForGrids(frmNotify, "errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, true);
                        }
                        else if (strErrString.ToUpper() == "SHUTDOWN_INTERRUPTED_BKP")
                        {
                            vm.ErrorMessage = IDComponent.Localization.LocalizationResourceManager.GetLocalizedMessage("MSG_UNABLE_TO_CONTINUE_SCH") + "machine has shut down unexpectedly.";
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            String strReturnString = CheckAndSetErrorMessage(vm.ErrorMessage);
                            if (!string.IsNullOrEmpty(strReturnString))
                            {
                                vm.ErrorMessage = strReturnString;
                            }
                            SetVisibilityForGrids(frmNotify, "errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, true);
                        }
                        else if (strErrString.ToUpper() == "LOGOFF_INTERRUPTED_BKP")
                        {
                            vm.ErrorMessage = IDComponent.Localization.LocalizationResourceManager.GetLocalizedMessage("MSG_UNABLE_TO_CONTINUE_SCH") + "machine has logged off unexpectedly.";
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            String strReturnString = CheckAndSetErrorMessage(vm.ErrorMessage);
                            if (!string.IsNullOrEmpty(strReturnString))
                            {
                                vm.ErrorMessage = strReturnString;
                            }
                            SetVisibilityForGrids(frmNotify, "errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, true);
                        }
                        else if (strErrString.ToUpper() == "EVS_ERR_DEVICEID_DELETED")
                        {
                            vm.ErrorMessage = IDComponent.Localization.LocalizationResourceManager.GetLocalizedMessage("MSG_UNABLE_TO_CONTINUE_SCH") + "Device deleted or removed from account.";
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            String strReturnString = CheckAndSetErrorMessage(vm.ErrorMessage);
                            if (!string.IsNullOrEmpty(strReturnString))
                            {
                                vm.ErrorMessage = strReturnString;
                            }
                            SetVisibilityForGrids(frmNotify, "errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, true);

                        }
                        else
                        {
                            if (!IsShowUpgrade(strUserName, false))
                            {
                                bQuotaExceededMessage = false;
                            }
                            else
                            {
                                bQuotaExceededMessage = true;
                            }
                            // Same fallback as above: quota-abort error for an exceeded non-local
                            // quota, otherwise the stats layout with whatever text
                            // CheckAndSetErrorMessage returns.
                            if (CheckforQuotaExceed(strUserName) && !bLocalBackupSet)
                            {
                                vm.ErrorMessage = LocalizationUtility.GetLocalizedMessage("MSG_BKPOP_ABORTED_DUE_TO_EXCEEDED_QUOTA");
                                String strReturnString = CheckAndSetErrorMessage(vm.ErrorMessage);
                                if (!string.IsNullOrEmpty(strReturnString))
                                {
                                    vm.ErrorMessage = strReturnString;
                                }
                                SetVisibilityForGrids(frmNotify, "errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, true);
                            }
                            else
                            {
                                String strReturnString = CheckAndSetErrorMessage(vm.ErrorMessage);
                                if (!string.IsNullOrEmpty(strReturnString))
                                {
                                    vm.ErrorMessage = strReturnString;
                                }
                                SetVisibilityForGrids(frmNotify, "desktopnotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                            }
                        }
                        // Clears the handled code for the counts-present block.
                        ObjUtil.WriteUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "ErrMsg", "");
                    }
                    else
                    {
                        if (!IsShowUpgrade(strUserName, false))
                        {
                            bQuotaExceededMessage = false;
                        }
                        else
                        {
                            bQuotaExceededMessage = true;
                        }
                        if (CheckforQuotaExceed(strUserName) && !bLocalBackupSet)
                        {
                            vm.ErrorMessage = LocalizationUtility.GetLocalizedMessage("MSG_BKPOP_ABORTED_DUE_TO_EXCEEDED_QUOTA");
                            String strReturnString = CheckAndSetErrorMessage(vm.ErrorMessage);
                            if (!string.IsNullOrEmpty(strReturnString))
                            {
                                vm.ErrorMessage = strReturnString;
                            }
                            SetVisibilityForGrids(frmNotify, "errornotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, true);
                        }
                        else
                        {
                            String strReturnString = CheckAndSetErrorMessage(vm.ErrorMessage);
                            if (!string.IsNullOrEmpty(strReturnString))
                            {
                                vm.ErrorMessage = strReturnString;
                            }
                            SetVisibilityForGrids(frmNotify, "desktopnotification", nTotCnt, nTotSyncCnt, nTotErrCnt, nTotBkdCnt, strNextTransferTime, bQuotaExceededMessage, false);
                        }
                    }
                }
                // Runs on every path that gets past the user-name check without an exception, so
                // ErrMsg is always empty afterwards.
                ObjUtil.WriteUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "ErrMsg", "");

            }
            catch (Exception ex)
            {
                // ToString includes the stack trace, unlike the Message-only traces elsewhere in
                // this class.
                ObjUtil.Write_TrayTrace("Error in DestopNotifyViewModel.ShowBackupNotificationScreen1(), Reason: " + ex.ToString());
            }
        }

        /// <summary>
        /// Attached in TcpOperations; progress responses cause no change in this class.
        /// </summary>
        private void BackupProgressResponseReceived(object sender, ProgressResponse e)
        {
        }
    }
}
