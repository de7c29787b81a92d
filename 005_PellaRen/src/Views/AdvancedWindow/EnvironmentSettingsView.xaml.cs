/*
 * Switches the application to one fixed theme on a button click by storing it in user settings and
 * handing it to the DevExpress theme helper.
 */
using DevExpress.Xpf.Core;
using PellaRen.Properties;
using System.Windows;
using System.Windows.Controls;

namespace PellaRen.Views.AdvancedWindow
{
    /// <summary>
    /// Interaction logic for EnvironmentSettingsView.xaml
    /// </summary>
    public partial class EnvironmentSettings : UserControl
    {
        public EnvironmentSettings()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Settings.Default.UserSelectedTheme = "EZMDark2";
            Settings.Default.Save();
            ApplicationThemeHelper.ApplicationThemeName = Settings.Default.UserSelectedTheme;
            ApplicationThemeHelper.SaveApplicationThemeName();
            // The name is set and saved first, and then applied to the windows that are already
            // open.
            ApplicationThemeHelper.UpdateApplicationThemeName();
        }
    }
}
