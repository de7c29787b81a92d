/*
 * Backs a DevExpress settings window that is hidden rather than destroyed while the main window is
 * still open, so the same instance can be shown again. The window sizes itself from the primary
 * screen height, both at construction and whenever display settings change. It also toggles a
 * collapsible sidebar with storyboards and shows manual scroll buttons when the scroller's
 * viewport is short. When closed, it stops the preview and tracker captures and returns the main
 * view model to its previous view.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using DevExpress.Xpf.Core;
using PellaRen.Common;
using PellaRen.Common.ViewModels;

namespace PellaRen.Views.AdvancedWindow
{
    /// <summary>
    /// Interaction logic for AdvancedSettingsWindow.xaml
    /// </summary>
    public partial class AdvancedSettingsWindow : DXWindow
    {
        /// <summary>
        /// Stays null when the parameterless constructor is used, and then closing proceeds
        /// normally.
        /// </summary>
        readonly MainWindow _mainWindow;

        public UserControl CurrentView { get; set; }

        /// <summary>
        /// True means the menu column is at its narrow 70 px width; ToggleExpand_Click flips it
        /// after each click.
        /// </summary>
        bool SidebarCollapsed = true;
        public AdvancedSettingsWindow()
        {
            InitializeComponent();
        }

        public AdvancedSettingsWindow(MainWindow mainWindow, INotifyPropertyChanged viewModel)
        {
            // Resizing is re-run whenever the display configuration changes, for example on a
            // resolution change.
            Microsoft.Win32.SystemEvents.DisplaySettingsChanged += new EventHandler(EvaluateResolution);
            // The DataContext is set before InitializeComponent, so bindings created by the XAML
            // find the view model at once.
            this.DataContext = viewModel;
            _mainWindow = mainWindow;
            InitializeComponent();
            EvaluateResolution(this, EventArgs.Empty);
        }

        /// <summary>
        /// If the screen height is at least 900 and above MinHeight, the window gets a fixed
        /// 1440x900 bordered layout; otherwise it fills the screen borderless and maximized. For
        /// example, a 1080 px screen gets 1440x900, while a 768 px screen gets full screen.
        /// </summary>
        public void EvaluateResolution(object sender, EventArgs e)
        {
            if (SystemParameters.PrimaryScreenHeight > MinHeight
                && SystemParameters.PrimaryScreenHeight >= 900)
            {
                Height = 900;
                Width = 1440;
                WindowStyle = WindowStyle.SingleBorderWindow;
                WindowState = WindowState.Normal;
            }
            else
            {
                Height = SystemParameters.PrimaryScreenHeight;
                Width = SystemParameters.PrimaryScreenWidth;
                WindowStyle = WindowStyle.None;
                WindowState = WindowState.Maximized;
            }
        }

        private void AdvancedSettingsWindow_OnClosing(object sender, CancelEventArgs e)
        {
            // While the main window is alive and not itself closing, the close is turned into a
            // hide: captures and sphere measurement are stopped and the previous view is restored.
            // Setting Cancel keeps this instance for reuse.
            if (_mainWindow != null && !_mainWindow.IsClosing)
            {
                _mainWindow.Show();
                MainViewModel.Current.AdvancedSettingsViewModel.TrackerViewPreviewViewModel.CancelSphereMeasurement(true);
                MainViewModel.Current.AdvancedSettingsViewModel.TrackerViewPreviewViewModel.StopCapturing();
                MainViewModel.Current.AdvancedSettingsViewModel.WheelTGSetupContainerViewModel.StopCapturing();
                MainViewModel.Current.AdvancedSettingsViewModel.CloudTrackerContainerViewModel.StopCapturing();
                MainViewModel.Current.ChangeToPrevView();
                MainViewModel.Current.VerifyViewModel.TurnOffFreezeRoi();
                this.Hide();
                e.Cancel = true;
            }
        }

        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void ToggleExpand_Click(object sender, RoutedEventArgs e)
        {
            // The width is chosen from the state before the flip, so a collapsed sidebar widens to
            // 250.
            MenuColumn.Width = SidebarCollapsed ? new GridLength(250) : new GridLength(70);

            SidebarCollapsed = !SidebarCollapsed;

            // This reads the flag after the flip: a sidebar that is now collapsed plays the
            // reverse storyboard.
            Storyboard sb = SidebarCollapsed ?
                MainGrid.FindResource("TogglePanelStoryboardReverse") as Storyboard :
                MainGrid.FindResource("TogglePanelStoryboard") as Storyboard;
            sb.Begin();
        }

        private void BtnScrollUp_Click(object sender, RoutedEventArgs e)
        {
            // Each click moves the view by a fixed step of 140 px.
            var position = MainScroller.VerticalOffset - 140;
            MainScroller.ScrollToVerticalOffset(position);
        }

        private void DXWindow_Loaded(object sender, RoutedEventArgs e)
        {
            CheckScrollVisibility();
        }

        private void MainScroller_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            CheckScrollVisibility();
        }

        private void CheckScrollVisibility()
        {
            if (MainScroller == null) return;

            // The scroll buttons appear only when the visible height is under 1080 px.
            if (MainScroller.ViewportHeight < 1080)
            {
                btnScrollUp.Visibility = Visibility.Visible;
                btnScrollDown.Visibility = Visibility.Visible;
            }
            else
            {
                btnScrollUp.Visibility = Visibility.Collapsed;
                btnScrollDown.Visibility = Visibility.Collapsed;
            }
        }

        private void BtnScrollDown_Click(object sender, RoutedEventArgs e)
        {
            var position = MainScroller.VerticalOffset + 140;
            MainScroller.ScrollToVerticalOffset(position);
        }

        private void LicensingWindowForward_Click(object sender, RoutedEventArgs e)
         {
            // Blur effect
            this.Effect = new BlurEffect();
            
            // The cast throws if DataContext is not an AdvancedSettingsViewModel. The blur is
            // cleared as soon as LaunchSAWindow returns.
            var viewModel = (AdvancedSettingsViewModel) DataContext;
            viewModel.LaunchSAWindow();

            // Remove effect when done and return.
            this.Effect = null;
        }
    }
}
