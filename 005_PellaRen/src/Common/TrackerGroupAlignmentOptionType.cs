namespace PellaRen.Common
{
    /// <summary>
    /// How a tracker group definition is aligned: by its dot pattern or by distances.
    /// </summary>
    public enum TrackerGroupAlignmentOptionType
    {
        Pattern,
        Distance
    }
}
