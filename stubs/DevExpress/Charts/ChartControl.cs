// Stands in for DevExpress ChartControl: a plain control holding its diagram as content.
using System.Windows.Controls;

namespace DevExpress.Xpf.Charts
{
    public class ChartControl : ContentControl
    {
    }
}
