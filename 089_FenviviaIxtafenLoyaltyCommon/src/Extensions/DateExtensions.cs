/*
 * Extension methods comparing DateTime values. The comparisons use ticks only, so the Kind (local,
 * UTC, unspecified) is ignored.
 */
using System;


namespace Fenvivia.Ixtafen.Loyalty.Common.Extensions
{
    public static class DateExtensions
    {
        /// <summary>
        /// Determines if the value is >= lowRange and <= highRange.
        /// </summary>
        /// <param name="value">DateTime</param>
        /// <param name="lowRange">DateTime</param>
        /// <param name="highRange">DateTime</param>
        /// <returns>bool</returns>
        public static bool Between(this DateTime value, DateTime lowRange, DateTime highRange)
        {
            // Inclusive at both ends. If lowRange is later than highRange, no value can pass and
            // the result is always false.
            return (value >= lowRange && value <= highRange);
        }

        public static DateTime Max(this DateTime value, DateTime compareTo)
            
        {
            // When both are equal, compareTo is returned; it has the same ticks but may carry a
            // different Kind.
            if (value > compareTo)
                
                return value;

            else
                return compareTo;
        }

        public static DateTime Min(this DateTime value, DateTime compareTo)

        {
            if (value < compareTo)

                return value;

            else
                return compareTo;
        }
    }
}
