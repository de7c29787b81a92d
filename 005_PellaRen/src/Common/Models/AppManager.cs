using PellaRen.Common.Interfaces;

namespace PellaRen.Common.Models
{
    /// <summary>
    /// Holds the devices: the hardware interface of the camera pair in use and the IO manager link.
    /// </summary>
    public partial class AppManager
    {
        public AppManager(IMessageBoxService messageBoxService)
        {
            IOMessagingController = new IOMessagingController(messageBoxService);
        }

        public static HardwareInterface HardwareInterface { get; private set; }

        public IOMessagingController IOMessagingController { get; }

        /// <summary>
        /// Replaces the hardware interface in use (the previous one stops listening) and sets the
        /// new one up.
        /// </summary>
        public static void AssignAndInitializeHardwareInterface(HardwareInterface hardwareInterface, bool startListening)
        {
            HardwareInterface.EndListenHardwareTrigger();
            HardwareInterface = hardwareInterface;
            hardwareInterface.Initialize(startListening);
        }

        /// <summary>
        /// Releases the devices and keeps the active session's name for the next start, then ends
        /// the program.
        /// </summary>
        public void CloseApplication()
        {
            HardwareInterface.EndListenHardwareTrigger();
            IOMessagingController.Disconnect();
            App.ActiveSessionName = App.ActiveSession?.Name ?? "";
            Shutdown();
        }

        partial void Shutdown();
    }
}
