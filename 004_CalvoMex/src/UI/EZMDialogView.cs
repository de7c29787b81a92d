using System.Windows;

namespace CalvoMex.UI
{
    /// <summary>
    /// The message dialog the CalvoMex windows show.
    /// </summary>
    public static class EZMDialogView
    {
        public static MessageBoxResult Show(string message, string caption, MessageBoxButton button, MessageBoxImage image)
            => MessageBox.Show(message, caption, button, image);
    }
}
