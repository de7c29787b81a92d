using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using CalvoMex.Data;

namespace PellaRen.Common.Models
{
    /// <summary>
    /// Keeps saved models as JSON files under the program's CalvoMex folder, one folder per kind
    /// (e.g. Settings.AppFullPath/Session/Left wheel.json).
    /// </summary>
    internal static class ModelStore
    {
        private static readonly JsonSerializerOptions Options = new JsonSerializerOptions { WriteIndented = true };

        private static string Folder<T>()
            => Directory.CreateDirectory(Path.Combine(Settings.AppFullPath, typeof(T).Name)).FullName;

        internal static string PathOf<T>(string key) => Path.Combine(Folder<T>(), key + ".json");

        internal static void Save<T>(T item, string key)
            => File.WriteAllText(PathOf<T>(key), JsonSerializer.Serialize(item, Options));

        internal static void Delete<T>(string key) => File.Delete(PathOf<T>(key));

        /// <summary>
        /// Null when nothing is saved under the key.
        /// </summary>
        internal static T Load<T>(string key)
        {
            var path = PathOf<T>(key);
            return File.Exists(path) ? JsonSerializer.Deserialize<T>(File.ReadAllText(path), Options) : default;
        }

        internal static List<T> LoadAll<T>()
            => Directory.GetFiles(Folder<T>(), "*.json").OrderBy(f => f)
                .Select(f => JsonSerializer.Deserialize<T>(File.ReadAllText(f), Options)).ToList();
    }
}
