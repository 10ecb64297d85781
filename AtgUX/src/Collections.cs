using System;
using System.Collections.ObjectModel;
using System.Windows.Threading;

namespace AtgUX
{
    /// <summary>An observable collection the view binds to.</summary>
    public class ObservableCollectionEx<T> : ObservableCollection<T>
    {
    }

    /// <summary>
    /// An observable collection that worker threads may change: each change runs on the thread
    /// (dispatcher) that created the collection, where the bound view reads it.
    /// </summary>
    public class SafeObservable<T> : ObservableCollection<T>
    {
        private readonly Dispatcher _dispatcher = Dispatcher.CurrentDispatcher;

        protected override void InsertItem(int index, T item)
        {
            OnOwnerThread(() => base.InsertItem(index, item));
        }

        protected override void SetItem(int index, T item)
        {
            OnOwnerThread(() => base.SetItem(index, item));
        }

        protected override void RemoveItem(int index)
        {
            OnOwnerThread(() => base.RemoveItem(index));
        }

        protected override void MoveItem(int oldIndex, int newIndex)
        {
            OnOwnerThread(() => base.MoveItem(oldIndex, newIndex));
        }

        protected override void ClearItems()
        {
            OnOwnerThread(() => base.ClearItems());
        }

        private void OnOwnerThread(Action change)
        {
            if (_dispatcher.CheckAccess())
            {
                change();
            }
            else
            {
                _dispatcher.Invoke(change);
            }
        }
    }
}
