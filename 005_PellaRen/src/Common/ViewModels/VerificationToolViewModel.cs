using CalvoMex.MVVM;

namespace PellaRen.Common.ViewModels
{
    /// <summary>
    /// A verification tool (a target of known dimensions, imported from an XML file) that a camera
    /// pair's calibration is created with and checked against.
    /// </summary>
    public partial class VerificationToolViewModel : BindableBase
    {
        private string name;
        private string filePath;
        private double length;

        public string Name
        {
            get => name;
            set => SetValue(ref name, value);
        }

        public string FilePath
        {
            get => filePath;
            set => SetValue(ref filePath, value);
        }

        /// <summary>
        /// Known distance between the tool's end dots in millimetres.
        /// </summary>
        public double Length
        {
            get => length;
            set => SetValue(ref length, value);
        }
    }
}
