using CalvoMex.MVVM;

namespace PellaRen.Common.ViewModels.WheelSetup
{
    /// <summary>
    /// The result of a wheel alignment (verify or correct imbalance): the shims to fit.
    /// </summary>
    public partial class WheelAlignmentResult : BindableBase
    {
        private double[] shims;

        /// <summary>
        /// The top, left and right shim; null until an imbalance was verified.
        /// </summary>
        public double[] Shims
        {
            get => shims;
            set => SetValue(ref shims, value);
        }
    }
}
