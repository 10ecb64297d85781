/*
 * Wraps the report text that GetReport returns for a card.
 */
namespace SybeDorEnterpriseLoyaltyClient
{
    public class LoyaltyReport
    {
        public string ReportText { get; set; }
    }
}
