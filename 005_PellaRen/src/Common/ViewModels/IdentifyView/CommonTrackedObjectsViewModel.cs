using System.Collections.ObjectModel;
using CalvoMex.MVVM;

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
        /// Renames the name oldName to newName (already checked to be unused).
        /// </summary>
        public void RenameTrackedObjects(string newName, string oldName)
        {
            // TODO(issue 6)
        }
    }
}
