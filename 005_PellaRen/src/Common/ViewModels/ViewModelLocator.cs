namespace PellaRen.Common.ViewModels
{
    /// <summary>
    /// Gives views their view models by name.
    /// </summary>
    // TODO(issue 6): no member is used yet (SessionRenameModal names it only).
    public partial class ViewModelLocator
    {
    }
}
