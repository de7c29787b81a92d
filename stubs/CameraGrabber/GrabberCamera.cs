// Stands in for a camera of the frame grabber: hands out blank 8-bit frames of its maximum image size.
using System.Drawing;

namespace PellaRen.Common
{
    public class GrabberCamera
    {
        public string Name { get; set; }

        public CameraSettings CameraSettings { get; set; } = new CameraSettings();

        /// <summary>
        /// One frame, row by row, one byte a pixel.
        /// </summary>
        public byte[] GrabFrame() => new byte[CameraSettings.MaxImageSize.Width * CameraSettings.MaxImageSize.Height];
    }

    public class CameraSettings
    {
        /// <summary>
        /// The stand-in camera's sensor size.
        /// </summary>
        public Size MaxImageSize { get; set; } = new Size(1280, 1024);

        /// <summary>
        /// Exposure time in microseconds.
        /// </summary>
        public double Exposure { get; set; } = 1000;

        /// <summary>
        /// The lens's focal length in millimetres and the sensor's pixel size in micrometres.
        /// </summary>
        public double FocalLength { get; set; } = 16;

        public double PixelSize { get; set; } = 5.3;

        /// <summary>
        /// Focal length in pixels, as the vision engine takes it.
        /// </summary>
        public double LensFactor { get; set; }

        /// <summary>
        /// The region of interest the camera reads out; empty for the whole image.
        /// </summary>
        public Rectangle Roi { get; set; }
    }
}
