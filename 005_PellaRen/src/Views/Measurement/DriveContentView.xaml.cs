/*
 * Code-behind for the drive content view that only loads its XAML; its details-tab visibility
 * handler has an empty body.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using PellaRen.Common;
using PellaRen.Common.Models;

namespace PellaRen.Views.Measurement
{
    /// <summary>
    /// Interaction logic for DriveContentView.xaml
    /// </summary>
    public partial class DriveContentView : UserControl
    {
        public DriveContentView()
        {
            InitializeComponent();
        }

        private void DetailsTabVisibility(object sender, RoutedEventArgs e)
        {

        }
    }
}
