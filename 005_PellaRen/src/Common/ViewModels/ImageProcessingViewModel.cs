/*
 * Gives the image processing page its bindings by exposing the AppSettingsViewModel passed to the
 * constructor, whose setter goes through SetValue so bound views can follow a replaced instance.
 */
using CalvoMex.MVVM;

namespace PellaRen.Common.ViewModels
{
    /// <summary>
    /// The image processing page of the advanced settings window.
    /// </summary>
    public partial class ImageProcessingViewModel : BindableBase
    {
        private AppSettingsViewModel appSettingsViewModel;

        public ImageProcessingViewModel(AppSettingsViewModel appSettingsViewModel)
        {
            AppSettingsViewModel = appSettingsViewModel;
        }

        public AppSettingsViewModel AppSettingsViewModel
        {
            get => appSettingsViewModel;
            set => SetValue(ref appSettingsViewModel, value);
        }
    }
}
