/*
 * Holds an account number together with its transaction data and required data as plain settable
 * properties, with no logic or checks of its own.
 */
using DaltaDex;

namespace BraviRel
{
    public class EodCloseData
    {
        private string accountNumber;
        public string AccountNumber { get { return accountNumber; } set { accountNumber = value; } }

        private eFreqTransactionData transactionData;
        public eFreqTransactionData TransactionData { get { return transactionData; } set { transactionData = value; } }

        private RequiredData required;
        public RequiredData Required { get { return required; } set { required = value; } }
    }
}
