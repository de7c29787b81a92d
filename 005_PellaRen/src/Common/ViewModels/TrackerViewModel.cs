using CalvoMex.MVVM;

namespace PellaRen.Common.ViewModels
{
    /// <summary>
    /// One tracker (a dot pattern) as edited in the tracker grid.
    /// </summary>
    public partial class TrackerViewModel : BindableBase
    {
        private int nominalWidth;
        private int nominalHeight;
        private int dotCount;

        /// <summary>
        /// Columns of dots.
        /// </summary>
        public int NominalWidth
        {
            get => nominalWidth;
            set => SetValue(ref nominalWidth, value);
        }

        /// <summary>
        /// Rows of dots.
        /// </summary>
        public int NominalHeight
        {
            get => nominalHeight;
            set => SetValue(ref nominalHeight, value);
        }

        /// <summary>
        /// Number of dots; at most NominalWidth * NominalHeight.
        /// </summary>
        public int DotCount
        {
            get => dotCount;
            set => SetValue(ref dotCount, value);
        }
    }
}
