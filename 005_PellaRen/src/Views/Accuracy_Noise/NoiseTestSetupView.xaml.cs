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
        /// <summary>
        /// Buttons inside the scroller bubble their Click up to here; the button's Tag names the
        /// view model's method to run, any other Tag is ignored.
        /// </summary>
        private void NoiseTest_Click_Proxy(object sender, RoutedEventArgs e)
        {
            if (e.OriginalSource is Button b && ((FrameworkElement)sender).DataContext is Common.ViewModels.NoiseTest.NoiseTestContainerViewModel vm)
            {
                switch (b.Tag?.ToString())
                {
                    case nameof(vm.StartNoiseTest):
                        vm.StartNoiseTest();
                        break;
                    case nameof(vm.StopNoiseTest):
                        vm.StopNoiseTest();
                        break;
                }
            }
        }
    }
}
