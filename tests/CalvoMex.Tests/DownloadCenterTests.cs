/*
 * Checks DownloadCenterManagement.Download against the installer address setting. An empty address
 * makes Download return false. An address served by a local HttpListener makes it return true,
 * report bytes through DownloadChanged, raise DownloadFinished without an error, and leave the
 * full body as DownloadCenterSetup.exe in the DownloadCenter downloads folder.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using CalvoMex.Data;
using CalvoMex.Manager;
using Xunit;

namespace CalvoMex.Tests
{
    public class DownloadCenterTests
    {
        /// <summary>
        /// Each test writes the address before calling Download, so neither depends on the value
        /// the other left in the setting.
        /// </summary>
        private static void SetAddress(string address)
            => new Settings(new List<string>(), "DownloadCenter").SetSetting(DownloadCenterManagement.InstallerAddressSetting, address);

        [Fact]
        public void UnsetAddressDownloadsNothing()
        {
            SetAddress("");

            Assert.False(DownloadCenterManagement.Download());
        }

        [Fact]
        public async Task InstallerServedHereLandsInDownloadsFolder()
        {
            // Binding to port 0 lets the OS pick a free port. The port is released at once so that
            // HttpListener can take it.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            using var server = new HttpListener();
            server.Prefixes.Add($"http://127.0.0.1:{port}/");
            server.Start();
            var body = new byte[200_000];
            // Answers exactly one request with the 200,000 zero bytes and then closes the
            // response. The file length is checked against this size below.
            _ = Task.Run(async () =>
            {
                var context = await server.GetContextAsync();
                context.Response.ContentLength64 = body.Length;
                await context.Response.OutputStream.WriteAsync(body);
                context.Response.Close();
            });
            SetAddress($"http://127.0.0.1:{port}/DownloadCenterSetup.exe");

            var progress = new List<long>();
            // Turns the DownloadFinished event into an awaitable task; TrySetResult ignores any
            // second raise.
            var finished = new TaskCompletionSource<AsyncCompletedEventArgs>();
            DownloadProgressChangedEventHandler changed = (s, e) => progress.Add(e.BytesReceived);
            AsyncCompletedEventHandler done = (s, e) => finished.TrySetResult(e);
            DownloadCenterManagement.DownloadChanged += changed;
            DownloadCenterManagement.DownloadFinished += done;
            try
            {
                Assert.True(DownloadCenterManagement.Download());
                // The 30-second limit makes a download that never finishes fail the test instead
                // of hanging it.
                var result = await finished.Task.WaitAsync(System.TimeSpan.FromSeconds(30));

                Assert.Null(result.Error);
                Assert.NotEmpty(progress);
                Assert.Equal(body.Length, new FileInfo(Path.Combine(Settings.GetDownloadsPath("DownloadCenter"), "DownloadCenterSetup.exe")).Length);
            }
            finally
            {
                // The events are static, so the handlers are removed even on failure, keeping them
                // out of later tests.
                DownloadCenterManagement.DownloadChanged -= changed;
                DownloadCenterManagement.DownloadFinished -= done;
            }
        }
    }
}
