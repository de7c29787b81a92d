/*
 * Code-behind for image-processing settings. Scale settings load when the group box receives an
 * AppSettingsViewModel and are saved when focus leaves it. Clicking a text editor selects its
 * contents, and a button switches the app theme and saves the choice.
 */
using DevExpress.Xpf.Core;
using PellaRen.Common.ViewModels;
using PellaRen.Properties;
using System;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Editors;

namespace PellaRen.Views.AdvancedWindow
{
    /// <summary>
    /// Interaction logic for ImageProcessingSettingsView.xaml
    /// </summary>
    public partial class ImageProcessingSettings : UserControl
    {
        public ImageProcessingSettings()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Selecting all before focusing lets typing replace the old value instead of adding to it.
        /// </summary>
        private void TextBoxOnClick(object sender, EventArgs eventArgs)
        {
            var editor = (TextEdit)sender;
            if (editor == null)
                return;
            editor.SelectAll();
            editor.Focus();
        }

        /// <summary>
        /// LostFocus bubbles up from the child editors, so leaving any field inside the group box
        /// saves the scale settings.
        /// </summary>
        private void ImageProcessing_LostFocus(object sender, RoutedEventArgs e)
        {
            var gb = sender as GroupBox;
            if (gb?.DataContext is AppSettingsViewModel appSettings)
            {
                appSettings.SaveScaleSettings();
            }
        }

        private void ImageProcessing_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var gb = sender as GroupBox;
            if (gb?.DataContext is AppSettingsViewModel appSettings)
            {
                appSettings.LoadScaleSettings();
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // The theme is both stored in user settings and applied to the running application.
            Settings.Default.UserSelectedTheme = "EZMDark2";
            Settings.Default.Save();
            ApplicationThemeHelper.ApplicationThemeName = Settings.Default.UserSelectedTheme;
            ApplicationThemeHelper.SaveApplicationThemeName();
            ApplicationThemeHelper.UpdateApplicationThemeName();
        }
    }
}
