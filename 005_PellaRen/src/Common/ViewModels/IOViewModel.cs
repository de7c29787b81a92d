using CalvoMex.MVVM;

namespace PellaRen.Common.ViewModels
{
    /// <summary>
    /// The outputs page and the main window's IO button: the link to the IO manager.
    /// </summary>
    public partial class IOViewModel : BindableBase
    {
        private Models.App app;
        private IOManConnStatus connStatus;

        public IOViewModel(Models.App app, IOMessagingController ioMessagingController)
        {
            App = app;
            IOMessagingController = ioMessagingController;
            ConnStatus = ioMessagingController.ConnStatus;
            ioMessagingController.ConnStatusChanged += (sender, e) => ConnStatus = ioMessagingController.ConnStatus;
        }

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
