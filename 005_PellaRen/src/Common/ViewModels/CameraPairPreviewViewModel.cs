using System;
using System.Collections.Generic;
using System.Drawing;
using CalvoMex.MVVM;
using PellaRen.Common.Models;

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
        /// </summary>
        public static Rectangle GetMinValidROIRect(double x, double y, double width, double height, int maxWidth, int maxHeight)
        {
            // TODO(issue 8): snap to the sizes and steps the camera accepts.
            int left = Math.Clamp((int)Math.Round(x), 0, maxWidth);
            int top = Math.Clamp((int)Math.Round(y), 0, maxHeight);
            return new Rectangle(left, top, Math.Clamp((int)Math.Round(width), 0, maxWidth - left), Math.Clamp((int)Math.Round(height), 0, maxHeight - top));
        }

        /// <summary>
        /// Removes camera "A"'s or "B"'s region of interest.
        /// </summary>
        public void ClearROI(string camera)
        {
            // TODO(issue 8): reset the camera's region and clear its overlay.
            if (camera == "A")
            {
                ROIAApplied = false;
                RoiAApplyButtonEnabled = false;
                RoiAClearButtonEnabled = false;
            }
            else
            {
                ROIBApplied = false;
                RoiBApplyButtonEnabled = false;
                RoiBClearButtonEnabled = false;
            }
        }
    }
}
