using System;
using System.Collections.Generic;
using System.Numerics;

namespace PellaRen.Common.Utilities
{
    /// <summary>
    /// The sphere that best fits a set of points (least squares): the pivot a tracker turns about
    /// and its distance from the tracker.
    /// </summary>
    public static class SphereFit
    {
        /// <summary>
        /// Solves |p|² = 2c·p + k for the centre c and k = r² - |c|²; null for fewer than four
        /// points or points on one plane.
        /// </summary>
        public static (Vector3 Centre, double Radius)? Fit(IReadOnlyList<Vector3> points)
        {
            if (points.Count < 4)
                return null;
            var m = new double[4, 5];
            foreach (var p in points)
            {
                double[] row = { 2 * p.X, 2 * p.Y, 2 * p.Z, 1, p.LengthSquared() };
                for (int i = 0; i < 4; i++)
                    for (int j = 0; j < 5; j++)
                        m[i, j] += row[i] * row[j];
            }
            for (int c = 0; c < 4; c++)
            {
                int pivot = c;
                for (int r = c + 1; r < 4; r++)
                    if (Math.Abs(m[r, c]) > Math.Abs(m[pivot, c]))
                        pivot = r;
                if (Math.Abs(m[pivot, c]) < 1e-9)
                    return null;
                for (int j = 0; j < 5; j++)
                    (m[c, j], m[pivot, j]) = (m[pivot, j], m[c, j]);
                for (int r = 0; r < 4; r++)
                {
                    if (r == c)
                        continue;
                    double f = m[r, c] / m[c, c];
                    for (int j = c; j < 5; j++)
                        m[r, j] -= f * m[c, j];
                }
            }
            var centre = new Vector3((float)(m[0, 4] / m[0, 0]), (float)(m[1, 4] / m[1, 1]), (float)(m[2, 4] / m[2, 2]));
            return (centre, Math.Sqrt(m[3, 4] / m[3, 3] + centre.LengthSquared()));
        }

        /// <summary>
        /// The circle through three points: its centre, radius and axis (unit normal); null when
        /// the points lie on one line.
        /// </summary>
        public static (Vector3 Centre, double Radius, Vector3 Axis)? Circle(Vector3 a, Vector3 b, Vector3 c)
        {
            Vector3 u = b - a, v = c - a, w = Vector3.Cross(u, v);
            if (w.LengthSquared() < 1e-9f)
                return null;
            var centre = a + (u.LengthSquared() * Vector3.Cross(v, w) + v.LengthSquared() * Vector3.Cross(w, u)) / (2 * w.LengthSquared());
            return (centre, Vector3.Distance(centre, a), Vector3.Normalize(w));
        }
    }
}
