using PellaRen.Common.Models;
using PellaRen.Common.Utilities;

namespace PellaRen.Common.ViewModels
{
    public partial class CloudTrackerContainerViewModel
    {
        private CameraPairPreviewViewModel cameraPairPreview;
        private readonly TriggeredCapture capture = new TriggeredCapture();

        /// <summary>
        /// The calibration camera's preview while the preview tab shows.
        /// </summary>
        public CameraPairPreviewViewModel CameraPairPreview
        {
            get => cameraPairPreview;
            set => SetValue(ref cameraPairPreview, value);
        }

        /// <summary>
        /// Shows the calibration camera's preview, with the frame pair it snaps at each trigger press
        /// until StopCapturing; none when no calibration camera is set.
        /// </summary>
        public void StartPreview()
        {
            StopCapturing();
            var pair = CameraPair.LoadCalibrationCamera();
            if (pair == null)
                return;
            var preview = CameraPairPreview = new CameraPairPreviewViewModel(pair, null, null, null);
            capture.Start(pair, frames => preview.ShowFrames(frames.A, frames.B));
        }
    }
}
