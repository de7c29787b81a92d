using System.Collections.ObjectModel;
using System.Linq;
using CalvoMex.MVVM;
using PellaRen.Common.Models;

namespace PellaRen.Common.ViewModels
{
    /// <summary>
    /// Setup of cloud tracker groups: the selected group and its trackers.
    /// </summary>
    public partial class CloudTrackerSetupViewModel : BindableBase
    {
        private TrackerGroupViewModel selectedTrackerGroup;

        public CloudTrackerSetupViewModel()
        {
            TrackerGroups = new ObservableCollection<TrackerGroupViewModel>(TrackerGroup.LoadAll()
                .Where(g => g.Type == TrackerGroupType.Cloud).Select(g => new TrackerGroupViewModel { TrackerGroup = g }));
            Trackers = new ObservableCollection<TrackerViewModel>(TrackerViewModel.LoadAll().OrderBy(t => t.Id));
        }

        /// <summary>
        /// The cloud tracker groups.
        /// </summary>
        public ObservableCollection<TrackerGroupViewModel> TrackerGroups { get; }

        /// <summary>
        /// The trackers a cloud's centre can be chosen from.
        /// </summary>
        public ObservableCollection<TrackerViewModel> Trackers { get; }

        public TrackerGroupViewModel SelectedTrackerGroup
        {
            get => selectedTrackerGroup;
            set => SetValue(ref selectedTrackerGroup, value);
        }

        /// <summary>
        /// Makes the tracker the group's centre; a tracker not yet in the cloud joins it.
        /// </summary>
        public void SetCenterTracker(TrackerGroupViewModel group, TrackerViewModel tracker)
        {
            group.TrackerGroup.CenterTrackerID = tracker.Id;
            if (!group.TrackerGroup.ListOfTrackerID.Contains(tracker.Id))
                group.TrackerGroup.ListOfTrackerID.Add(tracker.Id);
            group.TrackerGroup.Save();
        }
    }
}
