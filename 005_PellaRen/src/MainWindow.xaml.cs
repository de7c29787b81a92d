/*
 * Builds the application's main window from a view model passed in at construction. It sizes
 * itself to the primary screen and does so again whenever display settings change. On close it
 * asks for confirmation, stops the verify view model's capture and hands shutdown to the
 * application manager. When a tab button is disabled it walks a fixed chain of views to pick one
 * to switch to through ChangeViewCommand, while scroll buttons move the main scroller in 140-pixel
 * steps; a small event-args class carries a bool state.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using DevExpress.Xpf.Core;
using PellaRen.Common.ViewModels;
using PellaRen.Views.Accuracy_Noise;
using PellaRen.Views.HardwareSetup;
using PellaRen.Views.Identify;
using PellaRen.Views.Measurement;
using PellaRen.Views.Referencing;
using PellaRen.Views.Results;
using PellaRen.Views.SessionSetup;
using PellaRen.Views.TargetConfig;
using PellaRen.Views.Verify;
using Microsoft.Win32;
using GalaSoft.MvvmLight.Ioc;

namespace PellaRen
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow
    {
        #region Public Properties

        public UserControl CurrentView { get; set; }
        /// <summary>
        /// Set once the user has confirmed exit; while it is true, MainWindow_OnClosing lets a
        /// close through without asking again.
        /// </summary>
        public bool IsClosing;

        #endregion Public Properties

        #region Private Members

        /// <summary>
        /// Starts true, so the first click of the toggle widens the menu column to 250 and plays
        /// the forward storyboard.
        /// </summary>
        private bool sidebarCollapsed = true;

        #endregion

        #region Constructor

        public MainWindow(INotifyPropertyChanged viewModel)
        {
            // The splash screen is dismissed before the window is built so the two are not shown
            // together.
            if (DXSplashScreen.IsActive)
                DXSplashScreen.Close();

            CurrentView = SessionView;

            FontSize = 26;

            // The same handler runs again whenever the display layout changes, so the window
            // switches between fixed-size and maximized-borderless as screens are reconnected or
            // resized.
            SystemEvents.DisplaySettingsChanged += EvaluateResolution;

            // MainWindow_OnClosing casts this to MainViewModel, so a confirmed close needs that
            // type here.
            DataContext = viewModel;

            InitializeComponent();
            // Runs only after InitializeComponent because it sets the named sidebar button's
            // visibility.
            EvaluateResolution(this, EventArgs.Empty);
        }

        #endregion Constructor

        /// <summary>
        /// An async void handler returns to WPF at the first await, so cancellation must be decided
        /// before that point: both branches cancel, and on Yes the application's shutdown closes
        /// the window once capture has ended.
        /// </summary>
        private async void MainWindow_OnClosing(object sender, CancelEventArgs e)
        {
            // The close made by the shutdown goes ahead unasked.
            if (IsClosing)
                return;
            // Shown on every close attempt except the one made once IsClosing is true.
            var result = DXMessageBox.Show("Are you sure you want to close the application?", "Exit",
                MessageBoxButton.YesNo, MessageBoxImage.Question);
            if (result == MessageBoxResult.Yes)
            {
                var vm = (MainViewModel)DataContext;
                e.Cancel = true;

                // StopCapturing only requests the stop; the loop below polls IsCapturing every 100
                // ms, awaiting so the UI thread keeps running while capture winds down.
                vm.VerifyViewModel.StopCapturing();
                while (vm.VerifyViewModel.IsCapturing)
                {
                    await System.Threading.Tasks.Task.Delay(100);
                }
                // Shutdown goes through the App's AppManager rather than letting this close
                // proceed, because e.Cancel was already set.
                var appManager = ((App)Application.Current).AppManager;
                appManager.CloseApplication();
                IsClosing = true;
            }
            else
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Chooses between two layouts. With a primary screen at least 900 tall and taller than
        /// MinHeight, the window is a fixed 1440x900 bordered window with the sidebar exit button
        /// hidden. Otherwise, for example on a 768-tall screen, it fills the screen maximized
        /// without a border, so the sidebar exit button is shown in place of the missing title bar.
        /// </summary>
        public void EvaluateResolution(object sender, EventArgs e)
        {
            if (SystemParameters.PrimaryScreenHeight > MinHeight && SystemParameters.PrimaryScreenHeight >= 900)
            {
                Height = 900;
                Width = 1440;
                WindowStyle = WindowStyle.SingleBorderWindow;
                WindowState = WindowState.Normal;
                ExitButtonSidepanel.Visibility = Visibility.Hidden;
            }
            else
            {
                Height = (SystemParameters.PrimaryScreenHeight);
                Width = (SystemParameters.PrimaryScreenWidth);
                WindowStyle = WindowStyle.None;
                WindowState = WindowState.Maximized;
                ExitButtonSidepanel.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// The sidebar's exit button, for the borderless window that has no title bar: closing asks
        /// for confirmation in MainWindow_OnClosing.
        /// </summary>
        private void ExitButtonSidepanel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void ToggleExpand_Click(object sender, RoutedEventArgs e)
        {
            // The width is chosen from the state before the flip: collapsed goes to 250, expanded
            // goes back to 70.
            MenuColumn.Width = sidebarCollapsed ? new GridLength(250) : new GridLength(70);
            sidebarCollapsed = !sidebarCollapsed;
            // The storyboard is chosen from the state after the flip, so expanding plays
            // TogglePanelStoryboard and collapsing plays its reverse. A missing resource yields
            // null and no animation.
            var buttonPanelAppear = sidebarCollapsed
                ? MainGrid.FindResource("TogglePanelStoryboardReverse") as Storyboard
                : MainGrid.FindResource("TogglePanelStoryboard") as Storyboard;
            buttonPanelAppear?.Begin();
        }

        /// <summary>
        /// Disables the clicked tab button for 1.5 seconds to ignore repeated clicks, then enables
        /// it again.
        /// </summary>
        private async void Button_Click(object sender, RoutedEventArgs e)
        {
            (sender as RadioButton).IsEnabled = false;
            await System.Threading.Tasks.Task.Delay(1500);
            (sender as RadioButton).IsEnabled = true;
        }

        /// <summary>
        /// When a tab button becomes disabled while its view may be showing, this picks a view to
        /// fall back to along the chain Results, Measure, Reference, Tracker, Verify, Hardware,
        /// Session; Identify also falls back to Hardware.
        /// </summary>
        private void TabButton_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Only a change to disabled is handled; re-enabling does nothing.
            if ((bool)e.NewValue) return;
            {
                if (sender is RadioButton tabButton)
                {

                    string buttonToSelect = null;
                    // Once one step has matched, stateChanged makes every later step apply without
                    // checking its view's visibility.
                    bool stateChanged = false;
                    string buttonName = tabButton.Name;

                    // Keeps stepping back while the fallback button is also disabled. For example,
                    // Measure disabled while DriveViewVisible with Reference disabled and Tracker
                    // enabled: the first pass picks Reference and moves on, the second picks
                    // Tracker and stops, so Tracker is selected. Hardware never sets a next
                    // button, so the loop always ends.
                    while (buttonName != null)
                    {
                        string nextButton = null;

                        switch (buttonName)
                        {
                            case "ResultsTabButton":
                                if (MainViewModel.Current.ResultsViewVisible || stateChanged)
                                {
                                    buttonToSelect = "Measure";
                                    stateChanged = true;
                                    if (!MeasureTabButton.IsEnabled)
                                        nextButton = "MeasureTabButton";
                                }
                                break;
                            case "MeasureTabButton":
                                if (MainViewModel.Current.DriveViewVisible || stateChanged)
                                {
                                    buttonToSelect = "Reference";
                                    stateChanged = true;
                                    if (!ReferenceTabButton.IsEnabled)
                                        nextButton = "ReferenceTabButton";
                                }
                                break;
                            case "ReferenceTabButton":
                                if (MainViewModel.Current.ReferenceViewVisible || stateChanged)
                                {
                                    buttonToSelect = "Tracker";
                                    stateChanged = true;
                                    if (!TrackerTabButton.IsEnabled)
                                        nextButton = "TrackerTabButton";
                                }
                                break;
                            case "TrackerTabButton":
                                if (MainViewModel.Current.TrackerViewVisible || stateChanged)
                                {
                                    buttonToSelect = "Verify";
                                    stateChanged = true;
                                    if (!VerifyTabButton.IsEnabled)
                                        nextButton = "VerifyTabButton";
                                }
                                break;
                            case "VerifyTabButton":
                                if (MainViewModel.Current.VerifyViewVisible || stateChanged)
                                {
                                    buttonToSelect = "Hardware";
                                    stateChanged = true;
                                    if (!HardwareTabButton.IsEnabled)
                                        nextButton = "HardwareTabButton";
                                }
                                break;
                            case "IdentifyTabButton":
                                if (MainViewModel.Current.IdentifyViewVisible || stateChanged)
                                {
                                    buttonToSelect = "Hardware";
                                    stateChanged = true;
                                    if (!HardwareTabButton.IsEnabled)
                                        nextButton = "HardwareTabButton";
                                }
                                break;
                            case "HardwareTabButton":
                                if (MainViewModel.Current.HardwareViewVisible || stateChanged)
                                {
                                    // The chain ends here; the Session button's enabled state is
                                    // not checked.
                                    buttonToSelect = "Session";
                                }
                                break;
                        }

                        buttonName = nextButton;
                    }
                    // Nothing is selected when the first step did not match or the button name is
                    // not in the chain.
                    if (buttonToSelect != null)
                    {
                        // Only the last choice in the chain is executed, not the views passed
                        // through.
                        MainViewModel.Current.ChangeViewCommand.Execute(buttonToSelect);
                    }
                }
            }
        }

        private void DXWindow_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Only the change to visible is handled, and a window with no measured size yet is
            // left alone.
            if ((bool)e.NewValue)
            {
                // Shrinking the window by 1 px and growing it back forces a layout pass when it
                // becomes visible. The size is read once, so it ends as it was.
                if (ActualHeight > 0 && ActualWidth > 0)
                {
                    double height = ActualHeight, width = ActualWidth;
                    Height = height - 1;
                    Width = width - 1;
                    Height = height;
                    Width = width;
                }
            }
        }

        private void DXWindow_Loaded(object sender, RoutedEventArgs e)
        {
            // Sets the scroll buttons' initial visibility once layout has sized the scroller.
            CheckScrollButtonVisibility();
        }

        private void BtnScroller_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            // ScrollChanged also fires when the viewport size changes, so resizing the window
            // updates the buttons as well as scrolling does.
            CheckScrollButtonVisibility();
        }

        private void CheckScrollButtonVisibility()
        {
            // Below a 600-pixel viewport the content is expected to overflow, so both scroll
            // buttons are shown; otherwise they are hidden but keep their layout space.
            if (MainScroller.ViewportHeight < 600)
            {
                btnScrollUp.Visibility = Visibility.Visible;
                btnScrollDown.Visibility = Visibility.Visible;
            }
            else
            {
                btnScrollUp.Visibility = Visibility.Hidden;
                btnScrollDown.Visibility = Visibility.Hidden;
            }
        }

        private void BtnScrollUp_Click(object sender, RoutedEventArgs e)
        {
            // Each click moves 140 pixels; ScrollViewer keeps the offset between 0 and the
            // scrollable height, so going past the top stops at 0.
            var newOffset = MainScroller.VerticalOffset - 140;
            MainScroller.ScrollToVerticalOffset(newOffset);
        }

        private void BtnScrollDown_Click(object sender, RoutedEventArgs e)
        {
            var newOffset = MainScroller.VerticalOffset + 140;
            MainScroller.ScrollToVerticalOffset(newOffset);
        }
    }
}

namespace PellaRen.Views
{
    /// <summary>
    /// Used when submitting a generic bool(Checked/IsHomedState) value whenever it's changed on the UI end.
    /// </summary>
    public class CheckChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Fixed at construction; read-only afterwards.
        /// </summary>
        public bool Checked { get; }

        public CheckChangedEventArgs(bool state)
        {
            Checked = state;
        }
    }
}
