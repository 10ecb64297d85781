using System;
using System.Collections.Generic;

namespace Fenvivia.Ixtafen.Loyalty.Common.Extensions
{
    public static class IntegerExtensions
    {
        public static bool ToBool(this int source)
        {
            // Any non-zero value, including -1 from ToIntNeg, maps to true.
            return source == 0 ? false : true;
        }

        public static bool Between(this int value, int lowRange, int highRange)
        {
            // Both bounds are inclusive. If low is greater than high the result is always false.
            if (value >= lowRange && value <= highRange)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public static int XSum(this IEnumerable<int> source)
        {
            int retValue = 0;

            foreach (int item in source)
            {
                // Unchecked addition, so an overflow wraps around silently instead of throwing as
                // Enumerable.Sum does.
                retValue += item;
            }

            return retValue;
        }

        /// <summary>
        /// Identical to Sum except if value is null, 0 will be returned
        /// </summary>
        public static int? XSum(this IEnumerable<int?> source)
        {
            // The result is never null; null items and an empty source both count as 0.
            int retValue = 0;

            foreach (int? item in source)
            {
                retValue += item ?? 0;
            }

            return retValue;
        }

        /// <summary>
        /// Identical to Min except if no elements exist, 0 will be returned instead of an error.
        /// </summary>
        public static int XMin(this IEnumerable<int> source)
        {
            int retValue = Int32.MaxValue;
            int elementCount = 0;

            foreach (int item in source)
            {
                if (item < retValue)
                {
                    retValue = item;
                }

                elementCount++;
            }

            // An empty source returns 0, the same as a real minimum of 0, so the two cases can't
            // be told apart.
            return elementCount > 0 ? retValue : 0;
        }

        /// <summary>
        /// Identical to Max except if no elements exist, 0 will be returned instead of an error.
        /// </summary>
        public static int XMax(this IEnumerable<int> source)
        {
            int retValue = Int32.MinValue;
            int elementCount = 0;

            foreach (int item in source)
            {
                if (item > retValue)
                {
                    retValue = item;
                }

                elementCount++;
            }

            // An empty source returns 0, not Int32.MinValue.
            return elementCount > 0 ? retValue : 0;
        }
        
    }
}
