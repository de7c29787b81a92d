using CalvoMex.MVVM;

namespace PellaRen.Common.ViewModels
{
    /// <summary>
    /// The procedures and the selected procedure's measurements (procedures tab of the measurement
    /// screen and the create procedure page).
    /// </summary>
    public partial class ProcedureSetupViewModel : BindableBase
    {
        /// <summary>
        /// Renames the measurement called oldName in the selected procedure; an empty new name is
        /// refused.
        /// </summary>
        public void RenameMeasurement_VM(string newName, string oldName)
        {
            // TODO(issue 7)
        }

        /// <summary>
        /// Moves the selected measurement one place up or down in its procedure.
        /// </summary>
        public void MoveMeasurement_VM(ProcedureViewModel.MoveMeasurementDirection direction)
        {
            // TODO(issue 7)
        }
    }
}
