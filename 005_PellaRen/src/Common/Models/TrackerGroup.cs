using System;
using System.Collections.Generic;

namespace PellaRen.Common.Models
{
    /// <summary>
    /// A group of trackers of one kind, saved as one file named by its id.
    /// </summary>
    public class TrackerGroup
    {
        public Guid Id { get; set; } = Guid.NewGuid();

        public TrackerGroupType Type { get; set; }

        public List<int> ListOfTrackerID { get; set; } = new List<int>();

        /// <summary>
        /// For a wheel tracker group: its distance in millimetres from the wheel's axis, found by
        /// the wheel calibration; 0 until then.
        /// </summary>
        public double WheelRadius { get; set; }

        /// <summary>
        /// For a cloud: the tracker the others are placed around.
        /// </summary>
        public int CenterTrackerID { get; set; }

        public void Save() => ModelStore.Save(this, Id.ToString());

        public void Delete() => ModelStore.Delete<TrackerGroup>(Id.ToString());

        public static List<TrackerGroup> LoadAll() => ModelStore.LoadAll<TrackerGroup>();
    }
}
