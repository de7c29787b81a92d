using System.Collections.ObjectModel;

namespace PellaRen.Common.ViewModels
{
    public partial class CloudTrackerSetupViewModel
    {
        /// <summary>
        /// The trackers a cloud's centre can be chosen from; CloudTrackerContainerViewModel.ReloadData fills it.
        /// </summary>
        public ObservableCollection<TrackerViewModel> Trackers { get; } = new ObservableCollection<TrackerViewModel>();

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
