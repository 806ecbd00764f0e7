// Kinds of backup set stored in the backup-set XML file (the number is written to the file and passed as a filter).
namespace IDComponent.Utility
{
    public enum BackupSetType
    {
        NONE = 0,
        DEFAULT = 1,
        BACKUP_NOW = 2,
        SystemState = 3,
        SQL_BackupSet = 4,
        EXCHANGE_BACKUPSET = 5,
        SharePoint = 6,
        ORACLE = 7,
        POLLBACKUP = 8,
        ExchDatabaseMail = 9,
        Local = 10,
        RestoreSet = 11,
        MAPPED_DRIVE = 12,
        HyperV = 13,
        FileAndFolder = 14,
        User = 15,
        SqlServer = 16,
        ExchangeServer = 17,
        OracleServer = 18,
        ExchangeBrickLevel = 19,
        SharepointServer = 20,
        // Other names the tray's files use for the local (device) set.
        DeviceBased = Local,
        Compressed = Local,
    }
}
