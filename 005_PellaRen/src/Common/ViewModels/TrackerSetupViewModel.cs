using CalvoMex.MVVM;

namespace PellaRen.Common.ViewModels
{
    /// <summary>
    /// The tracker setup page of the advanced settings window.
    /// </summary>
    // TODO(issue 8): no member is used yet.
    public partial class TrackerSetupViewModel : BindableBase
    {
    }
}
