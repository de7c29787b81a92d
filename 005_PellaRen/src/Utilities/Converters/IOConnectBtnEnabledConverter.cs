/*
 * Decides whether an IO-manager control is enabled from an IOManConnStatus, using one of two rules
 * chosen by the converter parameter.
 */
using PellaRen.Common;
using System;
using System.Windows.Data;

namespace PellaRen.Utilities.Converters
{
    public class IOConnectBtnEnabledConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any string parameter, whatever its text, selects the strict rule: the control is
            // enabled only when disconnected or for a status with no case here.
            if (parameter is string)
            {
                // The status is unboxed directly, so a null or non-enum value throws in either
                // branch.
                switch ((IOManConnStatus)value)
                {
                    case IOManConnStatus.IOManConnDisconnected:
                        return true;
                    case IOManConnStatus.IOManConnConnecting:
                        return false;
                    case IOManConnStatus.IOManConnConnected:
                        return false;
                    case IOManConnStatus.IOManConnConnectedWithCamera:
                        return false;
                    default:
                        return true;
                }
            }

            // With no string parameter, only IOManConnConnectedWithCamera disables the control;
            // disconnected, connecting and connected all leave it enabled.
            switch ((IOManConnStatus)value)
            {
                case IOManConnStatus.IOManConnDisconnected:
                    return true;
                case IOManConnStatus.IOManConnConnecting:
                    return true;
                case IOManConnStatus.IOManConnConnected:
                    return true;
                case IOManConnStatus.IOManConnConnectedWithCamera:
                    return false;
                default:
                    return true;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
