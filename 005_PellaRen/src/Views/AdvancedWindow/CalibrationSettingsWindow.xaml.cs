/*
 * Edits the calibration grid size of the CameraPair held in DataContext. The rows and columns
 * editors are loaded from the saved settings, and each edit writes both NominalSize copies,
 * recomputes the target count and saves. The pair is saved again on close.
 */
using System;
using System.ComponentModel;
using System.Windows;
using PellaRen.Common;
using PellaRen.Common.Models;
using PellaRen.Common.ViewModels;

namespace PellaRen.Views.AdvancedWindow
{
    /// <summary>
    /// Interaction logic for CalibrationSettingsWindow.xaml
    /// </summary>
    public partial class CalibrationSettingsWindow
    {
        public CalibrationSettingsWindow()
        {
            InitializeComponent();
        }

        private void NumRowsEditor_OnEditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            // Rows map to Height. For example, with 5 columns and rows set to 7, both sizes become
            // 5x7 and Targets becomes 35. Width is taken from the Settings copy.
            var cameraPair = (CameraPair)DataContext;
            cameraPair.Calibration.Settings.NominalSize = new System.Drawing.Size(cameraPair.Calibration.Settings.NominalSize.Width, Convert.ToInt32(e.NewValue));
            cameraPair.Calibration.NominalSize = new System.Drawing.Size(cameraPair.Calibration.Settings.NominalSize.Width, Convert.ToInt32(e.NewValue));
            cameraPair.Calibration.Settings.Targets = cameraPair.Calibration.NominalSize.Width * cameraPair.Calibration.NominalSize.Height;
            cameraPair.Save();
        }

        private void NumColumnsEditor_OnEditValueChanged(object sender, DevExpress.Xpf.Editors.EditValueChangedEventArgs e)
        {
            var cameraPair = (CameraPair)DataContext;
            // This mirrors the rows handler: columns map to Width and Height is kept from the
            // Settings copy.
            cameraPair.Calibration.Settings.NominalSize = new System.Drawing.Size(Convert.ToInt32(e.NewValue), cameraPair.Calibration.Settings.NominalSize.Height);
            cameraPair.Calibration.NominalSize = new System.Drawing.Size(Convert.ToInt32(e.NewValue), cameraPair.Calibration.Settings.NominalSize.Height);
            cameraPair.Calibration.Settings.Targets = cameraPair.Calibration.NominalSize.Width * cameraPair.Calibration.NominalSize.Height;
            cameraPair.Save();
        }

        private void CalibrationSettingsWindow_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The editors are filled from the Settings size, with Height as rows and Width as
            // columns.
            if (DataContext != null)
            {
                NumRowsEditor.EditValue = ((CameraPair)DataContext).Calibration.Settings.NominalSize.Height;
                NumColumnsEditor.EditValue = ((CameraPair)DataContext).Calibration.Settings.NominalSize.Width;
            }
        }

        /// <summary>
        /// This assumes DataContext is a CameraPair; a null or other value makes this line throw.
        /// </summary>
        private void CalibrationSettingsWindow_OnClosing(object sender, CancelEventArgs e)
        {
            ((CameraPair) DataContext).Save();
        }
    }
}
