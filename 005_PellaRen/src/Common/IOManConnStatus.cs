namespace PellaRen.Common
{
    /// <summary>
    /// State of the link to the networked IO manager.
    /// </summary>
    public enum IOManConnStatus
    {
        IOManConnDisconnected,
        IOManConnConnecting,
        IOManConnConnected,
        IOManConnConnectedWithCamera
    }
}
