/*
 * Turns a bound Label into a Thickness whose right margin is minus the label's rendered height.
 * Conversion back is not supported.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;

namespace CalvoMex.UI
{
    public class LabelToMarginConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Label label = (Label)value;
            // Example: a label with ActualHeight 20 yields 0,0,-20,0, which pulls the right edge
            // outward by that height.
            return new Thickness(0, 0, -label.ActualHeight, 0);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
