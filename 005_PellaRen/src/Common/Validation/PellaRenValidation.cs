namespace PellaRen.Common.Validation
{
    /// <summary>
    /// Created once at startup; nothing in the program calls a member of it.
    /// </summary>
    public class PellaRenValidation
    {
    }
}
