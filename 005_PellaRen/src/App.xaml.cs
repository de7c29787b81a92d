/*
 * Startup for the WPF application. OnStartup first refuses to run beside another copy, using a
 * process-name check and a machine-wide named mutex. It then builds the shared ApplicationData,
 * the message box service and the AppManager, in that order, registers QuickConverter namespaces
 * and applies the DevExpress theme. Next it runs the splash screen's startup routine and wires one
 * shared graph of view models into the main and advanced settings view models. Finally it creates
 * both windows. Application_Exit releases and closes the mutex taken at startup.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using CalvoMex.Debugging;
using PellaRen.Common.Interfaces;
using PellaRen.Common.Models;
using PellaRen.Common;
using PellaRen.Common.Validation;
using PellaRen.Common.ViewModels;
using PellaRen.Common.ViewModels.IdentifyView;
using PellaRen.Views.AdvancedWindow;
using QuickConverter;
using System;
using System.Linq;
using System.Windows;
using System.Threading;
using PellaRen.Common.Services;
using System.Diagnostics;

namespace PellaRen
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        public App()
        {
        }

        // Mutex to prevent multiple instances of the application
        private static Mutex _instanceMutex;
        /// <summary>
        /// The "Global\" prefix puts the name in the machine-wide namespace, so a copy started in
        /// another user session also finds it.
        /// </summary>
        private const string MutexName = @"Global\PellaRen.SingleInstance";

        /// <summary>
        /// Null until OnStartup assigns it, so reading the static TrackerGroups before startup
        /// throws a NullReferenceException.
        /// </summary>
        public PellaRen.Common.Models.App ApplicationData { get; set; }
        // The tracker groups of the program's ApplicationData, as TGDefToVisibilityConverter reads them.
        public static System.Collections.ObjectModel.ObservableCollection<TrackerGroup> TrackerGroups => ((App)Current).ApplicationData.TrackerGroups;
        /// <summary>
        /// Built from MessageBoxService, so InitializeServices must run before it is constructed.
        /// </summary>
        public AppManager AppManager { get; set; }

        public AdvancedSettingsWindow AdvancedSettingsWindow { get; set; }

        /// <summary>
        /// Set by InitializeServices and also handed to MainViewModel's static MessageBoxService,
        /// so both reach the same instance.
        /// </summary>
        public IMessageBoxService MessageBoxService { get; set; }

        public MainWindow TheMainWindow { get; set; }

        /// <summary>
        /// Shows the whole exception text, including its type, message and stack trace, on the
        /// console and in a blocking message box. It is subscribed only after the single-instance
        /// check passes. The logging delegate added later in OnStartup runs after it for the same
        /// exception.
        /// </summary>
        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Console.WriteLine(e.ExceptionObject.ToString());
            MessageBox.Show(e.ExceptionObject.ToString());
        }

        /// <summary>
        /// The order matters: instance check, data and services, converter namespaces and theme,
        /// splash startup routine, view models, and only then the windows.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            // Check if another instance is already running FIRST
            var currentProcess = Process.GetCurrentProcess();
            // Any other process with the same executable name counts, even one that does not hold
            // the mutex.
            var isOtherInstanceAlreadyRunning = Process.GetProcessesByName(currentProcess.ProcessName)
                .Any(p => p.Id != currentProcess.Id);

            // Try to acquire the mutex - true if this is the first instance
            bool isFirstInstance;
            try
            {
                // With initiallyOwned true, the calling thread owns the mutex only when it creates
                // it. If the name already exists, isFirstInstance comes back false and no
                // ownership is taken.
                _instanceMutex = new Mutex(true, MutexName, out isFirstInstance);
            }
            catch (AbandonedMutexException)
            {
                // Previous instance crashed without releasing mutex
                isFirstInstance = true;
            }

            // Either signal alone stops startup. For example, a second copy sees the first copy's
            // process ID, so it stops even though it might have opened the mutex cleanly.
            if (isOtherInstanceAlreadyRunning || !isFirstInstance)
            {
                // Blocks until the user dismisses it, after which Environment.Exit ends the
                // process with exit code 0.
                MessageBox.Show(
                    "Another instance of PellaRen is already running.\n\n" +
                    "Please close the existing instance before opening a new one.",
                    "PellaRen Already Running",
                    MessageBoxButton.OK,
                    MessageBoxImage.Warning);

                // Exit the application (we won't reach here, but just in case)
                Environment.Exit(0);
                return;
            }

            // Now safe to proceed - this is the only instance
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

            // On a machine with more than 16 logical processors, for example 24, the priority is
            // set to Normal. With 8 processors, the process keeps the priority it started with.
            if (Environment.ProcessorCount > 16)
            {
                System.Diagnostics.Process.GetCurrentProcess().PriorityClass = System.Diagnostics.ProcessPriorityClass.Normal;
            }

            // Must exist before the splash startup routine and any reader of TrackerGroups.
            ApplicationData = new PellaRen.Common.Models.App();

            // start up the message box service with queue
            this.InitializeServices();

            AppManager = new PellaRen.Common.Models.AppManager(this.MessageBoxService);

            // Shown before the slower namespace registration, theme setup and startup routine
            // below.
            DXSplashScreen.Show<SplashScreen>(WindowStartupLocation.CenterScreen);
            // Each call lets QuickConverter expressions in XAML name types from that type's
            // namespace. All of them must be registered before MainWindow is built and its
            // bindings are parsed.
            EquationTokenizer.AddNamespace(typeof(bool));
            EquationTokenizer.AddNamespace(typeof(string));
            EquationTokenizer.AddNamespace(typeof(Visibility));
            EquationTokenizer.AddNamespace(typeof(CameraPair));
            EquationTokenizer.AddNamespace(typeof(TrackerGroupType));
            EquationTokenizer.AddNamespace(typeof(GridLength));
            EquationTokenizer.AddNamespace(typeof(GridUnitType));
            EquationTokenizer.AddNamespace(typeof(System.Windows.Media.SolidColorBrush));
            EquationTokenizer.AddNamespace(typeof(Procedure));
            EquationTokenizer.AddNamespace(typeof(TrackerGroup));
            var validation = new PellaRenValidation();
            // Lets DevExpress grid controls sit in containers that measure them with unbounded
            // size.
            DataControlBase.AllowInfiniteGridSize = true;
            // Works out the theme name first; the next line applies it to every DevExpress
            // control.
            ApplicationThemeHelper.UpdateApplicationThemeName();
            ThemeManager.ApplicationThemeName = ApplicationThemeHelper.ApplicationThemeName;

            // The "as" cast gives null when the thrown object is not an Exception, so the logger
            // may receive a null exception.
            AppDomain.CurrentDomain.UnhandledException += delegate (object sender, UnhandledExceptionEventArgs ee)
            {
                CalvoMex.Debugging.Logger.Log("CurrentDomainOnUnhandledException", LogType.Exception, (ee.ExceptionObject as Exception));
            };

            // FindResource throws if the key is missing from the application resources.
            // StartupRoutine receives the data and manager before any view model below is built.
            var ssvm = this.FindResource("SplashScreenViewModel") as SplashScreenViewModel;
            ssvm.StartupRoutine(ApplicationData, AppManager);
            MainViewModel mainViewModel = new MainViewModel();
            mainViewModel.App = this.ApplicationData;
            mainViewModel.AppManager = this.AppManager;
            

            //viewModels
            var appSettingsVM = new AppSettingsViewModel(mainViewModel.App);
            // One shared instance, passed to both VerifyViewModel and DriveViewContainerViewModel
            // so they see the same recording state.
            var recordingStatusViewModel = new RecordingStatusViewModel();
            var advancedSettingsViewModel = new AdvancedSettingsViewModel(appSettingsVM);
            advancedSettingsViewModel.MainViewModel = mainViewModel;
            mainViewModel.AdvancedSettingsViewModel = advancedSettingsViewModel;
            var sessionSetupViewModel = new SessionSetupViewModel();
            mainViewModel.SessionSetupViewModel = sessionSetupViewModel;
            var hardwareSetupViewModel = new HardwareSetupViewModel();
            mainViewModel.HardwareSetupViewModel = hardwareSetupViewModel;
            // verifyViewModel is passed to the TG verify, camera reference, noise test and drive
            // view containers, and is also set on both parent view models.
            var verifyViewModel = new VerifyViewModel(appSettingsVM, recordingStatusViewModel);
            
            advancedSettingsViewModel.VerifyViewModel = verifyViewModel;
            mainViewModel.VerifyViewModel = verifyViewModel;
            var commonTrackedObjectsVM = new CommonTrackedObjectsViewModel();
            var identifyViewModel = new IdentifyViewModel(commonTrackedObjectsVM);
            mainViewModel.IdentifyViewModel = identifyViewModel;
            var tgVerifyContainerVM = new TGVerifyContainerViewModel(verifyViewModel, appSettingsVM);
            advancedSettingsViewModel.TGVerifyContainerViewModel = tgVerifyContainerVM;
            
            mainViewModel.TGVerifyContainerViewModel = tgVerifyContainerVM;
            var cameraRefContainerVM = new CameraReferenceContainerViewModel(verifyViewModel, appSettingsVM);
            advancedSettingsViewModel.CameraReferenceContainerViewModel = cameraRefContainerVM;
            
            mainViewModel.CameraRefContainerViewModel = cameraRefContainerVM;
            var noiseTestViewModel = new Common.ViewModels.NoiseTest.NoiseTestContainerViewModel(verifyViewModel);
            mainViewModel.NoiseTestViewModel = noiseTestViewModel;
            var driveViewContainerViewModel = new DriveViewContainerViewModel(verifyViewModel, recordingStatusViewModel);
            mainViewModel.DriveViewContainerViewModel = driveViewContainerViewModel;
            var resultViewModel = new ResultViewModel();
            mainViewModel.ResultViewModel = resultViewModel;
            
            var cameraSetupViewModel = new Common.ViewModels.CameraSetupViewModel();
            advancedSettingsViewModel.CameraSetupViewModel = cameraSetupViewModel;
            var cameraCalibrationViewModel = new CameraCalibrationViewModel();
            advancedSettingsViewModel.CameraCalibrationViewModel = cameraCalibrationViewModel;
            
            // The same instance is set on both the main and advanced settings view models, as are
            // the cloud tracker container and IO view models.
            var engineTrackerGroupsVM = new EngineTrackerGroupsViewModel();
            mainViewModel.EngineTrackerGroupsViewModel = engineTrackerGroupsVM;
            advancedSettingsViewModel.EngineTrackerGroupsViewModel = engineTrackerGroupsVM;
            var environmentSettingsViewModel = new EnvironmentSettingsViewModel(mainViewModel.App);
            advancedSettingsViewModel.EnvironmentSettingsViewModel = environmentSettingsViewModel;
            var wheelTrackerGroupsVM = new WheelTrackerGroupsViewModel();
            advancedSettingsViewModel.WheelTrackerGroupsViewModel = wheelTrackerGroupsVM;
            var wheelTgSetupContainerVM = new Common.ViewModels.WheelSetup.WheelTGSetupContainerViewModel(wheelTrackerGroupsVM, appSettingsVM);
            advancedSettingsViewModel.WheelTGSetupContainerViewModel = wheelTgSetupContainerVM;
            
            var trackerSetupViewModel = new TrackerSetupViewModel();
            advancedSettingsViewModel.TrackerSetupViewModel = trackerSetupViewModel;
            var previewViewModel = new TrackerViewPreviewViewModel(appSettingsVM);
            advancedSettingsViewModel.TrackerViewPreviewViewModel = previewViewModel;

            var cloudTrackerSetupViewModel = new CloudTrackerSetupViewModel();
            advancedSettingsViewModel.CloudTrackerSetupViewModel = cloudTrackerSetupViewModel;
            var cloudTrackerContainerViewModel = new CloudTrackerContainerViewModel();
            mainViewModel.CloudTrackerContainerViewModel = cloudTrackerContainerViewModel;
            advancedSettingsViewModel.CloudTrackerContainerViewModel = cloudTrackerContainerViewModel;
            var imageProcessingViewModel = new ImageProcessingViewModel(appSettingsVM);
            advancedSettingsViewModel.ImageProcessingViewModel = imageProcessingViewModel;

            // Takes AppManager's IOMessagingController, so AppManager must be fully built by this
            // point.
            var ioViewModel = new IOViewModel(mainViewModel.App, AppManager.IOMessagingController);
            advancedSettingsViewModel.IOViewModel = ioViewModel;
            mainViewModel.IOViewModel = ioViewModel;

            // Created only after every child view model is assigned, so the window binds against a
            // complete graph.
            this.TheMainWindow = new MainWindow(mainViewModel);
            this.TheMainWindow.Show();

            // Receives the main window and the advanced view model, but is not shown here.
            this.AdvancedSettingsWindow = new AdvancedSettingsWindow(this.TheMainWindow, advancedSettingsViewModel);

            // Raises the Startup event for any subscribed handlers.
            base.OnStartup(e);
            // Message boxes are allowed only now, after the main window is visible.
            this.MessageBoxService.AllowShowing = true;
        }

        private void InitializeServices()
        {            
            this.MessageBoxService = new QueuedMessageBoxService();
            MainViewModel.MessageBoxService = this.MessageBoxService;
        }

        /// <summary>
        /// Recomputes the theme name but does not assign it to ThemeManager.
        /// </summary>
        private void OnAppStartup_UpdateThemeName(object sender, StartupEventArgs e)
        {
            ApplicationThemeHelper.UpdateApplicationThemeName();
        }

        private void Application_Exit(object sender, ExitEventArgs e)
        {
            // Properly release the mutex when the application closes
            if (_instanceMutex != null)
            {
                try
                {
                    // ReleaseMutex throws when the calling thread does not own the mutex. Any such
                    // error is swallowed, and the finally block still runs.
                    _instanceMutex.ReleaseMutex();
                }
                catch (Exception)
                {
                    // Ignore errors during cleanup
                }
                finally
                {
                    // Clearing the field makes a second call to this handler do nothing.
                    _instanceMutex.Close();
                    _instanceMutex = null;
                }
            }
        }

        private void App_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
        }
    }
}
