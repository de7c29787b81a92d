/*
 * Edits what one location of a session holds. The constructor takes the shared lists of saved
 * camera pairs and tracker group view models and keeps as placed only those whose ids the location
 * lists. The Add commands only open a picker. Setting a picker's index then runs Pick, which
 * places the chosen item: its id goes into the location, the item goes into the shown list, and a
 * group also goes into the active acquisition. The Remove commands undo this. Each add or remove
 * that gets past its early checks ends with Session.Save.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using CalvoMex.MVVM;
using GalaSoft.MvvmLight.Command;
using PellaRen.Common.Models;

namespace PellaRen.Common.ViewModels
{
    /// <summary>
    /// One location's column on the hardware setup screen: its camera pairs and tracker groups and
    /// the pickers that add them.
    /// </summary>
    public partial class HardwareColumnViewModel : BindableBase
    {
        private bool cpListViewEnabled;
        /// <summary>
        /// -1 means nothing is picked. The index counts into AvailableCameraPairs, not into
        /// CameraPairs.
        /// </summary>
        private int cpListSelIndex = -1;
        private bool tgListViewEnabled;
        private int tgListSelIndex = -1;
        private CameraPair selectedCameraPair;
        private TrackerGroupViewModel selectedTrackerGroup;

        /// <summary>
        /// AvailableCameraPairs is the caller's own list, while trackerGroups is copied by ToList.
        /// An id in the location that matches no saved item is simply not shown.
        /// </summary>
        public HardwareColumnViewModel(Session session, LocationDefinition location, List<CameraPair> cameraPairs, IList<TrackerGroupViewModel> trackerGroups)
        {
            Session = session;
            Location = location;
            AvailableCameraPairs = cameraPairs;
            AvailableTrackerGroups = trackerGroups.ToList();
            CameraPairs = new ObservableCollection<CameraPair>(cameraPairs.Where(cp => location.CameraPairIds.Contains(cp.Id)));
            TrackerGroups = new ObservableCollection<TrackerGroupViewModel>(trackerGroups.Where(tg => location.TrackerGroupIds.Contains(tg.TrackerGroup.Id)));
            // Starts on the first placed group, or null when none is placed.
            SelectedTrackerGroup = TrackerGroups.FirstOrDefault();
            // The barcode icon binds the selected group itself, so its barcode changing tells the group again.
            foreach (var tg in AvailableTrackerGroups)
                tg.PropertyChanged += (s, e) => { if (s == SelectedTrackerGroup && e.PropertyName == nameof(TrackerGroupViewModel.Barcode)) OnPropertyChanged(nameof(SelectedTrackerGroup)); };
            // The pick itself arrives later through CPListSelIndex or TGListSelIndex.
            AddCameraPairCommand = new RelayCommand(() => CPListViewEnabled = true);
            RemoveCameraPairCommand = new RelayCommand(RemoveCameraPair);
            AddTrackerGroupCommand = new RelayCommand(() => TGListViewEnabled = true);
            RemoveTrackerGroupCommand = new RelayCommand(RemoveTrackerGroup);
        }

        public Session Session { get; }

        public LocationDefinition Location { get; }

        public string Name => Location.Name;

        /// <summary>
        /// What the pickers offer: every saved camera pair and tracker group.
        /// </summary>
        public List<CameraPair> AvailableCameraPairs { get; }

        public List<TrackerGroupViewModel> AvailableTrackerGroups { get; }

        /// <summary>
        /// What is placed at this location.
        /// </summary>
        public ObservableCollection<CameraPair> CameraPairs { get; }

        public ObservableCollection<TrackerGroupViewModel> TrackerGroups { get; }

        public CameraPair SelectedCameraPair
        {
            get => selectedCameraPair;
            set => SetValue(ref selectedCameraPair, value);
        }

        public TrackerGroupViewModel SelectedTrackerGroup
        {
            get => selectedTrackerGroup;
            set => SetValue(ref selectedTrackerGroup, value);
        }

        /// <summary>
        /// Opens the camera pair picker.
        /// </summary>
        public ICommand AddCameraPairCommand { get; }

        public ICommand RemoveCameraPairCommand { get; }

        /// <summary>
        /// Opens the tracker group picker.
        /// </summary>
        public ICommand AddTrackerGroupCommand { get; }

        public ICommand RemoveTrackerGroupCommand { get; }

        public bool CPListViewEnabled
        {
            get => cpListViewEnabled;
            set => SetValue(ref cpListViewEnabled, value);
        }

        public bool TGListViewEnabled
        {
            get => tgListViewEnabled;
            set => SetValue(ref tgListViewEnabled, value);
        }

        /// <summary>
        /// The camera pair (tracker group) picked in its picker; -1 for none. Picking one places it here.
        /// </summary>
        public int CPListSelIndex
        {
            get => cpListSelIndex;
            // The item is added only when SetValue reports a change, so setting the same index
            // again adds nothing.
            set => Pick(ref cpListSelIndex, value, AvailableCameraPairs, AddCameraPair);
        }

        public int TGListSelIndex
        {
            get => tgListSelIndex;
            set => Pick(ref tgListSelIndex, value, AvailableTrackerGroups, AddTrackerGroup);
        }

        /// <summary>
        /// Stores the index, then adds the item at that index only if SetValue returned true and
        /// the index lies inside available. For example, with 3 available pairs, 2 adds the third
        /// pair, while -1 or 3 only stores the index. CallerMemberName passes the calling
        /// property's name as the one changed.
        /// </summary>
        private void Pick<T>(ref int index, int value, List<T> available, Action<T> add, [CallerMemberName] string propertyName = null)
        {
            if (SetValue(ref index, value, propertyName) && value >= 0 && value < available.Count)
                add(available[value]);
        }

        private void AddCameraPair(CameraPair cameraPair)
        {
            // A pair already placed here is neither added again nor saved.
            if (Location.CameraPairIds.Contains(cameraPair.Id))
                return;
            Location.CameraPairIds.Add(cameraPair.Id);
            CameraPairs.Add(cameraPair);
            Session.Save();
        }

        private void RemoveCameraPair()
        {
            // With no selection, nothing changes and nothing is saved.
            if (SelectedCameraPair == null)
                return;
            Location.CameraPairIds.Remove(SelectedCameraPair.Id);
            CameraPairs.Remove(SelectedCameraPair);
            Session.Save();
        }

        /// <summary>
        /// Places the group here; the session's acquisition records it.
        /// </summary>
        private void AddTrackerGroup(TrackerGroupViewModel trackerGroup)
        {
            var id = trackerGroup.TrackerGroup.Id;
            // A group already placed here returns before anything changes.
            if (Location.TrackerGroupIds.Contains(id))
                return;
            Location.TrackerGroupIds.Add(id);
            TrackerGroups.Add(trackerGroup);
            // The new group becomes the selection, which the barcode icon binds.
            SelectedTrackerGroup = trackerGroup;
            // The acquisition holds each group id once, so a group placed at a second location is
            // not added again.
            if (Session.ActiveAcquisition.TrackerGroupCollection.All(tg => tg.Id != id))
                Session.ActiveAcquisition.TrackerGroupCollection.Add(trackerGroup.TrackerGroup);
            Session.Save();
        }

        /// <summary>
        /// Takes the group away from here, and from the acquisition once no location has it.
        /// </summary>
        private void RemoveTrackerGroup()
        {
            if (SelectedTrackerGroup == null)
                return;
            var id = SelectedTrackerGroup.TrackerGroup.Id;
            Location.TrackerGroupIds.Remove(id);
            TrackerGroups.Remove(SelectedTrackerGroup);
            // The selection moves to the first remaining group, or null when none is left.
            SelectedTrackerGroup = TrackerGroups.FirstOrDefault();
            // The group leaves the acquisition only when no location of the session still lists
            // its id. For example, a group placed at two locations and removed here stays in the
            // acquisition. The id is taken from Location before this check. ToList copies the
            // matches first, so removal does not run over the collection while it is being
            // enumerated.
            if (Session.LocDefinitions.All(l => !l.TrackerGroupIds.Contains(id)))
                foreach (var tg in Session.ActiveAcquisition.TrackerGroupCollection.Where(tg => tg.Id == id).ToList())
                    Session.ActiveAcquisition.TrackerGroupCollection.Remove(tg);
            Session.Save();
        }
    }
}
