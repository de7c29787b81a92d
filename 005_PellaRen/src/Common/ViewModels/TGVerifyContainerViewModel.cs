using CalvoMex.MVVM;

namespace PellaRen.Common.ViewModels
{
    /// <summary>
    /// The tracker configuration screen: the tracker group coordinates tab and the live preview
    /// tab.
    /// </summary>
    public partial class TGVerifyContainerViewModel : BindableBase
    {
        private AppSettingsViewModel appSettingsViewModel;
        private TabPageViewModel<TrackerGroupVerifyViewModel> tgCoordinatesTab;
        private TabPageViewModel<VerifyViewModel> tgVerifyPreviewTab;

        public TGVerifyContainerViewModel(VerifyViewModel verifyViewModel, AppSettingsViewModel appSettingsViewModel)
        {
            AppSettingsViewModel = appSettingsViewModel;
            TGCoordinatesTab = new TabPageViewModel<TrackerGroupVerifyViewModel> { ContentVM = new TrackerGroupVerifyViewModel() };
            TGVerifyPreviewTab = new TabPageViewModel<VerifyViewModel> { ContentVM = verifyViewModel };
        }

        public AppSettingsViewModel AppSettingsViewModel
        {
            get => appSettingsViewModel;
            set => SetValue(ref appSettingsViewModel, value);
        }

        public TabPageViewModel<TrackerGroupVerifyViewModel> TGCoordinatesTab
        {
            get => tgCoordinatesTab;
            set => SetValue(ref tgCoordinatesTab, value);
        }

        public TabPageViewModel<VerifyViewModel> TGVerifyPreviewTab
        {
            get => tgVerifyPreviewTab;
            set => SetValue(ref tgVerifyPreviewTab, value);
        }

        public void ReloadData()
        {
            // TODO(issue 6): rebuild the columns from the active session.
        }
    }
}
