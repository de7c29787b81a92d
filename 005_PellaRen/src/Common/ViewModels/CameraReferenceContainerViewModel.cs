using System.Collections.ObjectModel;
using System.Linq;
using CalvoMex.MVVM;

namespace PellaRen.Common.ViewModels
{
    /// <summary>
    /// The referencing screen: a column per location and the live preview.
    /// </summary>
    public partial class CameraReferenceContainerViewModel : BindableBase
    {
        private AppSettingsViewModel appSettingsViewModel;
        private TabPageViewModel<VerifyViewModel> previewTab;

        public CameraReferenceContainerViewModel(VerifyViewModel verifyViewModel, AppSettingsViewModel appSettingsViewModel)
        {
            AppSettingsViewModel = appSettingsViewModel;
            PreviewTab = new TabPageViewModel<VerifyViewModel> { ContentVM = verifyViewModel };
        }

        public AppSettingsViewModel AppSettingsViewModel
        {
            get => appSettingsViewModel;
            set => SetValue(ref appSettingsViewModel, value);
        }

        public TabPageViewModel<VerifyViewModel> PreviewTab
        {
            get => previewTab;
            set => SetValue(ref previewTab, value);
        }

        public ObservableCollection<CameraReferenceColumnViewModel> Columns { get; } = new ObservableCollection<CameraReferenceColumnViewModel>();

        /// <summary>
        /// Rebuilds Columns from the active session's locations, each offering the tracker groups
        /// of the session's acquisition placed there; none without an active session.
        /// </summary>
        public void ReloadData()
        {
            Columns.Clear();
            var session = Models.App.ActiveSession;
            if (session == null)
                return;
            foreach (var location in session.LocDefinitions)
            {
                var groups = session.ActiveAcquisition.TrackerGroupCollection.Where(tg => location.TrackerGroupIds.Contains(tg.Id));
                Columns.Add(new CameraReferenceColumnViewModel(location.Name, groups));
            }
        }
    }
}
