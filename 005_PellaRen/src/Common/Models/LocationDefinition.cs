using System;
using System.Collections.Generic;

namespace PellaRen.Common.Models
{
    /// <summary>
    /// A location of a session (e.g. a wheel) and the ids of the tracker groups placed there.
    /// </summary>
    public class LocationDefinition
    {
        public List<Guid> TrackerGroupIds { get; set; } = new List<Guid>();
    }
}
