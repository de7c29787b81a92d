namespace PellaRen.Common
{
    /// <summary>
    /// A graph axis: time, a position or a rotation.
    /// </summary>
    public enum AxisType
    {
        T,
        X,
        Y,
        Z,
        RX,
        RY,
        RZ
    }
}
