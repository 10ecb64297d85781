/*
 * Drives a System.Threading.Timer that calls TimerEvent on thread-pool threads each interval;
 * Start, Stop and Finish all take timerLock, so the timer field and finished flag always change
 * together.
 */
using System;
using System.Threading;

namespace TelteBex
{
    public delegate void TimerEventHandler();

    /// <summary>
    /// Raises TimerEvent once every interval between Start and Stop. Finish stops it for good:
    /// a later Start does nothing. A handler that throws is logged and the timer goes on.
    /// </summary>
    public class AtgTimer
    {
        private readonly ILogWriter log;
        private readonly TimeSpan interval;
        private readonly object timerLock = new object();
        private Timer timer;
        private bool finished;

        public event TimerEventHandler TimerEvent;

        public AtgTimer(ILogWriter log, TimeSpan interval)
        {
            // A null log becomes a NullLogWriter, so Tick can always log a failing handler.
            this.log = log ?? new NullLogWriter();
            this.interval = interval;
        }

        public void Start()
        {
            lock (timerLock)
            {
                if (!finished && timer == null)
                {
                    // The first tick fires one interval after Start, not at once; a Start while
                    // already running does nothing because timer is set.
                    timer = new Timer(Tick, null, interval, interval);
                }
            }
        }

        public void Stop()
        {
            lock (timerLock)
            {
                if (timer != null)
                {
                    timer.Dispose();
                    timer = null;
                }
            }
        }

        public void Finish()
        {
            lock (timerLock)
            {
                // The flag is set under the lock, so a Start racing with Finish cannot create a
                // timer afterwards.
                finished = true;
            }
            Stop();
        }

        private void Tick(object state)
        {
            try
            {
                // The local copy means that if the last handler unsubscribes between the null
                // check and the call, the call does not hit a null event.
                TimerEventHandler handler = TimerEvent;
                if (handler != null)
                {
                    handler();
                }
            }
            catch (Exception ex)
            {
                log.WriteException("AtgTimer.Tick", ex);
            }
        }
    }
}
