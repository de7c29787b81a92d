using CalvoMex.UI.Windows;

namespace PellaRen.Common.ViewModels
{
    public partial class AdvancedSettingsViewModel
    {
        /// <summary>
        /// Opens the software administration (licence) window with this program's licence check,
        /// until it is closed.
        /// </summary>
        public void LaunchSAWindow()
        {
            new SoftwareAdminWindow(null, CreateProductChecker()).ShowDialog();
        }
    }
}
