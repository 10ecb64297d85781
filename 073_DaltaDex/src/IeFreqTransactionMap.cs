/*
 * Declares a transaction map keyed by unsigned check id. It offers status updates, member lookup
 * by card number, a store-wide card check that outputs the owning check id, and a
 * configuration-updated event.
 */
using TelteBex;

namespace DaltaDex
{
    public interface IeFreqTransactionMap
    {
        void AddTransaction(uint checkID, eFreqTransactionData transactionData);
        eFreqTransactionData GetTransaction(uint checkID);
        void RemoveTransaction(uint checkID);
        void UpdateTransactionStatus(TransactionStatus status, uint checkID);
        MemberInfo GetMemberInfoFromMap(string cardNumber);
        bool IsCardAssignedInThisStore(string cardNumber, out int checkId);
        event StoreConfigurationUpdatedDelegate StoreConfigurationUpdated;
        bool Ping();
    }
}
