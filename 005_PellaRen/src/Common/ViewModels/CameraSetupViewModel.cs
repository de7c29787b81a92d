using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using CalvoMex.MVVM;
using GalaSoft.MvvmLight.Command;
using PellaRen.Common.Models;

namespace PellaRen.Common.ViewModels
{
    /// <summary>
    /// The camera setup page: the cameras and camera pairs and their lenses.
    /// </summary>
    public partial class CameraSetupViewModel : BindableBase
    {
        public CameraSetupViewModel()
        {
            AddCameraPairCommand = new RelayCommand(AddCameraPair);
            Reload();
        }

        /// <summary>
        /// Shows the pairs as saved now, so a later save keeps what other pages saved meanwhile
        /// (calibrations, ROIs, the calibration camera).
        /// </summary>
        public void Reload()
        {
            CameraPairs.Clear();
            Cameras.Clear();
            foreach (var pair in CameraPair.LoadAll())
            {
                CameraPairs.Add(pair);
                Cameras.Add(pair.CameraA);
                Cameras.Add(pair.CameraB);
            }
        }

        /// <summary>
        /// Adds and saves a pair of two new cameras, named after their number.
        /// </summary>
        public ICommand AddCameraPairCommand { get; }

        private void AddCameraPair()
        {
            var pair = new CameraPair { Name = $"Camera pair {CameraPairs.Count + 1}" };
            pair.CameraA.Name = $"Camera {Cameras.Count + 1}";
            pair.CameraB.Name = $"Camera {Cameras.Count + 2}";
            CameraPairs.Add(pair);
            Cameras.Add(pair.CameraA);
            Cameras.Add(pair.CameraB);
            UpdateCameraLensFactor();
        }

        public ObservableCollection<CameraPair> CameraPairs { get; } = new ObservableCollection<CameraPair>();

        /// <summary>
        /// The cameras of the pairs, A then B of each.
        /// </summary>
        public ObservableCollection<GrabberCamera> Cameras { get; } = new ObservableCollection<GrabberCamera>();

        /// <summary>
        /// Recomputes the lens factor after a camera's values were edited: the focal length in
        /// pixels, e.g. 16 mm over 5.3 µm pixels gives about 3019. The pairs are saved with it.
        /// </summary>
        public void UpdateCameraLensFactor()
        {
            foreach (var camera in Cameras)
                camera.CameraSettings.LensFactor = camera.CameraSettings.FocalLength * 1000 / camera.CameraSettings.PixelSize;
            foreach (var pair in CameraPairs)
                pair.Save();
        }

        /// <summary>
        /// Null when the name can be given to the camera; else why not.
        /// </summary>
        public string ValidateCameraName(GrabberCamera camera, string name)
        {
            if (string.IsNullOrWhiteSpace(name))
                return "A camera needs a name.";
            return Cameras.Any(c => c != camera && c.Name == name) ? "Another camera has this name." : null;
        }

        /// <summary>
        /// Null when the name can be given to the pair; else why not.
        /// </summary>
        public string ValidateCameraPairName(CameraPair pair, string name)
        {
            if (string.IsNullOrWhiteSpace(name))
                return "A camera pair needs a name.";
            return CameraPairs.Any(p => p != pair && p.Name == name) ? "Another camera pair has this name." : null;
        }
    }
}
