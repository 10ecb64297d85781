/*
 * Declares internal Action and Func delegates and the IGrouping, ILookup and IOrderedEnumerable
 * interfaces inside the System and System.Linq namespaces, with the same in/out variance as the
 * framework types. Code in this assembly can then compile against these type names.
 */
namespace System
{
    internal delegate void Action();
    internal delegate void Action<in T1, in T2>(T1 arg1, T2 arg2);
    internal delegate void Action<in T1, in T2, in T3>(T1 arg1, T2 arg2, T3 arg3);
    internal delegate void Action<in T1, in T2, in T3, in T4>(T1 arg1, T2 arg2, T3 arg3, T4 arg4);

    internal delegate TResult Func<out TResult>();
    internal delegate TResult Func<in T, out TResult>(T arg);
    internal delegate TResult Func<in T1, in T2, out TResult>(T1 arg1, T2 arg2);
    internal delegate TResult Func<in T1, in T2, in T3, out TResult>(T1 arg1, T2 arg2, T3 arg3);
    internal delegate TResult Func<in T1, in T2, in T3, in T4, out TResult>(T1 arg1, T2 arg2, T3 arg3, T4 arg4);
}

namespace System.Linq
{
    using System.Collections;
    using System.Collections.Generic;

    internal interface IGrouping<out TKey, TElement> : IEnumerable<TElement>
    {
        TKey Key { get; }
    }

    internal interface ILookup<TKey, TElement> : IEnumerable<IGrouping<TKey, TElement>>
    {
        bool Contains(TKey key);

        int Count { get; }

        IEnumerable<TElement> this[TKey key] { get; }
    }

    internal interface IOrderedEnumerable<TElement> : IEnumerable<TElement>
    {
        /// <summary>
        /// Lets an ordered sequence take a further key, as a secondary sort applied after the
        /// existing one.
        /// </summary>
        IOrderedEnumerable<TElement> CreateOrderedEnumerable<TKey>(Func<TElement, TKey> keySelector, IComparer<TKey> comparer, bool descending);
    }
}
