namespace DrariRio
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using TelteBex;

    /// <summary>
    /// Threaded queue for doing loylaty work outside of the main thread
    /// with this queue we can ensure that all of our loyalty actions always happen
    /// in the same order
    /// </summary>
    public class LoyaltyActionQueue
    {
        /// <summary>
        /// writer to log errors to
        /// </summary>
        private ILogWriter logger;

        /// <summary>
        /// the background thread to queue everything up on
        /// </summary>
        private Thread ActionThread;

        /// <summary>
        /// the queue of actions
        /// </summary>
        private Queue<Action> ActionQueue;

        /// <summary>
        /// true tells our background thread to shut down
        /// </summary>
        private bool ActionThreadShutdownRequested;

        /// <summary>
        /// Initializes a new instance of the LoyaltyActionQueue class.
        /// </summary>
        /// <param name="l">
        /// writer to log errors to
        /// </param>
        public LoyaltyActionQueue(ILogWriter l)
        {
            this.ActionQueue = new Queue<Action>();
            this.logger = l;
        }

        /// <summary>
        /// Starts our background thread to start processing actions
        /// </summary>
        public void InitializeActionThread()
        {
            // The flag is cleared before the thread starts so a queue that was shut down can be
            // started again.
            this.ActionThreadShutdownRequested = false;

            // As a background thread it does not keep the process alive on exit.
            this.ActionThread = new Thread(this.ProcessQueue)
            {
                IsBackground = true,
            };

            this.ActionThread.Start();
        }

        /// <summary>
        /// shuts down the action thread
        /// </summary>
        public void ShutdownActionThread()
        {
            // Shutdown is only a request: the worker notices it after finishing the current batch
            // and its sleep, so it can take up to about half a second, and actions still queued
            // are not run.
            this.ActionThreadShutdownRequested = true;
        }

        /// <summary>
        /// adds an action to the queue to run on the background thread
        /// </summary>
        /// <param name="a">
        /// the action to run on the background thread
        /// </param>
        public void QueueAction(Action a)
        {
            // Enqueue and Dequeue share this lock because Queue<T> is not thread safe.
            lock (this.ActionQueue)
            {
                this.ActionQueue.Enqueue(a);
            }
        }

        /// <summary>
        /// infinitely runs in the background thread.  The queue might be empty and will
        /// just be idle in the background till there are more actions to do
        /// </summary>
        private void ProcessQueue()
        {
            try
            {
                this.logger.WriteFunctionStart("LoyaltyActionQueue.ProcessQueue");

                while (!this.ActionThreadShutdownRequested)
                {
                    // Count is read outside the lock; only this thread dequeues, so the queue
                    // cannot empty between the check and the Dequeue.
                    while (this.ActionQueue.Count > 0)
                    {
                        this.logger.Write("LoyaltyActionQueue processing action");

                        // Each action gets its own try so one failing action is logged and the
                        // rest still run in order.
                        try
                        {
                            Action a = null;
                            lock (this.ActionQueue)
                            {
                                a = this.ActionQueue.Dequeue();
                            }

                            // The action runs outside the lock, so callers can keep queuing while
                            // it executes.
                            a();
                        }
                        catch (Exception e)
                        {
                            this.logger.Write("LoyaltyActionQueue exception while processing action");
                            this.logger.WriteException("LoyaltyActionQueue.ProcessQueue", e);
                        }
                    }

                    // Polling every 500 ms means a new action waits up to half a second before it
                    // starts.
                    Thread.Sleep(500);
                }
            }
            catch (Exception e)
            {
                this.logger.WriteException("LoyaltyActionQueue.ProcessQueue", e);
            }
            finally
            {
                this.logger.WriteFunctionEnd("LoyaltyActionQueue.ProcessQueue");
            }
        }
    }
}
