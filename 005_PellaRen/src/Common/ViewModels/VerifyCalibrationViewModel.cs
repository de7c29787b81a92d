using System;
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;

namespace PellaRen.Common.ViewModels
{
    /// <summary>
    /// The verify calibration window: measures the verification tool with a calibrated camera pair
    /// and compares it with the tool's known dimensions.
    /// </summary>
    public partial class VerifyCalibrationViewModel : SnapImagesViewModel
    {
        private bool verificationInProgress;

        public VerifyCalibrationViewModel(CameraPairPreviewViewModel cameraPairPreview, VerificationToolViewModel verification)
        {
            CameraPairPreview = cameraPairPreview;
            Verification = verification;
            CancelVerificationCommand = new RelayCommand(CancelVerification, () => VerificationInProgress);
            BackButtonCommand = new RelayCommand(Back);
            VerifyCommand = new RelayCommand(Verify, () => VerificationInProgress && SnappedImagesCount > 0);
        }

        public bool VerificationInProgress
        {
            get => verificationInProgress;
            set => SetValueAndRaise(ref verificationInProgress, value);
        }

        /// <summary>
        /// Measures the tool in the snapped images and keeps the largest difference from its
        /// known length as the pair's verification error.
        /// </summary>
        public ICommand VerifyCommand { get; }

        public ICommand CancelVerificationCommand { get; }

        /// <summary>
        /// Stops capturing when the window closes.
        /// </summary>
        public ICommand BackButtonCommand { get; }

        /// <summary>
        /// Snaps a frame pair at each trigger press; a pair without calibration is refused.
        /// </summary>
        public void StartCapturing()
        {
            if (!CameraPairPreview.CameraPair.IsCalibrated)
            {
                StatusText = "The camera pair is not calibrated.";
                return;
            }
            VerificationInProgress = true;
            StartSnapping("Press the trigger to snap the verification tool.");
        }

        private void Verify()
        {
            var pair = CameraPairPreview.CameraPair;
            var spans = snappedImages
                .Select(f => pair.Calibration.MeasureSpan(f.A, f.B, pair.FrameSize, pair.CameraA.CameraSettings.LensFactor))
                .Where(span => span != null).ToList();
            if (spans.Count == 0)
            {
                StatusText = "The verification tool was found in no image.";
                return;
            }
            pair.VerificationError = spans.Max(span => Math.Abs(span.Value - Verification.Length));
            pair.Save();
            Back();
            StatusText = $"Largest error {pair.VerificationError:0.000} mm in {spans.Count} images.";
        }

        private void CancelVerification()
        {
            Back();
            StatusText = "Verification cancelled.";
        }

        private void Back()
        {
            capture.Stop();
            VerificationInProgress = false;
            DropImages();
        }

        protected override ICommand[] Commands => new[] { CancelVerificationCommand, VerifyCommand };
    }
}
