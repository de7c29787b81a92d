using System.Windows.Input;
using GalaSoft.MvvmLight.Command;

namespace PellaRen.Common.ViewModels
{
    /// <summary>
    /// The create calibration window: captures images of the verification tool with a camera pair
    /// and computes the pair's calibration.
    /// </summary>
    public partial class CreateCalibrationViewModel : SnapImagesViewModel
    {
        private CameraCalibrationViewModel cameraCalibrationViewModel;
        private bool calibrationInProgress;

        public CreateCalibrationViewModel(CameraPairPreviewViewModel cameraPairPreview, VerificationToolViewModel verification, CameraCalibrationViewModel cameraCalibrationViewModel)
        {
            CameraPairPreview = cameraPairPreview;
            Verification = verification;
            CameraCalibrationViewModel = cameraCalibrationViewModel;
            CancelCalibrationCommand = new RelayCommand(CancelCalibration, () => CalibrationInProgress);
            BackButtonCommand = new RelayCommand(Back);
            SnapImageCommand = new RelayCommand(() => HardwareInterface.IsTriggerPressed = true, () => CalibrationInProgress);
            CreateCalibrationCommand = new RelayCommand(CreateCalibration, () => CalibrationInProgress && SnappedImagesCount >= StereoCalibration.MinImages);
        }

        public CameraCalibrationViewModel CameraCalibrationViewModel
        {
            get => cameraCalibrationViewModel;
            set => SetValue(ref cameraCalibrationViewModel, value);
        }

        public bool CalibrationInProgress
        {
            get => calibrationInProgress;
            set => SetValueAndRaise(ref calibrationInProgress, value);
        }

        public ICommand CancelCalibrationCommand { get; }

        /// <summary>
        /// Presses the trigger, as Enter, Space and the page keys do.
        /// </summary>
        public ICommand SnapImageCommand { get; }

        /// <summary>
        /// Calibrates the pair from the snapped images, once MinImages are snapped.
        /// </summary>
        public ICommand CreateCalibrationCommand { get; }

        /// <summary>
        /// Stops capturing and drops the images of an unfinished calibration.
        /// </summary>
        public ICommand BackButtonCommand { get; }

        /// <summary>
        /// Snaps a frame pair at each trigger press until the calibration is made or cancelled.
        /// </summary>
        public void StartCapturing()
        {
            CalibrationInProgress = true;
            StartSnapping($"Press the trigger to snap the target ({StereoCalibration.MinImages} images at least).");
        }

        /// <summary>
        /// Capturing goes on when too few images show the whole target, so more can be snapped.
        /// </summary>
        private void CreateCalibration()
        {
            var pair = CameraPairPreview.CameraPair;
            var calibration = pair.Calibration;
            if (calibration.Calibrate(snappedImages, pair.FrameSize))
            {
                pair.Save();
                StopCapturing();
                StatusText = $"Calibrated from {snappedImages.Count} images.";
            }
            else if (calibration.Settings.Targets == 0)
                StatusText = "Set the target's grid size first.";
            else
                StatusText = $"{calibration.CountFullViews(snappedImages, pair.FrameSize)} of {snappedImages.Count} images show all {calibration.Settings.Targets} dots; {StereoCalibration.MinImages} are needed.";
        }

        private void CancelCalibration()
        {
            Back();
            StatusText = "Calibration cancelled.";
        }

        private void Back()
        {
            StopCapturing();
            DropImages();
        }

        private void StopCapturing()
        {
            capture.Stop();
            CalibrationInProgress = false;
        }

        protected override ICommand[] Commands => new[] { CancelCalibrationCommand, SnapImageCommand, CreateCalibrationCommand };
    }
}
