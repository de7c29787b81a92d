using System.Windows.Input;
using CalvoMex.MVVM;
using GalaSoft.MvvmLight.Command;

namespace PellaRen.Common.ViewModels.WheelSetup
{
    /// <summary>
    /// The wheel probe designer page: the wheel tracker groups and the camera preview used to
    /// calibrate a wheel.
    /// </summary>
    public partial class WheelTGSetupContainerViewModel : BindableBase
    {
        private WheelTrackerGroupsViewModel wheelTrackerGroupsViewModel;
        private AppSettingsViewModel appSettingsViewModel;
        private bool isCalibratingWheel;
        private bool isPerfOperation;

        public WheelTGSetupContainerViewModel(WheelTrackerGroupsViewModel wheelTrackerGroupsViewModel, AppSettingsViewModel appSettingsViewModel)
        {
            WheelTrackerGroupsViewModel = wheelTrackerGroupsViewModel;
            AppSettingsViewModel = appSettingsViewModel;
            CancelWheelCalibrationCommand = new RelayCommand(CancelWheelCalibration, () => IsCalibratingWheel);
        }

        public WheelTrackerGroupsViewModel WheelTrackerGroupsViewModel
        {
            get => wheelTrackerGroupsViewModel;
            set => SetValue(ref wheelTrackerGroupsViewModel, value);
        }

        public AppSettingsViewModel AppSettingsViewModel
        {
            get => appSettingsViewModel;
            set => SetValue(ref appSettingsViewModel, value);
        }

        public bool IsCalibratingWheel
        {
            get => isCalibratingWheel;
            set => SetValue(ref isCalibratingWheel, value);
        }

        /// <summary>
        /// While set, Enter and Space act as the hardware trigger.
        /// </summary>
        public bool IsPerfOperation
        {
            get => isPerfOperation;
            set => SetValue(ref isPerfOperation, value);
        }

        public ICommand CancelWheelCalibrationCommand { get; }

        public void StopCapturing()
        {
            // TODO(issue 8)
        }

        private void CancelWheelCalibration()
        {
            // TODO(issue 8)
        }
    }
}
