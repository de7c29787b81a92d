using CalvoMex.MVVM;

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

        public DriveViewContainerViewModel(VerifyViewModel verifyViewModel, RecordingStatusViewModel recordingStatusViewModel)
        {
            VerifyViewModel = verifyViewModel;
            RecordingStatusViewModel = recordingStatusViewModel;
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

        public void ReloadData()
        {
            // TODO(issue 7)
        }
    }
}
