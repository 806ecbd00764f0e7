/*
 * Declares two enums that give symbolic names to configuration settings (ConfigurationKey) and to
 * the values some of them can take (ConfigurationValue); neither enum sets explicit numbers, so
 * every member's value comes from its position.
 */
namespace Sync
{
    /// <summary>
    /// Members number from 0 in declaration order, so inserting or reordering a member shifts the
    /// numeric value of every member after it.
    /// </summary>
    public enum ConfigurationKey
    {
        SUserId,
        SPassword,
        EncodedPassword,
        EncryptionKey,
        EncodedEncryptionKey,
        /// <summary>
        /// This name has the value 5 here but 0 in ConfigurationValue, so the two enums'
        /// NoFileorKey members are not interchangeable as integers.
        /// </summary>
        NoFileorKey,
        LoggedInStatus,
        SyncPopUp,
        Pause,
        SyncExplorerPath,
        AccountType,
        BandWidthForSystemInUse,
        BandWidthForSystemIdle,
        SyncServerIP,
        SyncServerDNS,
        EVSPort,
        RecentFiles,
        ReInitialized,
        AutoPause,
        SerialNumber,
        HostIdForNotification,
        FilesCount,
        UsedQuota,
        MaxQuota,
        ReferenceID,
        PNS,
        ProxySettings,
        ProxyrequiresPassword,
        ProxyServer,
        ProxyPort,
        UserIdforProxy,
        PasswordforProxy,
        ExitSync,
        MachineLinked,
        SyncWebServerDNS,
        SyncWebServerIP,
        BRIVEDOR_SYNC_DIR,
        CurrentProfileUserName,
        ENABLESPEEDLIMIT,
        HOSTADDRESS,
        HOSTPORT,
        HTTPPROXYADDRESS,
        HTTPPROXYPASSWORD,
        HTTPPROXYSERVERPORT,
        HTTPPROXYTYPE,
        HTTPPROXYUSERNAME,
        IsClosed,
        IsPaused,
        IsSyncInitialized,
        NA,
        ProxyPassword,
        ProxyPortNumber,
        ProxyType,
        ProxyUserName,
        RecentList,
        ResetSyncStatus,
        SPEEDLIMITFACTOR,
        SPEEDLIMITPERIOD,
        SYNCLOGGEDIN,
        SYNCPAUSE,
        SYNCRESTART,
        SYNCTOTALQUOTA,
        SYNCTOTALQUOTAUSED,
        ServiceCode,
        ServiceHost,
        SettingsMigrated,
        SyncFolder,
        SyncFolderPath,
        SyncRecentFiles,
        SyncReinitialize,
        SyncTokenFlag,
        UPLOAD_BANDWIDTH_LIMIT,
        /// <summary>
        /// New keys added after this one leave all existing numeric values unchanged.
        /// </summary>
        Password

    }
    public enum ConfigurationValue
    {
        /// <summary>
        /// Being first, this is value 0, so default(ConfigurationValue) and an uninitialised field
        /// of this type read as NoFileorKey.
        /// </summary>
        NoFileorKey,
        DEFAULT,
        Manual,
        AutoDetect,
        NoProxy,
        BACKUP_ENGINE_PROXY_IE,
        BACKUP_ENGINE_PROXY_AUTO,
        BACKUP_ENGINE_PROXY_NONE
    }
}
