/*
 * Code-behind for the engine probe designer. On each Loaded event it reloads the engine tracker
 * groups, and it does nothing when DataContext is not an AdvancedSettingsViewModel.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;

namespace PellaRen.Views.AdvancedWindow
{
    /// <summary>
    /// Interaction logic for EngineProbeDesignerView.xaml
    /// </summary>
    public partial class EngineProbeDesignerView : UserControl
    {
        public EngineProbeDesignerView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            (DataContext as PellaRen.Common.ViewModels.AdvancedSettingsViewModel)?.EngineTrackerGroupsViewModel.ReloadData();
        }
    }
}
