/*
 * Plain holder for one reservation email record: email id, reservation id, email type, extra text
 * and a lead time with its unit byte. Each constructor assigns every field. The parameterless one
 * gives zeros, EmailType.Unknown and an empty MoreInfo. One overload takes MoreInfo and zeroes the
 * lead fields. The other takes the lead fields and empties MoreInfo, so no constructor sets both.
 */
namespace GuestManagerCommon
{
    public class ResvEmail
    {
        public long EmailId;
        public long ResvId;
        public EmailType EmailType;
        public string MoreInfo;
        public short LeadTime;
        public byte LeadUnits;

        /// <summary>
        /// Constructor
        /// </summary>
        public ResvEmail()
        {
            EmailId = 0;
            ResvId = 0;
            EmailType = EmailType.Unknown;
            MoreInfo = string.Empty;
            LeadTime = 0;
            LeadUnits = 0;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="mailId"></param>
        /// <param name="resvId"></param>
        /// <param name="emailType"></param>
        /// <param name="moreInfo"></param>
        public ResvEmail(long mailId, long resvId, EmailType emailType, string moreInfo)
        {
            EmailId = mailId;
            ResvId = resvId;
            EmailType = emailType;
            MoreInfo = moreInfo;
            LeadTime = 0;
            LeadUnits = 0;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="mailId"></param>
        /// <param name="resvId"></param>
        /// <param name="emailType"></param>
        /// <param name="leadTime"></param>
        /// <param name="leadUnits"></param>
        public ResvEmail(long mailId, long resvId, EmailType emailType, short leadTime, byte leadUnits)
        {
            EmailId = mailId;
            ResvId = resvId;
            EmailType = emailType;
            MoreInfo = string.Empty;

            LeadTime = leadTime;
            LeadUnits = leadUnits;
        }
    }
}
