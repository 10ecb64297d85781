/*
 * Serializable result of a reward assignment: the card number, member text, head, tail and
 * rejected check texts, voucher texts, print flags, a cap on accepted rewards, and the list of
 * reward details.
 */
using System;
using System.Collections.Generic;

namespace DaltaDex.eFreq.EnterpriseLoyalty
{
	[Serializable]
	public sealed class ELTxAssignResponse
	{
		public string cardNumber { get; set; }
		public string headCheckText { get; set; }
        public int maximumRewardsToAccept { get; set; }
        public string memberText { get; set; }
        public bool printAsVoucher { get; set; }
        public bool printRewardCheckText { get; set; }
		public string rejectedHeadCheckText { get; set; }
		public string rejectedTailCheckText { get; set; }
        public List<ELRewardDetails> rewards { get; set; }
        public string tailCheckText { get; set; }
		public string ImmediateVoucherText { get; set; }
		public string OtherVoucherText { get; set; }
		public string FullVoucherText { get; set; }
		
	}
}
