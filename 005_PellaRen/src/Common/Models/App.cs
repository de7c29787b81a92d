using System.Collections.ObjectModel;
using System.IO;
using CalvoMex.Data;

namespace PellaRen.Common.Models
{
    /// <summary>
    /// The program's data: the saved tracker groups, the session in use and the wheel alignment
    /// tolerances.
    /// </summary>
    public class App
    {
        public static Session ActiveSession { get; set; }

        /// <summary>
        /// Holds the active session's name from the last run that ended through
        /// AppManager.CloseApplication; read by SplashScreenViewModel.StartupRoutine.
        /// </summary>
        public static string ActiveSessionFile => Path.Combine(Settings.AppFullPath, "ActiveSession.txt");

        public ObservableCollection<TrackerGroup> TrackerGroups { get; } = new ObservableCollection<TrackerGroup>(TrackerGroup.LoadAll());

        /// <summary>
        /// Largest distance of a wheel's position from the origin that still counts as aligned.
        /// </summary>
        public double OriginTol
        {
            get => tolerances.OriginTol;
            set { tolerances.OriginTol = value; ModelStore.Save(tolerances, nameof(Tolerances)); }
        }

        /// <summary>
        /// Largest Rx or Rz, either way, that still counts as balanced.
        /// </summary>
        public double ImbalanceTol
        {
            get => tolerances.ImbalanceTol;
            set { tolerances.ImbalanceTol = value; ModelStore.Save(tolerances, nameof(Tolerances)); }
        }

        private readonly Tolerances tolerances = ModelStore.Load<Tolerances>(nameof(Tolerances)) ?? new Tolerances();

        /// <summary>
        /// The tolerances as saved (Settings.AppFullPath/Tolerances/Tolerances.json).
        /// </summary>
        private class Tolerances
        {
            public double OriginTol { get; set; } = 1.0;

            public double ImbalanceTol { get; set; } = 0.1;
        }
    }
}
