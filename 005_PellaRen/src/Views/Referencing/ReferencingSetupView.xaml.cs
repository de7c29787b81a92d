/*
 * Handlers for the referencing setup view select all of a clicked TextEdit's text, and refresh the
 * preview tab's data when the first tab is chosen. The refresh stops capture, reloads, then
 * restarts capture.
 */
using System;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;

namespace PellaRen.Views.Referencing
{
    /// <summary>
    /// Interaction logic for ReferencingSetupView.xaml
    /// </summary>
    public partial class ReferencingSetupView
    {
        public ReferencingSetupView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// If someone double click in the textbox make all text selected
        /// </summary>
        private void TextBoxOnClick(object sender, EventArgs eventArgs)
        {
            var t = (TextEdit)sender;
            if (t == null) return;
            t.SelectAll();
            t.Focus();
        }

        private void DXTabControl_SelectionChanged(object sender, TabControlSelectionChangedEventArgs e)
        {
            // Only switching to index 0 triggers the refresh; selecting any other tab does nothing
            // here.
            if(e.NewSelectedIndex == 0)
            {
                var TabRow = (Common.ViewModels.CameraReferenceContainerViewModel)(sender as DXTabControl).DataContext;
                if (TabRow == null)
                    return;

                var preview = TabRow.PreviewTab.ContentVM;
                // Capture is halted before ReloadData and resumed only after it returns, so the
                // preview does not capture while the container's data is being reloaded.
                preview.StopCapturing();
                TabRow.ReloadData();
                preview.StartCapturing();
            }
        }
    }
}
