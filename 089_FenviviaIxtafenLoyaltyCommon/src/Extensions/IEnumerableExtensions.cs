using System;
using System.Collections.Generic;
using System.Linq;

namespace Fenvivia.Ixtafen.Loyalty.Common.Extensions
{
    /// <summary>
    /// Static class added to the .net Linq IEnumerable extensions to extend using the IEnumerable interface.
    /// </summary>
    public static class IEnumerableExtensions
    {
        #region except use this on datatables

        /// <summary>
        /// Emits batches of a given IEnumerable based on a predefined batch size and yield returns.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <param name="batchSize"></param>
        /// <returns></returns>
        public static IEnumerable<IEnumerable<T>> InBatches<T>(this IEnumerable<T> source, int batchSize)
        {
            // Each pass rebuilds Skip chains on the original source, so it is enumerated again for
            // every batch; a batch size of 0 or less never shrinks the source and loops forever.
            while (source.Any())
            {
                // The batch is lazy and is evaluated against the source when the caller reads it.
                yield return source.Take(batchSize);
                source = source.Skip(batchSize);
            }
        }

        /// <summary>
        /// Emits parts of a given IEnumerable based on a predefined number of parts and yield returns.
        /// </summary>
        public static IEnumerable<IEnumerable<T>> Split<T>(this IEnumerable<T> source, int parts)
        {
            for (int i = 0; i < parts; i++)
            {
                // Copying i gives each lambda its own value, so later increments do not change the
                // part it selects.
                int part = i;
                // Items go round robin: with 7 items and 3 parts, part 0 gets indexes 0, 3, 6,
                // part 1 gets 1, 4 and part 2 gets 2, 5.
                yield return source.Where((x, index) => index % parts == part);
            }
        }

        /// <summary>
        /// Provides a .net Linq action based style forEach iterator. Calls an action delegate for each item.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <param name="action"></param>
        public static void xForEach<T>(this System.Collections.IEnumerable source, Action<T> action)
        {
            // Each item is cast to T, so an element of another type throws InvalidCastException.
            foreach (T item in source)
                action(item);
        }
        public static void xForEach<T>(this System.Collections.IEnumerable source, Action<T> action, Predicate<T> predicate)
        {
            foreach (T item in source)
                if (predicate(item))
                    action(item);
        }

        /// <summary>
        /// Enhances the native Linq ForEach methods by adding the functionality to pass in a value type by reference (ref)
        /// </summary>
        /// <typeparam name="T">The type of data to iterate over</typeparam>
        /// <param name="source">The original collection</param>
        /// <param name="update">The update callback/lamda/method</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="NotSupportedException"></exception>
        public static System.Collections.Generic.IEnumerable<T> Update<T>(this System.Collections.Generic.IEnumerable<T> source, System.Action<T> update)
        {
            if (source == null) throw new System.ArgumentNullException("source");
            if (update == null) throw new System.ArgumentNullException("update");
            // Rejected because update receives a copy of each value-type element, so changes made
            // by the callback would be lost.
            if (typeof(T).IsValueType) throw new System.NotSupportedException("value type elements are not supported by update.");

            foreach (T e in source)
                update(e);

            // Returns the same sequence so calls can be chained; a lazy source is enumerated again
            // by the caller.
            return source;
        }

        #endregion
    }
}
