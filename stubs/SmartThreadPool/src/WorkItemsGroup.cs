// Stand-in for the SmartThreadPool library (Amib.Threading.WorkItemsGroupBase and
// Amib.Threading.Internal.WorkItemsGroup): the QueueWorkItem forms a pool and a group share, and a
// group that runs its items on the pool's threads with at most its concurrency of them at a time,
// in the order they were queued.
using System.Collections.Generic;
using Amib.Threading.Internal;

namespace Amib.Threading
{
    public abstract class WorkItemsGroupBase : IWorkItemsGroup
    {
        internal abstract SmartThreadPool Pool { get; }

        internal abstract void Enqueue(WorkItem item);

        public IWorkItemResult QueueWorkItem(Action action)
        {
            var item = new WorkItem<object>(Pool, () => { action(); return null; });
            Enqueue(item);
            return item;
        }

        public IWorkItemResult QueueWorkItem<T>(System.Action<T> action, T arg)
        {
            var item = new WorkItem<object>(Pool, () => { action(arg); return null; });
            Enqueue(item);
            return item;
        }

        public IWorkItemResult<TResult> QueueWorkItem<TResult>(Func<TResult> func)
        {
            var item = new WorkItem<TResult>(Pool, () => func());
            Enqueue(item);
            return item;
        }
    }
}

namespace Amib.Threading.Internal
{
    internal class WorkItemsGroup : WorkItemsGroupBase
    {
        private readonly object _lock = new object();
        private readonly SmartThreadPool _pool;
        private readonly int _concurrency;
        private readonly Queue<WorkItem> _waiting = new Queue<WorkItem>();
        private int _onPool;

        internal WorkItemsGroup(SmartThreadPool pool, int concurrency)
        {
            _pool = pool;
            _concurrency = concurrency;
        }

        internal override SmartThreadPool Pool
        {
            get { return _pool; }
        }

        internal override void Enqueue(WorkItem item)
        {
            _pool.Track(item);
            item.Group = this;
            lock (_lock)
            {
                if (_onPool >= _concurrency)
                {
                    _waiting.Enqueue(item);
                    return;
                }
                _onPool++;
            }
            _pool.Push(item);
        }

        /// <summary>A worker is done with one of this group's items: the next waiting one takes its place.</summary>
        internal void OnItemFinished()
        {
            WorkItem next;
            lock (_lock)
            {
                if (_waiting.Count == 0)
                {
                    _onPool--;
                    return;
                }
                next = _waiting.Dequeue();
            }
            _pool.Push(next);
        }
    }
}
