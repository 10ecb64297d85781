/*
 * Serializable record of a rejected reward: its program, tier and iteration IDs as int, plus the
 * rejection reason.
 */
using System;

namespace DaltaDex.eFreq.EnterpriseLoyalty
{
	[Serializable]
	public sealed class ELRejectedReward 
	{
        public int hstRewardProgramID { get; set; }
        public int iteration { get; set; }
        public string rejectionReason { get; set; }
        public int rewardProgramID { get; set; }
        public int tierID { get; set; }
    }
}
