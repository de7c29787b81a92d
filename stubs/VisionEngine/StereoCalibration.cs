// Stands in for the vision engine's stereo calibration of a camera pair: it holds the dot target's settings and whether the pair is calibrated, and computes no camera model.
using System.Drawing;

namespace PellaRen.Common
{
    public partial class StereoCalibration
    {
        public CalibrationSettings Settings { get; set; } = new CalibrationSettings();

        /// <summary>
        /// Columns (Width) by rows (Height) of dots of the target.
        /// </summary>
        public Size NominalSize { get; set; }

        public bool IsCalibrated { get; set; }
    }

    public class CalibrationSettings
    {
        public Size NominalSize { get; set; }

        /// <summary>
        /// Number of dots of the target.
        /// </summary>
        public int Targets { get; set; }
    }
}
