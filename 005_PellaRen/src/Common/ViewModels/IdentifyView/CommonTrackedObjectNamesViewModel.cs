using CalvoMex.MVVM;

namespace PellaRen.Common.ViewModels.IdentifyView
{
    /// <summary>
    /// One name of the shared list of tracked object names (dragged onto a tracked object to name
    /// it).
    /// </summary>
    public partial class CommonTrackedObjectNamesViewModel : BindableBase
    {
        private string name;

        public string Name
        {
            get => name;
            set => SetValue(ref name, value);
        }
    }
}
