/*
 * The terminal's answer to a callback prompt, passed back to the interface through
 * LoyaltyCallbackComplete.
 */
namespace SybeDorEnterpriseLoyaltyClient
{
    public class LoyaltyCallbackResponse
    {
        public bool ApprovalStatus { get; set; }
        public string ResponseText { get; set; }

        public override string ToString()
        {
            return string.Format("LoyaltyCallbackResponse ApprovalStatus: {0}, ResponseText: {1}", ApprovalStatus, ResponseText);
        }
    }
}
