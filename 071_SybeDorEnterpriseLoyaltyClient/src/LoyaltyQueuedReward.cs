/*
 * A reward already issued to a member, listed per plan in LoyaltyBonusPlanInfo.queuedRewards.
 */
using System;

namespace SybeDorEnterpriseLoyaltyClient
{
    public class LoyaltyQueuedReward
    {
        public DateTime? expirationDate;
        public DateTime? issuedDate;
        public int rewardProgramId;
        public int tierId;
        public string tierName;
    }
}
