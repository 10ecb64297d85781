/*
 * Separates card data from recorded COM parameters. Scrub swaps card numbers and track data for
 * placeholder tokens and builds card details from what it removed. RemoveTokenParameters drops
 * parameters whose names start with "$".
 */
using System.Collections.Generic;
using Aloha.Automation.Integration.Dtos;

namespace Aloha.Automation.Integration.Com
{
    public static class ApplyPaymentParameterScrubber
    {
        public static MagcardDataDto Scrub(IEnumerable<IComActivityParameter> initialParameters)
        {
            string trackInfo = null;
            string cardId = null;
            // ScrubParameter rewrites each matching value in place and keeps only the last card
            // number and the last track data seen, so later matches overwrite earlier ones.
            foreach (var parameter in initialParameters)
            {
                MagcardData.ScrubParameter(parameter, ref trackInfo, ref cardId);
            }
            var magcardData = MagcardData.ParseFrom(trackInfo, cardId, initialParameters);
            return magcardData != null ? magcardData.UnderlyingDataTransferObject as MagcardDataDto : null;
        }

        public static List<ComActivityParameterDto> RemoveTokenParameters(IEnumerable<ComActivityParameterDto> convertedParameters)
        {
            var result = new List<ComActivityParameterDto>();
            foreach (var parameter in convertedParameters)
            {
                // Names that begin with "$" are the card token parameters such as "$CardName$"; a
                // null Name throws here.
                if (!parameter.Name.StartsWith("$"))
                {
                    result.Add(parameter);
                }
            }
            return result;
        }
    }
}
