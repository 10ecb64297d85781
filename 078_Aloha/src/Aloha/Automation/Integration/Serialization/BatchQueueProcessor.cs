/*
 * Collects items from any thread and hands them, as one array snapshot, to a caller-supplied
 * action, either on each timer tick or when ProcessAllBeforeProceeding is called directly.
 * ProcessLater appends under m_QueueLock. The flush holds that lock only long enough to copy and
 * clear the list, so the action runs outside it while new items keep arriving. The timer is
 * stopped during a flush and restarted afterwards. The first time the action returns false or
 * throws, m_IsProcessingItems turns false for good: later items are refused, pending batches are
 * dropped, and the timer is left stopped.
 */
using System;
using System.Collections.Generic;
using System.Timers;
using Aloha.Automation.Integration.Reflection;
using log4net;

namespace Aloha.Automation.Integration.Serialization
{
    public class BatchQueueProcessor<T>
    {
        private static readonly ILog Log = LoggerRetriever.GetLogger(typeof(BatchQueueProcessor<>));
        
        private readonly string m_Description;
        /// <summary>
        /// The constructor always replaces this 100 ms initial value with its interval argument.
        /// </summary>
        private readonly TimeSpan m_ProcessingInterval = TimeSpan.FromMilliseconds(100);

        /// <summary>
        /// Receives each drained batch; returning false has the same effect as throwing and ends
        /// all further processing.
        /// </summary>
        private readonly Function<T[], bool> m_ProcessAction;

        private readonly List<T> m_BatchObjects = new List<T>();
        private readonly object m_QueueLock = new object();
        private readonly ITimer m_Timer;
        /// <summary>
        /// Starts true and only ever moves to false, in ProcessBatchValues; nothing here sets it
        /// back to true.
        /// </summary>
        private bool m_IsProcessingItems = true;

        /// <summary>
        /// The timer is configured and started here, so ticks can begin before the caller has
        /// queued anything.
        /// </summary>
        public BatchQueueProcessor(string description, Function<T[], bool> processAction, ITimer timer, TimeSpan interval)
        {
            m_Description = description;
            m_ProcessAction = processAction;
            m_ProcessingInterval = interval;
            m_Timer = timer;

            timer.Interval = m_ProcessingInterval;
            timer.Elapsed += Timer_OnElapsed;
            timer.Start();
        }

        public TimeSpan ProcessingInterval
        {
            get { return m_ProcessingInterval; }
        }

        private void Timer_OnElapsed(object sender, ElapsedEventArgs e)
        {
            ProcessAllBeforeProceeding();
        }

        public void ProcessLater(T value)
        {
            // Checked outside the lock; once processing has stopped, values are dropped with a
            // warning rather than queued.
            if (!m_IsProcessingItems)
            {
                Log.WarnFormat("Since items are not processed anymore, they will not be queued");
                return;
            }

            Log.Debug("Adding activity log, locking queue lock");
            lock (m_QueueLock)
            {
                Log.DebugFormat("Adding {0} to batch process. It will {1} later.", value, m_Description);
                m_BatchObjects.Add(value);
            }
            Log.Debug("Add lock released");
        }

        public void ProcessAllBeforeProceeding()
        {
            try
            {
                Log.Debug("Flushing activity log, locking queue lock");

                T[] batchToProcess;

                lock (m_QueueLock)
                {
                    // An empty queue returns early without touching the timer, so it keeps running
                    // for the next tick.
                    if (m_BatchObjects.Count == 0)
                    {
                        Log.Debug("Since no batch objects exist in the queue, nothing will be processed");
                        return;
                    }

                    // Stopping before processing keeps the next tick from starting a second flush
                    // while this batch is still being handled.
                    m_Timer.Stop();

                    // Copying and clearing under the same lock means an item added concurrently
                    // lands either in this batch or in the next, never in both.
                    batchToProcess = m_BatchObjects.ToArray();
                    m_BatchObjects.Clear();
                }

                Log.Debug("Flush lock released");
                Log.DebugFormat("Adding {0} entries to the log.", batchToProcess.Length);

                // ProcessBatchValues may clear the flag, so it is read again below to decide
                // whether to restart the timer.
                if (m_IsProcessingItems)
                {
                    ProcessBatchValues(batchToProcess);
                }
                else
                {
                    Log.DebugFormat(
						"Since an error previously occurred in adding entries to a file, {0} objects will not be added",
						batchToProcess.Length
					);
                }

                // Reached after the action ran; if it failed, the timer stays stopped and no
                // further ticks occur.
                if (m_IsProcessingItems)
                {
                    Log.Debug("Starting processor");
                    m_Timer.Start();
                }
                else
                {
                    Log.Info("Not continuing queue processor because something failed");
                }

            }
            catch(Exception e)
            {
                Log.Error("Exception during processing of BatchQueue", e);
                throw;
            }
        }

        /// <summary>
        /// Any exception from the action is caught and logged here, so it becomes the stop flag
        /// rather than propagating out of the flush.
        /// </summary>
        private void ProcessBatchValues(T[] batchToProcess)
        {
            bool processed;
            try
            {
                Log.DebugFormat("{0} with {1} batch objects", m_Description, batchToProcess.Length);

                processed = m_ProcessAction(batchToProcess);

                if (!processed)
                {
                    Log.Warn("Result of processAction is false!");
                }

            }
            catch (Exception e)
            {
                processed = false;
                Log.Error(string.Format("Could not {0} because an error occurred. Will no longer {0}.", m_Description), e);
            }

            if(!processed)
            {
                m_IsProcessingItems = false;
            }
        }

        public int NumberOfElemntsToProcess
        {
            get { return m_BatchObjects.Count; }
        }

        public override string ToString()
        {
            return string.Format("Queue processor with {0} elements", m_BatchObjects.Count);
        }

        public bool IsProcessingItems
        {
            get { return m_IsProcessingItems; }
        }
    }
}
