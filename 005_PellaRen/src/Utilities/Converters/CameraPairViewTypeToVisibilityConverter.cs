/*
 * Turns a CameraPairViewType into a Visibility. None, and any value without its own case, gives
 * Visible. Calibration, Measuring, Verify and TrackerDesigner give Collapsed. Preview gives
 * Collapsed unless the parameter is "TGControl", so one element can stay visible in that view.
 */
using PellaRen.Views;
using System;
using System.Windows;
using System.Windows.Data;

namespace PellaRen.Utilities.Converters
{
    public class CameraPairViewTypeToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value is unboxed straight to the enum, so a null value or a value of another
            // type throws instead of returning a fallback.
            switch ((CameraPairViewType)value)
            {
                case CameraPairViewType.None:
                    return Visibility.Visible;
                case CameraPairViewType.Preview:
                    if (parameter == null)
                    {
                        return (Visibility.Collapsed);
                    }
                    else
                    {
                        // The parameter is cast to string and compared ordinally and
                        // case-sensitively, so a non-string parameter throws and "tgcontrol" does
                        // not match.
                        if (((string)parameter).Equals("TGControl"))
                        {
                            return Visibility.Visible;
                        }
                        else
                        {
                            return (Visibility.Collapsed);
                        }
                    }
                    

                case CameraPairViewType.CameraCalibration:
                    return (Visibility.Collapsed);
                case CameraPairViewType.CameraMeasuring:
                    return (Visibility.Collapsed);
                case CameraPairViewType.CameraVerify:
                    return (Visibility.Collapsed);
                case CameraPairViewType.TrackerDesigner:
                    return (Visibility.Collapsed);
                default:
                    return (Visibility.Visible);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
