using System;
using System.Collections.Generic;
using System.Linq;
using CalvoMex.MVVM;
using PellaRen.Common.Models;

namespace PellaRen.Common.ViewModels.WheelSetup
{
    /// <summary>
    /// The result of a wheel alignment (verify or correct imbalance): where the wheel's tracker
    /// group sits, how far its plane leans, and the shims to fit.
    /// </summary>
    public partial class WheelAlignmentResult : BindableBase
    {
        private double[] shims;

        /// <summary>
        /// The top, left and right shim; null until an imbalance was verified.
        /// </summary>
        public double[] Shims
        {
            get => shims;
            set => SetValue(ref shims, value);
        }

        /// <summary>
        /// The centre of the trackers across the wheel (mm), away from the wheel's origin.
        /// </summary>
        public double X { get; set; }

        public double Z { get; set; }

        /// <summary>
        /// The lean (degrees) of the trackers' plane about the X and Z axes.
        /// </summary>
        public double Rx { get; set; }

        public double Rz { get; set; }

        /// <summary>
        /// Fits a plane through the trackers' coordinates (Y, along the wheel's axis, as a function
        /// of X and Z) and gives its centre, its lean and the shims that level it: at the top, left
        /// and right of a circle through the outermost tracker, each shim is how far that point
        /// lies below the highest one. Null with fewer than three trackers or all in one line.
        /// </summary>
        public static WheelAlignmentResult Measure(IList<DefinitionCoordinate> coordinates)
        {
            if (coordinates == null || coordinates.Count < 3)
                return null;
            double cx = coordinates.Average(c => c.X), cy = coordinates.Average(c => c.Y), cz = coordinates.Average(c => c.Z);
            double suu = 0, sww = 0, suw = 0, suv = 0, swv = 0, radius = 0;
            foreach (var c in coordinates)
            {
                double u = c.X - cx, v = c.Y - cy, w = c.Z - cz;
                suu += u * u;
                sww += w * w;
                suw += u * w;
                suv += u * v;
                swv += w * v;
                radius = Math.Max(radius, Math.Sqrt(u * u + w * w));
            }
            double det = suu * sww - suw * suw;
            if (Math.Abs(det) < 1e-9)
                return null;
            double a = (suv * sww - swv * suw) / det, b = (swv * suu - suv * suw) / det;
            var mounts = new[] { (X: 0.0, Z: radius), (X: -radius * Math.Cos(Math.PI / 6), Z: -radius / 2), (X: radius * Math.Cos(Math.PI / 6), Z: -radius / 2) };
            var heights = mounts.Select(m => a * m.X + b * m.Z).ToArray();
            return new WheelAlignmentResult
            {
                X = cx,
                Z = cz,
                Rx = Math.Atan(b) * 180 / Math.PI,
                Rz = Math.Atan(a) * 180 / Math.PI,
                Shims = heights.Select(h => Math.Round(heights.Max() - h, 2)).ToArray()
            };
        }
    }
}
