/*
 * Code-behind for the calibration verification window. It is built around a
 * VerifyCalibrationViewModel passed to its constructor. Key presses set the hardware trigger flag,
 * and Escape cancels a verification that is running. When the window closes, it runs the view
 * model's back command and stops listening for the hardware trigger.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using PellaRen.Common;
using PellaRen.Common.ViewModels;

namespace PellaRen.Views.AdvancedWindow
{
    public partial class VerifyCalibrationWindow
    {
        private VerifyCalibrationViewModel viewModel;

        public VerifyCalibrationWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The cast throws if the argument is not a VerifyCalibrationViewModel. The DataContext is
        /// set before InitializeComponent so that the XAML bindings resolve against it.
        /// </summary>
        public VerifyCalibrationWindow(INotifyPropertyChanged viewModel)
        {
            DataContext = viewModel;
            this.viewModel = (VerifyCalibrationViewModel) DataContext;
            Loaded += VerifyCalibrationWindow_Loaded;
            KeyUp += simulateHardwareInterface;
            KeyUp += VerifyCalibrationWindow_CancelVerificationProgress;
            InitializeComponent();
            this.Activate();
            // This follows InitializeComponent because CameraPairView is only assigned there.
            CameraPairView.Focusable = true;
        }

        private void VerifyCalibrationWindow_Loaded(object sender, RoutedEventArgs e)
        {
            CameraPairView.Focus();
        }

        private void simulateHardwareInterface(object sender, KeyEventArgs e)
        {
            // Unlike the tracker panel, this window treats Next (Page Down) as a trigger without
            // any extra condition.
            if (e.Key == Key.Return || e.Key == Key.Space || e.Key == Key.Prior || e.Key == Key.Next)
            {
                HardwareInterface.IsTriggerPressed = true;
            }
        }
        private void VerifyCalibrationWindow_CancelVerificationProgress(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Escape)
                return;
            if (!(this.DataContext is VerifyCalibrationViewModel dataContext))
                return;
            // Cancelling only happens while verification is in progress and the command allows it.
            if (dataContext.VerificationInProgress && dataContext.CancelVerificationCommand.CanExecute(null))
            {
                dataContext.CancelVerificationCommand.Execute(null);
            }
        }
        private void VerifyCalibrationButton_OnClick(object sender, RoutedEventArgs e)
        {
            CameraPairView.Focus();
        }

        void BackButton_OnClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void CameraCalibrationView_OnKeyUp(object sender, KeyEventArgs e)
        {
            KeyUp -= CameraCalibrationView_OnKeyUp;
        }

        private void VerificationWindowClosed(object sender, CancelEventArgs e)
        {
            // This relies on the view-model constructor, because that is the only place viewModel
            // is set. The back command runs before trigger listening is ended.
            viewModel.BackButtonCommand.Execute(null);
            HardwareInterface.EndListenHardwareTrigger();
        }

        private void CameraPairView_Loaded(object sender, RoutedEventArgs e)
        {

        }
    }
}
