using System;

namespace Fenvivia.Ixtafen.Loyalty.Server
{
    internal static class Extensions
    {
        /// <summary>
        /// Writes a non-negative number in the given radix (2 to 36) with digits 0-9 then A-Z;
        /// for example 48 in radix 32 is "1G".
        /// </summary>
        public static string DecimalToArbitrarySystem(long decimalNumber, int radix)
        {
            const string digits = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            if (radix < 2 || radix > digits.Length)
                throw new ArgumentException("The radix must be >= 2 and <= " + digits.Length);
            if (decimalNumber == 0)
                return "0";

            var result = "";
            long current = Math.Abs(decimalNumber);
            while (current != 0)
            {
                result = digits[(int)(current % radix)] + result;
                current /= radix;
            }
            return decimalNumber < 0 ? "-" + result : result;
        }
    }
}
