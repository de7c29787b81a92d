using System.Drawing;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace PellaRen.Common.ViewModels
{
    public partial class CameraPairPreviewViewModel
    {
        private WriteableBitmap roiOverlayA;
        private WriteableBitmap roiOverlayB;

        /// <summary>
        /// Transparent layers, one pixel per image pixel, that the region of interest is drawn on.
        /// </summary>
        public WriteableBitmap RoiOverlayA
        {
            get => roiOverlayA;
            set => SetValue(ref roiOverlayA, value);
        }

        public WriteableBitmap RoiOverlayB
        {
            get => roiOverlayB;
            set => SetValue(ref roiOverlayB, value);
        }

        /// <summary>
        /// Cameras A's and B's grey images, one pixel per image pixel.
        /// </summary>
        public WriteableBitmap CameraImageA { get; private set; }

        public WriteableBitmap CameraImageB { get; private set; }

        partial void InitializeOverlays()
        {
            var sizeA = CameraPair.CameraA.CameraSettings.MaxImageSize;
            var sizeB = CameraPair.CameraB.CameraSettings.MaxImageSize;
            RoiOverlayA = new WriteableBitmap(sizeA.Width, sizeA.Height, 96, 96, PixelFormats.Bgra32, null);
            RoiOverlayB = new WriteableBitmap(sizeB.Width, sizeB.Height, 96, 96, PixelFormats.Bgra32, null);
            CameraImageA = new WriteableBitmap(sizeA.Width, sizeA.Height, 96, 96, PixelFormats.Gray8, null);
            CameraImageB = new WriteableBitmap(sizeB.Width, sizeB.Height, 96, 96, PixelFormats.Gray8, null);
        }

        partial void ShowPixels()
        {
            var (pixelsA, pixelsB) = Pixels;
            Application.Current.Dispatcher.Invoke(() =>
            {
                WritePixels(CameraImageA, pixelsA);
                WritePixels(CameraImageB, pixelsB);
            });
        }

        private static void WritePixels(WriteableBitmap image, byte[] pixels)
        {
            image.WritePixels(new Int32Rect(0, 0, image.PixelWidth, image.PixelHeight), pixels, image.PixelWidth, 0);
        }

        /// <summary>
        /// Sends camera "A"'s or "B"'s region of interest to the camera and marks it on the overlay
        /// in the given colour.
        /// </summary>
        public void ApplyUserROI(string camera, Rectangle roi, System.Windows.Media.Color color)
        {
            var overlay = camera == "A" ? RoiOverlayA : RoiOverlayB;
            // Outside the region is dimmed, and the region gets a frame in the given colour.
            overlay.Clear();
            overlay.FillRectangle(0, 0, overlay.PixelWidth, overlay.PixelHeight, System.Windows.Media.Color.FromArgb(128, 0, 0, 0));
            overlay.FillRectangle(roi.X - 6, roi.Y - 6, roi.Right + 6, roi.Bottom + 6, color);
            overlay.FillRectangle(roi.X, roi.Y, roi.Right, roi.Bottom, System.Windows.Media.Color.FromArgb(0, 0, 0, 0));
            ApplyROI(camera, roi);
        }

        partial void ClearOverlay(string camera)
        {
            (camera == "A" ? RoiOverlayA : RoiOverlayB).Clear();
        }
    }
}
