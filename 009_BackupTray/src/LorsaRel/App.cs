// Start of the WPF tray: resources, the single-instance mutex, then the tray icon with its TrayViewModel on the UI thread.
using System;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;

using LorsaRel.View_Models;
using LorsaRel.ViewModels;
using LorsaRel.Views;

[assembly: InternalsVisibleTo("LorsaRel.Tests")]

namespace LorsaRel
{
    public class App : Application
    {
        /// <summary>
        /// Same name scheme as BackupTray's mutex, with this tray's own GUID, so one copy runs per user.
        /// </summary>
        private const string appGuid = "80E7DE1D-E8EE-4491-8457-41E27EFB9CFD";

        private TrayIconView trayIcon;

        /// <summary>
        /// args[0], when given, is the install type: "senderr", "proxytab" or "mininstall".
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            // TrayViewModel's constructor builds a DesktopNotification, whose view model reads the resources.
            IDComponent.AppResource.ResourceDictionary.Resources.LoadResources(TrayViewModel.appId);
            TrayViewModel.mutex = new Mutex(false, "Global\\" + appGuid + TrayViewModel.appId + Environment.UserName);
            if (!TrayViewModel.mutex.WaitOne(0, false))
            {
                return;
            }
            App app = new App();
            app.ShutdownMode = ShutdownMode.OnExplicitShutdown;
            app.Startup += (s, e) => app.StartTray(args.Length > 0 ? args[0] : "");
            app.Run();
        }

        /// <summary>
        /// Runs on the UI thread, so the view model captures its SynchronizationContext there.
        /// </summary>
        private void StartTray(string installType)
        {
            TrayViewModel vm = new TrayViewModel(installType);
            trayIcon = new TrayIconView(vm);
            trayIcon.ForceCreate(false);
            TrayViewModelService.Instance.ShowBalloonEvent += ShowBalloon;
            vm.ShowBallonEvent += ShowBalloon;
            vm.CloseAppEvent += () => trayIcon.Dispose();
        }

        private void ShowBalloon(string title, string message)
        {
            Dispatcher.BeginInvoke(new Action(() => trayIcon.ShowNotification(title, message)));
        }
    }
}
