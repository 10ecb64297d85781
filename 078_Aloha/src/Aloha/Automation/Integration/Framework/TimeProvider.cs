using System;
using log4net;

namespace Aloha.Automation.Integration.Framework
{
    /// <summary>
    ///   Gives access to the current time and to waiting through an exchangeable clock
    /// </summary>
    public static class TimeProvider
    {
        private static readonly ILog Log = LogManager.GetLogger(typeof(TimeProvider));
        /// <summary>
        /// This is shared by every caller in the process. Replacing it affects all later time reads
        /// and waits.
        /// </summary>
        private static IClock s_Clock = new DefaultClock();

        /// <summary>
        ///   Replaces the clock used to provide time
        /// </summary>
        /// <param name="clock">The clock to use from now on</param>
        public static void SetClockImpl(IClock clock)
        {
            // The argument is not checked for null. A null clock makes Now, UtcNow and WaitFor
            // throw a NullReferenceException on their next use.
            s_Clock = clock;
        }

        /// <summary>
        ///   Puts the default clock back in place
        /// </summary>
        public static void Reset()
        {
            Log.DebugFormat("Resetting clock to default instance");
            // A fresh DefaultClock is created, so any state kept by the replaced clock is
            // discarded.
            s_Clock = new DefaultClock();
        }

        /// <summary>
        ///   What time is it right now according to the clock
        /// </summary>
        public static DateTime Now
        {
            get
            {
                DateTime now = s_Clock.Now;
                Log.DebugFormat("Right now is {0}", now);
                return now;
            }
        }

        /// <summary>
        ///   What UTC time is it right now according to the clock
        /// </summary>
        public static DateTime UtcNow
        {
            get
            {
                DateTime utcNow = s_Clock.UtcNow;
                Log.DebugFormat("UTC Now is {0}", utcNow);
                return utcNow;
            }
        }

        /// <summary>
        ///   Waits for the stated time using the clock
        /// </summary>
        /// <param name="elapsed">How long to wait</param>
        public static void WaitFor(TimeSpan elapsed)
        {
            Log.DebugFormat("Waiting for {0}", elapsed);
            // This blocks for as long as the current clock decides. DefaultClock sleeps the
            // calling thread.
            s_Clock.WaitFor(elapsed);
        }
    }
}
