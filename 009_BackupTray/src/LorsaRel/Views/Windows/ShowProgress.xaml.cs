// Code-behind of the progress window: its ShowProgressViewModel, the slider's events handed to the view model's commands, and hiding on close.
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls.Primitives;

using LorsaRel.View_Models;

namespace LorsaRel.Views.Windows
{
    public partial class ShowProgress : Window
    {
        public ShowProgress()
        {
            InitializeComponent();
            ShowProgressViewModel vm = new ShowProgressViewModel();
            DataContext = vm;
            // The tray shows this one window again and again, so the view model's close only hides it.
            vm.CloseAppEvent += () => Dispatcher.BeginInvoke(new System.Action(Hide));
            BandwidthSlider.ValueChanged += (s, e) => vm.SliderValueChangedCommand.Execute(e.NewValue);
            BandwidthSlider.AddHandler(Thumb.DragDeltaEvent, new DragDeltaEventHandler((s, e) => vm.DragDeltaCommand.Execute(null)));
            BandwidthSlider.AddHandler(Thumb.DragCompletedEvent, new DragCompletedEventHandler((s, e) => vm.SliderScrollCommand.Execute(null)));
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            e.Cancel = true;
            Hide();
        }
    }
}
