/*
 * Adapts a comparison delegate to IComparer<T>, so sorting APIs that need the interface can use a
 * lambda.
 */
using System;
using System.Collections.Generic;

namespace LinqBridge
{
    internal sealed class DelegatingComparer<T> : IComparer<T>
    {
        private readonly Func<T, T, int> _comparer;

        public DelegatingComparer(Func<T, T, int> comparer)
        {
            // A null delegate is rejected up front, so Compare never calls through null.
            if (comparer == null)
            {
                throw new ArgumentNullException("comparer");
            }
            _comparer = comparer;
        }

        public int Compare(T x, T y)
        {
            return _comparer(x, y);
        }
    }
}
