using System.Collections.ObjectModel;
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

        public void ReloadData()
        {
            // TODO(issue 7): rebuild Columns from the active session's locations.
        }
    }
}
