/*
 * Serializable record of an accepted reward: its discount amount and its program, tier and
 * iteration IDs.
 */
using System;

namespace DaltaDex.eFreq.EnterpriseLoyalty
{
    [Serializable]
	public sealed class ELAcceptedReward
	{
        public decimal discountAmount { get; set; }
        public long hstRewardProgramID { get; set; }
        public long iteration { get; set; }
        public long rewardProgramID { get; set; }
        public long tierID { get; set; }
	}
}
