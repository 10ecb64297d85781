/*
 * Keeps named stopwatches in one shared dictionary under a lock, so several threads can start and
 * stop timers. It writes each elapsed time, or the time since s_sinceStart began when the class
 * was initialised, to Trace.
 */
using System.Collections.Generic;
using System.Diagnostics;

namespace Fenvivia.Ixtafen.Loyalty.Server
{
    /// <summary>
    /// Named timers and check points, written to the trace listeners.
    /// </summary>
    internal static class Profiler
    {
        private static readonly Dictionary<string, Stopwatch> s_timers = new Dictionary<string, Stopwatch>();
        private static readonly Stopwatch s_sinceStart = Stopwatch.StartNew();

        public static void StartTimer(string name)
        {
            // Starting a name that is already running replaces its stopwatch, so the earlier start
            // time is lost.
            lock (s_timers)
                s_timers[name] = Stopwatch.StartNew();
        }

        /// <summary>
        /// A name with no running timer is ignored.
        /// </summary>
        public static void StopTimer(string name)
        {
            Stopwatch timer;
            lock (s_timers)
            {
                if (!s_timers.TryGetValue(name, out timer))
                    return;
                s_timers.Remove(name);
            }
            // The stopwatch is stopped and traced outside the lock, so writing to the listeners
            // does not hold up other callers.
            timer.Stop();
            Trace.WriteLine(string.Format("Profiler: {0} took {1} ms", name, timer.ElapsedMilliseconds));
        }

        public static void CheckPoint(string name)
        {
            Trace.WriteLine(string.Format("Profiler: {0} at {1} ms", name, s_sinceStart.ElapsedMilliseconds));
        }
    }
}
