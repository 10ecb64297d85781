/*
 * Holds checks for a fixed delay before raising DisplayMobileOrder with each check id and its
 * display board. QueueCheck raises the event at once when the wait time is zero or negative.
 * Otherwise it records a due time in m_WaitingOrders and starts a one-second timer. On each tick
 * OnTimedEvent raises the event for every entry whose due time has passed and removes it. It stops
 * the timer once the dictionary is empty, so AddCheck has to start it again.
 */
using System;
using System.Runtime.CompilerServices;
using System.Timers;
using TelteBex;

namespace RendaTro
{
    class DelayedOrderSender
    {
        /// <summary>
        /// Due time and display board of one waiting check.
        /// </summary>
        struct DispInfo
        {
            public DateTime Time;
            public int DispBoard;
        }

        private readonly TimeSpan m_WaitTime;

        /// <summary>
        /// Keyed by check id. It is also the lock object shared by AddCheck and the timer handler,
        /// which System.Timers runs on a thread-pool thread.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<int, DispInfo> m_WaitingOrders;
        private readonly ILogWriter m_Logger;

        private readonly Timer m_Timer;
        private MobileOrderReceivedDelegate m_MobileOrderReceived;

        /// <summary>
        /// Each check waits waitTime; the timer looks for due checks once a second.
        /// </summary>
        public DelayedOrderSender(ILogWriter logger, TimeSpan waitTime)
        {
            m_Logger = logger;
            m_WaitTime = waitTime;
            m_WaitingOrders = new System.Collections.Generic.Dictionary<int, DispInfo>();
            m_Timer = new Timer(1000);
            m_Timer.Elapsed += OnTimedEvent;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void OnTimedEvent(object s, ElapsedEventArgs e)
        {
            // The due-check scan and the timer stop happen only when FeatureFlags.IsEnabled(0xE0)
            // returns true.
            if (FeatureFlags.FeatureFlags.IsEnabled(0xE0))
            {
                lock (m_WaitingOrders)
                {
                    if (m_WaitingOrders.Count > 0)
                    {
                        // Iterates over a copy, so entries can be removed from the dictionary
                        // inside the loop without invalidating the enumerator.
                        foreach (var entry in new System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<int, DispInfo>>(m_WaitingOrders))
                        {
                            // The comparison is strictly later than the due time, so a check
                            // queued at time T with a 4 s wait is sent on the first tick after T +
                            // 4 s.
                            if (DateTime.Now > entry.Value.Time)
                            {
                                m_MobileOrderReceived(entry.Key, entry.Value.DispBoard);
                                m_WaitingOrders.Remove(entry.Key);
                            }
                        }
                    }

                    if (m_WaitingOrders.Count == 0)
                    {
                        m_Timer.Stop();
                    }
                }
            }

            return;
        }

        /// <summary>
        /// A zero or negative wait turns the delay off.
        /// </summary>
        private bool  IsTimerEnabled
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return m_WaitTime.TotalSeconds > 0; }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void QueueCheck(int checkId, int displayBoard)
        {
            if (IsTimerEnabled == false)
            {
                // With the delay off, the event is raised synchronously on the caller's thread.
                m_MobileOrderReceived(checkId, displayBoard);
            }
            else
            {
                AddCheck(checkId, displayBoard);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void AddCheck(int checkId, int displayBoard)
        {
            m_Logger.WriteFunctionStart("QueueOrder", checkId);
            lock (m_WaitingOrders)
            {
                // Dictionary.Add throws ArgumentException if the same check id is already waiting.
                m_WaitingOrders.Add(checkId, new DispInfo
                                                 {
                                                     Time = DateTime.Now + this.m_WaitTime,
                                                     DispBoard = displayBoard
                                                 });
                // Starts the timer again if the last scan stopped it after emptying the
                // dictionary.
                m_Timer.Start();
            }
            m_Logger.WriteFunctionEnd("QueueOrder");
        }

        public event MobileOrderReceivedDelegate DisplayMobileOrder
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            add
            {
                // Subscribes without a lock. It combines the new handler with the current list and
                // retries if another thread replaced the field between the read and the
                // compare-exchange.
                MobileOrderReceivedDelegate previousHandler;
                MobileOrderReceivedDelegate currentHandler = m_MobileOrderReceived;
                do
                {
                    previousHandler = currentHandler;
                    MobileOrderReceivedDelegate newValue = (MobileOrderReceivedDelegate)System.Delegate.Combine(previousHandler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange<MobileOrderReceivedDelegate>(ref m_MobileOrderReceived, newValue, previousHandler);
                } while ((object)currentHandler != (object)previousHandler);
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            remove
            {
                // Same retry loop as add, removing the handler instead.
                MobileOrderReceivedDelegate previousHandler;
                MobileOrderReceivedDelegate currentHandler = m_MobileOrderReceived;
                do
                {
                    previousHandler = currentHandler;
                    MobileOrderReceivedDelegate newValue = (MobileOrderReceivedDelegate)System.Delegate.Remove(previousHandler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange<MobileOrderReceivedDelegate>(ref m_MobileOrderReceived, newValue, previousHandler);
                } while ((object)currentHandler != (object)previousHandler);
            }
        }
    }
}
