/*
 * Extracts and validates loyalty card numbers using settings that are read once, at construction.
 * Initialize loads the allowed prefixes and the magcard regex. ReformatMagCardNumber pulls the
 * number out of swiped account data, and ValidateCardNumber checks the length, the digits, the
 * prefix and a Luhn checksum.
 */
using System;
using TelteBex;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace AtgIxdavelRewardsLoyaltyClient.Controllers
{
    public class LoyaltyController
    {
        #region Fields

        private readonly ILogWriter m_LogWriter;
        private IEnumerable<string> m_CardNumberPrefixes;
        private string m_MagCardFilter;

        #endregion

        #region Constructors

        public LoyaltyController()
        {
            m_LogWriter = DeboutWriter.ProvideLogWriter("LoyaltyController", "WELVITRA.AtgIxdavelRewardsLoyaltyClient");
            m_LogWriter.WriteFunctionStart("Initilize");

            Initialize();

            m_LogWriter.WriteFunctionEnd("Initilize");
        }

        #endregion

        #region Methods

        private void Initialize()
        {
            var settings = AtgSettings.Instance.GetClientServiceProviderSetting("IxdavelRewards");
            string cardNumberPrefixes = settings.GetStringValue("CardNumberPrefixes");
            // Entries are split on commas and not trimmed, so a space after a comma becomes part
            // of the next prefix. An empty setting yields no prefixes, and every number then fails
            // validation.
            m_CardNumberPrefixes = cardNumberPrefixes.Split(new[] {','}, StringSplitOptions.RemoveEmptyEntries);
            m_MagCardFilter = settings.GetStringValue("MagCardFilter", @"\d{16}");
        }

        public bool ValidateCardNumber(string cardNumber)
        {
            m_LogWriter.WriteFunctionStart($"{nameof(ValidateCardNumber)} (cardNumber={cardNumber})");

            if (string.IsNullOrEmpty(cardNumber)) { return false; }
            if (cardNumber.Length != 16) { return false; }
            if (cardNumber.Any(c => !char.IsDigit(c))) { return false; }
            if (!m_CardNumberPrefixes.Any(cardNumber.StartsWith)) { return false; }

            // Luhn sum over the 16 digits: digits at even indexes, counting from the left, are
            // doubled, and a two-digit product is reduced to its digit sum. For example, 8 at
            // index 0 becomes 16 and then 7, while 8 at index 1 stays 8. With exactly 16 digits
            // this doubles every second digit from the right, as the Luhn rule requires.
            var sum = cardNumber
                .Select(c => (int)char.GetNumericValue(c))
                .Select((d, i) => (2 - i % 2) * d)
                .Select(d => d / 10 + d % 10)
                .Sum();

            bool result = sum % 10 == 0;

            return m_LogWriter.WriteFunctionReturning(nameof(ValidateCardNumber), result);
        }

        public string ReformatMagCardNumber(string cardNumber)
        {
            m_LogWriter.WriteFunctionStart($"{nameof(ReformatMagCardNumber)} (cardNumber={cardNumber})");

            // Returns the first match of the filter, which by default is 16 consecutive digits, or
            // an empty string when nothing matches.
            var match = Regex.Match(cardNumber, m_MagCardFilter);
            var result = match.Success ? match.Value : string.Empty;

            return m_LogWriter.WriteFunctionReturning(nameof(ReformatMagCardNumber), result);
        }

        #endregion
    }
}
