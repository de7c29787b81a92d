using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using CalvoMex.MVVM;
using PellaRen.Common.Models;

namespace PellaRen.Common.ViewModels
{
    /// <summary>
    /// One location's column on the referencing screen.
    /// </summary>
    public partial class CameraReferenceColumnViewModel : BindableBase
    {
        private bool suppressTGChangeDialog = true;
        private TrackerGroup selectedTrackerGroup;

        public CameraReferenceColumnViewModel(string locationName, IEnumerable<TrackerGroup> trackerGroups)
        {
            LocationName = locationName;
            TrackerGroups = new ObservableCollection<TrackerGroup>(trackerGroups);
            selectedTrackerGroup = TrackerGroups.FirstOrDefault();
        }

        public string LocationName { get; }

        /// <summary>
        /// The tracker groups the picker offers.
        /// </summary>
        public ObservableCollection<TrackerGroup> TrackerGroups { get; }

        /// <summary>
        /// The tracker group the location is referenced with. A change made while the dialog is
        /// not suppressed (with the mouse) tells the user the reference has to be taken again.
        /// </summary>
        public TrackerGroup SelectedTrackerGroup
        {
            get => selectedTrackerGroup;
            set
            {
                var old = selectedTrackerGroup;
                if (SetValue(ref selectedTrackerGroup, value) && old != null && !SuppressTGChangeDialog)
                    MainViewModel.ShowMessage("Tracker Group Changed", LocationName + " is now referenced with another tracker group; take its reference again");
            }
        }

        /// <summary>
        /// While set, changing the tracker group asks nothing; it is cleared while the mouse is over
        /// the tracker group picker.
        /// </summary>
        public bool SuppressTGChangeDialog
        {
            get => suppressTGChangeDialog;
            set => SetValue(ref suppressTGChangeDialog, value);
        }
    }
}
