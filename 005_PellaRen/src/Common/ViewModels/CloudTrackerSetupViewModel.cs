using System.Collections.ObjectModel;
using CalvoMex.MVVM;

namespace PellaRen.Common.ViewModels
{
    /// <summary>
    /// Setup of cloud tracker groups: the selected group and its trackers.
    /// </summary>
    public partial class CloudTrackerSetupViewModel : BindableBase
    {
        private TrackerGroupViewModel selectedTrackerGroup;
        private ObservableCollection<TrackerGroupViewModel> trackerGroups = new ObservableCollection<TrackerGroupViewModel>();

        /// <summary>
        /// The cloud tracker groups.
        /// </summary>
        public ObservableCollection<TrackerGroupViewModel> TrackerGroups
        {
            get => trackerGroups;
            set => SetValue(ref trackerGroups, value);
        }

        public TrackerGroupViewModel SelectedTrackerGroup
        {
            get => selectedTrackerGroup;
            set => SetValue(ref selectedTrackerGroup, value);
        }
    }
}
