using System.Collections.Generic;
using System.Linq;

namespace PellaRen.Common.Models
{
    /// <summary>
    /// A name given to a tracked object, saved as one file per name.
    /// </summary>
    public class TrackedObjectName
    {
        public string Name { get; set; }

        public void Save() => ModelStore.Save(this, Name);

        public static void Delete(string name) => ModelStore.Delete<TrackedObjectName>(name);

        /// <summary>
        /// The names saved so far.
        /// </summary>
        public static List<string> Enumerate() => ModelStore.LoadAll<TrackedObjectName>().Select(n => n.Name).ToList();
    }
}
