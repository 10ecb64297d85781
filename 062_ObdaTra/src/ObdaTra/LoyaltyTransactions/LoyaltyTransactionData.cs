/*
 * Groups, for one check, the eFrequency transaction data with the loyalty server's assignment
 * request and response.
 */
using ObdaTra.eFrequency;
using DaltaDex;

namespace ObdaTra.LoyaltyTransactions
{
    class LoyaltyTransactionData
    {
        public int CheckId;
        public eFreqTransactionData TransactionData;
        public Fenvivia.Ixtafen.Loyalty.Server.Api.TxAssignRequest AssignRequest;
        public Fenvivia.Ixtafen.Loyalty.Server.Api.TxAssignResponse AssignResponse;
    }
}
