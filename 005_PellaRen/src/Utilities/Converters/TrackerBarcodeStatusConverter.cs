/*
 * Converts a tracker group view model into a status icon. The icon is gray while the group's
 * barcode is missing and green once it is set. Reference and Cloud groups each have their own icon
 * pair, and every other type uses the wheel tracker pair. A null or unset binding value shows the
 * gray tracker-group icon. Conversion only runs one way, and ConvertBack throws.
 */
using PellaRen.Common.ViewModels;
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media.Imaging;
using System.Globalization;

namespace PellaRen.Utilities.Converters
{
    public class TrackerBarcodeStatusConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || value == DependencyProperty.UnsetValue)
            {
                // Each call builds a new BitmapImage from a pack URI into the PellaRen assembly's
                // Resources folder.
                return new BitmapImage(new Uri("pack://application:,,,/PellaRen;component/Resources/TrackerGroup_Gray.png"));
            }
            else
            {
                // A direct cast, so any bound value that is not a TrackerGroupViewModel throws
                // InvalidCastException.
                TrackerGroupViewModel scanPoint = (TrackerGroupViewModel)value;

                if (scanPoint.TrackerGroup.Type == PellaRen.Common.TrackerGroupType.Reference)
                {
                    // A barcode counts as missing when it is null or when its ToString result is
                    // empty.
                    return string.IsNullOrEmpty( scanPoint.Barcode?.ToString()) ? new BitmapImage(new Uri("pack://application:,,,/PellaRen;component/Resources/TrackerGroup_Gray.png")) : new BitmapImage(new Uri("pack://application:,,,/PellaRen;component/Resources/TrackerGroup_Green.png"));
                }
                else if (scanPoint.TrackerGroup.Type == PellaRen.Common.TrackerGroupType.Cloud)
                {
                    return string.IsNullOrEmpty(scanPoint.Barcode?.ToString()) ? new BitmapImage(new Uri("pack://application:,,,/PellaRen;component/Resources/CloudTracker_Gray.png")) : new BitmapImage(new Uri("pack://application:,,,/PellaRen;component/Resources/CloudTracker_Green.png"));
                }
                else
                    return string.IsNullOrEmpty(scanPoint.Barcode?.ToString()) ? new BitmapImage(new Uri("pack://application:,,,/PellaRen;component/Resources/wheeltracker_gray.png")) : new BitmapImage(new Uri("pack://application:,,,/PellaRen;component/Resources/wheeltracker.png"));
            }
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
