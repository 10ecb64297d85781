// Stand-in for the SmartThreadPool library (Amib.Threading): IWorkItemsGroup (what a pool and a
// work-items group queue work on) and IWorkItemResult / IWorkItemResult<TResult> (the handle a
// queued item returns to its waiters).
using System;

namespace Amib.Threading
{
    public interface IWorkItemsGroup
    {
        IWorkItemResult QueueWorkItem(Action action);

        IWorkItemResult QueueWorkItem<T>(System.Action<T> action, T arg);

        IWorkItemResult<TResult> QueueWorkItem<TResult>(Func<TResult> func);
    }

    public interface IWorkItemResult
    {
        /// <summary>True once the item ran to its end (returned or threw) or was cancelled.</summary>
        bool IsCompleted { get; }

        /// <summary>
        /// Cancels the item: a queued item never runs; a running one is aborted when abortExecution is
        /// true. Returns false when the item had already completed.
        /// </summary>
        bool Cancel(bool abortExecution);

        /// <summary>
        /// Waits up to millisecondsTimeout (Timeout.Infinite waits for ever) for the item. Returns its
        /// result; an exception the item threw comes back in e. Throws WorkItemTimeoutException when the
        /// wait runs out and WorkItemCancelException when the item was cancelled.
        /// </summary>
        object GetResult(int millisecondsTimeout, bool exitContext, out Exception e);
    }

    public interface IWorkItemResult<TResult> : IWorkItemResult
    {
        new TResult GetResult(int millisecondsTimeout, bool exitContext, out Exception e);
    }
}
