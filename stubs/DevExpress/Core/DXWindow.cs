// Stands in for DevExpress DXWindow: a plain WPF window.
using System.Windows;

namespace DevExpress.Xpf.Core
{
    public class DXWindow : Window
    {
    }
}
