namespace CalvoMex.DRM
{
    /// <summary>
    /// R is a request made on this device (no licence); V is a licence issued by the vendor.
    /// </summary>
    public enum KeyType
    {
        R,
        V
    }

    public enum LicenseType
    {
        Permanent,
        Time,
        Use
    }

    /// <summary>
    /// The program a licence is checked for; EZAnything accepts a licence for any.
    /// </summary>
    public enum Product
    {
        EZAnything,
        PellaRen
    }
}
