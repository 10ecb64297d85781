namespace DrariRio
{
    using TelteBex;
    using SybeDorEnterpriseLoyaltyClient;

    /// <summary>
    /// Used when calling assign to check on the proxy dll
    /// </summary>
    /// <preliminary/>
    public class AssignToCheckArgs
    {
        /// <summary>
        /// Gets or sets the check id to assign to
        /// </summary>
        public int CheckId { get; set; }

        /// <summary>
        /// Gets or sets the id of the employee loggged in
        /// </summary>
        public int EmployeeId { get; set; }

        /// <summary>
        /// Gets or sets a collection of loyal ids obtained after scanning a card. Can contain information of more than one card.
        /// </summary>
        public LoyaltyAssignmentInfo[] CardInfos { get; set; }
    }
}
