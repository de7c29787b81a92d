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

        /// <summary>
        /// The cloud tracker groups.
        /// </summary>
        public ObservableCollection<TrackerGroupViewModel> TrackerGroups { get; } = new ObservableCollection<TrackerGroupViewModel>();

        public TrackerGroupViewModel SelectedTrackerGroup
        {
            get => selectedTrackerGroup;
            set => SetValue(ref selectedTrackerGroup, value);
        }
    }
}
