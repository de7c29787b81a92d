namespace PellaRen.Common.ViewModels
{
    /// <summary>
    /// Gives views their view models by name. SessionRenameModal only names it (its view model is
    /// set by SessionSetupView), so it has no member.
    /// </summary>
    public partial class ViewModelLocator
    {
    }
}
