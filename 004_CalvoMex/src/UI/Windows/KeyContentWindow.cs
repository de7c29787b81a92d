/*
 * Builds a window that holds only one text block, showing the start time and the time run so far.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace CalvoMex.UI.Windows
{
    /// <summary>
    /// Shows when the program started and how long it has run.
    /// </summary>
    public class KeyContentWindow : Window
    {
        public KeyContentWindow(DateTime appStartTime)
        {
            Title = "Key content";
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            // The elapsed time is computed once, here. The format d.hh:mm:ss gives 1.02:03:04 for
            // one day, 2 hours, 3 minutes and 4 seconds.
            Content = new TextBlock
            {
                Margin = new Thickness(10),
                Text = $"Program started: {appStartTime}\nRunning for: {DateTime.Now - appStartTime:d\\.hh\\:mm\\:ss}"
            };
        }
    }
}
