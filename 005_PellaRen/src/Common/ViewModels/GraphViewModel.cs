using System;
using System.Collections.Generic;
using CalvoMex.MVVM;

namespace PellaRen.Common.ViewModels
{
    /// <summary>
    /// The results graph: one series of points per result, plotted with the chosen axes.
    /// </summary>
    public partial class GraphViewModel : BindableBase
    {
        private AxisType selectedXAxisType = AxisType.T;
        private AxisType selectedYAxisType = AxisType.X;
        private Dictionary<Guid, List<GraphPoint>> graphData = new Dictionary<Guid, List<GraphPoint>>();
        private Dictionary<Guid, string> resultIdToNameDict = new Dictionary<Guid, string>();

        /// <summary>
        /// One point of a series, read by the chart by member name.
        /// </summary>
        public class GraphPoint
        {
            public double X { get; set; }

            public double Y { get; set; }
        }

        public AxisType SelectedXAxisType
        {
            get => selectedXAxisType;
            set => SetValue(ref selectedXAxisType, value);
        }

        public AxisType SelectedYAxisType
        {
            get => selectedYAxisType;
            set => SetValue(ref selectedYAxisType, value);
        }

        /// <summary>
        /// The points of each result, by result id.
        /// </summary>
        public Dictionary<Guid, List<GraphPoint>> GraphData
        {
            get => graphData;
            set => SetValue(ref graphData, value);
        }

        /// <summary>
        /// The display name of each result in GraphData.
        /// </summary>
        public Dictionary<Guid, string> ResultIdToNameDict
        {
            get => resultIdToNameDict;
            set => SetValue(ref resultIdToNameDict, value);
        }

        /// <summary>
        /// Fills GraphData for the selected result and axes; gives "Point" when the series are
        /// drawn as dots, any other value for lines.
        /// </summary>
        public string GetSeries()
        {
            // TODO(issue 7)
            return "Line";
        }
    }
}
