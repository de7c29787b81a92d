using CalvoMex.MVVM;

namespace PellaRen.Common.ViewModels
{
    /// <summary>
    /// Setup of cloud tracker groups: the selected group and its trackers.
    /// </summary>
    public partial class CloudTrackerSetupViewModel : BindableBase
    {
        private TrackerGroupViewModel selectedTrackerGroup;

        public TrackerGroupViewModel SelectedTrackerGroup
        {
            get => selectedTrackerGroup;
            set => SetValue(ref selectedTrackerGroup, value);
        }
    }
}
