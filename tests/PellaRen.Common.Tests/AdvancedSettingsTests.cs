/*
 * Exercises the advanced settings view models: page switching, licensing, naming, lens factor,
 * calibration capture and verification, sphere measurement, cloud preview, ROI and the IO manager
 * link. Tests save small camera pairs under fresh names, act through the view models, then reload
 * with CameraPair.LoadAll to see what was persisted. Capture is driven by setting the static
 * HardwareInterface.IsTriggerPressed and polling with WaitFor until the asynchronous result shows.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using CalvoMex.DRM;
using PellaRen.Common.Models;
using PellaRen.Common.Services;
using PellaRen.Common.ViewModels;
using Xunit;
using static PellaRen.Common.Tests.Waiting;

namespace PellaRen.Common.Tests
{
    /// <summary>
    /// The advanced settings window's pages. One class, so the tests that press the (static)
    /// hardware trigger run one after another.
    /// </summary>
    public class AdvancedSettingsTests
    {
        /// <summary>
        /// A small pair, so its blank frames are quick to search for dots.
        /// </summary>
        private static CameraPair SmallPair()
        {
            // The Guid keeps pairs from different tests apart in the shared store.
            var pair = new CameraPair { Name = "Pair " + Guid.NewGuid() };
            pair.CameraA.CameraSettings.MaxImageSize = pair.CameraB.CameraSettings.MaxImageSize = new Size(64, 48);
            pair.Save();
            return pair;
        }

        [Fact]
        public void ChangeView_ShowsTheNamedPageAlone()
        {
            // The manage page shows first, and ChangeView by name hides every other page.
            var vm = new AdvancedSettingsViewModel(null);
            Assert.True(vm.ManageViewVisible);
            vm.ChangeViewCommand.Execute("Wheel");
            Assert.Equal((false, false, false, true, false, false, false),
                (vm.ManageViewVisible, vm.HardwareViewVisible, vm.TrackersViewVisible, vm.WheelViewVisible, vm.ImageProcessingViewVisible, vm.OutputsViewVisible, vm.GeneralViewVisible));
        }

        [Fact]
        public void LicensingWindowsChecker_RefusesWithoutALicence()
        {
            var checker = AdvancedSettingsViewModel.CreateProductChecker();
            Assert.Equal(Product.PellaRen, checker.MyProduct);
            Assert.Equal(EzKey.EzKeyStatus.EmptyKey, checker.CheckProductLicense());
            // The same checker instance comes back on the second call.
            Assert.Same(checker, AdvancedSettingsViewModel.CreateProductChecker());
        }

        [Fact]
        public void CameraAndPairNames_EmptyOrTakenAreRefused()
        {
            var pair = SmallPair();
            pair.CameraA.Name = "Left";
            var vm = new CameraSetupViewModel();
            // right is camera B of the saved pair, as the view model loaded it.
            var right = vm.Cameras.First(c => c == vm.CameraPairs.First(p => p.Id == pair.Id).CameraB);
            // A name of only a space counts as empty.
            Assert.Equal("A camera needs a name.", vm.ValidateCameraName(right, " "));
            Assert.Null(vm.ValidateCameraName(right, "Right"));
            Assert.Equal("A camera pair needs a name.", vm.ValidateCameraPairName(vm.CameraPairs[0], ""));

            var other = vm.CameraPairs.First(p => p.Id == pair.Id);
            other.CameraA.Name = "Left";
            // Once another camera in the list is named Left, that name is taken. A pair checked
            // against its own current name passes.
            Assert.Equal("Another camera has this name.", vm.ValidateCameraName(right, "Left"));
            Assert.Equal("Another camera pair has this name.", vm.ValidateCameraPairName(new CameraPair(), other.Name));
            Assert.Null(vm.ValidateCameraPairName(other, other.Name));
        }

        [Fact]
        public void UpdateCameraLensFactor_GivesTheFocalLengthInPixels_AndSavesIt()
        {
            var pair = SmallPair();
            var vm = new CameraSetupViewModel();
            var camera = vm.CameraPairs.First(p => p.Id == pair.Id).CameraA;
            camera.CameraSettings.FocalLength = 25;
            camera.CameraSettings.PixelSize = 5;
            vm.UpdateCameraLensFactor();
            // The lens factor is focal length times 1000 divided by pixel size: 25 × 1000 / 5 =
            // 5000. The result is saved to the store.
            Assert.Equal(5000, CameraPair.LoadAll().Single(p => p.Id == pair.Id).CameraA.CameraSettings.LensFactor);
        }

        [Fact]
        public void CameraSetup_ReloadsOnManage_SoItKeepsACalibrationSavedMeanwhile()
        {
            var vm = new AdvancedSettingsViewModel(null) { CameraSetupViewModel = new CameraSetupViewModel() };
            vm.CameraSetupViewModel.AddCameraPairCommand.Execute(null);
            var added = vm.CameraSetupViewModel.CameraPairs.Last();
            // A new pair starts at 16 × 1000 / 5.3, about 3018.9.
            Assert.Equal(16 * 1000 / 5.3, added.CameraA.CameraSettings.LensFactor);
            var saved = CameraPair.LoadAll().Single(p => p.Id == added.Id);
            saved.Calibration.IsCalibrated = true;
            saved.Save();
            // Returning to Manage reloads the pairs, so the next save keeps the calibration saved
            // meanwhile.
            vm.ChangeView("Manage");
            vm.CameraSetupViewModel.UpdateCameraLensFactor();
            Assert.True(CameraPair.LoadAll().Single(p => p.Id == added.Id).IsCalibrated);
        }

        [Fact]
        public void CameraCalibration_SelectsTheFirstPairWhenNoneIs()
        {
            SmallPair();
            var vm = new CameraCalibrationViewModel();
            Assert.Same(vm.CameraPairs[0], vm.SelectedCameraPair);
        }

        [Fact]
        public void SetActive_LeavesOnePairAsTheCalibrationCamera()
        {
            var first = new CameraPairViewModel(SmallPair());
            var second = new CameraPairViewModel(SmallPair());
            first.SetActive.Execute(null);
            second.SetActive.Execute(null);
            // Making the second pair active takes the role from the first. Each view model
            // refreshes its flag only when asked.
            first.UpdateIsCalibrationCamera();
            second.UpdateIsCalibrationCamera();
            Assert.Equal((false, true), (first.IsCalibrationCamera, second.IsCalibrationCamera));
            Assert.Equal(second.Pair.Id, CameraPair.LoadCalibrationCamera().Id);
        }

        [Fact]
        public void ImportVerificationFile_TakesAToolWithALength_RefusesOthers()
        {
            var vm = new CameraCalibrationViewModel();
            var good = Path.GetFullPath("tool.xml");
            File.WriteAllText(good, "<VerificationTool Name=\"Bar 500\" Length=\"500.2\" />");
            var bad = Path.GetFullPath("bad.xml");
            File.WriteAllText(bad, "<VerificationTool Name=\"No length\" />");

            // Neither a tool without a Length nor a missing file adds an entry or throws.
            vm.ImportVerificationFileCommand.Execute(bad);
            vm.ImportVerificationFileCommand.Execute(Path.GetFullPath("missing.xml"));
            Assert.DoesNotContain(vm.Verifications, v => v.Name == "No length");

            vm.ImportVerificationFileCommand.Execute(good);
            Assert.Equal(("Bar 500", 500.2), (vm.SelectedVerification.Name, vm.SelectedVerification.Length));
            // A fresh view model lists the imported tool, so the import was stored.
            Assert.Contains(new CameraCalibrationViewModel().Verifications, v => v.Name == "Bar 500");
        }

        [Fact]
        public void CreateCalibration_SnapsOnTheTrigger_RefusesTooFewFullViews_CancelDropsTheImages()
        {
            var pair = SmallPair();
            pair.Calibration.Settings.Targets = 4;
            var vm = new CreateCalibrationViewModel(new CameraPairPreviewViewModel(pair, null, null, null), null, null);
            vm.StartCapturing();
            Assert.True(vm.CalibrationInProgress);

            // Creating stays disabled until three images are snapped. Each snap is waited for.
            for (int i = 1; i <= 3; i++)
            {
                Assert.False(vm.CreateCalibrationCommand.CanExecute(null));
                vm.SnapImageCommand.Execute(null);
                WaitFor(() => vm.SnappedImagesCount == i);
            }
            Assert.True(vm.CreateCalibrationCommand.CanExecute(null));
            vm.CreateCalibrationCommand.Execute(null);
            // Blank frames show no dots, so none of the three images counts. The pair stays
            // uncalibrated and capture goes on.
            Assert.Equal("0 of 3 images show all 4 dots; 3 are needed.", vm.StatusText);
            Assert.False(CameraPair.LoadAll().Single(p => p.Id == pair.Id).IsCalibrated);
            Assert.True(vm.CalibrationInProgress);

            vm.CancelCalibrationCommand.Execute(null);
            Assert.Equal((false, 0), (vm.CalibrationInProgress, vm.SnappedImagesCount));
            // After cancel, a trigger press no longer snaps, so the count stays 0.
            HardwareInterface.IsTriggerPressed = true;
            Thread.Sleep(100);
            Assert.Equal(0, vm.SnappedImagesCount);
            HardwareInterface.IsTriggerPressed = false;
        }

        [Fact]
        public void VerifyCalibration_RefusesAnUncalibratedPair()
        {
            var vm = new VerifyCalibrationViewModel(new CameraPairPreviewViewModel(SmallPair(), null, null, null), new VerificationToolViewModel { Length = 500 });
            vm.StartCapturing();
            // Capture does not start for an uncalibrated pair.
            Assert.Equal((false, "The camera pair is not calibrated."), (vm.VerificationInProgress, vm.StatusText));
        }

        [Fact]
        public void MeasureSphere_NeedsACalibratedCalibrationCamera_CancelStopsIt()
        {
            var preview = new TrackerViewPreviewViewModel(null);
            preview.CreateTrackerCommand.Execute(null);
            var pairVM = new CameraPairViewModel(SmallPair());
            pairVM.SetActive.Execute(null);
            preview.MeasureSphereCommand.Execute(null);
            // The calibration camera is set but uncalibrated, so measuring is refused.
            Assert.Equal((false, "Set a calibrated calibration camera first."), (preview.IsMeasuringSphere, preview.StatusText));

            pairVM.Pair.Calibration.IsCalibrated = true;
            pairVM.Pair.Save();
            preview.MeasureSphereCommand.Execute(null);
            Assert.True(preview.IsMeasuringSphere && preview.IsPerfOperation);
            HardwareInterface.IsTriggerPressed = true;
            // Blank frames hold no tracker, so a press keeps the measurement running and asks for
            // another press.
            WaitFor(() => preview.StatusText == "Tracker not found; press the trigger again.");

            preview.CancelSphereMeasurementCommand.Execute(null);
            Assert.Equal((false, false, "Sphere measurement cancelled."), (preview.IsMeasuringSphere, preview.IsPerfOperation, preview.StatusText));
            // Cancel clears both flags and then disables itself.
            Assert.False(preview.CancelSphereMeasurementCommand.CanExecute(null));
        }

        [Fact]
        public void CloudPreview_ShowsTheCalibrationCameraAtEachTriggerPress_UntilStopped()
        {
            new CameraPairViewModel(SmallPair()).SetActive.Execute(null);
            var cloud = new CloudTrackerContainerViewModel();
            cloud.StartPreview();
            var preview = cloud.CameraPairPreview;
            preview.Observers.Add(this);
            HardwareInterface.IsTriggerPressed = true;
            // A is set once a triggered frame arrives.
            WaitFor(() => preview.Pixels.A != null);

            cloud.StopCapturing();
            var shown = preview.Pixels.A;
            HardwareInterface.IsTriggerPressed = true;
            Thread.Sleep(100);
            // After stop, a press leaves the same frame object shown.
            Assert.Same(shown, preview.Pixels.A);
            HardwareInterface.IsTriggerPressed = false;
        }

        [Fact]
        public void Roi_IsSnappedToTheCameraSteps_ApplyThenClear()
        {
            // The dragged box, x 10 to 110 and y 10 to 40, is widened outward to steps of 8 and to
            // a height of at least 64, giving (8, 8, 104, 64).
            Assert.Equal(new Rectangle(8, 8, 104, 64), CameraPairPreviewViewModel.GetMinValidROIRect(110, 40, -100, -30, 640, 480));
            // The 64 by 64 minimum is pushed back inside the frame: 640 − 64 = 576 and 480 − 64 =
            // 416.
            Assert.Equal(new Rectangle(576, 416, 64, 64), CameraPairPreviewViewModel.GetMinValidROIRect(630, 470, 5, 5, 640, 480));

            var pair = SmallPair();
            var vm = new CameraPairPreviewViewModel(pair, null, null, null);
            vm.ApplyROI("B", new Rectangle(8, 8, 64, 64));
            // Applying saves the ROI to camera B and swaps Apply for Clear.
            Assert.Equal((true, false, true), (vm.ROIBApplied, vm.RoiBApplyButtonEnabled, vm.RoiBClearButtonEnabled));
            Assert.Equal(new Rectangle(8, 8, 64, 64), CameraPair.LoadAll().Single(p => p.Id == pair.Id).CameraB.CameraSettings.Roi);

            vm.ClearROI("B");
            Assert.Equal((false, false), (vm.ROIBApplied, vm.RoiBClearButtonEnabled));
            // Clearing saves an empty rectangle.
            Assert.True(CameraPair.LoadAll().Single(p => p.Id == pair.Id).CameraB.CameraSettings.Roi.IsEmpty);
        }

        [Fact]
        public void IOManagerLink_ConnectsDisconnects_AndFallsBackWhenUnreachable()
        {
            var messages = new List<string>();
            // Titles are recorded instead of shown, so the failure message can be counted.
            var controller = new IOMessagingController(new QueuedMessageBoxService((title, message) => messages.Add(title)) { AllowShowing = true });
            var vm = new IOViewModel(new Models.App(), controller) { UseIOManager = true, IOManagerAddress = "127.0.0.1" };
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // Port 0 lets the OS choose a free port, and the controller is pointed at it.
            controller.Port = ((IPEndPoint)listener.LocalEndpoint).Port;

            vm.ConnectCommand.Execute(null);
            // The started listener completes connections in its backlog without an Accept call, so
            // either connected status counts.
            WaitFor(() => vm.ConnStatus is IOManConnStatus.IOManConnConnected or IOManConnStatus.IOManConnConnectedWithCamera);
            // Turning UseIOManager off disconnects at once.
            vm.UseIOManager = false;
            Assert.Equal(IOManConnStatus.IOManConnDisconnected, vm.ConnStatus);

            listener.Stop();
            vm.ConnectCommand.Execute(null);
            // With the listener stopped, the connect fails, one message is shown and the status
            // stays disconnected.
            WaitFor(() => messages.Count == 1);
            Assert.Equal(IOManConnStatus.IOManConnDisconnected, vm.ConnStatus);
        }
    }
}
