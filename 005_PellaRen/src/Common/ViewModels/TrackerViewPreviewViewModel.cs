using System;
using System.Collections.ObjectModel;
using System.Windows.Input;
using CalvoMex.MVVM;
using GalaSoft.MvvmLight.Command;

namespace PellaRen.Common.ViewModels
{
    /// <summary>
    /// The trackers page of the advanced settings window: the trackers and the camera preview
    /// used to measure them (sphere fit, snap calibration).
    /// </summary>
    public partial class TrackerViewPreviewViewModel : BindableBase
    {
        private AppSettingsViewModel appSettingsViewModel;
        private bool isMeasuringSphere;
        private bool isPerfOperation;

        public TrackerViewPreviewViewModel(AppSettingsViewModel appSettingsViewModel)
        {
            AppSettingsViewModel = appSettingsViewModel;
            CancelSphereMeasurementCommand = new RelayCommand(() => CancelSphereMeasurement(false), () => IsMeasuringSphere);
        }

        public AppSettingsViewModel AppSettingsViewModel
        {
            get => appSettingsViewModel;
            set => SetValue(ref appSettingsViewModel, value);
        }

        public ObservableCollection<TrackerViewModel> Trackers { get; } = new ObservableCollection<TrackerViewModel>();

        public bool IsMeasuringSphere
        {
            get => isMeasuringSphere;
            set => SetValue(ref isMeasuringSphere, value);
        }

        /// <summary>
        /// While set, PageDown also acts as the hardware trigger.
        /// </summary>
        public bool IsPerfOperation
        {
            get => isPerfOperation;
            set => SetValue(ref isPerfOperation, value);
        }

        public ICommand CancelSphereMeasurementCommand { get; }

        /// <summary>
        /// Stops a sphere measurement; closing is true when the window is closing.
        /// </summary>
        public void CancelSphereMeasurement(bool closing)
        {
            // TODO(issue 8)
        }

        public void StopCapturing()
        {
            // TODO(issue 8)
        }

        /// <summary>
        /// Called after a cell of the tracker grid was edited.
        /// </summary>
        public void OnSelTrackerPropChanged(object sender, EventArgs e)
        {
            // TODO(issue 8)
        }
    }
}
