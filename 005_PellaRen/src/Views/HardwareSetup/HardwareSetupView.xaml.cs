/*
 * Code-behind for the hardware setup screen, which holds no state of its own and reaches its data
 * through the MainViewModel in DataContext or through MainViewModel.Current. It adjusts the main
 * window height when the control is shown or hidden, and stores the user's choice of centre
 * tracker for the selected tracker group. It reloads tracker and hardware data whenever the first
 * tab is chosen. It keeps the tracker group grid and the cloud grid scrolled to new rows by moving
 * its collection-change handlers to each newly bound items source.
 */
using DevExpress.Xpf.Charts;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Printing;
using PellaRen.Common;
using PellaRen.Common.Models;
using PellaRen.Common.Utilities;
using PellaRen.Common.ViewModels;
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Media3D;

namespace PellaRen.Views.HardwareSetup
{
    /// <summary>
    /// Interaction logic for HardwareSetupView.xaml
    /// </summary>
    public partial class HardwareSetupView : UserControl
    {
        public HardwareSetupView()
        {
            InitializeComponent();
            // Hooked once here, for the life of the control, so the height change runs on every
            // show and hide.
            this.IsVisibleChanged += HardwareSetupView_IsVisibleChanged;
        }

        /// <summary>
        /// IsVisibleChanged fires on both showing and hiding; the control's own Visibility value
        /// gates the resize below, which grows the main window on showing and shrinks it back on
        /// hiding.
        /// </summary>
        private void HardwareSetupView_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.Visibility == Visibility.Visible)
            {
                // Application.Current is null outside a running WPF application.
                if (Application.Current != null)
                    Application.Current.MainWindow.Height = Application.Current.MainWindow.Height + ((bool)e.NewValue ? 1 : -1);
            }
        }

        private void ComboBox_DropDownOpened(object sender, EventArgs e)
        {
            // Turns off extended wheel scrolling on the cloud grid's view as soon as any wired
            // combo box opens its list.
            CloudControl.View.UseExtendedMouseScrolling = false;
        }

        private void SelectedCenterTracker_Changed(object sender, SelectionChangedEventArgs e)
        {
            // Showing a row's saved centre also selects; only the user's choice is stored.
            if (!((ComboBox)sender).IsKeyboardFocusWithin)
                return;
            // DataContext must be a MainViewModel here; the direct cast throws for any other type.
            CloudTrackerContainerViewModel container = ((MainViewModel)DataContext).CloudTrackerContainerViewModel;
            // Without a selected tracker group there is nothing to attach the centre to, so the
            // choice is dropped.
            if(container.CloudTab?.ContentVM?.SelectedTrackerGroup is null)
            {
                return;
            }
            // SelectedItem is null when the selection is cleared, and that is not stored as a
            // centre.
            var selectedCenterTracker = (TrackerViewModel)((ComboBox)sender).SelectedItem;
            if (selectedCenterTracker is null)
                return;
            // The centre is saved on whichever group is selected at this moment, not on the group
            // the combo box was first filled for.
            container.CloudTab.ContentVM.SetCenterTracker(container.CloudTab.ContentVM.SelectedTrackerGroup, selectedCenterTracker);
        }

        private void EngineColumnViewColumnSelected(object sender, CheckChangedEventArgs e)
        {
        }

        private void FrontLeftColumnViewColumnSelected(object sender, CheckChangedEventArgs e)
        {
        }

        private void FrontRightColumnViewColumnSelected(object sender, CheckChangedEventArgs e)
        {
        }

        private void RearLeftColumnViewColumnSelected(object sender, CheckChangedEventArgs e)
        {
        }

        private void RearRightColumnViewColumnSelected(object sender, CheckChangedEventArgs e)
        {
        }


        private void ResizeMaybe()
        {
        }

        private void DXTabControl_SelectionChanged(object sender, TabControlSelectionChangedEventArgs e)
        {
            // The as-casts make the handler do nothing for any other sender or DataContext type,
            // so neither view model is reloaded.
            MainViewModel mainViewModel = (sender as DXTabControl)?.DataContext as MainViewModel;
            if (mainViewModel != null)
            {
                // Index 0 is the first tab; both view models reload each time it is re-entered,
                // not only the first time.
                if (e.NewSelectedIndex == 0)
                {
                    mainViewModel.CloudTrackerContainerViewModel.ReloadData();
                    mainViewModel.HardwareSetupViewModel.ReloadData();
                }
            }
        }

        private void TrackerGroupGrid_ItemsSourceChanged(object sender, ItemsSourceChangedEventArgs e)
        {
            var oldValue = e.OldItemsSource as INotifyCollectionChanged;
            // Detaching from the old collection stops a replaced source from still scrolling this
            // grid.
            if (oldValue != null) oldValue.CollectionChanged -= TrackerGroupGrid_CollectionChanged;

            var newValue = e.NewItemsSource as INotifyCollectionChanged;
            if (newValue != null) newValue.CollectionChanged += TrackerGroupGrid_CollectionChanged;
        }

        private void TrackerGroupGrid_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // For an Add, NewStartingIndex is the position of the first new item, so appending to
            // a list of 3 rows gives 3 and row 3 is brought into view.
            if (e.Action == NotifyCollectionChangedAction.Add || e.Action == NotifyCollectionChangedAction.Reset)
            {
                TrackerGroupGrid.View.ScrollIntoView(e.NewStartingIndex);
            }
        }

        private void CloudControl_ItemsSourceChanged(object sender, ItemsSourceChangedEventArgs e)
        {
            var oldValue = e.OldItemsSource as INotifyCollectionChanged;
            if (oldValue != null) oldValue.CollectionChanged -= CloudControl_CollectionChanged;

            var newValue = e.NewItemsSource as INotifyCollectionChanged;
            if (newValue != null) newValue.CollectionChanged += CloudControl_CollectionChanged;
        }

        private void CloudControl_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add || e.Action == NotifyCollectionChangedAction.Reset)
            {
                // Same scrolling rule as the tracker group grid, applied to the cloud grid's view.
                CloudControl.View.ScrollIntoView(e.NewStartingIndex);
            }
        }

        

        private void EditTrackersButton_Click(object sender, RoutedEventArgs e)
        {
            // The outer view is switched to "Advanced" first, then that page's own view is
            // switched to "Trackers".
            MainViewModel.Current.ChangeViewCommand.Execute("Advanced");
            MainViewModel.Current.AdvancedSettingsViewModel.ChangeViewCommand.Execute("Trackers");
        }
    }
}
