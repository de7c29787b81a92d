/*
 * Writes a string, an integer, a double, a boolean and an integer list under the Example folder
 * and the Demo name, then reads each one back through a second Settings object made with the same
 * folder list and name. Each read passes a default of the type it expects. It then converts the
 * text "42" to a Double DataTypeValue and prints the settings file's full path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CalvoMex.Data;
using CalvoMex.Enums;

namespace CalvoMex.Example
{
    static class Program
    {
        static void Main()
        {
            // Without a common Documents folder (Linux) the CalvoMex folder is relative: keep it in a temp folder.
            Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory("CalvoMexExample").FullName);

            var settings = new Settings(new List<string> { "Example" }, "Demo");
            settings.SetSetting("Operator", "Ada");
            settings.SetSetting("Runs", 3);
            settings.SetSetting("Gain", 2.5);
            settings.SetSetting("Enabled", true);
            settings.SetSettingList("Cameras", new List<int> { 1, 2, 4 });

            // This reader gets the same folder list and name as the writer above, so both objects
            // point at the same stored settings.
            var read = new Settings(new List<string> { "Example" }, "Demo");
            Console.WriteLine($"Operator = {read.GetSetting("Operator", "")}");
            Console.WriteLine($"Runs = {read.GetSetting("Runs", 0)}");
            Console.WriteLine($"Gain = {read.GetSetting("Gain", 0.0)}");
            Console.WriteLine($"Enabled = {read.GetSetting("Enabled", false)}");
            Console.WriteLine($"Cameras = {string.Join(", ", read.GetSettingList("Cameras", new List<int>()))}");

            var value = DataTypeValue.ConvertToDataType("42", DataType.Double);
            Console.WriteLine($"\"42\" as {value.DataType} = {value}");
            // The printed path joins AppFullPath, the folder list entry and the settings name with
            // a .data extension.
            Console.WriteLine($"File: {Path.GetFullPath(Path.Combine(Settings.AppFullPath, "Example", "Demo.data"))}");
        }
    }
}
