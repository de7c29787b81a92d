using CalvoMex.MVVM;
using PellaRen.Common.Models;

namespace PellaRen.Common.ViewModels
{
    /// <summary>
    /// The cloud tracker pages (hardware setup tab and advanced settings): the cloud setup tab and
    /// its camera preview.
    /// </summary>
    public partial class CloudTrackerContainerViewModel : BindableBase
    {
        private TabPageViewModel<CloudTrackerSetupViewModel> cloudTab;
        private CameraPairPreviewViewModel cameraPairPreview;

        public CloudTrackerContainerViewModel()
        {
            CloudTab = new TabPageViewModel<CloudTrackerSetupViewModel> { IsVisible = true, ContentVM = new CloudTrackerSetupViewModel() };
        }

        /// <summary>
        /// The calibration camera's preview while the preview tab shows.
        /// </summary>
        public CameraPairPreviewViewModel CameraPairPreview
        {
            get => cameraPairPreview;
            set => SetValue(ref cameraPairPreview, value);
        }

        public TabPageViewModel<CloudTrackerSetupViewModel> CloudTab
        {
            get => cloudTab;
            set => SetValue(ref cloudTab, value);
        }

        public void ReloadData()
        {
            // TODO(issue 8)
        }

        /// <summary>
        /// Shows the calibration camera's preview; none when no calibration camera is set.
        /// </summary>
        public void StartPreview()
        {
            var pair = CameraPair.LoadCalibrationCamera();
            CameraPairPreview = pair == null ? null : new CameraPairPreviewViewModel(pair, null, null, null);
        }

        public void StopCapturing()
        {
            CameraPairPreview = null;
        }
    }
}
