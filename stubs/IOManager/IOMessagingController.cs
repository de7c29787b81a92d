// Stands in for the networked IO manager: a TCP link to its address (this machine unless set), reported as IOManConnStatus.
using System;
using System.Net.Sockets;
using System.Threading.Tasks;
using PellaRen.Common.Interfaces;
using PellaRen.Common.Models;

namespace PellaRen.Common
{
    public class IOMessagingController
    {
        private readonly IMessageBoxService messageBoxService;
        private TcpClient client;
        private IOManConnStatus connStatus;

        public IOMessagingController(IMessageBoxService messageBoxService)
        {
            this.messageBoxService = messageBoxService;
        }

        public string Address { get; set; } = "127.0.0.1";

        public int Port { get; set; } = 5000;

        public event EventHandler ConnStatusChanged;

        public IOManConnStatus ConnStatus
        {
            get => connStatus;
            private set
            {
                connStatus = value;
                ConnStatusChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Connecting, then Connected (ConnectedWithCamera once a camera pair's hardware interface
        /// is in use), or back to Disconnected with a message when the IO manager can't be reached.
        /// </summary>
        public async Task<bool> ConnectAsync()
        {
            Disconnect();
            ConnStatus = IOManConnStatus.IOManConnConnecting;
            var newClient = new TcpClient();
            try
            {
                await newClient.ConnectAsync(Address, Port);
            }
            catch (SocketException ex)
            {
                newClient.Dispose();
                ConnStatus = IOManConnStatus.IOManConnDisconnected;
                messageBoxService?.ShowMessage("IO Manager", $"Could not connect to the IO manager at {Address}:{Port}: {ex.Message}");
                return false;
            }
            client = newClient;
            ConnStatus = AppManager.HardwareInterface != null ? IOManConnStatus.IOManConnConnectedWithCamera : IOManConnStatus.IOManConnConnected;
            return true;
        }

        public void Disconnect()
        {
            client?.Dispose();
            client = null;
            ConnStatus = IOManConnStatus.IOManConnDisconnected;
        }
    }
}
