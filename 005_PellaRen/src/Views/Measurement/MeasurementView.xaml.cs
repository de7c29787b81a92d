/*
 * Code-behind for the measurement control that only loads its XAML and holds a settable PanelType.
 * Its data-context, collection-change and tab-change handlers have empty bodies, so events routed
 * to them from the markup do nothing.
 */
using System;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;


using DevExpress.Xpf.Core;

using GalaSoft.MvvmLight.Messaging;

using PellaRen.Common.ViewModels;
using PellaRen.Common.ViewModels.Measurement;

using PellaRen.Views.Verify;

using MahApps.Metro.Controls;

namespace PellaRen.Views.Measurement
{
    /// <summary>
    /// Interaction logic for MeasurementView.xaml
    /// </summary>
    public partial class MeasurementView : UserControl
    {
        /// <summary>
        /// This is a plain auto-property with no change notification, so a binding that reads it
        /// will not see later assignments.
        /// </summary>
        public PanelType PanelType { get; set; }

        private bool oninit = false;
        public MeasurementView()
        {
            InitializeComponent();
        }

        private void MeasurementView_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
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
    }
}
