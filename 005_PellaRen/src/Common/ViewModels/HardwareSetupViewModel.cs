using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using CalvoMex.MVVM;
using PellaRen.Common.Models;

namespace PellaRen.Common.ViewModels
{
    /// <summary>
    /// The hardware setup screen: a column per location of the active session.
    /// </summary>
    public partial class HardwareSetupViewModel : BindableBase
    {
        private List<CameraPair> cameraPairs = new List<CameraPair>();
        private ObservableCollection<TrackerGroupViewModel> trackerGroups = new ObservableCollection<TrackerGroupViewModel>();

        public ObservableCollection<HardwareColumnViewModel> Columns { get; } = new ObservableCollection<HardwareColumnViewModel>();

        /// <summary>
        /// The saved camera pairs, as read by the last ReloadData.
        /// </summary>
        public List<CameraPair> CameraPairs
        {
            get => cameraPairs;
            private set => SetValue(ref cameraPairs, value);
        }

        /// <summary>
        /// The saved tracker groups, as read by the last ReloadData (scanned barcodes are kept).
        /// </summary>
        public ObservableCollection<TrackerGroupViewModel> TrackerGroups
        {
            get => trackerGroups;
            private set => SetValue(ref trackerGroups, value);
        }

        /// <summary>
        /// Reads the saved camera pairs and tracker groups again and rebuilds the columns from the
        /// active session's locations.
        /// </summary>
        public void ReloadData()
        {
            var previous = TrackerGroups;
            CameraPairs = CameraPair.LoadAll();
            TrackerGroups = new ObservableCollection<TrackerGroupViewModel>(TrackerGroup.LoadAll().Select(tg => new TrackerGroupViewModel
            {
                TrackerGroup = tg,
                Barcode = previous.FirstOrDefault(p => p.TrackerGroup.Id == tg.Id)?.Barcode
            }));
            Columns.Clear();
            var session = Models.App.ActiveSession;
            if (session == null)
                return;
            foreach (var location in session.LocDefinitions)
                Columns.Add(new HardwareColumnViewModel(session, location, CameraPairs, TrackerGroups));
        }
    }
}
