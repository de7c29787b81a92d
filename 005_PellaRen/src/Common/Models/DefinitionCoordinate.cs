namespace PellaRen.Common.Models
{
    /// <summary>
    /// One tracker's position in its group's frame (mm): X and Z across the wheel, Y along its
    /// axis.
    /// </summary>
    public class DefinitionCoordinate
    {
        public int TrackerId { get; set; }

        public double X { get; set; }

        public double Y { get; set; }

        public double Z { get; set; }
    }
}
