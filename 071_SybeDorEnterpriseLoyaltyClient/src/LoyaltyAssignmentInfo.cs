/*
 * Carries the outcome of attaching a card, a forgotten card or a memberless assignment to a check;
 * LoyaltyClient returns it from AssignCard, AssignMagCard, AddForgottenCard and AssignMemberless,
 * built from the result data of the matching request.
 */
using TelteBex;
using System.Collections.Generic;

namespace SybeDorEnterpriseLoyaltyClient
{
    public class LoyaltyAssignmentInfo
    {
        public string MemberId { get; set; }
        public string MemberName { get; set; }
        public bool WasOnline { get; set; }
        public string VoucherText { get; set; }
        public string HeadCheckText { get; set; }
        public string TailCheckText { get; set; }
        public string RejectedHeadCheckText { get; set; }
        public string RejectedTailCheckText { get; set; }
        public string MemberText { get; set; }
        public bool PrintAsVoucher { get; set; }
        /// <summary>
        /// Approval settings tied to this assignment, of the same type the assign calls accept.
        /// </summary>
        public LoyaltyManagerApproval ManagerApproval { get; set; }
        public List<int> Entries { get; set; }
        public bool IsForgottenCard { get; set; }
        public int AssignmentId { get; set; }

        /// <summary>
        /// Whether member's queued rewards should be redeemed
        /// </summary>
        public bool RedeemRewards { get; set; }
    }
}
