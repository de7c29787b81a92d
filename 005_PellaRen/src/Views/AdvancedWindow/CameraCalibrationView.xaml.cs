/*
 * Code-behind for a camera-calibration view. Choosing the first entry of a list starts a new
 * calibration for the selected camera pair, and buttons open verification, open the
 * calibration-target settings, import a verification XML file, or mark a pair as the calibration
 * camera. Most handlers read a CameraCalibrationViewModel from MainGrid.DataContext, while the
 * control's own DataContext, an AdvancedSettingsViewModel, supplies the shared app-settings view
 * model. The calibration and verification paths build the same chain: an AutoROIViewModel, a
 * CameraPairPreviewViewModel added to its previews, then a capturing view model and its window.
 * The pair grid stays subscribed to whichever collection it shows, so added rows scroll into view.
 */
using System;
using System.Collections.Specialized;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using PellaRen.Common;
using PellaRen.Common.Models;
using PellaRen.Common.ViewModels;
using DevExpress.Mvvm.Native;

namespace PellaRen.Views.AdvancedWindow
{
    /// <summary>
    /// Interaction logic for CameraCalibrationView.xaml
    /// </summary>
    public partial class CameraCalibrationView : UserControl
    {
        /// <summary>
        /// Cast again on each read, so it follows DataContext changes; it throws if the context is
        /// not an AdvancedSettingsViewModel.
        /// </summary>
        private AdvancedSettingsViewModel viewModel => (AdvancedSettingsViewModel)DataContext;

        public CameraCalibrationView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only index 0 acts: it checks that a verification tool and a camera pair are chosen, asks
        /// before replacing an existing calibration, opens the modal create-calibration dialog, and
        /// refreshes the pair grid after that dialog closes.
        /// </summary>
        private void ListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListView x = (ListView)sender;

            if (x.SelectedIndex is 0)
            {
                // Unselected at once, so the option can be picked again however this ends.
                x.SelectedIndex = -1;
                var cameraCalibrationVM = (CameraCalibrationViewModel)MainGrid.DataContext;

                if (cameraCalibrationVM.SelectedVerification is null)
                {
                    DXMessageBox.Show("Select a Verification Tool.",
                        "Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                if (cameraCalibrationVM.SelectedCameraPair is null)
                {
                    DXMessageBox.Show("Select a Camera Pair.",
                        "Error", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                MessageBoxResult rst;

                // A pair that is not yet calibrated has nothing to lose, so the code goes on as if
                // Yes had been answered.
                if (cameraCalibrationVM.SelectedCameraPair.IsCalibrated)
                {
                    rst = DXMessageBox.Show("This will clear the camera's current calibration. Continue?",
                       "Create New Calibration", MessageBoxButton.YesNo, MessageBoxImage.Warning);
                }
                else
                    rst = MessageBoxResult.Yes;
                
                if (rst == MessageBoxResult.Yes)
                {
                    // Image settings go back to defaults, and the pair's old calibration and
                    // verification are cleared, before any capture begins.
                    cameraCalibrationVM.AppSettings.SetDefaultImageSettings();

                    cameraCalibrationVM.ClearSelectedCameraCalibration();
                    cameraCalibrationVM.ClearSelectedCameraVerification();

                    var cpvm = cameraCalibrationVM.SelectedCameraPair;

                    // The hardware interface is sized to the pair's X and Y resolution; if
                    // creation returns null, no interface is assigned here and the dialog still
                    // opens.
                    var hw = PellaRen.Common.HardwareInterface.CreateAndReturnHWInterface(cpvm.XResolution,
                        cpvm.YResolution);

                    //initialize hardware interface
                    if (hw is not null)
                    {
                        AppManager.AssignAndInitializeHardwareInterface(hw, false);
                    }

                    var ROIVM = new AutoROIViewModel(viewModel.AppSettingsViewModel);
                    var cpPrev = new CameraPairPreviewViewModel(cpvm.Pair, viewModel.AppSettingsViewModel, ROIVM, null);
                    ROIVM.CameraPairPreviews.Add(cpPrev);

                    var createCalVM = new CreateCalibrationViewModel(cpPrev, cameraCalibrationVM.SelectedVerification, viewModel.CameraCalibrationViewModel);
                    // Capture starts before the window exists; ShowDialog then blocks until the
                    // user closes it.
                    createCalVM.StartCapturing();

                    var window = new CreateCalibrationWindow(createCalVM);
                    window.ShowDialog();


                    // Runs only after the modal window closes: first the calibration-changed
                    // notice, then the pairs are reloaded and the grid is laid out and refreshed
                    // to show them.
                    Application.Current.Dispatcher.Invoke(() =>
                    {
                        cameraCalibrationVM.OnCalibChanged();

                        cameraCalibrationVM.UpdateCameraPairs();
                        CameraPairsGrid.UpdateLayout();
                        CameraPairsGrid.RefreshData();
                    });
                }
            }
        }

        /// <summary>
        /// Opens the grid size (rows and columns of dots) of the selected pair's calibration target.
        /// </summary>
        private void GridSize_Click(object sender, RoutedEventArgs e)
        {
            var cameraCalibrationVM = (CameraCalibrationViewModel)MainGrid.DataContext;
            if (cameraCalibrationVM.SelectedCameraPair != null)
                new CalibrationSettingsWindow { DataContext = cameraCalibrationVM.SelectedCameraPair.Pair }.ShowDialog();
        }

        private void CameraCalibrationView_OnKeyUp(object sender, KeyEventArgs e)
        {
        }

        private void CameraCalibrationView_OnMouseUp(object sender, MouseButtonEventArgs mouseButtonEventArgs)
        {
        }

        /// <summary>
        /// Opens a non-modal verification window for the selected pair and tool, and starts capture
        /// after Show returns, so this handler does not wait for the window.
        /// </summary>
        private void VerificationButton_Click(object sender, RoutedEventArgs e)
        {
            var cameraCalibrationVM = (CameraCalibrationViewModel)MainGrid.DataContext;

            CameraPairViewModel pair = cameraCalibrationVM.SelectedCameraPair;
            if (pair is null)
            {
                DXMessageBox.Show("No camera pair selected, please select one and try again");
                return;
            }

            cameraCalibrationVM.SetSelectedCPVM(pair);

            var ROIVM = new AutoROIViewModel(viewModel.AppSettingsViewModel);
            var cpPrev = new CameraPairPreviewViewModel(pair.Pair, viewModel.AppSettingsViewModel, ROIVM, null);
            ROIVM.CameraPairPreviews.Add(cpPrev);


            if (cameraCalibrationVM is  null || cameraCalibrationVM.SelectedVerification is null)
            {
                DXMessageBox.Show("No verification tool selected, please select one and try again");
                return;
            }

            // As with a new calibration, image settings are reset to defaults before capture.
            cameraCalibrationVM.AppSettings.SetDefaultImageSettings();

            var verificationTool = cameraCalibrationVM.SelectedVerification;

            var vcVM = new VerifyCalibrationViewModel(cpPrev, verificationTool);
            var window = new VerifyCalibrationWindow(vcVM);
            window.Show();

            vcVM.StartCapturing();
        }

        /// <summary>
        /// The chosen path reaches the import command only if the file exists and the command can
        /// run; cancelling the dialog does nothing.
        /// </summary>
        private void ImportVeri_Click(object sender, RoutedEventArgs e)
        {
            var cameraCalibrationVM = (CameraCalibrationViewModel)MainGrid.DataContext;

            System.Windows.Forms.OpenFileDialog openFileDialog = new System.Windows.Forms.OpenFileDialog()
            {
                Title = "Select File",
                DefaultExt = ".xml",
                Filter = "XML Files (*.xml)|*.xml"
            };

            if (openFileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string filename = openFileDialog.FileName;
                if (File.Exists(filename))
                {
                    if (cameraCalibrationVM.ImportVerificationFileCommand.CanExecute(null))
                    {
                        cameraCalibrationVM.ImportVerificationFileCommand.Execute(filename);
                    }
                }
            }
        }

        /// <summary>
        /// After SetActive runs, every pair re-evaluates its calibration-camera flag, so all rows
        /// reflect the change and not just the selected one.
        /// </summary>
        private void SetCalibCamera_Click(object sender, RoutedEventArgs e)
        {
            var cameraCalibrationVM = (CameraCalibrationViewModel)MainGrid.DataContext;
            var selectedCp = cameraCalibrationVM.SelectedCameraPair;
            if (selectedCp != null)
            {
                if (selectedCp.SetActive.CanExecute(null))
                {
                    selectedCp.SetActive.Execute(null);
                }

                cameraCalibrationVM.CameraPairs.ForEach(x => x.UpdateIsCalibrationCamera());
            }
        }

        /// <summary>
        /// Moves the CollectionChanged handler from the old items source to the new one, so only
        /// the collection shown drives scrolling. Sources that do not raise change notifications
        /// are skipped.
        /// </summary>
        private void CameraPairsGrid_ItemsSourceChanged(object sender, DevExpress.Xpf.Grid.ItemsSourceChangedEventArgs e)
        {
            var oldCollection = e.OldItemsSource as INotifyCollectionChanged;
            if (oldCollection != null)
            {
                oldCollection.CollectionChanged -= CameraPairsGrid_CollectionChanged;
            }
            var newCollection = e.NewItemsSource as INotifyCollectionChanged;
            if (newCollection != null)
            {
                newCollection.CollectionChanged += CameraPairsGrid_CollectionChanged;
            }
        }

        private void CameraPairsGrid_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // For Add, NewStartingIndex is the position of the first new item, so the grid scrolls
            // to the row just added.
            if (e.Action == NotifyCollectionChangedAction.Add || e.Action == NotifyCollectionChangedAction.Reset)
            {
                CameraPairsGrid.View.ScrollIntoView(e.NewStartingIndex);
            }
        }
    }
}
