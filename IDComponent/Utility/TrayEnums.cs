// Value sets of the tray (009 BackupTray): product ids, progress kinds and the job codes of progress messages.
namespace IDComponent.Utility
{
    /// <summary>
    /// Partner product the tray runs for (IDRIVEAPPLICATION).
    /// </summary>
    public enum IDPartnerValue
    {
        BRIVEDOR = 1,
        IBALO = 2
    }

    /// <summary>
    /// Product flavour of the preferences (IDRIVEAPPLICATION).
    /// </summary>
    public enum BriveDor_GUI_Preferences
    {
        BriveDor = 1,
        SmartBackup = 2,
        SmartBackupExchange = 3,
        ElmeRa = 4
    }

    /// <summary>
    /// What the status window's progress area shows.
    /// </summary>
    public enum ProgressType
    {
        BriveDorSync,
        BriveDor,
        Sync,
        Backup
    }

    /// <summary>
    /// dwData of the WM_COPYDATA progress messages.
    /// </summary>
    public enum RETURN_CODES
    {
        BACKUP = 1,
        RESTORE = 2,
        LOCALBACKUP = 3,
        BWREFRESH = 4
    }

    /// <summary>
    /// Job number before "::" in a progress message.
    /// </summary>
    public enum TransferOperations
    {
        Backup = 1,
        Restore = 2,
        Local_Backup = 3,
        Backup_Summary = 4
    }
}
