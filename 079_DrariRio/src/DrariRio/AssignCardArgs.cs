/*
 * Holds the inputs for assigning a loyalty card to a check as a mutable set of properties: check,
 * employee, card id, manager approval, entry ids, and flags for manual, forgotten-card and
 * memberless assignment. The constructor turns reward redemption on by default. ToString builds a
 * brace-wrapped, comma-separated summary, but it leaves out MemberName, AssignmentId, Entries and
 * RedeemRewards.
 */
using System.Collections.Generic;
using System.Text;

namespace DrariRio
{
    public class AssignCardArgs
    {
        public int CheckId { get; set; }

        public int EmployeeId { get; set; }

        public string CardId { get; set; }

        public SybeDorEnterpriseLoyaltyClient.LoyaltyManagerApproval ManagerOverrides { get; set; }

        public List<int> Entries { get; set; }

        public bool AddedManually { get; set; }

        public bool IsForgottenCard { get; set; }

        public bool IsMemberless { get; set; }

        public string MemberName { get; set; }

        public int AssignmentId { get; set; }

        public bool RedeemRewards { get; set; }

        public AssignCardArgs()
        {
            // Every new instance redeems rewards unless a caller sets this to false.
            this.RedeemRewards = true;
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append('{');
            sb.Append("CheckId=").Append(this.CheckId).Append(',');
            sb.Append("EmployeeId=").Append(this.EmployeeId).Append(',');
            sb.Append("CardId=").Append(this.CardId).Append(',');
            sb.Append("AddedManually=").Append(this.AddedManually).Append(',');
            sb.Append("IsForgottenCard=").Append(this.IsForgottenCard).Append(',');
            sb.Append("IsMemberless=").Append(this.IsMemberless).Append(',');
            // ManagerOverrides must be set before ToString is called, because a null value makes
            // this line throw NullReferenceException.
            sb.Append("ManagerOverrides=[").Append(this.ManagerOverrides.magCardOnly).Append(',').Append(this.ManagerOverrides.maxChecks).Append(',').Append(this.ManagerOverrides.series).Append(']');
            sb.Append('}');

            return sb.ToString();
        }
    }
}
