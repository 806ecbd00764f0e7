// The enums of the local TCP protocol between the service and its clients (tray, GUI, context menu, helpers).
namespace IDComponent.TCP
{
    /// <summary>
    /// Command of a TCPCommand. It carries both name sets the clients use (the WinForms tray's and the WPF tray's),
    /// so e.g. LOGIN_CHANGE and LOGINCHNGD are separate members.
    /// </summary>
    public enum Commands
    {
        NONE = 0,
        // registration and liveness
        CLIENTNAME, REGISTER, REGISTER_CLIENT, SETUSERNAME, REGUSERIP, REGUSERPC, STATUSINIT,
        SERVICETEST, SERVICEALIVE, Shutdown, CLOSE_MAIN,
        // windows of the main application and the tray
        PREFERENCES, PROXY, EXCLUSION, SENDERR, LOADPREFERENCES, LOADSENDERRORREPORT, LOADDIFFTRAY, LOADDESKTOPNOTIFICATION,
        DESKTOPNOTIFY, DISPLAYMSG, SHOW_MESSAGE, MAINAPPMIN, MAINAPPACTIVE, WM_MAINAPP_MIN, WM_BRINGWINDOW_TOTOP,
        WM_SHOW_PROGRESS, WM_SHOW_MANAGE_SCHEDULEDJOBS, WM_MAINUI_VIEWOPSSTATUSINTRAY, WM_MAINUI_WAIT, WM_SCH_WAIT,
        WM_SCH_PROG, SCHDULE_PROGRESS, WM_MNGSCH, WM_MNGALLSCH, SCHMGR, MANAGE_ALL_SCH_JOBS, WM_LIVEBKPSETTINGS,
        WM_VERSIONCHANGED, WM_PAUSESTATUS, CHANGELANGUAGE, LAUNCHIDLEEXE, MNTDRV_OPACITY, MOUNTDRIVE, UPDATINGDRIVERS,
        // login and account
        LOGIN_CHANGE, LOGINCHNGD, MODIFYUSER, QUOTA_LIMIT, OVERQUOTALIMIT, WEBUNLINK, SYNC_WEB_UNLINK, UPDATE_RM_STATUS,
        // schedules, pause and status
        SCH_JOB_STARTED, SCHJOBSTARTED, SCHDULE_EMPTY, SCHEDULE_EMPTY_STATUS, SCHEDULENAMEEMPTY, FAILEDSCHEDULER,
        DISABLEALLSCH, DISABLEALLSCHEDULES, DISABLESCHEDULERS, CDP_SCHEDULER_STATUS, PAUSE, PAUSESTATUS, GET_PAUSESTATUS,
        INTERACTIVERUNNING, BACKUPSTATUSCOMMAND, BACKUP_NOTIFY, DELETEBACKED, LAUNCHBACKUP,
        // backup set and progress requests
        REQ_BACKUP_SET, REQ_PROG_PARAM, REQ_BACK_PROG_PARAM, REQ_RES_PROG_PARAM, UPDATE_EXCLUDE_LIST,
        PROCESS_CONTEXT_MENU_BKPSET,
        // sync
        SYNCENABLED, SYNC_Enabled, ENABLE_SYNC, RESTARTSYNC, RESTART_SYNC, SYNCFOLDERCHANGED, SYNC_FOLDER_CHANGED,
        SYNCPASSWORDRESET, SYNC_PASSWORD_RESET, SYNC_PWD_RESET
    }

    /// <summary>Kind of a TCPMessage, set by each message class.</summary>
    public enum MessageType
    {
        Message, Command, Progress, BackupRestoreResult, Pause, ApplicationCommand, AdvanceBackup, RemoteManage, Other,
        // remote management's name for the end of a run
        Response = BackupRestoreResult
    }

    /// <summary>Operation a progress message belongs to (both name sets the clients use).</summary>
    public enum OpType
    {
        Backup, LocalBackup, Restore, BACKUP, RESTORE, EXCHANGE_SERVER_BACKUP, DISKIMAGE_BACKUP_PROGRESS,
        MACHINE_LEVEL_BACKUP_PROGRESS, Office365Backup, DiskImageBackup_Volume, DiskImageBackup_Drive, SchBackup, Memberrestore
    }

    /// <summary>Progress view number sent before "::" in a progress message.</summary>
    public enum ProgressType
    {
        CUSTOM, ID_BACKUP_PROGRESS_INFO, ID_AM_GDRIVE_BACKUP_PROGRESS, ID_AM_LOCALHARDDISK_BACKUP_PROGRESS,
        MACHINE_LEVEL_BACKUP_LOCAL, MACHINE_LEVEL_BACKUP_EXPRESS, ManualLocalBackUp, EXpressBackUp, Office365,
        SCANNING_PROGRESS, NEW_PROGRESS_VIEW, BACKUP_VAULT
    }

    /// <summary>Level of a session-log line.</summary>
    public enum LogType
    {
        Normal = 0, Err = 1, Warn = 2, Success = 3, Info = 4, REAL_TIME = 5
    }

    /// <summary>What a PauseCommand pauses or reports.</summary>
    public enum PauseType
    {
        Backup, LocalBackup, SETRESTOREPAUSE, SETRESTORESYNCPAUSE, PC_CDP_SCH_BKP, ADVANCE_SCHEDULE_BACKUP,
        BACKUPFILE, BACKUPCHANGED, DELETEFILE, DELETECHANGED
    }

    /// <summary>Command the service hands to one registered application (ProcessApplicationCommands).</summary>
    public enum ApplicationCommands
    {
        StartBackup, LAUNCHBACKUP
    }

    /// <summary>Requests of the advanced-backup (SQL) views and the matching replies.</summary>
    public enum AdvanceCommands
    {
        SQLList, SQLLogin, SQLParseDMP, SQLRestore
    }
}
