using CalvoMex.MVVM;

namespace PellaRen.Common.ViewModels
{
    /// <summary>
    /// Whether and what is being recorded, shared by the verify and measurement screens.
    /// </summary>
    // TODO(issue 7): no member is used yet.
    public partial class RecordingStatusViewModel : BindableBase
    {
    }
}
