namespace PellaRen.Common
{
    /// <summary>
    /// Kind of a tracker group: the reference, a cloud of trackers, or a wheel tracker (grid or SW).
    /// </summary>
    public enum TrackerGroupType
    {
        Reference,
        Cloud,
        GridTracker,
        SWTracker
    }
}
