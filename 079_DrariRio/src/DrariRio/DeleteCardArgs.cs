namespace DrariRio
{
    /// <summary>
    /// Used when calling DeleteCard
    /// </summary>
    public class DeleteCardArgs
    {
        /// <summary>
        /// Gets or sets the check of the check the card is attached to
        /// </summary>
        public int CheckId { get; set; }

        /// <summary>
        /// Gets or sets the card id of the card to delete
        /// </summary>
        public string CardId { get; set; }

        /// <summary>
        /// Gets or sets the assignment id of the card to delete
        /// </summary>
        public int AssignmentId { get; set; }

        /// <summary>
        /// Gets or sets the employee id for tracking
        /// </summary>
        public int EmployeeId { get; set; }
    }
}
