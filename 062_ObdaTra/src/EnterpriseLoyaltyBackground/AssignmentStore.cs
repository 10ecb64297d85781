using System.Collections.Generic;
using DaltaDex;
using Fenvivia.Ixtafen.Loyalty.Server.Api;

namespace EnterpriseLoyaltyBackground
{
    internal static class AssignmentStore
    {
        /// <summary>
        /// The Assign request and response of each open check, kept from the Assign until the
        /// Accept at Finalize. A later Add for the same check replaces the earlier one.
        /// </summary>
        internal class AssignmentCache
        {
            private readonly Dictionary<int, AssignmentData.AssignedTransaction> _byCheck = new Dictionary<int, AssignmentData.AssignedTransaction>();

            public void Add(int checkId, AssignmentData.AssignedTransaction transaction)
            {
                lock (_byCheck)
                {
                    _byCheck[checkId] = transaction;
                }
            }

            /// <summary>The check's stored transaction, or null.</summary>
            public AssignmentData.AssignedTransaction Get(int checkId)
            {
                lock (_byCheck)
                {
                    AssignmentData.AssignedTransaction transaction;
                    return _byCheck.TryGetValue(checkId, out transaction) ? transaction : null;
                }
            }

            public void Remove(int checkId)
            {
                lock (_byCheck)
                {
                    _byCheck.Remove(checkId);
                }
            }
        }
    }

    internal static class AssignmentData
    {
        internal class AssignedTransaction
        {
            public TxAssignRequest Request { get; set; }
            public TxAssignResponse Response { get; set; }
            public int CheckId { get; set; }
            public eFreqTransactionData TransactionData { get; set; }
        }
    }
}
