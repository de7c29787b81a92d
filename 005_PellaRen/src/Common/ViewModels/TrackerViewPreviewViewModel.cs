using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using PellaRen.Common.Utilities;

namespace PellaRen.Common.ViewModels
{
    /// <summary>
    /// The trackers page of the advanced settings window: the trackers and the camera preview
    /// used to measure them (sphere fit, snap calibration).
    /// </summary>
    public partial class TrackerViewPreviewViewModel : CalibrationCameraOperationViewModel
    {
        /// <summary>
        /// Positions a sphere measurement takes before it fits the sphere.
        /// </summary>
        public const int SpherePoints = 10;

        private bool isMeasuringSphere;
        private TrackerViewModel selectedTracker;
        private bool showCalibrationOptions;

        public TrackerViewPreviewViewModel(AppSettingsViewModel appSettingsViewModel)
        {
            AppSettingsViewModel = appSettingsViewModel;
            CancelSphereMeasurementCommand = new RelayCommand(() => CancelSphereMeasurement(false), () => IsMeasuringSphere);
            Trackers = new ObservableCollection<TrackerViewModel>(TrackerViewModel.LoadAll().OrderBy(t => t.Id));
            CreateTrackerCommand = new RelayCommand(CreateTracker);
            DeleteTrackerCommand = new RelayCommand(DeleteTracker);
            MeasureSphereCommand = new RelayCommand(() => StartOperation(true, OnSpherePosition));
            SnapCalibrationCommand = new RelayCommand(() => StartOperation(false, frames => CheckDots(frames, true)));
            VerifyCalibrationCommand = new RelayCommand(() => StartOperation(false, frames => CheckDots(frames, false)));
        }

        public ObservableCollection<TrackerViewModel> Trackers { get; }

        public TrackerViewModel SelectedTracker
        {
            get => selectedTracker;
            set => SetValue(ref selectedTracker, value);
        }

        /// <summary>
        /// Opens the options (verify) after a tracker was calibrated.
        /// </summary>
        public bool ShowCalibrationOptions
        {
            get => showCalibrationOptions;
            set => SetValue(ref showCalibrationOptions, value);
        }

        public bool IsMeasuringSphere
        {
            get => isMeasuringSphere;
            set => SetMeasuring(ref isMeasuringSphere, value, CancelSphereMeasurementCommand);
        }

        public ICommand CancelSphereMeasurementCommand { get; }

        public ICommand CreateTrackerCommand { get; }

        public ICommand DeleteTrackerCommand { get; }

        /// <summary>
        /// Takes the selected tracker's position at each trigger press while it is turned about
        /// its pivot, and fits a sphere to SpherePoints positions.
        /// </summary>
        public ICommand MeasureSphereCommand { get; }

        /// <summary>
        /// At the next trigger press, the selected tracker is calibrated when both cameras see all
        /// its dots.
        /// </summary>
        public ICommand SnapCalibrationCommand { get; }

        /// <summary>
        /// At the next trigger press, checks that both cameras see all the selected tracker's dots.
        /// </summary>
        public ICommand VerifyCalibrationCommand { get; }

        private void CreateTracker()
        {
            int id = Trackers.Count == 0 ? 1 : Trackers.Max(t => t.Id) + 1;
            var tracker = new TrackerViewModel { Id = id, Name = $"Tracker {id}", NominalWidth = 3, NominalHeight = 3, DotCount = 9 };
            tracker.Save();
            Trackers.Add(tracker);
            SelectedTracker = tracker;
        }

        private void DeleteTracker()
        {
            if (SelectedTracker == null)
                return;
            SelectedTracker.Delete();
            Trackers.Remove(SelectedTracker);
        }

        private void StartOperation(bool sphere, Action<(byte[] A, byte[] B)> onFrames) =>
            StartOperation(SelectedTracker != null, "Select a tracker first.", sphere, onFrames);

        protected override void SetMeasuring(bool measuring) => IsMeasuringSphere = measuring;

        private void OnSpherePosition((byte[] A, byte[] B) frames)
        {
            if (!AddPosition(frames, "Tracker not found; press the trigger again.", SpherePoints, "."))
                return;
            EndMeasurement(SphereFit.Fit(Positions), "The positions lie on one plane; turn the tracker further and measure again.", sphere =>
            {
                SelectedTracker.PivotRadius = sphere.Radius;
                SelectedTracker.Save();
                return $"Pivot at {sphere.Centre}, {sphere.Radius:0.00} mm from the tracker.";
            });
        }

        private void CheckDots((byte[] A, byte[] B) frames, bool calibrate)
        {
            StopCapturing();
            var (a, b) = CountDots(frames);
            bool allSeen = a == SelectedTracker.DotCount && b == SelectedTracker.DotCount;
            if (calibrate && allSeen)
            {
                SelectedTracker.IsCalibrated = true;
                SelectedTracker.Save();
                ShowCalibrationOptions = true;
            }
            StatusText = allSeen ? $"Both cameras see all {a} dots." : $"Camera A sees {a}, camera B {b} of {SelectedTracker.DotCount} dots.";
        }

        /// <summary>
        /// Stops a sphere measurement and drops its positions; closing is true when the window is
        /// closing or the measurement ended, and then nothing is reported.
        /// </summary>
        public void CancelSphereMeasurement(bool closing)
        {
            if (!IsMeasuringSphere)
                return;
            StopCapturing();
            if (!closing)
                StatusText = "Sphere measurement cancelled.";
        }

        /// <summary>
        /// Called after a cell of the tracker grid was edited: the edited tracker is saved.
        /// </summary>
        public void OnSelTrackerPropChanged(object sender, EventArgs e)
        {
            SelectedTracker?.Save();
        }
    }
}
