using System.Drawing;
using System.Threading;
using System.Threading.Tasks;
using PellaRen.Common.Models;

namespace PellaRen.Common.Utilities
{
    /// <summary>
    /// Snaps one frame from each camera of a pair each time the hardware trigger (or a key standing
    /// in for it) is pressed.
    /// </summary>
    public static class TriggeredCapture
    {
        /// <summary>
        /// Waits for a trigger press, takes it back and grabs the frames; throws
        /// OperationCanceledException when the token is cancelled first.
        /// </summary>
        public static async Task<(byte[] A, byte[] B)> SnapOnTriggerAsync(CameraPair pair, CancellationToken token)
        {
            while (!HardwareInterface.IsTriggerPressed)
                await Task.Delay(20, token);
            HardwareInterface.IsTriggerPressed = false;
            return (pair.CameraA.GrabFrame(), pair.CameraB.GrabFrame());
        }

        public static Size FrameSize(CameraPair pair) => pair.CameraA.CameraSettings.MaxImageSize;
    }
}
