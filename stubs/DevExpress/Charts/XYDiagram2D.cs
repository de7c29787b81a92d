// Stands in for DevExpress XYDiagram2D and its axes: plain controls holding their series, axes and constant lines.
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows.Markup;

namespace DevExpress.Xpf.Charts
{
    [ContentProperty(nameof(Series))]
    public class XYDiagram2D : Control
    {
        public Collection<Series> Series { get; } = new Collection<Series>();

        public AxisX2D AxisX { get; set; }

        public AxisY2D AxisY { get; set; }

        public AxisX2D ActualAxisX => AxisX ??= new AxisX2D();

        public AxisY2D ActualAxisY => AxisY ??= new AxisY2D();
    }

    public class Axis2D : Control
    {
        public Collection<ConstantLine> ConstantLinesInFront { get; } = new Collection<ConstantLine>();

        public Range ActualVisualRange { get; } = new Range();
    }

    public class AxisX2D : Axis2D
    {
    }

    public class AxisY2D : Axis2D
    {
    }

    // The range an axis shows. The stand-in chart has no zoom, so it always follows the data.
    public class Range
    {
        public void SetAuto()
        {
        }
    }

    public class ConstantLine : Control
    {
        public System.Windows.Media.Brush Brush { get; set; }
    }
}
