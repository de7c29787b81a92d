using System.Collections.ObjectModel;
using CalvoMex.MVVM;

namespace PellaRen.Common.ViewModels
{
    /// <summary>
    /// The hardware setup screen: a column per location of the active session.
    /// </summary>
    public partial class HardwareSetupViewModel : BindableBase
    {
        public ObservableCollection<HardwareColumnViewModel> Columns { get; } = new ObservableCollection<HardwareColumnViewModel>();

        public void ReloadData()
        {
            // TODO(issue 6): rebuild Columns from the active session.
        }
    }
}
