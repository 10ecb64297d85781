/*
 * Service contract for checking one card and for posting a batch of card transactions.
 */
using SybeDorCommon;

namespace SyvaTix
{
    public interface ITeamCardLoyaltyService : SybeDorServiceBase
    {
        TeamCardCheckResponse CheckCard(TeamCardCheckRequest request);
        TeamCardPostTransactionsResponse PostTransactions(TeamCardPostTransactionsRequest request);
    }
}
