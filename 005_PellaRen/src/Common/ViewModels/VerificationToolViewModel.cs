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
    }
}
