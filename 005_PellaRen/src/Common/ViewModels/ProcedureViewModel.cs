using CalvoMex.MVVM;

namespace PellaRen.Common.ViewModels
{
    /// <summary>
    /// A measuring procedure and its measurements, in order.
    /// </summary>
    // TODO(issue 7): no member but the direction is used yet.
    public partial class ProcedureViewModel : BindableBase
    {
        /// <summary>
        /// Where a measurement moves in its procedure's order (the move buttons' Tag).
        /// </summary>
        public enum MoveMeasurementDirection
        {
            Up,
            Down
        }
    }
}
