using System;
using TelteBex;
using Aloha = ZallenixAlohaAPI.DTOs;

namespace CalroBex
{
	/// <summary>
	/// Contains functions for using the core Aloha processes to work with check and check entries.
	/// </summary>
	public interface IPaymentFunctions
	{
		/// <summary>
		/// paymentId gets the id of the new payment, which later Adjust, Delete and
		/// GetPaymentStatus calls use.
		/// </summary>
		ZallenixResult ApplyPayment(int terminalId, int checkId, int tenderId,
		                       double amount, double tip, string cardId, string expirationDate, string trackInfo,
		                       string authorizationCode,
		                       string startDate, string securityCode, string chipPinReaderId, string avs,
		                       string validationCode, uint ccvPresenceIndicator, out int paymentId);

		ZallenixResult ApplyPaymentSavedCard(int terminalId, int checkId, int tenderId, double amount, double tip,
		                                out int paymentId);

		ZallenixResult AdjustPayment(int terminalId, int checkId, int paymentId, double amount, double tip);

		ZallenixResult DeletePayment(int terminalId, int checkId, int paymentId);

		ZallenixResult GetPaymentStatus(int terminalId, int paymentId, out int status);

		/// <summary>
		/// reason gives the text that goes with the activation status code.
		/// </summary>
		ZallenixResult GetGiftCardActivationStatus(int terminalId, int giftCardId, out string reason, out int status);

        ZallenixResult VoidGiftCard(int terminalId, int tableId, int checkId, int entryId);

        ZallenixResult SaleGiftCard(int terminalId, int tableId, int checkId, int itemId, string giftCardData, bool isSwipe, double amount, out int giftCardId);

		/// <summary>
		/// Takes two separately named check id parameters.
		/// </summary>
		ZallenixResult AddSavedCardToTable(int terminalId, int checkid, int checkId, string trackInfo);
		ZallenixResult IsSavedCardAttached(int terminalId, int checkid, out bool attached);

		/// <remarks>
		/// This function automatically submits for payment if there are no open orders when AddTable occurs.
		/// </remarks>
		ZallenixResult AddTableSavedCard(int terminalId, int queueId, string trackInfoForTableName, int numGuests, out int tableId);

		/// <summary>
		/// tableId gets the id of the new table.
		/// </summary>
		ZallenixResult AddTable(int terminalId, int queueId, int tableNumber, string tableName, int numGuests, out int tableId);

		/// <summary>
		/// isSwipe tells whether giftcardData is swiped or typed in.
		/// </summary>
		ZallenixResult QueryGiftCardBalance(int terminalId, String giftcardData, bool isSwipe);
	}

}
