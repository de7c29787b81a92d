using System.Collections.ObjectModel;
using CalvoMex.MVVM;
using PellaRen.Common.Models;

namespace PellaRen.Common.ViewModels
{
    /// <summary>
    /// The engine tracker groups (engine probe designer; shared by the main and advanced windows).
    /// </summary>
    public partial class EngineTrackerGroupsViewModel : BindableBase
    {
        public ObservableCollection<TrackerGroup> TrackerGroups { get; } = new ObservableCollection<TrackerGroup>();

        /// <summary>
        /// Takes the saved tracker groups.
        /// </summary>
        public void ReloadData()
        {
            TrackerGroups.Clear();
            foreach (var group in TrackerGroup.LoadAll())
                TrackerGroups.Add(group);
        }
    }
}
