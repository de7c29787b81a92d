using System.Linq;
using System.Windows;

namespace PellaRen.Common.ViewModels
{
    public partial class MainViewModel
    {
        /// <summary>
        /// The advanced settings window is the one App.OnStartup created with AdvancedSettingsViewModel
        /// as its DataContext; closing it shows the main window again and calls ChangeToPrevView.
        /// </summary>
        partial void ShowAdvancedSettingsWindow()
        {
            var advancedSettingsWindow = Application.Current.Windows.OfType<Window>()
                .First(w => w.DataContext == AdvancedSettingsViewModel);
            // Reloads the page shown, as its pairs may have changed meanwhile.
            AdvancedSettingsViewModel.ChangeView(AdvancedSettingsViewModel.Page);
            Application.Current.MainWindow.Hide();
            advancedSettingsWindow.Show();
        }
    }
}
