using System.Windows.Input;
using CalvoMex.DRM;
using CalvoMex.MVVM;
using GalaSoft.MvvmLight.Command;
using PellaRen.Common.ViewModels.WheelSetup;

namespace PellaRen.Common.ViewModels
{
    /// <summary>
    /// View model of the advanced settings window: the view models of its pages and which page
    /// shows.
    /// </summary>
    public partial class AdvancedSettingsViewModel : BindableBase
    {
        private MainViewModel mainViewModel;
        private AppSettingsViewModel appSettingsViewModel;
        private VerifyViewModel verifyViewModel;
        private TGVerifyContainerViewModel tgVerifyContainerViewModel;
        private CameraReferenceContainerViewModel cameraReferenceContainerViewModel;
        private CameraSetupViewModel cameraSetupViewModel;
        private CameraCalibrationViewModel cameraCalibrationViewModel;
        private EngineTrackerGroupsViewModel engineTrackerGroupsViewModel;
        private EnvironmentSettingsViewModel environmentSettingsViewModel;
        private WheelTrackerGroupsViewModel wheelTrackerGroupsViewModel;
        private WheelTGSetupContainerViewModel wheelTGSetupContainerViewModel;
        private TrackerSetupViewModel trackerSetupViewModel;
        private TrackerViewPreviewViewModel trackerViewPreviewViewModel;
        private CloudTrackerSetupViewModel cloudTrackerSetupViewModel;
        private CloudTrackerContainerViewModel cloudTrackerContainerViewModel;
        private ImageProcessingViewModel imageProcessingViewModel;
        private IOViewModel ioViewModel;
        private bool manageViewVisible = true;
        private bool hardwareViewVisible;
        private bool trackersViewVisible;
        private bool wheelViewVisible;
        private bool imageProcessingViewVisible;
        private bool outputsViewVisible;
        private bool generalViewVisible;

        public AdvancedSettingsViewModel(AppSettingsViewModel appSettingsViewModel)
        {
            AppSettingsViewModel = appSettingsViewModel;
            ChangeViewCommand = new RelayCommand<string>(ChangeView);
        }

        public MainViewModel MainViewModel
        {
            get => mainViewModel;
            set => SetValue(ref mainViewModel, value);
        }

        public AppSettingsViewModel AppSettingsViewModel
        {
            get => appSettingsViewModel;
            set => SetValue(ref appSettingsViewModel, value);
        }

        public VerifyViewModel VerifyViewModel
        {
            get => verifyViewModel;
            set => SetValue(ref verifyViewModel, value);
        }

        public TGVerifyContainerViewModel TGVerifyContainerViewModel
        {
            get => tgVerifyContainerViewModel;
            set => SetValue(ref tgVerifyContainerViewModel, value);
        }

        public CameraReferenceContainerViewModel CameraReferenceContainerViewModel
        {
            get => cameraReferenceContainerViewModel;
            set => SetValue(ref cameraReferenceContainerViewModel, value);
        }

        public CameraSetupViewModel CameraSetupViewModel
        {
            get => cameraSetupViewModel;
            set => SetValue(ref cameraSetupViewModel, value);
        }

        public CameraCalibrationViewModel CameraCalibrationViewModel
        {
            get => cameraCalibrationViewModel;
            set
            {
                SetValue(ref cameraCalibrationViewModel, value);
                value.AppSettings = AppSettingsViewModel;
            }
        }

        public EngineTrackerGroupsViewModel EngineTrackerGroupsViewModel
        {
            get => engineTrackerGroupsViewModel;
            set => SetValue(ref engineTrackerGroupsViewModel, value);
        }

        public EnvironmentSettingsViewModel EnvironmentSettingsViewModel
        {
            get => environmentSettingsViewModel;
            set => SetValue(ref environmentSettingsViewModel, value);
        }

        public WheelTrackerGroupsViewModel WheelTrackerGroupsViewModel
        {
            get => wheelTrackerGroupsViewModel;
            set => SetValue(ref wheelTrackerGroupsViewModel, value);
        }

        public WheelTGSetupContainerViewModel WheelTGSetupContainerViewModel
        {
            get => wheelTGSetupContainerViewModel;
            set => SetValue(ref wheelTGSetupContainerViewModel, value);
        }

        public TrackerSetupViewModel TrackerSetupViewModel
        {
            get => trackerSetupViewModel;
            set => SetValue(ref trackerSetupViewModel, value);
        }

        public TrackerViewPreviewViewModel TrackerViewPreviewViewModel
        {
            get => trackerViewPreviewViewModel;
            set => SetValue(ref trackerViewPreviewViewModel, value);
        }

        public CloudTrackerSetupViewModel CloudTrackerSetupViewModel
        {
            get => cloudTrackerSetupViewModel;
            set => SetValue(ref cloudTrackerSetupViewModel, value);
        }

        public CloudTrackerContainerViewModel CloudTrackerContainerViewModel
        {
            get => cloudTrackerContainerViewModel;
            set => SetValue(ref cloudTrackerContainerViewModel, value);
        }

        public ImageProcessingViewModel ImageProcessingViewModel
        {
            get => imageProcessingViewModel;
            set => SetValue(ref imageProcessingViewModel, value);
        }

        public IOViewModel IOViewModel
        {
            get => ioViewModel;
            set => SetValue(ref ioViewModel, value);
        }

        /// <summary>
        /// Camera setup, the first page shown.
        /// </summary>
        public bool ManageViewVisible
        {
            get => manageViewVisible;
            set => SetValue(ref manageViewVisible, value);
        }

        /// <summary>
        /// Camera calibration.
        /// </summary>
        public bool HardwareViewVisible
        {
            get => hardwareViewVisible;
            set => SetValue(ref hardwareViewVisible, value);
        }

        /// <summary>
        /// Tracker, cloud, engine probe and procedure designers.
        /// </summary>
        public bool TrackersViewVisible
        {
            get => trackersViewVisible;
            set => SetValue(ref trackersViewVisible, value);
        }

        public bool WheelViewVisible
        {
            get => wheelViewVisible;
            set => SetValue(ref wheelViewVisible, value);
        }

        public bool ImageProcessingViewVisible
        {
            get => imageProcessingViewVisible;
            set => SetValue(ref imageProcessingViewVisible, value);
        }

        public bool OutputsViewVisible
        {
            get => outputsViewVisible;
            set => SetValue(ref outputsViewVisible, value);
        }

        public bool GeneralViewVisible
        {
            get => generalViewVisible;
            set => SetValue(ref generalViewVisible, value);
        }

        /// <summary>
        /// Takes the page's name (a string, e.g. "Trackers") and shows that page.
        /// </summary>
        public ICommand ChangeViewCommand { get; }

        public void ChangeView(string viewName)
        {
            ManageViewVisible = viewName == "Manage";
            // Camera setup saves its pairs whole, so it starts again from what was saved meanwhile.
            if (ManageViewVisible)
                CameraSetupViewModel?.Reload();
            HardwareViewVisible = viewName == "Hardware";
            // The calibration page lists the pairs as saved now (camera setup may have added some).
            if (HardwareViewVisible)
                CameraCalibrationViewModel?.UpdateCameraPairs();
            TrackersViewVisible = viewName == "Trackers";
            WheelViewVisible = viewName == "Wheel";
            ImageProcessingViewVisible = viewName == "ImageProcessing";
            OutputsViewVisible = viewName == "Outputs";
            GeneralViewVisible = viewName == "General";
        }

        private static readonly System.Lazy<ProductChecker> productChecker = new System.Lazy<ProductChecker>(() => new ProductChecker(Product.PellaRen));

        /// <summary>
        /// The licence check of this program, as the software administration window shows it;
        /// made once a run, as making it counts one use of the licence.
        /// </summary>
        public static ProductChecker CreateProductChecker() => productChecker.Value;
    }
}
