// Stands in for the vision engine's stereo calibration of a camera pair: it holds the dot target's settings and whether the pair is calibrated, computes no camera model, and locates a tracker as the centre of the bright pixels seen by both cameras.
using System.Drawing;

namespace PellaRen.Common
{
    public class StereoCalibration
    {
        public CalibrationSettings Settings { get; set; } = new CalibrationSettings();

        /// <summary>
        /// Columns (Width) by rows (Height) of dots of the target.
        /// </summary>
        public Size NominalSize { get; set; }

        public bool IsCalibrated { get; set; }

        /// <summary>
        /// Where the pair sees a tracker in one frame pair (one byte a pixel, row by row), or null
        /// when the pair is not calibrated or a camera sees no pixel at least as bright as 128. X and
        /// Y are the centre's pixel offsets from the image centre in camera A, Z the disparity
        /// between the cameras; this stand-in finds no rotation.
        /// </summary>
        public TrackedPose Locate(byte[] frameA, byte[] frameB, Size imageSize)
        {
            var a = BrightCentre(frameA, imageSize.Width);
            var b = BrightCentre(frameB, imageSize.Width);
            if (!IsCalibrated || a == null || b == null)
                return null;
            return new TrackedPose { X = a.Value.X - imageSize.Width / 2.0, Y = a.Value.Y - imageSize.Height / 2.0, Z = a.Value.X - b.Value.X };
        }

        private static PointF? BrightCentre(byte[] frame, int width)
        {
            double x = 0, y = 0;
            int count = 0;
            for (int i = 0; i < frame.Length; i++)
            {
                if (frame[i] < 128) continue;
                x += i % width;
                y += i / width;
                count++;
            }
            return count == 0 ? null : new PointF((float)(x / count), (float)(y / count));
        }
    }

    /// <summary>
    /// A tracker's position and rotation as the engine reports it.
    /// </summary>
    public class TrackedPose
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
        public double RX { get; set; }
        public double RY { get; set; }
        public double RZ { get; set; }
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
