/*
 * Supplies the extension-method attribute and an ordering implementation for LINQ to Objects.
 * OrderedEnumerable composes one comparer on item indexes across all its sort keys and sorts only
 * when enumerated. KeyComparer and Key wrap join keys so that null keys can be hashed.
 */
namespace System.Runtime.CompilerServices
{
    using System;

    /// <summary>
    /// The C# compiler looks up this attribute by its full name when emitting extension methods, so
    /// declaring it here lets them compile where the framework library lacks it.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Method)]
    sealed class ExtensionAttribute : Attribute { }
}

namespace LinqBridge
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Not a general IComparer.
    /// </summary>
 
    sealed class DelegatingComparer<T> : IComparer<T>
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

    /// <summary>
    /// Provides an object wrapper for a key with support for deferred
    /// reference equality checks. (Used by joins.)
    /// </summary>
 
    struct Key<T>
    {
        public Key(T value) : this() { Value = value; }
        public T Value { get; private set; }
    }

    /// <summary>
    /// Default equality comparer for key of a join.
    /// </summary>

    sealed class KeyComparer<T> : IEqualityComparer<Key<T>>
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
            // Null values hash to 0 without calling the inner comparer, so a custom comparer never
            // sees null here.
            return obj.Value == null ? 0 : _innerComparer.GetHashCode(obj.Value);
        }
    }

    /// <summary>
    /// Implements an IOrderedEnumerable for LINQ to Objects.
    /// </summary>
 
    sealed class OrderedEnumerable<T, K> : IOrderedEnumerable<T>
    {
        private readonly IEnumerable<T> _source;
        /// <summary>
        /// Takes the items and a tie-breaking comparer, and returns the comparer on item indexes
        /// for this level and every earlier level.
        /// </summary>
        private readonly Func<T[], IComparer<int>, IComparer<int>> _comparerComposer;

        public OrderedEnumerable(IEnumerable<T> source,
            Func<T, K> keySelector, IComparer<K> comparer, bool descending) : this(source,
            (items, next) => next, keySelector, comparer, descending)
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
            var direction = descending ? -1 : +1;

            // Each level computes its keys once per sort and wraps the incoming tie-breaker. It
            // then hands its comparer to the parent as the parent's tie-breaker, so the first key
            // is compared first. For OrderBy(A).ThenBy(B), B's comparer, which falls back to index
            // order, becomes the fallback of A's comparer.
            _comparerComposer = (items, next) =>
            {
                var keys = new K[items.Length];
                for (var i = 0; i < items.Length; i++)
                    keys[i] = keySelector(items[i]);
                return parent(items, new DelegatingComparer<int>((i, j) =>
                {
                    // A direction of -1 flips the sign for descending order, and a zero result
                    // falls through to the next level.
                    var result = direction * comparer.Compare(keys[i], keys[j]);
                    return result == 0 ? next.Compare(i, j) : result;
                }));
            };
        }

        public IOrderedEnumerable<T> CreateOrderedEnumerable<KK>(Func<T, KK> keySelector, IComparer<KK> comparer, bool descending)
        {
            return new OrderedEnumerable<T, KK>(_source, _comparerComposer, keySelector, comparer, descending);
        }

        public IEnumerator<T> GetEnumerator()
        {
            // Sorting happens anew on each enumeration, on a fresh copy of the source.
            var array = _source.ToArray();
            // The final fallback compares original positions, so equal elements keep their source
            // order and the sort is stable.
            var comparer = _comparerComposer(array, new DelegatingComparer<int>((i, j) => i.CompareTo(j)));
            var indexes = new int[array.Length];
            for (var i = 0; i < indexes.Length; i++)
                indexes[i] = i;
            // Sorts the index array and moves the items along with it. The comparer therefore
            // indexes the key arrays by original position, while the item array ends up in sorted
            // order.
            Array.Sort(indexes, array, comparer);
            return ((IEnumerable<T>) array).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
