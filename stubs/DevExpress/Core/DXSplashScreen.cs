// Stands in for DevExpress DXSplashScreen: shows a window of the given type until Close.
using System.Windows;

namespace DevExpress.Xpf.Core
{
    public static class DXSplashScreen
    {
        private static Window splash;

        public static bool IsActive => splash != null;

        public static void Show<T>(WindowStartupLocation startupLocation) where T : Window, new()
        {
            splash = new T { WindowStartupLocation = startupLocation };
            // The splash is not the application's main window: the next window created becomes it.
            if (Application.Current?.MainWindow == splash)
                Application.Current.MainWindow = null;
            splash.Show();
        }

        public static void Close()
        {
            splash?.Close();
            splash = null;
        }
    }
}
