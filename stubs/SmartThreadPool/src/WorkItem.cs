// Stand-in for the SmartThreadPool library (Amib.Threading.Internal.WorkItem): one queued item, the
// IWorkItemResult its waiters hold. It runs at most once, keeps its result or the exception it threw
// for the waiters, and can be cancelled while queued or aborted while running.
using System;
using System.Threading;

namespace Amib.Threading.Internal
{
    internal class WorkItem : IWorkItemResult
    {
        private enum State { Queued, InProgress, Completed, Canceled }

        private readonly object _lock = new object();
        private readonly SmartThreadPool _pool;
        private readonly System.Func<object> _body;
        private State _state = State.Queued;
        private Thread _thread;
        private bool _aborting;
        private object _result;
        private Exception _exception;

        internal WorkItem(SmartThreadPool pool, System.Func<object> body)
        {
            _pool = pool;
            _body = body;
        }

        /// <summary>The group whose concurrency the item counts against; null when queued on the pool itself.</summary>
        internal WorkItemsGroup Group { get; set; }

        public bool IsCompleted
        {
            get { lock (_lock) { return _state == State.Completed || _state == State.Canceled; } }
        }

        /// <summary>Runs the item on the calling worker thread, unless it was cancelled while queued.</summary>
        internal void Execute()
        {
            object result = null;
            Exception error = null;
            try
            {
                lock (_lock)
                {
                    if (_state != State.Queued)
                        return;
                    _state = State.InProgress;
                    _thread = Thread.CurrentThread;
                }
                try
                {
                    result = _body();
                }
                catch (ThreadAbortException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                bool abortPending;
                lock (_lock)
                {
                    _thread = null;
                    abortPending = _aborting;
                }
                // A Cancel(true) that came as the body ended has its abort on the way: it ends this wait.
                if (abortPending)
                    Thread.Sleep(Timeout.Infinite);
            }
            catch (ThreadAbortException)
            {
                lock (_lock)
                {
                    _thread = null;
                }
                // The abort came from Cancel(true) of this item: the worker thread goes on with the next
                // item. Any other abort (a forced shutdown) ends the thread, and the item's waiters
                // see it cancelled.
                if (_aborting)
                    Thread.ResetAbort();
                else
                    Cancel(false, true);
            }
            Finish(result, error);
        }

        private void Finish(object result, Exception error)
        {
            lock (_lock)
            {
                if (_state != State.InProgress)
                    return;
                _state = State.Completed;
                _result = result;
                _exception = error;
                Monitor.PulseAll(_lock);
            }
            _pool.OnItemDone(this);
        }

        public bool Cancel(bool abortExecution)
        {
            return Cancel(abortExecution, false);
        }

        private bool Cancel(bool abortExecution, bool abandoned)
        {
            Thread toAbort = null;
            lock (_lock)
            {
                if (_state == State.Queued || (_state == State.InProgress && abandoned))
                {
                    _state = State.Canceled;
                }
                else if (_state == State.InProgress && abortExecution && _thread != null)
                {
                    _state = State.Canceled;
                    _aborting = true;
                    toAbort = _thread;
                }
                else
                {
                    return false;
                }
                Monitor.PulseAll(_lock);
            }
            _pool.OnItemDone(this);
            if (toAbort != null)
                toAbort.Abort();
            return true;
        }

        public object GetResult(int millisecondsTimeout, bool exitContext, out Exception e)
        {
            DateTime deadline = DateTime.UtcNow.AddMilliseconds(millisecondsTimeout);
            lock (_lock)
            {
                while (_state == State.Queued || _state == State.InProgress)
                {
                    int wait = Timeout.Infinite;
                    if (millisecondsTimeout != Timeout.Infinite)
                    {
                        wait = (int)Math.Max(0, (deadline - DateTime.UtcNow).TotalMilliseconds);
                        if (wait == 0)
                            throw new WorkItemTimeoutException("Work item timeout");
                    }
                    Monitor.Wait(_lock, wait);
                }
                if (_state == State.Canceled)
                    throw new WorkItemCancelException("Work item canceled");
                e = _exception;
                return _result;
            }
        }
    }

    internal class WorkItem<TResult> : WorkItem, IWorkItemResult<TResult>
    {
        internal WorkItem(SmartThreadPool pool, System.Func<object> body) : base(pool, body) { }

        public new TResult GetResult(int millisecondsTimeout, bool exitContext, out Exception e)
        {
            object result = base.GetResult(millisecondsTimeout, exitContext, out e);
            return result == null ? default(TResult) : (TResult)result;
        }
    }
}
