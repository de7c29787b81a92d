using System.Threading.Tasks;
using System.Windows.Input;
using CalvoMex.MVVM;
using GalaSoft.MvvmLight.Command;
using PellaRen.Common.Models;

namespace PellaRen.Common.ViewModels.WheelSetup
{
    /// <summary>
    /// The wheel alignment dialog: runs the correct imbalance procedure for one wheel's tracker
    /// group and lets the operator accept its result.
    /// </summary>
    public partial class WheelAlignmentDialogViewModel : BindableBase
    {
        private TGDefinitionViewModel tgDefinition;
        private TrackerGroup trackerGroup;
        private LocationDefinition locationDefinition;
        private bool accepted;

        public WheelAlignmentDialogViewModel(TGDefinitionViewModel tgDefinition, TrackerGroup trackerGroup, LocationDefinition locationDefinition)
        {
            TGDefinition = tgDefinition;
            TrackerGroup = trackerGroup;
            LocationDefinition = locationDefinition;
            CancelResultsCommand = new RelayCommand(CancelResults);
        }

        public TGDefinitionViewModel TGDefinition
        {
            get => tgDefinition;
            set => SetValue(ref tgDefinition, value);
        }

        public TrackerGroup TrackerGroup
        {
            get => trackerGroup;
            set => SetValue(ref trackerGroup, value);
        }

        public LocationDefinition LocationDefinition
        {
            get => locationDefinition;
            set => SetValue(ref locationDefinition, value);
        }

        /// <summary>
        /// Set when the operator accepts the result.
        /// </summary>
        public bool Accepted
        {
            get => accepted;
            set => SetValue(ref accepted, value);
        }

        /// <summary>
        /// Drops the result of the run.
        /// </summary>
        public ICommand CancelResultsCommand { get; }

        /// <summary>
        /// Measures the wheel until the operator accepts or the dialog closes, putting the result
        /// in the definition's WheelAlignmentResultsTemp.
        /// </summary>
        public Task CorrectImbalance()
        {
            // TODO(issue 6)
            return Task.CompletedTask;
        }

        private void CancelResults()
        {
            // TODO(issue 6)
        }
    }
}
