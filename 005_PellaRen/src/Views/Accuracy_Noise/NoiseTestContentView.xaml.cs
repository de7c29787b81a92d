/*
 * Code-behind for the noise test content view; its constructor only calls InitializeComponent, so
 * layout and bindings come from the XAML.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using PellaRen.Common.ViewModels;
using DevExpress.Xpf.Charts;

namespace PellaRen.Views.Accuracy_Noise
{
    /// <summary>
    /// Interaction logic for NoiseTestContentView.xaml
    /// </summary>
    public partial class NoiseTestContentView : UserControl
    {
        public NoiseTestContentView()
        {
            InitializeComponent();
        }
    }
}
