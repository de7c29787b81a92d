using CalvoMex.MVVM;

namespace PellaRen.Common.ViewModels
{
    /// <summary>
    /// The general (environment) settings page of the advanced settings window.
    /// </summary>
    // TODO(issue 8): no other member is used yet.
    public partial class EnvironmentSettingsViewModel : BindableBase
    {
        private Models.App app;

        public EnvironmentSettingsViewModel(Models.App app)
        {
            App = app;
        }

        public Models.App App
        {
            get => app;
            set => SetValue(ref app, value);
        }
    }
}
