using System.Collections.ObjectModel;
using CalvoMex.MVVM;

namespace PellaRen.Common.ViewModels.IdentifyView
{
    /// <summary>
    /// The names given to tracked objects so far (TrackedObjectName).
    /// </summary>
    public partial class CommonTrackedObjects : BindableBase
    {
        private ObservableCollection<string> trackedObjectsNames = new ObservableCollection<string>();

        public ObservableCollection<string> TrackedObjectsNames
        {
            get => trackedObjectsNames;
            set => SetValue(ref trackedObjectsNames, value);
        }
    }
}
