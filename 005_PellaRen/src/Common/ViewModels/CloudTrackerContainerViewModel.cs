using CalvoMex.MVVM;

namespace PellaRen.Common.ViewModels
{
    /// <summary>
    /// The cloud tracker pages (hardware setup tab and advanced settings): the cloud setup tab and
    /// its camera preview.
    /// </summary>
    public partial class CloudTrackerContainerViewModel : BindableBase
    {
        private TabPageViewModel<CloudTrackerSetupViewModel> cloudTab;

        // TODO(issue 8): nothing creates the tab yet; the views read it as CloudTab?.ContentVM.
        public TabPageViewModel<CloudTrackerSetupViewModel> CloudTab
        {
            get => cloudTab;
            set => SetValue(ref cloudTab, value);
        }

        public void ReloadData()
        {
            // TODO(issue 8)
        }

        public void StopCapturing()
        {
            // TODO(issue 8)
        }
    }
}
