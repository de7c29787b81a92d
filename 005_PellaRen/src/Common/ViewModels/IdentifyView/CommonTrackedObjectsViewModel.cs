using System.Collections.ObjectModel;
using System.Linq;
using CalvoMex.MVVM;
using PellaRen.Common.Models;

namespace PellaRen.Common.ViewModels.IdentifyView
{
    /// <summary>
    /// The shared list of tracked object names on the identify screen.
    /// </summary>
    public partial class CommonTrackedObjectsViewModel : BindableBase
    {
        private CommonTrackedObjects commonTrackedObjects = new CommonTrackedObjects();
        private ObservableCollection<CommonTrackedObjectNamesViewModel> trackedObjectNames = new ObservableCollection<CommonTrackedObjectNamesViewModel>();
        private CommonTrackedObjectNamesViewModel selectedTrackedObject;

        public CommonTrackedObjects CommonTrackedObjects
        {
            get => commonTrackedObjects;
            set => SetValue(ref commonTrackedObjects, value);
        }

        /// <summary>
        /// The rows of the names grid.
        /// </summary>
        public ObservableCollection<CommonTrackedObjectNamesViewModel> TrackedObjectNames
        {
            get => trackedObjectNames;
            set => SetValue(ref trackedObjectNames, value);
        }

        public CommonTrackedObjectNamesViewModel SelectedTrackedObject
        {
            get => selectedTrackedObject;
            set => SetValue(ref selectedTrackedObject, value);
        }

        /// <summary>
        /// Reads the saved names again; rows of names still saved stay as they are.
        /// </summary>
        public void Reload()
        {
            var names = TrackedObjectName.Enumerate();
            CommonTrackedObjects.TrackedObjectsNames = new ObservableCollection<string>(names);
            foreach (var gone in TrackedObjectNames.Where(n => !names.Contains(n.Name)).ToList())
                TrackedObjectNames.Remove(gone);
            foreach (var name in names.Where(n => TrackedObjectNames.All(row => row.Name != n)))
                TrackedObjectNames.Add(new CommonTrackedObjectNamesViewModel { Name = name });
        }

        /// <summary>
        /// Renames the name oldName to newName (already checked to be unused): the saved name, and
        /// the objects of the active session's locations that have it. An empty name puts the old
        /// one back.
        /// </summary>
        public void RenameTrackedObjects(string newName, string oldName)
        {
            if (string.IsNullOrWhiteSpace(newName))
            {
                foreach (var row in TrackedObjectNames.Where(row => string.IsNullOrWhiteSpace(row.Name)))
                    row.Name = oldName;
                return;
            }
            TrackedObjectName.Delete(oldName);
            new TrackedObjectName { Name = newName }.Save();
            Reload();
            var session = Models.App.ActiveSession;
            if (session == null)
                return;
            foreach (var location in session.LocDefinitions)
                foreach (var id in location.TrackedObjectNames.Where(n => n.Value == oldName).Select(n => n.Key).ToList())
                    location.TrackedObjectNames[id] = newName;
            session.Save();
            // The open location tabs would otherwise save the old names back.
            if (MainViewModel.Current?.IdentifyViewModel is { } identify)
            {
                var trackerGroups = TrackerGroup.LoadAll();
                foreach (var tab in identify.LocationTabs)
                    tab.ContentVM.RefreshTrackedObjects(trackerGroups);
            }
        }
    }
}
