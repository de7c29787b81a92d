/*
 * Holds the shared settings view model, which is given at construction and can be replaced with
 * change notification, alongside a list of camera pair previews for region-of-interest handling.
 */
using System.Collections.ObjectModel;
using CalvoMex.MVVM;

namespace PellaRen.Common.ViewModels
{
    /// <summary>
    /// Region-of-interest handling shared by a set of camera pair previews.
    /// </summary>
    public partial class AutoROIViewModel : BindableBase
    {
        private AppSettingsViewModel appSettingsViewModel;

        public AutoROIViewModel(AppSettingsViewModel appSettingsViewModel)
        {
            AppSettingsViewModel = appSettingsViewModel;
        }

        public AppSettingsViewModel AppSettingsViewModel
        {
            get => appSettingsViewModel;
            set => SetValue(ref appSettingsViewModel, value);
        }

        /// <summary>
        /// The list is created once and has no setter, so views bound to it follow additions and
        /// removals through the collection's own change events.
        /// </summary>
        public ObservableCollection<CameraPairPreviewViewModel> CameraPairPreviews { get; } = new ObservableCollection<CameraPairPreviewViewModel>();
    }
}
