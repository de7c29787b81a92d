using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using CalvoMex.MVVM;
using GalaSoft.MvvmLight.Command;
using PellaRen.Common.Models;

namespace PellaRen.Common.ViewModels
{
    /// <summary>
    /// The camera calibration page: the camera pairs, the verification tools and the selected one
    /// of each.
    /// </summary>
    public partial class CameraCalibrationViewModel : BindableBase
    {
        private AppSettingsViewModel appSettings;
        private ObservableCollection<CameraPairViewModel> cameraPairs = new ObservableCollection<CameraPairViewModel>();
        private CameraPairViewModel selectedCameraPair;
        private VerificationToolViewModel selectedVerification;

        public CameraCalibrationViewModel()
        {
            ImportVerificationFileCommand = new RelayCommand<string>(ImportVerificationFile);
        }

        // TODO(issue 8): nothing sets this yet (App.OnStartup builds the view model without it).
        public AppSettingsViewModel AppSettings
        {
            get => appSettings;
            set => SetValue(ref appSettings, value);
        }

        public ObservableCollection<CameraPairViewModel> CameraPairs
        {
            get => cameraPairs;
            set => SetValue(ref cameraPairs, value);
        }

        public CameraPairViewModel SelectedCameraPair
        {
            get => selectedCameraPair;
            set => SetValue(ref selectedCameraPair, value);
        }

        public ObservableCollection<VerificationToolViewModel> Verifications { get; } = new ObservableCollection<VerificationToolViewModel>();

        public VerificationToolViewModel SelectedVerification
        {
            get => selectedVerification;
            set => SetValue(ref selectedVerification, value);
        }

        /// <summary>
        /// Takes the path of a verification tool's XML file.
        /// </summary>
        public ICommand ImportVerificationFileCommand { get; }

        private void ImportVerificationFile(string fileName)
        {
            // TODO(issue 8): read the tool from the file into Verifications.
        }

        /// <summary>
        /// Reloads the saved camera pairs, keeping the selected one selected.
        /// </summary>
        public void UpdateCameraPairs()
        {
            var selectedId = SelectedCameraPair?.Pair.Id;
            CameraPairs = new ObservableCollection<CameraPairViewModel>(CameraPair.LoadAll().Select(pair => new CameraPairViewModel(pair)));
            SelectedCameraPair = CameraPairs.FirstOrDefault(cp => cp.Pair.Id == selectedId);
        }

        public void SetSelectedCPVM(CameraPairViewModel cameraPair)
        {
            SelectedCameraPair = cameraPair;
        }

        public void ClearSelectedCameraCalibration()
        {
            // TODO(issue 8)
        }

        public void ClearSelectedCameraVerification()
        {
            // TODO(issue 8)
        }

        /// <summary>
        /// Called after a calibration window closes.
        /// </summary>
        public void OnCalibChanged()
        {
            // TODO(issue 8)
        }
    }
}
