using System;
using System.Drawing;

namespace PellaRen.Common.Models.Utilities
{
    /// <summary>
    /// Where raw image memory is read from: the offset of the first pixel and the row stride.
    /// Both are written and read together under DIM_LOCK.
    /// </summary>
    public static class ImageUtilities
    {
        public static readonly object DIM_LOCK = new object();

        public static int IMG_PTR_OFFS;

        public static int IMG_PTR_STRIDE;

        /// <summary>
        /// The 8-bit grey image (row by row, at the given size) of a grabbed frame of one byte a
        /// pixel: row y is read from IMG_PTR_OFFS + y * IMG_PTR_STRIDE (0 meaning the width), and the
        /// grey levels are stretched so that black shows black and white shows white. Pixels read
        /// from outside the frame are black.
        /// </summary>
        public static byte[] ToGrey(byte[] frame, Size size, int black, int white)
        {
            int offset, stride;
            lock (DIM_LOCK)
            {
                offset = IMG_PTR_OFFS;
                stride = IMG_PTR_STRIDE == 0 ? size.Width : IMG_PTR_STRIDE;
            }
            var levels = new byte[256];
            for (int level = 0; level < levels.Length; level++)
                levels[level] = (byte)Math.Clamp((level - black) * 255 / Math.Max(white - black, 1), 0, 255);
            var grey = new byte[size.Width * size.Height];
            for (int y = 0; y < size.Height; y++)
                for (int x = 0; x < size.Width; x++)
                {
                    int i = offset + y * stride + x;
                    grey[y * size.Width + x] = i >= 0 && i < frame.Length ? levels[frame[i]] : (byte)0;
                }
            return grey;
        }
    }
}
