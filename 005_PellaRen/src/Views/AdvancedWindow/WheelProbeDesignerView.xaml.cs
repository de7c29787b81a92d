/*
 * Code-behind for the wheel probe designer, which listens for key releases on the whole control.
 * Return or Space raise the shared hardware trigger flag, but only while the global wheel setup
 * view model reports IsPerfOperation. Escape cancels a running wheel calibration through the view
 * model bound to MainProgressPanel. Button clicks, tab changes and the closing flyout move
 * keyboard focus back into the control so these keys keep arriving, and the tracker group grid
 * scrolls to rows added to its current collection.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using PellaRen.Common;
using PellaRen.Common.ViewModels;
using PellaRen.Common.ViewModels.WheelSetup;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace PellaRen.Views.AdvancedWindow
{
    /// <summary>
    /// Interaction logic for WheelProbeDesignerView.xaml
    /// </summary>
    public partial class WheelProbeDesignerView : UserControl
    {
        public WheelProbeDesignerView()
        {
            InitializeComponent();
            KeyUp += new KeyEventHandler(simulateHardwareInterface);
            KeyUp += new KeyEventHandler(WheelProbeDesignerView_CancelWheelCalibration);
            // Both the control and the camera pair view must accept focus, otherwise the Focus
            // calls below have no effect and no KeyUp reaches these handlers.
            Focusable = true;
            CameraPairView.Focusable = true;
        }

        private void simulateHardwareInterface(object sender, KeyEventArgs e)
        {
            if ((e.Key == Key.Return || e.Key == Key.Space) && MainViewModel.Current.AdvancedSettingsViewModel.WheelTGSetupContainerViewModel.IsPerfOperation)
            {
                HardwareInterface.IsTriggerPressed = true;
            }
        }

        private void WheelProbeDesignerView_CancelWheelCalibration(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                // The cancel command comes from MainProgressPanel's DataContext rather than this
                // control's, and the handler returns when that is not a
                // WheelTGSetupContainerViewModel.
                var viewModel = MainProgressPanel.DataContext as WheelTGSetupContainerViewModel;
                if (viewModel == null)
                    return;
                if (viewModel.IsCalibratingWheel && viewModel.CancelWheelCalibrationCommand.CanExecute(null))
                    viewModel.CancelWheelCalibrationCommand.Execute(null);
            }
        }

        private void SnapAndCalibrateButton_Click(object sender, RoutedEventArgs e)
        {
            CameraPairView.Focus();
            // Both the snap and verify buttons switch MainTabControl to its second tab (index 1)
            // after moving focus to the camera pair view.
            MainTabControl.SelectedIndex = 1;
        }
        
        private void VerifyCalibrationButton_Click(object sender, RoutedEventArgs e)
        {
            CameraPairView.Focus();
            MainTabControl.SelectedIndex = 1;
        }

        private void DebugBtn_Click(object sender, RoutedEventArgs e)
        {
        }

        private void MainTabControl_SelectionChanged(object sender, TabControlSelectionChangedEventArgs e)
        {
            // Takes focus back after a tab switch so key releases again reach the handlers on this
            // control.
            this.Focus();
        }

        private void NewWheelFlyout_Closed(object sender, System.EventArgs e)
        {
            CameraPairView.Focus();
        }

        private void TrackerGroupGrid_ItemsSourceChanged(object sender, ItemsSourceChangedEventArgs e)
        {
            // Moves the change subscription from the replaced collection to the new one, so only
            // the current source scrolls the grid.
            var oldCollection = e.OldItemsSource as INotifyCollectionChanged;
            if (oldCollection != null)
                oldCollection.CollectionChanged -= TrackerGroupGrid_CollectionChanged;
            var newCollection = e.NewItemsSource as INotifyCollectionChanged;
            if (newCollection != null)
                newCollection.CollectionChanged += TrackerGroupGrid_CollectionChanged;
        }

        private void TrackerGroupGrid_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add || e.Action == NotifyCollectionChangedAction.Reset)
                TrackerGroupGrid.View.ScrollIntoView(e.NewStartingIndex);
        }
    }
}
