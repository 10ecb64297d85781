namespace BraviRel
{
    /// <summary>
    /// A pending card assignment for one check, told when the loyalty transaction for that check
    /// completes (see CardAssignHandlersCollection).
    /// </summary>
    public interface ICardAssignHandler
    {
        int CheckId { get; }

        void AssignCompleted(int termId, DaltaDex.eFreqTransactionData data, CashierActivity cashierActivity, AlohaFOHLib.LoyaltyMemberInfo[] loyaltyMemberInfo);
    }

    /// <summary>The POS version next to the one the loyalty DLL was made for.</summary>
    public enum POSCurrentVersionType
    {
        PREVIOUS_VERSION,
        SAME_VERSION,
        LATER_VERSION
    }
}
