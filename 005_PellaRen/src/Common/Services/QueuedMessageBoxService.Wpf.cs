using System.Windows;

namespace PellaRen.Common.Services
{
    public partial class QueuedMessageBoxService
    {
        /// <summary>
        /// Shows each message in a WPF message box on the UI thread.
        /// </summary>
        public QueuedMessageBoxService()
            : this((title, message) => Application.Current.Dispatcher.Invoke(() => MessageBox.Show(message, title)))
        {
        }
    }
}
