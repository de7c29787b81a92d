using System.Windows.Controls;

namespace PellaRen.Views.Measurement
{
    
    /// <summary>
    /// Interaction logic for TrackingDetailsView.xaml
    /// </summary>
    public partial class TrackingDetailsView : UserControl
    {
        public TrackingDetailsView()
        {
            // All content and bindings are declared in the XAML.
            InitializeComponent();
        }
    }
}
