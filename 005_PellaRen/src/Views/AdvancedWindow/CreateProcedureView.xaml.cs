/*
 * Code-behind for the procedure editor that forwards grid edits and move-button clicks to the
 * ProcedureSetupViewModel held in MainGrid's DataContext. Renaming a procedure triggers no action.
 */
using DevExpress.Xpf.Grid;
using PellaRen.Common.ViewModels;
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;

namespace PellaRen.Views.AdvancedWindow
{
    /// <summary>
    /// Interaction logic for CreateProcedureView.xaml
    /// </summary>
    public partial class CreateProcedureView : UserControl
    {
        public CreateProcedureView()
        {
            InitializeComponent();
        }

        private void OnProcedureRename(object sender, CellValueChangedEventArgs e)
        {
        }

        /// <summary>
        /// Passes the new name first and the old name second; a null value sends an empty string.
        /// </summary>
        private void OnMeasurementRename(object sender, CellValueChangedEventArgs e)
        {
            ((ProcedureSetupViewModel)MainGrid.DataContext).RenameMeasurement_VM(e.Value?.ToString() ?? "", e.OldValue?.ToString() ?? "");
        }

        private void GridColumn_OnValidate(object sender, GridCellValidationEventArgs e)
        {
            // This assumes the column's active editor is a TextEditBase. A null cell value reverts
            // that editor's pending text instead of letting the null through.
            if (e.Value == null) ((DevExpress.Xpf.Editors.TextEditBase)((TableView)e.Column.View).ActiveEditor).Undo();
        }

        private void MoveMeasurement_Button_Click(object sender, RoutedEventArgs e)
        {
            if (sender is Button button)
            {
                ProcedureSetupViewModel procedureSetupViewModel = (ProcedureSetupViewModel)MainGrid.DataContext;

                // The Tag must be a MoveMeasurementDirection member name or its numeric value,
                // matched case-sensitively. On failure Debugger.Break pauses an attached debugger.
                if (!Enum.TryParse((string)button.Tag, out ProcedureViewModel.MoveMeasurementDirection moveDirection))
                {
                    Debugger.Break();
                }

                // This call is still reached when parsing fails, and moveDirection then holds the
                // enum's default value.
                procedureSetupViewModel.MoveMeasurement_VM(moveDirection);
            }
        }
    }
}
