// Stands in for DevExpress FlyoutControl: a WPF Popup (IsOpen, Closed, one child) that closes on a click outside it.
using System.Windows.Controls.Primitives;

namespace DevExpress.Xpf.Editors
{
    public class FlyoutControl : Popup
    {
        public FlyoutControl()
        {
            StaysOpen = false;
        }
    }
}
