// Enumeration pieces of the service's remote management (007 RemoteManage): the statistics-written event the console
// relay listens to, and selection verification (the set is enumerated again by FileEnumHandler).
using System.Collections.Generic;

namespace IDComponent.MFTEnumeration
{
    /// <summary>A selection to verify (VerifySelection).</summary>
    public class EnumReqeuestData
    {
        public string BackupSetName { get; set; }
        public string ProfileName { get; set; }
        public string UserName { get; set; }
    }

    public partial class EnumerationStatistics
    {
        public delegate void BackupsetEnumerationCompletedHandler(string username, string profilename, string backupsetname, string filename);
        /// <summary>Raised with the statistics file (IBCOMMON\&lt;user&gt;\..._stats.xml) of a set once it is written.</summary>
        public event BackupsetEnumerationCompletedHandler OnBackupsetEnumerationCompleted;

        private static readonly EnumerationStatistics instance = new EnumerationStatistics();
        public static EnumerationStatistics Instance { get { return instance; } }

        public void RaiseBackupsetEnumerationCompleted(string username, string profilename, string backupsetname, string filename)
        {
            OnBackupsetEnumerationCompleted?.Invoke(username, profilename, backupsetname, filename);
        }
    }

    public partial class BackupSetVerifier
    {
        private static readonly BackupSetVerifier instance = new BackupSetVerifier();
        public static BackupSetVerifier Instance { get { return instance; } }

        /// <summary>Verifies the selection of the set: it is enumerated again.</summary>
        public void VerifySelection(EnumReqeuestData data, bool isPriority)
        {
            FileEnumHandler.Instance.EnqueueRequest(new FileEnumRequest(data.BackupSetName, data.UserName, data.ProfileName, isPriority, BackupSetChangeType.None, new List<string>(), false, EnumRequestSource.IDENUM));
        }
    }
}
