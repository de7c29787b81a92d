/*
 * Chooses a camera-pair status icon from three bound values, a string followed by two bools. The
 * green image is returned only when the string is non-empty and both flags are true; any other
 * combination gives the gray one.
 */
using System.Windows.Data;
using System;
using System.Windows.Media.Imaging;
using System.Windows;
using PellaRen.Common;
using System.Globalization;

namespace PellaRen.Utilities.Converters
{
    public class CameraPairStatusImageConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Fewer than three values, a null or UnsetValue in a bool slot, or a wrong type makes
            // an index or cast throw, and the catch turns that into the gray image.
            try
            {
                string Type = (string)values[0];
                bool HasCamera1 = (bool)values[1];
                bool HasCamera2 = (bool)values[2];

                if (!string.IsNullOrEmpty(Type) && HasCamera1 && HasCamera2)
                    return new BitmapImage(new Uri("pack://application:,,,/Resources/CameraImage_Green.png"));
                else
                    return new BitmapImage(new Uri("pack://application:,,,/Resources/CameraImage_Gray.png"));
            }
            catch (Exception)
            {
                return new BitmapImage(new Uri("pack://application:,,,/Resources/CameraImage_Gray.png"));
            }
            
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
