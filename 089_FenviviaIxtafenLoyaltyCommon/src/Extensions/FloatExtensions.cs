using System.Collections.Generic;

namespace Fenvivia.Ixtafen.Loyalty.Common.Extensions
{
    /// <summary>
    /// Class adds extension methods/overloads that can be used on floats, Floats and IEnemerable of floats.
    /// </summary>
    public static class FloatExtensions
    {
        /// <summary>
        /// Determines if a float is between a low and high range (inclusive)
        /// </summary>
        /// <param name="value"></param>
        /// <param name="lowRange"></param>
        /// <param name="highRange"></param>
        /// <returns></returns>
        public static bool Between(this float value, float lowRange, float highRange)
        {
            // Inclusive at both ends. If lowRange is greater than highRange, the result is always
            // false, and a NaN value never matches.
            return value >= lowRange && value <= highRange;
        }

        // Summing floats
        /// <summary>
        /// Summarizes/Sums an collection of floats.
        /// </summary>
        /// <param name="source"></param>
        /// <returns>The sum of all floats</returns>
        public static float XSum(this IEnumerable<float> source)
        {
            float sum = 0;
            foreach (float item in source)
            {
                sum += item;
            }
            return sum;
        }

        /// <summary>
        /// Summarizes/Sums a collection of nullable floats.
        /// </summary>
        /// <param name="source"></param>
        /// <returns>The sum of all floats</returns>
        public static float? XSum(this IEnumerable<float?> source)
        {
            float sum = 0;
            foreach (float? item in source)
                sum += item.HasValue ? (float)item : 0;
            return sum;
        }

        // Min/Max
        /// <summary>
        /// Gets the lowest float in a collection of floats.
        /// </summary>
        /// <param name="source"></param>
        /// <returns>The lowest float in a collection</returns>
        public static float XMin(this IEnumerable<float> source)
        {
            float min = float.MaxValue;
            float count = 0;

            foreach (float item in source)
            {
                if (item < min) { min = item; }
                count++;
            }

            // An empty sequence returns 0 rather than float.MaxValue, so the caller cannot tell it
            // apart from a real minimum of 0.
            if (count > 0) { return min; }
            return 0;
        }

        /// <summary>
        /// Gets the highest float in a collection of floats.
        /// </summary>
        /// <param name="source"></param>
        /// <returns>The highest float in a collection</returns>
        public static float XMax(this IEnumerable<float> source)
        {
            float max = float.MinValue;
            float count = 0;

            foreach (float item in source)
            {
                if (item > max) { max = item; }
                count++;
            }

            // An empty sequence returns 0 rather than float.MinValue.
            if (count > 0) { return max; }
            return 0;
        }
    }
}
