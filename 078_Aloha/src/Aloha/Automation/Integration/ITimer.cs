using System;
using System.Timers;

namespace Aloha.Automation.Integration
{
    /// <summary>
    /// Disposable, so the owner must dispose it. Interval is write-only, so a caller must keep its
    /// own copy of the value if it needs to read it back.
    /// </summary>
    public interface ITimer : IDisposable
    {
        /// <summary>
        /// Starts raising the Elapsed event by setting Enabled to true
        /// </summary>
        void Start();

        /// <summary>
        /// Stops raising the Elapsed event by setting Enabled to false
        /// </summary>
        void Stop();

        /// <summary>
        /// The interval between each Elapsed event.
        /// </summary>
        TimeSpan Interval { set; }

        /// <summary>
        /// Fires at the interval of the timer after Start has been called until Stop has been called.
        /// </summary>
        event ElapsedEventHandler Elapsed;
    }
}
