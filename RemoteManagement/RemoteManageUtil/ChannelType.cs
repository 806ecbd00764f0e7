// The channels (data kinds) of the remote-management console protocol: what the service sends, what the console writes,
// and the request kinds the console asks for. A console write and the matching upload share one channel, so their
// upper-case request names are the same values as the upload names (Scheduler/SCHEDULER, Backupset/BKPSET, ...).
namespace RemoteManagement.RemoteManageUtil
{
    public enum ChannelType
    {
        Null = 0,
        // uploads, and the console writes of the same channel
        Backupstatus, Progress, Log, RMStatus, RMDisable, Bkpsetnameslist, Jsonscheduledstatus, DeleteSchBkpset, MountedDrive,
        Scheduler, SCHEDULER = Scheduler,
        Backupset, BKPSET = Backupset,
        Settings, SETTINGS = Settings,
        FreqArchive, ARCHIVECLEANUP = FreqArchive,
        LockUninstall, LOCKINFO = LockUninstall,
        WimlibBackupset, LocalbackupBackupset, FreqArchiveCleanup, EncType, DedupLicense, DedupTotalSizeandCount,
        SettingsSessSucc, SnapShotFailed,
        // console writes
        PROGRESS, PROGRESS_CLI, STATUSINFO, BACKUPSETNAMES, ADOPTIONDATA, Deletecomputer, AdoptMachine,
        // console requests
        TreeviewNode, Restore, BrowseFiles, BFSearch, VersionRestore, getRestoreDBSize, backupsettings,
        BackupsetdetailsforDefault, BackupsetdetailsforLocal, freqarchive, scheduler, settings, logs, OpenFile, LogDelete,
        sendtimeout, setdrive, getlocalbkpsize, systime,
        // restore commands
        getpath, setpath, restore, lrestore, stop, getrestoreset
    }
}
