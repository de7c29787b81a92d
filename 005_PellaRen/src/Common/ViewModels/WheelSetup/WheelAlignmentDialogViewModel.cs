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
        private WheelAlignmentResult currentResult;
        private string notTrackingText;
        private TaskCompletionSource<bool> finished;

        public WheelAlignmentDialogViewModel(TGDefinitionViewModel tgDefinition, TrackerGroup trackerGroup, LocationDefinition locationDefinition)
        {
            TGDefinition = tgDefinition;
            TrackerGroup = trackerGroup;
            LocationDefinition = locationDefinition;
            CancelResultsCommand = new RelayCommand(CancelResults);
            AcceptCommand = new RelayCommand(Accept);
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
        /// The last measurement, as the dialog shows it.
        /// </summary>
        public WheelAlignmentResult CurrentResult
        {
            get => currentResult;
            set => SetValue(ref currentResult, value);
        }

        /// <summary>
        /// Why the last measurement gave no result; empty when it gave one.
        /// </summary>
        public string NotTrackingText
        {
            get => notTrackingText;
            set => SetValue(ref notTrackingText, value);
        }

        /// <summary>
        /// Drops the result of the run.
        /// </summary>
        public ICommand CancelResultsCommand { get; }

        /// <summary>
        /// Ends the run keeping its result.
        /// </summary>
        public ICommand AcceptCommand { get; }

        /// <summary>
        /// Measures the wheel until the operator accepts or the dialog closes, putting the result
        /// in the definition's WheelAlignmentResultsTemp: once at the start, then again at each
        /// press of the hardware trigger (the operator fits the shims shown between presses). Each
        /// measurement fits the wheel's plane through its trackers' coordinates.
        /// </summary>
        public async Task CorrectImbalance()
        {
            finished = new TaskCompletionSource<bool>();
            Accepted = false;
            HardwareInterface.IsTriggerPressed = false;
            while (!finished.Task.IsCompleted)
            {
                CurrentResult = WheelAlignmentResult.Measure(TGDefinition.DefinitionCoordinates);
                TGDefinition.WheelAlignmentResultsTemp = CurrentResult;
                NotTrackingText = CurrentResult == null ? "The wheel's tracker group is not tracked" : "";
                while (!HardwareInterface.IsTriggerPressed && !finished.Task.IsCompleted)
                    await Task.WhenAny(finished.Task, Task.Delay(50));
                HardwareInterface.IsTriggerPressed = false;
            }
        }

        private void Accept()
        {
            Accepted = TGDefinition.WheelAlignmentResultsTemp != null;
            if (Accepted)
                finished?.TrySetResult(true);
        }

        private void CancelResults()
        {
            TGDefinition.WheelAlignmentResultsTemp = null;
            finished?.TrySetResult(false);
        }
    }
}
