/*
 * Provides deferred, stable multi-key sorting for OrderBy/ThenBy chains. Each level keeps a
 * composer that computes its keys for the materialized items and passes its tie-breaking index
 * comparer to the previous level's composer. Earlier keys are therefore compared first, and later
 * keys only break ties.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace LinqBridge
{
    internal sealed class OrderedEnumerable<T, K> : IOrderedEnumerable<T>
    {
        private readonly IEnumerable<T> _source;
        /// <summary>
        /// Given the items and the comparer to use on ties, returns the comparer for this level and
        /// all earlier ones.
        /// </summary>
        private readonly Func<T[], IComparer<int>, IComparer<int>> _comparerComposer;

        /// <summary>
        /// The identity parent marks this as the first level.
        /// </summary>
        public OrderedEnumerable(IEnumerable<T> source, Func<T, K> keySelector, IComparer<K> comparer, bool descending)
            : this(source, (_, next) => next, keySelector, comparer, descending)
        {
        }

        private OrderedEnumerable(IEnumerable<T> source, Func<T[], IComparer<int>, IComparer<int>> parent, Func<T, K> keySelector, IComparer<K> comparer, bool descending)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            if (keySelector == null)
            {
                throw new ArgumentNullException("keySelector");
            }

            _source = source;
            comparer = comparer ?? Comparer<K>.Default;
            // Descending negates each key comparison: keys 3 and 5 give -1, which becomes 1, so 5
            // sorts first.
            int direction = descending ? -1 : 1;

            _comparerComposer = (items, next) =>
            {
                K[] keys = new K[items.Length];
                for (int index = 0; index < items.Length; index++)
                {
                    keys[index] = keySelector(items[index]);
                }

                return parent(items, new DelegatingComparer<int>((i, j) =>
                {
                    int result = direction * comparer.Compare(keys[i], keys[j]);
                    if (result == 0)
                    {
                        return next.Compare(i, j);
                    }
                    return result;
                }));
            };
        }

        public IOrderedEnumerable<T> CreateOrderedEnumerable<KK>(Func<T, KK> keySelector, IComparer<KK> comparer, bool descending)
        {
            // The new level shares the source and chains onto this level's composer, leaving this
            // instance unchanged.
            return new OrderedEnumerable<T, KK>(_source, _comparerComposer, keySelector, comparer, descending);
        }

        public IEnumerator<T> GetEnumerator()
        {
            T[] array = _source.ToArray();
            // Comparing original positions last keeps items with equal keys in source order.
            IComparer<int> comparer = _comparerComposer(array, new DelegatingComparer<int>((i, j) => i.CompareTo(j)));

            int[] indices = new int[array.Length];
            for (int index = 0; index < indices.Length; index++)
            {
                indices[index] = index;
            }

            // Sorts the original indices with the composed comparer while moving the items in
            // step, so the array ends up in sorted order.
            Array.Sort(indices, array, comparer);
            return ((IEnumerable<T>)array).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
