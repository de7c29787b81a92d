using CalvoMex.MVVM;

namespace PellaRen.Common.ViewModels
{
    /// <summary>
    /// The wheel tracker groups (wheel probe designer).
    /// </summary>
    // TODO(issue 8): no member is used yet.
    public partial class WheelTrackerGroupsViewModel : BindableBase
    {
    }
}
