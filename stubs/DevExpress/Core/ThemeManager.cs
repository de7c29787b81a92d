// Stands in for DevExpress ThemeManager and ApplicationThemeHelper: they hold the theme name; the helper saves it to a file and reads it back.
using System;
using System.IO;
using System.Reflection;

namespace DevExpress.Xpf.Core
{
    public static class ThemeManager
    {
        public static string ApplicationThemeName { get; set; }
    }

    public static class ApplicationThemeHelper
    {
        private static string SavedNamePath => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
            Assembly.GetEntryAssembly()?.GetName().Name ?? "App", "ApplicationThemeName.txt");

        public static string ApplicationThemeName { get; set; }

        public static void SaveApplicationThemeName()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(SavedNamePath));
            File.WriteAllText(SavedNamePath, ApplicationThemeName ?? "");
        }

        // Takes the saved theme name, if one was saved.
        public static void UpdateApplicationThemeName()
        {
            if (File.Exists(SavedNamePath))
                ApplicationThemeName = File.ReadAllText(SavedNamePath);
        }
    }
}
