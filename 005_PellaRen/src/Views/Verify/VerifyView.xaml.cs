/*
 * Code-behind for the verify control that adds editor conveniences and persists the
 * image-processing scale settings. A click on a text editor selects and focuses its whole
 * contents. The image-processing group box loads scale settings when its DataContext becomes an
 * AppSettingsViewModel and saves them when focus leaves it. The remaining handlers have empty
 * bodies.
 */
using System;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Charts;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Printing;
using PellaRen.Common.ViewModels;


namespace PellaRen.Views.Verify
{
    /// <summary>
    /// Interaction logic for VerifyView.xaml
    /// </summary>
    public partial class VerifyView : UserControl
    {
        private bool oninit = false;
        public VerifyView()
        {
            InitializeComponent();
        }

        private void TextBoxOnClick(object sender, EventArgs eventArgs)
        {
            // The sender must be a TextEdit: the direct cast throws for any other type, so the
            // null check catches only a null sender.
            var textBox = (TextEdit)sender;
            if (textBox == null) return;
            textBox.SelectAll();
            textBox.Focus();
        }

        private void ImageProcessing_LostFocus(object sender, RoutedEventArgs e)
        {
            // LostFocus bubbles, so this runs whenever any control inside the group box loses
            // focus, and it saves on each occurrence.
            if (sender is GroupBox groupBox && groupBox.DataContext is AppSettingsViewModel settings)
            {
                settings.SaveScaleSettings();
            }
        }

        private void ImageProcessing_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // The box's current DataContext is the new value; a null value or one of another type
            // loads nothing.
            if (sender is GroupBox groupBox && groupBox.DataContext is AppSettingsViewModel settings)
            {
                settings.LoadScaleSettings();
            }
        }

        private void MeasuringCameraPairsOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
        }

        private void UpdateTabs(object sender, DependencyPropertyChangedEventArgs e)
        {
        }

        private void TabChanged(object sender, EventArgs e)
        {

        }

        private void DebugBtn_Click(object sender, RoutedEventArgs e)
        {
        }
    }
}
