// Stand-in for the SmartThreadPool library (Amib.Threading.SmartThreadPool): a pool that starts its
// minimum of threads at once, adds threads up to its maximum while work waits, lets a thread above
// the minimum end after its idle timeout, and runs queued items in order. WaitForIdle waits for all
// queued items, Cancel cancels (and with abortExecution aborts) them, Shutdown/Dispose end the threads.
using System;
using System.Collections.Generic;
using System.Threading;
using Amib.Threading.Internal;

namespace Amib.Threading
{
    public class SmartThreadPool : WorkItemsGroupBase, IDisposable
    {
        private readonly object _lock = new object();
        private readonly STPStartInfo _startInfo;
        private readonly Queue<WorkItem> _queue = new Queue<WorkItem>();
        private readonly HashSet<WorkItem> _pending = new HashSet<WorkItem>();
        private readonly List<Thread> _threads = new List<Thread>();
        private int _idleThreads;
        private int _threadNumber;
        private bool _shutdown;

        public SmartThreadPool() : this(new STPStartInfo())
        {
        }

        public SmartThreadPool(STPStartInfo stpStartInfo)
        {
            _startInfo = new STPStartInfo
            {
                MinWorkerThreads = stpStartInfo.MinWorkerThreads,
                MaxWorkerThreads = stpStartInfo.MaxWorkerThreads,
                IdleTimeout = stpStartInfo.IdleTimeout,
                ThreadPriority = stpStartInfo.ThreadPriority
            };
            // This stub takes the settings without any check, unlike the library, which throws
            // ArgumentOutOfRangeException for a negative minimum, a maximum of zero or less, or a
            // minimum above the maximum. With a minimum above the maximum, this loop still starts
            // the full minimum of threads.
            lock (_lock)
            {
                for (int i = 0; i < _startInfo.MinWorkerThreads; i++)
                    StartThread();
            }
        }

        internal override SmartThreadPool Pool
        {
            get { return this; }
        }

        /// <summary>Creates a group that runs at most concurrency of its items at a time on this pool.</summary>
        public IWorkItemsGroup CreateWorkItemsGroup(int concurrency)
        {
            // This stub accepts a concurrency of zero or less, unlike the library, which throws
            // ArgumentOutOfRangeException. Here every item queued on such a group stays in the
            // group's waiting queue and never runs, because _onPool (0) is already at or above the
            // concurrency. The pool still tracks that item as pending, so WaitForIdle() does not
            // return.
            return new WorkItemsGroup(this, concurrency);
        }

        internal override void Enqueue(WorkItem item)
        {
            Track(item);
            Push(item);
        }

        internal void Track(WorkItem item)
        {
            lock (_lock)
            {
                if (_shutdown)
                    throw new InvalidOperationException("The SmartThreadPool has been shutdown");
                _pending.Add(item);
            }
        }

        internal void Push(WorkItem item)
        {
            lock (_lock)
            {
                _queue.Enqueue(item);
                if (_idleThreads < _queue.Count && _threads.Count < _startInfo.MaxWorkerThreads)
                    StartThread();
                else
                    Monitor.PulseAll(_lock);
            }
        }

        internal void OnItemDone(WorkItem item)
        {
            lock (_lock)
            {
                if (_pending.Remove(item) && _pending.Count == 0)
                    Monitor.PulseAll(_lock);
            }
        }

        private void StartThread()
        {
            var thread = new Thread(WorkerLoop)
            {
                IsBackground = true,
                Priority = _startInfo.ThreadPriority,
                Name = "STP Thread #" + (++_threadNumber)
            };
            _threads.Add(thread);
            thread.Start();
        }

        private void WorkerLoop()
        {
            try
            {
                while (true)
                {
                    WorkItem item;
                    lock (_lock)
                    {
                        while (_queue.Count == 0 && !_shutdown)
                        {
                            _idleThreads++;
                            bool woken = Monitor.Wait(_lock, _startInfo.IdleTimeout);
                            _idleThreads--;
                            if (!woken && _queue.Count == 0 && _threads.Count > _startInfo.MinWorkerThreads)
                            {
                                _threads.Remove(Thread.CurrentThread);
                                return;
                            }
                        }
                        if (_shutdown)
                            return;
                        item = _queue.Dequeue();
                    }
                    item.Execute();
                    if (item.Group != null)
                        item.Group.OnItemFinished();
                }
            }
            finally
            {
                lock (_lock)
                {
                    _threads.Remove(Thread.CurrentThread);
                    Monitor.PulseAll(_lock);
                }
            }
        }

        /// <summary>Waits until every queued item has completed or was cancelled.</summary>
        public void WaitForIdle()
        {
            WaitForIdle(Timeout.Infinite);
        }

        public bool WaitForIdle(int millisecondsTimeout)
        {
            DateTime deadline = DateTime.UtcNow.AddMilliseconds(millisecondsTimeout);
            lock (_lock)
            {
                while (_pending.Count > 0)
                {
                    int wait = Timeout.Infinite;
                    if (millisecondsTimeout != Timeout.Infinite)
                    {
                        wait = (int)Math.Max(0, (deadline - DateTime.UtcNow).TotalMilliseconds);
                        if (wait == 0)
                            return false;
                    }
                    Monitor.Wait(_lock, wait);
                }
                return true;
            }
        }

        /// <summary>Cancels the items not yet run; with abortExecution the running ones are aborted too.</summary>
        public void Cancel(bool abortExecution)
        {
            WorkItem[] items;
            lock (_lock)
            {
                items = new WorkItem[_pending.Count];
                _pending.CopyTo(items);
            }
            foreach (WorkItem item in items)
                item.Cancel(abortExecution);
        }

        public void Shutdown()
        {
            Shutdown(true, 0);
        }

        /// <summary>
        /// Takes no more work, cancels the items not yet run and waits up to millisecondsTimeout for the
        /// running ones; with forceAbort the threads still running then are aborted.
        /// </summary>
        public void Shutdown(bool forceAbort, int millisecondsTimeout)
        {
            WorkItem[] items;
            lock (_lock)
            {
                _shutdown = true;
                items = new WorkItem[_pending.Count];
                _pending.CopyTo(items);
                Monitor.PulseAll(_lock);
            }
            foreach (WorkItem item in items)
                item.Cancel(false);

            DateTime deadline = DateTime.UtcNow.AddMilliseconds(millisecondsTimeout);
            Thread[] running;
            lock (_lock)
            {
                while (_threads.Count > 0 && (millisecondsTimeout == Timeout.Infinite || DateTime.UtcNow < deadline))
                {
                    int wait = millisecondsTimeout == Timeout.Infinite ? Timeout.Infinite : (int)Math.Max(1, (deadline - DateTime.UtcNow).TotalMilliseconds);
                    Monitor.Wait(_lock, wait);
                }
                running = _threads.ToArray();
            }
            if (forceAbort)
            {
                foreach (Thread thread in running)
                {
                    if (thread != Thread.CurrentThread)
                        thread.Abort();
                }
            }
        }

        public void Dispose()
        {
            Shutdown();
        }
    }
}
