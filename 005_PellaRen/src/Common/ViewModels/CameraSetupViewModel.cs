using CalvoMex.MVVM;

namespace PellaRen.Common.ViewModels
{
    /// <summary>
    /// The camera setup page: the cameras and camera pairs and their lenses.
    /// </summary>
    public partial class CameraSetupViewModel : BindableBase
    {
        /// <summary>
        /// Recomputes the lens factor after a camera's values were edited.
        /// </summary>
        public void UpdateCameraLensFactor()
        {
            // TODO(issue 8)
        }
    }
}
