using System.Collections.ObjectModel;
using CalvoMex.MVVM;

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

        public CommonTrackedObjectsViewModel CommonTrackedObjectsVM
        {
            get => commonTrackedObjectsVM;
            set => SetValue(ref commonTrackedObjectsVM, value);
        }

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

        public void RefreshTrackedObjects()
        {
            // TODO(issue 6)
        }

        public void RefreshCommonTrackedObjectNames()
        {
            // TODO(issue 6)
        }
    }
}
