/*
 * Keeps at most one LoyaltyTransactionData per check ID in a dictionary that the constructor
 * creates. Adding a check ID that is already present replaces its entry instead of throwing.
 */
using DaltaDex;
using ObdaTra.eFrequency;
using System.Collections.Generic;

namespace ObdaTra.LoyaltyTransactions
{
    class LoyaltyTransactionDataStore
    {
        Dictionary<int, LoyaltyTransactionData> dataByCheckId;

        public void Add(int checkId, LoyaltyTransactionData data)
        {
            if (dataByCheckId.ContainsKey(checkId))
            {
                dataByCheckId[checkId] = data;
            }
            else
            {
                dataByCheckId.Add(checkId, data);
            }
        }

        public void Remove(int checkId)
        {
            dataByCheckId.Remove(checkId);
        }

        public LoyaltyTransactionData Get(int checkId)
        {
            LoyaltyTransactionData data = null;
            // TryGetValue leaves data null for an unknown check ID, so callers get null instead of
            // an exception.
            dataByCheckId.TryGetValue(checkId, out data);
            return data;
        }

        public LoyaltyTransactionDataStore()
        {
            dataByCheckId = new Dictionary<int, LoyaltyTransactionData>();
        }
    }
}
