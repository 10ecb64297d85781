/*
 * Declares payment, gift card, saved-card and table-creation calls that work with plain int ids.
 * Each call returns an AtgResult and passes new ids such as paymentId, giftCardId and tableId back
 * through out parameters.
 */
using System;
using TelteBex;

namespace AtgConnect
{
	/// <summary>
	/// Contains functions for using the core Aloha processes to work with check and check entries.
	/// </summary>
	public interface IPaymentFunctions
	{
		/// <summary>
		/// All card fields travel in one call, including ccvPresenceIndicator as a uint; the new
		/// payment's id comes back as an int.
		/// </summary>
		AtgResult ApplyPayment(int terminalId, int checkId, int tenderId,
		                       double amount, double tip, string cardId, string expirationDate, string trackInfo,
		                       string authorizationCode,
		                       string startDate, string securityCode, string chipPinReaderId, string avs,
		                       string validationCode, uint ccvPresenceIndicator, out int paymentId);

		AtgResult ApplyPaymentSavedCard(int terminalId, int checkId, int tenderId, double amount, double tip,
		                                out int paymentId);

		AtgResult AdjustPayment(int terminalId, int checkId, int paymentId, double amount, double tip);

		AtgResult DeletePayment(int terminalId, int checkId, int paymentId);

		/// <summary>
		/// Payment status is looked up by terminal and payment id alone, without a check id.
		/// </summary>
		AtgResult GetPaymentStatus(int terminalId, int paymentId, out int status);

		AtgResult GetGiftCardActivationStatus(int terminalId, int giftCardId, out string reason, out int status);

        AtgResult VoidGiftCard(int terminalId, int tableId, int checkId, int entryId);

        /// <summary>
        /// The sale returns giftCardId, while VoidGiftCard identifies its target by entryId.
        /// </summary>
        AtgResult SaleGiftCard(int terminalId, int tableId, int checkId, int itemId, string giftCardData, bool isSwipe, double amount, out int giftCardId);

		AtgResult AddSavedCardToTable(int terminalId, int checkid, int checkId, string trackInfo);
		AtgResult IsSavedCardAttached(int terminalId, int checkid, out bool attached);

		/// <remarks>
		/// This function automatically submits for payment if there are no open orders when AddTable occurs.
		/// </remarks>
		AtgResult AddTableSavedCard(int terminalId, int queueId, string trackInfoForTableName, int numGuests, out int tableId);

		/// <summary>
		/// AddTable creates a table with a number, name and guest count; AddTableSavedCard builds
		/// the name from track information instead.
		/// </summary>
		AtgResult AddTable(int terminalId, int queueId, int tableNumber, string tableName, int numGuests, out int tableId);

		/// <summary>
		/// There is no out parameter, so only the AtgResult comes back from the balance query.
		/// </summary>
		AtgResult QueryGiftCardBalance(int terminalId, String giftcardData, bool isSwipe);
	}

}
