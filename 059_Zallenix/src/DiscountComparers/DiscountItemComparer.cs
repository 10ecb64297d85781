/*
 * Decides when two discount order items are the same: they need the same reference, discount code
 * and type, and prices within 0.0001 of each other. Instance hands out one shared comparer.
 */
using System;
using System.Collections.Generic;
using Zallenix.Loyalty.JALLAREL.WebService;

namespace DiscountComparers
{
    internal class DiscountItemComparer : IEqualityComparer<DiscountOrderItem>
    {
        private static DiscountItemComparer instance;

        /// <summary>
        /// The comparer is created on the first call, and every later call returns that same
        /// object.
        /// </summary>
        public static DiscountItemComparer Instance()
        {
            if (instance == null)
            {
                instance = new DiscountItemComparer();
            }
            return instance;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool Equals(DiscountOrderItem x, DiscountOrderItem y)
        {
            if (x == y)
            {
                return true;
            }
            if (x == null || y == null)
            {
                return false;
            }
            // Prices that differ by less than 0.0001 match, so 2.5 and 2.50004 are equal but 2.5
            // and 2.5002 are not.
            return x.Reference == y.Reference && Math.Abs(x.Price - y.Price) < 0.0001 && x.DiscountCode == y.DiscountCode && x.Type == y.Type;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int GetHashCode(DiscountOrderItem item)
        {
            // Hashes Reference, or DiscountCode when Reference is null; items equal under Equals
            // share both fields, so they hash alike.
            return (item.Reference ?? item.DiscountCode).GetHashCode();
        }
    }
}
