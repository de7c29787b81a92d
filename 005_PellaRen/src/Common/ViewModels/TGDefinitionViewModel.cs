using System.Collections.Generic;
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
        private WheelAlignmentResult wheelAlignmentResult;
        private WheelAlignmentResult wheelAlignmentResultsTemp;

        /// <summary>
        /// Shows a stored definition: its alignment and its last accepted shims.
        /// </summary>
        public TGDefinitionViewModel(TrackerGroupDefinition trackerGroupDefinition)
        {
            TrackerGroupDefinition = trackerGroupDefinition;
            if (trackerGroupDefinition.Shims != null)
                WheelAlignmentResult = new WheelAlignmentResult { Shims = trackerGroupDefinition.Shims };
        }

        public TrackerGroupDefinition TrackerGroupDefinition
        {
            get => trackerGroupDefinition;
            set => SetValue(ref trackerGroupDefinition, value);
        }

        /// <summary>
        /// The definition coordinates, edited in the coordinates grid.
        /// </summary>
        public List<DefinitionCoordinate> DefinitionCoordinates => TrackerGroupDefinition.DefinitionCoordinates;

        /// <summary>
        /// The alignment chosen on screen; it is also the definition's.
        /// </summary>
        public TrackerGroupAlignmentOptionType AlignmentOptionType
        {
            get => TrackerGroupDefinition.AlignmentType;
            set
            {
                if (value == TrackerGroupDefinition.AlignmentType)
                    return;
                TrackerGroupDefinition.AlignmentType = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The last accepted wheel alignment (verify or correct imbalance); its shims are stored
        /// in the definition.
        /// </summary>
        public WheelAlignmentResult WheelAlignmentResult
        {
            get => wheelAlignmentResult;
            set
            {
                if (SetValue(ref wheelAlignmentResult, value))
                    TrackerGroupDefinition.Shims = value?.Shims;
            }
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
