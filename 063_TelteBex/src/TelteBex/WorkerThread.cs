using System;
using System.Threading;

namespace TelteBex
{
    /// <summary>The stop request that a WorkerThread hands to its method.</summary>
    public class ThreadCancel
    {
        private volatile bool cancelled;

        public bool IsCancellationRequested
        {
            get { return cancelled; }
        }

        internal void Cancel()
        {
            cancelled = true;
        }

        /// <summary>Throws OperationCanceledException once Stop has been asked for.</summary>
        public void ThrowIfCancellationRequested()
        {
            if (cancelled)
            {
                throw new OperationCanceledException();
            }
        }
    }

    /// <summary>
    /// A background thread that starts running its method at once. Stop asks the method to end
    /// and waits for it; a method that takes no ThreadCancel is interrupted instead.
    /// </summary>
    public class WorkerThread
    {
        private readonly ThreadCancel cancel = new ThreadCancel();
        private readonly Thread thread;

        public WorkerThread(Action<ThreadCancel> method)
        {
            thread = new Thread(() => method(cancel));
            thread.IsBackground = true;
            thread.Start();
        }

        public WorkerThread(Action method)
        {
            thread = new Thread(() => method());
            thread.IsBackground = true;
            thread.Start();
        }

        public bool IsAlive
        {
            get { return thread.IsAlive; }
        }

        /// <summary>Asks the thread to end and waits up to timeoutMs; true when it ended.</summary>
        public bool Stop(int timeoutMs)
        {
            cancel.Cancel();
            if (!thread.Join(timeoutMs))
            {
                thread.Interrupt();
                return thread.Join(timeoutMs);
            }
            return true;
        }
    }
}
