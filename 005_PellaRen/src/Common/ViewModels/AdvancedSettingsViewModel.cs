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
        /// The name of the page shown, as ChangeView took it.
        /// </summary>
        public string Page { get; private set; } = "Manage";

        /// <summary>
        /// Camera setup, the first page shown.
        /// </summary>
        public bool ManageViewVisible => Page == "Manage";

        /// <summary>
        /// Camera calibration.
        /// </summary>
        public bool HardwareViewVisible => Page == "Hardware";

        /// <summary>
        /// Tracker, cloud, engine probe and procedure designers.
        /// </summary>
        public bool TrackersViewVisible => Page == "Trackers";

        public bool WheelViewVisible => Page == "Wheel";

        public bool ImageProcessingViewVisible => Page == "ImageProcessing";

        public bool OutputsViewVisible => Page == "Outputs";

        public bool GeneralViewVisible => Page == "General";

        /// <summary>
        /// Takes the page's name (a string, e.g. "Trackers") and shows that page.
        /// </summary>
        public ICommand ChangeViewCommand { get; }

        public void ChangeView(string viewName)
        {
            Page = viewName;
            // The *ViewVisible flags follow Page.
            OnPropertyChanged(string.Empty);
            // Camera setup saves its pairs whole, so it starts again from what was saved meanwhile.
            if (ManageViewVisible)
                CameraSetupViewModel?.Reload();
            // The calibration page lists the pairs as saved now (camera setup may have added some).
            if (HardwareViewVisible)
                CameraCalibrationViewModel?.UpdateCameraPairs();
            // Tracker groups may have been made or deleted on the hardware screen meanwhile.
            if (TrackersViewVisible)
                EngineTrackerGroupsViewModel?.ReloadData();
            if (WheelViewVisible)
                WheelTGSetupContainerViewModel?.WheelTrackerGroupsViewModel.ReloadData();
        }

        private static readonly System.Lazy<ProductChecker> productChecker = new System.Lazy<ProductChecker>(() => new ProductChecker(Product.PellaRen));

        /// <summary>
        /// The licence check of this program, as the software administration window shows it;
        /// made once a run, as making it counts one use of the licence.
        /// </summary>
        public static ProductChecker CreateProductChecker() => productChecker.Value;
    }
}
