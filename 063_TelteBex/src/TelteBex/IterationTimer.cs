using System.Diagnostics;

namespace TelteBex
{
    /// <summary>
    /// For polling loops: Iterate answers true once the interval has run out since the timer was
    /// made or last answered true, and then starts the interval again.
    /// </summary>
    public class IterationTimer
    {
        private readonly long intervalMs;
        private readonly Stopwatch watch = Stopwatch.StartNew();

        public IterationTimer(long intervalMs)
        {
            this.intervalMs = intervalMs;
        }

        public bool Iterate()
        {
            if (watch.ElapsedMilliseconds < intervalMs)
            {
                return false;
            }
            watch.Restart();
            return true;
        }
    }
}
