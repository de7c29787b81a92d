using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using CalvoMex.MVVM;
using PellaRen.Common.Models;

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
        private ObservableCollection<MeasurementResult> results = new ObservableCollection<MeasurementResult>();
        private MeasurementResult selectedResult;

        /// <summary>
        /// One point of a series, read by the chart by member name.
        /// </summary>
        public class GraphPoint
        {
            public double X { get; set; }

            public double Y { get; set; }
        }

        /// <summary>
        /// The choices of both axes.
        /// </summary>
        public List<AxisType> AxisTypes { get; } = Enum.GetValues<AxisType>().ToList();

        public ObservableCollection<MeasurementResult> Results
        {
            get => results;
            set => SetValue(ref results, value);
        }

        /// <summary>
        /// The result drawn; none draws them all.
        /// </summary>
        public MeasurementResult SelectedResult
        {
            get => selectedResult;
            set => SetValue(ref selectedResult, value);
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
            var data = new Dictionary<Guid, List<GraphPoint>>();
            var names = new Dictionary<Guid, string>();
            foreach (var result in SelectedResult == null ? Results.ToList() : new List<MeasurementResult> { SelectedResult })
            {
                data[result.Id] = result.Samples.Select(s => new GraphPoint { X = s.Get(SelectedXAxisType), Y = s.Get(SelectedYAxisType) }).ToList();
                names[result.Id] = result.Name;
            }
            ResultIdToNameDict = names;
            GraphData = data;
            // Against time the samples follow each other as a line; against another axis they
            // are a cloud of dots.
            return SelectedXAxisType == AxisType.T ? "Line" : "Point";
        }
    }
}
