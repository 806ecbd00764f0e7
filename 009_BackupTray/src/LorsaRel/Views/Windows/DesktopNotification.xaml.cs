// Code-behind of the tray's pop-up: its DesktopNotifyViewModel, bottom-right placement, and hiding on the view model's close.
using System.Windows;

using LorsaRel.ViewModels;

namespace LorsaRel.Views.Windows
{
    public partial class DesktopNotification : Window
    {
        public DesktopNotification()
        {
            InitializeComponent();
            DesktopNotifyViewModel vm = new DesktopNotifyViewModel();
            vm.CloseAppEvent += () => Hide();
            DataContext = vm;
            Loaded += (s, e) =>
            {
                Left = SystemParameters.WorkArea.Right - ActualWidth;
                Top = SystemParameters.WorkArea.Bottom - ActualHeight;
            };
        }
    }
}
