using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using CalvoMex.MVVM;
using GalaSoft.MvvmLight.Command;
using PellaRen.Common.Models;

namespace PellaRen.Common.ViewModels
{
    /// <summary>
    /// The hardware setup screen: a column per location of the active session, and the tracker
    /// groups with their trackers.
    /// </summary>
    public partial class HardwareSetupViewModel : BindableBase
    {
        private List<CameraPair> cameraPairs = new List<CameraPair>();
        private ObservableCollection<TrackerGroupViewModel> trackerGroups = new ObservableCollection<TrackerGroupViewModel>();
        private List<TrackerViewModel> trackers = new List<TrackerViewModel>();
        private TrackerGroupViewModel selectedTrackerGroup;
        private TrackerViewModel selectedTracker;
        private TrackerViewModel selectedGroupTracker;

        public HardwareSetupViewModel()
        {
            CreateTrackerGroupCommand = new RelayCommand(CreateTrackerGroup);
            DeleteTrackerGroupCommand = new RelayCommand(DeleteTrackerGroup);
            AddTrackerCommand = new RelayCommand(AddTracker);
            RemoveTrackerCommand = new RelayCommand(RemoveTracker);
        }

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
        /// The saved trackers (made in the tracker designer), as read by the last ReloadData.
        /// </summary>
        public List<TrackerViewModel> Trackers
        {
            get => trackers;
            private set => SetValue(ref trackers, value);
        }

        public TrackerGroupViewModel SelectedTrackerGroup
        {
            get => selectedTrackerGroup;
            set
            {
                if (SetValue(ref selectedTrackerGroup, value))
                    OnPropertyChanged(nameof(GroupTrackers));
            }
        }

        /// <summary>
        /// The tracker picked in the list of saved trackers.
        /// </summary>
        public TrackerViewModel SelectedTracker
        {
            get => selectedTracker;
            set => SetValue(ref selectedTracker, value);
        }

        /// <summary>
        /// The tracker picked in the selected group's list.
        /// </summary>
        public TrackerViewModel SelectedGroupTracker
        {
            get => selectedGroupTracker;
            set => SetValue(ref selectedGroupTracker, value);
        }

        /// <summary>
        /// The trackers of the selected group; an id with no saved tracker is listed by its id alone.
        /// </summary>
        public List<TrackerViewModel> GroupTrackers => SelectedTrackerGroup?.TrackerGroup.ListOfTrackerID
            .Select(id => Trackers.FirstOrDefault(t => t.Id == id) ?? new TrackerViewModel { Id = id }).ToList();

        public ICommand CreateTrackerGroupCommand { get; }

        public ICommand DeleteTrackerGroupCommand { get; }

        /// <summary>
        /// Adds the selected tracker to the selected group.
        /// </summary>
        public ICommand AddTrackerCommand { get; }

        /// <summary>
        /// Takes the selected group tracker out of the selected group.
        /// </summary>
        public ICommand RemoveTrackerCommand { get; }

        /// <summary>
        /// Reads the saved camera pairs, trackers and tracker groups again (the selected group stays
        /// selected) and rebuilds the columns from the active session's locations.
        /// </summary>
        public void ReloadData()
        {
            var previous = TrackerGroups;
            var selectedId = SelectedTrackerGroup?.TrackerGroup.Id;
            CameraPairs = CameraPair.LoadAll();
            Trackers = TrackerViewModel.LoadAll();
            TrackerGroups = new ObservableCollection<TrackerGroupViewModel>(TrackerGroup.LoadAll().Select(tg => new TrackerGroupViewModel
            {
                TrackerGroup = tg,
                Barcode = previous.FirstOrDefault(p => p.TrackerGroup.Id == tg.Id)?.Barcode
            }));
            SelectedTrackerGroup = TrackerGroups.FirstOrDefault(tg => tg.TrackerGroup.Id == selectedId);
            Columns.Clear();
            var session = Models.App.ActiveSession;
            if (session == null)
                return;
            foreach (var location in session.LocDefinitions)
                Columns.Add(new HardwareColumnViewModel(session, location, CameraPairs, TrackerGroups));
        }

        /// <summary>
        /// Saves a new tracker group and selects it; the columns' pickers then offer it.
        /// </summary>
        private void CreateTrackerGroup()
        {
            var group = new TrackerGroup();
            group.Save();
            ReloadData();
            SelectedTrackerGroup = TrackerGroups.First(tg => tg.TrackerGroup.Id == group.Id);
        }

        /// <summary>
        /// Deletes the selected group's file.
        /// </summary>
        private void DeleteTrackerGroup()
        {
            SelectedTrackerGroup?.TrackerGroup.Delete();
            ReloadData();
        }

        private void AddTracker()
        {
            var group = SelectedTrackerGroup?.TrackerGroup;
            if (group == null || SelectedTracker == null || group.ListOfTrackerID.Contains(SelectedTracker.Id))
                return;
            group.ListOfTrackerID.Add(SelectedTracker.Id);
            group.Save();
            OnPropertyChanged(nameof(GroupTrackers));
        }

        private void RemoveTracker()
        {
            if (SelectedTrackerGroup == null || SelectedGroupTracker == null)
                return;
            SelectedTrackerGroup.TrackerGroup.ListOfTrackerID.Remove(SelectedGroupTracker.Id);
            SelectedTrackerGroup.TrackerGroup.Save();
            OnPropertyChanged(nameof(GroupTrackers));
        }
    }
}
