using System.Windows;
using System.Windows.Media.Effects;

namespace PellaRen.Common.Utilities
{
    /// <summary>
    /// Blurs the program's open windows behind a modal message or dialog, and clears the blur.
    /// </summary>
    public static class WindowsBlurringEffects
    {
        public static void Blur()
        {
            foreach (Window window in Application.Current.Windows)
            {
                if (window.IsVisible)
                    window.Effect = new BlurEffect { Radius = 8 };
            }
        }

        public static void UnBlur()
        {
            foreach (Window window in Application.Current.Windows)
                window.Effect = null;
        }
    }
}
