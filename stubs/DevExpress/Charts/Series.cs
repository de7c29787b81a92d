// Stands in for DevExpress chart series: plain controls holding their points, data binding and look.
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Media;

namespace DevExpress.Xpf.Charts
{
    public class Series : Control
    {
        public Collection<SeriesPoint> Points { get; } = new Collection<SeriesPoint>();

        /// <summary>
        /// Unlike DevExpress, which builds a series' points from DataSource and its data members,
        /// this stub reads none of them.
        /// </summary>
        public object DataSource { get; set; }

        public string DisplayName { get; set; }

        public string ArgumentDataMember { get; set; }

        public string ValueDataMember { get; set; }

        public bool Visible { get; set; } = true;

        public string CrosshairLabelPattern { get; set; }

        public bool AllowResample { get; set; }

        public Brush Brush { get; set; }
    }

    public class PointSeries2D : Series
    {
    }

    public class LineSeries2D : Series
    {
    }

    public class LineScatterSeries2D : Series
    {
    }

    public class SeriesPoint
    {
        public SeriesPoint(double argument, double value)
        {
            Argument = argument;
            Value = value;
        }

        public double Argument { get; }

        public double Value { get; }
    }
}
