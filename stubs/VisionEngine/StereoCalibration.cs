// Stands in for the vision engine's stereo calibration of a camera pair: it holds the dot target's settings and whether the pair is calibrated, counts the target's dots in frames (bright blobs), and computes no camera model.
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

namespace PellaRen.Common
{
    public class StereoCalibration
    {
        /// <summary>
        /// Fewest frame pairs showing the whole target that a calibration takes.
        /// </summary>
        public const int MinImages = 3;

        public CalibrationSettings Settings { get; set; } = new CalibrationSettings();

        /// <summary>
        /// Columns (Width) by rows (Height) of dots of the target.
        /// </summary>
        public Size NominalSize { get; set; }

        public bool IsCalibrated { get; set; }

        /// <summary>
        /// Calibrates from the frame pairs in which both cameras see all the target's dots; false
        /// (and uncalibrated) when fewer than MinImages do.
        /// </summary>
        public bool Calibrate(IEnumerable<(byte[] A, byte[] B)> frames, Size frameSize)
        {
            IsCalibrated = Settings.Targets > 0 && CountFullViews(frames, frameSize) >= MinImages;
            return IsCalibrated;
        }

        /// <summary>
        /// How many frame pairs show all the target's dots in both cameras.
        /// </summary>
        public int CountFullViews(IEnumerable<(byte[] A, byte[] B)> frames, Size frameSize)
            => frames.Count(f => CountDots(f.A, frameSize) == Settings.Targets && CountDots(f.B, frameSize) == Settings.Targets);

        /// <summary>
        /// The target's position in millimetres (camera A's frame), from the centres of its bright
        /// pixels in both frames as a side-by-side pair with focal length lensFactor (pixels) sees
        /// it; null when a frame shows nothing or the centres give no depth.
        /// </summary>
        public System.Numerics.Vector3? Locate(byte[] frameA, byte[] frameB, Size frameSize, double lensFactor)
        {
            var a = Centre(frameA, frameSize);
            var b = Centre(frameB, frameSize);
            if (a == null || b == null || a.Value.X <= b.Value.X)
                return null;
            double z = lensFactor * Settings.Baseline / (a.Value.X - b.Value.X);
            return new System.Numerics.Vector3((float)((a.Value.X - frameSize.Width / 2.0) * z / lensFactor),
                (float)((a.Value.Y - frameSize.Height / 2.0) * z / lensFactor), (float)z);
        }

        private static PointF? Centre(byte[] frame, Size frameSize)
        {
            double x = 0, y = 0;
            int n = 0;
            for (int p = 0; p < frame.Length; p++)
            {
                if (frame[p] < 128)
                    continue;
                x += p % frameSize.Width;
                y += p / frameSize.Width;
                n++;
            }
            return n == 0 ? null : new PointF((float)(x / n), (float)(y / n));
        }

        /// <summary>
        /// Number of bright blobs (pixels of 128 and up, joined by their sides) in an 8-bit frame.
        /// </summary>
        public static int CountDots(byte[] frame, Size frameSize)
        {
            var seen = new bool[frame.Length];
            int dots = 0;
            for (int start = 0; start < frame.Length; start++)
            {
                if (seen[start] || frame[start] < 128)
                    continue;
                dots++;
                var stack = new Stack<int>();
                stack.Push(start);
                seen[start] = true;
                while (stack.Count > 0)
                {
                    int p = stack.Pop(), x = p % frameSize.Width;
                    foreach (int n in new[] { x > 0 ? p - 1 : -1, x < frameSize.Width - 1 ? p + 1 : -1, p - frameSize.Width, p + frameSize.Width })
                    {
                        if (n >= 0 && n < frame.Length && !seen[n] && frame[n] >= 128)
                        {
                            seen[n] = true;
                            stack.Push(n);
                        }
                    }
                }
            }
            return dots;
        }
    }

    public class CalibrationSettings
    {
        public Size NominalSize { get; set; }

        /// <summary>
        /// Number of dots of the target.
        /// </summary>
        public int Targets { get; set; }

        /// <summary>
        /// Distance between the two cameras in millimetres.
        /// </summary>
        public double Baseline { get; set; } = 300;
    }
}
