using System.Windows.Input;
using CalvoMex.MVVM;
using GalaSoft.MvvmLight.Command;

namespace PellaRen.Common.ViewModels
{
    /// <summary>
    /// The create calibration window: captures images of the verification tool with a camera pair
    /// and computes the pair's calibration.
    /// </summary>
    public partial class CreateCalibrationViewModel : BindableBase
    {
        private CameraPairPreviewViewModel cameraPairPreview;
        private VerificationToolViewModel verification;
        private CameraCalibrationViewModel cameraCalibrationViewModel;
        private bool calibrationInProgress;

        public CreateCalibrationViewModel(CameraPairPreviewViewModel cameraPairPreview, VerificationToolViewModel verification, CameraCalibrationViewModel cameraCalibrationViewModel)
        {
            CameraPairPreview = cameraPairPreview;
            Verification = verification;
            CameraCalibrationViewModel = cameraCalibrationViewModel;
            CancelCalibrationCommand = new RelayCommand(CancelCalibration, () => CalibrationInProgress);
            BackButtonCommand = new RelayCommand(Back);
        }

        public CameraPairPreviewViewModel CameraPairPreview
        {
            get => cameraPairPreview;
            set => SetValue(ref cameraPairPreview, value);
        }

        public VerificationToolViewModel Verification
        {
            get => verification;
            set => SetValue(ref verification, value);
        }

        public CameraCalibrationViewModel CameraCalibrationViewModel
        {
            get => cameraCalibrationViewModel;
            set => SetValue(ref cameraCalibrationViewModel, value);
        }

        public bool CalibrationInProgress
        {
            get => calibrationInProgress;
            set => SetValue(ref calibrationInProgress, value);
        }

        public ICommand CancelCalibrationCommand { get; }

        /// <summary>
        /// Stops capturing and drops the images of an unfinished calibration.
        /// </summary>
        public ICommand BackButtonCommand { get; }

        public void StartCapturing()
        {
            // TODO(issue 8)
        }

        private void CancelCalibration()
        {
            // TODO(issue 8)
        }

        private void Back()
        {
            // TODO(issue 8)
        }
    }
}
