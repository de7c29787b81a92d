using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using CalvoMex.Data;
using CalvoMex.Debugging;

namespace CalvoMex.Manager
{
    /// <summary>
    /// Downloads and starts the Download Center installer, and finds, starts or raises the installed
    /// Download Center. The installer address and the installed program's path are settings of the
    /// program's DownloadCenter settings file; with no address there is nothing to download.
    /// </summary>
    public static class DownloadCenterManagement
    {
        public const string InstallerAddressSetting = "InstallerAddress";
        public const string InstallPathSetting = "InstallPath";
        private const string DownloadCenterFolder = "DownloadCenter";

        private static string _installerPath;

        public static event DownloadProgressChangedEventHandler DownloadChanged;
        public static event AsyncCompletedEventHandler DownloadFinished;

        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        private static Settings DownloadSettings => new Settings(new List<string>(), DownloadCenterFolder);

        private static string InstallPath => DownloadSettings.GetSetting(InstallPathSetting,
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), "CalvoMex", "Download Center", "DownloadCenter.exe"));

        /// <summary>
        /// Starts downloading the installer into the Download Center downloads folder; false when no
        /// address is set or the download can't start.
        /// </summary>
        public static bool Download()
        {
            var address = DownloadSettings.GetSetting(InstallerAddressSetting, "");
            if (string.IsNullOrWhiteSpace(address))
                return false;
            try
            {
                var uri = new Uri(address);
                _installerPath = Path.Combine(Settings.GetDownloadsPath(DownloadCenterFolder), Path.GetFileName(uri.LocalPath));
                var client = new WebClient();
                client.DownloadProgressChanged += (s, e) => DownloadChanged?.Invoke(s, e);
                client.DownloadFileCompleted += (s, e) =>
                {
                    client.Dispose();
                    DownloadFinished?.Invoke(s, e);
                };
                client.DownloadFileAsync(uri, _installerPath);
                return true;
            }
            catch (Exception ex)
            {
                Logger.Log("Download Center download could not start", LogType.Error, ex);
                return false;
            }
        }

        /// <summary>
        /// Starts the downloaded installer; null when it can't be started.
        /// </summary>
        public static Process RunInstaller()
        {
            try
            {
                return Process.Start(new ProcessStartInfo(_installerPath) { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                Logger.Log("Download Center installer could not start", LogType.Error, ex);
                return null;
            }
        }

        /// <summary>
        /// The installed Download Center's path, or empty when it isn't there.
        /// </summary>
        public static string IsDLCInstalled()
        {
            var path = InstallPath;
            return File.Exists(path) ? path : "";
        }

        public static bool DownloadCenterIsRunning() => DownloadCenterProcesses().Length > 0;

        public static void BringDLCForward()
        {
            foreach (var process in DownloadCenterProcesses())
                if (process.MainWindowHandle != IntPtr.Zero)
                    SetForegroundWindow(process.MainWindowHandle);
        }

        /// <summary>
        /// Starts the Download Center at path, telling it which program launched it.
        /// </summary>
        public static bool LaunchDownloadCenter(string path, Process caller)
        {
            try
            {
                return Process.Start(new ProcessStartInfo(path, $"\"{caller.MainModule?.FileName}\"")) != null;
            }
            catch (Exception ex)
            {
                Logger.Log("Download Center could not start", LogType.Error, ex);
                return false;
            }
        }

        private static Process[] DownloadCenterProcesses() => Process.GetProcessesByName(Path.GetFileNameWithoutExtension(InstallPath));
    }
}
