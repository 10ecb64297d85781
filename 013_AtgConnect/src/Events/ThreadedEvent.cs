namespace AtgConnect.Events
{
    /// <summary>
    /// An event delivery to one subscriber that runs on a pool thread: SmartThreadPoolCallback for a
    /// SmartThreadPool work item, ThreadPoolCallback for ThreadPool.QueueUserWorkItem.
    /// </summary>
    internal abstract class ThreadedEvent
    {
        public abstract object SmartThreadPoolCallback(object threadContext);

        public abstract void ThreadPoolCallback(object threadContext);
    }
}
