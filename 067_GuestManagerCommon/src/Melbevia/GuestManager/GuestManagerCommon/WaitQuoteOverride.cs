using System;
using System.Runtime.Serialization;

namespace Melbevia.GuestManager.GuestManagerCommon
{
    /// <summary>
    /// Wait Quote Data Class
    /// </summary>
    [DataContract]
    public class WaitQuoteOverride
    {
        /// <summary>
        /// The primary key for stored overrides.
        /// </summary>
        [DataMember]
        [PrimaryKey]
        public Int64 WaitQuoteOverrideId { get; set; }

        [DataMember]
        public Int32 MinTableRequirement { get; set; }

        [DataMember]
        public Int32 MaxTableRequirement { get; set; }

        /// <summary>
        /// Minutes applied to the quote when TableRequirementMatches is true for the requested
        /// size.
        /// </summary>
        [DataMember]
        public Int32 MinutesOffset { get; set; }

        /// <summary>
        /// This property is used by OfflineStore to determine
        /// if it needs to update the wait quote overrides when next
        /// the OfflineStore restarts.
        /// </summary>
        [DataMember]
        public DateTime LastModified { get; set; }

        /// <summary>
        /// Determines if the table requirement targeted by a Wait Quote Override 
        /// matches the passed in size.
        /// </summary>
        /// <param name="TargetTableRequirement">Size of the table requirement.  Typically the party size.</param>
        /// <returns>True if MinTableRequirement <= TargetTableRequirement <= MaxTableRequirement</returns>
        public Boolean TableRequirementMatches(int TargetTableRequirement)
        {
            // Both bounds are inclusive. With Min 2 and Max 4, sizes 2, 3 and 4 match and 5 does
            // not. If Min is greater than Max, nothing ever matches.
            return (MinTableRequirement <= TargetTableRequirement) && (MaxTableRequirement >= TargetTableRequirement);
        }
    }


    public class WaitQuoteConstants
    {
        /// <summary>
        /// Wait quotes cover party sizes 2 through 99 inclusive.
        /// </summary>
        public const Int32 MinWaitQuotePartySize = 2;
        public const Int32 MaxWaitQuotePartySize = 99;
    }
}
