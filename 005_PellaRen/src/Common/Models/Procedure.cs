namespace PellaRen.Common.Models
{
    /// <summary>
    /// A measuring procedure; the program names only the type so far.
    /// </summary>
    public class Procedure
    {
    }
}
