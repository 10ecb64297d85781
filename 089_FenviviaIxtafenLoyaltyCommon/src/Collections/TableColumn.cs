/*
 * Defines a table column, a fixed name, position and attribute value set once in the constructor,
 * plus an abstract holder for a shared reader-writer lock.
 */
using System;

namespace Fenvivia.Ixtafen.Loyalty.Common.Collections
{
    /// <summary>
    /// Dispose is abstract, so each subclass decides what it does with the lock it holds.
    /// </summary>
    internal abstract class BaseLock : IDisposable
    {
        protected System.Threading.ReaderWriterLockSlim _Locks;

        public BaseLock(System.Threading.ReaderWriterLockSlim locks)
        {
            _Locks = locks;
        }

        public abstract void Dispose();
    }

    public class TableColumn<T>
    {
        public string Name { get; private set; }
        public int Index { get; private set; }
        public T Attributes { get; private set; }

        public TableColumn(string name, int index, T attributes)
        {
            Name = name; Index = index; Attributes = attributes;
        }
    }
}
