using CalvoMex.MVVM;
using PellaRen.Common.Models;

namespace PellaRen.Common.ViewModels
{
    /// <summary>
    /// A tracker group as listed on the hardware screens, with the barcode scanned for it.
    /// </summary>
    public partial class TrackerGroupViewModel : BindableBase
    {
        private TrackerGroup trackerGroup;
        private string barcode;

        public TrackerGroup TrackerGroup
        {
            get => trackerGroup;
            set => SetValue(ref trackerGroup, value);
        }

        /// <summary>
        /// The group's kind, as set in the hardware screen's grid; a change is saved.
        /// </summary>
        public TrackerGroupType Type
        {
            get => TrackerGroup.Type;
            set
            {
                TrackerGroup.Type = value;
                TrackerGroup.Save();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Empty or null until the group's barcode is scanned.
        /// </summary>
        public string Barcode
        {
            get => barcode;
            set => SetValue(ref barcode, value);
        }
    }
}
