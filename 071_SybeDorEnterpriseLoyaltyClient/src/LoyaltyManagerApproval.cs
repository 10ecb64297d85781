namespace SybeDorEnterpriseLoyaltyClient
{
    public class LoyaltyManagerApproval
    {
        /// <summary>
        /// Use mag card instead of manually entering a number.
        /// </summary>
        public int magCardOnly { get; set; }

        /// <summary>
        /// Hard limit to number of checks an account can be linked to at a time.
        /// </summary>
        public int maxChecks { get; set; }

        /// <summary>
        /// Card series should not be used.
        /// </summary>
        public int series { get; set; }
    }
}
