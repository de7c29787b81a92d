using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using CalvoMex.MVVM;
using GalaSoft.MvvmLight.Command;
using PellaRen.Common.Utilities;

namespace PellaRen.Common.ViewModels
{
    /// <summary>
    /// A window that snaps frame pairs of the verification tool with a camera pair at each trigger
    /// press.
    /// </summary>
    public abstract class SnapImagesViewModel : BindableBase
    {
        private CameraPairPreviewViewModel cameraPairPreview;
        private VerificationToolViewModel verification;
        private int snappedImagesCount;
        private string statusText;
        protected readonly List<(byte[] A, byte[] B)> snappedImages = new List<(byte[] A, byte[] B)>();
        protected readonly TriggeredCapture capture = new TriggeredCapture();

        public CameraPairPreviewViewModel CameraPairPreview
        {
            get => cameraPairPreview;
            set => SetValue(ref cameraPairPreview, value);
        }

        public VerificationToolViewModel Verification
        {
            get => verification;
            set => SetValue(ref verification, value);
        }

        /// <summary>
        /// Frame pairs snapped since capturing started.
        /// </summary>
        public int SnappedImagesCount
        {
            get => snappedImagesCount;
            set => SetValueAndRaise(ref snappedImagesCount, value);
        }

        public string StatusText
        {
            get => statusText;
            set => SetValue(ref statusText, value);
        }

        /// <summary>
        /// The commands whose CanExecute rests on the progress and the snapped images.
        /// </summary>
        protected abstract ICommand[] Commands { get; }

        /// <summary>
        /// Sets the field and tells the Commands to query CanExecute again.
        /// </summary>
        protected void SetValueAndRaise<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            SetValue(ref field, value, propertyName);
            foreach (var command in Commands)
                ((RelayCommand)command)?.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Tells status and snaps (and shows) a frame pair at each trigger press until stopped.
        /// </summary>
        protected void StartSnapping(string status)
        {
            StatusText = status;
            capture.Start(CameraPairPreview.CameraPair, frames =>
            {
                CameraPairPreview.ShowFrames(frames.A, frames.B);
                snappedImages.Add(frames);
                SnappedImagesCount = snappedImages.Count;
            });
        }

        protected void DropImages()
        {
            snappedImages.Clear();
            SnappedImagesCount = 0;
        }
    }
}
