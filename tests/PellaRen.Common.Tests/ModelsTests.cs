/*
 * Tests saving and reloading the model types: sessions, camera pairs, tracker groups, the
 * tolerances kept by App and tracked object names, plus the name cleaning applied to file names.
 * Each test writes through Save or a setter and then checks what Load, LoadAll, Enumerate or a new
 * App returns, so the tests share persistent storage.
 */
using System.Collections.Generic;
using System.Linq;
using PellaRen.Common;
using PellaRen.Common.Models;
using PellaRen.Common.Utilities;
using Xunit;

// The view models share static state (the active session, the hardware trigger): test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PellaRen.Common.Tests
{
    public class ModelsTests
    {
        [Fact]
        public void Session_SaveAndReload()
        {
            var group = new TrackerGroup { Type = TrackerGroupType.SWTracker, ListOfTrackerID = { 4, 7 } };
            var session = new Session { Name = "Front axle" };
            session.LocDefinitions.Add(new LocationDefinition { TrackerGroupIds = { group.Id } });
            session.ActiveAcquisition.TrackerGroupCollection.Add(group);
            session.Save();

            // Loading by name must bring back the group id in the location definition and the
            // group itself, with its type and tracker list, in the active acquisition.
            var loaded = Session.Load("Front axle");
            Assert.Equal(group.Id, loaded.LocDefinitions.Single().TrackerGroupIds.Single());
            var loadedGroup = loaded.ActiveAcquisition.TrackerGroupCollection.Single();
            Assert.Equal((group.Id, TrackerGroupType.SWTracker), (loadedGroup.Id, loadedGroup.Type));
            Assert.Equal(new[] { 4, 7 }, loadedGroup.ListOfTrackerID);
            Assert.Contains(Session.LoadAll(), s => s.Name == "Front axle");
        }

        [Fact]
        public void Session_RenamingASavedSessionMovesItsFile_AnUnsavedOneWritesNothing()
        {
            var session = new Session { Name = "Before" };
            session.Save();
            // Renaming a saved session moves its stored file, so the old name no longer loads.
            session.Name = "After";
            Assert.Null(Session.Load("Before"));
            Assert.Equal("After", Session.Load("After").Name);

            // Renaming a session that was never saved must not write a file under the new name.
            new Session { Name = "Unsaved" }.Name = "Still unsaved";
            Assert.Null(Session.Load("Still unsaved"));
        }

        /// <summary>
        /// The characters &lt;, &gt;, :, ? and the trailing period are dropped, and the surrounding
        /// and inner whitespace ends as one space: " Se&lt;s&gt;sion:\t 1?. " gives "Session 1".
        /// </summary>
        [Fact]
        public void CleanName_DropsCharactersAFileNameCannotHold()
            => Assert.Equal("Session 1", NameUtilities.CleanName(" Se<s>sion:\t 1?. "));

        [Fact]
        public void CameraPair_SaveKeepsCalibrationSettings()
        {
            var pair = new CameraPair();
            pair.Calibration.Settings.NominalSize = new System.Drawing.Size(9, 7);
            pair.Calibration.Settings.Targets = 63;
            pair.Save();

            var loaded = CameraPair.LoadAll().Single(p => p.Id == pair.Id);
            // Setting calibration settings alone does not mark the pair calibrated, so
            // IsCalibrated loads as false.
            Assert.Equal((new System.Drawing.Size(9, 7), 63, false), (loaded.Calibration.Settings.NominalSize, loaded.Calibration.Settings.Targets, loaded.IsCalibrated));
        }

        [Fact]
        public void App_HoldsTheSavedTrackerGroups()
        {
            var group = new TrackerGroup { Type = TrackerGroupType.Cloud };
            group.Save();
            // A new App loads the saved tracker groups when it is built.
            Assert.Equal(TrackerGroupType.Cloud, new Models.App().TrackerGroups.Single(g => g.Id == group.Id).Type);
        }

        [Fact]
        public void App_KeepsTheTolerancesSet()
        {
            // This App is thrown away, so the setters must store the tolerances for any later App
            // to read them.
            new Models.App { OriginTol = 2.5, ImbalanceTol = 0.2 };
            Assert.Equal((2.5, 0.2), (new Models.App().OriginTol, new Models.App().ImbalanceTol));
        }

        [Fact]
        public void TrackedObjectName_EnumerateListsSavedNames()
        {
            new TrackedObjectName { Name = "Knee" }.Save();
            Assert.Contains("Knee", TrackedObjectName.Enumerate());
        }
    }
}
