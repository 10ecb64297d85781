/*
 * Wraps a System.Timers.Timer behind ITimer, passing the interval, Elapsed subscriptions, Start,
 * Stop and Dispose straight through, with debug logging for each action.
 */
using System;
using System.Reflection;
using System.Timers;
using log4net;

namespace Aloha.Automation.Integration
{
    public class TimerBoundary : ITimer, IDisposable
    {
        private static readonly ILog Log = LoggerRetriever.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);
        
        private readonly Timer m_Timer = new Timer();

        public TimerBoundary()
        {
            Log.Debug("Constructing timer boundary");
        }

        public TimeSpan Interval
        {
            // Write-only; converts the TimeSpan to the milliseconds the timer expects, and Timer
            // throws ArgumentException for a zero or negative interval.
            set { m_Timer.Interval = value.TotalMilliseconds; }
        }

        public event ElapsedEventHandler Elapsed
        {
            // Handlers attach directly to the inner timer, so they run wherever it raises Elapsed,
            // which is a thread-pool thread unless the timer has a SynchronizingObject.
            add{m_Timer.Elapsed += value;}
            remove{m_Timer.Elapsed -= value;}
        }
        public void Start()
        {
            Log.DebugFormat("Starting timer");
            m_Timer.Start();
        }

        public void Dispose()
        {
            Log.DebugFormat("Disposing of timer");
            m_Timer.Dispose();
        }

        public void Stop()
        {
            Log.DebugFormat("Stopping timer");
            m_Timer.Stop();
        }
    }
}
