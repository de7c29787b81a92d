using CalvoMex.MVVM;

namespace PellaRen.Common.ViewModels
{
    /// <summary>
    /// The program's settings shared by the camera screens: image scale and image processing.
    /// </summary>
    public partial class AppSettingsViewModel : BindableBase
    {
        private Models.App app;

        public AppSettingsViewModel(Models.App app)
        {
            App = app;
        }

        public Models.App App
        {
            get => app;
            set => SetValue(ref app, value);
        }

        public void LoadScaleSettings()
        {
            // TODO(issue 8)
        }

        public void SaveScaleSettings()
        {
            // TODO(issue 8)
        }

        /// <summary>
        /// Puts the image settings back to their defaults before a calibration or verification.
        /// </summary>
        public void SetDefaultImageSettings()
        {
            // TODO(issue 8)
        }
    }
}
