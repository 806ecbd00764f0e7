namespace AdvanceBackup.Oracle
{
    /// <summary>
    /// Enum defines Oracle version type to be used in Oracle backup/restore
    /// </summary>
    public enum OracleVersion
    {
        /// <summary>
        /// Explicit values starting at zero make Oracle9i the default OracleVersion.
        /// </summary>
        Oracle9i = 0x0,

        Oracle10g = 0x1,

        Oracle11g = 0x2,

        Oracle0 = 0x3,

        NotAvailable = 0x4
    }
}
