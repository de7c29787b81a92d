using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows.Input;
using System.Xml;
using System.Xml.Linq;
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
            Verifications = new ObservableCollection<VerificationToolViewModel>(ModelStore.LoadAll<VerificationToolViewModel>());
            UpdateCameraPairs();
        }

        /// <summary>
        /// Set by the advanced settings view model that holds this page.
        /// </summary>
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

        public ObservableCollection<VerificationToolViewModel> Verifications { get; }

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
            // The file's root element names the tool (Name, else the file's name) and gives the
            // known length between its end dots in millimetres (Length).
            XElement root;
            try
            {
                root = XDocument.Load(fileName).Root;
            }
            catch (Exception ex) when (ex is XmlException || ex is IOException)
            {
                MainViewModel.ShowMessage("Import Verification Tool", $"{fileName} is not a verification tool file: {ex.Message}");
                return;
            }
            if (!double.TryParse((string)root.Attribute("Length"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double length) || length <= 0)
            {
                MainViewModel.ShowMessage("Import Verification Tool", $"{fileName} gives no positive Length.");
                return;
            }
            var tool = new VerificationToolViewModel
            {
                Name = (string)root.Attribute("Name") ?? Path.GetFileNameWithoutExtension(fileName),
                FilePath = fileName,
                Length = length
            };
            var same = Verifications.FirstOrDefault(v => v.Name == tool.Name);
            if (same != null)
                Verifications.Remove(same);
            Verifications.Add(tool);
            ModelStore.Save(tool, tool.Name);
            SelectedVerification = tool;
        }

        /// <summary>
        /// Reloads the saved camera pairs, keeping the selected one selected, else selecting the first.
        /// </summary>
        public void UpdateCameraPairs()
        {
            var selectedId = SelectedCameraPair?.Pair.Id;
            CameraPairs = new ObservableCollection<CameraPairViewModel>(CameraPair.LoadAll().Select(pair => new CameraPairViewModel(pair)));
            SelectedCameraPair = CameraPairs.FirstOrDefault(cp => cp.Pair.Id == selectedId) ?? CameraPairs.FirstOrDefault();
        }

        public void SetSelectedCPVM(CameraPairViewModel cameraPair)
        {
            SelectedCameraPair = cameraPair;
        }

        public void ClearSelectedCameraCalibration()
        {
            SelectedCameraPair.Pair.Calibration.IsCalibrated = false;
            SelectedCameraPair.Pair.Save();
        }

        public void ClearSelectedCameraVerification()
        {
            SelectedCameraPair.Pair.VerificationError = null;
            SelectedCameraPair.Pair.Save();
        }

        /// <summary>
        /// Called after a calibration window closes.
        /// </summary>
        public void OnCalibChanged()
        {
            // The selected pair's calibration state is shown again from its new values.
            OnPropertyChanged(nameof(SelectedCameraPair));
        }
    }
}
