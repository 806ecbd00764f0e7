// TCP message of the context menu (010): the content of a backup set changed, so the service can count the set again.
using System;
using System.Collections.Generic;
using IDComponent.MFTEnumeration;

namespace IDComponent.TCP
{
    [Serializable]
    public class BackupSetContentChanged : TCPMessage
    {
        public string UserName { get; set; }
        public string BackupSetName { get; set; }
        public bool IsPriority { get; set; }
        public BackupSetChangeType ChangeType { get; set; }
        public List<string> ChangedItems { get; set; }
        public EnumRequestSource Source { get; set; }

        public BackupSetContentChanged(string userName, string backupSetName, bool isPriority, BackupSetChangeType changeType, List<string> changedItems, string contents, EnumRequestSource source)
        {
            UserName = userName;
            BackupSetName = backupSetName;
            IsPriority = isPriority;
            ChangeType = changeType;
            ChangedItems = changedItems;
            Contents = contents;
            Source = source;
        }
    }
}
