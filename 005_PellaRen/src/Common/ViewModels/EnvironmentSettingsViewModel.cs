using CalvoMex.MVVM;

namespace PellaRen.Common.ViewModels
{
    /// <summary>
    /// The general (environment) settings page of the advanced settings window.
    /// </summary>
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
