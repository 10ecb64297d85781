// Stand-in for the SmartThreadPool library (Amib.Threading): the delegate types and exceptions
// of its public surface that the parts use (Amib.Threading.Action, Amib.Threading.Func<TResult>,
// WorkItemTimeoutException) and the one a cancelled item's waiter receives.
using System;

namespace Amib.Threading
{
    public delegate void Action();

    public delegate TResult Func<TResult>();

    /// <summary>Thrown to a waiter whose wait for a work item's result ran out.</summary>
    public class WorkItemTimeoutException : Exception
    {
        public WorkItemTimeoutException(string message) : base(message) { }
    }

    /// <summary>Thrown to a waiter whose work item was cancelled before it completed.</summary>
    public class WorkItemCancelException : Exception
    {
        public WorkItemCancelException(string message) : base(message) { }
    }
}
