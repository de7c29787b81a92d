/*
 * Picks the image path for the IO-manager connect button from an IOManConnStatus: gray when
 * disconnected, red while connecting, and green once connected. Any other status, such as
 * IOManConnConnectedWithCamera, falls to the default and shows gray.
 */
using PellaRen.Common;
using System;
using System.Windows.Data;

namespace PellaRen.Utilities.Converters
{
    public class IOConnectBtnConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            switch ((IOManConnStatus)value)
            {
                case IOManConnStatus.IOManConnDisconnected:
                    // Each matched case also writes a line to the console; the default branch
                    // writes nothing.
                    System.Console.WriteLine("Showing Disconnected Image");
                    return "/PellaRen;component/Resources/IOManager_Gray.png";

                case IOManConnStatus.IOManConnConnecting:
                    System.Console.WriteLine("Showing Connecting Image");
                    return "/PellaRen;component/Resources/IOManager_Red.png";

                case IOManConnStatus.IOManConnConnected:
                    System.Console.WriteLine("Showing Connected Image");
                    return "/PellaRen;component/Resources/IOManager_Green.png";

                default:
                    return "/PellaRen;component/Resources/IOManager_Gray.png";
            }
        }

        /// <summary>
        /// Only one-way conversion is offered.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
