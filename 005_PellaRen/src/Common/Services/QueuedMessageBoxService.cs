using System;
using System.Collections.Generic;
using PellaRen.Common.Interfaces;

namespace PellaRen.Common.Services
{
    /// <summary>
    /// Messages wait in a queue while AllowShowing is false (during startup) and are shown in the
    /// order they came once it is set; after that each message is shown at once.
    /// </summary>
    public partial class QueuedMessageBoxService : IMessageBoxService
    {
        private readonly Queue<(string Title, string Message)> queue = new Queue<(string, string)>();
        private readonly Action<string, string> show;
        private volatile bool allowShowing;

        public QueuedMessageBoxService(Action<string, string> show)
        {
            this.show = show;
        }

        public bool AllowShowing
        {
            get => allowShowing;
            set
            {
                allowShowing = value;
                ShowQueued();
            }
        }

        public void ShowMessage(string title, string message)
        {
            lock (queue)
                queue.Enqueue((title, message));
            ShowQueued();
        }

        private void ShowQueued()
        {
            while (allowShowing)
            {
                (string Title, string Message) next;
                lock (queue)
                {
                    if (queue.Count == 0)
                        return;
                    next = queue.Dequeue();
                }
                show(next.Title, next.Message);
            }
        }
    }
}
