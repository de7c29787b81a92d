/*
 * Runs the wheel calibration page: each command starts a camera operation on the selected tracker
 * group and hands each captured frame pair (cameras A and B) to a callback. Calibrating gathers
 * the group's position at each trigger press, fits a circle through three positions and saves its
 * radius to the group. Verifying compares each camera's dot count with the total dots of the
 * group's trackers. IsCalibratingWheel holds the measuring state the base class sets through
 * SetMeasuring, and only while it is true can the cancel command run.
 */
using System;
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using PellaRen.Common.Models;
using PellaRen.Common.Utilities;

namespace PellaRen.Common.ViewModels.WheelSetup
{
    /// <summary>
    /// The wheel probe designer page: the wheel tracker groups and the camera preview used to
    /// calibrate a wheel.
    /// </summary>
    public partial class WheelTGSetupContainerViewModel : CalibrationCameraOperationViewModel
    {
        private WheelTrackerGroupsViewModel wheelTrackerGroupsViewModel;
        private bool isCalibratingWheel;
        private TrackerGroup selectedTrackerGroup;

        public WheelTGSetupContainerViewModel(WheelTrackerGroupsViewModel wheelTrackerGroupsViewModel, AppSettingsViewModel appSettingsViewModel)
        {
            WheelTrackerGroupsViewModel = wheelTrackerGroupsViewModel;
            AppSettingsViewModel = appSettingsViewModel;
            // The cancel command can run only while IsCalibratingWheel is true; its setter hands
            // this command to SetMeasuring with the new value.
            CancelWheelCalibrationCommand = new RelayCommand(CancelWheelCalibration, () => IsCalibratingWheel);
            SnapAndCalibrateCommand = new RelayCommand(() => StartOperation(true, OnWheelPosition));
            VerifyCalibrationCommand = new RelayCommand(() => StartOperation(false, VerifyDots));
        }

        public WheelTrackerGroupsViewModel WheelTrackerGroupsViewModel
        {
            get => wheelTrackerGroupsViewModel;
            set => SetValue(ref wheelTrackerGroupsViewModel, value);
        }

        public TrackerGroup SelectedTrackerGroup
        {
            get => selectedTrackerGroup;
            set => SetValue(ref selectedTrackerGroup, value);
        }

        public bool IsCalibratingWheel
        {
            get => isCalibratingWheel;
            set => SetMeasuring(ref isCalibratingWheel, value, CancelWheelCalibrationCommand);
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
        /// Passes whether a group is selected as the condition to start, with the message for when
        /// none is; both callbacks dereference SelectedTrackerGroup and rely on this check.
        /// </summary>
        private void StartOperation(bool calibrate, Action<(byte[] A, byte[] B)> onFrames) =>
            StartOperation(SelectedTrackerGroup != null, "Select a wheel tracker group first.", calibrate, onFrames);

        /// <summary>
        /// The base class reports its measuring state here, and that state feeds the cancel
        /// command's condition.
        /// </summary>
        protected override void SetMeasuring(bool measuring) => IsCalibratingWheel = measuring;

        private void OnWheelPosition((byte[] A, byte[] B) frames)
        {
            // AddPosition gets the count of 3 positions needed, the not-found message and the
            // prompt to turn the wheel; the circle fit below reads Positions[0] to [2] only after
            // it returns true.
            if (!AddPosition(frames, "Wheel tracker not found; press the trigger again.", 3, "; turn the wheel and press the trigger."))
                return;
            // The did-not-turn message goes with the fit for when no circle results, as when the
            // three positions coincide; the lambda saves the radius to the group and returns the
            // summary text.
            EndMeasurement(SphereFit.Circle(Positions[0], Positions[1], Positions[2]), "The wheel did not turn between the snaps; calibrate again.", circle =>
            {
                // The radius is the tracker's distance from the wheel axis; nothing else of the
                // circle is stored on the group.
                SelectedTrackerGroup.WheelRadius = circle.Radius;
                SelectedTrackerGroup.Save();
                return $"Wheel axis {circle.Axis} through {circle.Centre}, tracker {circle.Radius:0.00} mm from it.";
            });
        }

        private void VerifyDots((byte[] A, byte[] B) frames)
        {
            // Capture stops on the first frames, so verification looks at one trigger press only.
            StopCapturing();
            // Sums DotCount over saved trackers whose Id is in the group's list; trackers of 4 and
            // 5 dots give 9, and listed IDs with no saved tracker add nothing.
            int expected = TrackerViewModel.LoadAll().Where(t => SelectedTrackerGroup.ListOfTrackerID.Contains(t.Id)).Sum(t => t.DotCount);
            var (a, b) = CountDots(frames);
            // Passes only when both cameras see exactly the expected count; more dots than
            // expected fails too.
            StatusText = a == expected && b == expected ? $"Both cameras see all {expected} dots." : $"Camera A sees {a}, camera B {b} of {expected} dots.";
        }

        private void CancelWheelCalibration()
        {
            StopCapturing();
            // Nothing is saved on cancel, since only the calibration callback saves the group.
            StatusText = "Wheel calibration cancelled.";
        }
    }
}
