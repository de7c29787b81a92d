// Stands in for DevExpress DXMessageBox and ThemedMessageBox: the WPF MessageBox.
using System.Windows;

namespace DevExpress.Xpf.Core
{
    /// <summary>
    /// The box here is plain WPF and unthemed, unlike DevExpress, which draws it in the
    /// application's theme.
    /// </summary>
    public static class DXMessageBox
    {
        public static MessageBoxResult Show(string messageBoxText) => MessageBox.Show(messageBoxText);

        public static MessageBoxResult Show(string messageBoxText, string caption) => MessageBox.Show(messageBoxText, caption);

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon)
            => MessageBox.Show(messageBoxText, caption, button, icon);
    }

    public static class ThemedMessageBox
    {
        public static MessageBoxResult Show(Window owner, string title, string text, MessageBoxButton button, MessageBoxResult defaultButton, MessageBoxImage icon)
            => owner == null
                ? MessageBox.Show(text, title, button, icon, defaultButton)
                : MessageBox.Show(owner, text, title, button, icon, defaultButton);
    }
}
