// Stands in for DevExpress FlyoutControl: a WPF Popup (IsOpen, Closed, one child).
using System.Windows.Controls.Primitives;

namespace DevExpress.Xpf.Editors
{
    public class FlyoutControl : Popup
    {
    }
}
