using System.Windows.Input;
using CalvoMex.MVVM;
using GalaSoft.MvvmLight.Command;
using PellaRen.Common.Models;

namespace PellaRen.Common.ViewModels
{
    /// <summary>
    /// The measurement (drive) screen: its tabs, the procedures and the live preview.
    /// </summary>
    public partial class DriveViewContainerViewModel : BindableBase
    {
        private VerifyViewModel verifyViewModel;
        private RecordingStatusViewModel recordingStatusViewModel;
        private ProcedureSetupViewModel procedureSetupViewModel = new ProcedureSetupViewModel();
        private int selectedTabIndex;
        private TrackedPose latestPose;
        private bool detailsTabVisible = true;

        public DriveViewContainerViewModel(VerifyViewModel verifyViewModel, RecordingStatusViewModel recordingStatusViewModel)
        {
            VerifyViewModel = verifyViewModel;
            RecordingStatusViewModel = recordingStatusViewModel;
            StartRecordingCommand = new RelayCommand(StartRecording);
            StopRecordingCommand = new RelayCommand(() => StopRecording());
            verifyViewModel.FrameProcessed += (preview, pose) => LatestPose = pose;
        }

        public ICommand StartRecordingCommand { get; }

        public ICommand StopRecordingCommand { get; }

        /// <summary>
        /// Where the tracker was last found (the details tab); null when the last frame pair
        /// found none.
        /// </summary>
        public TrackedPose LatestPose
        {
            get => latestPose;
            set => SetValue(ref latestPose, value);
        }

        public bool DetailsTabVisible
        {
            get => detailsTabVisible;
            set => SetValue(ref detailsTabVisible, value);
        }

        /// <summary>
        /// Records the selected measurement of the selected procedure, capturing if the preview
        /// was not; without a selected measurement it says so, while recording it does nothing.
        /// </summary>
        public void StartRecording()
        {
            if (RecordingStatusViewModel.IsRecording)
                return;
            var procedure = ProcedureSetupViewModel.SelectedProcedure;
            var measurement = ProcedureSetupViewModel.SelectedMeasurement;
            if (procedure == null || measurement == null || !procedure.Measurements.Contains(measurement))
            {
                MainViewModel.ShowMessage("No Measurement", "Please select a procedure and one of its measurements to record");
                return;
            }
            RecordingStatusViewModel.StartRecording(procedure.Name, measurement.Name);
            VerifyViewModel.StartCapturing();
        }

        /// <summary>
        /// Ends the recording (its result goes to the results screen) and selects the procedure's
        /// next measurement.
        /// </summary>
        public MeasurementResult StopRecording()
        {
            var result = RecordingStatusViewModel.StopRecording();
            var measurements = ProcedureSetupViewModel.SelectedProcedure?.Measurements;
            int next = measurements?.IndexOf(ProcedureSetupViewModel.SelectedMeasurement) + 1 ?? 0;
            if (result != null && next > 0 && next < measurements.Count)
                ProcedureSetupViewModel.SelectedMeasurement = measurements[next];
            return result;
        }

        public VerifyViewModel VerifyViewModel
        {
            get => verifyViewModel;
            set => SetValue(ref verifyViewModel, value);
        }

        public RecordingStatusViewModel RecordingStatusViewModel
        {
            get => recordingStatusViewModel;
            set => SetValue(ref recordingStatusViewModel, value);
        }

        public ProcedureSetupViewModel ProcedureSetupViewModel
        {
            get => procedureSetupViewModel;
            set => SetValue(ref procedureSetupViewModel, value);
        }

        /// <summary>
        /// The tab shown; 3 is the procedures tab.
        /// </summary>
        public int SelectedTabIndex
        {
            get => selectedTabIndex;
            set => SetValue(ref selectedTabIndex, value);
        }

        /// <summary>
        /// Shows the saved procedures again.
        /// </summary>
        public void ReloadData()
        {
            ProcedureSetupViewModel.ReloadData();
        }
    }
}
