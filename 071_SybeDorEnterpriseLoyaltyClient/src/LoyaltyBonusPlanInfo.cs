/*
 * Describes one bonus plan and a member's standing in it; GetBonusPlanStandings in LoyaltyClient
 * returns a list of these. The available and purchased item lists relate to that call's
 * availableItemsReturn and purchasedItemsReturn flags.
 */
using System;
using System.Collections.Generic;

namespace SybeDorEnterpriseLoyaltyClient
{
    public class LoyaltyBonusPlanInfo
    {
        public List<LoyaltyCategoryItem> availableItems;
        public List<LoyaltyAvailableSmartReward> availableSmartRewards;
        /// <summary>
        /// Credit, reward, priority and threshold values are held as strings, not numbers, so
        /// callers must parse them themselves.
        /// </summary>
        public string BPCredit;
        public string BPDescription;
        /// <summary>
        /// Every date here is nullable, so any of them may be unset.
        /// </summary>
        public DateTime? BPExpireDate;
        public int BPID;
        public int BPLifeTimeRewardCount;
        public DateTime? BPMemberExpireDate;
        public DateTime? BPMeritEndDay;
        public DateTime? BPMeritStartDay;
        public int BPMetricType;
        public string BPName;
        public int BPOccasionType;
        public string BPOccasionTypeName;
        public bool BPProfileQualification;
        public string BPReward;
        public string BPRewardPriority;
        public DateTime? BPRewardResetDate;
        public string BPRewardThreshold;
        public DateTime? BPStartDate;
        public string BPStatus;
        public string BPType;
        public string NextBirthdayReward;
        public List<LoyaltyCategoryItem> purchasedItems;
        public List<LoyaltyQueuedReward> queuedRewards;
    }
}
