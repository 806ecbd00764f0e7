// Code-behind of the proxy settings window: the PreferencesViewModel, the text boxes' edits handed to its commands, the password box kept in step, and closing.
using System.Windows;

using LorsaRel.ViewModels;

namespace LorsaRel.Views.Windows
{
    public partial class Preferences : Window
    {
        /// <summary>
        /// Set in the Closed handler, so a close request from the view model that comes after the
        /// window has closed skips Close.
        /// </summary>
        private bool bClosed;

        public Preferences()
        {
            InitializeComponent();
            PreferencesViewModel vm = new PreferencesViewModel();
            DataContext = vm;
            vm.CloseAppEvent += CloseOnce;
            vm.PreferencesWindowCloseRecieved += status => CloseOnce();
            // The password event is static on PreferencesViewModel, so the handler is removed
            // again in Closed; until then the class's event keeps a reference to this window.
            PreferencesViewModel.PasswordChangedEvent += OnPasswordChanged;
            // Fills the box with the view model's password at start rather than waiting for the
            // event to fire.
            OnPasswordChanged(vm.ProxyPassWord);
            ServerBox.TextChanged += (s, e) => vm.ServerNameChanged.Execute(ServerBox.Text);
            PortBox.TextChanged += (s, e) => vm.PortNumberChanged.Execute(PortBox.Text);
            ServerList.SelectionChanged += (s, e) => vm.AutoListChanged.Execute(ServerList.SelectedItem);
            PasswordBox.PasswordChanged += (s, e) => vm.ProxyPassWord = PasswordBox.Password;
            Closed += (s, e) =>
            {
                // Marked before the handler is removed, so close requests that arrive later are
                // ignored.
                bClosed = true;
                PreferencesViewModel.PasswordChangedEvent -= OnPasswordChanged;
            };
        }

        private void OnPasswordChanged(string password)
        {
            // Writing only when the text differs keeps the box from being set to the value it
            // already holds; setting Password raises PasswordChanged, which would hand the value
            // back to the view model.
            if (PasswordBox.Password != password)
                PasswordBox.Password = password;
        }

        private void CloseOnce()
        {
            if (!bClosed)
                Close();
        }
    }
}
