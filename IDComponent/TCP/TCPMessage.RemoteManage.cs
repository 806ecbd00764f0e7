// Local TCP messages of remote management: what the service tells its clients after a console change, and the
// clients' notices (log, stop, nickname, new bucket) the service relays to the console.
using System;
using System.Collections.Generic;

namespace IDComponent.TCP
{
    [Serializable]
    public abstract class RemoteManageMessage : TCPMessage
    {
        public string UserName { get; set; }

        protected RemoteManageMessage(string userName, string contents)
        {
            Type = MessageType.RemoteManage;
            UserName = userName;
            Contents = contents ?? string.Empty;
        }
    }

    /// <summary>A schedule changed (Contents "SchCmd"; "SchCmdtoMainUI" is for the main window only).</summary>
    [Serializable]
    public class RemoteManageSchCommand : RemoteManageMessage
    {
        public string BackupSetName { get; set; }
        public string SchContent { get; set; }
        public string DeleteSchBkpset { get; set; }

        public RemoteManageSchCommand(string userName, string backupSetName, string schContent, string profileName, string contents, string deleteSchBkpset)
            : base(userName, contents)
        {
            BackupSetName = backupSetName;
            SchContent = schContent;
            ProfileName = profileName;
            DeleteSchBkpset = deleteSchBkpset;
        }
    }

    /// <summary>A backup set's content changed (Contents "BkpsetCmd", or the new local drive).</summary>
    [Serializable]
    public class RemoteManageBkpSetCommand : RemoteManageMessage
    {
        public string BackupSetName { get; set; }

        public RemoteManageBkpSetCommand(string userName, string backupSetName, string profileName, string contents) : base(userName, contents)
        {
            BackupSetName = backupSetName;
            ProfileName = profileName;
        }
    }

    /// <summary>A backup set was added (IsAdded) or removed.</summary>
    [Serializable]
    public class RemoteManagBkpsetNameCommand : RemoteManageMessage
    {
        public bool IsAdded { get; set; }
        public string BackupSetName { get; set; }

        public RemoteManagBkpsetNameCommand(string userName, string profileName, bool isAdded, string backupSetName) : base(userName, backupSetName)
        {
            ProfileName = profileName;
            IsAdded = isAdded;
            BackupSetName = backupSetName;
        }
    }

    [Serializable]
    public class RemoteManageSettingsCommand : RemoteManageMessage
    {
        public string Key { get; set; }
        public string Value { get; set; }
        public bool IsPropagated { get; set; }

        public RemoteManageSettingsCommand(string userName, string profileName, string key, string value, string contents, bool isPropagated) : base(userName, contents)
        {
            ProfileName = profileName;
            Key = key;
            Value = value;
            IsPropagated = isPropagated;
        }
    }

    /// <summary>The restore destination was set (IsStart false) or a restore of the console's set starts.</summary>
    [Serializable]
    public class RemoteManageRestoreCommand : RemoteManageMessage
    {
        public bool IsStart { get; set; }

        public RemoteManageRestoreCommand(string userName, string profileName, bool isStart, string contents) : base(userName, contents)
        {
            ProfileName = profileName;
            IsStart = isStart;
        }
    }

    /// <summary>The console's lock string (adminall) changed.</summary>
    [Serializable]
    public class RemoteManageLockCommand : RemoteManageMessage
    {
        public RemoteManageLockCommand(string userName, string contents) : base(userName, contents) { }
    }

    [Serializable]
    public class RemoteManagArchiveCleanupCommand : RemoteManageMessage
    {
        public IDictionary<string, string> JObjectContent { get; set; }

        public RemoteManagArchiveCleanupCommand(string userName, string profileName, string contents, IDictionary<string, string> jObjectContent) : base(userName, contents)
        {
            ProfileName = profileName;
            JObjectContent = jObjectContent;
        }
    }

    /// <summary>
    /// Adoption: the current profile takes over the old machine's data (IsOldDataRequired), or, with no old machine,
    /// the profile is logged out because another machine adopted it.
    /// </summary>
    [Serializable]
    public class RemoteManageAdoptionRequestCommand : RemoteManageMessage
    {
        public string CurrentProfName { get; set; }
        public string OldMachineProfile { get; set; }
        public string OldMacID { get; set; }
        public bool IsOldDataRequired { get; set; }
        public string OldDeviceID { get; set; }
        public bool IsLogout { get; set; }

        public RemoteManageAdoptionRequestCommand(string userName, string currentProfName, string oldMachineProfile, string oldMacID, bool isOldDataRequired, string oldDeviceID, bool isLogout)
            : base(userName, string.Empty)
        {
            CurrentProfName = currentProfName;
            OldMachineProfile = oldMachineProfile;
            OldMacID = oldMacID;
            IsOldDataRequired = isOldDataRequired;
            OldDeviceID = oldDeviceID;
            IsLogout = isLogout;
        }
    }

    /// <summary>A client asks for the latest logs to go to the console.</summary>
    [Serializable]
    public class RemoteManageLogCommand : RemoteManageMessage
    {
        public RemoteManageLogCommand(string userName) : base(userName, string.Empty) { }
    }

    /// <summary>The profile was logged out by an adoption: its console channels stop.</summary>
    [Serializable]
    public class RemoteManageStopCommand : RemoteManageMessage
    {
        public RemoteManageStopCommand(string userName) : base(userName, string.Empty) { }
    }

    [Serializable]
    public class UpdateNickName : RemoteManageMessage
    {
        public UpdateNickName(string userName, string nickName) : base(userName, nickName) { }
    }

    /// <summary>A new server bucket was made for the profile: the other profiles of the user are marked deleted.</summary>
    [Serializable]
    public class NewBucketCreated : TCPCommand
    {
        public string UserName { get; set; }

        public NewBucketCreated(string userName) : base(Commands.NONE, userName)
        {
            UserName = userName;
        }
    }

    /// <summary>Account settings changed: the clients read the users' settings again.</summary>
    [Serializable]
    public class UpdateUsersInfoCommand : TCPMessage
    {
    }

    /// <summary>The CPU throttle setting (Contents) changed.</summary>
    [Serializable]
    public class ThrottleCPUUsageCommand : TCPMessage
    {
        public ThrottleCPUUsageCommand(string value) : base(value) { }
    }
}
