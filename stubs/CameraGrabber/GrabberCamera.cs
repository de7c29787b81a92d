// Stands in for a camera of the frame grabber: hands out blank 8-bit frames of its maximum image size.
using System.Drawing;

namespace PellaRen.Common
{
    public class GrabberCamera
    {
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
    }
}
