using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Text.Json.Serialization;

namespace PellaRen.Common.Models
{
    /// <summary>
    /// Two cameras that see the scene together, and their stereo calibration. Saved as one file
    /// named by its id.
    /// </summary>
    public class CameraPair
    {
        public Guid Id { get; set; } = Guid.NewGuid();

        public string Name { get; set; }

        /// <summary>
        /// Whether this is the pair the calibration, tracker and wheel pages work with (one at most).
        /// </summary>
        public bool IsCalibrationCamera { get; set; }

        /// <summary>
        /// Difference in millimetres between the verification tool's measured and known length at
        /// the last verification; null until the calibration is verified.
        /// </summary>
        public double? VerificationError { get; set; }

        public GrabberCamera CameraA { get; set; } = new GrabberCamera();

        public GrabberCamera CameraB { get; set; } = new GrabberCamera();

        public StereoCalibration Calibration { get; set; } = new StereoCalibration();

        [JsonIgnore]
        public bool IsCalibrated => Calibration.IsCalibrated;

        /// <summary>
        /// The size of the frames the pair's cameras give (camera A's).
        /// </summary>
        [JsonIgnore]
        public Size FrameSize => CameraA.CameraSettings.MaxImageSize;

        public void Save() => ModelStore.Save(this, Id.ToString());

        public static List<CameraPair> LoadAll() => ModelStore.LoadAll<CameraPair>();

        /// <summary>
        /// The saved pair set as the calibration camera; null when none is.
        /// </summary>
        public static CameraPair LoadCalibrationCamera() => LoadAll().FirstOrDefault(p => p.IsCalibrationCamera);
    }
}
