/*
 * Runs a download through the static DownloadCenterManagement and turns its progress events into
 * bindable values: percentage, byte counts and a time estimate. Download records the start time
 * and attaches handlers to the manager's static events. The completion handler detaches them, runs
 * the installer on success and raises CloseDownloadWindow so the window closes itself. Each setter
 * calls OnPropertyChanged without comparing against the old value.
 */
using System;
using System.ComponentModel;
using System.Net;
using CalvoMex.Data;
using CalvoMex.MVVM;
using CalvoMex.Manager;

namespace CalvoMex.UI.Windows
{
    class DownloadCenterDownloadWindowViewModel : BindableBase
    {

        #region Bindings

        /// <summary>
        /// Set from the integer ProgressPercentage, so it holds whole numbers from 0 to 100.
        /// </summary>
        public double ProgressValue
        {
            get => _progressValue;
            set
            {
                _progressValue = value;
                OnPropertyChanged("ProgressValue", false);
            }
        }

        public int DownloadPercentage
        {
            get => _downloadPercentage;
            set
            {
                _downloadPercentage = value;
                OnPropertyChanged("DownloadPercentage", false);
            }
        }

        /// <summary>
        /// Taken from TotalBytesToReceive, which DownloadProgressChangedEventArgs reports as -1
        /// when the length is unknown.
        /// </summary>
        public long TotalDownloadSize
        {
            get => _totalDownloadSize;
            set
            {
                _totalDownloadSize = value;
                OnPropertyChanged("TotalDownloadSize", false);
            }
        }

        public long RecievedSize
        {
            get => _recievedSize;
            set
            {
                _recievedSize = value;
                OnPropertyChanged("RecievedSize", false);
            }
        }

        public string TimeRemaining
        {
            get => _timeRemaining;
            set
            {
                _timeRemaining = value;
                OnPropertyChanged("TimeRemaining", false);
            }
        }

        public bool IsDownloading
        {
            get => _isDownloading;
            set
            {
                _isDownloading = value;
                OnPropertyChanged("IsDownloading", false);
            }
        }
        #endregion


        #region Private Properties 
        private double _progressValue;
        private int _downloadPercentage;
        private long _totalDownloadSize;
        private long _recievedSize;
        private string _timeRemaining;
        private bool _isDownloading;

        /// <summary>
        /// Set by Download and read by CalculateRemainingTime, so any wait before the first byte
        /// counts toward the measured transfer time.
        /// </summary>
        private DateTime _startTime { get; set; }
        #endregion
        public DownloadCenterDownloadWindowViewModel()
        {

        }


        public void Download()
        {
            _startTime = DateTime.Now;

            // The handlers are attached to static events and detached in the completion handler,
            // or at once when the download can't start, which stops duplicates when Download runs
            // again.
            DownloadCenterManagement.DownloadChanged += wc_DownloadProgressChanged;
            DownloadCenterManagement.DownloadFinished += wc_DownloadFileCompleted;
            // A false return means the download could not start. IsDownloading is then reset, and
            // the error dialog appears while the window's progress bar is already visible.
            if (DownloadCenterManagement.Download())
                IsDownloading = true;
            else
            {
                IsDownloading = false;
                DownloadCenterManagement.DownloadChanged -= wc_DownloadProgressChanged;
                DownloadCenterManagement.DownloadFinished -= wc_DownloadFileCompleted;
                UI.EZMDialogView.Show("Something went wrong and we were unable to start your download", "", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.None);
            }


        }

        private void wc_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            ProgressValue = (e.ProgressPercentage);
            RecievedSize = e.BytesReceived;
            TotalDownloadSize = e.TotalBytesToReceive;
            // Nothing received yet gives no estimate, so the remaining time is left as it was.
            if (e.BytesReceived == 0)
                return;

            // The estimate assumes the average rate since Download began will hold for the rest of
            // the transfer.
            double timeRemaining = CalculateRemainingTime(e.TotalBytesToReceive, e.BytesReceived);

            var timeSpan = TimeSpan.FromSeconds(timeRemaining);
            // Hours are counted in the minutes: 3725 s is displayed as 62 minutes, 5 seconds.
            TimeRemaining = string.Format("Time Remaining: {0} Minutes, {1} Seconds", (int)timeSpan.TotalMinutes, timeSpan.Seconds);
        }

        private void wc_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            // The handlers come off first, on success and on error alike, so a later Download call
            // attaches each of them once.
            IsDownloading = false;
            DownloadCenterManagement.DownloadChanged -= wc_DownloadProgressChanged;
            DownloadCenterManagement.DownloadFinished -= wc_DownloadFileCompleted;

            // The try covers RunInstaller and the close event, so an exception from either shows
            // the generic error instead of leaving the event handler.
            try
            {
                // A null Error counts as success. The window is asked to close even when the
                // installer could not start, after the warning.
                if (e.Error == null)
                {
                    var installer = DownloadCenterManagement.RunInstaller();

                    if (installer == null)
                    {

                        UI.EZMDialogView.Show("Problem running Download Center Installation Media, Please try again or contact support", "Warning", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
                    }


                    OnCloseDownloadWindow(this, new EventArgs());
                }
                else
                {
                    UI.EZMDialogView.Show("Something went wrong please try again or contact support.", "Warning", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                }
            }
            catch
            {
                UI.EZMDialogView.Show("Something went wrong please try again or contact support.", "Warning", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }
        /// <summary>
        /// Extrapolates linearly: total time = elapsed × total ÷ received. Example: 20 s elapsed
        /// with 25 of 100 MB received gives 80 s total, so 60 s remain.
        /// </summary>
        private double CalculateRemainingTime(long total, long received)
        {
            var elapsedTime = (DateTime.Now - _startTime).TotalSeconds;
            // received is never 0 here: the progress handler skips that case.
            var totalTimeToDownload = elapsedTime * total / received;
            return totalTimeToDownload - elapsedTime;
        }


        /// <summary>
        /// DownloadCenterDownloadWindow subscribes its CloseWindow method here.
        /// </summary>
        public event EventHandler<System.EventArgs> CloseDownloadWindow;
        public void OnCloseDownloadWindow(object sender, EventArgs e)
        {
            // Copying to a local first keeps the null check and the invoke on the same delegate,
            // even if a handler is removed in between.
            EventHandler<EventArgs> handler = CloseDownloadWindow;
            handler?.Invoke(sender, e);
        }

       
    }
}
