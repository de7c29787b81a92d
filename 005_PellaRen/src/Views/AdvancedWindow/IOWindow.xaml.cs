using System.Windows;
using System.Windows.Controls;

namespace PellaRen.Views.AdvancedWindow
{
    /// <summary>
    /// Interaction logic for IOWindow.xaml
    /// </summary>
    public partial class IOWindow : UserControl
    {
        /// <summary>
        /// This only builds the XAML controls, and no handlers are attached in code.
        /// </summary>
        public IOWindow()
        {
            InitializeComponent();
        }
    }
}
