using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Numerics;
using System.Windows.Input;
using CalvoMex.MVVM;
using GalaSoft.MvvmLight.Command;
using PellaRen.Common.Models;
using PellaRen.Common.Utilities;

namespace PellaRen.Common.ViewModels
{
    /// <summary>
    /// The trackers page of the advanced settings window: the trackers and the camera preview
    /// used to measure them (sphere fit, snap calibration).
    /// </summary>
    public partial class TrackerViewPreviewViewModel : BindableBase
    {
        /// <summary>
        /// Positions a sphere measurement takes before it fits the sphere.
        /// </summary>
        public const int SpherePoints = 10;

        private AppSettingsViewModel appSettingsViewModel;
        private bool isMeasuringSphere;
        private bool isPerfOperation;
        private TrackerViewModel selectedTracker;
        private CameraPairPreviewViewModel cameraPairPreview;
        private string statusText;
        private bool showCalibrationOptions;
        private readonly List<Vector3> spherePositions = new List<Vector3>();
        private readonly TriggeredCapture capture = new TriggeredCapture();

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

        public AppSettingsViewModel AppSettingsViewModel
        {
            get => appSettingsViewModel;
            set => SetValue(ref appSettingsViewModel, value);
        }

        public ObservableCollection<TrackerViewModel> Trackers { get; }

        public TrackerViewModel SelectedTracker
        {
            get => selectedTracker;
            set => SetValue(ref selectedTracker, value);
        }

        /// <summary>
        /// The calibration camera's preview, made when an operation starts.
        /// </summary>
        public CameraPairPreviewViewModel CameraPairPreview
        {
            get => cameraPairPreview;
            set => SetValue(ref cameraPairPreview, value);
        }

        public string StatusText
        {
            get => statusText;
            set => SetValue(ref statusText, value);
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
            set
            {
                SetValue(ref isMeasuringSphere, value);
                ((RelayCommand)CancelSphereMeasurementCommand).RaiseCanExecuteChanged();
            }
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

        /// <summary>
        /// Starts snapping with the calibration camera for the selected tracker; refused, with the
        /// reason in StatusText, without a tracker or a calibrated calibration camera.
        /// </summary>
        private void StartOperation(bool sphere, Action<(byte[] A, byte[] B)> onFrames)
        {
            var pair = CameraPair.LoadCalibrationCamera();
            if (SelectedTracker == null)
                StatusText = "Select a tracker first.";
            else if (pair == null || !pair.IsCalibrated)
                StatusText = "Set a calibrated calibration camera first.";
            else
            {
                StopCapturing();
                CameraPairPreview = new CameraPairPreviewViewModel(pair, AppSettingsViewModel, null, null);
                spherePositions.Clear();
                IsMeasuringSphere = sphere;
                IsPerfOperation = true;
                StatusText = "Press the trigger.";
                capture.Start(pair, onFrames);
            }
        }

        private void OnSpherePosition((byte[] A, byte[] B) frames)
        {
            var pair = CameraPairPreview.CameraPair;
            var position = pair.Calibration.LocateInMillimetres(frames.A, frames.B, TriggeredCapture.FrameSize(pair), pair.CameraA.CameraSettings.LensFactor);
            if (position == null)
            {
                StatusText = "Tracker not found; press the trigger again.";
                return;
            }
            spherePositions.Add(position.Value);
            StatusText = $"{spherePositions.Count} of {SpherePoints} positions.";
            if (spherePositions.Count < SpherePoints)
                return;
            var sphere = SphereFit.Fit(spherePositions);
            CancelSphereMeasurement(true);
            if (sphere == null)
            {
                StatusText = "The positions lie on one plane; turn the tracker further and measure again.";
                return;
            }
            SelectedTracker.PivotRadius = sphere.Value.Radius;
            SelectedTracker.Save();
            StatusText = $"Pivot at {sphere.Value.Centre}, {sphere.Value.Radius:0.00} mm from the tracker.";
        }

        private void CheckDots((byte[] A, byte[] B) frames, bool calibrate)
        {
            StopCapturing();
            var size = TriggeredCapture.FrameSize(CameraPairPreview.CameraPair);
            int a = StereoCalibration.FindDots(frames.A, size).Count, b = StereoCalibration.FindDots(frames.B, size).Count;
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
            spherePositions.Clear();
            if (!closing)
                StatusText = "Sphere measurement cancelled.";
        }

        public void StopCapturing()
        {
            capture.Stop();
            IsMeasuringSphere = false;
            IsPerfOperation = false;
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
