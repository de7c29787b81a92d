using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using CalvoMex.MVVM;
using PellaRen.Common.Models;

namespace PellaRen.Common.ViewModels.IdentifyView
{
    /// <summary>
    /// One location's tab on the identify screen: the objects tracked there and their names.
    /// </summary>
    public partial class IdentifyOnLocationViewModel : BindableBase
    {
        private CommonTrackedObjectsViewModel commonTrackedObjectsVM;
        private ObservableCollection<TrackedObjectViewModel> trackedObjects = new ObservableCollection<TrackedObjectViewModel>();
        private TrackedObjectViewModel selectedTrackedObject;

        /// <param name="trackerGroups">The saved tracker groups, when the caller has read them already.</param>
        public IdentifyOnLocationViewModel(Session session, LocationDefinition location, CommonTrackedObjectsViewModel commonTrackedObjectsVM, List<TrackerGroup> trackerGroups = null)
        {
            Session = session;
            Location = location;
            CommonTrackedObjectsVM = commonTrackedObjectsVM;
            RefreshTrackedObjects(trackerGroups);
        }

        public Session Session { get; }

        public LocationDefinition Location { get; }

        public string LocationName => Location.Name;

        public CommonTrackedObjectsViewModel CommonTrackedObjectsVM
        {
            get => commonTrackedObjectsVM;
            set => SetValue(ref commonTrackedObjectsVM, value);
        }

        /// <summary>
        /// One object per tracker of the tracker groups placed here.
        /// </summary>
        public ObservableCollection<TrackedObjectViewModel> TrackedObjects
        {
            get => trackedObjects;
            set => SetValue(ref trackedObjects, value);
        }

        public TrackedObjectViewModel SelectedTrackedObject
        {
            get => selectedTrackedObject;
            set => SetValue(ref selectedTrackedObject, value);
        }

        /// <summary>
        /// Rebuilds the objects from the trackers of the location's tracker groups, each named as
        /// stored for the location (or by default); the selected tracker stays selected. The
        /// tracker groups are read when not given.
        /// </summary>
        public void RefreshTrackedObjects(List<TrackerGroup> trackerGroups = null)
        {
            var selectedId = SelectedTrackedObject?.TrackerId;
            TrackedObjects = new ObservableCollection<TrackedObjectViewModel>((trackerGroups ?? TrackerGroup.LoadAll())
                .Where(tg => Location.TrackerGroupIds.Contains(tg.Id))
                .SelectMany(tg => tg.ListOfTrackerID)
                .Distinct()
                .Select(id => new TrackedObjectViewModel(Location.TrackedObjectNames.TryGetValue(id, out var name) ? name : TrackedObjectViewModel.DefaultName(id))
                {
                    TrackerId = id,
                    Owner = this
                }));
            SelectedTrackedObject = TrackedObjects.FirstOrDefault(o => o.TrackerId == selectedId);
        }

        public void RefreshCommonTrackedObjectNames()
        {
            CommonTrackedObjectsVM.Reload();
        }

        /// <summary>
        /// Stores the objects' names for the location (a default name is not stored) and saves the
        /// session.
        /// </summary>
        public void SaveNames()
        {
            Location.TrackedObjectNames = TrackedObjects.Where(o => o.Name != TrackedObjectViewModel.DefaultName(o.TrackerId))
                .ToDictionary(o => o.TrackerId, o => o.Name);
            Session.Save();
        }
    }
}
