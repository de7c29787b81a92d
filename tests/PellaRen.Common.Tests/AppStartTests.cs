/*
 * Tests the application's start and shutdown: message boxes that are held back until startup
 * allows them, switching the main screens so one is visible with a step back, IO settings kept
 * across view model instances, and a close followed by a restart that must bring back the active
 * session and camera resolution. The tests depend on static state such as
 * MainViewModel.MessageBoxService, MainViewModel.Current, Models.App.ActiveSession,
 * HardwareInterface and AppManager.HardwareInterface, so each test sets what it needs before it
 * acts.
 */
using System.Collections.Generic;
using System.Linq;
using PellaRen.Common.Models;
using PellaRen.Common.Services;
using PellaRen.Common.ViewModels;
using Xunit;

namespace PellaRen.Common.Tests
{
    public class AppStartTests
    {
        [Fact]
        public void ShowMessage_WaitsUntilStartupHasFinished()
        {
            var shown = new List<string>();
            // The callback records only the title, so the assertions compare titles in the order
            // the messages were shown.
            var service = new QueuedMessageBoxService((title, message) => shown.Add(title));
            MainViewModel.MessageBoxService = service;
            MainViewModel.ShowMessage("No Tracker Group", "Please select a tracker group");
            MainViewModel.ShowMessage("No Active Session", "An active session is required");
            // AllowShowing is still false, so both messages wait in the queue.
            Assert.Empty(shown);

            // Setting AllowShowing shows the queued messages right away, in the order they were
            // queued, with no further call.
            service.AllowShowing = true;
            Assert.Equal(new[] { "No Tracker Group", "No Active Session" }, shown);
        }

        [Fact]
        public void ChangeViewCommand_ShowsOneScreen_ChangeToPrevViewReturnsFromAdvanced()
        {
            var vm = new MainViewModel();
            Assert.Same(vm, MainViewModel.Current);
            Assert.True(vm.SessionViewVisible);

            vm.ChangeViewCommand.Execute("Hardware");
            vm.ChangeViewCommand.Execute("Measure");
            // Running Measure a second time must still leave exactly one screen visible; the tuple
            // checks the session, hardware and drive flags together.
            vm.ChangeViewCommand.Execute("Measure");
            Assert.Equal((false, false, true), (vm.SessionViewVisible, vm.HardwareViewVisible, vm.DriveViewVisible));
            // ChangeToPrevView goes back to the screen shown before Measure, which is Hardware,
            // not the session screen.
            vm.ChangeToPrevView();
            Assert.Equal((true, false), (vm.HardwareViewVisible, vm.DriveViewVisible));

            vm.ChangeViewCommand.Execute("Advanced");
            Assert.False(vm.HardwareViewVisible);
            // Going back from Advanced also returns to Hardware, the screen shown before it.
            vm.ChangeToPrevView();
            Assert.True(vm.HardwareViewVisible);
        }

        [Fact]
        public void IOSettings_AreReadBackByTheNextStart()
        {
            // This view model is thrown away, so its setters must store the values for a new
            // IOViewModel built on a new App to read them back.
            new IOViewModel(new Models.App(), new AppManager(null).IOMessagingController) { UseIOManager = true, IOManagerAddress = "localhost" };
            var next = new IOViewModel(new Models.App(), new AppManager(null).IOMessagingController);
            Assert.Equal((true, "localhost"), (next.UseIOManager, next.IOManagerAddress));
        }

        [Fact]
        public void CloseApplication_ReleasesTheDevices_AndTheNextStartupRoutineRestoresTheActiveSession()
        {
            // An earlier run: a tracker group, a session holding it and the calibration camera pair saved.
            var group = new TrackerGroup { Type = TrackerGroupType.Reference };
            group.Save();
            var session = new Session { Name = "Earlier run" };
            session.ActiveAcquisition.TrackerGroupCollection.Add(group);
            session.Save();
            var calibrationCamera = new CameraPair();
            calibrationCamera.CameraA.CameraSettings.MaxImageSize = new System.Drawing.Size(640, 480);
            // Activating this pair saves it as the calibration camera, whose 640x480 size the next
            // start must pick up.
            new CameraPairViewModel(calibrationCamera).SetActive.Execute(null);
            var earlier = new AppManager(null);
            Models.App.ActiveSession = session;
            // The earlier run starts at 1280x1024, so the later 640x480 check shows the resolution
            // comes from the saved camera pair and not from this run.
            AppManager.AssignAndInitializeHardwareInterface(HardwareInterface.CreateAndReturnHWInterface(1280, 1024), true);
            earlier.CloseApplication();
            // After closing, the hardware interface must have stopped listening and the IO
            // messaging controller must report disconnected.
            Assert.Equal((false, IOManConnStatus.IOManConnDisconnected), (HardwareInterface.IsListening, earlier.IOMessagingController.ConnStatus));

            // The next start.
            var app = new Models.App();
            new SplashScreenViewModel().StartupRoutine(app, new AppManager(null));
            // The session is read back from storage, so it is a different object with the same
            // name.
            Assert.NotSame(session, Models.App.ActiveSession);
            Assert.Equal("Earlier run", Models.App.ActiveSession.Name);
            // The restored session's tracker group is the same instance held in the new App's
            // TrackerGroups, not a separate copy.
            Assert.Same(app.TrackerGroups.Single(g => g.Id == group.Id), Models.App.ActiveSession.ActiveAcquisition.TrackerGroupCollection.Single());
            Assert.Equal((640, 480), (AppManager.HardwareInterface.XResolution, AppManager.HardwareInterface.YResolution));

            // A session closed with none active starts with none.
            Models.App.ActiveSession = null;
            // Closing again with no active session must clear what was stored, so the next start
            // leaves ActiveSession null.
            earlier.CloseApplication();
            new SplashScreenViewModel().StartupRoutine(app, new AppManager(null));
            Assert.Null(Models.App.ActiveSession);
        }
    }
}
