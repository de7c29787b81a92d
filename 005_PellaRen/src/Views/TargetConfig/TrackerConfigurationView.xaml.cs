/*
 * Code-behind for the tracker configuration screen, which ties keyboard input and imbalance
 * buttons to the verify view models. Key presses during a verify run stand in for the hardware
 * trigger. The imbalance buttons reach their handlers through a proxy that reads each button's
 * Tag. Correcting imbalance checks a chain of preconditions against the active session, runs the
 * wheel alignment dialog, and saves the session. Selecting the first tab stops capture, reloads
 * the container's data and starts capture again.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using PellaRen.Common;
using PellaRen.Common.Models;
using PellaRen.Common.Utilities;
using PellaRen.Common.ViewModels;
using PellaRen.Common.ViewModels.WheelSetup;

namespace PellaRen.Views.TargetConfig
{
    public partial class TrackerConfigurationView
    {
        #region Members

        /// <summary>
        /// Read only when the view becomes visible, to decide whether the navigation check runs.
        /// </summary>
        readonly bool suppressOnNavigateWarnings;

        public TrackerConfigurationView()
        {
            this.InitializeComponent();
            // Key presses reach the view only if it can take focus, hence the focus set-up after
            // hooking KeyUp.
            this.KeyUp += this.simulateHardwareInterface;
            this.Focusable = true;
            this.Focus();
        }

        #endregion

        #region event handlers

        private void TextBoxOnClick(object sender, EventArgs eventArgs)
        {
            // Senders other than a TextEdit are ignored.
            if (!(sender is TextEdit textBox)) return;
            textBox.SelectAll();
            textBox.Focus();
        }

        private void simulateHardwareInterface(object sender, KeyEventArgs e)
        {
            // If the grid's data context is not the verify container, keys are ignored.
            if (!(this.TrackerGrid.DataContext is TGVerifyContainerViewModel verifyContainerVM))
                return;

            // Return, Space, PageUp (Prior) and PageDown (Next) count as a trigger press, but only
            // while a verify run is in progress.
            if ((e.Key == Key.Return || e.Key == Key.Space || e.Key == Key.Prior || e.Key == Key.Next) &&
                verifyContainerVM.TGCoordinatesTab.ContentVM.VerifyInProgress)
            {
                PellaRen.Common.HardwareInterface.IsTriggerPressed = true;
            }
        }

        /// <summary>
        /// Routes a click by the clicked button's Tag, which must equal a handler's name, for
        /// example "CalculateImbalance_OnClick". The named button, not the clicked one, becomes the
        /// sender, so the handler reads that button's data context. An unknown or missing Tag does
        /// nothing.
        /// </summary>
        private void Imbalance_Click_Proxy(object sender, RoutedEventArgs e)
        {
            if (e.OriginalSource is Button b)
            {
                switch (b.Tag?.ToString())
                {
                    case nameof(this.VerifyImbalance_Click):
                        VerifyImbalance_Click(this.VerifyImbalanceButton, e);
                        break;
                    case nameof(this.CalculateImbalance_OnClick):
                        this.CalculateImbalance_OnClick(this.CalculateImbalanceButton, e);
                        break;
                }
            }
        }
        
        private async void CalculateImbalance_OnClick(object sender, RoutedEventArgs e)
        {
            // The row's verify view model comes from the sender button's DataContext; without it
            // the debugger breaks and the method returns.
            TrackerGroupVerifyViewModel tgVerifyVM = (sender as Button)?.DataContext as TrackerGroupVerifyViewModel;
            if (tgVerifyVM == null)
            {
                Debugger.Break();
                return;
            }

            // Each failed precondition below shows a message inside a blur/unblur pair and stops:
            // session, selected column, matching tracker group, location and prior verify results.
            Session activeSession = PellaRen.Common.Models.App.ActiveSession;
            if (activeSession == null)
            {
                WindowsBlurringEffects.Blur();
                MainViewModel.ShowMessage("No Active Session", "An active session is required to perform the correct imbalance procedure");
                WindowsBlurringEffects.UnBlur();
                return;
            }

            // find out tracker group that this row is related to
            TGDefinitionViewModel tgDefinitionVM = tgVerifyVM.TGVerifyColumns
                .FirstOrDefault(tgrc => tgrc.IsSelected)?.TrackerGroupDefinition;
            if (tgDefinitionVM == null)
            {
                WindowsBlurringEffects.Blur();
                MainViewModel.ShowMessage("No Tracker Group", "Please select a tracker group for the correct imbalance procedure");
                WindowsBlurringEffects.UnBlur();
                return;
            }

            // The tracker group is matched by id in the active acquisition of the session.
            TrackerGroup selectedTG = activeSession.ActiveAcquisition.TrackerGroupCollection.FirstOrDefault(tg => tg.Id == tgDefinitionVM.TrackerGroupDefinition.TrackerGroupId);
            if (selectedTG == null)
            {
                WindowsBlurringEffects.Blur();
                MainViewModel.ShowMessage("No Tracker Group", "Please select a tracker group for the correct imbalance procedure");
                WindowsBlurringEffects.UnBlur();
                return;
            }

            // The location is the first one whose tracker group ids include this group's id.
            LocationDefinition locDefinition = activeSession.LocDefinitions.FirstOrDefault(ldef => ldef.TrackerGroupIds.Contains(tgDefinitionVM.TrackerGroupDefinition.TrackerGroupId));
            if (locDefinition == null)
            {
                WindowsBlurringEffects.Blur();
                MainViewModel.ShowMessage("Correct Imbalance Failed.", "Could not retrieve location information of the tracker group");
                WindowsBlurringEffects.UnBlur();
                return;
            }
            // Correcting needs the shims from a verify run already stored on the definition.
            if (tgDefinitionVM.WheelAlignmentResult == null || tgDefinitionVM.WheelAlignmentResult.Shims == null)
            {
                WindowsBlurringEffects.Blur();
                MainViewModel.ShowMessage("Verify Imbalance", "Verify imbalance procedure must be run before correcting the imbalance");
                WindowsBlurringEffects.UnBlur();
                return;
            }

            // This is the same VerifyInProgress property the key handler reads, so trigger keys
            // are live during the correction.
            tgVerifyVM.VerifyInProgress = true;
            
            WheelAlignmentDialogViewModel waDlgVM = new WheelAlignmentDialogViewModel(tgDefinitionVM, selectedTG, locDefinition);
            WheelAlignmentDialog wad = new WheelAlignmentDialog(waDlgVM);
            wad.Show();

            // The dialog stays open while the correction runs and is closed when it completes.
            await waDlgVM.CorrectImbalance();

            wad.Close();
            
            // Only an accepted run replaces the stored result with the temporary one. The session
            // is saved and the flag cleared whether or not the run was accepted.
            if (waDlgVM.Accepted)
            {
                tgDefinitionVM.WheelAlignmentResult = tgDefinitionVM.WheelAlignmentResultsTemp;
            }

            activeSession.Save();
            tgVerifyVM.VerifyInProgress = false;
        }

        private void CoordinatesGrid_OnCustomUnboundColumnData(object sender, GridColumnDataEventArgs e)
        {
        }
        
        private void ResizeMaybe()
        {
            if (SystemParameters.PrimaryScreenHeight > MinHeight)
            {
                if (SystemParameters.PrimaryScreenHeight >= 900)
                {
                }
            }
        }

        private void SelectionCheckbox_OnChecked(object sender, RoutedEventArgs e)
        {
        }

        private void DebugBtn_Click(object sender, RoutedEventArgs e)
        {
        }

        private void VerifyImbalance_Click(object sender, RoutedEventArgs e)
        {
            // Give focus to grid to prevent errorneous change in selected value of datagrid.
            this.TrackerGrid.Focusable = true;
            this.TrackerGrid.Focus();
        }
        #endregion

        private void TrackerConfigurationView_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Acts only when the view becomes visible, not when it is hidden.
            if (sender is TrackerConfigurationView view && (bool) e.NewValue)
            {
                if (!this.suppressOnNavigateWarnings)
                {
                    TrackerGroupVerifyViewModel tgVerifyVM = MainViewModel.Current?.TGVerifyContainerViewModel?.TGCoordinatesTab?.ContentVM;
                    if (tgVerifyVM == null) return;
                }
            }
        }

        private void DXTabControl_SelectionChanged(object sender, TabControlSelectionChangedEventArgs e)
        {
            // Only a switch to the first tab triggers the reload.
            if (e.NewSelectedIndex == 0)
            {
                // A hard cast: a data context of another type throws, while a null one returns.
                TGVerifyContainerViewModel tgVerifyContainerViewModel = (TGVerifyContainerViewModel)((DXTabControl)sender).DataContext;
                if (tgVerifyContainerViewModel == null) return;
                VerifyViewModel vdvm = tgVerifyContainerViewModel.TGVerifyPreviewTab.ContentVM;
                // Capture is stopped before ReloadData and restarted after it, so the reload does
                // not run while capture is running.
                vdvm.StopCapturing();
                tgVerifyContainerViewModel.ReloadData();
                vdvm.StartCapturing();
            }
        }
    }
}
