using System.Collections.ObjectModel;
using CalvoMex.MVVM;

namespace PellaRen.Common.ViewModels.IdentifyView
{
    /// <summary>
    /// The identify screen: a tab per location of the active session and the shared names.
    /// </summary>
    public partial class IdentifyViewModel : BindableBase
    {
        private CommonTrackedObjectsViewModel commonTrackedObjectsVM;

        public IdentifyViewModel(CommonTrackedObjectsViewModel commonTrackedObjectsVM)
        {
            CommonTrackedObjectsVM = commonTrackedObjectsVM;
        }

        public CommonTrackedObjectsViewModel CommonTrackedObjectsVM
        {
            get => commonTrackedObjectsVM;
            set => SetValue(ref commonTrackedObjectsVM, value);
        }

        // TODO(issue 6): fill the tabs from the active session.
        public ObservableCollection<TabPageViewModel<IdentifyOnLocationViewModel>> LocationTabs { get; } = new ObservableCollection<TabPageViewModel<IdentifyOnLocationViewModel>>();
    }
}
