/*
 * Inverts the plain bool-to-Visibility mapping: true hides the element and false shows it. The
 * parameter picks the hiding state. Null or "Hidden" gives Hidden, and "Collapse" gives Collapsed,
 * compared without regard to case. Any other parameter throws.
 */
using PellaRen.Common;
using PellaRen.Common.Models;
using PellaRen.Common.ViewModels;
using System;
using System.Windows;
using System.Windows.Data;

namespace PellaRen.Utilities.Converters
{
    public class InverseBooleanVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Non-bool input, null included, returns UnsetValue so the binding uses its fallback.
            if (!(value is bool))
            {
                return DependencyProperty.UnsetValue;
            }
            else if (parameter == null)
            {
                return (bool)value ? Visibility.Hidden : Visibility.Visible;
            }
            else if (parameter is string && ((string)parameter).Equals("Collapse", StringComparison.OrdinalIgnoreCase))
            {
                return (bool)value ? Visibility.Collapsed : Visibility.Visible;
            }
            else if (parameter is string && ((string)parameter).Equals("Hidden", StringComparison.OrdinalIgnoreCase))
            {
                return (bool)value ? Visibility.Hidden : Visibility.Visible;
            }
            else
                throw new Exception("Invalid parameter argument: must "
                                  + "be equal to 'Collapse' or 'Hidden'.");
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Back-conversion ignores the parameter. Visible gives false, and both Collapsed and
            // Hidden give true, so it reverses Convert for either hiding mode.
            if (!(value is Visibility))
            {
                return DependencyProperty.UnsetValue;
            }
            else if ((Visibility)value == Visibility.Collapsed
                || (Visibility)value == Visibility.Hidden)
            {
                return true;
            }
            else
                return false;
        }
    }
}
