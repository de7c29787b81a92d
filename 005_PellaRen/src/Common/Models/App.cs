using System.Collections.ObjectModel;

namespace PellaRen.Common.Models
{
    /// <summary>
    /// The program's data: the saved tracker groups, the session in use and the wheel alignment
    /// tolerances.
    /// </summary>
    public class App
    {
        public static Session ActiveSession { get; set; }

        public ObservableCollection<TrackerGroup> TrackerGroups { get; } = new ObservableCollection<TrackerGroup>(TrackerGroup.LoadAll());

        /// <summary>
        /// Largest distance of a wheel's position from the origin that still counts as aligned.
        /// </summary>
        public double OriginTol { get; set; } = 1.0;

        /// <summary>
        /// Largest Rx or Rz, either way, that still counts as balanced.
        /// </summary>
        public double ImbalanceTol { get; set; } = 0.1;
    }
}
