using System;
using System.Threading;
using System.Threading.Tasks;
using PellaRen.Common.Models;

namespace PellaRen.Common.Utilities
{
    /// <summary>
    /// Snaps one frame from each camera of a pair each time the hardware trigger (or a key standing
    /// in for it) is pressed, until stopped.
    /// </summary>
    public class TriggeredCapture
    {
        private CancellationTokenSource cts;

        public bool IsRunning => cts != null;

        /// <summary>
        /// Hands each snapped frame pair to onFrames (on the starting thread's context).
        /// </summary>
        public void Start(CameraPair pair, Action<(byte[] A, byte[] B)> onFrames)
        {
            Stop();
            cts = new CancellationTokenSource();
            _ = RunAsync(pair, onFrames, cts.Token);
        }

        public void Stop()
        {
            cts?.Cancel();
            cts = null;
        }

        private static async Task RunAsync(CameraPair pair, Action<(byte[] A, byte[] B)> onFrames, CancellationToken token)
        {
            try
            {
                while (true)
                {
                    while (!HardwareInterface.IsTriggerPressed)
                        await Task.Delay(20, token);
                    // The press is taken back, so one press snaps one frame pair.
                    token.ThrowIfCancellationRequested();
                    HardwareInterface.IsTriggerPressed = false;
                    onFrames((pair.CameraA.GrabFrame(), pair.CameraB.GrabFrame()));
                }
            }
            catch (OperationCanceledException)
            {
            }
        }
    }
}
