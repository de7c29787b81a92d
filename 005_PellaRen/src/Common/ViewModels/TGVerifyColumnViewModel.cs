using CalvoMex.MVVM;

namespace PellaRen.Common.ViewModels
{
    /// <summary>
    /// One tracker group's column on the tracker configuration screen.
    /// </summary>
    public partial class TGVerifyColumnViewModel : BindableBase
    {
        private TGDefinitionViewModel trackerGroupDefinition;
        private bool isSelected;
        private string locationName;

        /// <summary>
        /// The location the tracker group is placed at.
        /// </summary>
        public string LocationName
        {
            get => locationName;
            set => SetValue(ref locationName, value);
        }

        public TGDefinitionViewModel TrackerGroupDefinition
        {
            get => trackerGroupDefinition;
            set => SetValue(ref trackerGroupDefinition, value);
        }

        public bool IsSelected
        {
            get => isSelected;
            set => SetValue(ref isSelected, value);
        }
    }
}
