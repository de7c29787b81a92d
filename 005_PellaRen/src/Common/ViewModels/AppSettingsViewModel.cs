using CalvoMex.MVVM;
using PellaRen.Common.Models;

namespace PellaRen.Common.ViewModels
{
    /// <summary>
    /// The program's settings shared by the camera screens: image scale and image processing.
    /// </summary>
    public partial class AppSettingsViewModel : BindableBase
    {
        private Models.App app;
        private double imageScale = 1;
        private int threshold = DefaultThreshold;
        private double exposure = DefaultExposure;

        public const int DefaultThreshold = 128;

        public const double DefaultExposure = 1000;

        public AppSettingsViewModel(Models.App app)
        {
            App = app;
        }

        public Models.App App
        {
            get => app;
            set => SetValue(ref app, value);
        }

        /// <summary>
        /// Millimetres per image pixel.
        /// </summary>
        public double ImageScale
        {
            get => imageScale;
            set => SetValue(ref imageScale, value);
        }

        /// <summary>
        /// Grey level (0-255) from which a pixel counts as part of a dot.
        /// </summary>
        public int Threshold
        {
            get => threshold;
            set => SetValue(ref threshold, value);
        }

        /// <summary>
        /// Exposure time of the cameras in microseconds.
        /// </summary>
        public double Exposure
        {
            get => exposure;
            set => SetValue(ref exposure, value);
        }

        /// <summary>
        /// Takes the saved settings, if any were saved.
        /// </summary>
        public void LoadScaleSettings()
        {
            var saved = ModelStore.Load<ScaleSettings>(nameof(ScaleSettings));
            if (saved == null)
                return;
            ImageScale = saved.ImageScale;
            Threshold = saved.Threshold;
            Exposure = saved.Exposure;
        }

        public void SaveScaleSettings()
            => ModelStore.Save(new ScaleSettings { ImageScale = ImageScale, Threshold = Threshold, Exposure = Exposure }, nameof(ScaleSettings));

        /// <summary>
        /// Puts the image settings back to their defaults before a calibration or verification.
        /// </summary>
        public void SetDefaultImageSettings()
        {
            Threshold = DefaultThreshold;
            Exposure = DefaultExposure;
        }

        /// <summary>
        /// The saved form of the settings.
        /// </summary>
        public class ScaleSettings
        {
            public double ImageScale { get; set; }

            public int Threshold { get; set; }

            public double Exposure { get; set; }
        }
    }
}
