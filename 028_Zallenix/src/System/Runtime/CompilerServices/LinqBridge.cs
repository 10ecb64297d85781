/*
 * Defines an ExtensionAttribute under the name the C# compiler looks up for extension methods, and
 * adds helpers for sorting and keyed equality. OrderedEnumerable sorts lazily by a chain of keys.
 * Each added key wraps the earlier comparer composer, so the first key decides and each later key
 * only breaks ties. The original position is the final tiebreak, which makes the sort stable.
 * Every enumeration copies the source and sorts it again. Key and KeyComparer wrap a value so that
 * a null value can be hashed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Method)]
    internal sealed class ExtensionAttribute : Attribute
    {
    }
}

namespace LinqBridge
{
    /// <summary>
    /// Adapts a Func to IComparer so OrderedEnumerable can build comparers over item indices from
    /// lambdas.
    /// </summary>
    internal sealed class DelegatingComparer<T> : IComparer<T>
    {
        private readonly Func<T, T, int> _comparer;

        public DelegatingComparer(Func<T, T, int> comparer)
        {
            if (comparer == null)
                throw new ArgumentNullException("comparer");
            _comparer = comparer;
        }

        public int Compare(T x, T y)
        {
            return _comparer(x, y);
        }
    }


    internal struct Key<T>
    {
        public Key(T value) : this()
        {
            Value = value;
        }

        public T Value { get; private set; }
    }


    /// <summary>
    /// A Key whose Value is null hashes to 0 without calling the inner comparer. Equality still
    /// goes through the inner comparer.
    /// </summary>
    internal sealed class KeyComparer<T> : IEqualityComparer<Key<T>>
    {
        private readonly IEqualityComparer<T> _innerComparer;

        public KeyComparer(IEqualityComparer<T> innerComparer)
        {
            _innerComparer = innerComparer ?? EqualityComparer<T>.Default;
        }

        public bool Equals(Key<T> x, Key<T> y)
        {
            return _innerComparer.Equals(x.Value, y.Value);
        }

        public int GetHashCode(Key<T> obj)
        {
            return obj.Value == null ? 0 : _innerComparer.GetHashCode(obj.Value);
        }
    }


    internal sealed class OrderedEnumerable<T, K> : IOrderedEnumerable<T>
    {
        private readonly IEnumerable<T> _source;
        /// <summary>
        /// Given the item array and the comparer for lower-priority keys, returns a comparer over
        /// original item indices that applies this level's key first.
        /// </summary>
        private readonly Func<T[], IComparer<int>, IComparer<int>> _comparerComposer;

        public OrderedEnumerable(IEnumerable<T> source, Func<T, K> keySelector, IComparer<K> comparer, bool descending)
            : this(source, (_, next) => next, keySelector, comparer, descending)
        {
        }

        private OrderedEnumerable(IEnumerable<T> source, Func<T[], IComparer<int>, IComparer<int>> parent,
            Func<T, K> keySelector, IComparer<K> comparer, bool descending)
        {
            if (source == null)
                throw new ArgumentNullException("source");
            if (keySelector == null)
                throw new ArgumentNullException("keySelector");

            _source = source;

            comparer = comparer ?? Comparer<K>.Default;
            int direction = descending ? -1 : 1;

            // Keys are computed once per level per enumeration. For OrderBy(a).ThenBy(b), the b
            // composer builds a b-comparer that falls back to next, then hands it to the a
            // composer. The a composer wraps it, so a decides first, then b, then index.
            _comparerComposer = (items, next) =>
            {
                K[] keys = new K[items.Length];
                for (int index = 0; index < items.Length; index++)
                    keys[index] = keySelector(items[index]);

                return parent(items, new DelegatingComparer<int>((i, j) =>
                {
                    // With direction -1 the sign flips for descending order, and ties (0) still
                    // fall through to the next comparer.
                    int result = direction * comparer.Compare(keys[i], keys[j]);
                    return result == 0 ? next.Compare(i, j) : result;
                }));
            };
        }

        public IOrderedEnumerable<T> CreateOrderedEnumerable<KK>(Func<T, KK> keySelector, IComparer<KK> comparer, bool descending)
        {
            // Passing this level's composer as the parent places the new key below every existing
            // key in priority.
            return new OrderedEnumerable<T, KK>(_source, _comparerComposer, keySelector, comparer, descending);
        }

        public IEnumerator<T> GetEnumerator()
        {
            T[] array = _source.ToArray();

            // The innermost comparer orders by original index, so items with equal keys keep their
            // source order.
            IComparer<int> comparer = _comparerComposer(array, new DelegatingComparer<int>((i, j) => i.CompareTo(j)));

            int[] keys = new int[array.Length];
            for (int index = 0; index < keys.Length; index++)
                keys[index] = index;

            // Sorts the index array and moves the items in step. The comparer reads its key arrays
            // by original index, so it stays valid while items move.
            Array.Sort(keys, array, comparer);

            return ((IEnumerable<T>) array).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
