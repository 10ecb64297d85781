namespace SybeDorEnterpriseLoyaltyClient
{
    /// <summary>
    /// Simple card series description
    /// </summary>
    public class LoyaltyCardSeriesInfo
    {
        /// <summary>
        /// The prefix which defines this series
        /// </summary>
        public string Prefix { get; set; }
        /// <summary>
        /// Whether numbers in series require a manager overide on keyboard entry
        /// </summary>
        public bool RequireManagerApproval { get; set; }
        /// <summary>
        /// When non-zero numbers in the series can only be used to link to a single check
        /// </summary>
        public long SingleUseFlag { get; set; }
    }
}
