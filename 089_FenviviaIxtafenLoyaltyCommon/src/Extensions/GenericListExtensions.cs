using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;

namespace Fenvivia.Ixtafen.Loyalty.Common.Extensions
{
    /// <summary>
    /// Extension methods for dealing with generic List
    /// </summary>
    public static class GenericListExtensions
    {
        /// <summary>
        /// Determine if a list is not empty (or null)
        /// </summary>
        [DebuggerStepThrough]
        public static bool IsNotEmptyList<T>(this T source)
        where T : IList
        {
            return !IsEmptyList(source);
        }

        /// <summary>
        /// Determine if a list is empty or null
        /// </summary>
        [DebuggerStepThrough]
        public static bool IsEmptyList<T>(this T source)
            where T : IList
        {
            // A null list counts as empty. Because this is an extension method, it can be called
            // on a null reference.
            if (source == null)
                return true;
            if (source.Count == 0)
                return true;
            return false;

        }

        public static bool DoesNotContain<T>(this List<T> source, T item)
        {
            return !source.Contains(item);
        }

        /// <summary>
        /// Remove a series of items from a List in one statement
        /// </summary>
        /// <param name="source">The current List<></param>
        /// <param name="args">A parameter array of items of type T to remove</param>
        public static void Remove<T>(this List<T> source, params T[] args)
        {
            foreach (var a in args)
            {
                // Removes only the first occurrence of each argument, and items that are not
                // present are ignored.
                source.Remove(a);
            }
        }

        /// <summary>
        /// Determine if a List contains any of a series of items
        /// </summary>
        /// <param name="source">The current List<></param>
        /// <param name="args">A parameter array of items of type T to look for</param>
        public static bool Contains<T>(this List<T> source, params T[] args)
        {
            bool doesContain = false;
            // True if any argument is present. Every argument is checked, with no early exit. An
            // empty argument list returns false.
            args.xForEach<T>(x => doesContain = source.Contains(x) || doesContain);
            return doesContain;
        }

        /// <summary>
        /// Convert a list of some type into a comma-seperated list.  Note: this uses the Converters.AnyToString converter
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="source"></param>
        /// <returns></returns>
        public static string ToCSV<T>(this List<T> source)
        {
            // Each item is first turned into a string with Converters.AnyToString, and the
            // resulting list of strings is then joined.
            return source.ConvertAll<string>(Converters.AnyToString<T>).ToCSV();
        }


        public static void AddUnique<T>(this List<T> source, T item)
        {
            if (!source.Contains(item))
                source.Add(item);
        }

        public static void AddRangeUnique<T>(this List<T> source, IEnumerable<T> collection)
        {
            // Each Contains call is a linear scan, so adding n items to a list of m items costs
            // about n×m. Duplicates within the collection are also added only once.
            foreach (T item in collection)
            {
                if (!source.Contains(item))
                    source.Add(item);
            }
        }


    }
}
