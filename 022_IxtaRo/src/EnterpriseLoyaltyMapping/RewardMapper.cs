/*
 * Copies the program, tier and iteration identifiers of a reward into the loyalty server API's
 * accepted or rejected reward record, adding the discount amount or the rejection reason.
 */
namespace EnterpriseLoyaltyMapping
{
    using Fenvivia.Ixtafen.Loyalty.Server.Api;
    using System;
    using System.Runtime.CompilerServices;

    [EnterpriseLoyaltyAttributes.InternalMarker]
    static internal class RewardMapper
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        [EnterpriseLoyaltyAttributes.InternalMarker]
        public static AcceptedReward MapAcceptedReward(RewardDetails details, decimal discount)
        {
            // details must not be null, since every identifier is read from it; the discount is
            // stored exactly as passed, with no rounding or sign check.
            var reward = new AcceptedReward
            {
                discountAmount = discount,
                hstRewardProgramID = details.hstRewardProgramID,
                iteration = details.iteration,
                rewardProgramID = details.rewardProgramID,
                tierID = details.tierID
            };

            return reward;
        }

        /// <summary>
        /// When reason is omitted, the rejected reward carries a null rejectionReason.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [EnterpriseLoyaltyAttributes.InternalMarker]
        public static RejectedReward MapRejectedReward(RewardDetails details, string reason = null)
        {
            var reward = new RejectedReward
            {
                rejectionReason = reason,
                hstRewardProgramID = details.hstRewardProgramID,
                iteration = details.iteration,
                rewardProgramID = details.rewardProgramID,
                tierID = details.tierID
            };
            return reward;
        }
    }
}
