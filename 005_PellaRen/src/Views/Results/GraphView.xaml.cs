/*
 * Draws the results held by a GraphViewModel as chart series and redraws them when the results
 * change. The constructor connects the view model's Results collection and Results property
 * changes to IndexChanged. IndexChanged clears the chart and adds one point or line series for
 * each key in GraphData, naming it from ResultIdToNameDict. It builds each series' crosshair label
 * from the selected axis types, then resets both axes to their automatic range. A preview
 * mouse-wheel handler stops the wheel from reaching a combo box whose drop-down is closed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Charts;
using PellaRen.Common;
using PellaRen.Common.Models;
using PellaRen.Common.Utilities;
using PellaRen.Common.ViewModels;
using System.Windows.Input;
using GalaSoft.MvvmLight.Messaging;
using Action = System.Action;

namespace PellaRen.Views.Results
{
    /// <summary>
    /// Interaction logic for GraphView.xaml
    /// </summary>
    public partial class GraphView : UserControl
    {
        public GraphView()
        {
            InitializeComponent();
            // The graph is redrawn when a reload replaces the results and when a recording adds one.
            DataContextChanged += (s, e) =>
            {
                // Any other DataContext, null included, returns without hooking anything; the
                // handler stays attached, so a GraphViewModel set later is still picked up.
                if (e.NewValue is not GraphViewModel vm)
                    return;
                // This subscribes to whichever collection Results holds when it is called, so it
                // is called again after Results is replaced to cover the new collection.
                void WatchResults() => vm.Results.CollectionChanged += (_, _) => IndexChanged(null, null);
                WatchResults();
                vm.PropertyChanged += (_, a) =>
                {
                    // Only a change of the Results property redraws; other property notifications
                    // are ignored.
                    if (a.PropertyName != nameof(GraphViewModel.Results))
                        return;
                    WatchResults();
                    IndexChanged(null, null);
                };
            };
        }

        public void UpdateGraphAxes()
        {
        }

        private void IndexChanged(object sender, SelectionChangedEventArgs e)
        {
            // The view model comes from mainGrid, not from this control's DataContext, and the
            // hard cast throws InvalidCastException if it is not a GraphViewModel; sender and e
            // are never read, so the constructor passes null for both.
            GraphViewModel viewModel = (GraphViewModel)mainGrid.DataContext;

            string graphType = viewModel.GetSeries();
            // Clearing first makes each call rebuild every series from the current GraphData
            // rather than appending to the old ones.
            this.Chart.Series.Clear();


            string argument = GetAxisArgumentAbbr(viewModel.SelectedXAxisType);
            string value =  GetAxisArgumentAbbr(viewModel.SelectedYAxisType);
            // Example: a Y axis of T and an X axis of X give the label pattern "{S} T: {V:N3}, X:
            // {A:N2}", which is the series name, the value to three decimals and the argument to
            // two.
            string valueFormat = GetAxisValueFormat(viewModel.SelectedYAxisType);
            string argumentFormat = GetAxisArgumentFormat(viewModel.SelectedXAxisType);

            // Point graph renders Dots while other graphs render Line
            if (graphType == "Point")
            {
                // Every key of GraphData must also be in ResultIdToNameDict, otherwise the
                // dictionary indexer throws KeyNotFoundException.
                foreach (Guid key in viewModel.GraphData.Keys)
                {
                    PointSeries2D lineChartSeries = new PointSeries2D();

                    lineChartSeries.DataSource = viewModel.GraphData[key];

                    lineChartSeries.DisplayName = viewModel.ResultIdToNameDict[key];
                    lineChartSeries.ArgumentDataMember = "X";
                    lineChartSeries.ValueDataMember = "Y";

                    lineChartSeries.Visible = true;
                    lineChartSeries.CrosshairLabelPattern = "{S} " + value + valueFormat + ", " + argument + argumentFormat;
                    lineChartSeries.AllowResample = true;

                    this.Chart.Series.Add(lineChartSeries);
                }
            }
            else
            {
                foreach (Guid key in viewModel.GraphData.Keys)
                {
                    LineSeries2D lineChartSeries = new LineSeries2D();

                    lineChartSeries.DataSource = viewModel.GraphData[key];

                    lineChartSeries.DisplayName = viewModel.ResultIdToNameDict[key];
                    lineChartSeries.ArgumentDataMember = "X";
                    lineChartSeries.ValueDataMember = "Y";

                    lineChartSeries.Visible = true;

                    lineChartSeries.AllowResample = true; 
                    lineChartSeries.CrosshairLabelPattern = "{S} " + value + valueFormat + ", " + argument + argumentFormat;
                    this.Chart.Series.Add(lineChartSeries);
                }
            }

            

            // This runs after the series are added, so the automatic range is fitted to the new
            // data.
            UpdateZoom();
        }

        // For converting enums in set graph into strings
        private string GetAxisArgumentAbbr(AxisType type)
        {
            // Any axis type not listed returns the empty string, which leaves only the format part
            // in the label.
            string val = "";

            switch (type)
            {
                case AxisType.RX:
                    val = "Rx";
                    break;
                case AxisType.RY:
                    val = "Ry";
                    break;
                case AxisType.RZ:
                    val = "Rz";
                    break;
                case AxisType.T:
                    val = "T";
                    break;
                case AxisType.X:
                    val = "X";
                    break;
                case AxisType.Y:
                    val = "Y";
                    break;
                case AxisType.Z:
                    val = "Z";
                    break;
            }

            return val;
        }

        // For converting enums in set graph into strings
        private string GetAxisArgumentFormat(AxisType type)
        {
            string format = ": {A:N";

            // If time then use 3 for decimal place
            switch (type)
            {
                case AxisType.T:
                    format += "3}";
                    break;
                // For positions and rotations use 2 for decimal place
                case AxisType.X:
                case AxisType.Y:
                case AxisType.Z:
                case AxisType.RX:
                case AxisType.RY:
                case AxisType.RZ:
                    format += "2}";
                    break;
            }

            return format;
        }

        // For converting enums in set graph into strings
        private string GetAxisValueFormat(AxisType type)
        {
            // Same decimal rule as GetAxisArgumentFormat, but with the {V} placeholder for the
            // series value in place of {A} for the argument.
            string format = ": {V:N";

            // Value with time to 3 decimal places
            // Otherwise 2 decimal places
            switch (type)
            {
                case AxisType.T:
                    format += "3}";
                    break;
                case AxisType.X:
                case AxisType.Y:
                case AxisType.Z:
                case AxisType.RX:
                case AxisType.RY:
                case AxisType.RZ:
                    format += "2}";
                    break;
            }

            return format;
        }

        void UpdateZoom()
        {
            

            // Dispatcher.Invoke runs the reset synchronously on the UI thread, so the axes are
            // only touched there; when called from the UI thread it runs inline.
            System.Windows.Application.Current.Dispatcher.Invoke(delegate 
            { 
                // SetAuto drops any zoom or pan, so both axes span the whole data again.
                this.Chart.ActualAxisX.ActualVisualRange.SetAuto();
                this.Chart.ActualAxisY.ActualVisualRange.SetAuto();
            });
        }
        private void ComboBox_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            var comboBox = sender as ComboBox;
            if (comboBox != null)
            {
                // While the drop-down is closed, the wheel event is marked handled so scrolling
                // over the box cannot change its selection; with the list open, the wheel scrolls
                // the list as usual.
                if (!comboBox.IsDropDownOpen)
                {
                    e.Handled = true;
                    return;
                }
            }
        }
    }
}
