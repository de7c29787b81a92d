/*
 * Handles the session setup screen's events and forwards most of them to SessionSetupViewModel.
 * Checking or unchecking a tree checkbox recolors its tree item and that item's direct children.
 * Renaming and creating a session show a SessionRenameModal over a blurred window and apply the
 * cleaned name only when the dialog returns true. Combo box changes and loading call the session
 * view model through MainViewModel. The session grid tracks its current items source so that each
 * add or reset scrolls the grid.
 */
#pragma warning disable CA1304 // The 'ToString' call uses the current culture, which might change the behaviour of the application. For showing Numbers for all the controls correctly. Machine culture is causing the issues.
#pragma warning disable CA1303 //Localization is not required.
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using DevExpress.Xpf.Grid;
using MahApps.Metro.Controls;
using PellaRen.Common.Models;
using PellaRen.Common.Utilities;
using PellaRen.Common.ViewModels;
using PellaRen.Common.ViewModels.SessionSetup;

namespace PellaRen.Views.SessionSetup
{
    /// <summary>
    /// Interaction logic for SessionSetupView.xaml
    /// </summary>
    public partial class SessionSetupView : UserControl
    {
        public SessionSetupView()
        {
            InitializeComponent();
        }

        //Op.Event for Checkbox layout
        private void TreeViewItem_OnChecked(object sender, RoutedEventArgs e)
        {
            // The owning TreeViewItem is found by searching upward through the checkbox's parents.
            var item = TreeHelper.TryFindParent<TreeViewItem>((CheckBox)sender);
            bool itemState = item.IsExpanded;
            item.Foreground = (SolidColorBrush)new BrushConverter().ConvertFrom("#C9D803");
            // Expanding the whole subtree makes the child containers exist, because
            // ContainerFromItem returns null for children that were never generated. The expansion
            // state saved above is then restored, collapsing the item again only if it was
            // collapsed before.
            item.ExpandSubtree();

            foreach (var subItem in item.Items)
            {
                if (item.ItemContainerGenerator.ContainerFromItem(subItem) is TreeViewItem childItem)
                {
                    childItem.Foreground = (SolidColorBrush)new BrushConverter().ConvertFrom("#C9D803");
                }
            }

            if (!itemState)
            {
                item.IsExpanded = false;
            }
        }

        private void TreeViewItem_OnUnchecked(object sender, RoutedEventArgs e)
        {
            var item = TreeHelper.TryFindParent<TreeViewItem>((CheckBox)sender);
            item.Foreground = Brushes.White;

            // Nothing is expanded here, so children whose containers were never generated fail the
            // pattern test and keep their color.
            foreach (var subItem in item.Items)
            {
                if (item.ItemContainerGenerator.ContainerFromItem(subItem) is TreeViewItem childItem)
                {
                    childItem.Foreground = Brushes.White;
                }
            }
        }

        //Op.Event for Rename label layout
        private void RenameSession(object sender, RoutedEventArgs e)
        {

            var viewModel = (SessionSetupViewModel)SessionGrid.DataContext;
            // The session's current name and every session name are handed to the dialog's view
            // model.
            SessionRenameWindowViewModel sessionRenameWindowViewModel =
                new SessionRenameWindowViewModel(viewModel.SelectedSession.Name, viewModel.Sessions.Select(x=>x.Name).ToList());
            WindowsBlurringEffects.Blur();
            SessionRenameModal sessionRenameModal = new SessionRenameModal();
            sessionRenameModal.DataContext = sessionRenameWindowViewModel;
            sessionRenameModal.ShowDialog();
            // DialogResult is null or false when the dialog is cancelled, so only a confirmed
            // dialog renames the session, and the data is then reloaded.
            if (sessionRenameModal.DialogResult.GetValueOrDefault())
            {
                viewModel.SelectedSession.Name = NameUtilities.CleanName(sessionRenameModal.NewSessionName.Text);
                viewModel.ReloadData();
            }
            WindowsBlurringEffects.UnBlur();


        }

        /// <summary>
        /// The rename dialog asks for the new session's name, checked against every saved name.
        /// </summary>
        private void NewSession(object sender, RoutedEventArgs e)
        {
            var viewModel = (SessionSetupViewModel)SessionGrid.DataContext;
            WindowsBlurringEffects.Blur();
            // A null current name is passed because the session does not exist yet.
            var nameModal = new SessionRenameModal { Title = "New Session", DataContext = new SessionRenameWindowViewModel(null, viewModel.Sessions.Select(x => x.Name).ToList()) };
            if (nameModal.ShowDialog().GetValueOrDefault())
                viewModel.CreateSession(NameUtilities.CleanName(nameModal.NewSessionName.Text));
            WindowsBlurringEffects.UnBlur();
        }

        private void ComboBoxItemChanged(object sender, RoutedEventArgs e)
        {
            // Unlike the rename handlers, this reads MainViewModel from the control's own
            // DataContext, and the cast throws if the DataContext is anything else.
            var sessionVM = ((MainViewModel)DataContext).SessionSetupViewModel;
            sessionVM.SessionChanged();
        }

        private void SessionLoaded(object sender, RoutedEventArgs e)
        {
            ((MainViewModel)DataContext)?.SessionSetupViewModel.ReloadData();
        }

        private void RightRearCheckbox_Checked(object sender, RoutedEventArgs e)
        {
            
        }

        private void EditEnvironment(object sender, RoutedEventArgs e)
        {
            
            EnvironmentSetupWizard setupWizard = new EnvironmentSetupWizard();
            // The wizard is shown modally without the blur used by the session dialogs, and its
            // result is not read.
            setupWizard.ShowDialog();
        }

        private void Grid_TargetUpdated(object sender, DataTransferEventArgs e)
        {
            // Any binding target update on the grid triggers a full RefreshData of the session
            // grid.
            GridSession.RefreshData();
        }

        private void GridSession_ItemsSourceChanged(object sender, ItemsSourceChangedEventArgs e)
        {
            // Moving the handler from the old collection to the new one means only the current
            // items source scrolls the grid, and a replaced collection no longer calls into this
            // view.
            if (e.OldItemsSource is System.Collections.Specialized.INotifyCollectionChanged oldSource)
            {
                oldSource.CollectionChanged -= GridSession_CollectionChanged;
            }

            if (e.NewItemsSource is System.Collections.Specialized.INotifyCollectionChanged newSource)
            {
                newSource.CollectionChanged += GridSession_CollectionChanged;
            }
        }

        private void GridSession_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add ||
                e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
            {
                // For an Add, NewStartingIndex is the index of the first added item, so adding a
                // fifth session gives 4; for a Reset it is -1.
                GridSession.View.ScrollIntoView(e.NewStartingIndex);
            }
        }
    }
}
#pragma warning restore CA1304 // The 'ToString' call uses the current culture, which might change the behaviour of the application.
#pragma warning restore CA1303 //Localization is not required.
