/*
 * Code-behind for a results view: it sets a large font, reloads the result view model's data when
 * the second tab is selected, and keeps the overview grid scrolled to newly added rows. Scrolling
 * works by moving the collection-change subscription from the grid's old items source to its new
 * one each time the source is replaced.
 */
using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Charts;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Printing;

namespace PellaRen.Views.Results {
   public partial class ResultsView {

      public ResultsView() {
         InitializeComponent();
         FontSize = 26;
      }

      private void ResizeMaybe() {
         var hRatio = SystemParameters.PrimaryScreenHeight / MinHeight;
         if (hRatio <= 1 || !(SystemParameters.PrimaryScreenHeight >= 900)) return;
      }

      private void MainTabControl_SelectionChanged(object sender, TabControlSelectionChangedEventArgs e) {
         // Index 1 is the second tab; selecting any other tab leaves the loaded data as it is.
         if (e.NewSelectedIndex == 1) {
            var resultVM = (PellaRen.Common.ViewModels.ResultViewModel)(sender as DXTabControl).DataContext;
            if (null == resultVM) return;
            resultVM.ReloadData();
         }
      }

      private void ResultsOverviewGrid_ItemsSourceChanged(object sender, ItemsSourceChangedEventArgs e) {
         // Unsubscribing the old source first stops a replaced collection from still scrolling
         // this grid when it changes.
         if (e.OldItemsSource is INotifyCollectionChanged oldSource) {
            oldSource.CollectionChanged -= ResultOverviewGrid_CollectionChanged;
         }

         if (e.NewItemsSource is INotifyCollectionChanged newSource) {
            newSource.CollectionChanged += ResultOverviewGrid_CollectionChanged;
         }
      }

      private void ResultOverviewGrid_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
         if (e.Action == NotifyCollectionChangedAction.Add || e.Action == NotifyCollectionChangedAction.Reset) {
            ResultsOverviewGrid.View.ScrollIntoView(e.NewStartingIndex);
         }
      }
   }
}
