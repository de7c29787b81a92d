using System.Windows.Input;
using CalvoMex.MVVM;
using GalaSoft.MvvmLight.Command;

namespace PellaRen.Common.ViewModels
{
    /// <summary>
    /// The outputs page and the main window's IO button: the link to the IO manager.
    /// </summary>
    public partial class IOViewModel : BindableBase
    {
        private Models.App app;
        private IOManConnStatus connStatus;
        private bool saveImages;
        private bool useIOManager;

        public IOViewModel(Models.App app, IOMessagingController ioMessagingController)
        {
            App = app;
            IOMessagingController = ioMessagingController;
            ConnStatus = ioMessagingController.ConnStatus;
            // The Outputs page's settings as last saved.
            useIOManager = app.UseIOManager;
            if (app.IOManagerAddress.Length > 0)
                ioMessagingController.Address = app.IOManagerAddress;
            ioMessagingController.ConnStatusChanged += (sender, e) => ConnStatus = ioMessagingController.ConnStatus;
            ConnectCommand = new RelayCommand(async () => await ioMessagingController.ConnectAsync());
            DisconnectCommand = new RelayCommand(ioMessagingController.Disconnect);
        }

        /// <summary>
        /// Whether the measured images are saved.
        /// </summary>
        public bool SaveImages
        {
            get => saveImages;
            set => SetValue(ref saveImages, value);
        }

        /// <summary>
        /// Whether outputs go to the IO manager (kept in the program's settings); turning it off
        /// drops the link.
        /// </summary>
        public bool UseIOManager
        {
            get => useIOManager;
            set
            {
                SetValue(ref useIOManager, value);
                App.UseIOManager = value;
                if (!value)
                    IOMessagingController.Disconnect();
            }
        }

        /// <summary>
        /// The IO manager's address (kept in the program's settings), used at the next connect.
        /// </summary>
        public string IOManagerAddress
        {
            get => IOMessagingController.Address;
            set
            {
                IOMessagingController.Address = value;
                App.IOManagerAddress = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Connects to the IO manager; ConnStatus shows how it goes.
        /// </summary>
        public ICommand ConnectCommand { get; }

        public ICommand DisconnectCommand { get; }

        public Models.App App
        {
            get => app;
            set => SetValue(ref app, value);
        }

        public IOMessagingController IOMessagingController { get; }

        /// <summary>
        /// Follows the IO manager link's state.
        /// </summary>
        public IOManConnStatus ConnStatus
        {
            get => connStatus;
            private set => SetValue(ref connStatus, value);
        }
    }
}
