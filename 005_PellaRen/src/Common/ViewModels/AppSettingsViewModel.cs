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
        private int scaleMin;
        private int scaleMax = 255;

        /// <summary>
        /// The stored image scale: the grey levels shown as black (Min) and white (Max).
        /// </summary>
        public class ScaleSettings
        {
            public int Min { get; set; }

            public int Max { get; set; } = 255;
        }

        public AppSettingsViewModel(Models.App app)
        {
            App = app;
        }

        public Models.App App
        {
            get => app;
            set => SetValue(ref app, value);
        }

        public int ScaleMin
        {
            get => scaleMin;
            set => SetValue(ref scaleMin, value);
        }

        public int ScaleMax
        {
            get => scaleMax;
            set => SetValue(ref scaleMax, value);
        }

        /// <summary>
        /// Takes the stored image scale; the defaults when none is stored.
        /// </summary>
        public void LoadScaleSettings()
        {
            var stored = ModelStore.Load<ScaleSettings>(nameof(ScaleSettings)) ?? new ScaleSettings();
            ScaleMin = stored.Min;
            ScaleMax = stored.Max;
        }

        public void SaveScaleSettings()
        {
            ModelStore.Save(new ScaleSettings { Min = ScaleMin, Max = ScaleMax }, nameof(ScaleSettings));
        }

        /// <summary>
        /// Puts the image settings back to their defaults before a calibration or verification.
        /// </summary>
        public void SetDefaultImageSettings()
        {
            var defaults = new ScaleSettings();
            ScaleMin = defaults.Min;
            ScaleMax = defaults.Max;
            SaveScaleSettings();
        }
    }
}
