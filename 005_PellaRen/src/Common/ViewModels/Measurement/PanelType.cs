namespace PellaRen.Common.ViewModels.Measurement
{
    /// <summary>
    /// Which command panel a measurement view shows.
    /// </summary>
    public enum PanelType
    {
        Calibration,
        Verify,
        Referencing,
        Measurement
    }
}
