/*
 * Hides one character of a button's text at index 4 of a ten-character string of random
 * characters, and reads it back from there.
 */
using System;
using System.Globalization;
using System.Text;

namespace Aloha.Automation.Integration
{
    public static class TouchObfuscator
    {
        private static readonly Random Random = new Random();
        public const int TargetIndex = 4;
        public const int RandomStringLength = 10;

        /// <summary>
        /// Only the first character of buttonText is kept, so "12" comes back as "1"; an empty
        /// string makes the index lookup throw.
        /// </summary>
        public static string Randomize(string buttonText)
        {
            // Start with a random string
            StringBuilder sb = new StringBuilder( RandomStringLength );
            for( int i = 0; i < RandomStringLength; i++ )
            {
                const int AsciiStart0 = 48;
                const int AsciiEnd1 = 80;
                // Random.Next excludes its upper bound, so each filler character has a code from
                // 48 to 79.
                sb.Append(Convert.ToChar(Random.Next(AsciiStart0, AsciiEnd1)));
            }

            // Insert the real value at the target index
            sb[TargetIndex] = buttonText.ToCharArray()[0];
            return sb.ToString();
        }

        public static string UnRandomize(string randomizedString)
        {
            Ensure.That(randomizedString.Length == RandomStringLength, 
                                     string.Format("Expecting randomized string '{0}' to be at least {1} characters long", randomizedString, TargetIndex));
            // Only strings of exactly ten characters pass the check; the character at index 4 is
            // returned as a one-character string.
            return randomizedString[TargetIndex].ToString(CultureInfo.InvariantCulture);
        }
    }
}
