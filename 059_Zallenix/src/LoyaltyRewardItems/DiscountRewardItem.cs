using System.Collections.Generic;

namespace LoyaltyRewardItems
{
    using Zallenix.Loyalty.JALLAREL.UI.Forms;
    using Zallenix.Loyalty.JALLAREL.WebService;
    using MemberProfiles;

    /// <summary>
    /// A reward built from a loyalty discount item, priced in points.
    /// </summary>
    internal class DiscountRewardItem : Reward
    {
        private DiscountRewardItem(DiscountItem aItem)
        {
            // For example, "Coffee" at 50 gives "Coffee - 50 pts".
            Name = aItem.Description + " - " + aItem.Price + " pts";
            DiscountItem = aItem;
        }

        public static IList<Reward> CreateRewards(MemberProfile aProfile)
        {
            // A missing profile, missing list or empty list gives an empty array, never null.
            if (aProfile == null || aProfile.GetDiscounts() == null || aProfile.GetDiscounts().Count == 0)
            {
                return new Reward[0];
            }

            Reward[] wAlohaRewards = new Reward[aProfile.GetDiscounts().Count];
            for (int i = 0; i < aProfile.GetDiscounts().Count; i++)
            {
                DiscountItem wReward = aProfile.GetDiscounts()[i];
                // Rewards keep the order of the profile's discount list.
                wAlohaRewards[i] = new DiscountRewardItem(wReward) {IsEligible = GetIsEligible(wReward, aProfile)};
            }

            return wAlohaRewards;
        }

        private static bool GetIsEligible(DiscountItem wReward, MemberProfile aProfile)
        {
            // The balance must cover the price, so a price of 100 with 100 points is eligible.
            return wReward.Price <= aProfile.GetLoyaltyPoints();
        }
    }
}
