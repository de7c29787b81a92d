using System;
using System.Collections.Generic;
using System.Linq;
using CalvoMex.MVVM;
using PellaRen.Common.Models;

namespace PellaRen.Common.ViewModels.NoiseTest
{
    /// <summary>
    /// The noise (accuracy) test screen and its live preview: the tracker held still is sampled
    /// SampleTarget times and the spread of each axis is its noise.
    /// </summary>
    public partial class NoiseTestContainerViewModel : BindableBase
    {
        private readonly object sampleLock = new object();
        private readonly List<PoseSample> samples = new List<PoseSample>();
        private VerifyViewModel verifyViewModel;
        private int sampleTarget = 100;
        private bool isRunning;
        private bool startedCapture;
        private List<AxisNoise> noiseResults = new List<AxisNoise>();

        /// <summary>
        /// The noise of one axis: standard deviation and peak to peak of its samples.
        /// </summary>
        public class AxisNoise
        {
            public AxisType Axis { get; set; }

            public double StdDev { get; set; }

            public double PeakToPeak { get; set; }
        }

        public NoiseTestContainerViewModel(VerifyViewModel verifyViewModel)
        {
            VerifyViewModel = verifyViewModel;
        }

        public VerifyViewModel VerifyViewModel
        {
            get => verifyViewModel;
            set => SetValue(ref verifyViewModel, value);
        }

        public int SampleTarget
        {
            get => sampleTarget;
            set => SetValue(ref sampleTarget, value);
        }

        public bool IsRunning
        {
            get => isRunning;
            private set => SetValue(ref isRunning, value);
        }

        /// <summary>
        /// The last test's noise, one row an axis (empty when it found no sample).
        /// </summary>
        public List<AxisNoise> NoiseResults
        {
            get => noiseResults;
            private set => SetValue(ref noiseResults, value);
        }

        /// <summary>
        /// Samples the live preview (capturing if it was not) until SampleTarget poses are found.
        /// </summary>
        public void StartNoiseTest()
        {
            lock (sampleLock)
            {
                if (IsRunning)
                    return;
                samples.Clear();
                NoiseResults = new List<AxisNoise>();
                IsRunning = true;
            }
            startedCapture = !VerifyViewModel.IsCapturing;
            VerifyViewModel.FrameProcessed += OnFrameProcessed;
            VerifyViewModel.StartCapturing();
        }

        /// <summary>
        /// Ends the test with the samples found so far, and the capture if the test started it.
        /// </summary>
        public void StopNoiseTest()
        {
            lock (sampleLock)
            {
                if (!IsRunning)
                    return;
                IsRunning = false;
            }
            VerifyViewModel.FrameProcessed -= OnFrameProcessed;
            if (startedCapture)
                VerifyViewModel.StopCapturing();
            List<PoseSample> taken;
            lock (sampleLock)
                taken = samples.ToList();
            NoiseResults = taken.Count == 0 ? new List<AxisNoise>() : Enum.GetValues<AxisType>().Where(a => a != AxisType.T).Select(axis =>
            {
                var values = taken.Select(p => p.Get(axis)).ToList();
                double mean = values.Average();
                return new AxisNoise { Axis = axis, StdDev = Math.Sqrt(values.Average(v => (v - mean) * (v - mean))), PeakToPeak = values.Max() - values.Min() };
            }).ToList();
        }

        private void OnFrameProcessed(CameraPairPreviewViewModel preview, TrackedPose pose)
        {
            bool done;
            lock (sampleLock)
            {
                if (pose != null && IsRunning)
                    samples.Add(PoseSample.From(pose, 0));
                done = samples.Count >= SampleTarget;
            }
            if (done)
                StopNoiseTest();
        }
    }
}
