using System;
using System.Collections.Generic;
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

        public GrabberCamera CameraA { get; set; } = new GrabberCamera();

        public GrabberCamera CameraB { get; set; } = new GrabberCamera();

        public StereoCalibration Calibration { get; set; } = new StereoCalibration();

        [JsonIgnore]
        public bool IsCalibrated => Calibration.IsCalibrated;

        public void Save() => ModelStore.Save(this, Id.ToString());

        public static List<CameraPair> LoadAll() => ModelStore.LoadAll<CameraPair>();
    }
}
