// The service host: the ServiceBase that the installer registers; OnStart creates the workers and the local TCP server.
// The tray's ProgressType (IDComponent.Utility) and the protocol's share a name; the service's files mean the protocol's.
global using ProgressType = IDComponent.TCP.ProgressType;
// Program.cs writes AppResource.ResourceDictionary with only "using IDComponent;".
global using AppResource = IDComponent.AppResource;
// The cloud-mailbox constants, not IDComponent.Utility's.
global using Constants = BriveDorOffice365.Constants;
using System;
using System.ServiceProcess;
using System.Threading;
using IDComponent;
using IDComponent.AppResource;
using IDComponent.MFTEnumeration;
using IDComponent.Scheduler;
using IDComponent.Utility.CDP;

namespace BrimeRel
{
    public class BrimeRelService : ServiceBase
    {
        public BrimeRelService()
        {
            ResourceDictionary.Resources.LoadResources(1); //Resouce Category 1: MyProducts
            ServiceName = ResourceDictionary.Resources.GetResource("ServiceName");
        }

        static void Main(string[] args)
        {
            ServiceBase.Run(new BrimeRelService());
        }

        protected override void OnStart(string[] args)
        {
            string localPath = string.Empty;
            string exePath = string.Empty;
            new ServiceUtil().GetLocalandAppDataPath(ref localPath, ref exePath);
            TCPIP.Instance.Start();
            IDComponent.AdvanceBackup.SQL.SQLInstance.Listen(TCPIP.Instance);
            TCPIP.Instance.MessageReceived += OnBackupSetContentChanged;
            new AdvMonitor(localPath, exePath).StartMonitorAdv();
            new RsyncLDB("brimerel", localPath, exePath).StartRsyncLDB();
            new VSSAPISnapshot(localPath, exePath).StartVSSFromAPI();
            UtilityLogThumbBackup logThumb = new UtilityLogThumbBackup(localPath, exePath);
            RunLoop(() => logThumb.StartUtilityBackup("brimerel"));
            RunLoop(() => logThumb.StartThumbBackup("brimerel"));
            RunLoop(() => new MonitorLDB(localPath, exePath).MonitorForLDBMerge("brimerel"));
            RunLoop(() => new AutoSync(localPath, exePath).StartAutoCleanup("brimerel"));
            CDPBkpsetUtil.Instance.LoadCDPBkpsetInformation();
            CDPUtil cdp = new CDPUtil(localPath, exePath);
            cdp.InitializeCDPTimer();
            cdp.StartCDPWatcher();
            RunLoop(() => cdp.StartCDPBackup("brimerel", new SchBackup(localPath, exePath)));
            new AutoUpdateManager(localPath, exePath).Start();
            RunLoop(() => RemoteManage.CloudManagement.Instance.StartWebManagement());
        }

        protected override void OnStop()
        {
            TCPIP.Instance.Stop();
            // The workers' loops run on foreground threads that never end; the stopped service ends its process.
            Environment.Exit(0);
        }

        /// <summary>A client (the context menu) changed a backup set's content: the set is counted again.</summary>
        static void OnBackupSetContentChanged(object sender, IDComponent.TCP.TCPMessage message)
        {
            IDComponent.TCP.BackupSetContentChanged c = message as IDComponent.TCP.BackupSetContentChanged;
            if (c != null)
                FileEnumHandler.Instance.EnqueueRequest(new FileEnumRequest(c.BackupSetName, c.UserName, c.ProfileName, c.IsPriority, c.ChangeType, c.ChangedItems, false, c.Source));
        }

        static void RunLoop(ThreadStart loop)
        {
            new Thread(loop) { IsBackground = true }.Start();
        }
    }
}
