// Code-behind of the tray icon: the icon's mouse-move, menu-open and balloon-click events handed to TrayViewModel's commands.
using System.Windows;

using H.NotifyIcon;
using LorsaRel.ViewModels;

namespace LorsaRel.Views
{
    public partial class TrayIconView : TaskbarIcon
    {
        public TrayIconView(TrayViewModel vm)
        {
            InitializeComponent();
            DataContext = vm;
            TrayMouseMove += (s, e) => vm.OnMouseMove.Execute(null);
            TrayContextMenuOpen += (s, e) => vm.ContextMenuOpen.Execute(null);
            TrayBalloonTipClicked += (s, e) => vm.OnTrayBalloonTipClicked.Execute(null);
        }
    }
}
