namespace PellaRen.Common.ViewModels.EnvironmentSetupView
{
    /// <summary>
    /// One possible setup: the parts (bar length and lens in mm, tracker dot size in mm, aperture
    /// as f-number, material, light) and what they reach (frame rate in Hz; ranges over the
    /// standoff in mm, light and frame rate).
    /// </summary>
    public class EnvironmentPossibility
    {
        public double BarLength { get; set; }

        public double Lens { get; set; }

        public double TrackerDotSize { get; set; }

        public double Aperture { get; set; }

        public string Material { get; set; }

        public LightSource Light { get; set; }

        public double Framerate { get; set; }

        public string FramerateRange { get; set; }

        public string StandoffRange { get; set; }

        public string AmountOfLightRange { get; set; }

        public string HeightRange { get; set; }

        public string OffsetRange { get; set; }
    }

    /// <summary>
    /// A light and its electrical power (W).
    /// </summary>
    public class LightSource
    {
        public LightSource(string nameString, double power)
        {
            NameString = nameString;
            Power = power;
        }

        public string NameString { get; }

        public double Power { get; }
    }
}
