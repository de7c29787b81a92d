using DevExpress.Xpf.Grid;
using PellaRen.Common.ViewModels;
using PellaRen.Views.Verify;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;

namespace PellaRen.Views.Accuracy_Noise
{
    /// <summary>
    /// Interaction logic for NoiseTestSetupView.xaml
    /// </summary>
    public partial class NoiseTestSetupView : UserControl
    {
        public NoiseTestSetupView()
        {
            // InitializeComponent builds the view from its XAML and must run before any named
            // element is touched.
            InitializeComponent();
        }
        private void Imbalance_Click_Proxy(object sender, RoutedEventArgs e)
        {

        }
    }
}
