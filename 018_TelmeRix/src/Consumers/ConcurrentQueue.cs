using System;
using System.Collections.Generic;

namespace TelmeRix.Consumers
{
    /// <summary>
    /// A queue whose every call takes one lock, so the router's thread can enqueue while a consumer's
    /// worker dequeues; Execute runs several calls as one step under that lock.
    /// </summary>
    public class ConcurrentQueue<T>
    {
        private readonly Queue<T> _queue = new Queue<T>();
        private readonly object _lock = new object();

        public int Count
        {
            get { lock (_lock) return _queue.Count; }
        }

        public void Enqueue(T item)
        {
            lock (_lock) _queue.Enqueue(item);
        }

        public void Enqueue(IEnumerable<T> items)
        {
            lock (_lock)
            {
                foreach (var item in items)
                {
                    _queue.Enqueue(item);
                }
            }
        }

        public T Dequeue()
        {
            lock (_lock) return _queue.Dequeue();
        }

        public T[] ToArray()
        {
            lock (_lock) return _queue.ToArray();
        }

        public void Clear()
        {
            lock (_lock) _queue.Clear();
        }

        public void Execute(Action<ConcurrentQueue<T>> action)
        {
            lock (_lock) action(this);
        }
    }
}
