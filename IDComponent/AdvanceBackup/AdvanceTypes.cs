// Types the advanced-backup screens (001) and their host share: application paths, event arguments, backup-set names.
using System;

namespace IDComponent.Utility
{
    /// <summary>Data root, program folder and account of the host application.</summary>
    public class AppDetails
    {
        public string AppDataPath { get; set; }
        public string ExePath { get; set; }
        public string UserName { get; set; }
    }

    /// <summary>Whether the host shows its version information (false while a local backup is chosen).</summary>
    public class VersionInfoArgs : EventArgs
    {
        public bool IsVisible { get; private set; }

        public VersionInfoArgs(bool isVisible)
        {
            IsVisible = isVisible;
        }
    }

    /// <summary>The backup set the host opens its scheduler for.</summary>
    public class ScheduleEventArgs : EventArgs
    {
        public string BackupSet { get; set; }
    }

    /// <summary>A move between the home screen and a child screen, with the header the host shows.</summary>
    public class NavigationEventArgs : EventArgs
    {
        public bool FromHomeScreen { get; set; }
        public string HeaderText { get; set; }
    }

    /// <summary>The destination chosen on a backup screen.</summary>
    public enum SelectedBPFOption
    {
        OnlineSelected,
        LocalSelected,
        BothSelected
    }

    /// <summary>Names of the advanced backup sets, their helper exe and the folders their backups are stored in.</summary>
    public static partial class Constants
    {
        public const string SQL_BKPSET = "IDSQLServerBkset";
        public const string SYSST_BKPSET = "IDSystemstateBkset";
        public const string EXCH_BKPSET = "IDExchangeBkset";
        public const string EXCH_BRICK_BKPSET = "IDExchBrickBkset";
        public const string EXCH_BRICK_NOW_BKPSET = "IDExchBrickNowBkset";
        public const string ORACLE_BKPSET_NAME = "IDOracleBkset";
        public const string SHP_BKPSET = "IDSharePointBkset";
        public const string EXCH_BRICK_EXE = "IDExchBrick.exe";
        public const string EXCH_BACKUP_FOLDER = "ELMERAIDRIVEEXCHBACKUPSET";
        public const string ORACLE_BACKUP_FOLDER = "IBIDORACLEBACKUP";
        public const string ORC_BACKUP_FOLDER = ORACLE_BACKUP_FOLDER;
        public const string ORACLE_LOG_FILE = "OracleRestore";
        public const string SHP_BACKUP_FOLDER = "IBIDSHAREPOINTBKSET";
        public const string SYS_BACKUP_FOLDER = "IBIDSYSTEMSTATEDATA";
    }
}
