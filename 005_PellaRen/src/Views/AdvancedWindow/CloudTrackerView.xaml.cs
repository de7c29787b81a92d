/*
 * Code-behind for a cloud-tracker view. It starts or stops preview capture as tabs change, jumps
 * to the preview tab from a button, stores a center tracker the user picks for the selected group,
 * and turns off extended mouse scrolling on the cloud grid when a combo box opens. Its handlers
 * reach the CloudTrackerContainerViewModel through an AdvancedSettingsViewModel DataContext.
 */
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Core;
using PellaRen.Common.ViewModels;
using System;
using System.Windows;
using System.Windows.Controls;

namespace PellaRen.Views.AdvancedWindow
{
    /// <summary>
    /// Interaction logic for CloudTrackerView.xaml
    /// </summary>
    public partial class CloudTrackerView : UserControl
    {
        public CloudTrackerView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The cloud groups are read again when their tab (index 0) shows; the preview runs only
        /// while its tab (index 1) shows.
        /// </summary>
        private void MainTabControl_SelectionChanged(object sender, TabControlSelectionChangedEventArgs e)
        {
            // Tab changes that happen before a suitable DataContext is set are ignored.
            if (!(DataContext is AdvancedSettingsViewModel viewModel))
                return;
            if (e.NewSelectedIndex == 1)
                viewModel.CloudTrackerContainerViewModel.StartPreview();
            else
            {
                // Any tab other than 1 stops capture first and then reloads data.
                viewModel.CloudTrackerContainerViewModel.StopCapturing();
                viewModel.CloudTrackerContainerViewModel.ReloadData();
            }
        }

        private void VerifyCalibrationButton_Click(object sender, RoutedEventArgs e)
        {
            CameraPairView.Focus();
            // Setting index 1 raises the tab-selection handler, which starts the preview.
            MainTabControl.SelectedIndex = 1;
        }

        private void SelectedCenterTracker_Changed(object sender, SelectionChangedEventArgs e)
        {
            // Showing a row's saved centre also selects; only the user's choice is stored.
            if (!((ComboBox)sender).IsKeyboardFocusWithin)
                return;
            AdvancedSettingsViewModel viewModel = (AdvancedSettingsViewModel)DataContext;
            CloudTrackerContainerViewModel cloudViewModel = viewModel.CloudTrackerContainerViewModel;
            // With no group selected or no tracker chosen, nothing is stored.
            if (cloudViewModel.CloudTab?.ContentVM?.SelectedTrackerGroup is not { } selectedGroup)
            {
                return;
            }
            if ((TrackerViewModel)((ComboBox)sender).SelectedItem is not { } changedTracker)
            {
                return;
            }
            cloudViewModel.CloudTab.ContentVM.SetCenterTracker(selectedGroup, changedTracker);
        }

        private void ComboBox_DropDownOpened(object sender, EventArgs e)
        {
            // Nothing in this view sets it back to true once the drop-down closes.
            this.CloudControl.View.UseExtendedMouseScrolling = false;
        }
    }
}
