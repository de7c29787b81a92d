using System;
using System.Windows;

namespace PellaRen.Common.Models
{
    public partial class AppManager
    {
        /// <summary>
        /// Deferred, so it can be called from a window's Closing handler; it also closes the
        /// windows that were created but never shown.
        /// </summary>
        partial void Shutdown() => Application.Current.Dispatcher.BeginInvoke(new Action(() => Application.Current.Shutdown()));
    }
}
