using CalvoMex.MVVM;

namespace PellaRen.Common.ViewModels
{
    /// <summary>
    /// One location's column on the referencing screen.
    /// </summary>
    public partial class CameraReferenceColumnViewModel : BindableBase
    {
        private bool supressTGChangeDialog = true;

        /// <summary>
        /// While set, changing the tracker group asks nothing; it is cleared while the mouse is over
        /// the tracker group picker.
        /// </summary>
        public bool SupressTGChangeDialog
        {
            get => supressTGChangeDialog;
            set => SetValue(ref supressTGChangeDialog, value);
        }
    }
}
