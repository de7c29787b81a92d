/*
 * Code-behind for a wheel alignment dialog that plots each new measurement from its view model on
 * charts. The constructor listens for CurrentResult changes, and each non-null result is drawn as
 * a position point and two rotation points, each with a line back to the origin. The series are
 * then coloured green or red against tolerances read from the application settings. When the
 * window closes without the view model being accepted, its cancel-results command runs if it can
 * execute.
 */
using System.Diagnostics;
using System.Windows;
using System.Windows.Media;
using CalvoMex.MVVM;
using DevExpress.Xpf.Core;
using PellaRen.Common.ViewModels;
using PellaRen.Common.ViewModels.WheelSetup;
using System;
using System.Windows.Controls;
using System.ComponentModel;
using DevExpress.Xpf.Charts;
using DevExpress.Xpf.Editors;

namespace PellaRen.Views.TargetConfig {
   public partial class WheelAlignmentDialog {
      /// <summary>
      /// Callers must pass a WheelAlignmentDialogViewModel, because the handler casts vm to that
      /// type whenever a CurrentResult change is raised.
      /// </summary>
      public WheelAlignmentDialog(BindableBase vm): base() {
         InitializeComponent();
         DataContext = vm;
         vm.PropertyChanged += (s, e) => {
            // A null CurrentResult fails the pattern match, so the charts keep showing the last
            // drawn result.
            if (e.PropertyName == nameof(WheelAlignmentDialogViewModel.CurrentResult) && ((WheelAlignmentDialogViewModel)vm).CurrentResult is WheelAlignmentResult r)
               ShowResult(r);
         };
      }

      /// <summary>
      /// Draws a measurement: its points, the way back to the origin, and the tolerance colours.
      /// </summary>
      private void ShowResult(WheelAlignmentResult r) {
         PositionSeries.Points.Clear();
         PositionSeries.Points.Add(new DevExpress.Xpf.Charts.SeriesPoint(r.X, r.Z));
         RzPoint.Points.Clear();
         // Rz is plotted on the horizontal axis and Rx on the vertical one, with the other
         // coordinate fixed at zero.
         RzPoint.Points.Add(new DevExpress.Xpf.Charts.SeriesPoint(r.Rz, 0));
         RxPoint.Points.Clear();
         RxPoint.Points.Add(new DevExpress.Xpf.Charts.SeriesPoint(0, r.Rx));
         DrawTolDirectionArrow(r.X, r.Z, r.Rx, r.Rz);
         FindPointColor(r.X, r.Z, r.Rz, r.Rx);
      }

      /// <summary>
      /// Each line series is cleared and then given exactly two points, the measured value and the
      /// origin, so only the latest segment is shown.
      /// </summary>
      private void DrawTolDirectionArrow(double startPosX, double startPosY, double startRx, double startRz) {
         PosTolDirLine.Points.Clear();
         PosTolDirLine.Points.Add(new DevExpress.Xpf.Charts.SeriesPoint(startPosX, startPosY));
         PosTolDirLine.Points.Add(new DevExpress.Xpf.Charts.SeriesPoint(0, 0));
         RzTolDirLine.Points.Clear();
         RzTolDirLine.Points.Add(new DevExpress.Xpf.Charts.SeriesPoint(startRz, 0));
         RzTolDirLine.Points.Add(new DevExpress.Xpf.Charts.SeriesPoint(0, 0));
         RxTolDirLine.Points.Clear();
         RxTolDirLine.Points.Add(new DevExpress.Xpf.Charts.SeriesPoint(0, startRx));
         RxTolDirLine.Points.Add(new DevExpress.Xpf.Charts.SeriesPoint(0, 0));
      }

      private void GetBoxValues() {
      }

      private void FindPointColor(double X, double Z, double Rz, double Rx) {
         // Position passes when its straight-line distance from the origin is within OriginTol;
         // for X=3 and Z=4 the distance is 5, which is green if OriginTol is 5 or more.
         if (System.Math.Sqrt(X * X + Z * Z) <= MainViewModel.Current.App.OriginTol) 
            PositionSeries.Brush = new SolidColorBrush(Color.FromRgb(0, 255, 0));
         else PositionSeries.Brush = new SolidColorBrush(Color.FromRgb(255, 0, 0));

         // Both Rx limit series turn red when Rx lies outside the closed range from -ImbalanceTol
         // to +ImbalanceTol; a value exactly at a limit stays green.
         if (Rx > MainViewModel.Current.App.ImbalanceTol || Rx < -MainViewModel.Current.App.ImbalanceTol) {
            RxMax.Brush = new SolidColorBrush(Color.FromRgb(255, 0, 0));
            RxMin.Brush = new SolidColorBrush(Color.FromRgb(255, 0, 0));
         }
         else {
            RxMax.Brush = new SolidColorBrush(Color.FromRgb(0, 255, 0));
            RxMin.Brush = new SolidColorBrush(Color.FromRgb(0, 255, 0));
         }
         // Rz is checked against the same ImbalanceTol as Rx.
         if (Rz > MainViewModel.Current.App.ImbalanceTol || Rz < -MainViewModel.Current.App.ImbalanceTol) {
            RzMax.Brush = new SolidColorBrush(Color.FromRgb(255, 0, 0));
            RzMin.Brush = new SolidColorBrush(Color.FromRgb(255, 0, 0));
         }
         else {
            RzMax.Brush = new SolidColorBrush(Color.FromRgb(0, 255, 0));
            RzMin.Brush = new SolidColorBrush(Color.FromRgb(0, 255, 0));
         }
      }

      private void DXWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
         // With no dialog view model on the grid, the debugger is broken into and the window
         // closes without cancelling any results.
         if (!(WheelGrid.DataContext is WheelAlignmentDialogViewModel vm)) {
            Debugger.Break();
            return;
         }

         // if not accepted, reject any existing results
         if (!vm.Accepted) {
            // The close itself is never cancelled here; the CanExecute check keeps the command
            // from running when there is nothing it can cancel.
            if (vm.CancelResultsCommand.CanExecute(null)) vm.CancelResultsCommand.Execute(null);
         }
      }
   }
}
