namespace PellaRen.Views
{
    /// <summary>
    /// What a CameraPairView is used for; the ROI overlays take mouse drawing only for None and
    /// CameraVerify.
    /// </summary>
    public enum CameraPairViewType
    {
        None,
        Preview,
        CameraCalibration,
        CameraMeasuring,
        CameraVerify,
        TrackerDesigner
    }
}
