using System.Linq;
using Fenvivia.Ixtafen.Loyalty.Server.Api;
using Fenvivia.Ixtafen.Loyalty.Server.Exceptions;

namespace StoreConfigFile
{
    internal static class StoreConfigurationExtensions
    {
        /// <summary>
        /// When the store's configuration lists card series or series ranges, the card number must
        /// start with a series prefix or be a range prefix followed by a number inside the range;
        /// otherwise it is refused with the invalid card series code (512). With neither listed any
        /// card passes.
        /// </summary>
        public static void CheckCard(this StoreConfiguration configuration, string cardNumber)
        {
            var series = configuration.series ?? Enumerable.Empty<SeriesInfo>().ToList();
            var ranges = configuration.seriesRange ?? Enumerable.Empty<SeriesRangeInfo>().ToList();
            if (series.Count == 0 && ranges.Count == 0)
                return;

            cardNumber = cardNumber ?? string.Empty;
            if (series.Any(s => !string.IsNullOrEmpty(s.prefix) && cardNumber.StartsWith(s.prefix)))
                return;

            foreach (var range in ranges)
            {
                string prefix = range.rangePrefix ?? string.Empty;
                long number;
                if (cardNumber.StartsWith(prefix) && long.TryParse(cardNumber.Substring(prefix.Length), out number)
                    && number >= range.rangeStartNumber && number <= range.rangeEndNumber)
                    return;
            }

            throw new EFreqApiException((int)SybeDorEnterpriseLoyaltyClient.ErrorCodes.InvalidCardSeries, "The card number is not in a card series of this store.");
        }
    }
}
