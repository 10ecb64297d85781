/*
 * Adapts a comparison delegate to IComparer<T>. The constructor rejects null, so Compare always
 * has a delegate to call; OrderedEnumerable builds its index comparers with it.
 */
namespace LinqBridge
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// A comparer class for delegate compare methods
    /// </summary>

    sealed class DelegatingComparer<T> : IComparer<T>
    {
        readonly Func<T, T, int> _comparer;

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
}
