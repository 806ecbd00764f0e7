/*
 * Holds the tray icon, tray menu and desktop-notification UI state in one shared object, and tells
 * subscribers when any of it changes. Most properties store a value and raise their matching event
 * only when the new value differs from the stored one, so a view that subscribes late gets no
 * replay and must read the current property itself. IsSyncUser raises nothing, and BalloonToolTip
 * uses its own guard. The Raise and Invoke methods pass commands straight to their events without
 * storing anything. The three helper objects are created lazily on first read and then reused.
 */
using LorsaRel.ViewModels;
using LorsaRel.ViewModels.Utility;
using LorsaRel.Views.Windows;
using System.Collections.Generic;
namespace LorsaRel.View_Models
{
    public sealed class TrayViewModelService
    {
        #region VariableDeclaration

        /// <summary>
        /// Stays null until Instance is first read; after that it always points to the one object
        /// that Instance creates.
        /// </summary>
        private static TrayViewModelService instance = null;
        /// <summary>
        /// Lock object used only by the Instance getter to serialize first-time creation.
        /// </summary>
        private static readonly object padlock = new object();
        /// <summary>
        /// A plain public field, unlike the properties below: assigning it raises no event.
        /// </summary>
        public DesktopNotifyViewModel desktopViewModel = null;
        /// <summary>
        /// Backing fields for the lazily created helpers; each stays null until its property getter
        /// is first read.
        /// </summary>
        private SyncTrayHelper syncHelper;
        private SchedulerTrayHelper schedulerHelper;
        private QuotaHelper quotaHelper;
        private bool updateSyncStatus;
        private string updateTrayToolTip;
        private bool updateIsSyncVisible;
        private bool updateIsSyncMenuEnable;
        private bool updateIsSyncFolderEnable;
        TrayIconIndex trayIconIndexValue;
        private bool updateSyncPause;
        private bool updateSchPauseEnable;
        private bool updateUpgardeStorageVisibility;
        private bool updateSchResumeEnable;
        private bool updateDisableAllSchVisible;
        private bool updateManageAllSchJobs;
        private bool updateScheduledStatus;
        private bool updateEnableWebAccess;
        private bool updateDisableWebAccess;
        private bool updateIsDisableAllSchEnabled;
        private bool updateShowProgressEnable;
        private bool updateStatusEnabled;
        private bool updateSchedulerEnabled;
        private bool updateScheduledPauseVisible;
        private string scheduleBackupPercentage;
        private bool updatebackupStatusInDesktopNotify;
        private string syncUpdateStatusInDesktopNotify;
        /// <summary>
        /// Explicitly false, which is also the default; it has no change event (see IsSyncUser).
        /// </summary>
        bool isSyncUser = false;
        private string updateSyncStausInSER;
        private string updateScheduledTime;
        private string syncToolTip;
        /// <summary>
        /// Holds the last list accepted by BalloonToolTip. It is stored by reference, so the count
        /// that later assignments check is the caller's list as it stands then.
        /// </summary>
        private List<string> balloonToolTipData;
        private bool showSyncToolTip;
        #endregion

        #region "Instance"

        /// <summary>
        /// Double-checked creation: the outer null test skips the lock once the object exists, and
        /// the inner test inside the lock stops two threads that race on first access from both
        /// constructing. The private constructor means this is the only way to get an instance.
        /// </summary>
        public static TrayViewModelService Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (padlock)
                    {
                        if (instance == null)
                        {
                            instance = new TrayViewModelService();
                        }
                    }
                }

                return instance;
            }
        }

        #endregion

        #region "Public Objects"

        /// <summary>
        /// Creates the helper on first read and returns that same object on every later read. The
        /// same pattern is used by SchedulerHelper and QuotaHelper.
        /// </summary>
        public SyncTrayHelper SyncHelper
        {
            get
            {
                if (syncHelper == null)
                {
                    syncHelper = new SyncTrayHelper();
                }
                return syncHelper;
            }
        }

        public SchedulerTrayHelper SchedulerHelper
        {
            get
            {
                if (schedulerHelper == null)
                {
                    schedulerHelper = new SchedulerTrayHelper();
                }
                return schedulerHelper;
            }
        }

        public QuotaHelper QuotaHelper
        {
            get
            {
                if (quotaHelper == null)
                {
                    quotaHelper = new QuotaHelper();
                }
                return quotaHelper;
            }
        }

        #endregion

        #region "Variables and Properties"

        #region "Sync and Tray"

        /// <summary>
        /// The event declared here is raised by the UpdateIsDisableAllSchEnabled setter in the
        /// Desktop Notification region, not by a property next to it.
        /// </summary>
        public delegate void IsDisableAllSchEnabledHandler(Boolean status);
        public event IsDisableAllSchEnabledHandler IsDisableAllSchEnabledEvent;
        /// <summary>
        /// Change guard: the field starts false, so assigning false first raises nothing, and
        /// assigning true twice raises UpdateSyncStatusEvent only once.
        /// </summary>
        public bool UpdateSyncStatus
        {
            get
            {
                return updateSyncStatus;
            }
            set
            {
                if (updateSyncStatus != value)
                {
                    updateSyncStatus = value;
                    // An event with no subscribers is null, so the test stops a
                    // NullReferenceException when no view has attached yet. Every raise in this
                    // class uses the same check.
                    if (UpdateSyncStatusEvent != null)
                        UpdateSyncStatusEvent(value);
                }
            }
        }
        public delegate void UpdateSyncStatusHandler(Boolean status);
        public event UpdateSyncStatusHandler UpdateSyncStatusEvent;

        /// <summary>
        /// String != compares content, so assigning an equal string raises nothing. The field
        /// starts null, so assigning "" the first time raises, because null differs from "".
        /// </summary>
        public string UpdateTrayToolTip
        {
            get
            {
                return updateTrayToolTip;
            }
            set
            {
                if (updateTrayToolTip != value)
                {
                    updateTrayToolTip = value;
                    if (UpdateToolTipEvent != null)
                        UpdateToolTipEvent(value);
                }
            }
        }
        public delegate void UpdateToolTipHandler(String message);
        public event UpdateToolTipHandler UpdateToolTipEvent;



        public bool UpdateIsSyncVisible
        {
            get
            {
                return updateIsSyncVisible;
            }
            set
            {
                if (updateIsSyncVisible != value)
                {
                    updateIsSyncVisible = value;
                    if (UpdateIsSyncVisibleEvent != null)
                        UpdateIsSyncVisibleEvent(value);
                }
            }
        }

        public delegate void UpdateIsSyncVisibleHandler(Boolean status);
        public event UpdateIsSyncVisibleHandler UpdateIsSyncVisibleEvent;


        /// <summary>
        /// This event is raised by the UpdateShowProgressEnable setter further down, not by a
        /// property next to it.
        /// </summary>
        public delegate void UpdateShowProgressEnableHandler(Boolean status);
        public event UpdateShowProgressEnableHandler UpdateShowProgressEnableEvent;

        public bool UpdateIsSyncMenuEnable
        {
            get
            {
                return updateIsSyncMenuEnable;
            }
            set
            {
                if (updateIsSyncMenuEnable != value)
                {
                    updateIsSyncMenuEnable = value;
                    if (UpdateIsSyncMenuEnableEvent != null)
                        UpdateIsSyncMenuEnableEvent(value);
                }
            }
        }

        public delegate void UpdateIsSyncMenuEnableHandler(Boolean status);
        public event UpdateIsSyncMenuEnableHandler UpdateIsSyncMenuEnableEvent;

        public bool UpdateIsSyncFolderEnable
        {
            get
            {
                return updateIsSyncFolderEnable;
            }
            set
            {
                if (updateIsSyncFolderEnable != value)
                {
                    updateIsSyncFolderEnable = value;
                    if (UpdateIsSyncFolderEnableEvent != null)
                        UpdateIsSyncFolderEnableEvent(value);
                }
            }
        }

        public delegate void UpdateIsSyncFolderEnableHandler(Boolean status);
        public event UpdateIsSyncFolderEnableHandler UpdateIsSyncFolderEnableEvent;



        /// <summary>
        /// Handlers get the enum as an int rather than the enum type. For example sync03 is sent as
        /// 7 and quotatray as 17. The field defaults to 0 (disablesync01), so assigning
        /// disablesync01 first raises nothing.
        /// </summary>
        public TrayIconIndex TrayIconIndexValue
        {
            get
            {
                return trayIconIndexValue;
            }
            set
            {
                if (trayIconIndexValue != value)
                {
                    trayIconIndexValue = value;
                    if (TrayIconIndexValueEvent != null)
                        TrayIconIndexValueEvent((int)(value));
                }
            }
        }

        /// <summary>
        /// Values 0 to 4 are the disablesync frames and 5 to 9 are the sync frames. Then numbering
        /// jumps, so no member has a value from 10 to 14.
        /// </summary>
        public enum TrayIconIndex
        {
            disablesync01 = 0,//sync icon disable
            disablesync02,
            disablesync03,
            disablesync04,
            disablesync05,
            sync01,//sync icon enable
            sync02,
            sync03,
            sync04,
            sync05,
            /// <summary>
            /// The explicit 15 restarts the count: disabletray is 16, quotatray 17 and
            /// disablequotatray 18.
            /// </summary>
            tray = 15,//appicon enable
            disabletray,//appicon disable
            quotatray,//appicon backup
            disablequotatray,//appicon backup disable
        }

        public delegate void TrayIconIndexValueEventHandler(int val);
        public event TrayIconIndexValueEventHandler TrayIconIndexValueEvent;

        #endregion

        #region "Menu Items"

        #region "Sync Menu"

        /// <summary>
        /// Same change-guarded pattern. Setting the pause flag only notifies subscribers; nothing
        /// here pauses anything.
        /// </summary>
        public bool UpdateSyncPause
        {
            get
            {
                return updateSyncPause;
            }
            set
            {
                if (updateSyncPause != value)
                {
                    updateSyncPause = value;
                    if (UpdateSyncPauseEvent != null)
                        UpdateSyncPauseEvent(value);
                }
            }
        }

        public delegate void UpdateSyncPauseHandler(Boolean status);
        public event UpdateSyncPauseHandler UpdateSyncPauseEvent;

        public bool UpdateSchPauseEnable
        {
            get
            {
                return updateSchPauseEnable;
            }
            set
            {
                if (updateSchPauseEnable != value)
                {
                    updateSchPauseEnable = value;
                    if (UpdateSchPauseEnableEvent != null)
                        UpdateSchPauseEnableEvent(value);
                }
            }
        }

        public delegate void UpdateSchPauseEnableHandler(Boolean status);
        public event UpdateSchPauseEnableHandler UpdateSchPauseEnableEvent;

        /// <summary>
        /// The property and its field are spelled Upgarde, while the event and delegate are spelled
        /// Upgrade. Callers must use each name exactly as written.
        /// </summary>
        public bool UpdateUpgardeStorageVisibility
        {
            get
            {
                return updateUpgardeStorageVisibility;
            }
            set
            {
                if (updateUpgardeStorageVisibility != value)
                {
                    updateUpgardeStorageVisibility = value;
                    if (UpdateUpgradeStorageVisibilityEvent != null)
                        UpdateUpgradeStorageVisibilityEvent(value);
                }
            }
        }

        public delegate void UpdateUpgradeStorageVisibilityHandler(Boolean status);
        public event UpdateUpgradeStorageVisibilityHandler UpdateUpgradeStorageVisibilityEvent;

        public bool UpdateSchResumeEnable
        {
            get
            {
                return updateSchResumeEnable;
            }
            set
            {
                if (updateSchResumeEnable != value)
                {
                    updateSchResumeEnable = value;
                    if (UpdateSchResumeEnableEvent != null)
                        UpdateSchResumeEnableEvent(value);
                }
            }
        }

        public delegate void UpdateSchResumeEnableHandler(Boolean status);
        public event UpdateSchResumeEnableHandler UpdateSchResumeEnableEvent;


        #endregion

        #region "Scheduler Menu"

        /// <summary>
        /// The property name ends in IsVisible, but its field and event are named
        /// DisableAllSchVisible.
        /// </summary>
        public bool UpdateDisableAllSchIsVisible
        {
            get
            {
                return updateDisableAllSchVisible;
            }
            set
            {
                if (updateDisableAllSchVisible != value)
                {
                    updateDisableAllSchVisible = value;
                    if (UpdateDisableAllSchVisibleEvent != null)
                        UpdateDisableAllSchVisibleEvent(value);
                }
            }
        }

        public delegate void UpdateDisableAllSchVisibleHandler(Boolean status);
        public event UpdateDisableAllSchVisibleHandler UpdateDisableAllSchVisibleEvent;

        /// <summary>
        /// Change-guarded like the rest; the value is only forwarded to
        /// UpdateManageAllSchJobsEvent.
        /// </summary>
        public bool UpdateManageAllSchJobs
        {
            get
            {
                return updateManageAllSchJobs;
            }
            set
            {
                if (updateManageAllSchJobs != value)
                {
                    updateManageAllSchJobs = value;
                    if (UpdateManageAllSchJobsEvent != null)
                        UpdateManageAllSchJobsEvent(value);
                }
            }
        }

        public delegate void UpdateManageAllSchJobsHandler(Boolean status);
        public event UpdateManageAllSchJobsHandler UpdateManageAllSchJobsEvent;

        public bool UpdateScheduledStatus
        {
            get
            {
                return updateScheduledStatus;
            }
            set
            {
                if (updateScheduledStatus != value)
                {
                    updateScheduledStatus = value;
                    if (UpdateScheduledStatusEvent != null)
                        UpdateScheduledStatusEvent(value);
                }
            }
        }

        public delegate void UpdateScheduledStatusHandler(Boolean status);
        public event UpdateScheduledStatusHandler UpdateScheduledStatusEvent;

        #endregion

        #region Help Menu

        /// <summary>
        /// UpdateEnableWebAccess and UpdateDisableWebAccess are separate flags with separate
        /// events. Setting one does not change the other.
        /// </summary>
        public bool UpdateEnableWebAccess
        {
            get
            {
                return updateEnableWebAccess;
            }
            set
            {
                if (updateEnableWebAccess != value)
                {
                    updateEnableWebAccess = value;
                    if (UpdateEnableWebAccessEvent != null)
                        UpdateEnableWebAccessEvent(value);
                }
            }
        }

        public delegate void UpdateEnableWebAccessHandler(Boolean status);
        public event UpdateEnableWebAccessHandler UpdateEnableWebAccessEvent;

        public bool UpdateDisableWebAccess
        {
            get
            {
                return updateDisableWebAccess;
            }
            set
            {
                if (updateDisableWebAccess != value)
                {
                    updateDisableWebAccess = value;
                    if (UpdateDisableWebAccessEvent != null)
                        UpdateDisableWebAccessEvent(value);
                }
            }
        }

        public delegate void UpdateDisableWebAccessHandler(Boolean status);
        public event UpdateDisableWebAccessHandler UpdateDisableWebAccessEvent;


        #endregion

        #endregion

        #region Desktop Notification

        /// <summary>
        /// Raises IsDisableAllSchEnabledEvent, which is declared at the top of the Sync and Tray
        /// region rather than beside this property.
        /// </summary>
        public bool UpdateIsDisableAllSchEnabled
        {
            get
            {
                return updateIsDisableAllSchEnabled;
            }
            set
            {
                if (updateIsDisableAllSchEnabled != value)
                {
                    updateIsDisableAllSchEnabled = value;
                    if (IsDisableAllSchEnabledEvent != null)
                        IsDisableAllSchEnabledEvent(value);
                }
            }
        }

        /// <summary>
        /// No property stores a value for this event; it is raised only through
        /// InvokeSetGridVisibilityEvent.
        /// </summary>
        public delegate void SetGridVisibilityHandler(DesktopNotification obj);
        public event SetGridVisibilityHandler SetGridVisibilityEvent;



        /// <summary>
        /// Raises UpdateShowProgressEnableEvent, whose declaration sits in the Sync and Tray
        /// region.
        /// </summary>
        public bool UpdateShowProgressEnable
        {
            get
            {
                return updateShowProgressEnable;
            }
            set
            {
                if (updateShowProgressEnable != value)
                {
                    updateShowProgressEnable = value;
                    if (UpdateShowProgressEnableEvent != null)
                        UpdateShowProgressEnableEvent(value);
                }
            }
        }



        public bool UpdateStatusEnabled
        {
            get
            {
                return updateStatusEnabled;
            }
            set
            {
                if (updateStatusEnabled != value)
                {
                    updateStatusEnabled = value;
                    if (UpdateStatusEnabledEvent != null)
                        UpdateStatusEnabledEvent(value);
                }
            }
        }

        public delegate void UpdateStatusEnabledHandler(Boolean status);
        public event UpdateStatusEnabledHandler UpdateStatusEnabledEvent;


        /// <summary>
        /// The property, delegate and event are all spelled Udate; callers must use that spelling.
        /// </summary>
        public bool UdateSchedulerEnabled
        {
            get
            {
                return updateSchedulerEnabled;
            }
            set
            {
                if (updateSchedulerEnabled != value)
                {
                    updateSchedulerEnabled = value;
                    if (UdateSchedulerEnabledEvent != null)
                        UdateSchedulerEnabledEvent(value);
                }
            }
        }

        public delegate void UdateSchedulerEnabledHandler(Boolean status);
        public event UdateSchedulerEnabledHandler UdateSchedulerEnabledEvent;


        public bool UpdateScheduledPauseVisible
        {
            get
            {
                return updateScheduledPauseVisible;
            }
            set
            {
                if (updateScheduledPauseVisible != value)
                {
                    updateScheduledPauseVisible = value;
                    if (UpdateScheduledPauseVisibleEvent != null)
                        UpdateScheduledPauseVisibleEvent(value);
                }
            }
        }

        public delegate void UpdateScheduledPauseVisibleHandler(Boolean status);
        public event UpdateScheduledPauseVisibleHandler UpdateScheduledPauseVisibleEvent;



        /// <summary>
        /// The percentage is kept as text. Change detection is a string compare, so "50" and "50.0"
        /// count as different values and both raise.
        /// </summary>
        public string ScheduleBackupPercentage
        {
            get
            {
                return scheduleBackupPercentage;
            }
            set
            {
                if (scheduleBackupPercentage != value)
                {
                    scheduleBackupPercentage = value;
                    if (ScheduleBackupPercentageEvent != null)
                        ScheduleBackupPercentageEvent(value);
                }
            }
        }

        public delegate void ScheduleBackupPercentageHandler(String status);
        public event ScheduleBackupPercentageHandler ScheduleBackupPercentageEvent;





        /// <summary>
        /// The event it raises is named BackupStatusVisible, which does not follow the
        /// Update...Event naming of the others.
        /// </summary>
        public bool UpdatebackupStatusInDesktopNotify
        {
            get
            {
                return updatebackupStatusInDesktopNotify;
            }
            set
            {
                if (updatebackupStatusInDesktopNotify != value)
                {
                    updatebackupStatusInDesktopNotify = value;
                    if (BackupStatusVisible != null)
                    {
                        BackupStatusVisible(value);
                    }
                }
            }
        }
        /// <summary>
        /// Also written by SetSyncStatus. Its event fires only when the message differs from the
        /// one already stored here.
        /// </summary>
        public string SyncUpdateStatusInDesktopNotify
        {
            get
            {
                return syncUpdateStatusInDesktopNotify;
            }
            set
            {
                if (syncUpdateStatusInDesktopNotify != value)
                {
                    syncUpdateStatusInDesktopNotify = value;
                    if (UpdateSyncUpdateStatusEvent != null)
                        UpdateSyncUpdateStatusEvent(value);
                }
            }
        }

        /// <summary>
        /// Plain flag with no change check and no event, so readers must poll it. Assigning it
        /// never notifies any view.
        /// </summary>
        public bool IsSyncUser
        {
            get
            {
                return isSyncUser;
            }
            set
            {
                isSyncUser = value;
            }
        }

        /// <summary>
        /// Also written by SetSyncStatus, after SyncUpdateStatusInDesktopNotify. Its event is
        /// UpdateSyncStausInSEREvent.
        /// </summary>
        public string UpdateSyncStausInSER
        {
            get
            {
                return updateSyncStausInSER;
            }
            set
            {
                if (updateSyncStausInSER != value)
                {
                    updateSyncStausInSER = value;
                    if (UpdateSyncStausInSEREvent != null)
                        UpdateSyncStausInSEREvent(value);
                }
            }
        }

        public string UpdateScheduledTime
        {
            get
            {
                return updateScheduledTime;
            }
            set
            {
                if (updateScheduledTime != value)
                {
                    updateScheduledTime = value;
                    if (UpdateScheduledTimeEvent != null)
                        UpdateScheduledTimeEvent(value);
                }
            }
        }

        /// <summary>
        /// SyncToolTip holds the tooltip text, while ShowSyncToolTip below is a separate flag.
        /// Changing one raises only its own event.
        /// </summary>
        public string SyncToolTip
        {
            get
            {
                return syncToolTip;
            }
            set
            {
                if (syncToolTip != value)
                {
                    syncToolTip = value;
                    if (SetSyncToolTipEvent != null)
                        SetSyncToolTipEvent(value);
                }
            }
        }
        /// <summary>
        /// The guard looks at the stored list, not the incoming one. An assignment is taken only if
        /// nothing is stored yet or the stored list holds exactly two entries; otherwise it is
        /// dropped silently. There is no equality check, so a new accepted list raises again even
        /// if its text is unchanged. Item 0 goes to handlers as the title and item 1 as the
        /// message, so when a handler is attached the value must have at least two items.
        /// </summary>
        public List<string> BalloonToolTip
        {
            get
            {
                return balloonToolTipData;
            }
            set
            {
                // For example, a stored list of three items blocks every later assignment until
                // the caller's list is shrunk back to two.
                if (balloonToolTipData == null || balloonToolTipData.Count == 2)
                {
                    balloonToolTipData = value;
                    if (ShowBalloonEvent != null)
                        ShowBalloonEvent(value[0], value[1]);
                }
            }
        }

        /// <summary>
        /// Change-guarded flag; a repeated true raises nothing, so toggling off and on again is
        /// needed to re-notify.
        /// </summary>
        public bool ShowSyncToolTip
        {
            get
            {
                return showSyncToolTip;
            }
            set
            {
                if (showSyncToolTip != value)
                {
                    showSyncToolTip = value;
                    if (UpdateShowSyncToolTipEvent != null)
                        UpdateShowSyncToolTipEvent(value);
                }
            }
        }
        #region Deligates

        /// <summary>
        /// Raised only through RaiseCallBriveDorWebLinks, which passes both strings on unchanged.
        /// </summary>
        public delegate void RaiseCallBriveDorWebLinksHandler(string v, string strUserName);
        public event RaiseCallBriveDorWebLinksHandler RaiseCallBriveDorWebLinksEvent;
        public delegate void UpdateSyncUpdateStatusHandler(string message);
        public event UpdateSyncUpdateStatusHandler UpdateSyncUpdateStatusEvent;
        public delegate void UpdateSyncStausInSERHandler(string message);
        public event UpdateSyncStausInSERHandler UpdateSyncStausInSEREvent;
        /// <summary>
        /// BackupStatusVisible is raised by the UpdatebackupStatusInDesktopNotify setter.
        /// </summary>
        public delegate void UpdateBackUpStatusVisibleInStatusHandler(bool value);
        public event UpdateBackUpStatusVisibleInStatusHandler BackupStatusVisible;
        /// <summary>
        /// Parameterless event with no stored state; raised only by RaiseShowUpgradeWindowEvent.
        /// </summary>
        public delegate void ShowUpgradeWindowHandler();
        public event ShowUpgradeWindowHandler ShowUpgradeWindowEvent;
        public delegate void UpdateScheduledTimeHandler(string message);
        public event UpdateScheduledTimeHandler UpdateScheduledTimeEvent;
        public delegate void SetSyncToolTipHandler(string message);
        public event SetSyncToolTipHandler SetSyncToolTipEvent;
        public delegate void UpdateShowSyncToolTipHandler(bool status);
        public event UpdateShowSyncToolTipHandler UpdateShowSyncToolTipEvent;
        /// <summary>
        /// Raised only by RaiseBackupNotificationEvent; no property sets it off.
        /// </summary>
        public delegate void ShowBackupNotificationHandler();
        public event ShowBackupNotificationHandler ShowBackupNotificationEvent;
        /// <summary>
        /// Raised only by the BalloonToolTip setter, with the first two list items as title and
        /// message.
        /// </summary>
        public delegate void ShowBalloonHandler(string title, string message);
        public event ShowBalloonHandler ShowBalloonEvent;
        #endregion

        /// <summary>
        /// Writes one message into two properties in order, and each decides on its own whether to
        /// raise. For example, if the desktop-notify text is already "Syncing" and the other is
        /// still null, passing "Syncing" raises only UpdateSyncStausInSEREvent.
        /// </summary>
        internal void SetSyncStatus(string message)
        {
            SyncUpdateStatusInDesktopNotify = message;
            UpdateSyncStausInSER = message;
        }
     #endregion

        #region "Functions"



        /// <summary>
        /// Passes the notification object straight to subscribers; with none attached, the call
        /// does nothing.
        /// </summary>
        internal void InvokeSetGridVisibilityEvent(DesktopNotification obj)
        {
            if (SetGridVisibilityEvent != null)
            {
                SetGridVisibilityEvent(obj);
            }
        }
        #endregion

        #endregion
        #region Private Constructor

        /// <summary>
        /// Private, so instances come only from Instance. Every field starts at its default: false,
        /// null, or disablesync01 for the icon index.
        /// </summary>
        private TrayViewModelService()
        {

        }
        #endregion
        /// <summary>
        /// Fires ShowUpgradeWindowEvent if anyone subscribed; nothing is stored, so a call made
        /// before subscription is lost.
        /// </summary>
        public void RaiseShowUpgradeWindowEvent()
        {
            if (ShowUpgradeWindowEvent != null)
            {
                ShowUpgradeWindowEvent();
            }
        }
        /// <summary>
        /// Passes both strings on unchanged; with no subscriber the call is dropped.
        /// </summary>
        internal void RaiseCallBriveDorWebLinks(string v, string strUserName)
        {
            if (RaiseCallBriveDorWebLinksEvent != null)
                RaiseCallBriveDorWebLinksEvent(v, strUserName);
        }
        /// <summary>
        /// Fires ShowBackupNotificationEvent if a handler is attached; otherwise the call is
        /// dropped.
        /// </summary>
        internal void RaiseBackupNotificationEvent()
        {
            if (ShowBackupNotificationEvent != null)
            {
                ShowBackupNotificationEvent();
            }
        }

    }


}
