/*
 * Keeps the tray process connected to the background service over TCP, turns the service's
 * messages into events and tray state, and checks that the service still answers. CreateClient
 * hooks handlers on the shared TCPClientWrapper, starts the connection and starts a 30-second
 * liveness timer. Each tick sends a SERVICEALIVE probe stamped with the current time, records the
 * stamp in serveractivecalls and starts a 20-second wait timer. Any message that arrives clears
 * the recorded stamps. If the wait timer fires with stamps still pending while the service
 * executable runs, the client is torn down and CreateClient runs again; if the service is stopped,
 * scheduled jobs are stopped instead. Incoming TCPCommand messages go through the switch in
 * RemoteLoadMethod, and many cases write values into the TrayViewModelService helpers' IniParams.
 */
using IDComponent.AppResource;
using IDComponent.TCP;
using IDComponent.Utility;
using LorsaRel.View_Models;
using LorsaRel.ViewModels.Utility;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Timers;

namespace LorsaRel.ViewModels.TCP
{
  public class TCPTrayClientOperations
  {
    /// <summary>
    /// Time between liveness probes, in milliseconds. It is started once in CreateClient and,
    /// because a System.Timers.Timer auto-resets by default, it keeps firing after that.
    /// </summary>
    private System.Timers.Timer servicetestertimer = new System.Timers.Timer(30000);
    /// <summary>
    /// How long the service has to answer a probe, in milliseconds. Each liveness tick restarts it,
    /// a received command or a new connection stops it, and its handler stops it before doing
    /// anything else.
    /// </summary>
    private System.Timers.Timer waittimer = new System.Timers.Timer(20000);
    /// <summary>
    /// Stamps of probes that have been sent but not yet answered. Any incoming message empties the
    /// list, so a non-empty list when waittimer fires means nothing at all came back during the
    /// wait.
    /// </summary>
    private List<string> serveractivecalls = new List<string>();
    /// <summary>
    /// Set to TCPClientWrapper.Instance in CreateClient. It is internal static so other tray code
    /// can reach the same client.
    /// </summary>
    internal static TCPClient TcpClient;
    string ServiceName = string.Empty;
    bool bIsSvcStopWarningShown;

    /// <summary>
    /// Created on first use by Instance. Taking _lock around the null check means concurrent first
    /// calls get the same object.
    /// </summary>
    private static TCPTrayClientOperations _instance = null;
    private static readonly object _lock = new object();

    public static TCPTrayClientOperations Instance
    {
      get
      {
        lock (_lock)
        {
          if (_instance == null)
          {
            _instance = new TCPTrayClientOperations();
          }
        }
        return _instance;
      }
    }

    public delegate void CloseAppHandler();
    public event CloseAppHandler CloseAppEvent;

    public delegate void CloseTrayProgressReceivedHandler();
    public event CloseTrayProgressReceivedHandler CloseTrayProgressReceivedEvent;

    public delegate void LoadPreferencesOnClientConnect();
    public event LoadPreferencesOnClientConnect LoadIniDetailsOnClientConnection;

    public delegate void ClearINIOnClientDisconnect();
    public event ClearINIOnClientDisconnect ClearINIOnClientDisconnection;

    public event EventHandler<ProgressResponse> BackupProgressResponseReceived;

    public event EventHandler<BackupRestoreResult> BackupCompletedMessageReceived;

    public delegate void DesktopNotification();
    public event DesktopNotification DesktopNotificationEventRecieved;

    public delegate void SendErrorReportLaunch();
    public event SendErrorReportLaunch SendErrorReportLaunchEventRecieved;

    public delegate void PreferencesLaunch();
    public event PreferencesLaunch PreferencestLaunchEventRecieved;

    public event EventHandler<bool> PauseCommandReceived;

    public event Action StopCommandReceived;

    public delegate void OpenManageScheduledJobs();
    public event OpenManageScheduledJobs OpenManageScheduledJobsRecieved;

    public delegate void LoginChangedReceivedEventHandler(TCPCommand tCPCommand);
    public event LoginChangedReceivedEventHandler LoginChangedReceived;

    public delegate void ShowServiceStoppedMessage();
    public event ShowServiceStoppedMessage ShowServiceStoppedMessageEvent;

    public delegate string GetUserNameHandler();
    public event GetUserNameHandler GetUserName;

    public delegate void ShowScheduleProgressHandler();
    public event ShowScheduleProgressHandler ShowScheduleProgress;

    public delegate void ServerStoppedScheduleJobsEventHandler();
    public event ServerStoppedScheduleJobsEventHandler ServerStoppedScheduleJobsEvent;

    public delegate void ApplicationCloseEventHandler();
    public event ApplicationCloseEventHandler ApplicationCloseEvent;

    /// <summary>
    /// Called with true when the service reports this user over quota, and with false when it
    /// reports the user under quota or when the login changes.
    /// </summary>
    public delegate void QuotaTimerEventHandler(bool bStart);
    public event QuotaTimerEventHandler QuotaTimerEvent;
    public delegate void ShutdownEventHandler();
    public event ShutdownEventHandler ShutdownEvent;
    bool bOverQuotaIcon;
    /// <summary>
    /// Wires the wrapper's events, starts the connection, and only then hooks the two timer
    /// handlers and starts the liveness timer. waittimer_Elapsed also runs this method again on a
    /// new thread. Exceptions are swallowed, so if one occurs before the liveness timer is started,
    /// no probing happens.
    /// </summary>
    public void CreateClient()
    {
      try
      {
        TcpClient = TCPClientWrapper.Instance;
        TCPClientWrapper.Instance.clientConnected += new EventHandler<EventArgs>(client_clientConnected);
        TCPClientWrapper.Instance.clientDisconnected += new EventHandler<EventArgs>(client_clientDisconnected);
        TCPClientWrapper.Instance.MessageReceived += new MessageReceivedEventHandler(Instance_MessageReceived);
        TCPClientWrapper.Instance.ServerStopped += new EventHandler<EventArgs>(Instance_ServerStopped);
        TCPClientWrapper.Instance.CloseApp += new EventHandler<EventArgs>(Instance_CloseApp);
        TcpClient.StartClientConnection();

        // The timer handlers are attached here rather than once at construction. waittimer_Elapsed
        // removes them before rerunning this method, so each restart leaves a single subscription
        // per timer.
        servicetestertimer.Elapsed += new ElapsedEventHandler(servicetestertimer_Elapsed);
        waittimer.Elapsed += new ElapsedEventHandler(waittimer_Elapsed);
        servicetestertimer.Start();
      }
      catch { }
    }

    /// <summary>
    /// Lets listeners drop the settings that LoadIniDetailsOnClientConnection loaded when the
    /// client connected.
    /// </summary>
    void client_clientDisconnected(object sender, EventArgs e)
    {
      if (ClearINIOnClientDisconnection != null)
        ClearINIOnClientDisconnection();
    }
    /// <summary>
    /// Runs once per probe, because it stops its own timer first. If probes are still pending and
    /// the service executable is running, the service is up but silent, so the client is rebuilt.
    /// Otherwise, if the service is stopped, scheduled jobs are stopped and the stopped message is
    /// raised. With no pending probes and the service running, nothing happens.
    /// </summary>
    void waittimer_Elapsed(object sender, ElapsedEventArgs e)
    {
      try
      {
        waittimer.Stop();
        // Example: a tick at 10:00:00 records "10:00:00". If no message of any kind arrives by
        // 10:00:20, the count is 1, and while the service executable runs the reconnect branch is
        // taken.
        if (serveractivecalls.Count > 0 && Util.IsExeRunning(ResourceDictionary.Resources.GetResource("SERVICEEXE"),false))
        {
          serveractivecalls.Clear();
          TCPServer.WriteLog("Tray no reply from service\r\n");

          // Removing these handlers before CreateClient runs again keeps them from being attached
          // twice. Removal works with new delegate instances because delegates compare equal by
          // target and method.
          TCPClientWrapper.Instance.clientConnected -= new EventHandler<EventArgs>(client_clientConnected);
          TCPClientWrapper.Instance.MessageReceived -= new MessageReceivedEventHandler(Instance_MessageReceived);
          TCPClientWrapper.Instance.ServerStopped -= new EventHandler<EventArgs>(Instance_ServerStopped);
          TCPClientWrapper.Instance.CloseApp -= new EventHandler<EventArgs>(Instance_CloseApp);
          servicetestertimer.Elapsed -= new ElapsedEventHandler(servicetestertimer_Elapsed);
          waittimer.Elapsed -= new ElapsedEventHandler(waittimer_Elapsed);
          TCPClientWrapper.Instance.StopListening();
          // CreateClient runs on its own thread, so this timer callback returns without waiting
          // for the new connection to start.
          Thread createclient = new Thread(new ThreadStart(CreateClient));
          createclient.Start();
        }
        else if (IsServiceStopped())
        {
          serveractivecalls.Clear();
          TrayViewModelService.Instance.SchedulerHelper.StopScheduledJobs();
          // Only ServerStopped is unhooked here. The liveness timer keeps running, so each later
          // tick that finds the service stopped calls StopScheduledJobs again.
          TCPClientWrapper.Instance.ServerStopped -= new EventHandler<EventArgs>(Instance_ServerStopped);
          if (ShowServiceStoppedMessageEvent != null)
            ShowServiceStoppedMessageEvent();
        }
      }
      catch (Exception) { }
    }
    /// <summary>
    /// Wraps Util.IsServiceStopped. On an exception it logs and returns false, which callers treat
    /// as the service running, so a probe is still sent.
    /// </summary>
    public bool IsServiceStopped()
    {
      try
      {
        return Util.IsServiceStopped();
      }
      catch (Exception ex)
      {
        TCPServer.WriteLog("LorsaRelWPF TCPTrayClientOperations.IsServiceStopped " + ex.ToString());
        return false;
      }
    }
    #region ServiceAlive
    void Instance_ServerStopped(object sender, EventArgs e)
    {
      if (ServerStoppedScheduleJobsEvent != null)
        ServerStoppedScheduleJobsEvent();
    }

    void servicetestertimer_Elapsed(object sender, ElapsedEventArgs e)
    {
      // When the service is running, the probe's contents are the current long time string. The
      // same string is recorded so the reply can be matched, and then the wait timer starts. When
      // the service is stopped, no probe is sent and scheduled jobs are stopped.
      if (!IsServiceStopped())
      {
        string command = System.DateTime.Now.ToLongTimeString();
        serveractivecalls.Add(command);
        TCPClientWrapper.Instance.SendMessage(new TCPCommand(Commands.SERVICEALIVE, command));
        waittimer.Start();
      }
      else
      {
        TrayViewModelService.Instance.SchedulerHelper.StopScheduledJobs();
      }
    }
    #endregion
    #region Server
    /// <summary>
    /// Chooses by exact runtime type name. A message whose type is named SyncCommand is dropped
    /// without being sent, and every other type, including unlisted subclasses, is sent unchanged.
    /// The ApplicationCommand cast does not change what is sent.
    /// </summary>
    public void SendMessage(TCPMessage message)
    {
      switch (message.GetType().Name)
      {
        case "TCPMessage":
          TCPClientWrapper.Instance.SendMessage(message);
          break;
        case "ApplicationCommand":
          ApplicationCommand applicationCommand = (ApplicationCommand)message;
          TCPClientWrapper.Instance.SendMessage(applicationCommand);
          break;
        case "SyncCommand":
          break;
        default:
          TCPClientWrapper.Instance.SendMessage(message);
          break;
      }
    }

    void Instance_CloseApp(object sender, EventArgs e)
    {
      if (CloseAppEvent != null)
      {
        CloseAppEvent();
      }
    }

    void Instance_MessageReceived(object sender, TCPMessage message)
    {
      // Any message, whatever its type, shows that the service is alive, so pending probes are
      // cleared before dispatch.
      serveractivecalls.Clear();

      // This is a separate if rather than part of the else-if chain below, so a ProgressResponse
      // is also tested against that chain.
      if (message is ProgressResponse)
      {
        ProgressResponse msgProgress = message as ProgressResponse;
        if (BackupProgressResponseReceived != null)
        {
          BackupProgressResponseReceived(this, msgProgress);
        }
      }

      if (message.Type == MessageType.BackupRestoreResult)
      {
        if (message is BackupRestoreResult)
        {
          BackupRestoreResult msgExtra = message as BackupRestoreResult;
          if (BackupCompletedMessageReceived != null)
          {
            // Only results whose OpType is "Backup" (case-insensitive) are forwarded; other result
            // types are dropped here.
            if (msgExtra.OpType.Equals("Backup", StringComparison.InvariantCultureIgnoreCase))
            {
              BackupCompletedMessageReceived(this, msgExtra);
            }
          }
        }
      }
      else if (message is PauseCommand)
      {
        PauseCommand pausecommand = message as PauseCommand;
        // Only the four listed pause types raise PauseCommandReceived. A content of exactly "0"
        // means resume (false); any other content, including an empty one, means pause (true).
        switch (pausecommand.Pausetype)
        {
          case PauseType.BACKUPFILE:
          case PauseType.BACKUPCHANGED:
          case PauseType.DELETEFILE:
          case PauseType.DELETECHANGED:
            {
              bool bpause = false;
              if (pausecommand.Contents == "0")
              {
                bpause = false;
              }
              else
              {
                bpause = true;
              }
              if (PauseCommandReceived != null)
              {
                PauseCommandReceived(this, bpause);
              }
              break;
            }
        }
      }
      else if (message is TCPCommand)
      {
        RemoteLoadMethod(message as TCPCommand);
      }
      else if (message is BkpRestStopCommand)
      {
        if (StopCommandReceived != null)
        {
          StopCommandReceived();
        }
      }
      else if (message is DeleteComputerForThinClient)
      {
        // Shows a balloon headed with the product name. The body text is set only on thin clients,
        // so on other machines the body is empty. The contents are then stored as SyncEnabled and
        // passed to SetResetSyncStatus, the same way SYNCENABLED is handled.
        DeleteComputerForThinClient command = message as DeleteComputerForThinClient;
        string notification_header = Util.ProductName;
        string notification_msg = "";
        if (Util.IsThinClient)
        {
          notification_msg = "You have been logged out as this computer has been deleted or removed.";
        }
        TrayViewModelService.Instance.BalloonToolTip = new List<string>() { notification_header, notification_msg };
        TrayViewModelService.Instance.SyncHelper.AddToIniParams("SyncEnabled", command.Contents);
        TrayViewModelService.Instance.SyncHelper.SetResetSyncStatus(command.Contents);
      }
    }

    /// <summary>
    /// Every command first stops the wait timer and clears pending probes. Exceptions raised by the
    /// cases or their subscribers are logged and not passed back to Instance_MessageReceived.
    /// </summary>
    private void RemoteLoadMethod(TCPCommand tCPCommand)
    {
      try
      {
        waittimer.Stop();
        serveractivecalls.Clear();
        switch (tCPCommand.Command)
        {
          case Commands.LOADDESKTOPNOTIFICATION:
            {
              if (DesktopNotificationEventRecieved != null)
                DesktopNotificationEventRecieved();
              break;
            }
          case Commands.LOADSENDERRORREPORT:
            {
              if (SendErrorReportLaunchEventRecieved != null)
                SendErrorReportLaunchEventRecieved();
              break;
            }
          case Commands.LOADPREFERENCES:
            {
              if (PreferencestLaunchEventRecieved != null)
                PreferencestLaunchEventRecieved();
              break;
            }
          case Commands.DISABLEALLSCH:
            {
              // Stores the raw contents. GetbNoSchEvent is set to true only when the contents are
              // exactly "1".
              TrayViewModelService.Instance.SchedulerHelper.AddToIniParams("DisableAllSchdulers", tCPCommand.Contents);
              if (tCPCommand.Contents == "1")
              {
                TrayViewModelService.Instance.SchedulerHelper.GetbNoSchEvent = true;
              }
              else
              {
                TrayViewModelService.Instance.SchedulerHelper.GetbNoSchEvent = false;
              }
            }
            break;
          case Commands.WM_SCH_PROG:
            {
              TCPServer.WriteLog("WM_SCH_PROG\r\n");
              if (ShowScheduleProgress != null)
                ShowScheduleProgress();
              break;
            }

          case Commands.DISPLAYMSG:
            {
              try
              {
                string Header = Util.ProductName;
                string Body;
                // Contents have the form KEY:arg. The first part is a localization key, and its
                // message is formatted with the second part; anything after a second colon is
                // ignored. Example: "KEY:5" gives GetLocalizedMessage("KEY") formatted with "5".
                // Empty contents produce an empty array, the index throws, and the inner catch
                // skips the balloon.
                string[] splitArr = tCPCommand.Contents.Split(new char[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
                if (splitArr.Length > 1)
                {
                  Body = string.Format(LocalizationUtility.GetLocalizedMessage(splitArr[0]), splitArr[1]);
                }
                else
                {
                  Body = LocalizationUtility.GetLocalizedMessage(splitArr[0]);
                }
                TrayViewModelService.Instance.BalloonToolTip = new List<string>() { Header, Body };
              }
              catch
              {
              }

              break;
            }

          case Commands.LOGINCHNGD:
            {
              // The quota timer is stopped before LoginChangedReceived handles the new login.
              if (null != QuotaTimerEvent)
              {
                QuotaTimerEvent(false);
              }

              if (LoginChangedReceived != null)
                LoginChangedReceived(tCPCommand);

              break;
            }
          case Commands.WM_MNGALLSCH:
            {
              if (OpenManageScheduledJobsRecieved != null)
                OpenManageScheduledJobsRecieved();
              TCPServer.WriteLog("WM_MNGALLSCH\r\n");
              break;
            }
          case Commands.WM_LIVEBKPSETTINGS:
            {
              TrayViewModelService.Instance.RaiseBackupNotificationEvent();
              break;
            }
          case Commands.OVERQUOTALIMIT:
            {
              // Contents are a flag and a user name separated by char 3, for example "1" + (char)3
              // + "user1". Nothing changes unless the name equals GetUserName's result; with no
              // subscriber the result is null and never matches. Contents without the separator
              // throw on the index, and the outer catch logs it.
              string[] strQuotaInfo = tCPCommand.Contents.Split(new char[] { (char)3 });
              var user = GetUserName?.Invoke();
              if (strQuotaInfo[1] == user)
              {
                // A flag of "1" starts the quota timer; any other flag stops it.
                if (strQuotaInfo[0] == "1")
                {
                  if (null != QuotaTimerEvent)
                  {
                    QuotaTimerEvent(true);
                  }
                }
                else
                {
                  if (null != QuotaTimerEvent)
                  {
                    QuotaTimerEvent(false);
                  }
                }
                // QUOTALIMIT is updated only if some earlier code already added the key.
                if (TrayViewModelService.Instance.QuotaHelper.IniParams.ContainsKey("QUOTALIMIT"))
                {
                  TrayViewModelService.Instance.QuotaHelper.AddToIniParams("QUOTALIMIT", strQuotaInfo[0]);
                  TrayViewModelService.Instance.QuotaHelper.bQuotaLimitExceeded = strQuotaInfo[0].Trim() == "1";
                }
              }
              break;
            }
          case Commands.SCHJOBSTARTED:
            {
              TrayViewModelService.Instance.SchedulerHelper.AddToIniParams("SCHJOBSTARTED", tCPCommand.Contents);
              break;
            }
          case Commands.WM_PAUSESTATUS:
            {

              TrayViewModelService.Instance.SchedulerHelper.AddToIniParams("PauseStatus", tCPCommand.Contents);
              bool bpause = false;
              // Same rule as PauseCommand: exactly "0" means resume, anything else means pause.
              if (tCPCommand.Contents == "0")
              {
                bpause = false;
              }
              else
              {
                bpause = true;
              }

              if (PauseCommandReceived != null)
              {
                PauseCommandReceived(this, bpause);
              }
              break;
            }
          case Commands.SYNCENABLED:
            {
              {
                TrayViewModelService.Instance.SyncHelper.AddToIniParams("SyncEnabled", tCPCommand.Contents);
                TrayViewModelService.Instance.SyncHelper.SetResetSyncStatus(tCPCommand.Contents);
              }

              break;
            }
          case Commands.WEBUNLINK:
            {
              TrayViewModelService.Instance.SyncHelper.AddToIniParams("WebUnlink", tCPCommand.Contents);
              TrayViewModelService.Instance.SyncHelper.SetResetSyncStatus(tCPCommand.Contents);

              break;
            }
          case Commands.SCHEDULENAMEEMPTY:
            {
              TrayViewModelService.Instance.SchedulerHelper.CheckForEmptySchedule(tCPCommand);
              TCPServer.WriteLog("Schedule Empty received " + Util.CurrentUser(Util.GetLocalPath()) + tCPCommand.Contents + "\r\n");
              break;
            }
          case Commands.SERVICEALIVE:
            {
              // Removes the answered probe's stamp and stops the wait timer.
              if (serveractivecalls.Contains(tCPCommand.Contents))
              {
                serveractivecalls.Remove(tCPCommand.Contents);
              }
              waittimer.Stop();
              break;
            }

          case Commands.RESTARTSYNC:
            {
              TrayViewModelService.Instance.SyncHelper.AddToIniParams("RestartSync", tCPCommand.Contents);
              break;
            }
          case Commands.SYNCFOLDERCHANGED:
            {
              TrayViewModelService.Instance.SyncHelper.AddToIniParams("SyncFolderChanged", tCPCommand.Contents);
              break;
            }
          case Commands.SYNCPASSWORDRESET:
            {
              TrayViewModelService.Instance.SyncHelper.AddToIniParams("SyncPasswordReset", tCPCommand.Contents);
              break;
            }
          case Commands.WM_VERSIONCHANGED:
            {
              if (CloseTrayProgressReceivedEvent != null)
              {
                CloseTrayProgressReceivedEvent();
              }
              break;
            }
          case Commands.WM_MNGSCH:
            {
              break;
            }
          case Commands.WM_MAINAPP_MIN:
            {
              TCPServer.WriteLog("MainAppMin\r\n");
              break;
            }
          case Commands.MODIFYUSER:
            {
              TrayViewModelService.Instance.SchedulerHelper.AddToIniParams("InteractiveRunning", tCPCommand.Contents);
              break;
            }
          case Commands.DELETEBACKED:
            break;
          case Commands.FAILEDSCHEDULER:
            break;
          case Commands.UPDATINGDRIVERS:
            break;
          case Commands.LOADDIFFTRAY:
            // Util.RestartApp runs before ApplicationCloseEvent is raised.
            Util.RestartApp();
            ApplicationCloseEvent();
            break;
          case Commands.LAUNCHIDLEEXE:
            try
            {
              ProcessStartInfo startinfo = new ProcessStartInfo();
              Process proc = new Process();
              // Contents hold the path of the executable to start. It is started hidden and
              // without the shell, and failures are logged.
              startinfo.FileName = tCPCommand.Contents;
              startinfo.CreateNoWindow = true;
              startinfo.UseShellExecute = false;
              startinfo.WindowStyle = ProcessWindowStyle.Hidden;
              TCPServer.WriteLog("Command received to laucnh IdleState exe from tray");
              Process.Start(startinfo);

            }
            catch (Exception ex)
            {
              TCPServer.WriteLog("Error while launching the Idle state exe..." + ex.ToString());
            }
            break;
          case Commands.Shutdown:
            // Subscribers run before the shutdown command is logged.
            if (null != ShutdownEvent)
            {
              ShutdownEvent();
            }
            TCPServer.WriteLog("Command received to Shutdown\r\n");
            break;
          
        }
      }
      catch (Exception ex)
      {
        TCPServer.WriteLog("Error in TCPTrayClientOperations.RemoteLoadMethod " + ex);
      }
    }

    /// <summary>
    /// On connect: stops the wait timer, registers as "TRAY", lets listeners load settings, then
    /// registers the current user through both REGUSERIP and REGUSERPC. An empty user name skips
    /// those two messages.
    /// </summary>
    void client_clientConnected(object sender, EventArgs e)
    {
      waittimer.Stop();
      TCPClientWrapper.Instance.SendMessage(new TCPCommand(Commands.REGISTER, "TRAY"));
      if (LoadIniDetailsOnClientConnection != null)
        LoadIniDetailsOnClientConnection();
      string name = Util.CurrentUser(Util.GetLocalPath());
      if (!string.IsNullOrEmpty(name))
      {
        TCPClientWrapper.Instance.SendMessage(new TCPCommand(Commands.REGUSERIP, name));
        TCPClientWrapper.Instance.SendMessage(new TCPCommand(Commands.REGUSERPC, name));
      }
      TCPServer.WriteTrace("Tray Registered");
    }
    /// <summary>
    /// Lets other tray code raise the same event that the LOADDESKTOPNOTIFICATION command raises.
    /// </summary>
    internal void RaiseDesktopNotificationEventRecieved()
    {
      if (DesktopNotificationEventRecieved != null)
        DesktopNotificationEventRecieved();
    }
    #endregion
  }
}
