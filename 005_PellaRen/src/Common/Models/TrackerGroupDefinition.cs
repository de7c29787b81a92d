using System;

namespace PellaRen.Common.Models
{
    /// <summary>
    /// How a tracker group is defined at a location: its alignment and whether its definition
    /// coordinates were computed from offsets (cleared once they are edited by hand).
    /// </summary>
    public class TrackerGroupDefinition
    {
        public Guid TrackerGroupId { get; set; }

        public TrackerGroupAlignmentOptionType AlignmentType { get; set; }

        public bool DefCoordComputedFromOffsets { get; set; }
    }
}
