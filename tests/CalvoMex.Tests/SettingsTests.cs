/*
 * Checks that Settings writes typed values and lists to a file under the app folder and reads them
 * back through a new instance. It also covers defaults, nested folders, the xml format and
 * renaming, and checks that Logger appends to a log file named by the day. Each test uses its own
 * file name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CalvoMex.Data;
using CalvoMex.Debugging;
using Xunit;

namespace CalvoMex.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void ValuesAndListsReadBackAfterReopening()
        {
            var sub = new List<string> { "Values" };
            var settings = new Settings(sub, "Job");
            settings.SetSetting("Name", "Rig A");
            settings.SetSetting("Count", 7);
            settings.SetSetting("Gain", 1.5);
            settings.SetSetting("On", true);
            settings.SetSettingList("Ids", new List<int> { 3, 1, 2 });

            // A second instance over the same folder and name reads from the file, which shows
            // that the values were saved.
            var reopened = new Settings(sub, "Job");
            Assert.Equal("Rig A", reopened.GetSetting("Name", ""));
            Assert.Equal(7, reopened.GetSetting("Count", 0));
            Assert.Equal(1.5, reopened.GetSetting("Gain", 0.0));
            Assert.True(reopened.GetSetting("On", false));
            // List order is kept, so 3, 1, 2 comes back unsorted.
            Assert.Equal(new List<int> { 3, 1, 2 }, reopened.GetSettingList("Ids", new List<int>()));
        }

        [Fact]
        public void MissingOrUnparsableSettingGivesDefaultAndStoresMissingOne()
        {
            var settings = new Settings(new List<string>(), "Defaults");
            settings.SetSetting("Count", "many");

            // The text "many" does not parse as an int, so the default 5 comes back.
            Assert.Equal(5, settings.GetSetting("Count", 5));
            Assert.Equal(new List<bool> { true, false }, settings.GetSettingList("Flags", new List<bool> { true, false }));
            // The earlier get stored the missing list's default, so a fresh instance with an empty
            // default still reads true, false.
            Assert.Equal(new List<bool> { true, false }, new Settings(new List<string>(), "Defaults").GetSettingList("Flags", new List<bool>()));
        }

        [Fact]
        public void NestedSubFoldersAreCreated()
        {
            var settings = new Settings(new List<string> { "Deep", "Er" }, "Nested");
            settings.SetSetting("A", 1);

            // Each sub-folder entry becomes one folder level below AppFullPath, and the default
            // file extension is .data.
            Assert.True(File.Exists(Path.Combine(Settings.AppFullPath, "Deep", "Er", "Nested.data")));
        }

        [Fact]
        public void XmlFileIsWrittenAsXmlAndReloads()
        {
            var sub = new List<string>();
            // Both instances pass the same extra arguments, including "xml", so the file is read
            // back in the format it was written in.
            new Settings(sub, "Doc", "Parent", "xml").SetSetting("Speed", 12);

            Assert.Equal(12, new Settings(sub, "Doc", "Parent", "xml").GetSetting("Speed", 0));
        }

        [Fact]
        public void UpdateSettingsPathSavesToNewFile()
        {
            var settings = new Settings(new List<string> { "Moved" }, "Old");
            settings.UpdateSettingsPath("NewName");
            settings.SetSetting("A", 1);

            // After UpdateSettingsPath, the values land in NewName at the top of the app folder,
            // where a reader with no sub-folders finds them.
            Assert.Equal(1, new Settings(new List<string>(), "NewName").GetSetting("A", 0));
        }

        [Fact]
        public void LoggerAppendsToLoggingFolder()
        {
            Logger.Log("logged once", LogType.Error, new InvalidOperationException("boom"));

            // The exception's message is written to the log file along with the entry.
            var text = File.ReadAllText(Path.Combine(Settings.CalvoMexLoggingPath, $"{DateTime.Now:yyyyMMdd}.log"));
            Assert.Contains("[Error] logged once", text);
            Assert.Contains("boom", text);
        }
    }
}
