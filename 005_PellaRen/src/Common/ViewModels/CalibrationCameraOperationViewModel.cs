using System;
using System.Collections.Generic;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using CalvoMex.MVVM;
using GalaSoft.MvvmLight.Command;
using PellaRen.Common.Models;
using PellaRen.Common.Utilities;

namespace PellaRen.Common.ViewModels
{
    /// <summary>
    /// A page that snaps with the calibration camera at each trigger press to measure its selection
    /// (a tracker, a wheel tracker group), with the camera's preview and a status line.
    /// </summary>
    public abstract class CalibrationCameraOperationViewModel : BindableBase
    {
        private AppSettingsViewModel appSettingsViewModel;
        private bool isPerfOperation;
        private CameraPairPreviewViewModel cameraPairPreview;
        private string statusText;
        private readonly TriggeredCapture capture = new TriggeredCapture();

        public AppSettingsViewModel AppSettingsViewModel
        {
            get => appSettingsViewModel;
            set => SetValue(ref appSettingsViewModel, value);
        }

        /// <summary>
        /// The calibration camera's preview, made when an operation starts.
        /// </summary>
        public CameraPairPreviewViewModel CameraPairPreview
        {
            get => cameraPairPreview;
            set => SetValue(ref cameraPairPreview, value);
        }

        public string StatusText
        {
            get => statusText;
            set => SetValue(ref statusText, value);
        }

        /// <summary>
        /// While set, the page's keys also act as the hardware trigger.
        /// </summary>
        public bool IsPerfOperation
        {
            get => isPerfOperation;
            set => SetValue(ref isPerfOperation, value);
        }

        /// <summary>
        /// The selection's positions taken since the operation started.
        /// </summary>
        protected List<Vector3> Positions { get; } = new List<Vector3>();

        /// <summary>
        /// Sets the page's own flag of a running measurement.
        /// </summary>
        protected abstract void SetMeasuring(bool measuring);

        /// <summary>
        /// Sets the page's flag of a running measurement; its cancel command rests on it.
        /// </summary>
        protected void SetMeasuring(ref bool field, bool value, ICommand cancel, [CallerMemberName] string propertyName = null)
        {
            SetValue(ref field, value, propertyName);
            ((RelayCommand)cancel).RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Starts snapping (and showing the frames) with the calibration camera; refused, with the
        /// reason in StatusText, without a selection or a calibrated calibration camera.
        /// </summary>
        protected void StartOperation(bool selected, string selectFirst, bool measuring, Action<(byte[] A, byte[] B)> onFrames)
        {
            var pair = CameraPair.LoadCalibrationCamera();
            if (!selected)
                StatusText = selectFirst;
            else if (pair == null || !pair.IsCalibrated)
                StatusText = "Set a calibrated calibration camera first.";
            else
            {
                StopCapturing();
                CameraPairPreview = new CameraPairPreviewViewModel(pair, AppSettingsViewModel, null, null);
                SetMeasuring(measuring);
                IsPerfOperation = true;
                StatusText = "Press the trigger.";
                capture.Start(pair, frames =>
                {
                    CameraPairPreview.ShowFrames(frames.A, frames.B);
                    onFrames(frames);
                });
            }
        }

        /// <summary>
        /// Adds the selection's position in the frames and tells the count (then more) in StatusText,
        /// or notFound; true once count positions are taken.
        /// </summary>
        protected bool AddPosition((byte[] A, byte[] B) frames, string notFound, int count, string more)
        {
            var pair = CameraPairPreview.CameraPair;
            var position = pair.Calibration.LocateInMillimetres(frames.A, frames.B, pair.FrameSize, pair.CameraA.CameraSettings.LensFactor);
            if (position == null)
            {
                StatusText = notFound;
                return false;
            }
            Positions.Add(position.Value);
            StatusText = $"{Positions.Count} of {count} positions{more}";
            return Positions.Count >= count;
        }

        /// <summary>
        /// Stops snapping; StatusText tells failed without a fit, else what keep (storing the fit) returns.
        /// </summary>
        protected void EndMeasurement<T>(T? fit, string failed, Func<T, string> keep) where T : struct
        {
            StopCapturing();
            StatusText = fit == null ? failed : keep(fit.Value);
        }

        /// <summary>
        /// The dots each camera sees in the frames.
        /// </summary>
        protected (int A, int B) CountDots((byte[] A, byte[] B) frames)
        {
            var size = CameraPairPreview.CameraPair.FrameSize;
            return (StereoCalibration.FindDots(frames.A, size).Count, StereoCalibration.FindDots(frames.B, size).Count);
        }

        /// <summary>
        /// Stops snapping and drops the positions taken.
        /// </summary>
        public void StopCapturing()
        {
            capture.Stop();
            Positions.Clear();
            SetMeasuring(false);
            IsPerfOperation = false;
        }
    }
}
