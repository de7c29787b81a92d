using System.Collections.ObjectModel;

namespace PellaRen.Common.Models
{
    /// <summary>
    /// One acquisition of a session: the tracker groups it records.
    /// </summary>
    public class Acquisition
    {
        public ObservableCollection<TrackerGroup> TrackerGroupCollection { get; set; } = new ObservableCollection<TrackerGroup>();
    }
}
