using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using CalvoMex.MVVM;
using GalaSoft.MvvmLight.Command;
using PellaRen.Common.Utilities;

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
        private int snappedImagesCount;
        private string statusText;
        private readonly List<(byte[] A, byte[] B)> snappedImages = new List<(byte[] A, byte[] B)>();
        private readonly TriggeredCapture capture = new TriggeredCapture();

        public VerifyCalibrationViewModel(CameraPairPreviewViewModel cameraPairPreview, VerificationToolViewModel verification)
        {
            CameraPairPreview = cameraPairPreview;
            Verification = verification;
            CancelVerificationCommand = new RelayCommand(CancelVerification, () => VerificationInProgress);
            BackButtonCommand = new RelayCommand(Back);
            VerifyCommand = new RelayCommand(Verify, () => VerificationInProgress && SnappedImagesCount > 0);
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
            set
            {
                SetValue(ref verificationInProgress, value);
                RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Frame pairs snapped since capturing started.
        /// </summary>
        public int SnappedImagesCount
        {
            get => snappedImagesCount;
            set
            {
                SetValue(ref snappedImagesCount, value);
                RaiseCanExecuteChanged();
            }
        }

        public string StatusText
        {
            get => statusText;
            set => SetValue(ref statusText, value);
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
            StatusText = "Press the trigger to snap the verification tool.";
            capture.Start(CameraPairPreview.CameraPair, frames =>
            {
                snappedImages.Add(frames);
                SnappedImagesCount = snappedImages.Count;
            });
        }

        private void Verify()
        {
            var pair = CameraPairPreview.CameraPair;
            var spans = snappedImages
                .Select(f => pair.Calibration.MeasureSpan(f.A, f.B, TriggeredCapture.FrameSize(pair), pair.CameraA.CameraSettings.LensFactor))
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
            snappedImages.Clear();
            SnappedImagesCount = 0;
        }

        private void RaiseCanExecuteChanged()
        {
            ((RelayCommand)CancelVerificationCommand)?.RaiseCanExecuteChanged();
            ((RelayCommand)VerifyCommand)?.RaiseCanExecuteChanged();
        }
    }
}
