using PellaRen.Common.Models;

namespace PellaRen.Common.ViewModels
{
    public partial class CloudTrackerContainerViewModel
    {
        private CameraPairPreviewViewModel cameraPairPreview;

        /// <summary>
        /// The calibration camera's preview while the preview tab shows.
        /// </summary>
        public CameraPairPreviewViewModel CameraPairPreview
        {
            get => cameraPairPreview;
            set => SetValue(ref cameraPairPreview, value);
        }

        /// <summary>
        /// Shows the calibration camera's preview; none when no calibration camera is set.
        /// </summary>
        public void StartPreview()
        {
            var pair = CameraPair.LoadCalibrationCamera();
            CameraPairPreview = pair == null ? null : new CameraPairPreviewViewModel(pair, null, null, null);
        }
    }
}
