/*
 * Declares two contracts. ICashierActivity covers the loyalty operations on a check: lookups,
 * building and populating eFreq transaction data, putting a card on a check, sending the assign
 * message and voiding. IAlohaFOHObject covers reads of terminal local state, check data and
 * employees, plus writes of check data and removal of real-time loyalty discounts.
 */
using System.Collections.Generic;
using System.Data;
using AlohaFOHLib;
using DaltaDex;

namespace BraviRel
{
    /// <summary>
    /// The loyalty work on checks that the REST/remoting integration and the transaction log
    /// reader call; CashierActivity does it.
    /// </summary>
    public interface ICashierActivity
    {
        OfflineProcess OfflineProcess { get; }

        TransactionMapHandler GetEFreqTransactionMapHandler();

        string GetEmployeeNameFromEmployeeId(int employeeId);

        LoyaltyMemberInfo[] GetMemberNameFromAssignComplete(AssignCompleteArgs args);

        int GetTableIdForCheckId(int checkId);

        /// <summary>
        /// Lookup rows come back through the out table, beside the result code.
        /// </summary>
        ZallenixLoyaltyResult PerformLookUp(string lookupData, out DataTable result);

        /// <summary>
        /// The three overloads differ only in the extra argument: none, cached loyalty info, or
        /// manager overrides. The transaction is passed by ref, so the implementation may replace
        /// it.
        /// </summary>
        ZallenixLoyaltyResult PopulateEFreqCheckDetails(ref eFreqTransactionData eFreqTransData, bool redeem, string cardNumber, string magCard, RequiredData reqData, int termId);

        ZallenixLoyaltyResult PopulateEFreqCheckDetails(ref eFreqTransactionData eFreqTransData, bool redeem, string cardNumber, string magCard, RequiredData reqData, CachedLoyaltyInfo info, int termId);
        ZallenixLoyaltyResult PopulateEFreqCheckDetails(ref eFreqTransactionData eFreqTransData, bool redeem, string cardNumber, string magCard, RequiredData reqData, ManagerOverrides managerOverrides, int termId);

        eFreqTransactionData PopulateNewEFreqTransactionData(bool redeem, string cardNumber, string magCard, RequiredData reqData, bool isClaimId, bool isOffline);

        /// <summary>
        /// The transaction and the member array are passed by ref, so their changes reach the
        /// caller.
        /// </summary>
        bool PutCardOnCheck(int checkId, int queueId, int tableId, string cardNumber, ref eFreqTransactionData transaction, int termId, int employeeId, int cardCount, ref LoyaltyMemberInfo[] LoyaltyMembers);

        /// <summary>
        /// The assignment outcome comes back through assignSuccess and results, separate from the
        /// returned code.
        /// </summary>
        ZallenixLoyaltyResult SendAssignMessageAndWait(int checkId, string cardNumber, RequiredData rd, eFreqTransactionData transactionData, out bool assignSuccess, out RemoteLoyaltyAssignmentResults results, int termId);

        int SendVoidLoyalty(int checkId);
    }

    /// <summary>
    /// The check, employee and local-state reads and writes on the POS that the loyalty code
    /// makes through AlohaFOHObject.
    /// </summary>
    public interface IAlohaFOHObject
    {
        /// <summary>
        /// The only settable member of this interface.
        /// </summary>
        int LoggedInEmpId { get; set; }

        CachedLoyaltyInfo CachedLoyalty { get; }

        LoyaltyMemberInfo[] CardNumberToLoyaltyMemberInfo(string cardNumber);

        void DeleteMemberFromCheck(int termId, int checkId, string cardNumber);

        string GetAccountNumberFromCheck(int termId, int checkId, int empId);

        IList<int> GetCheckEntryIdsForCard(int termId, int checkId, string cardNumber, int empId);

        int GetCheckOpenTime(int termId, int checkId);

        int GetCheckOrderMode(int termId, int checkId);

        /// <summary>
        /// Each local-state read is keyed by terminal id.
        /// </summary>
        int GetCurrentCheckIdFromLocalState(int termId);

        int GetCurrentQueueIdFromLocalState(int termId);

        int GetCurrentSeatFromLocalState(int termId);

        int GetCurrentTableDefIdFromLocalState(int termId);

        int GetCurrentTableIdFromLocalState(int termId);

        string GetDataFromCheck(int checkId, string name, int termId);

        string GetDataFromCheck(int checkId, string name, int termId, int empId);

        int GetDayPartIdFromCheck(int checkId);

        int GetEmployeeJobCode(int empId);

        string GetEmployeeNickName(int employeeId);

        int GetRevenueCenter(int termId, int checkId);

        /// <summary>
        /// Both the tippable employee's id and name come back through out parameters.
        /// </summary>
        void GetTippableEmployeeInfo(int checkId, int loggedInempId, out int tippableEmpId, out string tippableEmpName);

        /// <summary>
        /// The overloads select discounts by card number, by member info, or by the check's full
        /// location with no transaction data.
        /// </summary>
        bool RemoveRealTimeEfreqDiscounts(eFreqTransactionData data, string cardNumber);

        bool RemoveRealTimeEfreqDiscounts(eFreqTransactionData data, LoyaltyMemberInfo[] loyaltyMemberInfo);
        bool RemoveRealTimeEfreqDiscounts(int terminalId, int employeeId, int tableId, int queueId, int checkId, LoyaltyMemberInfo[] loyaltyMemberInfo);

        /// <summary>
        /// The two-argument form writes a card number; the three-argument form writes a named
        /// value.
        /// </summary>
        void SetDataOnCheck(int checkIdValue, string cardNumber);

        void SetDataOnCheck(int checkId, string name, string value);
    }
}
