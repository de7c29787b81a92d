using CalvoMex.MVVM;

namespace PellaRen.Common.ViewModels
{
    /// <summary>
    /// One location's column on the hardware setup screen: its camera pairs and tracker groups and
    /// the pickers that add them.
    /// </summary>
    public partial class HardwareColumnViewModel : BindableBase
    {
        private bool cpListViewEnabled;
        private int cpListSelIndex = -1;
        private bool tgListViewEnabled;
        private int tgListSelIndex = -1;

        public bool CPListViewEnabled
        {
            get => cpListViewEnabled;
            set => SetValue(ref cpListViewEnabled, value);
        }

        /// <summary>
        /// The camera pair picked in the picker; -1 for none.
        /// </summary>
        public int CPListSelIndex
        {
            get => cpListSelIndex;
            set => SetValue(ref cpListSelIndex, value);
        }

        public bool TGListViewEnabled
        {
            get => tgListViewEnabled;
            set => SetValue(ref tgListViewEnabled, value);
        }

        /// <summary>
        /// The tracker group picked in the picker; -1 for none.
        /// </summary>
        public int TGListSelIndex
        {
            get => tgListSelIndex;
            set => SetValue(ref tgListSelIndex, value);
        }
    }
}
