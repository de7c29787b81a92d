/*
 * Code-behind for the calibration window, which drives a CreateCalibrationViewModel passed in as
 * its DataContext. Key releases go to two handlers: some keys raise the shared hardware trigger
 * flag, and Escape cancels a running calibration through the view model's command. The back button
 * asks for confirmation when the camera pair is not yet calibrated, then runs the back command and
 * closes the window. The closing handler also runs that command and stops listening for the
 * hardware trigger.
 */
using DevExpress.Xpf.Core;
using PellaRen.Common;
using PellaRen.Common.Utilities;
using PellaRen.Common.ViewModels;
using System.Drawing.Printing;
using System.Windows;
using System.Windows.Input;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;

namespace PellaRen.Views.AdvancedWindow
{
    /// <summary>
    /// Interaction logic for CreateCalibrationWindow.xaml
    /// </summary>
    public partial class CreateCalibrationWindow : DXWindow
    {
        private CreateCalibrationViewModel viewModel;
        public CreateCalibrationWindow()
        {
            InitializeComponent();
        }
        public CreateCalibrationWindow(INotifyPropertyChanged viewModel)
        {
            DataContext = viewModel;
            // A view model of any other type makes this cast throw, so this constructor requires a
            // CreateCalibrationViewModel; the field is later read by the closing handler.
            this.viewModel = (CreateCalibrationViewModel)DataContext;
            Loaded += new RoutedEventHandler(CreateCalibrationWindow_Loaded);
            LostFocus += new RoutedEventHandler(CreateCalibrationWindow_LostFocus);
            GotFocus += new RoutedEventHandler(CreateCalibrationWindow_GotFocus);
            // Both handlers receive every key release and are invoked in this subscription order.
            this.KeyUp += new KeyEventHandler(simulateHardwareInterface);
            this.KeyUp += new KeyEventHandler(CreateCalibrationWindow_CancelCalibrationProgress);
            InitializeComponent();
            this.Activate();

            // Made focusable so the Loaded handler and the snap button can move keyboard focus
            // onto the camera pair view.
            CameraPairView.Focusable = true;
        }

        private void CreateCalibrationWindow_GotFocus(object sender, RoutedEventArgs e)
        {
        }

        private void CreateCalibrationWindow_LostFocus(object sender, RoutedEventArgs e)
        {
        }

        private void CreateCalibrationWindow_Loaded(object sender, RoutedEventArgs e)
        {
            CameraPairView.Focus();
        }

        private void simulateHardwareInterface(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return || e.Key == Key.Space || e.Key == Key.PageUp || e.Key == Key.Prior || e.Key == Key.PageDown)
            {
                // Sets the static trigger flag on HardwareInterface, so these keys act as a press
                // of the hardware trigger.
                HardwareInterface.IsTriggerPressed = true;
            }
        }

        private void CreateCalibrationWindow_CancelCalibrationProgress(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                var viewModel = DataContext as CreateCalibrationViewModel;
                if (viewModel == null)
                    return;
                // The calibration is cancelled only while one is running and the command allows
                // it; Escape at any other time does nothing.
                if (viewModel.CalibrationInProgress && viewModel.CancelCalibrationCommand.CanExecute(null))
                    viewModel.CancelCalibrationCommand.Execute(null);
            }
        }

        private async void SnapImageButton_OnClick(object sender, RoutedEventArgs e)
        {
            CameraPairView.Focus();
        }

        private void CameraCalibrationView_OnMouseUp(object sender, MouseButtonEventArgs mouseButtonEventArgs)
        {

        }

        /// <summary>
        /// Clean up temp calibration data if click back button
        /// </summary>
        private void BackButton_OnClick(object sender, RoutedEventArgs e)
        {
            var model = DataContext as CreateCalibrationViewModel;
            if (model.CameraPairPreview.CameraPair.IsCalibrated == false)
            {
                // The window is blurred only while the modal confirmation is open and is unblurred
                // once the user answers.
                WindowsBlurringEffects.Blur();
                var result = DXMessageBox.Show("Cameras have not been calibrated, would you still like to exit?", "Unprocessed Images", MessageBoxButton.YesNo, MessageBoxImage.Warning);
                WindowsBlurringEffects.UnBlur();
                if (result == MessageBoxResult.No)
                    return;
            }
            model.BackButtonCommand.Execute(null);
            Close();
        }

        private void CameraCalibrationView_OnKeyUp(object sender, KeyEventArgs e)
        {
            this.KeyUp -= new KeyEventHandler(CameraCalibrationView_OnKeyUp);
        }

        private async void CreateCalibrationButton_OnClick(object sender, RoutedEventArgs e)
        {
        }

        private void CalibrationWindowClosed(object sender, CancelEventArgs e)
        {
            // Uses the field that the typed constructor sets.
            viewModel.BackButtonCommand.Execute(null);
            HardwareInterface.EndListenHardwareTrigger();
        }
    }
}
