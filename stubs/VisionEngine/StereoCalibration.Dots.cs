// Stands in for the vision engine's dot finding and stereo measuring: it finds dots (bright blobs) in frames and places them as an ideal side-by-side pair of cameras would see them, without a camera model.
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Numerics;

namespace PellaRen.Common
{
    public partial class StereoCalibration
    {
        /// <summary>
        /// Fewest frame pairs showing the whole target that a calibration takes.
        /// </summary>
        public const int MinImages = 3;

        /// <summary>
        /// Distance between the two cameras in millimetres.
        /// </summary>
        public double Baseline { get; set; } = 300;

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
            => frames.Count(f => FindDots(f.A, frameSize).Count == Settings.Targets && FindDots(f.B, frameSize).Count == Settings.Targets);

        /// <summary>
        /// Position in millimetres (camera A's axes) of the middle of the dots both frames show;
        /// null when a frame shows none or they give no depth.
        /// </summary>
        public Vector3? LocateInMillimetres(byte[] frameA, byte[] frameB, Size frameSize, double lensFactor)
        {
            var a = FindDots(frameA, frameSize);
            var b = FindDots(frameB, frameSize);
            if (a.Count == 0 || b.Count == 0)
                return null;
            return Triangulate(new PointF(a.Average(p => p.X), a.Average(p => p.Y)), new PointF(b.Average(p => p.X), b.Average(p => p.Y)), frameSize, lensFactor);
        }

        /// <summary>
        /// Distance in millimetres between the outermost dots (leftmost and rightmost) when both
        /// frames show the same number of dots, at least two; else null.
        /// </summary>
        public double? MeasureSpan(byte[] frameA, byte[] frameB, Size frameSize, double lensFactor)
        {
            var a = FindDots(frameA, frameSize).OrderBy(p => p.X).ToList();
            var b = FindDots(frameB, frameSize).OrderBy(p => p.X).ToList();
            if (a.Count < 2 || a.Count != b.Count)
                return null;
            var first = Triangulate(a[0], b[0], frameSize, lensFactor);
            var last = Triangulate(a[^1], b[^1], frameSize, lensFactor);
            return first == null || last == null ? null : Vector3.Distance(first.Value, last.Value);
        }

        private Vector3? Triangulate(PointF a, PointF b, Size frameSize, double lensFactor)
        {
            if (a.X <= b.X)
                return null;
            double z = lensFactor * Baseline / (a.X - b.X);
            return new Vector3((float)((a.X - frameSize.Width / 2.0) * z / lensFactor), (float)((a.Y - frameSize.Height / 2.0) * z / lensFactor), (float)z);
        }

        /// <summary>
        /// Centres of the bright blobs (pixels of 128 and up, joined by their sides) of an 8-bit frame.
        /// </summary>
        public static List<PointF> FindDots(byte[] frame, Size frameSize)
        {
            var dots = new List<PointF>();
            var seen = new bool[frame.Length];
            for (int start = 0; start < frame.Length; start++)
            {
                if (seen[start] || frame[start] < 128)
                    continue;
                double sx = 0, sy = 0;
                int n = 0;
                var stack = new Stack<int>();
                stack.Push(start);
                seen[start] = true;
                while (stack.Count > 0)
                {
                    int p = stack.Pop(), x = p % frameSize.Width;
                    sx += x;
                    sy += p / frameSize.Width;
                    n++;
                    foreach (int q in new[] { x > 0 ? p - 1 : -1, x < frameSize.Width - 1 ? p + 1 : -1, p - frameSize.Width, p + frameSize.Width })
                    {
                        if (q >= 0 && q < frame.Length && !seen[q] && frame[q] >= 128)
                        {
                            seen[q] = true;
                            stack.Push(q);
                        }
                    }
                }
                dots.Add(new PointF((float)(sx / n), (float)(sy / n)));
            }
            return dots;
        }
    }
}
