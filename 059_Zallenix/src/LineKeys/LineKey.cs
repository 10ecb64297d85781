/*
 * Pairs an exact value with a percent value, where a positive percent value takes priority over
 * the exact one in ActiveValue, KindChar, ToString and the identity comparer. Factory methods
 * build keys from an exact value, a prefix character, one value used for both fields, or an
 * existing key plus a promotion's id.
 */
using AtgConnect;
using DaltaDex;

using Zallenix.Loyalty.JALLAREL.WebService;

namespace LineKeys
{
    internal struct LineKey
    {
        public int ExactValue;

        public int PercentValue;

        public int ActiveValue()
        {
            if (PercentValue > 0)
            {
                return PercentValue;
            }
            return ExactValue;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public bool IsEmpty()
        {
            // A key is empty only when both fields are zero, so a negative exact value with zero
            // percent is not empty.
            return ExactValue == 0 && PercentValue == 0;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public LineKey(int exactValue, int percentValue)
        {
            ExactValue = exactValue;
            PercentValue = percentValue;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public override string ToString()
        {
            if (PercentValue > 0)
            {
                // The two forms use different prefixes, so a percent key and an exact key with the
                // same number print differently.
                return "c>" + PercentValue;
            }
            return "e^" + ExactValue;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public char KindChar()
        {
            if (PercentValue > 0)
            {
                return 'p';
            }
            return 'e';
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static LineKey FromOrderItem(OrderItem item)
        {
            return item.GetLinkedRecord();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static LineKey ForExact(int value)
        {
            return new LineKey(value, 0);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static LineKey Create(int exactValue, int percentValue)
        {
            return new LineKey(exactValue, percentValue);
        }

        /// <summary>
        /// Reads the kind letter that KindChar produces: 'p' stores the value as percent and its
        /// negation as exact, so ('p', 15) gives (-15, 15); 'e' gives (value, 0); any other
        /// character throws ArgumentException.
        /// </summary>
        public static LineKey FromPrefix(char typePrefix, int value)
        {
            if (typePrefix == 'p')
            {
                return new LineKey(-value, value);
            }
            if (typePrefix == 'e')
            {
                return new LineKey(value, 0);
            }
            throw new System.ArgumentException("typePrefix");
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static LineKey ForUniform(int value)
        {
            return new LineKey(value, value);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static LineKey WithPromotion(LineKey key, CheckPromotion promotion)
        {
            // Keeps the exact value and replaces the percent with the promotion id cast to int, or
            // with 0 when there is no promotion, which makes ActiveValue fall back to the exact
            // value.
            return new LineKey(key.ExactValue, (promotion != null) ? ((int)promotion.Id) : 0);
        }
    }
}
