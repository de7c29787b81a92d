using System.Collections.Generic;
using System.Collections.ObjectModel;
using CalvoMex.Data;

namespace PellaRen.Common.Models
{
    /// <summary>
    /// The program's data: the saved tracker groups, the session in use, the wheel alignment
    /// tolerances and the IO settings.
    /// </summary>
    public class App
    {
        public static Session ActiveSession { get; set; }

        /// <summary>
        /// The active session's name from the last run that ended through
        /// AppManager.CloseApplication; read by SplashScreenViewModel.StartupRoutine.
        /// </summary>
        public static string ActiveSessionName
        {
            get => settings.GetSetting(nameof(ActiveSessionName), "");
            set => settings.SetSetting(nameof(ActiveSessionName), value);
        }

        public ObservableCollection<TrackerGroup> TrackerGroups { get; } = new ObservableCollection<TrackerGroup>(TrackerGroup.LoadAll());

        /// <summary>
        /// Largest distance of a wheel's position from the origin that still counts as aligned.
        /// </summary>
        public double OriginTol
        {
            get => settings.GetSetting(nameof(OriginTol), 1.0);
            set => settings.SetSetting(nameof(OriginTol), value);
        }

        /// <summary>
        /// Largest Rx or Rz, either way, that still counts as balanced.
        /// </summary>
        public double ImbalanceTol
        {
            get => settings.GetSetting(nameof(ImbalanceTol), 0.1);
            set => settings.SetSetting(nameof(ImbalanceTol), value);
        }

        /// <summary>
        /// Whether outputs go to the IO manager (Advanced › Outputs).
        /// </summary>
        public bool UseIOManager
        {
            get => settings.GetSetting(nameof(UseIOManager), false);
            set => settings.SetSetting(nameof(UseIOManager), value);
        }

        /// <summary>
        /// The IO manager's address as last set; empty until then, when the IO manager's own default
        /// holds.
        /// </summary>
        public string IOManagerAddress
        {
            get => settings.GetSetting(nameof(IOManagerAddress), "");
            set => settings.SetSetting(nameof(IOManagerAddress), value);
        }

        /// <summary>
        /// The tolerances, the IO settings and the active session's name as saved
        /// (Settings.AppFullPath/App.data).
        /// </summary>
        private static readonly Settings settings = new Settings(new List<string>(), nameof(App));
    }
}
