using System.IO;
using System.Linq;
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
        /// The start-up work done before any other view model exists: the session that was active
        /// when the program last closed becomes active again, holding the App's tracker groups
        /// (saved since), and the trigger is set up, as the calibration does, for the calibration
        /// camera pair's frame size.
        /// </summary>
        public void StartupRoutine(Models.App app, AppManager appManager)
        {
            var sessionName = Models.App.ActiveSessionName;
            var session = sessionName.Length == 0 ? null : Session.Load(sessionName);
            var groups = session?.ActiveAcquisition.TrackerGroupCollection;
            for (int i = 0; i < (groups?.Count ?? 0); i++)
                groups[i] = app.TrackerGroups.FirstOrDefault(g => g.Id == groups[i].Id) ?? groups[i];
            Models.App.ActiveSession = session;

            var frameSize = CameraPair.LoadCalibrationCamera()?.FrameSize;
            var hw = frameSize == null ? null : HardwareInterface.CreateAndReturnHWInterface(frameSize.Value.Width, frameSize.Value.Height);
            if (hw is not null)
                AppManager.AssignAndInitializeHardwareInterface(hw, false);
        }
    }
}
