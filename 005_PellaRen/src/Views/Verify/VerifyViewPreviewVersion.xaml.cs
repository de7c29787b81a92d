using System.Windows.Controls;

namespace PellaRen.Views.Verify
{
    /// <summary>
    /// The live preview of the verify screen, as shown inside the tracker configuration and
    /// referencing screens (its DataContext is their VerifyViewModel).
    /// </summary>
    public partial class VerifyViewPreviewVersion : UserControl
    {
        public VerifyViewPreviewVersion()
        {
            InitializeComponent();
        }
    }
}
