using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Printing;
using PellaRen.Common.ViewModels;
using Point = System.Windows.Point;

namespace PellaRen.Views.Measurement
{
    /// <summary>
    /// Interaction logic for DriveView.xaml
    /// </summary>
    public partial class DriveView : UserControl
    {
        public DriveView()
        {
            InitializeComponent();
        }

        private void TextBoxOnClick(object sender, EventArgs eventArgs)
        {
            // Clicks from anything other than a TextEdit are ignored.
            if (!(sender is DevExpress.Xpf.Editors.TextEdit textBox)) return;
            // Selecting the whole text lets the next keystroke replace the value instead of
            // appending to it.
            textBox.SelectAll();
            textBox.Focus();
        }

        private void ResizeStackPanel()
        {
        }

        private void OnProcedureClick(object sender, RoutedEventArgs e)
        {
            // Hard-coded tab position, so it must match the tab order declared in the XAML.
            MainViewModel.Current.DriveViewContainerViewModel.SelectedTabIndex = 3;
        }

        private void GridColumn_OnValidate(object sender, GridCellValidationEventArgs e)
        {
            // A null cell value is rolled back in the active editor rather than stored.
            if (e.Value is null) ((TableView)e.Column.View).ActiveEditor.Undo();
        }

        private void OnProcedureRename(object sender, CellValueChangedEventArgs e)
        {
        }

        private void OnMeasurementRename(object sender, CellValueChangedEventArgs e)
        {
            var vm = (DriveViewContainerViewModel) DriveGrid.DataContext;
            // The new name is passed first and the old name second; a null value is sent as an
            // empty string.
            vm.ProcedureSetupViewModel.RenameMeasurement_VM(e.Value?.ToString() ?? "", e.OldValue?.ToString() ?? "");
        }


        private void MoveMeasurement_Button_Click(object sender, RoutedEventArgs e)
        {
            if (sender is Button button)
            {
                var vm = (DriveViewContainerViewModel) DriveGrid.DataContext;
                // When the button Tag does not parse, the debugger breaks if one is attached, and
                // t keeps the enum's default value.
                if (!Enum.TryParse(button.Tag as string, out ProcedureViewModel.MoveMeasurementDirection t))
                {
                    System.Diagnostics.Debugger.Break();
                }

                vm.ProcedureSetupViewModel.MoveMeasurement_VM(t);
            }
        }

        /// <summary>
        /// Scroll the latest item into view;
        /// located here because it was a royal PITA to find the DataContext for a Window
        /// on a save (e.g. in the viewModel)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void proceduresGrid_ItemsSourceChanged(object sender, ItemsSourceChangedEventArgs e)
        {
            // Detach from the previous collection before attaching to the new one, so a replaced
            // source stops scrolling this grid.
            if (e.OldItemsSource is INotifyCollectionChanged oNfyDataSource)
            {
                oNfyDataSource.CollectionChanged -= proceduresGrid_CollectionChanged;
            }

            if (e.NewItemsSource is INotifyCollectionChanged nfyDataSource)
            {
                nfyDataSource.CollectionChanged += proceduresGrid_CollectionChanged;
            }
        }

        /// <summary>
        /// Scroll the latest item into view;
        /// located here because it was a royal PITA to find the DataContext for a Window
        /// on a save (e.g. in the viewModel)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void proceduresGrid_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action is NotifyCollectionChangedAction.Add ||
                e.Action is NotifyCollectionChangedAction.Reset)
            {
                // For Add this is the index of the first new item; for Reset it is -1.
                proceduresGrid.View.ScrollIntoView(e.NewStartingIndex);
            }
        }

        private void MeasurementGrid_ItemsSourceChanged(object sender, ItemsSourceChangedEventArgs e)
        {
            if (e.OldItemsSource is INotifyCollectionChanged oNfyDataSource)
            {
                oNfyDataSource.CollectionChanged -= MeasurementGrid_CollectionChanged;
            }

            if (e.NewItemsSource is INotifyCollectionChanged nfyDataSource)
            {
                nfyDataSource.CollectionChanged += MeasurementGrid_CollectionChanged;
            }
        }

        /// <summary>
        /// Scroll the latest item into view;
        /// located here because it was a royal PITA to find the DataContext for a Window
        /// on a save (e.g. in the viewModel)
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MeasurementGrid_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action is NotifyCollectionChangedAction.Add ||
                e.Action is NotifyCollectionChangedAction.Reset)
            {
                MeasurementGrid.View.ScrollIntoView(e.NewStartingIndex);
            }
        }

        private void MeasurementTabControl_SelectionChanged(object sender, TabControlSelectionChangedEventArgs e)
        {
            // Data reloads every time this tab is shown, not only the first time.
            if (e.NewSelectedIndex == 3)
            {
                var vm = (DriveViewContainerViewModel) ((DXTabControl) sender).DataContext;
                // vm is null while the tab control has no DataContext.
                vm?.ReloadData();
            }
        }
        
    }
}
