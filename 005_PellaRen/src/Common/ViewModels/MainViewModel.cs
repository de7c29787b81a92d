using System.Windows.Input;
using CalvoMex.MVVM;
using GalaSoft.MvvmLight.Command;
using PellaRen.Common.Interfaces;
using PellaRen.Common.Models;
using PellaRen.Common.ViewModels.IdentifyView;
using PellaRen.Common.ViewModels.NoiseTest;

namespace PellaRen.Common.ViewModels
{
    /// <summary>
    /// View model of the main window: holds every screen's view model and which screen shows.
    /// The screens are named as the tab buttons say: Session, Hardware, Verify, Identify, Tracker,
    /// Reference, Noise, Measure, Results; "Advanced" opens the advanced settings window.
    /// </summary>
    public partial class MainViewModel : BindableBase
    {
        private Models.App app;
        private AppManager appManager;
        private AdvancedSettingsViewModel advancedSettingsViewModel;
        private SessionSetupViewModel sessionSetupViewModel;
        private HardwareSetupViewModel hardwareSetupViewModel;
        private VerifyViewModel verifyViewModel;
        private IdentifyViewModel identifyViewModel;
        private TGVerifyContainerViewModel tgVerifyContainerViewModel;
        private CameraReferenceContainerViewModel cameraRefContainerViewModel;
        private NoiseTestContainerViewModel noiseTestViewModel;
        private DriveViewContainerViewModel driveViewContainerViewModel;
        private ResultViewModel resultViewModel;
        private EngineTrackerGroupsViewModel engineTrackerGroupsViewModel;
        private CloudTrackerContainerViewModel cloudTrackerContainerViewModel;
        private IOViewModel ioViewModel;
        private string currentView = "Session";
        private string previousView = "Session";

        public MainViewModel()
        {
            Current = this;
            ChangeViewCommand = new RelayCommand<string>(ChangeView);
        }

        /// <summary>
        /// The one main view model, set when it is created.
        /// </summary>
        public static MainViewModel Current { get; private set; }

        /// <summary>
        /// Where ShowMessage sends its messages; App.OnStartup sets it to its queued service.
        /// </summary>
        public static IMessageBoxService MessageBoxService { get; set; }

        public Models.App App
        {
            get => app;
            set => SetValue(ref app, value);
        }

        public AppManager AppManager
        {
            get => appManager;
            set => SetValue(ref appManager, value);
        }

        public AdvancedSettingsViewModel AdvancedSettingsViewModel
        {
            get => advancedSettingsViewModel;
            set => SetValue(ref advancedSettingsViewModel, value);
        }

        public SessionSetupViewModel SessionSetupViewModel
        {
            get => sessionSetupViewModel;
            set => SetValue(ref sessionSetupViewModel, value);
        }

        public HardwareSetupViewModel HardwareSetupViewModel
        {
            get => hardwareSetupViewModel;
            set => SetValue(ref hardwareSetupViewModel, value);
        }

        public VerifyViewModel VerifyViewModel
        {
            get => verifyViewModel;
            set => SetValue(ref verifyViewModel, value);
        }

        public IdentifyViewModel IdentifyViewModel
        {
            get => identifyViewModel;
            set => SetValue(ref identifyViewModel, value);
        }

        public TGVerifyContainerViewModel TGVerifyContainerViewModel
        {
            get => tgVerifyContainerViewModel;
            set => SetValue(ref tgVerifyContainerViewModel, value);
        }

        public CameraReferenceContainerViewModel CameraRefContainerViewModel
        {
            get => cameraRefContainerViewModel;
            set => SetValue(ref cameraRefContainerViewModel, value);
        }

        public NoiseTestContainerViewModel NoiseTestViewModel
        {
            get => noiseTestViewModel;
            set => SetValue(ref noiseTestViewModel, value);
        }

        public DriveViewContainerViewModel DriveViewContainerViewModel
        {
            get => driveViewContainerViewModel;
            set => SetValue(ref driveViewContainerViewModel, value);
        }

        public ResultViewModel ResultViewModel
        {
            get => resultViewModel;
            set => SetValue(ref resultViewModel, value);
        }

        public EngineTrackerGroupsViewModel EngineTrackerGroupsViewModel
        {
            get => engineTrackerGroupsViewModel;
            set => SetValue(ref engineTrackerGroupsViewModel, value);
        }

        public CloudTrackerContainerViewModel CloudTrackerContainerViewModel
        {
            get => cloudTrackerContainerViewModel;
            set => SetValue(ref cloudTrackerContainerViewModel, value);
        }

        public IOViewModel IOViewModel
        {
            get => ioViewModel;
            set => SetValue(ref ioViewModel, value);
        }

        public bool SessionViewVisible => currentView == "Session";

        public bool HardwareViewVisible => currentView == "Hardware";

        public bool VerifyViewVisible => currentView == "Verify";

        public bool IdentifyViewVisible => currentView == "Identify";

        public bool TrackerViewVisible => currentView == "Tracker";

        public bool ReferenceViewVisible => currentView == "Reference";

        public bool NoiseViewVisible => currentView == "Noise";

        public bool DriveViewVisible => currentView == "Measure";

        public bool ResultsViewVisible => currentView == "Results";

        /// <summary>
        /// Takes the screen's name (a string) and shows that screen.
        /// </summary>
        public ICommand ChangeViewCommand { get; }

        public static void ShowMessage(string title, string message)
        {
            MessageBoxService?.ShowMessage(title, message);
        }

        /// <summary>
        /// Shows the named screen alone and remembers the one shown before.
        /// </summary>
        public void ChangeView(string viewName)
        {
            if (viewName != currentView)
            {
                previousView = currentView;
                currentView = viewName;
            }
            // The *ViewVisible flags follow currentView.
            OnPropertyChanged(string.Empty);
            if (viewName == "Hardware")
            {
                // Cameras, tracker groups and cloud trackers may have changed since it was last shown.
                HardwareSetupViewModel?.ReloadData();
                CloudTrackerContainerViewModel?.ReloadData();
            }
            // Locations and tracker groups may have been placed on the Session and Hardware screens.
            if (viewName == "Identify")
                IdentifyViewModel?.ReloadData();
            if (viewName == "Tracker")
                TGVerifyContainerViewModel?.ReloadData();
            if (viewName == "Advanced")
                ShowAdvancedSettingsWindow();
        }

        /// <summary>
        /// Hides the main window and shows the advanced settings window (WPF only).
        /// </summary>
        partial void ShowAdvancedSettingsWindow();

        /// <summary>
        /// Goes back to the screen shown before the last change (e.g. when the advanced settings
        /// window closes).
        /// </summary>
        public void ChangeToPrevView()
        {
            ChangeView(previousView);
        }
    }
}
