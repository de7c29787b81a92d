using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using CalvoMex.MVVM;
using GalaSoft.MvvmLight.Command;
using PellaRen.Common.ViewModels.WheelSetup;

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

        public TrackerGroupVerifyViewModel()
        {
            VerifyImbalanceCommand = new RelayCommand(VerifyImbalance);
        }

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

        /// <summary>
        /// Measures the selected tracker group's wheel and keeps the result (and its shims) as its
        /// wheel alignment; the active session is saved.
        /// </summary>
        public ICommand VerifyImbalanceCommand { get; }

        public void VerifyImbalance()
        {
            TGDefinitionViewModel tgDefinitionVM = TGVerifyColumns.FirstOrDefault(c => c.IsSelected)?.TrackerGroupDefinition;
            if (tgDefinitionVM == null)
            {
                MainViewModel.ShowMessage("No Tracker Group", "Please select a tracker group for the verify imbalance procedure");
                return;
            }
            WheelAlignmentResult result = WheelAlignmentResult.Measure(tgDefinitionVM.DefinitionCoordinates);
            if (result == null)
            {
                MainViewModel.ShowMessage("Verify Imbalance Failed.", "The wheel's plane needs at least three tracker coordinates not in one line");
                return;
            }
            tgDefinitionVM.WheelAlignmentResult = result;
            Models.App.ActiveSession?.Save();
        }
    }
}
