/*
 * Declares, in the System and System.Linq namespaces, the Action and Func delegates and the
 * grouping, lookup and ordered-sequence interfaces that later framework versions ship, so code
 * using those names compiles without them. They have no access modifier, so they stay internal to
 * this assembly. The one-argument Action<T> is absent because .NET 2.0 already defines it.
 */
using System;
using System.Collections.Generic;

// ReSharper disable CheckNamespace
namespace System
{
    /// <summary>
    /// Emulation of Linq when using .Net 2.0
    /// </summary>
    delegate void Action();
    delegate void Action<in T1, in T2>(T1 arg1, T2 arg2);
    delegate void Action<in T1, in T2, in T3>(T1 arg1, T2 arg2, T3 arg3);
    delegate void Action<in T1, in T2, in T3, in T4>(T1 arg1, T2 arg2, T3 arg3, T4 arg4);

    delegate TResult Func<out TResult>();
    delegate TResult Func<in T, out TResult>(T arg);
    delegate TResult Func<in T1, in T2, out TResult>(T1 arg1, T2 arg2);
    delegate TResult Func<in T1, in T2, in T3, out TResult>(T1 arg1, T2 arg2, T3 arg3);
    delegate TResult Func<in T1, in T2, in T3, in T4, out TResult>(T1 arg1, T2 arg2, T3 arg3, T4 arg4);
}

namespace System.Linq
{
    using Collections.Generic;

    // ReSharper disable TypeParameterCanBeVariant
    interface IGrouping<out TKey, TElement>
        : IEnumerable<TElement>
    {
        TKey Key { get; }
    }

    interface ILookup<TKey, TElement>
        : IEnumerable<IGrouping<TKey, TElement>>
    {
        bool Contains(TKey key);
        int Count { get; }
        IEnumerable<TElement> this[TKey key] { get; }
    }

    interface IOrderedEnumerable<TElement>
        : IEnumerable<TElement>
    {
        /// <summary>
        /// Adds a further sort key to an already sorted sequence, and descending reverses that
        /// key's order.
        /// </summary>
        IOrderedEnumerable<TElement> CreateOrderedEnumerable<TKey>(Func<TElement, TKey> keySelector, IComparer<TKey> comparer, bool descending);
    }
    // ReSharper restore TypeParameterCanBeVariant
}
