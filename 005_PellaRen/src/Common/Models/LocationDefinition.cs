using System;
using System.Collections.Generic;

namespace PellaRen.Common.Models
{
    /// <summary>
    /// A location of a session (e.g. a wheel) and the ids of the tracker groups placed there.
    /// </summary>
    public class LocationDefinition
    {
        /// <summary>
        /// The location's name, e.g. "Engine" or "Left front".
        /// </summary>
        public string Name { get; set; }

        public List<Guid> TrackerGroupIds { get; set; } = new List<Guid>();

        public List<Guid> CameraPairIds { get; set; } = new List<Guid>();

        /// <summary>
        /// The names given to the trackers seen here, by tracker id; a tracker without an entry
        /// has its default name.
        /// </summary>
        public Dictionary<int, string> TrackedObjectNames { get; set; } = new Dictionary<int, string>();
    }
}
