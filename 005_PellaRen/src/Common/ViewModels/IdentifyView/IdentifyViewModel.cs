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
            ReloadData();
        }

        public CommonTrackedObjectsViewModel CommonTrackedObjectsVM
        {
            get => commonTrackedObjectsVM;
            set => SetValue(ref commonTrackedObjectsVM, value);
        }

        public ObservableCollection<TabPageViewModel<IdentifyOnLocationViewModel>> LocationTabs { get; } = new ObservableCollection<TabPageViewModel<IdentifyOnLocationViewModel>>();

        /// <summary>
        /// Rebuilds the tabs from the active session's locations (the first one shown) and reads
        /// the shared names again.
        /// </summary>
        public void ReloadData()
        {
            CommonTrackedObjectsVM.Reload();
            LocationTabs.Clear();
            var session = Models.App.ActiveSession;
            if (session == null)
                return;
            var trackerGroups = Models.TrackerGroup.LoadAll();
            foreach (var location in session.LocDefinitions)
                LocationTabs.Add(new TabPageViewModel<IdentifyOnLocationViewModel> { ContentVM = new IdentifyOnLocationViewModel(session, location, CommonTrackedObjectsVM, trackerGroups) });
            if (LocationTabs.Count > 0)
                LocationTabs[0].IsVisible = true;
        }
    }
}
