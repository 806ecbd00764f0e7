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
            new AdvMonitor(localPath, exePath).StartMonitorAdv();
            new RsyncLDB("brimerel", localPath, exePath).StartRsyncLDB();
            new VSSAPISnapshot(localPath, exePath).StartVSSFromAPI();
            UtilityLogThumbBackup logThumb = new UtilityLogThumbBackup(localPath, exePath);
            RunLoop(() => logThumb.StartUtilityBackup("brimerel"));
            RunLoop(() => logThumb.StartThumbBackup("brimerel"));
            RunLoop(() => new MonitorLDB(localPath, exePath).MonitorForLDBMerge("brimerel"));
            RunLoop(() => new AutoSync(localPath, exePath).StartAutoCleanup("brimerel"));
        }

        protected override void OnStop()
        {
            TCPIP.Instance.Stop();
            // The workers' loops run on foreground threads that never end; the stopped service ends its process.
            Environment.Exit(0);
        }

        static void RunLoop(ThreadStart loop)
        {
            new Thread(loop) { IsBackground = true }.Start();
        }
    }
}
