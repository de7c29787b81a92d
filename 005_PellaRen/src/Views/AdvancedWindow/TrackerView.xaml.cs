/*
 * Code-behind for the tracker panel. It turns key presses into trigger requests and lets Escape
 * cancel a sphere measurement. Several buttons send focus to the camera view and open the second
 * tab. It checks dot-count edits in the tracker grid and scrolls the grid when rows are added. It
 * reaches view models through the DataContext of its named elements and through
 * MainViewModel.Current.
 */
using System;
using System.Collections.Specialized;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Grid;
using PellaRen.Common;
using PellaRen.Common.ViewModels;

namespace PellaRen.Views.AdvancedWindow
{
    /// <summary>
    /// Interaction logic for TrackerView.xaml
    /// </summary>
    public partial class TrackerView : UserControl
    {
        public TrackerView()
        {
            InitializeComponent();
            // Both handlers run on every KeyUp that reaches this control, in the order they are
            // added here.
            KeyUp += simulateHardwareInterface;
            KeyUp += TrackerView_CancelMeasureSphereOperation;
            Focusable = true;
            // This must come after InitializeComponent, because the named element is only assigned
            // there.
            CameraPairView.Focusable = true;
        }

        private void simulateHardwareInterface(object sender, KeyEventArgs e)
        {
            // Return, Space and Prior (Page Up) always set the trigger. Next (Page Down) sets it
            // only while the preview view model reports IsPerfOperation.
            if (e.Key == Key.Return || e.Key == Key.Space || e.Key == Key.Prior || (e.Key == Key.Next && MainViewModel.Current.AdvancedSettingsViewModel.TrackerViewPreviewViewModel.IsPerfOperation))
            {
                // The flag is only ever set here, never cleared.
                HardwareInterface.IsTriggerPressed = true;
            }
        }

        private void TrackerView_CancelMeasureSphereOperation(object sender, KeyEventArgs e)
        {
            if (e.Key != Key.Escape)
                return;
            // If the progress panel is bound to anything other than a TrackerViewPreviewViewModel,
            // Escape does nothing.
            if (!(MainProgressPanel.DataContext is TrackerViewPreviewViewModel dataContext))
                return;
            if (dataContext.IsMeasuringSphere && dataContext.CancelSphereMeasurementCommand.CanExecute(null))
            {
                dataContext.CancelSphereMeasurementCommand.Execute(null);
            }
        }

        private void tabControl1_Selecting(object sender, DevExpress.Xpf.Core.TabControlSelectionChangedEventArgs e)
        {
            Focus();
        }

        private void SphereFitButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            CameraPairView.Focus();
            // Tab index 1 is the zero-based second tab. The two handlers below do the same thing.
            MainTabControl.SelectedIndex = 1;
        }

        private void SnapCalibrationButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            CameraPairView.Focus();
            MainTabControl.SelectedIndex = 1;
        }

        private void VerifyCalibrationButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            CameraPairView.Focus();
            MainTabControl.SelectedIndex = 1;
        }

        private void TrackerTableView_CellValueChanged(object sender, DevExpress.Xpf.Grid.CellValueChangedEventArgs e)
        {
            // The type check keeps this a no-op when the tab control has no preview view model
            // bound.
            if (MainTabControl.DataContext is TrackerViewPreviewViewModel)
                ((TrackerViewPreviewViewModel)MainTabControl.DataContext).OnSelTrackerPropChanged(this, EventArgs.Empty);
        }

        private void GenDebSphereBtn_Click(object sender, System.Windows.RoutedEventArgs e)
        {
        }

        private void NewCalibrationFlyout_Closed(object sender, System.EventArgs e)
        {
            CameraPairView.Focus();
        }

        private void DotCount_Validate(object sender, DevExpress.Xpf.Grid.GridCellValidationEventArgs e)
        {
            int s;
            // Text that is not an integer, or an emptied cell, is rejected before the size check.
            if (!int.TryParse(e.Value?.ToString(), out s))
            {
                e.IsValid = false;
                e.ErrorContent = "Input string was not in a correct format.";
            }
            else
            {
                TrackerViewModel TVM = (TrackerViewModel)e.Cell.Row;
                // For example, with NominalWidth 4 and NominalHeight 3, a value of 13 is rejected
                // and 12 is accepted. Zero and negative numbers pass this check.
                if (s > TVM.NominalHeight * TVM.NominalWidth)
                {
                    e.IsValid = false;
                    e.ErrorContent = "Cannot be larger than Width * Height!";
                }
                else
                {
                    e.IsValid = true;
                }

                // This runs after any parsable value, whether or not it passed the size check.
                TrackerTableView.UpdateRow();
            }
        }

        private void TrackerGrid_ItemsSourceChanged(object sender, ItemsSourceChangedEventArgs e)
        {
            if (e.OldItemsSource is INotifyCollectionChanged oldValue)
            {
                // Unhooking the old collection stops its changes from scrolling a grid that no
                // longer shows it.
                oldValue.CollectionChanged -= TrackerGrid_CollectionChanged;
            }
            if (e.NewItemsSource is INotifyCollectionChanged newValue)
            {
                newValue.CollectionChanged += TrackerGrid_CollectionChanged;
            }
        }

        private void TrackerGrid_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add || e.Action == NotifyCollectionChangedAction.Reset)
            {
                // This scrolls to the index where the change begins.
                TrackerGrid.View.ScrollIntoView(e.NewStartingIndex);
            }
        }
    }
}
