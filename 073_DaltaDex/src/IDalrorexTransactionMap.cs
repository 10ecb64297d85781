/*
 * Declares a store of transaction data keyed by check id and card number, with a per-check list
 * and removal of one entry or a whole check.
 */
using System.Collections.Generic;

namespace DaltaDex
{
    public interface IDalrorexTransactionMap : SybeDorCommon.SybeDorServiceBase
    {
        void AddTransaction(int checkId, string cardNumber, DalrorexTransactionData transactionData);
        DalrorexTransactionData GetTransaction(int checkId, string cardNumber);
        IList<DalrorexTransactionData> GetTransactionList(int checkId);
        void RemoveTransaction(int checkId, string cardNumber);
        void RemoveTransactionList(int checkId);
    }
}
