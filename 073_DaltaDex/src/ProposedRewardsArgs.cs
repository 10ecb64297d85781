/*
 * Defines serializable data for loyalty members, per-item price changes and proposed-reward event
 * arguments. ProposedRewardsArgs is the argument type of ProposedRewardsDelegate.
 */
using System;

namespace DaltaDex
{
    [Serializable]
    public class LoyaltyMember
    {
        public string MemberName { get; set; }
        public string MemberPhone { get; set; }
        public string MemberEmail { get; set; }
        public string AccountStatus { get; set; }
        public string CardNumber { get; set; }
    }

    [Serializable]
    public class PriceChangeInfo
    {
        public uint ItemId { get; set; }

        public double NewPrice { get; set; }
    }

    [Serializable]
    public class ProposedRewardsArgs : EventArgs
    {
        public ProposedRewardsArgs(int checkId, TelteBex.DiscountType compOrPromo, int priceChangeCount,
            int discountId, PriceChangeInfo[] priceChangeValues)
        {
            // Both flags start false and at most one is set. A DiscountType other than Comp or
            // Promo leaves both false.
            Comp = false;
            Promo = false;
            CheckId = checkId;
            if (compOrPromo == TelteBex.DiscountType.Comp)
                Comp = true;
            else if (compOrPromo == TelteBex.DiscountType.Promo)
                Promo = true;
            PriceChangeCount = priceChangeCount;
            DiscountId = discountId;
            // The array is sized by priceChangeCount, not by the length of priceChangeValues.
            // CopyTo throws if the source has more elements than that count, and with fewer the
            // remaining slots stay null. For example, a count of 3 with two values leaves
            // PriceChanges[2] null.
            PriceChanges = new PriceChangeInfo[priceChangeCount];
            priceChangeValues.CopyTo(PriceChanges, 0);
        }

        /// <summary>
        /// check id to connect this transaction back the check to roatate onto the pending reward box
        /// </summary>
        public int CheckId { get; set; }

        /// <summary>
        /// Is this transaction a comp transaction?
        /// </summary>
        public bool Comp { get; set; }

        public bool Promo { get; set; }

        public int PriceChangeCount { get; set; }

        public int DiscountId { get; set; }

        /// <summary>
        /// Unlike the other members, PriceChanges is a public field rather than a property.
        /// </summary>
        public PriceChangeInfo[] PriceChanges;
    }
}
