using System;

namespace Aloha.Automation.Integration.Framework
{
    /// <summary>
    ///   An implementation of IClock
    /// </summary>
    public class DefaultClock : IClock
    {
        /// <summary>
        ///   Puts the thread to sleep for the stated time
        /// </summary>
        /// <param name = "elapsed">How long to wait</param>
        public void WaitFor(TimeSpan elapsed)
        {
            // This blocks the calling thread. A negative TimeSpan other than infinite (-1 ms)
            // throws ArgumentOutOfRangeException.
            global::System.Threading.Thread.Sleep(elapsed);
        }

        /// <summary>
        ///   What time is it right now?
        /// </summary>
        public DateTime Now
        {
            // This is local time, so it is affected by time zone and daylight saving changes.
            get { return DateTime.Now; }
        }

        /// <summary>
        ///   Returns UTC Now
        /// </summary>
        public DateTime UtcNow
        {
            get { return DateTime.UtcNow; }
        }
    }
}
