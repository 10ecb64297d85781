/*
 * Declares per-check loyalty session storage. A session is created for a terminal and check, and
 * then holds transaction ids, check info, transaction state and promo entries, all looked up by
 * check id. Activation data is keyed by card number instead.
 */
using TelteBex;

namespace DaltaDex
{
    public interface ILoyaltySession
    {
        bool CreateSession(int termNum, int checkId);
        bool RemoveSession(int checkId);
        bool SetSessionInfo(int checkId, SessionData session);
        SessionData GetSessionInfo(int checkId);
        /// <summary>
        /// This overload finds a session by transaction id rather than by check id.
        /// </summary>
        SessionData GetSessionInfo(string transactionId);
        string GetPOSTransactionID(int checkId);
        string GetTransactionId(int checkId);
        /// <summary>
        /// The GetNew variants take a terminal number as well as the check id, unlike the plain
        /// getters.
        /// </summary>
        string GetNewPOSTransactionID(int termNum, int checkId);
        string GetNewTransactionId(int termNum, int checkId);
        void SetLastProcessTransactionID(int checkId, string tranasactionId);
        string GetLastProcessTransactionID(int checkId);
        bool SetCheckInfoInSession(int checkId, CheckInfo checkInfo);
        CheckInfo GetCheckInfoFromSession(int checkId);
        void SetTransactionState(int checkId, TransactionState transactionState);
        TransactionState GetTransactionState(int checkId);
        void SetActivationIds(int checkId, string activationTrId, string activationPosTrId);
        bool SaveActivationData(string cardNumber, ActivationData activationData);
        ActivationData GetActivationData(string cardNumber);
        void RemoveActivationData(string cardNumber);
        void SetActivationDataState(string cardNumber, ActivationState activationState);
        bool HasPromo();
        void ClearPromo();
        void AddPromo(int entryId, int sequenceId, int promoId);
        /// <summary>
        /// sequenceId defaults to 0 when only the entry id is passed.
        /// </summary>
        void RemovePromo(int entryId, int sequenceId = 0);
        ProcessPromoData GetPromoFromEntryId(int entryId);
        ProcessPromoData GetPromoFromSequenceId(int sequenceId);
        ProcessPromoData GetPromo(int entryId, int sequenceId);
        bool Ping();
    }
}
