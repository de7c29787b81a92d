using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization;

namespace PellaRen.Common.Models
{
    /// <summary>
    /// What one recording of a procedure's measurement gave: the samples where a tracker was
    /// found and how many frame pairs found none. Saved as one file named by its id.
    /// </summary>
    public class MeasurementResult
    {
        public Guid Id { get; set; } = Guid.NewGuid();

        public string ProcedureName { get; set; }

        public string MeasurementName { get; set; }

        public DateTime StartTime { get; set; }

        public List<PoseSample> Samples { get; set; } = new List<PoseSample>();

        public int MissedSamples { get; set; }

        [JsonIgnore]
        public string Name => ProcedureName + " - " + MeasurementName + " (" + StartTime.ToString("g") + ")";

        [JsonIgnore]
        public int SampleCount => Samples.Count;

        public void Save() => ModelStore.Save(this, Id.ToString());

        public static List<MeasurementResult> LoadAll() => ModelStore.LoadAll<MeasurementResult>().OrderBy(r => r.StartTime).ToList();
    }

    /// <summary>
    /// Where a tracker is: position (mm, camera A's axes) and rotation.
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

    /// <summary>
    /// A tracker's pose T seconds after the recording started.
    /// </summary>
    public class PoseSample : TrackedPose
    {
        public double T { get; set; }

        public static PoseSample From(TrackedPose pose, double t)
            => new PoseSample { T = t, X = pose.X, Y = pose.Y, Z = pose.Z, RX = pose.RX, RY = pose.RY, RZ = pose.RZ };

        public double Get(AxisType axis) => axis switch
        {
            AxisType.T => T,
            AxisType.X => X,
            AxisType.Y => Y,
            AxisType.Z => Z,
            AxisType.RX => RX,
            AxisType.RY => RY,
            _ => RZ
        };
    }
}
