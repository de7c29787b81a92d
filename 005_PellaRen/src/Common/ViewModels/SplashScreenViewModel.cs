using CalvoMex.MVVM;
using PellaRen.Common.Models;

namespace PellaRen.Common.ViewModels
{
    /// <summary>
    /// The splash screen shown while the program starts (an application resource).
    /// </summary>
    public partial class SplashScreenViewModel : BindableBase
    {
        /// <summary>
        /// The start-up work done before any other view model exists.
        /// </summary>
        public void StartupRoutine(Models.App app, AppManager appManager)
        {
            // TODO(issue 9)
        }
    }
}
