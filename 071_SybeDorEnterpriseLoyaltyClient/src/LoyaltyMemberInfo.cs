/*
 * Holds a loyalty member's profile as returned by GetMemberProfile, and builds a display name from
 * it.
 */
using TelteBex;
using System;

namespace SybeDorEnterpriseLoyaltyClient
{
    public class LoyaltyMemberInfo
    {
        public string CardNumber { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public DateTime? AnniversaryDate { get; set; }
        public string City { get; set; }
        public string Company { get; set; }
        public string[] CompanyDefined { get; set; }
        public string Country { get; set; }
        public DateTime? DateOfBirth { get; set; }
        public string DriversLicense { get; set; }
        public string EmailAddress { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public int MemberAccountId { get; set; }
        public string[] PhoneNumbers { get; set; }
        public string PostalCode { get; set; }
        public bool ProfileExists { get; set; }
        public string StateProvince { get; set; }

        /// <summary>
        /// Picks the best available name: both names give "Last, First", e.g. FirstName "Ann" and
        /// LastName "Lee" give "Lee, Ann"; one name alone is returned as is; with both missing it
        /// falls back to "Valued Member".
        /// </summary>
        public string FullName
        {
            get
            {
                // Empty strings count as missing, the same as null.
                if (!string.IsNullOrEmpty(FirstName))
                {
                    if (!string.IsNullOrEmpty(LastName))
                        return string.Format("{0}, {1}", LastName, FirstName);
                    return FirstName;
                }
                if (!string.IsNullOrEmpty(LastName))
                    return LastName;
                return "Valued Member";
            }
        }
    }

}
