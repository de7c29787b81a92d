/*
 * Both handlers reset paired state on the shared HardwareColumnViewModel when a list's selection
 * changes: they disable the secondary list, close its flyout and set that list's selected index to
 * -1.
 */
using PellaRen.Common.ViewModels;

namespace PellaRen.Views.HardwareSetup
{
    /// <summary>
    /// Interaction logic for HardwareColumnView.xaml
    /// </summary>
    public partial class HardwareColumnView
    {
        public HardwareColumnView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// DataContext is cast directly, so it must be a HardwareColumnViewModel or the handler
        /// throws; the camera handler below does the same with the CP members.
        /// </summary>
        private void TrackersListView_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            ((HardwareColumnViewModel)TrackersListView.DataContext).TGListViewEnabled = false;
            TrackerFlyout.IsOpen = false;
            ((HardwareColumnViewModel)TrackersListView.DataContext).TGListSelIndex = -1;
        }

        private void CamerasListView_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            ((HardwareColumnViewModel)CamerasListView.DataContext).CPListViewEnabled = false;
            NewCalibrationFlyout.IsOpen = false;
            ((HardwareColumnViewModel)CamerasListView.DataContext).CPListSelIndex = -1;
        }
    }
}
