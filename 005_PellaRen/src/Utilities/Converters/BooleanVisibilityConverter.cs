/*
 * Maps a bound bool to a Visibility and maps a Visibility back to a bool. True always gives
 * Visible. The converter parameter picks how false is shown: null or "Hidden" gives Hidden, and
 * "Collapse" gives Collapsed. Both strings are matched without regard to case, and any other
 * parameter throws.
 */
using PellaRen.Common;
using PellaRen.Common.Models;
using PellaRen.Common.ViewModels;
using System;
using System.Windows;
using System.Windows.Data;

namespace PellaRen.Utilities.Converters
{
    public class BooleanVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Non-bool input, including null, yields UnsetValue so the binding falls back to its
            // fallback or default value instead of failing.
            if (!(value is bool))
            {
                return DependencyProperty.UnsetValue;
            }
            else if (parameter == null)
            {
                return (bool)value ? Visibility.Visible : Visibility.Hidden;
            }
            else if (parameter is string && ((string)parameter).Equals("Collapse", StringComparison.OrdinalIgnoreCase))
            {
                return (bool)value ? Visibility.Visible : Visibility.Collapsed;
            }
            else if (parameter is string && ((string)parameter).Equals("Hidden", StringComparison.OrdinalIgnoreCase))
            {
                return (bool)value ? Visibility.Visible : Visibility.Hidden;
            }
            else
                throw new Exception("Invalid parameter argument: must "
                                  + "be equal to 'Collapse' or 'Hidden'.");
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Back-conversion ignores the parameter: Collapsed and Hidden both become false, and
            // only Visible becomes true.
            if (!(value is Visibility))
            {
                return DependencyProperty.UnsetValue;
            }
            else if ((Visibility)value == Visibility.Collapsed
                || (Visibility)value == Visibility.Hidden)
            {
                return false;
            }
            else
                return true;
        }
    }
}
