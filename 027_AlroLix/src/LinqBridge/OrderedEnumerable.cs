/*
 * Gives a stable multi-key ordering by sorting item positions rather than items. Each OrderBy or
 * ThenBy level stores a composer. Given the items and a tie-breaker, the composer computes its
 * keys once, wraps them in an index comparer, and hands that to the previous level, so earlier
 * keys are compared first.
 */
namespace LinqBridge
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Base class for the return type of an <see cref="OrderBy{T,K}"/>
    /// or a <see cref="ThenBy{T,K}"/>; can subsequently be used to
    /// perform ThenBys.
    /// </summary>

    sealed class OrderedEnumerable<T, K> : IOrderedEnumerable<T>
    {
        readonly IEnumerable<T> _source;
        readonly Func<T[], IComparer<int>, IComparer<int>> _comparerComposer;

        public OrderedEnumerable(IEnumerable<T> source, Func<T, K> keySelector, IComparer<K> comparer, bool descending)
            : this(source,
                   (_, next) => next,
                   keySelector, comparer, descending) { }

        OrderedEnumerable(IEnumerable<T> source, Func<T[], IComparer<int>, IComparer<int>> parent, Func<T, K> keySelector, IComparer<K> comparer, bool descending)
        {
            if (source == null)
                throw new ArgumentNullException("source");

            if (keySelector == null)
                throw new ArgumentNullException("keySelector");

            _source = source;
            comparer = comparer ?? Comparer<K>.Default;

            // With descending set, -1 flips the sign: keys 3 and 5 compare as +1, so 5 comes
            // first.
            var direction = descending ? -1 : +1;
            // Example: OrderBy(a).ThenBy(b) checks a, then b when a is equal, then original
            // position, which keeps equal items in source order.
            _comparerComposer = (items, next) =>
            {
                var keys = new K[items.Length];
                for (var i = 0; i < items.Length; i++)
                    keys[i] = keySelector(items[i]);

                return parent(items, new DelegatingComparer<int>((i, j) =>
                {
                    var order = direction * comparer.Compare(keys[i], keys[j]);
                    return order == 0 ? next.Compare(i, j) : order;
                }));
            };
        }

        public IOrderedEnumerable<T> CreateOrderedEnumerable<KK>(Func<T, KK> keySelector, IComparer<KK> comparer, bool descending)
        {
            return new OrderedEnumerable<T, KK>(_source,
                                                _comparerComposer,
                                                keySelector, comparer, descending);
        }

        public IEnumerator<T> GetEnumerator()
        {
            // Sorting is deferred to each enumeration, so the source is read again and the key
            // selectors run again every time.
            var items = _source.ToArray();
            var itemIndexes = new DelegatingComparer<int>((i, j) => i.CompareTo(j));
            var comparer = _comparerComposer(items, itemIndexes);

            var indexes = new int[items.Length];
            for (var i = 0; i < indexes.Length; i++)
                indexes[i] = i;

            // Sorts the position array and moves the items along with it. The comparer looks up
            // keys by original position, which stays valid because the keys were computed before
            // sorting.
            Array.Sort(indexes, items, comparer);
            return ((IEnumerable<T>) items).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
