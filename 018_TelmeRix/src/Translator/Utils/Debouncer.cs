using System;
using System.Threading;
using TelteBex;

namespace TelmeRix.Translator.Utils
{
    /// <summary>
    ///     This class wraps func handlers in a debounce handler.
    ///     It is just a wrapper and does not change the functor's
    ///     behavior in any other way.
    /// </summary>
    public class Debouncer
    {
        /// <summary>
        ///     This is the amount of time that passes between
        ///     the last invocation of the function and the
        ///     the invocation of the debounced function.
        /// </summary>
        private readonly TimeSpan _debounceTime;

        /// <summary>
        ///     This thread is run when the debounced function
        ///     is triggered.
        /// </summary>
        private Thread _debounceThread;

        /// <summary>
        ///     This lock should be held while working with
        ///     thread objects contained in the class.
        /// </summary>
        private readonly object _debounceLock = new object();

        /// <summary>
        ///     This logging object is specific to the Debouncer
        ///     class.
        /// </summary>
        private readonly ILogWriter _debout;

        /// <summary>
        ///     The time of the most recent function invocation.
        /// </summary>
        private Nullable<DateTime> _lastEvent = null;

        /// <summary>
        ///     Constructor, stores the debounce time and logging
        ///     objects.
        /// </summary>
        /// <param name="debounceTime">The debounce time.</param>
        /// <param name="debout">The logging object.</param>
        public Debouncer(TimeSpan debounceTime, ILogWriter debout)
        {
            _debout = debout;
            _debounceTime = debounceTime;
            _debout.Write("Debouncer initialized with timespan {0}", _debounceTime);
        }

        /// <summary>
        ///     Wraps a static void functor handler with a debounce operation.
        /// </summary>
        /// <param name="updateFunc">The function to wrap.</param>
        /// <returns>The wrapped function, which is non-blocking and void return</returns>
        public Action<int, int> Debounce(Action<int, int> updateFunc)
        {
            // Check the debounce time, if it is less than one millisecond,
            // it's essentially a no-op.
            if (Math.Abs(_debounceTime.TotalMilliseconds) < 1)
                return updateFunc;

            // Calls with a check id of 0 are dropped. Every other call restarts the wait, so only
            // the last call in a burst runs.
            return (termId, checkId) => 
            {
                // If the check ID is 0 just forget about this one
                // and move on.
                if( checkId == 0 )
                    return;

                // Take the lock to prevent writing to the 
                // thread handle while it is being read
                // by the debounce function.
                lock (_debounceLock)
                {
                    // Check the thread, if it is alive, abort it
                    // as it is a stale thread.
                    if (_debounceThread != null && _debounceThread.IsAlive)
                    {
                        // Aborting a sleeping thread cancels the pending call. Its arguments are
                        // lost and the newest call takes its place.
                        _debounceThread.Abort();
                        _debounceThread = null;
                        _debout.Write("Debounced function interrupted and restarted.");
                    }

                    // The timestamp is set under the lock, and before the new thread starts, so
                    // the wait loop never reads a null value.
                    _lastEvent = DateTime.Now;

                    _debounceThread = new Thread(DebounceAction(updateFunc, termId, checkId));
                    _debounceThread.Start();
                }
            };
        }

        /// <summary>
        ///     Start of the debounce thread, waits until the debounce time has passed
        ///     since the last event, then executes the callback.
        /// </summary>
        /// <param name="updateFunc">The function to wrap.</param>
        /// <param name="value1">The first argument passed to the function.</param>
        /// <param name="value2">The second argument passed to the function.</param>
        /// <returns>The thread start delegate.</returns>
        private ThreadStart DebounceAction(Action<int, int> updateFunc, int value1, int value2)
        {
            // The loop rereads the shared timestamp, so later events push the call back even
            // without an abort.
            return () =>
            {
                // The wait is polled every 100 ms, so the call can run up to about 100 ms after
                // the debounce time has passed.
                while (DateTime.Now - _lastEvent.Value < _debounceTime)
                    Thread.Sleep(100);

                // The lock is held during the call, so a new event waits until the call finishes
                // instead of aborting it.
                lock (_debounceLock)
                {
                    _debout.Write("Executing debounced function");
                    updateFunc(value1, value2);
                }
            };
        }
    }
}
