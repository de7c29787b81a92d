using CalvoMex.MVVM;

namespace PellaRen.Common.ViewModels
{
    /// <summary>
    /// The engine tracker groups (engine probe designer; shared by the main and advanced windows).
    /// </summary>
    // TODO(issue 8): no member is used yet.
    public partial class EngineTrackerGroupsViewModel : BindableBase
    {
    }
}
