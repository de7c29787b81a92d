/*
 * Tests capture, procedures, recording and the results screens. VerifyViewModel runs the capture;
 * the noise test and DriveViewContainerViewModel work through it, and RecordingStatusViewModel
 * gathers counts such as missed samples, which then appear in ResultViewModel. Capture stops
 * asynchronously, so the tests poll with WaitFor instead of checking at once. Procedure,
 * measurement, scale and result data are checked by building new view models that read them back
 * from storage.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using PellaRen.Common.Models;
using PellaRen.Common.Models.Utilities;
using PellaRen.Common.ViewModels;
using Xunit;
using static PellaRen.Common.Tests.Waiting;
using Direction = PellaRen.Common.ViewModels.ProcedureViewModel.MoveMeasurementDirection;

namespace PellaRen.Common.Tests
{
    /// <summary>
    /// Verify, measurement and results screens: capture, procedures, recording and the graph.
    /// </summary>
    public class MeasurementTests
    {
        [Fact]
        public void Capture_StopEndsIt_ButARestartRightAfterKeepsCapturing()
        {
            var verify = new VerifyViewModel(new AppSettingsViewModel(null), new RecordingStatusViewModel());
            verify.StartCapturing();
            Assert.True(verify.IsCapturing);

            // As the referencing and tracker screens do around ReloadData.
            verify.StopCapturing();
            verify.StartCapturing();
            // The pause gives any pending stop time to take effect; IsCapturing must still be true
            // afterwards, so a stop followed at once by a start keeps capturing.
            Thread.Sleep(100);
            Assert.True(verify.IsCapturing);

            verify.StopCapturing();
            // Stopping finishes asynchronously, so the test polls for up to 5 s until IsCapturing
            // turns false.
            WaitFor(() => !verify.IsCapturing);
        }

        [Fact]
        public void NoiseTest_StopEndsTheCaptureItStarted()
        {
            var verify = new VerifyViewModel(new AppSettingsViewModel(null), new RecordingStatusViewModel());
            var noise = new ViewModels.NoiseTest.NoiseTestContainerViewModel(verify);
            noise.StartNoiseTest();
            Assert.True(verify.IsCapturing);

            noise.StopNoiseTest();
            WaitFor(() => !verify.IsCapturing);
        }

        [Fact]
        public void Capture_ShowsFramesInObservedPreviewsOnly()
        {
            new CameraPair().Save();
            new CameraPair().Save();
            var verify = new VerifyViewModel(new AppSettingsViewModel(null), null);
            verify.StartCapturing();
            var (observed, unobserved) = (verify.CameraPairPreviews[0], verify.CameraPairPreviews[1]);
            // Only the first preview gets an observer, and the test object itself is used as that
            // observer.
            observed.Observers.Add(this);

            WaitFor(() => observed.Pixels.A != null);
            verify.StopCapturing();
            WaitFor(() => !verify.IsCapturing);
            // The second preview had no observer during the whole capture, so it must never have
            // received pixels.
            Assert.Null(unobserved.Pixels.A);
        }

        [Fact]
        public void Preview_ShowsFrameThroughOffsetStrideAndLevels()
        {
            var pair = new CameraPair();
            pair.CameraA.CameraSettings.MaxImageSize = pair.CameraB.CameraSettings.MaxImageSize = new Size(2, 2);
            var preview = new CameraPairPreviewViewModel(pair, new AppSettingsViewModel(null) { ScaleMin = 10, ScaleMax = 60 }, null, null);
            preview.Observers.Add(this);

            // As the view's Apply button sets them: one byte skipped, rows three bytes apart.
            lock (ImageUtilities.DIM_LOCK)
                (ImageUtilities.IMG_PTR_OFFS, ImageUtilities.IMG_PTR_STRIDE) = (1, 3);
            // For a 2x2 image, offset 1 and stride 3, row 0 reads bytes 5 and 20 and row 1 reads
            // bytes 60 and 200; levels 10 to 60 map these to 0 (below min), (20-10)*255/50 = 51,
            // 255, and 255 (clamped).
            var frame = new byte[] { 30, 5, 20, 30, 60, 200 };
            preview.ShowFrames(frame, frame);
            // The offset and stride go back to zero under the same lock, so later tests read
            // frames without them.
            lock (ImageUtilities.DIM_LOCK)
                (ImageUtilities.IMG_PTR_OFFS, ImageUtilities.IMG_PTR_STRIDE) = (0, 0);
            Assert.Equal(new byte[] { 0, 51, 255, 255 }, preview.Pixels.A);
        }

        [Fact]
        public void ScaleSettings_LoadGivesWhatWasSaved_DefaultsAreStoredToo()
        {
            // Values are saved on one instance and loaded on another, so they must pass through
            // storage.
            new AppSettingsViewModel(null) { ScaleMin = 10, ScaleMax = 200 }.SaveScaleSettings();
            var settings = new AppSettingsViewModel(null);
            settings.LoadScaleSettings();
            Assert.Equal((10, 200), (settings.ScaleMin, settings.ScaleMax));

            // SetDefaultImageSettings also stores the defaults 0 and 255, so the later unsaved
            // ScaleMin change is overwritten on load.
            settings.SetDefaultImageSettings();
            settings.ScaleMin = 50;
            settings.LoadScaleSettings();
            Assert.Equal((0, 255), (settings.ScaleMin, settings.ScaleMax));
        }

        [Fact]
        public void Procedures_RenamesRefuseEmptyAndTakenNames_MeasurementsMove()
        {
            var setup = new ProcedureSetupViewModel();
            setup.AddProcedure();
            setup.AddProcedure();
            var procedure = setup.SelectedProcedure;
            // The first procedure already has the name Procedure 1, and a blank name is refused,
            // so neither assignment changes Procedure 2.
            procedure.Name = "Procedure 1";
            procedure.Name = " ";
            Assert.Equal("Procedure 2", procedure.Name);
            procedure.Name = "Braking";

            setup.AddMeasurement();
            setup.AddMeasurement();
            var second = setup.SelectedMeasurement;
            // Renaming Measurement 2 to a name already in use, or to an empty name, is refused.
            setup.RenameMeasurement_VM("Measurement 1", "Measurement 2");
            setup.RenameMeasurement_VM("", "Measurement 2");
            Assert.Equal("Measurement 2", second.Name);
            setup.RenameMeasurement_VM("Stop", "Measurement 2");

            // The selected second measurement, now Stop, moves up twice; the second move, made at
            // the top, changes nothing, which leaves Stop before Measurement 1.
            setup.MoveMeasurement_VM(Direction.Up);
            setup.MoveMeasurement_VM(Direction.Up);
            // A new ProcedureSetupViewModel reads from storage, which shows that the rename and
            // the moves were saved.
            var saved = new ProcedureSetupViewModel().Procedures.Single(p => p.Procedure.Id == procedure.Procedure.Id);
            Assert.Equal("Braking", saved.Name);
            Assert.Equal(new[] { "Stop", "Measurement 1" }, saved.Measurements.Select(m => m.Name));
        }

        [Fact]
        public void Recording_ResultReachesResultsScreen()
        {
            // The saved camera pair is marked calibrated before recording starts.
            new CameraPair { Calibration = { IsCalibrated = true } }.Save();
            var recording = new RecordingStatusViewModel();
            var verify = new VerifyViewModel(new AppSettingsViewModel(null), recording);
            var drive = new DriveViewContainerViewModel(verify, recording);
            var results = new ResultViewModel();
            drive.ProcedureSetupViewModel.AddProcedure();
            drive.ProcedureSetupViewModel.AddMeasurement();
            drive.ProcedureSetupViewModel.AddMeasurement();
            var first = drive.ProcedureSetupViewModel.SelectedProcedure.Measurements[0];
            // The first of two measurements is selected, so the last check can see that the
            // selection moved on after stopping.
            drive.ProcedureSetupViewModel.SelectedMeasurement = first;

            drive.StartRecording();
            // The stand-in cameras give blank frames: the engine finds no tracker in them.
            WaitFor(() => recording.MissedSampleCount > 0);
            var result = drive.StopRecording();
            verify.StopCapturing();

            // The ResultViewModel was built before recording, yet the new result must appear in
            // its Results, found by the Id that StopRecording returns.
            var shown = results.Results.Single(r => r.Id == result.Id);
            Assert.Equal((first.Name, 0), (shown.MeasurementName, shown.SampleCount));
            Assert.True(shown.MissedSamples > 0);
            // After stopping, the selection has moved off the first measurement.
            Assert.NotSame(first, drive.ProcedureSetupViewModel.SelectedMeasurement);
        }

        [Fact]
        public void Graph_SeriesFollowTheChosenAxes()
        {
            var result = new MeasurementResult { ProcedureName = "Graph", MeasurementName = "Run", StartTime = DateTime.Now };
            result.Samples.Add(new PoseSample { T = 0.5, X = 1, Z = 3, RZ = 6 });
            result.Samples.Add(new PoseSample { T = 1.5, X = 2, Z = 4, RZ = 7 });
            result.Save();
            var graph = new ResultViewModel().GraphViewModel;
            graph.SelectedResult = graph.Results.Single(r => r.Id == result.Id);

            graph.SelectedYAxisType = AxisType.Z;
            // With the default X axis, which gives T, and Y set to Z, the series is Line and the
            // points are (T, Z): (0.5, 3) and (1.5, 4).
            Assert.Equal("Line", graph.GetSeries());
            Assert.Equal(new[] { (0.5, 3.0), (1.5, 4.0) }, graph.GraphData[result.Id].Select(p => (p.X, p.Y)));

            graph.SelectedXAxisType = AxisType.X;
            graph.SelectedYAxisType = AxisType.RZ;
            // With X set to X and Y set to RZ, the series becomes Point and the points are (X,
            // RZ): (1, 6) and (2, 7).
            Assert.Equal("Point", graph.GetSeries());
            Assert.Equal(new[] { (1.0, 6.0), (2.0, 7.0) }, graph.GraphData[result.Id].Select(p => (p.X, p.Y)));
            // The dictionary holds one entry, which maps the selected result to its Name.
            Assert.Equal(result.Name, graph.ResultIdToNameDict.Single().Value);
        }
    }
}
