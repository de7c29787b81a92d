namespace PellaRen.Common.Models.Utilites
{
    /// <summary>
    /// Where raw image memory is read from: the offset of the first pixel and the row stride.
    /// Both are written and read together under DIM_LOCK.
    /// </summary>
    public static class ImageUtiliies
    {
        public static readonly object DIM_LOCK = new object();

        public static int IMG_PTR_OFFS;

        public static int IMG_PTR_STRIDE;
    }
}
