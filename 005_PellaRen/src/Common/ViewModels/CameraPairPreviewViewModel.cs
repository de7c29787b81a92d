using System;
using System.Collections.Generic;
using System.Drawing;
using CalvoMex.MVVM;
using PellaRen.Common.Models;
using PellaRen.Common.Models.Utilities;

namespace PellaRen.Common.ViewModels
{
    /// <summary>
    /// The live images of one camera pair (cameras A and B) and the regions of interest drawn on
    /// them.
    /// </summary>
    public partial class CameraPairPreviewViewModel : BindableBase
    {
        private CameraPair cameraPair;
        private AppSettingsViewModel appSettingsViewModel;
        private AutoROIViewModel autoROIViewModel;
        private RecordingStatusViewModel recordingStatusViewModel;
        private bool freeze;
        private bool roiAApplyButtonEnabled;
        private bool roiAClearButtonEnabled;
        private bool roiBApplyButtonEnabled;
        private bool roiBClearButtonEnabled;
        private bool roiAApplied;
        private bool roiBApplied;

        public CameraPairPreviewViewModel(CameraPair cameraPair, AppSettingsViewModel appSettingsViewModel, AutoROIViewModel autoROIViewModel, RecordingStatusViewModel recordingStatusViewModel)
        {
            CameraPair = cameraPair;
            AppSettingsViewModel = appSettingsViewModel;
            AutoROIViewModel = autoROIViewModel;
            RecordingStatusViewModel = recordingStatusViewModel;
            InitializeOverlays();
        }

        partial void InitializeOverlays();

        public CameraPair CameraPair
        {
            get => cameraPair;
            set => SetValue(ref cameraPair, value);
        }

        public AppSettingsViewModel AppSettingsViewModel
        {
            get => appSettingsViewModel;
            set => SetValue(ref appSettingsViewModel, value);
        }

        public AutoROIViewModel AutoROIViewModel
        {
            get => autoROIViewModel;
            set => SetValue(ref autoROIViewModel, value);
        }

        /// <summary>
        /// Null where nothing is recorded (calibration, verification).
        /// </summary>
        public RecordingStatusViewModel RecordingStatusViewModel
        {
            get => recordingStatusViewModel;
            set => SetValue(ref recordingStatusViewModel, value);
        }

        /// <summary>
        /// The views that show this pair while they are visible.
        /// </summary>
        public List<object> Observers { get; } = new List<object>();

        /// <summary>
        /// The grey images last shown of cameras A and B (row by row, at each camera's
        /// MaxImageSize); null until a frame pair is shown.
        /// </summary>
        public (byte[] A, byte[] B) Pixels { get; private set; }

        /// <summary>
        /// Shows a grabbed frame pair, through the offset, stride and Black/White levels set on
        /// screen, while a view observes this preview; a frozen preview keeps its last images.
        /// </summary>
        public void ShowFrames(byte[] frameA, byte[] frameB)
        {
            if (Freeze || Observers.Count == 0)
                return;
            int black = AppSettingsViewModel?.ScaleMin ?? 0;
            int white = AppSettingsViewModel?.ScaleMax ?? 255;
            Pixels = (ImageUtilities.ToGrey(frameA, Camera("A").CameraSettings.MaxImageSize, black, white),
                ImageUtilities.ToGrey(frameB, Camera("B").CameraSettings.MaxImageSize, black, white));
            ShowPixels();
        }

        /// <summary>
        /// Puts Pixels into the camera images on the UI thread.
        /// </summary>
        partial void ShowPixels();

        public bool Freeze
        {
            get => freeze;
            set => SetValue(ref freeze, value);
        }

        public bool RoiAApplyButtonEnabled
        {
            get => roiAApplyButtonEnabled;
            set => SetValue(ref roiAApplyButtonEnabled, value);
        }

        public bool RoiAClearButtonEnabled
        {
            get => roiAClearButtonEnabled;
            set => SetValue(ref roiAClearButtonEnabled, value);
        }

        public bool RoiBApplyButtonEnabled
        {
            get => roiBApplyButtonEnabled;
            set => SetValue(ref roiBApplyButtonEnabled, value);
        }

        public bool RoiBClearButtonEnabled
        {
            get => roiBClearButtonEnabled;
            set => SetValue(ref roiBClearButtonEnabled, value);
        }

        public bool ROIAApplied
        {
            get => roiAApplied;
            set => SetValue(ref roiAApplied, value);
        }

        public bool ROIBApplied
        {
            get => roiBApplied;
            set => SetValue(ref roiBApplied, value);
        }

        /// <summary>
        /// The region of interest the camera accepts for a dragged area (x, y, width, height in
        /// image pixels), kept inside the camera's maxWidth by maxHeight image.
        /// The area is widened outwards to whole steps of RoiStep pixels and to at least
        /// MinRoiSize, then moved back inside the image if it sticks out. E.g. (10, 10, 100, 30)
        /// gives (8, 8, 104, 64).
        /// </summary>
        public static Rectangle GetMinValidROIRect(double x, double y, double width, double height, int maxWidth, int maxHeight)
        {
            var (left, w) = SnapRange(x, width, maxWidth);
            var (top, h) = SnapRange(y, height, maxHeight);
            return new Rectangle(left, top, w, h);
        }

        public const int RoiStep = 8;

        public const int MinRoiSize = 64;

        private static (int Start, int Size) SnapRange(double start, double size, int max)
        {
            double end = start + size;
            int from = (int)Math.Floor(Math.Min(start, end) / RoiStep) * RoiStep;
            int to = (int)Math.Ceiling(Math.Max(start, end) / RoiStep) * RoiStep;
            int length = Math.Min(Math.Max(to - from, MinRoiSize), max);
            return (Math.Clamp(from, 0, max - length), length);
        }

        /// <summary>
        /// Sends camera "A"'s or "B"'s region of interest to the camera; drawing it again is then
        /// refused until it is cleared.
        /// </summary>
        public void ApplyROI(string camera, Rectangle roi)
        {
            Camera(camera).CameraSettings.Roi = roi;
            CameraPair.Save();
            SetRoiState(camera, true);
        }

        /// <summary>
        /// Sets camera "A"'s or "B"'s exposure time (microseconds).
        /// </summary>
        public void SetExposure(string camera, double exposure)
        {
            Camera(camera).CameraSettings.Exposure = exposure;
            CameraPair.Save();
        }

        partial void ClearOverlay(string camera);

        /// <summary>
        /// Removes camera "A"'s or "B"'s region of interest.
        /// </summary>
        public void ClearROI(string camera)
        {
            Camera(camera).CameraSettings.Roi = Rectangle.Empty;
            CameraPair.Save();
            ClearOverlay(camera);
            SetRoiState(camera, false);
        }

        /// <summary>
        /// Camera "A" or "B" of the pair.
        /// </summary>
        private GrabberCamera Camera(string camera) => camera == "A" ? CameraPair.CameraA : CameraPair.CameraB;

        /// <summary>
        /// After an apply or a clear the apply button is off; the clear button follows whether a
        /// region is applied.
        /// </summary>
        private void SetRoiState(string camera, bool applied)
        {
            if (camera == "A")
                (ROIAApplied, RoiAApplyButtonEnabled, RoiAClearButtonEnabled) = (applied, false, applied);
            else
                (ROIBApplied, RoiBApplyButtonEnabled, RoiBClearButtonEnabled) = (applied, false, applied);
        }
    }
}
