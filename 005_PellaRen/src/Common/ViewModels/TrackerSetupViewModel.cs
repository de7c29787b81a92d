using CalvoMex.MVVM;

namespace PellaRen.Common.ViewModels
{
    /// <summary>
    /// The tracker setup page of the advanced settings window.
    /// </summary>
    public partial class TrackerSetupViewModel : BindableBase
    {
    }
}
