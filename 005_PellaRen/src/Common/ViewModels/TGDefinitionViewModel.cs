using CalvoMex.MVVM;
using PellaRen.Common.Models;
using PellaRen.Common.ViewModels.WheelSetup;

namespace PellaRen.Common.ViewModels
{
    /// <summary>
    /// A tracker group's definition at a location, with its wheel alignment results.
    /// </summary>
    public partial class TGDefinitionViewModel : BindableBase
    {
        private TrackerGroupDefinition trackerGroupDefinition;
        private TrackerGroupAlignmentOptionType alignmentOptionType;
        private WheelAlignmentResult wheelAlignmentResult;
        private WheelAlignmentResult wheelAlignmentResultsTemp;

        public TrackerGroupDefinition TrackerGroupDefinition
        {
            get => trackerGroupDefinition;
            set => SetValue(ref trackerGroupDefinition, value);
        }

        /// <summary>
        /// The alignment chosen on screen.
        /// </summary>
        public TrackerGroupAlignmentOptionType AlignmentOptionType
        {
            get => alignmentOptionType;
            set => SetValue(ref alignmentOptionType, value);
        }

        /// <summary>
        /// The last accepted wheel alignment (verify or correct imbalance).
        /// </summary>
        public WheelAlignmentResult WheelAlignmentResult
        {
            get => wheelAlignmentResult;
            set => SetValue(ref wheelAlignmentResult, value);
        }

        /// <summary>
        /// The result of a correction in progress, kept only when it is accepted.
        /// </summary>
        public WheelAlignmentResult WheelAlignmentResultsTemp
        {
            get => wheelAlignmentResultsTemp;
            set => SetValue(ref wheelAlignmentResultsTemp, value);
        }
    }
}
