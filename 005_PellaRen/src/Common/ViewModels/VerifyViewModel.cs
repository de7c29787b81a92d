using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using CalvoMex.MVVM;
using GalaSoft.MvvmLight.Command;
using PellaRen.Common.Models;

namespace PellaRen.Common.ViewModels
{
    /// <summary>
    /// The verify screen and the live preview shared by the tracker, referencing, noise test and
    /// measurement screens: the camera pairs' images while capturing.
    /// </summary>
    public partial class VerifyViewModel : BindableBase
    {
        private AppSettingsViewModel appSettingsViewModel;
        private RecordingStatusViewModel recordingStatusViewModel;
        private bool isCapturing;
        private CameraPairPreviewViewModel selectedPreview;
        private CancellationTokenSource captureCancel;
        private readonly object captureLock = new object();

        public VerifyViewModel(AppSettingsViewModel appSettingsViewModel, RecordingStatusViewModel recordingStatusViewModel)
        {
            AppSettingsViewModel = appSettingsViewModel;
            RecordingStatusViewModel = recordingStatusViewModel;
            StartCapturingCommand = new RelayCommand(StartCapturing);
            StopCapturingCommand = new RelayCommand(StopCapturing);
        }

        public ICommand StartCapturingCommand { get; }

        public ICommand StopCapturingCommand { get; }

        public AppSettingsViewModel AppSettingsViewModel
        {
            get => appSettingsViewModel;
            set => SetValue(ref appSettingsViewModel, value);
        }

        public RecordingStatusViewModel RecordingStatusViewModel
        {
            get => recordingStatusViewModel;
            set => SetValue(ref recordingStatusViewModel, value);
        }

        /// <summary>
        /// The measuring camera pairs, one tab each.
        /// </summary>
        public ObservableCollection<CameraPairPreviewViewModel> CameraPairPreviews { get; } = new ObservableCollection<CameraPairPreviewViewModel>();

        public CameraPairPreviewViewModel SelectedPreview
        {
            get => selectedPreview;
            set => SetValue(ref selectedPreview, value);
        }

        /// <summary>
        /// How often each camera pair's frames are grabbed (the stand-in cameras have no frame
        /// rate of their own).
        /// </summary>
        public static TimeSpan FrameInterval { get; set; } = TimeSpan.FromMilliseconds(10);

        /// <summary>
        /// Raised on the capture thread for each frame pair: the pair and where the engine found
        /// the tracker, or null when it found none.
        /// </summary>
        public event Action<CameraPairPreviewViewModel, TrackedPose> FrameProcessed;

        /// <summary>
        /// Set while frames are captured; cleared once capturing has stopped.
        /// </summary>
        public bool IsCapturing
        {
            get => isCapturing;
            set => SetValue(ref isCapturing, value);
        }

        /// <summary>
        /// Makes a tab for each saved camera pair.
        /// </summary>
        public void ReloadCameraPairs()
        {
            CameraPairPreviews.Clear();
            foreach (var pair in CameraPair.LoadAll())
                CameraPairPreviews.Add(new CameraPairPreviewViewModel(pair, AppSettingsViewModel, new AutoROIViewModel(AppSettingsViewModel), RecordingStatusViewModel));
            SelectedPreview = CameraPairPreviews.FirstOrDefault();
        }

        /// <summary>
        /// Makes the tabs of the saved camera pairs and grabs their frames on a worker until
        /// StopCapturing; does nothing while already capturing.
        /// </summary>
        public void StartCapturing()
        {
            CancellationTokenSource cancel;
            lock (captureLock)
            {
                if (captureCancel != null)
                    return;
                cancel = captureCancel = new CancellationTokenSource();
                IsCapturing = true;
            }
            ReloadCameraPairs();
            var previews = CameraPairPreviews.ToList();
            Task.Run(() => Capture(previews, cancel));
        }

        /// <summary>
        /// Asks the worker to stop; IsCapturing turns false once it has.
        /// </summary>
        public void StopCapturing()
        {
            lock (captureLock)
            {
                captureCancel?.Cancel();
                captureCancel = null;
            }
        }

        private async Task Capture(List<CameraPairPreviewViewModel> previews, CancellationTokenSource cancel)
        {
            try
            {
                while (!cancel.IsCancellationRequested)
                {
                    foreach (var preview in previews.Where(p => !p.Freeze))
                        ProcessFrames(preview);
                    await Task.Delay(FrameInterval);
                }
            }
            finally
            {
                lock (captureLock)
                {
                    // A worker that failed ends the capture; a StartCapturing made meanwhile
                    // keeps its own worker running.
                    if (captureCancel == cancel)
                        captureCancel = null;
                    if (captureCancel == null)
                        IsCapturing = false;
                }
            }
        }

        /// <summary>
        /// Grabs one frame of each camera, shows them in the preview, lets the vision engine locate
        /// the tracker and hands the result to the recording.
        /// </summary>
        private void ProcessFrames(CameraPairPreviewViewModel preview)
        {
            var pair = preview.CameraPair;
            var frameA = pair.CameraA.GrabFrame();
            var frameB = pair.CameraB.GrabFrame();
            preview.ShowFrames(frameA, frameB);
            // An uncalibrated pair measures nothing; the stand-in engine finds no rotation.
            var position = pair.IsCalibrated ? pair.Calibration.LocateInMillimetres(frameA, frameB, pair.FrameSize, pair.CameraA.CameraSettings.LensFactor) : null;
            var pose = position == null ? null : new TrackedPose { X = position.Value.X, Y = position.Value.Y, Z = position.Value.Z };
            RecordingStatusViewModel?.AddSample(pose);
            FrameProcessed?.Invoke(preview, pose);
        }

        /// <summary>
        /// Unfreezes the previews, so no image stays frozen after the advanced settings window closes.
        /// </summary>
        public void TurnOffFreezeRoi()
        {
            foreach (var preview in CameraPairPreviews)
                preview.Freeze = false;
        }
    }
}
