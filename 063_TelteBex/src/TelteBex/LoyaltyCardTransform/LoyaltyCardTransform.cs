using System.Linq;

namespace TelteBex.LoyaltyCardTransform
{
    /// <summary>
    /// Checks a loyalty card number against the configured length (efreq.ini LoyaltyCardLength,
    /// 14 digits when absent) and turns an entry that fails it into a card number where it can.
    /// </summary>
    public class LoyaltyCardTransform
    {
        private readonly int cardLength;

        public LoyaltyCardTransform(AtgSetting efreqSettings)
        {
            cardLength = efreqSettings == null ? 14 : efreqSettings.GetIntValue("LoyaltyCardLength", 14);
        }

        public bool CheckLoyaltyCardLength(string cardNumber)
        {
            return !string.IsNullOrEmpty(cardNumber) && cardNumber.Length == cardLength && cardNumber.All(char.IsDigit);
        }

        /// <summary>Keeps the digits of a swiped or scanned entry; empty when they are not a card number of the configured length.</summary>
        public string TransformCard(string cardNumber)
        {
            string digits = new string((cardNumber ?? string.Empty).Where(char.IsDigit).ToArray());
            return digits.Length == cardLength ? digits : string.Empty;
        }
    }
}
