/*
 * Tests the setup screens that edit the active session: creating, renaming and changing sessions,
 * hardware columns that place tracker groups on locations, editing tracker groups and clouds,
 * environment calculations, checking and correcting imbalance, and tracked object names. The
 * screens share App.ActiveSession and storage, so a change made in one view model is checked by
 * reloading with Session.Load or by building another screen. SavedSession stores a tracker group
 * and a session with one location that holds it. LocationScreens builds a MainViewModel whose
 * location screens follow the active session. SetPlane fills a definition with four points on a
 * tilted plane for the imbalance tests.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PellaRen.Common.Models;
using PellaRen.Common.Services;
using PellaRen.Common.Utilities;
using PellaRen.Common.ViewModels;
using PellaRen.Common.ViewModels.EnvironmentSetupView;
using PellaRen.Common.ViewModels.IdentifyView;
using PellaRen.Common.ViewModels.SessionSetup;
using PellaRen.Common.ViewModels.WheelSetup;
using Xunit;

namespace PellaRen.Common.Tests
{
    /// <summary>
    /// Session setup, hardware setup, tracker configuration and identify.
    /// </summary>
    public class SessionSetupTests
    {
        // A saved session with one location holding a saved tracker group of the given trackers.
        private static (Session Session, TrackerGroup Group) SavedSession(string name, params int[] trackerIds)
        {
            // The group is saved before the session, so the location refers to a stored group id.
            var group = new TrackerGroup { Type = TrackerGroupType.SWTracker, ListOfTrackerID = trackerIds.ToList() };
            group.Save();
            var session = new Session { Name = name, LocDefinitions = { new LocationDefinition { Name = "Left front", TrackerGroupIds = { group.Id } } } };
            session.Save();
            return (session, group);
        }

        // The main view model with the screens built from the active session's locations.
        private static MainViewModel LocationScreens() => new MainViewModel
        {
            HardwareSetupViewModel = new HardwareSetupViewModel(),
            IdentifyViewModel = new IdentifyViewModel(new CommonTrackedObjectsViewModel()),
            TGVerifyContainerViewModel = new TGVerifyContainerViewModel(null, null)
        };

        [Fact]
        public void SessionRename_RefusesAnEmptyOrTakenName_AndStoresTheSessionUnderTheCleanedName()
        {
            new Session { Name = "Rename one" }.Save();
            new Session { Name = "Rename two" }.Save();
            var vm = new SessionSetupViewModel();
            vm.ReloadData();
            vm.SelectedSession = vm.Sessions.First(s => s.Name == "Rename one");
            var rename = new SessionRenameWindowViewModel(vm.SelectedSession.Name, vm.Sessions.Select(s => s.Name).ToList());

            // " :? " cleans to an empty name and "rename TWO" matches an existing name regardless
            // of case, so both are refused; the session's own name is allowed, and so is "Rename
            // three?", because its cleaned form is not taken.
            rename.NewName = " :? ";
            Assert.False(rename.ValidateName().Item1);
            rename.NewName = "rename TWO";
            Assert.False(rename.ValidateName().Item1);
            rename.NewName = "Rename one";
            Assert.True(rename.ValidateName().Item1);
            rename.NewName = "Rename three?";
            Assert.True(rename.ValidateName().Item1);

            // The name is stored after cleaning, which drops the question mark; the setter also
            // moves the saved file, so the old name no longer loads.
            vm.SelectedSession.Name = NameUtilities.CleanName(rename.NewName);
            vm.ReloadData();
            Assert.Equal("Rename three", vm.SelectedSession.Name);
            Assert.Null(Session.Load("Rename one"));
        }

        [Fact]
        public void NewSession_RefusesAnEmptyOrTakenName_ThenIsSavedSelectedAndActive()
        {
            new Session { Name = "Taken" }.Save();
            var vm = new SessionSetupViewModel();
            vm.ReloadData();
            // With no current name, every existing name counts as taken, and the initial empty
            // NewName is refused.
            var dialog = new SessionRenameWindowViewModel(null, vm.Sessions.Select(s => s.Name).ToList());
            Assert.False(dialog.ValidateName().Item1);
            dialog.NewName = "taken";
            Assert.False(dialog.ValidateName().Item1);
            dialog.NewName = "Fresh";
            Assert.True(dialog.ValidateName().Item1);

            // CreateSession saves the new session, selects it and makes it the active session.
            vm.CreateSession(dialog.NewName);
            Assert.Equal("Fresh", vm.SelectedSession.Name);
            Assert.Same(vm.SelectedSession, App.ActiveSession);
            Assert.NotNull(Session.Load("Fresh"));
        }

        [Fact]
        public void SessionChange_MakesItActive_AndRebuildsTheLocationScreens()
        {
            var session = new Session { Name = "Change" };
            session.Save();
            var main = LocationScreens();
            var vm = new SessionSetupViewModel();
            vm.ReloadData();
            vm.SelectedSession = vm.Sessions.First(s => s.Name == "Change");
            // Selecting right rear before SessionChanged adds that location; the checks find it
            // saved and shown in the hardware columns and identify tabs of the MainViewModel built
            // earlier.
            vm.RightRearSelected = true;
            vm.SessionChanged();

            Assert.Same(vm.SelectedSession, App.ActiveSession);
            Assert.Equal(SessionSetupViewModel.RightRear, Session.Load("Change").LocDefinitions.Single().Name);
            Assert.Equal(SessionSetupViewModel.RightRear, main.HardwareSetupViewModel.Columns.Single().Name);
            Assert.Equal(SessionSetupViewModel.RightRear, main.IdentifyViewModel.LocationTabs.Single().ContentVM.LocationName);
        }

        [Fact]
        public void LocationAddedToTheActiveSession_GetsAnIdentifyTabAndATrackerColumnWhenShown()
        {
            var (session, _) = SavedSession("Shown", 1);
            App.ActiveSession = session;
            var main = LocationScreens();
            var sessionScreen = new SessionSetupViewModel();
            sessionScreen.ReloadData();
            sessionScreen.RightRearSelected = true;
            // Showing Hardware builds its columns from the active session, which now includes
            // right rear; index 0 then places a tracker group there.
            main.ChangeView("Hardware");
            main.HardwareSetupViewModel.Columns.Single(c => c.Name == SessionSetupViewModel.RightRear).TGListSelIndex = 0;

            // The Identify and Tracker screens are rebuilt as they are shown, and each lists both
            // locations in the session's order.
            main.ChangeView("Identify");
            main.ChangeView("Tracker");
            var locations = new[] { "Left front", SessionSetupViewModel.RightRear };
            Assert.Equal(locations, main.IdentifyViewModel.LocationTabs.Select(t => t.ContentVM.LocationName));
            Assert.Equal(locations, main.TGVerifyContainerViewModel.TGCoordinatesTab.ContentVM.TGVerifyColumns.Select(c => c.LocationName));
        }

        [Fact]
        public void HardwareColumn_APickedTrackerGroupIsPlacedAndRecorded_ThenRemoved()
        {
            var group = new TrackerGroup { Type = TrackerGroupType.Cloud };
            group.Save();
            App.ActiveSession = new Session { Name = "Hardware", LocDefinitions = { new LocationDefinition { Name = "Engine" } } };
            var hardware = new HardwareSetupViewModel();
            hardware.ReloadData();
            var column = hardware.Columns.Single();

            // Setting the list index is enough: the column saves the group id on the location and
            // the group in the active acquisition.
            column.TGListSelIndex = column.AvailableTrackerGroups.FindIndex(tg => tg.TrackerGroup.Id == group.Id);
            Assert.Equal(group.Id, Session.Load("Hardware").LocDefinitions.Single().TrackerGroupIds.Single());
            Assert.Equal(group.Id, Session.Load("Hardware").ActiveAcquisition.TrackerGroupCollection.Single().Id);

            // Removing the group empties the acquisition's collection in storage.
            column.RemoveTrackerGroupCommand.Execute(null);
            Assert.Empty(Session.Load("Hardware").ActiveAcquisition.TrackerGroupCollection);
        }

        [Fact]
        public void TrackerGroups_AreMadeTypedGivenAndRelievedOfTrackers_AndDeleted_AsSaved()
        {
            new TrackerViewModel { Id = 71, Name = "Left" }.Save();
            var hardware = new HardwareSetupViewModel();
            hardware.ReloadData();
            // Reads the group back from storage, or gives null once it has been deleted.
            TrackerGroup Saved(Guid id) => TrackerGroup.LoadAll().SingleOrDefault(g => g.Id == id);

            hardware.CreateTrackerGroupCommand.Execute(null);
            var id = hardware.SelectedTrackerGroup.TrackerGroup.Id;
            // The type change and the added tracker are each saved straight away, so Saved(id)
            // sees them without an explicit save.
            hardware.SelectedTrackerGroup.Type = TrackerGroupType.GridTracker;
            hardware.SelectedTracker = hardware.Trackers.Single(t => t.Id == 71);
            hardware.AddTrackerCommand.Execute(null);
            Assert.Equal(TrackerGroupType.GridTracker, Saved(id).Type);
            Assert.Equal(71, Saved(id).ListOfTrackerID.Single());
            // GroupTrackers shows the name stored with tracker 71.
            Assert.Equal("Left", hardware.GroupTrackers.Single().Name);

            hardware.SelectedGroupTracker = hardware.GroupTrackers.Single();
            hardware.RemoveTrackerCommand.Execute(null);
            Assert.Empty(Saved(id).ListOfTrackerID);
            hardware.DeleteTrackerGroupCommand.Execute(null);
            Assert.Null(Saved(id));

            var clouds = new CloudTrackerContainerViewModel();
            // The cloud screen creates groups of type Cloud; deleting one removes it from storage
            // and from the tab's list.
            clouds.CreateCloudCommand.Execute(null);
            id = clouds.CloudTab.ContentVM.SelectedTrackerGroup.TrackerGroup.Id;
            Assert.Equal(TrackerGroupType.Cloud, Saved(id).Type);
            clouds.DeleteCloudCommand.Execute(null);
            Assert.Null(Saved(id));
            Assert.DoesNotContain(clouds.CloudTab.ContentVM.TrackerGroups, g => g.TrackerGroup.Id == id);
        }

        [Fact]
        public void EnvironmentCalculations_KeepOnlySetupsThatMeetTheEnvironment_OrNone()
        {
            var vm = new EnvironmentSetupViewModel { MinStandoff = 1000, MaxStandoff = 3000, MinFramerate = 100 };
            // Wait blocks until the calculation ends; every row kept must reach the 100
            // frame-per-second minimum.
            vm.getCalculations().Wait();
            Assert.NotEmpty(vm.EnvList);
            Assert.All(vm.EnvList, row => Assert.True(row.Framerate >= 100));

            // The test expects no setup to reach 1000 frames per second within these standoffs, so
            // the list comes back empty.
            vm.MinFramerate = 1000;
            vm.getCalculations().Wait();
            Assert.Empty(vm.EnvList);
        }

        [Fact]
        public void VerifyImbalance_RefusesWithoutASelectedGroupOrAPlane_ThenStoresTheShims()
        {
            var titles = new List<string>();
            // AllowShowing is set at once, so each message is recorded as it is raised.
            MainViewModel.MessageBoxService = new QueuedMessageBoxService((title, message) => titles.Add(title)) { AllowShowing = true };
            var (session, _) = SavedSession("Verify", 1, 2, 3, 4);
            App.ActiveSession = session;
            var container = new TGVerifyContainerViewModel(null, null);
            container.ReloadData();
            var verify = container.TGCoordinatesTab.ContentVM;
            var definition = verify.TGVerifyColumns.Single().TrackerGroupDefinition;

            // With no selected column the first call gives No Tracker Group; the second call has a
            // selection but no coordinates, so verification fails.
            verify.VerifyImbalance();
            verify.TGVerifyColumns.Single().IsSelected = true;
            verify.VerifyImbalance();
            Assert.Equal(new[] { "No Tracker Group", "Verify Imbalance Failed." }, titles);
            // The correct imbalance check "verify first" holds until a verify gives shims.
            Assert.Null(definition.WheelAlignmentResult);

            // A slope of 0.1 lifts the X-axis trackers to Y = 10 and -10 and leaves the Z-axis
            // ones at 0; for this tilt the expected shims are 8.66, 17.32 and 0, kept both in the
            // view model and in the saved session.
            SetPlane(definition, 0.1);
            verify.VerifyImbalance();
            Assert.Equal(new[] { 8.66, 17.32, 0 }, definition.WheelAlignmentResult.Shims);
            Assert.Equal(new[] { 8.66, 17.32, 0 }, Session.Load("Verify").TrackerGroupDefinitions.Single().Shims);
        }

        [Fact]
        public async Task CorrectImbalance_MeasuresAgainOnTheTrigger_ClosingDropsTheResult_AcceptKeepsIt()
        {
            var definition = new TGDefinitionViewModel(new TrackerGroupDefinition());
            SetPlane(definition, 0.1);
            var dialog = new WheelAlignmentDialogViewModel(definition, new TrackerGroup(), new LocationDefinition());
            // CorrectImbalance fills WheelAlignmentResultsTemp before its task ends, so the shim
            // can be checked while the dialog is still running.
            var run = dialog.CorrectImbalance();
            Assert.Equal(17.32, definition.WheelAlignmentResultsTemp.Shims[1]);
            // Cancelling ends the run, leaves Accepted false and drops the temporary result.
            dialog.CancelResultsCommand.Execute(null);
            await run;
            Assert.False(dialog.Accepted);
            Assert.Null(definition.WheelAlignmentResultsTemp);

            run = dialog.CorrectImbalance();
            // The plane is levelled before the trigger is pressed, so the next measurement should
            // give zero shims.
            SetPlane(definition, 0);
            HardwareInterface.IsTriggerPressed = true;
            // The press is taken on the dialog's next poll; wait (at most 5 s) for the new measurement.
            for (var i = 0; i < 500 && definition.WheelAlignmentResultsTemp.Shims[0] != 0; i++)
                await Task.Delay(10);
            dialog.AcceptCommand.Execute(null);
            await run;
            Assert.True(dialog.Accepted);
            // Accepting keeps the temporary result, which now holds the level plane's zero shims.
            Assert.Equal(new double[] { 0, 0, 0 }, definition.WheelAlignmentResultsTemp.Shims);
        }

        [Fact]
        public void TrackedObjects_ATakenNameIsRefused_RenameExchangeAndResetAreStored()
        {
            var (session, _) = SavedSession("Identify", 1, 2);
            App.ActiveSession = session;
            var common = new CommonTrackedObjectsViewModel();
            var location = new IdentifyOnLocationViewModel(session, session.LocDefinitions.Single(), common);
            var (first, second) = (location.TrackedObjects[0], location.TrackedObjects[1]);

            first.RenameText = "Tracker 2";
            // "Tracker 2" is the second object's name, so the command cannot run, and executing it
            // anyway leaves "Tracker 1".
            Assert.False(first.RenameCommand.CanExecute(null));
            first.RenameCommand.Execute(null);
            Assert.Equal("Tracker 1", first.Name);

            first.RenameText = "Left mirror";
            first.RenameCommand.Execute(null);
            first.ExchangeTarget = second;
            // Exchange swaps the two names; the session stores names by tracker id, so 1 holds
            // "Tracker 2" and 2 holds "Left mirror".
            first.ExchangeCommand.Execute(null);
            Assert.Equal(("Tracker 2", "Left mirror"), (first.Name, second.Name));
            Assert.Equal(new Dictionary<int, string> { [1] = "Tracker 2", [2] = "Left mirror" }, Session.Load("Identify").LocDefinitions.Single().TrackedObjectNames);

            common.Reload();
            // Renaming in the shared list replaces the stored name and updates tracker 2's entry
            // in the session.
            common.RenameTrackedObjects("Right mirror", "Left mirror");
            Assert.Contains("Right mirror", TrackedObjectName.Enumerate());
            Assert.DoesNotContain("Left mirror", TrackedObjectName.Enumerate());
            Assert.Equal("Right mirror", Session.Load("Identify").LocDefinitions.Single().TrackedObjectNames[2]);

            location.RefreshTrackedObjects();
            // Reset on tracker 1 removes its entry, so only tracker 2's custom name stays stored.
            location.TrackedObjects[0].ResetCommand.Execute(null);
            Assert.Equal(new Dictionary<int, string> { [2] = "Right mirror" }, Session.Load("Identify").LocDefinitions.Single().TrackedObjectNames);
        }

        // Four trackers on a circle of 100 mm whose plane leans by slope (Y along X).
        private static void SetPlane(TGDefinitionViewModel definition, double slope)
        {
            // Clearing first lets the same definition be set to another slope between
            // measurements.
            definition.DefinitionCoordinates.Clear();
            // The points at x = 100 and -100 get Y = slope * x, and the two on the Z axis stay at
            // Y = 0.
            foreach (var (x, z) in new[] { (100.0, 0.0), (-100.0, 0.0), (0.0, 100.0), (0.0, -100.0) })
                definition.DefinitionCoordinates.Add(new DefinitionCoordinate { X = x, Y = slope * x, Z = z });
        }
    }
}
