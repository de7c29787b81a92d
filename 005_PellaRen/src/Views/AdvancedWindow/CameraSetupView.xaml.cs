/*
 * Code-behind for the camera setup panel, which holds two DevExpress grids: one of cameras and one
 * of camera pairs. Cell edits in either grid are checked by the CameraSetupViewModel read from the
 * grid's DataContext, and a changed camera cell asks that view model to recompute lens factors.
 * Each grid also watches its current items collection so that rows added later are scrolled into
 * view, and that watch moves to the new collection whenever ItemsSource is replaced.
 */
using System;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Grid;
using PellaRen.Common;
using PellaRen.Common.Models;
using PellaRen.Common.ViewModels;

namespace PellaRen.Views.AdvancedWindow
{
    /// <summary>
    /// Interaction logic for CameraSetupView.xaml
    /// </summary>
    public partial class CameraSetupView : UserControl
    {
        public CameraSetupView()
        {
            InitializeComponent();
        }

       #region ContableViewEvent
       private void CameraNameColumn_OnValidate(object sender, GridCellValidationEventArgs e)
       {
           // The view model returns an error message for a bad name, or null when the name is
           // acceptable; an empty cell passes null as the name because of the null-conditional
           // ToString.
           e.ErrorContent = ((CameraSetupViewModel) CameraGrid.DataContext).ValidateCameraName((GrabberCamera) e.Cell.Row, e.Value?.ToString());
           // Any returned message rejects the edit, so a non-null message makes IsValid false and
           // shows that message on the cell.
           e.IsValid = e.ErrorContent == null;
       }

       private void CameraPairColumn_OnValidate(object sender, GridCellValidationEventArgs e)
       {
           e.ErrorContent = ((CameraSetupViewModel) CameraPairGrid.DataContext).ValidateCameraPairName((CameraPair) e.Cell.Row, e.Value?.ToString());
           e.IsValid = e.ErrorContent == null;
       }

        /// <summary>
        ///  Update camera Lense factor after changes lense factor view
        /// </summary>
        private void CameraTableView_OnCellValueChanged(object sender, CellValueChangedEventArgs e)
        {
           // The type test guards the cast, so nothing is recomputed while the grid's DataContext
           // is unset or of another type.
           if (CameraGrid.DataContext is CameraSetupViewModel)
           {
               ((CameraSetupViewModel) CameraGrid.DataContext).UpdateCameraLensFactor();
           }
        }
        #endregion ContableViewEvent


       private void ComboBoxEditSettings_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
       {
       }

        private void CameraGrid_ItemsSourceChanged(object sender, ItemsSourceChangedEventArgs e)
        {
            // Detaching from the outgoing collection stops it from scrolling this grid after it
            // has been replaced; the as casts skip sources that raise no change events, including
            // null.
            var oldCollection = e.OldItemsSource as INotifyCollectionChanged;
            if (oldCollection != null)
                oldCollection.CollectionChanged -= CameraGrid_CollectionChanged;
            var newCollection = e.NewItemsSource as INotifyCollectionChanged;
            if (newCollection != null)
                newCollection.CollectionChanged += CameraGrid_CollectionChanged;
        }

        private void CameraGrid_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // After an insert, NewStartingIndex is the index of the first added item, so the view
            // scrolls to the new row.
            if (e.Action == NotifyCollectionChangedAction.Add || e.Action == NotifyCollectionChangedAction.Reset)
                CameraGrid.View.ScrollIntoView(e.NewStartingIndex);
        }

        private void CameraPairGrid_ItemsSourceChanged(object sender, ItemsSourceChangedEventArgs e)
        {
            var oldCollection = e.OldItemsSource as INotifyCollectionChanged;
            if (oldCollection != null)
                oldCollection.CollectionChanged -= CameraPairGrid_CollectionChanged;
            var newCollection = e.NewItemsSource as INotifyCollectionChanged;
            if (newCollection != null)
                newCollection.CollectionChanged += CameraPairGrid_CollectionChanged;
        }

        private void CameraPairGrid_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add || e.Action == NotifyCollectionChangedAction.Reset)
                CameraPairGrid.View.ScrollIntoView(e.NewStartingIndex);
        }
    }
}
