using System.Collections.Generic;
using System.IO;
using CalvoMex.MVVM;

namespace PellaRen.Common.Models
{
    /// <summary>
    /// A measuring session: its name, the locations it tracks and its active acquisition. Saved as
    /// one file named after the session.
    /// </summary>
    public class Session : BindableBase
    {
        private string name;

        /// <summary>
        /// Renaming a saved session moves its file to the new name, so a reload shows the new name.
        /// </summary>
        public string Name
        {
            get => name;
            set
            {
                var oldFile = name == null ? null : ModelStore.PathOf<Session>(name);
                if (!SetValue(ref name, value) || oldFile == null || !File.Exists(oldFile))
                    return;
                File.Delete(oldFile);
                Save();
            }
        }

        public List<LocationDefinition> LocDefinitions { get; set; } = new List<LocationDefinition>();

        public Acquisition ActiveAcquisition { get; set; } = new Acquisition();

        /// <summary>
        /// How each tracker group of the locations is defined (one per tracker group id).
        /// </summary>
        public List<TrackerGroupDefinition> TrackerGroupDefinitions { get; set; } = new List<TrackerGroupDefinition>();

        public void Save() => ModelStore.Save(this, Name);

        public static Session Load(string name) => ModelStore.Load<Session>(name);

        public static List<Session> LoadAll() => ModelStore.LoadAll<Session>();
    }
}
