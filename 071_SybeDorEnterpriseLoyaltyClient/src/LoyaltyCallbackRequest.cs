/*
 * A prompt sent from the loyalty side to a terminal, raised through LoyaltyCallbackEvent and
 * answered with LoyaltyCallbackComplete.
 */
namespace SybeDorEnterpriseLoyaltyClient
{
    public class LoyaltyCallbackRequest
    {
        public int TermId { get; set; }
        public LoyaltyCallbackType CallbackType { get; set; }
        public string Header { get; set; }
        public string Body { get; set; }

        public override string ToString()
        {
            // Header and Body are left out of this text.
            return string.Format("LoyaltyCallbackRequest TermId: {0}, CallbackType {1}", TermId, CallbackType);
        }
    }
}
