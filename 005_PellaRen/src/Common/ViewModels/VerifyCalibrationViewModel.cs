using System.Windows.Input;
using CalvoMex.MVVM;
using GalaSoft.MvvmLight.Command;

namespace PellaRen.Common.ViewModels
{
    /// <summary>
    /// The verify calibration window: measures the verification tool with a calibrated camera pair
    /// and compares it with the tool's known dimensions.
    /// </summary>
    public partial class VerifyCalibrationViewModel : BindableBase
    {
        private CameraPairPreviewViewModel cameraPairPreview;
        private VerificationToolViewModel verification;
        private bool verificationInProgress;

        public VerifyCalibrationViewModel(CameraPairPreviewViewModel cameraPairPreview, VerificationToolViewModel verification)
        {
            CameraPairPreview = cameraPairPreview;
            Verification = verification;
            CancelVerificationCommand = new RelayCommand(CancelVerification, () => VerificationInProgress);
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

        public bool VerificationInProgress
        {
            get => verificationInProgress;
            set => SetValue(ref verificationInProgress, value);
        }

        public ICommand CancelVerificationCommand { get; }

        /// <summary>
        /// Stops capturing when the window closes.
        /// </summary>
        public ICommand BackButtonCommand { get; }

        public void StartCapturing()
        {
            // TODO(issue 8)
        }

        private void CancelVerification()
        {
            // TODO(issue 8)
        }

        private void Back()
        {
            // TODO(issue 8)
        }
    }
}
