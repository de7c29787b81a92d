using System.Collections.ObjectModel;
using System.Linq;
using CalvoMex.MVVM;
using PellaRen.Common.Models;

namespace PellaRen.Common.ViewModels
{
    /// <summary>
    /// The wheel tracker groups (wheel probe designer).
    /// </summary>
    public partial class WheelTrackerGroupsViewModel : BindableBase
    {
        public WheelTrackerGroupsViewModel()
        {
            ReloadData();
        }

        public ObservableCollection<TrackerGroup> TrackerGroups { get; } = new ObservableCollection<TrackerGroup>();

        /// <summary>
        /// Takes the saved grid and SW tracker groups.
        /// </summary>
        public void ReloadData()
        {
            TrackerGroups.Clear();
            foreach (var group in TrackerGroup.LoadAll().Where(g => g.Type == TrackerGroupType.GridTracker || g.Type == TrackerGroupType.SWTracker))
                TrackerGroups.Add(group);
        }
    }
}
