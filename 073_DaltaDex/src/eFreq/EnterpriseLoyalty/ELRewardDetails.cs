/*
 * Serializable description of one offered reward: its program, tier and iteration IDs, discount
 * ID, texts, amount behaviour, per-item discounts and print flags.
 */
using System;
using System.Collections.Generic;

namespace DaltaDex.eFreq.EnterpriseLoyalty
{
	[Serializable]
	public sealed class ELRewardDetails
	{
		public bool autoRejectReward { get; set; }
		/// <summary>
		/// Holds the per-item discounts, each pairing a check item ID with an amount.
		/// </summary>
		public List<ELCheckItemDiscount> checkItemDiscounts { get; set; }
		public string checkText { get; set; }
        public int discountID { get; set; }
        public string discountText { get; set; }
        public bool discountUpToDiscountAmount { get; set; }
        public int hstRewardProgramID { get; set; }
        public int iteration { get; set; }
        public bool printOnVoucher { get; set; }
        public int rewardProgramID { get; set; }
        public int rewardType { get; set; }
        public int tierID { get; set; }
        public string tierName { get; set; }
        public string voucherText1 { get; set; }
	}
}
