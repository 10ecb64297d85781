/*
 * Compares line keys by their active value, the percent value when either key has a positive one
 * and the exact value otherwise, and its hash follows the same choice.
 */
using System.Collections.Generic;

namespace ItemIdentityComparers
{
    internal class ItemIdentityComparer : IEqualityComparer<LineKeys.LineKey>
    {
        private static ItemIdentityComparer instance;

        public static ItemIdentityComparer Instance()
        {
            if (instance == null)
            {
                instance = new ItemIdentityComparer();
            }
            return instance;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool Equals(LineKeys.LineKey x, LineKeys.LineKey y)
        {
            // Once either side has a positive percent, exact values are ignored: (3, 10) equals
            // (8, 10), but (3, 10) differs from (3, 0).
            if (x.PercentValue > 0 || y.PercentValue > 0)
            {
                return x.PercentValue == y.PercentValue;
            }
            return x.ExactValue == y.ExactValue;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public int GetHashCode(LineKeys.LineKey key)
        {
            // Equal keys with a positive percent always share that percent, so hashing it keeps
            // hashes consistent with Equals.
            if (key.PercentValue > 0)
            {
                return key.PercentValue.GetHashCode();
            }
            return key.ExactValue.GetHashCode();
        }
    }
}
