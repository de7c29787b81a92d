using System.Collections.ObjectModel;
using CalvoMex.MVVM;

namespace PellaRen.Common.ViewModels
{
    /// <summary>
    /// The coordinates tab of the tracker configuration screen: a column per tracker group of the
    /// active session.
    /// </summary>
    public partial class TrackerGroupVerifyViewModel : BindableBase
    {
        private ObservableCollection<TGVerifyColumnViewModel> tgVerifyColumns = new ObservableCollection<TGVerifyColumnViewModel>();
        private bool verifyInProgress;

        public ObservableCollection<TGVerifyColumnViewModel> TGVerifyColumns
        {
            get => tgVerifyColumns;
            set => SetValue(ref tgVerifyColumns, value);
        }

        /// <summary>
        /// While set, the trigger keys act as the hardware trigger.
        /// </summary>
        public bool VerifyInProgress
        {
            get => verifyInProgress;
            set => SetValue(ref verifyInProgress, value);
        }
    }
}
