using System.Linq;
using System.Windows.Input;
using CalvoMex.MVVM;
using GalaSoft.MvvmLight.Command;
using PellaRen.Common.Models;

namespace PellaRen.Common.ViewModels
{
    /// <summary>
    /// One camera pair in the calibration list.
    /// </summary>
    public partial class CameraPairViewModel : BindableBase
    {
        private CameraPair pair;
        private bool isCalibrationCamera;

        public CameraPairViewModel(CameraPair pair)
        {
            Pair = pair;
            SetActive = new RelayCommand(Activate);
            IsCalibrationCamera = pair.IsCalibrationCamera;
        }

        public string Name => Pair.Name;

        public CameraPair Pair
        {
            get => pair;
            set => SetValue(ref pair, value);
        }

        public bool IsCalibrated => Pair.IsCalibrated;

        /// <summary>
        /// The frame size of the pair's cameras.
        /// </summary>
        public int XResolution => Pair.FrameSize.Width;

        public int YResolution => Pair.FrameSize.Height;

        /// <summary>
        /// Whether this is the pair the calibration uses.
        /// </summary>
        public bool IsCalibrationCamera
        {
            get => isCalibrationCamera;
            set => SetValue(ref isCalibrationCamera, value);
        }

        /// <summary>
        /// Makes this pair the one the calibration uses.
        /// </summary>
        public ICommand SetActive { get; }

        /// <summary>
        /// Marks this pair, and no other saved pair, as the calibration camera.
        /// </summary>
        private void Activate()
        {
            foreach (var saved in CameraPair.LoadAll().Where(p => p.IsCalibrationCamera && p.Id != Pair.Id))
            {
                saved.IsCalibrationCamera = false;
                saved.Save();
            }
            Pair.IsCalibrationCamera = true;
            Pair.Save();
        }

        /// <summary>
        /// Takes the flag as it is saved, since activating another pair changes it on disk.
        /// </summary>
        public void UpdateIsCalibrationCamera()
        {
            Pair.IsCalibrationCamera = ModelStore.Load<CameraPair>(Pair.Id.ToString())?.IsCalibrationCamera == true;
            IsCalibrationCamera = Pair.IsCalibrationCamera;
        }
    }
}
