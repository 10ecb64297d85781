namespace DrariRio
{
    using System;
    using SybeDorEnterpriseLoyaltyClient;

    /// <summary>
    /// Exception indicating that the enterprise system has determined that the action the associate is trying to do requires a manager present.
    /// </summary>
    /// <preliminary/>
    public class ManagerRequiredException : LoyaltyException
    {
        /// <summary>
        /// Gets the access level that was attempted that requires a managers override.
        /// </summary>
        public LoyaltyAccessLevels AccessLevel { get; private set; }

        /// <summary>
        /// Gets the name of the member on the check that is requiring the manager override.
        /// </summary>
        public string MemberName { get; private set; }

        /// <summary>
        /// Initializes a new instance of the ManagerRequiredException class.
        /// </summary>
        /// <param name="message">message indicating why we did not get a member back</param>
        /// <param name="memberName">the name of the member on the check that is requiring the manager override</param>  
        /// <param name="accessLevel">the access level that was attempted that requires a managers override</param>
        public ManagerRequiredException(string message, string memberName, LoyaltyAccessLevels accessLevel)
            : base(message)
        {
            // These values stay fixed after construction, so handlers that catch the exception
            // cannot change them.
            this.AccessLevel = accessLevel;
            this.MemberName = memberName;
        }
    }
}
