using System;
using System.Collections.Generic;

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

        /// <summary>
        /// The position of each tracker of the group in the group's frame (mm).
        /// </summary>
        public List<DefinitionCoordinate> DefinitionCoordinates { get; set; } = new List<DefinitionCoordinate>();

        /// <summary>
        /// The top, left and right shims of the last accepted wheel alignment; null before one.
        /// </summary>
        public double[] Shims { get; set; }
    }
}
