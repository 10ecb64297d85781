/*
 * Null-tolerant search helpers for arrays, lists and general sequences. A null source gives true
 * from IsNullOrEmpty, -1 from FindIndex and default(T) from Find instead of throwing. The
 * IEnumerable overloads send arrays to the array overloads and use a List<T> as it is. Any other
 * sequence, including a non-List IList<T>, is first copied into a new List<T> with ToList, which
 * costs a full pass plus a copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RendaTro
{
    public static class Extensions
    {
        /// <summary>
        /// Only the first step of the enumerator is taken, so a lazy sequence is not fully
        /// enumerated. This overload serves collections that do not implement IEnumerable&lt;T&gt;.
        /// </summary>
        public static bool IsNullOrEmpty(this System.Collections.IEnumerable enumerable)
        {
            bool result = true;

            if (enumerable != null)
                result = !enumerable.GetEnumerator().MoveNext();

            return result;
        }

        public static bool IsNullOrEmpty<T>(this IEnumerable<T> enumerable)
        {
            bool result = true;

            if (enumerable != null)
                result = !enumerable.Any();

            return result;
        }

        public static int FindIndex<T>(this T[] array, Predicate<T> finder)
        {
            int result = -1;
            if (array != null)
                result = System.Array.FindIndex(array, finder);

            return result;
        }
        /// <summary>
        /// A startIndex outside the array makes Array.FindIndex throw ArgumentOutOfRangeException;
        /// it does not return -1.
        /// </summary>
        public static int FindIndex<T>(this T[] array, int startIndex, Predicate<T> finder)
        {
            int result = -1;
            if (array != null)
                result = System.Array.FindIndex(array, startIndex, finder);

            return result;
        }

        public static int FindIndex<T>(this IList<T> ilist, Predicate<T> finder)
        {
            int result = -1;
            if (ilist != null)
            {
                // An array passed as IList<T> is not a List<T>, so it takes the ToList copy
                // branch. The index found is still valid for the original, because ToList keeps
                // the element order.
                if (ilist is List<T>)
                    result = (ilist as List<T>).FindIndex(finder);
                else
                    result = ilist.ToList().FindIndex(finder);
            }

            return result;
        }
        /// <summary>
        /// The result is an index into the whole list, not an offset from startIndex. For [5, 7, 5]
        /// with startIndex 1 and x == 5, index 0 is skipped and 2 is returned.
        /// </summary>
        public static int FindIndex<T>(this IList<T> ilist, int startIndex, Predicate<T> finder)
        {
            int result = -1;
            if (ilist != null)
            {
                if (ilist is List<T>)
                    result = (ilist as List<T>).FindIndex(startIndex, finder);
                else
                    result = ilist.ToList().FindIndex(startIndex, finder);
            }

            return result;
        }

        public static int FindIndex<T>(this IEnumerable<T> enumerable, Predicate<T> finder)
        {
            int result = -1;
            if (enumerable != null)
            {
                // Arrays are tested first so they skip the copy. The cast array binds to the T[]
                // overload above, not back to this method.
                if (enumerable is T[])
                {
                    result = (enumerable as T[]).FindIndex(finder);
                }
                else
                {
                    // Reassigning the parameter lets the single cast below serve both a List<T>
                    // passed in and the fresh copy.
                    if (!(enumerable is List<T>))
                        enumerable = enumerable.ToList();

                    result = (enumerable as List<T>).FindIndex(finder);
                }
            }

            return result;
        }
        public static int FindIndex<T>(this IEnumerable<T> enumerable, int startIndex, Predicate<T> finder)
        {
            int result = -1;
            if (enumerable != null)
            {
                if (enumerable is T[])
                {
                    result = (enumerable as T[]).FindIndex(startIndex, finder);
                }
                else
                {
                    if (!(enumerable is List<T>))
                        enumerable = enumerable.ToList();

                    result = (enumerable as List<T>).FindIndex(startIndex, finder);
                }
            }

            return result;
        }

        /// <summary>
        /// No match and a null array both give default(T). A match on an element equal to
        /// default(T), such as 0 or null, therefore looks the same as no match.
        /// </summary>
        public static T Find<T>(this T[] array, Predicate<T> finder)
        {
            T result = default(T);
            if (array != null)
                result = Array.Find(array, finder);

            return result;
        }

        public static T Find<T>(this IList<T> ilist, Predicate<T> finder)
        {
            T result = default(T);
            if (ilist != null)
            {
                if (ilist is List<T>)
                    result = (ilist as List<T>).Find(finder);
                else
                    result = ilist.ToList().Find(finder);
            }

            return result;
        }

        public static T Find<T>(this IEnumerable<T> enumerable, Predicate<T> finder)
        {
            T result = default(T);
            if (enumerable != null)
            {
                if (enumerable is T[])
                {
                    result = (enumerable as T[]).Find(finder);
                }
                else
                {
                    if (!(enumerable is List<T>))
                        enumerable = enumerable.ToList();

                    result = (enumerable as List<T>).Find(finder);
                }
            }

            return result;
        }
    }
}
