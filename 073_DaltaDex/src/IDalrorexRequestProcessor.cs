using System.Collections.Generic;
using TelteBex;

namespace DaltaDex
{
    /// <summary>
    /// Every call reports its outcome through ZallenixLoyaltyResult. Because out parameters must be
    /// assigned before a normal return, implementations must set them even on failure.
    /// </summary>
    public interface IDalrorexRequestProcessor : SybeDorCommon.SybeDorServiceBase
    {
        /// <summary>
        /// Calls the GetPlayerInfoByName webservice and fills a List of Player
        /// objects with returned data on a match. Returns a processor result.
        /// </summary>
        /// <param name="playerFirstName">Persons first name.</param>
        /// <param name="playerLastName">Persons last name.</param>
        /// <param name="customer">Players that matched the search string.</param>
        /// Out parameter.
        /// <returns></returns>
        ZallenixLoyaltyResult GetPlayerInfoByName(string playerFirstName, string playerLastName,
            out IList<DalrorexCustomer> customer);

        /// <summary>
        /// Retrieves player information for a player by account.
        /// </summary>
        /// <param name="account">The players account in Dalrorex's system.</param>
        /// <param name="customer"></param>
        /// <returns></returns>
        ZallenixLoyaltyResult GetPlayerInfoByAcct(string account, out DalrorexCustomer customer);

        /// <summary>
        /// Generates a tran id, and calls authorize comp on dalrorex and returns
        /// the player info for the associated tranid.
        /// </summary>
        /// <param name="tranID">Transaction id for the player requested.</param>
        /// <param name="customer">Dalrorex customer information.</param>
        /// <returns>Info regarding the result of the transaction.</returns>
        ZallenixLoyaltyResult GetAuthorizedAmount(string tranID, out DalrorexCustomer customer);

        /// <summary>
        /// Redeems a point prize for the card on the check.
        /// </summary>
        /// <param name="checkId">POS check id for the request.</param>
        /// <param name="cardNumber">Casino card number to be redeemed.</param>
        /// <returns></returns>
        ZallenixLoyaltyResult RedeemPointPrize(int checkId, string cardNumber);

        /// <summary>
        /// Attempts to authorize a comp based on information provided to the function. Tied to external call.
        /// </summary>
        /// <param name="termId">Terminal making call.</param>
        /// <param name="cardNumber">Casino card number to be redeemed.</param>
        /// <param name="checkId">POS check related to the comp action.</param>
        /// <returns></returns>
        ZallenixLoyaltyResult AuthorizeCompPrize(int termId, int checkId, string cardNumber);

        /// <summary>
        /// Unlike the Pos variants, this takes no terminal id.
        /// </summary>
        ZallenixLoyaltyResult RedeemPromoPrice(int checkId, string cardNumber);

        /// <summary>
        /// The Pos redeem calls take the terminal id, then the check, then the card, the same order
        /// as AuthorizeCompPrize.
        /// </summary>
        ZallenixLoyaltyResult RedeemCompsPos(int termId, int checkId, string cardNumber);
        ZallenixLoyaltyResult RedeemPromosPos(int termId, int checkId, string cardNumber);
        ZallenixLoyaltyResult RedeemPromos2Pos(int termId, int checkId, string cardNumber);

        /// <summary>
        /// Settle calls identify the transaction by id as well as check and card, so that id has to
        /// be kept until settlement.
        /// </summary>
        ZallenixLoyaltyResult SettleComp(int checkId, string cardNumber, string transactionId);
        ZallenixLoyaltyResult SettlePromo(int checkId, string cardNumber, string transactionId);
        ZallenixLoyaltyResult SettlePromo2(int checkId, string cardNumber, string transactionId);

        /// <summary>
        /// The credit calls take only the check and card, with no transaction id.
        /// </summary>
        ZallenixLoyaltyResult CreditPoints(int checkId, string cardNumber);

        ZallenixLoyaltyResult CreditComps(int checkId, string cardNumber);

        ZallenixLoyaltyResult CreditPromo(int checkId, string cardNumber);

        /// <summary>
        /// Voiding names the transaction explicitly, the same way settlement does.
        /// </summary>
        ZallenixLoyaltyResult VoidAwardSettlement(int checkId, string cardNumber, string transactionId);

        /// <summary>
        /// This is keyed by player account and outlet rather than by a POS check.
        /// </summary>
        ZallenixLoyaltyResult RedeemFreeParking(string playerAccount, string outlet);

        /// <summary>
        /// Results come back through an out List, which must be assigned even when the call fails.
        /// </summary>
        ZallenixLoyaltyResult GetOpenAwardsbyList(string Acct, out List<Award> listOfAwards);

        /// <summary>
        /// This takes the whole customer object rather than a card number.
        /// </summary>
        ZallenixLoyaltyResult SettleAward(int checkId, DalrorexCustomer customer);

        /// <summary>
        /// Returns nothing, so outcomes are not reported to the caller through a return value.
        /// </summary>
        void TestDalrorexWebServices();
    }
}
