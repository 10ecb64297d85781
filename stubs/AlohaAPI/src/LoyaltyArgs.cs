// Stand-in for the POS front-of-house API's loyalty call arguments (namespace Aloha.Loyalty): what
// the POS hands a loyalty integration (068 ILoyaltyIntegration, ILoyaltyIntegrationClient) and what
// the integration hands back. Members are added here as the parts call them.
using System;

namespace Aloha.Loyalty
{
    [Serializable]
    public class UpdateArgs
    {
        public uint CheckId { get; set; }
        public string CardNumber { get; set; }
        public uint EmployeeId { get; set; }
        public uint QueueId { get; set; }
        public uint TableId { get; set; }
        public uint TableDefId { get; set; }
        public uint RevenueCenterId { get; set; }
        public ManagerOverrides ManagerOverrides { get; set; }
        public System.Collections.Generic.List<UpdateEntry> Entries { get; set; }
        public CheckDto RawCheckDto { get; set; }
    }

    [Serializable]
    public class UpdateCompletedArgs
    {
        public UpdateCompletedArgs(UpdateArgs args)
        {
            CheckId = args.CheckId;
            CardNumber = args.CardNumber;
        }

        public uint CheckId { get; set; }
        public string CardNumber { get; set; }
        public int AssignmentId { get; set; }
        public bool IsOnline { get; set; }
        public System.Collections.Generic.List<ProposedDiscount> ProposedDiscounts { get; set; }
        public byte[] Context { get; set; }
    }

    [Serializable]
    public class AcceptDiscountsArgs
    {
        public uint CheckId { get; set; }
        public string CardNumber { get; set; }
        public byte[] Context { get; set; }
        public System.Collections.Generic.List<ProposedDiscount> ProposedDiscounts { get; set; }
        public CheckDto RawCheckDto { get; set; }
    }

    [Serializable]
    public class AcceptDiscountsCompletedArgs
    {
        public AcceptDiscountsCompletedArgs(AcceptDiscountsArgs args)
        {
            CheckId = args.CheckId;
            CardNumber = args.CardNumber;
        }

        public uint CheckId { get; set; }
        public string CardNumber { get; set; }
        public bool IsOnline { get; set; }
        public string CheckText { get; set; }
        public string VoucherText { get; set; }
        public string GuestText { get; set; }
    }

    [Serializable]
    public class FinalizeArgs
    {
        public uint CheckId { get; set; }
        public string CardNumber { get; set; }
        public int AssignmentId { get; set; }
        public int EmployeeId { get; set; }
        public int TableId { get; set; }
        public decimal GiftCardTenderAmount { get; set; }
        public decimal RevisedCheckTotal { get; set; }
        public CheckDto RawCheckDto { get; set; }
    }

    [Serializable]
    public class DeleteArgs
    {
        public uint CheckId { get; set; }
        public string CardNumber { get; set; }
        public int AssignmentId { get; set; }
        public CheckDto RawCheckDto { get; set; }
    }

    [Serializable]
    public class TransferArgs
    {
        public string CardNumber { get; set; }
        public int AssignmentId { get; set; }
        public uint SourceCheckId { get; set; }
        public DateTime SourceDateOfBusiness { get; set; }
        public uint TargetCheckId { get; set; }
        public DateTime TargetDateOfBusiness { get; set; }
    }

    [Serializable]
    public class CardDetectedArgs
    {
        public string CardNumber { get; set; }
        public string TrackData { get; set; }
        public int CheckId { get; set; }
        public int EmployeeId { get; set; }
        public bool IsPaymentInProgress { get; set; }
        public bool CanRedeemRewards { get; set; }
    }

    /// <summary>Manager approvals given for a card (employee ids, 0 for none).</summary>
    [Serializable]
    public class ManagerOverrides
    {
        public uint MagCardOnly { get; set; }
        public uint MaxChecks { get; set; }
        public uint CardSeries { get; set; }
    }

    /// <summary>One check entry as a loyalty update sees it.</summary>
    [Serializable]
    public class UpdateEntry
    {
        public uint Id { get; set; }
        public uint ItemId { get; set; }
        public uint ParentCheckItemId { get; set; }
        public int OrderModeId { get; set; }
        public DateTime OrderTime { get; set; }
        public decimal Price { get; set; }
        public decimal DiscountPrice { get; set; }
        public bool IsComp { get; set; }
        public bool IsPromo { get; set; }
        public int SplitFactor { get; set; }
        public bool SplitPrimary { get; set; }
    }

    /// <summary>A discount an integration proposes for a check, with its amount on each entry; the POS
    /// marks it accepted or gives a rejection reason.</summary>
    [Serializable]
    public class ProposedDiscount
    {
        private readonly System.Collections.Generic.Dictionary<uint, decimal> m_EntryDiscounts = new System.Collections.Generic.Dictionary<uint, decimal>();

        public uint CompTypeId { get; set; }
        public uint PromoTypeId { get; set; }
        public byte[] Reference { get; set; }
        public bool IsAccepted { get; set; }
        public string RejectionReason { get; set; }

        public System.Collections.Generic.IDictionary<uint, decimal> EntryDiscounts
        {
            get { return m_EntryDiscounts; }
        }

        public void AddEntryDiscount(uint entryId, decimal amount)
        {
            m_EntryDiscounts[entryId] = amount;
        }
    }
}
