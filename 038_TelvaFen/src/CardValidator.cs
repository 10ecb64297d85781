/*
 * Decides whether a string looks like a SmartFuel card number. The string must be non-empty and at
 * least 16 characters long, and its first four characters must equal one of the numbers in
 * validPrefixes.
 */
using System;

using TelteBex;
using RalreTia;

namespace TelvaFen
{
    class CardValidator
    {
        private static int[] validPrefixes = new int[] { 3083, 6362 };

        public static bool IsValidSmartFuelCard(string cardNumber)
        {
            if (string.IsNullOrEmpty(cardNumber))
            {
                return false;
            }

            if (cardNumber.Length < 16)
            {
                return false;
            }

            string prefix = cardNumber.Substring(0, 4);

            foreach (int validPrefix in validPrefixes)
            {
                // Example: "3083123412341234" matches the first prefix. "6362" alone already fails
                // the length test.
                if (prefix.Equals(validPrefix.ToString()))
                {
                    return true;
                }
            }
            return false;
        }
    }
}
