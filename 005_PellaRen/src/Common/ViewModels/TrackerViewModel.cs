using System.Collections.Generic;
using CalvoMex.MVVM;
using PellaRen.Common.Models;

namespace PellaRen.Common.ViewModels
{
    /// <summary>
    /// One tracker (a dot pattern) as edited in the tracker grid.
    /// </summary>
    public partial class TrackerViewModel : BindableBase
    {
        private int nominalWidth;
        private int nominalHeight;
        private int dotCount;
        private int id;
        private string name;
        private bool isCalibrated;
        private double pivotRadius;

        /// <summary>
        /// The number tracker groups list it by (TrackerGroup.ListOfTrackerID).
        /// </summary>
        public int Id
        {
            get => id;
            set => SetValue(ref id, value);
        }

        public string Name
        {
            get => name;
            set => SetValue(ref name, value);
        }

        /// <summary>
        /// Whether both cameras have seen all its dots at a snap.
        /// </summary>
        public bool IsCalibrated
        {
            get => isCalibrated;
            set => SetValue(ref isCalibrated, value);
        }

        /// <summary>
        /// Distance in millimetres from the tracker to the pivot it turns about (sphere fit).
        /// </summary>
        public double PivotRadius
        {
            get => pivotRadius;
            set => SetValue(ref pivotRadius, value);
        }

        public void Save() => ModelStore.Save(this, Id.ToString());

        public void Delete() => ModelStore.Delete<TrackerViewModel>(Id.ToString());

        public static List<TrackerViewModel> LoadAll() => ModelStore.LoadAll<TrackerViewModel>();

        /// <summary>
        /// Columns of dots.
        /// </summary>
        public int NominalWidth
        {
            get => nominalWidth;
            set => SetValue(ref nominalWidth, value);
        }

        /// <summary>
        /// Rows of dots.
        /// </summary>
        public int NominalHeight
        {
            get => nominalHeight;
            set => SetValue(ref nominalHeight, value);
        }

        /// <summary>
        /// Number of dots; at most NominalWidth * NominalHeight.
        /// </summary>
        public int DotCount
        {
            get => dotCount;
            set => SetValue(ref dotCount, value);
        }
    }
}
