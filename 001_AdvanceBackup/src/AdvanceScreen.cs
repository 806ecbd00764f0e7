namespace AdvanceBackup
{
    /// <summary>
    /// Defining enums for Backup
    /// values in Advance DR UI application
    /// </summary>
    public enum AdvanceScreen
    {
        /// <summary>
        /// Values are explicit and consecutive from zero; each backup screen is followed by its
        /// restore screen, so inserting a member mid-list shifts every later value.
        /// </summary>
        Home = 00,
        SQLBackup = 01,
        SQLRestore = 02,
        ExchangeBackup = 03,
        ExchangeRestore = 04,
        ExchBrickBackup = 05,
        ExchBrickRestore = 06,
        SharePointBackup = 07,
        SharePointRestore = 08,
        OracleBackup = 09,
        OracleRestore = 10,
        SystemStateBackup = 11,
        SystemStateRestore = 12,
        HyperVBackup = 13,
        HyperVRestore = 14
    }
}
