/*
 * Plain data holder for a payment's approval flag, code and message.
 */
namespace Zallenix.Loyalty.TelteTor.Entities
{
    public class PaymentResult
    {
        public bool IsApproved { get; set; }
        public string ApprovalCode { get; set; }
        public string ResultMsg { get; set; }
    }
}
