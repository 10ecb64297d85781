/*
 * A reward a member may claim, listed per bonus plan in LoyaltyBonusPlanInfo.
 */
using System;

namespace SybeDorEnterpriseLoyaltyClient
{
    public class LoyaltyAvailableSmartReward
    {
        public DateTime? createDate;
        public DateTime? eligibleDate;
        public int rewardProgramId;
        public int tierId;
        public string tierName;
    }
}
