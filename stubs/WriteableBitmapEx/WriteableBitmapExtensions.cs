// Stands in for WriteableBitmapEx's Clear and FillRectangle: they write the pixels of a 32-bit WriteableBitmap.
namespace System.Windows.Media.Imaging
{
    public static class WriteableBitmapExtensions
    {
        // Makes every pixel transparent.
        public static void Clear(this WriteableBitmap bmp)
            => FillRectangle(bmp, 0, 0, bmp.PixelWidth, bmp.PixelHeight, Color.FromArgb(0, 0, 0, 0));

        // Sets the pixels from (x1, y1) up to, not including, (x2, y2) to the colour (premultiplied, no blending),
        // cut to the bitmap.
        public static void FillRectangle(this WriteableBitmap bmp, int x1, int y1, int x2, int y2, Color color)
        {
            x1 = Math.Clamp(x1, 0, bmp.PixelWidth);
            x2 = Math.Clamp(x2, 0, bmp.PixelWidth);
            y1 = Math.Clamp(y1, 0, bmp.PixelHeight);
            y2 = Math.Clamp(y2, 0, bmp.PixelHeight);
            int width = Math.Abs(x2 - x1), height = Math.Abs(y2 - y1);
            if (width == 0 || height == 0)
                return;
            int a = color.A;
            int pixel = a << 24 | color.R * a / 255 << 16 | color.G * a / 255 << 8 | color.B * a / 255;
            var pixels = new int[width * height];
            Array.Fill(pixels, pixel);
            bmp.WritePixels(new Int32Rect(Math.Min(x1, x2), Math.Min(y1, y2), width, height), pixels, width * 4, 0);
        }
    }
}
