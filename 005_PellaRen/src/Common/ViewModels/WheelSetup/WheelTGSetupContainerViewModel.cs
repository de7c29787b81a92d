using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using System.Windows.Input;
using CalvoMex.MVVM;
using GalaSoft.MvvmLight.Command;
using PellaRen.Common.Models;
using PellaRen.Common.Utilities;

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
        private TrackerGroup selectedTrackerGroup;
        private CameraPairPreviewViewModel cameraPairPreview;
        private string statusText;
        private readonly List<Vector3> wheelPositions = new List<Vector3>();
        private readonly TriggeredCapture capture = new TriggeredCapture();

        public WheelTGSetupContainerViewModel(WheelTrackerGroupsViewModel wheelTrackerGroupsViewModel, AppSettingsViewModel appSettingsViewModel)
        {
            WheelTrackerGroupsViewModel = wheelTrackerGroupsViewModel;
            AppSettingsViewModel = appSettingsViewModel;
            CancelWheelCalibrationCommand = new RelayCommand(CancelWheelCalibration, () => IsCalibratingWheel);
            SnapAndCalibrateCommand = new RelayCommand(() => StartOperation(true, OnWheelPosition));
            VerifyCalibrationCommand = new RelayCommand(() => StartOperation(false, VerifyDots));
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

        public TrackerGroup SelectedTrackerGroup
        {
            get => selectedTrackerGroup;
            set => SetValue(ref selectedTrackerGroup, value);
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

        public bool IsCalibratingWheel
        {
            get => isCalibratingWheel;
            set
            {
                SetValue(ref isCalibratingWheel, value);
                ((RelayCommand)CancelWheelCalibrationCommand).RaiseCanExecuteChanged();
            }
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

        /// <summary>
        /// Takes the selected group's position at three trigger presses, the wheel turned between
        /// them, and finds the wheel's axis from the circle through them.
        /// </summary>
        public ICommand SnapAndCalibrateCommand { get; }

        /// <summary>
        /// At the next trigger press, checks that both cameras see all the group's dots.
        /// </summary>
        public ICommand VerifyCalibrationCommand { get; }

        /// <summary>
        /// Refused, with the reason in StatusText, without a group or a calibrated calibration camera.
        /// </summary>
        private void StartOperation(bool calibrate, Action<(byte[] A, byte[] B)> onFrames)
        {
            var pair = CameraPair.LoadCalibrationCamera();
            if (SelectedTrackerGroup == null)
                StatusText = "Select a wheel tracker group first.";
            else if (pair == null || !pair.IsCalibrated)
                StatusText = "Set a calibrated calibration camera first.";
            else
            {
                StopCapturing();
                CameraPairPreview = new CameraPairPreviewViewModel(pair, AppSettingsViewModel, null, null);
                wheelPositions.Clear();
                IsCalibratingWheel = calibrate;
                IsPerfOperation = true;
                StatusText = "Press the trigger.";
                capture.Start(pair, onFrames);
            }
        }

        private void OnWheelPosition((byte[] A, byte[] B) frames)
        {
            var pair = CameraPairPreview.CameraPair;
            var position = pair.Calibration.LocateInMillimetres(frames.A, frames.B, TriggeredCapture.FrameSize(pair), pair.CameraA.CameraSettings.LensFactor);
            if (position == null)
            {
                StatusText = "Wheel tracker not found; press the trigger again.";
                return;
            }
            wheelPositions.Add(position.Value);
            StatusText = $"{wheelPositions.Count} of 3 positions; turn the wheel and press the trigger.";
            if (wheelPositions.Count < 3)
                return;
            var circle = SphereFit.Circle(wheelPositions[0], wheelPositions[1], wheelPositions[2]);
            StopCapturing();
            if (circle == null)
            {
                StatusText = "The wheel did not turn between the snaps; calibrate again.";
                return;
            }
            SelectedTrackerGroup.WheelRadius = circle.Value.Radius;
            SelectedTrackerGroup.Save();
            StatusText = $"Wheel axis {circle.Value.Axis} through {circle.Value.Centre}, tracker {circle.Value.Radius:0.00} mm from it.";
        }

        private void VerifyDots((byte[] A, byte[] B) frames)
        {
            StopCapturing();
            int expected = TrackerViewModel.LoadAll().Where(t => SelectedTrackerGroup.ListOfTrackerID.Contains(t.Id)).Sum(t => t.DotCount);
            var size = TriggeredCapture.FrameSize(CameraPairPreview.CameraPair);
            int a = StereoCalibration.FindDots(frames.A, size).Count, b = StereoCalibration.FindDots(frames.B, size).Count;
            StatusText = a == expected && b == expected ? $"Both cameras see all {expected} dots." : $"Camera A sees {a}, camera B {b} of {expected} dots.";
        }

        public void StopCapturing()
        {
            capture.Stop();
            IsCalibratingWheel = false;
            IsPerfOperation = false;
        }

        private void CancelWheelCalibration()
        {
            StopCapturing();
            wheelPositions.Clear();
            StatusText = "Wheel calibration cancelled.";
        }
    }
}
