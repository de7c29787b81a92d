using System;
using System.Diagnostics;
using CalvoMex.MVVM;
using GalaSoft.MvvmLight.Messaging;
using PellaRen.Common.Models;

namespace PellaRen.Common.ViewModels
{
    /// <summary>
    /// Whether and what is being recorded, shared by the verify and measurement screens.
    /// </summary>
    public partial class RecordingStatusViewModel : BindableBase
    {
        private readonly object sampleLock = new object();
        private readonly Stopwatch clock = new Stopwatch();
        private bool isRecording;
        private MeasurementResult currentResult;
        private int sampleCount;
        private int missedSampleCount;

        public bool IsRecording
        {
            get => isRecording;
            private set => SetValue(ref isRecording, value);
        }

        /// <summary>
        /// The result being recorded, or the last one recorded.
        /// </summary>
        public MeasurementResult CurrentResult
        {
            get => currentResult;
            private set => SetValue(ref currentResult, value);
        }

        public int SampleCount
        {
            get => sampleCount;
            private set => SetValue(ref sampleCount, value);
        }

        public int MissedSampleCount
        {
            get => missedSampleCount;
            private set => SetValue(ref missedSampleCount, value);
        }

        /// <summary>
        /// Starts a new result of the procedure's measurement; the samples come from the capture.
        /// </summary>
        public void StartRecording(string procedureName, string measurementName)
        {
            lock (sampleLock)
            {
                CurrentResult = new MeasurementResult { ProcedureName = procedureName, MeasurementName = measurementName, StartTime = DateTime.Now };
                SampleCount = 0;
                MissedSampleCount = 0;
                clock.Restart();
                IsRecording = true;
            }
        }

        /// <summary>
        /// Adds where the engine found the tracker (null: found none) while recording.
        /// </summary>
        public void AddSample(TrackedPose pose)
        {
            lock (sampleLock)
            {
                if (!IsRecording)
                    return;
                if (pose == null)
                {
                    MissedSampleCount = ++CurrentResult.MissedSamples;
                    return;
                }
                CurrentResult.Samples.Add(PoseSample.From(pose, clock.Elapsed.TotalSeconds));
                SampleCount = CurrentResult.Samples.Count;
            }
        }

        /// <summary>
        /// Ends the recording, saves its result and tells the results screen; null when nothing
        /// was being recorded.
        /// </summary>
        public MeasurementResult StopRecording()
        {
            lock (sampleLock)
            {
                if (!IsRecording)
                    return null;
                IsRecording = false;
            }
            CurrentResult.Save();
            Messenger.Default.Send(CurrentResult);
            return CurrentResult;
        }
    }
}
