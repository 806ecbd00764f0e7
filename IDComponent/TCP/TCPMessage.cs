// The messages the service and its clients exchange over the local TCP connection (sent as serialized objects).
using System;

namespace IDComponent.TCP
{
    /// <summary>Base of every message. Contents is the text payload; a profile-specific message goes only to
    /// the clients registered for ProfileName.</summary>
    [Serializable]
    public class TCPMessage
    {
        /// <summary>
        /// Each subclass constructor sets its own kind here. Subclasses that do not set it, such as
        /// BkpRestStopCommand and DeleteComputerForThinClient, keep MessageType.Message.
        /// </summary>
        public MessageType Type { get; set; }
        public string Contents { get; set; }
        public string ProfileName { get; set; }
        /// <summary>
        /// This is false unless the sender sets it, so by default a message goes to every client.
        /// TCPIP.Targets also ignores it when ProfileName is empty.
        /// </summary>
        public bool IsProfileSpecific { get; set; }
        /// <summary>Name the sending client registered with; set by the server when it relays.</summary>
        public string Sender { get; set; }

        /// <summary>
        /// Contents starts empty rather than null, so subclasses that never set it still carry a
        /// string.
        /// </summary>
        public TCPMessage() { Type = MessageType.Message; Contents = string.Empty; }
        /// <summary>
        /// this() runs first and then Contents is replaced, so passing null leaves Contents null.
        /// </summary>
        public TCPMessage(string contents) : this() { Contents = contents; }
    }

    [Serializable]
    public class TCPCommand : TCPMessage
    {
        public Commands Command { get; set; }

        /// <summary>
        /// The implicit base() call runs TCPMessage() first, so Contents is empty and Type is then
        /// overwritten with Command. Command keeps the enum's zero value until it is set.
        /// </summary>
        public TCPCommand() { Type = MessageType.Command; }
        public TCPCommand(Commands command, string contents) : this()
        {
            Command = command;
            Contents = contents;
        }
    }

    /// <summary>A login change; Contents is the new user.</summary>
    [Serializable]
    public class LoginCommand : TCPCommand
    {
        public string PreviousUser { get; set; }

        /// <summary>
        /// Type comes out as Command through the TCPCommand chain. Contents holds the new user and
        /// PreviousUser holds the old one.
        /// </summary>
        public LoginCommand(string newUser, string previousUser) : base(Commands.LOGINCHNGD, newUser)
        {
            PreviousUser = previousUser;
        }
    }

    /// <summary>Progress of a running job: Contents is "progresstype::data".</summary>
    [Serializable]
    public class ProgressResponse : TCPMessage
    {
        public string ClientID { get; set; }
        public OpType OpType { get; set; }
        /// <summary>
        /// This hides the base Type. Through a ProgressResponse reference, Type reads and writes
        /// OpType. Through a TCPMessage reference, it reads the base value, MessageType.Progress.
        /// </summary>
        public new OpType Type { get { return OpType; } set { OpType = value; } }
        public string UserName { get; set; }
        public string SessionID { get; set; }
        public object Data { get; set; }
        /// <summary>The progress in the console's JSON form.</summary>
        public System.Collections.Generic.IDictionary<string, string> JObjectContent { get; set; }

        /// <summary>
        /// Delegates to the full constructor with Data set to null.
        /// </summary>
        public ProgressResponse(string clientID, string contents, OpType opType, string userName, string sessionID)
            : this(clientID, contents, opType, userName, sessionID, null) { }
        public ProgressResponse(string clientID, string contents, OpType opType, string userName, string sessionID, object data)
        {
            // base. is required here, because a plain Type would set OpType instead of the message
            // kind.
            base.Type = MessageType.Progress;
            ClientID = clientID;
            Contents = contents;
            OpType = opType;
            UserName = userName;
            SessionID = sessionID;
            Data = data;
        }
    }

    /// <summary>End of a backup or restore.</summary>
    [Serializable]
    public class BackupRestoreResult : TCPMessage
    {
        public bool Result { get; set; }
        public string Target { get; set; }
        public string Logfile { get; set; }
        public string OpType { get; set; }
        public bool AsyncJob { get; set; }
        public bool UserCancelled { get; set; }
        public string User { get; set; }
        public bool BitlockerEnabled { get; set; }
        /// <summary>
        /// This is an alias of User with the same storage, so setting either one changes both.
        /// </summary>
        public string UserName { get { return User; } set { User = value; } }
        public string Errors { get; set; }
        public bool IsLocalBackup { get; set; }
        public bool IsWimlibBackup { get; set; }
        public bool IsCDP { get; set; }

        /// <summary>
        /// IsLocalBackup, IsWimlibBackup, IsCDP and Errors are not set by the constructor. They
        /// stay false or null unless they are assigned afterwards.
        /// </summary>
        public BackupRestoreResult(bool _result, string szTarget, string szLogfile, string szOp, bool bAsyncJob,
            bool bUserCancelled, string szUser, bool bBitlockerEnabled)
        {
            Type = MessageType.BackupRestoreResult;
            Result = _result; Target = szTarget; Logfile = szLogfile; OpType = szOp; AsyncJob = bAsyncJob;
            UserCancelled = bUserCancelled; User = szUser; BitlockerEnabled = bBitlockerEnabled;
        }
    }

    /// <summary>Pause or resume; Contents is "1" (paused) or "0".</summary>
    [Serializable]
    public class PauseCommand : TCPMessage
    {
        public PauseType Pausetype { get; set; }
        public string UserName { get; set; }

        /// <summary>
        /// status goes into Contents, which this type treats as the pause flag.
        /// </summary>
        public PauseCommand(PauseType type, string userName, string status)
        {
            Type = MessageType.Pause;
            Pausetype = type;
            UserName = userName;
            Contents = status;
        }
    }

    /// <summary>Stop of the running backup or restore.</summary>
    [Serializable]
    public class BkpRestStopCommand : TCPMessage
    {
        /// <summary>
        /// Type stays Message, and the user name travels in Contents.
        /// </summary>
        public BkpRestStopCommand(string userName) { Contents = userName; }
    }

    /// <summary>This computer was deleted from the account; Contents is the new sync state.</summary>
    [Serializable]
    public class DeleteComputerForThinClient : TCPMessage
    {
        /// <summary>
        /// Type stays Message, and the sync state travels in Contents.
        /// </summary>
        public DeleteComputerForThinClient(string syncEnabled) { Contents = syncEnabled; }
    }

    /// <summary>A command for one named application (e.g. "MAINUI"), handed on by ProcessApplicationCommands.</summary>
    [Serializable]
    public class ApplicationCommand : TCPMessage
    {
        public string ApplicationName { get; set; }
        public ApplicationCommands Command { get; set; }
        public int ProcessID { get; set; }
        public string BackupSetName { get; set; }

        /// <summary>
        /// ProfileName is not set here. TCPIP.Process hands the message's own ProfileName to
        /// ProcessApplicationCommands, which writes it back onto the command.
        /// </summary>
        public ApplicationCommand(string applicationName, ApplicationCommands command, string input, int processID, string backupSetName)
        {
            Type = MessageType.ApplicationCommand;
            ApplicationName = applicationName;
            Command = command;
            Contents = input;
            ProcessID = processID;
            BackupSetName = backupSetName;
        }
    }

    /// <summary>A backup set edited from the explorer context menu.</summary>
    [Serializable]
    public class BackupSetChangedFromContextMenu : TCPMessage
    {
        public string BackupSetName { get; set; }
        public string WindowsUser { get; set; }
        public string UserName { get; set; }

        /// <summary>
        /// Items are joined with CRLF, so an empty list gives an empty Contents. A null list throws
        /// on items.ToArray().
        /// </summary>
        public BackupSetChangedFromContextMenu(string backupSetName, System.Collections.Generic.List<string> items, string windowsUser, string userName)
            : this(backupSetName, string.Join("\r\n", items.ToArray()), windowsUser, userName)
        {
        }

        public BackupSetChangedFromContextMenu(string backupSetName, string items, string windowsUser, string userName)
        {
            BackupSetName = backupSetName;
            Contents = items;
            WindowsUser = windowsUser;
            UserName = userName;
        }
    }

    /// <summary>Remote management switched on ("1") or off ("0") for a user.</summary>
    [Serializable]
    public class RemoteManageStatusCommand : TCPMessage
    {
        public string UserName { get; set; }

        /// <summary>
        /// This shares MessageType.RemoteManage with the RemoteManageMessage subclasses but does
        /// not derive from them, so it has no base that sets UserName.
        /// </summary>
        public RemoteManageStatusCommand(string userName, string status)
        {
            Type = MessageType.RemoteManage;
            UserName = userName;
            Contents = status;
        }
    }

    /// <summary>Base of the advanced-backup (SQL) requests; answered by an AdvanceBackupResponse.</summary>
    [Serializable]
    public class AdvanceBackupCommand : TCPMessage
    {
        public AdvanceCommands CommandType { get; set; }
        /// <summary>
        /// Each subclass sets CommandType. A bare AdvanceBackupCommand keeps the enum's zero value.
        /// </summary>
        public AdvanceBackupCommand() { Type = MessageType.AdvanceBackup; }
    }

    [Serializable]
    public class SQLInstanceList : AdvanceBackupCommand
    {
        public SQLInstanceList() { CommandType = AdvanceCommands.SQLList; }
    }

    [Serializable]
    public class SQLLoginCommand : AdvanceBackupCommand
    {
        public string UserName { get; set; }
        public string Password { get; set; }
        public string ServerName { get; set; }

        public SQLLoginCommand(string userName, string password, string serverName)
        {
            CommandType = AdvanceCommands.SQLLogin;
            UserName = userName; Password = password; ServerName = serverName;
        }
    }

    [Serializable]
    public class SQLParseDMP : SQLLoginCommand
    {
        public string DMPFile { get; set; }

        /// <summary>
        /// The base constructor first sets CommandType to SQLLogin, and the line after it
        /// overwrites the value with SQLParseDMP. That order is what leaves the subclass value in
        /// place.
        /// </summary>
        public SQLParseDMP(string userName, string password, string serverName, string dmpFile) : base(userName, password, serverName)
        {
            CommandType = AdvanceCommands.SQLParseDMP;
            DMPFile = dmpFile;
        }
    }

    [Serializable]
    public class SQLRestore : AdvanceBackupCommand
    {
        public string DMPName { get; set; }

        /// <summary>
        /// The restore parameters travel in Contents, not in a property of their own.
        /// </summary>
        public SQLRestore(string dmpName, string restoreParams)
        {
            CommandType = AdvanceCommands.SQLRestore;
            DMPName = dmpName;
            Contents = restoreParams;
        }
    }

    [Serializable]
    public class AdvanceBackupResponse : TCPMessage
    {
        public AdvanceCommands CommandType { get; set; }
        public bool IsSuccess { get; set; }
        public object Response { get; set; }
        public string ErrorMessage { get; set; }

        /// <summary>
        /// This carries the same MessageType.AdvanceBackup as the requests but is not an
        /// AdvanceBackupCommand. CommandType tells which request it answers.
        /// </summary>
        public AdvanceBackupResponse(AdvanceCommands commandType, bool isSuccess, object response, string errorMessage)
        {
            Type = MessageType.AdvanceBackup;
            CommandType = commandType; IsSuccess = isSuccess; Response = response; ErrorMessage = errorMessage;
        }
    }

    /// <summary>A message passed to the server's handlers (ServerMessageSent).</summary>
    public class MessageEventArgs : EventArgs
    {
        /// <summary>
        /// The private setter means handlers cannot swap the message. The message object itself is
        /// still shared with them.
        /// </summary>
        public TCPMessage Message { get; private set; }
        public MessageEventArgs(TCPMessage message) { Message = message; }
    }

    /// <summary>
    /// TCPIP.Process raises this with the TCPIP instance as sender and a message whose Sender has
    /// already been set to the client's registered name.
    /// </summary>
    public delegate void MessageReceivedEventHandler(object sender, TCPMessage message);
}
