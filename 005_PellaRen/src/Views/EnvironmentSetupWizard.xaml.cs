/*
 * A themed window that runs the environment calculation in its view model and shows the results in
 * a sortable, filterable grid. The constructor creates the view model as the DataContext, then
 * gives it the grid's filtering context. CreateList awaits the calculation and resets the grid's
 * selection, sort and column filters. If there are results it switches to the output tab; if not,
 * it shows a notice. Row double-clicks and the report button open the report tab, and mouse
 * handlers clear the grid selection or move focus to the main grid.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using DevExpress.Data;
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Printing;


using PellaRen.Common;
using PellaRen.Common.ViewModels;
using PellaRen.Common.ViewModels.EnvironmentSetupView;


using System.Windows.Controls.Primitives;
using CalvoMex.UI.Controls;
using DevExpress.Xpf.Charts;

namespace PellaRen.Views
{
    /// <summary>
    /// Interaction logic for EnvironmentSetupWizard.xaml
    /// </summary>
    public partial class EnvironmentSetupWizard : DevExpress.Xpf.Core.ThemedWindow
    {
        private PellaRen.Common.ViewModels.EnvironmentSetupView.EnvironmentSetupViewModel EnvSetVM;

        public EnvironmentSetupWizard()
        {
            // The DataContext is assigned before InitializeComponent, so bindings created while
            // the XAML loads already resolve against this view model.
            this.DataContext = EnvSetVM = new EnvironmentSetupViewModel();
            
            InitializeComponent();

            // This must come after InitializeComponent, because GridSession is a named XAML
            // element and is still null before that call.
            EnvSetVM.FilteringContext = GridSession.FilteringContext;      
        }
        ~EnvironmentSetupWizard()
        {
            EnvSetVM = null;
            Console.WriteLine("DESTRUCVOT");
        }

        /// <summary>
        /// This is an event handler, so it is async void; the code after the await resumes on the
        /// UI thread once the calculation finishes.
        /// </summary>
        private async void CreateList(object sender, RoutedEventArgs e)
        {
            Console.WriteLine("0");

            await EnvSetVM.getCalculations();
            // The selection is cleared before the refresh, so no row from the previous result set
            // stays selected.
            GridSession.SelectedItem = null;
            GridSession.RefreshData();
            GridSession.SortBy(GridSession.Columns.GetColumnByFieldName("Framerate"), ColumnSortOrder.Descending);
            Console.WriteLine("2");
            // Every listed column filter is removed so all new rows are visible; each string must
            // match a grid column's field name, including the nested Light.NameString.
            GridSession.ClearColumnFilter("BarLength");
            GridSession.ClearColumnFilter("Lens");
            GridSession.ClearColumnFilter("TrackerDotSize");
            GridSession.ClearColumnFilter("Aperture");
            GridSession.ClearColumnFilter("Material");
            GridSession.ClearColumnFilter("Light.NameString");
            GridSession.ClearColumnFilter("FramerateRange");
            GridSession.ClearColumnFilter("StandoffRange");
            GridSession.ClearColumnFilter("AmountOfLightRange");
            GridSession.ClearColumnFilter("HeightRange");
            GridSession.ClearColumnFilter("OffsetRange");
            // With an empty result the window stays on its current tab and shows an ownerless
            // exclamation box.
            if (EnvSetVM.EnvList.Count == 0)
            {
                ThemedMessageBox.Show(null, "Notification", "There are no possibilities", MessageBoxButton.OK, MessageBoxResult.OK, MessageBoxImage.Exclamation);
                Console.WriteLine("THEMED BOX 0");
            }
            else
                TabControl.SelectedContainer = OutputTab;

        }

        private void TableView_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            TabControl.SelectedContainer = ReportTab;
        }

        private void Unfocus_Grid(object sender, MouseButtonEventArgs e)
        {
            // Clicks whose source's ToString text is the TableView type name keep the selection;
            // clicks on any other framework element clear it.
            if (e.Source is FrameworkElement frameworkElement && frameworkElement.ToString() != "DevExpress.Xpf.Grid.TableView")
            {
                GridSession.SelectedItem = null;
            }
        }

        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Giving MainGrid keyboard focus pulls focus away from the grid or any editor inside
            // it.
            MainGrid.Focus();
        }
        private void Generate_Report_Click(object sender, RoutedEventArgs e)
        {
            TabControl.SelectedContainer = ReportTab;
        }
    }
}
