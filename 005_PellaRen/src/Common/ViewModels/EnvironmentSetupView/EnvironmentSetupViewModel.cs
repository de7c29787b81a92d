using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using CalvoMex.MVVM;

namespace PellaRen.Common.ViewModels.EnvironmentSetupView
{
    /// <summary>
    /// The environment setup wizard: computes the possible setups (frame rate, bar length, lens,
    /// tracker dot size, aperture, material, light, ranges) for the chosen environment.
    /// </summary>
    public partial class EnvironmentSetupViewModel : BindableBase
    {
        // The camera: sensor of 1280 x 1024 pixels of 5.3 um, at most 150 frames a second.
        private const double PixelSize = 0.0053, SensorWidth = 1280 * PixelSize, SensorHeight = 1024 * PixelSize, MaxFramerate = 150;

        // Fewest pixels across a dot that the tracking still finds.
        private const double MinDotPixels = 4;

        private static readonly double[] BarLengths = { 300, 500, 800 };
        private static readonly double[] Lenses = { 8, 12, 16, 25 };
        private static readonly double[] DotSizes = { 3, 6, 10 };
        private static readonly double[] Apertures = { 2.8, 4, 5.6 };
        private static readonly (string Name, double Reflectance)[] Materials = { ("Retroreflective", 1.0), ("White", 0.1) };
        private static readonly LightSource[] Lights = { new LightSource("LED ring 10 W", 10), new LightSource("LED bar 30 W", 30) };

        private ObservableCollection<EnvironmentPossibility> envList = new ObservableCollection<EnvironmentPossibility>();
        private double minStandoff = 1000;
        private double maxStandoff = 2000;
        private double minFramerate = 60;

        /// <summary>
        /// The possible setups, one row each.
        /// </summary>
        public ObservableCollection<EnvironmentPossibility> EnvList
        {
            get => envList;
            set => SetValue(ref envList, value);
        }

        /// <summary>
        /// Nearest and farthest distance (mm) of the tracked objects from the cameras.
        /// </summary>
        public double MinStandoff
        {
            get => minStandoff;
            set => SetValue(ref minStandoff, value);
        }

        public double MaxStandoff
        {
            get => maxStandoff;
            set => SetValue(ref maxStandoff, value);
        }

        /// <summary>
        /// Frame rate (Hz) needed at the farthest distance.
        /// </summary>
        public double MinFramerate
        {
            get => minFramerate;
            set => SetValue(ref minFramerate, value);
        }

        /// <summary>
        /// Fills EnvList with every setup whose standoff range covers MinStandoff to MaxStandoff
        /// and that reaches MinFramerate at MaxStandoff.
        /// </summary>
        public async Task getCalculations()
        {
            double near = MinStandoff, far = MaxStandoff, framerate = MinFramerate;
            var rows = await Task.Run(() => Calculate(near, far, framerate));
            EnvList.Clear();
            foreach (var row in rows)
                EnvList.Add(row);
            RefreshFilter();
        }

        partial void RefreshFilter();

        private static List<EnvironmentPossibility> Calculate(double near, double far, double minFramerate)
        {
            var rows = new List<EnvironmentPossibility>();
            foreach (var bar in BarLengths)
            foreach (var lens in Lenses)
            foreach (var dot in DotSizes)
            foreach (var aperture in Apertures)
            foreach (var material in Materials)
            foreach (var light in Lights)
            {
                // Both cameras must share at least half their view, and a dot must stay
                // MinDotPixels wide.
                double closest = 2 * bar * lens / SensorWidth, farthest = dot * lens / (MinDotPixels * PixelSize);
                if (closest > near || farthest < far)
                    continue;
                double lightFar = Light(light, material.Reflectance, far), lightNear = Light(light, material.Reflectance, near);
                double framerateFar = Framerate(aperture, lightFar);
                if (framerateFar < minFramerate)
                    continue;
                rows.Add(new EnvironmentPossibility
                {
                    BarLength = bar,
                    Lens = lens,
                    TrackerDotSize = dot,
                    Aperture = aperture,
                    Material = material.Name,
                    Light = light,
                    Framerate = framerateFar,
                    FramerateRange = Range(framerateFar, Framerate(aperture, lightNear)),
                    StandoffRange = Range(closest, farthest),
                    AmountOfLightRange = Range(lightFar, lightNear),
                    HeightRange = Range(SensorHeight * near / lens, SensorHeight * far / lens),
                    OffsetRange = Range(SensorWidth * near / lens - bar, SensorWidth * far / lens - bar)
                });
            }
            return rows;
        }

        // Light back from the target, falling with the square of the distance (mm).
        private static double Light(LightSource light, double reflectance, double distance) => light.Power * reflectance * 1e6 / (distance * distance);

        // The exposure grows with the square of the f-number and shrinks with the light.
        private static double Framerate(double aperture, double light) => Math.Round(Math.Min(MaxFramerate, light * 1000 / (aperture * aperture)), 1);

        private static string Range(double from, double to) => $"{from:0.#} - {to:0.#}";
    }
}
