namespace DrariRio
{
    using System.Windows.Forms;

    /// <summary>
    /// This event data is used by ManagerApprovalFinished event. Raised
    /// when user interface for manager approval completes 
    /// its cycle.
    /// </summary>
    /// <typeparam name="TContext">Depends on caller component.</typeparam>
    public class ManagerApprovalFinishedArgs<TContext>
    {
        /// <summary>
        /// Gets or sets the TContext object which was previously passed 
        /// by the caller.
        /// </summary>
        public TContext Context { get; set; }

        /// <summary>
        /// Gets or sets the result status of manager user
        /// interface.
        /// </summary>
        public DialogResult DialogResult { get; set; }

        /// <summary>
        /// Gets or sets the manager ID if <see cref="DialogResult"/>
        /// is System.Windows.Forms.DialogResult.OK.
        /// </summary>
        public int ManagerId { get; set; }

        /// <summary>
        /// Gets or sets the type of function completed by user interface.
        /// </summary>
        public TelteBex.ManagerFunctionTypes AccessLevel { get; set; }

        /// <summary>
        /// Gets or sets the member data if the operation was a member lookup operation.
        /// </summary>
        public MemberListItem MemberItem { get; set; }
    }
}
