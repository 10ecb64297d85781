/*
 * Field-only serializable record of a loyalty member's profile: card, name, contact, address and
 * identity strings, two LocaleDate dates, thirty numbered company-defined string slots, an account
 * id and an existence flag. No logic runs here, and every field starts at its type default.
 */
using System;

namespace DaltaDex
{
    [Serializable]
    public class LoyaltyMemberProfile
    {
        public string CardNumber;
        public string FirstName;
        public string LastName;
        public string EmailAddress;
        public string Address1;
        public string Address2;
        /// <summary>
        /// The date travels as a LocaleDate, a string value paired with a locale string, not as a
        /// DateTime; it stays null until assigned.
        /// </summary>
        public LocaleDate AnniversaryDate;
        public string CCNumber;
        public string City;
        public string Company;
        /// <summary>
        /// The slots are declared in string sort order, so 10 through 19 sit between 1 and 2; only
        /// the number in the name identifies a slot.
        /// </summary>
        public string CompanyDefined1;
        public string CompanyDefined10;
        public string CompanyDefined11;
        public string CompanyDefined12;
        public string CompanyDefined13;
        public string CompanyDefined14;
        public string CompanyDefined15;
        public string CompanyDefined16;
        public string CompanyDefined17;
        public string CompanyDefined18;
        public string CompanyDefined19;
        public string CompanyDefined2;
        public string CompanyDefined20;
        public string CompanyDefined21;
        public string CompanyDefined22;
        public string CompanyDefined23;
        public string CompanyDefined24;
        public string CompanyDefined25;
        public string CompanyDefined26;
        public string CompanyDefined27;
        public string CompanyDefined28;
        public string CompanyDefined29;
        public string CompanyDefined3;
        public string CompanyDefined30;
        public string CompanyDefined4;
        public string CompanyDefined5;
        public string CompanyDefined6;
        public string CompanyDefined7;
        public string CompanyDefined8;
        public string CompanyDefined9;
        public string Country;
        public LocaleDate DateOfBirth;
        public string DriversLicense;
        /// <summary>
        /// The only numeric field; an unset profile reports account id 0.
        /// </summary>
        public int MemberAccountId;
        public string OtherPhoneNumber;
        public string PhoneNumber;
        public string PostalCode;
        public bool ProfileExists;
        public string SSNumber;
        public string StateProvince;

    } // public class LoyaltyMemberProfile
} // namespace DaltaDex
