// Stands in for MahApps.Metro ProgressRing: an endless WPF progress bar shown while IsActive.
using System.Windows;
using System.Windows.Controls;

namespace MahApps.Metro.Controls
{
    /// <summary>
    /// A ProgressBar here, whereas the MahApps ProgressRing derives from Control.
    /// </summary>
    public class ProgressRing : ProgressBar
    {
        public static readonly DependencyProperty IsActiveProperty = DependencyProperty.Register(
            nameof(IsActive), typeof(bool), typeof(ProgressRing),
            new PropertyMetadata(true, (d, e) => ((ProgressRing)d).Visibility = (bool)e.NewValue ? Visibility.Visible : Visibility.Collapsed));

        public ProgressRing()
        {
            IsIndeterminate = true;
        }

        public bool IsActive
        {
            get => (bool)GetValue(IsActiveProperty);
            set => SetValue(IsActiveProperty, value);
        }
    }
}
