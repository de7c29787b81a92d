/*
 * Decides an element's visibility from either a TrackerGroupDefinition or a TGDefinitionViewModel.
 * Each input is resolved to the TrackerGroup in App.TrackerGroups with the matching Id, plus an
 * alignment option type, and the parameter selects which rule applies. "Image" is always Visible,
 * "Calibration" depends on the group's type, "Definition" depends on its tracker count and
 * alignment option, and any other text is Collapsed. Input of another type, or an Id with no
 * matching group, returns UnsetValue.
 */
using PellaRen.Common;
using PellaRen.Common.Models;
using PellaRen.Common.ViewModels;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace PellaRen.Utilities.Converters
{
    class TGDefToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            TrackerGroupDefinition tgDef;
            TrackerGroup trackerGroup;
            TrackerGroupAlignmentOptionType alignmentOptionType;

            // The model type is tried first; `as` yields null for any other type, so the view
            // model is tried next.
            tgDef = value as TrackerGroupDefinition;
            if (tgDef != null)
            {
                // If no group has this Id, UnsetValue is returned here, so the First call that
                // follows always finds a match.
                if (App.TrackerGroups.Where(group => group.Id == tgDef.TrackerGroupId).Count() <= 0)
                {
                    return DependencyProperty.UnsetValue;
                }
                trackerGroup = App.TrackerGroups.Where(group => group.Id == tgDef.TrackerGroupId).First();
                alignmentOptionType = tgDef.AlignmentType;
            }
            else
            {
                TGDefinitionViewModel tgDefVM = value as TGDefinitionViewModel;
                if (tgDefVM != null)
                {
                    if (App.TrackerGroups.Where(group => group.Id == tgDefVM.TrackerGroupDefinition.TrackerGroupId).Count() <= 0)
                    {
                        return DependencyProperty.UnsetValue;
                    }
                    trackerGroup = App.TrackerGroups.Where(group => group.Id == tgDefVM.TrackerGroupDefinition.TrackerGroupId).First();
                    // For the view model, the alignment comes from its own AlignmentOptionType
                    // property rather than from the wrapped definition's AlignmentType, while the
                    // group Id still comes from the wrapped definition.
                    alignmentOptionType = tgDefVM.AlignmentOptionType;
                }
                else
                {
                    return DependencyProperty.UnsetValue;
                }
            }

            // The parameter must be non-null because ToString is called on it, and its text is
            // matched case-sensitively.
            switch (parameter.ToString())
            {
                case "Image":
                    return Visibility.Visible;
                case "Calibration":
                    switch (trackerGroup.Type)
                    {
                        case TrackerGroupType.GridTracker:
                        case TrackerGroupType.SWTracker:
                            return Visibility.Visible;
                        default:
                            return Visibility.Collapsed;
                    }
                case "Definition":
                    // Example: a group with three tracker IDs shows the element for Pattern or
                    // Distance alignment, while a group with one or zero IDs shows it only for
                    // Distance.
                    if (trackerGroup.ListOfTrackerID.Count > 1)
                    {
                        switch (alignmentOptionType)
                        {
                            case TrackerGroupAlignmentOptionType.Pattern:
                                return Visibility.Visible;
                            case TrackerGroupAlignmentOptionType.Distance:
                                return Visibility.Visible;
                            default:
                                return Visibility.Collapsed;
                        }
                    }
                    else // Single Tracker
                    {
                        if (alignmentOptionType == TrackerGroupAlignmentOptionType.Distance)
                        {
                            return Visibility.Visible;
                        }
                        else
                        {
                            return Visibility.Collapsed;
                        }
                    }
                    
                default:
                    return Visibility.Collapsed;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

    }
}
