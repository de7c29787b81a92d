/*
 * Shows a download window whose button reveals the progress bar and starts the download through
 * the view model declared in the XAML resources. The window closes when that view model signals
 * completion.
 */
using DevExpress.Xpf.Core;
using CalvoMex.Manager;
using CalvoMex.MVVM;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;

namespace CalvoMex.UI.Windows
{
    public partial class DownloadCenterDownloadWindow : DXWindow
    {
        private DownloadCenterDownloadWindowViewModel TheViewModel;

        public DownloadCenterDownloadWindow()
        {
            InitializeComponent();
            TheViewModel = Resources["TheViewModel"] as DownloadCenterDownloadWindowViewModel;
        }

        private void btnDownload_Click(object sender, RoutedEventArgs e)
        {
            gridDLBar.Visibility = Visibility.Visible;
            TheViewModel.Download();
            // The view model raises this event after a download that finished without error.
            TheViewModel.CloseDownloadWindow += CloseWindow;
        }

        public void CloseWindow(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
