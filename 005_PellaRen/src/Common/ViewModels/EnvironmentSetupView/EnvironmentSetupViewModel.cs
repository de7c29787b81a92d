using System.Collections.ObjectModel;
using System.Threading.Tasks;
using CalvoMex.MVVM;

namespace PellaRen.Common.ViewModels.EnvironmentSetupView
{
    /// <summary>
    /// The environment setup wizard: computes the possible setups (frame rate, bar length, lens,
    /// tracker dot size, aperture, material, light, ranges) for the chosen environment.
    /// </summary>
    public partial class EnvironmentSetupViewModel : BindableBase
    {
        private ObservableCollection<object> envList = new ObservableCollection<object>();

        /// <summary>
        /// The possible setups, one row each.
        /// </summary>
        // TODO(issue 6): a row type with the grid's fields (Framerate, BarLength, Lens, ...).
        public ObservableCollection<object> EnvList
        {
            get => envList;
            set => SetValue(ref envList, value);
        }

        /// <summary>
        /// Fills EnvList.
        /// </summary>
        public Task getCalculations()
        {
            // TODO(issue 6)
            return Task.CompletedTask;
        }
    }
}
