/*
 * Code-behind for a tracker group column whose work is in its XAML bindings; only the two
 * definition-coordinate handlers act. Typing in a coordinate box clears the computed-from-offsets
 * flag on the column's definition, and each binding push back to the source saves the active
 * session.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;
using PellaRen.Common.Utilities;
using PellaRen.Common.ViewModels;

namespace PellaRen.Views.TargetConfig
{
    public partial class TrackerConfigurationColumnView
    {
        public TrackerConfigurationColumnView()
        {
            InitializeComponent();
        }

        private void CoordinatesGrid_OnCustomUnboundColumnData(object sender, GridColumnDataEventArgs e)
        {
        }

        private void GridViewBase_OnCellValueChanged(object sender, CellValueChangedEventArgs e)
        {
        }
        
        private void TrackerConfigurationColumnView_OnLoaded(object sender, RoutedEventArgs e)
        {
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
        }
        
        /// <summary>
        /// A coordinate typed by hand no longer matches one computed from offsets, so the flag is
        /// cleared.
        /// </summary>
        private void DefinitionCoord_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Each link in the chain must be non-null and the flag must already be true; otherwise
            // nothing changes.
            if (this.DataContext is TGVerifyColumnViewModel tgColumnVM &&
                tgColumnVM.TrackerGroupDefinition?.TrackerGroupDefinition?.DefCoordComputedFromOffsets == true)
                tgColumnVM.TrackerGroupDefinition.TrackerGroupDefinition.DefCoordComputedFromOffsets = false;
        }

        /// <summary>
        /// An edited coordinate is saved with the active session, whose definitions the columns show.
        /// </summary>
        private void DefinitionCoord_SourceUpdated(object sender, System.Windows.Data.DataTransferEventArgs e)
        {
            PellaRen.Common.Models.App.ActiveSession?.Save();
        }
    }
}
