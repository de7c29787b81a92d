/*
 * Keeps the location tab view models' IsVisible flags in step with the selected tab, and checks
 * renames made in the tracked-objects grid. A new name that equals an existing one is rejected
 * with a message box shown over a blurred window, and the cell goes back to its old value. Any
 * other value is passed with the old name to RenameTrackedObjects.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;

using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;

using PellaRen.Common.Models;
using PellaRen.Common.Utilities;
using PellaRen.Common.ViewModels;
using PellaRen.Common.ViewModels.IdentifyView;

namespace PellaRen.Views.Identify
{
    public partial class IdentifyView : UserControl
    {

        public IdentifyView()
        {
            InitializeComponent();
        }


        private void locationTabControl_SelectionChanged(object sender, TabControlSelectionChangedEventArgs e)
        {
            // The old page is hidden before the new page is shown; pages of other types are
            // ignored.
            if (e.OldSelectedItem is TabPageViewModel<IdentifyOnLocationViewModel> oldIdentifyOnLocation)
            {
                oldIdentifyOnLocation.IsVisible = false;
            }
            if (e.NewSelectedItem is TabPageViewModel<IdentifyOnLocationViewModel> newIdentifyOnLocation)
            {
                newIdentifyOnLocation.IsVisible = true;
            }
        }

        private void OnTrackedObjectRename(object sender, CellValueChangedEventArgs e)
        {
            foreach (var trackedObjectName in (TrackedObjectsGrid.DataContext as CommonTrackedObjectsViewModel).CommonTrackedObjects.TrackedObjectsNames)
            {
                // A null value is compared as an empty string; the first match shows the message,
                // restores the old name and returns before the rename.
                if (trackedObjectName == (e.Value?.ToString() ?? ""))
                {
                    Common.Utilities.WindowsBlurringEffects.Blur();
                    DXMessageBox.Show("This Name is already used. Please choose a different name.", "Not Allowed");
                    Common.Utilities.WindowsBlurringEffects.UnBlur();
                    (TrackedObjectsGrid.DataContext as CommonTrackedObjectsViewModel).SelectedTrackedObject.Name = e.OldValue?.ToString();
                    return;
                }
            }
            (TrackedObjectsGrid.DataContext as CommonTrackedObjectsViewModel).RenameTrackedObjects(e.Value?.ToString() ?? "", e.OldValue?.ToString() ?? "");
        }
    }
}
