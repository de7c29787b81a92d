using System.Collections.ObjectModel;
using CalvoMex.MVVM;

namespace PellaRen.Common.ViewModels
{
    /// <summary>
    /// The verify screen and the live preview shared by the tracker, referencing, noise test and
    /// measurement screens: the camera pairs' images while capturing.
    /// </summary>
    public partial class VerifyViewModel : BindableBase
    {
        private AppSettingsViewModel appSettingsViewModel;
        private RecordingStatusViewModel recordingStatusViewModel;
        private bool isCapturing;

        public VerifyViewModel(AppSettingsViewModel appSettingsViewModel, RecordingStatusViewModel recordingStatusViewModel)
        {
            AppSettingsViewModel = appSettingsViewModel;
            RecordingStatusViewModel = recordingStatusViewModel;
        }

        public AppSettingsViewModel AppSettingsViewModel
        {
            get => appSettingsViewModel;
            set => SetValue(ref appSettingsViewModel, value);
        }

        public RecordingStatusViewModel RecordingStatusViewModel
        {
            get => recordingStatusViewModel;
            set => SetValue(ref recordingStatusViewModel, value);
        }

        public ObservableCollection<CameraPairPreviewViewModel> CameraPairPreviews { get; } = new ObservableCollection<CameraPairPreviewViewModel>();

        /// <summary>
        /// Set while frames are captured; cleared once capturing has stopped.
        /// </summary>
        public bool IsCapturing
        {
            get => isCapturing;
            set => SetValue(ref isCapturing, value);
        }

        public void StartCapturing()
        {
            // TODO(issue 7): start grabbing frames of the camera pairs.
            IsCapturing = true;
        }

        public void StopCapturing()
        {
            // TODO(issue 7): stop grabbing frames.
            IsCapturing = false;
        }

        /// <summary>
        /// Unfreezes the previews, so no image stays frozen after the advanced settings window closes.
        /// </summary>
        public void TurnOffFreezeRoi()
        {
            foreach (var preview in CameraPairPreviews)
                preview.Freeze = false;
        }
    }
}
