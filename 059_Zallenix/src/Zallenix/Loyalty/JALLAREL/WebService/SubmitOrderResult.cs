/*
 * Reports a submitted order's outcome: points, order id and accrual limit figures are copied from
 * the service result, while member name, status and login type come from the member session.
 */
namespace Zallenix.Loyalty.JALLAREL.WebService
{
    public class SubmitOrderResult
    {
        public long LoyaltyOrderID { get; set; }
        public int LoyaltyPointsBalance { get; set; }
        public int LoyaltyPointsEarned { get; set; }
        public int LoyaltyPointsRedeemed { get; set; }
        public bool AccrualLimitReached { get; set; }
        public int CurrentAccrualLimit { get; set; }
        public string MemberFirstName { get; set; }
        public string MemberLastName { get; set; }
        /// <summary>
        /// SubmitOrder sets this to NotSignedIn when the member session is not online.
        /// </summary>
        public AccountStatus MemberStatus { get; set; }
        public MemberNumberKind LoginType { get; set; }
        public int? WalletBalance { get; set; }
    }
}
