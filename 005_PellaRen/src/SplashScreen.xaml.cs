using System.Windows;

namespace PellaRen
{
    /// <summary>
    /// Shown by DXSplashScreen while the application starts; MainWindow closes it.
    /// </summary>
    public partial class SplashScreen : Window
    {
        public SplashScreen()
        {
            InitializeComponent();
        }
    }
}
