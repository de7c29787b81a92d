using System;
using System.IO;

namespace PellaRen.Properties
{
    /// <summary>
    /// The user's settings (the chosen theme), kept in a file under the user's local application
    /// data and read back at the first use.
    /// </summary>
    public sealed class Settings
    {
        private static readonly string FilePath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "PellaRen", "UserSelectedTheme.txt");

        public static Settings Default { get; } = new Settings
        {
            UserSelectedTheme = File.Exists(FilePath) ? File.ReadAllText(FilePath) : ""
        };

        public string UserSelectedTheme { get; set; }

        public void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllText(FilePath, UserSelectedTheme ?? "");
        }
    }
}
